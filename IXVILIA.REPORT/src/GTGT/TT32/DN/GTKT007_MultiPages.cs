/*
 * Declares a multi-page invoice report as a partial XtraReport subclass that holds one private
 * field for each band, table, panel, label, picture, line, barcode and page-info control it uses.
 * The constructor only calls InitializeComponent. No field has an initializer, so every field is
 * null until that call assigns it. The bands cover report, page and group headers and footers,
 * margins, a sub-band, one top-level detail band and two nested detail-report bands. Cross-band
 * boxes span several of these bands. Dispose releases the components container, when there is one,
 * and then hands off to the base report.
 */
using System.Drawing.Imaging;
using System.Windows.Forms;
using DevExpress.XtraPrinting;
using DevExpress.XtraReports.UI;
using DevExpress.XtraEditors.Repository;

namespace IXVILIA.REPORT.GTGT.TT32.DN
{
    public partial class GTKT007_MultiPages : DevExpress.XtraReports.UI.XtraReport
    {
        /// <summary>
        /// Code that reads any control field must run after this constructor, because none of the
        /// fields is assigned before InitializeComponent runs.
        /// </summary>
        public GTKT007_MultiPages()
        {
            InitializeComponent();
        }

        #region Fields
        /// <summary>
        /// Each field holds one band or control by reference, so renaming or removing a field
        /// breaks every place in the class that uses it.
        /// </summary>
        private DevExpress.XtraReports.UI.XRLabel xrLabel116;
        private DevExpress.XtraReports.UI.XRLabel xrLabel42;
        private DevExpress.XtraReports.UI.XRTableCell xrTableCell8;
        private DevExpress.XtraReports.UI.XRLabel xrLabel79;
        private DevExpress.XtraReports.UI.XRLabel xrLabel46;
        /// <summary>
        /// In an XRTable, XRTableRow objects are children of the table and XRTableCell objects are
        /// children of a row. This table is declared with two rows of cells.
        /// </summary>
        private DevExpress.XtraReports.UI.XRTable xrTable1;
        private DevExpress.XtraReports.UI.XRTableRow xrTableRow1;
        private DevExpress.XtraReports.UI.XRTableCell xrTableCell1;
        private DevExpress.XtraReports.UI.XRTableCell xrTableCell2;
        private DevExpress.XtraReports.UI.XRTableCell xrTableCell3;
        private DevExpress.XtraReports.UI.XRTableCell xrTableCell4;
        private DevExpress.XtraReports.UI.XRTableCell xrTableCell5;
        private DevExpress.XtraReports.UI.XRTableCell xrTableCell6;
        private DevExpress.XtraReports.UI.XRTableRow xrTableRow2;
        private DevExpress.XtraReports.UI.XRTableCell xrTableCell7;
        private DevExpress.XtraReports.UI.XRTableCell xrTableCell9;
        private DevExpress.XtraReports.UI.XRTableCell xrTableCell10;
        private DevExpress.XtraReports.UI.XRTableCell xrTableCell11;
        private DevExpress.XtraReports.UI.XRTableCell xrTableCell12;
        private DevExpress.XtraReports.UI.XRLabel xrLabel26;
        private DevExpress.XtraReports.UI.XRLabel xrLabel9;
        private DevExpress.XtraReports.UI.XRLabel xrLabel22;
        private DevExpress.XtraReports.UI.XRLabel xrLabel30;
        private DevExpress.XtraReports.UI.XRLabel xrLabel48;
        private DevExpress.XtraReports.UI.XRLabel xrLabel8;
        private DevExpress.XtraReports.UI.XRPanel xrPanel4;
        private DevExpress.XtraReports.UI.XRLabel xrLabel91;
        private DevExpress.XtraReports.UI.XRLabel xrLabel90;
        private DevExpress.XtraReports.UI.XRLabel xrLabel88;
        private DevExpress.XtraReports.UI.XRLabel xrLabel60;
        private DevExpress.XtraReports.UI.XRLabel xrLabel81;
        private DevExpress.XtraReports.UI.XRLabel xrLabel83;
        private DevExpress.XtraReports.UI.XRLabel xrLabel13;
        private DevExpress.XtraReports.UI.XRLabel xrLabel14;
        private DevExpress.XtraReports.UI.XRLabel xrLabel82;
        private DevExpress.XtraReports.UI.XRLabel lblLinkTraCuu;
        private DevExpress.XtraReports.UI.XRLabel lblMaXacThuc;
        private DevExpress.XtraReports.UI.XRLabel xrLabel1;
        /// <summary>
        /// A report or detail-report band holds exactly one DetailBand. With three detail bands
        /// here, Detail belongs to the report, and Detail1 and Detail2 each sit inside one of the
        /// two DetailReportBand fields.
        /// </summary>
        private DevExpress.XtraReports.UI.DetailBand Detail2;
        private DevExpress.XtraReports.UI.XRTable xrTable2;
        private DevExpress.XtraReports.UI.XRTableRow xrTableRow3;
        private DevExpress.XtraReports.UI.XRTableCell xrTableCell13;
        private DevExpress.XtraReports.UI.XRTableCell xrTableCell14;
        private DevExpress.XtraReports.UI.XRTableCell xrTableCell15;
        private DevExpress.XtraReports.UI.XRTableCell xrTableCell16;
        private DevExpress.XtraReports.UI.XRTableCell xrTableCell17;
        private DevExpress.XtraReports.UI.XRTableCell xrTableCell18;
        private DevExpress.XtraReports.UI.XRLabel xrLabel25;
        /// <summary>
        /// A cross-band box draws one rectangle from a start band to an end band. Its border stays
        /// continuous however tall the bands between them grow, and its position is set through
        /// those two bands rather than a single parent.
        /// </summary>
        private DevExpress.XtraReports.UI.XRCrossBandBox xrCrossBandBox6;
        /// <summary>
        /// The page footer prints at the bottom of every page. Controls that must appear once per
        /// sheet, such as page numbering, belong here rather than in the report footer.
        /// </summary>
        private DevExpress.XtraReports.UI.PageFooterBand PageFooter;
        /// <summary>
        /// A sub-band prints directly after its parent band and can be hidden on its own without
        /// hiding the parent.
        /// </summary>
        private DevExpress.XtraReports.UI.SubBand subBand1;
        private DevExpress.XtraReports.UI.XRLabel xrLabel17;
        private DevExpress.XtraReports.UI.XRLabel xrLabel78;
        private DevExpress.XtraReports.UI.XRLabel lblXuatBoiPM;
        private DevExpress.XtraReports.UI.XRPanel pnCKS;
        private DevExpress.XtraReports.UI.XRLabel xrLabel54;
        private DevExpress.XtraReports.UI.XRLabel xrLabel21;
        private DevExpress.XtraReports.UI.XRLabel xrLabel20;
        private DevExpress.XtraReports.UI.XRPictureBox pictureBox1;
        private DevExpress.XtraReports.UI.XRLabel lblHoaDonMau;
        private DevExpress.XtraReports.UI.XRPanel pnSignBuyer;
        private DevExpress.XtraReports.UI.XRLabel xrLabel43;
        private DevExpress.XtraReports.UI.XRLabel xrLabel45;
        private DevExpress.XtraReports.UI.XRLabel xrLabel103;
        private DevExpress.XtraReports.UI.XRPanel pnSignNguoiBan;
        private DevExpress.XtraReports.UI.XRLabel xrLabel40;
        private DevExpress.XtraReports.UI.XRLabel xrLabel41;
        private DevExpress.XtraReports.UI.XRLabel xrLabel44;
        private DevExpress.XtraReports.UI.XRLabel xrLabel80;
        private DevExpress.XtraReports.UI.XRLabel xrLabel31;
        private DevExpress.XtraReports.UI.XRLabel xrLabel33;
        private DevExpress.XtraReports.UI.XRLabel xrLabel34;
        private DevExpress.XtraReports.UI.XRLabel xrLabel35;
        private DevExpress.XtraReports.UI.XRLabel xrLabel32;
        private DevExpress.XtraReports.UI.XRLabel xrLabel36;
        private DevExpress.XtraReports.UI.XRLabel xrLabel37;
        private DevExpress.XtraReports.UI.XRLabel xrLabel38;
        private DevExpress.XtraReports.UI.XRLabel xrLabel39;
        private DevExpress.XtraReports.UI.XRPanel pnSignNguoiChuyenDoi;
        private DevExpress.XtraReports.UI.XRLabel xrLabel15;
        private DevExpress.XtraReports.UI.XRLabel xrLabel113;
        private DevExpress.XtraReports.UI.XRLabel xrLabel115;
        private DevExpress.XtraReports.UI.XRLabel xrLabel114;
        private DevExpress.XtraReports.UI.XRPanel pnNgayChuyenDoi;
        private DevExpress.XtraReports.UI.XRLabel lblNgayChuyenDoi;
        private DevExpress.XtraReports.UI.XRLabel xrLabel108;
        private DevExpress.XtraReports.UI.XRLabel xrLabel89;
        /// <summary>
        /// A detail-report band walks its own data member and prints its detail band once per row
        /// of that member, nested inside the outer report's pass.
        /// </summary>
        private DevExpress.XtraReports.UI.DetailReportBand DetailReport;
        private DevExpress.XtraReports.UI.DetailBand Detail1;
        private DevExpress.XtraReports.UI.DetailReportBand DetailReport1;
        #endregion

        #region Get Controls

        /// <summary>
        /// Bindings are resolved by member name against this data source at run time. A renamed
        /// property therefore breaks the matching expression without a compile error.
        /// </summary>
        private DevExpress.DataAccess.ObjectBinding.ObjectDataSource objectDataSource;
        private DevExpress.XtraReports.UI.XRPanel pnTrangThaiHoaDon;
        private DevExpress.XtraReports.UI.XRPictureBox pcTrangThaiHoaDon;
        private DevExpress.XtraReports.UI.XRLabel lblTrangThaiHoaDon;
        private DevExpress.XtraReports.UI.XRLabel xrLabel49;
        private DevExpress.XtraReports.UI.XRLabel xrLabel56;
        private DevExpress.XtraReports.UI.XRLabel xrLabel5;
        private DevExpress.XtraReports.UI.XRCrossBandBox xrCrossBandBox3;
        private DevExpress.XtraReports.UI.XRLabel xrLabel23;
        private DevExpress.XtraReports.UI.XRLabel xrLabel50;
        private DevExpress.XtraReports.UI.XRCrossBandBox xrCrossBandBox7;
        private DevExpress.XtraReports.UI.XRLabel xrLabel29;
        private DevExpress.XtraReports.UI.XRLabel xrLabel11;
        private DevExpress.XtraReports.UI.XRCrossBandBox xrCrossBandBox5;
        private DevExpress.XtraReports.UI.XRLabel xrLabel28;
        /// <summary>
        /// The barcode control encodes its text with the symbology set on it, so the text must fit
        /// that symbology's allowed characters and length.
        /// </summary>
        private DevExpress.XtraReports.UI.XRBarCode xrBarCode;
        /// <summary>
        /// The report header prints once, on the first page only. Nothing placed in it repeats on
        /// continuation pages.
        /// </summary>
        private DevExpress.XtraReports.UI.ReportHeaderBand ReportHeader1;
        private DevExpress.XtraReports.UI.XRLabel xrLabel58;
        private DevExpress.XtraReports.UI.XRLabel xrLabel61;
        private DevExpress.XtraReports.UI.XRLabel xrLabel18;
        private DevExpress.XtraReports.UI.TopMarginBand topMarginBand1;
        private DevExpress.XtraReports.UI.XRLabel xrLabel59;
        private DevExpress.XtraReports.UI.XRCrossBandBox xrCrossBandBox4;
        private DevExpress.XtraReports.UI.XRLabel xrLabel4;
        private DevExpress.XtraReports.UI.XRCrossBandBox xrCrossBandBox1;
        /// <summary>
        /// The page header repeats on every page, so controls placed here appear on the first page
        /// and on each continuation page.
        /// </summary>
        private DevExpress.XtraReports.UI.PageHeaderBand PageHeader;
        private DevExpress.XtraReports.UI.XRLabel xrLabel10;
        private DevExpress.XtraReports.UI.XRLabel xrLabel12;
        private DevExpress.XtraReports.UI.XRPanel xrPanel2;
        private DevExpress.XtraReports.UI.XRLabel xrLabel47;
        private DevExpress.XtraReports.UI.XRLabel xrLabel51;
        private DevExpress.XtraReports.UI.XRLabel xrLabel52;
        private DevExpress.XtraReports.UI.XRLabel xrLabel2;
        private DevExpress.XtraReports.UI.XRLabel xrLabel3;
        private DevExpress.XtraReports.UI.XRLabel xrLabel6;
        private DevExpress.XtraReports.UI.XRLabel xrLabel7;
        private DevExpress.XtraReports.UI.XRLabel xrLabel57;
        private DevExpress.XtraReports.UI.XRLabel xrLabel55;
        private DevExpress.XtraReports.UI.XRLabel xrLabel24;
        private DevExpress.XtraReports.UI.XRPictureBox xrPictureLogo;
        private DevExpress.XtraReports.UI.XRLabel xrLabel16;
        /// <summary>
        /// This is the report's own detail band, printed once per row of the top-level data.
        /// </summary>
        private DevExpress.XtraReports.UI.DetailBand Detail;
        private DevExpress.XtraReports.UI.BottomMarginBand bottomMarginBand1;
        private DevExpress.XtraReports.UI.XRCrossBandBox xrCrossBandBox2;
        private DevExpress.XtraReports.UI.ReportFooterBand ReportFooter;
        /// <summary>
        /// A group footer prints after the detail rows of its group, not at the foot of each page.
        /// </summary>
        private DevExpress.XtraReports.UI.GroupFooterBand GroupFooter1;
        private DevExpress.XtraReports.UI.XRLine line1;
        private DevExpress.XtraReports.UI.XRLabel lblTiepTrangTruoc;
        /// <summary>
        /// A page-info control fills its text at print time, so it shows the page number of the
        /// pages actually produced, however many the rows spill onto.
        /// </summary>
        private DevExpress.XtraReports.UI.XRPageInfo xrPageInfo1;
        private DevExpress.XtraReports.UI.XRLine line2;
        private DevExpress.XtraReports.UI.XRPanel pnCKSNguoiMua;
        private DevExpress.XtraReports.UI.XRLabel xrLabel19;
        private DevExpress.XtraReports.UI.XRLabel xrLabel27;
        private DevExpress.XtraReports.UI.XRLabel xrLabel53;
        private DevExpress.XtraReports.UI.XRLabel xrLabel62;
        private DevExpress.XtraReports.UI.XRPictureBox xrPictureBox1;
        /// <summary>
        /// The components container starts null and stays null unless something assigns it, which
        /// is why Dispose checks it.
        /// </summary>
        private System.ComponentModel.IContainer components = null;
        #endregion

        /// <summary>
        /// Follows the disposable pattern: disposing is true when called through Dispose() and
        /// false when called from a finalizer.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            // Managed components are released only on explicit disposal, because on the finalizer
            // path they may already have been finalized. The null check covers a container that
            // was never created.
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            // The base Dispose runs in both cases, so the report's own resources are released even
            // when there is no container.
            base.Dispose(disposing);
        }
    }
}
