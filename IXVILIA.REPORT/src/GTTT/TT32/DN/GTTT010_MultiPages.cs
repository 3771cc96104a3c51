/*
 * Declares, as private fields of a DevExpress XtraReport subclass, every control of the invoice
 * layout: bands for the report header, page header, details, nested detail reports, group, report
 * and page footers and margins, plus the tables, labels, panels, lines, pictures, barcode,
 * page-info and cross-band boxes placed in them, and an object data source. The class is partial,
 * so these fields are shared with its other parts. Construction runs InitializeComponent first.
 * Dispose later releases the components container, when one exists, and then hands off to the base
 * report's own disposal.
 */
using System.ComponentModel;
using System.Windows.Forms;
using DevExpress.XtraPrinting;
using DevExpress.XtraReports.UI;
using IXVILIA.LIB;
using Newtonsoft.Json;
using DevExpress.XtraEditors;
using System.Xml.Serialization;

namespace IXVILIA.REPORT.GTTT.TT32.DN
{
    public partial class GTTT010_MultiPages : DevExpress.XtraReports.UI.XtraReport
    {
        private DevExpress.XtraReports.UI.XRTableCell xrTableCell19;
        private DevExpress.XtraReports.UI.XRLabel xrLabel83;
        private DevExpress.XtraReports.UI.XRLabel xrLabel109;
        private DevExpress.XtraReports.UI.XRLabel xrLabel7;
        private DevExpress.XtraReports.UI.XRTableCell xrTableCell15;
        private DevExpress.XtraReports.UI.XRLabel xrLabel20;
        private DevExpress.XtraReports.UI.XRLabel xrLabel5;
        private DevExpress.XtraReports.UI.XRLabel xrLabel54;
        private DevExpress.XtraReports.UI.XRLabel xrLabel16;
        private DevExpress.XtraReports.UI.XRLabel xrLabel38;
        private DevExpress.XtraReports.UI.XRLabel xrLabel81;
        private DevExpress.XtraReports.UI.XRTableRow xrTableRow1;
        private DevExpress.XtraReports.UI.XRTableCell xrTableCell1;
        private DevExpress.XtraReports.UI.XRTableCell xrTableCell2;
        private DevExpress.XtraReports.UI.XRTableCell xrTableCell3;
        private DevExpress.XtraReports.UI.XRTableCell xrTableCell4;
        private DevExpress.XtraReports.UI.XRTableCell xrTableCell5;
        private DevExpress.XtraReports.UI.XRTableCell xrTableCell6;
        private DevExpress.XtraReports.UI.DetailBand Detail1;
        private DevExpress.XtraReports.UI.XRLabel xrLabel88;
        private DevExpress.XtraReports.UI.ReportHeaderBand ReportHeader1;
        private DevExpress.XtraReports.UI.XRLabel xrLabel90;
        private DevExpress.XtraReports.UI.XRLabel xrLabel14;
        private DevExpress.XtraReports.UI.XRLabel xrLabel79;
        private DevExpress.XtraReports.UI.XRLabel xrLabel4;
        private DevExpress.XtraReports.UI.XRPictureBox pcTrangThaiHoaDon;
        private DevExpress.XtraReports.UI.XRLabel xrLabel23;
        /// <summary>
        /// An XRPanel holds the controls placed inside it, so they move, print and can be hidden
        /// together as one block.
        /// </summary>
        private DevExpress.XtraReports.UI.XRPanel xrPanel3;
        private DevExpress.XtraReports.UI.XRLabel xrLabel13;
        private DevExpress.XtraReports.UI.XRLabel label4;
        private DevExpress.XtraReports.UI.XRLabel xrLabel94;
        private DevExpress.XtraReports.UI.XRLabel xrLabel95;
        private DevExpress.XtraReports.UI.XRLabel xrLabel9;
        private DevExpress.XtraReports.UI.XRLabel xrLabel87;
        private DevExpress.XtraReports.UI.XRLabel xrLabel15;
        private DevExpress.XtraReports.UI.XRLabel xrLabel17;
        private DevExpress.XtraReports.UI.XRLabel xrLabel18;
        private DevExpress.XtraReports.UI.XRLabel xrLabel50;
        private DevExpress.XtraReports.UI.XRLabel xrLabel51;
        private DevExpress.XtraReports.UI.XRLabel xrLabel52;
        private DevExpress.XtraReports.UI.XRLabel xrLabel53;
        private DevExpress.XtraReports.UI.XRLabel xrLabel60;
        private DevExpress.XtraReports.UI.XRTableCell xrTableCell22;
        private DevExpress.XtraReports.UI.XRLabel xrLabel58;
        private DevExpress.XtraReports.UI.XRTableCell xrTableCell20;
        private DevExpress.XtraReports.UI.XRPanel pnNgayChuyenDoi;
        private DevExpress.XtraReports.UI.XRLabel lblNgayChuyenDoi;
        private DevExpress.XtraReports.UI.XRLabel xrLabel108;
        private DevExpress.XtraReports.UI.XRLabel xrLabel89;
        /// <summary>
        /// A DetailReportBand prints its own bands once for each record of its own data member, so
        /// these two nested bands can repeat rows independently of the main Detail band.
        /// </summary>
        private DevExpress.XtraReports.UI.DetailReportBand DetailReport;
        private DevExpress.XtraReports.UI.DetailReportBand DetailReport1;
        private DevExpress.XtraReports.UI.DetailBand Detail2;
        /// <summary>
        /// This field has the same name as its type XRTable. C# allows this and resolves each use
        /// by whether a type or a member is wanted, so the XRTable declarations below still name
        /// the type.
        /// </summary>
        private XRTable XRTable;
        private XRTableRow xrTableRow3;
        private XRTableCell xrTableCell13;
        private XRTableCell XRHangHoa;
        private XRTableCell xrTableCell16;
        private XRTableCell xrTableCell17;
        private XRTableCell XRThanhTien;
        /// <summary>
        /// ObjectDataSource from DevExpress Data Access lets the report bind its controls to plain
        /// .NET objects rather than to a database query.
        /// </summary>
        private DevExpress.DataAccess.ObjectBinding.ObjectDataSource objectDataSource;
        private DevExpress.XtraReports.UI.XRPanel pnCKS;
        private DevExpress.XtraReports.UI.XRLabel xrLabel3;
        private DevExpress.XtraReports.UI.XRLabel xrLabel6;
        private DevExpress.XtraReports.UI.XRLabel xrLabel8;
        private DevExpress.XtraReports.UI.XRPictureBox pictureBox1;
        /// <summary>
        /// An XRCrossBandBox draws one rectangle from a start band to an end band, so a frame can
        /// run across several bands and across page breaks.
        /// </summary>
        private DevExpress.XtraReports.UI.XRCrossBandBox xrCrossBandBox1;
        /// <summary>
        /// A SubBand prints directly after the band that owns it and can be hidden on its own
        /// without hiding its parent band.
        /// </summary>
        private DevExpress.XtraReports.UI.SubBand subBand1;
        private DevExpress.XtraReports.UI.XRLabel xrLabel30;
        private DevExpress.XtraReports.UI.XRLabel lblLinkTraCuu;
        private DevExpress.XtraReports.UI.XRLabel lblMaXacThuc;
        private DevExpress.XtraReports.UI.XRLabel xrLabel78;
        private DevExpress.XtraReports.UI.XRLabel lblXuatBoiPM;
        private DevExpress.XtraReports.UI.XRPanel pnSignNguoiChuyenDoi;
        private DevExpress.XtraReports.UI.XRLabel xrLabel113;
        private DevExpress.XtraReports.UI.XRLabel xrLabel115;
        private DevExpress.XtraReports.UI.XRLabel xrLabel116;
        private DevExpress.XtraReports.UI.XRLabel xrLabel114;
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
        private DevExpress.XtraReports.UI.XRLabel xrLabel2;
        private DevExpress.XtraReports.UI.XRLabel xrLabel39;
        private DevExpress.XtraReports.UI.XRLabel xrLabel112;
        private DevExpress.XtraReports.UI.XRLine xrLine6;
        private DevExpress.XtraReports.UI.PageHeaderBand PageHeader;
        private DevExpress.XtraReports.UI.XRPanel pnTrangThaiHoaDon;
        private DevExpress.XtraReports.UI.XRLabel lblTrangThaiHoaDon;
        private DevExpress.XtraReports.UI.XRPanel xrPanel2;
        private DevExpress.XtraReports.UI.XRLabel xrLabel86;
        private DevExpress.XtraReports.UI.XRLabel xrLabel92;
        private DevExpress.XtraReports.UI.XRLabel xrLabel10;
        private DevExpress.XtraReports.UI.XRLabel xrLabel49;
        private DevExpress.XtraReports.UI.XRLabel xrLabel48;
        private DevExpress.XtraReports.UI.XRLabel xrLabel47;
        private DevExpress.XtraReports.UI.XRLabel xrLabel11;
        private DevExpress.XtraReports.UI.XRLabel xrLabel12;
        private DevExpress.XtraReports.UI.XRLabel xrLabel27;
        private DevExpress.XtraReports.UI.XRLabel xrLabel63;
        private DevExpress.XtraReports.UI.XRLabel xrLabel22;
        private DevExpress.XtraReports.UI.XRLabel xrLabel21;
        private DevExpress.XtraReports.UI.XRLabel xrLabel19;
        private DevExpress.XtraReports.UI.XRLabel xrLabel59;
        private DevExpress.XtraReports.UI.XRLabel xrLabel57;
        private DevExpress.XtraReports.UI.XRLabel xrLabel56;
        private DevExpress.XtraReports.UI.XRLabel xrLabel55;
        private DevExpress.XtraReports.UI.XRLabel xrLabel29;
        private DevExpress.XtraReports.UI.XRLabel xrLabel28;
        private DevExpress.XtraReports.UI.XRLabel xrLabel26;
        private DevExpress.XtraReports.UI.XRLabel xrLabel25;
        private DevExpress.XtraReports.UI.XRLabel xrLabel24;
        private DevExpress.XtraReports.UI.XRLabel label5;
        private DevExpress.XtraReports.UI.XRLabel label2;
        private DevExpress.XtraReports.UI.XRLine line10;
        private DevExpress.XtraReports.UI.XRLabel xrLabel42;
        private DevExpress.XtraReports.UI.XRPanel xrPanel4;
        private DevExpress.XtraReports.UI.XRLabel xrLabel44;
        private DevExpress.XtraReports.UI.XRLabel xrLabel91;
        private DevExpress.XtraReports.UI.XRLabel xrLabel74;
        private DevExpress.XtraReports.UI.XRLabel xrLabel82;
        /// <summary>
        /// XRBarCode renders its text as a barcode image, using the symbology set on the control.
        /// </summary>
        private XRBarCode xrBarCode;
        private XRTable xrTable1;
        private XRTableRow xrTableRow4;
        private XRTableCell xrTableCell21;
        private XRTableCell xrTableCell23;
        private XRTableCell xrTableCell24;
        private XRTableRow xrTableRow2;
        private XRTableCell xrTableCell7;
        private XRTableCell xrTableCell8;
        private XRTableCell xrTableCell9;
        private XRTableCell xrTableCell10;
        private XRTableCell xrTableCell11;
        private XRTableCell xrTableCell12;
        private XRLine xrLine1;
        private XRPictureBox xrPictureLogo;
        private XRCrossBandBox xrCrossBandBox8;
        /// <summary>
        /// PageFooter prints at the foot of every page, GroupFooter1 after each group of detail
        /// rows, and ReportFooter once, after the last detail row.
        /// </summary>
        private PageFooterBand PageFooter;
        private XRCrossBandBox xrCrossBandBox7;
        private DetailBand Detail;
        private XRCrossBandBox xrCrossBandBox3;
        private XRCrossBandBox xrCrossBandBox2;
        /// <summary>
        /// The margin bands occupy the page's top and bottom margins and print on every page.
        /// </summary>
        private TopMarginBand topMarginBand1;
        private XRCrossBandBox xrCrossBandBox6;
        private XRCrossBandBox xrCrossBandBox4;
        private BottomMarginBand bottomMarginBand1;
        private GroupFooterBand GroupFooter1;
        private ReportFooterBand ReportFooter;
        private XRLine line1;
        private XRLabel lblTiepTrangTruoc;
        /// <summary>
        /// XRPageInfo is filled in by the report at print time, for example with the current page
        /// number, so it needs no data binding.
        /// </summary>
        private XRPageInfo xrPageInfo1;
        private XRLine line2;
        private XRPanel pnCKSNguoiMua;
        private XRLabel xrLabel31;
        private XRLabel xrLabel32;
        private XRLabel xrLabel33;
        private XRLabel xrLabel34;
        private XRPictureBox xrPictureBox1;
        /// <summary>
        /// Remains null unless a component container is assigned; Dispose checks for null before
        /// using it.
        /// </summary>
        private System.ComponentModel.IContainer components = null;

        /// <summary>
        /// Runs InitializeComponent and nothing more, so any code added here that depends on what
        /// InitializeComponent sets up must follow that call.
        /// </summary>
        public GTTT010_MultiPages()
        {
            InitializeComponent();
        }

        /// <summary>
        /// disposing is true when called through Dispose() and false when called from a finalizer.
        /// The container is touched only in the first case, because during finalization other
        /// managed objects may already have been collected.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            if (disposing && components != null)
            {
                components.Dispose();
            }
            // Runs whether or not components existed, so the base report always releases its own
            // resources.
            base.Dispose(disposing);
        }
    }
}
