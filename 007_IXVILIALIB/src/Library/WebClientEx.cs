/*
 * Extends WebClient so that every request it creates is given this client's Timeout value, in
 * milliseconds, before it is sent.
 */
using System;
using System.Net;

namespace IXVILIA.LIB.Library
{
    public class WebClientEx : WebClient
    {
        /// <summary>
        /// Left unset, this stays 0, and that 0 is passed to every request.
        /// </summary>
        public int Timeout { get; set; }
        protected override WebRequest GetWebRequest(Uri address)
        {
            var request = base.GetWebRequest(address);
            request.Timeout = Timeout;
            return request;
        }
    }
}
