/*
 * Declares the bands, labels, tables, panels, pictures, barcode and data source of an XtraReports
 * invoice layout, and gives the report its constructor and disposal. Every field is private and
 * starts null. The constructor runs InitializeComponent from the type's other part, so the fields
 * are usable only after it returns. Disposal first releases the component container, and only when
 * disposal is explicit and the container exists. It then passes control to the base report.
 */
#region

using System.ComponentModel;
using DevExpress.XtraPrinting;
using DevExpress.XtraReports.UI;
using IXVILIA.LIB;

#endregion

namespace IXVILIA.REPORT.GTGT.TT32.DN
{
    public partial class GTKT011_MultiPages : DevExpress.XtraReports.UI.XtraReport
    {
        /// <summary>
        /// The control fields are private, so only this class's partial parts can reach them;
        /// setting text, visibility or data bindings on any of them must happen after construction.
        /// </summary>
        private XRLabel xrLabel17;
        private XRLabel xrLabel22;
        private XRLabel xrLabel58;
        private XRLabel xrLabel9;
        private XRLabel xrLabel83;
        private XRTableCell tableCell9;
        private XRLabel xrLabel37;
        private XRLabel xrLabel114;
        /// <summary>
        /// ReportHeaderBand prints once at the start of the report, while the page header, page
        /// footer and margin bands declared below repeat on every page.
        /// </summary>
        private ReportHeaderBand ReportHeader1;
        private XRLabel xrLabel13;
        private XRLabel xrLabel15;
        private XRLabel xrLabel25;
        private DetailBand Detail1;
        /// <summary>
        /// XRCrossBandBox draws one box from a start band to an end band, so a border can carry on
        /// across several bands and pages.
        /// </summary>
        private XRCrossBandBox crossBandBox5;
        private PageFooterBand PageFooter;
        /// <summary>
        /// A SubBand belongs to a parent band and prints right after it, letting a band's content
        /// be split into a part that can be shown or hidden by itself.
        /// </summary>
        private SubBand subBand1;
        private XRLabel lblLinkTraCuu;
        private XRLabel lblMaXacThuc;
        private XRLabel xrLabel78;
        private XRLabel lblXuatBoiPM;
        private XRLabel label15;
        private XRPanel pnCKS;
        private XRLabel xrLabel54;
        private XRLabel xrLabel21;
        private XRLabel xrLabel20;
        private XRPictureBox pictureBox1;
        private XRPanel pnSignNguoiChuyenDoi;
        private XRLabel xrLabel19;
        private XRLabel xrLabel113;
        private XRLabel xrLabel115;
        private XRLabel xrLabel116;
        private XRPanel pnNgayChuyenDoi;
        private XRLabel lblNgayChuyenDoi;
        private XRLabel xrLabel108;
        private XRLabel xrLabel89;
        private XRLabel lblHoaDonMau;
        private XRPanel pnSignBuyer;
        private XRLabel xrLabel43;
        private XRLabel xrLabel45;
        private XRLabel xrLabel46;
        private XRLabel xrLabel103;
        private XRPanel pnSignNguoiBan;
        private XRLabel xrLabel40;
        private XRLabel xrLabel41;
        private XRLabel xrLabel42;
        private XRLabel xrLabel44;
        private XRLabel xrLabel36;
        private XRLine xrLine5;
        private XRLabel xrLabel38;
        private XRLabel xrLabel39;
        private XRLine xrLine6;
        private XRLabel xrLabel79;
        private XRLabel xrLabel53;
        private TopMarginBand topMarginBand1;
        private XRLabel xrLabel11;
        private XRLabel xrLabel2;
        private XRTableRow xrTableRow3;
        private XRTableCell xrTableCell13;
        private XRTableCell tableCell1;
        private XRTableCell tableCell2;
        private XRTableCell tableCell3;
        private XRTableCell xrTableCell14;
        private XRTableCell xrTableCell15;
        private XRTableCell xrTableCell16;
        private XRTableCell xrTableCell17;
        private XRTableCell xrTableCell18;
        private DetailBand Detail;
        private XRLabel xrLabel3;
        private XRCrossBandBox crossBandBox7;
        private XRTableCell xrTableCell4;
        private XRTableCell xrTableCell8;
        private XRLabel xrLabel6;
        private XRLabel XrBanSao;
        /// <summary>
        /// Each DetailReportBand prints its own detail band once per record of the data member it
        /// is bound to, and it can repeat over several pages.
        /// </summary>
        private DetailReportBand DetailReport;
        private DetailReportBand DetailReport1;
        private DetailBand Detail2;
        private XRTable xrTable2;
        private XRTableCell xrTableCell11;
        private XRTableCell xrTableCell9;
        private XRLabel xrLabel5;
        private XRTableRow tableRow1;
        private XRTableCell tableCell10;
        private XRTableCell tableCell11;
        private XRTableCell tableCell12;
        private XRTableCell tableCell13;
        private XRTableCell tableCell14;
        private XRTableCell tableCell15;
        private XRTableCell tableCell16;
        private XRTableCell tableCell17;
        private XRTableCell tableCell18;
        private XRLabel label10;
        private XRLabel xrLabel59;
        private XRLabel xrLabel4;
        private XRLabel xrLabel10;
        private XRLabel xrLabel49;
        private XRLabel label14;
        private XRLabel xrLabel48;
        private XRLabel xrLabel57;
        private XRPanel pnTrangThaiHoaDon;
        private XRPictureBox pcTrangThaiHoaDon;
        private XRLabel lblTrangThaiHoaDon;
        private XRLabel label7;
        private XRCrossBandBox crossBandBox2;
        private XRCrossBandBox crossBandBox6;
        private XRLabel xrLabel16;
        private XRLabel label8;
        /// <summary>
        /// XRBarCode draws its text as a barcode symbol. The symbology is chosen in the control's
        /// settings rather than here.
        /// </summary>
        private XRBarCode xrBarCode;
        private XRCrossBandBox xrCrossBandBox2;
        private XRCrossBandBox xrCrossBandBox3;
        /// <summary>
        /// ObjectDataSource binds the report to .NET objects instead of a database query; the bound
        /// fields resolve against that object's members.
        /// </summary>
        private DevExpress.DataAccess.ObjectBinding.ObjectDataSource objectDataSource;
        private XRLabel xrLabel8;
        private XRTableCell xrTableCell1;
        private XRLabel xrLabel18;
        private XRLabel label11;
        private XRLabel xrLabel50;
        private XRLabel xrLabel47;
        private XRLabel label12;
        private XRTable xrTable1;
        private XRTableRow xrTableRow1;
        private XRTableCell xrTableCell2;
        private XRTableCell xrTableCell3;
        private XRTableCell xrTableCell5;
        private XRTableCell tableCell4;
        private XRTableCell lblCotThueSuat;
        private XRTableCell tableCell8;
        private XRTableCell xrTableCell6;
        private XRTableRow xrTableRow2;
        private XRTableCell xrTableCell7;
        private XRTableCell xrTableCell10;
        private XRTableCell tableCell5;
        private XRTableCell tableCell7;
        private XRTableCell xrTableCell12;
        private XRLabel xrLabel26;
        private XRPanel xrPanel2;
        private XRLabel xrLabel12;
        private XRLabel xrLabel24;
        private XRLine xrLine2;
        private XRLabel xrLabel14;
        private BottomMarginBand bottomMarginBand1;
        private XRLabel xrLabel55;
        private XRPictureBox xrPictureLogo;
        private XRLabel label2;
        private XRLabel label13;
        private XRLabel xrLabel52;
        private XRLabel label6;
        private XRLabel xrLabel7;
        private XRCrossBandBox xrCrossBandBox1;
        private PageHeaderBand PageHeader;
        private XRLabel label9;
        private XRLabel label4;
        private XRLabel label3;
        private XRLabel label5;
        private XRLabel label1;
        private XRLabel xrLabel51;
        private XRLabel xrLabel28;
        private XRLabel xrLabel23;
        private XRLine xrLine1;
        private XRPanel xrPanel1;
        private XRLabel xrLabel1;
        private XRCrossBandBox crossBandBox1;
        private XRCrossBandBox crossBandBox3;
        private XRCrossBandBox crossBandBox4;
        private ReportFooterBand ReportFooter;
        /// <summary>
        /// GroupFooterBand prints after each group of detail records, or once after the detail if
        /// no grouping is defined.
        /// </summary>
        private GroupFooterBand GroupFooter1;
        private XRLine line1;
        private XRLabel lblTiepTrangTruoc;
        /// <summary>
        /// XRPageInfo prints page numbers or dates, depending on its PageInfo setting; with the
        /// total page count it fills in after layout is done.
        /// </summary>
        private XRPageInfo xrPageInfo1;
        private XRLine line2;
        private XRPanel pnCKSNguoiMua;
        private XRLabel xrLabel29;
        private XRLabel xrLabel56;
        private XRLabel xrLabel27;
        private XRLabel xrLabel81;
        private XRPictureBox xrPictureBox1;
        /// <summary>
        /// Container for non-visual components; it stays null unless the other part assigns it,
        /// which is why Dispose checks it first.
        /// </summary>
        private IContainer components = null;

        /// <summary>
        /// Nothing else runs here, so any data must be supplied to a fully built instance.
        /// </summary>
        public GTKT011_MultiPages()
        {
            InitializeComponent();
        }

        /// <summary>
        /// Standard dispose pattern: disposing is true for an explicit Dispose call and false from
        /// a finalizer, when managed objects must not be touched.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            // Skipping this when disposing is false avoids touching managed components that a
            // finalizer may already have collected.
            if (disposing && components != null)
            {
                components.Dispose();
            }
            // Must always run, even when the container is null, so the base report releases its
            // bands, controls and print document.
            base.Dispose(disposing);
        }
    }
}
