/*
 * Installs enhancement content items from the test data, then checks where they land in the
 * Community folder and what the preset log records. The Install helper fetches the item list,
 * copies the chosen item's ContentId and InstallFolder into GlobalSettings, and then calls
 * InstallContent.
 */
using System.IO;
using System.Linq;
using System.Threading.Tasks;
using talmerio.Functions;
using Xunit;

namespace talmerio.Tests
{
    public class EnhancementTests : TestHost
    {
        private async Task<bool> Install(string contentId)
        {
            // As the enhancements page does: the list first, then the chosen item's id and folder.
            var item = (await new Enhancements().GetEnhancementData()).Single(x => x.ContentId == contentId);
            GlobalSettings.ContentId = item.ContentId;
            GlobalSettings.ContentInstallFolder = item.InstallFolder;
            return await new Installer().InstallContent();
        }

        [Fact]
        public async Task InstalledContentIsInItsFolderAndRemovingItLeavesTheOthers()
        {
            // There are two items, with ids 7 and 8, whose install folders are
            // talmerio-content-lights and talmerio-content-boats.
            Data("content/7/talmerio-content-lights/manifest.json");
            Data("content/7/talmerio-content-lights/scenery/lights.bgl");
            Data("content/8/talmerio-content-boats/manifest.json");
            Directory.CreateDirectory(Path.Combine(Community, "another-addon"));

            // Installing a second item keeps the first: after lights is removed below, boats is
            // still there.
            Assert.True(await Install("8"));
            Assert.True(await Install("7"));

            Assert.True(File.Exists(Path.Combine(Community, "talmerio-content-lights", "scenery", "lights.bgl")));
            // EnhPreset records the install folder of the last item installed.
            Assert.Equal("talmerio-content-lights", Log().EnhPreset);
            // ContentInstallFolder still names lights, the last item installed. Only that folder
            // goes, and the unrelated addon stays.
            new Remove().RemoveFolderPreset(GlobalSettings.ContentInstallFolder);
            Assert.Equal(new[] { "another-addon", "talmerio-content-boats" }, Packages());
        }

        [Fact]
        public async Task AnUnknownContentIdInstallsNothing()
        {
            Data("content/7/talmerio-content-lights/manifest.json");
            await new Enhancements().GetEnhancementData();
            // Id 99 matches no listed item, so the install fails even though a real install folder
            // name is set.
            GlobalSettings.ContentId = "99";
            GlobalSettings.ContentInstallFolder = "talmerio-content-lights";

            Assert.False(await new Installer().InstallContent());

            Assert.Empty(Packages());
            AssertBlank(Log().EnhPreset);
        }
    }
}
