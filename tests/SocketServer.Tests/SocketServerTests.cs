using System;
using System.Diagnostics;
using System.IO;
using System.Net;
using System.Net.Sockets;
using System.Text;
using System.Threading;
using System.Threading.Tasks;
using Newtonsoft.Json.Linq;
using Xunit;

namespace SocketServer.Tests
{
    /// <summary>One running program; its version check finds no server.</summary>
    public class RunningProgram : SignaturesProgram
    {
        public RunningProgram() : base("http://127.0.0.1:1/") { }
    }

    /// <summary>The program's start and its socket commands.</summary>
    public class SocketServerTests : IClassFixture<RunningProgram>
    {
        readonly SignaturesProgram _p;
        public SocketServerTests(RunningProgram p) { _p = p; }

        JObject Ask(string message, string path = "/") => JObject.Parse(_p.Ask(message, path));

        [Fact]
        public void Start_ListensAndWritesAutorun()
        {
            // Mono writes its registry values out a few seconds after a change
            string values = Path.Combine(_p.Dir, ".mono/registry/CurrentUser/software/microsoft/windows/currentversion/run/values.xml");
            for (int i = 0; i < 50 && !File.Exists(values); i++) System.Threading.Thread.Sleep(300);
            string run = File.ReadAllText(values);
            Assert.Contains("IXVILIA_Signatures", run);
            Assert.Contains("IXVILIA.Signatures.exe", run);
        }

        [Fact]
        public void Getversion_AnswersTheExeFileVersion()
        {
            JObject r = Ask("{\"SvcName\":\"ixvilia_Getversion\"}");
            Assert.Equal("success", (string)r["Status"]);
            Assert.Equal(FileVersionInfo.GetVersionInfo(_p.Exe).FileVersion, (string)r["Data"]["Name"]);
        }

        [Fact]
        public void GetComputerInfo_AnswersMachineName()
        {
            JObject r = Ask("{\"SvcName\":\"ixvilia_GetComputerInfo\"}");
            Assert.Equal(Environment.MachineName, (string)r["Data"]["MachineName"]);
        }

        [Fact]
        public void SignFile_SignsTheXmlWithThePickedCertificate()
        {
            string xml = "<HDon><DLHDon Id=\"data\"><SHDon>1</SHDon></DLHDon><DSCKS><NBan /></DSCKS></HDon>";
            JObject r = Ask("{\"SvcName\":\"ixvilia_Sign\",\"Data\":{\"Content\":\"" + Convert.ToBase64String(System.Text.Encoding.UTF8.GetBytes(xml)) +
                "\",\"Extension\":\"xml\",\"NodeSign\":\"/HDon/DSCKS/NBan\",\"IdSigner\":\"data\",\"AppCode\":\"IHDTT78\",\"Name\":\"hd.xml\"}}");
            Assert.Equal("success", (string)r["Status"]);
            Assert.Contains("<SignatureValue>", System.Text.Encoding.UTF8.GetString(Convert.FromBase64String((string)r["Data"]["Content"])));
        }

        [Fact]
        public void SignFile_OfAnUnsupportedExtension_GetsTheErrorReply()
        {
            JObject r = Ask("{\"SvcName\":\"ixvilia_Sign\",\"Data\":{\"Content\":\"aGVsbG8=\",\"Extension\":\"txt\",\"Name\":\"a.txt\"}}");
            Assert.Equal("error", (string)r["Status"]);
        }

        [Fact]
        public void ReceiveAll_ReadsAMessageSentInTwoParts()
        {
            TcpListener l = new TcpListener(IPAddress.Loopback, 0);
            l.Start();
            using (TcpClient c = new TcpClient("127.0.0.1", ((IPEndPoint)l.LocalEndpoint).Port))
            using (Socket s = l.AcceptSocket())
            {
                s.ReceiveTimeout = 10000;
                Task.Run(() =>
                {
                    c.Client.Send(Encoding.UTF8.GetBytes("{\"SvcName\":"));
                    Thread.Sleep(300);
                    c.Client.Send(Encoding.UTF8.GetBytes("\"ixvilia_Sign\"}"));
                    c.Client.Shutdown(SocketShutdown.Send);
                });
                Assert.Equal("{\"SvcName\":\"ixvilia_Sign\"}", Encoding.UTF8.GetString(IXVILIA.SocketServer.Library.Publib._receiveAll(s)));
            }
            l.Stop();
        }

        [Theory]
        [InlineData("", "Dữ liệu đầu vào chưa có!")]
        [InlineData("{\"SvcName\":\"ixvilia_Unknown\"}", "Dữ liệu đầu vào không hợp lệ!")]
        // the program's own store here holds no hardware-token certificate
        [InlineData("{\"SvcName\":\"ixvilia_GetAllCertificate\"}", "Lỗi không lấy được thông tin chứng thư!")]
        // Mono's WebBrowser cannot print
        [InlineData("{\"SvcName\":\"ixvilia_PrintFileHtml\",\"Data\":{\"Content\":\"PGI+eDwvYj4=\"}}", "Lỗi in hóa đơn")]
        public void Mistakes_GetTheErrorReply(string message, string description)
        {
            JObject r = Ask(message);
            Assert.Equal("error", (string)r["Status"]);
            Assert.Equal(description, (string)r["Description"]);
        }

        [Fact]
        public void ErrorOnAnotherPath_TakesTheEsignShape()
        {
            JObject r = Ask("", "/sign");
            Assert.Equal("ESIGN", (string)r["code"]);
            Assert.Equal("Dữ liệu đầu vào chưa có!", (string)r["message"]);
        }
    }
}
