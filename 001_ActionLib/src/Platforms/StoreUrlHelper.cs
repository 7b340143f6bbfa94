namespace ActionLib.Platforms
{
    /// <summary>
    /// Links that open an app's page in a store's own app.
    /// </summary>
    public static class StoreUrlHelper
    {
        public static string getGoogleStoreUrl(string packageName)
        {
            return "market://details?id=" + packageName;
        }

        public static string getAmazonStoreUrl(string packageName)
        {
            return "amzn://apps/android?p=" + packageName;
        }

        public static string getAppleStoreUrl(string appleId)
        {
            return "itms-apps://itunes.apple.com/app/id" + appleId;
        }
    }
}
