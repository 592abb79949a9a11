/*
 * Supplies the summer rows of the catalogue: each of the two methods passes a table name, the
 * season code "SU" and four rows of three strings to Database.InsertPresets, vegetation from
 * CreateSummerVegetation and weather from CreateSummerWeather. Nothing here reads or checks a
 * result.
 */
namespace talmerio.Data
{
    /// <summary>
    /// The summer (SU) presets of the catalogue.
    /// </summary>
    public class SummerData
    {
        public void CreateSummerVegetation()
        {
            // The third string of each row follows the pattern su-veg-name, carrying the same
            // season and table as the call itself.
            Database.InsertPresets("vegetation", "SU", new[]
            {
                new[] { "Early Summer", "Deep green, dense canopies.", "su-veg-early-summer" },
                new[] { "High Summer", "Dark green forests and lush meadows.", "su-veg-high-summer" },
                new[] { "Dry Summer", "Faded greens after a long dry spell.", "su-veg-dry-summer" },
                new[] { "Late Summer", "Dusty greens with the first yellowing.", "su-veg-late-summer" }
            });
        }

        public void CreateSummerWeather()
        {
            Database.InsertPresets("weather", "SU", new[]
            {
                new[] { "Heat Haze", "Hot, hazy air with reduced visibility.", "su-wx-heat-haze" },
                new[] { "Thunderstorms", "Towering cumulus and afternoon storms.", "su-wx-thunderstorms" },
                new[] { "Fair Weather", "Small cumulus in a blue sky.", "su-wx-fair-weather" },
                new[] { "Summer Evening", "Calm air and high thin cloud.", "su-wx-summer-evening" }
            });
        }
    }
}
