namespace talmerio.Models
{
    /// <summary>
    /// A vegetation preset of the catalogue.
    /// </summary>
    public class _Vegetation : _Preset
    {
    }
}
