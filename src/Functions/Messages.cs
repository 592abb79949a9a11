/*
 * Fetches the current user's unread articles from the web service by email and product id and
 * returns them as a deserialized list. GetUnreadArticleCount wraps the private request, and both
 * methods log failures and return null instead of throwing. Unlike the other request classes, the
 * result list is an instance field, so each Messages object keeps its own last result while the
 * HttpClient is shared.
 */
using System;
using System.Collections.Generic;
using System.Threading;
using System.Threading.Tasks;
using Newtonsoft.Json;
using System.Net.Http;

namespace talmerio.Functions
{
    public class Messages
    {
        private ErrorHandling? eErrorHandling;
        private static HttpClient client = new HttpClient();
        /// <summary>
        /// Per instance and starting as an empty list, so an object returns only results from its
        /// own calls.
        /// </summary>
        private List<Models._ArticlesUnread>? articledata = new List<Models._ArticlesUnread>();

        //*****************************************************************************************
        //*                                                                                       *
        //*     GET UNREAD ARTICLES COUNT                                                         *
        //*                                                                                       *
        //*     Returns the count of unread articles for the logged in user                       *
        //*                                                                                       *
        //*****************************************************************************************

        public async Task<List<Models._ArticlesUnread>?> GetUnreadArticleCount()
        {
            Thread.CurrentThread.CurrentCulture = new System.Globalization.CultureInfo("en-US");
            try
            {
                // The inner method already logs its own failures and returns null, so this catch
                // sees only faults outside it.
                articledata = await WebApiUnreadArticles();
            }
            catch (Exception errmsg)
            {
                eErrorHandling = new ErrorHandling();
                eErrorHandling.ErrorMessage("Messages.cs", "GetUnreadArticleCount", errmsg.ToString());
                articledata = null;
            }
            return articledata;
        }

        //*****************************************************************************************
        //*                                                                                       *
        //*     WEB API UNREAD ARTICLES                                                           *
        //*                                                                                       *
        //*     Returns unread articles from the users email address                              *
        //*                                                                                       *
        //*****************************************************************************************

        private async Task<List<Models._ArticlesUnread>?> WebApiUnreadArticles()
        {
            Thread.CurrentThread.CurrentCulture = new System.Globalization.CultureInfo("en-US");
            try
            {
                // Uses a different service path and sends Email with ProdId instead of the product
                // key credentials; Email must be set first.
                string url = GlobalSettings.ServiceUrl + "/minenowebapi/api/Articles/GetArticlesUnread?email=" + GlobalSettings.Email + "&prodid=" + GlobalSettings.ProdId;
                string? result = await client.GetStringAsync(url);
                if (result != null)
                {
                    // JSON null gives null; malformed JSON throws and reaches the catch below.
                    articledata = JsonConvert.DeserializeObject<List<Models._ArticlesUnread>>(result);
                }
            }
            catch (Exception errmsg)
            {
                eErrorHandling = new ErrorHandling();
                eErrorHandling.ErrorMessage("Messages.cs", "WebApiUnreadArticles", errmsg.ToString());
                // Null tells GetUnreadArticleCount, and through it the caller, that the request
                // failed.
                articledata = null;
            }
            return articledata;
        }
    }
}
