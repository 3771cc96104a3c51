/*
 * Gathers the signing helpers: loading a PKCS#12 file into a BouncyCastle store, picking an alias
 * that holds a private key, choosing a timestamp client by mode string, and computing the hub
 * handshake signature. getAlias works on the store that getPkcs12Store returns.
 * getTSAClientBouncycastle hands the hub client a reference to this object. Every public helper
 * catches its own exceptions and reports failure with null or an empty string instead of throwing.
 */
using Org.BouncyCastle.Crypto;
using Org.BouncyCastle.Pkcs;
using Org.BouncyCastle.X509;
using System;
using System.IO;
using System.Security.Cryptography.X509Certificates;
using wSigner.BCT.API.Models.BCTTiemstamp;
using wSigner.BCT.API.Request.BCTTimestampIntermediary;

namespace wSigner.BCT
{
    /// <summary>
    /// Class xử lý các hàm sign pdf file with bouncy castle library
    /// </summary>
    public class BCTSignFile
    {
        /// <summary>
        /// This is the authority endpoint that the TSA TIMESTMAP mode reaches through iTextSharp's
        /// own client.
        /// </summary>
        static readonly String TSA_TIMESTAMP_URL = System.Configuration.ConfigurationManager.AppSettings["TSA_URL"] ?? "http://tsa.ca.gov.vn";

        /// <summary>
        /// Holds the reason, output file name and location that getValueNeedForSingFile chooses for
        /// a mode.
        /// </summary>
        internal class NeedForSignFile
        {
            public string fileNameSigned { get; set; }

            public string reason { get; set; }

            public string location { get; set; } = "HO CHI MINH CITY";
        }

        public void signPdf(System.Security.Cryptography.X509Certificates.X509Certificate2 cert, IXVILIA.Signer.Lib.objFile _obj)
        {
            try
            {
                

            }
            catch
            {

            }
        }

        /// <summary>
        /// Returns null when either argument is empty, when the file cannot be opened, or when the
        /// store cannot be read, as with a wrong password.
        /// </summary>
        public Pkcs12Store getPkcs12Store(string passCert, string pathToCerts)
        {
            try
            {
                if (String.IsNullOrEmpty(passCert) || String.IsNullOrEmpty(pathToCerts))
                {
                    return null;
                }

                char[] passArr = passCert.ToCharArray();

                FileStream fCertificate;

                try
                {
                    // FileMode.Open needs the file to exist already. A relative path resolves
                    // against the process's current directory.
                    fCertificate = new FileStream(pathToCerts, FileMode.Open);
                }
                catch
                {
                    return null;
                }

                var pkcs12Store = new Pkcs12StoreBuilder().Build(); pkcs12Store.Load(fCertificate, passArr);

                fCertificate.Close();

                return pkcs12Store;
            }
            catch
            {
                return null;
            }
        }

        /// <summary>
        /// Scans aliases in the store's enumeration order and returns the first one that is a key
        /// entry holding a private key. An empty result means a null store, no such entry, or an
        /// error.
        /// </summary>
        public String getAlias(Pkcs12Store pkcs12Store)
        {
            try
            {
                String alias = String.Empty;

                if (pkcs12Store == null)
                {
                    return alias;
                }

                foreach (string al in pkcs12Store.Aliases)
                {
                    if (pkcs12Store.IsKeyEntry(al) && pkcs12Store.GetKey(al).Key.IsPrivate)
                    {
                        alias = al;
                        break;
                    }
                }

                return alias;
            }
            catch
            {
                return String.Empty;
            }
        }

        /// <summary>
        /// Mode strings must match exactly, including the TIMESTMAP spelling used in Constant.
        /// Empty or unknown modes get the no-timestamp values.
        /// </summary>
        private NeedForSignFile getValueNeedForSingFile(String TSAMode)
        {
            try
            {
                NeedForSignFile nsign = new NeedForSignFile();
                nsign.location = "HO CHI MINH CITY";

                if (String.IsNullOrEmpty(TSAMode))
                {
                    nsign.reason = "NOT TIMESTAMP";
                    nsign.fileNameSigned = "example_signed_NOT_Timestamp.pdf";
                }
                else
                {
                    switch (TSAMode)
                    {
                        case "TSA TIMESTMAP":
                            nsign.reason = "TSA TIMESTAMP";
                            nsign.fileNameSigned = "example_signed_TSA_Timestamp.pdf";
                            break;
                        case "BCT TIMESTMAP":
                            nsign.reason = "BCT TIMESTAMP";
                            // The suffix uses local time down to milliseconds, so successive runs
                            // write different files. The other modes reuse one fixed name each.
                            nsign.fileNameSigned = "example_signed_BCT_imestamp" + DateTime.Now.ToString("dd_MM_yyyy_HH_mm_ss.fff") + ".pdf";
                            break;
                        default:
                            nsign.reason = "NOT TIMESTAMP";
                            nsign.fileNameSigned = "example_signed_NOT_Timestamp.pdf";
                            break;
                    }
                }

                return nsign;
            }
            catch
            {
                return null;
            }
        }

        /// <summary>
        /// Returns null for an empty or unknown type and for any error while building the client.
        /// </summary>
        public iTextSharp.text.pdf.security.ITSAClient getTSAClientBouncycastle(String timestampType)
        {
            try
            {
                iTextSharp.text.pdf.security.ITSAClient tsaClient = null;

                if (String.IsNullOrEmpty(timestampType))
                {
                    return tsaClient;
                }

                switch (timestampType)
                {
                    case "TSA TIMESTMAP":
                        // The TSA mode uses iTextSharp's standard client against the authority
                        // address.
                        tsaClient = new iTextSharp.text.pdf.security.TSAClientBouncyCastle(TSA_TIMESTAMP_URL);
                        break;
                    case "BCT TIMESTMAP":
                        // The BCT mode uses the hub client with SHA256 digests and tsaCode set to
                        // false, so its requests carry no typeCode.
                        tsaClient = new BCTClientBouncyCastle("SHA256", this, false);
                        break;
                    default:
                        break;
                }

                return tsaClient;
            }
            catch
            {
                return null;
            }
        }

        public void testAPIBCT()
        {
            try
            {
               
            }
            catch
            {

            }
        }

        public void testAPIBCTIntermediary()
        {
            try
            {
                // The relative path resolves against the current directory. The whole file is read
                // into memory before it is Base64-encoded.
                byte[] fileNeedSigned = System.IO.File.ReadAllBytes(@"Files\example_signed_NOT_Timestamp.pdf");

                string base64Content = System.Convert.ToBase64String(fileNeedSigned);

                BCTTimestampIntermediaryRequest BCTTimestampIntermediaryRequestReq = new BCTTimestampIntermediaryRequest();

                BCTTimestampIntermediaryRequestReq.file_content = base64Content;
            }
            catch
            {

            }
        }

        /// <summary>
        /// Builds the handshake value in three steps: the SHA-256 hex of the info JSON, the SHA-256
        /// hex of the content JSON, then an HMAC-SHA256 of both joined by a dot under the secret
        /// key. A null model is hashed as {}, and any failure yields an empty string.
        /// </summary>
        public string getBCTHandShakeSignature(BCTInfoReqModel infoReqModel,BCTContentReqModel contentReqModel)
        {
            try
            {
                BCTHasher hasher = new BCTHasher();
                string emptyObj = "{}";
                string splitDot = ".";

                string infoJsonString = string.Empty;
                string contentJsonString = string.Empty;

                if (infoReqModel == null)
                {
                    infoJsonString = emptyObj;
                }
                else
                {
                    // Newtonsoft writes properties in declaration order with no indentation.
                    // Renaming or reordering fields in BCTInfoReqModel or BCTContentReqModel
                    // therefore changes the resulting signature.
                    infoJsonString = Newtonsoft.Json.JsonConvert.SerializeObject(infoReqModel);
                }

                string infoSignature = hasher.computeSha256Hash(infoJsonString);

                if (contentReqModel == null)
                {
                    contentJsonString = emptyObj;
                }
                else
                {
                    if (contentReqModel.data == null)
                    {
                        contentJsonString = emptyObj;
                    }

                    contentJsonString = Newtonsoft.Json.JsonConvert.SerializeObject(contentReqModel);
                }

                string contentSignature = hasher.computeSha256Hash(contentJsonString);

                // Two 64-character hex digests plus the dot make a 129-character message for the
                // HMAC.
                string signature = infoSignature + splitDot + contentSignature;

                string signatureHashString = hasher.hashSha256HMACHex(Constant.BCTTimestampRequestHardCode.SECRETKEY, signature);

                if (String.IsNullOrEmpty(signatureHashString))
                {
                    return string.Empty;
                }
                else
                {
                    return signatureHashString;
                }
            }
            catch
            {
                return string.Empty;
            }
        }

        public BCTSignFile() { }
    }
}
