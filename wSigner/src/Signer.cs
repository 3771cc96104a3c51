/*
 * Signs documents that arrive as Base64 strings and checks the signatures on signed ones.
 * SingServer writes the content to a temp file and, for the BHXH app code, may stamp a header
 * image. It then takes an XML, PDF or office path by extension, and on the XML path the app code
 * picks SignedXml-based methods (Sign_Enveloped, Sign_Enveloped_HD) or TElXML-based ones
 * (Sign_Enveloped_BHXH, Sign_Enveloped_HD_TT78), falling back between them on failure. The TElXML
 * methods store their chosen hash in objFile.hashAlgorithmXml, so SingServer's single retry after
 * a failure signs with the other hash. Stage timings are collected in Library.PerfLog and copied
 * into the static LastTimings, while VerifyServer and VerifyXml check signatures and small helpers
 * wrap library calls or let a user pick a certificate.
 */
using System;
using System.Collections.Generic;
using System.Security.Cryptography.Xml;
using System.Diagnostics;
using System.IO.Packaging;
using System.IO;
using System.Linq;
using System.Xml.Xsl;
using System.Text.RegularExpressions;
using System.Xml;
using System.Security.Cryptography.X509Certificates;
using System.Security.Cryptography;
using System.Runtime.InteropServices;
using Newtonsoft.Json;
using System.Xml.XPath;
using IXVILIA.Signer.Lib;

using SBXMLCore;
using SBXMLSig;
using SBXMLUtils;
using SBXMLSec;
using SBX509;
using System.Security.Cryptography.Pkcs;
namespace wSigner
{
    public static class Signer
    {
        /// <summary>
        /// Timings text of the most recent SingServer call, copied from Library.PerfLog.Text just
        /// before it returns; being static, it is shared by every caller and each call overwrites
        /// it.
        /// </summary>
        public static string LastTimings = "";
        /// <summary>
        /// Cleared at the start of each SingServer call together with LastTimings.
        /// </summary>
        public static string LastCryptoTimings = "";

        #region signEmbeded xml, pdf, doc
        /// <summary>
        /// Supplies the RSA private key to the SignedXml-based methods by delegating to
        /// CertUtil.GetRsaPrivateKey.
        /// </summary>
        private static RSA _getPrivateKey(X509Certificate2 cert)
        {
            return CertUtil.GetRsaPrivateKey(cert);
        }
        #region descript
        /// <summary>
        /// Returns the signed content as read back by the Publib content readers, or "" when
        /// DocumentSigner.For finds no handler for the extension or when the PDF icon image is
        /// missing, in which case _strError is set. _strFriendlyName receives the first CN value of
        /// the certificate subject. When a handler exists, the export, output and temp files are
        /// deleted before returning, and errors from those deletes are ignored.
        /// </summary>
        public static string SingServer(X509Certificate2 cert, DateTime dteSign, string _appCode, objFile _obj, ref string _strFriendlyName, ref string _strError)
        {
            LastTimings = "";
            LastCryptoTimings = "";
            // Reset first so that LastTimings holds only the stages of this call.
            Library.PerfLog.Reset();
            string fileName = "", strReturn = "";
            var sw = Stopwatch.StartNew();
            // The handler is chosen by the lower-cased extension; a null result skips all signing
            // and the method returns "".
            var signer = DocumentSigner.For(_obj.Extension.ToLower());
            //Export File from Content Base64 String; return FileExport
            string FileExport = IXVILIA.Signer.Lib.Publib._exportFile(_obj.Content, _obj.Extension.ToLower());
            Library.PerfLog.Add("xuat_file", sw.ElapsedMilliseconds);
            if (signer != null)
            {
                // Clears the read-only flag on the exported file, because later steps delete,
                // replace or rewrite it.
                IXVILIA.Signer.Lib.Files._removeReadonlyFile(FileExport);
                _strFriendlyName = "";
                string strSubject = cert.Subject.Trim();
                // Example: the subject "CN=Alpha, O=Beta, C=VN" splits on "CN=" into "" and
                // "Alpha, O=Beta, C=VN"; splitting the second piece on "," gives "Alpha". A
                // subject with no "CN=" leaves the name empty.
                string[] arrSepIssuer = Regex.Split(strSubject, "CN=");
                if (arrSepIssuer != null && arrSepIssuer.Length > 1)
                {
                    string strIssuer = arrSepIssuer[1];
                    string[] arrSepIssuer2 = Regex.Split(strIssuer, ",");
                    if (arrSepIssuer2 != null && arrSepIssuer2.Length > 0) _strFriendlyName = arrSepIssuer2[0];
                }

                fileName = "";
                // For BHXH, a visible signer caption and logo are stamped into the document header
                // before signing. This is skipped when the content is already a zip package that
                // carries package signatures, so such a package is not altered.
                if (_appCode == "BHXH")
                {
                    string ban_do_hang = IXVILIA.Signer.Lib.Publib.PathImage + "logo_ky_bhxhhn.png";
                    string red7x12px_bhxhsinhhoat = IXVILIA.Signer.Lib.Publib.PathImage + "logo_ky_bhxhhn.png";
                    // The caption uses the friendly name in upper case.
                    string _noi_dung_ky = "Ký bởi: " + _strFriendlyName.ToUpper();
                    string fileForSign = FileExport;
                    // add image t_usign to header
                    var word = DocumentSigner.For(fileForSign);
                    fileName = IXVILIA.Signer.Lib.Publib._getOutputNameSafe(FileExport);
                    bool ok = false;
                    try
                    {
                        bool isSigned = false;
                        // The package check reads the original Base64 content, not the exported
                        // file.
                        byte[] byteArray = Convert.FromBase64String(_obj.Content);
                        try
                        {
                            using (System.IO.Stream s = new MemoryStream(byteArray))
                            {
                                // Opening read-only as a System.IO.Packaging package works only
                                // for zip-based formats; any other content throws, and the empty
                                // catch below treats it as unsigned.
                                using (Package package = Package.Open(s, FileMode.Open, FileAccess.Read))
                                {
                                    var signatureManager = new PackageDigitalSignatureManager(package);
                                    signatureManager.CertificateOption = CertificateEmbeddingOption.InSignaturePart;
                                    if (signatureManager.Signatures != null && signatureManager.Signatures.Count > 0)
                                    {
                                        isSigned = true;
                                    }
                                }
                            }
                        }
                        catch
                        {
                            // not a zip package (pdf, doc, xls): no package signatures
                        }
                        // Stamping writes a new file at fileName. ok records that one of the
                        // listed extensions was handled; other extensions leave ok false and the
                        // exported file untouched.
                        if (!isSigned)
                        {
                            switch (_obj.Extension.ToLower())
                            {
                                case "pdf":
                                    IXVILIA.Signer.Lib.Files._addImageToHeaderPdf(fileForSign, fileName, red7x12px_bhxhsinhhoat, _noi_dung_ky);
                                    ok = true;
                                    break;
                                case "doc":
                                case "docx":
                                    IXVILIA.Signer.Lib.Files._addImageToHeaderWord(fileForSign, fileName, ban_do_hang, _noi_dung_ky);
                                    ok = true;
                                    break;
                                case "xls":
                                case "xlsx":
                                    IXVILIA.Signer.Lib.Files._addImageToHeaderExcel(fileForSign, fileName, ban_do_hang, _noi_dung_ky);
                                    ok = true;
                                    break;
                            }
                        }
                    }
                    catch
                    {
                    }
                    // On success the stamped copy replaces the exported file at the same path, so
                    // every signing step below reads the stamped version.
                    if (ok)
                    {
                        System.IO.File.Delete(fileForSign);
                        System.IO.File.Move(fileName, fileForSign);
                    }
                }

                // sign file with certificate and time;

                fileName = IXVILIA.Signer.Lib.Publib._getOutputNameSafe(FileExport);
                // GUID-based path that is unique per call; the TElXML loaders read from it, and it
                // is deleted at the end.
                string _tempFile = IXVILIA.Signer.Lib.Publib.PathTempt + "fileTempt" + Guid.NewGuid().ToString() + ".xml";

                // Cleared so the TElXML signers treat the first pass as a fresh choice. They pick
                // SHA1 or SHA256 from the certificate and store the choice here; on a retry the
                // stored value makes them switch to the other hash.
                _obj.hashAlgorithmXml = "";
                _obj.hashAlgorithm = "";
                // The extension is tested with Contains, so any extension containing "xml" takes
                // this path and any containing "pdf" the next one; everything else goes to
                // SignerOffice.
                if (_obj.Extension.ToLower().Contains("xml"))
                {
                    // The loop runs at most twice. An exception on the first pass sets _retry,
                    // logs the message and elapsed time, and reruns the whole case; a second
                    // exception propagates. hashAlgorithmXml keeps the first pass's choice, so the
                    // TElXML methods use the other hash on the second pass, while the SignedXml
                    // methods do not read it and simply run again.
                    int _retry = 0;
                    var swRetry = Stopwatch.StartNew();
                    while (true)
                    {
                        try
                        {
                            switch (_appCode)
                            {
                                case "BHXH":
                                    // Round-trips the exported file through XmlDocument into the
                                    // temp file, which the TElXML document then loads.
                                    XmlDocument Doc_ = new XmlDocument();
                                    Doc_.Load(FileExport);
                                    Doc_.PreserveWhitespace = true;
                                    Doc_.Save(_tempFile);
                                    TElXMLDOMDocument _Doc = new TElXMLDOMDocument();
                                    TElXMLDOMDocument _DocSign = new TElXMLDOMDocument();
                                    _Doc.LoadFromFile(_tempFile);
                                    try
                                    {
                                        _DocSign = wSigner.Signer.Sign_Enveloped_BHXH(_Doc, cert, _obj.NodeSign, dteSign, _obj);
                                        _DocSign.SaveToFile(fileName);
                                    }
                                    catch (Exception Ex)
                                    {
                                        // Rethrows unchanged so that the outer retry loop handles
                                        // the failure.
                                        throw;
                                    }
                                    strReturn = IXVILIA.Signer.Lib.Publib._getContentFileTT78(fileName);
                                    break;
                                // The empty app code and "tam_dong_ky_bhxh" use only the
                                // SignedXml-based signers.
                                case "":
                                case "tam_dong_ky_bhxh":
                                    #region ký văn bản điện tử 

                                    XmlDocument DocTemp = new XmlDocument();
                                    DocTemp.Load(FileExport);

                                    XmlDocument _DocSign_ = new XmlDocument();

                                    try
                                    {
                                        // The "inv" prefix lets NodeSign paths address the invoice
                                        // namespace; with SignXmlByTax "taxhcm" the path is
                                        // evaluated without a namespace manager.
                                        XmlNamespaceManager nsmgr = new XmlNamespaceManager(DocTemp.NameTable);
                                        nsmgr.AddNamespace("inv", "http://laphoadon.gdt.gov.vn/2014/09/invoicexml/v1");
                                        XmlNodeList nodeall = null;

                                        if (_obj.SignXmlByTax == "taxhcm")
                                        {
                                            nodeall = DocTemp.SelectNodes(_obj.NodeSign);
                                        }
                                        else
                                        {
                                            nodeall = DocTemp.SelectNodes(_obj.NodeSign, nsmgr);
                                        }

                                        // If no node matches, nothing is signed and this branch
                                        // does not write fileName.
                                        if (nodeall != null && nodeall.Count > 0)
                                        {
                                            _DocSign_ = wSigner.Signer.Sign_Enveloped_HD(dteSign, DocTemp, cert, _obj.NodeSign, _obj.IdSigner, _obj.SignXmlByTax);
                                            _DocSign_.Save(fileName);
                                        }
                                    }
                                    catch
                                    {
                                        // Fallback on any error. The "//tempInvoice" path is
                                        // signed again in "taxhcm" mode, which changes the
                                        // reference URI, time format and property object in
                                        // Sign_Enveloped_HD. Any other path goes to
                                        // Sign_Enveloped, which signs the whole document and can
                                        // create a missing target node. The SignXmlByTax change
                                        // stays on _obj, so a retry pass also runs in that mode.
                                        if (_obj.NodeSign == "//tempInvoice")
                                        {
                                            _obj.SignXmlByTax = "taxhcm";
                                            _DocSign_ = wSigner.Signer.Sign_Enveloped_HD(dteSign, DocTemp, cert, _obj.NodeSign, _obj.IdSigner, _obj.SignXmlByTax);
                                            _DocSign_.Save(fileName);
                                        }
                                        else
                                        {
                                            _DocSign_ = wSigner.Signer.Sign_Enveloped(dteSign, DocTemp, cert, _obj.NodeSign);
                                            _DocSign_.Save(fileName);
                                        }
                                    }
                                    strReturn = IXVILIA.Signer.Lib.Publib._getContentFile(fileName);
                                    #endregion
                                    break;
                                // IHD tries the TElXML signer first; if that throws, it falls back
                                // to the same SignedXml sequence as the empty app code, working on
                                // the XmlDocument loaded from the exported file.
                                case "IHD":
                                    #region ký văn bản điện tử theo qđ 728
                                    // Each stage is timed on its own and logged to PerfLog under
                                    // its own key.
                                    sw.Restart();
                                    XmlDocument Doc = new XmlDocument();
                                    Doc.Load(FileExport);
                                    Doc.PreserveWhitespace = true;
                                    Doc.Save(_tempFile);
                                    TElXMLDOMDocument _DocData = new TElXMLDOMDocument();
                                    TElXMLDOMDocument _DocSign_SBB = new TElXMLDOMDocument();
                                    _DocData.LoadFromFile(_tempFile);
                                    Library.PerfLog.Add("doc_xml", sw.ElapsedMilliseconds);
                                    try
                                    {
                                        sw.Restart();
                                        _DocSign_SBB = wSigner.Signer.Sign_Enveloped_BHXH(_DocData, cert, _obj.NodeSign, dteSign, _obj);
                                        Library.PerfLog.Add("tao_chu_ky", sw.ElapsedMilliseconds);
                                        sw.Restart();
                                        _DocSign_SBB.SaveToFile(fileName);
                                        Library.PerfLog.Add("luu_file", sw.ElapsedMilliseconds);
                                    }
                                    catch
                                    {
                                        // This nested fallback mirrors the empty app code case:
                                        // namespace-aware selection first, then a taxhcm retry for
                                        // "//tempInvoice" or a plain Sign_Enveloped for other
                                        // paths.
                                        try
                                        {
                                            XmlNamespaceManager nsmgr = new XmlNamespaceManager(Doc.NameTable);
                                            nsmgr.AddNamespace("inv", "http://laphoadon.gdt.gov.vn/2014/09/invoicexml/v1");
                                            XmlNodeList nodeall = null;

                                            if (_obj.SignXmlByTax == "taxhcm")
                                            {
                                                nodeall = Doc.SelectNodes(_obj.NodeSign);
                                            }
                                            else
                                            {
                                                nodeall = Doc.SelectNodes(_obj.NodeSign, nsmgr);
                                            }

                                            if (nodeall != null && nodeall.Count > 0)
                                            {
                                                _DocSign_ = wSigner.Signer.Sign_Enveloped_HD(dteSign, Doc, cert, _obj.NodeSign, _obj.IdSigner, _obj.SignXmlByTax);
                                                _DocSign_.Save(fileName);
                                            }
                                        }
                                        catch
                                        {
                                            if (_obj.NodeSign == "//tempInvoice")
                                            {
                                                _obj.SignXmlByTax = "taxhcm";
                                                _DocSign_ = wSigner.Signer.Sign_Enveloped_HD(dteSign, Doc, cert, _obj.NodeSign, _obj.IdSigner, _obj.SignXmlByTax);
                                                _DocSign_.Save(fileName);
                                            }
                                            else
                                            {
                                                _DocSign_ = wSigner.Signer.Sign_Enveloped(dteSign, Doc, cert, _obj.NodeSign);
                                                _DocSign_.Save(fileName);
                                            }
                                        }
                                    }
                                    strReturn = IXVILIA.Signer.Lib.Publib._getContentFileTT78(fileName);
                                    #endregion
                                    break;
                                // IHDTT78 streams the exported file straight into the TElXML
                                // document, without the XmlDocument round-trip.
                                case "IHDTT78":
                                    TElXMLDOMDocument _DocData_ = new TElXMLDOMDocument();
                                    TElXMLDOMDocument _DocSign_SBB_TT78 = new TElXMLDOMDocument();
                                    FileStream inFileStreamTT78 = null;
                                    if (inFileStreamTT78 == null) inFileStreamTT78 = new FileStream(FileExport, FileMode.Open, FileAccess.Read);
                                    try
                                    {
                                        // The stream is closed in the finally block whether or not
                                        // loading succeeds.
                                        _DocData_.LoadFromStream(inFileStreamTT78, "", true);
                                    }
                                    finally
                                    {
                                        inFileStreamTT78.Close();
                                    }
                                    try
                                    {
                                        TElXMLNodeSet ndAll = null;
                                        // Signs only when NodeSign matches at least one node;
                                        // otherwise this branch does not write fileName.
                                        ndAll = _DocData_.SelectNodes(_obj.NodeSign);
                                        if (ndAll != null && ndAll.Count > 0)
                                        {
                                            _DocSign_SBB_TT78 = wSigner.Signer.Sign_Enveloped_HD_TT78(dteSign, _DocData_, cert, _obj);
                                            _DocSign_SBB_TT78.SaveToFile(fileName);
                                        }
                                    }
                                    catch
                                    {
                                        // Sign_Enveloped_HD_TT78 does not read SignXmlByTax. The
                                        // repeated call differs from the first through
                                        // hashAlgorithmXml: if the first call got past its
                                        // algorithm choice, the stored value makes it sign with
                                        // the other hash. Paths other than "//tempInvoice" rethrow
                                        // to the outer retry.
                                        if (_obj.NodeSign == "//tempInvoice")
                                        {
                                            _obj.SignXmlByTax = "taxhcm";
                                            _DocSign_SBB_TT78 = wSigner.Signer.Sign_Enveloped_HD_TT78(dteSign, _DocData_, cert, _obj);
                                            _DocSign_SBB_TT78.SaveToFile(fileName);
                                        }
                                        else
                                        {
                                            throw;
                                        }
                                    }
                                    strReturn = IXVILIA.Signer.Lib.Publib._getContentFileTT78(fileName);
                                    break;
                            }

                        }
                        catch (Exception ex)
                        {
                            if (_retry == 0)
                            {
                                _retry = 1;
                                Library.PerfLog.Add("ky_lai_thuat_toan_khac", swRetry.ElapsedMilliseconds, "luot 1 loi: " + ex.Message);
                                swRetry.Restart();
                                continue;
                            }
                            // The second failure reaches the caller with its original exception.
                            throw;
                        }
                        // Leaves the loop after a pass that did not throw.
                        break;
                    }
                }
                else if (_obj.Extension.ToLower().Contains("pdf"))
                {
                    // Same two-pass retry as the XML path, except that EnrichLTException is
                    // rethrown at once without a retry.
                    int _retry = 0;
                    var swRetry = Stopwatch.StartNew();
                    while (true)
                    {
                        try
                        {
                            // IHD and SOHOA need the signature icon image. Alignment and page
                            // default to ALIGN_RIGHT and PAGE_LAST when null or empty, and are
                            // written back to _obj before the signer reads it.
                            if (_appCode == "IHD" || _appCode == "SOHOA")
                            {
                                string imgcksicon = IXVILIA.Signer.Lib.Publib.PathImage + "chukydientu.png";
                                // A missing image sets _strError and breaks out of the loop with
                                // strReturn still "", instead of throwing.
                                if (!System.IO.File.Exists(imgcksicon)) { _strError = "Thiếu file ảnh chữ ký số"; break;}
                                _obj.Alignment = (_obj.Alignment != null) ? ((_obj.Alignment != "") ? _obj.Alignment : "ALIGN_RIGHT") : "ALIGN_RIGHT";
                                _obj.PageSign = (_obj.PageSign != null) ? ((_obj.PageSign != "") ? _obj.PageSign : "PAGE_LAST") : "PAGE_LAST";
                                signer.Sign(FileExport, fileName, cert, dteSign, _obj);
                            }
                            else
                            {
                                // BHXH passes _obj and an empty extra argument; other app codes
                                // pass only input, output, certificate and time.
                                if (_appCode == "BHXH")
                                    signer.Sign(FileExport, fileName, cert, dteSign, _obj, "");
                                else signer.Sign(FileExport, fileName, cert, dteSign);
                            }
                            strReturn = IXVILIA.Signer.Lib.Publib._getContentFile(fileName);
                        }
                        catch (EnrichLTException)
                        {
                            // Caught before the general handler, so this exception type never
                            // triggers the retry.
                            throw;
                        }
                        catch (Exception ex)
                        {
                            if (_retry == 0)
                            {
                                _retry = 1;
                                Library.PerfLog.Add("ky_lai_thuat_toan_khac", swRetry.ElapsedMilliseconds, "luot 1 loi: " + ex.Message);
                                swRetry.Restart();
                                continue;
                            }
                            throw;
                        }
                        break;
                    }
                }
                else
                {
                    // Office and other extensions are signed in place in FileExport, so the result
                    // is read back from FileExport rather than fileName.
                    SignerOffice._signDocument(FileExport, cert, dteSign);
                    strReturn = IXVILIA.Signer.Lib.Publib._getContentFile(FileExport);
                }

                // Each delete has its own try, so a missing or locked file neither stops the other
                // deletes nor hides the result.
                try
                {
                    File.Delete(FileExport);
                }
                catch
                {
                }
                try
                {
                    System.IO.File.Delete(fileName);
                }
                catch
                {
                }
                try
                {
                    System.IO.File.Delete(_tempFile);
                }
                catch
                {
                }
            }
            // Timings are copied even when no handler was found; in that case they hold only the
            // export stage.
            LastTimings = Library.PerfLog.Text;
            return strReturn;
        }

        /// <summary>
        /// Signs the whole document with an enveloped XML-DSig signature computed by SignedXml and
        /// appends the Signature element to the first node matching SingleNodeTag.
        /// </summary>
        public static XmlDocument Sign_Enveloped(DateTime dteSign, XmlDocument document, X509Certificate2 cert, string SingleNodeTag)
        {
            XmlNodeList nodeall = document.SelectNodes(SingleNodeTag);
            if (nodeall == null || nodeall.Count == 0)
            {
                // Missing target node: for "/Root/Sig" the split gives "", "Root", "Sig". The loop
                // joins all but the last piece into "Root" (the empty first piece adds nothing),
                // and an empty Sig element is appended to the first node "Root" selects.
                string[] arrpath = Regex.Split(SingleNodeTag, "/");
                if (arrpath != null && arrpath.Length > 1)
                {
                    string strdirection = "";
                    for (int i = 0; i < arrpath.Length - 1; i++)
                    {
                        if (strdirection == "")
                            strdirection = arrpath[i];
                        else strdirection = strdirection + "/" + arrpath[i];
                    }
                    string strlastel = arrpath[arrpath.Length - 1];
                    XmlNode old_parent = document.SelectSingleNode(strdirection);
                    XmlNode newchild = document.CreateNode(XmlNodeType.Element, strlastel, null);
                    old_parent.AppendChild(newchild);
                }
            }

            XmlElement propsEl = null;

            RSA key = null;
            key = _getPrivateKey(cert);
            document.PreserveWhitespace = true;
            // Create a SignedXml object.
            SignedXml signedXml = new SignedXml(document);
            // Add the key to the SignedXml document.
            signedXml.SigningKey = key;
            Signature XMLSignature = signedXml.Signature;
            // The fixed Id "sigid" is the Target of the SignatureProperty added below.
            XMLSignature.Id = "sigid";

            Reference Reference = new Reference();
            // An empty URI makes the reference cover the whole document; the enveloped transform
            // removes the Signature element from the digested data, so appending it afterwards
            // does not change the digest.
            Reference.Uri = "";
            XmlDsigEnvelopedSignatureTransform env = new XmlDsigEnvelopedSignatureTransform();
            Reference.AddTransform(env);
            XMLSignature.SignedInfo.AddReference(Reference);

            // Create a new KeyInfo object.
            KeyInfo keyInfo = new KeyInfo();
            // KeyInfo carries both the RSA public key value and the certificate with its subject
            // name.
            keyInfo.AddClause(new RSAKeyValue(key));
            KeyInfoX509Data x509Data = new KeyInfoX509Data(cert);
            x509Data.AddSubjectName(cert.Subject);
            keyInfo.AddClause(x509Data);

            // Add the KeyInfo object to the SignedXml object.
            XMLSignature.KeyInfo = keyInfo;

            propsEl = document.CreateElement("SignatureProperties");
            propsEl.SetAttribute("Id", "proid");

            DataObject dataObject = new DataObject();
            XmlElement signingTime = document.CreateElement("SigningTime", "http://example.org/#signatureProperties");
            // Converted to UTC before formatting; for a local time seven hours ahead of UTC, the
            // written hour is seven lower and a literal Z follows.
            signingTime.InnerText = dteSign.ToUniversalTime().ToString("yyyy-MM-ddTHH:mm:ssZ");

            XmlElement signatureProperty = document.CreateElement("SignatureProperty");
            signatureProperty.SetAttribute("Target", "#sigid");
            signatureProperty.AppendChild(signingTime);
            propsEl.AppendChild(signatureProperty);
            // SelectNodes(".") wraps the detached propsEl as the XmlNodeList that DataObject.Data
            // expects.
            dataObject.Data = propsEl.SelectNodes(".");
            XMLSignature.AddObject(dataObject);
            // sign happen here;
            signedXml.ComputeSignature();
            // GetXml returns the Signature element built by ComputeSignature, which is then
            // inserted into the target node.
            var xmlDigitalSignature = signedXml.GetXml();
            // Append the element to the bak node
            XmlNode ndparent =  document.SelectSingleNode(SingleNodeTag);
            ndparent.AppendChild(xmlDigitalSignature);
            return document;
        }

        /// <summary>
        /// Builds the signature with the TElXML library instead of SignedXml. It has one reference
        /// with the enveloped transform, canonicalization without comments, and the certificate
        /// included, and it is saved into the first node matching SingleNodeTag.
        /// </summary>
        public static TElXMLDOMDocument Sign_Enveloped_BHXH(TElXMLDOMDocument document, X509Certificate2 cert, string SingleNodeTag, DateTime _dteServer, objFile _obj)
        {
            var sw = Stopwatch.StartNew();
            // License and initialization run on every call, before any TElXML object is used.
            InitLicenseKey();
            Library.PerfLog.Add("sbb_license", sw.ElapsedMilliseconds);
            // DateTime.MinValue means that no time was supplied, so the current local time is
            // used.
            if (_dteServer == DateTime.MinValue) _dteServer = DateTime.Now;

            TElXMLNodeSet ndAll = null;
            ndAll = document.SelectNodes(SingleNodeTag);
            // Creates a missing target node the same way as Sign_Enveloped, using the TElXML DOM.
            if (ndAll == null || ndAll.Count == 0)
            {
                string[] arrpath = Regex.Split(SingleNodeTag, "/");
                if (arrpath != null && arrpath.Length > 1)
                {
                    string strdirection = "";
                    for (int i = 0; i < arrpath.Length - 1; i++)
                    {
                        if (strdirection == "")
                            strdirection = arrpath[i];
                        else strdirection = strdirection + "/" + arrpath[i];
                    }
                    string strlastel = arrpath[arrpath.Length - 1];
                    TElXMLDOMNode old_parent = document.SelectFirstNode(strdirection);
                    TElXMLDOMNode newchild = document.CreateElement(strlastel);
                    old_parent.AppendChild(newchild);
                }
            }

            TElXMLSigner signer = new TElXMLSigner();
            TElXMLReferenceList refList = new TElXMLReferenceList();
            TElXMLReference refer = new TElXMLReference();

            // hàm xử lý kiểm tra và lựa chọn thuật toán
            string _dnName = _getIssuerName(cert);
            // An empty hashAlgorithmXml means a first attempt: a certificate whose own signature
            // algorithm is not sha1RSA gets SHA256, otherwise SHA1, and the choice is stored on
            // _obj. A stored SHA256 or SHA1 selects the opposite hash without changing the stored
            // value; any other stored value sets none of the three properties.
            if (Library.Publib._getValueToString(_obj.hashAlgorithmXml) == "")
            {
                if (cert.SignatureAlgorithm != null && cert.SignatureAlgorithm.FriendlyName.ToLower() != "sha1rsa")
                {
                    _obj.hashAlgorithmXml = "SHA256";
                    signer.SignatureMethod = (short)(System_SignatureMethod.smRSASHA256);
                    signer.MACMethod = (short)(MAC_Algorithm.mtSHA256);
                    refer.DigestMethod = (short)(Hash_Algorithm.daSHA256);
                }
                else
                {
                    _obj.hashAlgorithmXml = "SHA1";
                    signer.MACMethod = (short)MAC_Algorithm.mtSHA1;
                    signer.SignatureMethod = (short)(System_SignatureMethod.smRSASHA1);
                    refer.DigestMethod = (short)(Hash_Algorithm.daSHA1);
                }
            }
            else
            {
                // lần ký lại: chuyển sang thuật toán còn lại
                if (_obj.hashAlgorithmXml == "SHA256")
                {
                    signer.MACMethod = (short)MAC_Algorithm.mtSHA1;
                    signer.SignatureMethod = (short)(System_SignatureMethod.smRSASHA1);
                    refer.DigestMethod = (short)(Hash_Algorithm.daSHA1);
                }
                else
                if (_obj.hashAlgorithmXml == "SHA1")
                {
                    signer.SignatureMethod = (short)(System_SignatureMethod.smRSASHA256);
                    signer.MACMethod = (short)(MAC_Algorithm.mtSHA256);
                    refer.DigestMethod = (short)(Hash_Algorithm.daSHA256);
                }
            }
            // The enveloped transform keeps the signature out of its own reference digest.
            refer.TransformChain.Add(new SBXMLTransform.TElXMLEnvelopedSignatureTransform());
            refList.Add(refer);

            signer.SignatureType = (short)(TSBXMLSignatureType.stEnveloped);

            signer.CanonicalizationMethod = (short)(Canonicalization_Method.cmCanonicalXMLWithoutComments);
            signer.SignatureMethodType = (short)(Signature_Method_Type.smByKey);

            signer.References = refList;
            signer.KeyName = "";
            signer.IncludeKey = true;

            // Create XML signing key
            sw.Restart();
            TElX509Certificate xcertbcy = null;
            xcertbcy = new TElX509Certificate();
            // Converts the .NET certificate into the library's certificate type used for the key
            // data.
            xcertbcy.FromX509Certificate2(cert, true);
            Library.PerfLog.Add("nap_chung_thu", sw.ElapsedMilliseconds);
            // Signed XML Key Data
            TElXMLKeyInfoX509Data kd = new TElXMLKeyInfoX509Data(false);
            kd.IncludeKeyValue = true;
            // The key data includes the certificate together with its key value.
            kd.IncludeDataParams = (short)(IncludeDataParams.kdKeyValue);


            kd.Certificate = xcertbcy;
            signer.KeyData = kd;
            sw.Restart();
            // Reference digests must be computed before GenerateSignature, which signs the
            // SignedInfo that contains them.
            signer.UpdateReferencesDigest();
            Library.PerfLog.Add("bam_du_lieu", sw.ElapsedMilliseconds);
            sw.Restart();
            signer.GenerateSignature();
            Library.PerfLog.Add("ky_token", sw.ElapsedMilliseconds);

            // The ID, prefix and SignatureProperties object are set after GenerateSignature and
            // written out by Save; the property's Target is built from this ID, giving "#sigid".
            signer.Signature.ID = "sigid";
            signer.Signature.SignaturePrefix = "#default";
            // Create Object Element					
            TElXMLObject newObj = new TElXMLObject();
            signer.Signature.Objects.Add(newObj);

            TElXMLDOMElement props = document.CreateElement("SignatureProperties");
            newObj.DataList.Add(props);
            props.SetAttribute("Id", "proid");
            props.SetAttribute("xmlns", "");
            TElXMLDOMElement prop = document.CreateElement("SignatureProperty");
            props.AppendChild(prop);
            prop.SetAttribute("Target", "#" + signer.Signature.ID);
            TElXMLDOMElement timeE = document.CreateElementNS("http://example.org/#signatureProperties", "SigningTime");
            prop.AppendChild(timeE);
            // The signing time is written as an XML UTC date-time string produced by the library.
            timeE.TextContent = SBXMLUtils.__Global.DateTimeToXMLString(_dteServer, TSBXMLDateTimeFormat.dfUTC);

            // SignContent
            sw.Restart();
            // Save writes the signature into the first matching node; the [0] index relies on at
            // least one match, which the node creation above provides when the parent path
            // resolves.
            TElXMLDOMNode Nd = document.SelectNodes(SingleNodeTag)[0];
            signer.Save(ref Nd);
            Library.PerfLog.Add("gan_chu_ky", sw.ElapsedMilliseconds);
            return document;
        }

        /// <summary>
        /// Lấy tên CA
        /// </summary>
        /// <param name="cert"></param>
        /// <returns></returns>
        public static string _getIssuerName(X509Certificate2 cert)
        {
            try
            {
                #region
                string dnname = "";
                // Example: the issuer "CN=Root CA, O=Org, C=VN" splits on commas, and the first
                // piece containing "CN=" becomes "Root CA" after "CN=" is removed and the text
                // trimmed. No such piece, or any exception, gives "".
                string strSubject = cert.Issuer.Trim();
                string[] arrSepIssuer = Regex.Split(strSubject, ",");
                if (arrSepIssuer.Length > 0)
                {
                    for (int i = 0; i < arrSepIssuer.Length; i++)
                    {
                        if (arrSepIssuer[i].Contains("CN="))
                        {
                            dnname = arrSepIssuer[i].Replace("CN=", "").Trim();
                            break;
                        }
                    }
                }


                return dnname;
                #endregion
            }
            catch
            {
                return "";
            }
        }
        /// <summary>
        /// Runs the same steps as Sign_Enveloped, with the same fixed IDs, key info, whole-document
        /// reference and UTC signing time; see that method for the missing-node example.
        /// </summary>
        public static XmlDocument Sign_Enveloped_BH0(DateTime dteSign, XmlDocument document, X509Certificate2 cert, string SingleNodeTag)
        {
            XmlNodeList nodeall = document.SelectNodes(SingleNodeTag);
            if (nodeall == null || nodeall.Count == 0)
            {
                string[] arrpath = Regex.Split(SingleNodeTag, "/");
                if (arrpath != null && arrpath.Length > 1)
                {
                    string strdirection = "";
                    for (int i = 0; i < arrpath.Length - 1; i++)
                    {
                        if (strdirection == "")
                            strdirection = arrpath[i];
                        else strdirection = strdirection + "/" + arrpath[i];
                    }
                    string strlastel = arrpath[arrpath.Length - 1];
                    XmlNode old_parent = document.SelectSingleNode(strdirection);
                    XmlNode newchild = document.CreateNode(XmlNodeType.Element, strlastel, null);
                    old_parent.AppendChild(newchild);
                }
            }

            XmlElement propsEl = null;

            RSA key = null;
            key = _getPrivateKey(cert);
            document.PreserveWhitespace = true;
            // Create a SignedXml object.
            SignedXml signedXml = new SignedXml(document);
            // Add the key to the SignedXml document.
            signedXml.SigningKey = key;
            Signature XMLSignature = signedXml.Signature;
            XMLSignature.Id = "sigid";

            Reference Reference = new Reference();
            Reference.Uri = "";
            XmlDsigEnvelopedSignatureTransform env = new XmlDsigEnvelopedSignatureTransform();
            Reference.AddTransform(env);

            XMLSignature.SignedInfo.AddReference(Reference);

            // Create a new KeyInfo object.
            KeyInfo keyInfo = new KeyInfo();
            keyInfo.AddClause(new RSAKeyValue(key));
            KeyInfoX509Data x509Data = new KeyInfoX509Data(cert);
            x509Data.AddSubjectName(cert.Subject);
            keyInfo.AddClause(x509Data);

            // Add the KeyInfo object to the SignedXml object.
            XMLSignature.KeyInfo = keyInfo;

            propsEl = document.CreateElement("SignatureProperties");
            propsEl.SetAttribute("Id", "proid");

            DataObject dataObject = new DataObject();
            XmlElement signingTime = document.CreateElement("SigningTime", "http://example.org/#signatureProperties");
            signingTime.InnerText = dteSign.ToUniversalTime().ToString("yyyy-MM-ddTHH:mm:ssZ");

            XmlElement signatureProperty = document.CreateElement("SignatureProperty");
            signatureProperty.SetAttribute("Target", "#sigid");
            signatureProperty.AppendChild(signingTime);
            propsEl.AppendChild(signatureProperty);
            dataObject.Data = propsEl.SelectNodes(".");
            XMLSignature.AddObject(dataObject);
            // sign happen here;
            signedXml.ComputeSignature();
            var xmlDigitalSignature = signedXml.GetXml();
            // Append the element to the bak node
            XmlNode nd = document.SelectSingleNode(SingleNodeTag);
            nd.AppendChild(xmlDigitalSignature);
            return document;
        }
        /// <summary>
        /// Signs each node matched by SingleNodeTag (resolved with the "inv" prefix) separately: a
        /// SignedXml is built on that node and its signature is appended inside it. The RSA key is
        /// fetched once and reused for every node.
        /// </summary>
        public static XmlDocument Sign_Enveloped_HD(DateTime? _dteSign, XmlDocument document, X509Certificate2 cert, string SingleNodeTag, string IdSigner, string SignXmlByTax)
        {
            try
            {
                // A null, empty or "undefined" IdSigner becomes "seller"; the value serves as the
                // signature Id, the SignatureProperties Id and the Target suffix.
                string IdSigner_ = (IdSigner != null) ? ((IdSigner != "") ? IdSigner : "seller") : "seller"; //seller
                if (IdSigner_ == "undefined") IdSigner_ = "seller";
                XmlElement propsEl = null;
                XmlNamespaceManager nsmgr = new XmlNamespaceManager(document.NameTable);
                nsmgr.AddNamespace("inv", "http://laphoadon.gdt.gov.vn/2014/09/invoicexml/v1");
                RSA key = null;
                key = _getPrivateKey(cert);
                document.PreserveWhitespace = true;
                // Create a SignedXml object.
                var nodeall = document.SelectNodes(SingleNodeTag, nsmgr);
                // When nothing matches, the loop does not run and the document is returned
                // unchanged.
                foreach (XmlNode nd in nodeall)
                {
                    XmlElement el = (XmlElement)nd;
                    SignedXml signedXml = new SignedXml(el);
                    // Add the key to the SignedXml document.
                    signedXml.SigningKey = key;
                    Signature XMLSignature = signedXml.Signature;
                    XMLSignature.Id = IdSigner_;

                    Reference Reference = new Reference();
                    XmlDsigEnvelopedSignatureTransform env = new XmlDsigEnvelopedSignatureTransform();
                    Reference.AddTransform(env);

                    // Reference URI: in taxhcm mode, the path "//HDon/DSCKS/NBan" gives
                    // "#InvoiceData" and any other path "" (whole document); any other mode gives
                    // "#data". A fragment id missing from the document makes ComputeSignature
                    // throw, and SingServer catches that to fall back.
                    if (SignXmlByTax == "taxhcm")
                    {
                        //TH hóa đơn
                        if (SingleNodeTag == "//HDon/DSCKS/NBan")
                            Reference.Uri = "#InvoiceData";
                        else Reference.Uri = "";
                    }
                    else Reference.Uri = "#data";
                    signedXml.AddReference(Reference);

                    // Create a new KeyInfo object.
                    KeyInfo keyInfo = new KeyInfo();
                    // KeyInfo holds only the certificate, without the RSA key value that
                    // Sign_Enveloped adds.
                    KeyInfoX509Data x509Data = new KeyInfoX509Data(cert);
                    // Add it to the KeyInfo object.
                    keyInfo.AddClause(x509Data);

                    // Add the KeyInfo object to the SignedXml object.
                    XMLSignature.KeyInfo = keyInfo;

                    #region 
                    propsEl = document.CreateElement("SignatureProperties");
                    propsEl.SetAttribute("Id", IdSigner_);

                    DataObject dataObject = new DataObject();
                    XmlElement signingTime = document.CreateElement("SigningTime", "http://example.org/#signatureProperties");
                    // taxhcm writes the time as given with no zone designator; other modes write
                    // UTC with Z. _dteSign must have a value, since .Value throws
                    // InvalidOperationException on null.
                    if (SignXmlByTax == "taxhcm")
                        signingTime.InnerText = _dteSign.Value.ToString("yyyy-MM-ddTHH:mm:ss");
                    else signingTime.InnerText = _dteSign.Value.ToUniversalTime().ToString("yyyy-MM-ddTHH:mm:ssZ");

                    XmlElement signatureProperty = document.CreateElement("SignatureProperty");
                    signatureProperty.SetAttribute("Target", "#" + IdSigner_);
                    signatureProperty.AppendChild(signingTime);
                    propsEl.AppendChild(signatureProperty);

                    dataObject.Data = propsEl.SelectNodes(".");
                    // The property object is attached only in taxhcm mode; in other modes the
                    // propsEl built above is not used.
                    if (SignXmlByTax == "taxhcm") XMLSignature.AddObject(dataObject);
                    #endregion

                    // sign happen here;
                    signedXml.ComputeSignature();
                    var xmlDigitalSignature = signedXml.GetXml();
                    // Append the element to the bak node
                    nd.AppendChild(xmlDigitalSignature);
                }


                return document;
            }
            catch (Exception ex)
            {
                throw;
            }
        }
        /// <summary>
        /// Builds one enveloped TElXML signature with two references: one to the signer's element,
        /// or the whole document, with the enveloped transform, and one to the "#TimeStamp" Object
        /// that carries the signing time.
        /// </summary>
        public static TElXMLDOMDocument Sign_Enveloped_HD_TT78(DateTime? _dteSign, TElXMLDOMDocument document, X509Certificate2 cert, objFile _obj)
        {
            try
            {
                // License and initialization run before any TElXML object is created.
                InitLicenseKey();
                string SingleNodeTag = _obj.NodeSign;

                TElXMLSigner signer = new TElXMLSigner();
                TElXMLReferenceList refList = new TElXMLReferenceList();
                TElXMLReference refer = new TElXMLReference();
                TElXMLReference refer2 = new TElXMLReference();
                // Same hash choice as Sign_Enveloped_BHXH, applied to both references: empty means
                // first attempt and store the choice, a stored value means use the other hash.
                if (Library.Publib._getValueToString(_obj.hashAlgorithmXml) == "")
                {
                    if (cert.SignatureAlgorithm != null && cert.SignatureAlgorithm.FriendlyName.ToLower() != "sha1rsa")
                    {
                        _obj.hashAlgorithmXml = "SHA256";
                        signer.SignatureMethod = (short)(System_SignatureMethod.smRSASHA256);
                        signer.MACMethod = (short)(MAC_Algorithm.mtSHA256);
                        refer.DigestMethod = (short)(Hash_Algorithm.daSHA256);
                        refer2.DigestMethod = (short)(Hash_Algorithm.daSHA256);
                    }
                    else
                    {
                        _obj.hashAlgorithmXml = "SHA1";
                        signer.MACMethod = (short)MAC_Algorithm.mtSHA1;
                        signer.SignatureMethod = (short)(System_SignatureMethod.smRSASHA1);
                        refer.DigestMethod = (short)(Hash_Algorithm.daSHA1);
                        refer2.DigestMethod = (short)(Hash_Algorithm.daSHA1);
                    }
                }
                else
                {
                    // lần ký lại: chuyển sang thuật toán còn lại
                    if (_obj.hashAlgorithmXml == "SHA256")
                    {
                        signer.MACMethod = (short)MAC_Algorithm.mtSHA1;
                        signer.SignatureMethod = (short)(System_SignatureMethod.smRSASHA1);
                        refer.DigestMethod = (short)(Hash_Algorithm.daSHA1);
                        refer2.DigestMethod = (short)(Hash_Algorithm.daSHA1);
                    }
                    else
                    if (_obj.hashAlgorithmXml == "SHA1")
                    {
                        signer.SignatureMethod = (short)(System_SignatureMethod.smRSASHA256);
                        signer.MACMethod = (short)(MAC_Algorithm.mtSHA256);
                        refer.DigestMethod = (short)(Hash_Algorithm.daSHA256);
                        refer2.DigestMethod = (short)(Hash_Algorithm.daSHA256);
                    }
                }                
                // A null, empty or "undefined" IdSigner gives an empty URI (the whole document);
                // otherwise, for example, "seller" becomes "#seller".
                if (_obj.IdSigner == "" || _obj.IdSigner == null || _obj.IdSigner == "undefined")
                    refer.URI = "";
                else refer.URI = "#" + _obj.IdSigner;
                // The second reference targets the Object created below with ID "TimeStamp"; only
                // the first reference gets the enveloped transform.
                refer2.URI = "#TimeStamp";
                refer.TransformChain.Add(new SBXMLTransform.TElXMLEnvelopedSignatureTransform());
                refList.Add(refer);
                refList.Add(refer2);

                signer.SignatureType = (short)(TSBXMLSignatureType.stEnveloped);

                signer.CanonicalizationMethod = (short)(Canonicalization_Method.cmCanonicalXMLWithoutComments);
                signer.SignatureMethodType = (short)(Signature_Method_Type.smByKey);

                signer.References = refList;
                signer.KeyName = "";
                signer.IncludeKey = true;

                TElX509Certificate Cert_X509V3 = new TElX509Certificate();
                Cert_X509V3.FromX509Certificate2(cert, true);
                TElXMLKeyInfoX509Data kd = new TElXMLKeyInfoX509Data(false);

                // With IncludeKeyValue false, only the certificate goes into KeyInfo.
                kd.IncludeKeyValue = false;
                kd.IncludeDataParams = (short)(IncludeDataParams.kdKeyValue);
                kd.Certificate = Cert_X509V3;
                signer.KeyData = kd;

                signer.UpdateReferencesDigest();

                signer.GenerateSignature();

                // "proid" is also used below as the SignatureProperty Target, "#proid".
                signer.Signature.ID = "proid";
                signer.Signature.SignaturePrefix = "#default";

                TElXMLObject Obj = new TElXMLObject();
                Obj.ID = "TimeStamp";
                signer.Signature.Objects.Add(Obj);

                // T signatureProperties
                TElXMLDOMElement props = document.CreateElement("SignatureProperties");
                Obj.DataList.Add(props);
                TElXMLDOMElement prop = document.CreateElement("SignatureProperty");
                props.AppendChild(prop);
                prop.SetAttribute("Target", "#" + signer.Signature.ID);
                // SigningTime is created in its own namespace, unlike the fixed example namespace
                // used by the other signers.
                TElXMLDOMElement timeE = document.CreateElementNS("https://hoadondientu.gdt.gov.vn", "SigningTime");
                prop.AppendChild(timeE);
                timeE.TextContent = SBXMLUtils.__Global.DateTimeToXMLString(_dteSign.Value, TSBXMLDateTimeFormat.dfUTC);
                // Removes the trailing Z from the library's UTC string, so the value carries no
                // zone designator.
                timeE.TextContent = timeE.TextContent.Replace("Z", "");

                TElXMLNodeSet ndAll = document.SelectNodes(SingleNodeTag);

                // The signature is saved only when the path matches; otherwise the document is
                // returned unsigned and without error.
                if (ndAll.Count > 0)
                {
                    TElXMLDOMNode Nd = document.SelectNodes(SingleNodeTag)[0];
                    signer.Save(ref Nd);
                }
                return document;
            }
            catch (Exception ex)
            {
                throw;
            }
        }
        #endregion

        #region helper 
        /// <summary>
        /// Prefixes every path step with "HoSo", bound to the namespace given in name. Example:
        /// "A/B" becomes "HoSo:A/B" and then "HoSo:A/HoSo:B"; "/A/B" becomes "/HoSo:A/HoSo:B".
        /// </summary>
        private static XmlNode GetXmlNode(XmlDocument xDoc,
                                        string name,
                                        string xPath)
        {
            XmlNamespaceManager xnm = new XmlNamespaceManager(xDoc.NameTable);
            xnm.AddNamespace("HoSo", name);
            if (!xPath.StartsWith("/"))
                xPath = "HoSo:" + xPath;
            return xDoc.SelectSingleNode(xPath.Replace("/", "/HoSo:"), xnm);
        }
        /// <summary>
        /// Sets the signing library license and initializes it; both TElXML signing methods call it
        /// first on every call.
        /// </summary>
        public static void InitLicenseKey()
        {
            SBUtils.__Global.SetLicenseKey("YOUR_SECUREBLACKBOX_LICENSE_KEY");
            SBUtils.__Global.Initialize();
        }
        /// <summary>
        /// Verifies Base64 content with the DocumentSigner for the extension and returns the
        /// reported certificate entries as a JSON array. An exception from Verify returns its
        /// message instead of JSON, and an empty list returns "".
        /// </summary>
        public static string VerifyServer(string contentFile, string fileExtension)
        {
            string strReturn = "";
            List<Library.objCerticificate> lsObjCerti = new List<Library.objCerticificate>();
            fileExtension = fileExtension.ToLower();
            // A null handler for an unknown extension fails inside the try below, so it also comes
            // back as an exception message.
            DocumentSigner signer = DocumentSigner.For(fileExtension);
            byte[] byteArray = Convert.FromBase64String(contentFile);
            System.IO.Stream s = new MemoryStream(byteArray);
            try
            {
                lsObjCerti = signer.Verify(s);
            }
            catch (Exception ex)
            {
                return ex.Message;
            }
            // For XML, when no entry has signatureStatus false, every entry's status is set to
            // true before serialization.
            if (lsObjCerti != null && lsObjCerti.Count > 0 && fileExtension.ToLower().Contains("xml"))
            {
                var obj = (from p in lsObjCerti where p.signatureStatus == false select p).FirstOrDefault();
                if (obj == null)
                {
                    (from item in lsObjCerti
                     select item).ToList().ForEach(p => p.signatureStatus = true);

                }
            }
            // Builds the array by hand: two entries give "[{...},{...}]", joined by a comma and
            // wrapped in brackets only when the list is non-empty.
            foreach (Library.objCerticificate item in lsObjCerti)
            {
                if (strReturn.Length == 0)
                    strReturn = JsonConvert.SerializeObject(item);
                else strReturn = strReturn + "," + JsonConvert.SerializeObject(item);
            }
            if (lsObjCerti != null && lsObjCerti.Count > 0) strReturn = "[" + strReturn + "]";
            return strReturn;
        }
        /// <summary>
        /// Delegates barcode export to Publib._exportFileBarcode.
        /// </summary>
        public static string ExportFileBarcode(string contentFile, string numberRecord, string fileExtension)
        {
            return IXVILIA.Signer.Lib.Publib._exportFileBarcode(contentFile, numberRecord, fileExtension);
        }
        /// <summary>
        /// Delegates document-to-PDF conversion to Publib._convertDocToPdf.
        /// </summary>
        public static string ConvertDocToPdf(string contentFile)
        {
            return IXVILIA.Signer.Lib.Publib._convertDocToPdf(contentFile);
        }
        /// <summary>
        /// Checks at most the first two Signature elements, each against the certificate from the
        /// X509Certificate element at the same position; later elements are ignored.
        /// </summary>
        public static bool VerifyXml(XmlDocument Doc)
        {
            // Check arguments.
            if (Doc == null)
                throw new ArgumentException("Doc");

            // Create a new SignedXml object.
            SignedXml signedXml = new SignedXml(Doc);

            // Find the "Signature" node and create a new XmlNodeList object.
            XmlNodeList nodeList = Doc.GetElementsByTagName("Signature");

            // Relies on at least one Signature and one X509Certificate element, since index 0 is
            // used without a count check.
            signedXml.LoadXml((XmlElement)nodeList[0]);

            XmlNodeList certkeyList = Doc.GetElementsByTagName("X509Certificate");
            X509Certificate2 cert = new X509Certificate2(Convert.FromBase64String(certkeyList[0].InnerText));

            // With two or more of each, the first pair must pass before the second pair is
            // checked, and the result is the second pair's check. Passing true verifies only the
            // signature value with the certificate's key, not the certificate chain.
            if (nodeList.Count > 1 && certkeyList.Count > 1)
            {
                if (!signedXml.CheckSignature(cert, true))
                    return false;
                signedXml = new SignedXml(Doc);
                signedXml.LoadXml((XmlElement)nodeList[1]);
                cert = new X509Certificate2(Convert.FromBase64String(certkeyList[1].InnerText));
            }
            if (signedXml.CheckSignature(cert, true))
            {
                return true;
            }
            else
            {
                return false;
            }
        }

        /// <summary>
        /// Opens the store read-only and shows the system certificate selection dialog with single
        /// selection. Returns the chosen certificate, or null when none is picked, and closes the
        /// store before returning.
        /// </summary>
        public static X509Certificate2 selectCert(StoreName store, StoreLocation location, string windowTitle, string windowMsg)
        {
            X509Certificate2 Retour = null;
            X509Store openStore = new X509Store(store, location);
            openStore.Open(OpenFlags.ReadOnly);
            X509Certificate2Collection certCollection = openStore.Certificates;
            X509Certificate2Collection CollSel = X509Certificate2UI.SelectFromCollection(certCollection, windowTitle, windowMsg, X509SelectionFlag.SingleSelection);
            if (CollSel.Count > 0)
            {
                X509Certificate2Enumerator enumerator = CollSel.GetEnumerator();
                enumerator.MoveNext();
                Retour = enumerator.Current;
            }
            openStore.Close();
            return Retour;
        }
        #endregion

        #endregion
    }
}
