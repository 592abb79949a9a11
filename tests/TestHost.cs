using LiteDB;
using ServiceStub;
using System;
using System.IO;
using System.Linq;
using System.Net;
using System.Net.Sockets;
using talmerio.Data;
using talmerio.Functions;
using talmerio.Models;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

namespace talmerio.Tests
{
    /// <summary>
    /// Each test gets a new database beside the test host, seeded as MainWindow.CreateDatabase
    /// seeds it, a simulator under a temporary folder, and the stand-in services on a free
    /// loopback port serving the test's own data folder.
    /// </summary>
    public abstract class TestHost : IDisposable
    {
        /// <summary>
        /// The Guid gives each test instance its own root, so one test's temporary files are not
        /// mixed with another's.
        /// </summary>
        protected readonly string Root = Path.Combine(Path.GetTempPath(), "talmerio-test-" + Guid.NewGuid().ToString("N"));
        protected readonly string AppFolder = new Folder().GetFolder();
        private readonly StubServer server;

        protected TestHost()
        {
            // Deleting first leaves the collections empty for the inserts with Id 1 that follow;
            // File.Delete does nothing when the file is absent.
            File.Delete(Path.Combine(AppFolder, "talmerio.db"));
            new Database().CreateInitialDataBase();
            new AutumnData().CreateFallVegetation();
            new AutumnData().CreateFallTerrain();
            new AutumnData().CreateFallWeather();
            new SpringData().CreateSpringVegetation();
            new SpringData().CreateSpringWeather();
            new SummerData().CreateSummerVegetation();
            new SummerData().CreateSummerWeather();
            new WinterData().CreateWinterVegetation();
            new WinterData().CreateWinterTerrain();
            new WinterData().CreateWinterWeather();
            new Functions.Settings().GetSettings();
            new Functions.Options().GetOptions();
            GlobalSettings.CustomFolder = Community;
            GlobalSettings.SimFolder = Path.Combine(Root, "sim");
            // The two folder changes above exist only in GlobalSettings until this call stores
            // them in the database.
            new Functions.Settings().SetSettings();
            Directory.CreateDirectory(Community);
            Directory.CreateDirectory(Path.Combine(Root, "data"));
            int port = FreePort();
            server = new StubServer(port, Path.Combine(Root, "data"));
            server.Start();
            GlobalSettings.ServiceUrl = "http://127.0.0.1:" + port;
        }

        protected string Community => Path.Combine(Root, "community");

        protected string WeatherFolder => new Folder().GetWeatherFolder().Replace('\\', '/');

        protected static int FreePort()
        {
            var listener = new TcpListener(IPAddress.Loopback, 0);
            listener.Start();
            int port = ((IPEndPoint)listener.LocalEndpoint).Port;
            listener.Stop();
            return port;
        }

        /// <summary>Writes a file of the stand-in's data folder.</summary>
        protected void Data(string relative, string text = "x")
        {
            string path = Path.Combine(Root, "data", relative);
            Directory.CreateDirectory(Path.GetDirectoryName(path));
            File.WriteAllText(path, text);
        }

        /// <summary>The names of the Community folder's folders, sorted.</summary>
        protected string[] Packages()
        {
            return Directory.GetDirectories(Community).Select(Path.GetFileName).OrderBy(x => x).ToArray();
        }

        protected _PresetLog Log()
        {
            return new PresetLog().GetPresetLog().Single();
        }

        /// <summary>LiteDB stores an empty string as null, so a blank log field reads as either.</summary>
        protected static void AssertBlank(params string[] values)
        {
            Assert.All(values, x => Assert.True(string.IsNullOrEmpty(x)));
        }

        protected T Row<T>(string collection)
        {
            using (var db = new LiteDatabase(Path.Combine(AppFolder, "talmerio.db")))
            {
                // Only the row with Id 1 is read, because the settings-like tables each hold that
                // single row.
                return db.GetCollection<T>(collection).FindById(1);
            }
        }

        /// <summary>Chooses a catalogue preset by its package name, as an apply button does.</summary>
        protected void Choose(string collection, string package)
        {
            using (var db = new LiteDatabase(Path.Combine(AppFolder, "talmerio.db")))
            {
                // FindOne returns the first row with that package name, and its auto-numbered _id,
                // turned into a string, becomes the chosen ThemeId.
                GlobalSettings.ThemeId = db.GetCollection(collection).FindOne(Query.EQ("PackageName", package))["_id"].AsInt32.ToString();
            }
        }

        public void Dispose()
        {
            server.Dispose();
            Directory.Delete(Root, true);
            File.Delete(Path.Combine(AppFolder, "talmerio.db"));
            // The log folder is deleted only when it exists, because Directory.Delete throws on a
            // missing folder.
            if (Directory.Exists(Path.Combine(AppFolder, "log")))
            {
                Directory.Delete(Path.Combine(AppFolder, "log"), true);
            }
        }
    }
}
