namespace talmerio.Models
{
    /// <summary>
    /// One file of a weekly preset: its path inside the package and its download address.
    /// </summary>
    public class _Weekly
    {
        public string FileName { get; set; }
        public string FileUrl { get; set; }
    }
}
