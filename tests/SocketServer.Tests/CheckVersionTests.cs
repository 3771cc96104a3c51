using System;
using System.Diagnostics;
using System.IO;
using System.Net;
using System.Net.Sockets;
using System.Text;
using System.Threading;
using System.Threading.Tasks;
using Xunit;

namespace SocketServer.Tests
{
    /// <summary>
    /// The version check the program runs when a page connects: it posts its FileVersion to
    /// config.xml's c_link_api_version + "getVersion" and only for a newer version writes
    /// VersionLog\version_log.xml and hands over to IXVILIA-GETVERSION.exe.
    /// </summary>
    public class CheckVersionTests
    {
        [Theory]
        [InlineData("99.0.0.0", true)]
        [InlineData("same", false)]
        [InlineData("error", false)]
        public void CheckVersion_UpdatesOnlyForANewerVersion(string serverVersion, bool update)
        {
            TcpListener free = new TcpListener(IPAddress.Loopback, 0);
            free.Start();
            string url = $"http://127.0.0.1:{((IPEndPoint)free.LocalEndpoint).Port}/";
            free.Stop();
            HttpListener http = new HttpListener();
            http.Prefixes.Add(url);
            http.Start();
            string posted = null;
            using (SignaturesProgram p = new SignaturesProgram(url))
            {
                if (serverVersion == "same") serverVersion = FileVersionInfo.GetVersionInfo(p.Exe).FileVersion;
                Task.Run(() =>
                {
                    HttpListenerContext ctx = http.GetContext();
                    posted = new StreamReader(ctx.Request.InputStream).ReadToEnd() + ctx.Request.Url.AbsolutePath;
                    byte[] body = Encoding.UTF8.GetBytes(serverVersion == "error" ? "{\"status\":\"error\",\"message\":\"Lỗi\"}"
                        : "{\"status\":\"success\",\"message\":\"\",\"data\":{\"version\":\"" + serverVersion + "\",\"auto\":\"true\",\"link_update\":\"" + url + "update.zip\"}}");
                    ctx.Response.StatusCode = serverVersion == "error" ? 500 : 200;
                    ctx.Response.OutputStream.Write(body, 0, body.Length);
                    ctx.Response.Close();
                });
                Task<string> ask = Task.Run(() => p.Ask("{\"SvcName\":\"ixvilia_Getversion\"}"));
                string log = Path.Combine(p.Dir, "VersionLog", "version_log.xml");
                // for a newer version the program exits or stops at starting the fetcher: no reply then
                for (int i = 0; i < 100 && !ask.IsCompleted && !File.Exists(log); i++) Thread.Sleep(300);
                Thread.Sleep(500);
                Assert.Equal(update, File.Exists(log));
                Assert.Contains("\"app_code\":\"SKSIGN\"", posted);
                Assert.EndsWith("/getVersion", posted);
                if (update) Assert.Contains("<version_end>99.0.0.0</version_end>", File.ReadAllText(log));
            }
            http.Stop();
        }
    }
}
