/*
 * Models the login reply: status, code and message, plus a nested data block. The data block
 * carries the token, its expiry as text, and service, switch and report-file values that are used
 * only under specific status codes.
 */
using System.IO;

namespace IXVILIA.LIB.API.Output
{
    public class ApiDangNhapTaiKhoan
    {
        /// <summary>
        /// Trạng thái trả về trước khi thực hiện gọi api
        /// </summary>
        public string status { get; set; }

        /// <summary>
        /// Mã hóa đơn
        /// </summary>
        public string code { get; set; }

        /// <summary>
        /// Thông tin trả về sau khi thực hiện api
        /// </summary>
        public string message { get; set; }

        /// <summary>
        /// Dứ lieu trả về
        /// </summary>
        public DataOut data { get; set; }

        /// <summary>
        /// Copie đối tượng ApiDangNhapTaiKhoan
        /// </summary>
        /// <returns></returns>
        public object Clone()
        {
            // Shallow copy: the clone shares the same DataOut instance, so a change to a field
            // inside data shows on both objects.
            return this.MemberwiseClone();
        }

        /// <summary>
        /// All values here are strings, including expiration_time, so callers must parse the expiry
        /// themselves before comparing it to a time.
        /// </summary>
        public class DataOut
        {
            /// <summary>
            /// Thông tin đăng nhập
            /// </summary>
            public string jwt_token { get; set; }

            /// <summary>
            /// Thời gian hết hạn
            /// </summary>
            public string expiration_time { get; set; }

            /// <summary>
            /// trạng thái đóng mở dịch vụ - CHỈ SỬ DỤNG KHI C_STATUS = CONFIG_ACCOUNT_INVALID_SERVICE_STATUS
            /// </summary>
            public string service_status { get; set; }

            /// <summary>
            /// Trạng thái khóa mở - CHỈ SỬ DỤNG KHI C_STATUS = CONFIG_ACCOUNT_INVALID_SWITCH
            /// </summary>
            public string switch_status { get; set; }

            /// <summary>
            /// File báo cáo - CHỈ SỬ DỤNG Trả về hồ sơ đăng ký sử dụng dịch vụ khi có mã C_STATUS = CONFIG_ACCOUNT_NEED_CAUSE_ALERT_WARNING
            /// </summary>
            public string report_file_id { get; set; }
        }
    }
}
