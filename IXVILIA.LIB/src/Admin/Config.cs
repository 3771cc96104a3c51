/*
 * IXVILIA.LIB.Admin.Config: 007's own copy of 008 IXVILIA.SocketServer.Admin.Config, with the
 * members 007's and 005's callers use. Service addresses come from the local file
 * Admin\ConfigApi.json beside the program (shipped pointing at the local stand-in server).
 */
using System;
using System.IO;
using IXVILIA.LIB.Library;
using Newtonsoft.Json;

namespace IXVILIA.LIB.Admin
{
    /// <summary>
    /// Địa chỉ các dịch vụ (Admin\ConfigApi.json)
    /// </summary>
    public class ConfigApi
    {
        public string api_van_hoa_don { get; set; }
        public string api_van { get; set; }
        public string api_ke_khai_v3 { get; set; }
        public string host_kiem_tra_ket_noi { get; set; }
    }

    public static class Config
    {
        public static string AppCode { get { return "IHOADON"; } }
        public static int LenghtVerifyInvoice { get { return 10; } }
        public static string UserNameAuthorizationApi { get { return Security._decrypt("", true); } }
        public static string PassAuthorizationApi { get { return Security._decrypt("", true); } }
        public static string ApiAddressConfigVan { get { return _getConfigApi()?.api_van ?? ""; } }
        public static string ApiAddressKeKhaiHoaDonV3 { get { return _getConfigApi()?.api_ke_khai_v3 ?? ""; } }

        /// <summary>
        /// Đọc Admin\ConfigApi.json; không có tệp hoặc lỗi thì trả về null
        /// </summary>
        public static ConfigApi _getConfigApi()
        {
            try
            {
                string _path = Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "Admin", "ConfigApi.json");
                if (!File.Exists(_path)) return null;
                return JsonConvert.DeserializeObject<ConfigApi>(File.ReadAllText(_path));
            }
            catch { return null; }
        }
    }
}
