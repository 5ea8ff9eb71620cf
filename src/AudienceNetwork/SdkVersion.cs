/*
 * Exposes a fixed SDK build version string through a static read-only property.
 */
namespace AudienceNetwork
{
    public class SdkVersion
    {
        public static string Build
        {
            get
            {
                return "5.1.0";
            }
        }
    }
}
