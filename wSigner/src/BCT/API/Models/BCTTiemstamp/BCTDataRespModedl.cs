/*
 * Holds the token, timestamp and algorithm strings of a hub reply.
 */
namespace wSigner.BCT.API.Models.BCTTiemstamp
{
    public class BCTDataRespModedl
    {
        public string timestampToken { get; set; } 

        public string timestamp { get; set; } 

        public string algorithm { get; set; }
    }
}
