/*
 * Exposes fixed application settings as static read-only properties: an application code, an API
 * base address, and two credential values produced by running stored strings through
 * Security._decrypt.
 */
using IXVILIA.SocketServer.Library;

namespace IXVILIA.SocketServer.Admin
{
    public static class Config
    {
        public static string AppCode
        {
            get { return "SKSIGN"; }
        }
        public static string ApiAddressConfig
        {
            get
            {
                return "https://api.signing-service.example/v1/";
            }
        }
        /// <summary>
        /// Nothing is cached, so Security._decrypt runs again on every read of this property or the
        /// next one.
        /// </summary>
        public static string UserNameAuthorizationApi
        {
            get
            {
                return Security._decrypt("", true);
            }
        }
        public static string PassAuthorizationApi
        {
            get
            {
                return Security._decrypt("", true);
            }
        }
    }
}
