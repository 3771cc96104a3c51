/*
 * Defines a multi-page invoice report as an XtraReport subclass whose fields reference its bands
 * and controls: report header, page header, detail and nested detail sections, group, page and
 * report footers, margins and cross-band boxes. The shown methods never read or write these
 * fields. Construction runs InitializeComponent once. Disposal releases the components container
 * before the base report releases its own resources. How the report looks and what it shows
 * therefore depends on how these bands and controls are configured and bound through
 * objectDataSource.
 */
using System.Windows.Forms;
using System.ComponentModel;
using DevExpress.XtraReports.UI;
namespace IXVILIA.REPORT.GTTT.TT32.DN
{
    public partial class GTTT007_MultiPages : DevExpress.XtraReports.UI.XtraReport
    {
        /// <summary>
        /// Control fields are declared without initializers, so each holds null until it is
        /// assigned. Code that reads them should run only after the constructor has called
        /// InitializeComponent.
        /// </summary>
        private DevExpress.XtraReports.UI.XRTableCell xrTableCell9;
        private DevExpress.XtraReports.UI.XRLabel xrLabel6;
        private DevExpress.XtraReports.UI.XRLabel xrLabel7;
        private DevExpress.XtraReports.UI.XRLabel xrLabel49;
        private DevExpress.XtraReports.UI.XRTableCell xrTableCell10;
        /// <summary>
        /// XRPanel is an XtraReports container, so hiding or moving pnTrangThaiHoaDon also affects
        /// every control placed inside it. pcTrangThaiHoaDon and lblTrangThaiHoaDon are the picture
        /// and text controls declared beside it.
        /// </summary>
        private DevExpress.XtraReports.UI.XRPanel pnTrangThaiHoaDon;
        private DevExpress.XtraReports.UI.XRPictureBox pcTrangThaiHoaDon;
        private DevExpress.XtraReports.UI.XRLabel lblTrangThaiHoaDon;
        private DevExpress.XtraReports.UI.XRLabel xrLabel3;
        private DevExpress.XtraReports.UI.XRLabel xrLabel42;
        private DevExpress.XtraReports.UI.XRLabel xrLabel53;
        private DevExpress.XtraReports.UI.XRTableCell XRHangHoa;
        private DevExpress.XtraReports.UI.XRLabel xrLabel95;
        private DevExpress.XtraReports.UI.XRLabel xrLabel2;
        private DevExpress.XtraReports.UI.XRLabel xrLabel10;
        private DevExpress.XtraReports.UI.XRTableCell xrTableCell17;
        private DevExpress.XtraReports.UI.XRLine xrLine2;
        private DevExpress.XtraReports.UI.XRLabel xrLabel24;
        private DevExpress.XtraReports.UI.XRLabel xrLabel52;
        private DevExpress.XtraReports.UI.XRLabel xrLabel116;
        private DevExpress.XtraReports.UI.XRLabel xrLabel57;
        private DevExpress.XtraReports.UI.XRLabel xrLabel59;
        private DevExpress.XtraReports.UI.XRLabel xrLabel89;
        /// <summary>
        /// An XRCrossBandBox draws one rectangle that starts in one band and ends in another, so
        /// its borders stretch with the bands between them. Seven of these boxes are declared in
        /// this class.
        /// </summary>
        private DevExpress.XtraReports.UI.XRCrossBandBox xrCrossBandBox6;
        /// <summary>
        /// PageFooterBand content prints at the bottom of every page, unlike ReportFooter, which
        /// prints once after all data.
        /// </summary>
        private DevExpress.XtraReports.UI.PageFooterBand PageFooter;
        /// <summary>
        /// A SubBand prints directly after the band that owns it, and it can be hidden on its own
        /// without hiding that band.
        /// </summary>
        private DevExpress.XtraReports.UI.SubBand subBand1;
        private DevExpress.XtraReports.UI.XRLabel xrLabel9;
        private DevExpress.XtraReports.UI.XRLabel lblLinkTraCuu;
        private DevExpress.XtraReports.UI.XRLabel lblMaXacThuc;
        private DevExpress.XtraReports.UI.XRLabel xrLabel78;
        private DevExpress.XtraReports.UI.XRLabel lblXuatBoiPM;
        /// <summary>
        /// Each pn-prefixed field, such as pnCKS, pnSignBuyer, pnSignNguoiBan, pnSignNguoiChuyenDoi
        /// or pnCKSNguoiMua, is an XRPanel, so a whole block of labels and pictures can be shown,
        /// hidden or moved as one unit.
        /// </summary>
        private DevExpress.XtraReports.UI.XRPanel pnCKS;
        private DevExpress.XtraReports.UI.XRLabel xrLabel4;
        private DevExpress.XtraReports.UI.XRLabel xrLabel8;
        private DevExpress.XtraReports.UI.XRPictureBox pictureBox1;
        private DevExpress.XtraReports.UI.XRPanel pnSignNguoiChuyenDoi;
        private DevExpress.XtraReports.UI.XRLabel xrLabel16;
        private DevExpress.XtraReports.UI.XRLabel xrLabel113;
        private DevExpress.XtraReports.UI.XRLabel xrLabel115;
        private DevExpress.XtraReports.UI.XRLabel xrLabel114;
        private DevExpress.XtraReports.UI.XRPanel pnNgayChuyenDoi;
        private DevExpress.XtraReports.UI.XRLabel lblNgayChuyenDoi;
        private DevExpress.XtraReports.UI.XRLabel xrLabel108;
        private DevExpress.XtraReports.UI.XRLabel lblHoaDonMau;
        private DevExpress.XtraReports.UI.XRPanel pnSignBuyer;
        private DevExpress.XtraReports.UI.XRLabel xrLabel43;
        private DevExpress.XtraReports.UI.XRLabel xrLabel45;
        private DevExpress.XtraReports.UI.XRLabel xrLabel46;
        private DevExpress.XtraReports.UI.XRLabel xrLabel103;
        private DevExpress.XtraReports.UI.XRPanel pnSignNguoiBan;
        private DevExpress.XtraReports.UI.XRLabel xrLabel40;
        private DevExpress.XtraReports.UI.XRLabel xrLabel41;
        private DevExpress.XtraReports.UI.XRLabel xrLabel1;
        private DevExpress.XtraReports.UI.XRLabel xrLabel39;
        private DevExpress.XtraReports.UI.XRLabel xrLabel109;
        private DevExpress.XtraReports.UI.XRLabel xrLabel112;
        private DevExpress.XtraReports.UI.XRLabel xrLabel38;
        private DevExpress.XtraReports.UI.XRLine xrLine6;
        private DevExpress.XtraReports.UI.XRLabel xrLabel79;
        /// <summary>
        /// Three DetailBand fields are declared. A report has one top-level detail band, and each
        /// DetailReportBand carries its own, so controls added to Detail, Detail1 or Detail2 print
        /// in different data contexts.
        /// </summary>
        private DevExpress.XtraReports.UI.DetailBand Detail2;
        /// <summary>
        /// An XRTable holds XRTableRow objects, which in turn hold XRTableCell objects. A cell such
        /// as XRThanhTien is positioned by the row it belongs to, not by its own coordinates.
        /// </summary>
        private DevExpress.XtraReports.UI.XRTable XRTable;
        private DevExpress.XtraReports.UI.XRTableRow xrTableRow3;
        private DevExpress.XtraReports.UI.XRTableCell xrTableCell13;
        private DevExpress.XtraReports.UI.XRTableCell xrTableCell15;
        private DevExpress.XtraReports.UI.XRTableCell xrTableCell16;
        private DevExpress.XtraReports.UI.XRTableCell XRThanhTien;
        private DevExpress.XtraReports.UI.DetailBand Detail;
        private DevExpress.XtraReports.UI.XRTableCell xrTableCell11;
        private DevExpress.XtraReports.UI.XRLabel xrLabel62;
        private DevExpress.XtraReports.UI.XRLabel xrLabel28;
        private DevExpress.XtraReports.UI.XRPanel xrPanel6;
        private DevExpress.XtraReports.UI.XRLabel xrLabel54;
        private DevExpress.XtraReports.UI.XRLabel xrLabel22;
        private DevExpress.XtraReports.UI.XRLabel xrLabel21;
        private DevExpress.XtraReports.UI.XRLabel xrLabel20;
        private DevExpress.XtraReports.UI.XRLabel xrLabel19;
        private DevExpress.XtraReports.UI.XRLabel xrLabel58;
        private DevExpress.XtraReports.UI.XRLabel xrLabel55;
        private DevExpress.XtraReports.UI.XRLabel xrLabel26;
        private DevExpress.XtraReports.UI.XRLabel xrLabel25;
        private DevExpress.XtraReports.UI.XRLabel xrLabel23;
        private DevExpress.XtraReports.UI.XRTableCell xrTableCell8;
        private DevExpress.XtraReports.UI.XRTableRow xrTableRow1;
        private DevExpress.XtraReports.UI.XRTableCell xrTableCell1;
        private DevExpress.XtraReports.UI.XRTableCell xrTableCell2;
        private DevExpress.XtraReports.UI.XRTableCell xrTableCell3;
        private DevExpress.XtraReports.UI.XRTableCell xrTableCell4;
        private DevExpress.XtraReports.UI.XRTableCell xrTableCell5;
        private DevExpress.XtraReports.UI.XRTableCell xrTableCell6;
        private DevExpress.XtraReports.UI.XRLabel xrLabel74;
        private DevExpress.XtraReports.UI.XRLabel xrLabel12;
        /// <summary>
        /// PageHeaderBand repeats at the top of every printed page, so content that must appear on
        /// each page of a long invoice belongs here rather than in ReportHeader1.
        /// </summary>
        private DevExpress.XtraReports.UI.PageHeaderBand PageHeader;
        private DevExpress.XtraReports.UI.XRPanel xrPanel3;
        private DevExpress.XtraReports.UI.XRLabel xrLabel94;
        private DevExpress.XtraReports.UI.XRLabel xrLabel5;
        private DevExpress.XtraReports.UI.XRLabel xrLabel14;
        private DevExpress.XtraReports.UI.XRLabel xrLabel87;
        private DevExpress.XtraReports.UI.XRLabel xrLabel15;
        private DevExpress.XtraReports.UI.XRLabel xrLabel17;
        private DevExpress.XtraReports.UI.XRLabel xrLabel18;
        private DevExpress.XtraReports.UI.XRLabel xrLabel50;
        private DevExpress.XtraReports.UI.XRLabel xrLabel51;
        private DevExpress.XtraReports.UI.XRLabel xrLabel61;
        private DevExpress.XtraReports.UI.XRLabel xrLabel64;
        private DevExpress.XtraReports.UI.XRLabel xrLabel92;
        private DevExpress.XtraReports.UI.XRPanel xrPanel2;
        private DevExpress.XtraReports.UI.XRLabel xrLabel48;
        private DevExpress.XtraReports.UI.XRLabel xrLabel47;
        private DevExpress.XtraReports.UI.XRLabel xrLabel11;
        private DevExpress.XtraReports.UI.XRPictureBox xrPictureLogo;
        private DevExpress.XtraReports.UI.XRPanel xrPanel4;
        private DevExpress.XtraReports.UI.XRLabel xrLabel44;
        private DevExpress.XtraReports.UI.XRLabel xrLabel91;
        private DevExpress.XtraReports.UI.XRLabel xrLabel90;
        private DevExpress.XtraReports.UI.XRLabel xrLabel88;
        private DevExpress.XtraReports.UI.XRLabel xrLabel60;
        private DevExpress.XtraReports.UI.XRLabel xrLabel81;
        private DevExpress.XtraReports.UI.XRLabel xrLabel82;
        private DevExpress.XtraReports.UI.XRLabel xrLabel83;
        /// <summary>
        /// XRBarCode renders its text as a barcode image. The symbology and source text are
        /// properties of the control.
        /// </summary>
        private DevExpress.XtraReports.UI.XRBarCode xrBarCode;
        private DevExpress.XtraReports.UI.XRTable xrTable1;
        private DevExpress.XtraReports.UI.XRTableRow xrTableRow4;
        private DevExpress.XtraReports.UI.XRTableCell xrTableCell19;
        private DevExpress.XtraReports.UI.XRTableCell xrTableCell20;
        private DevExpress.XtraReports.UI.XRTableCell xrTableCell21;
        private DevExpress.XtraReports.UI.XRTableCell xrTableCell22;
        private DevExpress.XtraReports.UI.XRTableCell xrTableCell23;
        private DevExpress.XtraReports.UI.XRTableCell xrTableCell24;
        private DevExpress.XtraReports.UI.XRTableRow xrTableRow2;
        private DevExpress.XtraReports.UI.XRTableCell xrTableCell7;
        private DevExpress.XtraReports.UI.XRTableCell xrTableCell12;
        private DevExpress.XtraReports.UI.XRLine xrLine1;
        private DevExpress.XtraReports.UI.XRCrossBandBox xrCrossBandBox5;
        private DevExpress.XtraReports.UI.XRCrossBandBox xrCrossBandBox3;
        private DevExpress.XtraReports.UI.DetailBand Detail1;
        /// <summary>
        /// A DetailReportBand prints its own detail band once for each item of a bound collection,
        /// nested inside the parent report's data flow. Two such bands are declared here,
        /// DetailReport1 and DetailReport.
        /// </summary>
        private DevExpress.XtraReports.UI.DetailReportBand DetailReport1;
        /// <summary>
        /// ObjectDataSource lets the report bind to the properties of a .NET object or type instead
        /// of a database. Data bindings on the bands and controls resolve against it.
        /// </summary>
        private DevExpress.DataAccess.ObjectBinding.ObjectDataSource objectDataSource;
        private DevExpress.XtraReports.UI.DetailReportBand DetailReport;
        /// <summary>
        /// ReportHeaderBand prints once, before the first detail row, so its content appears only
        /// on the first page.
        /// </summary>
        private DevExpress.XtraReports.UI.ReportHeaderBand ReportHeader1;
        private DevExpress.XtraReports.UI.XRCrossBandBox xrCrossBandBox4;
        /// <summary>
        /// Margin bands occupy the page margins, so their content appears on every page outside the
        /// printable body.
        /// </summary>
        private DevExpress.XtraReports.UI.BottomMarginBand bottomMarginBand1;
        private DevExpress.XtraReports.UI.XRCrossBandBox xrCrossBandBox7;
        private DevExpress.XtraReports.UI.XRCrossBandBox xrCrossBandBox2;
        private DevExpress.XtraReports.UI.TopMarginBand topMarginBand1;
        private DevExpress.XtraReports.UI.XRCrossBandBox xrCrossBandBox1;
        /// <summary>
        /// GroupFooterBand prints after each group of rows within its parent section, not once per
        /// page.
        /// </summary>
        private DevExpress.XtraReports.UI.GroupFooterBand GroupFooter1;
        private DevExpress.XtraReports.UI.ReportFooterBand ReportFooter;
        private DevExpress.XtraReports.UI.XRLine line1;
        private DevExpress.XtraReports.UI.XRLabel lblTiepTrangTruoc;
        /// <summary>
        /// XRPageInfo fills in page numbers or similar page details at print time, so the values
        /// stay correct however many pages the items produce.
        /// </summary>
        private DevExpress.XtraReports.UI.XRPageInfo xrPageInfo1;
        private DevExpress.XtraReports.UI.XRLine line2;
        private DevExpress.XtraReports.UI.XRPanel pnCKSNguoiMua;
        private DevExpress.XtraReports.UI.XRLabel xrLabel29;
        private DevExpress.XtraReports.UI.XRLabel xrLabel56;
        private DevExpress.XtraReports.UI.XRLabel xrLabel13;
        private DevExpress.XtraReports.UI.XRLabel xrLabel27;
        private DevExpress.XtraReports.UI.XRPictureBox xrPictureBox1;
        /// <summary> 
        /// Required designer variable.
        /// </summary>
        private System.ComponentModel.IContainer components = null;
 
        /// <summary>
        /// The constructor takes no arguments and only calls InitializeComponent, so per-invoice
        /// values cannot be passed in through it.
        /// </summary>
        public GTTT007_MultiPages()
        {
            // Keep this the first statement, because any later code that touches the control
            // fields would find them null before this call.
            InitializeComponent();
        }
 
        /// <summary> 
        /// Clean up any resources being used.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            // disposing is true only on an explicit Dispose call. On the finalizer path, managed
            // objects may already be finalized, so the container is skipped. The null check covers
            // a report whose components container was never created.
            if (disposing && (components != null)) {
                // Disposes every component that was added to the container.
                components.Dispose();
            }
            // Runs on both paths and even when components is null, so the base report always
            // releases its own resources. Skipping it would leave those resources held.
            base.Dispose(disposing);
        }
    }
}
