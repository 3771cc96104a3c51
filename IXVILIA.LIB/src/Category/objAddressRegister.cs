/*
 * Holds one tax-authority address reply as plain string properties with no logic. Location appears
 * twice: once as flat text fields such as tinh_thanh and quan_huyen, and again as the code and
 * name pairs grouped in the API 02 region. Callers must read whichever set the reply filled.
 */
using IXVILIA.LIB.Library;

namespace IXVILIA.LIB.Category
{
    /// <summary>
    /// No constructor sets defaults, so every field the reply leaves out stays null. Checks on
    /// c_status must allow for null before using the fields tied to CQT_DA_DANG_KY.
    /// </summary>
    public class objAddressRegister
    {
        /// <summary>
        /// Mã cơ quan thuế
        /// </summary>
        public string c_code { get; set; }

        /// <summary>
        /// Trạng thái đăng ký của cơ quan thuế
        /// </summary>
        public string c_status { get; set; }

        /// <summary>
        /// Mã tổ chức cung cấp dịch vụ
        /// </summary>
        public string c_name { get; set; }

        /// <summary>
        /// CHỈ SỬ DỤNG KHI c_status = CQT_DA_DANG_KY
        /// Tên tỉnh hoặc thành phố
        /// </summary>
        public string c_owner_code { get; set; }

        /// <summary>
        /// CHỈ SỬ DỤNG KHI c_status = CQT_DA_DANG_KY
        /// Tên tỉnh hoặc thành phố
        /// </summary>
        public string tinh_thanh { get; set; }

        /// <summary>
        /// CHỈ SỬ DỤNG KHI c_status = CQT_DA_DANG_KY
        /// Tên quận huyện
        /// </summary>
        public string quan_huyen { get; set; }

        /// <summary>
        /// CHỈ SỬ DỤNG KHI c_status = CQT_DA_DANG_KY
        /// Địa chỉ trên cơ quan thuế
        /// </summary>
        public string c_ma_dbhc { get; set; }

        /// <summary>
        /// Mã điểm CQC cấp trên
        /// </summary>
        public string c_ma_cha { get; set; }

        #region Các trường API 02
        /// <summary>
        /// Địa chỉ trên (PHỤC VỤ API 02, bên CQT là trường C_DIA_CHI
        /// </summary>
        public string dia_chi { get; set; }

        /// <summary>
        /// Mã tỉnh
        /// </summary>
        public string ma_tinh { get; set; }

        /// <summary>
        /// Tên tỉnh
        /// </summary>
        public string ten_tinh { get; set; }

        /// <summary>
        /// Mã huyện
        /// </summary>
        public string ma_huyen { get; set; }

        /// <summary>
        /// Tên huyện
        /// </summary>
        public string ten_huyen { get; set; }

        /// <summary>
        /// Mã xã
        /// </summary>
        public string ma_xa { get; set; }

        /// <summary>
        /// Tên xã
        /// </summary>
        public string ten_xa { get; set; }
        #endregion
    }
}
