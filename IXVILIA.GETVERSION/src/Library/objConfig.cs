// Copy of IXVILIA.SocketServer.Library.objConfig: one item of Config\config.xml, read by Xml._xmlReadConfig.
namespace IXVILIA.GETVERSION.Library
{
    /// <summary>
    /// Class lưu trữ thông tin cấu hình.
    /// </summary>
    public class objConfig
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
        #endregion
    }
}
