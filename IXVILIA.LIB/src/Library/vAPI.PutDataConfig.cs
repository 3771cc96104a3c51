/*
 * Sends JSON requests to an invoice service and to a remote-signing service, and defines the
 * request and response shapes used with them. `_putDataConfig` and `_putDataDbOnline` build the
 * URL from a server setting plus an operation name and send Basic credentials. They can route
 * traffic through a proxy and can write the request and response bodies to timestamped log files.
 * `_putDataRs` first logs in to the signing service, then repeats the real call with the returned
 * bearer token. All three methods change the process-wide certificate check through
 * `ServicePointManager`, using `ValidateServerCertificate`.
 */
using IXVILIA.LIB.Model;
using IXVILIA.LIB.Signer;
using Newtonsoft.Json;
using System;
using System.Collections.Generic;
using System.Dynamic;
using System.IO;
using System.Net;
using System.Net.Security;
using System.Security.Cryptography.X509Certificates;
using System.Text;

namespace IXVILIA.LIB.Library
{
    public partial class vAPI
    {
        /// <summary>
        /// Operation-name constants. The request methods below add an operation name to a base URL.
        /// Most values repeat their identifier exactly, but some do not, so read the value rather
        /// than the identifier.
        /// </summary>
        public class Method
        {
            public const string nhanHoaDon = "nhanHoaDon";
            public const string nhanHoaDonXacThuc = "nhanHoaDonXacThuc";
            public const string trangThaiHoaDon = "trangThaiNhieuHoaDon";
            public const string nhanToHoaDon = "nhanToHoaDon";
            public const string guiLaiMail = "guiLaiMail";
            public const string capNhatMaXacThuc = "capNhatMaXacThuc";
            public const string dangKyTaiKhoan = "dangKyTaiKhoan";
            public const string dangKyGiaHan = "dangKyGiaHan";
            public const string kichHoatTaiKhoan = "kichHoatTaiKhoan";
            public const string getVersion = "getVersion";
            public const string getHelp = "getHelp";
            public const string getParam = "getParam";
            public const string capNhatThongTinTaiKhoan = "capNhatThongTinTaiKhoan";
            public const string sign = "sign";

            /// <summary>
            /// The value of this constant differs from its identifier and carries its own prefix.
            /// </summary>
            public const string sendEmail = "efyvn_sendMail";

            public const string layDanhSachHoaDonChoXuat = "layDanhSachHoaDonChoXuat";
            public const string layDanhSachHoaDonXuat = "layDanhSachHoaDonXuat";
            public const string capNhatHoaDon = "capNhatHoaDon";
            public const string layDanhMucHangHoa = "layDanhMucHangHoa";
            public const string layThongTinHangHoa = "layThongTinHangHoa";
            public const string EFYAPI_GetListUnitInfo = "EFYAPI_GetListUnitInfo";
            public const string layThongTinKhachHang = "layThongTinKhachHang";
            public const string traLaiHoaDon = "traLaiHoaDon";
            public const string layDanhMucLoaiDichVu = "layDanhMucLoaiDichVu";
            public const string layDanhMucNhomKhachHang = "layDanhMucNhomKhachHang";
            public const string layDanhMucHinhThucThanhToan = "layDanhMucHinhThucThanhToan";
            public const string layDanhMucDonViTinh = "layDanhMucDonViTinh";
            public const string layThongTinDichVu = "layThongTinDichVu";
            public const string kichHoatDungTruoc = "kichHoatDungTruoc";
            public const string kyHopDong = "kyHopDong";
            public const string dangNhapTaiKhoan = "dangNhapTaiKhoan";
            public const string dangNhapTaiKhoanSeller = "dangNhapTaiKhoanSeller";
            public const string login = "login";
            public const string layDanhMucGoiDichVu = "layDanhMucGoiDichVu";
            public const string layThongTinTaiKhoan = "layThongTinTaiKhoan";
            public const string kichHoatGoiDichVu = "kichHoatGoiDichVu";
            public const string xoaHoaDonTest = "xoaHoaDonTest";
            public const string layThoiGian = "layThoiGian";
            public const string capNhatMauHoaDon = "capNhatMauHoaDon";
            public const string templates = "templates";
            public const string layDanhSachMauHoaDon = "layDanhSachMauHoaDon";
            public const string layDanhSachNhatKy = "layDanhSachNhatKy";
            public const string getFileById = "getFileById";
            public const string capNhatThongBaoPhatHanh = "capNhatThongBaoPhatHanh";
            public const string layDanhSachThongBaoPhatHanh = "layDanhSachThongBaoPhatHanh";
            public const string xoaThongBaoPhatHanh = "xoaThongBaoPhatHanh";
            public const string xoaMauHoaDon = "xoaMauHoaDon";
            public const string laySoHoaDonHienTai = "laySoHoaDonHienTai";
            public const string layThongTinTheoSoHoaDon = "layThongTinTheoSoHoaDon";
            public const string layThongBao = "layThongBao";
            public const string laySoLuongHoaDonDaXuatCuaGoi = "laySoLuongHoaDonDaXuatCuaGoi";
            public const string capNhatMauHoaDonDungChung = "capNhatMauHoaDonDungChung";
            public const string giuSoHoaDon = "giuSoHoaDon";
            public const string efyvn_layThongBaoPhatHanhTrenTrangThue = "efyvn_layThongBaoPhatHanhTrenTrangThue";
            public const string trangThaiNguoiMuaKy = "trangThaiNguoiMuaKy";


            /// <summary>
            /// In this group the identifiers are Vietnamese phrases, while every value uses a
            /// "buyer_" prefix with a shorter name.
            /// </summary>
            public const string layDanhSachTaiKhoanNguoiMua = "buyer_layDanhSachTaiKhoan";
            public const string capNhatTaiKhoanNguoiMua = "buyer_capNhatTaiKhoan";
            public const string xoaTaiKhoanNguoiMua = "buyer_xoaTaiKhoan";
            public const string capLaiMatKhauNguoiMua = "buyer_capLaiMatKhau";
            public const string napDuLieuTuFileNguoiMua = "buyer_napDuLieuTuFile";
            public const string layFileMauNguoiMua = "buyer_layFileMau";

            public const string nhanDuLieuChuyenDoi = "nhanDuLieuChuyenDoi";
            public const string dangKyChuyenDoi = "dangKyChuyenDoi";
            public const string kyBienBanXacNhan = "kyBienBanXacNhan";
            public const string layFileXsd = "layFileXsd";
            public const string layThongTinDangKyChuyenDoi = "layThongTinDangKyChuyenDoi";
            public const string layDSChucNangKhongChuyenDoi = "layDSChucNangKhongChuyenDoi";
            public const string layGioiHanDungLuongFile = "layGioiHanDungLuongFile";
            public const string kichHoatChuyenDoi = "kichHoatChuyenDoi";

            public const string layHoaDonChoKy = "layHoaDonChoKy";
            public const string thongTinDongBo = "thongTinDongBo";
            public const string updateSellerErrorInfo = "updateSellerErrorInfo";
            public const string layThongTinDonVi = "layThongTinDonVi";

            public const string saveInputInvoice = "saveInputInvoice";
            public const string updateInputInvoice = "updateInputInvoice";
            public const string deleteInputInvoice = "deleteInputInvoice";
            public const string getInputInvoice = "getInputInvoice";
            public const string getFileInputInvoice = "getFileInputInvoice";

            public const string trangThaiChuyenDoiTT78 = "trangThaiChuyenDoiTT78";
            public const string chuyenTrangThaiChuyenDoi = "chuyenTrangThaiChuyenDoi";

        }

        /// <summary>
        /// Outgoing payload shapes. With Newtonsoft's default naming, the snake_case property names
        /// go out unchanged as the JSON keys.
        /// </summary>
        public class InputData
        {
            /// <summary>
            /// Buyer details sent with an invoice. Every field is a string, so formatting such as a
            /// leading zero in a tax code stays as given.
            /// </summary>
            public class buyer
            {
                public string display_name { get; set; }
                public string tax_code { get; set; }
                public string customer_code { get; set; }
                public string email { get; set; }
                public string legal_name { get; set; }
                public string address_line { get; set; }
                public string postal_code { get; set; }
                public string district_name { get; set; }
                public string city_name { get; set; }
                public string country_code { get; set; }
                public string phone_number { get; set; }
                public string fax_number { get; set; }
                public string bank_name { get; set; }
                public string bank_account { get; set; }
            }

            /// <summary>
            /// Invoice header sent to the service. Dates, amounts and the exchange rate are
            /// strings, so the caller must format them as the service expects; no parsing happens
            /// here.
            /// </summary>
            public class invoice
            {
                public string id { get; set; }
                public string buy_date { get; set; }
                public string transfer_status { get; set; }
                public string invoice_number { get; set; }
                public string invoice_type { get; set; }
                public string template_code { get; set; }
                public string invoice_series { get; set; }
                public string invoice_name { get; set; }
                public string issued_date { get; set; }
                public string signed_date { get; set; }
                public string submitted_date { get; set; }
                public string contract_number { get; set; }
                public string contract_date { get; set; }
                public string currency_code { get; set; }
                public string exchange_rate { get; set; }
                public string invoice_note { get; set; }
                public string adjustment_type { get; set; }
                public string original_invoice_id { get; set; }
                public string original_id { get; set; }
                public string additional_reference_desc { get; set; }
                public string additional_reference_date { get; set; }
                public string payment_method_name { get; set; }
                public string payment_note { get; set; }
                public string payment_amount { get; set; }
                public string payment_due_date { get; set; }
                public string payment_term { get; set; }
                public string bank_name { get; set; }
                public string bank_account_name { get; set; }
                public string total_amount_without_VAT { get; set; }
                public string total_VAT_amount { get; set; }
                public string total_amount_with_VAT { get; set; }
                public string total_amount_with_VAT_frn { get; set; }
                public string total_amount_with_VAT_in_words { get; set; }
                public string invoice_form { get; set; }
                public string stock_export_object { get; set; }
                public string stock_receive_object { get; set; }
                public string stock_receive_tax_code { get; set; }
                public string stock_export_title { get; set; }
                public string stock_transporter { get; set; }
                public string stock_export_contract { get; set; }
                public string stock_export_instrument { get; set; }
                public string stock_export_store { get; set; }
                public string stock_import_store { get; set; }
                /// <summary>
                /// This is the only non-string field in the class, so it is always serialized, as 0
                /// when unset. The string fields become null in the JSON when unset.
                /// </summary>
                public int send_mail_now { get; set; }
                public string invoice_release_id { get; set; }
                public string invoice_code { get; set; }
                public string buyer_singnature_position { get; set; }
                public string json_invoice { get; set; }
                public string crm { get; set; }
                public string order_code { get; set; }
                public string json_data { get; set; }
                public string adjustment_form { get; set; }
            }

            /// <summary>
            /// Attached file, with its content carried as a base64 string in `base64_content`.
            /// </summary>
            public class files
            {
                public string name { get; set; }
                public string extension { get; set; }
                public string code { get; set; }
                public string base64_content { get; set; }
            }
        }

        /// <summary>
        /// Response shapes for deserializing the service's replies. These nested `buyer` and
        /// `invoice` types are separate from the same-named types in `InputData`.
        /// </summary>
        public class OutputData
        {
            public class dataOut
            {
                public string status { get; set; }
                public string message { get; set; }
                public string code { get; set; }
            }

            /// <summary>
            /// Error reply. `data` holds a list of message strings and `dataErrorGW` a single extra
            /// error text.
            /// </summary>
            public class dataOutError
            {
                public string status { get; set; }
                public string message { get; set; }
                public string code { get; set; }
                public string dataErrorGW { get; set; }
                public List<string> data { get; set; }
            }
            /// <summary>
            /// Success reply. Its `data` property nests the buyer, seller and invoice objects
            /// returned by the service.
            /// </summary>
            public class dataOutSuccess
            {
                public string status { get; set; }
                public string message { get; set; }
                public data data { get; set; }
            }

            public class data
            {
                public buyer buyer { get; set; }
                public seller seller { get; set; }
                public invoice invoice { get; set; }
            }

            /// <summary>
            /// Adds `id` and `username` to the members inherited from `objRegisterIvan`.
            /// </summary>
            public class seller : IXVILIA.LIB.Model.objRegisterIvan
            {
                public string id { get; set; }
                public string username { get; set; }
            }

            public class buyer
            {
                public string id { get; set; }
                public string tax_code { get; set; }
            }

            /// <summary>
            /// Invoice as returned by the service, including the values that `qr_code` combines.
            /// </summary>
            public class invoice
            {
                public string id { get; set; }
                public string invoice_number { get; set; }
                /// <summary>
                /// Unlike the other fields, this is a `DateTime`, so Newtonsoft must parse the
                /// incoming value as a date. If the key is absent, the property keeps `DateTime`'s
                /// default value.
                /// </summary>
                public DateTime invoice_date { get; set; }
                public string original_certified_id { get; set; }
                public string certified_id { get; set; }
                public string signature { get; set; }
                public string total_amount { get; set; }
                public string total_vat_amount { get; set; }
                public string seller_signature_hash { get; set; }
                public string seller_tax_code { get; set; }
                public string buyer_tax_code { get; set; }
                public string issued_date { get; set; }
                /// <summary>
                /// Computed on every read and never stored. It joins nine fields in a fixed order
                /// with ";". For example, seller tax code "0101", buyer tax code "0202", total
                /// "1000", VAT "100" and the other five null give "0101;0202;1000;100;;;;;". A null
                /// field adds nothing but its separator stays.
                /// </summary>
                public string qr_code { get { return seller_tax_code + ";" + buyer_tax_code + ";" + total_amount + ";" + total_vat_amount + ";" + issued_date + ";" + seller_signature_hash + ";" + original_certified_id + ";" + certified_id + ";" + signature; } }
                public string link_download_pdf { get; set; }
                public string link_download_xml { get; set; }
            }
        }

        /// <summary>
        /// Sends `sData` to `_oServerConfig.Url + sNameAPI` with the verb in `sMethod` and returns
        /// the raw response text. Network and HTTP failures are not caught here and reach the
        /// caller. `_oSettings` and its `_oServerConfig` must be non-null.
        /// </summary>
        public static string _putDataConfig(objSettings _oSettings, string sMethod, string sNameAPI, string sData)
        {
            string sPath = "", sTimes = "";
            // Request logging only happens when `IsLogFileApi` is set. `sPath` and `sTimes` stay
            // empty otherwise, and the output-log step below checks the same flag.
            if (_oSettings.IsLogFileApi)
            {
                DateTime dTimes = vDateTime._getDateTime(_oSettings, false);
                // The stamp has second precision, for example "140709" for 14:07:09 after the date
                // part. Two calls to the same API within one second share a stamp and overwrite
                // each other's log files.
                sTimes = dTimes.ToString("ddMMyyyy HHmmss");
                sPath = Files._getPathTemptLogs(dTimes, sNameAPI, _oSettings.PathFileTempt);
                #region
                try
                {
                    // Any failure to write the log, such as a missing folder, is swallowed so
                    // logging never blocks the request.
                    File.WriteAllText(sPath + "\\" + sTimes + "_input.json", sData);
                }
                catch
                { }
                #endregion
            }
            string sOutput = "";
            string sUri = "";
            string encoded = "";
            // The operation name is appended directly with no separator. A base URL ending in "/"
            // plus "nhanHoaDon" gives ".../nhanHoaDon", so the configured URL must supply the
            // trailing slash.
            sUri = vString._getValueToString(_oSettings._oServerConfig.Url + sNameAPI);
            // User name and password are joined as "user:pass" and passed through
            // `Security._base64Encode` to form the Basic authorization value.
            encoded = vString._getValueToString(_oSettings._oServerConfig.UserName) + ":" + vString._getValueToString(_oSettings._oServerConfig.Pass);
            encoded = Security._base64Encode(encoded);
            var httpWebRequest = (HttpWebRequest)WebRequest.Create(sUri);
            #region
            // Proxy settings apply only when a proxy client object exists and its `IsUsProxy` flag
            // is true. Otherwise the current default proxy is left as it is.
            if (_oSettings._oProxyClient != null)
            {
                if (_oSettings._oProxyClient.IsUsProxy)
                {
                    httpWebRequest = (HttpWebRequest)WebRequest.Create(sUri);

                    #region
                    string addressPX = vString._getValueToString(_oSettings._oProxyClient.AddressProxy);
                    string domainPX = vString._getValueToString(_oSettings._oProxyClient.Domain);
                    // The port is trimmed and converted. A non-numeric value makes
                    // `Convert.ToInt32` throw, and that exception leaves the method before any
                    // request is sent.
                    int portPX = Convert.ToInt32(_oSettings._oProxyClient.PortProxy.Trim());
                    // This assigns the process-wide default proxy. `WebClient` uses
                    // `WebRequest.DefaultWebProxy` unless told otherwise, so the actual call
                    // below, and later calls anywhere in the process, go through this proxy.
                    WebRequest.DefaultWebProxy = new WebProxy(addressPX, portPX);
                    httpWebRequest.Proxy = WebRequest.DefaultWebProxy;
                    if (_oSettings._oProxyClient.RequireAuthentication)
                    {
                        if (domainPX.Length > 0)
                        {
                            httpWebRequest.Credentials = new NetworkCredential(domainPX + "\\" + vString._getValueToString(_oSettings._oProxyClient.UserName), vString._getValueToString(_oSettings._oProxyClient.Pass));
                            // `Proxy` here is the same object just stored in `DefaultWebProxy`, so
                            // these credentials attach to the shared default proxy that
                            // `WebClient` later picks up.
                            httpWebRequest.Proxy.Credentials = new NetworkCredential(domainPX + "\\" + vString._getValueToString(_oSettings._oProxyClient.UserName), vString._getValueToString(_oSettings._oProxyClient.Pass));
                        }
                        else
                        {
                            httpWebRequest.Credentials = new NetworkCredential(vString._getValueToString(_oSettings._oProxyClient.UserName), vString._getValueToString(_oSettings._oProxyClient.Pass));
                            httpWebRequest.Proxy.Credentials = new NetworkCredential(vString._getValueToString(_oSettings._oProxyClient.UserName), vString._getValueToString(_oSettings._oProxyClient.Pass));
                        }
                    }
                    #region
                    // Sends one GET to a fixed external address through the new default proxy. The
                    // page is read and discarded, and any error is swallowed, so a failing proxy
                    // does not stop the method at this point.
                    try
                    {
                        HttpWebRequest httpReq = WebRequest.Create("http://google.com.vn/") as HttpWebRequest;
                        using (WebResponse resp = httpReq.GetResponse()) { using (Stream stream = resp.GetResponseStream()) { using (StreamReader reader = new StreamReader(stream)) { string html = reader.ReadToEnd(); } } }
                    }
                    catch
                    {
                    }
                    #endregion
                    #endregion
                }
            }
            #endregion
            #region
            try
            {
                // Removing before a possible add keeps at most one copy of the handler attached.
                // Delegates for the same static method compare equal, so a handler added by an
                // earlier call is removed here. Removing a handler that is not attached does
                // nothing.
                ServicePointManager.ServerCertificateValidationCallback -= new RemoteCertificateValidationCallback(ValidateServerCertificate);
            }
            catch
            {
            }
            // The handler is attached only for URLs containing "https:". It stays attached
            // process-wide until the next call to one of these methods removes it.
            if (sUri.Contains("https:"))
                ServicePointManager.ServerCertificateValidationCallback += new RemoteCertificateValidationCallback(ValidateServerCertificate);
            #endregion
            using (WebClient client = new WebClient())
            {
                client.Headers[HttpRequestHeader.UserAgent] = "YOUR_APP_ID";
                client.Headers[HttpRequestHeader.Accept] = "application/json; charset=UTF-8";
                client.Headers[HttpRequestHeader.ContentType] = "application/json; charset=UTF-8";
                // Sets the Basic scheme followed by the encoded "user:pass" value from above.
                client.Headers[HttpRequestHeader.Authorization] = "Basic " + encoded ?? "";
                // UTF-8 covers both the body that `UploadString` sends and the way it decodes the
                // reply.
                client.Encoding = Encoding.UTF8;
                // For "GET", `sData` is appended after "?", so it must already be a query string
                // such as "id=5", giving URL + "?id=5". Every other verb sends `sData` as the
                // request body.
                if (sMethod == "GET")
                    sOutput = Encoding.UTF8.GetString(client.DownloadData(sUri + "?" + sData));
                else
                    sOutput = client.UploadString(sUri, sMethod, sData);
                // The output log is written only if the request returned normally. A thrown
                // `WebException` skips it, leaving an input log with no matching output file.
                if (_oSettings.IsLogFileApi)
                {
                    try
                    {
                        File.WriteAllText(sPath + "\\" + sTimes + "_output.json", sOutput);
                    }
                    catch
                    { }
                }
            }
            #region
            try
            {
            }
            catch
            {
            }
            #endregion
            // Returns the response body as text, without checking or parsing it. An empty string
            // is returned only if the server sent an empty body.
            return sOutput;
        }
        /// <summary>
        /// Works like `_putDataConfig` but targets the DbOnline server: the same logging, proxy,
        /// certificate handling and GET/body split, returning the raw response text.
        /// </summary>
        public static string _putDataDbOnline(objSettings _oSettings, string sMethod, string sNameAPI, string sData)
        {
            string sPath = "", sTimes = "";
            if (_oSettings.IsLogFileApi)
            {
                DateTime dTimes = vDateTime._getDateTime(_oSettings, false);
                sTimes = dTimes.ToString("ddMMyyyy HHmmss");
                sPath = Files._getPathTemptLogs(dTimes, sNameAPI, _oSettings.PathFileTempt);
                #region
                try
                {
                    File.WriteAllText(sPath + "\\" + sTimes + "_input.json", sData);
                }
                catch
                { }
                #endregion
            }
            string sOutput = "";
            string sUri = "", encoded = "";
            // The URL and user name come from `_oServerConfigDbOnline`, which must be non-null.
            sUri = vString._getValueToString(_oSettings._oServerConfigDbOnline.Url + sNameAPI);
            encoded = vString._getValueToString(_oSettings._oServerConfigDbOnline.UserName) + ":" + vString._getValueToString(_oSettings._oServerConfigDbOnline.Pass);
            encoded = Security._base64Encode(encoded);
            var httpWebRequest = (HttpWebRequest)WebRequest.Create(sUri);
            #region
            // The proxy setup repeats `_putDataConfig`'s, so it again replaces the process-wide
            // default proxy when enabled.
            if (_oSettings._oProxyClient != null)
            {
                if (_oSettings._oProxyClient.IsUsProxy)
                {
                    httpWebRequest = (HttpWebRequest)WebRequest.Create(sUri);

                    #region
                    string addressPX = vString._getValueToString(_oSettings._oProxyClient.AddressProxy);
                    string domainPX = vString._getValueToString(_oSettings._oProxyClient.Domain);
                    int portPX = Convert.ToInt32(_oSettings._oProxyClient.PortProxy.Trim());
                    WebRequest.DefaultWebProxy = new WebProxy(addressPX, portPX);
                    httpWebRequest.Proxy = WebRequest.DefaultWebProxy;
                    if (_oSettings._oProxyClient.RequireAuthentication)
                    {
                        if (domainPX.Length > 0)
                        {
                            httpWebRequest.Credentials = new NetworkCredential(domainPX + "\\" + vString._getValueToString(_oSettings._oProxyClient.UserName), vString._getValueToString(_oSettings._oProxyClient.Pass));
                            httpWebRequest.Proxy.Credentials = new NetworkCredential(domainPX + "\\" + vString._getValueToString(_oSettings._oProxyClient.UserName), vString._getValueToString(_oSettings._oProxyClient.Pass));
                        }
                        else
                        {
                            httpWebRequest.Credentials = new NetworkCredential(vString._getValueToString(_oSettings._oProxyClient.UserName), vString._getValueToString(_oSettings._oProxyClient.Pass));
                            httpWebRequest.Proxy.Credentials = new NetworkCredential(vString._getValueToString(_oSettings._oProxyClient.UserName), vString._getValueToString(_oSettings._oProxyClient.Pass));
                        }
                    }
                    #region
                    try
                    {
                        HttpWebRequest httpReq = WebRequest.Create("http://google.com.vn/") as HttpWebRequest;
                        using (WebResponse resp = httpReq.GetResponse()) { using (Stream stream = resp.GetResponseStream()) { using (StreamReader reader = new StreamReader(stream)) { string html = reader.ReadToEnd(); } } }
                    }
                    catch
                    {
                    }
                    #endregion
                    #endregion
                }
            }
            #endregion
            #region
            try
            {
                ServicePointManager.ServerCertificateValidationCallback -= new RemoteCertificateValidationCallback(ValidateServerCertificate);
            }
            catch
            {
            }
            if (sUri.Contains("https:"))
                ServicePointManager.ServerCertificateValidationCallback += new RemoteCertificateValidationCallback(ValidateServerCertificate);
            #endregion
            using (WebClient client = new WebClient())
            {
                client.Headers[HttpRequestHeader.UserAgent] = "YOUR_APP_ID";
                client.Headers[HttpRequestHeader.Accept] = "application/json; charset=UTF-8";
                client.Headers[HttpRequestHeader.ContentType] = "application/json; charset=UTF-8";
                client.Headers[HttpRequestHeader.Authorization] = "Basic " + encoded ?? "";
                client.Encoding = Encoding.UTF8;
                // As in `_putDataConfig`, "GET" sends `sData` as a query string and any other verb
                // sends it as the body.
                if (sMethod == "GET")
                    sOutput = Encoding.UTF8.GetString(client.DownloadData(sUri + "?" + sData));
                else
                    sOutput = client.UploadString(sUri, sMethod, sData);
                if (_oSettings.IsLogFileApi)
                {
                    try
                    {
                        File.WriteAllText(sPath + "\\" + sTimes + "_output.json", sOutput);
                    }
                    catch
                    { }
                }
            }
            #region
            try
            {
            }
            catch
            {
            }
            #endregion
            return sOutput;
        }

        /// <summary>
        /// Calls the remote-signing service in two passes of one loop. The first pass posts the
        /// login and stores its reply. The second reads `token` from that reply and sends the real
        /// request with a bearer header. No Basic credentials, proxy setup or log files are used
        /// here.
        /// </summary>
        public static string _putDataRs(vRemoteSigning _vRemoteSigning, string sMethod, string sNameAPI, string sData)
        {
            string sOutput = "";
            // `url` doubles as the state of the loop: the login address means the first pass, any
            // other value means the second.
            var url = _vRemoteSigning.link_api + "clients/login";
            while(true)
            {
                var httpWebRequest = (HttpWebRequest)WebRequest.Create(url);
                #region
                try
                {
                    ServicePointManager.ServerCertificateValidationCallback -= new RemoteCertificateValidationCallback(ValidateServerCertificate);
                }
                catch
                { }
                // The https check looks at `link_api`, the shared base of both the login and API
                // URLs, so one certificate setting covers both passes.
                if (_vRemoteSigning.link_api.Contains("https:"))
                    ServicePointManager.ServerCertificateValidationCallback += new RemoteCertificateValidationCallback(ValidateServerCertificate);
                #endregion
                using (WebClient client = new WebClient())
                {
                    client.Headers[HttpRequestHeader.UserAgent] = "YOUR_APP_ID";
                    client.Headers[HttpRequestHeader.Accept] = "application/json; charset=UTF-8";
                    client.Headers[HttpRequestHeader.ContentType] = "application/json; charset=UTF-8";
                    client.Encoding = Encoding.UTF8;
                    // The login body is rebuilt on each pass from `username`, `password` and
                    // `rpCode`, but only the first pass sends it.
                    string data = JsonConvert.SerializeObject(new
                    {
                        username = _vRemoteSigning.username,
                        password = _vRemoteSigning.password,
                        rpCode = _vRemoteSigning.rpCode
                    });
                    // First pass: post the credentials, keep the reply in `sOutput`, point `url`
                    // at the API operation, and restart the loop for the second pass with a fresh
                    // `WebClient`.
                    if (url == _vRemoteSigning.link_api + "clients/login")
                    {
                        sOutput = client.UploadString(url, "POST", data);
                        url = _vRemoteSigning.link_api + sNameAPI;
                        continue;
                    }
                    else
                    {
                        // An empty login reply skips the API call, and the method returns "".
                        if (sOutput != "")
                        {
                            dynamic jsonObj = JsonConvert.DeserializeObject(sOutput);
                            // The reply must be JSON with a `token` key. A non-JSON reply makes
                            // `DeserializeObject` throw, and that exception reaches the caller.
                            string token = vString._getValueToString(jsonObj["token"]);
                            // With an empty token the API request is never sent. `sOutput` still
                            // holds the login reply, and that reply is what the method returns.
                            if (token != "")
                            {
                                // The second pass uses a new `WebClient`, so this bearer header is
                                // the only authorization header sent.
                                client.Headers[HttpRequestHeader.Authorization] = "Bearer " + token ?? "";
                                if (sMethod == "GET")
                                    sOutput = Encoding.UTF8.GetString(client.DownloadData(url + "?" + sData));
                                else
                                    sOutput = client.UploadString(url, sMethod, sData);
                            }
                        }
                    }
                }
                // Reached only after the second pass, because the first pass always continues. The
                // loop therefore runs at most twice.
                break;
            }
            #region
            try
            {
            }
            catch
            {

            }
            #endregion
            return sOutput;
        }
        /// <summary>
        /// Certificate callback attached by the request methods above. It accepts a server
        /// certificate only when the policy errors are `None`, so any name, chain or availability
        /// error rejects the connection.
        /// </summary>
        public static bool ValidateServerCertificate(object sender, X509Certificate certificate, X509Chain chain, SslPolicyErrors sslPolicyErrors)
        {
            return sslPolicyErrors == SslPolicyErrors.None;
        }
    }
}
