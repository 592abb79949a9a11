/*
 * Installs catalogue presets, the weekly set and enhancement content by downloading them with one
 * shared HttpClient, clearing what the target group held in the simulator and writing the new
 * files. Vegetation and terrain arrive as a zip extracted into a Community folder named after the
 * group. A single weather preset goes to the weather folder and is tracked in wxthemes row 1. The
 * weather group, the weekly set and content are written file by file through InstallFiles. Every
 * public method returns false with Message set when a download fails, and all but InstallContent
 * record a success through PresetLog.
 */
using LiteDB;
using System;
using System.Collections.Generic;
using System.IO;
using System.IO.Compression;
using System.Linq;
using System.Net.Http;
using System.Threading;
using System.Threading.Tasks;

namespace talmerio.Functions
{
    /// <summary>
    /// Fetches presets and content from the services and installs them in the simulator. Every
    /// file is fetched before anything is replaced, so a failed fetch leaves the earlier install
    /// as it was. Message holds what went wrong.
    /// </summary>
    public class Installer
    {
        /// <summary>
        /// One client is shared by every instance, so repeated downloads reuse it rather than
        /// creating a client per call.
        /// </summary>
        private static HttpClient client = new HttpClient();
        private ErrorHandling? eErrorHandling;
        private Folder fFolder = new Folder();
        private Remove rRemove = new Remove();
        private PresetLog pPresetLog = new PresetLog();

        /// <summary>
        /// Holds the text from the last failure; a later success does not clear it, so it is only
        /// meaningful after a false return.
        /// </summary>
        public string Message { get; private set; } = "";

        //*****************************************************************************************
        //*                                                                                       *
        //*     INSTALL PRESET                                                                    *
        //*                                                                                       *
        //*     Replaces the vegetation (V) or terrain (T) package with the catalogue preset      *
        //*     chosen in GlobalSettings.ThemeId.                                                 *
        //*                                                                                       *
        //*****************************************************************************************

        public async Task<bool> InstallPreset(string sGroup)
        {
            // Any group code other than V selects the terrain table: V reads vegetation and T
            // reads terrain.
            BsonDocument preset = GetPreset(sGroup == "V" ? "vegetation" : "terrain");
            string sPackage = preset["PackageName"].AsString;
            // Example: PackageName "pkg" gives ServiceUrl + "/files/presets/pkg.zip". The preset
            // name is used only in the failure message.
            byte[]? bZip = await Fetch(PresetUrl(sPackage + ".zip"), preset["PresetName"].AsString);
            if (bZip == null)
            {
                return false;
            }
            // Every folder that starts with the group prefix is removed, whatever preset it came
            // from, so at most one preset of the group stays installed.
            rRemove.RemoveFolders(sGroup);
            using (var zip = new ZipArchive(new MemoryStream(bZip)))
            {
                // For V and "pkg" the target is <Community>\talmerio-vegetation-pkg. Because the
                // name starts with the group prefix, RemoveFolders finds it on the next install.
                zip.ExtractToDirectory(fFolder.GetCommunityFolder() + "\\" + Remove.GroupFolder(sGroup) + "-" + sPackage);
            }
            // Logged with the group code itself, V or T.
            pPresetLog.PresetLogging(preset["PresetName"].AsString, sGroup);
            return true;
        }

        //*****************************************************************************************
        //*                                                                                       *
        //*     INSTALL WEATHER PRESET                                                            *
        //*                                                                                       *
        //*     Puts the chosen weather preset file in the weather presets folder in place of the *
        //*     one recorded in wxthemes.                                                         *
        //*                                                                                       *
        //*****************************************************************************************

        public async Task<bool> InstallWeatherPreset()
        {
            BsonDocument preset = GetPreset("weather");
            // Weather presets are single .WPR files rather than zips. The same name is used for
            // the URL, the file written and the wxthemes record.
            string sFile = preset["PackageName"].AsString + ".WPR";
            byte[]? bFile = await Fetch(PresetUrl(sFile), preset["PresetName"].AsString);
            if (bFile == null)
            {
                return false;
            }
            using (var db = new LiteDatabase(fFolder.GetFolder() + "\\talmerio.db"))
            {
                var col = db.GetCollection<Models._WeatherTheme>("wxthemes", BsonAutoId.ObjectId);
                var v = col.Find(x => x.Id == 1).FirstOrDefault();
                // Deletes the file recorded by the previous install before writing the new one. A
                // null or empty name means no file is recorded.
                if (!string.IsNullOrEmpty(v.ThemeName))
                {
                    rRemove.RemoveWeatherThemeFile(v.ThemeName);
                }
                // CreateDirectory does nothing when the folder exists, so this step only matters
                // on a first install.
                Directory.CreateDirectory(fFolder.GetWeatherFolder());
                File.WriteAllBytes(fFolder.GetWeatherFolder() + "\\" + sFile, bFile);
                // Recording the file name lets the next install find it and delete it.
                v.ThemeName = sFile;
                v.Installed = true;
                col.Update(v);
            }
            pPresetLog.PresetLogging(preset["PresetName"].AsString, "W");
            return true;
        }

        //*****************************************************************************************
        //*                                                                                       *
        //*     INSTALL WEATHER GROUP                                                             *
        //*                                                                                       *
        //*     Installs every catalogue weather preset as the weather group's package.           *
        //*                                                                                       *
        //*****************************************************************************************

        public async Task<bool> InstallWeatherGroup()
        {
            var files = new List<Tuple<string, string>>();
            using (var db = new LiteDatabase(fFolder.GetFolder() + "\\talmerio.db"))
            {
                foreach (var item in db.GetCollection<Models._Weather>("weather", BsonAutoId.ObjectId).FindAll())
                {
                    // Each pair holds a file name and a URL, both built from PackageName + ".WPR",
                    // in the order FindAll returns the rows.
                    files.Add(Tuple.Create(item.PackageName + ".WPR", PresetUrl(item.PackageName + ".WPR")));
                }
            }
            // Group W with folder talmerio-weather writes each file to
            // <Community>\talmerio-weather\<name>.WPR after clearing the group's folders. An empty
            // weather table still clears the group and returns true.
            if (!await InstallFiles(files, "W", Remove.GroupFolder("W")))
            {
                return false;
            }
            pPresetLog.PresetLogging("All weather presets", "W");
            return true;
        }

        //*****************************************************************************************
        //*                                                                                       *
        //*     INSTALL WEEKLY                                                                    *
        //*                                                                                       *
        //*     Installs the weekly preset of GlobalSettings.Month and Week, chosen by hand (M),  *
        //*     or of the current month and week for automation (A), as the automation group.     *
        //*                                                                                       *
        //*****************************************************************************************

        public async Task<bool> InstallWeekly(string sType)
        {
            if (sType == "A")
            {
                // For automation the date picks the week. Month is two digits, and Week counts
                // seven-day blocks from the 1st: days 1 to 7 give 1, day 15 gives (14 / 7) + 1 =
                // 3, and days 29 to 31 give 5.
                GlobalSettings.Month = DateTime.Now.ToString("MM");
                GlobalSettings.Week = ((DateTime.Now.Day - 1) / 7 + 1).ToString();
            }
            // Month and Week are set before this call and are reused in the message and the log
            // entry below.
            var weekly = await new Manual().GetWeeklyFiles();
            if (weekly == null || weekly.Count == 0)
            {
                Message = "No weekly preset was found for month " + GlobalSettings.Month + ", week " + GlobalSettings.Week + ".";
                return false;
            }
            // The weekly set is installed as group A in talmerio-weekly, whether it was chosen by
            // hand or by automation.
            if (!await InstallFiles(weekly.Select(x => Tuple.Create(x.FileName, x.FileUrl)), "A", Remove.GroupFolder("A")))
            {
                return false;
            }
            // Logged with sType rather than the group code, so the log separates a manual install
            // (M) from an automatic one (A).
            pPresetLog.PresetLogging("Month " + GlobalSettings.Month + " - Week " + GlobalSettings.Week, sType);
            return true;
        }

        //*****************************************************************************************
        //*                                                                                       *
        //*     INSTALL CONTENT                                                                   *
        //*                                                                                       *
        //*     Installs the files of GlobalSettings.ContentId in ContentInstallFolder.           *
        //*                                                                                       *
        //*****************************************************************************************

        public async Task<bool> InstallContent()
        {
            var content = await new Enhancements().GetEnhancementFileData(GlobalSettings.ContentId);
            // An empty install folder is refused because the files would otherwise be written
            // directly into the Community folder.
            if (content == null || content.Count == 0 || string.IsNullOrEmpty(GlobalSettings.ContentInstallFolder))
            {
                Message = "The enhanced content" + GlobalSettings.DownloadFailure;
                return false;
            }
            // Without a group, only ContentInstallFolder is removed before writing, so other
            // content folders stay in place.
            return await InstallFiles(content.Select(x => Tuple.Create(x.FileName, x.FileUrl)), null, GlobalSettings.ContentInstallFolder);
        }

        /// <summary>
        /// Fetches every (name, url) file, then replaces the group (or, without one, the folder)
        /// with a Community folder holding them.
        /// </summary>
        private async Task<bool> InstallFiles(IEnumerable<Tuple<string, string>> files, string? sGroup, string sFolder)
        {
            // Keeps every downloaded file in memory until all downloads succeed. The first failed
            // fetch returns false, with Message naming that file.
            var data = new List<Tuple<string, byte[]>>();
            foreach (var file in files)
            {
                byte[]? bFile = await Fetch(file.Item2, file.Item1);
                if (bFile == null)
                {
                    return false;
                }
                data.Add(Tuple.Create(file.Item1, bFile));
            }
            // A group clears every folder with its prefix; without a group, only the exact folder
            // sFolder is removed.
            if (sGroup != null)
            {
                rRemove.RemoveFolders(sGroup);
            }
            else
            {
                rRemove.RemoveFolderPreset(sFolder);
            }
            foreach (var file in data)
            {
                // A file name may carry subfolders. For example, cfg\a.xml in talmerio-weekly
                // gives <Community>\talmerio-weekly\cfg\a.xml, so the file's own parent directory
                // is created before writing.
                string sPath = fFolder.GetCommunityFolder() + "\\" + sFolder + "\\" + file.Item1;
                Directory.CreateDirectory(Path.GetDirectoryName(sPath));
                File.WriteAllBytes(sPath, file.Item2);
            }
            return true;
        }

        private BsonDocument GetPreset(string sCollection)
        {
            using (var db = new LiteDatabase(fFolder.GetFolder() + "\\talmerio.db"))
            {
                // The untyped collection returns a BsonDocument, and callers read PresetName and
                // PackageName from it by key. ThemeId is converted so the lookup uses an integer
                // id.
                return db.GetCollection(sCollection).FindById(Convert.ToInt32(GlobalSettings.ThemeId));
            }
        }

        private string PresetUrl(string sFile)
        {
            return GlobalSettings.ServiceUrl + "/files/presets/" + sFile;
        }

        private async Task<byte[]?> Fetch(string sUrl, string sName)
        {
            Thread.CurrentThread.CurrentCulture = new System.Globalization.CultureInfo("en-US");
            try
            {
                // GetByteArrayAsync throws on a failed request or a non-success status, so both
                // cases end in the catch below.
                return await client.GetByteArrayAsync(sUrl);
            }
            catch (Exception errmsg)
            {
                eErrorHandling = new ErrorHandling();
                eErrorHandling.ErrorMessage("Installer.cs", "Fetch", errmsg.ToString());
                // Message is the item name followed by DownloadFailure, where the name is the
                // preset name or the file name passed in.
                Message = sName + GlobalSettings.DownloadFailure;
                return null;
            }
        }
    }
}
