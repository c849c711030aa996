// Stand-in for the Twitter sign-in plugin's request-token answer.
namespace SNS.Twitter
{
	public class RequestTokenResponse
	{
		public string Token = string.Empty;

		public string TokenSecret = string.Empty;
	}
}
