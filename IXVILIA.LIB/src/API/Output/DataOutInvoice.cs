/*
 * Holds one invoice reply with status, data and code strings; the data text is not decoded here,
 * so callers decode it themselves.
 */
namespace IXVILIA.LIB.API.Output
{
    public class DataOutInvoice
    {
        /// <summary>
        /// Trạng thái dữ liệu
        /// </summary>
        public string status { get; set; }
        /// <summary>
        /// Chuỗi base 64 encode của file xml hóa đơn
        /// </summary>
        public string data { get; set; }
        /// <summary>
        /// Mã số thuế người gửi hóa đơm
        /// </summary>
        public string code { get; set; }
    }
}
