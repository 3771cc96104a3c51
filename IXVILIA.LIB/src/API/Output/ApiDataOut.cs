/*
 * Is the minimal service reply, with only status, message and code strings and no data member.
 */
using IXVILIA.LIB.Library;

namespace IXVILIA.LIB.API.Output
{
    public class ApiDataOut
    {
        /// <summary>
        /// Mã hoàn thành (OK nếu là true / CẢNH BÁO CHỈ LÀ TRẠNG THÁI TRẢ VỀ)
        /// </summary>
        public string status { get; set; }
        /// <summary>
        /// Thông tin message
        /// </summary>
        public string message { get; set; }
        /// <summary>
        /// Chuỗi mã kiểm tra
        /// </summary>
        public string code { get; set; }
    }
}
