/*
 * Checks the database a fresh TestHost creates, plus round trips through the settings, weather
 * flag, options and preset-log code. Each test sets GlobalSettings, calls a Functions class, then
 * reads talmerio.db back through that class or through TestHost helpers such as Row and Log.
 */
using LiteDB;
using System.IO;
using System.Linq;
using talmerio.Functions;
using talmerio.Models;
using Xunit;

namespace talmerio.Tests
{
    public class DatabaseTests : TestHost
    {
        [Fact]
        public void NewDatabaseHoldsTheIdOneRowsAndEachSeasonsCatalogueInPagesOfFour()
        {
            // A new database starts with InitialSetup and WindowsEdition true, the automation flag
            // off, and a blank vegetation log entry.
            Assert.True(Row<_Settings>("settings").InitialSetup);
            Assert.True(Row<_Settings>("settings").WindowsEdition);
            Assert.NotNull(Row<_Options>("options"));
            Assert.False(Row<_Automation>("automation").AutomationOn);
            Assert.NotNull(Row<_WeatherTheme>("wxthemes"));
            AssertBlank(Log().VegPreset);
            using (var db = new LiteDatabase(Path.Combine(AppFolder, "talmerio.db")))
            {
                // As the preset pages query it: one season, then an ImgNum range of four a page.
                var autumn = db.GetCollection<_Vegetation>("vegetation", BsonAutoId.ObjectId).Query().Where(x => x.Season == "FA").ToList();
                // One season's ImgNum values are exactly 1 to Count, with no gaps or repeats. Two
                // of them fall in the second page's range of 5 to 8, so autumn holds six
                // vegetation presets: four on page one and two on page two.
                Assert.Equal(Enumerable.Range(1, autumn.Count), autumn.Select(x => x.ImgNum).OrderBy(x => x));
                Assert.Equal(2, autumn.Count(d => d.ImgNum >= 5 && d.ImgNum <= 8));
                Assert.All(autumn, x => Assert.StartsWith("\\UI\\Presets\\", x.ImgUrl));
                foreach (string season in new[] { "FA", "WI", "SP", "SU" })
                {
                    // Every season's weather catalogue fills its first page with four presets
                    // numbered 1 to 4.
                    Assert.Equal(4, db.GetCollection<_Weather>("weather", BsonAutoId.ObjectId).Query().Where(x => x.Season == season).ToList().Count(d => d.ImgNum >= 1 && d.ImgNum <= 4));
                }
                // Terrain has no spring entries but four winter ones, so a season's query can come
                // back empty.
                Assert.Empty(db.GetCollection<_Terrain>("terrain").Query().Where(x => x.Season == "SP").ToList());
                Assert.Equal(4, db.GetCollection<_Terrain>("terrain").Query().Where(x => x.Season == "WI").ToList().Count);
            }
        }

        [Fact]
        public void SettingsPageValuesSurviveASaveAndAFreshLoad()
        {
            // These values differ from a new database's defaults, so the reload can only match if
            // the save wrote them.
            GlobalSettings.InitialSetup = false;
            GlobalSettings.AutoUpdate = false;
            GlobalSettings.SteamEdition = true;
            GlobalSettings.WindowsEdition = false;
            GlobalSettings.InstallFolder = "steam";
            GlobalSettings.EnableSound = true;
            GlobalSettings.EnableSystemTray = false;
            GlobalSettings.EnableLogging = true;
            GlobalSettings.Frequency = "4 Days";
            new Functions.Settings().SetSettings();
            // The globals are overwritten after the save, so the asserts below show what
            // GetSettings loaded and not what was left in memory.
            GlobalSettings.InitialSetup = true;
            GlobalSettings.SteamEdition = false;
            GlobalSettings.InstallFolder = GlobalSettings.CustomFolder = GlobalSettings.Frequency = null;

            new Functions.Settings().GetSettings();

            Assert.False(GlobalSettings.InitialSetup);
            Assert.False(GlobalSettings.AutoUpdate);
            Assert.True(GlobalSettings.SteamEdition);
            Assert.False(GlobalSettings.WindowsEdition);
            Assert.Equal("steam", GlobalSettings.InstallFolder);
            // CustomFolder was not changed before the save, so the value it held then, Community,
            // is what comes back.
            Assert.Equal(Community, GlobalSettings.CustomFolder);
            Assert.True(GlobalSettings.EnableSound);
            Assert.False(GlobalSettings.EnableSystemTray);
            Assert.True(GlobalSettings.EnableLogging);
            Assert.Equal("4 Days", GlobalSettings.Frequency);
        }

        [Fact]
        public void InstallAllWeatherFlagSurvivesAFreshLoadAndASettingsSave()
        {
            // The flag is saved as true, then SetSettings runs with the global flag false.
            // SetSettings writes only its twelve columns, so the stored true survives and is read
            // back.
            GlobalSettings.AllWeatherPresetsInstall = true;
            new Weather().SetWeatherPresetAll();
            GlobalSettings.AllWeatherPresetsInstall = false;
            new Functions.Settings().SetSettings();

            new Weather().GetWeatherPresetAll();

            Assert.True(GlobalSettings.AllWeatherPresetsInstall);
        }

        [Fact]
        public void OptionsSavedOnTheCreatedDatabaseAreReadBack()
        {
            GlobalSettings.TreeTone = "Dark";
            GlobalSettings.TreeDensity = "Dense";
            // Only two tree options are set. The test shows they survive a save and a reload
            // through the options row.
            new Functions.Options().SetOptions();
            GlobalSettings.TreeTone = GlobalSettings.TreeDensity = null;

            new Functions.Options().GetOptions();

            Assert.Equal("Dark", GlobalSettings.TreeTone);
            Assert.Equal("Dense", GlobalSettings.TreeDensity);
        }

        [Fact]
        public void PresetLogKeepsVegetationAndWeeklyPresetsExclusive()
        {
            var log = new PresetLog();
            // The second argument picks the log column. After the vegetation entry, the weekly
            // entry written before it reads blank, while terrain is kept.
            log.PresetLogging("Week 2", "A");
            log.PresetLogging("Golden Maple", "V");
            log.PresetLogging("Thaw", "T");
            Assert.Equal("Golden Maple", Log().VegPreset);
            AssertBlank(Log().WeeklyPreset);
            Assert.Equal("Thaw", Log().TerrainPreset);

            // A weekly entry in turn blanks vegetation and leaves terrain. In this sequence
            // vegetation and weekly never hold values at the same time.
            log.PresetLogging("Week 3", "M");
            Assert.Equal("Week 3", Log().WeeklyPreset);
            AssertBlank(Log().VegPreset);
            Assert.Equal("Thaw", Log().TerrainPreset);

            // ClearPresetLog blanks all five columns.
            log.ClearPresetLog();
            AssertBlank(Log().VegPreset, Log().WeeklyPreset, Log().TerrainPreset, Log().WxPreset, Log().EnhPreset);
        }
    }
}
