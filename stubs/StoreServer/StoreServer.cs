// Stand-in for the store server, which cannot be had here: a small HttpListener program on the
// address that the program's App.config names. It answers the purchased list with a correct
// servercheck and the purchases that a caller has set with SetPurchases (none otherwise), serves
// covers and book packages as files from the content folder given to it, and always refuses the
// card check, since that is a licence server.
using System;
using System.Collections.Generic;
using System.IO;
using System.Net;
using System.Text;
using System.Threading;
using AssemblyAttributes;
using Newtonsoft.Json;
using SumatraPDFControlTest.Models;
using SumatraPDFControlTest.Utils;

namespace StoreServer
{
    public class StoreServer : IDisposable
    {
        private readonly HttpListener listener = new HttpListener();
        private readonly Dictionary<string, List<PurchasedEbookData>> purchases = new Dictionary<string, List<PurchasedEbookData>>();
        private readonly string contentFolder;
        private readonly Uri purchasedUrl = new Uri(StringPool.GetPooledString(7984));
        private readonly Uri cardUrl = new Uri(StringPool.GetPooledString(8979));

        public StoreServer(string contentFolder)
        {
            this.contentFolder = Path.GetFullPath(contentFolder);
            listener.Prefixes.Add(purchasedUrl.GetLeftPart(UriPartial.Authority) + "/");
            listener.Start();
            new Thread(Serve) { IsBackground = true }.Start();
        }

        public void SetPurchases(int userId, List<PurchasedEbookData> purchasedEbookDataList)
        {
            lock (purchases)
            {
                purchases[userId.ToString()] = purchasedEbookDataList;
            }
        }

        private void Serve()
        {
            while (true)
            {
                HttpListenerContext context;
                try
                {
                    context = listener.GetContext();
                }
                catch (Exception)
                {
                    return;
                }
                try
                {
                    Answer(context.Request, context.Response);
                }
                catch (Exception exception)
                {
                    Console.Error.WriteLine(exception);
                    context.Response.Abort();
                }
            }
        }

        private void Answer(HttpListenerRequest request, HttpListenerResponse response)
        {
            string path = request.Url.AbsolutePath;
            byte[] body;
            if (path == purchasedUrl.AbsolutePath)
            {
                body = Json(PurchasedList(request.QueryString["userId"], request.QueryString["check"]));
            }
            else if (path == cardUrl.AbsolutePath)
            {
                body = Json(new SetHcodeResult { IsSuccussful = false, ErrorMsg = "The card is not activated: this store stand-in refuses every card check." });
            }
            else
            {
                string file = Path.GetFullPath(Path.Combine(contentFolder, Uri.UnescapeDataString(path).TrimStart('/')));
                if (!file.StartsWith(contentFolder + Path.DirectorySeparatorChar) || !File.Exists(file))
                {
                    response.StatusCode = (int)HttpStatusCode.NotFound;
                    response.Close();
                    return;
                }
                body = File.ReadAllBytes(file);
            }
            response.ContentLength64 = body.Length;
            response.OutputStream.Write(body, 0, body.Length);
            response.Close();
        }

        private PurchasedData PurchasedList(string userId, string check)
        {
            if (userId == null || check != Tools.createCheck(userId))
            {
                return new PurchasedData { IsSuccussful = false };
            }
            List<PurchasedEbookData> list;
            lock (purchases)
            {
                purchases.TryGetValue(userId, out list);
            }
            return new PurchasedData
            {
                IsSuccussful = true,
                servercheck = Tools.createCheck(userId, Tools.createCheck(userId)),
                PurchasedEbookDataList = list ?? new List<PurchasedEbookData>()
            };
        }

        private static byte[] Json(object value)
        {
            return Encoding.UTF8.GetBytes(JsonConvert.SerializeObject(value));
        }

        public void Dispose()
        {
            listener.Close();
        }

        static void Main(string[] args)
        {
            string contentFolder = args.Length > 0 ? args[0] : "content";
            using (new StoreServer(contentFolder))
            {
                Console.WriteLine("Store stand-in on " + StringPool.GetPooledString(7984) + ", content from " + Path.GetFullPath(contentFolder) + "; Ctrl+C stops it.");
                Thread.Sleep(Timeout.Infinite);
            }
        }
    }
}
