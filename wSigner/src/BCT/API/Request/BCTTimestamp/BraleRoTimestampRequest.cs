/*
 * JSON body that GetTimeStampToken posts; it sets digest, and sets typeCode when tsaCode is true.
 */
namespace wSigner.BCT.API.Request.BCTTimestamp
{
    public class BraleRoTimestampRequest
    {
        public string digest { get; set; }

        public string verificationCode { get; set; }

        public string typeCode { get; set; }
    }
}
