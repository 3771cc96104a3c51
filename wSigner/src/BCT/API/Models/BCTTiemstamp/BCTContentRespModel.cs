/*
 * Pairs a transaction identifier with the token data of a reply.
 */
namespace wSigner.BCT.API.Models.BCTTiemstamp
{
    public class BCTContentRespModel
    {
        public string transactionId { get; set; }

        public BCTDataRespModedl data { get; set; }
    }
}
