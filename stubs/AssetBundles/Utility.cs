// Stand-in for the AssetBundle Manager sample's AssetBundles.Utility, not the sample itself.
namespace AssetBundles
{
    public class Utility
    {
        // The bundle server's platform folder.
        public static string GetPlatformName() { return "Android"; }
    }
}
