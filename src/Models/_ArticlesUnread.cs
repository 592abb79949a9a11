namespace talmerio.Models
{
    /// <summary>
    /// One unread news article of the articles service.
    /// </summary>
    public class _ArticlesUnread
    {
        public int Id { get; set; }
        public string Title { get; set; }
        public string Summary { get; set; }
    }
}
