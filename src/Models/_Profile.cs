namespace talmerio.Models
{
    /// <summary>
    /// The licence profile, row Id 1 of the profile table, and the licence service's answer.
    /// </summary>
    public class _Profile
    {
        public int Id { get; set; }
        public string Email { get; set; }
        public string ProdKey { get; set; }
        public string ServerId { get; set; }
        public string ProdId { get; set; }
        public bool Valid { get; set; }
    }
}
