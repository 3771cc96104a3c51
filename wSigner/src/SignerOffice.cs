/*
 * Signs an Office or OpenDocument file in place with a Windows certificate through the
 * SecureBlackbox office library. Each call first re-applies the library license, wraps the
 * certificate in the library's own certificate type, opens the file and checks that its format can
 * carry a signature. It then picks one signature handler by which format view of the document is
 * present, stamps the given signing time on it, signs, and flushes the change back to the file.
 * Any failure closes the document and is rethrown, so a normal return always gives true.
 */
using SBOffice;
using SBOfficeSecurity;
using SBUtils;
using SBX509;
using System;
using System.Security.Cryptography.X509Certificates;

namespace wSigner
{
    public static class SignerOffice
    {
        /// <summary>
        /// Sets the license key and initializes the library; _signDocument calls this before any
        /// other library call, on every signing.
        /// </summary>
        public static void InitLicenseKey()
        {
            SBUtils.__Global.SetLicenseKey("YOUR_SECUREBLACKBOX_LICENSE_KEY");
            SBUtils.__Global.Initialize();
        }

        public static Boolean _signDocument(string path , X509Certificate2 certOrigin ,DateTime dteSign)
        {
            InitLicenseKey();

            TElX509Certificate certD = new TElX509Certificate();
            certD.FromX509Certificate2(certOrigin, true);
            TElOfficeDocument doc = null;
            try
            {
                doc = new TElOfficeDocument();
                // The document is opened from the given path, and Flush at the end writes the
                // signature back through this same open document.
                doc.Open(path, false);
                if (!doc.Signable)
                {
                    throw new Exception("Loại tập tin này không thể ký được.");
                }
                // convert time
                String _dteSign = dteSign.Year.ToString();
                // Builds a yyyy-MM-dd HH:mm:ss string by hand, adding a leading zero to any part
                // below 10: month 3 becomes "03", minute 45 stays "45". The year is not padded,
                // and the value keeps the caller's time zone while ValueUTC carries the converted
                // form.
                _dteSign += "-" + (dteSign.Month < 10 ? "0" : "") + dteSign.Month.ToString();
                _dteSign += "-" + (dteSign.Day < 10 ? "0" : "") + dteSign.Day.ToString();
                _dteSign += " " + (dteSign.Hour < 10 ? "0" : "") + dteSign.Hour.ToString();
                _dteSign += ":" + (dteSign.Minute < 10 ? "0" : "") + dteSign.Minute.ToString();
                _dteSign += ":" + (dteSign.Second < 10 ? "0" : "") + dteSign.Second.ToString();

                // Formats are tried in a fixed order (OpenXML, XPS, binary, OpenDocument), and
                // only the first view found is signed; a file with none of them reaches the final
                // throw.
                if (doc.OpenXMLDocument != null)
                {
                    TElOfficeOpenXMLSignatureHandler signHandler = new TElOfficeOpenXMLSignatureHandler();
                    // The handler is attached to the document first, then given its document
                    // reference and signing time, and Sign runs last once everything is set.
                    doc.AddSignature(signHandler, true);
                    signHandler.AddDocument();
                    signHandler.SignatureTime.Value = _dteSign;
                    signHandler.SignatureTime.ValueUTC = dteSign.ToUniversalTime();
                    signHandler.Sign(certD);
                }
                else
                {
                    if (doc.OpenXPSDocument != null)
                    {
                        TElOfficeOpenXPSSignatureHandler signHandler = new TElOfficeOpenXPSSignatureHandler();
                        doc.AddSignature(signHandler, true);
                        signHandler.AddDocument();
                        signHandler.SignatureTime.Value = _dteSign;
                        signHandler.SignatureTime.ValueUTC = dteSign.ToUniversalTime();
                        signHandler.Sign(certD);
                    }
                    else
                    {
                        if (doc.BinaryDocument != null)
                        {
                            // The binary handler takes the DateTime itself, with no string or UTC
                            // form.
                            TElOfficeBinaryCryptoAPISignatureHandler signHandler = new TElOfficeBinaryCryptoAPISignatureHandler();
                            doc.AddSignature(signHandler, true);
                            signHandler.SignTime = dteSign;
                            signHandler.Sign(certD);
                        }
                        else
                        {
                            if (doc.OpenDocument != null)
                            {
                                TElOpenOfficeSignatureHandler signHandler = new TElOpenOfficeSignatureHandler();
                                doc.AddSignature(signHandler, true);
                                signHandler.AddDocument();
                                signHandler.SignatureTime.Value = _dteSign;
                                signHandler.SignatureTime.ValueUTC = dteSign.ToUniversalTime();
                                signHandler.Sign(certD);
                            }
                            else
                            {
                                throw new Exception("Không thể ký tập tin này.");
                            }
                        }
                    }
                }

                // Flush runs before Close so the signature is written while the document is still
                // open.
                doc.Flush();
                doc.Close();

                return true;
            }
            catch (Exception ex)
            {
                // doc is null here only if its constructor failed; otherwise it is closed before
                // the exception goes back to the caller.
                if (doc != null)
                {
                    doc.Close();
                }
                throw ex;
            }
        }
    }


}
