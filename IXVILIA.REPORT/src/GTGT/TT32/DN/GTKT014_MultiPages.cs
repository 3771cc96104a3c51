/*
 * Defines a printable XtraReport made up of private fields, each a band or a printing control:
 * labels, table cells, panels, lines, picture boxes, cross-band boxes, a barcode and a page-info
 * control. The constructor calls InitializeComponent, and no field may be touched before that call
 * returns, because C# starts every reference field as null. The fields are declared without
 * initializers, so nothing here assigns them. Dispose releases the components container only on
 * explicit disposal and then always passes control to XtraReport's own cleanup.
 */
using DevExpress.XtraPrinting;
using DevExpress.XtraReports.UI;
using System.Drawing.Imaging;

namespace IXVILIA.REPORT.GTGT.TT32.DN
{
    /// <summary>
    /// Mẫu hóa đơn, nhiều trang.
    /// </summary>
    public partial class GTKT014_MultiPages : DevExpress.XtraReports.UI.XtraReport
    {
        /// <summary>
        /// Every control field is private, so other code reaches these controls only through
        /// members of this class or through the report's band and control collections. Renaming a
        /// field here without renaming it wherever it is assigned breaks the build.
        /// </summary>
        private DevExpress.XtraReports.UI.XRLabel xrLabel73;
        private DevExpress.XtraReports.UI.XRTableCell xrTableCell23;
        private DevExpress.XtraReports.UI.XRLabel xrLabel45;
        private DevExpress.XtraReports.UI.XRLabel xrLabel2;
        private DevExpress.XtraReports.UI.XRLabel label1;
        private DevExpress.XtraReports.UI.XRLabel label8;
        /// <summary>
        /// A ReportHeaderBand prints once, at the start of the first page, before any page-level or
        /// detail content.
        /// </summary>
        private DevExpress.XtraReports.UI.ReportHeaderBand ReportHeader1;
        private DevExpress.XtraReports.UI.XRLabel lblLinkTraCuu;
        private DevExpress.XtraReports.UI.XRPanel xrPanel1;
        /// <summary>
        /// An XRTable holds XRTableRow objects, and each row holds XRTableCell objects. The row and
        /// cell fields that follow are only the parts of that tree this class keeps a reference to.
        /// </summary>
        private DevExpress.XtraReports.UI.XRTable xrTable1;
        private DevExpress.XtraReports.UI.XRTableRow xrTableRow1;
        private DevExpress.XtraReports.UI.XRTableCell xrTableCell1;
        private DevExpress.XtraReports.UI.XRTableCell xrTableCell2;
        private DevExpress.XtraReports.UI.XRTableCell xrTableCell3;
        private DevExpress.XtraReports.UI.XRTableCell xrTableCell4;
        private DevExpress.XtraReports.UI.XRTableCell xrTableCell5;
        private DevExpress.XtraReports.UI.XRTableCell xrTableCell6;
        private DevExpress.XtraReports.UI.XRTableRow xrTableRow4;
        private DevExpress.XtraReports.UI.XRTableCell xrTableCell19;
        private DevExpress.XtraReports.UI.XRTableCell xrTableCell20;
        private DevExpress.XtraReports.UI.XRTableCell xrTableCell21;
        private DevExpress.XtraReports.UI.XRTableCell xrTableCell22;
        private DevExpress.XtraReports.UI.XRTableCell xrTableCell24;
        /// <summary>
        /// ObjectDataSource is the DevExpress Data Access component that lets a report take its
        /// data from ordinary .NET objects rather than from a database connection.
        /// </summary>
        private DevExpress.DataAccess.ObjectBinding.ObjectDataSource objectDataSource;
        private DevExpress.XtraReports.UI.XRLabel xrLabel71;
        private DevExpress.XtraReports.UI.XRLabel label5;
        private DevExpress.XtraReports.UI.XRLabel xrLabel47;
        private DevExpress.XtraReports.UI.XRPanel xrPanel2;
        private DevExpress.XtraReports.UI.XRLabel xrLabel32;
        private DevExpress.XtraReports.UI.XRLabel xrLabel33;
        private DevExpress.XtraReports.UI.XRLabel xrLabel49;
        private DevExpress.XtraReports.UI.XRLabel xrLabel48;
        private DevExpress.XtraReports.UI.XRLabel xrLabel10;
        private DevExpress.XtraReports.UI.XRLabel xrLabel11;
        private DevExpress.XtraReports.UI.XRLabel xrLabel12;
        private DevExpress.XtraReports.UI.XRTableCell xrTableCell17;
        private DevExpress.XtraReports.UI.XRLabel xrLabel15;
        private DevExpress.XtraReports.UI.XRLabel xrLabel112;
        private DevExpress.XtraReports.UI.XRPictureBox xrPictureBox1;
        /// <summary>
        /// An XRCrossBandBox draws one rectangle from a start band to an end band. When the bands
        /// between them break across pages, the box is split and redrawn on each page.
        /// </summary>
        private DevExpress.XtraReports.UI.XRCrossBandBox xrCrossBandBox7;
        /// <summary>
        /// A PageFooterBand repeats at the bottom of every printed page, so whatever it holds
        /// appears once per page rather than once per invoice.
        /// </summary>
        private DevExpress.XtraReports.UI.PageFooterBand PageFooter;
        /// <summary>
        /// A SubBand belongs to a parent band and prints directly after it, which lets extra
        /// content follow that band without being placed inside it.
        /// </summary>
        private DevExpress.XtraReports.UI.SubBand subBand1;
        private DevExpress.XtraReports.UI.XRLabel xrLabel83;
        private DevExpress.XtraReports.UI.XRLabel lblMaXacThuc;
        private DevExpress.XtraReports.UI.XRLabel xrLabel78;
        private DevExpress.XtraReports.UI.XRLabel lblXuatBoiPM;
        private DevExpress.XtraReports.UI.XRPanel pnCKS;
        private DevExpress.XtraReports.UI.XRLabel xrLabel54;
        private DevExpress.XtraReports.UI.XRLabel xrLabel3;
        private DevExpress.XtraReports.UI.XRLabel xrLabel5;
        private DevExpress.XtraReports.UI.XRLabel lblHoaDonMau;
        private DevExpress.XtraReports.UI.XRLabel label17;
        private DevExpress.XtraReports.UI.XRLabel label3;
        private DevExpress.XtraReports.UI.XRLabel label2;
        private DevExpress.XtraReports.UI.XRLine line10;
        private DevExpress.XtraReports.UI.XRPanel pnSignNguoiBan;
        private DevExpress.XtraReports.UI.XRLabel xrLabel4;
        private DevExpress.XtraReports.UI.XRLabel xrLabel41;
        private DevExpress.XtraReports.UI.XRPanel pnSignBuyer;
        private DevExpress.XtraReports.UI.XRLabel xrLabel46;
        private DevExpress.XtraReports.UI.XRPanel pnSignNguoiChuyenDoi;
        private DevExpress.XtraReports.UI.XRLabel xrLabel115;
        private DevExpress.XtraReports.UI.XRLabel xrLabel116;
        private DevExpress.XtraReports.UI.XRPanel pnNgayChuyenDoi;
        private DevExpress.XtraReports.UI.XRLabel lblNgayChuyenDoi;
        private DevExpress.XtraReports.UI.XRLabel xrLabel89;
        private DevExpress.XtraReports.UI.XRLabel xrLabel109;
        private DevExpress.XtraReports.UI.XRLabel xrLabel97;
        private DevExpress.XtraReports.UI.XRLabel xrLabel6;
        private DevExpress.XtraReports.UI.XRLine xrLine13;
        private DevExpress.XtraReports.UI.XRLine xrLine8;
        private DevExpress.XtraReports.UI.XRLine xrLine6;
        private DevExpress.XtraReports.UI.XRLabel xrLabel39;
        private DevExpress.XtraReports.UI.XRLabel xrLabel38;
        private DevExpress.XtraReports.UI.XRLabel xrLabel79;
        /// <summary>
        /// Detail2 is a second DetailBand. In XtraReports a detail band prints once for each record
        /// of the data its owning report or detail report iterates, so this band and Detail1 and
        /// Detail print different record lists.
        /// </summary>
        private DevExpress.XtraReports.UI.DetailBand Detail2;
        private DevExpress.XtraReports.UI.XRTable xrTable2;
        private DevExpress.XtraReports.UI.XRTableRow xrTableRow3;
        private DevExpress.XtraReports.UI.XRTableCell xrTableCell13;
        private DevExpress.XtraReports.UI.XRTableCell xrTableCell14;
        private DevExpress.XtraReports.UI.XRTableCell xrTableCell15;
        private DevExpress.XtraReports.UI.XRTableCell xrTableCell16;
        private DevExpress.XtraReports.UI.XRTableCell xrTableCell18;
        /// <summary>
        /// Margin bands print inside the page's top and bottom margins on every page, outside the
        /// area that holds detail rows.
        /// </summary>
        private DevExpress.XtraReports.UI.TopMarginBand topMarginBand1;
        private DevExpress.XtraReports.UI.XRLabel xrLabel44;
        private DevExpress.XtraReports.UI.XRLabel xrLabel20;
        private DevExpress.XtraReports.UI.DetailBand Detail1;
        private DevExpress.XtraReports.UI.XRLabel xrLabel26;
        private DevExpress.XtraReports.UI.XRLabel xrLabel74;
        private DevExpress.XtraReports.UI.XRPanel xrPanel4;
        private DevExpress.XtraReports.UI.XRLabel xrLabel82;
        private DevExpress.XtraReports.UI.XRLabel xrLabel24;
        private DevExpress.XtraReports.UI.XRLabel xrLabel21;
        private DevExpress.XtraReports.UI.XRCrossBandBox xrCrossBandBox2;
        private DevExpress.XtraReports.UI.XRLabel xrLabel23;
        private DevExpress.XtraReports.UI.XRCrossBandBox crossBandBox4;
        private DevExpress.XtraReports.UI.XRLabel xrLabel57;
        private DevExpress.XtraReports.UI.XRPictureBox pcTrangThaiHoaDon;
        private DevExpress.XtraReports.UI.XRLine xrLine1;
        private DevExpress.XtraReports.UI.XRLabel xrLabel55;
        private DevExpress.XtraReports.UI.XRLabel lblTrangThaiHoaDon;
        private DevExpress.XtraReports.UI.XRLabel lblMaSoThue;
        private DevExpress.XtraReports.UI.XRLabel txtTenDv;
        private DevExpress.XtraReports.UI.XRCrossBandBox xrCrossBandBox6;
        private DevExpress.XtraReports.UI.XRLabel xrLabel19;
        private DevExpress.XtraReports.UI.XRLabel xrLabel42;
        private DevExpress.XtraReports.UI.XRLabel xrLabel30;
        private DevExpress.XtraReports.UI.XRLabel xrLabel28;
        /// <summary>
        /// XRBarCode draws the barcode symbol from its text value, so the printed pattern changes
        /// whenever that text changes.
        /// </summary>
        private DevExpress.XtraReports.UI.XRBarCode xrBarCode;
        private DevExpress.XtraReports.UI.XRCrossBandBox xrCrossBandBox4;
        private DevExpress.XtraReports.UI.XRLabel xrLabel31;
        private DevExpress.XtraReports.UI.XRLabel label6;
        private DevExpress.XtraReports.UI.XRPictureBox xrPictureLogo;
        private DevExpress.XtraReports.UI.XRLabel xrLabel17;
        /// <summary>
        /// A PageHeaderBand prints at the top of every page, including pages after the first of a
        /// multi-page invoice. Content placed here therefore repeats, unlike content in
        /// ReportHeader1.
        /// </summary>
        private DevExpress.XtraReports.UI.PageHeaderBand PageHeader;
        private DevExpress.XtraReports.UI.XRLine xrLine3;
        private DevExpress.XtraReports.UI.XRLabel xrLabel22;
        private DevExpress.XtraReports.UI.XRLabel xrLabel27;
        private DevExpress.XtraReports.UI.XRLabel xrLabel29;
        private DevExpress.XtraReports.UI.XRLine xrLine2;
        private DevExpress.XtraReports.UI.XRLabel xrLabel16;
        private DevExpress.XtraReports.UI.XRLabel xrLabel8;
        private DevExpress.XtraReports.UI.XRPanel xrPanel5;
        private DevExpress.XtraReports.UI.XRLabel xrLabel14;
        private DevExpress.XtraReports.UI.XRLabel xrLabel9;
        private DevExpress.XtraReports.UI.XRPanel xrPanel6;
        private DevExpress.XtraReports.UI.XRLabel xrLabel25;
        private DevExpress.XtraReports.UI.XRLabel xrLabel58;
        private DevExpress.XtraReports.UI.XRLabel xrLabel59;
        private DevExpress.XtraReports.UI.XRLabel xrLabel7;
        private DevExpress.XtraReports.UI.XRPanel pnTrangThaiHoaDon;
        /// <summary>
        /// A DetailReportBand is a nested report that walks its own record collection and prints
        /// its own detail band once per record. DetailReport1 and DetailReport are two such nested
        /// reports.
        /// </summary>
        private DevExpress.XtraReports.UI.DetailReportBand DetailReport1;
        private DevExpress.XtraReports.UI.DetailReportBand DetailReport;
        private DevExpress.XtraReports.UI.BottomMarginBand bottomMarginBand1;
        private DevExpress.XtraReports.UI.XRCrossBandBox xrCrossBandBox5;
        private DevExpress.XtraReports.UI.DetailBand Detail;
        /// <summary>
        /// A ReportFooterBand prints once, after the last detail row of the whole report, so it
        /// appears only on the final page.
        /// </summary>
        private DevExpress.XtraReports.UI.ReportFooterBand ReportFooter;
        /// <summary>
        /// A GroupFooterBand prints after the rows of each group that it closes. Unlike the report
        /// footer, it can appear more than once.
        /// </summary>
        private DevExpress.XtraReports.UI.GroupFooterBand GroupFooter1;
        private DevExpress.XtraReports.UI.XRLine line1;
        private DevExpress.XtraReports.UI.XRLabel lblTiepTrangTruoc;
        /// <summary>
        /// XRPageInfo fills in page-level values, such as the page number or total pages, while the
        /// document is generated. These values are not read from the data source.
        /// </summary>
        private DevExpress.XtraReports.UI.XRPageInfo xrPageInfo1;
        private DevExpress.XtraReports.UI.XRLine line2;
        private DevExpress.XtraReports.UI.XRCrossBandBox xrCrossBandBox1;
        private DevExpress.XtraReports.UI.XRPanel pnCKSNguoiMua;
        private DevExpress.XtraReports.UI.XRLabel xrLabel1;
        private DevExpress.XtraReports.UI.XRLabel xrLabel56;
        private DevExpress.XtraReports.UI.XRLabel xrLabel13;
        private DevExpress.XtraReports.UI.XRLabel xrLabel81;
        private DevExpress.XtraReports.UI.XRPictureBox xrPictureBox2;
        /// <summary>
        /// Holds components that need disposal. It starts as null and is released only in Dispose.
        /// </summary>
        private System.ComponentModel.IContainer components = null;

        public GTKT014_MultiPages()
        {
            // Must run first: until InitializeComponent assigns them, every control field above is
            // null, and any access to one throws NullReferenceException.
            InitializeComponent();
        }

        /// <summary>
        /// disposing is true when Dispose() is called directly and false when the finalizer runs.
        /// Managed components may be released only in the first case.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            // The null check covers a report whose container was never created, so disposing such
            // a report does not throw.
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            // Runs whatever value disposing has, so XtraReport always frees its own bands,
            // controls and document even when components was null or the call came from the
            // finalizer.
            base.Dispose(disposing);
        }
    }
}
