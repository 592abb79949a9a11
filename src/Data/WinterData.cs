/*
 * Supplies the winter rows of the catalogue through Database.InsertPresets, one call per table:
 * vegetation, terrain and weather. Each call passes the season code "WI" and four rows of a name,
 * a description and a lowercase id string. Unlike the summer rows, the winter ones include a
 * terrain table.
 */
namespace talmerio.Data
{
    /// <summary>
    /// The winter (WI) presets of the catalogue.
    /// </summary>
    public class WinterData
    {
        public void CreateWinterVegetation()
        {
            Database.InsertPresets("vegetation", "WI", new[]
            {
                new[] { "Bare Forest", "Leafless deciduous trees with dark evergreens.", "wi-veg-bare-forest" },
                new[] { "Snow Laden", "Evergreens under a heavy snow load.", "wi-veg-snow-laden" },
                new[] { "Hoar Frost", "Frost-white branches across the forest.", "wi-veg-hoar-frost" },
                new[] { "Late Winter", "Bare trees with the first buds.", "wi-veg-late-winter" }
            });
        }

        public void CreateWinterTerrain()
        {
            // Terrain ids use the wi-ter- prefix, vegetation ids use wi-veg- and weather ids use
            // wi-wx-, so the id alone tells the table and season apart.
            Database.InsertPresets("terrain", "WI", new[]
            {
                new[] { "Light Snow", "A thin snow cover on open ground.", "wi-ter-light-snow" },
                new[] { "Deep Snow", "Thick snow over fields and hills.", "wi-ter-deep-snow" },
                new[] { "Frozen Lakes", "Ice on lakes and ponds.", "wi-ter-frozen-lakes" },
                new[] { "Thaw", "Patchy snow on wet, brown ground.", "wi-ter-thaw" }
            });
        }

        public void CreateWinterWeather()
        {
            Database.InsertPresets("weather", "WI", new[]
            {
                new[] { "Snowfall", "Steady snow with low cloud.", "wi-wx-snowfall" },
                new[] { "Blizzard", "Strong wind and heavy snow.", "wi-wx-blizzard" },
                new[] { "Clear Frost", "A clear, freezing day.", "wi-wx-clear-frost" },
                new[] { "Freezing Fog", "Dense fog below freezing.", "wi-wx-freezing-fog" }
            });
        }
    }
}
