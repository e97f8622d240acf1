namespace Assets.BelnoFen.Scripts.Helpers
{
    /// <summary>
    /// Every path ends with a slash, so a file name can be appended directly. Subfolder paths
    /// repeat the DataRootPath text instead of building on it.
    /// </summary>
    public static class VirtualDataPaths
    {
        /// <summary>
        /// Contains the "data" folder.
        /// </summary>
        public const string DataRootPath = "data/";

        /// <summary>
        /// Contains the localized text resources.
        /// </summary>
        public const string LanguagesPath = "data/languages/";

        public const string MusicPath = "data/music/";

        /// <summary>
        /// Contains the "other" folder.
        /// </summary>
        public const string OtherPath = "data/other/";

        public const string SoundsPath = "data/sounds/";
    }
}
