/*
 * Fetches the list of available enhancements from the web service and, for one chosen item, the
 * list of its files, each returned as a list deserialized from JSON. GetEnhancementData fills the
 * static enhdata list. GetEnhancementFileData looks up the chosen item in that same list to record
 * its name through PresetLog, so the first call must succeed before the second. The file list then
 * goes to the static enhfiledata list. Failures are written to the error log and make the result
 * null instead of throwing.
 */
using LiteDB;
using Newtonsoft.Json;
using Microsoft.VisualBasic.FileIO;
using System;
using System.Collections.Generic;
using System.IO.Compression;
using System.Linq;
using System.Net.Http;
using System.Threading;
using System.Threading.Tasks;
using System.Windows;
using System.Windows.Forms;

namespace talmerio.Functions
{
    public class Enhancements
    {
        /// <summary>
        /// Created anew in each catch block and holds no state between calls.
        /// </summary>
        private ErrorHandling? eErrorHandling;
        private Folder? fFolder;
        /// <summary>
        /// One HttpClient shared by every instance of this class, so repeated requests reuse it
        /// instead of creating a client per call.
        /// </summary>
        private static HttpClient client = new HttpClient();
        /// <summary>
        /// Static, so the last fetched list is shared across all Enhancements instances;
        /// GetEnhancementFileData searches it for the chosen item's name.
        /// </summary>
        private static List<Models._Enhancements> enhdata = [];
        /// <summary>
        /// Static as well; holds the last fetched file list, or null after a failure.
        /// </summary>
        private static List<Models._EnhancementFiies> enhfiledata = [];
        private PresetLog? pPresetLog;
        //*****************************************************************************************
        //*                                                                                       *
        //*     GET ENHANCEMENT DATA                                                              *
        //*                                                                                       *
        //*     Returns Enhancement Information                                                   *
        //*                                                                                       *
        //*****************************************************************************************

        public async Task<List<Models._Enhancements>?> GetEnhancementData()
        {
            // Fixes culture-sensitive formatting and parsing on this thread to en-US, whatever the
            // user's regional settings.
            Thread.CurrentThread.CurrentCulture = new System.Globalization.CultureInfo("en-US");
            try
            {
                // WebApiEnhancementContent catches its own errors and returns null, so this catch
                // sees only faults outside that call; a null result is passed on as is.
                enhdata = await WebApiEnhancementContent();
            }
            catch (Exception errmsg)
            {
                eErrorHandling = new ErrorHandling();
                eErrorHandling.ErrorMessage("Enhancement.cs", "GetEnhancementData", errmsg.ToString());
                // Null tells the caller the fetch failed, and it also empties the shared list that
                // GetEnhancementFileData searches.
                enhdata = null;
            }
            return enhdata;
        }

        //*****************************************************************************************
        //*                                                                                       *
        //*     GET ENHANCEMENT FILE DATA                                                         *
        //*                                                                                       *
        //*     Returns Enhancement Files to be transferred to local computer                     *
        //*                                                                                       *
        //*****************************************************************************************

        public async Task<List<Models._EnhancementFiies>?> GetEnhancementFileData(string sContentId)
        {
            Thread.CurrentThread.CurrentCulture = new System.Globalization.CultureInfo("en-US");
            try
            {
                // Precondition: GetEnhancementData must already have returned a list holding
                // sContentId. Otherwise the lookup or the name read below throws, and the method
                // logs it and returns null before any file request.
                var v = enhdata.Where(x => x.ContentId == sContentId).FirstOrDefault();
                pPresetLog = new PresetLog();
                // A null preset type falls to the default branch of PresetLogging, so the content
                // name is stored as the enhancement preset.
                pPresetLog.PresetLogging(v.ContentName, null);
                // Runs only after the name is logged, so a failed file fetch still leaves that
                // name recorded.
                enhfiledata = await WebApiEnhancementContentFiles(sContentId);
            }
            catch (Exception errmsg)
            {
                eErrorHandling = new ErrorHandling();
                eErrorHandling.ErrorMessage("Enhancement.cs", "GetEnhancementFileData", errmsg.ToString());
                enhfiledata = null;
            }
            return enhfiledata;
        }

        //*****************************************************************************************
        //*                                                                                       *
        //*     GET FOLDER                                                                        *
        //*                                                                                       *
        //*     Retrieves the folder location where the application is installed                  *
        //*                                                                                       *
        //*****************************************************************************************

        private string GetFolder()
        {
            fFolder = new Folder();
            // Each call uses a new Folder and returns the running executable's directory.
            return fFolder.GetFolder();
        }

        //*****************************************************************************************
        //*                                                                                       *
        //*     WEB API ENHANCEMENT CONTENT                                                       *
        //*                                                                                       *
        //*     Returns Enhancement Content Items                                                 *
        //*                                                                                       *
        //*****************************************************************************************

        private async Task<List<Models._Enhancements>?> WebApiEnhancementContent()
        {
            Thread.CurrentThread.CurrentCulture = new System.Globalization.CultureInfo("en-US");
            try
            {
                // The credentials from GlobalSettings go into the query string as they stand, so
                // GlobalSettings must be filled before this runs.
                string url = GlobalSettings.ServiceUrl + "/accuseasonwebapi/api/ContentUpdates/GetContentUpdates?prodkey=" + GlobalSettings.ProdKey + "&email=" + GlobalSettings.Email + "&userid=" + GlobalSettings.ServerId;
                // GetStringAsync throws when the response status is not a success, so such a
                // response reaches the catch block and yields null.
                string? result = await client.GetStringAsync(url);
                if (result != null)
                {
                    // A body holding JSON null deserializes to null, which is then returned;
                    // malformed JSON throws and is logged.
                    enhdata = JsonConvert.DeserializeObject<List<Models._Enhancements>>(result);
                }
            }
            catch (Exception errmsg)
            {
                eErrorHandling = new ErrorHandling();
                eErrorHandling.ErrorMessage("Enhancements.cs", "WebApiEnhancementContent", errmsg.ToString());
                enhdata = null;
            }
            return enhdata;
        }

        //*****************************************************************************************
        //*                                                                                       *
        //*     WEB API ENHANCEMENT CONTENT FILES                                                 *
        //*                                                                                       *
        //*     Returns Enhancement Content Files                                                 *
        //*                                                                                       *
        //*****************************************************************************************

        private async Task<List<Models._EnhancementFiies>?> WebApiEnhancementContentFiles(string sContentId)
        {
            Thread.CurrentThread.CurrentCulture = new System.Globalization.CultureInfo("en-US");
            try
            {
                // Same request as the content list with contentid added, so the server returns
                // only the files of that one item.
                string url = GlobalSettings.ServiceUrl + "/accuseasonwebapi/api/ContentUpdates/GetContentFiles?prodkey=" + GlobalSettings.ProdKey + "&email=" + GlobalSettings.Email + "&userid=" + GlobalSettings.ServerId + "&contentid=" + sContentId;
                string? result = await client.GetStringAsync(url);
                if (result != null)
                {
                    enhfiledata = JsonConvert.DeserializeObject<List<Models._EnhancementFiies>>(result);
                }
            }
            catch (Exception errmsg)
            {
                eErrorHandling = new ErrorHandling();
                eErrorHandling.ErrorMessage("Enhancements.cs", "WebApiEnhancementContentFiles", errmsg.ToString());
                // Null goes back to GetEnhancementFileData, which returns it unchanged.
                enhfiledata = null;
            }
            return enhfiledata;
        }
    }
}
