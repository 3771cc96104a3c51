using System;

namespace wSigner
{
    /// <summary>Lỗi bổ sung DSS (PAdES-LT) sau khi ký PDF; SingServer không ký lại khi gặp lỗi này.</summary>
    public class EnrichLTException : Exception
    {
        public EnrichLTException(string message, Exception inner) : base(message, inner) { }
    }
}
