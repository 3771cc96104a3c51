/*
 * Groups content, info and a signature string; getBCTHandShakeSignature hashes these two models.
 */
using wSigner.BCT.API.Models.BCTTiemstamp;


namespace wSigner.BCT.API.Request.BCTTimestamp
{
    public class BCTTimestampRequest
    {
        public BCTContentReqModel content { get; set; }

        public BCTInfoReqModel info { get; set; }

        public string signature { get; set; }

    }
}
