/*
 * Gets a usable session token for the invoice gateway and writes it into the settings object
 * passed in. It first reads a cached "token;time" value, from the JWT_TOKEN config row when a
 * database is connected or from jwt_token otherwise, and reuses the token while that time is still
 * ahead. Otherwise it signs in, using either the account's own credentials or the seller's tax
 * code, and stores the new token. It also reads and writes the LOCK_ACCOUNT row, where "true"
 * means usable and "false" locks the account. A "false" value, or a lock code from the service,
 * shows an error and restarts the application.
 */
using System;
using System.Linq;
using IXVILIA.LIB.Model;
using IXVILIA.LIB.Admin;
using IXVILIA.LIB.Message;
using System.Windows.Forms;
using IXVILIA.LIB.API.Output;
using Newtonsoft.Json;

namespace IXVILIA.LIB.Library
{
    public partial class vAPI
    {
        private static string _sTokenNoDb = "";

        public static Boolean _checkStatusLogin(objSettings _oProxyClient, objServerConfig oServerConfigAPI, string TransactionCode, string PassSend, ref string Token, ref string Status, ref string Message)
        {
            return false;
        }

        /// <summary>
        /// Returns the same _objSettings instance, with jwt_token set to a token or cleared to "".
        /// When isCheckDatetime is false the cache is ignored and a new sign-in is always made.
        /// sNameAPI exempts the calls dangNhapTaiKhoan, layThongBao and trangThaiNhieuHoaDon from
        /// every lock check.
        /// </summary>
        public static objSettings _getSessionLogin(objSettings _objSettings, bool isShowInputPass, bool isCheckDatetime,string sNameAPI)
        {
            string sSave = "";
            DateTime dateTimeSave = DateTime.Now;
            ConfigModel row = new ConfigModel();
            // There are three sources: a database connection with a name reads the stored row, a
            // connection without a name gives null so a fresh row is built below, and no
            // connection uses the in-memory value kept for the current jwt_token, or the bare
            // jwt_token when this method did not sign it in.
            if (_objSettings._oConnectionType != null && _objSettings._oConnectionType.IsConnectionSuccess)
            {
                if (_objSettings._oConnectionType.DataBaseName != null)
                {
                    row = ConfigModel._loadDataByName(_objSettings, "JWT_TOKEN").FirstOrDefault();
                }
                else
                    row = null;
            
            }
            else
                row = new ConfigModel { C_VALUE = (_sTokenNoDb.StartsWith(_objSettings.jwt_token + ";") ? _sTokenNoDb : _objSettings.jwt_token) };
            // Records whether the token row came from storage; the flag is passed on to
            // ConfigModel._update when the row is saved.
            bool isHasRowSave = true;
            if (row == null)
            {
                isHasRowSave = false;
                row = new ConfigModel()
               {
                   PK_CONFIG = Guid.NewGuid().ToString(),
                   C_NAME = "JWT_TOKEN"
               };
            }
            if (isCheckDatetime)
            {
                sSave = row == null ? "" : vString._getValueToString(row.C_VALUE);
            }
            else
                sSave = "";
            // The value is split at ';'. For "tok;<time>" the first part is the token and is
            // dropped once the time has passed. A value with no ';', such as "tok", is used as it
            // stands with no expiry check.
            if (sSave != "")
            {
                string[] saveArr = sSave.Split(';');
                if (saveArr.Length > 1)
                {
                    sSave = saveArr[0];
                    dateTimeSave = vDateTime._convertToDataTime(saveArr[1]);
                    if (dateTimeSave < DateTime.Now)
                        sSave = "";
                }
            }

            /*Kiem tra tinh trang khoa tai khoan*/
            ConfigModel rowBlockAcc = null;
            if (_objSettings._oConnectionType != null && _objSettings._oConnectionType.IsConnectionSuccess)
            {
                if (_objSettings._oConnectionType.DataBaseName != null)
                    rowBlockAcc = ConfigModel._loadDataByName(_objSettings, "LOCK_ACCOUNT").FirstOrDefault();
            }
            bool isHasRowBlockAcc = true;
            if (rowBlockAcc == null)
            {
                isHasRowBlockAcc = false;
                rowBlockAcc = new ConfigModel();
                rowBlockAcc.PK_CONFIG = Guid.NewGuid().ToString();
                rowBlockAcc.C_NAME = "LOCK_ACCOUNT";
            }
            else
                isHasRowBlockAcc = true;
            // The loop runs once, except when the password is entered again after VE005, which
            // continues it for another sign-in attempt.
            if (sSave == "")
            {
                while (true)
                {
                    string pass_sha256 = "";
                    // The seller path edits oProxySave and its own cloned server config, so the
                    // Url and credentials that _objSettings holds are left as they were.
                    objSettings oProxySave = (objSettings)_objSettings.Clone();

                    if (!_objSettings._oSystemPara.IsLoginBySeller)
                    {
                        var _login = new { username = vString._getValueToString(_objSettings._oServerConfigVan.UserName), password = vString._getValueToString(_objSettings._oServerConfigVan.Pass) };
                        var json_login = JsonConvert.SerializeObject(_login);
                        pass_sha256 = _putDataIVAN(_objSettings, _objSettings._oServerConfigVan, "POST", "dangNhapTaiKhoan", json_login, false);
                    }
                    else
                    {
                        oProxySave._oServerConfigVan = (objServerConfig)_objSettings._oServerConfigVan.Clone();
                        oProxySave._oServerConfigVan.Url = Config.ApiAddressKeKhaiHoaDonV3;
                        oProxySave._oServerConfigVan.UserName = "superadmin";
                        oProxySave._oServerConfigVan.Pass = "<SERVICE_PASSWORD>";
                        string mst_register = vString._getValueToString(oProxySave._oServerConfigHoaDon.UserName);
                        // A 13-character value such as "0123456789001" is sent as
                        // "0123456789-001": ten characters, a dash, then the last three.
                        if (mst_register.Length > 10 && mst_register.Length <= 13)
                        {
                            mst_register = mst_register.Substring(0, 10) + "-" + mst_register.Substring(10);
                        }
                        var _login = new { tax_code = mst_register, username = "superadmin", password = "<SERVICE_PASSWORD>" };
                        var json_login = JsonConvert.SerializeObject(_login);
                        pass_sha256 = _putDataIVAN(oProxySave, oProxySave._oServerConfigVan, "POST", "login", json_login, false);
                    }
                    // An empty response leaves jwt_token unchanged, and the loop ends at the
                    // break.
                    if (pass_sha256 != "")
                    {
                        ApiDangNhapTaiKhoan output = Newtonsoft.Json.JsonConvert.DeserializeObject<ApiDangNhapTaiKhoan>(pass_sha256);
                        if (output != null && output.data != null && output.status == "success")
                        {
                            // The own-account response is read through ApiDangNhapTaiKhoan and
                            // keeps the service's expiration_time with the token.
                            if (!_objSettings._oSystemPara.IsLoginBySeller)
                            {
                                _objSettings.jwt_token = output.data.jwt_token;
                                row.C_VALUE = output.data.jwt_token + ";" + output.data.expiration_time;
                                _objSettings._oServerConfigVan.UserName = vString._getValueToString(_objSettings._oServerConfigVan.UserName);
                                _objSettings._oServerConfigVan.Pass = vString._getValueToString(_objSettings._oServerConfigVan.Pass);
                            }
                            else
                            {
                                // The seller response is read as dynamic JSON from
                                // data.access_token. The stored time is the moment of sign-in, so
                                // a later call that checks the time finds it already past and
                                // signs in again.
                                dynamic data = Newtonsoft.Json.JsonConvert.DeserializeObject(pass_sha256);
                                _objSettings.jwt_token = vString._getValueToString(data["data"]["access_token"]);
                                row.C_VALUE = _objSettings.jwt_token + ";" + System.DateTime.Now.ToString("yyyy-MM-dd HH:mm:ss.fff");
                            }
                            // Nothing is persisted without a named, connected database. In that
                            // case the token and its time are kept only in memory.
                            if (_objSettings._oConnectionType != null && _objSettings._oConnectionType.IsConnectionSuccess && _objSettings._oConnectionType.DataBaseName != null)
                                ConfigModel._update(_objSettings, row, isHasRowSave);
                            else
                                _sTokenNoDb = vString._getValueToString(row.C_VALUE);
                            if (_objSettings._oConnectionType != null && _objSettings._oConnectionType.IsConnectionSuccess && _objSettings._oConnectionType.DataBaseName != null)
                            {
                                //Luu nhung thong tin trong config de tham chieu sang moi truong gui ve (Mobi, PM, ERP,...)
                                ConfigModel rowConfig = ConfigModel._loadDataByName(_objSettings, "CONFIG_ACCOUNT_INFO").FirstOrDefault();
                                if (rowConfig == null)
                                {
                                    isHasRowSave = false;
                                    rowConfig = new ConfigModel()
                                    {
                                        PK_CONFIG = Guid.NewGuid().ToString(),
                                        C_NAME = "CONFIG_ACCOUNT_INFO"
                                    };
                                }
                                else
                                    isHasRowSave = true;
                                // The invoice account's user name and password are stored
                                // Base64-encoded as "user:pass" under CONFIG_ACCOUNT_INFO.
                                rowConfig.C_VALUE = Security._base64Encode(_objSettings._oServerConfigHoaDon.UserName + ":" + _objSettings._oServerConfigHoaDon.Pass);
                                ConfigModel._update(_objSettings, rowConfig, isHasRowSave);
                                // A successful sign-in marks the account usable. This is the value
                                // that the check on the cached-token path compares against
                                // "FALSE".
                                rowBlockAcc.C_VALUE = "true";
                                ConfigModel._update(_objSettings, rowBlockAcc, isHasRowBlockAcc);
                            }
                        }
                        else
                        {
                            // Without isShowInputPass, any failure quietly clears the token, and
                            // the user sees no message or prompt.
                            if (isShowInputPass)
                            {
                                if (output != null && output.code == "VE017")
                                {
                                    // For the three exempt API names, VE017 is ignored and the
                                    // loop breaks with jwt_token unchanged.
                                    if ((sNameAPI != "dangNhapTaiKhoan") && (sNameAPI != "layThongBao") && (sNameAPI != "trangThaiNhieuHoaDon"))
                                    {
                                        // The lock is persisted before the restart so that the
                                        // next start, on the cached-token path, also sees "false"
                                        // and stops again.
                                        rowBlockAcc.C_VALUE = "false";
                                        if (_objSettings._oConnectionType != null && _objSettings._oConnectionType.IsConnectionSuccess)
                                            ConfigModel._update(_objSettings, rowBlockAcc, isHasRowBlockAcc);
                                        Publib._showError("Tài khoản đã bị khóa.", "Thông báo");
                                        _objSettings._khoataikhoan = true;
                                        Application.Restart();
                                    }
                                }
                                else
                                {
                                    if (output != null && vString._getValueToString(output.message).Length > 0)
                                        Publib._showError(output.message, "Thông báo");
                                    //neu yeu cau nhap lai pass, thong bao nhap lai pass
                                    if (vString._getValueToString(output.code) == "VE005")
                                    {
                                        MessageConfirmPass frmInputPass = new MessageConfirmPass(_objSettings);
                                        frmInputPass.ShowDialog();
                                        if (frmInputPass._isOK)
                                        {
                                            _objSettings._oServerConfigVan.Pass = frmInputPass.txtPass.Text;
                                            continue;
                                        }
                                        else
                                            _objSettings.jwt_token = "";
                                    }
                                }
                            }
                            else
                            {
                                _objSettings.jwt_token = "";
                            }

                        }                  
                    }
                    break;
                }
            }
            else
            {

                // The cached token is reused without contacting the service.
                _objSettings.jwt_token = sSave;
                if ((sNameAPI != "dangNhapTaiKhoan") && (sNameAPI != "trangThaiNhieuHoaDon") && (sNameAPI != "layThongBao"))
                {
                    //Neu chua co config LOCK_ACCOUNT
                    if (!isHasRowBlockAcc)
                    {
                        rowBlockAcc.C_VALUE = "true";
                        if (_objSettings._oConnectionType != null && _objSettings._oConnectionType.IsConnectionSuccess)
                            ConfigModel._update(_objSettings, rowBlockAcc, isHasRowBlockAcc);
                    }
                    else
                    {
                        // The ToUpper comparison makes any case of "false" count as locked, and
                        // the application restarts even though a valid token is cached.
                        if (vString._getValueToString(rowBlockAcc.C_VALUE).ToUpper() == "FALSE")
                        {
                            Publib._showError("Tài khoản đã bị khóa.", "Thông báo");
                            _objSettings._khoataikhoan = true;
                            Application.Restart();
                        }
                    }
                }
            }
            // The caller receives the object it passed in, which has been changed in place.
            return _objSettings;
        }
    }
}
