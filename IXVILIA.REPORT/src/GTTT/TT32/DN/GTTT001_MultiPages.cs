/*
 * Builds the invoice layout in code: a page header with seller, buyer and column headings, nested
 * detail bands listing each Products.OrderDetails row, and a footer with totals and signatures
 * printed at the page bottom.
 */
namespace IXVILIA.REPORT.GTTT.TT32.DN
{
    using DevExpress.DataAccess.ObjectBinding;
    using DevExpress.Utils;
    using DevExpress.XtraPrinting;
    using DevExpress.XtraPrinting.BarCode;
    using DevExpress.XtraPrinting.Drawing;
    using DevExpress.XtraReports.UI;
    using System;
    using System.ComponentModel;
    using System.Drawing;
    using System.Drawing.Printing;

    public partial class GTTT001_MultiPages : XtraReport
    {
        /// <summary>
        /// Cross-band boxes draw the column dividers from the page header down to the group footer,
        /// which repeats on every page.
        /// </summary>
        private void InitializeComponent()
        {
            this.components = new System.ComponentModel.Container();
            ComponentResourceManager resources = new ComponentResourceManager(typeof(GTTT001_MultiPages));
            QRCodeGenerator qrCodeGenerator1 = new QRCodeGenerator();
            this.xrLabel45 = new XRLabel();
            this.xrLabel69 = new XRLabel();
            this.xrCrossBandBox2 = new XRCrossBandBox();
            this.Detail2 = new DetailBand();
            this.xrTable2 = new XRTable();
            this.xrTableRow3 = new XRTableRow();
            this.xrTableCell13 = new XRTableCell();
            this.xrTableCell14 = new XRTableCell();
            this.xrTableCell15 = new XRTableCell();
            this.xrTableCell16 = new XRTableCell();
            this.xrTableCell17 = new XRTableCell();
            this.xrTableCell18 = new XRTableCell();
            this.xrLabel77 = new XRLabel();
            this.xrCrossBandBox5 = new XRCrossBandBox();
            this.GroupFooter1 = new GroupFooterBand();
            this.line1 = new XRLine();
            this.PageHeader = new PageHeaderBand();
            this.pnTrangThaiHoaDon = new XRPanel();
            this.pcTrangThaiHoaDon = new XRPictureBox();
            this.lblTrangThaiHoaDon = new XRLabel();
            this.xrLabel27 = new XRLabel();
            this.xrLabel65 = new XRLabel();
            this.xrLabel66 = new XRLabel();
            this.xrLabel67 = new XRLabel();
            this.xrLabel68 = new XRLabel();
            this.xrLabel70 = new XRLabel();
            this.xrLabel71 = new XRLabel();
            this.xrLabel72 = new XRLabel();
            this.xrLabel73 = new XRLabel();
            this.xrLabel74 = new XRLabel();
            this.xrLabel75 = new XRLabel();
            this.xrLabel76 = new XRLabel();
            this.xrLabel1 = new XRLabel();
            this.xrLabel16 = new XRLabel();
            this.xrBarCode = new XRBarCode();
            this.xrLabel63 = new XRLabel();
            this.xrLabel61 = new XRLabel();
            this.xrLabel59 = new XRLabel();
            this.xrLabel58 = new XRLabel();
            this.xrLabel55 = new XRLabel();
            this.xrLabel53 = new XRLabel();
            this.xrLabel52 = new XRLabel();
            this.xrLabel51 = new XRLabel();
            this.xrLabel50 = new XRLabel();
            this.xrTable1 = new XRTable();
            this.xrTableRow1 = new XRTableRow();
            this.xrTableCell1 = new XRTableCell();
            this.xrTableCell2 = new XRTableCell();
            this.xrTableCell3 = new XRTableCell();
            this.xrTableCell4 = new XRTableCell();
            this.xrTableCell5 = new XRTableCell();
            this.xrTableCell6 = new XRTableCell();
            this.xrTableRow2 = new XRTableRow();
            this.xrTableCell7 = new XRTableCell();
            this.xrTableCell8 = new XRTableCell();
            this.xrTableCell9 = new XRTableCell();
            this.xrTableCell10 = new XRTableCell();
            this.xrTableCell11 = new XRTableCell();
            this.xrTableCell12 = new XRTableCell();
            this.xrLabel28 = new XRLabel();
            this.xrLabel26 = new XRLabel();
            this.xrLabel23 = new XRLabel();
            this.xrLabel18 = new XRLabel();
            this.xrLabel17 = new XRLabel();
            this.xrLabel15 = new XRLabel();
            this.xrLabel14 = new XRLabel();
            this.xrLabel13 = new XRLabel();
            this.xrLine2 = new XRLine();
            this.xrLine1 = new XRLine();
            this.xrPanel2 = new XRPanel();
            this.xrLabel49 = new XRLabel();
            this.xrLabel48 = new XRLabel();
            this.xrLabel47 = new XRLabel();
            this.xrLabel10 = new XRLabel();
            this.xrLabel11 = new XRLabel();
            this.xrLabel12 = new XRLabel();
            this.xrPanel1 = new XRPanel();
            this.xrLabel2 = new XRLabel();
            this.xrLabel4 = new XRLabel();
            this.xrLabel5 = new XRLabel();
            this.xrLabel6 = new XRLabel();
            this.xrLabel7 = new XRLabel();
            this.xrLabel8 = new XRLabel();
            this.xrLabel9 = new XRLabel();
            this.XrBanSao = new XRLabel();
            this.xrPictureLogo = new XRPictureBox();
            this.xrLine3 = new XRLine();
            this.xrLabel38 = new XRLabel();
            this.xrCrossBandBox3 = new XRCrossBandBox();
            this.topMarginBand1 = new TopMarginBand();
            this.xrLabel41 = new XRLabel();
            this.xrLabel83 = new XRLabel();
            this.pnSignNguoiBan = new XRPanel();
            this.xrLabel42 = new XRLabel();
            this.pictureBox1 = new XRPictureBox();
            this.PageFooter = new PageFooterBand();
            this.subBand1 = new SubBand();
            this.lblLinkTraCuu = new XRLabel();
            this.lblMaXacThuc = new XRLabel();
            this.xrLabel78 = new XRLabel();
            this.lblXuatBoiPM = new XRLabel();
            this.xrLabel79 = new XRLabel();
            this.objectDataSource = new ObjectDataSource(this.components);
            this.Detail = new DetailBand();
            this.xrLabel54 = new XRLabel();
            this.xrLabel115 = new XRLabel();
            this.xrLabel19 = new XRLabel();
            this.xrLabel21 = new XRLabel();
            this.xrLine6 = new XRLine();
            this.DetailReport = new DetailReportBand();
            this.Detail1 = new DetailBand();
            this.DetailReport1 = new DetailReportBand();
            this.xrCrossBandBox6 = new XRCrossBandBox();
            this.xrLabel22 = new XRLabel();
            this.xrLabel39 = new XRLabel();
            this.pnNgayChuyenDoi = new XRPanel();
            this.lblNgayChuyenDoi = new XRLabel();
            this.xrLabel89 = new XRLabel();
            this.xrLabel20 = new XRLabel();
            this.xrLabel116 = new XRLabel();
            this.pnCKS = new XRPanel();
            this.xrLabel31 = new XRLabel();
            this.xrCrossBandBox4 = new XRCrossBandBox();
            this.xrCrossBandBox7 = new XRCrossBandBox();
            this.xrLabel30 = new XRLabel();
            this.pnSignBuyer = new XRPanel();
            this.xrLabel46 = new XRLabel();
            this.pnSignNguoiChuyenDoi = new XRPanel();
            this.lblHoaDonMau = new XRLabel();
            this.xrCrossBandBox1 = new XRCrossBandBox();
            this.bottomMarginBand1 = new BottomMarginBand();
            this.ReportHeader1 = new ReportHeaderBand();
            this.ReportFooter = new ReportFooterBand();
            this.pnCKSNguoiMua = new XRPanel();
            this.xrLabel29 = new XRLabel();
            this.xrLabel56 = new XRLabel();
            this.xrLabel3 = new XRLabel();
            this.xrLabel81 = new XRLabel();
            this.xrPictureBox1 = new XRPictureBox();
            this.line2 = new XRLine();
            ((ISupportInitialize)(this.xrTable2)).BeginInit();
            ((ISupportInitialize)(this.xrTable1)).BeginInit();
            ((ISupportInitialize)(this.objectDataSource)).BeginInit();
            ((ISupportInitialize)(this)).BeginInit();
            // 
            // xrLabel45
            // 
            this.xrLabel45.Dpi = 96F;
            this.xrLabel45.Font = new Font("Times New Roman", 9F, FontStyle.Italic, GraphicsUnit.Point, ((byte)(163)));
            this.xrLabel45.LocationFloat = new PointFloat(1.987457F, 17.88F);
            this.xrLabel45.Name = "xrLabel45";
            this.xrLabel45.Padding = new PaddingInfo(2, 2, 0, 0, 96F);
            this.xrLabel45.SizeF = new SizeF(155.3499F, 13.43998F);
            this.xrLabel45.StylePriority.UseFont = false;
            this.xrLabel45.StylePriority.UseTextAlignment = false;
            this.xrLabel45.Text = "(Ký, ghi rõ họ tên)";
            this.xrLabel45.TextAlignment = TextAlignment.TopCenter;
            // 
            // xrLabel69
            // 
            this.xrLabel69.Borders = BorderSide.All;
            this.xrLabel69.DataBindings.AddRange(new XRBinding[] {
            new XRBinding("Text", null, "NUMBER6")});
            this.xrLabel69.Dpi = 96F;
            this.xrLabel69.Font = new Font("Times New Roman", 9F, FontStyle.Bold, GraphicsUnit.Point, ((byte)(163)));
            this.xrLabel69.LocationFloat = new PointFloat(412.1199F, 150.2398F);
            this.xrLabel69.Name = "xrLabel69";
            this.xrLabel69.Padding = new PaddingInfo(2, 2, 0, 0, 96F);
            this.xrLabel69.SizeF = new SizeF(20F, 13F);
            this.xrLabel69.StylePriority.UseBorders = false;
            this.xrLabel69.StylePriority.UseFont = false;
            this.xrLabel69.StylePriority.UseTextAlignment = false;
            this.xrLabel69.Text = "xrLabel27";
            this.xrLabel69.TextAlignment = TextAlignment.MiddleCenter;
            // 
            // xrCrossBandBox2
            // 
            this.xrCrossBandBox2.Borders = BorderSide.None;
            this.xrCrossBandBox2.BorderWidth = 1F;
            this.xrCrossBandBox2.Dpi = 96F;
            this.xrCrossBandBox2.EndBand = this.Detail2;
            this.xrCrossBandBox2.EndPointFloat = new PointFloat(0F, 24F);
            this.xrCrossBandBox2.LocationFloat = new PointFloat(0F, 0F);
            this.xrCrossBandBox2.Name = "xrCrossBandBox2";
            this.xrCrossBandBox2.StartBand = this.Detail2;
            this.xrCrossBandBox2.StartPointFloat = new PointFloat(0F, 0F);
            this.xrCrossBandBox2.WidthF = 703F;
            // 
            // Detail2
            // 
            this.Detail2.Controls.AddRange(new XRControl[] {
            this.xrTable2});
            this.Detail2.Dpi = 96F;
            this.Detail2.HeightF = 24F;
            this.Detail2.Name = "Detail2";
            // 
            // xrTable2
            // 
            this.xrTable2.Dpi = 96F;
            this.xrTable2.LocationFloat = new PointFloat(0F, 0F);
            this.xrTable2.Name = "xrTable2";
            this.xrTable2.Rows.AddRange(new XRTableRow[] {
            this.xrTableRow3});
            this.xrTable2.SizeF = new SizeF(701.8867F, 24F);
            // 
            // xrTableRow3
            // 
            this.xrTableRow3.Cells.AddRange(new XRTableCell[] {
            this.xrTableCell13,
            this.xrTableCell14,
            this.xrTableCell15,
            this.xrTableCell16,
            this.xrTableCell17,
            this.xrTableCell18});
            this.xrTableRow3.Dpi = 96F;
            this.xrTableRow3.Name = "xrTableRow3";
            this.xrTableRow3.Weight = 1D;
            // 
            // xrTableCell13
            // 
            this.xrTableCell13.BorderColor = Color.Transparent;
            this.xrTableCell13.BorderDashStyle = BorderDashStyle.Dot;
            this.xrTableCell13.Borders = BorderSide.None;
            this.xrTableCell13.DataBindings.AddRange(new XRBinding[] {
            new XRBinding("Text", null, "Products.OrderDetails.STT")});
            this.xrTableCell13.Dpi = 96F;
            this.xrTableCell13.Font = new Font("Times New Roman", 9.75F, FontStyle.Regular, GraphicsUnit.Point, ((byte)(0)));
            this.xrTableCell13.Name = "xrTableCell13";
            this.xrTableCell13.StylePriority.UseBorderColor = false;
            this.xrTableCell13.StylePriority.UseBorderDashStyle = false;
            this.xrTableCell13.StylePriority.UseBorders = false;
            this.xrTableCell13.StylePriority.UseFont = false;
            this.xrTableCell13.StylePriority.UseTextAlignment = false;
            this.xrTableCell13.Text = "xrTableCell13";
            this.xrTableCell13.TextAlignment = TextAlignment.MiddleCenter;
            this.xrTableCell13.Weight = 0.31748626930558765D;
            // 
            // xrTableCell14
            // 
            this.xrTableCell14.BorderColor = Color.Transparent;
            this.xrTableCell14.BorderDashStyle = BorderDashStyle.Dot;
            this.xrTableCell14.Borders = BorderSide.None;
            this.xrTableCell14.DataBindings.AddRange(new XRBinding[] {
            new XRBinding("Text", null, "Products.OrderDetails.TEN_HANG_HOA")});
            this.xrTableCell14.Dpi = 96F;
            this.xrTableCell14.Font = new Font("Times New Roman", 9.75F, FontStyle.Regular, GraphicsUnit.Point, ((byte)(0)));
            this.xrTableCell14.Multiline = true;
            this.xrTableCell14.Name = "xrTableCell14";
            this.xrTableCell14.Padding = new PaddingInfo(7, 0, 0, 0, 96F);
            this.xrTableCell14.StylePriority.UseBorderColor = false;
            this.xrTableCell14.StylePriority.UseBorderDashStyle = false;
            this.xrTableCell14.StylePriority.UseBorders = false;
            this.xrTableCell14.StylePriority.UseFont = false;
            this.xrTableCell14.StylePriority.UsePadding = false;
            this.xrTableCell14.StylePriority.UseTextAlignment = false;
            this.xrTableCell14.Text = "xrTableCell14";
            this.xrTableCell14.TextAlignment = TextAlignment.MiddleLeft;
            this.xrTableCell14.Weight = 2.2103370457143465D;
            // 
            // xrTableCell15
            // 
            this.xrTableCell15.BorderColor = Color.Transparent;
            this.xrTableCell15.BorderDashStyle = BorderDashStyle.Dot;
            this.xrTableCell15.Borders = BorderSide.None;
            this.xrTableCell15.DataBindings.AddRange(new XRBinding[] {
            new XRBinding("Text", null, "Products.OrderDetails.DON_VI_TINH")});
            this.xrTableCell15.Dpi = 96F;
            this.xrTableCell15.Font = new Font("Times New Roman", 9.75F, FontStyle.Regular, GraphicsUnit.Point, ((byte)(0)));
            this.xrTableCell15.Name = "xrTableCell15";
            this.xrTableCell15.Padding = new PaddingInfo(0, 0, 0, 0, 96F);
            this.xrTableCell15.StylePriority.UseBorderColor = false;
            this.xrTableCell15.StylePriority.UseBorderDashStyle = false;
            this.xrTableCell15.StylePriority.UseBorders = false;
            this.xrTableCell15.StylePriority.UseFont = false;
            this.xrTableCell15.StylePriority.UsePadding = false;
            this.xrTableCell15.StylePriority.UseTextAlignment = false;
            this.xrTableCell15.Text = "xrTableCell15";
            this.xrTableCell15.TextAlignment = TextAlignment.MiddleCenter;
            this.xrTableCell15.Weight = 0.6815135577920551D;
            // 
            // xrTableCell16
            // 
            this.xrTableCell16.BorderColor = Color.Transparent;
            this.xrTableCell16.BorderDashStyle = BorderDashStyle.Dot;
            this.xrTableCell16.Borders = BorderSide.None;
            this.xrTableCell16.DataBindings.AddRange(new XRBinding[] {
            new XRBinding("Text", null, "Products.OrderDetails.SO_LUONG")});
            this.xrTableCell16.Dpi = 96F;
            this.xrTableCell16.Font = new Font("Times New Roman", 9.75F, FontStyle.Regular, GraphicsUnit.Point, ((byte)(0)));
            this.xrTableCell16.Name = "xrTableCell16";
            this.xrTableCell16.Padding = new PaddingInfo(0, 5, 0, 0, 96F);
            this.xrTableCell16.StylePriority.UseBorderColor = false;
            this.xrTableCell16.StylePriority.UseBorderDashStyle = false;
            this.xrTableCell16.StylePriority.UseBorders = false;
            this.xrTableCell16.StylePriority.UseFont = false;
            this.xrTableCell16.StylePriority.UsePadding = false;
            this.xrTableCell16.StylePriority.UseTextAlignment = false;
            this.xrTableCell16.Text = "xrTableCell16";
            this.xrTableCell16.TextAlignment = TextAlignment.MiddleCenter;
            this.xrTableCell16.Weight = 0.776531816467395D;
            // 
            // xrTableCell17
            // 
            this.xrTableCell17.BorderColor = Color.Transparent;
            this.xrTableCell17.BorderDashStyle = BorderDashStyle.Dot;
            this.xrTableCell17.Borders = BorderSide.None;
            this.xrTableCell17.DataBindings.AddRange(new XRBinding[] {
            new XRBinding("Text", null, "Products.OrderDetails.DON_GIA")});
            this.xrTableCell17.Dpi = 96F;
            this.xrTableCell17.Font = new Font("Times New Roman", 9.75F, FontStyle.Regular, GraphicsUnit.Point, ((byte)(0)));
            this.xrTableCell17.Name = "xrTableCell17";
            this.xrTableCell17.Padding = new PaddingInfo(0, 5, 0, 0, 96F);
            this.xrTableCell17.StylePriority.UseBorderColor = false;
            this.xrTableCell17.StylePriority.UseBorderDashStyle = false;
            this.xrTableCell17.StylePriority.UseBorders = false;
            this.xrTableCell17.StylePriority.UseFont = false;
            this.xrTableCell17.StylePriority.UsePadding = false;
            this.xrTableCell17.StylePriority.UseTextAlignment = false;
            this.xrTableCell17.Text = "xrTableCell17";
            this.xrTableCell17.TextAlignment = TextAlignment.MiddleRight;
            this.xrTableCell17.Weight = 0.8617526627680836D;
            // 
            // xrTableCell18
            // 
            this.xrTableCell18.BorderColor = Color.Transparent;
            this.xrTableCell18.BorderDashStyle = BorderDashStyle.Dot;
            this.xrTableCell18.Borders = BorderSide.None;
            this.xrTableCell18.DataBindings.AddRange(new XRBinding[] {
            new XRBinding("Text", null, "Products.OrderDetails.THANH_TIEN")});
            this.xrTableCell18.Dpi = 96F;
            this.xrTableCell18.Font = new Font("Times New Roman", 9.75F);
            this.xrTableCell18.Name = "xrTableCell18";
            this.xrTableCell18.Padding = new PaddingInfo(0, 5, 0, 0, 96F);
            this.xrTableCell18.StylePriority.UseBorderColor = false;
            this.xrTableCell18.StylePriority.UseBorderDashStyle = false;
            this.xrTableCell18.StylePriority.UseBorders = false;
            this.xrTableCell18.StylePriority.UseFont = false;
            this.xrTableCell18.StylePriority.UsePadding = false;
            this.xrTableCell18.StylePriority.UseTextAlignment = false;
            this.xrTableCell18.Text = "xrTableCell18";
            this.xrTableCell18.TextAlignment = TextAlignment.MiddleRight;
            this.xrTableCell18.Weight = 1.080564122474864D;
            // 
            // xrLabel77
            // 
            this.xrLabel77.Borders = BorderSide.All;
            this.xrLabel77.DataBindings.AddRange(new XRBinding[] {
            new XRBinding("Text", null, "NUMBER14")});
            this.xrLabel77.Dpi = 96F;
            this.xrLabel77.Font = new Font("Times New Roman", 9F, FontStyle.Bold, GraphicsUnit.Point, ((byte)(163)));
            this.xrLabel77.LocationFloat = new PointFloat(579.0975F, 150.2398F);
            this.xrLabel77.Name = "xrLabel77";
            this.xrLabel77.Padding = new PaddingInfo(2, 2, 0, 0, 96F);
            this.xrLabel77.SizeF = new SizeF(20F, 13F);
            this.xrLabel77.StylePriority.UseBorders = false;
            this.xrLabel77.StylePriority.UseFont = false;
            this.xrLabel77.StylePriority.UseTextAlignment = false;
            this.xrLabel77.Text = "xrLabel27";
            this.xrLabel77.TextAlignment = TextAlignment.MiddleCenter;
            // 
            // xrCrossBandBox5
            // 
            this.xrCrossBandBox5.AnchorVertical = VerticalAnchorStyles.None;
            this.xrCrossBandBox5.Borders = BorderSide.Left;
            this.xrCrossBandBox5.BorderWidth = 1F;
            this.xrCrossBandBox5.Dpi = 96F;
            this.xrCrossBandBox5.EndBand = this.GroupFooter1;
            this.xrCrossBandBox5.EndPointFloat = new PointFloat(379.9F, 1.22F);
            this.xrCrossBandBox5.LocationFloat = new PointFloat(379.9F, 202F);
            this.xrCrossBandBox5.Name = "xrCrossBandBox5";
            this.xrCrossBandBox5.StartBand = this.PageHeader;
            this.xrCrossBandBox5.StartPointFloat = new PointFloat(379.9F, 202F);
            this.xrCrossBandBox5.WidthF = 4F;
            // 
            // GroupFooter1
            // 
            this.GroupFooter1.Controls.AddRange(new XRControl[] {
            this.line1});
            this.GroupFooter1.Dpi = 96F;
            this.GroupFooter1.HeightF = 2F;
            this.GroupFooter1.Name = "GroupFooter1";
            this.GroupFooter1.PrintAtBottom = true;
            this.GroupFooter1.RepeatEveryPage = true;
            // 
            // line1
            // 
            this.line1.Dpi = 96F;
            this.line1.LocationFloat = new PointFloat(1.5F, 0F);
            this.line1.Name = "line1";
            this.line1.SizeF = new SizeF(700.8941F, 2F);
            // 
            // PageHeader
            // 
            this.PageHeader.BorderColor = Color.Black;
            this.PageHeader.BorderDashStyle = BorderDashStyle.Solid;
            this.PageHeader.Controls.AddRange(new XRControl[] {
            this.pnTrangThaiHoaDon,
            this.xrLabel27,
            this.xrLabel65,
            this.xrLabel66,
            this.xrLabel67,
            this.xrLabel68,
            this.xrLabel69,
            this.xrLabel70,
            this.xrLabel71,
            this.xrLabel72,
            this.xrLabel73,
            this.xrLabel74,
            this.xrLabel75,
            this.xrLabel76,
            this.xrLabel77,
            this.xrLabel1,
            this.xrLabel16,
            this.xrBarCode,
            this.xrLabel63,
            this.xrLabel61,
            this.xrLabel59,
            this.xrLabel58,
            this.xrLabel55,
            this.xrLabel53,
            this.xrLabel52,
            this.xrLabel51,
            this.xrLabel50,
            this.xrTable1,
            this.xrLabel28,
            this.xrLabel26,
            this.xrLabel23,
            this.xrLabel18,
            this.xrLabel17,
            this.xrLabel15,
            this.xrLabel14,
            this.xrLabel13,
            this.xrLine2,
            this.xrLine1,
            this.xrPanel2,
            this.xrPanel1,
            this.xrPictureLogo});
            this.PageHeader.Dpi = 96F;
            this.PageHeader.HeightF = 201.2398F;
            this.PageHeader.Name = "PageHeader";
            this.PageHeader.StylePriority.UseBorderColor = false;
            this.PageHeader.StylePriority.UseBorderDashStyle = false;
            // 
            // pnTrangThaiHoaDon
            // 
            this.pnTrangThaiHoaDon.Controls.AddRange(new XRControl[] {
            this.pcTrangThaiHoaDon,
            this.lblTrangThaiHoaDon});
            this.pnTrangThaiHoaDon.Dpi = 96F;
            this.pnTrangThaiHoaDon.LocationFloat = new PointFloat(524.4048F, 58.07214F);
            this.pnTrangThaiHoaDon.Name = "pnTrangThaiHoaDon";
            this.pnTrangThaiHoaDon.SizeF = new SizeF(175.166F, 34.92792F);
            this.pnTrangThaiHoaDon.Visible = false;
            // 
            // pcTrangThaiHoaDon
            // 
            this.pcTrangThaiHoaDon.Dpi = 96F;
            this.pcTrangThaiHoaDon.Image = ((Image)(resources.GetObject("pcTrangThaiHoaDon.Image")));
            this.pcTrangThaiHoaDon.LocationFloat = new PointFloat(2.714844F, 0F);
            this.pcTrangThaiHoaDon.Name = "pcTrangThaiHoaDon";
            this.pcTrangThaiHoaDon.SizeF = new SizeF(43.07581F, 28.4001F);
            this.pcTrangThaiHoaDon.Sizing = ImageSizeMode.Squeeze;
            // 
            // lblTrangThaiHoaDon
            // 
            this.lblTrangThaiHoaDon.DataBindings.AddRange(new XRBinding[] {
            new XRBinding("Text", null, "TRANG_THAI_HOA_DON")});
            this.lblTrangThaiHoaDon.Dpi = 96F;
            this.lblTrangThaiHoaDon.Font = new Font("Times New Roman", 9.75F, FontStyle.Bold, GraphicsUnit.Point, ((byte)(163)));
            this.lblTrangThaiHoaDon.ForeColor = Color.Red;
            this.lblTrangThaiHoaDon.LocationFloat = new PointFloat(49.10626F, 3.832153F);
            this.lblTrangThaiHoaDon.Name = "lblTrangThaiHoaDon";
            this.lblTrangThaiHoaDon.Padding = new PaddingInfo(3, 0, 0, 0, 96F);
            this.lblTrangThaiHoaDon.SizeF = new SizeF(122.7103F, 16F);
            this.lblTrangThaiHoaDon.StylePriority.UseFont = false;
            this.lblTrangThaiHoaDon.StylePriority.UseForeColor = false;
            this.lblTrangThaiHoaDon.StylePriority.UsePadding = false;
            this.lblTrangThaiHoaDon.StylePriority.UseTextAlignment = false;
            this.lblTrangThaiHoaDon.TextAlignment = TextAlignment.MiddleLeft;
            // 
            // xrLabel27
            // 
            this.xrLabel27.Borders = BorderSide.All;
            this.xrLabel27.DataBindings.AddRange(new XRBinding[] {
            new XRBinding("Text", null, "NUMBER1")});
            this.xrLabel27.Dpi = 96F;
            this.xrLabel27.Font = new Font("Times New Roman", 9F, FontStyle.Bold, GraphicsUnit.Point, ((byte)(163)));
            this.xrLabel27.LocationFloat = new PointFloat(308.0106F, 150.2398F);
            this.xrLabel27.Name = "xrLabel27";
            this.xrLabel27.Padding = new PaddingInfo(2, 2, 0, 0, 96F);
            this.xrLabel27.SizeF = new SizeF(20F, 13F);
            this.xrLabel27.StylePriority.UseBorders = false;
            this.xrLabel27.StylePriority.UseFont = false;
            this.xrLabel27.StylePriority.UseTextAlignment = false;
            this.xrLabel27.Text = "xrLabel27";
            this.xrLabel27.TextAlignment = TextAlignment.MiddleCenter;
            // 
            // xrLabel65
            // 
            this.xrLabel65.Borders = BorderSide.All;
            this.xrLabel65.DataBindings.AddRange(new XRBinding[] {
            new XRBinding("Text", null, "NUMBER2")});
            this.xrLabel65.Dpi = 96F;
            this.xrLabel65.Font = new Font("Times New Roman", 9F, FontStyle.Bold, GraphicsUnit.Point, ((byte)(163)));
            this.xrLabel65.LocationFloat = new PointFloat(328.8906F, 150.2398F);
            this.xrLabel65.Name = "xrLabel65";
            this.xrLabel65.Padding = new PaddingInfo(2, 2, 0, 0, 96F);
            this.xrLabel65.SizeF = new SizeF(20F, 13F);
            this.xrLabel65.StylePriority.UseBorders = false;
            this.xrLabel65.StylePriority.UseFont = false;
            this.xrLabel65.StylePriority.UseTextAlignment = false;
            this.xrLabel65.Text = "28";
            this.xrLabel65.TextAlignment = TextAlignment.MiddleCenter;
            // 
            // xrLabel66
            // 
            this.xrLabel66.Borders = BorderSide.All;
            this.xrLabel66.DataBindings.AddRange(new XRBinding[] {
            new XRBinding("Text", null, "NUMBER3")});
            this.xrLabel66.Dpi = 96F;
            this.xrLabel66.Font = new Font("Times New Roman", 9F, FontStyle.Bold, GraphicsUnit.Point, ((byte)(163)));
            this.xrLabel66.LocationFloat = new PointFloat(349.8505F, 150.2398F);
            this.xrLabel66.Name = "xrLabel66";
            this.xrLabel66.Padding = new PaddingInfo(2, 2, 0, 0, 96F);
            this.xrLabel66.SizeF = new SizeF(20F, 13F);
            this.xrLabel66.StylePriority.UseBorders = false;
            this.xrLabel66.StylePriority.UseFont = false;
            this.xrLabel66.StylePriority.UseTextAlignment = false;
            this.xrLabel66.Text = "xrLabel27";
            this.xrLabel66.TextAlignment = TextAlignment.MiddleCenter;
            // 
            // xrLabel67
            // 
            this.xrLabel67.Borders = BorderSide.All;
            this.xrLabel67.DataBindings.AddRange(new XRBinding[] {
            new XRBinding("Text", null, "NUMBER4")});
            this.xrLabel67.Dpi = 96F;
            this.xrLabel67.Font = new Font("Times New Roman", 9F, FontStyle.Bold, GraphicsUnit.Point, ((byte)(163)));
            this.xrLabel67.LocationFloat = new PointFloat(370.7305F, 150.2398F);
            this.xrLabel67.Name = "xrLabel67";
            this.xrLabel67.Padding = new PaddingInfo(2, 2, 0, 0, 96F);
            this.xrLabel67.SizeF = new SizeF(20F, 13F);
            this.xrLabel67.StylePriority.UseBorders = false;
            this.xrLabel67.StylePriority.UseFont = false;
            this.xrLabel67.StylePriority.UseTextAlignment = false;
            this.xrLabel67.Text = "xrLabel27";
            this.xrLabel67.TextAlignment = TextAlignment.MiddleCenter;
            // 
            // xrLabel68
            // 
            this.xrLabel68.Borders = BorderSide.All;
            this.xrLabel68.DataBindings.AddRange(new XRBinding[] {
            new XRBinding("Text", null, "NUMBER5")});
            this.xrLabel68.Dpi = 96F;
            this.xrLabel68.Font = new Font("Times New Roman", 9F, FontStyle.Bold, GraphicsUnit.Point, ((byte)(163)));
            this.xrLabel68.LocationFloat = new PointFloat(391.6105F, 150.2398F);
            this.xrLabel68.Name = "xrLabel68";
            this.xrLabel68.Padding = new PaddingInfo(2, 2, 0, 0, 96F);
            this.xrLabel68.SizeF = new SizeF(20F, 13F);
            this.xrLabel68.StylePriority.UseBorders = false;
            this.xrLabel68.StylePriority.UseFont = false;
            this.xrLabel68.StylePriority.UseTextAlignment = false;
            this.xrLabel68.Text = "xrLabel27";
            this.xrLabel68.TextAlignment = TextAlignment.MiddleCenter;
            // 
            // xrLabel70
            // 
            this.xrLabel70.Borders = BorderSide.All;
            this.xrLabel70.DataBindings.AddRange(new XRBinding[] {
            new XRBinding("Text", null, "NUMBER7")});
            this.xrLabel70.Dpi = 96F;
            this.xrLabel70.Font = new Font("Times New Roman", 9F, FontStyle.Bold, GraphicsUnit.Point, ((byte)(163)));
            this.xrLabel70.LocationFloat = new PointFloat(433.2505F, 150.2398F);
            this.xrLabel70.Name = "xrLabel70";
            this.xrLabel70.Padding = new PaddingInfo(2, 2, 0, 0, 96F);
            this.xrLabel70.SizeF = new SizeF(20F, 13F);
            this.xrLabel70.StylePriority.UseBorders = false;
            this.xrLabel70.StylePriority.UseFont = false;
            this.xrLabel70.StylePriority.UseTextAlignment = false;
            this.xrLabel70.Text = "xrLabel27";
            this.xrLabel70.TextAlignment = TextAlignment.MiddleCenter;
            // 
            // xrLabel71
            // 
            this.xrLabel71.Borders = BorderSide.All;
            this.xrLabel71.DataBindings.AddRange(new XRBinding[] {
            new XRBinding("Text", null, "NUMBER8")});
            this.xrLabel71.Dpi = 96F;
            this.xrLabel71.Font = new Font("Times New Roman", 9F, FontStyle.Bold, GraphicsUnit.Point, ((byte)(163)));
            this.xrLabel71.LocationFloat = new PointFloat(454.1305F, 150.2398F);
            this.xrLabel71.Name = "xrLabel71";
            this.xrLabel71.Padding = new PaddingInfo(2, 2, 0, 0, 96F);
            this.xrLabel71.SizeF = new SizeF(20F, 13F);
            this.xrLabel71.StylePriority.UseBorders = false;
            this.xrLabel71.StylePriority.UseFont = false;
            this.xrLabel71.StylePriority.UseTextAlignment = false;
            this.xrLabel71.Text = "xrLabel27";
            this.xrLabel71.TextAlignment = TextAlignment.MiddleCenter;
            // 
            // xrLabel72
            // 
            this.xrLabel72.Borders = BorderSide.All;
            this.xrLabel72.DataBindings.AddRange(new XRBinding[] {
            new XRBinding("Text", null, "NUMBER9")});
            this.xrLabel72.Dpi = 96F;
            this.xrLabel72.Font = new Font("Times New Roman", 9F, FontStyle.Bold, GraphicsUnit.Point, ((byte)(163)));
            this.xrLabel72.LocationFloat = new PointFloat(475.0105F, 150.2398F);
            this.xrLabel72.Name = "xrLabel72";
            this.xrLabel72.Padding = new PaddingInfo(2, 2, 0, 0, 96F);
            this.xrLabel72.SizeF = new SizeF(20F, 13F);
            this.xrLabel72.StylePriority.UseBorders = false;
            this.xrLabel72.StylePriority.UseFont = false;
            this.xrLabel72.StylePriority.UseTextAlignment = false;
            this.xrLabel72.Text = "xrLabel27";
            this.xrLabel72.TextAlignment = TextAlignment.MiddleCenter;
            // 
            // xrLabel73
            // 
            this.xrLabel73.Borders = BorderSide.All;
            this.xrLabel73.DataBindings.AddRange(new XRBinding[] {
            new XRBinding("Text", null, "NUMBER10")});
            this.xrLabel73.Dpi = 96F;
            this.xrLabel73.Font = new Font("Times New Roman", 9F, FontStyle.Bold, GraphicsUnit.Point, ((byte)(163)));
            this.xrLabel73.LocationFloat = new PointFloat(496.0069F, 150.2398F);
            this.xrLabel73.Name = "xrLabel73";
            this.xrLabel73.Padding = new PaddingInfo(2, 2, 0, 0, 96F);
            this.xrLabel73.SizeF = new SizeF(20F, 13F);
            this.xrLabel73.StylePriority.UseBorders = false;
            this.xrLabel73.StylePriority.UseFont = false;
            this.xrLabel73.StylePriority.UseTextAlignment = false;
            this.xrLabel73.Text = "xrLabel27";
            this.xrLabel73.TextAlignment = TextAlignment.MiddleCenter;
            // 
            // xrLabel74
            // 
            this.xrLabel74.Borders = BorderSide.All;
            this.xrLabel74.DataBindings.AddRange(new XRBinding[] {
            new XRBinding("Text", null, "NUMBER11")});
            this.xrLabel74.Dpi = 96F;
            this.xrLabel74.Font = new Font("Times New Roman", 9F, FontStyle.Bold, GraphicsUnit.Point, ((byte)(163)));
            this.xrLabel74.LocationFloat = new PointFloat(516.204F, 150.2398F);
            this.xrLabel74.Name = "xrLabel74";
            this.xrLabel74.Padding = new PaddingInfo(2, 2, 0, 0, 96F);
            this.xrLabel74.SizeF = new SizeF(20F, 13F);
            this.xrLabel74.StylePriority.UseBorders = false;
            this.xrLabel74.StylePriority.UseFont = false;
            this.xrLabel74.StylePriority.UseTextAlignment = false;
            this.xrLabel74.Text = "xrLabel27";
            this.xrLabel74.TextAlignment = TextAlignment.MiddleCenter;
            // 
            // xrLabel75
            // 
            this.xrLabel75.Borders = BorderSide.All;
            this.xrLabel75.DataBindings.AddRange(new XRBinding[] {
            new XRBinding("Text", null, "NUMBER12")});
            this.xrLabel75.Dpi = 96F;
            this.xrLabel75.Font = new Font("Times New Roman", 9F, FontStyle.Bold, GraphicsUnit.Point, ((byte)(163)));
            this.xrLabel75.LocationFloat = new PointFloat(537.204F, 150.2398F);
            this.xrLabel75.Name = "xrLabel75";
            this.xrLabel75.Padding = new PaddingInfo(2, 2, 0, 0, 96F);
            this.xrLabel75.SizeF = new SizeF(20F, 13F);
            this.xrLabel75.StylePriority.UseBorders = false;
            this.xrLabel75.StylePriority.UseFont = false;
            this.xrLabel75.StylePriority.UseTextAlignment = false;
            this.xrLabel75.Text = "xrLabel27";
            this.xrLabel75.TextAlignment = TextAlignment.MiddleCenter;
            // 
            // xrLabel76
            // 
            this.xrLabel76.Borders = BorderSide.All;
            this.xrLabel76.DataBindings.AddRange(new XRBinding[] {
            new XRBinding("Text", null, "NUMBER13")});
            this.xrLabel76.Dpi = 96F;
            this.xrLabel76.Font = new Font("Times New Roman", 9F, FontStyle.Bold, GraphicsUnit.Point, ((byte)(163)));
            this.xrLabel76.LocationFloat = new PointFloat(558.204F, 150.2398F);
            this.xrLabel76.Name = "xrLabel76";
            this.xrLabel76.Padding = new PaddingInfo(2, 2, 0, 0, 96F);
            this.xrLabel76.SizeF = new SizeF(20F, 13F);
            this.xrLabel76.StylePriority.UseBorders = false;
            this.xrLabel76.StylePriority.UseFont = false;
            this.xrLabel76.StylePriority.UseTextAlignment = false;
            this.xrLabel76.Text = "xrLabel27";
            this.xrLabel76.TextAlignment = TextAlignment.MiddleCenter;
            // 
            // xrLabel1
            // 
            this.xrLabel1.Dpi = 96F;
            this.xrLabel1.Font = new Font("Times New Roman", 9.75F, FontStyle.Regular, GraphicsUnit.Point, ((byte)(163)));
            this.xrLabel1.LocationFloat = new PointFloat(265.9297F, 150.2398F);
            this.xrLabel1.Name = "xrLabel1";
            this.xrLabel1.Padding = new PaddingInfo(2, 2, 0, 0, 96F);
            this.xrLabel1.SizeF = new SizeF(41.89874F, 13F);
            this.xrLabel1.StylePriority.UseFont = false;
            this.xrLabel1.StylePriority.UseTextAlignment = false;
            this.xrLabel1.Text = "MST: ";
            this.xrLabel1.TextAlignment = TextAlignment.MiddleLeft;
            // 
            // xrLabel16
            // 
            this.xrLabel16.BorderDashStyle = BorderDashStyle.Dot;
            this.xrLabel16.Borders = BorderSide.None;
            this.xrLabel16.DataBindings.AddRange(new XRBinding[] {
            new XRBinding("Text", null, "CHI_TIET_HD")});
            this.xrLabel16.Dpi = 96F;
            this.xrLabel16.Font = new Font("Times New Roman", 9.75F, FontStyle.Bold, GraphicsUnit.Point, ((byte)(163)));
            this.xrLabel16.LocationFloat = new PointFloat(141.7607F, 60.07214F);
            this.xrLabel16.Name = "xrLabel16";
            this.xrLabel16.Padding = new PaddingInfo(0, 0, 0, 0, 96F);
            this.xrLabel16.SizeF = new SizeF(558.2393F, 13F);
            this.xrLabel16.StylePriority.UseBorderDashStyle = false;
            this.xrLabel16.StylePriority.UseBorders = false;
            this.xrLabel16.StylePriority.UseFont = false;
            this.xrLabel16.StylePriority.UsePadding = false;
            this.xrLabel16.StylePriority.UseTextAlignment = false;
            this.xrLabel16.TextAlignment = TextAlignment.TopLeft;
            // 
            // xrBarCode
            // 
            this.xrBarCode.Dpi = 96F;
            this.xrBarCode.LocationFloat = new PointFloat(608.67F, 95.00009F);
            this.xrBarCode.Module = 1.62F;
            this.xrBarCode.Name = "xrBarCode";
            this.xrBarCode.Padding = new PaddingInfo(0, 0, 0, 0, 96F);
            this.xrBarCode.ShowText = false;
            this.xrBarCode.SizeF = new SizeF(89.56989F, 92.23969F);
            this.xrBarCode.StylePriority.UsePadding = false;
            qrCodeGenerator1.CompactionMode = QRCodeCompactionMode.Byte;
            qrCodeGenerator1.Version = QRCodeVersion.Version9;
            this.xrBarCode.Symbology = qrCodeGenerator1;
            // 
            // xrLabel63
            // 
            this.xrLabel63.Dpi = 96F;
            this.xrLabel63.Font = new Font("Times New Roman", 12F, FontStyle.Regular, GraphicsUnit.Point, ((byte)(163)));
            this.xrLabel63.LocationFloat = new PointFloat(258.1844F, 109.2398F);
            this.xrLabel63.Name = "xrLabel63";
            this.xrLabel63.Padding = new PaddingInfo(2, 2, 0, 0, 96F);
            this.xrLabel63.SizeF = new SizeF(6.000076F, 13F);
            this.xrLabel63.StylePriority.UseFont = false;
            this.xrLabel63.Text = "|";
            // 
            // xrLabel61
            // 
            this.xrLabel61.DataBindings.AddRange(new XRBinding[] {
            new XRBinding("Text", null, "EMAIL_DV")});
            this.xrLabel61.Dpi = 96F;
            this.xrLabel61.Font = new Font("Times New Roman", 9.75F, FontStyle.Bold);
            this.xrLabel61.LocationFloat = new PointFloat(319.8097F, 109.2398F);
            this.xrLabel61.Name = "xrLabel61";
            this.xrLabel61.Padding = new PaddingInfo(2, 2, 0, 0, 96F);
            this.xrLabel61.SizeF = new SizeF(138.32F, 13F);
            this.xrLabel61.StylePriority.UseFont = false;
            this.xrLabel61.Text = "xrLabel61";
            // 
            // xrLabel59
            // 
            this.xrLabel59.BorderDashStyle = BorderDashStyle.Dot;
            this.xrLabel59.Borders = BorderSide.None;
            this.xrLabel59.DataBindings.AddRange(new XRBinding[] {
            new XRBinding("Text", null, "HINH_THUC_TT")});
            this.xrLabel59.Dpi = 96F;
            this.xrLabel59.Font = new Font("Times New Roman", 9.75F, FontStyle.Bold, GraphicsUnit.Point, ((byte)(163)));
            this.xrLabel59.LocationFloat = new PointFloat(138.1919F, 150.2398F);
            this.xrLabel59.Name = "xrLabel59";
            this.xrLabel59.Padding = new PaddingInfo(2, 2, 0, 0, 96F);
            this.xrLabel59.SizeF = new SizeF(63.42322F, 13F);
            this.xrLabel59.StylePriority.UseBorderDashStyle = false;
            this.xrLabel59.StylePriority.UseBorders = false;
            this.xrLabel59.StylePriority.UseFont = false;
            this.xrLabel59.StylePriority.UseTextAlignment = false;
            this.xrLabel59.Text = "xrLabel59";
            this.xrLabel59.TextAlignment = TextAlignment.MiddleLeft;
            // 
            // xrLabel58
            // 
            this.xrLabel58.BorderDashStyle = BorderDashStyle.Dot;
            this.xrLabel58.Borders = BorderSide.None;
            this.xrLabel58.DataBindings.AddRange(new XRBinding[] {
            new XRBinding("Text", null, "TEN_NGUOI_MUA")});
            this.xrLabel58.Dpi = 96F;
            this.xrLabel58.Font = new Font("Times New Roman", 9.75F, FontStyle.Bold, GraphicsUnit.Point, ((byte)(163)));
            this.xrLabel58.LocationFloat = new PointFloat(138.1919F, 124.2398F);
            this.xrLabel58.Name = "xrLabel58";
            this.xrLabel58.Padding = new PaddingInfo(2, 2, 0, 0, 96F);
            this.xrLabel58.SizeF = new SizeF(459.2081F, 12.99998F);
            this.xrLabel58.StylePriority.UseBorderDashStyle = false;
            this.xrLabel58.StylePriority.UseBorders = false;
            this.xrLabel58.StylePriority.UseFont = false;
            this.xrLabel58.StylePriority.UsePadding = false;
            this.xrLabel58.StylePriority.UseTextAlignment = false;
            this.xrLabel58.Text = "xrLabel58";
            this.xrLabel58.TextAlignment = TextAlignment.MiddleLeft;
            // 
            // xrLabel55
            // 
            this.xrLabel55.BorderDashStyle = BorderDashStyle.Dot;
            this.xrLabel55.Borders = BorderSide.None;
            this.xrLabel55.DataBindings.AddRange(new XRBinding[] {
            new XRBinding("Text", null, "DIA_CHI_MUA")});
            this.xrLabel55.Dpi = 96F;
            this.xrLabel55.Font = new Font("Times New Roman", 9.75F, FontStyle.Bold, GraphicsUnit.Point, ((byte)(163)));
            this.xrLabel55.LocationFloat = new PointFloat(138.1919F, 137.2398F);
            this.xrLabel55.Name = "xrLabel55";
            this.xrLabel55.Padding = new PaddingInfo(2, 2, 0, 0, 96F);
            this.xrLabel55.SizeF = new SizeF(449.8408F, 13F);
            this.xrLabel55.StylePriority.UseBorderDashStyle = false;
            this.xrLabel55.StylePriority.UseBorders = false;
            this.xrLabel55.StylePriority.UseFont = false;
            this.xrLabel55.StylePriority.UseTextAlignment = false;
            this.xrLabel55.Text = "xrLabel55";
            this.xrLabel55.TextAlignment = TextAlignment.MiddleLeft;
            // 
            // xrLabel53
            // 
            this.xrLabel53.DataBindings.AddRange(new XRBinding[] {
            new XRBinding("Text", null, "DIEN_THOAI_DV")});
            this.xrLabel53.Dpi = 96F;
            this.xrLabel53.Font = new Font("Times New Roman", 9.75F, FontStyle.Bold);
            this.xrLabel53.LocationFloat = new PointFloat(138.1919F, 109.2398F);
            this.xrLabel53.Name = "xrLabel53";
            this.xrLabel53.Padding = new PaddingInfo(2, 2, 0, 0, 96F);
            this.xrLabel53.SizeF = new SizeF(109.2F, 13F);
            this.xrLabel53.StylePriority.UseFont = false;
            this.xrLabel53.StylePriority.UseTextAlignment = false;
            this.xrLabel53.Text = "00.0000 0000";
            this.xrLabel53.TextAlignment = TextAlignment.MiddleLeft;
            // 
            // xrLabel52
            // 
            this.xrLabel52.DataBindings.AddRange(new XRBinding[] {
            new XRBinding("Text", null, "DIA_CHI_DK_DV")});
            this.xrLabel52.Dpi = 96F;
            this.xrLabel52.Font = new Font("Times New Roman", 9.75F, FontStyle.Bold);
            this.xrLabel52.LocationFloat = new PointFloat(138.1919F, 95.15976F);
            this.xrLabel52.Name = "xrLabel52";
            this.xrLabel52.Padding = new PaddingInfo(2, 2, 0, 0, 96F);
            this.xrLabel52.SizeF = new SizeF(459.2081F, 13.00002F);
            this.xrLabel52.StylePriority.UseFont = false;
            this.xrLabel52.StylePriority.UseTextAlignment = false;
            this.xrLabel52.Text = "xrLabel52";
            this.xrLabel52.TextAlignment = TextAlignment.MiddleLeft;
            // 
            // xrLabel51
            // 
            this.xrLabel51.DataBindings.AddRange(new XRBinding[] {
            new XRBinding("Text", null, "MST_DV")});
            this.xrLabel51.Dpi = 96F;
            this.xrLabel51.Font = new Font("Times New Roman", 9.75F, FontStyle.Bold);
            this.xrLabel51.LocationFloat = new PointFloat(592.7916F, 82.00008F);
            this.xrLabel51.Name = "xrLabel51";
            this.xrLabel51.Padding = new PaddingInfo(2, 2, 0, 0, 96F);
            this.xrLabel51.SizeF = new SizeF(107.2084F, 13.00002F);
            this.xrLabel51.StylePriority.UseFont = false;
            this.xrLabel51.StylePriority.UseTextAlignment = false;
            this.xrLabel51.TextAlignment = TextAlignment.MiddleLeft;
            // 
            // xrLabel50
            // 
            this.xrLabel50.DataBindings.AddRange(new XRBinding[] {
            new XRBinding("Text", null, "TEN_DV")});
            this.xrLabel50.Dpi = 96F;
            this.xrLabel50.Font = new Font("Times New Roman", 9.75F, FontStyle.Bold, GraphicsUnit.Point, ((byte)(163)));
            this.xrLabel50.LocationFloat = new PointFloat(138.1919F, 82.00006F);
            this.xrLabel50.Name = "xrLabel50";
            this.xrLabel50.Padding = new PaddingInfo(2, 2, 0, 0, 96F);
            this.xrLabel50.SizeF = new SizeF(407.1681F, 13F);
            this.xrLabel50.StylePriority.UseFont = false;
            this.xrLabel50.StylePriority.UseTextAlignment = false;
            this.xrLabel50.Text = "xrLabel50";
            this.xrLabel50.TextAlignment = TextAlignment.MiddleLeft;
            // 
            // xrTable1
            // 
            this.xrTable1.Borders = ((BorderSide)((BorderSide.Top | BorderSide.Bottom)));
            this.xrTable1.Dpi = 96F;
            this.xrTable1.LocationFloat = new PointFloat(1F, 163.2398F);
            this.xrTable1.Name = "xrTable1";
            this.xrTable1.Rows.AddRange(new XRTableRow[] {
            this.xrTableRow1,
            this.xrTableRow2});
            this.xrTable1.SizeF = new SizeF(701.1265F, 38F);
            this.xrTable1.StylePriority.UseBorders = false;
            // 
            // xrTableRow1
            // 
            this.xrTableRow1.Cells.AddRange(new XRTableCell[] {
            this.xrTableCell1,
            this.xrTableCell2,
            this.xrTableCell3,
            this.xrTableCell4,
            this.xrTableCell5,
            this.xrTableCell6});
            this.xrTableRow1.Dpi = 96F;
            this.xrTableRow1.Name = "xrTableRow1";
            this.xrTableRow1.Weight = 1D;
            // 
            // xrTableCell1
            // 
            this.xrTableCell1.Borders = ((BorderSide)(((BorderSide.Top | BorderSide.Right) | BorderSide.Bottom)));
            this.xrTableCell1.Dpi = 96F;
            this.xrTableCell1.Font = new Font("Times New Roman", 11.25F, FontStyle.Bold, GraphicsUnit.Point, ((byte)(163)));
            this.xrTableCell1.Name = "xrTableCell1";
            this.xrTableCell1.StylePriority.UseBorders = false;
            this.xrTableCell1.StylePriority.UseFont = false;
            this.xrTableCell1.StylePriority.UseTextAlignment = false;
            this.xrTableCell1.Text = "STT";
            this.xrTableCell1.TextAlignment = TextAlignment.MiddleCenter;
            this.xrTableCell1.Weight = 0.3174738854928291D;
            // 
            // xrTableCell2
            // 
            this.xrTableCell2.Borders = BorderSide.All;
            this.xrTableCell2.Dpi = 96F;
            this.xrTableCell2.Font = new Font("Times New Roman", 11.25F, FontStyle.Bold, GraphicsUnit.Point, ((byte)(163)));
            this.xrTableCell2.Name = "xrTableCell2";
            this.xrTableCell2.StylePriority.UseBorders = false;
            this.xrTableCell2.StylePriority.UseFont = false;
            this.xrTableCell2.StylePriority.UseTextAlignment = false;
            this.xrTableCell2.Text = "Nội dung thu";
            this.xrTableCell2.TextAlignment = TextAlignment.MiddleCenter;
            this.xrTableCell2.Weight = 2.2363491835266913D;
            // 
            // xrTableCell3
            // 
            this.xrTableCell3.Dpi = 96F;
            this.xrTableCell3.Font = new Font("Times New Roman", 11.25F, FontStyle.Bold, GraphicsUnit.Point, ((byte)(163)));
            this.xrTableCell3.Name = "xrTableCell3";
            this.xrTableCell3.StylePriority.UseFont = false;
            this.xrTableCell3.StylePriority.UseTextAlignment = false;
            this.xrTableCell3.Text = "ĐVT";
            this.xrTableCell3.TextAlignment = TextAlignment.MiddleCenter;
            this.xrTableCell3.Weight = 0.6895338512621776D;
            // 
            // xrTableCell4
            // 
            this.xrTableCell4.Borders = BorderSide.All;
            this.xrTableCell4.Dpi = 96F;
            this.xrTableCell4.Font = new Font("Times New Roman", 11.25F, FontStyle.Bold, GraphicsUnit.Point, ((byte)(163)));
            this.xrTableCell4.Name = "xrTableCell4";
            this.xrTableCell4.StylePriority.UseBorders = false;
            this.xrTableCell4.StylePriority.UseFont = false;
            this.xrTableCell4.StylePriority.UseTextAlignment = false;
            this.xrTableCell4.Text = "Số lượng";
            this.xrTableCell4.TextAlignment = TextAlignment.MiddleCenter;
            this.xrTableCell4.Weight = 0.7856703697681099D;
            // 
            // xrTableCell5
            // 
            this.xrTableCell5.Dpi = 96F;
            this.xrTableCell5.Font = new Font("Times New Roman", 11.25F, FontStyle.Bold, GraphicsUnit.Point, ((byte)(163)));
            this.xrTableCell5.Name = "xrTableCell5";
            this.xrTableCell5.StylePriority.UseFont = false;
            this.xrTableCell5.StylePriority.UseTextAlignment = false;
            this.xrTableCell5.Text = "Đơn giá";
            this.xrTableCell5.TextAlignment = TextAlignment.MiddleCenter;
            this.xrTableCell5.Weight = 0.8718941058377913D;
            // 
            // xrTableCell6
            // 
            this.xrTableCell6.Borders = ((BorderSide)(((BorderSide.Left | BorderSide.Top) | BorderSide.Bottom)));
            this.xrTableCell6.Dpi = 96F;
            this.xrTableCell6.Font = new Font("Times New Roman", 11.25F, FontStyle.Bold, GraphicsUnit.Point, ((byte)(163)));
            this.xrTableCell6.Name = "xrTableCell6";
            this.xrTableCell6.StylePriority.UseBorders = false;
            this.xrTableCell6.StylePriority.UseFont = false;
            this.xrTableCell6.StylePriority.UseTextAlignment = false;
            this.xrTableCell6.Text = "Thành tiền";
            this.xrTableCell6.TextAlignment = TextAlignment.MiddleCenter;
            this.xrTableCell6.Weight = 1.0990786041124005D;
            // 
            // xrTableRow2
            // 
            this.xrTableRow2.Cells.AddRange(new XRTableCell[] {
            this.xrTableCell7,
            this.xrTableCell8,
            this.xrTableCell9,
            this.xrTableCell10,
            this.xrTableCell11,
            this.xrTableCell12});
            this.xrTableRow2.Dpi = 96F;
            this.xrTableRow2.Name = "xrTableRow2";
            this.xrTableRow2.Weight = 0.5833333333333333D;
            // 
            // xrTableCell7
            // 
            this.xrTableCell7.Borders = ((BorderSide)(((BorderSide.Top | BorderSide.Right) | BorderSide.Bottom)));
            this.xrTableCell7.Dpi = 96F;
            this.xrTableCell7.Font = new Font("Times New Roman", 12F, FontStyle.Regular, GraphicsUnit.Point, ((byte)(163)));
            this.xrTableCell7.Name = "xrTableCell7";
            this.xrTableCell7.StylePriority.UseBorders = false;
            this.xrTableCell7.StylePriority.UseFont = false;
            this.xrTableCell7.StylePriority.UseTextAlignment = false;
            this.xrTableCell7.Text = "1";
            this.xrTableCell7.TextAlignment = TextAlignment.MiddleCenter;
            this.xrTableCell7.Weight = 0.3174738854928291D;
            // 
            // xrTableCell8
            // 
            this.xrTableCell8.Borders = BorderSide.All;
            this.xrTableCell8.Dpi = 96F;
            this.xrTableCell8.Font = new Font("Times New Roman", 12F, FontStyle.Regular, GraphicsUnit.Point, ((byte)(163)));
            this.xrTableCell8.Name = "xrTableCell8";
            this.xrTableCell8.StylePriority.UseBorders = false;
            this.xrTableCell8.StylePriority.UseFont = false;
            this.xrTableCell8.StylePriority.UseTextAlignment = false;
            this.xrTableCell8.Text = "2";
            this.xrTableCell8.TextAlignment = TextAlignment.MiddleCenter;
            this.xrTableCell8.Weight = 2.2363491835266913D;
            // 
            // xrTableCell9
            // 
            this.xrTableCell9.Dpi = 96F;
            this.xrTableCell9.Font = new Font("Times New Roman", 12F, FontStyle.Regular, GraphicsUnit.Point, ((byte)(163)));
            this.xrTableCell9.Name = "xrTableCell9";
            this.xrTableCell9.StylePriority.UseFont = false;
            this.xrTableCell9.StylePriority.UsePadding = false;
            this.xrTableCell9.StylePriority.UseTextAlignment = false;
            this.xrTableCell9.Text = "3";
            this.xrTableCell9.TextAlignment = TextAlignment.MiddleCenter;
            this.xrTableCell9.Weight = 0.6895338512621776D;
            // 
            // xrTableCell10
            // 
            this.xrTableCell10.Borders = BorderSide.All;
            this.xrTableCell10.Dpi = 96F;
            this.xrTableCell10.Font = new Font("Times New Roman", 12F, FontStyle.Regular, GraphicsUnit.Point, ((byte)(163)));
            this.xrTableCell10.Name = "xrTableCell10";
            this.xrTableCell10.StylePriority.UseBorders = false;
            this.xrTableCell10.StylePriority.UseFont = false;
            this.xrTableCell10.StylePriority.UsePadding = false;
            this.xrTableCell10.StylePriority.UseTextAlignment = false;
            this.xrTableCell10.Text = "4";
            this.xrTableCell10.TextAlignment = TextAlignment.MiddleCenter;
            this.xrTableCell10.Weight = 0.7856703697681099D;
            // 
            // xrTableCell11
            // 
            this.xrTableCell11.Dpi = 96F;
            this.xrTableCell11.Font = new Font("Times New Roman", 12F, FontStyle.Regular, GraphicsUnit.Point, ((byte)(163)));
            this.xrTableCell11.Name = "xrTableCell11";
            this.xrTableCell11.StylePriority.UseFont = false;
            this.xrTableCell11.StylePriority.UseTextAlignment = false;
            this.xrTableCell11.Text = "5";
            this.xrTableCell11.TextAlignment = TextAlignment.MiddleCenter;
            this.xrTableCell11.Weight = 0.8718941058377913D;
            // 
            // xrTableCell12
            // 
            this.xrTableCell12.Borders = ((BorderSide)(((BorderSide.Left | BorderSide.Top) | BorderSide.Bottom)));
            this.xrTableCell12.Dpi = 96F;
            this.xrTableCell12.Font = new Font("Times New Roman", 12F, FontStyle.Regular, GraphicsUnit.Point, ((byte)(163)));
            this.xrTableCell12.Name = "xrTableCell12";
            this.xrTableCell12.StylePriority.UseBorders = false;
            this.xrTableCell12.StylePriority.UseFont = false;
            this.xrTableCell12.StylePriority.UseTextAlignment = false;
            this.xrTableCell12.Text = "6 = 4 x 5";
            this.xrTableCell12.TextAlignment = TextAlignment.MiddleCenter;
            this.xrTableCell12.Weight = 1.0990786041124005D;
            // 
            // xrLabel28
            // 
            this.xrLabel28.Dpi = 96F;
            this.xrLabel28.Font = new Font("Times New Roman", 9.75F, FontStyle.Regular, GraphicsUnit.Point, ((byte)(163)));
            this.xrLabel28.LocationFloat = new PointFloat(9.133911F, 150.2398F);
            this.xrLabel28.Name = "xrLabel28";
            this.xrLabel28.Padding = new PaddingInfo(2, 2, 0, 0, 96F);
            this.xrLabel28.SizeF = new SizeF(127.4224F, 13F);
            this.xrLabel28.StylePriority.UseFont = false;
            this.xrLabel28.StylePriority.UseTextAlignment = false;
            this.xrLabel28.Text = "Hình thức thanh toán:";
            this.xrLabel28.TextAlignment = TextAlignment.MiddleLeft;
            // 
            // xrLabel26
            // 
            this.xrLabel26.Dpi = 96F;
            this.xrLabel26.Font = new Font("Times New Roman", 9.75F, FontStyle.Regular, GraphicsUnit.Point, ((byte)(163)));
            this.xrLabel26.LocationFloat = new PointFloat(8.520619F, 137.2398F);
            this.xrLabel26.Name = "xrLabel26";
            this.xrLabel26.Padding = new PaddingInfo(2, 2, 0, 0, 96F);
            this.xrLabel26.SizeF = new SizeF(53.03561F, 13F);
            this.xrLabel26.StylePriority.UseFont = false;
            this.xrLabel26.StylePriority.UseTextAlignment = false;
            this.xrLabel26.Text = "Địa chỉ: ";
            this.xrLabel26.TextAlignment = TextAlignment.MiddleLeft;
            // 
            // xrLabel23
            // 
            this.xrLabel23.Dpi = 96F;
            this.xrLabel23.Font = new Font("Times New Roman", 9.75F, FontStyle.Regular, GraphicsUnit.Point, ((byte)(163)));
            this.xrLabel23.LocationFloat = new PointFloat(8.330933F, 124.2398F);
            this.xrLabel23.Name = "xrLabel23";
            this.xrLabel23.Padding = new PaddingInfo(2, 2, 0, 0, 96F);
            this.xrLabel23.SizeF = new SizeF(128.3189F, 13F);
            this.xrLabel23.StylePriority.UseFont = false;
            this.xrLabel23.StylePriority.UsePadding = false;
            this.xrLabel23.StylePriority.UseTextAlignment = false;
            this.xrLabel23.Text = "Họ tên người nộp tiền: ";
            this.xrLabel23.TextAlignment = TextAlignment.MiddleLeft;
            // 
            // xrLabel18
            // 
            this.xrLabel18.Dpi = 96F;
            this.xrLabel18.Font = new Font("Times New Roman", 9.75F);
            this.xrLabel18.LocationFloat = new PointFloat(268.9297F, 109.2398F);
            this.xrLabel18.Name = "xrLabel18";
            this.xrLabel18.Padding = new PaddingInfo(2, 2, 0, 0, 96F);
            this.xrLabel18.SizeF = new SizeF(50.88F, 13F);
            this.xrLabel18.StylePriority.UseFont = false;
            this.xrLabel18.Text = "Email: ";
            // 
            // xrLabel17
            // 
            this.xrLabel17.Dpi = 96F;
            this.xrLabel17.Font = new Font("Times New Roman", 9.75F);
            this.xrLabel17.LocationFloat = new PointFloat(10.67623F, 109.2398F);
            this.xrLabel17.Name = "xrLabel17";
            this.xrLabel17.Padding = new PaddingInfo(2, 2, 0, 0, 96F);
            this.xrLabel17.SizeF = new SizeF(80F, 13F);
            this.xrLabel17.StylePriority.UseFont = false;
            this.xrLabel17.StylePriority.UseTextAlignment = false;
            this.xrLabel17.Text = "Điện thoại : ";
            this.xrLabel17.TextAlignment = TextAlignment.MiddleLeft;
            // 
            // xrLabel15
            // 
            this.xrLabel15.Dpi = 96F;
            this.xrLabel15.Font = new Font("Times New Roman", 9.75F);
            this.xrLabel15.LocationFloat = new PointFloat(10.8546F, 95.15976F);
            this.xrLabel15.Name = "xrLabel15";
            this.xrLabel15.Padding = new PaddingInfo(2, 2, 0, 0, 96F);
            this.xrLabel15.SizeF = new SizeF(60F, 13F);
            this.xrLabel15.StylePriority.UseFont = false;
            this.xrLabel15.StylePriority.UseTextAlignment = false;
            this.xrLabel15.Text = "Địa chỉ : ";
            this.xrLabel15.TextAlignment = TextAlignment.MiddleLeft;
            // 
            // xrLabel14
            // 
            this.xrLabel14.Dpi = 96F;
            this.xrLabel14.Font = new Font("Times New Roman", 9.75F);
            this.xrLabel14.LocationFloat = new PointFloat(548.0452F, 82.00008F);
            this.xrLabel14.Name = "xrLabel14";
            this.xrLabel14.Padding = new PaddingInfo(2, 2, 0, 0, 96F);
            this.xrLabel14.SizeF = new SizeF(42.35479F, 13F);
            this.xrLabel14.StylePriority.UseFont = false;
            this.xrLabel14.StylePriority.UseTextAlignment = false;
            this.xrLabel14.Text = "MST: ";
            this.xrLabel14.TextAlignment = TextAlignment.MiddleLeft;
            // 
            // xrLabel13
            // 
            this.xrLabel13.Dpi = 96F;
            this.xrLabel13.Font = new Font("Times New Roman", 9.75F, FontStyle.Regular, GraphicsUnit.Point, ((byte)(163)));
            this.xrLabel13.LocationFloat = new PointFloat(9.894729F, 82.00008F);
            this.xrLabel13.Name = "xrLabel13";
            this.xrLabel13.Padding = new PaddingInfo(2, 2, 0, 0, 96F);
            this.xrLabel13.SizeF = new SizeF(113.2024F, 13F);
            this.xrLabel13.StylePriority.UseFont = false;
            this.xrLabel13.StylePriority.UseTextAlignment = false;
            this.xrLabel13.Text = "Tên đơn vị thu tiền:";
            this.xrLabel13.TextAlignment = TextAlignment.MiddleLeft;
            // 
            // xrLine2
            // 
            this.xrLine2.Dpi = 96F;
            this.xrLine2.LocationFloat = new PointFloat(0.6700058F, 122.2397F);
            this.xrLine2.Name = "xrLine2";
            this.xrLine2.SizeF = new SizeF(599F, 2F);
            // 
            // xrLine1
            // 
            this.xrLine1.Dpi = 96F;
            this.xrLine1.LocationFloat = new PointFloat(0.67F, 75.07214F);
            this.xrLine1.Name = "xrLine1";
            this.xrLine1.SizeF = new SizeF(701F, 4.832153F);
            // 
            // xrPanel2
            // 
            this.xrPanel2.Controls.AddRange(new XRControl[] {
            this.xrLabel49,
            this.xrLabel48,
            this.xrLabel47,
            this.xrLabel10,
            this.xrLabel11,
            this.xrLabel12});
            this.xrPanel2.Dpi = 96F;
            this.xrPanel2.LocationFloat = new PointFloat(525.6563F, 11F);
            this.xrPanel2.Name = "xrPanel2";
            this.xrPanel2.SizeF = new SizeF(174.365F, 48F);
            // 
            // xrLabel49
            // 
            this.xrLabel49.DataBindings.AddRange(new XRBinding[] {
            new XRBinding("Text", null, "SO_HD")});
            this.xrLabel49.Dpi = 96F;
            this.xrLabel49.Font = new Font("Times New Roman", 11.25F, FontStyle.Bold, GraphicsUnit.Point, ((byte)(0)));
            this.xrLabel49.ForeColor = Color.Red;
            this.xrLabel49.LocationFloat = new PointFloat(61.95328F, 28.08004F);
            this.xrLabel49.Name = "xrLabel49";
            this.xrLabel49.Padding = new PaddingInfo(2, 2, 0, 0, 96F);
            this.xrLabel49.SizeF = new SizeF(110.6303F, 13F);
            this.xrLabel49.StylePriority.UseFont = false;
            this.xrLabel49.StylePriority.UseForeColor = false;
            this.xrLabel49.StylePriority.UseTextAlignment = false;
            this.xrLabel49.Text = "xrLabel49";
            this.xrLabel49.TextAlignment = TextAlignment.MiddleLeft;
            // 
            // xrLabel48
            // 
            this.xrLabel48.DataBindings.AddRange(new XRBinding[] {
            new XRBinding("Text", null, "KY_HIEU_HD")});
            this.xrLabel48.Dpi = 96F;
            this.xrLabel48.Font = new Font("Times New Roman", 9.75F, FontStyle.Bold, GraphicsUnit.Point, ((byte)(0)));
            this.xrLabel48.LocationFloat = new PointFloat(61.95328F, 14.16004F);
            this.xrLabel48.Name = "xrLabel48";
            this.xrLabel48.Padding = new PaddingInfo(2, 2, 0, 0, 96F);
            this.xrLabel48.SizeF = new SizeF(110.6303F, 13F);
            this.xrLabel48.StylePriority.UseFont = false;
            this.xrLabel48.StylePriority.UseTextAlignment = false;
            this.xrLabel48.Text = "xrLabel48";
            this.xrLabel48.TextAlignment = TextAlignment.MiddleLeft;
            // 
            // xrLabel47
            // 
            this.xrLabel47.DataBindings.AddRange(new XRBinding[] {
            new XRBinding("Text", null, "MAU_SO_HD")});
            this.xrLabel47.Dpi = 96F;
            this.xrLabel47.Font = new Font("Times New Roman", 9.75F, FontStyle.Bold, GraphicsUnit.Point, ((byte)(0)));
            this.xrLabel47.LocationFloat = new PointFloat(61.95337F, 1.000004F);
            this.xrLabel47.Name = "xrLabel47";
            this.xrLabel47.Padding = new PaddingInfo(2, 2, 0, 0, 96F);
            this.xrLabel47.SizeF = new SizeF(110.525F, 13F);
            this.xrLabel47.StylePriority.UseFont = false;
            this.xrLabel47.StylePriority.UseTextAlignment = false;
            this.xrLabel47.Text = "xrLabel47";
            this.xrLabel47.TextAlignment = TextAlignment.MiddleLeft;
            // 
            // xrLabel10
            // 
            this.xrLabel10.Dpi = 96F;
            this.xrLabel10.Font = new Font("Times New Roman", 9.75F);
            this.xrLabel10.LocationFloat = new PointFloat(4.238525F, 1.000004F);
            this.xrLabel10.Name = "xrLabel10";
            this.xrLabel10.Padding = new PaddingInfo(2, 2, 0, 0, 96F);
            this.xrLabel10.SizeF = new SizeF(56.71484F, 13F);
            this.xrLabel10.StylePriority.UseFont = false;
            this.xrLabel10.StylePriority.UseTextAlignment = false;
            this.xrLabel10.Text = "Mẫu số : ";
            this.xrLabel10.TextAlignment = TextAlignment.MiddleRight;
            // 
            // xrLabel11
            // 
            this.xrLabel11.Dpi = 96F;
            this.xrLabel11.Font = new Font("Times New Roman", 9.75F);
            this.xrLabel11.LocationFloat = new PointFloat(4.343679F, 14.16005F);
            this.xrLabel11.Name = "xrLabel11";
            this.xrLabel11.Padding = new PaddingInfo(2, 2, 0, 0, 96F);
            this.xrLabel11.SizeF = new SizeF(56.71489F, 13.00001F);
            this.xrLabel11.StylePriority.UseFont = false;
            this.xrLabel11.StylePriority.UseTextAlignment = false;
            this.xrLabel11.Text = "Ký hiệu : ";
            this.xrLabel11.TextAlignment = TextAlignment.MiddleRight;
            // 
            // xrLabel12
            // 
            this.xrLabel12.Dpi = 96F;
            this.xrLabel12.Font = new Font("Times New Roman", 9.75F);
            this.xrLabel12.LocationFloat = new PointFloat(30.05858F, 28.08005F);
            this.xrLabel12.Name = "xrLabel12";
            this.xrLabel12.Padding = new PaddingInfo(2, 2, 0, 0, 96F);
            this.xrLabel12.SizeF = new SizeF(31F, 13F);
            this.xrLabel12.StylePriority.UseFont = false;
            this.xrLabel12.StylePriority.UseTextAlignment = false;
            this.xrLabel12.Text = "Số : ";
            this.xrLabel12.TextAlignment = TextAlignment.MiddleRight;
            // 
            // xrPanel1
            // 
            this.xrPanel1.Controls.AddRange(new XRControl[] {
            this.xrLabel2,
            this.xrLabel4,
            this.xrLabel5,
            this.xrLabel6,
            this.xrLabel7,
            this.xrLabel8,
            this.xrLabel9,
            this.XrBanSao});
            this.xrPanel1.Dpi = 96F;
            this.xrPanel1.LocationFloat = new PointFloat(142.5529F, 12F);
            this.xrPanel1.Name = "xrPanel1";
            this.xrPanel1.SizeF = new SizeF(379.1968F, 48F);
            // 
            // xrLabel2
            // 
            this.xrLabel2.Dpi = 96F;
            this.xrLabel2.Font = new Font("Times New Roman", 14.25F, FontStyle.Bold, GraphicsUnit.Point, ((byte)(163)));
            this.xrLabel2.LocationFloat = new PointFloat(7F, 2.160034F);
            this.xrLabel2.Name = "xrLabel2";
            this.xrLabel2.Padding = new PaddingInfo(2, 2, 0, 0, 96F);
            this.xrLabel2.SizeF = new SizeF(366.454F, 20F);
            this.xrLabel2.StylePriority.UseFont = false;
            this.xrLabel2.StylePriority.UseTextAlignment = false;
            this.xrLabel2.Text = "HÓA ĐƠN BÁN HÀNG";
            this.xrLabel2.TextAlignment = TextAlignment.TopCenter;
            // 
            // xrLabel4
            // 
            this.xrLabel4.Dpi = 96F;
            this.xrLabel4.Font = new Font("Times New Roman", 12F, FontStyle.Regular, GraphicsUnit.Point, ((byte)(163)));
            this.xrLabel4.LocationFloat = new PointFloat(75.6315F, 34F);
            this.xrLabel4.Name = "xrLabel4";
            this.xrLabel4.Padding = new PaddingInfo(2, 2, 0, 0, 96F);
            this.xrLabel4.SizeF = new SizeF(40F, 13F);
            this.xrLabel4.StylePriority.UseFont = false;
            this.xrLabel4.StylePriority.UseTextAlignment = false;
            this.xrLabel4.Text = "Ngày";
            this.xrLabel4.TextAlignment = TextAlignment.BottomLeft;
            // 
            // xrLabel5
            // 
            this.xrLabel5.BorderDashStyle = BorderDashStyle.Dot;
            this.xrLabel5.Borders = BorderSide.None;
            this.xrLabel5.DataBindings.AddRange(new XRBinding[] {
            new XRBinding("Text", null, "NGAY_HD")});
            this.xrLabel5.Dpi = 96F;
            this.xrLabel5.LocationFloat = new PointFloat(115.6315F, 34F);
            this.xrLabel5.Name = "xrLabel5";
            this.xrLabel5.Padding = new PaddingInfo(2, 2, 0, 0, 96F);
            this.xrLabel5.SizeF = new SizeF(25.52634F, 13.00001F);
            this.xrLabel5.StylePriority.UseBorderDashStyle = false;
            this.xrLabel5.StylePriority.UseBorders = false;
            this.xrLabel5.StylePriority.UseTextAlignment = false;
            this.xrLabel5.Text = "xrLabel5";
            this.xrLabel5.TextAlignment = TextAlignment.BottomCenter;
            // 
            // xrLabel6
            // 
            this.xrLabel6.Dpi = 96F;
            this.xrLabel6.Font = new Font("Times New Roman", 12F, FontStyle.Regular, GraphicsUnit.Point, ((byte)(163)));
            this.xrLabel6.LocationFloat = new PointFloat(141.1578F, 34F);
            this.xrLabel6.Name = "xrLabel6";
            this.xrLabel6.Padding = new PaddingInfo(2, 2, 0, 0, 96F);
            this.xrLabel6.SizeF = new SizeF(41F, 13F);
            this.xrLabel6.StylePriority.UseFont = false;
            this.xrLabel6.StylePriority.UseTextAlignment = false;
            this.xrLabel6.Text = "tháng";
            this.xrLabel6.TextAlignment = TextAlignment.BottomLeft;
            // 
            // xrLabel7
            // 
            this.xrLabel7.BorderDashStyle = BorderDashStyle.Dot;
            this.xrLabel7.Borders = BorderSide.None;
            this.xrLabel7.DataBindings.AddRange(new XRBinding[] {
            new XRBinding("Text", null, "THANG_HD")});
            this.xrLabel7.Dpi = 96F;
            this.xrLabel7.LocationFloat = new PointFloat(182.1578F, 34F);
            this.xrLabel7.Name = "xrLabel7";
            this.xrLabel7.Padding = new PaddingInfo(2, 2, 0, 0, 96F);
            this.xrLabel7.SizeF = new SizeF(23.6842F, 13.00001F);
            this.xrLabel7.StylePriority.UseBorderDashStyle = false;
            this.xrLabel7.StylePriority.UseBorders = false;
            this.xrLabel7.StylePriority.UseTextAlignment = false;
            this.xrLabel7.Text = "xrLabel7";
            this.xrLabel7.TextAlignment = TextAlignment.BottomCenter;
            // 
            // xrLabel8
            // 
            this.xrLabel8.Dpi = 96F;
            this.xrLabel8.Font = new Font("Times New Roman", 12F, FontStyle.Regular, GraphicsUnit.Point, ((byte)(163)));
            this.xrLabel8.LocationFloat = new PointFloat(205.842F, 34F);
            this.xrLabel8.Name = "xrLabel8";
            this.xrLabel8.Padding = new PaddingInfo(2, 2, 0, 0, 96F);
            this.xrLabel8.SizeF = new SizeF(39F, 13F);
            this.xrLabel8.StylePriority.UseFont = false;
            this.xrLabel8.StylePriority.UseTextAlignment = false;
            this.xrLabel8.Text = "năm";
            this.xrLabel8.TextAlignment = TextAlignment.BottomLeft;
            // 
            // xrLabel9
            // 
            this.xrLabel9.BorderDashStyle = BorderDashStyle.Dot;
            this.xrLabel9.Borders = BorderSide.None;
            this.xrLabel9.DataBindings.AddRange(new XRBinding[] {
            new XRBinding("Text", null, "NAM_HD")});
            this.xrLabel9.Dpi = 96F;
            this.xrLabel9.LocationFloat = new PointFloat(244.842F, 34F);
            this.xrLabel9.Name = "xrLabel9";
            this.xrLabel9.Padding = new PaddingInfo(2, 2, 0, 0, 96F);
            this.xrLabel9.SizeF = new SizeF(46.17525F, 13.00001F);
            this.xrLabel9.StylePriority.UseBorderDashStyle = false;
            this.xrLabel9.StylePriority.UseBorders = false;
            this.xrLabel9.StylePriority.UseTextAlignment = false;
            this.xrLabel9.Text = "xrLabel9";
            this.xrLabel9.TextAlignment = TextAlignment.BottomCenter;
            // 
            // XrBanSao
            // 
            this.XrBanSao.DataBindings.AddRange(new XRBinding[] {
            new XRBinding("Text", null, "BANSAO_DV")});
            this.XrBanSao.Dpi = 96F;
            this.XrBanSao.Font = new Font("Times New Roman", 9.75F, FontStyle.Bold, GraphicsUnit.Point, ((byte)(163)));
            this.XrBanSao.LocationFloat = new PointFloat(7F, 21.16005F);
            this.XrBanSao.Name = "XrBanSao";
            this.XrBanSao.Padding = new PaddingInfo(2, 2, 0, 0, 96F);
            this.XrBanSao.SizeF = new SizeF(367.8369F, 13F);
            this.XrBanSao.StylePriority.UseFont = false;
            this.XrBanSao.StylePriority.UseTextAlignment = false;
            this.XrBanSao.Text = "HÓA ĐƠN CHUYỂN ĐỒI TỪ HÓA ĐƠN ĐIỆN TỬ";
            this.XrBanSao.TextAlignment = TextAlignment.MiddleCenter;
            // 
            // xrPictureLogo
            // 
            this.xrPictureLogo.Dpi = 96F;
            this.xrPictureLogo.Image = ((Image)(resources.GetObject("xrPictureLogo.Image")));
            this.xrPictureLogo.LocationFloat = new PointFloat(8.304442F, 4.000001F);
            this.xrPictureLogo.Name = "xrPictureLogo";
            this.xrPictureLogo.SizeF = new SizeF(128.2401F, 71.07214F);
            this.xrPictureLogo.Sizing = ImageSizeMode.Squeeze;
            // 
            // xrLine3
            // 
            this.xrLine3.Dpi = 96F;
            this.xrLine3.LocationFloat = new PointFloat(0.9122009F, 17.31281F);
            this.xrLine3.Name = "xrLine3";
            this.xrLine3.SizeF = new SizeF(702F, 2F);
            // 
            // xrLabel38
            // 
            this.xrLabel38.Dpi = 96F;
            this.xrLabel38.Font = new Font("Times New Roman", 9.75F, FontStyle.Regular, GraphicsUnit.Point, ((byte)(163)));
            this.xrLabel38.LocationFloat = new PointFloat(23.55682F, 19.31281F);
            this.xrLabel38.Name = "xrLabel38";
            this.xrLabel38.Padding = new PaddingInfo(2, 2, 0, 0, 96F);
            this.xrLabel38.SizeF = new SizeF(125.7917F, 16F);
            this.xrLabel38.StylePriority.UseFont = false;
            this.xrLabel38.StylePriority.UseTextAlignment = false;
            this.xrLabel38.Text = "Số tiền viết bằng chữ: ";
            this.xrLabel38.TextAlignment = TextAlignment.MiddleLeft;
            // 
            // xrCrossBandBox3
            // 
            this.xrCrossBandBox3.AnchorVertical = VerticalAnchorStyles.None;
            this.xrCrossBandBox3.Borders = BorderSide.Left;
            this.xrCrossBandBox3.BorderWidth = 1F;
            this.xrCrossBandBox3.Dpi = 96F;
            this.xrCrossBandBox3.EndBand = this.GroupFooter1;
            this.xrCrossBandBox3.EndPointFloat = new PointFloat(37.1F, 1.22F);
            this.xrCrossBandBox3.LocationFloat = new PointFloat(37.1F, 202F);
            this.xrCrossBandBox3.Name = "xrCrossBandBox3";
            this.xrCrossBandBox3.StartBand = this.PageHeader;
            this.xrCrossBandBox3.StartPointFloat = new PointFloat(37.1F, 202F);
            this.xrCrossBandBox3.WidthF = 4F;
            // 
            // topMarginBand1
            // 
            this.topMarginBand1.Dpi = 96F;
            this.topMarginBand1.HeightF = 20F;
            this.topMarginBand1.Name = "topMarginBand1";
            // 
            // xrLabel41
            // 
            this.xrLabel41.Dpi = 96F;
            this.xrLabel41.Font = new Font("Times New Roman", 9F, FontStyle.Italic, GraphicsUnit.Point, ((byte)(163)));
            this.xrLabel41.LocationFloat = new PointFloat(1.987427F, 17.88F);
            this.xrLabel41.Name = "xrLabel41";
            this.xrLabel41.Padding = new PaddingInfo(2, 2, 0, 0, 96F);
            this.xrLabel41.SizeF = new SizeF(120.7342F, 13.43998F);
            this.xrLabel41.StylePriority.UseFont = false;
            this.xrLabel41.StylePriority.UseTextAlignment = false;
            this.xrLabel41.Text = "(Ký, ghi rõ họ tên)";
            this.xrLabel41.TextAlignment = TextAlignment.TopCenter;
            // 
            // xrLabel83
            // 
            this.xrLabel83.Dpi = 96F;
            this.xrLabel83.Font = new Font("Times New Roman", 9.75F, FontStyle.Regular, GraphicsUnit.Point, ((byte)(163)));
            this.xrLabel83.LocationFloat = new PointFloat(420.7396F, 32.99988F);
            this.xrLabel83.Name = "xrLabel83";
            this.xrLabel83.Padding = new PaddingInfo(2, 2, 0, 0, 96F);
            this.xrLabel83.SizeF = new SizeF(65F, 17F);
            this.xrLabel83.StylePriority.UseFont = false;
            this.xrLabel83.StylePriority.UsePadding = false;
            this.xrLabel83.StylePriority.UseTextAlignment = false;
            this.xrLabel83.Text = "Mã tra cứu:";
            this.xrLabel83.TextAlignment = TextAlignment.MiddleLeft;
            // 
            // pnSignNguoiBan
            // 
            this.pnSignNguoiBan.Controls.AddRange(new XRControl[] {
            this.xrLabel41,
            this.xrLabel42});
            this.pnSignNguoiBan.Dpi = 96F;
            this.pnSignNguoiBan.LocationFloat = new PointFloat(563.0946F, 53.31281F);
            this.pnSignNguoiBan.Name = "pnSignNguoiBan";
            this.pnSignNguoiBan.SizeF = new SizeF(132.7216F, 34.44778F);
            // 
            // xrLabel42
            // 
            this.xrLabel42.Dpi = 96F;
            this.xrLabel42.Font = new Font("Times New Roman", 9.75F, FontStyle.Bold, GraphicsUnit.Point, ((byte)(163)));
            this.xrLabel42.LocationFloat = new PointFloat(1.987427F, 0F);
            this.xrLabel42.Name = "xrLabel42";
            this.xrLabel42.Padding = new PaddingInfo(2, 2, 0, 0, 96F);
            this.xrLabel42.SizeF = new SizeF(125.5992F, 15F);
            this.xrLabel42.StylePriority.UseFont = false;
            this.xrLabel42.StylePriority.UseTextAlignment = false;
            this.xrLabel42.Text = "Đơn vị bán hàng";
            this.xrLabel42.TextAlignment = TextAlignment.MiddleCenter;
            // 
            // pictureBox1
            // 
            this.pictureBox1.Dpi = 96F;
            this.pictureBox1.Image = ((Image)(resources.GetObject("pictureBox1.Image")));
            this.pictureBox1.LocationFloat = new PointFloat(0F, 0F);
            this.pictureBox1.Name = "pictureBox1";
            this.pictureBox1.SizeF = new SizeF(83.6493F, 31.11995F);
            // 
            // PageFooter
            // 
            this.PageFooter.Dpi = 96F;
            this.PageFooter.HeightF = 0F;
            this.PageFooter.Name = "PageFooter";
            this.PageFooter.SnapLinePadding = new PaddingInfo(0, 0, 0, 0, 96F);
            this.PageFooter.SubBands.AddRange(new SubBand[] {
            this.subBand1});
            // 
            // subBand1
            // 
            this.subBand1.Controls.AddRange(new XRControl[] {
            this.xrLabel83,
            this.lblLinkTraCuu,
            this.lblMaXacThuc,
            this.xrLabel78,
            this.lblXuatBoiPM,
            this.xrLabel79});
            this.subBand1.Dpi = 96F;
            this.subBand1.HeightF = 52.99969F;
            this.subBand1.Name = "subBand1";
            // 
            // lblLinkTraCuu
            // 
            this.lblLinkTraCuu.Dpi = 96F;
            this.lblLinkTraCuu.Font = new Font("Times New Roman", 9.75F, FontStyle.Bold, GraphicsUnit.Point, ((byte)(163)));
            this.lblLinkTraCuu.LocationFloat = new PointFloat(271.7397F, 32.99988F);
            this.lblLinkTraCuu.Name = "lblLinkTraCuu";
            this.lblLinkTraCuu.Padding = new PaddingInfo(2, 2, 0, 0, 96F);
            this.lblLinkTraCuu.SizeF = new SizeF(149F, 17F);
            this.lblLinkTraCuu.StylePriority.UseFont = false;
            this.lblLinkTraCuu.StylePriority.UseTextAlignment = false;
            this.lblLinkTraCuu.Text = "http://lookup.invoice-vendor.example.";
            this.lblLinkTraCuu.TextAlignment = TextAlignment.MiddleLeft;
            // 
            // lblMaXacThuc
            // 
            this.lblMaXacThuc.DataBindings.AddRange(new XRBinding[] {
            new XRBinding("Text", null, "MA_XACTHUC")});
            this.lblMaXacThuc.Dpi = 96F;
            this.lblMaXacThuc.Font = new Font("Times New Roman", 9.75F, FontStyle.Bold, GraphicsUnit.Point, ((byte)(163)));
            this.lblMaXacThuc.LocationFloat = new PointFloat(485.7396F, 32.99988F);
            this.lblMaXacThuc.Name = "lblMaXacThuc";
            this.lblMaXacThuc.Padding = new PaddingInfo(2, 2, 0, 0, 96F);
            this.lblMaXacThuc.SizeF = new SizeF(213.7822F, 17F);
            this.lblMaXacThuc.StylePriority.UseFont = false;
            this.lblMaXacThuc.StylePriority.UseTextAlignment = false;
            this.lblMaXacThuc.TextAlignment = TextAlignment.MiddleLeft;
            // 
            // xrLabel78
            // 
            this.xrLabel78.Dpi = 96F;
            this.xrLabel78.Font = new Font("Times New Roman", 9.75F, FontStyle.Regular, GraphicsUnit.Point, ((byte)(163)));
            this.xrLabel78.ForeColor = Color.FromArgb(((int)(((byte)(54)))), ((int)(((byte)(54)))), ((int)(((byte)(54)))));
            this.xrLabel78.LocationFloat = new PointFloat(118.7397F, 32.99988F);
            this.xrLabel78.Name = "xrLabel78";
            this.xrLabel78.Padding = new PaddingInfo(2, 2, 0, 0, 96F);
            this.xrLabel78.SizeF = new SizeF(153F, 16.99988F);
            this.xrLabel78.StylePriority.UseFont = false;
            this.xrLabel78.StylePriority.UseForeColor = false;
            this.xrLabel78.StylePriority.UsePadding = false;
            this.xrLabel78.StylePriority.UseTextAlignment = false;
            this.xrLabel78.Text = "Tra cứu Hóa đơn điện tử tại:";
            this.xrLabel78.TextAlignment = TextAlignment.MiddleLeft;
            // 
            // lblXuatBoiPM
            // 
            this.lblXuatBoiPM.Dpi = 96F;
            this.lblXuatBoiPM.Font = new Font("Times New Roman", 9.75F, FontStyle.Regular, GraphicsUnit.Point, ((byte)(163)));
            this.lblXuatBoiPM.ForeColor = Color.FromArgb(((int)(((byte)(54)))), ((int)(((byte)(54)))), ((int)(((byte)(54)))));
            this.lblXuatBoiPM.LocationFloat = new PointFloat(0.5218506F, 16F);
            this.lblXuatBoiPM.Name = "lblXuatBoiPM";
            this.lblXuatBoiPM.NavigateUrl = "https://invoice-vendor.example/";
            this.lblXuatBoiPM.Padding = new PaddingInfo(2, 2, 0, 0, 96F);
            this.lblXuatBoiPM.SizeF = new SizeF(699.9563F, 16.99988F);
            this.lblXuatBoiPM.StylePriority.UseFont = false;
            this.lblXuatBoiPM.StylePriority.UseForeColor = false;
            this.lblXuatBoiPM.StylePriority.UseTextAlignment = false;
            this.lblXuatBoiPM.Text = "(Xuất bởi phần mềm hóa đơn điện tử, Công ty cổ phần phần mềm mẫu, MST: 0000000000- 00000000/00000000)";
            this.lblXuatBoiPM.TextAlignment = TextAlignment.MiddleCenter;
            // 
            // xrLabel79
            // 
            this.xrLabel79.Dpi = 96F;
            this.xrLabel79.Font = new Font("Times New Roman", 9F, FontStyle.Regular, GraphicsUnit.Point, ((byte)(163)));
            this.xrLabel79.LocationFloat = new PointFloat(1.886597F, 1F);
            this.xrLabel79.Name = "xrLabel79";
            this.xrLabel79.Padding = new PaddingInfo(2, 2, 0, 0, 96F);
            this.xrLabel79.SizeF = new SizeF(696.3534F, 10F);
            this.xrLabel79.StylePriority.UseFont = false;
            this.xrLabel79.StylePriority.UseTextAlignment = false;
            this.xrLabel79.Text = "(Cần kiểm tra, đối chiếu khi lập, giao dịch hóa đơn)";
            this.xrLabel79.TextAlignment = TextAlignment.MiddleCenter;
            // 
            // objectDataSource
            // 
            this.objectDataSource.DataSource = typeof(IXVILIA.REPORT.Library.InvoiceCollection);
            this.objectDataSource.Name = "objectDataSource";
            // 
            // Detail
            // 
            this.Detail.Dpi = 96F;
            this.Detail.HeightF = 0F;
            this.Detail.KeepTogether = true;
            this.Detail.KeepTogetherWithDetailReports = true;
            this.Detail.LockedInUserDesigner = true;
            this.Detail.Name = "Detail";
            this.Detail.Padding = new PaddingInfo(0, 0, 0, 0, 96F);
            this.Detail.PageBreak = PageBreak.BeforeBand;
            this.Detail.TextAlignment = TextAlignment.TopLeft;
            // 
            // xrLabel54
            // 
            this.xrLabel54.BorderDashStyle = BorderDashStyle.Dot;
            this.xrLabel54.Borders = BorderSide.None;
            this.xrLabel54.Dpi = 96F;
            this.xrLabel54.Font = new Font("Arial", 6.75F, FontStyle.Regular, GraphicsUnit.Point, ((byte)(0)));
            this.xrLabel54.LocationFloat = new PointFloat(0F, 23.96016F);
            this.xrLabel54.Name = "xrLabel54";
            this.xrLabel54.Padding = new PaddingInfo(2, 0, 0, 0, 96F);
            this.xrLabel54.SizeF = new SizeF(40.56527F, 11F);
            this.xrLabel54.StylePriority.UseBorderDashStyle = false;
            this.xrLabel54.StylePriority.UseBorders = false;
            this.xrLabel54.StylePriority.UseFont = false;
            this.xrLabel54.StylePriority.UsePadding = false;
            this.xrLabel54.StylePriority.UseTextAlignment = false;
            this.xrLabel54.Text = "Ngày ký: ";
            this.xrLabel54.TextAlignment = TextAlignment.TopLeft;
            // 
            // xrLabel115
            // 
            this.xrLabel115.Dpi = 96F;
            this.xrLabel115.Font = new Font("Times New Roman", 9F, FontStyle.Italic, GraphicsUnit.Point, ((byte)(163)));
            this.xrLabel115.LocationFloat = new PointFloat(88.97639F, 17.8801F);
            this.xrLabel115.Name = "xrLabel115";
            this.xrLabel115.Padding = new PaddingInfo(2, 2, 0, 0, 96F);
            this.xrLabel115.SizeF = new SizeF(225.1969F, 13.43998F);
            this.xrLabel115.StylePriority.UseFont = false;
            this.xrLabel115.StylePriority.UseTextAlignment = false;
            this.xrLabel115.Text = "(Ký, ghi rõ họ tên)";
            this.xrLabel115.TextAlignment = TextAlignment.TopCenter;
            // 
            // xrLabel19
            // 
            this.xrLabel19.BorderDashStyle = BorderDashStyle.Dot;
            this.xrLabel19.Borders = BorderSide.None;
            this.xrLabel19.DataBindings.AddRange(new XRBinding[] {
            new XRBinding("Text", null, "NGUOI_CD")});
            this.xrLabel19.Dpi = 96F;
            this.xrLabel19.Font = new Font("Times New Roman", 9.75F, FontStyle.Regular, GraphicsUnit.Point, ((byte)(0)));
            this.xrLabel19.LocationFloat = new PointFloat(89.60007F, 35.2007F);
            this.xrLabel19.Name = "xrLabel19";
            this.xrLabel19.Padding = new PaddingInfo(0, 0, 0, 0, 96F);
            this.xrLabel19.SizeF = new SizeF(223.0958F, 17.40013F);
            this.xrLabel19.StylePriority.UseBorderDashStyle = false;
            this.xrLabel19.StylePriority.UseBorders = false;
            this.xrLabel19.StylePriority.UseFont = false;
            this.xrLabel19.StylePriority.UsePadding = false;
            this.xrLabel19.StylePriority.UseTextAlignment = false;
            this.xrLabel19.TextAlignment = TextAlignment.MiddleCenter;
            // 
            // xrLabel21
            // 
            this.xrLabel21.BorderDashStyle = BorderDashStyle.Dot;
            this.xrLabel21.Borders = BorderSide.None;
            this.xrLabel21.DataBindings.AddRange(new XRBinding[] {
            new XRBinding("Text", null, "NGAY_KY")});
            this.xrLabel21.Dpi = 96F;
            this.xrLabel21.Font = new Font("Arial", 6.75F, FontStyle.Regular, GraphicsUnit.Point, ((byte)(0)));
            this.xrLabel21.LocationFloat = new PointFloat(36.50774F, 23.96016F);
            this.xrLabel21.Name = "xrLabel21";
            this.xrLabel21.Padding = new PaddingInfo(3, 0, 0, 0, 96F);
            this.xrLabel21.SizeF = new SizeF(180.2397F, 11F);
            this.xrLabel21.StylePriority.UseBorderDashStyle = false;
            this.xrLabel21.StylePriority.UseBorders = false;
            this.xrLabel21.StylePriority.UseFont = false;
            this.xrLabel21.StylePriority.UsePadding = false;
            this.xrLabel21.StylePriority.UseTextAlignment = false;
            this.xrLabel21.TextAlignment = TextAlignment.TopLeft;
            // 
            // xrLine6
            // 
            this.xrLine6.Dpi = 96F;
            this.xrLine6.LocationFloat = new PointFloat(0.9122009F, 51.31281F);
            this.xrLine6.Name = "xrLine6";
            this.xrLine6.SizeF = new SizeF(702F, 2F);
            // 
            // DetailReport
            // 
            this.DetailReport.Bands.AddRange(new Band[] {
            this.Detail1,
            this.DetailReport1,
            this.GroupFooter1});
            this.DetailReport.DataMember = "Products";
            this.DetailReport.DataSource = this.objectDataSource;
            this.DetailReport.Dpi = 96F;
            this.DetailReport.Level = 0;
            this.DetailReport.Name = "DetailReport";
            // 
            // Detail1
            // 
            this.Detail1.Dpi = 96F;
            this.Detail1.HeightF = 0F;
            this.Detail1.Name = "Detail1";
            // 
            // DetailReport1
            // 
            this.DetailReport1.Bands.AddRange(new Band[] {
            this.Detail2});
            this.DetailReport1.DataMember = "Products.OrderDetails";
            this.DetailReport1.DataSource = this.objectDataSource;
            this.DetailReport1.Dpi = 96F;
            this.DetailReport1.Level = 0;
            this.DetailReport1.Name = "DetailReport1";
            // 
            // xrCrossBandBox6
            // 
            this.xrCrossBandBox6.AnchorVertical = VerticalAnchorStyles.None;
            this.xrCrossBandBox6.Borders = BorderSide.Left;
            this.xrCrossBandBox6.BorderWidth = 1F;
            this.xrCrossBandBox6.Dpi = 96F;
            this.xrCrossBandBox6.EndBand = this.GroupFooter1;
            this.xrCrossBandBox6.EndPointFloat = new PointFloat(470.8097F, 1.22F);
            this.xrCrossBandBox6.LocationFloat = new PointFloat(470.8097F, 202F);
            this.xrCrossBandBox6.Name = "xrCrossBandBox6";
            this.xrCrossBandBox6.StartBand = this.PageHeader;
            this.xrCrossBandBox6.StartPointFloat = new PointFloat(470.8097F, 202F);
            this.xrCrossBandBox6.WidthF = 3.999969F;
            // 
            // xrLabel22
            // 
            this.xrLabel22.BorderDashStyle = BorderDashStyle.Dot;
            this.xrLabel22.Borders = BorderSide.None;
            this.xrLabel22.Dpi = 96F;
            this.xrLabel22.Font = new Font("Arial", 6.75F, FontStyle.Regular, GraphicsUnit.Point, ((byte)(0)));
            this.xrLabel22.LocationFloat = new PointFloat(0F, 12.96016F);
            this.xrLabel22.Name = "xrLabel22";
            this.xrLabel22.Padding = new PaddingInfo(2, 0, 0, 0, 96F);
            this.xrLabel22.SizeF = new SizeF(45.39393F, 11F);
            this.xrLabel22.StylePriority.UseBorderDashStyle = false;
            this.xrLabel22.StylePriority.UseBorders = false;
            this.xrLabel22.StylePriority.UseFont = false;
            this.xrLabel22.StylePriority.UsePadding = false;
            this.xrLabel22.StylePriority.UseTextAlignment = false;
            this.xrLabel22.Text = "Người ký: ";
            this.xrLabel22.TextAlignment = TextAlignment.MiddleLeft;
            // 
            // xrLabel39
            // 
            this.xrLabel39.BorderDashStyle = BorderDashStyle.Dot;
            this.xrLabel39.Borders = BorderSide.None;
            this.xrLabel39.DataBindings.AddRange(new XRBinding[] {
            new XRBinding("Text", null, "Products.OrderDetails.SO_TIEN_BANG_CHU_CHUNG")});
            this.xrLabel39.Dpi = 96F;
            this.xrLabel39.Font = new Font("Times New Roman", 9.75F, ((FontStyle)((FontStyle.Bold | FontStyle.Italic))), GraphicsUnit.Point, ((byte)(163)));
            this.xrLabel39.ForeColor = Color.Blue;
            this.xrLabel39.LocationFloat = new PointFloat(149.5529F, 19.31281F);
            this.xrLabel39.Multiline = true;
            this.xrLabel39.Name = "xrLabel39";
            this.xrLabel39.Padding = new PaddingInfo(2, 2, 0, 0, 96F);
            this.xrLabel39.SizeF = new SizeF(544.3591F, 32F);
            this.xrLabel39.StylePriority.UseBorderDashStyle = false;
            this.xrLabel39.StylePriority.UseBorders = false;
            this.xrLabel39.StylePriority.UseFont = false;
            this.xrLabel39.StylePriority.UseForeColor = false;
            this.xrLabel39.StylePriority.UseTextAlignment = false;
            this.xrLabel39.TextAlignment = TextAlignment.TopLeft;
            // 
            // pnNgayChuyenDoi
            // 
            this.pnNgayChuyenDoi.Controls.AddRange(new XRControl[] {
            this.lblNgayChuyenDoi,
            this.xrLabel89});
            this.pnNgayChuyenDoi.Dpi = 96F;
            this.pnNgayChuyenDoi.LocationFloat = new PointFloat(89.77794F, 49.60077F);
            this.pnNgayChuyenDoi.Name = "pnNgayChuyenDoi";
            this.pnNgayChuyenDoi.SizeF = new SizeF(222.4781F, 23.19972F);
            // 
            // lblNgayChuyenDoi
            // 
            this.lblNgayChuyenDoi.Dpi = 96F;
            this.lblNgayChuyenDoi.Font = new Font("Times New Roman", 9.75F, FontStyle.Regular, GraphicsUnit.Point, ((byte)(163)));
            this.lblNgayChuyenDoi.LocationFloat = new PointFloat(4.442596F, 2.279663F);
            this.lblNgayChuyenDoi.Name = "lblNgayChuyenDoi";
            this.lblNgayChuyenDoi.Padding = new PaddingInfo(2, 0, 0, 0, 96F);
            this.lblNgayChuyenDoi.SizeF = new SizeF(93F, 17.40013F);
            this.lblNgayChuyenDoi.StylePriority.UseFont = false;
            this.lblNgayChuyenDoi.StylePriority.UsePadding = false;
            this.lblNgayChuyenDoi.StylePriority.UseTextAlignment = false;
            this.lblNgayChuyenDoi.Text = "Ngày chuyển đổi ";
            this.lblNgayChuyenDoi.TextAlignment = TextAlignment.MiddleLeft;
            // 
            // xrLabel89
            // 
            this.xrLabel89.BorderDashStyle = BorderDashStyle.Dot;
            this.xrLabel89.Borders = BorderSide.None;
            this.xrLabel89.DataBindings.AddRange(new XRBinding[] {
            new XRBinding("Text", null, "NGAY_CD")});
            this.xrLabel89.Dpi = 96F;
            this.xrLabel89.LocationFloat = new PointFloat(99.4426F, 2.279663F);
            this.xrLabel89.Name = "xrLabel89";
            this.xrLabel89.Padding = new PaddingInfo(2, 0, 0, 0, 96F);
            this.xrLabel89.SizeF = new SizeF(121.8909F, 17.40013F);
            this.xrLabel89.StylePriority.UseBorderDashStyle = false;
            this.xrLabel89.StylePriority.UseBorders = false;
            this.xrLabel89.StylePriority.UsePadding = false;
            this.xrLabel89.StylePriority.UseTextAlignment = false;
            this.xrLabel89.Text = "xrLabel89";
            this.xrLabel89.TextAlignment = TextAlignment.MiddleLeft;
            // 
            // xrLabel20
            // 
            this.xrLabel20.BorderDashStyle = BorderDashStyle.Dot;
            this.xrLabel20.Borders = BorderSide.None;
            this.xrLabel20.DataBindings.AddRange(new XRBinding[] {
            new XRBinding("Text", null, "KY_BOI")});
            this.xrLabel20.Dpi = 96F;
            this.xrLabel20.Font = new Font("Arial", 6.75F, FontStyle.Regular, GraphicsUnit.Point, ((byte)(0)));
            this.xrLabel20.LocationFloat = new PointFloat(43.25113F, 12.96017F);
            this.xrLabel20.Name = "xrLabel20";
            this.xrLabel20.Padding = new PaddingInfo(3, 0, 0, 0, 96F);
            this.xrLabel20.SizeF = new SizeF(173.3303F, 11F);
            this.xrLabel20.StylePriority.UseBorderDashStyle = false;
            this.xrLabel20.StylePriority.UseBorders = false;
            this.xrLabel20.StylePriority.UseFont = false;
            this.xrLabel20.StylePriority.UsePadding = false;
            this.xrLabel20.StylePriority.UseTextAlignment = false;
            this.xrLabel20.TextAlignment = TextAlignment.BottomLeft;
            // 
            // xrLabel116
            // 
            this.xrLabel116.Dpi = 96F;
            this.xrLabel116.Font = new Font("Times New Roman", 9.75F, FontStyle.Bold, GraphicsUnit.Point, ((byte)(163)));
            this.xrLabel116.LocationFloat = new PointFloat(88.97639F, 0F);
            this.xrLabel116.Name = "xrLabel116";
            this.xrLabel116.Padding = new PaddingInfo(2, 2, 0, 0, 96F);
            this.xrLabel116.SizeF = new SizeF(225.1969F, 15F);
            this.xrLabel116.StylePriority.UseFont = false;
            this.xrLabel116.StylePriority.UseTextAlignment = false;
            this.xrLabel116.Text = "Người thực hiện chuyển đổi";
            this.xrLabel116.TextAlignment = TextAlignment.MiddleCenter;
            // 
            // pnCKS
            // 
            this.pnCKS.Controls.AddRange(new XRControl[] {
            this.xrLabel54,
            this.xrLabel22,
            this.xrLabel21,
            this.xrLabel20,
            this.pictureBox1});
            this.pnCKS.Dpi = 96F;
            this.pnCKS.LocationFloat = new PointFloat(483.9016F, 91.15314F);
            this.pnCKS.Name = "pnCKS";
            this.pnCKS.SizeF = new SizeF(219.63F, 41.11995F);
            // 
            // xrLabel31
            // 
            this.xrLabel31.BorderDashStyle = BorderDashStyle.Dot;
            this.xrLabel31.Borders = BorderSide.None;
            this.xrLabel31.DataBindings.AddRange(new XRBinding[] {
            new XRBinding("Text", null, "Products.OrderDetails.CONG_TIEN_HANG")});
            this.xrLabel31.Dpi = 96F;
            this.xrLabel31.Font = new Font("Times New Roman", 9.75F);
            this.xrLabel31.LocationFloat = new PointFloat(596.3123F, 1F);
            this.xrLabel31.Name = "xrLabel31";
            this.xrLabel31.Padding = new PaddingInfo(2, 7, 0, 0, 96F);
            this.xrLabel31.SizeF = new SizeF(104.7365F, 16F);
            this.xrLabel31.StylePriority.UseBorderDashStyle = false;
            this.xrLabel31.StylePriority.UseBorders = false;
            this.xrLabel31.StylePriority.UseFont = false;
            this.xrLabel31.StylePriority.UsePadding = false;
            this.xrLabel31.StylePriority.UseTextAlignment = false;
            this.xrLabel31.Text = "100.000.000";
            this.xrLabel31.TextAlignment = TextAlignment.MiddleRight;
            // 
            // xrCrossBandBox4
            // 
            this.xrCrossBandBox4.AnchorVertical = VerticalAnchorStyles.None;
            this.xrCrossBandBox4.Borders = BorderSide.Left;
            this.xrCrossBandBox4.BorderWidth = 1F;
            this.xrCrossBandBox4.Dpi = 96F;
            this.xrCrossBandBox4.EndBand = this.GroupFooter1;
            this.xrCrossBandBox4.EndPointFloat = new PointFloat(298.4255F, 1.22F);
            this.xrCrossBandBox4.LocationFloat = new PointFloat(298.4255F, 202F);
            this.xrCrossBandBox4.Name = "xrCrossBandBox4";
            this.xrCrossBandBox4.StartBand = this.PageHeader;
            this.xrCrossBandBox4.StartPointFloat = new PointFloat(298.4255F, 202F);
            this.xrCrossBandBox4.WidthF = 4F;
            // 
            // xrCrossBandBox7
            // 
            this.xrCrossBandBox7.AnchorVertical = VerticalAnchorStyles.None;
            this.xrCrossBandBox7.Borders = BorderSide.Left;
            this.xrCrossBandBox7.BorderWidth = 1F;
            this.xrCrossBandBox7.Dpi = 96F;
            this.xrCrossBandBox7.EndBand = this.GroupFooter1;
            this.xrCrossBandBox7.EndPointFloat = new PointFloat(573.6943F, 1.22F);
            this.xrCrossBandBox7.LocationFloat = new PointFloat(573.6943F, 202F);
            this.xrCrossBandBox7.Name = "xrCrossBandBox7";
            this.xrCrossBandBox7.StartBand = this.PageHeader;
            this.xrCrossBandBox7.StartPointFloat = new PointFloat(573.6943F, 202F);
            this.xrCrossBandBox7.WidthF = 4F;
            // 
            // xrLabel30
            // 
            this.xrLabel30.Dpi = 96F;
            this.xrLabel30.Font = new Font("Times New Roman", 9.75F);
            this.xrLabel30.LocationFloat = new PointFloat(507.7373F, 1F);
            this.xrLabel30.Name = "xrLabel30";
            this.xrLabel30.Padding = new PaddingInfo(2, 2, 0, 0, 96F);
            this.xrLabel30.SizeF = new SizeF(87.78461F, 16F);
            this.xrLabel30.StylePriority.UseFont = false;
            this.xrLabel30.StylePriority.UseTextAlignment = false;
            this.xrLabel30.Text = "Cộng tiền hàng:";
            this.xrLabel30.TextAlignment = TextAlignment.BottomLeft;
            // 
            // pnSignBuyer
            // 
            this.pnSignBuyer.Controls.AddRange(new XRControl[] {
            this.xrLabel45,
            this.xrLabel46});
            this.pnSignBuyer.Dpi = 96F;
            this.pnSignBuyer.LocationFloat = new PointFloat(2.798798F, 53.31281F);
            this.pnSignBuyer.Name = "pnSignBuyer";
            this.pnSignBuyer.SizeF = new SizeF(157.3373F, 44.76001F);
            // 
            // xrLabel46
            // 
            this.xrLabel46.Dpi = 96F;
            this.xrLabel46.Font = new Font("Times New Roman", 9.75F, FontStyle.Bold, GraphicsUnit.Point, ((byte)(163)));
            this.xrLabel46.LocationFloat = new PointFloat(1.987457F, 0F);
            this.xrLabel46.Name = "xrLabel46";
            this.xrLabel46.Padding = new PaddingInfo(2, 2, 0, 0, 96F);
            this.xrLabel46.SizeF = new SizeF(152.1191F, 15F);
            this.xrLabel46.StylePriority.UseFont = false;
            this.xrLabel46.StylePriority.UseTextAlignment = false;
            this.xrLabel46.Text = "Đơn vị mua hàng";
            this.xrLabel46.TextAlignment = TextAlignment.MiddleCenter;
            // 
            // pnSignNguoiChuyenDoi
            // 
            this.pnSignNguoiChuyenDoi.Controls.AddRange(new XRControl[] {
            this.xrLabel19,
            this.xrLabel115,
            this.xrLabel116,
            this.pnNgayChuyenDoi});
            this.pnSignNguoiChuyenDoi.Dpi = 96F;
            this.pnSignNguoiChuyenDoi.LocationFloat = new PointFloat(160.1362F, 53.31281F);
            this.pnSignNguoiChuyenDoi.Name = "pnSignNguoiChuyenDoi";
            this.pnSignNguoiChuyenDoi.SizeF = new SizeF(323.7654F, 73.96027F);
            // 
            // lblHoaDonMau
            // 
            this.lblHoaDonMau.BorderDashStyle = BorderDashStyle.Dot;
            this.lblHoaDonMau.Borders = BorderSide.None;
            this.lblHoaDonMau.Dpi = 96F;
            this.lblHoaDonMau.Font = new Font("Times New Roman", 11.25F, FontStyle.Regular, GraphicsUnit.Point, ((byte)(0)));
            this.lblHoaDonMau.LocationFloat = new PointFloat(3.608658F, 104.1133F);
            this.lblHoaDonMau.Name = "lblHoaDonMau";
            this.lblHoaDonMau.Padding = new PaddingInfo(0, 0, 0, 0, 96F);
            this.lblHoaDonMau.SizeF = new SizeF(156.5275F, 17.40013F);
            this.lblHoaDonMau.StylePriority.UseBorderDashStyle = false;
            this.lblHoaDonMau.StylePriority.UseBorders = false;
            this.lblHoaDonMau.StylePriority.UseFont = false;
            this.lblHoaDonMau.StylePriority.UsePadding = false;
            this.lblHoaDonMau.StylePriority.UseTextAlignment = false;
            this.lblHoaDonMau.Text = "HÓA ĐƠN MẪU";
            this.lblHoaDonMau.TextAlignment = TextAlignment.MiddleCenter;
            // 
            // xrCrossBandBox1
            // 
            this.xrCrossBandBox1.BorderWidth = 1F;
            this.xrCrossBandBox1.Dpi = 96F;
            this.xrCrossBandBox1.EndBand = this.subBand1;
            this.xrCrossBandBox1.EndPointFloat = new PointFloat(0.2805634F, 14.27307F);
            this.xrCrossBandBox1.LocationFloat = new PointFloat(0.2805634F, 3F);
            this.xrCrossBandBox1.Name = "xrCrossBandBox1";
            this.xrCrossBandBox1.StartBand = this.PageHeader;
            this.xrCrossBandBox1.StartPointFloat = new PointFloat(0.2805634F, 3F);
            this.xrCrossBandBox1.WidthF = 703.1135F;
            // 
            // bottomMarginBand1
            // 
            this.bottomMarginBand1.Dpi = 96F;
            this.bottomMarginBand1.HeightF = 20F;
            this.bottomMarginBand1.Name = "bottomMarginBand1";
            this.bottomMarginBand1.SnapLinePadding = new PaddingInfo(0, 0, 0, 0, 96F);
            // 
            // ReportHeader1
            // 
            this.ReportHeader1.Dpi = 96F;
            this.ReportHeader1.HeightF = 0F;
            this.ReportHeader1.Name = "ReportHeader1";
            // 
            // ReportFooter
            // 
            this.ReportFooter.Controls.AddRange(new XRControl[] {
            this.pnCKSNguoiMua,
            this.line2,
            this.xrLabel39,
            this.xrLine6,
            this.pnCKS,
            this.xrLabel38,
            this.xrLabel31,
            this.xrLine3,
            this.xrLabel30,
            this.lblHoaDonMau,
            this.pnSignNguoiBan,
            this.pnSignBuyer,
            this.pnSignNguoiChuyenDoi});
            this.ReportFooter.Dpi = 96F;
            this.ReportFooter.HeightF = 132.2731F;
            this.ReportFooter.KeepTogether = true;
            this.ReportFooter.Name = "ReportFooter";
            this.ReportFooter.PrintAtBottom = true;
            // 
            // pnCKSNguoiMua
            // 
            this.pnCKSNguoiMua.Controls.AddRange(new XRControl[] {
            this.xrLabel29,
            this.xrLabel56,
            this.xrLabel3,
            this.xrLabel81,
            this.xrPictureBox1});
            this.pnCKSNguoiMua.Dpi = 96F;
            this.pnCKSNguoiMua.LocationFloat = new PointFloat(2.798798F, 91.15314F);
            this.pnCKSNguoiMua.Name = "pnCKSNguoiMua";
            this.pnCKSNguoiMua.SizeF = new SizeF(219.63F, 41.11995F);
            this.pnCKSNguoiMua.Visible = false;
            // 
            // xrLabel29
            // 
            this.xrLabel29.BorderDashStyle = BorderDashStyle.Dot;
            this.xrLabel29.Borders = BorderSide.None;
            this.xrLabel29.Dpi = 96F;
            this.xrLabel29.Font = new Font("Arial", 6.75F, FontStyle.Regular, GraphicsUnit.Point, ((byte)(0)));
            this.xrLabel29.LocationFloat = new PointFloat(0F, 23.96016F);
            this.xrLabel29.Name = "xrLabel29";
            this.xrLabel29.Padding = new PaddingInfo(2, 0, 0, 0, 96F);
            this.xrLabel29.SizeF = new SizeF(40.56527F, 11F);
            this.xrLabel29.StylePriority.UseBorderDashStyle = false;
            this.xrLabel29.StylePriority.UseBorders = false;
            this.xrLabel29.StylePriority.UseFont = false;
            this.xrLabel29.StylePriority.UsePadding = false;
            this.xrLabel29.StylePriority.UseTextAlignment = false;
            this.xrLabel29.Text = "Ngày ký: ";
            this.xrLabel29.TextAlignment = TextAlignment.TopLeft;
            // 
            // xrLabel56
            // 
            this.xrLabel56.BorderDashStyle = BorderDashStyle.Dot;
            this.xrLabel56.Borders = BorderSide.None;
            this.xrLabel56.Dpi = 96F;
            this.xrLabel56.Font = new Font("Arial", 6.75F, FontStyle.Regular, GraphicsUnit.Point, ((byte)(0)));
            this.xrLabel56.LocationFloat = new PointFloat(0F, 12.96016F);
            this.xrLabel56.Name = "xrLabel56";
            this.xrLabel56.Padding = new PaddingInfo(2, 0, 0, 0, 96F);
            this.xrLabel56.SizeF = new SizeF(45.39393F, 11F);
            this.xrLabel56.StylePriority.UseBorderDashStyle = false;
            this.xrLabel56.StylePriority.UseBorders = false;
            this.xrLabel56.StylePriority.UseFont = false;
            this.xrLabel56.StylePriority.UsePadding = false;
            this.xrLabel56.StylePriority.UseTextAlignment = false;
            this.xrLabel56.Text = "Người ký: ";
            this.xrLabel56.TextAlignment = TextAlignment.MiddleLeft;
            // 
            // xrLabel3
            // 
            this.xrLabel3.BorderDashStyle = BorderDashStyle.Dot;
            this.xrLabel3.Borders = BorderSide.None;
            this.xrLabel3.DataBindings.AddRange(new XRBinding[] {
            new XRBinding("Text", null, "NGAY_KY_MUA")});
            this.xrLabel3.Dpi = 96F;
            this.xrLabel3.Font = new Font("Arial", 6.75F, FontStyle.Regular, GraphicsUnit.Point, ((byte)(0)));
            this.xrLabel3.LocationFloat = new PointFloat(36.50774F, 23.96016F);
            this.xrLabel3.Name = "xrLabel3";
            this.xrLabel3.Padding = new PaddingInfo(3, 0, 0, 0, 96F);
            this.xrLabel3.SizeF = new SizeF(180.2397F, 11F);
            this.xrLabel3.StylePriority.UseBorderDashStyle = false;
            this.xrLabel3.StylePriority.UseBorders = false;
            this.xrLabel3.StylePriority.UseFont = false;
            this.xrLabel3.StylePriority.UsePadding = false;
            this.xrLabel3.StylePriority.UseTextAlignment = false;
            this.xrLabel3.TextAlignment = TextAlignment.TopLeft;
            // 
            // xrLabel81
            // 
            this.xrLabel81.BorderDashStyle = BorderDashStyle.Dot;
            this.xrLabel81.Borders = BorderSide.None;
            this.xrLabel81.DataBindings.AddRange(new XRBinding[] {
            new XRBinding("Text", null, "KY_BOI_MUA")});
            this.xrLabel81.Dpi = 96F;
            this.xrLabel81.Font = new Font("Arial", 6.75F, FontStyle.Regular, GraphicsUnit.Point, ((byte)(0)));
            this.xrLabel81.LocationFloat = new PointFloat(43.25113F, 12.96017F);
            this.xrLabel81.Name = "xrLabel81";
            this.xrLabel81.Padding = new PaddingInfo(3, 0, 0, 0, 96F);
            this.xrLabel81.SizeF = new SizeF(173.3303F, 11F);
            this.xrLabel81.StylePriority.UseBorderDashStyle = false;
            this.xrLabel81.StylePriority.UseBorders = false;
            this.xrLabel81.StylePriority.UseFont = false;
            this.xrLabel81.StylePriority.UsePadding = false;
            this.xrLabel81.StylePriority.UseTextAlignment = false;
            this.xrLabel81.TextAlignment = TextAlignment.BottomLeft;
            // 
            // xrPictureBox1
            // 
            this.xrPictureBox1.Dpi = 96F;
            this.xrPictureBox1.Image = ((Image)(resources.GetObject("xrPictureBox1.Image")));
            this.xrPictureBox1.LocationFloat = new PointFloat(0F, 0F);
            this.xrPictureBox1.Name = "xrPictureBox1";
            this.xrPictureBox1.SizeF = new SizeF(83.6493F, 31.11995F);
            // 
            // line2
            // 
            this.line2.Dpi = 96F;
            this.line2.LocationFloat = new PointFloat(0.5F, 0F);
            this.line2.Name = "line2";
            this.line2.SizeF = new SizeF(702F, 2F);
            this.line2.Visible = false;
            // 
            // GTTT001_MultiPages
            // 
            this.Bands.AddRange(new Band[] {
            this.Detail,
            this.topMarginBand1,
            this.bottomMarginBand1,
            this.ReportHeader1,
            this.PageHeader,
            this.DetailReport,
            this.PageFooter,
            this.ReportFooter});
            this.ComponentStorage.AddRange(new IComponent[] {
            this.objectDataSource});
            this.CrossBandControls.AddRange(new XRCrossBandControl[] {
            this.xrCrossBandBox7,
            this.xrCrossBandBox6,
            this.xrCrossBandBox5,
            this.xrCrossBandBox4,
            this.xrCrossBandBox3,
            this.xrCrossBandBox2,
            this.xrCrossBandBox1});
            this.DataSource = this.objectDataSource;
            this.Dpi = 96F;
            this.DrawWatermark = true;
            this.Font = new Font("Times New Roman", 9.75F, FontStyle.Bold);
            this.ForeColor = Color.FromArgb(((int)(((byte)(54)))), ((int)(((byte)(54)))), ((int)(((byte)(54)))));
            this.Landscape = true;
            this.Margins = new Margins(35, 22, 20, 20);
            this.PageHeight = 559;
            this.PageWidth = 794;
            this.PaperKind = PaperKind.A5;
            this.ReportUnit = ReportUnit.Pixels;
            this.ShowPreviewMarginLines = false;
            this.SnapGridSize = 12.5F;
            this.Version = "16.1";
            this.Watermark.Font = new Font("Verdana", 30F, FontStyle.Bold);
            this.Watermark.ForeColor = Color.Gray;
            this.Watermark.ImageAlign = ContentAlignment.BottomCenter;
            this.Watermark.Text = "NHÀ CUNG CẤP";
            this.Watermark.TextTransparency = 130;
            ((ISupportInitialize)(this.xrTable2)).EndInit();
            ((ISupportInitialize)(this.xrTable1)).EndInit();
            ((ISupportInitialize)(this.objectDataSource)).EndInit();
            ((ISupportInitialize)(this)).EndInit();
        }
    }
}
