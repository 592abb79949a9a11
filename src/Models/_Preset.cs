namespace talmerio.Models
{
    /// <summary>
    /// A preset of the catalogue. ImgUrl starts with a separator and is appended to the program folder; PackageName names the package on the services.
    /// </summary>
    public abstract class _Preset
    {
        public int Id { get; set; }
        public string Season { get; set; }
        public string PresetName { get; set; }
        public string PresetDesc { get; set; }
        public string ImgUrl { get; set; }
        public int ImgNum { get; set; }
        public string PackageName { get; set; }
    }
}
