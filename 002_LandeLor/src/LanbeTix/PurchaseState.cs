namespace LanbeTix
{
	/// <summary>
	/// The billing state, as the native side reports it (a State message) and as the receipt loop
	/// sets it when the queue is empty.
	/// </summary>
	public enum PurchaseState
	{
		Unknown = 0,
		Initialized = 1,
		GotProductList = 2,
		Purchasing = 3,
		Purchased = 4,
		Cancelled = 5,
	}
}
