/*
 * Declares a callback for inspecting the details of a received timestamp token.
 */
using Org.BouncyCastle.Tsp;

namespace wSigner.BCT
{
    public interface IBCTInfoBouncyCastle
    {
        /**
		 * Inspects the timestamp token info and retrieves the relevant info
		 */
        void InspectTimeStampTokenInfo(TimeStampTokenInfo info);
    }
}
