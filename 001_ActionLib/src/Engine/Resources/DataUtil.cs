namespace ActionLib.Engine.Resources
{
    public static class DataUtil
    {
        /// <summary>
        /// A dotted version as one comparable number, two decimal digits a part after the first:
        /// "1.1.3" gives 10103.
        /// </summary>
        public static int getVersionNum(string version)
        {
            var result = 0;
            var parts = version.Split('.');
            for (var i = 0; i < 3; i++)
            {
                result = result * 100 + (i < parts.Length ? int.Parse(parts[i]) : 0);
            }
            return result;
        }
    }
}
