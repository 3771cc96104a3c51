/*
 * Static helpers for a document-signing library: they turn base64 payloads into temporary files,
 * stamp a Code 39 barcode into Excel or Word documents, convert Word content to PDF, and check a
 * signer certificate's revocation status over OCSP. The file helpers share the DataFiles\Tempt
 * folder under the startup path: each writes a uniquely named file, reads it back as base64 and
 * then deletes it. Revocation checking starts at _query, which parses both certificates with
 * BouncyCastle, reads the OCSP URL from the Authority Information Access extension, then builds
 * and POSTs a request. _processOcspResponse then checks the responder, the certificate ID and the
 * signature, in that order, before it reads the status. Each step reports through integer codes,
 * not exceptions; other helpers find a bundled issuer certificate file by issuer name and pull CRL
 * URLs from a certificate.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Runtime.InteropServices;
using System.Text;
using System.Text.RegularExpressions;
using System.Net;

using Org.BouncyCastle.Crypto;
using Org.BouncyCastle.Ocsp;
using Org.BouncyCastle.Security;
using Org.BouncyCastle.X509;
using Org.BouncyCastle.Asn1;
using Org.BouncyCastle.Asn1.Ocsp;
using Org.BouncyCastle.Asn1.X509;
using Org.BouncyCastle.Utilities;

using System.Security.Cryptography.X509Certificates;

using BarcodeLib;

namespace IXVILIA.Signer.Lib
{
    /// <summary>
    /// Holds no instance state: every path property rebuilds its value on each access, and the OCSP
    /// methods pass certificates and results to each other only through parameters and integer
    /// return codes.
    /// </summary>
    public static class Publib
    {
        public static string PathRootApplication
        {
            get
            {
                // Folder of the running executable as Windows Forms reports it, so every folder
                // derived below sits next to the program rather than in the current working
                // directory.
                return System.Windows.Forms.Application.StartupPath;
            }
        }

        public static string checkOCSP
        {
            get
            {
                // Raw string from the application settings under the key checkOCSP; no parsing or
                // default is applied here, so callers must interpret it themselves.
                return AppConfig.GetKeyAppSetting("checkOCSP");
            }
        }

        public static string IVAN
        {
            get
            {
                // Raw string from the application settings under the key IVAN, returned unparsed.
                return AppConfig.GetKeyAppSetting("IVAN");
            }
        }

        /// <summary>
        /// Thư mục chứa tập tin tạm PathTempt
        /// </summary>
        public static string PathTempt
        {
            get
            {
                // Built fresh on each access and ends with a backslash, so callers can append a
                // file name directly.
                string _PathTempt = PathRootApplication + "\\DataFiles\\Tempt\\";
                // Creates the folder when it is missing, so every temp-file writer below can
                // assume it exists.
                if (!System.IO.Directory.Exists(_PathTempt))
                    System.IO.Directory.CreateDirectory(_PathTempt);

                return _PathTempt;
            }
        }

        /// <summary>
        /// Thư mục chứa hình ảnh
        /// </summary>
        public static string PathImage
        {
            get
            {
                // Same pattern as PathTempt: rebuilt on each access, trailing backslash, created
                // when missing.
                string _PathImage = PathRootApplication + "\\DataFiles\\Images\\";
                if (!System.IO.Directory.Exists(_PathImage))
                    System.IO.Directory.CreateDirectory(_PathImage);

                return _PathImage;
            }
        }

        /// <summary>
        /// Decodes a base64 payload into a new file under PathTempt with the given extension and
        /// returns that file's full path; the caller owns the file and must delete it.
        /// </summary>
        public static string _exportFile(string contentFile, string fileExtension)
        {
            // A fresh GUID in the name keeps concurrent exports from colliding, which matters
            // because the stream below opens in Append mode.
            string file = PathTempt + "fileTempt" + System.Guid.NewGuid().ToString() + "." + fileExtension;

            FileStream fileStr;
            byte[] buff;

            try
            {
                // Tries standard base64 first; only if that throws does it fall back to the
                // URL-safe alphabet below.
                buff = Convert.FromBase64String(contentFile);
            }
            catch (Exception ex)
            {
                // Converts URL-safe base64 to the standard alphabet and restores the padding.
                // Example: a 10-character string gives 10 % 4 = 2, so "==" is appended. A
                // remainder of 1 gets no padding, and the decode below then throws to the caller.
                string xml = contentFile.Replace('-', '+').Replace('_', '/');
                switch (xml.Length % 4)
                {
                    case 2: xml += "=="; break;
                    case 3: xml += "="; break;
                }
                buff = Convert.FromBase64String(xml);
            }

            // Writes all decoded bytes in one call; any IO failure escapes to the caller.
            fileStr = new FileStream(file, FileMode.Append);
            fileStr.Write(buff, 0, buff.Length);
            fileStr.Close();

            return file;
        }

        /// <summary>
        /// Decodes the payload to a temp file, stamps a barcode of numberRecord into it, and
        /// returns the stamped document as base64. Only xls, xlsx, doc and docx are handled; any
        /// other extension returns an empty string, though the decoded file is still written and
        /// then removed.
        /// </summary>
        public static string _exportFileBarcode(string contentFile, string numberRecord, string fileExtension)
        {
            string resultStr = "";
            string fileSource = _exportFile(contentFile, fileExtension);
            // Second GUID-named path for the stamped output, so the source and the result never
            // share a file.
            string fileResult = PathTempt + "fileTempt" + System.Guid.NewGuid().ToString() + "." + fileExtension;

            switch (fileExtension)
            {
                case "xls":
                case "xlsx":
                    // Excel branch: the barcode goes onto the first worksheet only, as a 169 by 52
                    // PNG, and then every sheet is locked.
                    Aspose.Cells.WorkbookDesigner workbookDesigner = new Aspose.Cells.WorkbookDesigner();
                    workbookDesigner.Workbook = new Aspose.Cells.Workbook(fileSource);

                    //barcode
                    System.Drawing.Bitmap bitmapBarcode = _generateBarcodeImage(numberRecord, 169, 52);

                    //Convert Bitmap To System.IO.Stream
                    System.IO.MemoryStream streamBarcode = new System.IO.MemoryStream();
                    // Aspose takes the picture as a stream, so the bitmap is saved as PNG into
                    // memory and can be disposed straight away.
                    bitmapBarcode.Save(streamBarcode, System.Drawing.Imaging.ImageFormat.Png);
                    bitmapBarcode.Dispose();

                    //Add Picture In Excel
                    workbookDesigner.Workbook.Worksheets[0].Pictures.Add(0, 5, streamBarcode);

                    // Protect all sheets with password protection
                    foreach (Aspose.Cells.Worksheet ws in workbookDesigner.Workbook.Worksheets) {
                        // Locks every protection type on each sheet with the password from
                        // Config.PassExcel, so the stamp cannot be edited without it.
                        ws.Protect(Aspose.Cells.ProtectionType.All, Config.PassExcel, null);
                    }

                    workbookDesigner.Workbook.Save(fileResult);
                    // The saved workbook is read back as base64 before the temp files are removed
                    // at the end of the method.
                    resultStr = _getContentFile(fileResult);
                    
                    break;
                case "doc":
                case "docx":
                    // Word branch: a 211 by 55 barcode is inserted once per section so it shows on
                    // every section's pages.
                    Aspose.Words.Document wordDocument = new Aspose.Words.Document(fileSource);
                    Aspose.Words.DocumentBuilder builder = new Aspose.Words.DocumentBuilder(wordDocument);

                    //barcode
                    System.Drawing.Bitmap bitmap = _generateBarcodeImage(numberRecord, 211, 55);

                    //Convert Bitmap To System.IO.Stream
                    System.IO.MemoryStream streamMemoryImg = new System.IO.MemoryStream();
                    bitmap.Save(streamMemoryImg, System.Drawing.Imaging.ImageFormat.Png);

                    //Add Picture In Word
                    for (int i = 0; i < wordDocument.Sections.Count; i++)
                    {
                        // Moves the builder into section i so that InsertImage anchors the shape
                        // inside that section.
                        builder.MoveToSection(i);
                        Aspose.Words.Drawing.Shape img = builder.InsertImage(bitmap);
                        // No wrapping and behind text, placed relative to the page rather than the
                        // paragraph, so the barcode sits at a fixed spot near the top-left corner
                        // without moving body text.
                        img.WrapType = Aspose.Words.Drawing.WrapType.None;
                        img.BehindText = true;
                        img.RelativeHorizontalPosition = Aspose.Words.Drawing.RelativeHorizontalPosition.Page;
                        img.RelativeVerticalPosition = Aspose.Words.Drawing.RelativeVerticalPosition.Page;
                        // Offsets are measured from the page edges because of the page-relative
                        // positioning set just above.
                        img.Left = 35;
                        img.Top = 10;
                    }

                    // Disposed only after the loop, because every section's InsertImage call
                    // reuses the same bitmap.
                    bitmap.Dispose();
                    wordDocument.Save(fileResult);
                    resultStr = _getContentFile(fileResult);
                    break;
            }

            // Both temp files are removed whatever branch ran; a failed delete is swallowed so
            // that the result is still returned.
            try { System.IO.File.Delete(fileSource); } catch { }
            try { System.IO.File.Delete(fileResult); } catch { }

            return resultStr;
        }

        /// <summary>
        /// Converts a base64 Word document to PDF with Aspose and returns the PDF as base64. It
        /// returns an empty string if no free temp name is found.
        /// </summary>
        public static string _convertDocToPdf(string contentFile)
        {
            string resultStr = "";
            string file = "";
            int checkDem = 0;
            // Picks a GUID-named PDF path that does not exist yet. The counter starts at 0 and
            // rises after each collision, so the method gives up once a fourth name is also taken.
            while (true)
            {
                file = PathTempt + "fileTempt" + System.Guid.NewGuid().ToString() + ".pdf";
                if (File.Exists(file) == false)
                {
                    break;
                }
                checkDem++;
                if (checkDem > 3)
                    return "";
            }

            // Only standard base64 is accepted here; unlike _exportFile there is no URL-safe
            // fallback, so a malformed payload throws to the caller.
            byte[] bytes = Convert.FromBase64String(contentFile);
            System.IO.Stream stream = new System.IO.MemoryStream(bytes);
            Aspose.Words.Document document = new Aspose.Words.Document(stream);
            // Aspose detects the Word format from the stream and writes the PDF to disk, which is
            // then read back as base64 below.
            document.Save(file, Aspose.Words.SaveFormat.Pdf);

            resultStr = _getContentFile(file);

            try { System.IO.File.Delete(file); } catch { }

            return resultStr;
        }

        /// <summary>
        /// Returns the file's raw bytes as base64, without decoding any text.
        /// </summary>
        public static string _getContentFile(string sFile)
        {
            byte[] vFile = System.IO.File.ReadAllBytes(sFile);
            return Convert.ToBase64String(vFile);
        }

        /// <summary>
        /// Reads the file as text and re-encodes it as UTF-8 before base64. The text is decoded as
        /// UTF-8 unless a byte-order mark says otherwise, and UTF8.GetBytes adds no BOM, so a
        /// leading BOM is dropped.
        /// </summary>
        public static string _getContentFileTT78(string sFile)
        {
            byte[] vFile = Encoding.UTF8.GetBytes(System.IO.File.ReadAllText(sFile));
            return Convert.ToBase64String(vFile);
        }

        /// <summary>
        /// Returns a path next to the given file that does not exist yet, adding a counter in
        /// parentheses before the extension. Example: if C:\out\a.pdf exists the loop tries
        /// C:\out\a(1).pdf, then C:\out\a(2).pdf, and so on.
        /// </summary>
        public static string _getOutputNameSafe(string file)
        {
            string ext = Path.GetExtension(file);
            string dir = Path.GetDirectoryName(file);
            string filename = Path.GetFileNameWithoutExtension(file);
            string outputfile;
            string postfix = String.Empty;

            int counter = 0;

            // The assignment inside the condition means outputfile always holds the last candidate
            // checked, which is the first one that does not exist.
            while (File.Exists(outputfile = dir + "\\" + filename + postfix + ext)) {
                counter++;
                postfix = "(" + counter + ")";
            }

            return outputfile;
        }

        /// <summary>
        /// Draws sBarcode as a barcode bitmap of the given pixel size in black on white, with the
        /// text printed below it. It returns null when the symbology resolves to UNSPECIFIED.
        /// </summary>
        public static System.Drawing.Bitmap _generateBarcodeImage(string sBarcode, int iWidth, int iHeight)
        {
            System.Drawing.Image tempImage;

            System.Drawing.Bitmap bitmap = null;
            Barcode barcode = new Barcode();

            barcode.Alignment = AlignmentPositions.CENTER;
            BarcodeLib.TYPE iType = BarcodeLib.TYPE.UNSPECIFIED;

            // The symbology name is fixed to "Code 39", so the switch below resolves it to CODE39.
            string _BarCodeType = "Code 39";
            switch (_BarCodeType)
            {
                case "UPC-A":
                    iType = BarcodeLib.TYPE.UPCA;
                    break;
                case "UPC-E":
                    iType = BarcodeLib.TYPE.UPCE;
                    break;
                case "UPC 2 Digit Ext.":
                    iType = BarcodeLib.TYPE.UPC_SUPPLEMENTAL_2DIGIT;
                    break;
                case "UPC 5 Digit Ext.":
                    iType = BarcodeLib.TYPE.UPC_SUPPLEMENTAL_5DIGIT;
                    break;
                case "EAN-13":
                    iType = BarcodeLib.TYPE.EAN13;
                    break;
                case "JAN-13":
                    iType = BarcodeLib.TYPE.JAN13;
                    break;
                case "EAN-8":
                    iType = BarcodeLib.TYPE.EAN8;
                    break;
                case "ITF-14":
                    iType = BarcodeLib.TYPE.ITF14;
                    break;

                //CUSTOM 1
                case "Codabar":
                    iType = BarcodeLib.TYPE.Codabar;
                    break;
                case "PostNet":
                    iType = BarcodeLib.TYPE.PostNet;
                    break;
                case "Bookland/ISBN":
                    iType = BarcodeLib.TYPE.BOOKLAND;
                    break;

                //CUSTOM 2
                case "Code 11":
                    iType = BarcodeLib.TYPE.CODE11;
                    break;
                case "Code 39":
                    iType = BarcodeLib.TYPE.CODE39;
                    break;
                case "Code 39 Extended":
                    iType = BarcodeLib.TYPE.CODE39Extended;
                    break;
                case "Code 39 Mod 43":
                    iType = BarcodeLib.TYPE.CODE39_Mod43;
                    break;
                case "Code 93":
                    iType = BarcodeLib.TYPE.CODE93;
                    break;
                case "LOGMARS":
                    iType = BarcodeLib.TYPE.LOGMARS;
                    break;
                case "MSI":
                    iType = BarcodeLib.TYPE.MSI_Mod10;
                    break;
                case "Interleaved 2 of 5":
                    iType = BarcodeLib.TYPE.Interleaved2of5;
                    break;
                case "Standard 2 of 5":
                    iType = BarcodeLib.TYPE.Standard2of5;
                    break;
                case "Code 128":
                    iType = BarcodeLib.TYPE.CODE128;
                    break;
                case "Code 128-A":
                    iType = BarcodeLib.TYPE.CODE128A;
                    break;
                case "Code 128-B":
                    iType = BarcodeLib.TYPE.CODE128B;
                    break;
                case "Code 128-C":
                    iType = BarcodeLib.TYPE.CODE128C;
                    break;
                case "Telepen":
                    iType = BarcodeLib.TYPE.TELEPEN;
                    break;
                case "FIM":
                    iType = BarcodeLib.TYPE.FIM;
                    break;
                case "Pharmacode":
                    iType = BarcodeLib.TYPE.PHARMACODE;
                    break;
            }

            //CUSTOM
            if (iType != BarcodeLib.TYPE.UNSPECIFIED)
            {
                // The label prints the encoded text with the bars, at the position chosen below.
                barcode.IncludeLabel = true;

                string _RotateFlipType = "RotateNoneFlipNone";
                // The rotation name is parsed case-insensitively into the System.Drawing enum; the
                // fixed value keeps the image unrotated and unflipped.
                barcode.RotateFlipType = (System.Drawing.RotateFlipType)Enum.Parse(typeof(System.Drawing.RotateFlipType), _RotateFlipType, true);

                string _LabelPosition = "BottomCenter";
                // "BottomCenter" upper-cases to "BOTTOMCENTER", which has no case of its own, so
                // it falls to default and still gets BOTTOMCENTER.
                switch (_LabelPosition.ToUpper())
                {
                    case "BOTTOMLEFT":
                        barcode.LabelPosition = LabelPositions.BOTTOMLEFT;
                        break;
                    case "BOTTOMRIGHT":
                        barcode.LabelPosition = LabelPositions.BOTTOMRIGHT;
                        break;
                    case "TOPCENTER":
                        barcode.LabelPosition = LabelPositions.TOPCENTER;
                        break;
                    case "TOPLEFT":
                        barcode.LabelPosition = LabelPositions.TOPLEFT;
                        break;
                    case "TOPRIGHT":
                        barcode.LabelPosition = LabelPositions.TOPRIGHT;
                        break;
                    default:
                        barcode.LabelPosition = LabelPositions.BOTTOMCENTER;
                        break;
                }

                // Encode returns an Image; the cast assumes BarcodeLib renders a Bitmap, which the
                // callers then save as PNG.
                tempImage = barcode.Encode(iType, sBarcode, System.Drawing.Color.Black, System.Drawing.Color.White, iWidth, iHeight);
                bitmap = (System.Drawing.Bitmap)tempImage;
            }

            return bitmap;
        }

        public static int VerifyOcspCertXml(System.Security.Cryptography.X509Certificates.X509Certificate2 _Cert, bool isVerify)
        {
            int CodeResult = 0;

            return CodeResult;
        }

        /// <summary>
        /// Maps the certificate's issuer common name to a bundled issuer certificate file under
        /// PathCerIssuer. It returns an empty string when the issuer is not in the table.
        /// </summary>
        public static string _getPathCerIssuer(X509Certificate2 CertUserCer)
        {
            string issueName = _getIssuerName(CertUserCer);
            // Defaults to the SHA1 file variant; any signature algorithm other than sha1RSA
            // switches to SHA256. A null SignatureAlgorithm keeps _SHA1.
            string ossl = "_SHA1";

            //Kiem tra loai thuật toan, SHA1, SHA256
            if (CertUserCer.SignatureAlgorithm != null && CertUserCer.SignatureAlgorithm.FriendlyName.ToLower() != "sha1rsa")
                ossl = "_SHA256";

            string fileResult = "";
            string ospathcacerts = PathCerIssuer;
            string ospathcas = "";

            // Names are matched exactly and case-sensitively against the CN from _getIssuerName,
            // and several CN spellings of one issuer share one file prefix. Example: issuer CN
            // "EASYCA" signed with sha256RSA gives PathCerIssuer + "EASYCA_SHA256.cer".
            switch (issueName)
            {
                case "BkavCA":
                    ospathcas = "BKAV" + ossl + ".cer";
                    break;
                case "FPT Certification Authority":
                case "FPT Certification Authority SHA256":
                    ospathcas = "FPT" + ossl + ".cer";
                    break;
                case "Viettel-CA":
                case "Viettel-CA SHA-256":
                    ospathcas = "VIETTEL" + ossl + ".cer";
                    break;
                case "VNPT Certification Authority":
                case "VNPT-CA SHA-256":
                    ospathcas = "VNPT" + ossl + ".cer";
                    break;
                case "CA2":
                    ospathcas = "CA2" + ossl + ".cer";
                    break;
                case "SAFE-CA":
                case "SAFE-CA SHA-256 2020":
                    ospathcas = "SAFE" + ossl + ".cer";
                    break;
                case "SmartSign":
                    ospathcas = "SMARTSIGN" + ossl + ".cer";
                    break;
                case "NEWTEL-CA v2":
                case "Newtel Certification Authority":
                    ospathcas = "NEWTEL" + ossl + ".cer";
                    break;
                case "IXVILIA-CA":
                    ospathcas = "IXVILIA" + ossl + ".cer";
                    break;
                case "TrustCA G1":
                case "TrustCA - SHA256":
                    ospathcas = "TRUSTCA" + ossl + ".cer";
                    break;
                case "DRAMEVIA-CA":
                    ospathcas = "DRAMEVIA" + ossl + ".cer";
                    break;
                case "NC-CA SHA-256":
                    ospathcas = "NC" + ossl + ".cer";
                    break;
                case "LCS-CA G1":
                    ospathcas = "LCS" + ossl + ".cer";
                    break;
                case "CMC Certification Authority":
                    ospathcas = "CMC" + ossl + ".cer";
                    break;
                case "EASYCA":
                    ospathcas = "EASYCA" + ossl + ".cer";
                    break;
                case "FastCA SHA-256":
                    ospathcas = "FAST" + ossl + ".cer";
                    break;
                case "I-CA":
                    ospathcas = "I" + ossl + ".cer";
                    break;
                case "HILO-CA SHA-256":
                    ospathcas = "HILO" + ossl + ".cer";
                    break;
                case "ONE-CA SHA-256":
                    ospathcas = "ONE" + ossl + ".cer";
                    break;
                case "WINCA":
                    ospathcas = "WINCA" + ossl + ".cer";
                    break;
            }

            // The path is only built when a table entry matched; the file itself is not checked
            // for existence.
            if (ospathcas.Length > 0 && ospathcas != "Co quan chung thuc so Chinh phu")
                fileResult = PathCerIssuer + ospathcas;

            return fileResult;
        }

        public static string PathCerIssuer
        {
            get
            {
                // Rebuilt and created when missing on every access, like the other path
                // properties.
                string _PathCerIssuer = PathRootApplication + "\\CerIssuer\\";
                if (!System.IO.Directory.Exists(_PathCerIssuer))
                    System.IO.Directory.CreateDirectory(_PathCerIssuer);

                return _PathCerIssuer;
            }
        }

        /// <summary>
        /// Returns the value of the first comma-separated part of the issuer DN that contains
        /// "CN=", or an empty string if there is none. Example: "CN=Some CA, O=Org, C=VN" gives
        /// "Some CA".
        /// </summary>
        public static string _getIssuerName(X509Certificate2 cert)
        {
            string Issuer = "";
            string certIssuer = cert.Issuer.Trim();

            // A plain comma split, so a quoted DN value that holds a comma is cut into several
            // parts.
            string[] issuerParts = Regex.Split(certIssuer, ",");
            if (issuerParts.Length > 0)
            {
                for (int i = 0; i < issuerParts.Length; i++)
                {
                    if (issuerParts[i].Contains("CN="))
                    {
                        Issuer = issuerParts[i].Replace("CN=", "").Trim();
                        break;
                    }
                }
            }

            return Issuer;
        }

        /// <summary>
        /// Checks UserCer's revocation status with its issuer SubCer over OCSP. It returns 0 for
        /// good, 1 for revoked, 199 for unknown, or an error code: 3 for any other failure, 5 for a
        /// certificate ID mismatch, 6 for a failed responder or signature check, 7 for a missing
        /// certificate, 8 for no OCSP URL and 9 for an HTTP failure.
        /// </summary>
        public static int _query(X509Certificate2 SubCer, X509Certificate2 UserCer)
        {
            try
            {
                if (SubCer == null || UserCer == null)
                    return 7; // (7, 'Certificate for search issuer certificate (Url of publisher is empty / incorrect).');

                X509CertificateParser Parser = new X509CertificateParser();

                // Converts both .NET certificates to BouncyCastle form from their DER bytes,
                // because the OCSP classes work on BouncyCastle types.
                Org.BouncyCastle.X509.X509Certificate bcSubCert = Parser.ReadCertificate(SubCer.RawData);
                Org.BouncyCastle.X509.X509Certificate bcRequestObj = Parser.ReadCertificate(UserCer.RawData);

                // Returns null when the AIA extension is absent and an empty list when it holds no
                // OCSP entry; both cases give code 8. A parse failure throws and ends up as 3 in
                // the outer catch.
                List<String> ocspUrls = _getAuthorityInformationAccessOcspUrl(bcRequestObj);
                if (ocspUrls == null || ocspUrls.Count == 0)
                {
                    return 8; // (8, 'Certificate does not indicate the location (OCSP url)');
                }

                // Only the first OCSP URL is tried; there is no fallback to later entries.
                String ocspUrl = ocspUrls[0];
                if (ocspUrl.Length == 0)
                {
                    return 8; // (8, 'Certificate does not indicate the location (OCSP url)');
                }

                // The request identifies the user certificate by its issuer and its serial number,
                // so it is built from the issuer certificate plus the user's serial.
                OcspReq ocspReq = GenerateOcspRequest(bcSubCert, bcRequestObj.SerialNumber);
                byte[] binaryResp = null;
                try
                {
                    // _postData rethrows every network or HTTP error as one generic exception,
                    // which is turned into code 9 here.
                    binaryResp = _postData(ocspUrl, ocspReq.GetEncoded(), "application/ocsp-request", "application/ocsp-response");

                }
                catch (Exception e)
                {
                    return 9; // (9, 'Error during communication (http) is OCSP server.');
                }

                return _processOcspResponse(bcSubCert, bcRequestObj, binaryResp);
            }
            catch (Exception ex)
            {
                return 3;
            }
        }

        /// <summary>
        /// Parses the DER OCSP reply and turns it into a status code. Only a successful reply with
        /// exactly one SingleResp is examined; any other count leaves the initial 3. Parse failures
        /// and unsuccessful response statuses also return 3.
        /// </summary>
        public static int _processOcspResponse(Org.BouncyCastle.X509.X509Certificate SubCer, Org.BouncyCastle.X509.X509Certificate UserCer, byte[] binaryResp)
        {
            try
            {
                Org.BouncyCastle.Ocsp.OcspResp response = new Org.BouncyCastle.Ocsp.OcspResp(binaryResp);

                int responseType = 3;

                switch (response.Status)
                {
                    case OcspRespStatus.Successful:
                        BasicOcspResp or = (BasicOcspResp)response.GetResponseObject();
                        if (or.Responses.Length == 1)
                        {
                            SingleResp resp = or.Responses[0];
                            Org.BouncyCastle.X509.X509Certificate[] responderCerts = or.GetCerts();
                            // The first certificate in the reply is treated as the responder. When
                            // the reply carries none, the issuer itself is assumed to have signed
                            // it.
                            Org.BouncyCastle.X509.X509Certificate responderCert = (responderCerts != null && responderCerts.Length > 0) ? responderCerts[0] : SubCer;

                            // Rejects replies from a certificate that is neither the issuer nor a
                            // delegate it certified for OCSP signing.
                            if (!_isAuthorizedResponder(SubCer, responderCert))
                            {
                                return 6; // (6, 'Response signature validation failed.');
                            }

                            int verifyStatus = 0;
                            // Confirms the reply is about the certificate that was asked for
                            // before its signature is checked.
                            verifyStatus = _validateCertificateId(SubCer, UserCer, resp.GetCertID());
                            if (verifyStatus != 0)
                            {
                                return verifyStatus;
                            }

                            // The signature is checked with the key of the responder accepted
                            // above, so a reply signed by any other key fails with 6.
                            verifyStatus = _validateResponseSignature(or, responderCert.GetPublicKey());
                            if (verifyStatus != 0)
                            {
                                return verifyStatus;
                            }

                            object certificateStatus = resp.GetCertStatus();
                            // Good is compared by reference to the library's singleton, while
                            // revoked and unknown are detected by type; any other status object
                            // leaves responseType at 3.
                            if (certificateStatus == CertificateStatus.Good)
                            {
                                responseType = 0;
                            }
                            else if (certificateStatus is RevokedStatus)
                            {
                                responseType = 1;
                            }
                            else if (certificateStatus is UnknownStatus)
                            {
                                responseType = 199;
                            }
                        }
                        break;
                    default:
                        return 3;
                }

                return responseType;
            }
            catch (Exception ex)
            {
                return 3;
            }
        }

        /// <summary>
        /// Accepts the responder when it equals the issuer, or when the issuer's key verifies its
        /// signature and it lists the OCSP-signing extended key usage.
        /// </summary>
        private static bool _isAuthorizedResponder(Org.BouncyCastle.X509.X509Certificate issuerCert, Org.BouncyCastle.X509.X509Certificate responderCert)
        {
            if (issuerCert == null || responderCert == null)
                return false;

            if (responderCert.Equals(issuerCert))
                return true;

            try
            {
                // Throws when the responder was not signed by the issuer; the catch below turns
                // that into false.
                responderCert.Verify(issuerCert.GetPublicKey());

                // With no extended key usage extension at all, a delegated responder is refused.
                var eku = responderCert.GetExtendedKeyUsage();
                if (eku == null)
                    return false;

                foreach (var purpose in eku)
                {
                    // Each usage is compared by its dotted OID string with the standard
                    // OCSP-signing purpose.
                    if (purpose != null && purpose.ToString() == KeyPurposeID.IdKPOcspSigning.Id)
                        return true;
                }
                return false;
            }
            catch
            {
                return false;
            }
        }

        /// <summary>
        /// Returns 0 when the basic response's signature verifies with the given key, 6 when it
        /// does not, and 3 when verification throws.
        /// </summary>
        public static int _validateResponseSignature(BasicOcspResp or, Org.BouncyCastle.Crypto.AsymmetricKeyParameter PublicKeyResponse)
        {
            try
            {
                bool responseSignatureStatus = or.Verify(PublicKeyResponse);
                if (!responseSignatureStatus)
                {
                    return 6; // (6, 'Response signature validation failed.');
                }
                return 0;
            }
            catch (Exception ex)
            {
                return 3;
            }
        }

        /// <summary>
        /// Rebuilds the SHA1 certificate ID that GenerateOcspRequest sent and compares it with the
        /// one in the reply. Only the serial number and the issuer name hash are compared; either
        /// mismatch gives 5.
        /// </summary>
        public static int _validateCertificateId(Org.BouncyCastle.X509.X509Certificate SubCert, Org.BouncyCastle.X509.X509Certificate UserCert, CertificateID certificateId)
        {
            try
            {
                // SHA1 here has to match the hash used when the request was generated, or the
                // issuer name hashes could never be equal.
                var ourCertificateId = new CertificateID(CertificateID.HashSha1, SubCert, UserCert.SerialNumber);
                if (!ourCertificateId.SerialNumber.Equals(certificateId.SerialNumber))
                {
                    return 5;
                }

                // Arrays.AreEqual compares the hash bytes by content; a plain array Equals would
                // only compare references.
                if (!Arrays.AreEqual(ourCertificateId.GetIssuerNameHash(), certificateId.GetIssuerNameHash()))
                {
                    return 5;
                }
                return 0;
            }
            catch (Exception ex)
            {
                return 3;
            }
        }

        /// <summary>
        /// Lists every OCSP URL found in the certificate's Authority Information Access extension.
        /// It returns null when the extension is absent and wraps any structural parse error in an
        /// exception.
        /// </summary>
        public static List<string> _getAuthorityInformationAccessOcspUrl(Org.BouncyCastle.X509.X509Certificate cert)
        {
            var ocspUrls = new List<string>();
            try
            {
                Asn1Object obj = _getExtensionValue(cert, X509Extensions.AuthorityInfoAccess.Id);
                if (obj == null)
                {
                    return null;
                }

                // The AIA value is a sequence of AccessDescription pairs, each holding an access
                // method OID and a GeneralName location.
                Asn1Sequence AccessDescriptions = (Asn1Sequence)obj;
                foreach (var o in AccessDescriptions)
                {
                    Asn1Sequence accessDescription = (Asn1Sequence)o;
                    DerObjectIdentifier accessMethod = (DerObjectIdentifier)accessDescription[0];
                    // 1.3.6.1.5.5.7.48.1 is the standard id-ad-ocsp access method; other methods,
                    // such as CA issuer links, are skipped.
                    if (accessMethod.Id.Equals("1.3.6.1.5.5.7.48.1"))
                    {
                        Asn1TaggedObject accessLocation = (Asn1TaggedObject)accessDescription[1];
                        var gn = GeneralName.GetInstance(accessLocation);
                        // Assumes the location is a URI GeneralName, whose value is an IA5String;
                        // any other name form makes the cast throw, which the catch below wraps.
                        ocspUrls.Add(DerIA5String.GetInstance(gn.Name).GetString());
                    }
                }
            }
            catch (Exception e)
            {
                throw new Exception("Error parsing AIA.", e);
            }
            return ocspUrls;
        }

        /// <summary>
        /// Returns the parsed ASN.1 content of an extension, or null when the certificate, the
        /// extension or its bytes are missing.
        /// </summary>
        public static Asn1Object _getExtensionValue(Org.BouncyCastle.X509.X509Certificate cert, String oid)
        {
            if (cert == null)
            {
                return null;
            }

            Asn1OctetString extensionValue = cert.GetExtensionValue(new DerObjectIdentifier(oid));
            if (extensionValue == null)
            {
                return null;
            }

            // An extension value is an OCTET STRING wrapping the DER of the real structure, so its
            // octets are unwrapped and parsed again below.
            byte[] bytes = extensionValue.GetOctets();
            if (bytes == null)
            {
                return null;
            }

            Asn1InputStream aIn = new Asn1InputStream(bytes);
            // Reads only the first ASN.1 object in the octets; any trailing bytes are ignored.
            return aIn.ReadObject();
        }

        /// <summary>
        /// POSTs data to url with the given Content-Type and Accept headers and returns the whole
        /// response body. Any failure, including a non-success HTTP status, is rethrown as one
        /// generic exception without the original as inner exception.
        /// </summary>
        public static byte[] _postData(string url, byte[] data, String contentType, string accept)
        {
            try
            {
                HttpWebRequest httpPost = (HttpWebRequest)WebRequest.Create(url);
                httpPost.Method = "POST";
                httpPost.ContentType = contentType;
                // Content length is set up front, so the body is sent in one piece rather than
                // chunked.
                httpPost.ContentLength = data.Length;
                httpPost.Accept = accept;

                Stream postData = httpPost.GetRequestStream();
                postData.Write(data, 0, data.Length);
                postData.Close();

                HttpWebResponse response = (HttpWebResponse)httpPost.GetResponse();

                Stream responseData = response.GetResponseStream();
                byte[] binaryResp = _toByteArray(responseData);

                responseData.Close();

                return binaryResp;
            }
            catch
            {
                throw new Exception("Error Send data to OCSP server");
            }
        }

        /// <summary>
        /// Copies a stream to a byte array in BufferSize chunks until Read returns 0; a stream that
        /// never ends would keep this looping.
        /// </summary>
        public static byte[] _toByteArray(Stream stream)
        {
            byte[] bytes = new byte[BufferSize];
            MemoryStream tempStreamData = new MemoryStream();
            int length = 0;
            while ((length = stream.Read(bytes, 0, bytes.Length)) > 0)
            {
                tempStreamData.Write(bytes, 0, length);
            }
            return tempStreamData.ToArray();
        }

        /// <summary>
        /// Finds CRL URLs by decoding the raw CRL Distribution Points extension as UTF-8 text and
        /// cutting out one URL from the first "http". It returns an empty list when the extension
        /// is missing or shorter than 11 bytes, or when no "http" appears.
        /// </summary>
        public static List<string> _getCrlDistributionPoints(System.Security.Cryptography.X509Certificates.X509Certificate2 cert_crl)
        {
            List<string> CrlUrls = new List<string>();

            var ce = cert_crl.Extensions.Cast<System.Security.Cryptography.X509Certificates.X509Extension>()
            .FirstOrDefault(e => e.Oid.Value == CrlDistributionPointsOid);

            if (ce == null || ce.RawData == null || ce.RawData.Length < 11)
            {
                Console.WriteLine("Không tìm thấy Extension");
                return CrlUrls;
            }

            byte[] crldistributionpoints = ce.RawData;
            System.Security.Cryptography.AsnEncodedData ced = new System.Security.Cryptography.AsnEncodedData(crldistributionpoints);

            X509ExtensionCollection extensions = cert_crl.Extensions;
            
            // The DER bytes are treated as text here, so length and tag bytes become stray
            // characters; only the slice from "http" on is used.
            string stringVal = Encoding.UTF8.GetString(crldistributionpoints);

            int offset = stringVal.IndexOf("http");
            if (offset < 0)
                return CrlUrls;
            if (stringVal.Contains(".vn") && stringVal.Contains(".crl"))
            {
                int length = stringVal.IndexOf(".crl") + 4;
                char[] urlChars = new char[length - offset];
                stringVal.CopyTo(offset, urlChars, 0, (length - offset));
                string crlUrl = new string(urlChars);
                CrlUrls.Add(crlUrl);
            }
            else if(stringVal.Contains(".vn"))
            {
                int length = stringVal.IndexOf(".vn") + 3;
                char[] urlChars = new char[length - offset];
                stringVal.CopyTo(offset, urlChars, 0, (length - offset));
                string crlUrl = new string(urlChars);
                CrlUrls.Add(crlUrl);
            }
            else if (stringVal.Contains(".crl"))
            {
                int length = stringVal.IndexOf(".crl") + 4;
                char[] urlChars = new char[length - offset];
                stringVal.CopyTo(offset, urlChars, 0, (length - offset));
                string crlUrl = new string(urlChars);
                CrlUrls.Add(crlUrl);
            }
            return CrlUrls;
        }

        /// <summary>
        /// Pulls every URI out of the CRL Distribution Points extension by scanning the raw bytes
        /// for 0x86, the DER context tag of a URI GeneralName. Each tag is followed by a one-byte
        /// length and the URL text.
        /// </summary>
        public static string[] GetCrlDistributionPoints(X509Certificate2 certificate)
        {
            var ce = certificate.Extensions.Cast<System.Security.Cryptography.X509Certificates.X509Extension>().FirstOrDefault(e => e.Oid.Value == CrlDistributionPointsOid);
            if (ce == null || ce.RawData == null || ce.RawData.Length < 11) return EmptyStrings;

            // -2 marks the first pass, which starts scanning at byte 8 to skip the outer sequence
            // headers; after that, index holds the position of the last tag found.
            var index = -2;
            var suburls = new List<string>();
            while (index != -1 && ce.RawData.Length > index + 1)
            {
                // Example with tags at 10 and 40 and a length byte of 25 at 11: the first pass
                // only records 10. The second adds 25 bytes from 12, because min(25, 40 - 12) =
                // 25. The third finds no further tag and adds the bytes from 42 to the end.
                var next = IndexOf(ce.RawData, 0x86, index == -2 ? 8 : index + 1);
                if (next == -1)
                {
                    if (index >= 0)
                    {
                        var str = Encoding.UTF8.GetString(ce.RawData, index + 2, ce.RawData.Length - (index + 2));
                        suburls.Add(str);
                    }
                    break;
                }

                if (index >= 0 && next > index)
                {
                    // The length byte is capped by the gap to the next 0x86, so a URL never runs
                    // into the following entry; a length over 127 in long DER form is not handled.
                    var str = Encoding.UTF8.GetString(ce.RawData, index + 2, Math.Min(ce.RawData[index + 1], next - (index + 2)));
                    suburls.Add(str);
                }
                index = next;
            }
            return suburls.ToArray();
        }



        /// <summary>
        /// Linear search for a single byte from start onward, returning -1 when it is not found or
        /// when start is past the end.
        /// </summary>
        private static int IndexOf(byte[] instance, byte item, int start)
        {
            for (var i = start; i < instance.Length; i++)
                if (instance[i] == item) return i;
            return -1;
        }

        /// <summary>
        /// Builds an unsigned OCSP request for one certificate, identified by its issuer
        /// certificate and serial number, hashed with SHA1. Any failure is rethrown as a generic
        /// exception.
        /// </summary>
        public static OcspReq GenerateOcspRequest(Org.BouncyCastle.X509.X509Certificate issuerCert, Org.BouncyCastle.Math.BigInteger serialNumber)
        {
            try
            {
                // This SHA1 certificate ID must match the one _validateCertificateId rebuilds, or
                // a correct reply would be rejected with 5.
                CertificateID id = new CertificateID(CertificateID.HashSha1, issuerCert, serialNumber);
                OcspReqGenerator ocspRequestGenerator = new OcspReqGenerator();
                ocspRequestGenerator.AddRequest(id);
                Org.BouncyCastle.Math.BigInteger nonce = Org.BouncyCastle.Math.BigInteger.ValueOf(default(DateTime).Ticks);
                var Oids = new List<DerObjectIdentifier>();
                var values = new Dictionary<DerObjectIdentifier, Org.BouncyCastle.Asn1.X509.X509Extension>();
                Oids.Add(OcspObjectIdentifiers.PkixOcsp);
                // A fixed byte array, wrapped in two nested octet strings, is attached as a
                // non-critical request extension under the PkixOcsp OID.
                DerOctetString extValue = new DerOctetString(new DerOctetString(new byte[] { 1, 3, 6, 1, 5, 5, 7, 48, 1, 1 }));
                values.Add(OcspObjectIdentifiers.PkixOcsp, new Org.BouncyCastle.Asn1.X509.X509Extension(false, extValue));
                ocspRequestGenerator.SetRequestExtensions(new X509Extensions(Oids, values));
                return ocspRequestGenerator.Generate();
            }
            catch
            {
                throw new Exception("Error Create data to OCSP server");
            }
        }

        /// <summary>
        /// Chunk size used by _toByteArray when it drains a response stream.
        /// </summary>
        private static readonly int BufferSize = 32768;

        /// <summary>
        /// Shared zero-length result that GetCrlDistributionPoints returns when the extension is
        /// absent or too short.
        /// </summary>
        private static string[] EmptyStrings = new string[0];

        //CRL Url
        private const string CrlDistributionPointsOid = "2.5.29.31";

    }
}
