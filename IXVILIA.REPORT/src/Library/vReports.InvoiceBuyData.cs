/*
 * Turns a received purchase invoice into a finished DevExpress report. _loadInvoiceReport picks a
 * .repx layout by the first two characters of the form code and binds it to the single-invoice
 * collection built by CreateDataInvoiceBuy. CreateDataInvoiceBuy fills the Hoadon with seller data
 * from the invoice and buyer data from the logged-in unit. Because that Hoadon is passed by ref,
 * the loader can read its QR code afterwards. The document is then rendered once to count pages
 * and rendered again with either continuation handlers attached or the continuation controls
 * hidden.
 */
using DevExpress.XtraReports.UI;
using IXVILIA.LIB.Library;
using IXVILIA.LIB.Model;
using System;
using System.Collections.Generic;
using System.Data;
using System.Linq;
using System.Drawing.Printing;
using IXVILIA.LIB.Database.MySql;
using System.Xml.Serialization;

namespace IXVILIA.REPORT.Library
{
    /// <summary>
    /// Bản báo cáo
    /// </summary>
    public partial class vReports
    {
        /// <summary>
        /// Returns a report whose document is already created, so callers can show or export it
        /// without calling CreateDocument themselves.
        /// </summary>
        public static XtraReport _loadInvoiceReport(objSettings _oSettings, InvoiceBuyModel _oInvoiceModel, List<GoodsRelateInvoiceBuyModel> _lstSanPham, UnitModel _oUnitLogin)
        {
            string url = "";
            // Form code "01" is the fallback when the invoice has no template code.
            string formCode = "01";
            if (vString._getValueToString(_oInvoiceModel.C_TEMPLATE_CODE) != "")
                formCode = vString._getValueToString(_oInvoiceModel.C_TEMPLATE_CODE).Substring(0, 2);
            switch (formCode)
            {
                case "01":
                    url = Publib.PathDataFilesTemptView + "01GTKT0.repx";
                    break;
                case "02":
                    url = Publib.PathDataFilesTemptView + "02GTTT0.repx";
                    break;
                case "03":
                    url = Publib.PathDataFilesTemptView + "03XKNB0.repx";
                    break;
                case "07":
                    url = Publib.PathDataFilesTemptView + "07KPTQ0.repx";
                    break;
                // Any unrecognised prefix uses the same layout as "01".
                default:
                    url = Publib.PathDataFilesTemptView + "01GTKT0.repx";
                    break;
            }
            XtraReport _xtraReport = new XtraReport();
            _xtraReport.LoadLayout(url);

            Hoadon _oHD = new Hoadon();
            // _oHD is passed by ref so that the barcode step below reads the same Hoadon instance
            // that was bound as the data source.
            _xtraReport.DataSource = CreateDataInvoiceBuy(_oSettings, _oInvoiceModel, _lstSanPham, ref _oHD, _oUnitLogin);

            try
            {
                // The signed-by panel is shown only when the invoice carries certificate data; if
                // the control is missing or is not a panel, the empty catch leaves the layout
                // unchanged.
                XRPanel panel = (XRPanel)_xtraReport.FindControl("pnKyBoi", true);
                if (panel != null)
                {
                    if (vString._getValueToString(_oInvoiceModel.C_CERTIFICATE_INFO) != "")
                        panel.Visible = true;
                    else
                        panel.Visible = false;
                }
            }
            catch { }

            // FitToPage is issued before any CreateDocument call in this method.
            _xtraReport.PrintingSystem.ExecCommand(DevExpress.XtraPrinting.PrintingSystemCommand.FitToPage);

            XRBarCode vbarCode = (XRBarCode)_xtraReport.FindControl("xrBarCode", true);
            // The barcode text comes from the Hoadon filled during data creation, and a template
            // without an "xrBarCode" control is skipped.
            if (vbarCode != null) vbarCode.Text = vString._getValueToString(_oHD.QRCode);

            #region Link hóa đơn
            XRLabel oXRLabel = (XRLabel)_xtraReport.FindControl("lblLinkTraCuu", true);
            string textlink = "";
            if (oXRLabel != null)
            {
                textlink = vString._getValueToString(oXRLabel.Text);
                if (vString._getValueToString(oXRLabel.Text) != "")
                {
                    // A navigate URL already set in the layout is left unchanged; otherwise the
                    // label text becomes the link.
                    if (vString._getValueToString(oXRLabel.NavigateUrl) == "")
                    {
                        string lastIndex = oXRLabel.Text.Substring(vString._getValueToString(oXRLabel.Text).Length - 1);
                        // A trailing period is dropped before the text is used as a URL, so text
                        // ending in "." links to the same text without the final dot.
                        if (lastIndex == ".")
                        {
                            textlink = textlink.Substring(0, textlink.Length - 1);
                            oXRLabel.NavigateUrl = textlink;
                        }
                        else
                            oXRLabel.NavigateUrl = oXRLabel.Text;
                    }
                    else
                        textlink = vString._getValueToString(oXRLabel.NavigateUrl);
                }
            }
            #endregion

            // This first render exists only to learn the page count that decides which branch
            // follows.
            _xtraReport.CreateDocument();
            if (_xtraReport.Pages.Count > 1)
            {
                _mainXtrareport = _xtraReport;
                PageFooterBand pageFooter = (PageFooterBand)_mainXtrareport.FindControl("PageFooter", true);
                // The footer and page-info handlers are attached only for multi-page output, after
                // the first render, so they take effect only in the re-render below.
                if (pageFooter != null) pageFooter.BeforePrint += new PrintEventHandler(_PageFooterBand_BeforePrint);

                #region Hiển thị dòng chữ "(*Tiếp trang sau)" và số trang
                XRLine line1 = (XRLine)_mainXtrareport.FindControl("line1", true);
                XRPageInfo xrPageInfo1 = (XRPageInfo)_xtraReport.FindControl("xrPageInfo1", true);
                if (xrPageInfo1 != null) xrPageInfo1.PrintOnPage += new PrintOnPageEventHandler(_oXRPageInfo_PrintOnPage);
                if (line1 != null) line1.PrintOnPage += new PrintOnPageEventHandler(Line1_PrintOnPage);
                #endregion

                // _xtraReport and _mainXtrareport are the same object here, so both calls rebuild
                // one document with the handlers attached.
                _xtraReport.CreateDocument();
                _mainXtrareport.CreateDocument();
                _xtraReport = _mainXtrareport;
            }
            else
            {
                #region Ẩn dòng chữ "(*Tiếp trang sau)" và số trang
                // On a single page the continuation label, the line named "line2" and the page
                // number are hidden before the final render.
                XRLabel lblTiepTrangTruoc = (XRLabel)_xtraReport.FindControl("lblTiepTrangTruoc", true);
                if (lblTiepTrangTruoc != null) lblTiepTrangTruoc.Visible = false;

                XRLine line1 = (XRLine)_xtraReport.FindControl("line2", true);
                if (line1 != null) line1.Visible = false;

                XRPageInfo xrPageInfo1 = (XRPageInfo)_xtraReport.FindControl("xrPageInfo1", true);
                if (xrPageInfo1 != null) xrPageInfo1.Visible = false;
                #endregion

                _xtraReport.CreateDocument();
            }

            return _xtraReport;
        }

        /// <summary>
        /// Builds a collection that always holds exactly one Hoadon, the one passed in by ref,
        /// filled from the invoice, the login unit and the product list.
        /// </summary>
        public static InvoiceCollection CreateDataInvoiceBuy(objSettings _oSettings, InvoiceBuyModel _oInvoiceModel, List<GoodsRelateInvoiceBuyModel> _lstSanPham, ref Hoadon _oHD, UnitModel _oUnitLogin)
        {
            string culture = "en-US";
            int floatnumber = 0;
            if (_oSettings != null && _oSettings._oSystemPara != null)
            {
                // The settings flag chooses the number culture: en-US when DecimalSymbolComma is
                // set and vi-VN otherwise, with en-US also used when settings are absent.
                culture = _oSettings._oSystemPara.DecimalSymbolComma ? "en-US" : "vi-VN";
                floatnumber = _oSettings._oSystemPara.AfterDecimalNumber;
            }
            int roundFloatNumber = 0;
            // The exchange-rate rounding stays at 0 unless the invoice has a decimal structure, in
            // which case the "TY_GIA" format for its currency sets it.
            if (_oInvoiceModel != null && vString._getValueToString(_oInvoiceModel.C_STRUCTURE_DECIMAL) != "")
                roundFloatNumber = Publib._formatTypeMoney(vString._getValueToString(_oInvoiceModel.C_STRUCTURE_DECIMAL),
                    "TY_GIA", _oSettings, vString._getValueToString(_oInvoiceModel.C_CURRENCY_CODE));
            InvoiceCollection _invoiceCollection = new InvoiceCollection();
            #region Hóa đơn
            if (_oInvoiceModel == null) _oInvoiceModel = new InvoiceBuyModel();
            _oHD.SO_HD = InvoiceModel._replaceSoHoaDon(NumberUtils._attemptConvertInt(_oInvoiceModel.C_INVOICE_NUMBER));
            _oHD.MAU_SO_HD = vString._getValueToString(_oInvoiceModel.C_TEMPLATE_CODE);
            _oHD.KY_HIEU_HD = vString._getValueToString(_oInvoiceModel.C_INVOICE_SERIES);
            _oHD.GHI_CHU = vString._getValueToString(_oInvoiceModel.C_NOTES);
            // Date fields are filled only for a real issue date, and a null date or
            // DateTime.MinValue leaves them at their Hoadon defaults.
            if (_oInvoiceModel.C_INVOICE_ISSUED_DATE != null && _oInvoiceModel.C_INVOICE_ISSUED_DATE != DateTime.MinValue)
            {
                _oHD.NGAY_LAP_HD = _oInvoiceModel.C_INVOICE_ISSUED_DATE.Value.ToString("dd/MM/yyyy");
                _oHD.NGAY_HD = _oInvoiceModel.C_INVOICE_ISSUED_DATE.Value.ToString("dd");
                _oHD.THANG_HD = _oInvoiceModel.C_INVOICE_ISSUED_DATE.Value.ToString("MM");
                _oHD.NAM_HD = _oInvoiceModel.C_INVOICE_ISSUED_DATE.Value.ToString("yyyy");
                _oHD.NGAY_THANG_NAM_HD = _oInvoiceModel.C_INVOICE_ISSUED_DATE;
            }
            if (_oInvoiceModel.C_SIGNED_DATE != null && _oInvoiceModel.C_SIGNED_DATE != DateTime.MinValue)
            {
                // When IsNoDisplaySign is set, the signing time is dropped and only the day is
                // shown.
                if(_oSettings == null || _oSettings._oSystemPara == null || !_oSettings._oSystemPara.IsNoDisplaySign)
                    _oHD.NGAY_KY = _oInvoiceModel.C_SIGNED_DATE.Value.ToString("dd/MM/yyyy HH:mm:ss");
                else
                    _oHD.NGAY_KY = _oInvoiceModel.C_SIGNED_DATE.Value.ToString("dd/MM/yyyy");
            }

            DateTime _dateTimeServer = DateTime.Now;
            if (_oSettings != null && _oSettings._oConnectionType != null)
                _dateTimeServer = vDateTime._getDateTime(_oSettings, false);

            #region Hiển thị ký bởi ai
            try
            {
                Org.BouncyCastle.X509.X509CertificateParser _oParser = new Org.BouncyCastle.X509.X509CertificateParser();
                // The certificate is Base64 data from the invoice, and any decode or parse failure
                // is swallowed, which leaves KY_BOI unset.
                System.Security.Cryptography.X509Certificates.X509Certificate2 _oCert = new System.Security.Cryptography.X509Certificates.X509Certificate2(Convert.FromBase64String(vString._getValueToString(_oInvoiceModel.C_CERTIFICATE_INFO)));
                string[] name = _oCert.Subject.ToString().Split(',');
                // The subject is split on commas and the first part containing "CN=" is used, so
                // "CN=Test Signer, O=X" yields "TEST SIGNER".
                string _oNameSign = name.Where(p => p != "" && p.ToUpper().Contains("CN=")).FirstOrDefault();
                _oHD.KY_BOI = _oNameSign != null ? _oNameSign.Replace("CN=", "").ToUpper().Trim() : "";
            }
            catch
            {
            }
            #endregion

            _oHD.TEN_DV = vString._getValueToString(_oInvoiceModel.C_SELLER_LEGAL_NAME).ToUpper();
            // Each tax-code character is separated by a space, so "0101234567" becomes "0 1 0 1 2
            // 3 4 5 6 7".
            _oHD.MST_DV = string.Join(" ", vString._getValueToString(_oInvoiceModel.C_SELLER_TAXCODE).Select(c => c).ToArray<char>());
            _oHD.DIA_CHI_DK_DV = vString._getValueToString(_oInvoiceModel.C_SELLER_ADDRESS_LINE);
            _oHD.DIEN_THOAI_DV = vString._getValueToString(_oInvoiceModel.C_SELLER_MOBILE);
            _oHD.EMAIL_DV = vString._getValueToString(_oInvoiceModel.C_SELLER_EMAIL);
            _oHD.CHI_NHANH_TAI_KHOAN_DV = vString._getValueToString(_oInvoiceModel.C_BANK_NAME);

            // Buyer fields come from the logged-in unit rather than the invoice, because the unit
            // is the receiving buyer.
            _oHD.TEN_NGUOI_MUA = vString._getValueToString(_oUnitLogin.C_CONTACT_NAME);
            _oHD.TEN_DV_MUA = vString._getValueToString(_oUnitLogin.C_NAME);
            _oHD.TEN_KHACH_HANG = vString._getValueToString(_oUnitLogin.C_NAME);
            _oHD.DIA_CHI_MUA = vString._getValueToString(_oUnitLogin.C_ADRESS);
            _oHD.DIEN_THOAI_MUA = vString._getValueToString(_oUnitLogin.C_MOBILE);
            _oHD.HINH_THUC_TT = vString._getValueToString(_oInvoiceModel.C_PAYMENT_METHOD_NAME);
            _oHD.TAI_KHOAN_MUA = vString._getValueToString(_oUnitLogin.C_BANK_NAME);
            _oHD.VPGD = "";
            string _exchang_rate = ConvertObject._convertDecimalDisplayInvoice(culture, NumberUtils._attemptConvertDecimal(vString._getValueToString(_oInvoiceModel.C_EXCHANG_RATE)), roundFloatNumber);
            // The rate text is built from the currency code and the culture-formatted rate, using
            // the rounding found above.
            _oHD.TY_GIA = "Tỷ giá: 1 " + vString._getValueToString(_oInvoiceModel.C_CURRENCY_CODE) + " = " + _exchang_rate + " VND";
            _oHD.MST_MUA = vString._getValueToString(_oUnitLogin.C_TAX_CODE);
            // When the invoice has no verification code, a dotted placeholder fills the blank so
            // the field still prints.
            _oHD.MA_XACTHUC = vString._getValueToString(_oInvoiceModel.C_VERIFY_INVOICE_CODE) == "" ? "................................." : vString._getValueToString(_oInvoiceModel.C_VERIFY_INVOICE_CODE);

            #region Mã số thuế  
            if (_oHD.MST_MUA != null && _oHD.MST_MUA.Length > 0)
            {
                // The buyer tax code is split into up to fourteen single-character cells.
                // Positions past its length get "", and characters after the fourteenth are
                // dropped. For "0101234567-001", NUMBER11 is "-" and NUMBER14 is "1".
                _oHD.NUMBER1 = _oHD.MST_MUA.Length > 0 ? _oHD.MST_MUA.Substring(0, 1) : "";
                _oHD.NUMBER2 = _oHD.MST_MUA.Length > 1 ? _oHD.MST_MUA.Substring(1, 1) : "";
                _oHD.NUMBER3 = _oHD.MST_MUA.Length > 2 ? _oHD.MST_MUA.Substring(2, 1) : "";
                _oHD.NUMBER4 = _oHD.MST_MUA.Length > 3 ? _oHD.MST_MUA.Substring(3, 1) : "";
                _oHD.NUMBER5 = _oHD.MST_MUA.Length > 4 ? _oHD.MST_MUA.Substring(4, 1) : "";
                _oHD.NUMBER6 = _oHD.MST_MUA.Length > 5 ? _oHD.MST_MUA.Substring(5, 1) : "";
                _oHD.NUMBER7 = _oHD.MST_MUA.Length > 6 ? _oHD.MST_MUA.Substring(6, 1) : "";
                _oHD.NUMBER8 = _oHD.MST_MUA.Length > 7 ? _oHD.MST_MUA.Substring(7, 1) : "";
                _oHD.NUMBER9 = _oHD.MST_MUA.Length > 8 ? _oHD.MST_MUA.Substring(8, 1) : "";
                _oHD.NUMBER10 = _oHD.MST_MUA.Length > 9 ? _oHD.MST_MUA.Substring(9, 1) : "";
                _oHD.NUMBER11 = _oHD.MST_MUA.Length > 10 ? _oHD.MST_MUA.Substring(10, 1) : "";
                _oHD.NUMBER12 = _oHD.MST_MUA.Length > 11 ? _oHD.MST_MUA.Substring(11, 1) : "";
                _oHD.NUMBER13 = _oHD.MST_MUA.Length > 12 ? _oHD.MST_MUA.Substring(12, 1) : "";
                _oHD.NUMBER14 = _oHD.MST_MUA.Length > 13 ? _oHD.MST_MUA.Substring(13, 1) : "";
            }
            #endregion

            #endregion

            #region Sản phẩm

            List<objGoodsRelateInvoice> _lstProdRelate = new List<objGoodsRelateInvoice>();
            // The product helper also fills _lstProdRelate by ref, and the returned Sanpham is
            // attached to this Hoadon.
            Sanpham _spInvoice = CreateProductInvoiceBuy(_oSettings, _oInvoiceModel, _lstSanPham, ref _lstProdRelate);
            _oHD.Add(_spInvoice);

            #endregion
            _invoiceCollection.Add(_oHD);
            return _invoiceCollection;
        }
    }
}
