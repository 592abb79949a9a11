/*
 * Copies the automation flag between GlobalSettings.AutomationOn and the row with Id 1 of the
 * automation collection in talmerio.db, which sits in the folder Folder reports. GetAutomation
 * loads the stored value into the setting, and SetAutomation writes the setting back. Both open
 * the database only for the call and log any exception through ErrorHandling instead of throwing
 * it.
 */
using LiteDB;
using System;
using System.Linq;
using System.Threading;

namespace talmerio.Functions
{
    /// <summary>
    /// Loads and saves the automation flag, row Id 1 of the automation table.
    /// </summary>
    public class Automate
    {
        private ErrorHandling? eErrorHandling;
        private Folder? fFolder;

        public void GetAutomation()
        {
            Thread.CurrentThread.CurrentCulture = new System.Globalization.CultureInfo("en-US");
            try
            {
                using (var db = new LiteDatabase(GetFolder() + "\\talmerio.db"))
                {
                    // The row must already exist. Without it FirstOrDefault yields null and the
                    // property read throws; the catch logs the error and AutomationOn keeps its
                    // previous value.
                    GlobalSettings.AutomationOn = db.GetCollection<Models._Automation>("automation", BsonAutoId.ObjectId).Find(x => x.Id == 1).FirstOrDefault().AutomationOn;
                }
            }
            catch (Exception errmsg)
            {
                eErrorHandling = new ErrorHandling();
                eErrorHandling.ErrorMessage("Automate.cs", "GetAutomation", errmsg.ToString());
            }
        }

        public void SetAutomation()
        {
            Thread.CurrentThread.CurrentCulture = new System.Globalization.CultureInfo("en-US");
            try
            {
                using (var db = new LiteDatabase(GetFolder() + "\\talmerio.db"))
                {
                    var col = db.GetCollection<Models._Automation>("automation", BsonAutoId.ObjectId);
                    var v = col.Find(x => x.Id == 1).FirstOrDefault();
                    v.AutomationOn = GlobalSettings.AutomationOn;
                    // Update changes only the row read above; nothing in this class inserts one.
                    col.Update(v);
                }
            }
            catch (Exception errmsg)
            {
                eErrorHandling = new ErrorHandling();
                eErrorHandling.ErrorMessage("Automate.cs", "SetAutomation", errmsg.ToString());
            }
        }

        private string GetFolder()
        {
            fFolder = new Folder();
            return fFolder.GetFolder();
        }
    }
}
