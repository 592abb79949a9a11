namespace talmerio.Models
{
    /// <summary>
    /// One answer of the product validation service.
    /// </summary>
    public class _Product
    {
        public bool Valid { get; set; }
        public bool Demo { get; set; }
        public bool Active { get; set; }
        public string Message { get; set; }
    }
}
