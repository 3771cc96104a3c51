// Stands in for the vendor's version/update server (Admin.Config.ApiAddressConfig + "getVersion" and the
// package download at link_update). Listens on 127.0.0.1 only.
// Usage: UpdateServer.exe <packages folder> [port, default 8765]
// The packages folder holds one sub-folder per version (e.g. 1.0.1.0\IXVILIA.Signatures.exe); the newest
// is offered to a caller that posts an older version and is served zipped at /package/<version>.zip.
using System;
using System.IO;
using System.IO.Compression;
using System.Linq;
using System.Net;
using System.Text;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;

namespace UpdateServer
{
    static class Program
    {
        static string _pathPackages;
        static string _baseUrl;

        static void Main(string[] args)
        {
            _pathPackages = Path.GetFullPath(args.Length > 0 ? args[0] : "packages");
            _baseUrl = "http://127.0.0.1:" + (args.Length > 1 ? args[1] : "8765") + "/";
            HttpListener listener = new HttpListener();
            listener.Prefixes.Add(_baseUrl);
            listener.Start();
            Console.WriteLine("UpdateServer " + _baseUrl + " packages " + _pathPackages);
            while (true)
            {
                HttpListenerContext ctx = listener.GetContext();
                try { _handle(ctx); }
                catch (Exception ex) { Console.WriteLine(ex); }
                finally { ctx.Response.Close(); }
            }
        }

        static void _handle(HttpListenerContext ctx)
        {
            string path = ctx.Request.Url.AbsolutePath;
            Console.WriteLine(ctx.Request.HttpMethod + " " + path);
            Version newest = Directory.Exists(_pathPackages) ? Directory.GetDirectories(_pathPackages)
                .Select(d => Version.TryParse(Path.GetFileName(d), out Version v) ? v : null).Where(v => v != null).DefaultIfEmpty().Max() : null;

            if (path.EndsWith("/getVersion") && ctx.Request.HttpMethod == "POST")
            {
                string body = new StreamReader(ctx.Request.InputStream, Encoding.UTF8).ReadToEnd();
                string posted = (string)JObject.Parse(body).SelectToken("data.version");
                object reply;
                if (!Version.TryParse(posted ?? "", out Version current))
                    reply = new { status = "error", message = "Phiên bản không hợp lệ: " + posted };
                else
                {
                    bool isNewer = newest != null && newest > current;
                    reply = new
                    {
                        status = "success",
                        message = "",
                        data = new
                        {
                            version = isNewer ? newest.ToString() : posted,
                            auto = isNewer ? "true" : "false",
                            version_info = isNewer ? "Phiên bản " + newest : "",
                            link_update = isNewer ? _baseUrl + "package/" + newest + ".zip" : "",
                            time = DateTime.Now.ToString("yyyy-MM-dd HH:mm:ss")
                        }
                    };
                }
                _send(ctx, "application/json", Encoding.UTF8.GetBytes(JsonConvert.SerializeObject(reply)));
            }
            else if (path.StartsWith("/package/") && path.EndsWith(".zip") && Directory.Exists(Path.Combine(_pathPackages, Path.GetFileNameWithoutExtension(path))))
            {
                string dir = Path.Combine(_pathPackages, Path.GetFileNameWithoutExtension(path));
                MemoryStream ms = new MemoryStream();
                using (ZipArchive zip = new ZipArchive(ms, ZipArchiveMode.Create, true))
                    foreach (string file in Directory.GetFiles(dir, "*", SearchOption.AllDirectories))
                        using (Stream entry = zip.CreateEntry(file.Substring(dir.Length + 1).Replace('\\', '/')).Open())
                        using (FileStream fs = File.OpenRead(file)) fs.CopyTo(entry);
                _send(ctx, "application/zip", ms.ToArray());
            }
            else
                ctx.Response.StatusCode = 404;
        }

        static void _send(HttpListenerContext ctx, string contentType, byte[] data)
        {
            ctx.Response.ContentType = contentType;
            ctx.Response.ContentLength64 = data.Length;
            ctx.Response.OutputStream.Write(data, 0, data.Length);
        }
    }
}
