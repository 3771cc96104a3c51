/*
 * Holds a request digest and the name of its hash algorithm.
 */
namespace wSigner.BCT.API.Models.BCTTiemstamp
{
    public class BCTDataReqModel
    {
        public string digest { get; set; }

        public string algorithm { get; set; }
    }
}
