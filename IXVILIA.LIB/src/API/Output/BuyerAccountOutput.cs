/*
 * Models the buyer-account reply: a status, message and code wrapper around a data block with a
 * list of buyer accounts and one packaged file. Each account holds the reply fields plus members
 * used on the client for ticking, numbering and display. An account can be copied alone or as part
 * of a list.
 */
using System;
using System.Collections.Generic;
using IXVILIA.LIB.Library;

namespace IXVILIA.LIB.API.Output
{
    public class BuyerAccountOutput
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
        /// Both members are null when the reply omits them, so callers check buyer_accounts and
        /// file separately.
        /// </summary>
        public class DataOut
        {
            /// <summary>
            /// Danh sách tài khoản khách hàng
            /// </summary>
            public List<buyeraccount> buyer_accounts { get; set; }

            /// <summary>
            /// File đóng gói
            /// </summary>
            public File file { get; set; }
        }

        /// <summary>
        /// Implements ICloneable, which _cloneList relies on to copy items one by one.
        /// </summary>
        public class buyeraccount : ICloneable
        {
            /// <summary>
            /// Khóa chính
            /// </summary>
            public string id { get; set; }

            /// <summary>
            /// Tên đăng nhập tài khoản khách hàng
            /// </summary>
            public string username { get; set; }

            /// <summary>
            /// Mã số thuế của khách hàng hoặc đơn vị
            /// </summary>
            public string tax_code { get; set; }

            /// <summary>
            /// Mã khách hàng
            /// </summary>
            public string customer_code { get; set; }

            /// <summary>
            /// Mã đối tượng khách hàng
            /// </summary>
            public string customer_object_code { get; set; }

            /// <summary>
            /// Tên khách hàng
            /// </summary>
            public string name { get; set; }
            public string default_password { get; set; }
            public string password { get; set; }

            /// <summary>
            /// Email
            /// </summary>
            public string email { get; set; }

            /// <summary>
            /// Điện thoại di động
            /// </summary>
            public string mobile { get; set; }

            /// <summary>
            /// Địa chỉ
            /// </summary>
            public string address { get; set; }

            /// <summary>
            /// Ghi chú
            /// </summary>
            public string note { get; set; }

            /// <summary>
            /// Trạng thái
            /// </summary>
            public string status { get; set; }
            public string create_time { get; set; }
            public string user_id_create { get; set; }
            public string search_string { get; set; }
            public string user_name_create { get; set; }
            /// <summary>
            /// total_rows is an int, so it reads 0 when the reply omits it.
            /// </summary>
            public int total_rows { get; set; }

            /// <summary>
            /// Chỉ sử dụng khi người dùng tích chọn
            /// </summary>
            public bool Select { get; set; }

            /// <summary>
            /// STT thứ tự
            /// </summary>
            public int order { get; set; }

            /// <summary>
            /// Exact, case-sensitive match: only "HOAT_DONG" gives "Hoạt động". Any other value,
            /// including null or lower case, gives "Không hoạt động".
            /// </summary>
            public string StatusDisPlay
            {
                get
                {
                    return vString._getValueToString(status) == "HOAT_DONG" ? "Hoạt động" : "Không hoạt động";
                }
            }

            /// <summary>
            /// Only "DOANH_NGHIEP" maps to "Doanh nghiệp". Every other value, null included, shows
            /// as "Cá nhân", so an unknown code is displayed as an individual.
            /// </summary>
            public string CustomObjectDisPlay
            {
                get
                {
                    return vString._getValueToString(customer_object_code) == "DOANH_NGHIEP" ? "Doanh nghiệp" : "Cá nhân";
                }
            }

            /// <summary>
            /// Returns name unchanged, so it is null when name is null.
            /// </summary>
            public string namedisplay
            {
                get
                {
                    return name;
                }
            }

            public string key_code { get; set; }

            /// <summary>
            /// Copy thông tin
            /// </summary>
            /// <returns></returns>
            public object Clone()
            {
                // A shallow copy is enough here because every member is a string, an int or a
                // bool, so the clone can be changed without touching the original.
                return this.MemberwiseClone();
            }

            /// <summary>
            /// Copy thông tin danh sách
            /// </summary>
            /// <param name="lst"></param>
            /// <returns></returns>
            public static List<buyeraccount> _cloneList(List<buyeraccount> lst)
            {
                // A null input gives an empty list, not null. Each item is cloned, so editing the
                // result leaves the source list's items as they were.
                List<buyeraccount> lstClone = new List<buyeraccount>();
                if (lst != null)
                {
                    foreach (var v in lst)
                    {
                        lstClone.Add((buyeraccount)v.Clone());
                    }
                }

                return lstClone;
            }
        }

        /// <summary>
        /// Holds one packaged file as a name and its content text; nothing here decodes or writes
        /// the content.
        /// </summary>
        public class File
        {
            /// <summary>
            /// Tên file
            /// </summary>
            public string name { get; set; }

            /// <summary>
            /// Nội dung file
            /// </summary>
            public string content { get; set; }
        }
    }
}
