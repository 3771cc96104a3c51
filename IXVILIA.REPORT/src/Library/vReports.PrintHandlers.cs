/*
 * Adjusts DevExpress invoice layouts while they print and assembles many invoices into one report.
 * The three print handlers read the static _mainXtrareport and _objTypeForms fields, so those must
 * point at the report being rendered before its document is built. Each handler looks up a named
 * control and changes its visibility based on the page count. _createSign and _createSignNguoiMua
 * add new picture and label controls to existing bands, and _createSign sizes its labels through
 * _setWidth. _loadMultiReport builds each invoice through _loadReport, hides the signature panel
 * for invoices that are not yet signed, and merges every result into one output report.
 */
using DevExpress.XtraReports.UI;
using IXVILIA.LIB.Database.MySql;
using IXVILIA.LIB.Library;
using IXVILIA.LIB.Message;
using IXVILIA.LIB.Model;
using IXVILIA.REPORT.Properties;
using Newtonsoft.Json;
using System;
using System.Collections.Generic;
using System.Data;
using System.Drawing;
using System.Drawing.Printing;
using System.IO;
using System.Linq;

namespace IXVILIA.REPORT.Library
{
    public partial class vReports
    {
        /// <summary>
        /// Report whose controls the print handlers look up by name. The handlers use it without a
        /// null check, so it must reference the report being printed before any of them fires.
        /// </summary>
        private static XtraReport _mainXtrareport;
        /// <summary>
        /// Form type the page-footer handler reads C_COUNT_GOODS from. When it is null, that
        /// handler stores an empty FormTypeModel here, and that value persists for later reports
        /// because the field is static.
        /// </summary>
        private static FormTypeModel _objTypeForms;

        /// <summary>
        /// Ẩn thông tin footer khi báo cáo chỉ có một trang.
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private static void _oXRPageInfo_PrintOnPage(object sender, PrintOnPageEventArgs e)
        {
            
            // A single-page document needs no page numbering, so the control is suppressed only in
            // that case; with two or more pages it prints on every page.
            if (e.PageCount == 1)
                e.Cancel = true;
        }
        /// <summary>
        /// Hiển thị văn bản <Tiếp trang sau> ... <Tiếp trang trước>.
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private static void Line1_PrintOnPage(object sender, PrintOnPageEventArgs e)
        {
            // Searches the whole control tree for line2 on every page. If the layout has no such
            // control, the handler does nothing.
            XRLine _oXRLine = (XRLine)_mainXtrareport.FindControl("line2", true);
            if (_oXRLine != null)
            {
                // The line marks that content continues, so it shows on every page except the
                // last. Example: with PageCount 3, pages at index 0 and 1 show it and index 2
                // (PageCount - 1) hides it; a one-page document never shows it.
                if (e.PageCount > 1)
                {
                    _oXRLine.Visible = true;
                    if (e.PageIndex == e.PageCount - 1)
                        _oXRLine.Visible = false;
                }
                else
                    _oXRLine.Visible = false;
            }
        }

        /// <summary>
        /// Hiển thị văn bản 'Tiếp trang trước' nếu như số trang lớn hơn 1.
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private static void _PageFooterBand_BeforePrint(object sender, PrintEventArgs e)
        {
            // The label is shown only while the printing system already reports at least one page.
            // With a page count of 0 it is hidden.
            XRLabel _oXRLabel = (XRLabel)_mainXtrareport.FindControl("lblTiepTrangTruoc", true);
            if (_oXRLabel != null)
                _oXRLabel.Visible = _mainXtrareport.PrintingSystem.PageCount > 0;
            // Placeholder so the C_COUNT_GOODS read below cannot dereference null; the replacement
            // stays in the static field for later calls.
            if (_objTypeForms == null)
                _objTypeForms = new FormTypeModel();
            // Only when the converted C_COUNT_GOODS differs from 1 does xrPageInfo1 follow the
            // page count. When it equals 1, the control keeps whatever visibility it already had.
            if (NumberUtils._attemptConvertInt(_objTypeForms.C_COUNT_GOODS) != 1)
            {
                XRPageInfo _oXRPageInfo = (XRPageInfo)_mainXtrareport.FindControl("xrPageInfo1", true);
                if (_oXRPageInfo != null)
                    _oXRPageInfo.Visible = _mainXtrareport.PrintingSystem.PageCount > 0;
            }
        }

        /// <summary>
        /// Tạo panel chứ thông tin chữ ký và chữ người ký (Đối với báo cáo ReportKit)
        /// </summary>
        public static void _createSign(objSettings _oSettings, DevExpress.XtraReports.UI.XtraReport _oXtraReport, string _name, DateTime? _dteSign, bool _isSignPattern)
        {
            // All three lookups search nested controls. The seller panel only supplies an anchor
            // position in sign-pattern mode, and nothing is added at all when the bottom margin
            // band is missing.
            DevExpress.XtraReports.UI.XRPanel _oXRPanel = (DevExpress.XtraReports.UI.XRPanel)_oXtraReport.FindControl("pnSignNguoiBan", true);
            DevExpress.XtraReports.UI.SubBand _oSubBand = (DevExpress.XtraReports.UI.SubBand)_oXtraReport.FindControl("subBand1", true);
            DevExpress.XtraReports.UI.BottomMarginBand _oBottomMarginBand = (DevExpress.XtraReports.UI.BottomMarginBand)_oXtraReport.FindControl("bottomMarginBand1", true);

            if (_oBottomMarginBand != null)
            {
                // The band is forced visible and grows by 10 on every call, so calling this twice
                // on the same report adds 20 and two sets of signature controls.
                _oBottomMarginBand.Visible = true;
                _oBottomMarginBand.HeightF = _oBottomMarginBand.HeightF + 10;
                DevExpress.XtraReports.UI.XRPictureBox _oXRPictureBox = new DevExpress.XtraReports.UI.XRPictureBox();
                DevExpress.XtraReports.UI.XRPictureBox _oXRPictureBoxVm = new DevExpress.XtraReports.UI.XRPictureBox();
                DevExpress.XtraReports.UI.XRLabel _oXRLabel1 = new DevExpress.XtraReports.UI.XRLabel();
                DevExpress.XtraReports.UI.XRLabel _oXRLabel2 = new DevExpress.XtraReports.UI.XRLabel();
                // _name must not be null, because it is upper-cased before any control is placed.
                _oXRLabel1.Text = "Người ký:" + _name.ToUpper();
                // IsNoDisplaySign switches between a full timestamp and a date-only stamp. A null
                // _dteSign leaves just the caption text in either case.
                if (!_oSettings._oSystemPara.IsNoDisplaySign)
                    _oXRLabel2.Text = "Ngày ký:" + (_dteSign != null ? _dteSign.Value.ToString("dd/MM/yyyy HH:mm:ss") : "");
                else
                    _oXRLabel2.Text = "Ngày ký:" + (_dteSign != null ? _dteSign.Value.ToString("dd/MM/yyyy") : "");
                _oXRLabel2.Font = new Font("Arial", 6.75F, FontStyle.Regular, GraphicsUnit.Point, ((byte)(163)));
                _oXRLabel1.Font = new Font("Arial", 6.75F, FontStyle.Regular, GraphicsUnit.Point, ((byte)(163)));

                _oXRPictureBox.LocationFloat = new DevExpress.Utils.PointFloat(479, 0);
                _oXRPictureBox.HeightF = 27f;
                _oXRPictureBox.WidthF = 100f;
                _oXRPictureBox.Image = global::IXVILIA.REPORT.Properties.Resources.chukydientu;
                _oXRPictureBox.Dpi = 96f;

                _oXRLabel1.HeightF = 20;
                _oXRLabel1.LocationFloat = new DevExpress.Utils.PointFloat(481, 15);
                _oXRLabel1.AutoWidth = true;
                _oXRLabel1.TextAlignment = DevExpress.XtraPrinting.TextAlignment.TopRight;
                _oXRLabel1.Dpi = 96f;

                _oXRLabel2.LocationFloat = new DevExpress.Utils.PointFloat(481, 25);
                _oXRLabel2.HeightF = 10;
                _oXRLabel2.Dpi = 96f;

                // Widths must be set before the Left calculations below, because those subtract
                // the label width from the page width.
                _setWidth(_oXRLabel1, _isSignPattern);
                _setWidth(_oXRLabel2, _isSignPattern);
                // Page width is capped at 737 so the block right-aligns within that limit.
                // Example: a PageWidth of 827 becomes 737, and a label widened to 298 gets Left
                // 737 - 298 = 439; the picture and date label share that left edge.
                int _pageWidth = _oXtraReport.PageWidth > 736 ? 737 : _oXtraReport.PageWidth;
                _oXRLabel1.Left = _pageWidth - (int)_oXRLabel1.SizeF.Width;
                _oXRLabel2.Left = _oXRLabel1.Left;
                _oXRPictureBox.Left = _oXRLabel1.Left;
                // In sign-pattern mode the labels get zero height and a fixed width of 200, and
                // they go into the sub band under the seller panel instead of the bottom margin.
                if (_isSignPattern)
                {
                    _oXRLabel1.HeightF = 0;
                    _oXRLabel2.HeightF = 0;
                    _oXRLabel1.TextAlignment = DevExpress.XtraPrinting.TextAlignment.TopLeft;
                    if (_oXRPanel != null)
                    {
                        PaperSize _oPaperSize = new PaperSize();
                        // A5 pages use smaller offsets under the panel (50/65/78 instead of
                        // 100/115/128) and start 20 left of the panel X; the name label then moves
                        // a further 10 left. Example: with a 200-wide label and a page at least
                        // 737 wide, Left becomes 737 - 200 - 10 = 527.
                        if (_oXtraReport.PaperKind == System.Drawing.Printing.PaperKind.A5)
                        {
                            _oXRPictureBox.LocationFloat = new DevExpress.Utils.PointFloat(_oXRPanel.LocationF.X - 20, _oXRPanel.LocationF.Y + 50);
                            _oXRLabel1.LocationFloat = new DevExpress.Utils.PointFloat(_oXRPanel.LocationF.X - 20, _oXRPanel.LocationF.Y + 65);
                            _oXRLabel2.LocationFloat = new DevExpress.Utils.PointFloat(_oXRPanel.LocationF.X - 20, _oXRPanel.LocationF.Y + 78);
                            _oXRLabel1.Left = _pageWidth - (int)_oXRLabel1.SizeF.Width - 10;
                        }
                        else
                        {
                            _oXRPictureBox.LocationFloat = new DevExpress.Utils.PointFloat(_oXRPanel.LocationF.X, _oXRPanel.LocationF.Y + 100);
                            _oXRLabel1.LocationFloat = new DevExpress.Utils.PointFloat(_oXRPanel.LocationF.X, _oXRPanel.LocationF.Y + 115);
                            _oXRLabel2.LocationFloat = new DevExpress.Utils.PointFloat(_oXRPanel.LocationF.X, _oXRPanel.LocationF.Y + 128);
                            _oXRLabel1.Left = _pageWidth - (int)_oXRLabel1.SizeF.Width;
                        }
                    }
                    // After the branch, the date label and picture take the name label's left edge
                    // again, so all three stay aligned even when no panel was found.
                    _oXRLabel2.Left = _oXRLabel1.Left;
                    _oXRPictureBox.Left = _oXRLabel1.Left;
                    // The layout must contain subBand1 in this mode, because the lookup result is
                    // used directly.
                    _oSubBand.Controls.AddRange(new DevExpress.XtraReports.UI.XRControl[] { _oXRLabel1, _oXRLabel2, _oXRPictureBox });
                }
                else
                    _oBottomMarginBand.Controls.AddRange(new DevExpress.XtraReports.UI.XRControl[] { _oXRLabel1, _oXRLabel2, _oXRPictureBox });
            }
        }

        /// <summary>
        /// Tạo panel chứ thông tin chữ ký và chữ người ký trong phần footer của form đối với mẫu Vne.
        /// </summary>
        public static void _createSignNguoiMua(DevExpress.XtraReports.UI.XtraReport _oXtraReport, string _name, string _dteSign)
        {
            // Builds a fixed buyer signature block. The captions sit at X 0 with their data labels
            // just to the right, the name row at about Y 13, the date row at about Y 24, and a
            // picture at the panel origin. Clearing every StylePriority flag lets the explicit
            // font, border and padding values win over report styles.
            DevExpress.XtraReports.UI.XRLabel _lblNgayKy = new DevExpress.XtraReports.UI.XRLabel();
            _lblNgayKy.BorderDashStyle = DevExpress.XtraPrinting.BorderDashStyle.Solid;
            _lblNgayKy.Borders = DevExpress.XtraPrinting.BorderSide.None;
            _lblNgayKy.Dpi = 96F;
            _lblNgayKy.Font = new System.Drawing.Font("Arial", 6.75F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            _lblNgayKy.LocationFloat = new DevExpress.Utils.PointFloat(0F, 23.96016F);
            _lblNgayKy.Name = "_lblNgayKy";
            _lblNgayKy.Padding = new DevExpress.XtraPrinting.PaddingInfo(2, 0, 0, 0, 96F);
            _lblNgayKy.SizeF = new System.Drawing.SizeF(40.56527F, 11F);
            _lblNgayKy.StylePriority.UseBorderDashStyle = false;
            _lblNgayKy.StylePriority.UseBorders = false;
            _lblNgayKy.StylePriority.UseFont = false;
            _lblNgayKy.StylePriority.UsePadding = false;
            _lblNgayKy.StylePriority.UseTextAlignment = false;
            _lblNgayKy.Text = "Ngày ký: ";
            _lblNgayKy.TextAlignment = DevExpress.XtraPrinting.TextAlignment.TopLeft;

            DevExpress.XtraReports.UI.XRLabel _lblNguoiKy = new DevExpress.XtraReports.UI.XRLabel();
            _lblNguoiKy.BorderDashStyle = DevExpress.XtraPrinting.BorderDashStyle.Solid;
            _lblNguoiKy.Borders = DevExpress.XtraPrinting.BorderSide.None;
            _lblNguoiKy.Dpi = 96F;
            _lblNguoiKy.Font = new System.Drawing.Font("Arial", 6.75F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            _lblNguoiKy.LocationFloat = new DevExpress.Utils.PointFloat(0F, 12.96016F);
            _lblNguoiKy.Name = "_lblNguoiKy";
            _lblNguoiKy.Padding = new DevExpress.XtraPrinting.PaddingInfo(2, 0, 0, 0, 96F);
            _lblNguoiKy.SizeF = new System.Drawing.SizeF(45.39393F, 11F);
            _lblNguoiKy.StylePriority.UseBorderDashStyle = false;
            _lblNguoiKy.StylePriority.UseBorders = false;
            _lblNguoiKy.StylePriority.UseFont = false;
            _lblNguoiKy.StylePriority.UsePadding = false;
            _lblNguoiKy.StylePriority.UseTextAlignment = false;
            _lblNguoiKy.Text = "Người ký: ";
            _lblNguoiKy.TextAlignment = DevExpress.XtraPrinting.TextAlignment.MiddleLeft;

            DevExpress.XtraReports.UI.XRLabel _lblDataNgayKy = new DevExpress.XtraReports.UI.XRLabel();
            _lblDataNgayKy.BorderDashStyle = DevExpress.XtraPrinting.BorderDashStyle.Solid;
            _lblDataNgayKy.Borders = DevExpress.XtraPrinting.BorderSide.None;
            // _dteSign is shown exactly as given, so the caller chooses its format; _createSign,
            // by contrast, formats a DateTime itself.
            _lblDataNgayKy.Text = _dteSign;
            _lblDataNgayKy.Dpi = 96F;
            _lblDataNgayKy.Font = new System.Drawing.Font("Arial", 6.75F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            _lblDataNgayKy.LocationFloat = new DevExpress.Utils.PointFloat(36.50774F, 23.96016F);
            _lblDataNgayKy.Name = "_lblDataNgayKy";
            _lblDataNgayKy.Padding = new DevExpress.XtraPrinting.PaddingInfo(3, 0, 0, 0, 96F);
            _lblDataNgayKy.SizeF = new System.Drawing.SizeF(180.2397F, 11F);
            _lblDataNgayKy.StylePriority.UseBorderDashStyle = false;
            _lblDataNgayKy.StylePriority.UseBorders = false;
            _lblDataNgayKy.StylePriority.UseFont = false;
            _lblDataNgayKy.StylePriority.UsePadding = false;
            _lblDataNgayKy.StylePriority.UseTextAlignment = false;
            _lblDataNgayKy.TextAlignment = DevExpress.XtraPrinting.TextAlignment.TopLeft;

            DevExpress.XtraReports.UI.XRLabel _lblDataNguoiKy = new DevExpress.XtraReports.UI.XRLabel();
            _lblDataNguoiKy.BorderDashStyle = DevExpress.XtraPrinting.BorderDashStyle.Solid;
            _lblDataNguoiKy.Borders = DevExpress.XtraPrinting.BorderSide.None;
            _lblDataNguoiKy.Text = _name;
            _lblDataNguoiKy.Dpi = 96F;
            _lblDataNguoiKy.Font = new System.Drawing.Font("Arial", 6.75F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            _lblDataNguoiKy.LocationFloat = new DevExpress.Utils.PointFloat(43.25113F, 12.96017F);
            _lblDataNguoiKy.Name = "_lblDataNguoiKy";
            _lblDataNguoiKy.Padding = new DevExpress.XtraPrinting.PaddingInfo(3, 0, 0, 0, 96F);
            _lblDataNguoiKy.SizeF = new System.Drawing.SizeF(173.3303F, 11F);
            _lblDataNguoiKy.StylePriority.UseBorderDashStyle = false;
            _lblDataNguoiKy.StylePriority.UseBorders = false;
            _lblDataNguoiKy.StylePriority.UseFont = false;
            _lblDataNguoiKy.StylePriority.UsePadding = false;
            _lblDataNguoiKy.StylePriority.UseTextAlignment = false;
            _lblDataNguoiKy.TextAlignment = DevExpress.XtraPrinting.TextAlignment.BottomLeft;


            DevExpress.XtraReports.UI.XRPictureBox _oXRPictureBox = new DevExpress.XtraReports.UI.XRPictureBox();

            _oXRPictureBox.Dpi = 96F;
            _oXRPictureBox.Image = global::IXVILIA.REPORT.Properties.Resources.chukydientu;
            _oXRPictureBox.LocationFloat = new DevExpress.Utils.PointFloat(0F, 0F);
            _oXRPictureBox.Name = "xrPictureBox1";
            _oXRPictureBox.SizeF = new System.Drawing.SizeF(83.6493F, 31.11995F);

            // The panel's initial location is replaced below when pnSignBuyer exists. Without that
            // panel the block is never attached and the call leaves the report unchanged.
            DevExpress.XtraReports.UI.XRPanel _pnCKSNguoiMua = new DevExpress.XtraReports.UI.XRPanel();
            _pnCKSNguoiMua.Controls.AddRange(new DevExpress.XtraReports.UI.XRControl[] {
            _lblNgayKy, _lblNguoiKy, _lblDataNgayKy,_lblDataNguoiKy,_oXRPictureBox});
            _pnCKSNguoiMua.Dpi = 96F;
            _pnCKSNguoiMua.LocationFloat = new DevExpress.Utils.PointFloat(1.886597F, 153.7397F);
            _pnCKSNguoiMua.Name = "pnCKSNguoiMua";
            _pnCKSNguoiMua.SizeF = new System.Drawing.SizeF(219.63F, 41.11995F);
            _pnCKSNguoiMua.Visible = true;
            DevExpress.XtraReports.UI.XRPanel _oXRPanel
                                    = (DevExpress.XtraReports.UI.XRPanel)_oXtraReport.FindControl("pnSignBuyer", true);
            if (_oXRPanel != null)
            {
                // Places the block 56 units below the top of pnSignBuyer at a fixed left offset.
                // It appears only if ReportFooter is found as well.
                _pnCKSNguoiMua.LocationFloat = new DevExpress.Utils.PointFloat(1.886597F, _oXRPanel.LocationF.Y + 56);
                DevExpress.XtraReports.UI.ReportFooterBand _reportFooter
                                                                        = (DevExpress.XtraReports.UI.ReportFooterBand)_oXtraReport.FindControl("ReportFooter", true);
                if (_reportFooter != null)
                {
                    _reportFooter.Controls.AddRange(new DevExpress.XtraReports.UI.XRControl[] { _pnCKSNguoiMua });
                }
            }
        }

        /// <summary>
        /// Sets a label's width from its text measured in screen pixels: a fixed 200 in
        /// sign-pattern mode, otherwise the rounded measured width but never below 298. Example:
        /// text measuring 350.4 px gives 350, while 120 px gives 298.
        /// </summary>
        public static void _setWidth(XRLabel _oXRLabel, bool _isSignPattern)
        {
            int _iPosition = 1;
            // A graphics context for the null window handle is used only to measure text, in
            // pixels because of the PageUnit set next, and is disposed at the end.
            Graphics g = Graphics.FromHwnd(IntPtr.Zero);
            g.PageUnit = GraphicsUnit.Pixel;
            SizeF textSize = g.MeasureString(_oXRLabel.Text, _oXRLabel.Font);
            if (_isSignPattern)
                _oXRLabel.Width = 200;
            else
                _oXRLabel.Width = Convert.ToInt32(textSize.Width * _iPosition) <= 298 ? 298 : Convert.ToInt32(textSize.Width * _iPosition);
            g.Dispose();
        }

        /// <summary>
        /// Tải mẫu và tạo báo cáo gộp cho danh sách hóa đơn.
        /// </summary>
        public static XtraReport _loadMultiReport(objSettings _oSettings, List<FormTypeModel> _lstFormTypeModel, UnitModel _oUnitModel, UserModel _oUserModel, List<InvoiceModel> _lstInvoice, List<GoodsRelateInvoiceModel> _lstAllSanPham, bool _isOneSanPham, bool _isPrinterConvert)
        {
            // The output report is returned even on failure. A null or empty invoice list yields
            // an empty report, and an exception yields whatever was merged before it.
            XtraReport _outReport = new XtraReport();
            try
            {
                Stream _oStream = new MemoryStream();
                Hoadon _oHoaDon = new Hoadon();
                if (_lstInvoice != null && _lstInvoice.Count > 0)
                {
                    int iRow = 0;
                    List<XtraReport> _lstXtraReport = new List<XtraReport>();
                    foreach (InvoiceModel item in _lstInvoice)
                    {
                        // iRow is incremented here, so the text reads 1/N for the first invoice.
                        // The same 1-based value becomes the progress position and the index
                        // passed to _createReport.
                        DevExpress.XtraSplashScreen.SplashScreenManager.Default.SetWaitFormDescription(string.Format("Số bản ghi: {0}/{1}", ++iRow, _lstInvoice.Count));
                        DevExpress.XtraSplashScreen.SplashScreenManager.Default.SendCommand(WaitActiveForm.WaitFormCommand.ProgressID, iRow);
                        XtraReport _oReport = new XtraReport();
                        // Loads the invoice's release record by FK_FORM_RELEASE and matches it to
                        // a form type from the supplied list. If no PK_FORM_TYPE matches,
                        // _oFormType is null.
                        FormReleaseModel _oFormReleaseModel = FormReleaseModel._loadDataById(_oSettings, item.FK_FORM_RELEASE);
                        FormTypeModel _oFormType = new FormTypeModel();

                        if (_oFormReleaseModel != null)
                        {
                            _oFormType = _lstFormTypeModel.Where(p => p.PK_FORM_TYPE == _oFormReleaseModel.FK_FORM_TYPE).FirstOrDefault();
                        }
                        // An invoice whose form type is not in the list has no layout to render; it is
                        // left out, without taking a position, so the later invoices are still merged.
                        if (_oFormType == null) { iRow--; continue; }
                        if (_oFormType != null)
                        {
                            // C_FORM_FILE holds a base64-encoded layout, which is decoded and
                            // loaded into this report instance.
                            byte[] _byte = Convert.FromBase64String(_oFormType.C_FORM_FILE);
                            _oStream = new MemoryStream(_byte);
                            _oReport.LoadLayout(_oStream);
                        }

                        InvoiceCollection _lstInv = new InvoiceCollection();
                        List<GoodsRelateInvoiceModel> _lstSanPham = new List<GoodsRelateInvoiceModel>();

                        // With _isOneSanPham every invoice receives the whole goods list;
                        // otherwise each gets only the goods whose FK_INVOICE equals its
                        // PK_INVOICE.
                        if (_isOneSanPham)
                            _lstSanPham = _lstAllSanPham;
                        else
                            _lstSanPham = _lstAllSanPham.Where(p => p.FK_INVOICE == item.PK_INVOICE).ToList();
                        string _sErrorVm = "";
                        // The report returned by _loadReport replaces _oReport. _lstXtraReport is
                        // the same list for every invoice in this call and is passed by reference.
                        _oReport = _loadReport(_oSettings, ref _lstXtraReport, _oFormType, _oUnitModel, _oUserModel, item, _lstSanPham, new List<objLien>(), "", _isPrinterConvert, ref _sErrorVm);
                        // Status CHO_KY always hides the signature panel, and outside
                        // printer-convert mode any status other than DA_XUAT hides it too.
                        // Example: a DA_XUAT invoice keeps the panel in both modes, while an
                        // invoice with another status loses it unless _isPrinterConvert is true.
                        if ((!_isPrinterConvert && vString._getValueToString(item.C_STATUS) != "DA_XUAT") || vString._getValueToString(item.C_STATUS) == "CHO_KY")
                        {
                            XRPanel _oPNCKS = (XRPanel)_oReport.FindControl("pnCKS", true);
                            if (_oPNCKS != null)
                            {
                                _oPNCKS.Visible = false;
                                // The document is rebuilt after the panel is hidden so the
                                // generated pages no longer show it. If the layout has no pnCKS,
                                // nothing is rebuilt.
                                _oReport.CreateDocument();
                            }
                        }
                        // Merges this invoice's report into _outReport, passing the form's
                        // multi-page flag and the 1-based position. Page numbering is then made
                        // continuous across all merged invoices.
                        Publib._createReport(NumberUtils._attemptConvertBool(_oFormType.C_IS_MULTI_PAGES), iRow, ref _outReport, _oReport);
                        _outReport.PrintingSystem.ContinuousPageNumbering = true;
                    }
                }
            }
            catch (Exception _oEx)
            {
                // Any failure ends the whole loop: the error is shown, and the invoices merged so
                // far are returned.
                Publib._showError(_oEx);
            }
            return _outReport;
        }
    }
}
