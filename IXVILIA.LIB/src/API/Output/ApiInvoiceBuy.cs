/*
 * Wraps a list of purchase invoice entries with the usual status, code and message strings; each
 * DataInvOut item carries one invoice.
 */
using System.Collections.Generic;

namespace IXVILIA.LIB.API.Output
{
    public class ApiInvoiceBuy
    {
        /// <summary>
        /// Trạng thái trả về
        /// </summary>
        public string status { get; set; }

        /// <summary>
        /// Chuỗi mã xác nhận
        /// </summary>
        public string code { get; set; }

        /// <summary>
        /// Thông tin phụ
        /// </summary>
        public string message { get; set; }

        /// <summary>
        /// Dữ liệu hóa đơn mua hàng
        /// </summary>
        public List<DataInvOut> data { get; set; }
    }
}
