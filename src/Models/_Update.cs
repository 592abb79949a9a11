namespace talmerio.Models
{
    /// <summary>
    /// One answer of the product update service.
    /// </summary>
    public class _Update
    {
        public bool Valid { get; set; }
        public string UpgradeBuild { get; set; }
        public string DownloadUrl { get; set; }
        public string Beta { get; set; }
        public string BetaCode { get; set; }
    }
}
