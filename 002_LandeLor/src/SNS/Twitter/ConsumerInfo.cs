namespace SNS.Twitter
{
/// <summary>
/// The app's Twitter consumer key pair, which clTwitterClient signs its requests with (made up:
/// no Twitter app stands behind them).
/// </summary>
public static class ConsumerInfo
{
	public const string CONSUMER_KEY = "LandeLorConsumerKey01";

	public const string CONSUMER_SECRET = "LandeLorConsumerSecret01";
}
}
