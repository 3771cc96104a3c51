// Stand-in for the iText 5 signing names that iTextSharp.LGPLv2.Core (iText 4.1.6 port) lacks: ITSAClient,
// TSAClientBouncyCastle and LtvVerification. The TSA client does an RFC 3161 request with BouncyCastle;
// TsaClientAdapter lets the port's MakeSignature take an iText 5 ITSAClient; LtvVerification writes the
// /DSS dictionary (Certs, OCSPs, CRLs, VRI) into an append-mode PdfStamper of the port.
using System;
using System.Collections.Generic;
using System.IO;
using System.Net;
using System.Reflection;
using System.Security.Cryptography;
using Org.BouncyCastle.Crypto;
using Org.BouncyCastle.Math;
using Org.BouncyCastle.Tsp;

namespace iTextSharp.text.pdf.security
{
    public interface ITSAClient
    {
        int GetTokenSizeEstimate();
        IDigest GetMessageDigest();
        byte[] GetTimeStampToken(byte[] imprint);
    }

    public class TSAClientBouncyCastle : ITSAClient
    {
        protected string tsaURL;
        protected int tokenSizeEstimate = 4096;
        public TSAClientBouncyCastle(string url) { tsaURL = url; }
        public virtual int GetTokenSizeEstimate() { return tokenSizeEstimate; }
        public virtual IDigest GetMessageDigest() { return DigestAlgorithms.GetMessageDigest("SHA-256"); }

        /// <summary>RFC 3161 request for the imprint (hash algorithm taken from its length); returns the token.</summary>
        public virtual byte[] GetTimeStampToken(byte[] imprint)
        {
            string oid = imprint.Length == 20 ? TspAlgorithms.Sha1 : imprint.Length == 48 ? TspAlgorithms.Sha384 : imprint.Length == 64 ? TspAlgorithms.Sha512 : TspAlgorithms.Sha256;
            var gen = new TimeStampRequestGenerator();
            gen.SetCertReq(true);
            byte[] nonce = new byte[8];
            using (var rng = RandomNumberGenerator.Create()) rng.GetBytes(nonce);
            TimeStampRequest request = gen.Generate(oid, imprint, new BigInteger(1, nonce));
            byte[] body = request.GetEncoded();

            var http = (HttpWebRequest)WebRequest.Create(tsaURL);
            http.Method = "POST";
            http.ContentType = "application/timestamp-query";
            http.ContentLength = body.Length;
            using (Stream s = http.GetRequestStream()) s.Write(body, 0, body.Length);
            byte[] respBytes;
            using (var resp = (HttpWebResponse)http.GetResponse())
            using (var ms = new MemoryStream())
            {
                resp.GetResponseStream().CopyTo(ms);
                respBytes = ms.ToArray();
            }
            var response = new TimeStampResponse(respBytes);
            response.Validate(request);
            if (response.TimeStampToken == null) throw new IOException("TSA " + tsaURL + " failed: " + response.GetStatusString());
            byte[] token = response.TimeStampToken.GetEncoded();
            tokenSizeEstimate = token.Length + 32;
            return token;
        }
    }

    /// <summary>Hands an iText 5 ITSAClient to the port's MakeSignature (which passes a SHA-1 imprint).</summary>
    public class TsaClientAdapter : ITsaClient
    {
        private readonly ITSAClient _client;
        public TsaClientAdapter(ITSAClient client) { _client = client; }
        public int GetTokenSizeEstimate() { return Math.Max(_client.GetTokenSizeEstimate(), 4096); }
        public byte[] GetTimeStampToken(PdfPkcs7 caller, byte[] imprint) { return _client.GetTimeStampToken(imprint); }
    }

    public class LtvVerification
    {
        private readonly PdfStamper _stamper;
        private readonly List<byte[]> _certs = new List<byte[]>(), _ocsps = new List<byte[]>(), _crls = new List<byte[]>();
        private readonly Dictionary<string, PdfDictionary> _vri = new Dictionary<string, PdfDictionary>();

        public LtvVerification(PdfStamper stamper) { _stamper = stamper; }

        public bool AddVerification(string signatureName, ICollection<byte[]> ocsps, ICollection<byte[]> crls, ICollection<byte[]> certs)
        {
            PdfDictionary sig = _stamper.Reader.AcroFields.GetSignatureDictionary(signatureName);
            if (sig == null) return false;
            byte[] contents = sig.GetAsString(PdfName.Contents).GetOriginalBytes();
            string key;
            using (var sha1 = SHA1.Create()) key = BitConverter.ToString(sha1.ComputeHash(contents)).Replace("-", "");
            var vri = new PdfDictionary();
            _add(vri, "OCSP", ocsps, _ocsps);
            _add(vri, "CRL", crls, _crls);
            _add(vri, "Cert", certs, _certs);
            _vri[key] = vri;
            return true;
        }

        private void _add(PdfDictionary vri, string name, ICollection<byte[]> items, List<byte[]> all)
        {
            if (items == null || items.Count == 0) return;
            var arr = new PdfArray();
            foreach (byte[] b in items) { arr.Add(_stream(b)); all.Add(b); }
            vri.Put(new PdfName(name), arr);
        }

        private PdfIndirectReference _stream(byte[] bytes)
        {
            var s = new PdfStream(bytes);
            s.FlateCompress();
            return _stamper.Writer.AddToBody(s, false).IndirectReference;
        }

        /// <summary>Writes /DSS into the catalog of the new revision.</summary>
        public void Merge()
        {
            var dss = new PdfDictionary();
            var vris = new PdfDictionary();
            foreach (var kv in _vri) vris.Put(new PdfName(kv.Key), _stamper.Writer.AddToBody(kv.Value, false).IndirectReference);
            dss.Put(new PdfName("VRI"), vris);
            _putAll(dss, "Certs", _certs);
            _putAll(dss, "OCSPs", _ocsps);
            _putAll(dss, "CRLs", _crls);
            PdfDictionary catalog = _stamper.Reader.Catalog;
            catalog.Put(new PdfName("DSS"), _stamper.Writer.AddToBody(dss, false).IndirectReference);
            // The port keeps MarkUsed internal; an append-mode stamper only writes objects marked as used.
            MethodInfo markUsed = _stamper.Writer.GetType().GetMethod("MarkUsed", BindingFlags.Instance | BindingFlags.NonPublic | BindingFlags.Public, null, new[] { typeof(PdfObject) }, null);
            markUsed?.Invoke(_stamper.Writer, new object[] { catalog });
        }

        private void _putAll(PdfDictionary dss, string name, List<byte[]> items)
        {
            if (items.Count == 0) return;
            var arr = new PdfArray();
            foreach (byte[] b in items) arr.Add(_stream(b));
            dss.Put(new PdfName(name), arr);
        }
    }
}
