/*
 * Holds the mail server settings and the last composed notification, and sends e-invoice notices
 * with them. `_getConfigEmail` reads the stored `CONFIG_EMAIL` entry as XML, and `_update` writes
 * it back, inserting the entry when none exists. `_sendMail` works from the shared
 * `_objSettings._oConfigEmail`. It builds an SMTP client, finds the seller's details, fills the
 * base64 HTML template and writes the sender, recipient, subject and body back into that shared
 * object. It then either sends by SMTP or hands the whole object to `sendEmail`, which posts it as
 * JSON to the remote API. Failures come back as a message string or a false result rather than as
 * exceptions.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using System.Xml;
using IXVILIA.LIB.Admin;
using IXVILIA.LIB.Library;
using Newtonsoft.Json;

namespace IXVILIA.LIB.Model
{
    /// <summary>
    /// Every member is a `bool` or `string`, so the `MemberwiseClone` in `Clone` yields a copy
    /// whose later property changes do not reach the original.
    /// </summary>
    public class objConfigEmail : ICloneable
    {
        public bool IsConigEmail { get; set; }

        public bool IsSendFromApi { get; set; }

        public string MailServerType { get; set; }

        public string Smtp { get; set; }

        public string Port { get; set; }

        public bool IsSsl { get; set; }

        public string EmailSend { get; set; }

        public string EmailTo { get; set; }

        public string DisplayName { get; set; }

        public string Subject { get; set; }

        public string Body { get; set; }

        public bool IsAuthentication { get; set; }

        public string Username { get; set; }

        public string PassEmail { get; set; }

        public bool IsUsedAddressReportEcloud { get; set; }

        public string AddressReportEcloud { get; set; }

        public bool IsEmailSynEcloud { get; set; }

        public string FormType { get; set; }

        public string FormTypeContent { get; set; }

        /// <summary>
        /// Serializes every property of `_objConfigEmail`, including `PassEmail` and the composed
        /// `Subject`, `Body` and `EmailTo`, as the request body. It returns true only when the API
        /// answers with status "success"; otherwise `message` receives the API's message.
        /// </summary>
        public static bool sendEmail(objSettings _objSettings, objConfigEmail _objConfigEmail, ref string message)
        {
            string json = JsonConvert.SerializeObject(_objConfigEmail);

            //Tạo url trả về

            objSettings _oSettingCallApi = (objSettings)_objSettings.Clone();

            // A fresh clone of the server config is assigned before its `Url` and credentials are
            // overwritten, so the caller's `_oServerConfigHoaDon` keeps its own values.
            _oSettingCallApi._oServerConfigHoaDon = (objServerConfig)_objSettings._oServerConfigHoaDon.Clone();
            _oSettingCallApi._oServerConfigHoaDon.Url = _objSettings._oSystemPara.AddressPortE;
            _oSettingCallApi._oServerConfigHoaDon.UserName = Config.UserNameAuthorizationApi;
            _oSettingCallApi._oServerConfigHoaDon.Pass = Config.PassAuthorizationApi;
            //Thực hiện gửi email
            var jsonReturn = vAPI._putData(_oSettingCallApi, "POST", "efyvn_sendMail", json, false);

            vAPI.OutputData.dataOut obj = JsonConvert.DeserializeObject<vAPI.OutputData.dataOut>(jsonReturn);

            if (obj.status == "success")
            {
                return true;
            }

            // On success `message` is left as the caller passed it, which `_sendMail` relies on to
            // return an empty string.
            message = obj.message;

            return false;
        }

        public object Clone()
        {
            return this.MemberwiseClone();
        }

        /// <summary>
        /// A null list gives an empty list rather than null, and each element is a separate shallow
        /// copy.
        /// </summary>
        public static List<objConfigEmail> _cloneList(List<objConfigEmail> lst)
        {
            List<objConfigEmail> lstRes = new List<objConfigEmail>();
            if (lst != null)
            {
                foreach (objConfigEmail _objConfigEmail in lst)
                {
                    lstRes.Add((objConfigEmail)_objConfigEmail.Clone());
                }
            }
            return lstRes;
        }

        /// <summary>
        /// Only the first stored `CONFIG_EMAIL` entry is read. A missing entry and any failure
        /// while loading or parsing both return null, so callers cannot tell them apart.
        /// </summary>
        public static objConfigEmail _getConfigEmail(objSettings _objSettings)
        {
            try
            {
                objConfigEmail _objConfigEmail = new objConfigEmail();
                List<ConfigModel> _lstConfigModel = ConfigModel._loadDataByName(_objSettings, "CONFIG_EMAIL");
                if (_lstConfigModel != null && _lstConfigModel.Count > 0)
                {
                    ConfigModel _objConfigModel = _lstConfigModel[0];
                    _objConfigEmail = Xml._createObjByXML(_objConfigModel.C_VALUE, new objConfigEmail());
                }
                else
                    return null;
                return _objConfigEmail;
            }
            catch
            {
                return null;
            }
        }

        public static String _sendMail(objSettings _objSettings, InvoiceModel _obj)
        {
            System.Net.Mail.SmtpClient mailClient = null;
            System.Net.Mail.MailMessage mail = null;
            try
            {
                String strEmailSend = vString._getValueToString(_objSettings._oConfigEmail.EmailSend);
                if (_objSettings._oConfigEmail.IsAuthentication)
                    strEmailSend = vString._getValueToString(_objSettings._oConfigEmail.Username);

                // The port string goes through `NumberUtils._attemptConvertInt`, the stored
                // password is decrypted only here, and `Timeout` is in milliseconds, so 100000
                // allows 100 seconds per send.
                mailClient =
                   new System.Net.Mail.SmtpClient
                   {
                       Port = NumberUtils._attemptConvertInt(_objSettings._oConfigEmail.Port),
                       Host = _objSettings._oConfigEmail.Smtp,
                       EnableSsl = _objSettings._oConfigEmail.IsSsl,
                       Timeout = 100000,
                       DeliveryMethod = System.Net.Mail.SmtpDeliveryMethod.Network,
                       UseDefaultCredentials = false,
                       Credentials = new System.Net.NetworkCredential(strEmailSend, Security._decrypt(_objSettings._oConfigEmail.PassEmail, true))
                   };

                // Written back into the shared config so the From address below and the JSON
                // posted in API mode carry the same sender as the credentials.
                _objSettings._oConfigEmail.EmailSend = strEmailSend;

                String DonViTienTe = " đ";
                // Number of decimal places for the total, taken from the invoice's decimal
                // structure for the `TONG_TIEN` field and its currency.
                int soldeci = Publib._formatTypeMoney(vString._getValueToString(_obj.C_STRUCTURE_DECIMAL), "TONG_TIEN", _objSettings, _obj.C_MONEY_TYPE);

                // The system's comma flag picks the display culture: en-US when set, vi-VN
                // otherwise.
                string cultureCode = _objSettings._oSystemPara.DecimalSymbolComma ? "en-US" : "vi-VN";
                String strTongTien = ConvertObject._convertDecimalDisplayInvoice(cultureCode, NumberUtils._attemptConvertDecimal(_obj.C_TOTAL_PAYMENT), soldeci);

                // An empty or "VND" currency keeps the " đ" suffix. Any other code replaces it and
                // is appended with no space, so a USD total ends in "USD" directly after the
                // digits.
                if (vString._getValueToString(_obj.C_MONEY_TYPE) != "" && vString._getValueToString(_obj.C_MONEY_TYPE) != "VND")
                {
                    DonViTienTe = _obj.C_MONEY_TYPE;
                }
                strTongTien += DonViTienTe;

                String CompanyInfo = vString._getValueToString(_obj.C_UNIT_INFO);
                // When the invoice carries no seller block, the seller info comes from the form
                // type linked through the invoice's form release. If either lookup finds nothing,
                // it stays empty.
                if (CompanyInfo == "")
                {
                    FormReleaseModel _objFormRelease = FormReleaseModel._loadDataById(_objSettings, _obj.FK_FORM_RELEASE);

                    if (_objFormRelease != null)
                    {
                        FormTypeModel _objFormType = FormTypeModel._loadDataByTPPH(_objSettings, _objFormRelease);

                        if (_objFormType != null)
                        {
                            CompanyInfo = _objFormType.C_UNIT_INFO;
                        }
                    }
                }

                // With no seller info found at all, no mail is sent and a fixed notice string is
                // returned instead.
                if (CompanyInfo != "")
                {
                    UnitModel objCompanyInfo = new UnitModel();
                    // Seller info is first parsed as an XML list, keeping the first unit. If that
                    // throws, it is read as JSON with snake_case keys such as `tax_code` and
                    // `business_address`.
                    try
                    {
                        if (vString._getValueToString(CompanyInfo) != "")
                            objCompanyInfo = Xml._createListObject<UnitModel>(CompanyInfo, new UnitModel(), Xml._pathRootXml).FirstOrDefault();

                    }
                    catch
                    {
                        dynamic data = JsonConvert.DeserializeObject(CompanyInfo);
                        objCompanyInfo.C_NAME = vString._getValueToString(data["name"]);
                        objCompanyInfo.C_TAX_CODE = vString._getValueToString(data["tax_code"]);
                        objCompanyInfo.C_ADRESS = vString._getValueToString(data["business_address"]);
                        objCompanyInfo.C_PHONE = vString._getValueToString(data["phone"]);
                        objCompanyInfo.C_MOBILE = vString._getValueToString(data["phone"]);
                        objCompanyInfo.C_EMAIL = vString._getValueToString(data["company_email"]);
                        objCompanyInfo.C_FAX = vString._getValueToString(data["fax"]);
                        objCompanyInfo.C_WEBSITE = vString._getValueToString(data["website"]);
                        objCompanyInfo.C_BANK_NAME = vString._getValueToString(data["bank_name"]);
                        objCompanyInfo.C_ACCOUNT_BANK = vString._getValueToString(data["bank_account_number"]);

                    }
                    // The template is stored base64-encoded in `FormTypeContent` and decoded here
                    // before placeholders are replaced.
                    String html = Security._base64Decode(_objSettings._oConfigEmail.FormTypeContent);

                    // Every placeholder value is HTML-encoded except the dates, which are
                    // formatted as dd/MM/yyyy. Both date placeholders get the invoice date. The
                    // buyer name falls back to the contact name when the customer name is empty.
                    html = html.Replace("[BEN_MUA]", System.Net.WebUtility.HtmlEncode(vString._getValueToString(_obj.C_CUSTOMER_NAME) != "" ? _obj.C_CUSTOMER_NAME : _obj.C_CONTACT_NAME))
                               .Replace("[MST_BEN_MUA]", System.Net.WebUtility.HtmlEncode(_obj.C_TAX_CODE))
                               .Replace("[BEN_BAN]", System.Net.WebUtility.HtmlEncode(objCompanyInfo.C_NAME))
                               .Replace("[MST_BEN_BAN]", System.Net.WebUtility.HtmlEncode(objCompanyInfo.C_TAX_CODE))
                               .Replace("[NGAY_MUA]", _obj.C_INVOICE_DATE.Value.ToString("dd/MM/yyyy"))
                               .Replace("[NGAY_HOA_DON]", _obj.C_INVOICE_DATE.Value.ToString("dd/MM/yyyy"))
                               .Replace("[SO_HOA_DON]", System.Net.WebUtility.HtmlEncode(InvoiceModel._replaceSoHoaDon(_obj.C_INVOICE_NUMBER)))
                               .Replace("[TIEN_THANH_TOAN]", System.Net.WebUtility.HtmlEncode(strTongTien))
                               .Replace("[MA_TRA_CUU]", System.Net.WebUtility.HtmlEncode(_obj.C_VERIFY_INVOICE_CODE))
                               .Replace("[SO_DON_VAN]", System.Net.WebUtility.HtmlEncode(_obj.C_TRANSPORT_NUMBER))
                               .Replace("[SDT_LIEN_HE]", System.Net.WebUtility.HtmlEncode(objCompanyInfo.C_MOBILE))
                               ;

                    // `DisplayName`, `EmailTo`, `Subject` and `Body` are stored on the shared
                    // config because that object is the payload `sendEmail` posts in API mode.
                    _objSettings._oConfigEmail.DisplayName = objCompanyInfo.C_NAME;

                    System.Net.Mail.MailAddress fromAddress = new System.Net.Mail.MailAddress(vString._getValueToString(_objSettings._oConfigEmail.EmailSend), objCompanyInfo.C_NAME);
                    System.Net.Mail.MailAddress toAddress = new System.Net.Mail.MailAddress(_obj.C_CONTACT_EMAIL);
                    _objSettings._oConfigEmail.EmailTo = _obj.C_CONTACT_EMAIL;

                    mail = new System.Net.Mail.MailMessage(fromAddress, toAddress);
                    _objSettings._oConfigEmail.Subject = "Thông báo V/v gửi hóa đơn điện tử, số hóa đơn: " + InvoiceModel._replaceSoHoaDon(_obj.C_INVOICE_NUMBER) + " (" + _obj.C_INVOICE_DATE.Value.ToString("dd/MM/yyyy") + ")";

                    mail.Subject = "Thông báo V/v gửi hóa đơn điện tử, số hóa đơn: " + InvoiceModel._replaceSoHoaDon(_obj.C_INVOICE_NUMBER) + " (" + _obj.C_INVOICE_DATE.Value.ToString("dd/MM/yyyy") + ")";
                    mail.Body = html;
                    _objSettings._oConfigEmail.Body = html;
                    mail.BodyEncoding = Encoding.UTF8;
                    mail.IsBodyHtml = true;
                    // Asks the server for a delivery notice only when delivery fails.
                    mail.DeliveryNotificationOptions = System.Net.Mail.DeliveryNotificationOptions.OnFailure;

                    // In API mode the SMTP client is never used. The result is `sendEmail`'s
                    // message, which stays empty on success because it starts as "".
                    if (_objSettings._oConfigEmail.IsSendFromApi)
                    {
                        string message = "";

                        sendEmail(_objSettings, _objSettings._oConfigEmail, ref message);
                        return message;
                    }
                    mailClient.Send(mail);
                }
                else
                    return "Thông báo phát hành hoặc mẫu hóa đơn không tồn tại";
                // An empty string signals success to the caller.
                return "";
            }
            catch (Exception ex)
            {
                // Any exception, including a malformed address or an SMTP failure, is returned as
                // its full text rather than thrown.
                return ex.ToString();
            }
            finally
            {
                if (mail != null) mail.Dispose();
                if (mailClient != null) mailClient.Dispose();
            }
        }

        public static bool _update(objSettings _objSettings, objConfigEmail objConfigEmail)
        {
            bool ret = false;

            List<objSettings> _lstSettings = new List<objSettings>();
            _lstSettings.Add(_objSettings);


            // The whole object is serialized to XML, and its inner XML becomes the stored
            // `C_VALUE`.
            XmlDocument _xmlDocument = IXVILIA.LIB.Library.Xml._createXML<objConfigEmail>(objConfigEmail);


            String C_VALUE = _xmlDocument.InnerXml;

            // Works as an upsert on the entry named `CONFIG_EMAIL`, using the first match when
            // several exist.
            ConfigModel _objConfigModel = ConfigModel._loadDataByName(_objSettings, "CONFIG_EMAIL").FirstOrDefault();
            if (_objConfigModel == null)
            {
                _objConfigModel = new ConfigModel();
                // A new entry gets a fresh GUID key and is tied to the invoice server's user name,
                // or to an empty account when no server config is set.
                _objConfigModel.PK_CONFIG = Guid.NewGuid().ToString();
                _objConfigModel.FK_ACCOUNT = vString._getValueToString(_objSettings._oServerConfigHoaDon != null ? _objSettings._oServerConfigHoaDon.UserName : "");
                _objConfigModel.C_NAME = "CONFIG_EMAIL";
                _objConfigModel.C_VALUE = C_VALUE;
                _objConfigModel.C_DEFAULT = "";
                _objConfigModel.C_EXPAND = "";

                // The flag passed to `ConfigModel._update` is false for a newly built entry and
                // true when an existing one is overwritten; the result is returned as is.
                ret = ConfigModel._update(_objSettings, _objConfigModel, false);
            }
            else
            {
                _objConfigModel.C_VALUE = C_VALUE;

                ret = ConfigModel._update(_objSettings, _objConfigModel, true);
            }
            return ret;
        }
    }
}
