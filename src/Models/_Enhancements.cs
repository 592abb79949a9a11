namespace talmerio.Models
{
    /// <summary>
    /// One enhancement content item of the content-update service.
    /// </summary>
    public class _Enhancements
    {
        public string ContentId { get; set; }
        public string ContentName { get; set; }
        public string InstallFolder { get; set; }
    }
}
