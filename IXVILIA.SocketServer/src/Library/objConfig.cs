using System;
using System.Collections.Generic;

namespace IXVILIA.SocketServer.Library
{
    /// <summary>
    /// Class lưu trữ thông tin cấu hình.
    /// </summary>
    public class objConfig : ICloneable
    {
        #region "-- Fields để lưu thông tin file config --"
        public bool c_logs { get; set; }
        public int c_port { get; set; }
        public string c_ip { get; set; }
        ///Proxy
        public bool c_is_use_proxy { get; set; }
        public string c_address_proxy { get; set; }
        public string c_port_proxy { get; set; }
        public bool c_require_authentication_proxy { get; set; }
        public string c_domain_proxy { get; set; }
        public string c_user_name_proxy { get; set; }
        public string c_pass_proxy { get; set; }
        public string c_type_selection { get; set; }

        public string c_link_api_ihd_v3 { get; set; }
        public string c_list_serial_number_test { get; set; }
        /// Địa chỉ API lấy phiên bản (Admin.Config.ApiAddressConfig)
        public string c_link_api_version { get; set; }
        /// Tài khoản API lấy phiên bản, dạng mã hóa Security._encrypt (Admin.Config)
        public string c_user_name_api_version { get; set; }
        public string c_pass_api_version { get; set; }




        #endregion

        #region "-- Methods --"
        /// <summary>
        /// Hàm khởi tạo class
        /// </summary>
        public objConfig()
        {
        }

        /// <summary>
        /// Cập nhật MemberWise
        /// </summary>
        /// <returns></returns>
        public object Clone()
        {
            return this.MemberwiseClone();
        }

        /// <summary>
        /// Tạo 1 List<objConfig> mới và được Clone về.
        /// </summary>
        /// <param name="lst"></param>
        /// <returns></returns>
        public static List<objConfig> _cloneList(List<objConfig> lst)
        {
            List<objConfig> _lst = new List<objConfig>();
            if (lst != null)
            {
                foreach (objConfig _obj in lst)
                {
                    _lst.Add((objConfig)_obj.Clone());
                }
            }
            return _lst;
        }

        #endregion
    }
}
