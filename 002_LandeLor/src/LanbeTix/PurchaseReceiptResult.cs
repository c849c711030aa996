namespace LanbeTix
{
	/// <summary>
	/// What the receipt watcher reports for the receipt last sent.
	/// </summary>
	public enum PurchaseReceiptResult
	{
		Unknown,
		// The server has not answered yet.
		Sending,
		Success,
		Error,
	}
}
