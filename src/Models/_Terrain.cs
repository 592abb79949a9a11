namespace talmerio.Models
{
    /// <summary>
    /// A terrain preset of the catalogue.
    /// </summary>
    public class _Terrain : _Preset
    {
    }
}
