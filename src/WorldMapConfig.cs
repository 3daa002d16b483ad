/// <summary>
/// Where the theme bundles are downloaded from: base url, "/themeitem" and the bundle id.
/// </summary>
public static class WorldMapConfig
{
    public const string BUNDLE_PATH_DEBUG_FORMAT = "{0}{1}{2}";
}
