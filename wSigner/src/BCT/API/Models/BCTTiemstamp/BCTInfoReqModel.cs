/*
 * Header fields of a hub request; its JSON is the first part that getBCTHandShakeSignature hashes.
 */
using System;

namespace wSigner.BCT.API.Models.BCTTiemstamp
{
    public class BCTInfoReqModel
    {
        public string version { get; set; }

        public string senderId { get; set; }

        public string receiverId { get; set; }

        public Int32 messageType { get; set; }

        public Int64 sendDate { get; set; } 

        public string messageId { get; set; }
    }
}
