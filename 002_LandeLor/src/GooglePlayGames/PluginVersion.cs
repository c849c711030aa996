namespace GooglePlayGames
{
    public class PluginVersion
    {
        /// <summary>
        /// Keep in step with VersionString when the bundled plugin changes.
        /// </summary>
        public const int VersionInt = 2306;

        public const string VersionString = "0.9.02";

        // minimum GMS Core version with which Play Game services will work with.
        public const long MinGmsCoreVersionCode = 4452000;

        public PluginVersion()
		{}
    }
}
