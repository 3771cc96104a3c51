/*
 * Builds the printable invoice report and returns it. It loads the layout in one of three ways:
 * from a file path, from the archived form layout when the invoice number falls inside an earlier
 * release, or from the current form layout. It resolves the issuing unit's details from XML or
 * JSON, binds the data produced by CreateData, and toggles conversion labels, signature panels,
 * lookup links and the watermark. The first copy (liên) is rendered first. Each further copy is
 * rendered with its own foreground colour, and its pages are appended to the first report. When
 * the result spans several pages and the form allows it, multi-page footer handlers are wired up.
 */
using DevExpress.DataAccess.ObjectBinding;
using DevExpress.XtraPrinting;
using DevExpress.XtraReports.UI;
using IXVILIA.LIB.API.Output;
using IXVILIA.LIB.Database.MySql;
using IXVILIA.LIB.Library;
using IXVILIA.LIB.Model;
using Newtonsoft.Json;
using System;
using System.Collections.Generic;
using System.Data;
using System.Drawing;
using System.Drawing.Printing;
using System.IO;
using System.Linq;
using static IXVILIA.LIB.API.Output.FormReleaseOutput;

namespace IXVILIA.REPORT.Library
{
    public partial class vReports
    {
        /// <summary>
        /// Load report hóa đơn
        /// </summary>
        /// <param name="_oFormTypeModel">Mẫu hiển thị</param>
        /// <param name="_path">Đường dẫn file</param>
        /// <param name="_isPrinterConvert">Có in chuyển đổi hay không?</param>
        /// <param name="_jsonDataInvoice">Dữ liệu Json</param>
        /// <returns>Tra giá trị XtraReport hiển thị</returns>
        public static XtraReport _loadReport(objSettings _oSettings, ref List<XtraReport> _lstXtraReport, FormTypeModel _oFormTypeModel, UnitModel _oUnitModel, UserModel _oUserModel, InvoiceModel _oInvoiceModel, List<GoodsRelateInvoiceModel> _lstSanPham, List<objLien> _lstLien, string _path, bool _isPrinterConvert, ref string _jsonDataInvoice)
        {
            bool bAutoWidth = false;
            XtraReport oXtraReport = new XtraReport();
            // The ref list is always replaced, so callers never see entries from an earlier call.
            // It ends up holding each rendered copy as a separate report, while the returned
            // report holds all their pages.
            _lstXtraReport = new List<XtraReport>();
            // Starts as an empty stream and is replaced only when a layout is read from the form
            // type. Later copies reload their layout from this same variable.
            Stream xtraReportLayoutStream = new MemoryStream();

            // Stays true unless the archived layout is chosen below. It decides whether the
            // current C_FORM_FILE layout is loaded.
            bool chooseFileReport = true;
            // An explicit file path takes precedence over any stored layout. If the path is empty
            // and _oFormTypeModel is null, no layout is loaded at all.
            if (vString._getValueToString(_path) != "")
            {
                oXtraReport.LoadLayout(_path);
                // A layout file needs no form type; without one, the form settings read below are
                // all left unset.
                if (_oFormTypeModel == null) _oFormTypeModel = new FormTypeModel();
            }
            else
            {
                if (_oFormTypeModel != null)
                {
                    // The archived layout is only considered for invoices that already have a
                    // positive number.
                    if (_oInvoiceModel != null && NumberUtils._attemptConvertInt(_oInvoiceModel.C_INVOICE_NUMBER) > 0)
                    {
                        if (vString._getValueToString(_oFormTypeModel.C_FORM_FILE_OLD) != "")
                        {
                            // C_FORM_FILE_OLD holds two parts separated by ';'. Index 0 is a
                            // Base64 layout and index 1 is a JSON list of releases.
                            var strFormRelease = _oFormTypeModel.C_FORM_FILE_OLD.Split(';');

                            List<formrelease> lstFormRelease = JsonConvert.DeserializeObject<List<formrelease>>(strFormRelease[1]);
                            // Picks the release whose id matches the invoice's FK_FORM_RELEASE,
                            // compared as strings. When there is no match, the current layout is
                            // used.
                            var ofirstFormRelease = lstFormRelease.Where(p => p.id == vString._getValueToString(_oInvoiceModel.FK_FORM_RELEASE)).FirstOrDefault();

                            if (ofirstFormRelease != null)
                            {
                                // The old layout applies while the invoice number does not exceed
                                // the release's invoice_number. For example, with a release number
                                // of 500, invoice 320 or 500 uses the old layout, and invoice 501
                                // falls through to C_FORM_FILE.
                                if (!(NumberUtils._attemptConvertInt(_oInvoiceModel.C_INVOICE_NUMBER) > NumberUtils._attemptConvertInt(ofirstFormRelease.invoice_number)))
                                {
                                    byte[] btSavePdf1 = Convert.FromBase64String(strFormRelease[0]);
                                    xtraReportLayoutStream = new MemoryStream(btSavePdf1);
                                    oXtraReport.LoadLayout(xtraReportLayoutStream);
                                    chooseFileReport = false;
                                }
                            }
                        }
                    }
                    if (chooseFileReport)
                    {
                        byte[] btSavePdf = Convert.FromBase64String(_oFormTypeModel.C_FORM_FILE);
                        xtraReportLayoutStream = new MemoryStream(btSavePdf);
                        oXtraReport.LoadLayout(xtraReportLayoutStream);
                    }
                }
            }

            // Filled by CreateData through its ref parameter. Its QRCode is read later for the
            // barcode on every copy.
            Hoadon oHoadon = new Hoadon();
            UnitModel oUnitRelateModel = new UnitModel();

            string strUnitInfo = vString._getValueToString(_oFormTypeModel.C_UNIT_INFO);

            // Unit details stored on the invoice override those on the form type, so an issued
            // invoice keeps the seller data it was created with.
            if (_oInvoiceModel != null && vString._getValueToString(_oInvoiceModel.C_UNIT_INFO) != "") strUnitInfo = vString._getValueToString(_oInvoiceModel.C_UNIT_INFO);

            try
            {

                // The unit info is parsed as XML first. Any exception, including from malformed
                // XML, switches to the JSON parse in the catch block.
                if (vString._getValueToString(strUnitInfo) != "")
                {
                    oUnitRelateModel = Xml._createListObject<UnitModel>(strUnitInfo, new UnitModel(), Xml._pathRootXml).FirstOrDefault();
                }
            }
            catch
            {
                // The JSON fallback maps named keys onto the model. It does not fill
                // C_FRIENDLY_NAME, so the check below then depends on _oUnitModel.
                dynamic objDynamic = JsonConvert.DeserializeObject(strUnitInfo);
                oUnitRelateModel.C_NAME = vString._getValueToString(objDynamic["name"]);
                oUnitRelateModel.C_TAX_CODE = vString._getValueToString(objDynamic["tax_code"]);
                oUnitRelateModel.C_ADRESS = vString._getValueToString(objDynamic["business_address"]);
                oUnitRelateModel.C_PHONE = vString._getValueToString(objDynamic["phone"]);
                oUnitRelateModel.C_EMAIL = vString._getValueToString(objDynamic["company_email"]);
                oUnitRelateModel.C_FAX = vString._getValueToString(objDynamic["fax"]);
                oUnitRelateModel.C_WEBSITE = vString._getValueToString(objDynamic["website"]);
                oUnitRelateModel.C_BANK_NAME = vString._getValueToString(objDynamic["bank_name"]);
                oUnitRelateModel.C_ACCOUNT_BANK = vString._getValueToString(objDynamic["bank_account_number"]);
            }

            // A signer name must come from either the related unit or the current unit. Otherwise
            // an error is shown and null is returned, leaving _lstXtraReport empty.
            if (vString._getValueToString(oUnitRelateModel.C_FRIENDLY_NAME) == "" && vString._getValueToString(_oUnitModel.C_FRIENDLY_NAME) == "")
            {
                Publib._showError("Chưa cập nhật thông tin người ký", "Thông báo");
                return null;
            }

            // Set by CreateData through ref. When it comes back true, the VAT-rate column is
            // reformatted below.
            bool bPrinterRelease = false;

            // With a copy list, the first copy's name is bound to the main report. Without one,
            // the conversion-specific labels are prepared instead.
            if (_lstLien != null && _lstLien.Count > 0)
            {
                //Bản sao
                if (_oInvoiceModel.C_INVOICE_FORM == "T" && _oInvoiceModel.C_NUMBER_PRINT >= 1)
                {
                    // For form "T" invoices already printed at least once, the "BẢN SAO" label is
                    // passed in place of the circulation text.
                    oXtraReport.DataSource = CreateData(_oSettings, _oUnitModel, oUnitRelateModel, _oUserModel, _oInvoiceModel, _lstSanPham, _lstLien[0].TEN_LIEN, "BẢN SAO", "", ref oHoadon, _oFormTypeModel, _isPrinterConvert, ref _jsonDataInvoice, ref bPrinterRelease);
                }
                else
                {
                    oXtraReport.DataSource = CreateData(_oSettings, _oUnitModel, oUnitRelateModel, _oUserModel, _oInvoiceModel, _lstSanPham, _lstLien[0].TEN_LIEN, "", "", ref oHoadon, _oFormTypeModel, _isPrinterConvert, ref _jsonDataInvoice, ref bPrinterRelease);
                }

                // The label bound to THUE_SUAT_GTGT is made to auto-size, and the first label
                // whose text is exactly "%" is hidden.
                if (bPrinterRelease)
                {
                    var allLabelControls = oXtraReport.AllControls<XRLabel>();
                    

                    List<XRLabel> lstAllLabelControls = allLabelControls.Cast<XRLabel>().ToList();

                    var orLabel = lstAllLabelControls.Where(p => p.DataBindings != null && p.DataBindings.Count > 0 && p.DataBindings[0].DataMember == "Products.OrderDetails.THUE_SUAT_GTGT").FirstOrDefault();
                    if (orLabel != null) orLabel.AutoWidth = true;

                    var labelVAT = lstAllLabelControls.Where(p => p.Text == "%").FirstOrDefault();
                    if (labelVAT != null) labelVAT.Visible = false;
                }
            }
            else
            {
                string strNameInLuuHanh = "";

                // Picks the conversion heading by the form type's invoice form. Other codes leave
                // it empty.
                switch (_oFormTypeModel.C_INVOICE_FORM)
                {
                    case "E":
                        strNameInLuuHanh = "(HÓA ĐƠN CHUYỂN ĐỔI TỪ HÓA ĐƠN ĐIỆN TỬ)";
                        break;
                    case "A":
                        strNameInLuuHanh = "(HÓA ĐƠN CHUYỂN ĐỔI TỪ HÓA ĐƠN XÁC THỰC)";
                        break;
                }

                // The multi-VAT flag is detected only once. It is set to "true" when cell
                // xrTableCell25 reads "Thuế suất", then saved. Exceptions are swallowed, so a
                // failed save leaves the stored value empty and detection runs again next time.
                if (vString._getValueToString(_oFormTypeModel.C_IS_MULTI_VAT) == "")
                {
                    try
                    {

                        XRTableCell xrLabel = oXtraReport.FindControl("xrTableCell25", true) as XRTableCell;

                        if (xrLabel != null && xrLabel.Text == "Thuế suất") _oFormTypeModel.C_IS_MULTI_VAT = "true";
                        else _oFormTypeModel.C_IS_MULTI_VAT = "false";

                        FormTypeModel._update(_oSettings, _oFormTypeModel, true);
                    }
                    catch { }
                }

                string strTextNNKhac = "";
                // The foreign-language conversion text is only supplied when the template contains
                // this label. It is then shown only for conversion printing.
                XRLabel lblNNKhac = oXtraReport.FindControl("xrChuyenDoiNuocNgoai", true) as XRLabel;
                if (lblNNKhac != null)
                {
                    strTextNNKhac = "(CONVERTED INVOICE FROM E-INVOICE)";
                    lblNNKhac.Visible = _isPrinterConvert;
                }

                XRPanel pnNgayChuyenDoi = oXtraReport.FindControl("pnNgayChuyenDoi", true) as XRPanel;

                // Outside conversion printing, the conversion date panel is hidden, and the date
                // and both conversion headings are cleared before CreateData receives them.
                if (!_isPrinterConvert)
                {
                    if (pnNgayChuyenDoi != null) pnNgayChuyenDoi.Visible = false;
                    oHoadon.NGAY_CD = "";
                    strNameInLuuHanh = "";
                    strTextNNKhac = "";
                }
                else
                {
                    if (pnNgayChuyenDoi != null) pnNgayChuyenDoi.Visible = true;
                }

                // A signature block is generated only when the template has no pnCKS panel, and
                // only for conversion printing or when settings mark the output as issued. The
                // signer name is the current unit's friendly name in upper case.
                if (_isPrinterConvert || (_oSettings != null && _oSettings.IsXuat))
                {
                    XRPanel pnCKSSign = oXtraReport.FindControl("pnCKS", true) as XRPanel;

                    if (pnCKSSign == null) _createSign(_oSettings, oXtraReport, vString._getValueToString(_oUnitModel.C_FRIENDLY_NAME).ToUpper(), _oInvoiceModel != null ? _oInvoiceModel.C_INVOICE_DATE : null, false);
                }

                oXtraReport.DataSource = CreateData(_oSettings, _oUnitModel, oUnitRelateModel, _oUserModel, _oInvoiceModel, _lstSanPham, "", strNameInLuuHanh, strTextNNKhac, ref oHoadon, _oFormTypeModel, _isPrinterConvert, ref _jsonDataInvoice, ref bPrinterRelease);

                // Same VAT-rate reformatting as in the copy branch, except word wrap is also
                // turned off and the "%" label is left visible.
                if (bPrinterRelease)
                {
                    var allLabelControls = oXtraReport.AllControls<XRLabel>();
                    if (allLabelControls != null)
                    {
                        List<XRLabel> lstAllLabelControls = allLabelControls.Cast<XRLabel>().ToList();
                        if (lstAllLabelControls != null && lstAllLabelControls.Count > 0)
                        {
                            var orLabel = lstAllLabelControls.Where(p => p.DataBindings != null && p.DataBindings.Count > 0 && p.DataBindings[0].DataMember == "Products.OrderDetails.THUE_SUAT_GTGT").FirstOrDefault();
                            if (orLabel != null)
                            {
                                orLabel.AutoWidth = true;
                                orLabel.WordWrap = false;
                            }
                        }
                    }
                }
            }

            // Layout tweaks are wrapped so that a template lacking a control or with a mismatched
            // control type does not stop rendering.
            try
            {
                XRLabel xrLabel = (XRLabel)oXtraReport.FindControl("lblHoaDonMau", true);
                // The sample-invoice label and the "signed by" panel are mutually exclusive, and
                // both are driven by IsHoaDonMau.
                if (xrLabel != null) xrLabel.Visible = _oFormTypeModel.IsHoaDonMau;

                XRPanel pnKyBoi = (XRPanel)oXtraReport.FindControl("pnKyBoi", true);
                if (pnKyBoi != null) pnKyBoi.Visible = !_oFormTypeModel.IsHoaDonMau;

                // The trial watermark is added only for form number "01GTKT0/000", and only when
                // the template has no watermark text of its own.
                if (_oFormTypeModel.C_NUMBER_FORM == "01GTKT0/000" && oXtraReport.Watermark.Text == "")
                {
                    oXtraReport.Watermark.Font = new Font("Times New Roman", 25f, FontStyle.Bold);
                    oXtraReport.Watermark.ForeColor = Color.FromArgb(0, 0, 0);
                    oXtraReport.Watermark.ImageTransparency = 227;
                    oXtraReport.Watermark.Text = "BẢN DÙNG THỬ";
                    oXtraReport.Watermark.TextTransparency = 194;
                }
            }
            catch
            {

            }

            oXtraReport.PrintingSystem.ExecCommand(PrintingSystemCommand.RemovePageMargins);
            // The barcode takes the QR value produced by the most recent CreateData call.
            XRBarCode HDCode = (XRBarCode)oXtraReport.FindControl("xrBarCode", true);
            if (HDCode != null) HDCode.Text = vString._getValueToString(oHoadon.QRCode);

            // With conversion forms enabled, the converter's signature panel shows only when
            // printing a conversion. Otherwise the buyer panel takes over the converter panel's
            // position, and the seller panel moves to a fixed X at the head-of-unit panel's
            // height.
            if (NumberUtils._attemptConvertBool(_oFormTypeModel.C_IS_USE_FORM_CONVERT))
            {
                XRPanel pnSignNguoiChuyenDoi = oXtraReport.FindControl("pnSignNguoiChuyenDoi", true) as XRPanel;
                if (pnSignNguoiChuyenDoi != null) pnSignNguoiChuyenDoi.Visible = _isPrinterConvert;


                if (!_isPrinterConvert)
                {
                    XRPanel pnSignNguoiMua = oXtraReport.FindControl("pnSignNguoiMua", true) as XRPanel;
                    if (pnSignNguoiMua != null)
                    {
                        // If the converter panel is absent, the buyer panel keeps its own
                        // location.
                        pnSignNguoiMua.LocationF = pnSignNguoiChuyenDoi != null ? pnSignNguoiChuyenDoi.LocationF : pnSignNguoiMua.LocationF;
                    }

                    XRPanel pnSignThuTruongDv = oXtraReport.FindControl("pnSignThuTruongDv", true) as XRPanel;
                    if (pnSignThuTruongDv != null)
                    {
                        XRPanel pnSignNguoiBan = oXtraReport.FindControl("pnSignNguoiBan", true) as XRPanel;
                        if (pnSignNguoiBan != null)
                        {
                            pnSignNguoiBan.LocationFloat = new DevExpress.Utils.PointFloat(339.4564F, pnSignThuTruongDv.LocationF.Y);
                        }
                    }
                }
            }

            // The buyer's digital-signature panel is only ever switched on here, once a buyer
            // signing date exists. It is never hidden.
            if (_oInvoiceModel != null && vString._getValueToString(_oInvoiceModel.C_BUYER_SIGNED_DATE) != "")
            {
                XRPanel pnCKSNguoiMua = oXtraReport.FindControl("pnCKSNguoiMua", true) as XRPanel;
                if (pnCKSNguoiMua != null)
                {
                    pnCKSNguoiMua.Visible = true;
                }
            }

            // Derives the lookup URL. An existing NavigateUrl wins. Otherwise the label text is
            // used with one trailing period removed; for example, a text of "abc." gives "abc". If
            // the label is missing or empty, the URL stays empty.
            XRLabel lblLinkTraCuu = (XRLabel)oXtraReport.FindControl("lblLinkTraCuu", true);

            string strUrlTraCuu = "";
            if (lblLinkTraCuu != null)
            {
                strUrlTraCuu = vString._getValueToString(lblLinkTraCuu.Text);
                if (vString._getValueToString(lblLinkTraCuu.Text) != "")
                {
                    if (vString._getValueToString(lblLinkTraCuu.NavigateUrl) == "")
                    {
                        // This is safe only because the enclosing check guarantees the text is
                        // non-empty.
                        string strLastCharTraCuu = lblLinkTraCuu.Text.Substring(vString._getValueToString(lblLinkTraCuu.Text).Length - 1);
                        if (strLastCharTraCuu == ".")
                        {
                            strUrlTraCuu = strUrlTraCuu.Substring(0, strUrlTraCuu.Length - 1);
                            lblLinkTraCuu.NavigateUrl = strUrlTraCuu;
                        }
                        else lblLinkTraCuu.NavigateUrl = lblLinkTraCuu.Text;
                    }
                    else strUrlTraCuu = vString._getValueToString(lblLinkTraCuu.NavigateUrl);
                }
            }

            // For numbered invoices that have a verification code, the verification label's link
            // gets a query carrying the unit's tax code, the display invoice number and the code.
            // The base is the label's own NavigateUrl, or the lookup URL derived above.
            if (_oInvoiceModel != null && NumberUtils._attemptConvertInt(_oInvoiceModel.C_INVOICE_NUMBER) > 0 && vString._getValueToString(_oInvoiceModel.C_VERIFY_INVOICE_CODE) != "")
            {
                XRLabel lblMaXacThuc = oXtraReport.FindControl("lblMaXacThuc", true) as XRLabel;
                if (lblMaXacThuc != null)
                {
                    if (vString._getValueToString(lblMaXacThuc.NavigateUrl) != "")
                    {
                        lblMaXacThuc.NavigateUrl = lblMaXacThuc.NavigateUrl + "/?mst=" + _oUnitModel.C_TAX_CODE + "&shd=" + _oInvoiceModel.Invoice_number_display + "&mtc=" + vString._getValueToString(_oInvoiceModel.C_VERIFY_INVOICE_CODE);
                    }
                    else lblMaXacThuc.NavigateUrl = strUrlTraCuu + "/?mst=" + _oUnitModel.C_TAX_CODE + "&shd=" + _oInvoiceModel.Invoice_number_display + "&mtc=" + vString._getValueToString(_oInvoiceModel.C_VERIFY_INVOICE_CODE);
                }
            }

            XRLabel lblXuatBoiPM = (XRLabel)oXtraReport.FindControl("lblXuatBoiPM", true);

            if (lblXuatBoiPM != null)
            {
                lblXuatBoiPM.NavigateUrl = "https://einvoice-portal.example";
            }

            // The status panel is shown for deleted or replaced invoices. For any other status it
            // keeps the template's default visibility.
            XRPanel pnTrangThaiHoaDon = (XRPanel)oXtraReport.FindControl("pnTrangThaiHoaDon", true);
            if (pnTrangThaiHoaDon != null && _oInvoiceModel != null)
            {
                if ((_oInvoiceModel.C_PROCESS_INVOICE_STATUS == "HD_XOA"
                    || _oInvoiceModel.C_PROCESS_INVOICE_STATUS == "HD_BI_THAY_THE"))
                {
                    pnTrangThaiHoaDon.Visible = true;
                }
            }

            // Final rules for the signature panel. TAO_MAU always shows it. When not converting,
            // any status other than DA_XUAT hides it. When converting, CHO_KY hides it. In every
            // other case it keeps its earlier visibility.
            XRPanel pnCKS = (XRPanel)oXtraReport.FindControl("pnCKS", true);
            if (pnCKS != null)
            {
                if (_oInvoiceModel != null && vString._getValueToString(_oInvoiceModel.C_STATUS) == "TAO_MAU")
                {
                    pnCKS.Visible = true;
                }
                else
                {
                    if ((!_isPrinterConvert && _oInvoiceModel != null && vString._getValueToString(_oInvoiceModel.C_STATUS) != "DA_XUAT"))
                    {
                        pnCKS.Visible = false;
                    }
                    else if (_oInvoiceModel != null && vString._getValueToString(_oInvoiceModel.C_STATUS) == "CHO_KY")
                    {
                        pnCKS.Visible = false;
                    }
                }
            }
           
            // The main report must be rendered before the loop appends pages from the other copies
            // to it.
            oXtraReport.CreateDocument();
            _lstXtraReport.Add(oXtraReport);

            if (_lstLien != null && _lstLien.Count > 1)
            {              
                // Each extra copy gets its own report instance. Index i uses form colour
                // C_COLOR_PAGE_(i+1), so i=1 uses page 2's colour. Indexes above 8 keep the
                // default foreground colour.
                for (int i = 1; i < _lstLien.Count; i++)
                {
                    XtraReport copyReport = new XtraReport();
                    if (vString._getValueToString(_path) != "")
                    {
                        copyReport.LoadLayout(_path);
                    }
                    else
                    {
                        if (_oFormTypeModel != null)
                        {
                            // The layout is read again from the stream kept from the first load.
                            // With no form type, the copy has an empty layout.
                            xtraReportLayoutStream.Position = 0;
                            copyReport.LoadLayout(xtraReportLayoutStream);
                        }
                    }

                    switch (i)
                    {
                        case 1:
                            // A stored colour that converts to 0 falls back to the fixed colour
                            // 24,23,22. When a file path is used, only the second copy is forced
                            // to that fallback.
                            copyReport.ForeColor = NumberUtils._attemptConvertInt(_oFormTypeModel.C_COLOR_PAGE_2) != 0 ? System.Drawing.Color.FromArgb(NumberUtils._attemptConvertInt(_oFormTypeModel.C_COLOR_PAGE_2)) : System.Drawing.Color.FromArgb(24, 23, 22);
                            if (vString._getValueToString(_path) != "")
                            {
                                copyReport.ForeColor = System.Drawing.Color.FromArgb(24, 23, 22);
                            }
                            break;
                        case 2:
                            copyReport.ForeColor = NumberUtils._attemptConvertInt(_oFormTypeModel.C_COLOR_PAGE_3) != 0 ? System.Drawing.Color.FromArgb(NumberUtils._attemptConvertInt(_oFormTypeModel.C_COLOR_PAGE_3)) : System.Drawing.Color.FromArgb(24, 23, 22);
                            break;
                        case 3:
                            copyReport.ForeColor = NumberUtils._attemptConvertInt(_oFormTypeModel.C_COLOR_PAGE_4) != 0 ? System.Drawing.Color.FromArgb(NumberUtils._attemptConvertInt(_oFormTypeModel.C_COLOR_PAGE_4)) : System.Drawing.Color.FromArgb(24, 23, 22);
                            break;
                        case 4:
                            copyReport.ForeColor = NumberUtils._attemptConvertInt(_oFormTypeModel.C_COLOR_PAGE_5) != 0 ? System.Drawing.Color.FromArgb(NumberUtils._attemptConvertInt(_oFormTypeModel.C_COLOR_PAGE_5)) : System.Drawing.Color.FromArgb(24, 23, 22);
                            break;
                        case 5:
                            copyReport.ForeColor = NumberUtils._attemptConvertInt(_oFormTypeModel.C_COLOR_PAGE_6) != 0 ? System.Drawing.Color.FromArgb(NumberUtils._attemptConvertInt(_oFormTypeModel.C_COLOR_PAGE_6)) : System.Drawing.Color.FromArgb(24, 23, 22);
                            break;
                        case 6:
                            copyReport.ForeColor = NumberUtils._attemptConvertInt(_oFormTypeModel.C_COLOR_PAGE_7) != 0 ? System.Drawing.Color.FromArgb(NumberUtils._attemptConvertInt(_oFormTypeModel.C_COLOR_PAGE_7)) : System.Drawing.Color.FromArgb(24, 23, 22);
                            break;
                        case 7:
                            copyReport.ForeColor = NumberUtils._attemptConvertInt(_oFormTypeModel.C_COLOR_PAGE_8) != 0 ? System.Drawing.Color.FromArgb(NumberUtils._attemptConvertInt(_oFormTypeModel.C_COLOR_PAGE_8)) : System.Drawing.Color.FromArgb(24, 23, 22);
                            break;
                        case 8:
                            copyReport.ForeColor = NumberUtils._attemptConvertInt(_oFormTypeModel.C_COLOR_PAGE_9) != 0 ? System.Drawing.Color.FromArgb(NumberUtils._attemptConvertInt(_oFormTypeModel.C_COLOR_PAGE_9)) : System.Drawing.Color.FromArgb(24, 23, 22);
                            break;
                    }

                    InvoiceCollection myinvoiceCollection = new InvoiceCollection();
                    // Each copy binds its own Hoadon: CreateData appends the goods to the one it is given.
                    oHoadon = new Hoadon();

                    //Bản sao
                    if (_oInvoiceModel.C_INVOICE_FORM == "T" && _oInvoiceModel.C_NUMBER_PRINT >= 1)
                    {
                        copyReport.DataSource = CreateData(_oSettings, _oUnitModel, oUnitRelateModel, _oUserModel, _oInvoiceModel, _lstSanPham, _lstLien[i].TEN_LIEN, "BẢN SAO", "", ref oHoadon, _oFormTypeModel, _isPrinterConvert, ref _jsonDataInvoice, ref bPrinterRelease);
                    }
                    else
                    {
                        copyReport.DataSource = CreateData(_oSettings, _oUnitModel, oUnitRelateModel, _oUserModel, _oInvoiceModel, _lstSanPham, _lstLien[i].TEN_LIEN, "", "", ref oHoadon, _oFormTypeModel, _isPrinterConvert, ref _jsonDataInvoice, ref bPrinterRelease);
                    }

                    copyReport.PrintingSystem.ExecCommand(PrintingSystemCommand.RemovePageMargins);

                    XRBarCode HDCode2 = (XRBarCode)copyReport.FindControl("xrBarCode", true);
                    if (HDCode2 != null) HDCode2.Text = vString._getValueToString(oHoadon.QRCode);
                    if (bPrinterRelease)
                    {
                        var allLabelControls = copyReport.AllControls<XRLabel>();

                        List<XRLabel> lstAllLabelControls = allLabelControls.Cast<XRLabel>().ToList();

                        var orLabel = lstAllLabelControls.Where(p => p.DataBindings != null && p.DataBindings.Count > 0 && p.DataBindings[0].DataMember == "Products.OrderDetails.THUE_SUAT_GTGT").FirstOrDefault();
                        if (orLabel != null) orLabel.AutoWidth = true;

                        var labelVAT = lstAllLabelControls.Where(p => p.Text == "%").FirstOrDefault();
                        if (labelVAT != null) labelVAT.Visible = false;
                    }

                    // The copy is rendered on its own so its pages exist before they are appended.
                    // The copy object is also kept in the caller's list.
                    copyReport.CreateDocument();
                  
                    _lstXtraReport.Add(copyReport);

                    // Appending pages merges all copies into one printable document. Continuous
                    // numbering makes page numbers run across copies instead of restarting.
                    oXtraReport.Pages.AddRange(copyReport.Pages);
                    oXtraReport.PrintingSystem.ContinuousPageNumbering = true;

                }
            }
           
            // The page count includes every appended copy. For example, three single-page copies
            // give three pages and enter this branch whenever C_IS_MULTI_PAGES is true.
            if (oXtraReport.Pages.Count > 1 && NumberUtils._attemptConvertBool(_oFormTypeModel.C_IS_MULTI_PAGES))
            {
                // Because the method is static, the report and form type are stored in static
                // fields before the footer, page-info and line handlers are attached.
                _mainXtrareport = oXtraReport;
                _objTypeForms = _oFormTypeModel;
                PageFooterBand xrPageFooterBand = (PageFooterBand)_mainXtrareport.FindControl("PageFooter", true);
                if (xrPageFooterBand != null) xrPageFooterBand.BeforePrint += new PrintEventHandler(_PageFooterBand_BeforePrint);

                XRLine oLine = (XRLine)_mainXtrareport.FindControl("line1", true);

                XRPageInfo oXRPageInfo = (XRPageInfo)oXtraReport.FindControl("xrPageInfo1", true);
                if(oXRPageInfo!=null)oXRPageInfo.PrintOnPage += new PrintOnPageEventHandler(_oXRPageInfo_PrintOnPage);

                if (oLine != null) oLine.PrintOnPage += new PrintOnPageEventHandler(Line1_PrintOnPage);

                oXtraReport.CreateDocument();
                _mainXtrareport.CreateDocument();
                oXtraReport = _mainXtrareport;
            }
            else
            {
                // For single-page output, the continuation label, the separator line and the page
                // number are hidden before the final render.
                XRLabel lblTiepTrangTruoc = oXtraReport.FindControl("lblTiepTrangTruoc", true) as XRLabel;
                if (lblTiepTrangTruoc != null) lblTiepTrangTruoc.Visible = false;

                XRLine line2 = oXtraReport.FindControl("line2", true) as XRLine;
                if (line2 != null) line2.Visible = false;

                XRPageInfo xrPageInfo1 = oXtraReport.FindControl("xrPageInfo1", true) as XRPageInfo;
                if (xrPageInfo1 != null) xrPageInfo1.Visible = false;

                oXtraReport.CreateDocument();
            }

            // The final render regenerates the main document, so the other copies' pages that it
            // dropped are appended to it again.
            for (int j = 1; j < _lstXtraReport.Count; j++) oXtraReport.Pages.AddRange(_lstXtraReport[j].Pages.Where(p => !oXtraReport.Pages.Contains(p)).ToList());

            return oXtraReport;
        }
    }
}
