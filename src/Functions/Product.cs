/*
 * Asks the web service for this build's demo status and for updates to the installed build. The
 * product is identified by the ProductNum and BuildNum constants, not by user credentials. Each
 * public method awaits its private request, then returns the shared static list that request
 * filled, so every Product instance sees the last fetched data. The demo request drops its
 * failures without logging, while the update request logs them; both then give null.
 */
using System;
using System.Collections.Generic;
using System.Threading;
using System.Threading.Tasks;
using Newtonsoft.Json;
using System.Net.Http;

namespace talmerio.Functions
{
    public class Product
    {
        /// <summary>
        /// Shared by all Product instances.
        /// </summary>
        private static HttpClient client = new HttpClient();
        private ErrorHandling? eErrorHandling;
        private Folder? fFolder;
        /// <summary>
        /// Static; CheckDemo returns this field, not the awaited task's value, so it reflects
        /// whatever the request method stored.
        /// </summary>
        private static List<Models._Product> proddata = [];
        private static List<Models._Update> updatedata = [];
        private static Models._Error errordata = new Models._Error();

        //*****************************************************************************************
        //*                                                                                       *
        //*     CHECK DEMO                                                                        *
        //*                                                                                       *
        //*     Calls the web api to retrieves the product demo status                            *
        //*                                                                                       *
        //*****************************************************************************************

        public async Task<List<Models._Product>?> CheckDemo()
        {
            Thread.CurrentThread.CurrentCulture = new System.Globalization.CultureInfo("en-US");
            try
            {
                // The returned value is discarded, because proddata, set inside the request
                // method, carries the result back.
                await WebApiDemoStastus();
            }
            catch (Exception errmsg)
            {
                eErrorHandling = new ErrorHandling();
                eErrorHandling.ErrorMessage("Product.cs", "CheckDemo", errmsg.ToString());
                // Reached only by faults outside the request method, which handles its own errors.
                proddata = null;
            }
            return proddata;
        }

        //*****************************************************************************************
        //*                                                                                       *
        //*     CHECK UPDATES                                                                     *
        //*                                                                                       *
        //*     Calls the web api to retrieve product updates                                     *
        //*                                                                                       *
        //*****************************************************************************************

        public async Task<List<Models._Update>?> CheckUpdates()
        {
            Thread.CurrentThread.CurrentCulture = new System.Globalization.CultureInfo("en-US");
            try
            {
                // Same pattern as CheckDemo: the result comes back through the static updatedata
                // field.
                await WebApiUpdateStatus();
            }
            catch (Exception errmsg)
            {
                eErrorHandling = new ErrorHandling();
                eErrorHandling.ErrorMessage("Product.cs", "CheckUpdates", errmsg.ToString());
                updatedata = null;
            }
            return updatedata;

        }

        //*****************************************************************************************
        //*                                                                                       *
        //*     GET FOLDER                                                                        *
        //*                                                                                       *
        //*     Gets the application folder location                                              *
        //*                                                                                       *
        //*****************************************************************************************
        private string GetFolder()
        {
            fFolder = new Folder();
            return fFolder.GetFolder();
        }

        //*****************************************************************************************
        //*                                                                                       *
        //*     WEB API DEMO STATUS                                                               *
        //*                                                                                       *
        //*     Retrieves the product demo status                                                 *
        //*                                                                                       *
        //*****************************************************************************************

        private async Task<List<Models._Product>?> WebApiDemoStastus()
        {
            Thread.CurrentThread.CurrentCulture = new System.Globalization.CultureInfo("en-US");
            try
            {
                // Sends no user settings, only the compile-time ProductNum and BuildNum, so it can
                // run before the user's credentials are loaded.
                string url = GlobalSettings.ServiceUrl + "/securityapi/api/ProductValidation/GetAxisProductValidation?prodid=" + GlobalSettings.ProductNum + "&prodnum=" + GlobalSettings.BuildNum;
                string? result = await client.GetStringAsync(url);
                if (result != null)
                {
                    proddata = JsonConvert.DeserializeObject<List<Models._Product>>(result);
                }
            }
            catch
            {
                // This bare catch sets null without writing to the error log, so a failed demo
                // check leaves no log entry.
                proddata = null;
            }
            return proddata;
        }

        //*****************************************************************************************
        //*                                                                                       *
        //*     WEB API UPDATE STATUS                                                             *
        //*                                                                                       *
        //*     Retrieves updates for the product for the installed build                         *
        //*                                                                                       *
        //*****************************************************************************************

        private async Task<List<Models._Update>?> WebApiUpdateStatus()
        {
            Thread.CurrentThread.CurrentCulture = new System.Globalization.CultureInfo("en-US");
            try
            {
                // Uses the same constants as the demo check against the update endpoint, so the
                // installed build is identified only by BuildNum.
                string url = GlobalSettings.ServiceUrl + "/securityapi/api/ProductValidation/GetAxisProductUpdate?prodid=" + GlobalSettings.ProductNum + "&prodnum=" + GlobalSettings.BuildNum;
                string? result = await client.GetStringAsync(url);
                if (result != null)
                {
                    // JSON null yields null; malformed JSON throws and is logged below.
                    updatedata = JsonConvert.DeserializeObject<List<Models._Update>>(result);
                }
            }
            catch (Exception errmsg)
            {
                eErrorHandling = new ErrorHandling();
                eErrorHandling.ErrorMessage("Product.cs", "WebApiUpdateStatus", errmsg.ToString());
                // CheckUpdates then returns this null through the static field.
                updatedata = null;
            }
            return updatedata;
        }
    }
}
