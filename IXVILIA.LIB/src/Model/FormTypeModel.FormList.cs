/*
 * Fetches a company's invoice templates from the electronic-invoice service and returns them as
 * FormTypeOutput.formtype records. The system parameter IsLoginBySeller picks the call: either a
 * GET to the templates endpoint on the ApiAddressKeKhaiHoaDonV3 address with fixed credentials, or
 * a POST to layDanhSachMauHoaDon carrying the unit's tax code. Both replies are first read as a
 * FormTypeOutput for status and data. The tax-code reply's list is returned as it is, while the
 * templates reply is walked item by item and its fields are renamed into records. On failure the
 * service's message is passed back through the ref parameter.
 */
using System;
using System.Collections.Generic;
using IXVILIA.LIB.Database.MySql;
using IXVILIA.LIB.API.Output;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;
using IXVILIA.LIB.Admin;
using IXVILIA.LIB.Library;

namespace IXVILIA.LIB.Model
{
    public partial class FormTypeModel : mysql_t_ihd_form_type,ICloneable
    {
        /// <summary>
        /// Returns an empty list both when the reply is blank and when the status is not success;
        /// only the second case writes _message, so callers cannot tell the two apart by the list
        /// alone.
        /// </summary>
        public static List<FormTypeOutput.formtype> _layDanhSachMauHoaDon(objSettings _objSettings, UnitModel _oUnitModel, bool _isLogin, ref string _message)
        {
            List<FormTypeOutput.formtype> lstFrm_ = new List<FormTypeOutput.formtype>();
            // The branches below change the server config on this copy, not on the caller's
            // settings object.
            objSettings oSettings = (objSettings)_objSettings.Clone();
            string Pram_Post = "";
            string resultPost = "";

            if (oSettings._oSystemPara.IsLoginBySeller)
            {
                // The config gets its own clone before Url and the credentials are replaced, so
                // these edits do not reach the object that _objSettings holds.
                oSettings._oServerConfigVan = (objServerConfig)_objSettings._oServerConfigVan.Clone();
                oSettings._oServerConfigVan.Url = Config.ApiAddressKeKhaiHoaDonV3;
                oSettings._oServerConfigVan.UserName = "superadmin";
                oSettings._oServerConfigVan.Pass = "<PASSWORD_HASH>";
                // The options[raw_file]=1 query asks for each template's raw_file, which is mapped
                // to form_file further down.
                resultPost = vAPI._putDataIVAN(oSettings, oSettings._oServerConfigVan, "GET", "templates", "options[raw_file]=1", _isLogin);
            }
            else
            {
                Pram_Post = JsonConvert.SerializeObject(new
                {
                    data = new
                    {
                        tax_code = vString._getValueToString(_oUnitModel.C_TAX_CODE)
                    }
                });
                resultPost = vAPI._putDataIVAN(oSettings, oSettings._oServerConfigVan, "POST", "layDanhSachMauHoaDon", Pram_Post, _isLogin);
            }

            // A null or empty reply skips parsing entirely and leaves _message as the caller
            // passed it.
            if (vString._getValueToString(resultPost) != "")
            {
                FormTypeOutput objRootAPI_ = JsonConvert.DeserializeObject<FormTypeOutput>(resultPost);
                // Both checks must pass; a success reply without data is handled as a failure.
                if (objRootAPI_.status == "success" && objRootAPI_.data != null)
                {
                    // Only the tax-code reply matches FormTypeOutput's list_invoice_form shape.
                    // The templates reply keeps its items under data.templates, so it is parsed a
                    // second time below.
                    if (!oSettings._oSystemPara.IsLoginBySeller)
                        lstFrm_ = objRootAPI_.data.list_invoice_form;
                    else
                    {
                        var result = JsonConvert.DeserializeObject(resultPost);

                        // The number of templates comes from this JArray, and each item is then
                        // read again by index through the dynamic result.
                        JArray templates = (JArray)(result as dynamic)["data"]["templates"];
                        int numItems = templates.Count;
                        for (int i = 0; i < numItems; i++)
                        {
                            // Several fields are renamed here: template_code becomes number_form,
                            // invoice_series becomes symbol, seller_sign_position becomes
                            // sign_position, symbol_no_vat becomes display_no_vat, and raw_file
                            // becomes form_file. The is_ flags pass through _attemptConvertBool,
                            // and every other field passes through _getValueToString.
                            FormTypeOutput.formtype oFormType = new FormTypeOutput.formtype()
                            {
                                id = vString._getValueToString((result as dynamic)["data"]["templates"][i]["id"]),
                                invoice_form = vString._getValueToString((result as dynamic)["data"]["templates"][i]["invoice_form"]),
                                invoice_type = vString._getValueToString((result as dynamic)["data"]["templates"][i]["invoice_type"]),
                                number_form = vString._getValueToString((result as dynamic)["data"]["templates"][i]["template_code"]),
                                symbol = vString._getValueToString((result as dynamic)["data"]["templates"][i]["invoice_series"]),
                                update_date = vString._getValueToString((result as dynamic)["data"]["templates"][i]["updated_at"]),
                                username = vString._getValueToString((result as dynamic)["data"]["templates"][i]["username"]),
                                user_name = vString._getValueToString((result as dynamic)["data"]["templates"][i]["user_name"]),
                                unit_info = vString._getValueToString((result as dynamic)["data"]["templates"][i]["json_data"]),
                                is_discount = vString._getValueToString((result as dynamic)["data"]["templates"][i]["is_discount"]),
                                is_multi_pages = NumberUtils._attemptConvertBool((result as dynamic)["data"]["templates"][i]["is_multi_pages"]),
                                is_multi_vat = NumberUtils._attemptConvertBool((result as dynamic)["data"]["templates"][i]["is_multi_vat"]),
                                is_use_form_convert = NumberUtils._attemptConvertBool((result as dynamic)["data"]["templates"][i]["is_use_form_convert"]),
                                sign_position = vString._getValueToString((result as dynamic)["data"]["templates"][i]["seller_sign_position"]),
                                buyer_sign_position = vString._getValueToString((result as dynamic)["data"]["templates"][i]["buyer_sign_position"]),
                                display_no_vat = vString._getValueToString((result as dynamic)["data"]["templates"][i]["symbol_no_vat"]),
                                create_date = vString._getValueToString((result as dynamic)["data"]["templates"][i]["created_at"]),
                                form_file = vString._getValueToString((result as dynamic)["data"]["templates"][i]["raw_file"]),
                                is_view_pages_xy = NumberUtils._attemptConvertBool((result as dynamic)["data"]["templates"][i]["is_view_pages_xy"]),
                                is_invoice_with_code = NumberUtils._attemptConvertBool((result as dynamic)["data"]["templates"][i]["is_invoice_with_code"]),
                                is_with_code = NumberUtils._attemptConvertBool((result as dynamic)["data"]["templates"][i]["is_with_code"]),
                                is_decree_new = NumberUtils._attemptConvertBool((result as dynamic)["data"]["templates"][i]["is_decree_new"]),
                                type_circulars = vString._getValueToString((result as dynamic)["data"]["templates"][i]["type_circulars"]),
                            };
                            lstFrm_.Add(oFormType);
                        }
                    }
                }
                else _message = objRootAPI_ != null ? objRootAPI_.message : "";
                // On a failed status the list is still the empty one created at the start.
                return lstFrm_;
            }
            else
            {
                return new List<FormTypeOutput.formtype>();
            }
        }
    }
}
