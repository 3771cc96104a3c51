/*
 * Extends WebClient so that every request it creates is given this client's Timeout value, in
 * milliseconds, before it is sent, unless that value is left at 0.
 */
using System;
using System.Net;

namespace IXVILIA.LIB.Library
{
    public class WebClientEx : WebClient
    {
        /// <summary>
        /// Left unset, this stays 0, and each request keeps its own default timeout.
        /// </summary>
        public int Timeout { get; set; }
        protected override WebRequest GetWebRequest(Uri address)
        {
            var request = base.GetWebRequest(address);
            if (Timeout != 0)
                request.Timeout = Timeout;
            return request;
        }
    }
}
