// STAND-IN: not the real web services. A small HttpListener server on a loopback port that
// answers every endpoint the program calls, computing each answer from a data folder and the
// query. The licence check always refuses, and a preview is always reported expired.
//
// Data folder layout:
//   products/<prodid>/<build>/         one folder a build; beta.txt in it holds a beta code
//   products/<prodid>/demo.txt         its text is the expired preview's message
//   weekly/<month>/<week>/<tone>/<density>/...   the files of a weekly preset
//   content/<contentid>/<installfolder>/...      the files of an enhancement content item
//   articles/<title>.txt               one unread article a file
//   presets/<package>/ or <file>       preset packages (a folder is served zipped) and files
using Newtonsoft.Json;
using System;
using System.Collections.Generic;
using System.IO;
using System.IO.Compression;
using System.Linq;
using System.Net;
using System.Text;
using System.Threading.Tasks;

namespace ServiceStub
{
    public class StubServer : IDisposable
    {
        private readonly HttpListener listener = new HttpListener();
        private readonly string data;

        public StubServer(int port, string dataFolder)
        {
            data = Path.GetFullPath(dataFolder);
            listener.Prefixes.Add("http://127.0.0.1:" + port + "/");
        }

        public void Start()
        {
            listener.Start();
            Task.Run(async () =>
            {
                while (listener.IsListening)
                {
                    HttpListenerContext context;
                    try
                    {
                        context = await listener.GetContextAsync();
                    }
                    catch (Exception)
                    {
                        return;
                    }
                    _ = Task.Run(() => Handle(context));
                }
            });
        }

        public void Dispose()
        {
            listener.Close();
        }

        private void Handle(HttpListenerContext context)
        {
            var response = context.Response;
            try
            {
                byte[] body = Answer(context.Request);
                if (body == null)
                {
                    response.StatusCode = 404;
                }
                else
                {
                    response.OutputStream.Write(body, 0, body.Length);
                }
            }
            catch (Exception ex)
            {
                Console.Error.WriteLine(ex);
                response.StatusCode = 500;
            }
            response.Close();
        }

        /// <summary>
        /// The services are told apart by the last two segments of the path, and the files by
        /// the leading "files" segment. Null is a 404.
        /// </summary>
        private byte[] Answer(HttpListenerRequest request)
        {
            string[] segments = request.Url.AbsolutePath.Trim('/').Split('/').Select(Uri.UnescapeDataString).ToArray();
            if (segments.Contains("..") || segments.Length < 2)
            {
                return null;
            }
            string baseUrl = request.Url.GetLeftPart(UriPartial.Authority) + "/files/";
            var q = request.QueryString;
            if (segments[0] == "files")
            {
                return ReadFile(string.Join("/", segments.Skip(1)));
            }
            object answer;
            switch (segments[segments.Length - 2] + "/" + segments[segments.Length - 1])
            {
                case "ProductValidation/GetAxisProductValidation":
                    string demo = Path.Combine(data, "products", q["prodid"] ?? "", "demo.txt");
                    answer = new[] { new { Valid = Directory.Exists(Path.Combine(data, "products", q["prodid"] ?? "", q["prodnum"] ?? "")), Demo = true, Active = false, Message = File.Exists(demo) ? File.ReadAllText(demo).Trim() : "" } };
                    break;
                case "ProductValidation/GetAxisProductUpdate":
                    answer = Update(q["prodid"] ?? "", q["prodnum"] ?? "", baseUrl);
                    break;
                case "License/GetLicenseValidation":
                    answer = new[] { new { Valid = false } };
                    break;
                case "ContentUpdates/GetContentUpdates":
                    answer = from id in Folders("content") let install = Folders("content/" + id).FirstOrDefault() select new { ContentId = id, ContentName = install, InstallFolder = install };
                    break;
                case "ContentUpdates/GetContentFiles":
                    string folder = "content/" + q["contentid"] + "/" + Folders("content/" + q["contentid"]).FirstOrDefault();
                    answer = Files(folder).Select(f => new { FileName = f, FileUrl = baseUrl + folder + "/" + f });
                    break;
                case "DropDowns/GetMonthDropDown":
                    answer = Folders("weekly").Select(m => new { MonthFolder = m });
                    break;
                case "DropDowns/GetWeekDropDown":
                    answer = Folders("weekly/" + q["monthfolder"]).Select(w => new { WeekFolder = w });
                    break;
                case "Weekly/GetWeeklyPresets":
                    string weekly = "weekly/" + q["monthfolder"] + "/" + q["weekfolder"] + "/" + q["tone"] + "/" + q["density"];
                    answer = Files(weekly).Select(f => new { FileName = f, FileUrl = baseUrl + weekly + "/" + f });
                    break;
                case "Articles/GetArticlesUnread":
                    answer = Files("articles").Select((f, i) => new { Id = i + 1, Title = Path.GetFileNameWithoutExtension(f), Summary = File.ReadAllText(Path.Combine(data, "articles", f)).Trim() });
                    break;
                default:
                    return null;
            }
            return Encoding.UTF8.GetBytes(JsonConvert.SerializeObject(answer));
        }

        /// <summary>
        /// The newest build folder of the product is the upgrade, unless it is the running one.
        /// </summary>
        private object Update(string prodId, string prodNum, string baseUrl)
        {
            var builds = Folders("products/" + prodId).OrderBy(b => Version.TryParse(b, out var v) ? v : new Version()).ToList();
            if (builds.Count == 0)
            {
                return new[] { new { Valid = false, UpgradeBuild = "", DownloadUrl = "", Beta = "0", BetaCode = "" } };
            }
            string newest = builds.Last();
            string beta = Path.Combine(data, "products", prodId, newest, "beta.txt");
            return new[] { new { Valid = true, UpgradeBuild = newest == prodNum ? "" : newest, DownloadUrl = baseUrl + "products/" + prodId + "/" + newest + ".zip", Beta = File.Exists(beta) ? "1" : "0", BetaCode = File.Exists(beta) ? File.ReadAllText(beta).Trim() : "" } };
        }

        private IEnumerable<string> Folders(string relative)
        {
            string path = Path.Combine(data, relative);
            return Directory.Exists(path) ? Directory.GetDirectories(path).Select(Path.GetFileName).OrderBy(x => x) : Enumerable.Empty<string>();
        }

        private IEnumerable<string> Files(string relative)
        {
            string path = Path.Combine(data, relative);
            return Directory.Exists(path) ? Directory.GetFiles(path, "*", SearchOption.AllDirectories).Select(f => f.Substring(path.Length + 1).Replace('\\', '/')).OrderBy(x => x) : Enumerable.Empty<string>();
        }

        /// <summary>
        /// A file is served as it is; "name.zip" with a folder "name" serves the folder zipped.
        /// </summary>
        private byte[] ReadFile(string relative)
        {
            string path = Path.Combine(data, relative);
            if (File.Exists(path))
            {
                return File.ReadAllBytes(path);
            }
            string folder = path.EndsWith(".zip") ? path.Substring(0, path.Length - 4) : null;
            if (folder == null || !Directory.Exists(folder))
            {
                return null;
            }
            using (var stream = new MemoryStream())
            {
                using (var zip = new ZipArchive(stream, ZipArchiveMode.Create))
                {
                    foreach (string file in Files(folder.Substring(data.Length + 1)))
                    {
                        using (var entry = zip.CreateEntry(file).Open())
                        {
                            byte[] bytes = File.ReadAllBytes(Path.Combine(folder, file));
                            entry.Write(bytes, 0, bytes.Length);
                        }
                    }
                }
                return stream.ToArray();
            }
        }
    }
}
