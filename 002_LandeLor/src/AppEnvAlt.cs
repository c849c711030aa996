using System;

/// <summary>
/// Where the game finds its servers. Every URL points at the game server stand-in on this
/// machine, whose port comes from the LANDELOR_SERVER_PORT setting (8080 when unset).
/// </summary>
public static class AppEnvAlt
{
	public static string ServerUri = "http://127.0.0.1:" + (Environment.GetEnvironmentVariable("LANDELOR_SERVER_PORT") ?? "8080") + "/";

	/// <summary>The region of the build: its texts are English.</summary>
	public static string Region = "EN";

	/// <summary>Asset bundles are fetched from here by file name.</summary>
	public static string AssetDataBaseUri = ServerUri + "bundles/";

	/// <summary>The push sender id (made up: the push service is the device stand-in's).</summary>
	public static string AndroidProjectNo = "100000000001";

	/// <summary>The push service's API key (made up, as the sender id).</summary>
	public static string AndroidApiKey = "LandeLorPushApiKey01";

	/// <summary>The app's key for the Tapjoy SDK (made up: the SDK stand-in connects to nothing).</summary>
	public static string Tapjoy_SdkKey = "LandeLorTapjoySdkKey01";

	/// <summary>The offer-wall placement that TapjoyManager requests.</summary>
	public static string Tapjoy_Placement_Name = "OfferWall";
}
