/*
 * One package of each kind is installed (vegetation, terrain, weather, weekly and content) beside
 * a folder the program did not install. The test then runs the restore's removal calls in
 * sequence. Afterwards it checks that only the foreign folder is left, that the weather folder is
 * empty, that the weather theme row has a null name, and that every preset log field is blank.
 */
using System.IO;
using System.Threading.Tasks;
using talmerio.Functions;
using talmerio.Models;
using Xunit;

namespace talmerio.Tests
{
    public class RestoreTests : TestHost
    {
        [Fact]
        public async Task RestoreLeavesNoneOfTheProgramsPackagesAndABlankLog()
        {
            Data("presets/fa-veg-golden-maple/manifest.json");
            Data("presets/wi-ter-thaw/manifest.json");
            Data("presets/fa-wx-autumn-fog.WPR");
            Data("weekly/12/2/Medium/Normal/manifest.json");
            Data("content/7/talmerio-content-lights/manifest.json");
            // This folder stands for another add-on; restore must leave it, so it is the only
            // entry expected at the end.
            Directory.CreateDirectory(Path.Combine(Community, "another-addon"));
            Choose("vegetation", "fa-veg-golden-maple");
            Assert.True(await new Installer().InstallPreset("V"));
            Choose("terrain", "wi-ter-thaw");
            Assert.True(await new Installer().InstallPreset("T"));
            Choose("weather", "fa-wx-autumn-fog");
            Assert.True(await new Installer().InstallWeatherPreset());
            GlobalSettings.Month = "12";
            GlobalSettings.Week = "2";
            Assert.True(await new Installer().InstallWeekly("M"));
            (await new Enhancements().GetEnhancementData()).ForEach(x => GlobalSettings.ContentInstallFolder = x.InstallFolder);
            GlobalSettings.ContentId = "7";
            Assert.True(await new Installer().InstallContent());
            // Five means the four installed packages plus another-addon; the weather preset is
            // checked through WeatherFolder instead.
            Assert.Equal(5, Packages().Length);

            // As MainWindow's restore runs it.
            var remove = new Remove();
            remove.RemoveFolders("A");
            remove.RemoveFolders("V");
            remove.RemoveFolders("T");
            remove.RemoveFolders("W");
            remove.RemoveFolders("E");
            remove.RemoveWeatherThemes();
            new PresetLog().ClearPresetLog();

            Assert.Equal(new[] { "another-addon" }, Packages());
            Assert.Empty(Directory.GetFiles(WeatherFolder));
            // The wxthemes row must still exist with a null ThemeName; if Row returned null, this
            // line would throw rather than pass.
            Assert.Null(Row<_WeatherTheme>("wxthemes").ThemeName);
            AssertBlank(Log().VegPreset, Log().WeeklyPreset, Log().TerrainPreset, Log().WxPreset, Log().EnhPreset);
        }
    }
}
