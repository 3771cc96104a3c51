/*
 * Models the fee-package reply: a status, message and code wrapper around two independent lists,
 * package offers and subscriber lines. Most prices, counts and periods are kept as strings, so
 * callers parse them; only maximum_order_amount is an int, and total is a nullable decimal. The
 * packages type also builds a display name that depends on two flags set by the caller.
 */
using System;
using System.Collections.Generic;

namespace IXVILIA.LIB.API.Output
{
    /// <summary>
    /// status, message and code sit beside data as in the other reply types, and data is null
    /// whenever the reply carries no body.
    /// </summary>
    public class ApiPackage
    {
        /// <summary>
        /// Trạng thái trả về
        /// </summary>
        public string status { get; set; }

        /// <summary>
        /// Thông tin thành công
        /// </summary>
        public string message { get; set; }

        /// <summary>
        /// Mã giao dịch
        /// </summary>
        public string code { get; set; }

        /// <summary>
        /// Dữ liệu trả về
        /// </summary>
        public DataOut data { get; set; }

        /// <summary>
        /// Nothing in this code links a subscriber row to a package, and either list is null if the
        /// reply omits it.
        /// </summary>
        public class DataOut
        {
            /// <summary>
            /// Dữ liệu trả về gói cước
            /// </summary>
            public List<packages> package { get; set; }

            /// <summary>
            /// Dữ liệu trả về chi tiết cấu thành gói cước
            /// </summary>
            public List<subscriber> subscriber { get; set; }
        }

        /// <summary>
        /// A plain record apart from name_display. isThueBao and isPhiKhoiTao are ordinary settable
        /// flags, so whichever code fills them decides how the name shows.
        /// </summary>
        public class packages
        {
            /// <summary>
            /// Tên gói cước
            /// </summary>
            public string name { get; set; }

            /// <summary>
            /// Tên hiển thị
            /// </summary>
            public string name_display
            {
                // Computed on every read. If either flag is true, the bare name is returned, and
                // it may be null. Otherwise the maximum count is appended in brackets: name "Goi
                // A" with maximum_order_amount 300 gives "Goi A (300 hóa đơn)". A missing name
                // gives " (300 hóa đơn)", and an unset count shows as 0.
                get
                {
                    // Nếu là phí thuê bao hoặc phí khởi tạo thì hiển thị trực tiếp tên
                    if (isThueBao || isPhiKhoiTao)
                    {
                        return name;
                    }
                    else return name + " (" + maximum_order_amount + " hóa đơn)";
                }
            }

            /// <summary>
            /// Mã gói cước
            /// </summary>
            public string code { get; set; }

            /// <summary>
            /// Loại tiền: VNĐ, USD, EUR
            /// </summary>
            public string money_type { get; set; }

            /// <summary>
            /// Số tiền mấy hóa đơn
            /// </summary>
            public string money { get; set; }

            /// <summary>
            /// Công thức tính số tiền tặng thêm theo năm
            /// </summary>
            public string formula { get; set; }

            /// <summary>
            /// Số tháng sử dụng miễn phí nhận theo quy định
            /// </summary>
            public string number_month_regulation { get; set; }

            /// <summary>
            /// Số tháng được tặng thêm nếu chương trình khuyến mãi đang chạy
            /// </summary>
            public string number_month_promotion { get; set; }

            /// <summary>
            /// Số hóa đơn tối đa
            /// </summary>
            public int maximum_order_amount { get; set; }

            /// <summary>
            /// Số năm chọn mua
            /// </summary>
            public string number_year { get; set; }

            /// <summary>
            /// Công thức tính số tiền thực phải trả
            /// </summary>
            public string number_year_display { get; set; }

            /// <summary>
            /// Số lượng trên 1 hóa đơn
            /// </summary>
            public string amount { get; set; }

            /// <summary>
            /// Tổng số tiền phải trả trước vat
            /// </summary>
            public string total_amount { get; set; }

            /// <summary>
            /// Tổng số tiền phải trả sau vat
            /// </summary>
            public System.Nullable<decimal> total { get; set; }

            /// <summary>
            /// Ghi chú
            /// </summary>
            public string note { get; set; }

            /// <summary>
            /// Gán giá trị Có phải là thuê bao hay không?
            /// </summary>
            public bool isThueBao { get; set; }

            /// <summary>
            /// Gán giá trị Có phải là phí khởi tạo hay không?
            /// </summary>
            public bool isPhiKhoiTao { get; set; }
        }

        /// <summary>
        /// Every member is a string, including amount, unit_money, percent_promotion_money, money
        /// and total_amount, so any arithmetic over them needs parsing first. Nothing here checks
        /// that money matches the discounted unit price.
        /// </summary>
        public class subscriber
        {
            /// <summary>
            /// Mã thông tin
            /// </summary>
            public string code { get; set; }

            /// <summary>
            /// Tên thông tin
            /// </summary>
            public string name { get; set; }

            /// <summary>
            /// Số lượng
            /// </summary>
            public string amount { get; set; }

            /// <summary>
            /// Đơn vị
            /// </summary>
            public string unit_name { get; set; }

            /// <summary>
            /// Số tiền mỗi hóa đơn
            /// </summary>
            public string unit_money { get; set; }

            /// <summary>
            /// Số năm khuyến mãi thêm
            /// </summary>
            public string promotion_year { get; set; }

            /// <summary>
            /// Phần trăm giảm giá
            /// </summary>
            public string percent_promotion_money { get; set; }

            /// <summary>
            /// Số tiền thực phải trả sau khi giảm giá
            /// </summary>
            public string money { get; set; }

            /// <summary>
            /// Số tiền thực phải trả
            /// </summary>
            public string total_amount { get; set; }

            /// <summary>
            /// Ghi chú
            /// </summary>
            public string note { get; set; }
        }
    }
}
