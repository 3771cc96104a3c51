/*
 * Renders report objects to images, builds one of two JSON payloads depending on _isLoginSeller,
 * sends it through vAPI._putDataIVAN and records the outcome in _obj.C_IS_SYNCHRONOUS, which is
 * also the return value. In the seller path the declaration service is called in a fixed order: a
 * login that yields an access token, then a create or an update chosen by the current
 * C_IS_SYNCHRONOUS flag. A create writes the service's template id back into _obj.FK_ID_SYN, so
 * the next call for the same template addresses that id with an update. Any exception ends the
 * method with false.
 */
using IXVILIA.LIB.Admin;
using IXVILIA.LIB.Database;
using IXVILIA.LIB.Database.MySql;
using IXVILIA.LIB.Library;
using System;
using System.Linq;

namespace IXVILIA.LIB.Model
{
    public partial class FormTypeModel : mysql_t_ihd_form_type, ICloneable
    {
        /// <summary>
        /// Returns true only when the final response has status "success"; _obj is changed in
        /// place, since C_IS_SYNCHRONOUS and possibly FK_ID_SYN are set on it.
        /// </summary>
        public static bool _synchronousServer(objSettings _objSettings, ref FormTypeModel _obj, UserModel _oUserModel, UnitModel _unitModels,
            bool IsUpdate, bool _isLoginSeller, DevExpress.XtraReports.UI.XtraReport _oXtraReport, DevExpress.XtraReports.UI.XtraReport _oXtraReportConvert, DevExpress.XtraReports.UI.XtraReport _oXtraReportClone)
        {
            // _data holds whichever service response arrived last, and that response is the one
            // parsed for the final status.
            string _imgLogoBase64Format = "", _imgFormBase64Format = "", _data = "";
            bool _templateCalled = !_isLoginSeller;
            try
            {
                // A null _obj, or a C_NUMBER_FORM containing "0/000", sends nothing and returns
                // false; a null C_NUMBER_FORM throws here and also ends in false through the
                // catch.
                if (_obj != null && !_obj.C_NUMBER_FORM.Contains("0/000"))
                {
                    // The clone report is exported page by page into one image with no page
                    // border, and its bytes become the base64 string sent as form_file_img;
                    // without a clone the field stays an empty string.
                    if (_oXtraReportClone != null)
                    {
                        var optionsImg = new DevExpress.XtraPrinting.ImageExportOptions();
                        optionsImg.ExportMode = DevExpress.XtraPrinting.ImageExportMode.SingleFilePageByPage;
                        optionsImg.PageBorderWidth = 0;
                        var stream = new System.IO.MemoryStream();
                        _oXtraReportClone.ExportToImage(stream, optionsImg);
                        var data = stream.ToArray();
                        _imgLogoBase64Format = Convert.ToBase64String(data);
                    }
                    // The convert image is produced only when C_IS_USE_FORM_CONVERT parses as true
                    // and a convert report was given, so form_file_convert_img is otherwise empty.
                    if (NumberUtils._attemptConvertBool(_obj.C_IS_USE_FORM_CONVERT) && _oXtraReportConvert != null)
                    {
                        var optionsImg = new DevExpress.XtraPrinting.ImageExportOptions();
                        optionsImg.ExportMode = DevExpress.XtraPrinting.ImageExportMode.SingleFilePageByPage;
                        optionsImg.PageBorderWidth = 0;
                        var stream = new System.IO.MemoryStream();
                        _oXtraReportConvert.ExportToImage(stream, optionsImg);
                        var data = stream.ToArray();
                        _imgFormBase64Format = Convert.ToBase64String(data);
                    }

                    var _dataContent = "";

                    // The direct path sends the flat template payload below, while the seller path
                    // builds a different shape with seller data and watermark settings.
                    if (!_isLoginSeller)
                    {
                        // _oUserModel and _unitModels are read without null checks here, so a null
                        // for either ends in the catch and a false result.
                        var _objContent = new
                        {
                            template = new
                            {
                                //PK_FORM_TYPE	nvarchar  PK
                                id = _obj.PK_FORM_TYPE,
                                //C_INVOICE_FORM	nvarchar  Mẫu hóa đơn
                                invoice_form = _obj.C_INVOICE_FORM,
                                //C_INVOICE_TYPE	nvarchar  Loại hóa đơn
                                invoice_type = _obj.C_INVOICE_TYPE,
                                //C_NUMBER_FORM	nvarchar  Ký hiệu mẫu
                                number_form = _obj.C_NUMBER_FORM,
                                //C_SYMBOL	nvarchar  Ký hiệu
                                symbol = _obj.C_SYMBOL,
                                //C_FORM_FILE_NAME	nvarchar  Tên tập tin mẫu
                                form_file_name = _obj.C_FORM_FILE_NAME,
                                //C_FORM_FILE	ntext  Nội dung tập tin mẫu
                                form_file = _obj.C_FORM_FILE,
                                //C_UNIT_INFO	ntext  Thông tin đơn vị
                                unit_info = _obj.C_UNIT_INFO,
                                //C_CREATE_DATE	datetime  Ngày tạo
                                create_date = _obj.C_CREATE_DATE.ToString("yyyy-MM-dd HH:mm:ss"),
                                //C_IS_DISCOUNT	nchar  Chiết khấu
                                is_discount = NumberUtils._attemptConvertBool(_obj.C_IS_DISCOUNT),
                                //C_DISPLAY_NO_VAT	nchar  Cách hiển thị ND/VAT 
                                display_no_vat = _obj.C_DISPLAY_NO_VAT,
                                //C_PAGE_SIZE	nvarchar  nvarchar  Kích thước trang
                                page_size = _obj.C_PAGE_SIZE,
                                //C_FORM_LOGO_FILE	ntext  Nội dung tập tin ảnh mẫu
                                form_file_img = _imgLogoBase64Format,
                                //C_FORM_LOGO_EXTENSIONS	nvarchar  Mở rộng tập tin mẫu ảnh(ví dụ: pdf,doc,jpg...) 
                                form_file_img_type = "jpg",
                                //C_FORM_FILE_LOGO_FILE
                                form_file_convert_img = _imgFormBase64Format,
                                //C_SIGN_POSITION	nvarchar  Vị trí chữ ký người bán
                                sign_position = _obj.C_SIGN_POSITION,
                                //C_IS_MULTI_VAT	nchar  Thuế nhiều khuế nhiều khuế 
                                is_multi_vat = NumberUtils._attemptConvertBool(_obj.C_IS_MULTI_VAT),
                                //C_IS_USE_FORM_CONVERT	nchar  Hóa đơn chuyển đổi
                                is_use_form_convert = NumberUtils._attemptConvertBool(_obj.C_IS_USE_FORM_CONVERT),
                                //C_IS_MULTI_PAGES	nchar  Hóa đơn đa trang
                                is_multi_pages = NumberUtils._attemptConvertBool(_obj.C_IS_MULTI_PAGES),
                                //C_BUYER_SIGN_POSITION	nvarchar  Vị trí chữ ký người mua
                                buyer_sign_position = _obj.C_BUYER_SIGN_POSITION,
                                //C_COUNT_GOODS	int  Số dòng hiển thị trên 1 hóa đơn chuyển đổi A5 
                                is_view_pages_xy = _obj.C_COUNT_GOODS,
                                //C_CONTENT_CHANGE
                                content = vString._getValueToString(_obj.C_CONTENT_CHANGE),
                                username = vString._getValueToString(_oUserModel.C_USER_NAME),
                                user_name = vString._getValueToString(_oUserModel.C_NAME),
                                unit_name = vString._getValueToString(_unitModels.C_NAME),
                            }
                        };
                        _dataContent = Newtonsoft.Json.JsonConvert.SerializeObject(_objContent);
                    }
                    else
                    {
                        // Starts from an empty UnitModel so the seller fields are defaults when
                        // C_UNIT_INFO is blank; if the XML yields no items, FirstOrDefault gives
                        // null and the later reads of _objUnitModel throw into the catch.
                        UnitModel _objUnitModel = new UnitModel();
                        if (vString._getValueToString(_obj.C_UNIT_INFO) != "")
                        {
                            _objUnitModel = Xml._createListObject<UnitModel>(_obj.C_UNIT_INFO, new UnitModel(), Xml._pathRootXml).FirstOrDefault();
                        }
                        var _optionWatermark = "";
                        // Maps the watermark direction to its enum name; any other direction
                        // leaves watermark_text_direction as an empty string.
                        switch (_oXtraReport.Watermark.TextDirection)
                        {
                            case DevExpress.XtraPrinting.Drawing.DirectionMode.Horizontal:
                                _optionWatermark = "Horizontal";
                                break;
                            case DevExpress.XtraPrinting.Drawing.DirectionMode.ForwardDiagonal:
                                _optionWatermark = "ForwardDiagonal";
                                break;
                            case DevExpress.XtraPrinting.Drawing.DirectionMode.BackwardDiagonal:
                                _optionWatermark = "BackwardDiagonal";
                                break;
                            case DevExpress.XtraPrinting.Drawing.DirectionMode.Vertical:
                                _optionWatermark = "Vertical";
                                break;
                            default:
                                break;
                        }
                        // The image file is named from the current time as day-month-year, then
                        // hour-minute-second, plus "_input.jpg", inside the log folder that
                        // Files._getPathTemptLogs returns for that time.
                        var _thisTime = DateTime.Now;
                        string _minSec = _thisTime.ToString("ddMMyyyy HHmmss");
                        string _pathFileLogs = Files._getPathTemptLogs(_thisTime, "DongBoMauHoaDonTuTool", "");
                        string _pathFile = _pathFileLogs + "\\" + _minSec + "_input";
                        var optionsImg = new DevExpress.XtraPrinting.ImageExportOptions();
                        optionsImg.ExportMode = DevExpress.XtraPrinting.ImageExportMode.SingleFilePageByPage;
                        optionsImg.PageBorderWidth = 0;
                        _pathFile += ".jpg";
                        // This report is written to a file rather than a stream, and the file is
                        // read back through Files._getContentFile to fill jpg_file.
                        _oXtraReport.ExportToImage(_pathFile, optionsImg);
                        // watermark_text_color joins the RGB channels with semicolons, so red 255,
                        // green 0, blue 0 becomes "255;0;0"; size, bold and italic are read from
                        // the Watermark's Font, while text and transparency come from its Watermark.
                        var _objContent = new
                        {
                            template = new
                            {
                                invoice_form = _obj.C_INVOICE_FORM,
                                invoice_type = _obj.C_INVOICE_TYPE,
                                template_code = _obj.C_NUMBER_FORM,
                                invoice_series = _obj.C_SYMBOL,
                                json_data = new
                                {
                                    name = _objUnitModel.C_NAME,
                                    tax_code = _objUnitModel.C_TAX_CODE,
                                    business_address = _objUnitModel.C_ADRESS,
                                    phone = _objUnitModel.C_PHONE,
                                    company_email = _objUnitModel.C_EMAIL,
                                    fax = _objUnitModel.C_FAX,
                                    website = _objUnitModel.C_WEBSITE,
                                    bank_name = _objUnitModel.C_BANK_NAME,
                                    bank_account_number = _objUnitModel.C_ACCOUNT_BANK,
                                    watermark_text = _oXtraReport.Watermark.Text,
                                    watermark_text_direction = _optionWatermark,
                                    watermark_text_color = _oXtraReport.Watermark.ForeColor.R + ";" + _oXtraReport.Watermark.ForeColor.G + ";" + _oXtraReport.Watermark.ForeColor.B,
                                    watermark_text_size = _oXtraReport.Watermark.Font.Size,
                                    watermark_text_bold = _oXtraReport.Watermark.Font.Bold,
                                    watermark_text_italic = _oXtraReport.Watermark.Font.Italic,
                                    watermark_text_transparency = _oXtraReport.Watermark.TextTransparency
                                },
                                symbol_no_vat = _obj.C_DISPLAY_NO_VAT,
                                status = _obj.C_STATUS,
                                raw_file = _obj.C_FORM_FILE,
                                is_multi_vat = NumberUtils._attemptConvertBool(_obj.C_IS_MULTI_VAT),
                                is_use_form_convert = NumberUtils._attemptConvertBool(_obj.C_IS_USE_FORM_CONVERT),
                                is_multi_pages = NumberUtils._attemptConvertBool(_obj.C_IS_MULTI_PAGES),
                                seller_sign_position = _obj.C_SIGN_POSITION,
                                buyer_sign_position = _obj.C_BUYER_SIGN_POSITION,
                                is_discount = NumberUtils._attemptConvertBool(_obj.C_IS_DISCOUNT),
                                jpg_file = Files._getContentFile(_pathFile),
                                is_view_pages_xy = _obj.C_COUNT_GOODS
                            },
                            user = new
                            {
                                user_id = _isLoginSeller ? (_oUserModel != null ? _oUserModel.PK_USER : "") : "",
                                user_name = _isLoginSeller ? (_oUserModel != null ? _oUserModel.C_NAME : "") : "",
                                username = _isLoginSeller ? (_oUserModel != null ? _oUserModel.C_USER_NAME : "") : "",
                                unit_name = _isLoginSeller ? (_objUnitModel != null ? _objUnitModel.C_NAME : "") : "",
                                content = vString._getValueToString(_obj.C_CONTENT_CHANGE)
                            }
                        };
                        _dataContent = Newtonsoft.Json.JsonConvert.SerializeObject(_objContent);
                    }
                    // The seller path talks to the declaration service at
                    // Config.ApiAddressKeKhaiHoaDonV3 with fixed login credentials, all set on the
                    // clone returned by Clone.
                    if (_isLoginSeller)
                    {
                        objSettings objCloneSettings = (objSettings)_objSettings.Clone();
                        objCloneSettings._oServerConfigVan.Url = Config.ApiAddressKeKhaiHoaDonV3;
                        objCloneSettings._oServerConfigVan.UserName = "superadmin";
                        objCloneSettings._oServerConfigVan.Pass = "YOUR_VAN_PASSWORD";
                        // The tax code is taken from the invoice server user name; one longer than
                        // ten characters gets a dash after the tenth, so "0123456789001" becomes
                        // "0123456789-001", while ten or fewer characters are sent unchanged.
                        string _mst = objCloneSettings._oServerConfigHoaDon.UserName;
                        if (vString._getValueToString(_mst).Length > 10)
                        {
                            _mst = vString._getValueToString(_mst).Substring(0, 10) + "-" + vString._getValueToString(_mst).Substring(10);
                        }
                        var _objLoginContent = new
                        {
                            tax_code = _mst,
                            username = "superadmin",
                            password = "YOUR_VAN_PASSWORD"
                        };
                        string _dataContentLogin = Newtonsoft.Json.JsonConvert.SerializeObject(_objLoginContent);
                        // The login response is kept in _data, so if no token is obtained it is
                        // this response that the final status check parses.
                        _data = vAPI._putDataIVAN(objCloneSettings, objCloneSettings._oServerConfigVan, "POST", "login", _dataContentLogin, false);
                        dynamic _dataX = Newtonsoft.Json.JsonConvert.DeserializeObject(_data);
                        string _status = vString._getValueToString(_dataX.status);
                        // Only a "success" status with a non-null access_token lets the template
                        // call go ahead; any other login result skips straight to the final check.
                        if (_status == "success" && _dataX.data != null && _dataX.data.access_token != null)
                        {
                            string _token = vString._getValueToString(_dataX.data.access_token);
                            if (_token != "")
                            {
                                // The token is stored on the cloned settings so that the templates
                                // call below is made with it.
                                objCloneSettings.jwt_token = _token;
                                _templateCalled = true;
                                // A template not yet marked as synchronised is created with POST,
                                // and the id the service returns is stored in FK_ID_SYN; a
                                // response without data.template throws into the catch.
                                if (!NumberUtils._attemptConvertBool(_obj.C_IS_SYNCHRONOUS))
                                {
                                    _data = vAPI._putDataIVAN(objCloneSettings, objCloneSettings._oServerConfigVan, "POST", "templates", _dataContent, false);
                                    _dataX = Newtonsoft.Json.JsonConvert.DeserializeObject(_data);
                                    _obj.FK_ID_SYN = vString._getValueToString(_dataX.data.template.id);
                                }
                                else
                                {
                                    // An already synchronised template is updated with PUT at
                                    // templates/{FK_ID_SYN}, so it relies on the id stored by an
                                    // earlier create.
                                    _data = vAPI._putDataIVAN(objCloneSettings, objCloneSettings._oServerConfigVan, "PUT", "templates/" + _obj.FK_ID_SYN, _dataContent, false);
                                }
                            }
                        }

                    }
                    else
                    {
                        // The direct path sends the flat payload to capNhatMauHoaDon using the
                        // caller's own settings, with no login step.
                        _data = vAPI._putDataIVAN(_objSettings, _objSettings._oServerConfigVan, "POST", "capNhatMauHoaDon", _dataContent, true);
                    }
                    // Both paths end here, and the response is read as vAPI.OutputData.dataOut,
                    // where only status and message are used.
                    var _objX = Newtonsoft.Json.JsonConvert.DeserializeObject<vAPI.OutputData.dataOut>(_data);
                    if (_objX != null && _objX.status == "success" && _templateCalled)
                    {
                        // The flag is stored as the string "true" because C_IS_SYNCHRONOUS is a
                        // text field that NumberUtils._attemptConvertBool parses on return.
                        _obj.C_IS_SYNCHRONOUS = "true";
                    }
                    else
                    {
                        // The service message is shown to the user; the direct path resets the
                        // flag, while the seller path keeps it so an already synchronised template
                        // is updated again with PUT on the next call.
                        Publib._showError(_objX.message, "Thông báo");
                        if (!_isLoginSeller) _obj.C_IS_SYNCHRONOUS = "false";
                        return false;
                    }
                    // The result is read back from the flag just set, so on success the return
                    // value matches C_IS_SYNCHRONOUS.
                    return NumberUtils._attemptConvertBool(_obj.C_IS_SYNCHRONOUS);//true = đã đồng bộ
                }
                return false; //none = không đồng bộ
            }
            catch
            {
                // Any exception from rendering, file access, the service calls or JSON parsing is
                // swallowed here; the method returns false, and C_IS_SYNCHRONOUS and FK_ID_SYN
                // keep whatever values they held when it was thrown.
                return false; //none = không đồng bộ
            }
        }
    }
}
