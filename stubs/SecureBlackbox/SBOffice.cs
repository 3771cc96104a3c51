// Stand-in for SecureBlackbox Office signing (SBOffice, SBOfficeSecurity): the members that 006 SignerOffice calls.
// The document kind is read from the file (OOXML/XPS zip, OLE2 binary, ODF zip); no served package signs Office
// files on Mono, so Sign throws NotSupportedException and the file is left as it was.
using System;
using System.IO;
using System.IO.Compression;
using System.Linq;

namespace SBOffice
{
    public class TElOfficeDocumentPart { }

    public class TElOfficeDocument
    {
        private string _path;
        public object OpenXMLDocument { get; private set; }
        public object OpenXPSDocument { get; private set; }
        public object BinaryDocument { get; private set; }
        public object OpenDocument { get; private set; }
        public bool Signable { get { return OpenXMLDocument != null || OpenXPSDocument != null || BinaryDocument != null || OpenDocument != null; } }

        public void Open(string path, bool readOnly)
        {
            _path = path;
            byte[] head = new byte[8];
            using (var fs = File.OpenRead(path)) fs.Read(head, 0, head.Length);
            if (head[0] == 0xD0 && head[1] == 0xCF && head[2] == 0x11 && head[3] == 0xE0) { BinaryDocument = new TElOfficeDocumentPart(); return; }
            if (head[0] != 'P' || head[1] != 'K') return;
            using (var zip = ZipFile.OpenRead(path))
            {
                var names = zip.Entries.Select(e => e.FullName).ToList();
                if (names.Contains("[Content_Types].xml"))
                {
                    if (names.Any(n => n.EndsWith(".fdseq") || n.EndsWith("FixedDocumentSequence.fdseq"))) OpenXPSDocument = new TElOfficeDocumentPart();
                    else OpenXMLDocument = new TElOfficeDocumentPart();
                }
                else if (names.Contains("mimetype")) OpenDocument = new TElOfficeDocumentPart();
            }
        }

        public void AddSignature(SBOfficeSecurity.TElOfficeSignatureHandler handler, bool own) { }
        public void Flush() { }
        public void Close() { }
    }
}

namespace SBOfficeSecurity
{
    public class TElSignatureTime
    {
        public string Value { get; set; }
        public DateTime ValueUTC { get; set; }
    }

    public abstract class TElOfficeSignatureHandler
    {
        public TElSignatureTime SignatureTime { get; } = new TElSignatureTime();
        public void AddDocument() { }
        public void Sign(SBX509.TElX509Certificate cert)
        {
            throw new NotSupportedException("Ký tập tin Office (SecureBlackbox) không có trên máy này.");
        }
    }

    public class TElOfficeOpenXMLSignatureHandler : TElOfficeSignatureHandler { }
    public class TElOfficeOpenXPSSignatureHandler : TElOfficeSignatureHandler { }
    public class TElOpenOfficeSignatureHandler : TElOfficeSignatureHandler { }
    public class TElOfficeBinaryCryptoAPISignatureHandler : TElOfficeSignatureHandler { public DateTime SignTime { get; set; } }
}
