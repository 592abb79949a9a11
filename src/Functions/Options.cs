/*
 * Copies the five tree appearance settings between the local LiteDB database beside the executable
 * and the static GlobalSettings properties. GetOptions reads every record of the options
 * collection into GlobalSettings. SetOptions writes GlobalSettings back into the record with Id 1.
 * Each call opens the database file and closes it when done, and errors go to the error log and
 * are not rethrown.
 */
using LiteDB;
using System;
using System.Linq;
using System.Threading;
using System.Windows;

namespace talmerio.Functions
{
    public class Options
    {
        private ErrorHandling? eErrorHandling;
        private Folder? fFolder;

        //*****************************************************************************************
        //*                                                                                       *
        //*     GET OPTIONS                                                                       *
        //*                                                                                       *
        //*     Gets the current options for application.                                         *
        //*                                                                                       *
        //*****************************************************************************************

        public void GetOptions()
        {
            Thread.CurrentThread.CurrentCulture = new System.Globalization.CultureInfo("en-US");
            try
            {
                // The using block disposes the database and releases the file before the method
                // returns. LiteDB creates the file if it does not exist.
                using (var db = new LiteDatabase(GetFolder() + "\\talmerio.db"))
                {
                    // The collection name must match the one SetOptions updates, or reads and
                    // writes would touch different data.
                    var col = db.GetCollection<Models._Options>("options", BsonAutoId.ObjectId);
                    // Reads every record. With several, the last one's values win; with none,
                    // GlobalSettings keeps its current tree values.
                    var v = col.Query().ToList();
                    foreach (var item in v)
                    {
                        GlobalSettings.TreeColor = item.TreeColor;
                        GlobalSettings.TreeTone = item.TreeTone;
                        GlobalSettings.TreeHeight = item.TreeHeight;
                        GlobalSettings.TreeType = item.TreeType;
                        GlobalSettings.TreeDensity = item.TreeDensity;
                    }
                }
            }
            catch (Exception errmsg)
            {
                // Any partly copied values stay in GlobalSettings; only the error is logged.
                eErrorHandling = new ErrorHandling();
                eErrorHandling.ErrorMessage("Options.cs", "GetOptions", errmsg.ToString());
            }
        }

        //*****************************************************************************************
        //*                                                                                       *
        //*     SET OPTIONS                                                                       *
        //*                                                                                       *
        //*     Saves the new configuration file settings to the options table                    *
        //*                                                                                       *
        //*****************************************************************************************

        public void SetOptions()
        {
            Thread.CurrentThread.CurrentCulture = new System.Globalization.CultureInfo("en-US");
            try
            {
                using (var db = new LiteDatabase(GetFolder() + "\\talmerio.db"))
                {
                    var col = db.GetCollection<Models._Options>("options", BsonAutoId.ObjectId);
                    // Expects the record with Id 1 to exist, and this class never inserts it. If
                    // it is missing, the assignments below throw and the error is logged without
                    // saving.
                    var v = col.Find(x => x.Id == 1).FirstOrDefault();
                    v.TreeColor = GlobalSettings.TreeColor;
                    v.TreeDensity = GlobalSettings.TreeDensity;
                    v.TreeHeight = GlobalSettings.TreeHeight;
                    v.TreeTone = GlobalSettings.TreeTone;
                    v.TreeType = GlobalSettings.TreeType;
                    // Writes the whole document back under its Id, so fields not set here keep
                    // their stored values.
                    col.Update(v);
                }
            }
            catch (Exception errmsg)
            {
                eErrorHandling = new ErrorHandling();
                eErrorHandling.ErrorMessage("Options.cs", "SetOptions", errmsg.ToString());
            }
        }

        //*****************************************************************************************
        //*                                                                                       *
        //*     GET FOLDER                                                                        *
        //*                                                                                       *
        //*     Returns folder location of the program                                            *
        //*                                                                                       *
        //*****************************************************************************************

        private string GetFolder()
        {
            // Returns the executable's directory, where the database file lives.
            fFolder = new Folder();
            return fFolder.GetFolder();
        }
    }
}
