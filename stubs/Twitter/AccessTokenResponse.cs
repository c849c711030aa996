// Stand-in for the Twitter sign-in plugin's access-token answer; both empty when refused.
namespace SNS.Twitter
{
	public class AccessTokenResponse
	{
		public string Token = string.Empty;

		public string TokenSecret = string.Empty;
	}
}
