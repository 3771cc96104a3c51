/*
 * Groups string constants into nested classes: service names sent as SvcName, HTTP method names,
 * and status values returned by the API.
 */
namespace IXVILIA.SocketServer.Library
{
    public class SEnum
    {
        public class DichVu
        {
            public const string KY_FILE = "ixvilia_Sign";
            public const string LAY_PHIEN_BAN = "ixvilia_Getversion";
        }
        public class Method
        {
            public const string POST = "POST";
            public const string GET = "GET";
        }

        public class statusAPI
        {
            public const string success = "success";
            public const string error = "error";
        }
    }
}
