/*
 * Builds the registration record that a business submits to the e-invoice transmission service by
 * copying values from a UnitModel. Each value passes through vString._getValueToString, so every
 * field ends up as a string. The UnitModel constructor is the only place that fills fields from
 * data. It fixes the country to "VN", blanks the three link and agreement fields, and turns the
 * certificate dates into text. Clone and _cloneList make copies that can be edited for an update
 * without changing the original records.
 */
using IXVILIA.LIB.Library;
using System;
using System.Collections.Generic;

namespace IXVILIA.LIB.Model
{
    /// <summary>
    /// Plain data holder whose members are all string auto-properties, so an instance made with the
    /// parameterless constructor has every field null until it is set.
    /// </summary>
    public class objRegisterIvan : ICloneable
    {
        /// <summary>
        /// Tên của DOANH NGHIỆP đang thực hiện đăng ký
        /// </summary>
        public string name
        {
            get; set;

        }
        /// <summary>
        /// Mã số thuế quốc gia được cấp của DOANH NGHIỆP đang thực hiện đăng ký trong ban phát hành hóa đơn
        /// </summary>
        public string tax_code
        {
            get; set;
        }
        /// <summary>
        /// Email của DOANH NGHIỆP thực hiện đăng ký
        /// </summary>
        public string email
        {
            get; set;
        }
        /// <summary>
        /// Tên pháp nhân đăng ký và thực hiện kê khai hóa đơn (bằng tên với name)
        /// </summary>
        public string legal_name
        {
            get; set;
        }
        /// <summary>
        /// Địa chỉ kinh doanh của doanh nghiệp đăng ký ban hành hóa đơn
        /// </summary>
        public string address_business
        {
            get; set;
        }
        /// <summary>
        /// Địa chỉ giao dịch của doanh nghiệp đăng ký ban hành hóa đơn
        /// </summary>
        public string address_transaction
        {
            get; set;
        }
        /// <summary>
        /// Trang thông tin doanh nghiệp
        /// </summary>
        public string website
        {
            get; set;
        }
        /// <summary>
        /// Tên quận/huyện
        /// </summary>
        public string district_name
        {
            get; set;
        }
        /// <summary>
        /// Mã tỉnh/thành phố
        /// </summary>
        public string city_code
        {
            get; set;
        }
        /// <summary>
        /// Tên tỉnh/thành phố 
        /// </summary>
        public string city_name
        {
            get; set;
        }
        /// <summary>
        /// Cơ quan thuế đỏ địa chỉ doanh nghiệp trên địa bàn quản lý và phát hành hóa đơn.
        /// </summary>
        public string tax_department
        {
            get; set;
        }
        /// <summary>
        /// Mã quốc tịch doanh nghiệp (VN)
        /// </summary>
        public string country_code
        {
            get; set;
        }
        /// <summary>
        /// Điện thoại liên hệ
        /// </summary>
        public string phone_number
        {
            get; set;
        }
        /// <summary>
        /// Số fax
        /// </summary>
        public string fax_number
        {
            get; set;
        }
        /// <summary>
        /// Tên ngân hàng giao dịch
        /// </summary>
        public string bank_name
        {
            get; set;
        }
        /// <summary>
        /// Số tài khoản ngân hàng giao dịch
        /// </summary>
        public string bank_account
        {
            get; set;
        }
        /// <summary>
        /// Người đại diện pháp luật doanh nghiệp
        /// </summary>
        public string surrogate_name
        {
            get; set;
        }
        /// <summary>
        /// Chức vụ/Vị trí công việc người đại diện pháp luật doanh nghiệp
        /// </summary>
        public string surrogate_position
        {
            get; set;
        }
        /// <summary>
        /// Người nộp thuế theo quản lý của chứng thư sẽ là MST hợp lệ và nằm trong danh sách nộp thuế theo MST trên chứng thư.
        /// </summary>
        public string submitted_person_name
        {
            get; set;
        }
        /// <summary>
        /// Tên người liên hệ trong quá trình đăng ký
        /// </summary>
        public string contact_person_name
        {
            get; set;
        }
        /// <summary>
        /// Số điện thoại liên hệ nhanh của người liên hệ đăng ký.
        /// </summary>
        public string contact_mobile
        {
            get; set;
        }
        /// <summary>
        /// Serial của chứng thư số doanh nghiệp sử dụng để ký trên hóa đơn điện tử (không dấu cách)
        /// </summary>
        public string cert_serial
        {
            get; set;
        }
        /// <summary>
        /// Ngày hiệu lực của chứng thư, có thể lấy từ chứng thư số
        /// </summary>
        public string cert_valid_from
        {
            get; set;
        }
        /// <summary>
        /// Ngày hết hạn của chứng thư, có thể lấy từ chứng thư số
        /// </summary>
        public string cert_valid_to
        {
            get; set;
        }
        /// <summary>
        /// Thông tin tên cơ quan thực hiện cấp chứng thư số đăng ký; nếu doanh nghiệp có nhiều chứng thư số, liệt kê các phần tử trên bằng khoảng trắng.
        /// </summary>
        public string cert_provider
        {
            get; set;
        }
        /// <summary>
        /// Chuỗi Base64 của chứng thư số, nếu doanh nghiệp có nhiều chứng thư số, liệt kê các phần tử cách nhau bằng khoảng trắng (không dấu cách)
        /// </summary>
        public string cert_content
        {
            get; set;
        }
        /// <summary>
        /// ICC token nếu có
        /// </summary>
        public string icc_token
        {
            get; set;
        }
        /// <summary>
        /// Mã số phương pháp kê khai hóa đơn của phát hành hóa đơn mà doanh nghiệp đăng ký
        /// </summary>
        public string declaration_form
        {
            get; set;
        }
        /// <summary>
        /// Mã số Nhóm Đơn vị.
        /// </summary>
        public string group_unit
        {
            get; set;
        }
        /// <summary>
        /// Link Thông báo phát hành đối với hóa đơn đặt in hoặc hóa đơn mua của cơ quan thuế
        /// </summary>
        public string link_release_notice
        {
            get; set;
        }
        /// <summary>
        /// Thông tin các thỏa thuận trao đổi hóa đơn điện tử theo luật quốc tế
        /// </summary>
        public string support_infomation
        {
            get; set;
        }
        /// <summary>
        /// Link thông tin về tài khoản ngân hàng và mẫu số hóa đơn, ký hiệu hóa đơn trên website doanh nghiệp
        /// </summary>
        public string link_account_bank_info
        {
            get; set;
        }
        /// <summary>
        /// Kỳ kê khai : LAN, THANG, QUY, NAM
        /// </summary>
        public string report_period
        {
            get; set;
        }

        #region Hàm khởi tạo
        public objRegisterIvan()
        {

        }
        /// <summary>
        /// Requires a non-null _UnitModel, because every line below dereferences it. Each field
        /// holds the string form returned by vString._getValueToString rather than the raw
        /// UnitModel value.
        /// </summary>
        public objRegisterIvan(UnitModel _UnitModel)
        {
            this.name = vString._getValueToString(_UnitModel.C_NAME);
            this.tax_code = vString._getValueToString(_UnitModel.C_TAX_CODE);
            this.email = vString._getValueToString(_UnitModel.C_EMAIL);
            // legal_name is read from the same C_NAME as name, so after this constructor the two
            // fields always match.
            this.legal_name = vString._getValueToString(_UnitModel.C_NAME);
            this.address_business = vString._getValueToString(_UnitModel.C_ADRESS);
            this.address_transaction = vString._getValueToString(_UnitModel.C_TRANSITION_ADRESS);
            this.declaration_form = vString._getValueToString(_UnitModel.C_METHOD_CODE);
            this.group_unit = vString._getValueToString(_UnitModel.C_GROUP_UNIT_CODE);
            this.tax_department = vString._getValueToString(_UnitModel.C_TAX_AUTHORITIES_CODE);
            // The tax-office name is shortened by removing every occurrence of the substrings
            // "Chi", "Cục" and "Thuế" and then trimming. For example, "Chi Cục Thuế Quận 1"
            // becomes "Quận 1". The removal is case-sensitive and applies anywhere in the text,
            // not only at the start.
            this.district_name = vString._getValueToString(_UnitModel.District_name).Replace("Chi", "").Replace("Cục", "").Replace("Thuế", "").Trim();
            this.city_code = vString._getValueToString(_UnitModel.C_PROVINCE_CODE);
            this.city_name = vString._getValueToString(_UnitModel.Province_name);
            // The country code is fixed to "VN" whatever the UnitModel holds.
            this.country_code = vString._getValueToString("VN");
            this.phone_number = vString._getValueToString(_UnitModel.C_PHONE);
            this.fax_number = vString._getValueToString(_UnitModel.C_FAX);
            this.bank_name = vString._getValueToString(_UnitModel.C_BANK_NAME);
            this.bank_account = vString._getValueToString(_UnitModel.C_ACCOUNT_BANK);
            this.submitted_person_name = vString._getValueToString(_UnitModel.C_SUBMITTED_PERSON_NAME);
            this.contact_person_name = vString._getValueToString(_UnitModel.C_CONTACT_NAME);
            this.contact_mobile = vString._getValueToString(_UnitModel.C_MOBILE);
            this.website = vString._getValueToString(_UnitModel.C_WEBSITE);
            this.surrogate_name = vString._getValueToString(_UnitModel.C_REPLICENTATIVE);
            this.surrogate_position = vString._getValueToString(_UnitModel.C_POSITION);
            this.cert_serial = vString._getValueToString(_UnitModel.C_SERIAL_NUMBER);
            // Both certificate dates are nullable. A missing date becomes an empty string.
            // Otherwise the date is written with the custom pattern year-month-day, then hour,
            // minute, second and milliseconds.
            this.cert_valid_from = _UnitModel.C_CERT_VALID_FROM.HasValue ? _UnitModel.C_CERT_VALID_FROM.Value.ToString("yyyy-MM-dd HH:mm:ss.fff") : "";
            this.cert_valid_to = _UnitModel.C_CERT_VALID_TO.HasValue ? _UnitModel.C_CERT_VALID_TO.Value.ToString("yyyy-MM-dd HH:mm:ss.fff") : "";
            this.cert_provider = vString._getValueToString(_UnitModel.C_ISSUER_NAME);
            this.cert_content = vString._getValueToString(_UnitModel.C_CERT_CONTENT);
            // These three fields have no UnitModel source, so this constructor always sets them to
            // empty strings, never null.
            this.link_release_notice = "";
            this.support_infomation = "";
            this.link_account_bank_info = "";
            this.report_period = vString._getValueToString(_UnitModel.C_REPORT_PERIOD);
        }
        #endregion

        #region Hàm dùng để clone vào update
        /// <summary>
        /// Thực hiện clone dữ liệu trên từng đối tượng
        /// </summary>
        /// <returns></returns>
        public object Clone()
        {
            // MemberwiseClone makes a shallow copy. Every field is an immutable string, so editing
            // the copy's properties never affects the original.
            return this.MemberwiseClone();
        }
        /// <summary>
        /// Clone dữ liệu hàng loạt
        /// </summary>
        /// <param name="lst"></param>
        /// <returns></returns>
        public static List<objRegisterIvan> _cloneList(List<objRegisterIvan> lst)
        {
            // Always returns a new list. A null input gives an empty list. Otherwise each element
            // is cloned in the source order, so edits to the returned items do not reach the
            // source items.
            List<objRegisterIvan> lstReturn_ = new List<objRegisterIvan>();
            if (lst != null)
            {
                lst.ForEach(delegate (objRegisterIvan currentItem)
                {
                    lstReturn_.Add((objRegisterIvan)currentItem.Clone());
                });
            }
            return lstReturn_;
        }
        #endregion
    }
}
