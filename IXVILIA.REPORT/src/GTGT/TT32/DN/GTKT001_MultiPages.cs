/*
 * Declares the controls of a DevExpress XtraReport subclass: margin, header, detail,
 * detail-report, group-footer and page-footer bands, plus the panels, labels, lines, tables,
 * picture boxes, barcode, cross-band boxes, page-info control and object data source placed in
 * them. Every field starts null, and nothing in this class assigns one except through the
 * InitializeComponent call in the constructor. The components container owns the disposable parts
 * and is released in Dispose.
 */
using DevExpress.XtraReports.UI;
using System.ComponentModel;

namespace IXVILIA.REPORT.GTGT.TT32.DN
{
    /// <summary>
    /// Hóa đơn giá trị gia tăng - Template đa trang
    /// </summary>
    public partial class GTKT001_MultiPages : DevExpress.XtraReports.UI.XtraReport
    {
        private XRLine xrLine5;
        private XRLabel xrLabel39;
        private XRLabel xrLabel38;
        private XRLabel xrLabel37;
        private XRLabel xrLabel36;
        private XRLine xrLine4;
        private XRLabel xrLabel32;
        private XRLabel xrLabel35;
        private XRLabel xrLabel34;
        private XRLabel xrLabel33;
        private XRLabel xrLabel31;
        private XRLine xrLine3;
        private XRLabel xrLabel80;
        private XRLabel xrLabel30;
        private XRPanel pnSignNguoiBan;
        private XRLabel xrLabel40;
        private XRLabel xrLabel41;
        private XRLabel xrLabel42;
        private XRLabel xrLabel44;
        private XRPanel pnSignBuyer;
        private XRLabel xrLabel43;
        private XRLabel xrLabel45;
        private XRLabel xrLabel46;
        private XRLabel xrLabel103;
        private XRLabel lblHoaDonMau;
        private XRPanel pnSignNguoiChuyenDoi;
        private XRLabel xrLabel19;
        private XRLabel xrLabel113;
        private XRLabel xrLabel115;
        private XRLabel xrLabel116;
        private XRLabel xrLabel114;
        private XRPanel pnNgayChuyenDoi;
        private XRLabel lblNgayChuyenDoi;
        private XRLabel xrLabel108;
        private XRLabel xrLabel89;
        private XRPanel pnCKS;
        private XRLabel xrLabel54;
        private XRLabel xrLabel22;
        private XRLabel xrLabel21;
        private XRLabel xrLabel20;
        private XRPictureBox pictureBox1;
        private XRTableRow xrTableRow3;
        private XRTableCell xrTableCell13;
        private XRTableCell xrTableCell14;
        private XRTableCell xrTableCell15;
        private XRTableCell xrTableCell16;
        private XRTableCell xrTableCell17;
        private XRTableCell xrTableCell18;
        private XRLabel xrLabel10;
        private XRLabel xrLabel83;
        private XRLabel lblLinkTraCuu;
        private XRLabel lblMaXacThuc;
        private XRLabel xrLabel60;
        private XRLabel lblXuatBoiPM;
        private XRLabel xrLabel79;
        private XRLabel xrLabel17;
        /// <summary>
        /// Detail2, Detail1 and Detail are three separate DetailBand fields. DetailReport and
        /// DetailReport1 are DetailReportBand fields, and in XtraReports each of those holds its
        /// own detail band and iterates its own data member.
        /// </summary>
        private DetailBand Detail2;
        private XRTable xrTable2;
        private XRLabel xrLabel58;
        private XRPictureBox pcTrangThaiHoaDon;
        private XRLabel xrLabel62;
        private XRTableCell xrTableCell12;
        private XRLabel xrLabel6;
        private XRLine xrLine2;
        private XRTableCell xrTableCell8;
        private XRPanel pnTrangThaiHoaDon;
        private XRLabel lblTrangThaiHoaDon;
        private XRLabel xrLabel5;
        private XRLabel xrLabel71;
        private XRLabel xrLabel12;
        private XRLabel xrLabel52;
        private XRLabel xrLabel69;
        private XRLabel XrBanSao;
        private XRPanel xrPanel2;
        private XRLabel xrLabel49;
        private XRLabel xrLabel48;
        private XRLabel xrLabel47;
        private XRLabel xrLabel11;
        private XRLabel xrLabel70;
        private XRPictureBox xrPictureLogo;
        private XRLabel xrLabel2;
        private XRLabel xrLabel75;
        private XRLabel xrLabel7;
        private XRLabel xrLabel77;
        private XRLabel xrLabel73;
        private XRLabel xrLabel55;
        private XRTableCell xrTableCell1;
        private XRLabel xrLabel1;
        private DetailReportBand DetailReport1;
        private XRTableCell xrTableCell11;
        private XRLine xrLine1;
        private XRLabel xrLabel63;
        private XRPanel xrPanel1;
        private XRLabel xrLabel3;
        private XRLabel xrLabel4;
        private XRLabel xrLabel8;
        private XRLabel xrLabel9;
        private XRLabel xrLabel74;
        private XRLabel xrLabel66;
        private DetailReportBand DetailReport;
        private DetailBand Detail1;
        private XRTableRow xrTableRow2;
        private XRTableCell xrTableCell7;
        private XRTableCell xrTableCell9;
        private XRTableCell xrTableCell10;
        private TopMarginBand topMarginBand1;
        private XRTableCell xrTableCell5;
        private XRLabel xrLabel65;
        private XRLabel xrLabel50;
        private XRLabel xrLabel16;
        private XRLabel xrLabel23;

        private XRTable xrTable1;
        private XRTableRow xrTableRow1;
        private XRTableCell xrTableCell2;
        private XRTableCell xrTableCell3;
        private XRTableCell xrTableCell4;
        private XRTableCell xrTableCell6;

        private XRLabel xrLabel76;
        private XRLabel xrLabel57;
        private XRLabel xrLabel67;
        private XRBarCode xrBarCode;
        private XRLabel xrLabel51;

        /// <summary>
        /// An XRCrossBandBox draws one frame from a start band to an end band. Its border therefore
        /// runs over the bands in between and across page breaks instead of stopping at one band's
        /// edge.
        /// </summary>
        private XRCrossBandBox xrCrossBandBox2;
        /// <summary>
        /// The three labels share one declaration but remain independent fields, each null by
        /// default.
        /// </summary>
        private XRLabel xrLabel68, xrLabel59, lblTiepTrangTruoc;
        private XRLabel xrLabel53;
        private XRLabel xrLabel18;
        /// <summary>
        /// The global:: prefix resolves DevExpress from the root namespace, so a nested name under
        /// IXVILIA cannot shadow it. ObjectDataSource feeds the report from .NET objects rather
        /// than from a database connection.
        /// </summary>
        private global::DevExpress.DataAccess.ObjectBinding.ObjectDataSource objectDataSource;
        private XRLabel xrLabel14, xrLabel24;
        private XRLabel xrLabel64;
        private XRLabel xrLabel28;
        private XRLabel xrLabel72;
        private XRLabel xrLabel61, xrLabel15;
        private BottomMarginBand bottomMarginBand1;
        /// <summary>
        /// XRPageInfo renders page information such as the page number at print time, which a fixed
        /// label cannot do on a layout that spans several pages.
        /// </summary>
        private XRPageInfo xrPageInfo1;
        private DetailBand Detail;
        private XRLabel xrLabel27;
        private XRLabel xrLabel25;
        /// <summary>
        /// ReportHeader1 prints once at the start of the report, whereas PageHeader repeats on
        /// every page.
        /// </summary>
        private ReportHeaderBand ReportHeader1;
        private PageHeaderBand PageHeader;
        private XRLabel xrLabel26;
        private XRLabel xrLabel13;
        private XRPanel pnCKSNguoiMua;
        private XRLabel xrLabel29;
        private XRLabel xrLabel56;
        private XRLabel xrLabel78;
        private XRLabel xrLabel81;
        private XRPictureBox xrPictureBox1;



        /// <summary>
        /// Group footers print after their group's rows, and PageFooter prints at the bottom of
        /// every page.
        /// </summary>
        private GroupFooterBand GroupFooter2;
        private GroupFooterBand GroupFooter3;
        private PageFooterBand PageFooter;

        private XRPanel pnVungThanhToan;
        private XRPanel pnVungKySo;
        private XRPanel pnXuatBoiIxvilia;

        private XRCrossBandBox crossVungThanhToan;




        /// <summary>
        /// This stays null unless something assigns a container, which is why Dispose checks it
        /// before use.
        /// </summary>
        private IContainer components = null;

        public GTKT001_MultiPages()
        {
            // The control fields stay null until this call assigns them, so nothing may use them
            // before it returns.
            InitializeComponent();
        }

        /// <summary>
        /// disposing is true for an explicit Dispose call and false from a finalizer, when other
        /// managed objects may already be gone, so the container is released only in the first
        /// case. The base call comes last and runs in both cases, letting XtraReport release its
        /// own resources after the owned components.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            if (disposing && components != null)
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }
    }
}
