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

	/// <summary>Where the asset bundles are fetched once the server has moved the client to
	/// staging (code 103); the stand-in serves the same bundles there.</summary>
	public static string AssetDataBaseUriCode103 = ServerUri + "bundles/";

	/// <summary>The game server; a command's sub-URL ("/quiz/...") is appended.</summary>
	public static string ActBaseUrl_product_na = ServerUri.TrimEnd('/');

	/// <summary>The staging game server (after code 103); the stand-in answers there as well.</summary>
	public static string ActBaseUrl_Staging_na = ServerUri.TrimEnd('/');

	/// <summary>Staging web pages; the login information page is "/info/&lt;page&gt;.html" under it.</summary>
	public static string ResBaseUrl_Staging_na = ServerUri + "res";

	/// <summary>The login information pages, "&lt;page&gt;.html" under it.</summary>
	public static string InformationBaseUrl = ServerUri + "res/info/";

	/// <summary>A player's forum page is "&lt;user id&gt;.html" under it.</summary>
	public static string ForumBaseUrl = ServerUri + "res/forum/";

	/// <summary>Protocol version, sent in the Protocol-Version header.</summary>
	public static int ProtoVer = 1;

	/// <summary>App version, 100 = 1.00 (sent at auth).</summary>
	public static int AppVer = 100;

	/// <summary>Master data version the app ships with, 100 = 1.00; the server's auth reply
	/// replaces it.</summary>
	public static int DataVer = 100;

	/// <summary>The push sender id (made up: the push service is the device stand-in's).</summary>
	public static string AndroidProjectNo = "100000000001";

	/// <summary>The push service's API key (made up, as the sender id).</summary>
	public static string AndroidApiKey = "LandeLorPushApiKey01";

	/// <summary>The app's key for the Tapjoy SDK (made up: the SDK stand-in connects to nothing).</summary>
	public static string Tapjoy_SdkKey = "LandeLorTapjoySdkKey01";

	/// <summary>The offer-wall placement that TapjoyManager requests.</summary>
	public static string Tapjoy_Placement_Name = "OfferWall";
}
