/*
 * Holds the token, timestamp and algorithm strings of an intermediary reply.
 */
namespace wSigner.BCT.API.Models.BCTTimestampIntermediary
{
    public class BCTIntermediaryDataRespModel
    {
        public string timestampToken { get; set; }

        public string timestamp { get; set; }

        public string algorithm { get; set; }
    }
}
