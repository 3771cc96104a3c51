/*
 * Models the release-notice reply: a status, message and code wrapper around a data block that
 * holds a list of release entries and a total count. Each entry carries its form reference, number
 * range, dates, managing unit and tax-authority details, and cancellation details. Every value is
 * kept as a string, including counts, numbers, dates and yes-or-no answers, so callers parse and
 * compare them as text.
 */
using System.Collections.Generic;

namespace IXVILIA.LIB.API.Output
{
    /// <summary>
    /// data is null whenever the reply has no body, so callers check it before reading the list.
    /// </summary>
    public class FormReleaseOutput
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
        /// invoice_number here is the total for the requested status and is a different value from
        /// invoice_number on each entry; both are strings. The list is null, not empty, if the
        /// reply omits it.
        /// </summary>
        public class DataOut
        {
            /// <summary>
            /// Dữ liệu trả về
            /// </summary>
            public List<formrelease> list_invoice_release { get; set; }

            /// <summary>
            /// Tổng số lượng hóa đơn của trạng thái
            /// </summary>
            public string invoice_number { get; set; }
        }

        /// <summary>
        /// No logic ties these fields together. Nothing checks that from_number, to_number,
        /// invoice_number and number_invoice_used agree, or that the suppress range falls inside
        /// the issued range, so a caller that relies on this must parse the strings and check them.
        /// is_reported is also a string, not a bool, so it is compared as text.
        /// </summary>
        public class formrelease
        {
            /// <summary>
            /// Khóa chính
            /// </summary>
            public string id { get; set; }

            /// <summary>
            /// Khóa ngoại chỉ mẫu số hóa đơn
            /// </summary>
            public string invoice_form_id { get; set; }

            /// <summary>
            /// Số thông báo phát hành
            /// </summary>
            public string release_number { get; set; }

            /// <summary>
            /// Số hóa đơn đã dùng
            /// </summary>
            public string number_invoice_used { get; set; }

            /// <summary>
            /// Từ số
            /// </summary>
            public string from_number { get; set; }

            /// <summary>
            /// Số lượng hóa đơn
            /// </summary>
            public string invoice_number { get; set; }

            /// <summary>
            /// Đến số
            /// </summary>
            public string to_number { get; set; }

            /// <summary>
            /// Ngày thông báo phát hành
            /// </summary>
            public string release_date { get; set; }

            /// <summary>
            /// Ngày tạo
            /// </summary>
            public string create_date { get; set; }

            /// <summary>
            /// Ngày bắt đầu
            /// </summary>
            public string start_date { get; set; }

            /// <summary>
            /// Tên đơn vị
            /// </summary>
            public string managing_unit_name { get; set; }

            /// <summary>
            /// Mã số thuế đơn vị
            /// </summary>
            public string managing_unit_tax { get; set; }

            /// <summary>
            /// Người đại diện
            /// </summary>
            public string managing_unit_replicentative { get; set; }

            /// <summary>
            /// Mã tỉnh thành
            /// </summary>
            public string province_code { get; set; }

            /// <summary>
            /// Mã cơ quan thuế
            /// </summary>
            public string tax_authorities_code { get; set; }

            /// <summary>
            /// Trạng thái cơ quan thuế
            /// </summary>
            public string tax_authorities_status { get; set; }

            /// <summary>
            /// Số hủy
            /// </summary>
            public string suppress_number { get; set; }

            /// <summary>
            /// Từ số hủy
            /// </summary>
            public string suppress_from_number { get; set; }

            /// <summary>
            /// Đến số hủy
            /// </summary>
            public string suppress_to_number { get; set; }

            /// <summary>
            /// Ngày giờ hủy của thông báo phát hành
            /// </summary>
            public string suppress_date { get; set; }

            /// <summary>
            /// Phương thức hủy
            /// </summary>
            public string suppress_method { get; set; }

            /// <summary>
            /// Lý do hủy
            /// </summary>
            public string suppress_reason { get; set; }

            /// <summary>
            /// Ngày xác nhận thông báo
            /// </summary>
            public string confirm_date { get; set; }

            /// <summary>
            /// Số hợp đồng hủy bỏ
            /// </summary>
            public string contract_number { get; set; }

            /// <summary>
            /// Ngày hợp đồng hủy bỏ
            /// </summary>
            public string contract_date { get; set; }

            /// <summary>
            /// Tên file xác nhận hủy
            /// </summary>
            public string confirm_file { get; set; }

            /// <summary>
            /// Có đang xác nhận với cơ quan thuế không?
            /// </summary>
            public string is_reported { get; set; }
        }
    }
}
