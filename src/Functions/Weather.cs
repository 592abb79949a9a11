/*
 * Reads and writes only the AllWeatherPresetsInstall column of the settings row with Id 1, copying
 * it to or from GlobalSettings.AllWeatherPresetsInstall. Settings.SetSettings copies only its own
 * twelve columns, so the flag is saved only through SetWeatherPresetAll. Both methods use the same
 * talmerio.db file and the same error reporting as Settings.
 */
using LiteDB;
using System;
using System.Linq;
using System.Threading;

namespace talmerio.Functions
{
    /// <summary>
    /// Loads and saves whether the whole weather group is installed, kept in the settings row.
    /// </summary>
    public class Weather
    {
        private ErrorHandling? eErrorHandling;
        private Folder? fFolder;

        public void GetWeatherPresetAll()
        {
            Thread.CurrentThread.CurrentCulture = new System.Globalization.CultureInfo("en-US");
            try
            {
                using (var db = new LiteDatabase(GetFolder() + "\\talmerio.db"))
                {
                    // If the row is missing, FirstOrDefault returns null and the property access
                    // throws into the catch. The global flag then keeps its old value.
                    GlobalSettings.AllWeatherPresetsInstall = db.GetCollection<Models._Settings>("settings", BsonAutoId.ObjectId).Find(x => x.Id == 1).FirstOrDefault().AllWeatherPresetsInstall;
                }
            }
            catch (Exception errmsg)
            {
                eErrorHandling = new ErrorHandling();
                eErrorHandling.ErrorMessage("Weather.cs", "GetWeatherPresetAll", errmsg.ToString());
            }
        }

        public void SetWeatherPresetAll()
        {
            Thread.CurrentThread.CurrentCulture = new System.Globalization.CultureInfo("en-US");
            try
            {
                using (var db = new LiteDatabase(GetFolder() + "\\talmerio.db"))
                {
                    var col = db.GetCollection<Models._Settings>("settings", BsonAutoId.ObjectId);
                    // The row is loaded and then updated, so the other settings columns stay as
                    // stored and only the flag changes.
                    var v = col.Find(x => x.Id == 1).FirstOrDefault();
                    v.AllWeatherPresetsInstall = GlobalSettings.AllWeatherPresetsInstall;
                    col.Update(v);
                }
            }
            catch (Exception errmsg)
            {
                eErrorHandling = new ErrorHandling();
                eErrorHandling.ErrorMessage("Weather.cs", "SetWeatherPresetAll", errmsg.ToString());
            }
        }

        private string GetFolder()
        {
            fFolder = new Folder();
            return fFolder.GetFolder();
        }
    }
}
