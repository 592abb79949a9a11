namespace talmerio.Models
{
    /// <summary>
    /// One month folder of the weekly presets.
    /// </summary>
    public class _Months
    {
        public string MonthFolder { get; set; }
    }
}
