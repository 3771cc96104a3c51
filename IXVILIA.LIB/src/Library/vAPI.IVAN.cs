/*
 * Signs a seller in by sending the username and password as JSON through _putDataIVAN on a cloned
 * settings object, then reads the JSON reply. On a "success" status it writes the id, name and
 * token into the UserModel passed in and returns that same object. Any other status, an empty
 * reply or an exception gives null, and exceptions are first shown through Publib._showError.
 */
using System;
using IXVILIA.LIB.Model;
using Newtonsoft.Json;

namespace IXVILIA.LIB.Library
{
    public partial class vAPI
    {
        public static UserModel _dangNhapTaiKhoanSeller(objSettings _objSettings, UserModel _oUserModel)
        {
            try
            {
                // The request is built from the clone, not from the caller's settings object.
                objSettings _oSettingServVan = (objSettings)_objSettings.Clone();
                string sFormat = JsonConvert.SerializeObject(new
                {
                    username = vString._getValueToString(_oUserModel.C_USER_NAME),
                    password = vString._getValueToString(_oUserModel.C_PASSWORD)
                });
                string sJsonResult = _putDataIVAN(_oSettingServVan, _oSettingServVan._oServerConfigVan, "POST", "dangNhapTaiKhoanSeller", sFormat, false);
                if (sJsonResult != "")
                {
                    dynamic objInfo = JsonConvert.DeserializeObject(sJsonResult);
                    string status = vString._getValueToString(objInfo["status"]);
                    if (status == "success")
                    {
                        string _pkUser = "";
                        if (objInfo["data"] != null && objInfo["data"]["user_info"] != null)
                        {
                            _pkUser = vString._getValueToString(objInfo["data"]["user_info"]["id"]);
                        }
                        // If data or user_info is missing, PK_USER is set to an empty string.
                        _oUserModel.PK_USER = _pkUser;
                        _oUserModel.C_NAME = (objInfo["data"] != null && objInfo["data"]["user_info"] != null) ? vString._getValueToString(objInfo["data"]["user_info"]["name"]) : "";
                        if (objInfo["data"] != null && objInfo["data"]["jwt_token"] != null)
                        {
                            // The token goes into C_NOTE. If the reply has none, C_NOTE keeps its
                            // earlier value.
                            _oUserModel.C_NOTE = vString._getValueToString(objInfo["data"]["jwt_token"]);
                        }
                        return _oUserModel;
                    }
                    else
                    {
                        return null;
                    }
                }
                return null;
            }
            catch (Exception ex)
            {
                Publib._showError(ex);
                return null;
            }
        }
    }
}
