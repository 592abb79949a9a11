/*
 * Deletes installed packages from the simulator's Community and weather presets folders.
 * GroupFolder maps a group code to the name prefix its packages use. RemoveFolders deletes every
 * Community folder with that prefix, RemoveFolderPreset deletes one named folder, and
 * RemoveWeatherThemeFile deletes one .WPR file, which RemoveWeatherThemes repeats for every
 * catalogue weather row before clearing the wxthemes record. Each removing method catches and logs
 * its own exceptions, so callers get no sign of a partial removal.
 */
using LiteDB;
using System;
using System.IO;
using System.Linq;
using System.Threading;

namespace talmerio.Functions
{
    /// <summary>
    /// Removes what the program installed in the simulator. Every package is a Community folder
    /// whose name starts with its group's folder name, so a group is removed without touching
    /// anything else there.
    /// </summary>
    public class Remove
    {
        private ErrorHandling? eErrorHandling;
        private Folder? fFolder;

        //*****************************************************************************************
        //*                                                                                       *
        //*     GROUP FOLDER                                                                      *
        //*                                                                                       *
        //*     The start of the Community folder names of a group: A automation and weekly,      *
        //*     V vegetation, T terrain, W weather, E enhancement content.                        *
        //*                                                                                       *
        //*****************************************************************************************

        public static string GroupFolder(string sGroup)
        {
            // Installer uses the same prefixes when it names and writes packages. A change here
            // must still match the existing folder names, or old packages are left behind.
            switch (sGroup)
            {
                case "A":
                    return "talmerio-weekly";
                case "V":
                    return "talmerio-vegetation";
                case "T":
                    return "talmerio-terrain";
                case "W":
                    return "talmerio-weather";
                // Any unlisted code, E included, falls back to talmerio-content. No prefix starts
                // with another, so talmerio-weather does not match talmerio-weekly.
                default:
                    return "talmerio-content";
            }
        }

        //*****************************************************************************************
        //*                                                                                       *
        //*     REMOVE FOLDERS                                                                    *
        //*                                                                                       *
        //*     Removes every Community folder of a group.                                        *
        //*                                                                                       *
        //*****************************************************************************************

        public void RemoveFolders(string sGroup)
        {
            // string.StartsWith without a comparison argument follows the current culture, which
            // this line fixes to en-US for the prefix test below.
            Thread.CurrentThread.CurrentCulture = new System.Globalization.CultureInfo("en-US");
            try
            {
                fFolder = new Folder();
                string sCommunity = fFolder.GetCommunityFolder();
                // A missing Community folder means nothing is installed, so the method returns
                // without an error.
                if (Directory.Exists(sCommunity))
                {
                    // The match is by prefix: group V removes talmerio-vegetation-pkg and any
                    // other folder whose name begins with talmerio-vegetation, and leaves
                    // unrelated folders alone.
                    foreach (string sDir in Directory.GetDirectories(sCommunity).Where(x => Path.GetFileName(x).StartsWith(GroupFolder(sGroup))))
                    {
                        // The delete is recursive. If one folder fails, the loop stops there, the
                        // error is logged and folders deleted earlier stay deleted.
                        Directory.Delete(sDir, true);
                    }
                }
            }
            catch (Exception errmsg)
            {
                eErrorHandling = new ErrorHandling();
                eErrorHandling.ErrorMessage("Remove.cs", "RemoveFolders", errmsg.ToString());
            }
        }

        //*****************************************************************************************
        //*                                                                                       *
        //*     REMOVE FOLDER PRESET                                                              *
        //*                                                                                       *
        //*     Removes one Community folder by its name.                                         *
        //*                                                                                       *
        //*****************************************************************************************

        public void RemoveFolderPreset(string sFolder)
        {
            Thread.CurrentThread.CurrentCulture = new System.Globalization.CultureInfo("en-US");
            try
            {
                // Without a name the path would be the Community folder itself.
                string sPath = new Folder().GetCommunityFolder() + "\\" + sFolder;
                if (!string.IsNullOrEmpty(sFolder) && Directory.Exists(sPath))
                {
                    // Deletes the folder with everything in it; a missing folder is skipped
                    // without an error.
                    Directory.Delete(sPath, true);
                }
            }
            catch (Exception errmsg)
            {
                eErrorHandling = new ErrorHandling();
                eErrorHandling.ErrorMessage("Remove.cs", "RemoveFolderPreset", errmsg.ToString());
            }
        }

        //*****************************************************************************************
        //*                                                                                       *
        //*     REMOVE WEATHER THEME FILE                                                         *
        //*                                                                                       *
        //*     Removes one preset file from the simulator's weather presets folder.              *
        //*                                                                                       *
        //*****************************************************************************************

        public void RemoveWeatherThemeFile(string sTheme)
        {
            Thread.CurrentThread.CurrentCulture = new System.Globalization.CultureInfo("en-US");
            try
            {
                // sTheme is a file name relative to the weather folder, for example pkg.WPR.
                string sPath = new Folder().GetWeatherFolder() + "\\" + sTheme;
                // A missing file is skipped, so removing the same theme twice raises no error.
                if (File.Exists(sPath))
                {
                    File.Delete(sPath);
                }
            }
            catch (Exception errmsg)
            {
                eErrorHandling = new ErrorHandling();
                eErrorHandling.ErrorMessage("Remove.cs", "RemoveWeatherThemeFile", errmsg.ToString());
            }
        }

        //*****************************************************************************************
        //*                                                                                       *
        //*     REMOVE WEATHER THEMES                                                             *
        //*                                                                                       *
        //*     Removes the file of every catalogue weather preset and clears the record of the   *
        //*     installed one.                                                                    *
        //*                                                                                       *
        //*****************************************************************************************

        public void RemoveWeatherThemes()
        {
            Thread.CurrentThread.CurrentCulture = new System.Globalization.CultureInfo("en-US");
            try
            {
                fFolder = new Folder();
                using (var db = new LiteDatabase(fFolder.GetFolder() + "\\talmerio.db"))
                {
                    foreach (var item in db.GetCollection<Models._Weather>("weather", BsonAutoId.ObjectId).FindAll())
                    {
                        // Uses the same PackageName + ".WPR" names as Installer, so the file of
                        // every catalogue preset is removed, not only the recorded one. Files in
                        // the Community talmerio-weather group are left to RemoveFolders.
                        RemoveWeatherThemeFile(item.PackageName + ".WPR");
                    }
                    // Clearing ThemeName and Installed tells InstallWeatherPreset there is no
                    // earlier file to delete. Row 1 must exist; otherwise the exception is logged
                    // and the record stays as it was, although the files above are already gone.
                    var col = db.GetCollection<Models._WeatherTheme>("wxthemes", BsonAutoId.ObjectId);
                    var v = col.Find(x => x.Id == 1).FirstOrDefault();
                    v.ThemeName = null;
                    v.Installed = false;
                    col.Update(v);
                }
            }
            catch (Exception errmsg)
            {
                eErrorHandling = new ErrorHandling();
                eErrorHandling.ErrorMessage("Remove.cs", "RemoveWeatherThemes", errmsg.ToString());
            }
        }
    }
}
