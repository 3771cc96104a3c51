/*
 * Opens a client channel to the WS_SIGNERSoap web service at _oSystemPara.AddressPortE and later
 * tears it down. Login first optionally installs a process-wide HTTP proxy with credentials from
 * _oProxyClient. It then builds a BasicHttpBinding from the configured binding named
 * WS_SIGNERSoap, switches it to transport security for https addresses, and adds
 * AddUserAgentEndpointBehavior so every outgoing request carries fixed User-Agent and Accept
 * headers. Logout closes the channel and removes the certificate callback that Login registered,
 * so each Login should be matched by one Logout.
 */
using System;
using System.Linq;
using System.ServiceModel.Dispatcher;
using System.ServiceModel.Channels;
using System.Net;
using System.ServiceModel;
using System.ServiceModel.Description;
using System.Net.Sockets;
using System.IO;
using IXVILIA.LIB.WS;

namespace IXVILIA.LIB.Library
{
    public class objWebService
    {
        public IXVILIA.LIB.WS.WS_SIGNERSoap oConnect { get; set; }
        public objWebService() { }

        public static objWebService Login(objSettings oSettings)
        {
            string proxyUrl = "";
            string domain = "";
            int port = 0;
            string proxyUsername = (oSettings._oProxyClient != null && oSettings._oProxyClient.UserName != null) ? oSettings._oProxyClient.UserName : "";
            string proxyPassword = (oSettings._oProxyClient != null && oSettings._oProxyClient.Pass != null) ? oSettings._oProxyClient.Pass : "";
            // For https addresses a server certificate callback is added to the process-wide
            // ServicePointManager; each Login adds it once more, and each Logout removes one
            // instance.
            if (oSettings._oSystemPara.AddressPortE.Contains("https:"))
                System.Net.ServicePointManager.ServerCertificateValidationCallback += ValidateServerCertificate;

            if (oSettings._oProxyClient != null)
            {
                if (oSettings._oProxyClient.IsUsProxy == true)
                {
                    HttpWebRequest httpRequest = (HttpWebRequest)WebRequest.Create(oSettings._oSystemPara.AddressPortE);
                    proxyUrl = vString._getValueToString(oSettings._oProxyClient.AddressProxy);
                    domain = vString._getValueToString(oSettings._oProxyClient.Domain);
                    // Convert.ToInt32 throws on a null, empty or non-numeric PortProxy, and this
                    // line sits outside any try block, so Login then fails.
                    port = Convert.ToInt32(oSettings._oProxyClient.PortProxy.Trim());
                    // Setting WebRequest.DefaultWebProxy changes the default proxy for the whole
                    // process; httpRequest.Proxy refers to that same object, so the credentials
                    // set below are attached to the global proxy too.
                    WebRequest.DefaultWebProxy = new WebProxy(proxyUrl, port);
                    httpRequest.Proxy = WebRequest.DefaultWebProxy;
                    if (oSettings._oProxyClient.RequireAuthentication)
                    {
                        if (domain.Length > 0)
                        {
                            httpRequest.Credentials = new NetworkCredential(domain + "\\" + proxyUsername, proxyPassword);
                            httpRequest.Proxy.Credentials = new NetworkCredential(domain + "\\" + proxyUsername, proxyPassword);
                        }
                        else
                        {
                            httpRequest.Credentials = new NetworkCredential(proxyUsername, proxyPassword);
                            httpRequest.Proxy.Credentials = new NetworkCredential(proxyUsername, proxyPassword);
                        }

                    }
                    try
                    {
                        var webRequest = System.Net.WebRequest.Create("http://google.com.vn/") as HttpWebRequest;
                        using (var response = webRequest.GetResponse())
                        {
                            using (var content = response.GetResponseStream())
                            using (var reader = new StreamReader(content))
                            {
                                var strContent = reader.ReadToEnd();
                            }
                        }
                    }
                    catch
                    {
                    }
                }
            }

            //Thiết lập service
            objWebService oService = new objWebService();
            BasicHttpBinding webHttpBinding = new BasicHttpBinding("WS_SIGNERSoap");
            if (oSettings._oSystemPara.AddressPortE.Contains("https:"))
                webHttpBinding.Security.Mode = BasicHttpSecurityMode.Transport;
            EndpointAddress endpointAddress = new EndpointAddress(oSettings._oSystemPara.AddressPortE);
            ChannelFactory<WS_SIGNERSoap> factory = new ChannelFactory<WS_SIGNERSoap>(webHttpBinding, endpointAddress);
            // Blank user name and password are set on the ClientCredentials behavior that the
            // channel factory already holds for the endpoint.
            ClientCredentials credentials = factory.Endpoint.Behaviors.Find<ClientCredentials>();
            credentials.UserName.UserName = "";
            credentials.UserName.Password = "";
            factory.Endpoint.Behaviors.Add(new AddUserAgentEndpointBehavior());
            // The channel is created here but not opened; WCF opens it on the first call.
            WS_SIGNERSoap connect = factory.CreateChannel();
            oService.oConnect = connect;
            return oService;
        }
        /// <summary>
        /// Does nothing when no channel exists; if Close throws, the catch aborts the channel
        /// instead.
        /// </summary>
        public void Logout()
        {
            if (this.oConnect != null)
            {
                try
                {
                    try
                    {
                        System.Net.ServicePointManager.ServerCertificateValidationCallback -= ValidateServerCertificate;
                    }
                    catch { }
                    ((ICommunicationObject)oConnect).Close();
                    ((ICommunicationObject)oConnect).Abort();
                }
                catch
                {
                    if (this.oConnect != null)
                    {
                        ((ICommunicationObject)oConnect).Abort();
                    }
                }
            }
        }
        /// <summary>
        /// Accepts a server certificate only when SslPolicyErrors.None is reported, that is, with
        /// no name, chain or availability error.
        /// </summary>
        public static bool ValidateServerCertificate(
      object sender,
      System.Security.Cryptography.X509Certificates.X509Certificate certificate,
      System.Security.Cryptography.X509Certificates.X509Chain chain,
      System.Net.Security.SslPolicyErrors sslPolicyErrors)
        {
            return sslPolicyErrors == System.Net.Security.SslPolicyErrors.None;
        }
    }
    /// <summary>
    /// Runs before each request sent through the channel and forces the User-Agent and Accept HTTP
    /// headers to fixed values.
    /// </summary>
    public class AddUserAgentClientMessageInspector : IClientMessageInspector
    {
        // Method to implement IClientMessageInspector
        public object BeforeSendRequest(ref System.ServiceModel.Channels.Message request, IClientChannel channel)
        {
            
            string user_agent = "eBHXH";
            string accept = "DemoClient";
            HttpRequestMessageProperty httpRequestMessage = new HttpRequestMessageProperty();
            // When the message has no HTTP request property yet, a new one carrying both headers
            // is added; otherwise the headers are overwritten in the existing property, so values
            // set elsewhere are replaced.
            if (request.Properties.Count == 0 || request.Properties[HttpRequestMessageProperty.Name] == null)
            {
                httpRequestMessage = new HttpRequestMessageProperty();
                ((System.Collections.Specialized.NameValueCollection)httpRequestMessage.Headers)["User-Agent"] = user_agent;
                ((System.Collections.Specialized.NameValueCollection)httpRequestMessage.Headers)["Accept"] = accept;
                request.Properties.Add(HttpRequestMessageProperty.Name, httpRequestMessage);
            }
            else
            {
                ((System.Collections.Specialized.NameValueCollection)((HttpRequestMessageProperty)request.Properties[HttpRequestMessageProperty.Name]).Headers)["User-Agent"] = user_agent;
                ((System.Collections.Specialized.NameValueCollection)((HttpRequestMessageProperty)request.Properties[HttpRequestMessageProperty.Name]).Headers)["Accept"] = accept;
            }
            // The null return becomes the correlationState passed to AfterReceiveReply, which does
            // nothing with it.
            return null;
        }

        // Method to implement IClientMessageInspector
        
        public void AfterReceiveReply(ref System.ServiceModel.Channels.Message reply, object correlationState)
        {
        }
    }
    public class AddUserAgentEndpointBehavior : IEndpointBehavior

    {
        /// <summary>
        /// Adds one inspector per client runtime; the other three IEndpointBehavior members do
        /// nothing, so binding parameters and the dispatch side are left unchanged.
        /// </summary>
        public void ApplyClientBehavior(ServiceEndpoint endpoint, ClientRuntime clientRuntime)
        {
            clientRuntime.MessageInspectors.Add(new AddUserAgentClientMessageInspector());
        }

        public void AddBindingParameters(ServiceEndpoint endpoint, BindingParameterCollection bindingParameters)
        {
        }

        public void ApplyDispatchBehavior(ServiceEndpoint endpoint, EndpointDispatcher endpointDispatcher)
        {
        }

        public void Validate(ServiceEndpoint endpoint)
        {
        }
    }
}
