/*
 * Signs in to a remote API and stores the returned token and account details in local
 * configuration. It loops until it gets a definitive result. One branch posts the invoice-server
 * username and password to "dangNhapTaiKhoan"; the other, chosen by IsLoginBySeller, posts a fixed
 * key pair and a reformatted account name to "login" on an admin-configured URL. On success it
 * writes the JWT_TOKEN, CONFIG_ACCOUNT_INFO and LOCK_ACCOUNT config rows and clears the
 * _khoataikhoan flag. On failure in interactive mode it may mark the account locked, or ask for a
 * new password and retry.
 */
using System;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;
using IXVILIA.LIB.API;
using IXVILIA.LIB.Model;
using IXVILIA.LIB.API.Output;

namespace IXVILIA.LIB.Library
{
    public partial class vAPI
    {
        /// <summary>
        /// Returns the deserialized response, or null if the server returns an empty string or any
        /// exception is thrown. The caller's _objSettings is changed in place: jwt_token,
        /// _khoataikhoan and, after a password prompt, the invoice-server password.
        /// </summary>
        public static ApiDangNhapTaiKhoan _dangNhapTaiKhoan(objSettings _objSettings, bool isShowInputPass)
        {
            try
            {
                // A separate clone carries the token and the re-entered password across loop
                // iterations. Writes to it do not touch the caller's settings until the token is
                // copied back.
                objSettings objSettingsVan = (objSettings)_objSettings.Clone();
                ApiDangNhapTaiKhoan _objectResult = null;
               
                // The loop exits by returning a result, by returning null on an empty response, or
                // by break when the account is locked or the password prompt is cancelled. It
                // repeats only through the continue after a new password is accepted.
                while (true)
                {
                    string _result = "";
                    // Re-cloned on every pass, so seller-mode changes to its Van server config
                    // never build up across retries.
                    objSettings objForLogin = (objSettings)_objSettings.Clone();
                    if (!_objSettings._oSystemPara.IsLoginBySeller)
                    {
                        var postData = JsonConvert.SerializeObject(new
                        {
                            username = vString._getValueToString(_objSettings._oServerConfigHoaDon.UserName),
                            password = vString._getValueToString(_objSettings._oServerConfigHoaDon.Pass)
                        });
                        // The credentials are read from _objSettings on each pass. A password
                        // entered at the prompt, which is also written into _objSettings, is
                        // therefore used on the retry.
                        _result = _putDataIVAN(objSettingsVan, objSettingsVan._oServerConfigVan, "POST", "dangNhapTaiKhoan", postData, false);
                    }
                    else
                    {
                        // The Van config is cloned before the URL and credentials are overwritten,
                        // so the shared server config in _objSettings stays unchanged.
                        objForLogin._oServerConfigVan = (objServerConfig)_objSettings._oServerConfigVan.Clone();
                        objForLogin._oServerConfigVan.Url = Admin.Config.ApiAddressKeKhaiHoaDonV3;
                        objForLogin._oServerConfigVan.UserName = "superadmin";
                        objForLogin._oServerConfigVan.Pass = "YOUR_CODE_VERIFIER";

                        string accountName = vString._getValueToString(objForLogin._oServerConfigHoaDon.UserName);
                        // Names of 11 to 13 characters get a hyphen after the tenth character. For
                        // example, "0123456789001" becomes "0123456789-001" and "01234567891"
                        // becomes "0123456789-1". Names of 10 or fewer, or more than 13, are sent
                        // as they are.
                        if (accountName.Length > 10 && accountName.Length <= 13)
                        {
                            accountName = accountName.Substring(0, 10) + "-" + accountName.Substring(10);
                        }

                        var postData = JsonConvert.SerializeObject(new
                        {
                            account = accountName,
                            key_super = "superadmin",
                            code_verifier = "YOUR_CODE_VERIFIER"
                        });
                        _result = _putDataIVAN(objForLogin, objForLogin._oServerConfigVan, "POST", "login", postData, false);
                    }


                    // An empty response skips all config updates and returns null at once, without
                    // prompting for a password.
                    if (_result != "")
                    {
                        _objectResult = JsonConvert.DeserializeObject<ApiDangNhapTaiKhoan>(_result);
                        // Success also needs the connection to be flagged as successful. A valid
                        // response received while that flag is false goes to the failure branch.
                        if (_objectResult != null && _objectResult.data != null && _objectResult.status == "success" && _objSettings._oConnectionType.IsConnectionSuccess)
                        {
                            ConfigModel oConfigModel = new ConfigModel { C_NAME = "JWT_TOKEN" };
                            if (!_objSettings._oSystemPara.IsLoginBySeller)
                            {
                                objSettingsVan.jwt_token = _objectResult.data.jwt_token;
                                objSettingsVan._oServerConfigVan.UserName = vString._getValueToString(objSettingsVan._oServerConfigVan.UserName);
                                objSettingsVan._oServerConfigVan.Pass = vString._getValueToString(objSettingsVan._oServerConfigVan.Pass);
                                // Stored as "token;expiration_time" from the response.
                                oConfigModel.C_VALUE = _objectResult.data.jwt_token + ";" + _objectResult.data.expiration_time;
                            }
                            else
                            {
                                // Seller-mode responses are read dynamically because the token is
                                // under data.access_token and the account fields under
                                // data.account, rather than in the typed data.jwt_token.
                                dynamic _objectData = JsonConvert.DeserializeObject(_result);

                                objSettingsVan.jwt_token = vString._getValueToString(_objectData["data"]["access_token"]);
                                // No expiry is read in this mode, so the current local time is
                                // stored after the semicolon in its place.
                                oConfigModel.C_VALUE = objSettingsVan.jwt_token + ";" + DateTime.Now.ToString("yyyy-MM-dd HH:mm:ss.fff");

                                // An active record and a unit record are created only if none
                                // exist yet for this username. Existing rows are left unchanged by
                                // a later login.
                                ActiveModel oActive = ActiveModel._loadDataByUsername(objForLogin);
                                if (oActive == null)
                                {
                                    oActive = new ActiveModel { PK_ACTIVE = Guid.NewGuid().ToString(), C_TRANSACTION_CODE = objForLogin._oServerConfigHoaDon.UserName, FK_ACCOUNT = objForLogin._oServerConfigHoaDon.UserName, C_ACTIVE_DATE = "", C_TO_DATE = "" };
                                    ActiveModel._update(objForLogin, oActive, false);
                                }

                                UnitModel _objUnitModel = UnitModel._loadDataByUsername(objForLogin, objForLogin._oServerConfigHoaDon.UserName);
                                if (_objUnitModel == null)
                                {
                                    _objUnitModel = new UnitModel
                                    {
                                        PK_UNIT = Guid.NewGuid().ToString(),
                                        FK_ACCOUNT = vString._getValueToString(_objectData["data"]["account"]["id"]),
                                        C_USER_NAME = objForLogin._oServerConfigHoaDon.UserName,
                                        C_TAX_CODE = vString._getValueToString(_objectData["data"]["account"]["tax_code"]),
                                        C_NAME = vString._getValueToString(_objectData["data"]["account"]["name"]),
                                        C_GROUP_UNIT_CODE = vString._getValueToString(_objectData["data"]["account"]["account_type"]),
                                        C_PROVINCE_CODE = vString._getValueToString(_objectData["data"]["account"]["tax_province_code"]),
                                        C_DISTRICTS_CODE = vString._getValueToString(_objectData["data"]["account"]["tax_district_code"]),
                                        C_ADRESS = vString._getValueToString(_objectData["data"]["account"]["business_address"]),
                                        C_TRANSITION_ADRESS = vString._getValueToString(_objectData["data"]["account"]["transaction_address"]),
                                        C_PHONE = vString._getValueToString(_objectData["data"]["account"]["phone"]),
                                        C_EMAIL = vString._getValueToString(_objectData["data"]["account"]["email"]),
                                        C_FAX = vString._getValueToString(_objectData["data"]["account"]["fax"]),
                                        C_WEBSITE = vString._getValueToString(_objectData["data"]["account"]["website"]),
                                        C_REPLICENTATIVE = vString._getValueToString(_objectData["data"]["account"]["surrogate_name"]),
                                        C_POSITION = vString._getValueToString(_objectData["data"]["account"]["surrogate_position"]),
                                        C_CONTACT_NAME = vString._getValueToString(_objectData["data"]["account"]["contact_person_name"]),
                                        C_METHOD_CODE = vString._getValueToString(_objectData["data"]["account"]["company_type"]),
                                        C_SERVICE_PACKAGE_CODE = vString._getValueToString(_objectData["data"]["account"]["package_code"]),
                                        C_TYPE_PAY = vString._getValueToString(_objectData["data"]["account"]["payment_type"]),
                                        C_STATUS = vString._getValueToString(_objectData["data"]["account"]["status"]),
                                        C_BANK_NAME = vString._getValueToString(_objectData["data"]["account"]["bank_name"]),
                                        C_ACCOUNT_BANK = vString._getValueToString(_objectData["data"]["account"]["bank_account_number"]),
                                        C_REPORT_PERIOD = vString._getValueToString(_objectData["data"]["account"]["report_period"])

                                    };
                                    // Missing JSON fields are converted through _getValueToString
                                    // before being saved.
                                    UnitModel._update(objForLogin, _objUnitModel, false);
                                }



                            }
                            // Only the token is copied back to the caller's settings. The Van
                            // config changes in objSettingsVan stay on the clone.
                            _objSettings.jwt_token = objSettingsVan.jwt_token;
                            ConfigModel._updateByName(objSettingsVan, oConfigModel);
                            // Saves "username:password" of the invoice server, Base64-encoded,
                            // under CONFIG_ACCOUNT_INFO.
                            ConfigModel oConfigModelAccountInfo = new ConfigModel { C_NAME = "CONFIG_ACCOUNT_INFO", C_VALUE = Security._base64Encode(_objSettings._oServerConfigHoaDon.UserName + ":" + _objSettings._oServerConfigHoaDon.Pass) };
                            ConfigModel._updateByName(objSettingsVan, oConfigModelAccountInfo);

                            // On success LOCK_ACCOUNT is written as "true", and the VE017 branch
                            // below writes "false"; both in-memory _khoataikhoan flags are then
                            // cleared.
                            ConfigModel oConfigModelLockAccount = new ConfigModel { C_NAME = "LOCK_ACCOUNT", C_VALUE = "true" };
                            ConfigModel._updateByName(_objSettings, oConfigModelLockAccount);
                            objSettingsVan._khoataikhoan = false;
                            _objSettings._khoataikhoan = false;

                        }
                        else
                        {
                            // Prompting happens only in interactive mode with a successful
                            // connection. Otherwise the clone's token is cleared and the failed
                            // response is returned without retrying.
                            if (isShowInputPass && _objSettings._oConnectionType.IsConnectionSuccess)
                            {
                                ///Kiểm tra tài khoản bị khóa hay chưa
                                ConfigModel _objConfigModelLockAccount = new ConfigModel { C_NAME = "LOCK_ACCOUNT" };
                                // Response code "VE017" is handled as a locked account. It shows
                                // "Account has been locked." (in Vietnamese), sets _khoataikhoan,
                                // and leaves the loop with that response.
                                if (_objectResult != null && _objectResult.code == "VE017")
                                {
                                    _objConfigModelLockAccount.C_VALUE = "false";
                                    ConfigModel._updateByName(_objSettings, _objConfigModelLockAccount);
                                    Publib._showError("Tài khoản đã bị khóa.", "Thông báo");
                                    _objSettings._khoataikhoan = true;
                                    break;
                                }
                                // Any non-empty server message is shown first, and then the
                                // password dialog always opens.
                                if (_objectResult != null && vString._getValueToString(_objectResult.message).Length > 0) Publib._showError(_objectResult.message, "Thông báo");
                                {

                                    //Nhập mật khẩu cấp phép lại để kết nối
                                    Message.MessageConfirmPass _objMessageConfirmPass = new Message.MessageConfirmPass(objSettingsVan);
                                    // The dialog is modal, so the loop blocks until the user
                                    // confirms or cancels.
                                    _objMessageConfirmPass.ShowDialog();
                                    if (_objMessageConfirmPass._isOK)
                                    {
                                        // The new password goes both into the clone's Van config
                                        // and into the caller's invoice-server config, which the
                                        // next non-seller request reads.
                                        objSettingsVan._oServerConfigVan.Pass = _objSettings._oServerConfigHoaDon.Pass = _objMessageConfirmPass.txtPass.Text;
                                    }
                                    else
                                    {
                                        // A cancelled prompt exits the loop, so the method returns
                                        // the failed response.
                                        break;
                                    }
                                }

                                // Retries the sign-in with the new password.
                                continue;
                            }
                            else
                            {
                                objSettingsVan.jwt_token = "";

                            }
                        }
                        
                        // Reached after a success or a non-interactive failure. A failed, non-null
                        // response is returned as-is, so callers must check its status themselves.
                        return _objectResult;
                    }
                    else return null;
                }
                // Reached only through a break: either a locked account or a cancelled password
                // prompt.
                return _objectResult;
            }
            catch (Exception ex)
            {
                // Errors such as malformed JSON or missing JSON paths in seller mode are shown to
                // the user, not rethrown.
                Publib._showError(ex);
                return null;

            }
        }
    }
}
