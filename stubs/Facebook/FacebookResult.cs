// Stand-in for the Facebook SDK: the result that its calls hand to their callbacks.
namespace Facebook.Unity
{
	internal class FacebookResult : ILoginResult, IShareResult
	{
		private readonly string m_error;

		internal FacebookResult(string error)
		{
			m_error = error;
		}

		public string Error
		{
			get { return m_error; }
		}

		// No dialog is shown, so no user cancels one.
		public bool Cancelled
		{
			get { return false; }
		}
	}
}
