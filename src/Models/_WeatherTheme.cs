namespace talmerio.Models
{
    /// <summary>
    /// The single weather preset file installed in the simulator, row Id 1 of wxthemes.
    /// </summary>
    public class _WeatherTheme
    {
        public int Id { get; set; }
        public string ThemeName { get; set; }
        public bool Installed { get; set; }
    }
}
