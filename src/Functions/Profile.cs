/*
 * Validates the licence with the service and keeps the accepted profile as row Id 1 of the profile
 * collection. ReadLocalProfile loads that row and, when it exists, sends its e-mail and key back
 * through RegisterProfile, so every read revalidates online and rewrites the row. RegisterProfile
 * stores only a valid answer and copies the licence details into GlobalSettings. A failed
 * stored-profile read or a failed service call comes back as a _Error with a message rather than
 * as an exception.
 */
using LiteDB;
using Newtonsoft.Json;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Net.Http;
using System.Threading;
using System.Threading.Tasks;

namespace talmerio.Functions
{
    /// <summary>
    /// Keeps the licence profile, row Id 1 of the profile table, and checks it with the licence
    /// service. Only a profile the service accepts is stored.
    /// </summary>
    public class Profile
    {
        private static HttpClient client = new HttpClient();
        private ErrorHandling? eErrorHandling;
        private Folder fFolder = new Folder();

        //*****************************************************************************************
        //*                                                                                       *
        //*     READ LOCAL PROFILE                                                                *
        //*                                                                                       *
        //*     No stored profile: not valid and no error, so registration opens. A stored one is *
        //*     checked with the licence service.                                                 *
        //*                                                                                       *
        //*****************************************************************************************

        public async Task<Models._Error> ReadLocalProfile()
        {
            Models._Profile? profile = null;
            try
            {
                using (var db = new LiteDatabase(fFolder.GetFolder() + "\\talmerio.db"))
                {
                    profile = db.GetCollection<Models._Profile>("profile", BsonAutoId.ObjectId).Find(x => x.Id == 1).FirstOrDefault();
                }
            }
            catch (Exception errmsg)
            {
                eErrorHandling = new ErrorHandling();
                eErrorHandling.ErrorMessage("Profile.cs", "ReadLocalProfile", errmsg.ToString());
                // A database error is reported as GenericError, which is distinct from the
                // connection and key errors that RegisterProfile returns.
                return new Models._Error { Error = true, Message = GlobalSettings.GenericError };
            }
            if (profile == null)
            {
                return new Models._Error();
            }
            // The stored key is checked again on every read, so a licence the service stops
            // accepting returns LicenseKeyError even though a profile is stored.
            return await RegisterProfile(profile.Email, profile.ProdKey);
        }

        //*****************************************************************************************
        //*                                                                                       *
        //*     REGISTER PROFILE                                                                  *
        //*                                                                                       *
        //*     Checks a new e-mail and key with the licence service and stores them only when   *
        //*     the service accepts them.                                                         *
        //*                                                                                       *
        //*****************************************************************************************

        public async Task<Models._Error> RegisterProfile(string sEmail, string sProdKey)
        {
            Thread.CurrentThread.CurrentCulture = new System.Globalization.CultureInfo("en-US");
            List<Models._Profile>? answer;
            try
            {
                string url = GlobalSettings.ServiceUrl + "/securityapi/api/License/GetLicenseValidation?email=" + Uri.EscapeDataString(sEmail) + "&prodkey=" + Uri.EscapeDataString(sProdKey) + "&prodid=" + GlobalSettings.ProductNum;
                // A request failure, a non-success status or a response that is not a JSON list
                // all end in the catch and return ServerConnectionError.
                answer = JsonConvert.DeserializeObject<List<Models._Profile>>(await client.GetStringAsync(url));
            }
            catch (Exception errmsg)
            {
                eErrorHandling = new ErrorHandling();
                eErrorHandling.ErrorMessage("Profile.cs", "RegisterProfile", errmsg.ToString());
                return new Models._Error { Error = true, Message = GlobalSettings.ServerConnectionError };
            }
            // The answer may list several entries, and the first one marked Valid is taken. A null
            // or empty answer, or one with no valid entry, is a key error.
            var license = answer?.FirstOrDefault(x => x.Valid);
            if (license == null)
            {
                return new Models._Error { Error = true, Message = GlobalSettings.LicenseKeyError };
            }
            // Fixing Id at 1 makes Upsert replace the single row that ReadLocalProfile reads. The
            // e-mail and key come from the input, not from the answer.
            license.Id = 1;
            license.Email = sEmail;
            license.ProdKey = sProdKey;
            using (var db = new LiteDatabase(fFolder.GetFolder() + "\\talmerio.db"))
            {
                db.GetCollection<Models._Profile>("profile", BsonAutoId.ObjectId).Upsert(license);
            }
            // GlobalSettings receives the licence details only after the row is saved.
            GlobalSettings.Email = license.Email;
            GlobalSettings.ProdKey = license.ProdKey;
            GlobalSettings.ServerId = license.ServerId;
            GlobalSettings.ProdId = license.ProdId;
            return new Models._Error { Valid = true };
        }
    }
}
