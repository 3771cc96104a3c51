/*
 * Models the version-check reply: an outer status and message plus a data block with version,
 * update link, time and its own status, all strings.
 */
namespace IXVILIA.LIB.API.Output
{
    public class GetVersion
    {
        /// <summary>
        /// Trạng thái
        /// </summary>
        public string status { get; set; }
        public string message { get; set; }
        public DataOut data { get; set; }

        /// <summary>
        /// Thông tin trả về của dịch vụ
        /// </summary>
        public class DataOut
        {
            /// <summary>
            /// Số phiên bản
            /// </summary>
            public string version { get; set; }
            public string auto { get; set; }

            public string version_info { get; set; }
            public string link_update { get; set; }
            public string time { get; set; }
            /// <summary>
            /// This status belongs to the data block and is separate from the outer status.
            /// </summary>
            public string status { get; set; }
        }
    }
}
