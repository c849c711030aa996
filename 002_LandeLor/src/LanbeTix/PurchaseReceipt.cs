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

		/// <summary>The receipt as the store gave it (Google's purchase data), for the server.</summary>
		public string json { get; private set; }

		/// <summary>
		/// Error results so far; Purchase consumes the receipt at RETRY_COUNT.
		/// </summary>
		public int errorCount;

		public PurchaseReceipt(string json)
		{
			this.json = json;
			productId = JsonUtil.GetString(JsonMapper.ToObject(json), "productId", string.Empty);
		}
	}
}
