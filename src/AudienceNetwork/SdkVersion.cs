/*
 * Exposes a fixed ad SDK build version string through a static property.
 */
namespace AudienceNetwork
{
    public class SdkVersion
    {
        public static string Build {
            get {
                return "4.28.2";
            }
        }
    }
}
