using LitJson;

namespace LanbeTix
{
	/// <summary>
	/// A purchase waiting to be sent to the server: the receipt JSON from the native side (Google's
	/// purchase data).
	/// </summary>
	public class PurchaseReceipt
	{
		public string productId { get; private set; }

		/// <summary>
		/// Error results so far; Purchase consumes the receipt at RETRY_COUNT.
		/// </summary>
		public int errorCount;

		public PurchaseReceipt(string json)
		{
			productId = JsonUtil.GetString(JsonMapper.ToObject(json), "productId", string.Empty);
		}
	}
}
