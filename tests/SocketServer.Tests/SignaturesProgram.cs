using System;
using System.Diagnostics;
using System.IO;
using System.Net;
using System.Net.Sockets;
using System.Text;
using System.Threading;

namespace SocketServer.Tests
{
    /// <summary>
    /// Starts the built IXVILIA.Signatures.exe under Mono from a folder of its own (links to the
    /// built files, its own Config\config.xml, HOME there for Mono's registry) and talks to it over
    /// a raw WebSocket on loopback.
    /// </summary>
    public class SignaturesProgram : IDisposable
    {
        public readonly string Dir = Path.Combine(Path.GetTempPath(), "ixv" + Guid.NewGuid().ToString("N"));
        public readonly int Port = FreePort();
        public string Exe => Path.Combine(Dir, "IXVILIA.Signatures.exe");
        readonly Process _process;

        /// <summary>bin/testcert of .ci/testcert.sh: the signer certificate is in Mono's store.</summary>
        public static readonly string CertDir = Path.GetFullPath(Path.Combine(AppDomain.CurrentDomain.BaseDirectory,
            Directory.Exists(Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "testcert")) ? "testcert" : "../testcert"));

        public SignaturesProgram(string linkApiVersion, string linkApiIhd = "http://127.0.0.1:8091/")
        {
            string bin = AppDomain.CurrentDomain.BaseDirectory.TrimEnd('/');
            Directory.CreateDirectory(Path.Combine(Dir, ".mono/registry/CurrentUser/software/microsoft/windows/currentversion/run"));
            Directory.CreateDirectory(Path.Combine(Dir, "Config"));
            Process.Start("sh", $"-c \"cp -s {bin}/*.dll {bin}/IXVILIA.Signatures.exe* {Dir}/\"").WaitForExit();
            File.WriteAllText(Path.Combine(Dir, "Config/config.xml"), File.ReadAllText(Path.Combine(bin, "Config/config.xml"))
                .Replace("<c_port>6868</c_port>", $"<c_port>{Port}</c_port>")
                .Replace("http://127.0.0.1:8765/", linkApiVersion).Replace("http://127.0.0.1:8091/", linkApiIhd));

            ProcessStartInfo psi = new ProcessStartInfo("mono", "IXVILIA.Signatures.exe") { WorkingDirectory = Dir, UseShellExecute = false };
            psi.EnvironmentVariables["HOME"] = Dir;
            psi.EnvironmentVariables["MONO_IOMAP"] = "all";
            // the certificate store stays the user's; the certificate picker takes the test signer
            psi.EnvironmentVariables["XDG_CONFIG_HOME"] = Environment.GetFolderPath(Environment.SpecialFolder.ApplicationData);
            if (File.Exists(Path.Combine(CertDir, "signer.serial")))
                psi.EnvironmentVariables["IXVILIA_CERT_SERIAL"] = File.ReadAllText(Path.Combine(CertDir, "signer.serial")).Trim();
            _process = Process.Start(psi);
            for (int i = 0; i < 100 && !Listening(); i++) Thread.Sleep(300);
        }

        bool Listening()
        {
            try { using (new TcpClient("127.0.0.1", Port)) return true; }
            catch (SocketException) { return false; }
        }

        static int FreePort()
        {
            TcpListener l = new TcpListener(IPAddress.Loopback, 0);
            l.Start();
            int port = ((IPEndPoint)l.LocalEndpoint).Port;
            l.Stop();
            return port;
        }

        /// <summary>Sends one text message in two fragments (text + continuation, masked) and reads the reply.</summary>
        public string Ask(string message, string path = "/")
        {
            using (TcpClient c = new TcpClient("127.0.0.1", Port))
            {
                NetworkStream s = c.GetStream();
                s.ReadTimeout = 60000;
                byte[] req = Encoding.ASCII.GetBytes($"GET {path} HTTP/1.1\r\nHost: 127.0.0.1\r\nUpgrade: websocket\r\nConnection: Upgrade\r\n" +
                    "Sec-WebSocket-Key: dGhlIHNhbXBsZSBub25jZQ==\r\nSec-WebSocket-Version: 13\r\n\r\n");
                s.Write(req, 0, req.Length);
                string head = "";
                while (!head.EndsWith("\r\n\r\n")) head += (char)s.ReadByte();
                if (!head.Contains("Sec-WebSocket-Accept: s3pPLMBiTxaQ9kYGzzhZRbK+xOo=")) throw new IOException(head);

                byte[] data = Encoding.UTF8.GetBytes(message);
                int half = data.Length / 2;
                Frame(s, 0x01, data, 0, half);
                Frame(s, 0x80, data, half, data.Length - half);

                s.ReadByte();
                long len = s.ReadByte() & 0x7F;
                if (len >= 126)
                {
                    int size = len == 126 ? 2 : 8;
                    len = 0;
                    for (int i = 0; i < size; i++) len = (len << 8) | (byte)s.ReadByte();
                }
                byte[] buf = new byte[len];
                for (int n = 0; n < len;) n += s.Read(buf, n, (int)len - n);
                return Encoding.UTF8.GetString(buf);
            }
        }

        static void Frame(Stream s, int first, byte[] data, int offset, int count)
        {
            MemoryStream f = new MemoryStream();
            byte[] mask = { 7, 1, 9, 3 };
            f.WriteByte((byte)first);
            if (count < 126) f.WriteByte((byte)(0x80 | count));
            else { f.WriteByte(0x80 | 126); f.WriteByte((byte)(count >> 8)); f.WriteByte((byte)count); }
            f.Write(mask, 0, 4);
            for (int i = 0; i < count; i++) f.WriteByte((byte)(data[offset + i] ^ mask[i % 4]));
            s.Write(f.ToArray(), 0, (int)f.Length);
        }

        public void Dispose()
        {
            try { _process.Kill(); _process.WaitForExit(5000); } catch { }
            try { Directory.Delete(Dir, true); } catch { }
        }
    }
}
