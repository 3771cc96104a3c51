using Newtonsoft.Json;
using IXVILIA.WebSocket;

namespace IXVILIA.SocketServer.API.Output
{
    class objGetVersion
    {
        public string status { get; set; }
        public string message { get; set; }
        public DataOut data { get; set; }

        public class DataOut
        {
            /// <summary>
            /// bản mới
            /// </summary>
            public string version { get; set; }
            /// <summary>
            /// có tự động update
            /// </summary>
            public string auto { get; set; }
            /// <summary>
            /// mô tả version
            /// </summary>
            public string version_info { get; set; }
            /// <summary>
            /// link update
            /// </summary>
            public string link_update { get; set; }
            /// <summary>
            /// thời gian hiện tại trên máy chủ
            /// </summary>
            public string time { get; set; }
        }
    }
}
