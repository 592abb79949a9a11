namespace talmerio.Models
{
    /// <summary>
    /// One week folder of a month of the weekly presets.
    /// </summary>
    public class _Weeks
    {
        public string WeekFolder { get; set; }
    }
}
