/*
 * Models the JSON reply that GetTimeStampToken reads: a status of error fails the call, and
 * data.timestampToken holds the hex token.
 */
namespace wSigner.BCT.API.Response.BCTTimestamp
{
    public class BraleRoTimestampResp
    {
        public string status { get; set; }

        public string message { get; set; }

        public data data { get; set; }
    }

    public class data
    {
        public string timestampToken { get; set; }

        public string timestamp { get; set; }

        public string algorithm { get; set; }
    }
}
