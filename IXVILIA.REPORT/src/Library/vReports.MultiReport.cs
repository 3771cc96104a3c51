/*
 * Combines invoices into one printable XtraReport and reflows the result onto larger sheets. The
 * first method loads each invoice's form type layout and picks its goods. It builds the invoice
 * through _loadReport, hides the signature panel when needed and appends the pages through
 * Publib._createReport into one accumulated report. The paper-conversion methods build the
 * combined report with _loadMultiReport and return it unchanged if it is already the target size.
 * Otherwise they render every page to an image and place those images on A4 or A5 rotated sheets;
 * the file overload pairs images converted from PDF files the same way. Errors are shown through
 * Publib._showError, and whatever was built so far is returned.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using IXVILIA.LIB.Database.MySql;
using IXVILIA.LIB.Library;
using IXVILIA.LIB.Model;
using DevExpress.XtraReports.UI;
using IXVILIA.REPORT.PT;

namespace IXVILIA.REPORT.Library
{
    public partial class vReports
    {
        /// <summary>
        /// Appends every invoice, in list order, into _oReportTMPStamp. A null or empty invoice
        /// list returns an empty report, and an exception partway returns only the invoices
        /// appended before it.
        /// </summary>
        public static XtraReport _loadMultiReportViewPDF(objSettings _oSettings, List<FormTypeModel> _lstFormTypeModel,
            UnitModel _oUnitModel, UserModel _oUserModel, List<InvoiceModel> _lstInvoice,
            List<GoodsRelateInvoiceModel> _lstAllSanPham, bool _isOneSanPham, bool _isPrinterConvert)
        {
            XtraReport _oReportTMPStamp = new XtraReport();
            try
            {
                var stream = new System.IO.MemoryStream();

                var _oInvoiceHandel = new Hoadon();
                if (_lstInvoice != null && _lstInvoice.Count > 0)
                {
                    int i = 0;
                    List<XtraReport> _lstReport = new List<XtraReport>();

                    foreach (InvoiceModel item in _lstInvoice)
                    {
                        XtraReport _oReport = new XtraReport();
                        // The form type comes from the invoice's form release: the release is
                        // loaded by FK_FORM_RELEASE, and its FK_FORM_TYPE is matched against
                        // PK_FORM_TYPE in the supplied list.
                        FormReleaseModel _oFormReleaseModel = FormReleaseModel._loadDataById(_oSettings, item.FK_FORM_RELEASE);
                        FormTypeModel _oFormTypeModel = new FormTypeModel();

                        if (_oFormReleaseModel != null)
                        {
                            // FirstOrDefault yields null when no form type in the list matches,
                            // which skips the layout load below.
                            _oFormTypeModel = _lstFormTypeModel.Where(p => p.PK_FORM_TYPE == _oFormReleaseModel.FK_FORM_TYPE).FirstOrDefault();
                        }

                        if (_oFormTypeModel != null)
                        {
                            // C_FORM_FILE holds the report layout as Base64 text; the decoded
                            // bytes are wrapped in a memory stream so LoadLayout can read them.
                            byte[] bytBase64 = Convert.FromBase64String(_oFormTypeModel.C_FORM_FILE);
                            stream = new System.IO.MemoryStream(bytBase64);
                            _oReport.LoadLayout(stream);
                        }

                        InvoiceCollection _lstTrung = new InvoiceCollection();
                        List<GoodsRelateInvoiceModel> _lstGoods = new List<GoodsRelateInvoiceModel>();

                        // With _isOneSanPham every invoice receives the full goods list. Otherwise
                        // it receives only goods whose FK_INVOICE equals its PK_INVOICE, so goods
                        // tied to invoice 7 never print on invoice 8.
                        if (_isOneSanPham) _lstGoods = _lstAllSanPham;
                        else _lstGoods = _lstAllSanPham.Where(p => p.FK_INVOICE == item.PK_INVOICE).ToList();

                        string _Loi = "";

                        // The report returned by _loadReport replaces _oReport from here on. It is
                        // passed an empty objLien list and an empty string, and error text comes
                        // back through _Loi.
                        _oReport = _loadReport(_oSettings, ref _lstReport, _oFormTypeModel, _oUnitModel, _oUserModel, item,
                            _lstGoods, new List<objLien>(), "", _isPrinterConvert, ref _Loi);

                        // The signature panel is hidden for a non-converted print of an invoice
                        // whose status is not DA_XUAT. It is always hidden for status CHO_KY,
                        // whatever _isPrinterConvert is.
                        if ((_isPrinterConvert == false &&
                            vString._getValueToString(item.C_STATUS) != "DA_XUAT") ||
                            vString._getValueToString(item.C_STATUS) == "CHO_KY")
                        {
                            // The true argument makes the search go through nested controls, so
                            // the panel is found even inside a band or container.
                            var oPanel = (XRPanel)_oReport.FindControl("pnCKS", true);
                            if (oPanel != null)
                            {
                                oPanel.Visible = false;
                                // The document is regenerated so the pages no longer contain the
                                // hidden panel; this only happens when the panel exists.
                                _oReport.CreateDocument();
                            }
                        }

                        // Appends this invoice's pages to the accumulated report, passing the form
                        // type's C_IS_MULTI_PAGES flag converted to a bool.
                        Publib._createReport(NumberUtils._attemptConvertBool(_oFormTypeModel.C_IS_MULTI_PAGES), ++i,
                            ref _oReportTMPStamp, _oReport);
                        // Page numbers run across the whole combined document instead of
                        // restarting for each invoice.
                        _oReportTMPStamp.PrintingSystem.ContinuousPageNumbering = true;

                    }

                }
            }
            catch (Exception ex)
            {
                // Exceptions are shown to the user and not rethrown.
                Publib._showError(ex);
            }
            return _oReportTMPStamp;
        }
        /// <summary>
        /// Builds the combined report and, unless it is already A4, redraws its pages as images
        /// placed two to a sheet. The sheets go into the TestPT1 report for an A5Transverse source
        /// and into the TestPT report otherwise; the final return picks by the same test.
        /// </summary>
        public static XtraReport _loadMultiReportA5toA4(objSettings _oSettings, List<FormTypeModel> _lstFormTypeModel, UnitModel _oUnitModel, UserModel _oUserModel, List<InvoiceModel> _lstInvoice, List<GoodsRelateInvoiceModel> _lstAllSanPham, bool _isOneSanPham,bool _isPrinterConvert)
        {
            XtraReport _ReportView = new XtraReport();
            XtraReport _ReportA4 = new TestPT();
            XtraReport _ReportA5 = new TestPT1();
            try
            {
                _ReportView = _loadMultiReport(_oSettings, _lstFormTypeModel, _oUnitModel, _oUserModel, _lstInvoice,
                    _lstAllSanPham, _isOneSanPham, _isPrinterConvert);
                // An A4 result needs no reflow and is returned as built.
                if (_ReportView.PaperKind == System.Drawing.Printing.PaperKind.A4)
                {
                    return _ReportView;
                }

                var _lstImage = new List<System.Drawing.Image>();
                // Every page is exported as its own image, with no page border drawn.
                var eo = new DevExpress.XtraPrinting.ImageExportOptions();
                eo.ExportMode = DevExpress.XtraPrinting.ImageExportMode.SingleFilePageByPage;
                eo.PageBorderWidth = 0;

                for (int i = 0; i < _ReportView.Pages.Count; i++)
                {
                    // Each page is moved into a fresh report that carries the source watermark, so
                    // exporting that report yields exactly one page image.
                    XtraReport _oReport = new XtraReport();
                    var ms = new System.IO.MemoryStream();
                    _oReport.Watermark.CopyFrom(_ReportView.Watermark);
                    _oReport.CreateDocument();
                    _oReport.Pages.Add(_ReportView.Pages[i]);
                    _oReport.ExportToImage(ms, eo);
                    _oReport.CreateDocument();
                    // The memory stream stays open, because an Image created from a stream needs
                    // that stream for its whole lifetime.
                    _lstImage.Add(System.Drawing.Image.FromStream(ms));
                }

                if (_lstImage.Count > 0)
                {
                    // Images are taken in pairs: the body advances i once for the second image and
                    // the for statement advances it again. With three images, sheet one holds
                    // images 0 and 1 and sheet two holds image 2 alone.
                    for (int i = 0; i < _lstImage.Count; i++)
                    {
                        XtraReport _ReportA4TMP = new XtraReport();
                        // Measures here are pixels: the page header, 550 high, carries a 770×555
                        // picture for the upper half, and a page footer carries a 770×560 picture
                        // for the lower half.
                        _ReportA4TMP.ReportUnit = DevExpress.XtraReports.UI.ReportUnit.Pixels;
                        _ReportA4TMP.PaperKind = System.Drawing.Printing.PaperKind.A4;
                        _ReportA4TMP.ShowPreviewMarginLines = false;
                        _ReportA4TMP.Margins.Bottom = 20;
                        _ReportA4TMP.Margins.Top = 20;
                        _ReportA4TMP.Margins.Right = 26;
                        _ReportA4TMP.Margins.Left = 26;
                        var objReportHeaderA4 = new DevExpress.XtraReports.UI.PageHeaderBand();
                        objReportHeaderA4.HeightF = 550;
                        var objPictureA4 = new DevExpress.XtraReports.UI.XRPictureBox();
                        objPictureA4.HeightF = 555;
                        objPictureA4.WidthF = 770;
                        objPictureA4.Image = _lstImage[i];
                        objPictureA4.Sizing = DevExpress.XtraPrinting.ImageSizeMode.StretchImage;
                        objReportHeaderA4.Controls.Add(objPictureA4);
                        _ReportA4TMP.Bands.Add(objReportHeaderA4);
                        i++;

                        // The footer band is added only when a second image remains, so an odd
                        // final page leaves the lower half empty.
                        if (i < _lstImage.Count)
                        {
                            var objPictureA42 = new DevExpress.XtraReports.UI.XRPictureBox();
                            objPictureA42.HeightF = 560;
                            objPictureA42.WidthF = 770;
                            objPictureA42.Image = _lstImage[i];
                            objPictureA42.Sizing = DevExpress.XtraPrinting.ImageSizeMode.StretchImage;

                            var objReportFooterA4 = new DevExpress.XtraReports.UI.PageFooterBand();
                            objReportFooterA4.Controls.Add(objPictureA42);
                            _ReportA4TMP.Bands.Add(objReportFooterA4);
                        }

                        // Each sheet is rendered on its own and its pages are appended to the
                        // report that will be returned.
                        _ReportA4TMP.CreateDocument();
                        if(_ReportView.PaperKind == System.Drawing.Printing.PaperKind.A5Transverse)
                            _ReportA5.Pages.AddRange(_ReportA4TMP.Pages);
                        else
                        _ReportA4.Pages.AddRange(_ReportA4TMP.Pages);
                    }
                }

            }
            catch (Exception ex)
            {
                Publib._showError(ex);
            }
            if (_ReportView.PaperKind == System.Drawing.Printing.PaperKind.A5Transverse) return _ReportA5; else return _ReportA4;
        }
        /// <summary>
        /// Builds the combined report and, unless it is already A5, renders its pages as images on
        /// A5 rotated sheets collected in _ReportA5.
        /// </summary>
        public static XtraReport _loadMultiReportA6toA5(objSettings _oSettings, List<FormTypeModel> _lstFormTypeModel, UnitModel _oUnitModel, UserModel _oUserModel, List<InvoiceModel> _lstInvoice, List<GoodsRelateInvoiceModel> _lstAllSanPham, bool _isOneSanPham, bool _isPrinterConvert)
        {
            XtraReport _ReportView = new XtraReport();
            XtraReport _ReportA5 = new TestPT2();
            XtraReport _ReportA6 = new TestPT1();
            try
            {
                _ReportView = _loadMultiReport(_oSettings, _lstFormTypeModel, _oUnitModel, _oUserModel, _lstInvoice,
                    _lstAllSanPham, _isOneSanPham, _isPrinterConvert);
                if (_ReportView.PaperKind == System.Drawing.Printing.PaperKind.A5)
                {
                    return _ReportView;
                }

                var _lstImage = new List<System.Drawing.Image>();
                var eo = new DevExpress.XtraPrinting.ImageExportOptions();
                eo.ExportMode = DevExpress.XtraPrinting.ImageExportMode.SingleFilePageByPage;
                eo.PageBorderWidth = 0;

                for (int i = 0; i < _ReportView.Pages.Count; i++)
                {
                    XtraReport _oReport = new XtraReport();
                    var ms = new System.IO.MemoryStream();
                    // Each page goes alone into a fresh report so the export yields one image per
                    // page; here no watermark is copied first.
                    _oReport.Pages.Add(_ReportView.Pages[i]);
                    _oReport.ExportToImage(ms, eo);
                    _oReport.CreateDocument();
                    _lstImage.Add(System.Drawing.Image.FromStream(ms));
                }

                if (_lstImage.Count > 0)
                {
                    for (int i = 0; i < _lstImage.Count; i++)
                    {
                        // Each sheet is A5 rotated in pixel units, with 20 pixel top and bottom
                        // and 26 pixel side margins.
                        XtraReport _ReportA6TMP = new XtraReport();
                        _ReportA6TMP.ReportUnit = DevExpress.XtraReports.UI.ReportUnit.Pixels;
                        _ReportA6TMP.PaperKind = System.Drawing.Printing.PaperKind.A5Rotated;
                        _ReportA6TMP.ShowPreviewMarginLines = false;
                        _ReportA6TMP.Margins.Bottom = 20;
                        _ReportA6TMP.Margins.Top = 20;
                        _ReportA6TMP.Margins.Right = 26;
                        _ReportA6TMP.Margins.Left = 26;
                        var objReportHeaderA6 = new DevExpress.XtraReports.UI.PageHeaderBand();
                        // A single 561-high page header band holds two 370×535 pictures side by
                        // side, the second one placed at x=400.
                        objReportHeaderA6.HeightF = 561;

                        var objPictureA6 = new DevExpress.XtraReports.UI.XRPictureBox();
                        objPictureA6.HeightF = 535;
                        objPictureA6.WidthF = 370;
                        objPictureA6.Image = _lstImage[i];
                        objPictureA6.Sizing = DevExpress.XtraPrinting.ImageSizeMode.StretchImage;
                        objReportHeaderA6.Controls.Add(objPictureA6);

                        var objPictureA62 = new DevExpress.XtraReports.UI.XRPictureBox();
                        objPictureA62.HeightF = 535;
                        objPictureA62.WidthF = 370;
                        objPictureA62.Image = _lstImage[i];
                        objPictureA62.Sizing = DevExpress.XtraPrinting.ImageSizeMode.StretchImage;
                        objPictureA62.LocationFloat = new DevExpress.Utils.PointFloat(400f, 0f);
                        objReportHeaderA6.Controls.Add(objPictureA62);

                        _ReportA6TMP.Bands.Add(objReportHeaderA6);
                        _ReportA6TMP.CreateDocument();
                        // The rendered sheet's pages go to the report that is returned: _ReportA6
                        // for an A5Transverse source, _ReportA5 otherwise.
                        if (_ReportView.PaperKind == System.Drawing.Printing.PaperKind.A5Transverse)
                            _ReportA6.Pages.AddRange(_ReportA6TMP.Pages);
                        else
                        _ReportA5.Pages.AddRange(_ReportA6TMP.Pages);

                    }
                }

            }
            catch (Exception ex)
            {
                Publib._showError(ex);
            }
            // The sheets are returned in _ReportA6 for an A5Transverse source, in _ReportA5
            // otherwise.
            if (_ReportView.PaperKind == System.Drawing.Printing.PaperKind.A5Transverse) return _ReportA6; else return _ReportA5;
        }
        /// <summary>
        /// Lays PDF files out two per A4 sheet, using one image per file. The pairing and margins
        /// match the report overload, but the pictures keep their default sizing and the lower
        /// picture is 575 high.
        /// </summary>
        public static XtraReport _loadMultiReportA5toA4(List<System.IO.FileInfo> _lstFile)
        {
            XtraReport _ReportView = new XtraReport();
            XtraReport _ReportA4 = new TestPT();
            try
            {
               
                if (_ReportView.PaperKind == System.Drawing.Printing.PaperKind.A4)
                {
                    return _ReportView;
                }

                var _lstImage = new List<System.Drawing.Image>();
                var eo = new DevExpress.XtraPrinting.ImageExportOptions();
                eo.ExportMode = DevExpress.XtraPrinting.ImageExportMode.SingleFilePageByPage;
                eo.PageBorderWidth = 0;
                int i = 0;
                foreach (var _oItem in _lstFile)
                {
                    // Files._Pdf2Image is given the file's full path and returns an image path,
                    // which is loaded into the list in file order.
                    _lstImage.Add(System.Drawing.Image.FromFile(Files._Pdf2Image(_oItem.FullName)));
                    i++;
                }

                if (_lstImage.Count > 0)
                {
                    // As above, j advances twice per sheet, so files 0 and 1 share sheet one,
                    // files 2 and 3 share sheet two, and so on.
                    for (int j = 0; j < _lstImage.Count; j++)
                    {
                        XtraReport _ReportA4TMP = new XtraReport();
                        _ReportA4TMP.ReportUnit = DevExpress.XtraReports.UI.ReportUnit.Pixels;
                        _ReportA4TMP.PaperKind = System.Drawing.Printing.PaperKind.A4;
                        _ReportA4TMP.ShowPreviewMarginLines = false;
                        _ReportA4TMP.Margins.Bottom = 20;
                        _ReportA4TMP.Margins.Top = 20;
                        _ReportA4TMP.Margins.Right = 26;
                        _ReportA4TMP.Margins.Left = 26;
                        var objReportHeaderA4 = new DevExpress.XtraReports.UI.PageHeaderBand();
                        objReportHeaderA4.HeightF = 550;
                        var objPictureA4 = new DevExpress.XtraReports.UI.XRPictureBox();
                        objPictureA4.HeightF = 555;
                        objPictureA4.WidthF = 770;
                        objPictureA4.Image = _lstImage[j];
                        objReportHeaderA4.Controls.Add(objPictureA4);
                        _ReportA4TMP.Bands.Add(objReportHeaderA4);
                        j++;

                        // The lower picture is added only when a second file remains, leaving the
                        // last sheet half empty for an odd file count.
                        if (j < _lstImage.Count)
                        {
                            var objPictureA42 = new DevExpress.XtraReports.UI.XRPictureBox();
                            objPictureA42.HeightF = 575;
                            objPictureA42.WidthF = 770;
                            objPictureA42.Image = _lstImage[j];

                            var objReportFooterA4 = new DevExpress.XtraReports.UI.PageFooterBand();
                            objReportFooterA4.Controls.Add(objPictureA42);
                            _ReportA4TMP.Bands.Add(objReportFooterA4);
                        }

                        _ReportA4TMP.CreateDocument();
                        _ReportA4.Pages.AddRange(_ReportA4TMP.Pages);
                    }
                }

            }
            catch (Exception ex)
            {
                // Errors are shown to the user, and the sheets built before the failure are still
                // returned in _ReportA4.
                Publib._showError(ex);
            }
            return _ReportA4;
        }
    }
}
