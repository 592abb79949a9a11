/*
 * Holds the spring vegetation and weather rows of the preset catalogue, added under season code SP
 * through Database.InsertPresets, with ImgNum following the row order from 1.
 */
namespace talmerio.Data
{
    /// <summary>
    /// The spring (SP) presets of the catalogue.
    /// </summary>
    public class SpringData
    {
        public void CreateSpringVegetation()
        {
            Database.InsertPresets("vegetation", "SP", new[]
            {
                new[] { "First Buds", "Bare branches with the first green buds.", "sp-veg-first-buds" },
                new[] { "Blossom", "Flowering trees in orchards and towns.", "sp-veg-blossom" },
                new[] { "Fresh Green", "Light green new leaves everywhere.", "sp-veg-fresh-green" },
                new[] { "Late Spring", "Full canopies in bright green.", "sp-veg-late-spring" }
            });
        }

        public void CreateSpringWeather()
        {
            // InsertPresets also builds each image path from the package name. Spring Fog, the
            // third row, gets ImgNum 3 and \UI\Presets\sp-wx-spring-fog.png.
            Database.InsertPresets("weather", "SP", new[]
            {
                new[] { "April Showers", "Broken cloud with passing showers.", "sp-wx-april-showers" },
                new[] { "Mild Breeze", "Scattered cloud and a light wind.", "sp-wx-mild-breeze" },
                new[] { "Spring Fog", "Morning mist over valleys.", "sp-wx-spring-fog" },
                new[] { "Clear Spring", "Clear sky and good visibility.", "sp-wx-clear-spring" }
            });
        }
    }
}
