using IXVILIA.SocketServer.API.Output;
using IXVILIA.SocketServer.Library;
using Newtonsoft.Json;
namespace IXVILIA.SocketServer.Admin
{
    public static class Config
    {
        public static string AppCode { get { return "SKSIGN"; } }
        public static string ApiAddressConfig { get { return "https://api.vendor.example/v1/"; } }
        public static string UserNameAuthorizationApi { get { return Security._decrypt("", true); } }
        public static string PassAuthorizationApi { get { return Security._decrypt("", true); } }
    }
}
