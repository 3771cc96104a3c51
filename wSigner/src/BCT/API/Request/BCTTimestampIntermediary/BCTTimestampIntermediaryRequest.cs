/*
 * Holds a file's Base64-encoded content for the intermediary timestamp request.
 */
namespace wSigner.BCT.API.Request.BCTTimestampIntermediary
{
    public class BCTTimestampIntermediaryRequest
    {
        public string file_content { get; set; }
    }
}
