namespace talmerio.Models
{
    /// <summary>
    /// The tree options, row Id 1 of the options table.
    /// </summary>
    public class _Options
    {
        public int Id { get; set; }
        public string TreeColor { get; set; }
        public string TreeTone { get; set; }
        public string TreeHeight { get; set; }
        public string TreeType { get; set; }
        public string TreeDensity { get; set; }
    }
}
