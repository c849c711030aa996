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
}
