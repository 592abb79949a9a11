/*
 * Keeps a single-record log in the local LiteDB database of which preset of each kind was last
 * applied, and lets callers read it or blank it. PresetLogging updates the fields of the record
 * with Id 1 chosen by a one-letter type code. GetPresetLog returns every record in the collection,
 * and ClearPresetLog blanks all five fields. The record must already exist, since none of these
 * methods inserts it. Each method opens the database beside the executable for one operation and
 * logs failures instead of throwing.
 */
using LiteDB;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading;

namespace talmerio.Functions
{
    public class PresetLog
    {
        /// <summary>
        /// Static, so the last read is shared by all instances; it becomes null after a failed
        /// read.
        /// </summary>
        private static List<Models._PresetLog> presetlog = [];
        private ErrorHandling? eErrorHandling;
        private Folder? fFolder;

        //*****************************************************************************************
        //*                                                                                       *
        //*     PRESET LOGGING                                                                    *
        //*                                                                                       *
        //*     Sets the current preset in the logging table.                                     *
        //*                                                                                       *
        //*****************************************************************************************

        public void PresetLogging(string _Preset, string _PresetType)
        {
            Thread.CurrentThread.CurrentCulture = new System.Globalization.CultureInfo("en-US");
            try
            {
                // Same database file that Options uses; the using block closes it after the
                // update.
                using (var db = new LiteDatabase(GetFolder() + "\\talmerio.db"))
                {
                    //
                    // This logs the current preset which has been applied by the user. It 
                    // holds one record at a time for the current preset selected
                    //
                    var col = db.GetCollection<Models._PresetLog>("presetlog", BsonAutoId.ObjectId);
                    // If the record is missing, v is null, the first assignment throws, and the
                    // error is logged with nothing saved.
                    var v = col.Find(x => x.Id == 1).FirstOrDefault();
                    // Vegetation and the monthly or weekly kinds replace each other, so setting
                    // one blanks the other field; terrain, weather and enhancement presets are set
                    // on their own. For example, "M" with "Week 3" sets WeeklyPreset to "Week 3"
                    // and VegPreset to "".
                    switch (_PresetType)
                    {
                        case "V":                               //Vegetation preset
                            v.VegPreset = _Preset;
                            v.WeeklyPreset = "";
                            break;
                        case "T":                               //Terrain preset
                            v.TerrainPreset = _Preset;
                            break;
                        case "W":                               //Weather preset
                            v.WxPreset = _Preset;
                            break;
                        // "M" and "A" store into the same WeeklyPreset field, so the record does
                        // not show which of the two was applied.
                        case "M":                               //Monthly preset
                            v.WeeklyPreset = _Preset;
                            v.VegPreset = "";
                            break;
                        case "A":                               //Weekly preset
                            v.WeeklyPreset = _Preset;
                            v.VegPreset = "";
                            break;
                        // Any other code, including the null that Enhancements sends, records an
                        // enhancement preset.
                        default:                                //Enhancement Preset
                            v.EnhPreset = _Preset;
                            break;
                    }
                    // Writes the whole record back, so fields this call did not touch keep their
                    // stored values.
                    col.Update(v);
                }
            }
            catch (Exception errmsg)
            {
                eErrorHandling = new ErrorHandling();
                eErrorHandling.ErrorMessage("PresetLog.cs", "PresetLogging", errmsg.ToString());
            }
        }

        //*****************************************************************************************
        //*                                                                                       *
        //*     GET PRESET LOG                                                                    *
        //*                                                                                       *
        //*     Returns the current preset which has been applied                                 *
        //*                                                                                       *
        //*****************************************************************************************

        public List<Models._PresetLog>? GetPresetLog()
        {
            Thread.CurrentThread.CurrentCulture = new System.Globalization.CultureInfo("en-US");
            try
            {
                using (var db = new LiteDatabase(GetFolder() + "\\talmerio.db"))
                {
                    var col = db.GetCollection<Models._PresetLog>("presetlog", BsonAutoId.ObjectId);
                    // Returns every record; with the single-record layout this is a list of one,
                    // or an empty list if the record was never created.
                    presetlog = col.Query().ToList();
                }
            }
            catch (Exception errmsg)
            {
                eErrorHandling = new ErrorHandling();
                eErrorHandling.ErrorMessage("PresetLog.cs", "GetPresetLog", errmsg.ToString());
                // Null tells the caller the read failed.
                presetlog = null;
            }
            return presetlog;
        }

        //*****************************************************************************************
        //*                                                                                       *
        //*     CLEAR PRESET LOG                                                                  *
        //*                                                                                       *
        //*     Removes the log of the last preset which was applied.                             *
        //*                                                                                       *
        //*****************************************************************************************

        public void ClearPresetLog()
        {
            Thread.CurrentThread.CurrentCulture = new System.Globalization.CultureInfo("en-US");
            try
            {
                using (var db = new LiteDatabase(GetFolder() + "\\talmerio.db"))
                {
                    var col = db.GetCollection<Models._PresetLog>("presetlog", BsonAutoId.ObjectId);
                    // Same precondition as PresetLogging: the record with Id 1 must already exist.
                    var v = col.Find(x => x.Id == 1).FirstOrDefault();
                    // Blanks fields with empty strings rather than null, the same value
                    // PresetLogging uses when it clears the other field.
                    v.VegPreset = "";
                    v.TerrainPreset = "";
                    v.WxPreset = "";
                    v.EnhPreset = "";
                    v.WeeklyPreset = "";
                    col.Update(v);
                }
            }
            catch (Exception errmsg)
            {
                eErrorHandling = new ErrorHandling();
                eErrorHandling.ErrorMessage("PresetLog.xaml.cs", "ClearPresetLog", errmsg.ToString());
            }
        }

        //*****************************************************************************************
        //*                                                                                       *
        //*     GET FOLDER                                                                        *
        //*                                                                                       *
        //*     Returns the location of the programs installed folder                             *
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
