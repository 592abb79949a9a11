using LiteDB;
using System;
using talmerio.Functions;
using talmerio.Models;

namespace talmerio.Data
{
    /// <summary>
    /// Builds talmerio.db beside the executable: the single rows with Id 1 that the program
    /// updates, and the helper the season classes fill the preset catalogue with.
    /// </summary>
    public class Database
    {
        //*****************************************************************************************
        //*                                                                                       *
        //*     CREATE INITIAL DATABASE                                                           *
        //*                                                                                       *
        //*     Settings start in first setup with the Windows Store edition, options with the    *
        //*     first value of each tree option, automation off and an empty preset log.          *
        //*                                                                                       *
        //*****************************************************************************************

        public void CreateInitialDataBase()
        {
            using (var db = Open())
            {
                string sLocal = Environment.GetFolderPath(Environment.SpecialFolder.LocalApplicationData);
                db.GetCollection<_Settings>("settings").Insert(new _Settings { Id = 1, InitialSetup = true, AutoUpdate = true, WindowsEdition = true, SimFolder = sLocal, InstallFolder = sLocal, CustomFolder = "", EnableSystemTray = true, Frequency = "2 Days" });
                db.GetCollection<_Options>("options").Insert(new _Options { Id = 1, TreeColor = "Natural", TreeTone = "Medium", TreeHeight = "Normal", TreeType = "Mixed", TreeDensity = "Normal" });
                db.GetCollection<_Automation>("automation").Insert(new _Automation { Id = 1, AutomationOn = false });
                db.GetCollection<_PresetLog>("presetlog").Insert(new _PresetLog { Id = 1, VegPreset = "", TerrainPreset = "", WxPreset = "", EnhPreset = "", WeeklyPreset = "" });
                db.GetCollection<_WeatherTheme>("wxthemes").Insert(new _WeatherTheme { Id = 1, Installed = false });
            }
        }

        /// <summary>
        /// Adds the presets of one season to a catalogue collection. Each row is a name, a
        /// description and the package name; ImgNum follows the row order from 1, and the image is
        /// UI\Presets\ with the package name.
        /// </summary>
        public static void InsertPresets(string sCollection, string sSeason, string[][] presets)
        {
            using (var db = Open())
            {
                var col = db.GetCollection(sCollection, BsonAutoId.Int32);
                for (int i = 0; i < presets.Length; i++)
                {
                    col.Insert(new BsonDocument
                    {
                        ["Season"] = sSeason,
                        ["PresetName"] = presets[i][0],
                        ["PresetDesc"] = presets[i][1],
                        ["PackageName"] = presets[i][2],
                        ["ImgUrl"] = "\\UI\\Presets\\" + presets[i][2] + ".png",
                        ["ImgNum"] = i + 1
                    });
                }
            }
        }

        private static LiteDatabase Open()
        {
            return new LiteDatabase(new Folder().GetFolder() + "\\talmerio.db");
        }
    }
}
