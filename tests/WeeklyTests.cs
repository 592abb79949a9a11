/*
 * These tests check weekly installs into the single talmerio-weekly package: mode "M" uses
 * GlobalSettings.Month and Week, while mode "A" ignores them and uses the current date. They also
 * check that the automation flag saved by Automate is read back, and that failures in Schedule
 * leave entries in the app's log folder.
 */
using System;
using System.IO;
using System.Linq;
using System.Threading.Tasks;
using talmerio.Functions;
using Xunit;

namespace talmerio.Tests
{
    public class WeeklyTests : TestHost
    {
        [Fact]
        public async Task AManualWeeklyPresetReplacesTheAutomationGroupWithTheChosenWeek()
        {
            // The two manifests have different text, so reading manifest.json shows which install
            // won.
            Data("weekly/11/4/Medium/Normal/manifest.json", "november");
            Data("weekly/12/2/Medium/Normal/manifest.json", "december");
            Data("weekly/12/2/Medium/Normal/texture/tree.dds");
            // This Dark tone file must not reach the package, because only the Medium/Normal files
            // are installed.
            Data("weekly/12/2/Dark/Normal/dark.json");
            // The vegetation entry logged here is expected to be blank after the weekly installs.
            new PresetLog().PresetLogging("Golden Maple", "V");

            GlobalSettings.Month = "11";
            GlobalSettings.Week = "4";
            Assert.True(await new Installer().InstallWeekly("M"));
            GlobalSettings.Month = "12";
            GlobalSettings.Week = "2";
            // The second install replaces the first package's contents rather than adding a second
            // package.
            Assert.True(await new Installer().InstallWeekly("M"));

            string package = Path.Combine(Community, "talmerio-weekly");
            Assert.Equal(new[] { "talmerio-weekly" }, Packages());
            Assert.Equal("december", File.ReadAllText(Path.Combine(package, "manifest.json")));
            Assert.True(File.Exists(Path.Combine(package, "texture", "tree.dds")));
            Assert.False(File.Exists(Path.Combine(package, "dark.json")));
            // The log text is "Month " + Month + " - Week " + Week.
            Assert.Equal("Month 12 - Week 2", Log().WeeklyPreset);
            AssertBlank(Log().VegPreset);
        }

        [Fact]
        public async Task TheAutomationDownloadTakesTheCurrentMonthAndWeek()
        {
            string month = DateTime.Now.ToString("MM");
            // Weeks are blocks of seven days: day 1 to 7 gives week 1, day 15 gives 14 / 7 + 1 =
            // 3, and day 29 to 31 gives 5.
            string week = ((DateTime.Now.Day - 1) / 7 + 1).ToString();
            Data("weekly/" + month + "/" + week + "/Medium/Normal/manifest.json");
            // Nothing is seeded for month 01, week 9, so mode A only succeeds if it ignores these
            // values.
            GlobalSettings.Month = "01";
            GlobalSettings.Week = "9";

            Assert.True(await new Installer().InstallWeekly("A"));

            Assert.True(File.Exists(Path.Combine(Community, "talmerio-weekly", "manifest.json")));
            Assert.Equal("Month " + month + " - Week " + week, Log().WeeklyPreset);
        }

        [Fact]
        public void TheAutomationFlagThePageSavesIsTheOneTheStartReads()
        {
            GlobalSettings.AutomationOn = true;
            new Automate().SetAutomation();
            // Resetting the flag proves that GetAutomation reads the saved value back.
            GlobalSettings.AutomationOn = false;

            new Automate().GetAutomation();

            Assert.True(GlobalSettings.AutomationOn);
        }

        [Fact]
        public void TheScheduledTaskFailsHereAndTheFailureIsLogged()
        {
            // Both calls are expected to fail here, and each logs a FUNCTION entry naming its
            // method; all files in the log folder are read together.
            new Schedule().ScheduleTask();
            new Schedule().DeleteScheduleTask();

            // The two failures fall in one second and share its log file: neither may be lost.
            string log = string.Concat(Directory.GetFiles(Path.Combine(AppFolder, "log")).Select(File.ReadAllText));
            Assert.Contains("FUNCTION:\t ScheduleTask", log);
            Assert.Contains("FUNCTION:\t DeleteScheduleTask", log);
        }
    }
}
