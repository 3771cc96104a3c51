/*
 * Models a reply that returns attached files: status, message and code strings, plus a list of
 * name and content pairs.
 */
using IXVILIA.LIB.Library;
using System.Collections.Generic;

namespace IXVILIA.LIB.API.Output
{
    public class ApiFileAttach
    {
        /// <summary>
        /// Trạng thái của dịch vụ
        /// </summary>
        public string status { get; set; }

        /// <summary>
        /// Thông tin message phụ
        /// </summary>
        public string message { get; set; }

        /// <summary>
        /// Chứa
        /// </summary>
        public string code { get; set; }

        /// <summary>
        /// Danh sách các file được trả về
        /// </summary>
        public List<OutFile> data { get; set; }

        /// <summary>
        /// file_content is plain text and is not decoded here. The list itself stays null if the
        /// reply omits it.
        /// </summary>
        public class OutFile
        {
            /// <summary>
            /// Chứa tên file
            /// </summary>
            public string file_name { get; set; }

            /// <summary>
            /// Chứa nội dung file
            /// </summary>
            public string file_content { get; set; }
        }
    }
}
