/*
 * Wraps the digest data of a hub request's content section.
 */
namespace wSigner.BCT.API.Models.BCTTiemstamp
{
    public class BCTContentReqModel
    {
        public BCTDataReqModel data { get; set; }
   }
}
