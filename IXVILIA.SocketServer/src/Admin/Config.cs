/*
 * Exposes the application code and the version-API settings. Every property except AppCode reloads
 * config.xml through Xml._xmlReadConfig and reads its first item, and the stored user name and
 * password are passed through Security._decrypt.
 */
using IXVILIA.SocketServer.API.Output;
using IXVILIA.SocketServer.Library;
using Newtonsoft.Json;
namespace IXVILIA.SocketServer.Admin
{
    public static class Config
    {
        public static string AppCode { get { return "SKSIGN"; } }
        public static string ApiAddressConfig { get { return Xml._xmlReadConfig()[0].c_link_api_version; } }
        public static string UserNameAuthorizationApi { get { return Security._decrypt(Xml._xmlReadConfig()[0].c_user_name_api_version, true); } }
        public static string PassAuthorizationApi { get { return Security._decrypt(Xml._xmlReadConfig()[0].c_pass_api_version, true); } }
    }
}
