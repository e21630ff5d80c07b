/*
 * Holds process-wide state as static properties that any code can read or change, with no locking.
 * Settings loads and saves the simulator, tree and AccuSeason values to settings.json. Profile
 * fills the user profile values, and Restore reads SimFolder to find the season folder.
 */
namespace velvibex.Functions
{
    public static class GlobalSettings
    {
        #region "Navigation and presets"
        public static string NavBar { get; set; }
        public static string PresetNum { get; set; }
        public static int? PresetId { get; set; }
        #endregion

        #region "Product updates"
        public static string Beta { get; set; }
        public static string BetaCode { get; set; }
        public static string DownloadUrl { get; set; }
        public static bool UpdateAvailable { get; set; }
        public static bool Demo { get; set; }
        #endregion

        #region "Simulator and trees"
        /// <summary>
        /// Restore appends \telretia_accuseason to this path; when it is null, Restore reports the
        /// simulator folder as not found.
        /// </summary>
        public static string SimFolder { get; set; }
        public static bool WindowsEdition { get; set; }
        public static bool SteamEdition { get; set; }
        public static bool CustomEdition { get; set; }
        public static bool AutoUpdate { get; set; }
        /// <summary>
        /// Read with a default of true when settings.json lacks the key, and written only by
        /// SetInitialSetup.
        /// </summary>
        public static bool InitialSetup { get; set; }
        public static string ColorTone { get; set; }
        public static string TreeHeight { get; set; }
        public static string TreeType { get; set; }
        #endregion

        #region "AccuSeason"
        public static bool AccuSeason { get; set; }
        /// <summary>
        /// AccuManual, AccuMonth and AccuDay are neither loaded nor saved by Settings, unlike
        /// AccuSeason, Hour, Latitude and Longitude.
        /// </summary>
        public static bool AccuManual { get; set; }
        public static string AccuMonth { get; set; }
        public static string AccuDay { get; set; }
        public static string Hour { get; set; }
        public static string Latitude { get; set; }
        public static string Longitude { get; set; }
        #endregion

        #region "Enhanced content"
        public static string InstallFolder { get; set; }
        public static string ContentId { get; set; }
        public static string ContentName { get; set; }
        public static string ContentDesc { get; set; }
        public static bool ContentInstall { get; set; }
        public static bool ContentRefuse { get; set; }
        #endregion

        #region "User profile"
        public static string ServerId { get; set; }
        public static string SerialKey { get; set; }
        public static string UserName { get; set; }
        public static string Email { get; set; }
        public static string Store { get; set; }
        /// <summary>
        /// Set by Profile to true only when ServerId and SerialKey are both non-empty after the
        /// local profile file is read.
        /// </summary>
        public static bool LocalValid { get; set; }
        #endregion
    }
}
