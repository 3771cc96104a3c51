// Stand-in for the certificate authority's servers that the certificates name (OCSP responder, CRL point,
// caIssuers, RFC 3161 TSA): listens on 127.0.0.1 only and computes every answer from the request with the test CA
// made by .ci/testcert.sh (ca.pem/ca.key, tsa.pem/tsa.key, and openssl's index.txt for the certificate states).
// Paths: POST /ocsp, GET /ca.crl, GET /ca.cer, POST /tsa.   Usage: PkiServer.exe <testcert dir> [port]
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Net;
using System.Threading;
using Org.BouncyCastle.Asn1;
using Org.BouncyCastle.Asn1.Ocsp;
using Org.BouncyCastle.Asn1.X509;
using Org.BouncyCastle.Crypto;
using Org.BouncyCastle.Crypto.Operators;
using Org.BouncyCastle.Math;
using Org.BouncyCastle.Ocsp;
using Org.BouncyCastle.OpenSsl;
using Org.BouncyCastle.Tsp;
using Org.BouncyCastle.Utilities.Collections;
using Org.BouncyCastle.X509;
using Org.BouncyCastle.X509.Extension;

namespace PkiServer
{
    public class Server
    {
        private readonly string _dir;
        private readonly X509Certificate _ca, _tsa;
        private readonly AsymmetricKeyParameter _caKey, _tsaKey;
        private HttpListener _listener;

        public Server(string dir)
        {
            _dir = dir;
            _ca = new X509CertificateParser().ReadCertificate(File.ReadAllBytes(Path.Combine(dir, "ca.pem")));
            _tsa = new X509CertificateParser().ReadCertificate(File.ReadAllBytes(Path.Combine(dir, "tsa.pem")));
            _caKey = _readKey(Path.Combine(dir, "ca.key"));
            _tsaKey = _readKey(Path.Combine(dir, "tsa.key"));
        }

        public static void Main(string[] args)
        {
            var server = new Server(args.Length > 0 ? args[0] : Path.Combine("bin", "testcert"));
            server.Start(args.Length > 1 ? int.Parse(args[1]) : 18080);
            Console.WriteLine("PkiServer on 127.0.0.1");
            Thread.Sleep(Timeout.Infinite);
        }

        public void Start(int port)
        {
            _listener = new HttpListener();
            _listener.Prefixes.Add("http://127.0.0.1:" + port + "/");
            _listener.Start();
            new Thread(() =>
            {
                while (_listener.IsListening)
                {
                    HttpListenerContext ctx;
                    try { ctx = _listener.GetContext(); } catch { return; }
                    ThreadPool.QueueUserWorkItem(_ => _handle(ctx));
                }
            }) { IsBackground = true }.Start();
        }

        public void Stop() { _listener?.Close(); }

        private void _handle(HttpListenerContext ctx)
        {
            try
            {
                var body = new MemoryStream();
                ctx.Request.InputStream.CopyTo(body);
                byte[] answer; string type;
                switch (ctx.Request.Url.AbsolutePath.ToLowerInvariant())
                {
                    case "/ocsp": answer = Ocsp(body.ToArray()); type = "application/ocsp-response"; break;
                    case "/ca.crl": answer = Crl(); type = "application/pkix-crl"; break;
                    case "/ca.cer": answer = _ca.GetEncoded(); type = "application/pkix-cert"; break;
                    case "/tsa": answer = Tsa(body.ToArray()); type = "application/timestamp-reply"; break;
                    default: ctx.Response.StatusCode = 404; ctx.Response.Close(); return;
                }
                ctx.Response.ContentType = type;
                ctx.Response.ContentLength64 = answer.Length;
                ctx.Response.OutputStream.Write(answer, 0, answer.Length);
                ctx.Response.Close();
            }
            catch (Exception ex)
            {
                Console.Error.WriteLine(ex);
                try { ctx.Response.StatusCode = 500; ctx.Response.Close(); } catch { }
            }
        }

        /// <summary>Certificate states from openssl's index.txt: serial → (status V/R/E, revocation time).</summary>
        private Dictionary<BigInteger, Tuple<char, DateTime>> _index()
        {
            var map = new Dictionary<BigInteger, Tuple<char, DateTime>>();
            foreach (string line in File.ReadAllLines(Path.Combine(_dir, "index.txt")))
            {
                string[] f = line.Split('\t');
                if (f.Length < 4) continue;
                DateTime revoked = DateTime.MinValue;
                if (f[0] == "R") revoked = DateTime.ParseExact(f[2].Split(',')[0], "yyMMddHHmmss'Z'", CultureInfo.InvariantCulture, DateTimeStyles.AdjustToUniversal | DateTimeStyles.AssumeUniversal);
                map[new BigInteger(f[3], 16)] = Tuple.Create(f[0][0], revoked);
            }
            return map;
        }

        public byte[] Ocsp(byte[] request)
        {
            var req = new OcspReq(request);
            var index = _index();
            var gen = new BasicOcspRespGenerator(_ca.GetPublicKey());
            foreach (Req r in req.GetRequestList())
            {
                CertificateID id = r.GetCertID();
                Tuple<char, DateTime> state;
                if (!id.MatchesIssuer(_ca) || !index.TryGetValue(id.SerialNumber, out state)) gen.AddResponse(id, new UnknownStatus());
                else if (state.Item1 == 'R') gen.AddResponse(id, new RevokedStatus(state.Item2, CrlReason.KeyCompromise));
                else gen.AddResponse(id, CertificateStatus.Good);
            }
            X509Extension nonce = req.RequestExtensions?.GetExtension(OcspObjectIdentifiers.PkixOcspNonce);
            if (nonce != null)
                gen.SetResponseExtensions(new X509Extensions(new Dictionary<DerObjectIdentifier, X509Extension> { { OcspObjectIdentifiers.PkixOcspNonce, nonce } }));
            BasicOcspResp basic = gen.Generate(new Asn1SignatureFactory("SHA256WithRSA", _caKey), new[] { _ca }, DateTime.UtcNow);
            return new OCSPRespGenerator().Generate(OCSPRespGenerator.Successful, basic).GetEncoded();
        }

        public byte[] Crl()
        {
            var gen = new X509V2CrlGenerator();
            gen.SetIssuerDN(_ca.SubjectDN);
            gen.SetThisUpdate(DateTime.UtcNow);
            gen.SetNextUpdate(DateTime.UtcNow.AddDays(1));
            foreach (var kv in _index())
                if (kv.Value.Item1 == 'R') gen.AddCrlEntry(kv.Key, kv.Value.Item2, CrlReason.KeyCompromise);
            gen.AddExtension(X509Extensions.AuthorityKeyIdentifier, false, new AuthorityKeyIdentifierStructure(_ca));
            gen.AddExtension(X509Extensions.CrlNumber, false, new CrlNumber(BigInteger.ValueOf(DateTime.UtcNow.Ticks)));
            return gen.Generate(new Asn1SignatureFactory("SHA256WithRSA", _caKey)).GetEncoded();
        }

        public byte[] Tsa(byte[] request)
        {
            var req = new TimeStampRequest(request);
            var tokenGen = new TimeStampTokenGenerator(_tsaKey, _tsa, TspAlgorithms.Sha256, "1.3.6.1.4.1.99999.1");
            tokenGen.SetCertificates(CollectionUtilities.CreateStore(new List<X509Certificate> { _tsa, _ca }));
            var respGen = new TimeStampResponseGenerator(tokenGen, TspAlgorithms.Allowed);
            return respGen.Generate(req, BigInteger.ValueOf(DateTime.UtcNow.Ticks), DateTime.UtcNow).GetEncoded();
        }

        private static AsymmetricKeyParameter _readKey(string path)
        {
            using (var r = new StreamReader(path))
            {
                object o = new PemReader(r).ReadObject();
                return o is AsymmetricCipherKeyPair pair ? pair.Private : (AsymmetricKeyParameter)o;
            }
        }
    }
}
