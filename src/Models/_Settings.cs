/*
 * Holds the single settings row that Settings and Weather read and write by Id 1.
 */
namespace talmerio.Models
{
    /// <summary>
    /// The program settings, row Id 1 of the settings table.
    /// </summary>
    public class _Settings
    {
        public int Id { get; set; }
        public bool InitialSetup { get; set; }
        public bool AutoUpdate { get; set; }
        public bool SteamEdition { get; set; }
        public bool WindowsEdition { get; set; }
        public bool CustomEdition { get; set; }
        public string SimFolder { get; set; }
        public string InstallFolder { get; set; }
        public string CustomFolder { get; set; }
        public bool EnableSound { get; set; }
        public bool EnableSystemTray { get; set; }
        public bool EnableLogging { get; set; }
        public string Frequency { get; set; }
        /// <summary>
        /// This column lives in the same row, but only Weather copies it, never Settings.
        /// </summary>
        public bool AllWeatherPresetsInstall { get; set; }
    }
}
