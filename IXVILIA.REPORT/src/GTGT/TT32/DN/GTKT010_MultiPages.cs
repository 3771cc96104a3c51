/*
 * Declares the controls and lifecycle of a DevExpress XtraReport that can run across several
 * pages. Every band, panel, table, picture, barcode and label is a private field of this partial
 * class, so code in any part of the class can reach it by name. The constructor calls
 * InitializeComponent. Dispose releases the components container before handing off to the base
 * report.
 */
using DevExpress.Data;
using DevExpress.XtraReports.UI;
using System.Windows.Forms;

namespace IXVILIA.REPORT.GTGT.TT32.DN
{
    public partial class GTKT010_MultiPages : DevExpress.XtraReports.UI.XtraReport
    {
        /// <summary>
        /// Control fields have no initializer, so each stays null until something assigns it; code
        /// that reads one before the constructor's InitializeComponent call would get null.
        /// </summary>
        private XRLabel label4;
        private XRLabel xrLabel22;
        private XRLabel xrLabel34;
        private XRLabel xrLabel103;
        private XRLabel xrLabel48;
        private XRLabel xrLabel4;
        private XRTableCell xrTableCell27;
        private XRLabel xrLabel28;
        private XRPictureBox pictureBox1;
        private XRLabel xrLabel60;
        /// <summary>
        /// A cross-band box draws one frame from a start band to an end band, so moving or removing
        /// either anchoring band changes or breaks the frame; several such boxes are held below.
        /// </summary>
        private XRCrossBandBox xrCrossBandBox1;
        /// <summary>
        /// A sub band prints directly after the band that owns it, which lets extra content follow
        /// its parent band in order.
        /// </summary>
        private SubBand subBand1;
        private XRLabel xrLabel35;
        private XRLabel lblLinkTraCuu;
        private XRLabel lblMaXacThuc;
        private XRLabel xrLabel78;
        private XRLabel lblXuatBoiPM;
        private XRLabel lblHoaDonMau;
        private XRPanel pnSignBuyer;
        private XRLabel xrLabel43;
        private XRLabel xrLabel45;
        private XRLabel xrLabel46;
        private XRPanel pnSignNguoiBan;
        private XRLabel xrLabel40;
        private XRLabel xrLabel41;
        private XRLabel xrLabel2;
        private XRLabel xrLabel3;
        private XRPanel pnCKS;
        private XRLabel xrLabel16;
        private XRLabel xrLabel30;
        private XRLabel xrLabel33;
        private XRLabel xrLabel31;
        private XRLabel xrLabel39;
        private XRLabel xrLabel101;
        private XRLabel xrLabel29;
        private XRLabel xrLabel27;
        private XRLabel xrLabel13;
        private XRLabel xrLabel9;
        private XRLabel xrLabel8;
        private XRLabel xrLabel6;
        private XRLabel xrLabel32;
        private XRLabel xrLabel80;
        private XRLabel label12;
        private XRLabel label15;
        private XRLabel label9;
        private XRLabel label6;
        private XRLabel label37;
        private XRLabel label38;
        private XRLabel label35;
        private XRLabel label36;
        private XRLabel label32;
        private XRLabel label34;
        private XRLabel label29;
        private XRLabel label31;
        private XRLabel label26;
        private XRLabel label28;
        private XRLabel label23;
        private XRLabel label25;
        private XRLabel label20;
        private XRLabel label22;
        private XRLabel label17;
        private XRLabel label19;
        private XRLabel label14;
        private XRLabel label16;
        private XRLabel label11;
        private XRLabel label13;
        private XRLabel label8;
        private XRLabel label10;
        private XRLabel label5;
        private XRLabel label7;
        private XRLine line10;
        private XRLabel xrLabel79;
        private XRPanel pnSignNguoiChuyenDoi;
        private XRLabel xrLabel1;
        private XRLabel xrLabel113;
        private XRLabel xrLabel115;
        private XRLabel xrLabel116;
        private XRLabel xrLabel114;
        private XRPanel pnNgayChuyenDoi;
        private XRLabel lblNgayChuyenDoi;
        private XRLabel xrLabel108;
        private XRLabel xrLabel89;
        /// <summary>
        /// Page header and page footer bands repeat on every printed page, while report header and
        /// report footer bands print once. Content that must appear on each page of a multi-page
        /// invoice belongs in the page bands.
        /// </summary>
        private PageHeaderBand PageHeader;
        private XRPanel pnTrangThaiHoaDon;
        private XRPictureBox pcTrangThaiHoaDon;
        private XRLabel lblTrangThaiHoaDon;
        private XRLabel label33;
        private XRLabel lblPhanTienVe;
        private XRLabel label27;
        private XRLabel label30;
        private XRLine line20;
        private XRPanel xrPanel3;
        private XRLabel label24;
        private XRLabel label18;
        private XRLabel label21;
        private XRLabel xrLabel5;
        private XRLabel xrLabel14;
        private XRLabel xrLabel87;
        private XRLabel xrLabel15;
        private XRLabel xrLabel17;
        private XRLabel xrLabel18;
        private XRLabel xrLabel50;
        private XRLabel xrLabel51;
        private XRLabel xrLabel52;
        private XRLabel xrLabel53;
        private XRLabel xrLabel61;
        private XRLabel xrLabel62;
        private XRLabel xrLabel64;
        private XRPanel xrPanel6;
        private XRLabel label1;
        private XRLabel label2;
        private XRLabel label3;
        private XRLabel xrLabel7;
        private XRLabel xrLabel54;
        private XRLabel xrLabel21;
        private XRLabel xrLabel20;
        private XRLabel xrLabel19;
        private XRLabel xrLabel59;
        private XRLabel xrLabel58;
        private XRLabel xrLabel57;
        private XRLabel xrLabel55;
        private XRLabel xrLabel26;
        private XRLabel xrLabel25;
        private XRLabel xrLabel24;
        private XRLabel xrLabel23;
        private XRPictureBox xrPictureLogo;
        private XRLabel xrLabel42;
        private XRPanel xrPanel4;
        private XRLabel xrLabel44;
        private XRLabel xrLabel91;
        private XRLabel xrLabel90;
        private XRLabel xrLabel88;
        private XRLabel xrLabel74;
        private XRLabel xrLabel81;
        private XRLabel xrLabel82;
        private XRLabel xrLabel83;
        private XRBarCode xrBarCode;
        /// <summary>
        /// The cells of each table row are held as separate fields, so code can reach a single cell
        /// by name.
        /// </summary>
        private XRTable xrTable1;
        private XRTableRow xrTableRow1;
        private XRTableCell xrTableCell1;
        private XRTableCell xrTableCell2;
        private XRTableCell xrTableCell3;
        /// <summary>
        /// This is one of the few cells given a descriptive name, so the code can single it out.
        /// </summary>
        private XRTableCell lblCotThueSuat;
        private XRTableCell xrTableCell4;
        private XRTableCell xrTableCell5;
        private XRTableCell xrTableCell6;
        private XRTableRow xrTableRow4;
        private XRTableCell xrTableCell19;
        private XRTableCell xrTableCell20;
        private XRTableCell xrTableCell21;
        private XRTableCell xrTableCell22;
        private XRTableCell xrTableCell23;
        private XRTableCell xrTableCell24;
        private XRTableRow xrTableRow2;
        private XRTableCell xrTableCell7;
        private XRTableCell xrTableCell8;
        private XRTableCell xrTableCell9;
        private XRTableCell xrTableCell26;
        private XRTableCell xrTableCell10;
        private XRTableCell xrTableCell11;
        private XRTableCell xrTableCell12;
        private XRLine xrLine2;
        private XRLine xrLine1;
        private XRPanel xrPanel2;
        private XRLabel xrLabel49;
        private XRLabel xrLabel47;
        private XRLabel xrLabel10;
        private XRLabel xrLabel11;
        private XRLabel xrLabel12;
        private XRCrossBandBox xrCrossBandBox7;
        private PageFooterBand PageFooter;
        /// <summary>
        /// Each detail band prints once per record of the data its report is bound to, so the goods
        /// rows repeat from the data rather than from copies in the layout.
        /// </summary>
        private DetailBand Detail2;
        private XRTable XRTable;
        private XRTableRow xrTableRow3;
        private XRTableCell xrTableCell13;
        private XRTableCell XRHangHoa;
        private XRTableCell xrTableCell15;
        private XRTableCell xrTableCell28;
        private XRTableCell xrTableCell16;
        private XRTableCell xrTableCell17;
        private XRTableCell XRThanhTien;
        private XRCrossBandBox xrCrossBandBox4;
        private DetailBand Detail1;
        /// <summary>
        /// A DetailReportBand nests its own detail band and data member, so DetailReport1 and
        /// DetailReport each iterate their own record list independently of the main report.
        /// </summary>
        private DetailReportBand DetailReport1;
        private XRCrossBandBox xrCrossBandBox3;
        private DetailReportBand DetailReport;
        private DetailBand Detail;
        private TopMarginBand topMarginBand1;
        private XRCrossBandBox xrCrossBandBox8;
        /// <summary>
        /// An ObjectDataSource binds the report to a .NET object instead of a database connection.
        /// Binding expressions on the controls read from whatever object it holds when the report
        /// is rendered.
        /// </summary>
        private DevExpress.DataAccess.ObjectBinding.ObjectDataSource objectDataSource;
        private XRCrossBandBox xrCrossBandBox5;
        private BottomMarginBand bottomMarginBand1;
        private XRCrossBandBox xrCrossBandBox6;
        private XRCrossBandBox xrCrossBandBox2;
        private ReportHeaderBand ReportHeader1;
        private ReportFooterBand ReportFooter;
        /// <summary>
        /// A group footer prints after the rows of its group, below the detail rows it follows.
        /// </summary>
        private GroupFooterBand GroupFooter1;
        private XRLine line1;
        private XRLabel lblTiepTrangTruoc;
        /// <summary>
        /// XRPageInfo fills in page information such as the page number at render time; a fixed
        /// label cannot do this, because the page count is known only after a multi-page report is
        /// laid out.
        /// </summary>
        private XRPageInfo xrPageInfo1;
        private XRLine line2;
        private XRPanel pnCKSNguoiMua;
        private XRLabel xrLabel36;
        private XRLabel xrLabel56;
        private XRLabel xrLabel37;
        private XRLabel xrLabel38;
        private XRPictureBox xrPictureBox1;
        /// <summary>
        /// Holds the non-visual components of the report. The field starts as null and stays null
        /// unless something assigns it, which is why Dispose checks it before use.
        /// </summary>
        private System.ComponentModel.IContainer components = null;

        /// <summary>
        /// The constructor takes no arguments and does nothing besides InitializeComponent, so any
        /// data the report prints must be supplied after the report is constructed.
        /// </summary>
        public GTKT010_MultiPages()
        {
            InitializeComponent();
        }

        /// <summary>
        /// The container is released only when disposing is true, which is the path from an
        /// explicit Dispose call. When disposing is false, on the finalizer path, other managed
        /// objects may already be finalized, so they are left alone.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            if (disposing && components != null)
            {
                components.Dispose();
            }
            // This runs last and in every case, so the base report releases its own resources even
            // when components is null or disposing is false.
            base.Dispose(disposing);
        }
    }
}
