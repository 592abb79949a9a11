/*
 * These tests seed files with Data and check how the folder layout under products, weekly, content
 * and articles becomes the answers from Product, Manual, Enhancements and Messages. Product
 * reports updates and preview expiry, Manual lists months, weeks and weekly files, Enhancements
 * lists content packages and their files, and Messages lists article titles. The last test points
 * ServiceUrl at a FreePort address and expects null from each of these calls, with no exception.
 */
using System.IO;
using System.IO.Compression;
using System.Linq;
using System.Net.Http;
using System.Threading.Tasks;
using talmerio.Functions;
using Xunit;

namespace talmerio.Tests
{
    public class ServiceTests : TestHost
    {
        [Fact]
        public async Task UpdateAnswerCarriesTheNewestBuildItsLinkAndBetaCode()
        {
            // When the only build folder is the running BuildNum, UpgradeBuild is the empty
            // string, meaning no update.
            Data("products/31/" + GlobalSettings.BuildNum + "/readme.txt");
            Assert.Equal("", (await new Product().CheckUpdates()).Single().UpgradeBuild);

            // Once a newer build folder exists, the answer names it, sets Beta to "1" and takes
            // BetaCode from the text of beta.txt.
            Data("products/31/7.10.2026.0101/setup.txt", "new build");
            Data("products/31/7.10.2026.0101/beta.txt", "B-123");
            var update = (await new Product().CheckUpdates()).Single();

            Assert.True(update.Valid);
            Assert.Equal("7.10.2026.0101", update.UpgradeBuild);
            Assert.Equal("1", update.Beta);
            Assert.Equal("B-123", update.BetaCode);
            // DownloadUrl serves a zip archive built from the build folder, so setup.txt appears
            // among its entries.
            using (var zip = new ZipArchive(new MemoryStream(await new HttpClient().GetByteArrayAsync(update.DownloadUrl))))
            {
                Assert.Contains(zip.Entries, x => x.FullName == "setup.txt");
            }
        }

        [Fact]
        public async Task PreviewIsReportedExpiredWithItsMessage()
        {
            Data("products/31/" + GlobalSettings.BuildNum + "/readme.txt");
            // The text of demo.txt becomes the expired preview's Message.
            Data("products/31/demo.txt", "The public preview has ended.");

            var product = (await new Product().CheckDemo()).Single();

            // The start removes everything and closes when Valid && Demo && !Active.
            Assert.True(product.Valid && product.Demo && !product.Active);
            Assert.Equal("The public preview has ended.", product.Message);
        }

        [Fact]
        public async Task WeeklyListsFollowTheMonthWeekToneAndDensity()
        {
            // The month list comes from the folders under weekly, and the week list for 12 holds
            // only its own weeks, so week 4 of month 11 is absent.
            Data("weekly/11/4/Medium/Normal/manifest.json");
            Data("weekly/12/1/Medium/Normal/manifest.json");
            Data("weekly/12/2/Medium/Normal/manifest.json");
            Data("weekly/12/2/Medium/Normal/texture/tree.dds");
            Data("weekly/12/2/Dark/Normal/manifest.json");
            // The Dark tone and Dense density folders hold other files; only the Medium/Normal
            // folder for month 12, week 2 is listed, giving two files.
            Data("weekly/12/2/Medium/Dense/layout.json");
            var manual = new Manual();

            Assert.Equal(new[] { "11", "12" }, (await manual.GetMonthDropDown()).Select(x => x.MonthFolder));
            Assert.Equal(new[] { "1", "2" }, (await manual.GetWeekDropDown("12")).Select(x => x.WeekFolder));
            GlobalSettings.Month = "12";
            GlobalSettings.Week = "2";
            GlobalSettings.TreeTone = "Medium";
            GlobalSettings.TreeDensity = "Normal";
            var files = await manual.GetWeeklyFiles();
            // FileName is the path relative to the tone and density folder with forward slashes,
            // as in texture/tree.dds.
            Assert.Equal(new[] { "manifest.json", "texture/tree.dds" }, files.Select(x => x.FileName));
            // FileUrl ends with /files/ followed by the full data path of the file.
            Assert.EndsWith("/files/weekly/12/2/Medium/Normal/texture/tree.dds", files[1].FileUrl);
        }

        [Fact]
        public async Task ContentListsAndArticlesComeFromTheData()
        {
            Data("content/7/talmerio-content-lights/manifest.json");
            Data("content/8/talmerio-content-boats/manifest.json");
            Data("articles/Welcome.txt", "Hello");
            Data("articles/Winter.txt", "Snow");

            var content = await new Enhancements().GetEnhancementData();
            // ContentId comes from the numbered folder and InstallFolder from the subfolder inside
            // it, so content 8 maps to talmerio-content-boats.
            Assert.Equal(new[] { "7", "8" }, content.Select(x => x.ContentId));
            Assert.Equal("talmerio-content-boats", content[1].InstallFolder);
            Assert.Equal("manifest.json", (await new Enhancements().GetEnhancementFileData("8")).Single().FileName);
            // Titles are the article file names without .txt, listed as Welcome and then Winter.
            Assert.Equal(new[] { "Welcome", "Winter" }, (await new Messages().GetUnreadArticleCount()).Select(x => x.Title));
        }

        [Fact]
        public async Task EveryServiceCallGivesNullWhenTheServiceCannotBeReached()
        {
            GlobalSettings.ServiceUrl = "http://127.0.0.1:" + FreePort();

            Assert.Null(await new Product().CheckUpdates());
            Assert.Null(await new Product().CheckDemo());
            Assert.Null(await new Manual().GetMonthDropDown());
            Assert.Null(await new Manual().GetWeekDropDown("12"));
            Assert.Null(await new Manual().GetWeeklyFiles());
            Assert.Null(await new Enhancements().GetEnhancementData());
            Assert.Null(await new Enhancements().GetEnhancementFileData("7"));
            Assert.Null(await new Messages().GetUnreadArticleCount());
        }
    }
}
