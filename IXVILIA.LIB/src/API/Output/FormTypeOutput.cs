/*
 * Models the invoice-form reply: a status, message and code wrapper around a data block with a
 * list of invoice form entries. Each entry describes one form: its type, number form, symbol,
 * template file and page settings, unit details, dates, and a set of layout and signing options.
 * There is no logic; values are stored as the reply gives them.
 */
using System.Collections.Generic;

namespace IXVILIA.LIB.API.Output
{
    public class FormTypeOutput
    {
        /// <summary>
        /// Trạng thái dữ liệu trả về
        /// </summary>
        public string status { get; set; }

        /// <summary>
        /// Chi tiết thông báo
        /// </summary>
        public string message { get; set; }

        /// <summary>
        /// Nội dung được
        /// </summary>
        public string code { get; set; }

        /// <summary>
        /// Dữ liệu trả về
        /// </summary>
        public DataOut data { get; set; }

        /// <summary>
        /// list_invoice_form is null, not empty, when the reply omits it.
        /// </summary>
        public class DataOut
        {
            /// <summary>
            /// Dữ liệu trả về
            /// </summary>
            public List<formtype> list_invoice_form { get; set; }
        }

        /// <summary>
        /// The options mix types: is_discount and display_no_vat are strings compared as text,
        /// while the other is_ flags are bools that read false when missing. is_invoice_with_code
        /// and is_with_code are separate members, so setting one leaves the other as it was.
        /// </summary>
        public class formtype
        {
            /// <summary>
            /// Khóa chính mẫu số hóa đơn
            /// </summary>
            public string id { get; set; }

            /// <summary>
            /// Khóa chính bảng danh mục ký hiệu hóa đơn. Tham chiếu đến cat_invoice_form.id (Loại ký hiệu hóa đơn)
            /// </summary>
            public string invoice_form { get; set; }

            /// <summary>
            /// Loại hóa đơn xuất (Có 7 mẫu số hóa đơn và 3 mẫu hóa đơn đặc thù theo Nghị định 123/2020/NĐ-CP
            /// </summary>
            public string invoice_type { get; set; }

            /// <summary>
            /// Mẫu số hóa đơn (6 ký tự)
            /// </summary>
            public string number_form { get; set; }

            /// <summary>
            /// Ký hiệu hóa đơn (6 ký tự)
            /// </summary>
            public string symbol { get; set; }

            /// <summary>
            /// Tên mẫu số hóa đơn
            /// </summary>
            public string form_file_name { get; set; }

            /// <summary>
            /// Người tạo
            /// </summary>
            public string user_name { get; set; }
            /// <summary>
            /// form_file is a plain string carried through unchanged, as are content and page_size.
            /// </summary>
            public string form_file { get; set; }
            /// <summary>
            /// page_size is text, so any comparison of sizes is a string comparison unless the
            /// value is parsed.
            /// </summary>
            public string page_size { get; set; }

            /// <summary>
            /// (Trường này MST + Đơn vị tiền tệ + Tên tổ chức)
            /// </summary>
            public string unit_info { get; set; }

            /// <summary>
            /// Ngày tạo
            /// </summary>
            public string create_date { get; set; }

            /// <summary>
            /// Ngày sửa
            /// </summary>
            public string update_date { get; set; }

            /// <summary>
            /// Tên đăng nhập
            /// </summary>
            public string username { get; set; }
            public string content { get; set; }

            /// <summary>
            /// Mẫu có chiết khấu hay không?
            /// </summary>
            public string is_discount { get; set; }

            /// <summary>
            /// Mẫu có hiển thị cả thuế lẫn không thuế hay không
            /// </summary>
            public string display_no_vat { get; set; }
            /// <summary>
            /// sign_position and buyer_sign_position are independent strings with no format check.
            /// </summary>
            public string sign_position { get; set; }

            /// <summary>
            /// Có ký nhiều thuế GTGt hay không
            /// </summary>
            public bool is_multi_vat { get; set; }

            /// <summary>
            /// Có convert form hay không
            /// </summary>
            public bool is_use_form_convert { get; set; }

            /// <summary>
            /// Có in nhiều trang hay không?
            /// </summary>
            public bool is_multi_pages { get; set; }

            /// <summary>
            /// Có in trang XY của hóa đơn hay không?
            /// </summary>
            public bool is_view_pages_xy { get; set; }

            /// <summary>
            /// vị trí ký bên mua
            /// </summary>
            public string buyer_sign_position { get; set; }

            /// <summary>
            /// Hóa đơn có mã hay không
            /// </summary>
            public bool is_invoice_with_code { get; set; }

            /// <summary>
            /// Nghị định mới
            /// </summary>
            public bool is_decree_new { get; set; }

            /// <summary>
            /// Loại thông tư
            /// </summary>
            public string type_circulars { get; set; }

            /// <summary>
            /// Có phải hóa đơn có mã hay không
            /// </summary>
            public bool is_with_code { get; set; }
        }
    }
}
