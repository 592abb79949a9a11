/*
 * Drives Installer and Remove against the test data, then checks the Community folder,
 * WeatherFolder, the wxthemes row and the preset log. Choose picks a catalogue table and package
 * name before each single install. The group letters passed to InstallPreset and RemoveFolders
 * decide which package folders are touched.
 */
using System.IO;
using System.Linq;
using System.Threading.Tasks;
using talmerio.Functions;
using talmerio.Models;
using Xunit;

namespace talmerio.Tests
{
    public class PresetTests : TestHost
    {
        [Fact]
        public async Task ApplyingAPresetLeavesOnlyThatPackageOfItsGroupAndLogsIt()
        {
            // The unrelated folder shows that installs and removals touch only package folders of
            // their own group.
            Directory.CreateDirectory(Path.Combine(Community, "another-addon"));
            Data("presets/fa-veg-golden-maple/manifest.json");
            Data("presets/fa-veg-crimson-oak/texture/oak.dds");
            Data("presets/wi-ter-thaw/manifest.json");

            Choose("vegetation", "fa-veg-golden-maple");
            Assert.True(await new Installer().InstallPreset("V"));
            Choose("vegetation", "fa-veg-crimson-oak");
            // The second vegetation install replaces the first, so crimson-oak is the only
            // vegetation package left.
            Assert.True(await new Installer().InstallPreset("V"));
            Choose("terrain", "wi-ter-thaw");
            Assert.True(await new Installer().InstallPreset("T"));

            // Package folders are named talmerio-, then the group, then the package name. The log
            // keeps the preset's name rather than the package name.
            Assert.Equal(new[] { "another-addon", "talmerio-terrain-wi-ter-thaw", "talmerio-vegetation-fa-veg-crimson-oak" }, Packages());
            Assert.True(File.Exists(Path.Combine(Community, "talmerio-vegetation-fa-veg-crimson-oak", "texture", "oak.dds")));
            Assert.Equal("Crimson Oak", Log().VegPreset);
            Assert.Equal("Thaw", Log().TerrainPreset);
        }

        [Fact]
        public async Task AWeatherPresetIsAFileInThePresetsFolderRecordedInWxthemes()
        {
            Data("presets/fa-wx-autumn-fog.WPR", "fog");
            Data("presets/wi-wx-blizzard.WPR", "blizzard");

            Choose("weather", "fa-wx-autumn-fog");
            Assert.True(await new Installer().InstallWeatherPreset());
            Choose("weather", "wi-wx-blizzard");
            // After a second weather preset, WeatherFolder holds only the latest .WPR file and
            // wxthemes names it. Weather presets add no Community package.
            Assert.True(await new Installer().InstallWeatherPreset());

            Assert.Equal(new[] { "wi-wx-blizzard.WPR" }, Directory.GetFiles(WeatherFolder).Select(Path.GetFileName));
            Assert.Equal("wi-wx-blizzard.WPR", Row<_WeatherTheme>("wxthemes").ThemeName);
            Assert.True(Row<_WeatherTheme>("wxthemes").Installed);
            Assert.Equal("Blizzard", Log().WxPreset);
            Assert.Empty(Packages());

            // The weather page's remove takes away the recorded file.
            new Remove().RemoveWeatherThemeFile(Row<_WeatherTheme>("wxthemes").ThemeName);
            Assert.Empty(Directory.GetFiles(WeatherFolder));
        }

        [Fact]
        public async Task InstallAllInstallsTheWeatherGroupAndEachRemoveTakesOnlyItsGroup()
        {
            // Sixteen presets, four for each of the seasons FA, WI, SP and SU, matching the
            // four-per-season weather catalogue checked in DatabaseTests.
            var presets = new[] { "fa-wx-autumn-fog", "fa-wx-autumn-storm", "fa-wx-crisp-morning", "fa-wx-overcast", "wi-wx-snowfall", "wi-wx-blizzard", "wi-wx-clear-frost", "wi-wx-freezing-fog", "sp-wx-april-showers", "sp-wx-mild-breeze", "sp-wx-spring-fog", "sp-wx-clear-spring", "su-wx-heat-haze", "su-wx-thunderstorms", "su-wx-fair-weather", "su-wx-summer-evening" };
            foreach (string preset in presets)
            {
                Data("presets/" + preset + ".WPR");
            }

            // The group install puts all sixteen files into one talmerio-weather folder and logs a
            // single group label.
            Assert.True(await new Installer().InstallWeatherGroup());

            Assert.Equal(presets.Select(x => x + ".WPR").OrderBy(x => x), Directory.GetFiles(Path.Combine(Community, "talmerio-weather")).Select(Path.GetFileName).OrderBy(x => x));
            Assert.Equal("All weather presets", Log().WxPreset);

            // One folder is made for each remaining group, plus an unrelated addon. Groups are
            // then removed one at a time: W takes talmerio-weather, V vegetation, T terrain, A
            // talmerio-weekly and E content. After each step only that group's folder is gone.
            foreach (string folder in new[] { "another-addon", "talmerio-weekly", "talmerio-vegetation-a", "talmerio-terrain-b", "talmerio-content-c" })
            {
                Directory.CreateDirectory(Path.Combine(Community, folder));
            }
            var left = Packages().ToList();
            foreach (var group in new[] { ("W", "talmerio-weather"), ("V", "talmerio-vegetation-a"), ("T", "talmerio-terrain-b"), ("A", "talmerio-weekly"), ("E", "talmerio-content-c") })
            {
                new Remove().RemoveFolders(group.Item1);
                left.Remove(group.Item2);
                Assert.Equal(left, Packages());
            }
            Assert.Equal(new[] { "another-addon" }, Packages());
        }

        [Fact]
        public async Task APresetWhosePackageIsMissingEndsInAnErrorWithNothingHalfInstalled()
        {
            Data("presets/fa-veg-golden-maple/manifest.json");
            Data("presets/fa-wx-autumn-fog.WPR");
            Choose("vegetation", "fa-veg-golden-maple");
            Assert.True(await new Installer().InstallPreset("V"));

            Choose("vegetation", "fa-veg-crimson-oak");
            var installer = new Installer();
            // Crimson-oak has no package in the data, so the install fails. The message is the
            // preset name followed by DownloadFailure, and the golden-maple package installed
            // before stays.
            Assert.False(await installer.InstallPreset("V"));
            Assert.Equal("Crimson Oak" + GlobalSettings.DownloadFailure, installer.Message);
            // Only one of the sixteen weather files is present, so the group install returns
            // false. It adds no talmerio-weather folder and no WxPreset entry.
            Assert.False(await new Installer().InstallWeatherGroup());

            Assert.Equal(new[] { "talmerio-vegetation-fa-veg-golden-maple" }, Packages());
            // The failed installs leave the log alone: vegetation still reads Golden Maple.
            Assert.Equal("Golden Maple", Log().VegPreset);
            AssertBlank(Log().WxPreset);
        }
    }
}
