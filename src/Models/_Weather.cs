namespace talmerio.Models
{
    /// <summary>
    /// A weather preset of the catalogue.
    /// </summary>
    public class _Weather : _Preset
    {
    }
}
