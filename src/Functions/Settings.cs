/*
 * Moves the program settings between the settings row with Id 1 in talmerio.db and the static
 * GlobalSettings fields. GetSettings reads that row and overwrites twelve GlobalSettings values.
 * SetSettings loads the same row, overwrites those twelve properties from GlobalSettings and
 * writes the row back with Update, so other columns such as AllWeatherPresetsInstall keep their
 * stored values. Each call opens and disposes its own database. Exceptions go to ErrorHandling and
 * are not rethrown.
 */
using LiteDB;
using System;
using System.Linq;
using System.Threading;

namespace talmerio.Functions
{
    /// <summary>
    /// Loads and saves the program settings, row Id 1 of the settings table, to and from
    /// GlobalSettings.
    /// </summary>
    public class Settings
    {
        /// <summary>
        /// A new instance is created in each catch block, so this field only holds the last one
        /// used.
        /// </summary>
        private ErrorHandling? eErrorHandling;
        /// <summary>
        /// Replaced on every GetFolder call.
        /// </summary>
        private Folder? fFolder;

        //*****************************************************************************************
        //*                                                                                       *
        //*     GET SETTINGS                                                                      *
        //*                                                                                       *
        //*     Copies the stored settings into GlobalSettings.                                   *
        //*                                                                                       *
        //*****************************************************************************************

        public void GetSettings()
        {
            // This sets the culture of the calling thread, and the change stays in effect after
            // the method returns.
            Thread.CurrentThread.CurrentCulture = new System.Globalization.CultureInfo("en-US");
            try
            {
                // The database file is talmerio.db, joined with a backslash onto the folder from
                // GetFolder. The using block closes the file before the method returns.
                using (var db = new LiteDatabase(GetFolder() + "\\talmerio.db"))
                {
                    // Only the row with Id 1 is read. If that row is absent, v is null and the
                    // next line throws into the catch before any GlobalSettings value changes.
                    var v = db.GetCollection<Models._Settings>("settings", BsonAutoId.ObjectId).Find(x => x.Id == 1).FirstOrDefault();
                    GlobalSettings.InitialSetup = v.InitialSetup;
                    GlobalSettings.AutoUpdate = v.AutoUpdate;
                    GlobalSettings.SteamEdition = v.SteamEdition;
                    GlobalSettings.WindowsEdition = v.WindowsEdition;
                    GlobalSettings.CustomEdition = v.CustomEdition;
                    GlobalSettings.SimFolder = v.SimFolder;
                    GlobalSettings.InstallFolder = v.InstallFolder;
                    GlobalSettings.CustomFolder = v.CustomFolder;
                    GlobalSettings.EnableSound = v.EnableSound;
                    GlobalSettings.EnableSystemTray = v.EnableSystemTray;
                    GlobalSettings.EnableLogging = v.EnableLogging;
                    GlobalSettings.Frequency = v.Frequency;
                }
            }
            catch (Exception errmsg)
            {
                // Any exception, including a missing row or an unreadable file, is reported with
                // this file and method name and is not rethrown.
                eErrorHandling = new ErrorHandling();
                eErrorHandling.ErrorMessage("Settings.cs", "GetSettings", errmsg.ToString());
            }
        }

        //*****************************************************************************************
        //*                                                                                       *
        //*     SET SETTINGS                                                                      *
        //*                                                                                       *
        //*     Saves GlobalSettings to the settings row.                                         *
        //*                                                                                       *
        //*****************************************************************************************

        public void SetSettings()
        {
            Thread.CurrentThread.CurrentCulture = new System.Globalization.CultureInfo("en-US");
            try
            {
                using (var db = new LiteDatabase(GetFolder() + "\\talmerio.db"))
                {
                    var col = db.GetCollection<Models._Settings>("settings", BsonAutoId.ObjectId);
                    // The stored row is loaded first so that Update writes it back with its own
                    // Id. Any column not copied below keeps its stored value.
                    var v = col.Find(x => x.Id == 1).FirstOrDefault();
                    v.InitialSetup = GlobalSettings.InitialSetup;
                    v.AutoUpdate = GlobalSettings.AutoUpdate;
                    v.SteamEdition = GlobalSettings.SteamEdition;
                    v.WindowsEdition = GlobalSettings.WindowsEdition;
                    v.CustomEdition = GlobalSettings.CustomEdition;
                    v.SimFolder = GlobalSettings.SimFolder;
                    v.InstallFolder = GlobalSettings.InstallFolder;
                    v.CustomFolder = GlobalSettings.CustomFolder;
                    v.EnableSound = GlobalSettings.EnableSound;
                    v.EnableSystemTray = GlobalSettings.EnableSystemTray;
                    v.EnableLogging = GlobalSettings.EnableLogging;
                    v.Frequency = GlobalSettings.Frequency;
                    // Update replaces the document matched by its Id. The row must already exist,
                    // because nothing here inserts it.
                    col.Update(v);
                }
            }
            catch (Exception errmsg)
            {
                eErrorHandling = new ErrorHandling();
                eErrorHandling.ErrorMessage("Settings.cs", "SetSettings", errmsg.ToString());
            }
        }

        /// <summary>
        /// Creates a new Folder on every call and returns its GetFolder result as the folder that
        /// holds talmerio.db.
        /// </summary>
        private string GetFolder()
        {
            fFolder = new Folder();
            return fFolder.GetFolder();
        }
    }
}
