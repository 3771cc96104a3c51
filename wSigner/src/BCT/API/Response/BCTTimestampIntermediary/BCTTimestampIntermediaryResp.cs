/*
 * Models an intermediary timestamp reply with status, code and message, plus a data section that
 * holds the token.
 */
using wSigner.BCT.API.Models.BCTTimestampIntermediary;

namespace wSigner.BCT.API.Response.BCTTimestampIntermediary
{
    public class BCTTimestampIntermediaryResp
    {
        public string status { get; set; }

        public string code { get; set; }

        public string message { get; set; }

        public BCTIntermediaryDataRespModel data { get; set; }
    }
}
