using IXVILIA.Signer.Lib;
using iTextSharp.text.pdf.security;
using wSigner.BCT;

namespace wSigner
{
    partial class PdfSigner
    {
        /// <summary>tsaCode: true = TSA (RFC 3161) của cơ quan chứng thực, false = hub BCT.</summary>
        static partial void _tsaClient(objFile _obj, ref ITSAClient client)
        {
            client = new BCTSignFile().getTSAClientBouncycastle(_obj.tsaCode ? "TSA TIMESTMAP" : "BCT TIMESTMAP");
        }
    }
}
