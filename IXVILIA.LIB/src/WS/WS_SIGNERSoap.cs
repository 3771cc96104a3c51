/*
 * IXVILIA.LIB.WS.WS_SIGNERSoap: the service contract of the signer web service that objWebService
 * opens a channel to (the generated service-reference proxy is not in the repo; no operation of it
 * is called here). A run needs a basicHttpBinding named WS_SIGNERSoap in the host's config.
 */
using System.ServiceModel;

namespace IXVILIA.LIB.WS
{
    [ServiceContract(Name = "WS_SIGNERSoap")]
    public interface WS_SIGNERSoap
    {
    }
}
