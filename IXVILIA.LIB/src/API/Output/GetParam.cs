/*
 * Carries a reply of status, message and data strings; data stays unparsed text here, so callers
 * deserialize it themselves.
 */
namespace IXVILIA.LIB.API.Output
{
    public class GetParam
    {
        /// <summary>
        /// Trạng thái dữ liệu
        /// </summary>
        public string status { get; set; }
        /// <summary>
        /// Thông tin
        /// </summary>
        public string message { get; set; }
        /// <summary>
        /// Dữ liệu trả về là 1 xâu dạng json
        /// </summary>
        public string data { get; set; }
    }
}
