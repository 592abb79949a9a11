/*
 * Resolves the three directories the program works with: its own install directory, taken from the
 * executable's path, and the simulator's Community and weather presets folders, built from
 * GlobalSettings values. Nothing is cached, so each call reads the current settings again.
 */
using System.IO;
using System.Windows.Forms;

namespace talmerio.Functions
{
    public class Folder
    {
        private string? sDir;
        private FileInfo? fFile;

        //*****************************************************************************************
        //*                                                                                       *
        //*     GET FOLDER                                                                        *
        //*                                                                                       *
        //*     Returns the folder location where the application is installed                    *
        //*                                                                                       *
        //*****************************************************************************************

        public string GetFolder()
        {
            // Application.ExecutablePath is the full path of the running program file, so its
            // DirectoryName is the folder; for example C:\App\prog.exe gives C:\App.
            fFile = new FileInfo(Application.ExecutablePath);
            sDir = fFile.DirectoryName;
            // DirectoryName has no trailing backslash, so callers add "\\log" or "\\talmerio.db"
            // with their own separator.
            return sDir;
        }

        //*****************************************************************************************
        //*                                                                                       *
        //*     GET COMMUNITY FOLDER                                                              *
        //*                                                                                       *
        //*     Returns the simulator's Community folder, where every package is installed        *
        //*                                                                                       *
        //*****************************************************************************************

        public string GetCommunityFolder()
        {
            // A custom folder, when one is set, replaces the edition's own Community folder.
            if (!string.IsNullOrEmpty(GlobalSettings.CustomFolder))
            {
                // Returned as given, with no edition suffix appended.
                return GlobalSettings.CustomFolder;
            }
            // Only SteamEdition picks the suffix, and WindowsEdition is not read, so a false
            // SteamEdition always selects the Windows suffix. Both suffixes start with a
            // backslash, so InstallFolder must be given without a trailing one.
            return GlobalSettings.InstallFolder + (GlobalSettings.SteamEdition ? GlobalSettings.SteamFolder : GlobalSettings.WindowsFolder);
        }

        //*****************************************************************************************
        //*                                                                                       *
        //*     GET WEATHER FOLDER                                                                *
        //*                                                                                       *
        //*     Returns the simulator's weather presets folder                                    *
        //*                                                                                       *
        //*****************************************************************************************

        public string GetWeatherFolder()
        {
            // Built the same way but on SimFolder instead of InstallFolder, and no custom folder
            // replaces it.
            return GlobalSettings.SimFolder + (GlobalSettings.SteamEdition ? GlobalSettings.WeatherSteamFolder : GlobalSettings.WeatherWindowsFolder);
        }
    }
}
