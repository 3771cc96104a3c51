/*
 * Builds a PDF preview of draft invoice JSON and returns it inside a JSON status reply. The method
 * first works out a dated log folder and a PDF path that includes the caller's session value, and
 * rejects the call unless that path stays inside the folder. It then parses the draft, signs in as
 * the seller to get a token, looks up the seller unit by tax code, and fetches the unit's form
 * templates. The templates are sorted newest first and mapped to FormTypeModel rows, and the first
 * row drives rendering. Each draft item is converted to an InvoiceModel, rendered through
 * vReports, exported to the PDF path and read back, and the file is deleted when logging is off.
 */
using DevExpress.XtraReports.UI;
using IXVILIA.LIB.API.Output;
using IXVILIA.LIB.Library;
using IXVILIA.LIB.Model;
using IXVILIA.REPORT.Library;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Web;
using VIEW.INVOICE.TEMPLATE.Library;
using VIEW.INVOICE.TEMPLATE.Models.Input;

namespace VIEW.INVOICE.TEMPLATE
{
    public partial class ViewTemplate
    {
        /// <summary>
        /// API xem trước bản thảo hóa đơn
        /// </summary>
        public string efyvn_previewInvoiceDraft(string _strData, string _session)
        {
            string arrayJson = "";
            // These image fields belong to the instance, so each call clears them here so values
            // from an earlier call do not carry into this render.
            imageXoaBo = null;
            imageBiDieuChinh = null;
            imageBiThayThe = null;
            DateTime dtStart = DateTime.Now;
            InvoiceCrmModel objHoaDon = new InvoiceCrmModel();
            template_in model = new template_in();
            // The folder is named by day, and the file name below adds the session value, a time
            // to the second and a unique suffix, so two calls with the same session in the same
            // second do not share one path.
            string pathSaveLogInput = vPublib.PathRoot + @"DataFiles\Tempt\efyvn_previewInvoiceDraft\" + dtStart.ToString("dd-MM-yyyy");
            if (!System.IO.Directory.Exists(pathSaveLogInput))
            {
                System.IO.Directory.CreateDirectory(pathSaveLogInput);
            }
            string pathSaveLogAcceptInvoice = "";
            pathSaveLogAcceptInvoice = pathSaveLogInput + "\\" + _session + "_" + dtStart.ToString("ddMMyyyy HHmmss") + "_" + Guid.NewGuid().ToString("N") + "_input";

            bool isInLogFolder = false;
            try
            {
                // The folder is made absolute and given exactly one trailing separator. Without
                // it, a sibling folder whose name starts with the same text would pass the prefix
                // test.
                string logFolderFull = System.IO.Path.GetFullPath(pathSaveLogInput).TrimEnd(System.IO.Path.DirectorySeparatorChar, System.IO.Path.AltDirectorySeparatorChar) + System.IO.Path.DirectorySeparatorChar;
                // GetFullPath collapses any ".." in the session part. A session such as "..\x"
                // resolves to a file beside the dated folder, fails the StartsWith test, and the
                // call is rejected.
                string logFileFull = System.IO.Path.GetFullPath(pathSaveLogAcceptInvoice + ".pdf");
                isInLogFolder = logFileFull.StartsWith(logFolderFull, StringComparison.OrdinalIgnoreCase);
            }
            catch (Exception)
            {
                // When GetFullPath throws, for example on invalid path characters, the path is
                // treated as outside the folder.
                isInLogFolder = false;
            }
            if (!isInLogFolder)
            {
                return JsonConvert.SerializeObject(new
                {
                    status = "error",
                    message = "Dữ liệu đầu vào không hợp lệ"
                });
            }

            try
            {
                //đọc dữ liệu json
                objHoaDon = JsonConvert.DeserializeObject<InvoiceCrmModel>(_strData);
            }
            catch (Exception ex)
            {
                // A parse failure returns at once with the full exception text appended to the
                // message.
                return JsonConvert.SerializeObject(new
                {
                    status = "error",
                    message = "Dữ liệu đầu vào không hợp lệ\r\n" + ex.ToString()
                });
            }
            try
            {

                //class settings
                objSettings oSettings = new objSettings();
                oSettings._oProxyClient = objProxyClient._getProxyClient();
                oSettings._oServerConfigHoaDon = new objServerConfig() { Url = vPublib.UrlApiHoaDon };
                oSettings._oServerConfigVan = new objServerConfig() { Url = vPublib.UrlApiVan, UserName = "superadmin", Pass = "<VAN_PASSWORD>" };
                oSettings._oSystemPara = new objSystemPara();
                UserModel _oUserModel = new UserModel()
                {
                    C_USER_NAME = "demo_user",
                    C_PASSWORD = "<SELLER_PASSWORD>"
                };

                // When sign-in returns a user, the token is taken from C_NOTE. On null, jwt_token
                // stays unset and the calls below still run.
                _oUserModel = vAPI._dangNhapTaiKhoanSeller(oSettings, _oUserModel);
                if (_oUserModel != null)
                    oSettings.jwt_token = _oUserModel.C_NOTE;

                // The body has the form {"data":{"maThongTin":...}} and looks the unit up by tax
                // code.
                string jsonParam_iVAN = JsonConvert.SerializeObject(new
                {
                    data = new
                    {
                        maThongTin = "0123456789"
                    }
                });

                string result_iVAN = vAPI._putDataIVAN(oSettings, oSettings._oServerConfigVan, "POST", "layThongTinDonViTheoMST", jsonParam_iVAN, false);
                dynamic convert_iVAN = JsonConvert.DeserializeObject(result_iVAN);

                string status_iVAN = xString._getValueToString(convert_iVAN["status"]);
                // Any status other than "success" skips all rendering, so arrayJson stays "" and
                // the method returns an empty string.
                if (status_iVAN == "success")
                {
                    UnitModel _unit = new UnitModel();
                    // Every unit field is read from data.customer in the lookup reply.
                    _unit.C_USER_NAME = xString._getValueToString(convert_iVAN["data"]["customer"]["username"]);
                    _unit.C_ADRESS = xString._getValueToString(convert_iVAN["data"]["customer"]["address"]);
                    _unit.C_TAX_CODE = xString._getValueToString(convert_iVAN["data"]["customer"]["tax_number"]);
                    _unit.C_NAME = xString._getValueToString(convert_iVAN["data"]["customer"]["name"]);
                    _unit.C_GROUP_UNIT_CODE = xString._getValueToString(convert_iVAN["data"]["customer"]["group_unit"]);
                    _unit.C_REPLICENTATIVE = xString._getValueToString(convert_iVAN["data"]["customer"]["representative"]);
                    _unit.C_POSITION = xString._getValueToString(convert_iVAN["data"]["customer"]["representative_position"]);
                    _unit.C_CONTACT_NAME = xString._getValueToString(convert_iVAN["data"]["customer"]["contact_name"]);
                    _unit.C_EMAIL = xString._getValueToString(convert_iVAN["data"]["customer"]["email"]);
                    _unit.C_MOBILE = xString._getValueToString(convert_iVAN["data"]["customer"]["mobile"]);



                    //get mẫu hóa đơn
                    string content = "";
                    List<FormTypeOutput.formtype> _LstForm = FormTypeModel._layDanhSachMauHoaDon(oSettings, _unit, true, ref content);
                    // _layDanhSachMauHoaDon reports problems through content. Any non-empty text
                    // skips rendering and is returned as the error message.
                    if (content == "")
                    {
                        if (_LstForm != null && _LstForm.Count > 0)
                        {
                            List<XtraReport> _lstReports = new List<XtraReport>();
                            XtraReport _oMauIn = new XtraReport();

                            List<FormTypeModel> _lstFormTypeData = new List<FormTypeModel>();

                            // The newest template comes first, so _lstFormTypeData[0], used for
                            // every item below, is the most recently created template.
                            _LstForm = (from p in _LstForm
                                        orderby p.create_date descending
                                        select p).ToList();
                            int _index = 0;
                            _LstForm.Select(item => item).ToList().ForEach(p =>
                            {
                                FormTypeModel _oFT = new FormTypeModel();
                                _oFT.PK_FORM_TYPE = p.id.ToLower();
                                _oFT.FK_ID_SYN = p.id.ToLower();
                                _oFT.C_STATUS = "HOAT_DONG";
                                // An invoice_form of "1" becomes "E", and any other value is
                                // copied unchanged.
                                _oFT.C_INVOICE_FORM = xString._getValueToString(p.invoice_form) == "1" ? "E" : p.invoice_form;
                                _oFT.C_INVOICE_TYPE = p.invoice_type;
                                _oFT.C_NUMBER_FORM = p.number_form;
                                // For a number_form longer than seven characters, the digit at
                                // index 6 becomes the page number. For example, "ABCDEF2XYZ" gives
                                // 2. Shorter or missing values give 0.
                                _oFT.C_PAGE_NUMBER = xString._getValueToString(p.number_form).Length > 7 ? NumberUtils._attemptConvertInt(xString._getValueToString(p.number_form).Substring(6, 1)) : 0;
                                _oFT.C_SYMBOL = p.symbol;
                                _oFT.C_FORM_FILE_NAME = p.form_file_name;
                                _oFT.C_FORM_FILE = p.form_file;
                                _oFT.C_UNIT_INFO = p.unit_info;
                                if (xString._getValueToString(p.create_date) != "")
                                    _oFT.C_CREATE_DATE = vDateTime._convertToDataTime(p.create_date);
                                if (xString._getValueToString(p.update_date) != "")
                                    _oFT.C_UPDATE_DATE = vDateTime._convertToDataTime(p.update_date);
                                _oFT.C_IS_DISCOUNT = p.is_discount;
                                _oFT.C_DISPLAY_NO_VAT = p.display_no_vat;
                                _oFT.C_PAGE_SIZE = p.page_size;
                                _oFT.C_SIGN_POSITION = p.sign_position;
                                _oFT.C_IS_SYNCHRONOUS = true.ToString();
                                _oFT.C_IS_MULTI_VAT = xString._getValueToString(p.is_multi_vat);
                                _oFT.C_IS_MULTI_PAGES = xString._getValueToString(p.is_multi_pages);
                                // C_COUNT_GOODS is 1 only when is_view_pages_xy converts to true,
                                // and 0 otherwise.
                                if (NumberUtils._attemptConvertBool(p.is_view_pages_xy))
                                    _oFT.C_COUNT_GOODS = 1;
                                else
                                    _oFT.C_COUNT_GOODS = 0;
                                _oFT.C_CONTENT_CHANGE = xString._getValueToString(p.content);
                                _oFT.C_USERNAME = xString._getValueToString(p.user_name);
                                _oFT.C_IS_USE_FORM_CONVERT = xString._getValueToString(p.is_use_form_convert);
                                _oFT.C_BUYER_SIGN_POSITION = xString._getValueToString(p.buyer_sign_position);
                                // The order is 1-based and follows the newest-first sort, so the
                                // newest template gets 1.
                                _oFT.C_ORDER = ++_index;
                                _lstFormTypeData.Add(_oFT);
                            });

                            string pdf64 = "";

                            // When the draft is null, is not "success", or has no items, pdf64
                            // stays "" and a success reply with an empty message is returned.
                            if (objHoaDon != null)
                            {
                                if (objHoaDon.status == "success")
                                {
                                    if (objHoaDon.data != null && objHoaDon.data.item.Count > 0)
                                    {
                                        InvoiceModel _oInvoice = new InvoiceModel();
                                        foreach (InvoiceCrmModel.item _item in objHoaDon.data.item)
                                        {
                                            InvoiceModel objInvoice = new InvoiceModel();
                                            // The currency is forced to VND on every item before
                                            // conversion, whatever the draft held.
                                            _item.invoice.currency_code = "VND";
                                            // _oInvoice is passed in and reassigned on each pass,
                                            // and objInvoice is filled through ref. Both use the
                                            // newest template row.
                                            _oInvoice = InvoiceModel._getInvoiceByJson(_oInvoice, oSettings, null, _lstFormTypeData[0], _item, ref objInvoice, _unit, null, dtStart);
                                            if (_oInvoice != null && _oInvoice._lstSanPham != null && _oInvoice._lstSanPham.Count > 0)
                                            {
                                                foreach (GoodsRelateInvoiceModel item in _oInvoice._lstSanPham)
                                                {
                                                    // Each product line's C_STT is set from C_ORDER, so
                                                    // the printed line numbers follow the product order.
                                                    item.C_STT = item.C_ORDER;
                                                }
                                            }
                                            // This fixed list is assigned after _getInvoiceByJson,
                                            // so it replaces any value that method set.
                                            _oInvoice.C_STRUCTURE_DECIMAL = "SO_LUONG-0;DONGIA_NT-0;DON_GIA-0;THANH_TIEN-0;VAT-0;TY_LE_CK-0;TIEN_CHIETKHAU-0;TIEN_THUE-0;TONG_TIEN-0;TONG_TIEN_THANH_TOAN-0;TONGTIEN_THANHTOAN-0;DONGIA_SAU_CHIET_KHAU-0;";

                                            string mess = "";
                                            // The report is built from the newest template with an
                                            // empty user, no objLien entries and an empty string
                                            // argument. Problems are returned through mess, which
                                            // nothing reads afterwards.
                                            _oMauIn.Dispose();
                                            _oMauIn = vReports._loadReport(oSettings, ref _lstReports, _lstFormTypeData[0], _unit, new UserModel(), _oInvoice, _oInvoice._lstSanPham, new List<objLien>(), "", false, ref mess);
                                            pathSaveLogAcceptInvoice += ".pdf";
                                            // ExportToPdf writes the file that the next call
                                            // reads, so the file must exist before the read.
                                            _oMauIn.ExportToPdf(pathSaveLogAcceptInvoice);
                                            // pdf64 is replaced on each pass, so it holds the
                                            // output of the last item rendered.
                                            pdf64 = Files._getContentFile(pathSaveLogAcceptInvoice);
                                            _oMauIn.Dispose();

                                            try
                                            {
                                                // The exported file is kept only when vPublib.isLog
                                                // is set. Errors from the delete are ignored so that
                                                // they cannot replace the preview reply.
                                                if (!vPublib.isLog)
                                                {
                                                    System.IO.File.Delete(pathSaveLogAcceptInvoice);
                                                }
                                            }
                                            catch (Exception)
                                            {

                                            }
                                        }
                                    }
                                }
                            }

                            // The preview travels in message, and template is always an empty
                            // string.
                            arrayJson = JsonConvert.SerializeObject(new
                            {
                                status = "success",
                                message = pdf64,
                                template = ""
                            });
                        }
                        else
                        {
                            // This branch runs when the template list is null or empty.
                            arrayJson = JsonConvert.SerializeObject(new
                            {
                                status = "error",
                                message = "Hóa đơn bị tràn trang."
                            });
                        }
                    }
                    else
                    {
                        arrayJson = JsonConvert.SerializeObject(new
                        {
                            status = "error",
                            message = content
                        });
                    }


                }
            }
            catch (Exception ex)
            {
                // Any exception raised after the parse step, including missing keys in the lookup
                // reply, ends here. The full exception text is returned as the message.
                arrayJson = JsonConvert.SerializeObject(new
                {
                    status = "error",
                    message = ex.ToString()
                });
            }

            // An empty string is returned when the unit lookup failed.
            return arrayJson;
        }
    }
}
