/*
 * Loads the choices for manual preset selection from the web service: the list of months, the
 * weeks of a chosen month, and the weekly preset files that match the current tree settings and
 * the selected month and week. Each public method awaits one private request method and returns
 * its deserialized list. Results are kept in static lists shared by all instances. The request
 * methods log failures and return null instead of throwing, so callers must check for null. The
 * weekly files request reads Month, Week, TreeTone and TreeDensity from GlobalSettings, so these
 * must be set first.
 */
using System;
using System.Collections.Generic;
using System.Threading;
using System.Threading.Tasks;
using Newtonsoft.Json;
using System.Net.Http;

namespace talmerio.Functions
{
    public class Manual
    {
        /// <summary>
        /// A new instance is created for each logged error.
        /// </summary>
        private ErrorHandling? eErrorHandling;
        private Folder? fFolder;
        /// <summary>
        /// One HttpClient shared by all instances of this class, separate from the clients the
        /// other classes hold.
        /// </summary>
        private static HttpClient client = new HttpClient();
        /// <summary>
        /// Static, so the last result is shared by every instance; after a failed request it holds
        /// null until the next successful fetch.
        /// </summary>
        private static List<Models._Months> monthdata = [];
        private static List<Models._Weeks> weekdata = [];
        private static List<Models._Weekly> weeklydata = [];

        //*****************************************************************************************
        //*                                                                                       *
        //*     GET MONTH DROP DOWN DATA                                                          *
        //*                                                                                       *
        //*     Returns available Month folders                                                   *
        //*                                                                                       *
        //*****************************************************************************************

        public async Task<List<Models._Months>?> GetMonthDropDown()
        {
            // Fixes culture-sensitive formatting on this thread to en-US.
            Thread.CurrentThread.CurrentCulture = new System.Globalization.CultureInfo("en-US");
            try
            {
                // On failure the inner call logs the fault and returns null, so callers can
                // receive null here.
                monthdata = await WebApiMonths();
            }
            catch (Exception errmsg)
            {
                // Reached only by faults outside the inner call. Unlike the inner method, it
                // leaves monthdata unassigned, so the earlier value is returned.
                eErrorHandling = new ErrorHandling();
                eErrorHandling.ErrorMessage("Manual.cs", "GetMonthDropDown", errmsg.ToString());
            }
            return monthdata;
        }

        //*****************************************************************************************
        //*                                                                                       *
        //*     GET WEEK DROP DOWN DATA                                                           *
        //*                                                                                       *
        //*     Returns avaialble Week folders                                                    *
        //*                                                                                       *
        //*****************************************************************************************

        public async Task<List<Models._Weeks>?> GetWeekDropDown(string _Month)
        {
            Thread.CurrentThread.CurrentCulture = new System.Globalization.CultureInfo("en-US");
            try
            {
                // The month value reaches the server unchanged as the monthfolder parameter.
                weekdata = await WebApiWeeks(_Month);
            }
            catch (Exception errmsg)
            {
                eErrorHandling = new ErrorHandling();
                // As in GetMonthDropDown, weekdata keeps its earlier value here rather than being
                // set to null.
                eErrorHandling.ErrorMessage("Manual.cs", "GetWeekDropDown", errmsg.ToString());
            }
            return weekdata;
        }

        //*****************************************************************************************
        //*                                                                                       *
        //*     GET WEEKLY FILES                                                                  *
        //*                                                                                       *
        //*     Returns available Weekly preset files                                             *
        //*                                                                                       *
        //*****************************************************************************************

        public async Task<List<Models._Weekly>?> GetWeeklyFiles()
        {
            Thread.CurrentThread.CurrentCulture = new System.Globalization.CultureInfo("en-US");
            try
            {
                // Takes no arguments, so the result depends entirely on the GlobalSettings values
                // that WebApiWeeklyFiles reads at call time.
                weeklydata = await WebApiWeeklyFiles();
            }
            catch (Exception errmsg)
            {
                eErrorHandling = new ErrorHandling();
                eErrorHandling.ErrorMessage("Manual.cs", "GetWeeklyFiles", errmsg.ToString());
            }
            return weeklydata;
        }

        //*****************************************************************************************
        //*                                                                                       *
        //*     GET FOLDER                                                                        *
        //*                                                                                       *
        //*     Retrieves the folder location of the program                                      *
        //*                                                                                       *
        //*****************************************************************************************

        private string GetFolder()
        {
            // Returns the executable's directory through a new Folder.
            fFolder = new Folder();
            return fFolder.GetFolder();
        }

        //*****************************************************************************************
        //*                                                                                       *
        //*     WEB API MONTHS                                                                    *
        //*                                                                                       *
        //*     Returns available Month folders                                                   *
        //*                                                                                       *
        //*****************************************************************************************

        private async Task<List<Models._Months>?> WebApiMonths()
        {
            Thread.CurrentThread.CurrentCulture = new System.Globalization.CultureInfo("en-US");
            try
            {
                // The credentials from GlobalSettings go into the query string as they stand, so
                // they must be set before any call.
                string url = GlobalSettings.ServiceUrl + "/accuseasonwebapi/api/DropDowns/GetMonthDropDown?prodkey=" + GlobalSettings.ProdKey + "&email=" + GlobalSettings.Email + "&userid=" + GlobalSettings.ServerId;
                // GetStringAsync throws when the status is not a success, so HTTP errors reach the
                // catch below.
                string? result = await client.GetStringAsync(url);
                if (result != null)
                {
                    // A body holding JSON null deserializes to null; malformed JSON throws and is
                    // logged.
                    monthdata = JsonConvert.DeserializeObject<List<Models._Months>>(result);
                }
            }
            catch (Exception errmsg)
            {
                eErrorHandling = new ErrorHandling();
                eErrorHandling.ErrorMessage("Manual.cs", "WebApiMonths", errmsg.ToString());
                // Null marks the failure for the caller and also replaces the shared list.
                monthdata = null;
            }
            return monthdata;
        }

        //*****************************************************************************************
        //*                                                                                       *
        //*     WEB API WEEK                                                                      *
        //*                                                                                       *
        //*     Returns available Week folders                                                    *
        //*                                                                                       *
        //*****************************************************************************************

        private async Task<List<Models._Weeks>?> WebApiWeeks(string sMonth)
        {
            Thread.CurrentThread.CurrentCulture = new System.Globalization.CultureInfo("en-US");
            try
            {
                // Adds the chosen month as monthfolder to the same credentials the month request
                // sends.
                string url = GlobalSettings.ServiceUrl + "/accuseasonwebapi/api/DropDowns/GetWeekDropDown?prodkey=" + GlobalSettings.ProdKey + "&email=" + GlobalSettings.Email + "&userid=" + GlobalSettings.ServerId + "&monthfolder=" + sMonth;
                string? result = await client.GetStringAsync(url);
                if (result != null)
                {
                    weekdata = JsonConvert.DeserializeObject<List<Models._Weeks>>(result);
                }
            }
            catch (Exception errmsg)
            {
                eErrorHandling = new ErrorHandling();
                eErrorHandling.ErrorMessage("Manual.cs", "WebApiWeeks", errmsg.ToString());
                // GetWeekDropDown passes this null on to its caller.
                weekdata = null;
            }
            return weekdata;
        }

        //*****************************************************************************************
        //*                                                                                       *
        //*     WEB API WEEKLY FILES                                                              *
        //*                                                                                       *
        //*     Returns a list of preset files                                                    *
        //*                                                                                       *
        //*****************************************************************************************

        private async Task<List<Models._Weekly>?> WebApiWeeklyFiles()
        {
            Thread.CurrentThread.CurrentCulture = new System.Globalization.CultureInfo("en-US");
            try
            {
                // Two tree settings and the selected month and week narrow the preset list. For
                // example, TreeTone "A", TreeDensity "B", Month "M1" and Week "W2" add
                // &tone=A&density=B&monthfolder=M1&weekfolder=W2 after the credentials.
                // TreeHeight, TreeType and TreeColor are not sent.
                string url = GlobalSettings.ServiceUrl + "/accuseasonwebapi/api/Weekly/GetWeeklyPresets?prodkey=" + GlobalSettings.ProdKey + "&email=" + GlobalSettings.Email + "&userid=" + GlobalSettings.ServerId + "&tone=" + GlobalSettings.TreeTone + "&density=" + GlobalSettings.TreeDensity + "&monthfolder=" + GlobalSettings.Month + "&weekfolder=" + GlobalSettings.Week;
                string? result = await client.GetStringAsync(url);
                if (result != null)
                {
                    weeklydata = JsonConvert.DeserializeObject<List<Models._Weekly>>(result);
                }
            }
            catch (Exception errmsg)
            {
                eErrorHandling = new ErrorHandling();
                eErrorHandling.ErrorMessage("Manual.cs", "WebApiWeeklyFiles", errmsg.ToString());
                // Null is returned to GetWeeklyFiles, which passes it on unchanged.
                weeklydata = null;
            }
            return weeklydata;
        }
    }
}
