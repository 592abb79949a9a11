namespace talmerio.Models
{
    /// <summary>
    /// One file of an enhancement content item: its path inside the install folder and its download address.
    /// </summary>
    public class _EnhancementFiies
    {
        public string FileName { get; set; }
        public string FileUrl { get; set; }
    }
}
