namespace talmerio.Models
{
    /// <summary>
    /// The outcome of the profile check that decides the start path.
    /// </summary>
    public class _Error
    {
        public bool Valid { get; set; }
        public bool Error { get; set; }
        public string Message { get; set; }
    }
}
