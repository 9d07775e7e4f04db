/*
 * Holds the plugin's version constants in numeric and string form.
 */
namespace GooglePlayGames
{
    public class PluginVersion
    {
        public const long MinGmsCoreVersionCode = 0x43eea0L;
        public const int VersionInt = 0x902;
        public const string VersionString = "0.9.02";
    }
}
