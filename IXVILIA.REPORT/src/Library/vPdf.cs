/*
 * Renders an invoice through its report layout into a PDF on disk, and rejects the invoice when
 * the layout runs past one page while the form type does not allow multiple pages. It then either
 * posts the file as base64 to a signing API and stores the returned signed PDF, or signs it
 * locally with an X509 certificate. Either way it returns the final PDF as base64. The file path,
 * any error message and the invoice JSON flow back through ref parameters. Any failure yields an
 * empty string and sets the message.
 */
using System;
using System.IO;
using System.Collections.Generic;
using System.Text.RegularExpressions;
using iTextSharp.text;
using iTextSharp.text.pdf;
using System.Drawing.Printing;
using System.Xml.Serialization;
using DevExpress.XtraReports.UI;
using IXVILIA.LIB.Signer;
using System.Security.Cryptography.X509Certificates;
using IXVILIA.LIB.Model;
using System.Linq;
using IXVILIA.LIB.Library;
using IXVILIA.LIB.Database.MySql;
using System.IO.Compression;
using Newtonsoft.Json;
using DevExpress.XtraPrinting;
using IXVILIA.LIB;

namespace IXVILIA.REPORT.Library
{
    public class vPdf
    {
        /// <summary>
        /// A non-empty FilePathSigner on entry picks the print-convert load mode and temp folder.
        /// When a form type is given, the path is replaced with a generated one; without a form
        /// type, the caller's file is signed as it stands.
        /// </summary>
        public static string _createFilePDF(objSettings _objSettings, FormTypeModel _oFormTypeModel, X509Certificate2 cert,
        InvoiceModel _obj, List<GoodsRelateInvoiceModel> _lstSanPham, UnitModel _oUnitLogin, UserModel _oUserModel, ref string FilePathSigner, ref string _messageLoi, ref string _jsonDataInvoice)
        {
            string strBase64PDF = "";
            try
            {
                DateTime d_fromdate;
                // The invoice date falls back to the current time from settings. This date then
                // drives the temp folder, the file name, the signing request and the local
                // signature time.
                if (_obj.C_INVOICE_DATE != null)
                    d_fromdate = Convert.ToDateTime(_obj.C_INVOICE_DATE);
                else
                    d_fromdate = vDateTime._getDateTime(_objSettings, false);

                if (_oFormTypeModel != null)
                {
                    List<objLien> lstLien = vReports._getNumberLien(_oFormTypeModel);
                    List<XtraReport> lstDesign = new List<XtraReport>();

                    string FromDateFolder = d_fromdate.ToString("ddMMyyyy HHmmss");
                    string pathFolderTempt = "";

                    XtraReport reportLoad = null;
                    if (FilePathSigner != "")
                    {
                        // The true flag and the "PrintConvert" folder belong to the print-convert
                        // path. The else branch passes false and uses "nhanHoaDon".
                        reportLoad = vReports._loadReport(_objSettings, ref lstDesign, _oFormTypeModel, _oUnitLogin, _oUserModel, _obj, _lstSanPham, lstLien, "", true, ref _jsonDataInvoice);
                        pathFolderTempt = Files._getPathTemptLogs(d_fromdate, "PrintConvert", _objSettings.PathFileTempt);
                    }
                    else
                    {
                        reportLoad = vReports._loadReport(_objSettings, ref lstDesign, _oFormTypeModel, _oUnitLogin, _oUserModel, _obj, _lstSanPham, lstLien, "", false, ref _jsonDataInvoice);
                        pathFolderTempt = Files._getPathTemptLogs(d_fromdate, "nhanHoaDon", _objSettings.PathFileTempt);
                    }

                    //Kiểm tra tràn trang
                    if (reportLoad != null && reportLoad.Pages.Count > 1 && !NumberUtils._attemptConvertBool(_oFormTypeModel.C_IS_MULTI_PAGES))
                    {
                        _messageLoi = "Hóa đơn bị tràn trang!\r\n" +
                            "Vui lòng kiểm tra lại";
                        return "";
                    }

                    // Building the name reads C_INVOICE_NUMBER. If that throws, the catch leaves
                    // FilePathSigner with its previous value, and the export writes there instead.
                    try
                    {
                        // The name follows the pattern folder\hoadon_<number>_<ddMMyyyy
                        // HHmmss>.pdf. The timestamp keeps repeated renders of the same invoice
                        // number apart.
                        FilePathSigner = pathFolderTempt + "\\hoadon_" + _obj.C_INVOICE_NUMBER.ToString() + "_" + d_fromdate.ToString("ddMMyyyy HHmmss") + ".pdf";
                    }
                    catch { }

                    reportLoad.ExportToPdf(FilePathSigner);
                }

                if (_objSettings._oSystemPara.IsSignCenter)
                {
                    // Creating an empty HSM object here lets the slot and password reads below
                    // produce values instead of dereferencing null.
                    if (_objSettings._oSystemPara._objHsmUtimaco == null)
                        _objSettings._oSystemPara._objHsmUtimaco = new objHsmUtimaco();

                    string dataBase64 = Files._getContentFile(FilePathSigner);

                    // The request asks for the signature on the last page, aligned right. It
                    // carries the tax code and the form's sign position. The sign date uses a
                    // 24-hour format with milliseconds.
                    var data = new
                    {
                        content_file = dataBase64,
                        extension_file = "pdf",
                        single_node_tag = "",
                        name_space = "",
                        app_code = "HD",
                        sign_date = d_fromdate.ToString("yyyy-MM-dd HH:mm:ss.fff"),
                        alignment = "ALIGN_RIGHT",
                        page_sign = "PAGE_LAST",
                        is_sign_hsm = _objSettings._oSystemPara.IsHSM,
                        slot_id = vString._getValueToString(_objSettings._oSystemPara._objHsmUtimaco.SlotIdHSM),
                        pass = vString._getValueToString(_objSettings._oSystemPara._objHsmUtimaco.PassHSM),
                        mst = vString._getValueToString(_oUnitLogin.C_TAX_CODE),
                        sign_location = vString._getValueToString(_oFormTypeModel.C_SIGN_POSITION)
                    };

                    var json = JsonConvert.SerializeObject(data);

                    // Both the settings and their server config are cloned before the URL and
                    // credentials are replaced. This way the sign call can target AddressPortE
                    // without changing the objects the caller passed in.
                    IXVILIA.LIB.Library.objSettings _objSettingsSign = (IXVILIA.LIB.Library.objSettings)_objSettings.Clone();
                    _objSettingsSign._oServerConfigHoaDon = (IXVILIA.LIB.Library.objServerConfig)_objSettingsSign._oServerConfigHoaDon.Clone();
                    _objSettingsSign._oServerConfigHoaDon.Url = _objSettingsSign._oSystemPara.AddressPortE;
                    _objSettingsSign._oServerConfigHoaDon.UserName = IXVILIA.LIB.Admin.Config.UserNameAuthorizationApi;
                    _objSettingsSign._oServerConfigHoaDon.Pass = IXVILIA.LIB.Admin.Config.PassAuthorizationApi;

                    string res = IXVILIA.LIB.Library.vAPI._putData(_objSettingsSign, "POST", "sign", json, false);
                    IXVILIA.LIB.Library.vAPI.OutputData.dataOut resOut = JsonConvert.DeserializeObject<IXVILIA.LIB.Library.vAPI.OutputData.dataOut>(res);
                    // On success, message carries the signed PDF as base64. Otherwise it carries
                    // the error text that is handed back to the caller.
                    if (resOut.status == "success")
                    {
                        strBase64PDF = resOut.message;
                        try
                        {
                            // The unsigned file is replaced with the signed content so that
                            // FilePathSigner always names the signed PDF. A failure here is
                            // ignored, because the base64 result is already in hand.
                            File.Delete(FilePathSigner);
                            Files._exportFile(FilePathSigner, strBase64PDF);
                        }
                        catch { }
                    }
                    else
                    {
                        _messageLoi = resOut.message;
                        return "";
                    }
                }
                else
                {
                    //Ký số PDF
                    if (cert != null)
                    {
                        DocumentSigner signer = DocumentSigner.For(FilePathSigner);
                        string outputName = "";
                        if (signer != null)
                        {
                            var reSignerPKI = "";
                            var SubjectCert = cert.Subject.Trim();

                            string[] spl = Regex.Split(SubjectCert, "CN=");
                            if (spl != null && spl.Length > 1)
                            {
                                string Common = spl[1];
                                string[] spl2 = Regex.Split(Common, ",");
                                if (spl2 != null && spl2.Any())
                                {
                                    reSignerPKI = spl2[0];
                                }
                            }

                            // Signing writes to a separate output file, because the source PDF is
                            // still being read while the signed copy is produced.
                            outputName = InvoiceModel._getOutputNameSafe(FilePathSigner);

                            try
                            {
                                signer.Sign(FilePathSigner, outputName, cert, d_fromdate, _oFormTypeModel);
                                // After a successful sign, the certificate is looked up again by
                                // serial number in the current user's personal store.
                                cert = CertUtil.GetBySerial(cert.GetSerialNumberString(), StoreName.My, StoreLocation.CurrentUser, false, true);
                            }
                            catch (Exception ex)
                            {
                                // Only this one error message triggers a retry. The user picks a
                                // certificate in a dialog, and signing runs again. Any other
                                // exception is swallowed here and execution carries on.
                                if (ex.Message.Contains("The parameter is incorrect."))
                                {
                                    cert = CertUtil.GetByDialog(StoreName.My, StoreLocation.CurrentUser, false, true);
                                    signer.Sign(FilePathSigner, outputName, cert, d_fromdate, _oFormTypeModel);
                                    cert = CertUtil.GetBySerial(cert.GetSerialNumberString(), StoreName.My, StoreLocation.CurrentUser, false, true);
                                }
                            }

                            // Deleting the unsigned file and moving the signed output onto its
                            // path leaves a single signed PDF at FilePathSigner.
                            File.Delete(FilePathSigner);

                            File.Move(outputName, FilePathSigner);

                            strBase64PDF = Files._getContentFile(FilePathSigner);
                        }
                    }
                    else
                        strBase64PDF = Files._getContentFile(FilePathSigner);
                }

                return strBase64PDF;
            }
            catch (Exception ex)
            {
                // The full exception text, stack trace included, is returned with a prefix, and
                // the result is an empty string.
                _messageLoi = "Ky file: " + ex.ToString();
                return "";
            }
        }
    }
}
