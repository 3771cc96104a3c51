/*
 * Implements iTextSharp's ITSAClient so that a PDF signature can carry a token from the timestamp
 * hub. iTextSharp hashes the signature with the digest from GetMessageDigest and passes that
 * imprint to GetTimeStampToken. GetTimeStampToken builds the credentials and a JSON body, posts
 * it, checks the reply and hex-decodes the token it returns. GetTokenSizeEstimate reads a field
 * that only GetTimeStampToken fills, so it returns 0 until a token has been fetched.
 */
using IXVILIA.LIB.Library;
using Newtonsoft.Json;
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.Linq;
using Org.BouncyCastle.Asn1.Cmp;
using Org.BouncyCastle.Crypto;
using Org.BouncyCastle.Tsp;
using Org.BouncyCastle.X509;
using Org.BouncyCastle.Utilities;
using Org.BouncyCastle.Utilities.Encoders;
using iTextSharp.text.pdf.security;
using wSigner.BCT.API.Request.BCTTimestamp;
using wSigner.BCT.API.Response.BCTTimestamp;
using wSigner.Library;

namespace wSigner.BCT
{
    public class BCTClientBouncyCastle : ITSAClient
    {
        BCTSignFile signFile;

        protected IBCTInfoBouncyCastle bctInfo;
        public const int DEFAULTTOKENSIZE = 4096;
        protected internal int tokenSizeEstimate;

        public const string DEFAULTHASHALGORITHM = "SHA-256";
        /** Hash algorithm. */
        protected internal string digestAlgorithm;

        /** BCT Code. */
        protected internal bool? tsaCode;

        public virtual void SetBCTInfo(IBCTInfoBouncyCastle bctInfo)
        {
            this.bctInfo = bctInfo;
        }

        /// <summary>
        /// tsaCode defaults to false. GetTimeStampToken reads null as false, and only true adds
        /// typeCode TSA to the request.
        /// </summary>
        public BCTClientBouncyCastle(String digestAlgorithm, BCTSignFile signFile, bool? tsaCode = false)
        {
            this.digestAlgorithm = digestAlgorithm;

            this.signFile = signFile;

            this.tsaCode = tsaCode;
        }

        public virtual int GetTokenSizeEstimate()
        {
            return tokenSizeEstimate;
        }

        public virtual IDigest GetMessageDigest()
        {
            // A null or empty algorithm name falls back to SHA-256. The factory in BCTSignFile
            // passes SHA256, so the imprint is a 32-byte digest.
            return iTextSharp.text.pdf.security.DigestAlgorithms.GetMessageDigest(String.IsNullOrEmpty(digestAlgorithm) ? DEFAULTHASHALGORITHM : digestAlgorithm);
        }

        public byte[] GetTimeStampToken(byte[] imprint)
        {
            Stopwatch tsaStopwatch = Stopwatch.StartNew();

            try
            {
                objSettings oSetting = new objSettings();

                #region Create response object

                // The hub credentials come from a Base64 string that is decoded as UTF-8 and
                // expected in user:password form.
                string credentials = Extenstions.Base64Decode(IXVILIA.LIB.Library.vString._getValueToString("<BASE64_CREDENTIALS>"));

                // These defaults stay in use unless the decoded text splits into exactly two
                // parts.
                string uName = "tsa_user";
                string pass = "<TSA_PASSWORD>";

                List<string> credentialParts = credentials.Split(':').ToList();

                // The text is split on every colon. So user:pw gives user and pw, but a password
                // that itself contains a colon gives three or more parts and leaves the defaults
                // in place.
                if (credentialParts.Count == 2)
                {
                    uName = credentialParts[0];
                    pass = credentialParts[1];
                }

                oSetting._oServerConfig = new IXVILIA.LIB.Library.objServerConfig()
                {
                    Url = System.Configuration.ConfigurationManager.AppSettings["BCT_HUB_URL"] ?? "https://tsahub.example/",
                    UserName = uName,
                    Pass = pass
                };

                var payloadReq = new BraleRoTimestampRequest();

                // The imprint is sent as upper-case hex, two characters per byte, so a 32-byte
                // SHA-256 imprint becomes 64 characters.
                payloadReq.digest = Extenstions.byteArraToHexString(imprint);
                if (tsaCode.GetValueOrDefault())
                {
                    payloadReq.typeCode = "TSA";
                }

                Stopwatch netStopwatch = Stopwatch.StartNew();
                // The serialized body goes out with method POST to the timestamp path of the
                // configured server. The raw string reply is deserialized below.
                string response = IXVILIA.LIB.Library.vAPI._putDataConfig(oSetting, "POST", "timestamp", JsonConvert.SerializeObject(payloadReq));
                PerfLog.Add("tsa_goi_mang", netStopwatch.ElapsedMilliseconds);

                BraleRoTimestampResp objRes = JsonConvert.DeserializeObject<BraleRoTimestampResp>(response);

                // A missing reply and a status of error both fail the call. The server's message
                // goes into the exception text when it has one.
                if (objRes == null || objRes.status == "error")
                {
                    if (objRes != null && IXVILIA.LIB.Library.vString._getValueToString(objRes.message) != "")
                        throw new ArgumentNullException("arg", "RESPONSE TIMESTAMP " + objRes.message);
                    else
                        throw new ArgumentNullException("arg", "RESPONSE BCT TIMESTAMP IS NULL");
                }

                if (objRes.data != null)
                {
                    // The token arrives as hex. hexDecode throws on non-hex characters or a null
                    // token, and it drops a trailing odd character.
                    var timestampTokenArr = Extenstions.hexDecode(objRes.data.timestampToken);
                    if (timestampTokenArr == null)
                    {
                        throw new ArgumentNullException("arg", "FAIL TO DECODE TO BYTE ARRAY TIMESTAMP");
                    }

                    // The estimate is the decoded length plus 32, so a 3000-byte token gives 3032.
                    this.tokenSizeEstimate = timestampTokenArr.Length + 32;

                    PerfLog.Add("tsa_tong", tsaStopwatch.ElapsedMilliseconds);

                    return timestampTokenArr;
                }
                else
                {
                    throw new ArgumentNullException("arg", "GET BCT TIMESTAMP FAIL CAUSE DATA RESPONSE IS NULL");
                }

                #endregion
            }
            catch (Exception ex)
            {
                throw ex;
            }

        }
    }
}
