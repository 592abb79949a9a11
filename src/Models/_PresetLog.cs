namespace talmerio.Models
{
    /// <summary>
    /// The presets last applied, row Id 1 of the presetlog table.
    /// </summary>
    public class _PresetLog
    {
        public int Id { get; set; }
        public string VegPreset { get; set; }
        public string TerrainPreset { get; set; }
        public string WxPreset { get; set; }
        public string EnhPreset { get; set; }
        public string WeeklyPreset { get; set; }
    }
}
