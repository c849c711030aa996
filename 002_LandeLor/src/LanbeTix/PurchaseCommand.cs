namespace LanbeTix
{
	/// <summary>
	/// The "cmd" of a message from the native billing side to Purchase.Send.
	/// </summary>
	public enum PurchaseCommand
	{
		Illegal = 0,
		State = 1,
		Product = 2,
		Receipt = 3,
	}
}
