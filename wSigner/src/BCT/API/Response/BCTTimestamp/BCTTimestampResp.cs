/*
 * Carries the content and info sections of a hub reply as deserialized models.
 */
using wSigner.BCT.API.Models.BCTTiemstamp;

namespace wSigner.BCT.API.Response.BCTTimestamp
{
    public class BCTTimestampResp
    {
        public BCTContentRespModel content { get; set; } 

        public BCTInfoRespModel info { get; set; }
    }
}
