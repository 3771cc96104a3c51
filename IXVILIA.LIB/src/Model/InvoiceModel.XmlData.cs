/*
 * Builds the invoice XML with _createInvoiceXml and then returns it as base64, signed or unsigned
 * depending on the arguments and system parameters. The choice of signing path comes first from
 * IsSignCenter, then from IsHSM and HsmType, and otherwise from IsRemoteSigning. The central paths
 * post the document to a signing service, while the non-central paths sign it in process or
 * through vRemoteSigning. Every failure, whether reported by a signer or thrown as an exception,
 * ends as an empty string.
 */
using IXVILIA.LIB.Library;
using IXVILIA.LIB.Signer;
using MetroFramework;
using Newtonsoft.Json;
using System;
using System.Collections.Generic;
using System.Linq.Expressions;
using System.Security.Cryptography.X509Certificates;
using System.Xml;
using System.Xml.XPath;
namespace IXVILIA.LIB.Model
{
    public partial class InvoiceModel : IXVILIA.LIB.Database.MySql.mysql_t_ihd_invoice,ICloneable
    {
        public static string _createXmlDataInvoice(objSettings _objSettings, List<InvoiceModel> _lstHoaDon, InvoiceModel _objHDGoc, InvoiceModel _obj, List<GoodsRelateInvoiceModel> _lstSanpham, UnitModel _objUnitModel, FormTypeModel _oFormTypeModel, bool _isSignAfter, X509Certificate2 cert)
        {
            string _dataInvoiceXml = "";
            string _invLink = "http://laphoadon.gdt.gov.vn/2014/09/invoicexml/v1";
            try
            {
                XmlDocument _docSend = _createInvoiceXml(_objSettings, _lstHoaDon, _objHDGoc, _lstSanpham, _objUnitModel, _oFormTypeModel);

                // Signing is skipped when the caller asks to sign later or when the form type's
                // C_INVOICE_TYPE equals "08HSPT"; in that case the unsigned XML is base64 encoded
                // at the else branch below.
                if (!_isSignAfter && _oFormTypeModel.C_INVOICE_TYPE != "08HSPT")
                {
                    if (_objSettings._oSystemPara.IsSignCenter)
                    {
                        // The HsmMini route is taken only when IsHSM is set and HsmType equals
                        // "HSMMini"; every other central case falls through to the service call
                        // below.
                        if (_objSettings._oSystemPara.IsHSM && _objSettings._oSystemPara.HsmType == "HSMMini")
                        {
                            vAPI.OutputData.dataOutError errSign = null;
                            _dataInvoiceXml = Xml.Sign_By_HsmMini(_objSettings, _docSend, _oFormTypeModel, _obj, ref errSign);
                            // A non-empty error message from the signer discards any output and
                            // returns the same empty string used for other failures.
                            if (vString._getValueToString(errSign.message) != "")
                            {
                                return "";
                            }
                                
                        }
                        else //HSMUtimaco
                        {
                            // The HSM settings object is created on demand so the SlotIdHSM and
                            // PassHSM reads below have an object to read from.
                            if (_objSettings._oSystemPara._objHsmUtimaco == null)
                                _objSettings._oSystemPara._objHsmUtimaco = new objHsmUtimaco();
                            // The XML goes out base64 encoded, and single_node_tag with name_space
                            // tells the service which invoice node to sign. C_INVOICE_DATE is cast
                            // to DateTime, so a null invoice date throws and ends in the catch
                            // block's empty result.
                            string dataJS = Newtonsoft.Json.JsonConvert.SerializeObject(new
                            {
                                content_file = Security._base64Encode(_docSend.InnerXml),
                                extension_file = "xml",
                                single_node_tag = "//inv:transaction/inv:invoices/inv:invoice",
                                name_space = _invLink,
                                app_code = "HD",
                                sign_date = ((DateTime)_obj.C_INVOICE_DATE).ToString("yyyy-MM-dd HH:mm:ss.fff"),
                                is_sign_hsm = _objSettings._oSystemPara.IsHSM,
                                slot_id = vString._getValueToString(_objSettings._oSystemPara._objHsmUtimaco.SlotIdHSM),
                                pass = vString._getValueToString(_objSettings._oSystemPara._objHsmUtimaco.PassHSM),
                                mst = vString._getValueToString(_objUnitModel.C_TAX_CODE)
                            });
                            // The settings and their server config are cloned separately before
                            // the URL and credentials are changed, so these edits land on the
                            // copy's own config object, not on the one held by _objSettings.
                            objSettings _objSettingNew = (objSettings)_objSettings.Clone();
                            _objSettingNew._oServerConfigHoaDon = (objServerConfig)_objSettings._oServerConfigHoaDon.Clone();
                            _objSettingNew._oServerConfigHoaDon.Url = _objSettings._oSystemPara.AddressPortE;
                            _objSettingNew._oServerConfigHoaDon.UserName = Admin.Config.UserNameAuthorizationApi;
                            _objSettingNew._oServerConfigHoaDon.Pass = Admin.Config.PassAuthorizationApi;

                            string resultSign = vAPI._putData(_objSettingNew, "POST", "sign", dataJS, false);

                            vAPI.OutputData.dataOut _result = JsonConvert.DeserializeObject<vAPI.OutputData.dataOut>(resultSign);
                            // Any status other than "success" returns an empty string; on success
                            // the service's message is returned as the result without further
                            // encoding.
                            if (_result.status == "success")
                            {
                                _dataInvoiceXml = _result.message;
                            }
                            else
                            {
                                return "";
                            }
                        }
                    }
                    else
                    {
                        XmlDocument _docSigned = new XmlDocument();
                        if(_objSettings._oSystemPara.IsRemoteSigning)
                        {
                            _docSigned = vRemoteSigning._signXml(_objSettings, Security._base64Encode(_docSend.InnerXml));
                        }
                        else
                        {
                            _docSigned = Xml.Sign_Enveloped_HD(_objSettings._oConnectionType, _obj.C_INVOICE_DATE, _docSend, cert, "//inv:transaction/inv:invoices/inv:invoice");
                        }
                        
                        // Both non-central paths produce an XmlDocument, which is base64 encoded
                        // here so that every branch returns the same form.
                        _dataInvoiceXml = Security._base64Encode(_docSigned.InnerXml);
                    }
                }
                else
                    _dataInvoiceXml = Security._base64Encode(_docSend.InnerXml);
                return _dataInvoiceXml;
            }
            catch (Exception)
            {
                // Exceptions from building, signing, posting or deserializing all collapse into an
                // empty string, so a caller cannot tell which step failed.
                return "";
            }
        }
    }
}
