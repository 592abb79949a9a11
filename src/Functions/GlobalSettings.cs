/*
 * Holds the process-wide settings that the other classes here read. Compile-time constants give
 * the build, the product identity, the simulator path suffixes and the user-facing error texts.
 * Static properties are filled by other code at run time. Because the properties are static, a
 * value set anywhere is seen everywhere, and web requests take the user's credentials and current
 * selections from them.
 */
namespace talmerio.Functions
{
    /// <summary>
    /// Every member is const or static, so the class is used without creating instances.
    /// </summary>
    public class GlobalSettings
    {
        /// <summary>
        /// Sent as prodnum to the product validation and update requests and written into every
        /// error report.
        /// </summary>
        public const string BuildNum = "7.4.2025.0714";
        /// <summary>
        /// Sent as prodid in the validation and update requests, unlike ProdId below, which the
        /// article request sends.
        /// </summary>
        public const string ProductNum = "31";
        public const string Product = "TELRETIA - AccuSeason Advanced Edition";
        public const string ProductVersion = "1.0.5";
        /// <summary>
        /// Path suffixes appended to InstallFolder or SimFolder by Folder; each starts with a
        /// backslash.
        /// </summary>
        public const string WindowsFolder = "\\Packages\\Microsoft.FlightSimulator_8wekyb3d8bbwe\\LocalCache\\Packages\\Community";
        public const string SteamFolder = "\\Microsoft Flight Simulator\\Packages\\Community";
        public const string WeatherWindowsFolder = "\\Packages\\Microsoft.FlightSimulator_8wekyb3d8bbwe\\LocalState\\Weather\\Presets";
        public const string WeatherSteamFolder = "\\Microsoft Flight Simulator\\Weather\\Presets";
        public const string ServerConnectionError = "There was an issue connecting to our servers. Please check your internet connection or contact support.";
        public const string MissingDataError = "Data is missing in your product validation file, please contact support at: https://support.example.";
        public const string GenericError = "An error has occurred please check the application log and contact support at: https://support.example.";
        public const string LicenseKeyError = "We were not able to validate your license key, please contact support at: https://support.example";
        /// <summary>
        /// Starts with a space and a dash, ready to be appended after another string.
        /// </summary>
        public const string DownloadFailure = " - file failed to download, please contact support at: https://support.example";

        /// <summary>
        /// Properties without an initializer start as null or false until other code assigns them.
        /// </summary>
        public static string NavBar { get; set; }
        public static string NavPreset { get; set; }
        public static string NavApply { get; set; }
        public static string ThemeId { get; set; }
        public static bool AutomationOn { get; set; }
        public static string Hour { get; set; }
        public static bool EnableTerrain { get; set; }
        /// <summary>
        /// Month and Week choose the folders sent in Manual's weekly preset request.
        /// </summary>
        public static string Month { get; set; }
        public static string Week { get; set; }
        public static bool EnableTerrainManual { get; set; }
        public static bool InitialSetup { get; set; }
        public static bool AutoUpdate { get; set; }
        public static bool SteamEdition { get; set; }
        public static bool WindowsEdition { get; set; }
        public static bool CustomEdition { get; set; }
        public static string SimFolder { get; set; }
        public static string InstallFolder { get; set; }
        /// <summary>
        /// When this is neither null nor empty, Folder.GetCommunityFolder returns it in place of
        /// the edition paths.
        /// </summary>
        public static string CustomFolder { get; set; }
        public static bool EnableSound { get; set; }
        public static bool EnableSystemTray { get; set; }
        public static bool EnableLogging { get; set; }
        public static string Frequency { get; set; }
        public static string FrequencyDate { get; set; }
        /// <summary>
        /// The five tree settings are loaded from and saved to the options table by Options;
        /// TreeTone and TreeDensity are also sent in the weekly preset request.
        /// </summary>
        public static string TreeTone { get; set; }
        public static string TreeHeight { get; set; }
        public static string TreeDensity { get; set; }
        public static string TreeType { get; set; }
        public static string TreeColor { get; set; }
        public static string ProdId { get; set; }
        /// <summary>
        /// Email, ProdKey and ServerId are sent as credentials in most web requests, with ServerId
        /// sent as the userid parameter.
        /// </summary>
        public static string Email { get; set; }
        public static string ProdKey { get; set; }
        public static string ServerId { get; set; }
        public static string Store { get; set; }
        public static string UpgradeBuild { get; set; }
        public static string DownloadUrl { get; set; }
        public static string Beta { get; set; }
        public static string BetaCode { get; set; }
        public static bool Demo { get; set; }
        public static bool Active { get; set; }
        public static string ContentId { get; set; }
        public static string ContentInstallFolder { get; set; }
        public static bool AllWeatherPresetsInstall { get; set; }
        /// <summary>
        /// Base address of every web service, read once from the ServiceUrl setting of the
        /// program's config file. Without that setting the services' own address is used.
        /// </summary>
        public static string ServiceUrl { get; set; } = System.Configuration.ConfigurationManager.AppSettings["ServiceUrl"] ?? "https://api.example";
    }
}
