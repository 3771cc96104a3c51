/*
 * Describes one purchase invoice entry from the service: ids, buyer and seller tax codes, invoice
 * references, a link, attachments, an order and an auto flag. Text fields stay null when absent,
 * while order defaults to 0 and is_auto to false. An entry with neither set therefore cannot be
 * told apart from one sent as 0 and false.
 */
namespace IXVILIA.LIB.API.Output
{
    public class DataInvOut
    {
        /// <summary>
        /// ID mua vào
        /// </summary>
        public string id { get; set; }

        /// <summary>
        /// Mã số thuế
        /// </summary>
        public string tax_code { get; set; }

        /// <summary>
        /// Mã số thuế người bán
        /// </summary>
        public string seller_tax_code { get; set; }

        /// <summary>
        /// Mã hóa đơn mua vào
        /// </summary>
        public string invoice_id { get; set; }

        /// <summary>
        /// Mã số hóa đơn + Mã phát hành
        /// </summary>
        public string xml_invoice { get; set; }

        /// <summary>
        /// Số hóa đơn
        /// </summary>
        public string invoice_code { get; set; }

        /// <summary>
        /// Link trỏ hóa đơn mua vào trên website dich vụ hóa đơn điện tử Việt Nam
        /// </summary>
        public string invoice_link { get; set; }

        /// <summary>
        /// Đính kềm file
        /// </summary>
        public string attach_list { get; set; }

        /// <summary>
        /// Thứ tự
        /// </summary>
        public int order { get; set; }

        /// <summary>
        /// Phần biệt đấy có phải là tự động lấy về hay không
        /// </summary>
        public bool is_auto { get; set; }

        /// <summary>
        /// Mã liên kết với cơ sở dữ liệu xuất hóa đơn
        /// </summary>
        public string origin_id { get; set; }
    }
}
