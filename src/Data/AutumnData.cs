/*
 * Holds the autumn vegetation, terrain and weather rows of the preset catalogue, each added under
 * season code FA by Database.InsertPresets. Every row is a name, a description and a package name,
 * and the row's place in its list sets ImgNum.
 */
namespace talmerio.Data
{
    /// <summary>
    /// The autumn (FA) presets of the catalogue.
    /// </summary>
    public class AutumnData
    {
        /// <summary>
        /// Rows are inserted with new auto Ids each time, so running a method again adds its rows a
        /// second time.
        /// </summary>
        public void CreateFallVegetation()
        {
            // For example, Golden Maple, the second row, gets ImgNum 2 and the image path
            // \UI\Presets\fa-veg-golden-maple.png.
            Database.InsertPresets("vegetation", "FA", new[]
            {
                new[] { "Early Autumn", "First yellow leaves among green canopies.", "fa-veg-early-autumn" },
                new[] { "Golden Maple", "Warm yellow and orange maples across mixed forests.", "fa-veg-golden-maple" },
                new[] { "Crimson Oak", "Deep red oaks and brown undergrowth.", "fa-veg-crimson-oak" },
                new[] { "Peak Colours", "The full range of autumn colour at its height.", "fa-veg-peak-colours" },
                new[] { "Late Autumn", "Thinning canopies with rust and brown tones.", "fa-veg-late-autumn" },
                new[] { "Bare Branches", "Mostly bare deciduous trees among evergreens.", "fa-veg-bare-branches" }
            });
        }

        public void CreateFallTerrain()
        {
            // Numbering restarts at 1 for each call, so the terrain and weather rows each run from
            // 1 to 4.
            Database.InsertPresets("terrain", "FA", new[]
            {
                new[] { "Harvest Fields", "Stubble fields and ploughed farmland.", "fa-ter-harvest-fields" },
                new[] { "Dry Grassland", "Straw-coloured grass and dry meadows.", "fa-ter-dry-grassland" },
                new[] { "Wet Lowlands", "Dark, rain-soaked ground and meadows.", "fa-ter-wet-lowlands" },
                new[] { "First Frost", "A light frost on fields and hills.", "fa-ter-first-frost" }
            });
        }

        public void CreateFallWeather()
        {
            Database.InsertPresets("weather", "FA", new[]
            {
                new[] { "Autumn Fog", "Low morning fog that lifts by noon.", "fa-wx-autumn-fog" },
                new[] { "Autumn Storm", "Strong winds with heavy showers.", "fa-wx-autumn-storm" },
                new[] { "Crisp Morning", "Clear sky and cold, calm air.", "fa-wx-crisp-morning" },
                new[] { "Overcast", "A grey, unbroken cloud layer.", "fa-wx-overcast" }
            });
        }
    }
}
