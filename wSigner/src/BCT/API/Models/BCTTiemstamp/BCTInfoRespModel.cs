/*
 * Header fields of a hub reply, which add a numeric response code and a response message to the
 * request header's fields.
 */
using System;

namespace wSigner.BCT.API.Models.BCTTiemstamp
{
    public class BCTInfoRespModel
    {
        public string version { get; set; }

        public string senderId { get; set; }

        public Int32 messageType { get; set; }

        public Int64 sendDate { get; set; }

        public string messageId { get; set; }

        public Int32 responseCode { get; set; }

        public string responseMessage { get; set; }
    }
}
