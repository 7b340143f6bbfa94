namespace ActionLib.Platforms
{
    /// <summary>
    /// Facts about the running build, set by the app at start.
    /// </summary>
    public static class AppInfo
    {
        public static string version { get; set; }
    }
}
