namespace LanbeTix
{
	/// <summary>
	/// The error code of a State message: Google Play billing's response code.
	/// </summary>
	public enum PurchaseErrorCode
	{
		// Billing is not initialized yet.
		Uninitialized = -1,
		None = 0,
		UserCanceled = 1,
	}
}
