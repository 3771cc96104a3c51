namespace IXVILIA.REPORT.GTTT.TT32.DN
{
    public partial class GTTT002_MultiPages : DevExpress.XtraReports.UI.XtraReport
    {
        private void InitializeComponent()
        {
            components = new System.ComponentModel.Container();
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(GTTT002_MultiPages));
            DevExpress.XtraPrinting.BarCode.QRCodeGenerator qrCodeGenerator1 = new DevExpress.XtraPrinting.BarCode.QRCodeGenerator();
            xrLabel11 = new DevExpress.XtraReports.UI.XRLabel();
            xrTableCell19 = new DevExpress.XtraReports.UI.XRTableCell();
            xrLabel62 = new DevExpress.XtraReports.UI.XRLabel();
            lblNgayChuyenDoi = new DevExpress.XtraReports.UI.XRLabel();
            XRTable = new DevExpress.XtraReports.UI.XRTable();
            xrTableRow3 = new DevExpress.XtraReports.UI.XRTableRow();
            xrTableCell13 = new DevExpress.XtraReports.UI.XRTableCell();
            XRHangHoa = new DevExpress.XtraReports.UI.XRTableCell();
            xrTableCell15 = new DevExpress.XtraReports.UI.XRTableCell();
            xrTableCell16 = new DevExpress.XtraReports.UI.XRTableCell();
            xrTableCell17 = new DevExpress.XtraReports.UI.XRTableCell();
            XRThanhTien = new DevExpress.XtraReports.UI.XRTableCell();
            xrTableCell7 = new DevExpress.XtraReports.UI.XRTableCell();
            xrLabel92 = new DevExpress.XtraReports.UI.XRLabel();
            xrLabel7 = new DevExpress.XtraReports.UI.XRLabel();
            xrLine2 = new DevExpress.XtraReports.UI.XRLine();
            ReportHeader1 = new DevExpress.XtraReports.UI.ReportHeaderBand();
            lblHoaDonMau = new DevExpress.XtraReports.UI.XRLabel();
            xrTableCell11 = new DevExpress.XtraReports.UI.XRTableCell();
            xrLabel63 = new DevExpress.XtraReports.UI.XRLabel();
            xrLabel78 = new DevExpress.XtraReports.UI.XRLabel();
            xrLabel61 = new DevExpress.XtraReports.UI.XRLabel();
            xrTableCell3 = new DevExpress.XtraReports.UI.XRTableCell();
            xrLabel114 = new DevExpress.XtraReports.UI.XRLabel();
            xrLabel20 = new DevExpress.XtraReports.UI.XRLabel();
            xrLabel26 = new DevExpress.XtraReports.UI.XRLabel();
            xrLabel109 = new DevExpress.XtraReports.UI.XRLabel();
            Detail = new DevExpress.XtraReports.UI.DetailBand();
            xrLabel82 = new DevExpress.XtraReports.UI.XRLabel();
            xrCrossBandBox1 = new DevExpress.XtraReports.UI.XRCrossBandBox();
            subBand1 = new DevExpress.XtraReports.UI.SubBand();
            xrLabel27 = new DevExpress.XtraReports.UI.XRLabel();
            lblLinkTraCuu = new DevExpress.XtraReports.UI.XRLabel();
            lblMaXacThuc = new DevExpress.XtraReports.UI.XRLabel();
            lblXuatBoiPM = new DevExpress.XtraReports.UI.XRLabel();
            xrLabel79 = new DevExpress.XtraReports.UI.XRLabel();
            PageHeader = new DevExpress.XtraReports.UI.PageHeaderBand();
            lblTiepTrangTruoc = new DevExpress.XtraReports.UI.XRLabel();
            xrPageInfo1 = new DevExpress.XtraReports.UI.XRPageInfo();
            pnTrangThaiHoaDon = new DevExpress.XtraReports.UI.XRPanel();
            pcTrangThaiHoaDon = new DevExpress.XtraReports.UI.XRPictureBox();
            lblTrangThaiHoaDon = new DevExpress.XtraReports.UI.XRLabel();
            xrLabel23 = new DevExpress.XtraReports.UI.XRLabel();
            xrLabel24 = new DevExpress.XtraReports.UI.XRLabel();
            xrLabel25 = new DevExpress.XtraReports.UI.XRLabel();
            xrLabel28 = new DevExpress.XtraReports.UI.XRLabel();
            xrLabel29 = new DevExpress.XtraReports.UI.XRLabel();
            xrLabel55 = new DevExpress.XtraReports.UI.XRLabel();
            xrLabel56 = new DevExpress.XtraReports.UI.XRLabel();
            xrLabel57 = new DevExpress.XtraReports.UI.XRLabel();
            xrLabel58 = new DevExpress.XtraReports.UI.XRLabel();
            xrLabel59 = new DevExpress.XtraReports.UI.XRLabel();
            xrLabel19 = new DevExpress.XtraReports.UI.XRLabel();
            xrLabel21 = new DevExpress.XtraReports.UI.XRLabel();
            xrLabel22 = new DevExpress.XtraReports.UI.XRLabel();
            xrLabel54 = new DevExpress.XtraReports.UI.XRLabel();
            xrPanel2 = new DevExpress.XtraReports.UI.XRPanel();
            xrLabel86 = new DevExpress.XtraReports.UI.XRLabel();
            xrLabel2 = new DevExpress.XtraReports.UI.XRLabel();
            xrLabel49 = new DevExpress.XtraReports.UI.XRLabel();
            xrLabel48 = new DevExpress.XtraReports.UI.XRLabel();
            xrLabel47 = new DevExpress.XtraReports.UI.XRLabel();
            xrLabel10 = new DevExpress.XtraReports.UI.XRLabel();
            xrLabel12 = new DevExpress.XtraReports.UI.XRLabel();
            xrPanel3 = new DevExpress.XtraReports.UI.XRPanel();
            xrLabel5 = new DevExpress.XtraReports.UI.XRLabel();
            xrLabel13 = new DevExpress.XtraReports.UI.XRLabel();
            xrLabel14 = new DevExpress.XtraReports.UI.XRLabel();
            xrLabel15 = new DevExpress.XtraReports.UI.XRLabel();
            xrLabel17 = new DevExpress.XtraReports.UI.XRLabel();
            xrLabel18 = new DevExpress.XtraReports.UI.XRLabel();
            xrLabel50 = new DevExpress.XtraReports.UI.XRLabel();
            xrLabel51 = new DevExpress.XtraReports.UI.XRLabel();
            xrLabel52 = new DevExpress.XtraReports.UI.XRLabel();
            xrLabel53 = new DevExpress.XtraReports.UI.XRLabel();
            xrLabel64 = new DevExpress.XtraReports.UI.XRLabel();
            xrLabel69 = new DevExpress.XtraReports.UI.XRLabel();
            xrLabel42 = new DevExpress.XtraReports.UI.XRLabel();
            xrPanel4 = new DevExpress.XtraReports.UI.XRPanel();
            xrLabel44 = new DevExpress.XtraReports.UI.XRLabel();
            xrLabel91 = new DevExpress.XtraReports.UI.XRLabel();
            xrLabel90 = new DevExpress.XtraReports.UI.XRLabel();
            xrLabel88 = new DevExpress.XtraReports.UI.XRLabel();
            xrLabel60 = new DevExpress.XtraReports.UI.XRLabel();
            xrLabel74 = new DevExpress.XtraReports.UI.XRLabel();
            xrLabel81 = new DevExpress.XtraReports.UI.XRLabel();
            xrLabel83 = new DevExpress.XtraReports.UI.XRLabel();
            xrBarCode = new DevExpress.XtraReports.UI.XRBarCode();
            xrTable1 = new DevExpress.XtraReports.UI.XRTable();
            xrTableRow1 = new DevExpress.XtraReports.UI.XRTableRow();
            xrTableCell1 = new DevExpress.XtraReports.UI.XRTableCell();
            xrTableCell2 = new DevExpress.XtraReports.UI.XRTableCell();
            xrTableCell4 = new DevExpress.XtraReports.UI.XRTableCell();
            xrTableCell5 = new DevExpress.XtraReports.UI.XRTableCell();
            xrTableCell6 = new DevExpress.XtraReports.UI.XRTableCell();
            xrTableRow4 = new DevExpress.XtraReports.UI.XRTableRow();
            xrTableCell20 = new DevExpress.XtraReports.UI.XRTableCell();
            xrTableCell21 = new DevExpress.XtraReports.UI.XRTableCell();
            xrTableCell22 = new DevExpress.XtraReports.UI.XRTableCell();
            xrTableCell23 = new DevExpress.XtraReports.UI.XRTableCell();
            xrTableCell24 = new DevExpress.XtraReports.UI.XRTableCell();
            xrTableRow2 = new DevExpress.XtraReports.UI.XRTableRow();
            xrTableCell8 = new DevExpress.XtraReports.UI.XRTableCell();
            xrTableCell9 = new DevExpress.XtraReports.UI.XRTableCell();
            xrTableCell10 = new DevExpress.XtraReports.UI.XRTableCell();
            xrTableCell12 = new DevExpress.XtraReports.UI.XRTableCell();
            xrLine1 = new DevExpress.XtraReports.UI.XRLine();
            PageFooter = new DevExpress.XtraReports.UI.PageFooterBand();
            xrLabel103 = new DevExpress.XtraReports.UI.XRLabel();
            xrLabel115 = new DevExpress.XtraReports.UI.XRLabel();
            xrLabel9 = new DevExpress.XtraReports.UI.XRLabel();
            pnNgayChuyenDoi = new DevExpress.XtraReports.UI.XRPanel();
            xrLabel108 = new DevExpress.XtraReports.UI.XRLabel();
            xrLabel89 = new DevExpress.XtraReports.UI.XRLabel();
            xrLabel8 = new DevExpress.XtraReports.UI.XRLabel();
            xrLine6 = new DevExpress.XtraReports.UI.XRLine();
            xrLabel1 = new DevExpress.XtraReports.UI.XRLabel();
            DetailReport1 = new DevExpress.XtraReports.UI.DetailReportBand();
            Detail2 = new DevExpress.XtraReports.UI.DetailBand();
            objectDataSource = new DevExpress.DataAccess.ObjectBinding.ObjectDataSource(components);
            xrCrossBandBox8 = new DevExpress.XtraReports.UI.XRCrossBandBox();
            GroupFooter1 = new DevExpress.XtraReports.UI.GroupFooterBand();
            line1 = new DevExpress.XtraReports.UI.XRLine();
            pnSignNguoiBan = new DevExpress.XtraReports.UI.XRPanel();
            xrLabel40 = new DevExpress.XtraReports.UI.XRLabel();
            xrLabel41 = new DevExpress.XtraReports.UI.XRLabel();
            xrLabel3 = new DevExpress.XtraReports.UI.XRLabel();
            xrCrossBandBox2 = new DevExpress.XtraReports.UI.XRCrossBandBox();
            xrLabel38 = new DevExpress.XtraReports.UI.XRLabel();
            topMarginBand1 = new DevExpress.XtraReports.UI.TopMarginBand();
            pnSignNguoiChuyenDoi = new DevExpress.XtraReports.UI.XRPanel();
            xrLabel16 = new DevExpress.XtraReports.UI.XRLabel();
            xrLabel113 = new DevExpress.XtraReports.UI.XRLabel();
            xrLabel116 = new DevExpress.XtraReports.UI.XRLabel();
            xrLabel46 = new DevExpress.XtraReports.UI.XRLabel();
            xrLabel6 = new DevExpress.XtraReports.UI.XRLabel();
            xrLabel43 = new DevExpress.XtraReports.UI.XRLabel();
            xrCrossBandBox4 = new DevExpress.XtraReports.UI.XRCrossBandBox();
            DetailReport = new DevExpress.XtraReports.UI.DetailReportBand();
            Detail1 = new DevExpress.XtraReports.UI.DetailBand();
            xrCrossBandBox3 = new DevExpress.XtraReports.UI.XRCrossBandBox();
            xrLabel112 = new DevExpress.XtraReports.UI.XRLabel();
            xrCrossBandBox7 = new DevExpress.XtraReports.UI.XRCrossBandBox();
            pnSignBuyer = new DevExpress.XtraReports.UI.XRPanel();
            xrLabel45 = new DevExpress.XtraReports.UI.XRLabel();
            pnCKS = new DevExpress.XtraReports.UI.XRPanel();
            xrLabel4 = new DevExpress.XtraReports.UI.XRLabel();
            pictureBox1 = new DevExpress.XtraReports.UI.XRPictureBox();
            bottomMarginBand1 = new DevExpress.XtraReports.UI.BottomMarginBand();
            xrCrossBandBox5 = new DevExpress.XtraReports.UI.XRCrossBandBox();
            xrLabel39 = new DevExpress.XtraReports.UI.XRLabel();
            ReportFooter = new DevExpress.XtraReports.UI.ReportFooterBand();
            pnCKSNguoiMua = new DevExpress.XtraReports.UI.XRPanel();
            xrLabel30 = new DevExpress.XtraReports.UI.XRLabel();
            xrLabel31 = new DevExpress.XtraReports.UI.XRLabel();
            xrLabel32 = new DevExpress.XtraReports.UI.XRLabel();
            xrLabel33 = new DevExpress.XtraReports.UI.XRLabel();
            xrPictureBox1 = new DevExpress.XtraReports.UI.XRPictureBox();
            line2 = new DevExpress.XtraReports.UI.XRLine();
            ((System.ComponentModel.ISupportInitialize)(XRTable)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(xrTable1)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(objectDataSource)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this)).BeginInit();
            // 
            // xrLabel11
            // 
            xrLabel11.Dpi = 96F;
            xrLabel11.Font = new System.Drawing.Font("Times New Roman", 9.75F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(163)));
            xrLabel11.LocationFloat = new DevExpress.Utils.PointFloat(0F, 16.32001F);
            xrLabel11.Name = "xrLabel11";
            xrLabel11.Padding = new DevExpress.XtraPrinting.PaddingInfo(0, 0, 0, 0, 96F);
            xrLabel11.SizeF = new System.Drawing.SizeF(46F, 16F);
            xrLabel11.StylePriority.UseFont = false;
            xrLabel11.StylePriority.UsePadding = false;
            xrLabel11.StylePriority.UseTextAlignment = false;
            xrLabel11.Text = "Ký hiệu";
            xrLabel11.TextAlignment = DevExpress.XtraPrinting.TextAlignment.MiddleCenter;
            // 
            // xrTableCell19
            // 
            xrTableCell19.Borders = DevExpress.XtraPrinting.BorderSide.Right | DevExpress.XtraPrinting.BorderSide.Bottom;
            xrTableCell19.Dpi = 96F;
            xrTableCell19.Font = new System.Drawing.Font("Times New Roman", 8.25F, System.Drawing.FontStyle.Italic, System.Drawing.GraphicsUnit.Point, ((byte)(163)));
            xrTableCell19.Name = "xrTableCell19";
            xrTableCell19.StylePriority.UseBorders = false;
            xrTableCell19.StylePriority.UseFont = false;
            xrTableCell19.StylePriority.UseTextAlignment = false;
            xrTableCell19.Text = "(No.)";
            xrTableCell19.TextAlignment = DevExpress.XtraPrinting.TextAlignment.TopCenter;
            xrTableCell19.Weight = 0.32458167435667923D;
            // 
            // xrLabel62
            // 
            xrLabel62.DataBindings.AddRange(new DevExpress.XtraReports.UI.XRBinding[] { new DevExpress.XtraReports.UI.XRBinding("Text", null, "EMAIL_DV") });
            xrLabel62.Dpi = 96F;
            xrLabel62.Font = new System.Drawing.Font("Times New Roman", 9.75F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(163)));
            xrLabel62.LocationFloat = new DevExpress.Utils.PointFloat(134.05F, 59F);
            xrLabel62.Name = "xrLabel62";
            xrLabel62.Padding = new DevExpress.XtraPrinting.PaddingInfo(1, 0, 0, 0, 96F);
            xrLabel62.SizeF = new System.Drawing.SizeF(579.3014F, 14.51994F);
            xrLabel62.StylePriority.UseFont = false;
            xrLabel62.StylePriority.UsePadding = false;
            xrLabel62.Text = "xrLabel61";
            // 
            // lblNgayChuyenDoi
            // 
            lblNgayChuyenDoi.Dpi = 96F;
            lblNgayChuyenDoi.Font = new System.Drawing.Font("Times New Roman", 9.75F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(163)));
            lblNgayChuyenDoi.LocationFloat = new DevExpress.Utils.PointFloat(4.442596F, 2.279663F);
            lblNgayChuyenDoi.Name = "lblNgayChuyenDoi";
            lblNgayChuyenDoi.Padding = new DevExpress.XtraPrinting.PaddingInfo(2, 0, 0, 0, 96F);
            lblNgayChuyenDoi.SizeF = new System.Drawing.SizeF(93F, 17.40013F);
            lblNgayChuyenDoi.StylePriority.UseFont = false;
            lblNgayChuyenDoi.StylePriority.UsePadding = false;
            lblNgayChuyenDoi.StylePriority.UseTextAlignment = false;
            lblNgayChuyenDoi.Text = "Ngày chuyển đổi ";
            lblNgayChuyenDoi.TextAlignment = DevExpress.XtraPrinting.TextAlignment.MiddleLeft;
            // 
            // XRTable
            // 
            XRTable.Dpi = 96F;
            XRTable.LocationFloat = new DevExpress.Utils.PointFloat(1F, 0F);
            XRTable.Name = "XRTable";
            XRTable.Rows.AddRange(new DevExpress.XtraReports.UI.XRTableRow[] { xrTableRow3 });
            XRTable.SizeF = new System.Drawing.SizeF(738.7025F, 24F);
            // 
            // xrTableRow3
            // 
            xrTableRow3.Cells.AddRange(new DevExpress.XtraReports.UI.XRTableCell[] { xrTableCell13, XRHangHoa, xrTableCell15, xrTableCell16, xrTableCell17, XRThanhTien });
            xrTableRow3.Dpi = 96F;
            xrTableRow3.Name = "xrTableRow3";
            xrTableRow3.Weight = 1D;
            // 
            // xrTableCell13
            // 
            xrTableCell13.BorderColor = System.Drawing.Color.Silver;
            xrTableCell13.BorderDashStyle = DevExpress.XtraPrinting.BorderDashStyle.Dot;
            xrTableCell13.Borders = DevExpress.XtraPrinting.BorderSide.None;
            xrTableCell13.DataBindings.AddRange(new DevExpress.XtraReports.UI.XRBinding[] { new DevExpress.XtraReports.UI.XRBinding("Text", null, "Products.OrderDetails.STT") });
            xrTableCell13.Dpi = 96F;
            xrTableCell13.Font = new System.Drawing.Font("Times New Roman", 9.75F);
            xrTableCell13.Name = "xrTableCell13";
            xrTableCell13.StylePriority.UseBorderColor = false;
            xrTableCell13.StylePriority.UseBorderDashStyle = false;
            xrTableCell13.StylePriority.UseBorders = false;
            xrTableCell13.StylePriority.UseFont = false;
            xrTableCell13.StylePriority.UseTextAlignment = false;
            xrTableCell13.Text = "xrTableCell13";
            xrTableCell13.TextAlignment = DevExpress.XtraPrinting.TextAlignment.MiddleCenter;
            xrTableCell13.Weight = 0.36369880569208135D;
            // 
            // XRHangHoa
            // 
            XRHangHoa.BorderColor = System.Drawing.Color.Silver;
            XRHangHoa.BorderDashStyle = DevExpress.XtraPrinting.BorderDashStyle.Dot;
            XRHangHoa.Borders = DevExpress.XtraPrinting.BorderSide.None;
            XRHangHoa.DataBindings.AddRange(new DevExpress.XtraReports.UI.XRBinding[] { new DevExpress.XtraReports.UI.XRBinding("Text", null, "Products.OrderDetails.TEN_HANG_HOA") });
            XRHangHoa.Dpi = 96F;
            XRHangHoa.Font = new System.Drawing.Font("Times New Roman", 9.75F);
            XRHangHoa.Multiline = true;
            XRHangHoa.Name = "XRHangHoa";
            XRHangHoa.Padding = new DevExpress.XtraPrinting.PaddingInfo(7, 0, 0, 0, 96F);
            XRHangHoa.RowSpan = 2;
            XRHangHoa.StylePriority.UseBorderColor = false;
            XRHangHoa.StylePriority.UseBorderDashStyle = false;
            XRHangHoa.StylePriority.UseBorders = false;
            XRHangHoa.StylePriority.UseFont = false;
            XRHangHoa.StylePriority.UsePadding = false;
            XRHangHoa.StylePriority.UseTextAlignment = false;
            XRHangHoa.Text = "XRHangHoa";
            XRHangHoa.TextAlignment = DevExpress.XtraPrinting.TextAlignment.MiddleLeft;
            XRHangHoa.Weight = 2.2536705562125423D;
            // 
            // xrTableCell15
            // 
            xrTableCell15.BorderColor = System.Drawing.Color.Silver;
            xrTableCell15.BorderDashStyle = DevExpress.XtraPrinting.BorderDashStyle.Dot;
            xrTableCell15.Borders = DevExpress.XtraPrinting.BorderSide.None;
            xrTableCell15.DataBindings.AddRange(new DevExpress.XtraReports.UI.XRBinding[] { new DevExpress.XtraReports.UI.XRBinding("Text", null, "Products.OrderDetails.DON_VI_TINH") });
            xrTableCell15.Dpi = 96F;
            xrTableCell15.Font = new System.Drawing.Font("Times New Roman", 9.75F);
            xrTableCell15.Name = "xrTableCell15";
            xrTableCell15.Padding = new DevExpress.XtraPrinting.PaddingInfo(0, 0, 0, 0, 96F);
            xrTableCell15.StylePriority.UseBorderColor = false;
            xrTableCell15.StylePriority.UseBorderDashStyle = false;
            xrTableCell15.StylePriority.UseBorders = false;
            xrTableCell15.StylePriority.UseFont = false;
            xrTableCell15.StylePriority.UsePadding = false;
            xrTableCell15.StylePriority.UseTextAlignment = false;
            xrTableCell15.Text = "xrTableCell15";
            xrTableCell15.TextAlignment = DevExpress.XtraPrinting.TextAlignment.MiddleCenter;
            xrTableCell15.Weight = 0.6455401998397157D;
            // 
            // xrTableCell16
            // 
            xrTableCell16.BorderColor = System.Drawing.Color.Silver;
            xrTableCell16.BorderDashStyle = DevExpress.XtraPrinting.BorderDashStyle.Dot;
            xrTableCell16.Borders = DevExpress.XtraPrinting.BorderSide.None;
            xrTableCell16.DataBindings.AddRange(new DevExpress.XtraReports.UI.XRBinding[] { new DevExpress.XtraReports.UI.XRBinding("Text", null, "Products.OrderDetails.SO_LUONG") });
            xrTableCell16.Dpi = 96F;
            xrTableCell16.Font = new System.Drawing.Font("Times New Roman", 9.75F);
            xrTableCell16.Name = "xrTableCell16";
            xrTableCell16.Padding = new DevExpress.XtraPrinting.PaddingInfo(0, 5, 0, 0, 96F);
            xrTableCell16.StylePriority.UseBorderColor = false;
            xrTableCell16.StylePriority.UseBorderDashStyle = false;
            xrTableCell16.StylePriority.UseBorders = false;
            xrTableCell16.StylePriority.UseFont = false;
            xrTableCell16.StylePriority.UsePadding = false;
            xrTableCell16.StylePriority.UseTextAlignment = false;
            xrTableCell16.Text = "xrTableCell16";
            xrTableCell16.TextAlignment = DevExpress.XtraPrinting.TextAlignment.MiddleCenter;
            xrTableCell16.Weight = 0.7355430166653756D;
            // 
            // xrTableCell17
            // 
            xrTableCell17.BorderColor = System.Drawing.Color.Silver;
            xrTableCell17.BorderDashStyle = DevExpress.XtraPrinting.BorderDashStyle.Dot;
            xrTableCell17.Borders = DevExpress.XtraPrinting.BorderSide.None;
            xrTableCell17.DataBindings.AddRange(new DevExpress.XtraReports.UI.XRBinding[] { new DevExpress.XtraReports.UI.XRBinding("Text", null, "Products.OrderDetails.DON_GIA") });
            xrTableCell17.Dpi = 96F;
            xrTableCell17.Font = new System.Drawing.Font("Times New Roman", 9.75F);
            xrTableCell17.Name = "xrTableCell17";
            xrTableCell17.Padding = new DevExpress.XtraPrinting.PaddingInfo(0, 5, 0, 0, 96F);
            xrTableCell17.StylePriority.UseBorderColor = false;
            xrTableCell17.StylePriority.UseBorderDashStyle = false;
            xrTableCell17.StylePriority.UseBorders = false;
            xrTableCell17.StylePriority.UseFont = false;
            xrTableCell17.StylePriority.UsePadding = false;
            xrTableCell17.StylePriority.UseTextAlignment = false;
            xrTableCell17.Text = "xrTableCell17";
            xrTableCell17.TextAlignment = DevExpress.XtraPrinting.TextAlignment.MiddleRight;
            xrTableCell17.Weight = 0.8162655187914108D;
            // 
            // XRThanhTien
            // 
            XRThanhTien.BorderColor = System.Drawing.Color.Silver;
            XRThanhTien.BorderDashStyle = DevExpress.XtraPrinting.BorderDashStyle.Dot;
            XRThanhTien.Borders = DevExpress.XtraPrinting.BorderSide.None;
            XRThanhTien.DataBindings.AddRange(new DevExpress.XtraReports.UI.XRBinding[] { new DevExpress.XtraReports.UI.XRBinding("Text", null, "Products.OrderDetails.THANH_TIEN") });
            XRThanhTien.Dpi = 96F;
            XRThanhTien.Font = new System.Drawing.Font("Times New Roman", 9.75F);
            XRThanhTien.Multiline = true;
            XRThanhTien.Name = "XRThanhTien";
            XRThanhTien.Padding = new DevExpress.XtraPrinting.PaddingInfo(0, 5, 0, 0, 96F);
            XRThanhTien.StylePriority.UseBorderColor = false;
            XRThanhTien.StylePriority.UseBorderDashStyle = false;
            XRThanhTien.StylePriority.UseBorders = false;
            XRThanhTien.StylePriority.UseFont = false;
            XRThanhTien.StylePriority.UsePadding = false;
            XRThanhTien.StylePriority.UseTextAlignment = false;
            XRThanhTien.Text = "10000000000000\r\n";
            XRThanhTien.TextAlignment = DevExpress.XtraPrinting.TextAlignment.MiddleRight;
            XRThanhTien.Weight = 1.0950867268007551D;
            // 
            // xrTableCell7
            // 
            xrTableCell7.Dpi = 96F;
            xrTableCell7.Font = new System.Drawing.Font("Times New Roman", 9.75F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(163)));
            xrTableCell7.Name = "xrTableCell7";
            xrTableCell7.StylePriority.UseFont = false;
            xrTableCell7.StylePriority.UseTextAlignment = false;
            xrTableCell7.Text = "1";
            xrTableCell7.TextAlignment = DevExpress.XtraPrinting.TextAlignment.MiddleCenter;
            xrTableCell7.Weight = 0.3174738854928291D;
            // 
            // xrLabel92
            // 
            xrLabel92.Dpi = 96F;
            xrLabel92.Font = new System.Drawing.Font("Times New Roman", 9F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(163)));
            xrLabel92.LocationFloat = new DevExpress.Utils.PointFloat(16.76501F, 34F);
            xrLabel92.Name = "xrLabel92";
            xrLabel92.Padding = new DevExpress.XtraPrinting.PaddingInfo(0, 0, 0, 0, 96F);
            xrLabel92.SizeF = new System.Drawing.SizeF(30F, 10F);
            xrLabel92.StylePriority.UseFont = false;
            xrLabel92.StylePriority.UsePadding = false;
            xrLabel92.StylePriority.UseTextAlignment = false;
            xrLabel92.Text = "(No):";
            xrLabel92.TextAlignment = DevExpress.XtraPrinting.TextAlignment.MiddleCenter;
            // 
            // xrLabel7
            // 
            xrLabel7.BorderDashStyle = DevExpress.XtraPrinting.BorderDashStyle.Dot;
            xrLabel7.Borders = DevExpress.XtraPrinting.BorderSide.None;
            xrLabel7.DataBindings.AddRange(new DevExpress.XtraReports.UI.XRBinding[] { new DevExpress.XtraReports.UI.XRBinding("Text", null, "MST_MUA") });
            xrLabel7.Dpi = 96F;
            xrLabel7.Font = new System.Drawing.Font("Times New Roman", 9.75F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, 0);
            xrLabel7.LocationFloat = new DevExpress.Utils.PointFloat(146.55F, 247.5999F);
            xrLabel7.Name = "xrLabel7";
            xrLabel7.Padding = new DevExpress.XtraPrinting.PaddingInfo(1, 0, 0, 0, 96F);
            xrLabel7.SizeF = new System.Drawing.SizeF(475.8009F, 16F);
            xrLabel7.StylePriority.UseBorderDashStyle = false;
            xrLabel7.StylePriority.UseBorders = false;
            xrLabel7.StylePriority.UseFont = false;
            xrLabel7.StylePriority.UsePadding = false;
            xrLabel7.StylePriority.UseTextAlignment = false;
            xrLabel7.Text = "xrLabel7";
            xrLabel7.TextAlignment = DevExpress.XtraPrinting.TextAlignment.MiddleLeft;
            // 
            // xrLine2
            // 
            xrLine2.Dpi = 96F;
            xrLine2.LocationFloat = new DevExpress.Utils.PointFloat(0F, 205.0001F);
            xrLine2.Name = "xrLine2";
            xrLine2.SizeF = new System.Drawing.SizeF(741F, 2F);
            // 
            // ReportHeader1
            // 
            ReportHeader1.Dpi = 96F;
            ReportHeader1.HeightF = 0F;
            ReportHeader1.Name = "ReportHeader1";
            // 
            // lblHoaDonMau
            // 
            lblHoaDonMau.BorderDashStyle = DevExpress.XtraPrinting.BorderDashStyle.Dot;
            lblHoaDonMau.Borders = DevExpress.XtraPrinting.BorderSide.None;
            lblHoaDonMau.Dpi = 96F;
            lblHoaDonMau.Font = new System.Drawing.Font("Times New Roman", 14.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            lblHoaDonMau.LocationFloat = new DevExpress.Utils.PointFloat(0F, 134.4301F);
            lblHoaDonMau.Name = "lblHoaDonMau";
            lblHoaDonMau.Padding = new DevExpress.XtraPrinting.PaddingInfo(0, 0, 0, 0, 96F);
            lblHoaDonMau.SizeF = new System.Drawing.SizeF(156.5275F, 17.40013F);
            lblHoaDonMau.StylePriority.UseBorderDashStyle = false;
            lblHoaDonMau.StylePriority.UseBorders = false;
            lblHoaDonMau.StylePriority.UseFont = false;
            lblHoaDonMau.StylePriority.UsePadding = false;
            lblHoaDonMau.StylePriority.UseTextAlignment = false;
            lblHoaDonMau.Text = "HÓA ĐƠN MẪU";
            lblHoaDonMau.TextAlignment = DevExpress.XtraPrinting.TextAlignment.MiddleCenter;
            // 
            // xrTableCell11
            // 
            xrTableCell11.Dpi = 96F;
            xrTableCell11.Font = new System.Drawing.Font("Times New Roman", 9.75F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(163)));
            xrTableCell11.Name = "xrTableCell11";
            xrTableCell11.StylePriority.UseFont = false;
            xrTableCell11.StylePriority.UseTextAlignment = false;
            xrTableCell11.Text = "5";
            xrTableCell11.TextAlignment = DevExpress.XtraPrinting.TextAlignment.MiddleCenter;
            xrTableCell11.Weight = 0.7271057941057901D;
            // 
            // xrLabel63
            // 
            xrLabel63.Dpi = 96F;
            xrLabel63.Font = new System.Drawing.Font("Times New Roman", 9F, System.Drawing.FontStyle.Italic, System.Drawing.GraphicsUnit.Point, ((byte)(163)));
            xrLabel63.LocationFloat = new DevExpress.Utils.PointFloat(341.3494F, 279.5999F);
            xrLabel63.Name = "xrLabel63";
            xrLabel63.Padding = new DevExpress.XtraPrinting.PaddingInfo(0, 0, 0, 0, 96F);
            xrLabel63.SizeF = new System.Drawing.SizeF(71F, 16F);
            xrLabel63.StylePriority.UseFont = false;
            xrLabel63.StylePriority.UsePadding = false;
            xrLabel63.StylePriority.UseTextAlignment = false;
            xrLabel63.Text = "(Account No):";
            xrLabel63.TextAlignment = DevExpress.XtraPrinting.TextAlignment.MiddleLeft;
            // 
            // xrLabel78
            // 
            xrLabel78.Dpi = 96F;
            xrLabel78.Font = new System.Drawing.Font("Times New Roman", 9.75F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(163)));
            xrLabel78.ForeColor = System.Drawing.Color.FromArgb(((int)(((byte)(54)))), ((int)(((byte)(54)))), ((int)(((byte)(54)))));
            xrLabel78.LocationFloat = new DevExpress.Utils.PointFloat(139.7397F, 32.99988F);
            xrLabel78.Name = "xrLabel78";
            xrLabel78.Padding = new DevExpress.XtraPrinting.PaddingInfo(2, 2, 0, 0, 96F);
            xrLabel78.SizeF = new System.Drawing.SizeF(153F, 16.99988F);
            xrLabel78.StylePriority.UseFont = false;
            xrLabel78.StylePriority.UseForeColor = false;
            xrLabel78.StylePriority.UsePadding = false;
            xrLabel78.StylePriority.UseTextAlignment = false;
            xrLabel78.Text = "Tra cứu Hóa đơn điện tử tại:";
            xrLabel78.TextAlignment = DevExpress.XtraPrinting.TextAlignment.MiddleLeft;
            // 
            // xrLabel61
            // 
            xrLabel61.Dpi = 96F;
            xrLabel61.Font = new System.Drawing.Font("Times New Roman", 9.75F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(163)));
            xrLabel61.LocationFloat = new DevExpress.Utils.PointFloat(3.081772F, 59F);
            xrLabel61.Name = "xrLabel61";
            xrLabel61.Padding = new DevExpress.XtraPrinting.PaddingInfo(0, 0, 0, 0, 96F);
            xrLabel61.SizeF = new System.Drawing.SizeF(44F, 14.51995F);
            xrLabel61.StylePriority.UseFont = false;
            xrLabel61.StylePriority.UsePadding = false;
            xrLabel61.Text = "Email:";
            // 
            // xrTableCell3
            // 
            xrTableCell3.Borders = DevExpress.XtraPrinting.BorderSide.Top;
            xrTableCell3.Dpi = 96F;
            xrTableCell3.Font = new System.Drawing.Font("Times New Roman", 9.75F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(163)));
            xrTableCell3.Name = "xrTableCell3";
            xrTableCell3.StylePriority.UseBorders = false;
            xrTableCell3.StylePriority.UseFont = false;
            xrTableCell3.StylePriority.UseTextAlignment = false;
            xrTableCell3.Text = "Đơn vị tính";
            xrTableCell3.TextAlignment = DevExpress.XtraPrinting.TextAlignment.MiddleCenter;
            xrTableCell3.Weight = 0.5750286193750421D;
            // 
            // xrLabel114
            // 
            xrLabel114.Dpi = 96F;
            xrLabel114.Font = new System.Drawing.Font("Times New Roman", 9F, System.Drawing.FontStyle.Italic, System.Drawing.GraphicsUnit.Point, ((byte)(163)));
            xrLabel114.LocationFloat = new DevExpress.Utils.PointFloat(276.0663F, 0F);
            xrLabel114.Name = "xrLabel114";
            xrLabel114.Padding = new DevExpress.XtraPrinting.PaddingInfo(2, 2, 0, 0, 96F);
            xrLabel114.SizeF = new System.Drawing.SizeF(62F, 15F);
            xrLabel114.StylePriority.UseFont = false;
            xrLabel114.StylePriority.UsePadding = false;
            xrLabel114.StylePriority.UseTextAlignment = false;
            xrLabel114.Text = "(Converter)";
            xrLabel114.TextAlignment = DevExpress.XtraPrinting.TextAlignment.MiddleLeft;
            // 
            // xrLabel20
            // 
            xrLabel20.Dpi = 96F;
            xrLabel20.Font = new System.Drawing.Font("Times New Roman", 9F, System.Drawing.FontStyle.Italic, System.Drawing.GraphicsUnit.Point, ((byte)(163)));
            xrLabel20.LocationFloat = new DevExpress.Utils.PointFloat(55.56792F, 231.5999F);
            xrLabel20.Name = "xrLabel20";
            xrLabel20.Padding = new DevExpress.XtraPrinting.PaddingInfo(0, 0, 0, 0, 96F);
            xrLabel20.SizeF = new System.Drawing.SizeF(58F, 16F);
            xrLabel20.StylePriority.UseFont = false;
            xrLabel20.StylePriority.UsePadding = false;
            xrLabel20.StylePriority.UseTextAlignment = false;
            xrLabel20.Text = "(Co. name):";
            xrLabel20.TextAlignment = DevExpress.XtraPrinting.TextAlignment.MiddleLeft;
            // 
            // xrLabel26
            // 
            xrLabel26.Dpi = 96F;
            xrLabel26.Font = new System.Drawing.Font("Times New Roman", 9.75F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(163)));
            xrLabel26.LocationFloat = new DevExpress.Utils.PointFloat(14.55F, 263.5999F);
            xrLabel26.Name = "xrLabel26";
            xrLabel26.Padding = new DevExpress.XtraPrinting.PaddingInfo(0, 0, 0, 0, 96F);
            xrLabel26.SizeF = new System.Drawing.SizeF(39F, 16F);
            xrLabel26.StylePriority.UseFont = false;
            xrLabel26.StylePriority.UsePadding = false;
            xrLabel26.StylePriority.UseTextAlignment = false;
            xrLabel26.Text = "Địa chỉ";
            xrLabel26.TextAlignment = DevExpress.XtraPrinting.TextAlignment.MiddleLeft;
            // 
            // xrLabel109
            // 
            xrLabel109.Dpi = 96F;
            xrLabel109.Font = new System.Drawing.Font("Times New Roman", 9.75F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(163)));
            xrLabel109.LocationFloat = new DevExpress.Utils.PointFloat(51.89731F, 1.5F);
            xrLabel109.Name = "xrLabel109";
            xrLabel109.Padding = new DevExpress.XtraPrinting.PaddingInfo(2, 2, 0, 0, 96F);
            xrLabel109.SizeF = new System.Drawing.SizeF(71.0676F, 19F);
            xrLabel109.StylePriority.UseFont = false;
            xrLabel109.StylePriority.UseTextAlignment = false;
            xrLabel109.Text = "Tổng cộng:";
            xrLabel109.TextAlignment = DevExpress.XtraPrinting.TextAlignment.MiddleLeft;
            // 
            // Detail
            // 
            Detail.Dpi = 96F;
            Detail.HeightF = 0F;
            Detail.KeepTogether = true;
            Detail.KeepTogetherWithDetailReports = true;
            Detail.LockedInUserDesigner = true;
            Detail.Name = "Detail";
            Detail.Padding = new DevExpress.XtraPrinting.PaddingInfo(0, 0, 0, 0, 96F);
            Detail.PageBreak = DevExpress.XtraReports.UI.PageBreak.BeforeBand;
            Detail.TextAlignment = DevExpress.XtraPrinting.TextAlignment.TopLeft;
            // 
            // xrLabel82
            // 
            xrLabel82.Dpi = 96F;
            xrLabel82.Font = new System.Drawing.Font("Times New Roman", 12F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(163)));
            xrLabel82.LocationFloat = new DevExpress.Utils.PointFloat(0F, 2.320007F);
            xrLabel82.Name = "xrLabel82";
            xrLabel82.Padding = new DevExpress.XtraPrinting.PaddingInfo(0, 0, 0, 0, 96F);
            xrLabel82.SizeF = new System.Drawing.SizeF(268.3456F, 17F);
            xrLabel82.StylePriority.UseFont = false;
            xrLabel82.StylePriority.UsePadding = false;
            xrLabel82.StylePriority.UseTextAlignment = false;
            xrLabel82.Text = "HÓA ĐƠN BÁN HÀNG";
            xrLabel82.TextAlignment = DevExpress.XtraPrinting.TextAlignment.BottomCenter;
            // 
            // xrCrossBandBox1
            // 
            xrCrossBandBox1.BorderWidth = 1F;
            xrCrossBandBox1.Dpi = 96F;
            xrCrossBandBox1.EndBand = subBand1;
            xrCrossBandBox1.EndPointFloat = new DevExpress.Utils.PointFloat(0F, 13.29999F);
            xrCrossBandBox1.LocationFloat = new DevExpress.Utils.PointFloat(0F, 20.67999F);
            xrCrossBandBox1.Name = "xrCrossBandBox1";
            xrCrossBandBox1.StartBand = PageHeader;
            xrCrossBandBox1.StartPointFloat = new DevExpress.Utils.PointFloat(0F, 20.67999F);
            xrCrossBandBox1.WidthF = 742F;
            // 
            // subBand1
            // 
            subBand1.Controls.AddRange(new DevExpress.XtraReports.UI.XRControl[] { xrLabel27, lblLinkTraCuu, lblMaXacThuc, xrLabel78, lblXuatBoiPM, xrLabel79 });
            subBand1.Dpi = 96F;
            subBand1.HeightF = 51.14999F;
            subBand1.Name = "subBand1";
            // 
            // xrLabel27
            // 
            xrLabel27.Dpi = 96F;
            xrLabel27.Font = new System.Drawing.Font("Times New Roman", 9.75F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(163)));
            xrLabel27.LocationFloat = new DevExpress.Utils.PointFloat(441.7396F, 32.99988F);
            xrLabel27.Name = "xrLabel27";
            xrLabel27.Padding = new DevExpress.XtraPrinting.PaddingInfo(2, 2, 0, 0, 96F);
            xrLabel27.SizeF = new System.Drawing.SizeF(65F, 17F);
            xrLabel27.StylePriority.UseFont = false;
            xrLabel27.StylePriority.UsePadding = false;
            xrLabel27.StylePriority.UseTextAlignment = false;
            xrLabel27.Text = "Mã tra cứu:";
            xrLabel27.TextAlignment = DevExpress.XtraPrinting.TextAlignment.MiddleLeft;
            // 
            // lblLinkTraCuu
            // 
            lblLinkTraCuu.Dpi = 96F;
            lblLinkTraCuu.Font = new System.Drawing.Font("Times New Roman", 9.75F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(163)));
            lblLinkTraCuu.LocationFloat = new DevExpress.Utils.PointFloat(292.7397F, 32.99988F);
            lblLinkTraCuu.Name = "lblLinkTraCuu";
            lblLinkTraCuu.Padding = new DevExpress.XtraPrinting.PaddingInfo(2, 2, 0, 0, 96F);
            lblLinkTraCuu.SizeF = new System.Drawing.SizeF(149F, 17F);
            lblLinkTraCuu.StylePriority.UseFont = false;
            lblLinkTraCuu.StylePriority.UseTextAlignment = false;
            lblLinkTraCuu.Text = "http://lookup.example.";
            lblLinkTraCuu.TextAlignment = DevExpress.XtraPrinting.TextAlignment.MiddleLeft;
            // 
            // lblMaXacThuc
            // 
            lblMaXacThuc.DataBindings.AddRange(new DevExpress.XtraReports.UI.XRBinding[] { new DevExpress.XtraReports.UI.XRBinding("Text", null, "MA_XACTHUC") });
            lblMaXacThuc.Dpi = 96F;
            lblMaXacThuc.Font = new System.Drawing.Font("Times New Roman", 9.75F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(163)));
            lblMaXacThuc.LocationFloat = new DevExpress.Utils.PointFloat(506.7396F, 32.99988F);
            lblMaXacThuc.Name = "lblMaXacThuc";
            lblMaXacThuc.Padding = new DevExpress.XtraPrinting.PaddingInfo(2, 2, 0, 0, 96F);
            lblMaXacThuc.SizeF = new System.Drawing.SizeF(213.7822F, 17F);
            lblMaXacThuc.StylePriority.UseFont = false;
            lblMaXacThuc.StylePriority.UseTextAlignment = false;
            lblMaXacThuc.TextAlignment = DevExpress.XtraPrinting.TextAlignment.MiddleLeft;
            // 
            // lblXuatBoiPM
            // 
            lblXuatBoiPM.Dpi = 96F;
            lblXuatBoiPM.Font = new System.Drawing.Font("Times New Roman", 9.75F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(163)));
            lblXuatBoiPM.ForeColor = System.Drawing.Color.FromArgb(((int)(((byte)(54)))), ((int)(((byte)(54)))), ((int)(((byte)(54)))));
            lblXuatBoiPM.LocationFloat = new DevExpress.Utils.PointFloat(21.52185F, 16F);
            lblXuatBoiPM.Name = "lblXuatBoiPM";
            lblXuatBoiPM.NavigateUrl = "https://portal.example/";
            lblXuatBoiPM.Padding = new DevExpress.XtraPrinting.PaddingInfo(2, 2, 0, 0, 96F);
            lblXuatBoiPM.SizeF = new System.Drawing.SizeF(699.9563F, 16.99988F);
            lblXuatBoiPM.StylePriority.UseFont = false;
            lblXuatBoiPM.StylePriority.UseForeColor = false;
            lblXuatBoiPM.StylePriority.UseTextAlignment = false;
            lblXuatBoiPM.Text = "(Xuất bởi phần mềm IXVILIA-iHOADON, Công ty cổ phần công nghệ tin học IXVILIA Việt Nam, M" +
    "ST: 0100000000- 19000000/19000001)";
            lblXuatBoiPM.TextAlignment = DevExpress.XtraPrinting.TextAlignment.MiddleCenter;
            // 
            // xrLabel79
            // 
            xrLabel79.Dpi = 96F;
            xrLabel79.Font = new System.Drawing.Font("Times New Roman", 9F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(163)));
            xrLabel79.LocationFloat = new DevExpress.Utils.PointFloat(4.078003F, 0F);
            xrLabel79.Name = "xrLabel79";
            xrLabel79.Padding = new DevExpress.XtraPrinting.PaddingInfo(2, 2, 0, 0, 96F);
            xrLabel79.SizeF = new System.Drawing.SizeF(735.6245F, 10F);
            xrLabel79.StylePriority.UseFont = false;
            xrLabel79.StylePriority.UseTextAlignment = false;
            xrLabel79.Text = "(Cần kiểm tra, đối chiếu khi lập, giao dịch hóa đơn)";
            xrLabel79.TextAlignment = DevExpress.XtraPrinting.TextAlignment.MiddleCenter;
            // 
            // PageHeader
            // 
            PageHeader.BorderColor = System.Drawing.Color.Black;
            PageHeader.BorderDashStyle = DevExpress.XtraPrinting.BorderDashStyle.Solid;
            PageHeader.Controls.AddRange(new DevExpress.XtraReports.UI.XRControl[] { lblTiepTrangTruoc, xrPageInfo1, pnTrangThaiHoaDon, xrLabel23, xrLabel24, xrLabel25, xrLabel26, xrLabel28, xrLabel29, xrLabel55, xrLabel56, xrLabel57, xrLabel58, xrLabel59, xrLabel19, xrLabel20, xrLabel21, xrLabel22, xrLabel54, xrLabel63, xrLabel7, xrPanel2, xrPanel3, xrLabel42, xrPanel4, xrBarCode, xrTable1, xrLine2, xrLine1 });
            PageHeader.Dpi = 96F;
            PageHeader.HeightF = 386F;
            PageHeader.Name = "PageHeader";
            PageHeader.StylePriority.UseBorderColor = false;
            PageHeader.StylePriority.UseBorderDashStyle = false;
            PageHeader.StylePriority.UseTextAlignment = false;
            // 
            // lblTiepTrangTruoc
            // 
            lblTiepTrangTruoc.Dpi = 96F;
            lblTiepTrangTruoc.Font = new System.Drawing.Font("Times New Roman", 9.75F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(163)));
            lblTiepTrangTruoc.LocationFloat = new DevExpress.Utils.PointFloat(12.5F, 127.3201F);
            lblTiepTrangTruoc.Name = "lblTiepTrangTruoc";
            lblTiepTrangTruoc.Padding = new DevExpress.XtraPrinting.PaddingInfo(0, 0, 0, 0, 96F);
            lblTiepTrangTruoc.SizeF = new System.Drawing.SizeF(113.4062F, 16F);
            lblTiepTrangTruoc.StylePriority.UseFont = false;
            lblTiepTrangTruoc.StylePriority.UsePadding = false;
            lblTiepTrangTruoc.StylePriority.UseTextAlignment = false;
            lblTiepTrangTruoc.Text = "tiep theo trang truoc -";
            lblTiepTrangTruoc.TextAlignment = DevExpress.XtraPrinting.TextAlignment.MiddleLeft;
            lblTiepTrangTruoc.Visible = false;
            // 
            // xrPageInfo1
            // 
            xrPageInfo1.Dpi = 96F;
            xrPageInfo1.Font = new System.Drawing.Font("Times New Roman", 9F, System.Drawing.FontStyle.Italic, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            xrPageInfo1.Format = " trang {0}/{1}";
            xrPageInfo1.LocationFloat = new DevExpress.Utils.PointFloat(125.9062F, 127.3201F);
            xrPageInfo1.Name = "xrPageInfo1";
            xrPageInfo1.Padding = new DevExpress.XtraPrinting.PaddingInfo(2, 2, 0, 1, 96F);
            xrPageInfo1.SizeF = new System.Drawing.SizeF(67F, 15.99997F);
            xrPageInfo1.StylePriority.UseFont = false;
            xrPageInfo1.StylePriority.UsePadding = false;
            xrPageInfo1.StylePriority.UseTextAlignment = false;
            xrPageInfo1.TextAlignment = DevExpress.XtraPrinting.TextAlignment.MiddleLeft;
            // 
            // pnTrangThaiHoaDon
            // 
            pnTrangThaiHoaDon.Controls.AddRange(new DevExpress.XtraReports.UI.XRControl[] { pcTrangThaiHoaDon, lblTrangThaiHoaDon });
            pnTrangThaiHoaDon.Dpi = 96F;
            pnTrangThaiHoaDon.LocationFloat = new DevExpress.Utils.PointFloat(532.4864F, 177.3201F);
            pnTrangThaiHoaDon.Name = "pnTrangThaiHoaDon";
            pnTrangThaiHoaDon.SizeF = new System.Drawing.SizeF(175.166F, 38.4001F);
            pnTrangThaiHoaDon.Visible = false;
            // 
            // pcTrangThaiHoaDon
            // 
            pcTrangThaiHoaDon.Dpi = 96F;
            pcTrangThaiHoaDon.Image = ((System.Drawing.Image)(resources.GetObject("pcTrangThaiHoaDon.Image")));
            pcTrangThaiHoaDon.LocationFloat = new DevExpress.Utils.PointFloat(2.714844F, 0F);
            pcTrangThaiHoaDon.Name = "pcTrangThaiHoaDon";
            pcTrangThaiHoaDon.SizeF = new System.Drawing.SizeF(49.74042F, 38.39995F);
            pcTrangThaiHoaDon.Sizing = DevExpress.XtraPrinting.ImageSizeMode.Squeeze;
            // 
            // lblTrangThaiHoaDon
            // 
            lblTrangThaiHoaDon.DataBindings.AddRange(new DevExpress.XtraReports.UI.XRBinding[] { new DevExpress.XtraReports.UI.XRBinding("Text", null, "TRANG_THAI_HOA_DON") });
            lblTrangThaiHoaDon.Dpi = 96F;
            lblTrangThaiHoaDon.Font = new System.Drawing.Font("Times New Roman", 9.75F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(163)));
            lblTrangThaiHoaDon.ForeColor = System.Drawing.Color.Red;
            lblTrangThaiHoaDon.LocationFloat = new DevExpress.Utils.PointFloat(52.45532F, 13.40009F);
            lblTrangThaiHoaDon.Name = "lblTrangThaiHoaDon";
            lblTrangThaiHoaDon.Padding = new DevExpress.XtraPrinting.PaddingInfo(3, 0, 0, 0, 96F);
            lblTrangThaiHoaDon.SizeF = new System.Drawing.SizeF(122.7103F, 16F);
            lblTrangThaiHoaDon.StylePriority.UseFont = false;
            lblTrangThaiHoaDon.StylePriority.UseForeColor = false;
            lblTrangThaiHoaDon.StylePriority.UsePadding = false;
            lblTrangThaiHoaDon.StylePriority.UseTextAlignment = false;
            lblTrangThaiHoaDon.TextAlignment = DevExpress.XtraPrinting.TextAlignment.MiddleLeft;
            // 
            // xrLabel23
            // 
            xrLabel23.Dpi = 96F;
            xrLabel23.Font = new System.Drawing.Font("Times New Roman", 9.75F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(163)));
            xrLabel23.LocationFloat = new DevExpress.Utils.PointFloat(14.55F, 215.5999F);
            xrLabel23.Name = "xrLabel23";
            xrLabel23.Padding = new DevExpress.XtraPrinting.PaddingInfo(0, 0, 0, 0, 96F);
            xrLabel23.SizeF = new System.Drawing.SizeF(91F, 16F);
            xrLabel23.StylePriority.UseFont = false;
            xrLabel23.StylePriority.UsePadding = false;
            xrLabel23.StylePriority.UseTextAlignment = false;
            xrLabel23.Text = "Tên người mua";
            xrLabel23.TextAlignment = DevExpress.XtraPrinting.TextAlignment.MiddleLeft;
            // 
            // xrLabel24
            // 
            xrLabel24.Dpi = 96F;
            xrLabel24.Font = new System.Drawing.Font("Times New Roman", 9.75F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(163)));
            xrLabel24.LocationFloat = new DevExpress.Utils.PointFloat(14.55F, 231.5999F);
            xrLabel24.Name = "xrLabel24";
            xrLabel24.Padding = new DevExpress.XtraPrinting.PaddingInfo(0, 0, 0, 0, 96F);
            xrLabel24.SizeF = new System.Drawing.SizeF(41.01792F, 16F);
            xrLabel24.StylePriority.UseFont = false;
            xrLabel24.StylePriority.UsePadding = false;
            xrLabel24.StylePriority.UseTextAlignment = false;
            xrLabel24.Text = "Đơn vị";
            xrLabel24.TextAlignment = DevExpress.XtraPrinting.TextAlignment.MiddleLeft;
            // 
            // xrLabel25
            // 
            xrLabel25.Dpi = 96F;
            xrLabel25.Font = new System.Drawing.Font("Times New Roman", 9.75F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(163)));
            xrLabel25.LocationFloat = new DevExpress.Utils.PointFloat(14.55F, 247.5999F);
            xrLabel25.Name = "xrLabel25";
            xrLabel25.Padding = new DevExpress.XtraPrinting.PaddingInfo(0, 0, 0, 0, 96F);
            xrLabel25.SizeF = new System.Drawing.SizeF(66.54453F, 16F);
            xrLabel25.StylePriority.UseFont = false;
            xrLabel25.StylePriority.UsePadding = false;
            xrLabel25.StylePriority.UseTextAlignment = false;
            xrLabel25.Text = "Mã số thuế";
            xrLabel25.TextAlignment = DevExpress.XtraPrinting.TextAlignment.MiddleLeft;
            // 
            // xrLabel28
            // 
            xrLabel28.Dpi = 96F;
            xrLabel28.Font = new System.Drawing.Font("Times New Roman", 9.75F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(163)));
            xrLabel28.LocationFloat = new DevExpress.Utils.PointFloat(15.58177F, 279.5999F);
            xrLabel28.Name = "xrLabel28";
            xrLabel28.Padding = new DevExpress.XtraPrinting.PaddingInfo(0, 0, 0, 0, 96F);
            xrLabel28.SizeF = new System.Drawing.SizeF(117F, 16F);
            xrLabel28.StylePriority.UseFont = false;
            xrLabel28.StylePriority.UsePadding = false;
            xrLabel28.StylePriority.UseTextAlignment = false;
            xrLabel28.Text = "Hình thức thanh toán";
            xrLabel28.TextAlignment = DevExpress.XtraPrinting.TextAlignment.MiddleLeft;
            // 
            // xrLabel29
            // 
            xrLabel29.Dpi = 96F;
            xrLabel29.Font = new System.Drawing.Font("Times New Roman", 9.75F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(163)));
            xrLabel29.LocationFloat = new DevExpress.Utils.PointFloat(271.8273F, 279.5999F);
            xrLabel29.Name = "xrLabel29";
            xrLabel29.Padding = new DevExpress.XtraPrinting.PaddingInfo(0, 0, 0, 0, 96F);
            xrLabel29.SizeF = new System.Drawing.SizeF(69.52205F, 16F);
            xrLabel29.StylePriority.UseFont = false;
            xrLabel29.StylePriority.UsePadding = false;
            xrLabel29.StylePriority.UseTextAlignment = false;
            xrLabel29.Text = "Số tài khoản";
            xrLabel29.TextAlignment = DevExpress.XtraPrinting.TextAlignment.MiddleLeft;
            // 
            // xrLabel55
            // 
            xrLabel55.BorderDashStyle = DevExpress.XtraPrinting.BorderDashStyle.Dot;
            xrLabel55.Borders = DevExpress.XtraPrinting.BorderSide.None;
            xrLabel55.DataBindings.AddRange(new DevExpress.XtraReports.UI.XRBinding[] { new DevExpress.XtraReports.UI.XRBinding("Text", null, "DIA_CHI_MUA") });
            xrLabel55.Dpi = 96F;
            xrLabel55.Font = new System.Drawing.Font("Times New Roman", 9.75F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(163)));
            xrLabel55.LocationFloat = new DevExpress.Utils.PointFloat(146.55F, 263.5999F);
            xrLabel55.Name = "xrLabel55";
            xrLabel55.Padding = new DevExpress.XtraPrinting.PaddingInfo(1, 0, 0, 0, 96F);
            xrLabel55.SizeF = new System.Drawing.SizeF(475.8009F, 16F);
            xrLabel55.StylePriority.UseBorderDashStyle = false;
            xrLabel55.StylePriority.UseBorders = false;
            xrLabel55.StylePriority.UseFont = false;
            xrLabel55.StylePriority.UsePadding = false;
            xrLabel55.StylePriority.UseTextAlignment = false;
            xrLabel55.Text = "xrLabel55";
            xrLabel55.TextAlignment = DevExpress.XtraPrinting.TextAlignment.MiddleLeft;
            // 
            // xrLabel56
            // 
            xrLabel56.BorderDashStyle = DevExpress.XtraPrinting.BorderDashStyle.Dot;
            xrLabel56.Borders = DevExpress.XtraPrinting.BorderSide.None;
            xrLabel56.DataBindings.AddRange(new DevExpress.XtraReports.UI.XRBinding[] { new DevExpress.XtraReports.UI.XRBinding("Text", null, "TAI_KHOAN_MUA") });
            xrLabel56.Dpi = 96F;
            xrLabel56.Font = new System.Drawing.Font("Times New Roman", 9.75F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(163)));
            xrLabel56.LocationFloat = new DevExpress.Utils.PointFloat(412.3494F, 279.5999F);
            xrLabel56.Name = "xrLabel56";
            xrLabel56.Padding = new DevExpress.XtraPrinting.PaddingInfo(1, 0, 0, 0, 96F);
            xrLabel56.SizeF = new System.Drawing.SizeF(210.0015F, 16F);
            xrLabel56.StylePriority.UseBorderDashStyle = false;
            xrLabel56.StylePriority.UseBorders = false;
            xrLabel56.StylePriority.UseFont = false;
            xrLabel56.StylePriority.UsePadding = false;
            xrLabel56.StylePriority.UseTextAlignment = false;
            xrLabel56.Text = "xrLabel56";
            xrLabel56.TextAlignment = DevExpress.XtraPrinting.TextAlignment.MiddleLeft;
            // 
            // xrLabel57
            // 
            xrLabel57.BorderDashStyle = DevExpress.XtraPrinting.BorderDashStyle.Dot;
            xrLabel57.Borders = DevExpress.XtraPrinting.BorderSide.None;
            xrLabel57.DataBindings.AddRange(new DevExpress.XtraReports.UI.XRBinding[] { new DevExpress.XtraReports.UI.XRBinding("Text", null, "TEN_DV_MUA") });
            xrLabel57.Dpi = 96F;
            xrLabel57.Font = new System.Drawing.Font("Times New Roman", 9.75F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(163)));
            xrLabel57.LocationFloat = new DevExpress.Utils.PointFloat(146.55F, 231.5999F);
            xrLabel57.Name = "xrLabel57";
            xrLabel57.Padding = new DevExpress.XtraPrinting.PaddingInfo(0, 0, 0, 0, 96F);
            xrLabel57.SizeF = new System.Drawing.SizeF(475.8009F, 16F);
            xrLabel57.StylePriority.UseBorderDashStyle = false;
            xrLabel57.StylePriority.UseBorders = false;
            xrLabel57.StylePriority.UseFont = false;
            xrLabel57.StylePriority.UsePadding = false;
            xrLabel57.StylePriority.UseTextAlignment = false;
            xrLabel57.Text = "xrLabel57";
            xrLabel57.TextAlignment = DevExpress.XtraPrinting.TextAlignment.MiddleLeft;
            // 
            // xrLabel58
            // 
            xrLabel58.BorderDashStyle = DevExpress.XtraPrinting.BorderDashStyle.Dot;
            xrLabel58.Borders = DevExpress.XtraPrinting.BorderSide.None;
            xrLabel58.DataBindings.AddRange(new DevExpress.XtraReports.UI.XRBinding[] { new DevExpress.XtraReports.UI.XRBinding("Text", null, "TEN_NGUOI_MUA") });
            xrLabel58.Dpi = 96F;
            xrLabel58.Font = new System.Drawing.Font("Times New Roman", 9.75F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(163)));
            xrLabel58.LocationFloat = new DevExpress.Utils.PointFloat(146.55F, 215.5999F);
            xrLabel58.Name = "xrLabel58";
            xrLabel58.Padding = new DevExpress.XtraPrinting.PaddingInfo(1, 0, 0, 3, 96F);
            xrLabel58.SizeF = new System.Drawing.SizeF(475.8009F, 16F);
            xrLabel58.StylePriority.UseBorderDashStyle = false;
            xrLabel58.StylePriority.UseBorders = false;
            xrLabel58.StylePriority.UseFont = false;
            xrLabel58.StylePriority.UsePadding = false;
            xrLabel58.StylePriority.UseTextAlignment = false;
            xrLabel58.Text = "xrLabel58";
            xrLabel58.TextAlignment = DevExpress.XtraPrinting.TextAlignment.BottomLeft;
            // 
            // xrLabel59
            // 
            xrLabel59.BorderDashStyle = DevExpress.XtraPrinting.BorderDashStyle.Dot;
            xrLabel59.Borders = DevExpress.XtraPrinting.BorderSide.None;
            xrLabel59.DataBindings.AddRange(new DevExpress.XtraReports.UI.XRBinding[] { new DevExpress.XtraReports.UI.XRBinding("Text", null, "HINH_THUC_TT") });
            xrLabel59.Dpi = 96F;
            xrLabel59.Font = new System.Drawing.Font("Times New Roman", 9.75F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(163)));
            xrLabel59.LocationFloat = new DevExpress.Utils.PointFloat(206.9312F, 279.5999F);
            xrLabel59.Name = "xrLabel59";
            xrLabel59.Padding = new DevExpress.XtraPrinting.PaddingInfo(0, 0, 0, 0, 96F);
            xrLabel59.SizeF = new System.Drawing.SizeF(64.89609F, 16F);
            xrLabel59.StylePriority.UseBorderDashStyle = false;
            xrLabel59.StylePriority.UseBorders = false;
            xrLabel59.StylePriority.UseFont = false;
            xrLabel59.StylePriority.UsePadding = false;
            xrLabel59.StylePriority.UseTextAlignment = false;
            xrLabel59.Text = "xrLabel59";
            xrLabel59.TextAlignment = DevExpress.XtraPrinting.TextAlignment.MiddleLeft;
            // 
            // xrLabel19
            // 
            xrLabel19.Dpi = 96F;
            xrLabel19.Font = new System.Drawing.Font("Times New Roman", 9F, System.Drawing.FontStyle.Italic, System.Drawing.GraphicsUnit.Point, ((byte)(163)));
            xrLabel19.LocationFloat = new DevExpress.Utils.PointFloat(105.55F, 215.5999F);
            xrLabel19.Name = "xrLabel19";
            xrLabel19.Padding = new DevExpress.XtraPrinting.PaddingInfo(0, 0, 0, 0, 96F);
            xrLabel19.SizeF = new System.Drawing.SizeF(41F, 16F);
            xrLabel19.StylePriority.UseFont = false;
            xrLabel19.StylePriority.UsePadding = false;
            xrLabel19.StylePriority.UseTextAlignment = false;
            xrLabel19.Text = "(Buyer):";
            xrLabel19.TextAlignment = DevExpress.XtraPrinting.TextAlignment.MiddleLeft;
            // 
            // xrLabel21
            // 
            xrLabel21.Dpi = 96F;
            xrLabel21.Font = new System.Drawing.Font("Times New Roman", 9F, System.Drawing.FontStyle.Italic, System.Drawing.GraphicsUnit.Point, ((byte)(163)));
            xrLabel21.LocationFloat = new DevExpress.Utils.PointFloat(81.09454F, 247.5999F);
            xrLabel21.Name = "xrLabel21";
            xrLabel21.Padding = new DevExpress.XtraPrinting.PaddingInfo(0, 0, 0, 0, 96F);
            xrLabel21.SizeF = new System.Drawing.SizeF(65.45547F, 16F);
            xrLabel21.StylePriority.UseFont = false;
            xrLabel21.StylePriority.UsePadding = false;
            xrLabel21.StylePriority.UseTextAlignment = false;
            xrLabel21.Text = "(Tax Code):";
            xrLabel21.TextAlignment = DevExpress.XtraPrinting.TextAlignment.MiddleLeft;
            // 
            // xrLabel22
            // 
            xrLabel22.Dpi = 96F;
            xrLabel22.Font = new System.Drawing.Font("Times New Roman", 9F, System.Drawing.FontStyle.Italic, System.Drawing.GraphicsUnit.Point, ((byte)(163)));
            xrLabel22.LocationFloat = new DevExpress.Utils.PointFloat(53.55F, 263.5999F);
            xrLabel22.Name = "xrLabel22";
            xrLabel22.Padding = new DevExpress.XtraPrinting.PaddingInfo(0, 0, 0, 0, 96F);
            xrLabel22.SizeF = new System.Drawing.SizeF(52F, 16F);
            xrLabel22.StylePriority.UseFont = false;
            xrLabel22.StylePriority.UsePadding = false;
            xrLabel22.StylePriority.UseTextAlignment = false;
            xrLabel22.Text = "(Address):";
            xrLabel22.TextAlignment = DevExpress.XtraPrinting.TextAlignment.MiddleLeft;
            // 
            // xrLabel54
            // 
            xrLabel54.Dpi = 96F;
            xrLabel54.Font = new System.Drawing.Font("Times New Roman", 9F, System.Drawing.FontStyle.Italic, System.Drawing.GraphicsUnit.Point, ((byte)(163)));
            xrLabel54.LocationFloat = new DevExpress.Utils.PointFloat(132.5818F, 279.5999F);
            xrLabel54.Name = "xrLabel54";
            xrLabel54.Padding = new DevExpress.XtraPrinting.PaddingInfo(0, 0, 0, 0, 96F);
            xrLabel54.SizeF = new System.Drawing.SizeF(74.34946F, 16F);
            xrLabel54.StylePriority.UseFont = false;
            xrLabel54.StylePriority.UsePadding = false;
            xrLabel54.StylePriority.UseTextAlignment = false;
            xrLabel54.Text = "(Pay. method):";
            xrLabel54.TextAlignment = DevExpress.XtraPrinting.TextAlignment.MiddleLeft;
            // 
            // xrPanel2
            // 
            xrPanel2.Controls.AddRange(new DevExpress.XtraReports.UI.XRControl[] { xrLabel86, xrLabel92, xrLabel2, xrLabel49, xrLabel48, xrLabel47, xrLabel10, xrLabel11, xrLabel12 });
            xrPanel2.Dpi = 96F;
            xrPanel2.LocationFloat = new DevExpress.Utils.PointFloat(532.4864F, 126.3201F);
            xrPanel2.Name = "xrPanel2";
            xrPanel2.SizeF = new System.Drawing.SizeF(193.365F, 54.83214F);
            // 
            // xrLabel86
            // 
            xrLabel86.Dpi = 96F;
            xrLabel86.Font = new System.Drawing.Font("Times New Roman", 9F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(163)));
            xrLabel86.LocationFloat = new DevExpress.Utils.PointFloat(43F, 0F);
            xrLabel86.Name = "xrLabel86";
            xrLabel86.Padding = new DevExpress.XtraPrinting.PaddingInfo(0, 0, 0, 0, 96F);
            xrLabel86.SizeF = new System.Drawing.SizeF(56F, 16F);
            xrLabel86.StylePriority.UseFont = false;
            xrLabel86.StylePriority.UsePadding = false;
            xrLabel86.StylePriority.UseTextAlignment = false;
            xrLabel86.Text = "(Form No): ";
            xrLabel86.TextAlignment = DevExpress.XtraPrinting.TextAlignment.BottomLeft;
            // 
            // xrLabel2
            // 
            xrLabel2.Dpi = 96F;
            xrLabel2.Font = new System.Drawing.Font("Times New Roman", 9F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(163)));
            xrLabel2.LocationFloat = new DevExpress.Utils.PointFloat(46F, 16.32001F);
            xrLabel2.Name = "xrLabel2";
            xrLabel2.Padding = new DevExpress.XtraPrinting.PaddingInfo(0, 0, 0, 0, 96F);
            xrLabel2.SizeF = new System.Drawing.SizeF(40F, 16F);
            xrLabel2.StylePriority.UseFont = false;
            xrLabel2.StylePriority.UsePadding = false;
            xrLabel2.StylePriority.UseTextAlignment = false;
            xrLabel2.Text = "(Serial):";
            xrLabel2.TextAlignment = DevExpress.XtraPrinting.TextAlignment.MiddleRight;
            // 
            // xrLabel49
            // 
            xrLabel49.DataBindings.AddRange(new DevExpress.XtraReports.UI.XRBinding[] { new DevExpress.XtraReports.UI.XRBinding("Text", null, "SO_HD") });
            xrLabel49.Dpi = 96F;
            xrLabel49.Font = new System.Drawing.Font("Times New Roman", 14.25F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(163)));
            xrLabel49.ForeColor = System.Drawing.Color.Red;
            xrLabel49.LocationFloat = new DevExpress.Utils.PointFloat(99F, 32.39996F);
            xrLabel49.Name = "xrLabel49";
            xrLabel49.Padding = new DevExpress.XtraPrinting.PaddingInfo(1, 0, 0, 0, 96F);
            xrLabel49.SizeF = new System.Drawing.SizeF(92.1969F, 19.60004F);
            xrLabel49.StylePriority.UseFont = false;
            xrLabel49.StylePriority.UseForeColor = false;
            xrLabel49.StylePriority.UsePadding = false;
            xrLabel49.Text = "xrLabel49";
            // 
            // xrLabel48
            // 
            xrLabel48.DataBindings.AddRange(new DevExpress.XtraReports.UI.XRBinding[] { new DevExpress.XtraReports.UI.XRBinding("Text", null, "KY_HIEU_HD") });
            xrLabel48.Dpi = 96F;
            xrLabel48.Font = new System.Drawing.Font("Times New Roman", 9.75F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(163)));
            xrLabel48.LocationFloat = new DevExpress.Utils.PointFloat(99F, 16.32004F);
            xrLabel48.Name = "xrLabel48";
            xrLabel48.Padding = new DevExpress.XtraPrinting.PaddingInfo(1, 0, 0, 0, 96F);
            xrLabel48.SizeF = new System.Drawing.SizeF(92.89807F, 16.07997F);
            xrLabel48.StylePriority.UseFont = false;
            xrLabel48.StylePriority.UsePadding = false;
            xrLabel48.StylePriority.UseTextAlignment = false;
            xrLabel48.Text = "xrLabel48";
            xrLabel48.TextAlignment = DevExpress.XtraPrinting.TextAlignment.MiddleLeft;
            // 
            // xrLabel47
            // 
            xrLabel47.DataBindings.AddRange(new DevExpress.XtraReports.UI.XRBinding[] { new DevExpress.XtraReports.UI.XRBinding("Text", null, "MAU_SO_HD") });
            xrLabel47.Dpi = 96F;
            xrLabel47.Font = new System.Drawing.Font("Times New Roman", 9.75F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(163)));
            xrLabel47.LocationFloat = new DevExpress.Utils.PointFloat(99F, 0F);
            xrLabel47.Name = "xrLabel47";
            xrLabel47.Padding = new DevExpress.XtraPrinting.PaddingInfo(1, 0, 0, 0, 96F);
            xrLabel47.SizeF = new System.Drawing.SizeF(94.26953F, 16F);
            xrLabel47.StylePriority.UseFont = false;
            xrLabel47.StylePriority.UsePadding = false;
            xrLabel47.StylePriority.UseTextAlignment = false;
            xrLabel47.Text = "xrLabel47";
            xrLabel47.TextAlignment = DevExpress.XtraPrinting.TextAlignment.MiddleLeft;
            // 
            // xrLabel10
            // 
            xrLabel10.Dpi = 96F;
            xrLabel10.Font = new System.Drawing.Font("Times New Roman", 9.75F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(163)));
            xrLabel10.LocationFloat = new DevExpress.Utils.PointFloat(0F, 0F);
            xrLabel10.Name = "xrLabel10";
            xrLabel10.Padding = new DevExpress.XtraPrinting.PaddingInfo(0, 0, 0, 0, 96F);
            xrLabel10.SizeF = new System.Drawing.SizeF(43F, 16.32001F);
            xrLabel10.StylePriority.UseFont = false;
            xrLabel10.StylePriority.UsePadding = false;
            xrLabel10.StylePriority.UseTextAlignment = false;
            xrLabel10.Text = "Mẫu số";
            xrLabel10.TextAlignment = DevExpress.XtraPrinting.TextAlignment.MiddleLeft;
            // 
            // xrLabel12
            // 
            xrLabel12.Dpi = 96F;
            xrLabel12.Font = new System.Drawing.Font("Times New Roman", 9.75F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(163)));
            xrLabel12.LocationFloat = new DevExpress.Utils.PointFloat(2.765015F, 34F);
            xrLabel12.Name = "xrLabel12";
            xrLabel12.Padding = new DevExpress.XtraPrinting.PaddingInfo(0, 0, 0, 0, 96F);
            xrLabel12.SizeF = new System.Drawing.SizeF(14F, 16F);
            xrLabel12.StylePriority.UseFont = false;
            xrLabel12.StylePriority.UsePadding = false;
            xrLabel12.StylePriority.UseTextAlignment = false;
            xrLabel12.Text = "Số";
            xrLabel12.TextAlignment = DevExpress.XtraPrinting.TextAlignment.MiddleLeft;
            // 
            // xrPanel3
            // 
            xrPanel3.Controls.AddRange(new DevExpress.XtraReports.UI.XRControl[] { xrLabel5, xrLabel13, xrLabel14, xrLabel15, xrLabel17, xrLabel18, xrLabel50, xrLabel51, xrLabel52, xrLabel53, xrLabel61, xrLabel62, xrLabel64, xrLabel69 });
            xrPanel3.Dpi = 96F;
            xrPanel3.LocationFloat = new DevExpress.Utils.PointFloat(12.5F, 21.67999F);
            xrPanel3.Name = "xrPanel3";
            xrPanel3.SizeF = new System.Drawing.SizeF(725.9513F, 93.00011F);
            // 
            // xrLabel5
            // 
            xrLabel5.Dpi = 96F;
            xrLabel5.Font = new System.Drawing.Font("Times New Roman", 9F, System.Drawing.FontStyle.Italic, System.Drawing.GraphicsUnit.Point, ((byte)(163)));
            xrLabel5.LocationFloat = new DevExpress.Utils.PointFloat(64.54861F, 45F);
            xrLabel5.Name = "xrLabel5";
            xrLabel5.Padding = new DevExpress.XtraPrinting.PaddingInfo(0, 0, 0, 0, 96F);
            xrLabel5.SizeF = new System.Drawing.SizeF(32F, 12F);
            xrLabel5.StylePriority.UseFont = false;
            xrLabel5.StylePriority.UsePadding = false;
            xrLabel5.StylePriority.UseTextAlignment = false;
            xrLabel5.Text = "(Tel.):";
            xrLabel5.TextAlignment = DevExpress.XtraPrinting.TextAlignment.MiddleLeft;
            // 
            // xrLabel13
            // 
            xrLabel13.Dpi = 96F;
            xrLabel13.Font = new System.Drawing.Font("Times New Roman", 9F, System.Drawing.FontStyle.Italic, System.Drawing.GraphicsUnit.Point, ((byte)(163)));
            xrLabel13.LocationFloat = new DevExpress.Utils.PointFloat(47.08177F, 29F);
            xrLabel13.Name = "xrLabel13";
            xrLabel13.Padding = new DevExpress.XtraPrinting.PaddingInfo(0, 0, 0, 0, 96F);
            xrLabel13.SizeF = new System.Drawing.SizeF(53F, 12F);
            xrLabel13.StylePriority.UseFont = false;
            xrLabel13.StylePriority.UsePadding = false;
            xrLabel13.StylePriority.UseTextAlignment = false;
            xrLabel13.Text = "(Address):";
            xrLabel13.TextAlignment = DevExpress.XtraPrinting.TextAlignment.TopLeft;
            // 
            // xrLabel14
            // 
            xrLabel14.Dpi = 96F;
            xrLabel14.Font = new System.Drawing.Font("Times New Roman", 9F, System.Drawing.FontStyle.Italic, System.Drawing.GraphicsUnit.Point, ((byte)(163)));
            xrLabel14.LocationFloat = new DevExpress.Utils.PointFloat(65.15559F, 16F);
            xrLabel14.Name = "xrLabel14";
            xrLabel14.Padding = new DevExpress.XtraPrinting.PaddingInfo(0, 0, 0, 0, 96F);
            xrLabel14.SizeF = new System.Drawing.SizeF(60F, 12F);
            xrLabel14.StylePriority.UseFont = false;
            xrLabel14.StylePriority.UsePadding = false;
            xrLabel14.StylePriority.UseTextAlignment = false;
            xrLabel14.Text = "(Tax Code):";
            xrLabel14.TextAlignment = DevExpress.XtraPrinting.TextAlignment.MiddleLeft;
            // 
            // xrLabel15
            // 
            xrLabel15.Dpi = 96F;
            xrLabel15.Font = new System.Drawing.Font("Times New Roman", 9.75F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(163)));
            xrLabel15.LocationFloat = new DevExpress.Utils.PointFloat(4.09314F, 16F);
            xrLabel15.Name = "xrLabel15";
            xrLabel15.Padding = new DevExpress.XtraPrinting.PaddingInfo(0, 0, 0, 0, 96F);
            xrLabel15.SizeF = new System.Drawing.SizeF(61.06247F, 12F);
            xrLabel15.StylePriority.UseFont = false;
            xrLabel15.StylePriority.UsePadding = false;
            xrLabel15.StylePriority.UseTextAlignment = false;
            xrLabel15.Text = "Mã số thuế";
            xrLabel15.TextAlignment = DevExpress.XtraPrinting.TextAlignment.MiddleLeft;
            // 
            // xrLabel17
            // 
            xrLabel17.Dpi = 96F;
            xrLabel17.Font = new System.Drawing.Font("Times New Roman", 9.75F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(163)));
            xrLabel17.LocationFloat = new DevExpress.Utils.PointFloat(4.081772F, 29F);
            xrLabel17.Name = "xrLabel17";
            xrLabel17.Padding = new DevExpress.XtraPrinting.PaddingInfo(0, 0, 0, 0, 96F);
            xrLabel17.SizeF = new System.Drawing.SizeF(43F, 12F);
            xrLabel17.StylePriority.UseFont = false;
            xrLabel17.StylePriority.UsePadding = false;
            xrLabel17.Text = "Địa chỉ";
            // 
            // xrLabel18
            // 
            xrLabel18.Dpi = 96F;
            xrLabel18.Font = new System.Drawing.Font("Times New Roman", 9.75F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(163)));
            xrLabel18.LocationFloat = new DevExpress.Utils.PointFloat(4.548615F, 45F);
            xrLabel18.Name = "xrLabel18";
            xrLabel18.Padding = new DevExpress.XtraPrinting.PaddingInfo(0, 0, 0, 0, 96F);
            xrLabel18.SizeF = new System.Drawing.SizeF(60F, 12F);
            xrLabel18.StylePriority.UseFont = false;
            xrLabel18.StylePriority.UsePadding = false;
            xrLabel18.StylePriority.UseTextAlignment = false;
            xrLabel18.Text = "Điện thoại";
            xrLabel18.TextAlignment = DevExpress.XtraPrinting.TextAlignment.MiddleLeft;
            // 
            // xrLabel50
            // 
            xrLabel50.DataBindings.AddRange(new DevExpress.XtraReports.UI.XRBinding[] { new DevExpress.XtraReports.UI.XRBinding("Text", null, "TEN_DV") });
            xrLabel50.Dpi = 96F;
            xrLabel50.Font = new System.Drawing.Font("Times New Roman", 9F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(163)));
            xrLabel50.LocationFloat = new DevExpress.Utils.PointFloat(3.903412F, 0F);
            xrLabel50.Name = "xrLabel50";
            xrLabel50.Padding = new DevExpress.XtraPrinting.PaddingInfo(1, 0, 0, 0, 96F);
            xrLabel50.SizeF = new System.Drawing.SizeF(712.0479F, 16F);
            xrLabel50.StylePriority.UseFont = false;
            xrLabel50.StylePriority.UsePadding = false;
            xrLabel50.StylePriority.UseTextAlignment = false;
            xrLabel50.Text = "xrLabel50";
            xrLabel50.TextAlignment = DevExpress.XtraPrinting.TextAlignment.MiddleLeft;
            // 
            // xrLabel51
            // 
            xrLabel51.DataBindings.AddRange(new DevExpress.XtraReports.UI.XRBinding[] { new DevExpress.XtraReports.UI.XRBinding("Text", null, "MST_DV") });
            xrLabel51.Dpi = 96F;
            xrLabel51.Font = new System.Drawing.Font("Times New Roman", 8.25F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(163)));
            xrLabel51.LocationFloat = new DevExpress.Utils.PointFloat(134.05F, 16F);
            xrLabel51.Name = "xrLabel51";
            xrLabel51.Padding = new DevExpress.XtraPrinting.PaddingInfo(1, 0, 0, 0, 96F);
            xrLabel51.SizeF = new System.Drawing.SizeF(577.8824F, 12F);
            xrLabel51.StylePriority.UseFont = false;
            xrLabel51.StylePriority.UsePadding = false;
            xrLabel51.StylePriority.UseTextAlignment = false;
            xrLabel51.Text = "xrLabel51";
            xrLabel51.TextAlignment = DevExpress.XtraPrinting.TextAlignment.BottomLeft;
            // 
            // xrLabel52
            // 
            xrLabel52.DataBindings.AddRange(new DevExpress.XtraReports.UI.XRBinding[] { new DevExpress.XtraReports.UI.XRBinding("Text", null, "DIA_CHI_DK_DV") });
            xrLabel52.Dpi = 96F;
            xrLabel52.Font = new System.Drawing.Font("Times New Roman", 9.75F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(163)));
            xrLabel52.LocationFloat = new DevExpress.Utils.PointFloat(134.05F, 29F);
            xrLabel52.Name = "xrLabel52";
            xrLabel52.Padding = new DevExpress.XtraPrinting.PaddingInfo(0, 0, 0, 0, 96F);
            xrLabel52.SizeF = new System.Drawing.SizeF(581.7004F, 12F);
            xrLabel52.StylePriority.UseFont = false;
            xrLabel52.StylePriority.UsePadding = false;
            xrLabel52.Text = "xrLabel52";
            // 
            // xrLabel53
            // 
            xrLabel53.DataBindings.AddRange(new DevExpress.XtraReports.UI.XRBinding[] { new DevExpress.XtraReports.UI.XRBinding("Text", null, "DIEN_THOAI_DV") });
            xrLabel53.Dpi = 96F;
            xrLabel53.Font = new System.Drawing.Font("Times New Roman", 9.75F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(163)));
            xrLabel53.LocationFloat = new DevExpress.Utils.PointFloat(134.05F, 45F);
            xrLabel53.Name = "xrLabel53";
            xrLabel53.Padding = new DevExpress.XtraPrinting.PaddingInfo(1, 0, 0, 0, 96F);
            xrLabel53.SizeF = new System.Drawing.SizeF(581.9013F, 12F);
            xrLabel53.StylePriority.UseFont = false;
            xrLabel53.StylePriority.UsePadding = false;
            xrLabel53.StylePriority.UseTextAlignment = false;
            xrLabel53.Text = "04.0000 0000";
            xrLabel53.TextAlignment = DevExpress.XtraPrinting.TextAlignment.MiddleLeft;
            // 
            // xrLabel64
            // 
            xrLabel64.Dpi = 96F;
            xrLabel64.Font = new System.Drawing.Font("Times New Roman", 9.75F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(163)));
            xrLabel64.LocationFloat = new DevExpress.Utils.PointFloat(3.340881F, 74.96014F);
            xrLabel64.Name = "xrLabel64";
            xrLabel64.Padding = new DevExpress.XtraPrinting.PaddingInfo(0, 0, 0, 0, 96F);
            xrLabel64.SizeF = new System.Drawing.SizeF(51F, 11.03993F);
            xrLabel64.StylePriority.UseFont = false;
            xrLabel64.StylePriority.UsePadding = false;
            xrLabel64.Text = "Website:";
            // 
            // xrLabel69
            // 
            xrLabel69.DataBindings.AddRange(new DevExpress.XtraReports.UI.XRBinding[] { new DevExpress.XtraReports.UI.XRBinding("Text", null, "WEBSITE_DV") });
            xrLabel69.Dpi = 96F;
            xrLabel69.Font = new System.Drawing.Font("Times New Roman", 9.75F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(163)));
            xrLabel69.LocationFloat = new DevExpress.Utils.PointFloat(134.05F, 74.96014F);
            xrLabel69.Name = "xrLabel69";
            xrLabel69.Padding = new DevExpress.XtraPrinting.PaddingInfo(1, 0, 0, 0, 96F);
            xrLabel69.SizeF = new System.Drawing.SizeF(577.8824F, 11.03993F);
            xrLabel69.StylePriority.UseFont = false;
            xrLabel69.StylePriority.UsePadding = false;
            xrLabel69.Text = "xrLabel64";
            // 
            // xrLabel42
            // 
            xrLabel42.BorderDashStyle = DevExpress.XtraPrinting.BorderDashStyle.Dot;
            xrLabel42.Borders = DevExpress.XtraPrinting.BorderSide.None;
            xrLabel42.DataBindings.AddRange(new DevExpress.XtraReports.UI.XRBinding[] { new DevExpress.XtraReports.UI.XRBinding("Text", null, "CHI_TIET_HD") });
            xrLabel42.Dpi = 96F;
            xrLabel42.Font = new System.Drawing.Font("Times New Roman", 9.75F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(163)));
            xrLabel42.LocationFloat = new DevExpress.Utils.PointFloat(14.55F, 190.0001F);
            xrLabel42.Name = "xrLabel42";
            xrLabel42.Padding = new DevExpress.XtraPrinting.PaddingInfo(0, 0, 0, 0, 96F);
            xrLabel42.SizeF = new System.Drawing.SizeF(715.45F, 15F);
            xrLabel42.StylePriority.UseBorderDashStyle = false;
            xrLabel42.StylePriority.UseBorders = false;
            xrLabel42.StylePriority.UseFont = false;
            xrLabel42.StylePriority.UsePadding = false;
            xrLabel42.StylePriority.UseTextAlignment = false;
            xrLabel42.TextAlignment = DevExpress.XtraPrinting.TextAlignment.MiddleCenter;
            // 
            // xrPanel4
            // 
            xrPanel4.Controls.AddRange(new DevExpress.XtraReports.UI.XRControl[] { xrLabel44, xrLabel91, xrLabel90, xrLabel88, xrLabel60, xrLabel74, xrLabel81, xrLabel82, xrLabel83 });
            xrPanel4.Dpi = 96F;
            xrPanel4.LocationFloat = new DevExpress.Utils.PointFloat(226.078F, 124.0001F);
            xrPanel4.Name = "xrPanel4";
            xrPanel4.SizeF = new System.Drawing.SizeF(274.6882F, 66F);
            xrPanel4.StylePriority.UseBorders = false;
            // 
            // xrLabel44
            // 
            xrLabel44.DataBindings.AddRange(new DevExpress.XtraReports.UI.XRBinding[] { new DevExpress.XtraReports.UI.XRBinding("Text", null, "BANSAO_DV") });
            xrLabel44.Dpi = 96F;
            xrLabel44.Font = new System.Drawing.Font("Times New Roman", 8.25F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(163)));
            xrLabel44.LocationFloat = new DevExpress.Utils.PointFloat(0.3456421F, 36F);
            xrLabel44.Name = "xrLabel44";
            xrLabel44.Padding = new DevExpress.XtraPrinting.PaddingInfo(2, 2, 0, 0, 96F);
            xrLabel44.SizeF = new System.Drawing.SizeF(268F, 14F);
            xrLabel44.StylePriority.UseFont = false;
            xrLabel44.StylePriority.UseTextAlignment = false;
            xrLabel44.TextAlignment = DevExpress.XtraPrinting.TextAlignment.TopCenter;
            // 
            // xrLabel91
            // 
            xrLabel91.DataBindings.AddRange(new DevExpress.XtraReports.UI.XRBinding[] { new DevExpress.XtraReports.UI.XRBinding("Text", null, "NAM_HD") });
            xrLabel91.Dpi = 96F;
            xrLabel91.Font = new System.Drawing.Font("Times New Roman", 9.75F);
            xrLabel91.LocationFloat = new DevExpress.Utils.PointFloat(236.3456F, 51.31998F);
            xrLabel91.Name = "xrLabel91";
            xrLabel91.Padding = new DevExpress.XtraPrinting.PaddingInfo(2, 2, 0, 0, 96F);
            xrLabel91.SizeF = new System.Drawing.SizeF(32F, 14.68003F);
            xrLabel91.StylePriority.UseFont = false;
            xrLabel91.StylePriority.UseTextAlignment = false;
            xrLabel91.TextAlignment = DevExpress.XtraPrinting.TextAlignment.MiddleCenter;
            // 
            // xrLabel90
            // 
            xrLabel90.Dpi = 96F;
            xrLabel90.Font = new System.Drawing.Font("Times New Roman", 9F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(163)));
            xrLabel90.LocationFloat = new DevExpress.Utils.PointFloat(179.3456F, 50F);
            xrLabel90.Name = "xrLabel90";
            xrLabel90.Padding = new DevExpress.XtraPrinting.PaddingInfo(2, 0, 0, 0, 96F);
            xrLabel90.SizeF = new System.Drawing.SizeF(57F, 16F);
            xrLabel90.StylePriority.UseFont = false;
            xrLabel90.StylePriority.UsePadding = false;
            xrLabel90.StylePriority.UseTextAlignment = false;
            xrLabel90.Text = "năm (year)";
            xrLabel90.TextAlignment = DevExpress.XtraPrinting.TextAlignment.MiddleLeft;
            // 
            // xrLabel88
            // 
            xrLabel88.DataBindings.AddRange(new DevExpress.XtraReports.UI.XRBinding[] { new DevExpress.XtraReports.UI.XRBinding("Text", null, "THANG_HD") });
            xrLabel88.Dpi = 96F;
            xrLabel88.Font = new System.Drawing.Font("Times New Roman", 9.75F);
            xrLabel88.LocationFloat = new DevExpress.Utils.PointFloat(154.3456F, 51.31998F);
            xrLabel88.Name = "xrLabel88";
            xrLabel88.Padding = new DevExpress.XtraPrinting.PaddingInfo(2, 2, 0, 0, 96F);
            xrLabel88.SizeF = new System.Drawing.SizeF(25F, 14.68003F);
            xrLabel88.StylePriority.UseFont = false;
            xrLabel88.StylePriority.UseTextAlignment = false;
            xrLabel88.TextAlignment = DevExpress.XtraPrinting.TextAlignment.MiddleCenter;
            // 
            // xrLabel60
            // 
            xrLabel60.Dpi = 96F;
            xrLabel60.Font = new System.Drawing.Font("Times New Roman", 9F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(163)));
            xrLabel60.LocationFloat = new DevExpress.Utils.PointFloat(82.34566F, 50F);
            xrLabel60.Name = "xrLabel60";
            xrLabel60.Padding = new DevExpress.XtraPrinting.PaddingInfo(2, 0, 0, 0, 96F);
            xrLabel60.SizeF = new System.Drawing.SizeF(72F, 16F);
            xrLabel60.StylePriority.UseFont = false;
            xrLabel60.StylePriority.UsePadding = false;
            xrLabel60.StylePriority.UseTextAlignment = false;
            xrLabel60.Text = "tháng (month)";
            xrLabel60.TextAlignment = DevExpress.XtraPrinting.TextAlignment.MiddleLeft;
            // 
            // xrLabel74
            // 
            xrLabel74.Dpi = 96F;
            xrLabel74.Font = new System.Drawing.Font("Times New Roman", 12F, System.Drawing.FontStyle.Bold | System.Drawing.FontStyle.Italic, System.Drawing.GraphicsUnit.Point, ((byte)(163)));
            xrLabel74.LocationFloat = new DevExpress.Utils.PointFloat(0.3456421F, 22F);
            xrLabel74.Name = "xrLabel74";
            xrLabel74.Padding = new DevExpress.XtraPrinting.PaddingInfo(2, 2, 0, 0, 96F);
            xrLabel74.SizeF = new System.Drawing.SizeF(268F, 14F);
            xrLabel74.StylePriority.UseFont = false;
            xrLabel74.StylePriority.UseTextAlignment = false;
            xrLabel74.Text = "(SALE INVOICE)";
            xrLabel74.TextAlignment = DevExpress.XtraPrinting.TextAlignment.TopCenter;
            // 
            // xrLabel81
            // 
            xrLabel81.DataBindings.AddRange(new DevExpress.XtraReports.UI.XRBinding[] { new DevExpress.XtraReports.UI.XRBinding("Text", null, "NGAY_HD") });
            xrLabel81.Dpi = 96F;
            xrLabel81.Font = new System.Drawing.Font("Times New Roman", 9.75F);
            xrLabel81.LocationFloat = new DevExpress.Utils.PointFloat(57.34566F, 51.31998F);
            xrLabel81.Name = "xrLabel81";
            xrLabel81.Padding = new DevExpress.XtraPrinting.PaddingInfo(2, 2, 0, 0, 96F);
            xrLabel81.SizeF = new System.Drawing.SizeF(25F, 14.68003F);
            xrLabel81.StylePriority.UseFont = false;
            xrLabel81.StylePriority.UseTextAlignment = false;
            xrLabel81.TextAlignment = DevExpress.XtraPrinting.TextAlignment.MiddleCenter;
            // 
            // xrLabel83
            // 
            xrLabel83.Dpi = 96F;
            xrLabel83.Font = new System.Drawing.Font("Times New Roman", 9F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(163)));
            xrLabel83.LocationFloat = new DevExpress.Utils.PointFloat(0.3456726F, 50F);
            xrLabel83.Name = "xrLabel83";
            xrLabel83.Padding = new DevExpress.XtraPrinting.PaddingInfo(2, 0, 0, 0, 96F);
            xrLabel83.SizeF = new System.Drawing.SizeF(57F, 16F);
            xrLabel83.StylePriority.UseFont = false;
            xrLabel83.StylePriority.UsePadding = false;
            xrLabel83.StylePriority.UseTextAlignment = false;
            xrLabel83.Text = "Ngày (day)";
            xrLabel83.TextAlignment = DevExpress.XtraPrinting.TextAlignment.MiddleLeft;
            // 
            // xrBarCode
            // 
            xrBarCode.Dpi = 96F;
            xrBarCode.LocationFloat = new DevExpress.Utils.PointFloat(627.8031F, 215.5999F);
            xrBarCode.Module = 1.92F;
            xrBarCode.Name = "xrBarCode";
            xrBarCode.Padding = new DevExpress.XtraPrinting.PaddingInfo(0, 0, 0, 0, 96F);
            xrBarCode.ShowText = false;
            xrBarCode.SizeF = new System.Drawing.SizeF(106F, 110.4001F);
            xrBarCode.StylePriority.UsePadding = false;
            qrCodeGenerator1.CompactionMode = DevExpress.XtraPrinting.BarCode.QRCodeCompactionMode.Byte;
            qrCodeGenerator1.Version = DevExpress.XtraPrinting.BarCode.QRCodeVersion.Version9;
            xrBarCode.Symbology = qrCodeGenerator1;
            // 
            // xrTable1
            // 
            xrTable1.Borders = DevExpress.XtraPrinting.BorderSide.Top | DevExpress.XtraPrinting.BorderSide.Bottom;
            xrTable1.Dpi = 96F;
            xrTable1.LocationFloat = new DevExpress.Utils.PointFloat(0F, 326F);
            xrTable1.Name = "xrTable1";
            xrTable1.Rows.AddRange(new DevExpress.XtraReports.UI.XRTableRow[] { xrTableRow1, xrTableRow4, xrTableRow2 });
            xrTable1.SizeF = new System.Drawing.SizeF(741F, 60F);
            xrTable1.StylePriority.UseBorders = false;
            // 
            // xrTableRow1
            // 
            xrTableRow1.Cells.AddRange(new DevExpress.XtraReports.UI.XRTableCell[] { xrTableCell1, xrTableCell2, xrTableCell3, xrTableCell4, xrTableCell5, xrTableCell6 });
            xrTableRow1.Dpi = 96F;
            xrTableRow1.Name = "xrTableRow1";
            xrTableRow1.Weight = 1D;
            // 
            // xrTableCell1
            // 
            xrTableCell1.Borders = DevExpress.XtraPrinting.BorderSide.Top;
            xrTableCell1.Dpi = 96F;
            xrTableCell1.Font = new System.Drawing.Font("Times New Roman", 9.75F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(163)));
            xrTableCell1.Name = "xrTableCell1";
            xrTableCell1.StylePriority.UseBorders = false;
            xrTableCell1.StylePriority.UseFont = false;
            xrTableCell1.StylePriority.UseTextAlignment = false;
            xrTableCell1.Text = "STT";
            xrTableCell1.TextAlignment = DevExpress.XtraPrinting.TextAlignment.MiddleCenter;
            xrTableCell1.Weight = 0.3174738854928291D;
            // 
            // xrTableCell2
            // 
            xrTableCell2.Borders = DevExpress.XtraPrinting.BorderSide.Left | DevExpress.XtraPrinting.BorderSide.Top | DevExpress.XtraPrinting.BorderSide.Right;
            xrTableCell2.Dpi = 96F;
            xrTableCell2.Font = new System.Drawing.Font("Times New Roman", 9.75F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(163)));
            xrTableCell2.Multiline = true;
            xrTableCell2.Name = "xrTableCell2";
            xrTableCell2.StylePriority.UseBorders = false;
            xrTableCell2.StylePriority.UseFont = false;
            xrTableCell2.StylePriority.UseTextAlignment = false;
            xrTableCell2.Text = "Tên hàng hóa, dịch vụ";
            xrTableCell2.TextAlignment = DevExpress.XtraPrinting.TextAlignment.MiddleCenter;
            xrTableCell2.Weight = 2.007504917517561D;
            // 
            // xrTableCell4
            // 
            xrTableCell4.Borders = DevExpress.XtraPrinting.BorderSide.Left | DevExpress.XtraPrinting.BorderSide.Top | DevExpress.XtraPrinting.BorderSide.Right;
            xrTableCell4.Dpi = 96F;
            xrTableCell4.Font = new System.Drawing.Font("Times New Roman", 9.75F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(163)));
            xrTableCell4.Name = "xrTableCell4";
            xrTableCell4.StylePriority.UseBorders = false;
            xrTableCell4.StylePriority.UseFont = false;
            xrTableCell4.StylePriority.UseTextAlignment = false;
            xrTableCell4.Text = "Số lượng";
            xrTableCell4.TextAlignment = DevExpress.XtraPrinting.TextAlignment.MiddleCenter;
            xrTableCell4.Weight = 0.6552005469481887D;
            // 
            // xrTableCell5
            // 
            xrTableCell5.Borders = DevExpress.XtraPrinting.BorderSide.Top;
            xrTableCell5.Dpi = 96F;
            xrTableCell5.Font = new System.Drawing.Font("Times New Roman", 9.75F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(163)));
            xrTableCell5.Name = "xrTableCell5";
            xrTableCell5.StylePriority.UseBorders = false;
            xrTableCell5.StylePriority.UseFont = false;
            xrTableCell5.StylePriority.UseTextAlignment = false;
            xrTableCell5.Text = "Đơn giá";
            xrTableCell5.TextAlignment = DevExpress.XtraPrinting.TextAlignment.MiddleCenter;
            xrTableCell5.Weight = 0.7271057938956578D;
            // 
            // xrTableCell6
            // 
            xrTableCell6.Borders = DevExpress.XtraPrinting.BorderSide.Left | DevExpress.XtraPrinting.BorderSide.Top;
            xrTableCell6.Dpi = 96F;
            xrTableCell6.Font = new System.Drawing.Font("Times New Roman", 9.75F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(163)));
            xrTableCell6.Name = "xrTableCell6";
            xrTableCell6.StylePriority.UseBorders = false;
            xrTableCell6.StylePriority.UseFont = false;
            xrTableCell6.StylePriority.UseTextAlignment = false;
            xrTableCell6.Text = "Thành tiền";
            xrTableCell6.TextAlignment = DevExpress.XtraPrinting.TextAlignment.MiddleCenter;
            xrTableCell6.Weight = 0.9983429716330267D;
            // 
            // xrTableRow4
            // 
            xrTableRow4.Cells.AddRange(new DevExpress.XtraReports.UI.XRTableCell[] { xrTableCell19, xrTableCell20, xrTableCell21, xrTableCell22, xrTableCell23, xrTableCell24 });
            xrTableRow4.Dpi = 96F;
            xrTableRow4.Name = "xrTableRow4";
            xrTableRow4.Weight = 0.5D;
            // 
            // xrTableCell20
            // 
            xrTableCell20.Borders = DevExpress.XtraPrinting.BorderSide.Right | DevExpress.XtraPrinting.BorderSide.Bottom;
            xrTableCell20.Dpi = 96F;
            xrTableCell20.Font = new System.Drawing.Font("Times New Roman", 8.25F, System.Drawing.FontStyle.Italic, System.Drawing.GraphicsUnit.Point, ((byte)(163)));
            xrTableCell20.Name = "xrTableCell20";
            xrTableCell20.StylePriority.UseBorders = false;
            xrTableCell20.StylePriority.UseFont = false;
            xrTableCell20.StylePriority.UseTextAlignment = false;
            xrTableCell20.Text = "(Description)";
            xrTableCell20.TextAlignment = DevExpress.XtraPrinting.TextAlignment.TopCenter;
            xrTableCell20.Weight = 2.0040134270672443D;
            // 
            // xrTableCell21
            // 
            xrTableCell21.Borders = DevExpress.XtraPrinting.BorderSide.Right | DevExpress.XtraPrinting.BorderSide.Bottom;
            xrTableCell21.Dpi = 96F;
            xrTableCell21.Font = new System.Drawing.Font("Times New Roman", 8.25F, System.Drawing.FontStyle.Italic, System.Drawing.GraphicsUnit.Point, ((byte)(163)));
            xrTableCell21.Name = "xrTableCell21";
            xrTableCell21.StylePriority.UseBorders = false;
            xrTableCell21.StylePriority.UseFont = false;
            xrTableCell21.StylePriority.UseTextAlignment = false;
            xrTableCell21.Text = "(Unit.)";
            xrTableCell21.TextAlignment = DevExpress.XtraPrinting.TextAlignment.TopCenter;
            xrTableCell21.Weight = 0.5830052399416884D;
            // 
            // xrTableCell22
            // 
            xrTableCell22.Borders = DevExpress.XtraPrinting.BorderSide.Right | DevExpress.XtraPrinting.BorderSide.Bottom;
            xrTableCell22.Dpi = 96F;
            xrTableCell22.Font = new System.Drawing.Font("Times New Roman", 8.25F, System.Drawing.FontStyle.Italic, System.Drawing.GraphicsUnit.Point, ((byte)(163)));
            xrTableCell22.Name = "xrTableCell22";
            xrTableCell22.StylePriority.UseBorders = false;
            xrTableCell22.StylePriority.UseFont = false;
            xrTableCell22.StylePriority.UseTextAlignment = false;
            xrTableCell22.Text = "(Quantity)";
            xrTableCell22.TextAlignment = DevExpress.XtraPrinting.TextAlignment.TopCenter;
            xrTableCell22.Weight = 0.6490206244525356D;
            // 
            // xrTableCell23
            // 
            xrTableCell23.Borders = DevExpress.XtraPrinting.BorderSide.Top | DevExpress.XtraPrinting.BorderSide.Right | DevExpress.XtraPrinting.BorderSide.Bottom;
            xrTableCell23.Dpi = 96F;
            xrTableCell23.Font = new System.Drawing.Font("Times New Roman", 8.25F, System.Drawing.FontStyle.Italic, System.Drawing.GraphicsUnit.Point, ((byte)(163)));
            xrTableCell23.Name = "xrTableCell23";
            xrTableCell23.StylePriority.UseBorders = false;
            xrTableCell23.StylePriority.UseFont = false;
            xrTableCell23.StylePriority.UseTextAlignment = false;
            xrTableCell23.Text = "(Unit Price)";
            xrTableCell23.TextAlignment = DevExpress.XtraPrinting.TextAlignment.TopCenter;
            xrTableCell23.Weight = 0.7345908674579954D;
            // 
            // xrTableCell24
            // 
            xrTableCell24.Borders = DevExpress.XtraPrinting.BorderSide.Bottom;
            xrTableCell24.Dpi = 96F;
            xrTableCell24.Font = new System.Drawing.Font("Times New Roman", 8.25F, System.Drawing.FontStyle.Italic, System.Drawing.GraphicsUnit.Point, ((byte)(163)));
            xrTableCell24.Name = "xrTableCell24";
            xrTableCell24.StylePriority.UseBorders = false;
            xrTableCell24.StylePriority.UseFont = false;
            xrTableCell24.StylePriority.UseTextAlignment = false;
            xrTableCell24.Text = "(Amount)";
            xrTableCell24.TextAlignment = DevExpress.XtraPrinting.TextAlignment.MiddleCenter;
            xrTableCell24.Weight = 0.9931572806142213D;
            // 
            // xrTableRow2
            // 
            xrTableRow2.Cells.AddRange(new DevExpress.XtraReports.UI.XRTableCell[] { xrTableCell7, xrTableCell8, xrTableCell9, xrTableCell10, xrTableCell11, xrTableCell12 });
            xrTableRow2.Dpi = 96F;
            xrTableRow2.Name = "xrTableRow2";
            xrTableRow2.Weight = 1D;
            // 
            // xrTableCell8
            // 
            xrTableCell8.Borders = DevExpress.XtraPrinting.BorderSide.All;
            xrTableCell8.Dpi = 96F;
            xrTableCell8.Font = new System.Drawing.Font("Times New Roman", 9.75F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(163)));
            xrTableCell8.Name = "xrTableCell8";
            xrTableCell8.StylePriority.UseBorders = false;
            xrTableCell8.StylePriority.UseFont = false;
            xrTableCell8.StylePriority.UseTextAlignment = false;
            xrTableCell8.Text = "2";
            xrTableCell8.TextAlignment = DevExpress.XtraPrinting.TextAlignment.MiddleCenter;
            xrTableCell8.Weight = 2.007504815247861D;
            // 
            // xrTableCell9
            // 
            xrTableCell9.Dpi = 96F;
            xrTableCell9.Font = new System.Drawing.Font("Times New Roman", 9.75F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(163)));
            xrTableCell9.Name = "xrTableCell9";
            xrTableCell9.StylePriority.UseFont = false;
            xrTableCell9.StylePriority.UsePadding = false;
            xrTableCell9.StylePriority.UseTextAlignment = false;
            xrTableCell9.Text = "3";
            xrTableCell9.TextAlignment = DevExpress.XtraPrinting.TextAlignment.MiddleCenter;
            xrTableCell9.Weight = 0.5750286129046245D;
            // 
            // xrTableCell10
            // 
            xrTableCell10.Borders = DevExpress.XtraPrinting.BorderSide.All;
            xrTableCell10.Dpi = 96F;
            xrTableCell10.Font = new System.Drawing.Font("Times New Roman", 9.75F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(163)));
            xrTableCell10.Name = "xrTableCell10";
            xrTableCell10.StylePriority.UseBorders = false;
            xrTableCell10.StylePriority.UseFont = false;
            xrTableCell10.StylePriority.UsePadding = false;
            xrTableCell10.StylePriority.UseTextAlignment = false;
            xrTableCell10.Text = "4";
            xrTableCell10.TextAlignment = DevExpress.XtraPrinting.TextAlignment.MiddleCenter;
            xrTableCell10.Weight = 0.6552005470612872D;
            // 
            // xrTableCell12
            // 
            xrTableCell12.Borders = DevExpress.XtraPrinting.BorderSide.Left | DevExpress.XtraPrinting.BorderSide.Top | DevExpress.XtraPrinting.BorderSide.Bottom;
            xrTableCell12.Dpi = 96F;
            xrTableCell12.Font = new System.Drawing.Font("Times New Roman", 9.75F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(163)));
            xrTableCell12.Name = "xrTableCell12";
            xrTableCell12.StylePriority.UseBorders = false;
            xrTableCell12.StylePriority.UseFont = false;
            xrTableCell12.StylePriority.UseTextAlignment = false;
            xrTableCell12.Text = "6 = 4 x 5";
            xrTableCell12.TextAlignment = DevExpress.XtraPrinting.TextAlignment.MiddleCenter;
            xrTableCell12.Weight = 0.9983430800499132D;
            // 
            // xrLine1
            // 
            xrLine1.Dpi = 96F;
            xrLine1.LocationFloat = new DevExpress.Utils.PointFloat(0.6699982F, 119.1679F);
            xrLine1.Name = "xrLine1";
            xrLine1.SizeF = new System.Drawing.SizeF(741F, 4.832153F);
            // 
            // PageFooter
            // 
            PageFooter.Dpi = 96F;
            PageFooter.HeightF = 0F;
            PageFooter.Name = "PageFooter";
            PageFooter.SubBands.AddRange(new DevExpress.XtraReports.UI.SubBand[] { subBand1 });
            // 
            // xrLabel103
            // 
            xrLabel103.Dpi = 96F;
            xrLabel103.Font = new System.Drawing.Font("Times New Roman", 9F, System.Drawing.FontStyle.Italic, System.Drawing.GraphicsUnit.Point, ((byte)(163)));
            xrLabel103.LocationFloat = new DevExpress.Utils.PointFloat(102.1875F, 0F);
            xrLabel103.Name = "xrLabel103";
            xrLabel103.Padding = new DevExpress.XtraPrinting.PaddingInfo(2, 2, 0, 0, 96F);
            xrLabel103.SizeF = new System.Drawing.SizeF(45.34F, 15F);
            xrLabel103.StylePriority.UseFont = false;
            xrLabel103.StylePriority.UsePadding = false;
            xrLabel103.StylePriority.UseTextAlignment = false;
            xrLabel103.Text = "(Buyer)";
            xrLabel103.TextAlignment = DevExpress.XtraPrinting.TextAlignment.MiddleLeft;
            // 
            // xrLabel115
            // 
            xrLabel115.Dpi = 96F;
            xrLabel115.Font = new System.Drawing.Font("Times New Roman", 9F, System.Drawing.FontStyle.Italic, System.Drawing.GraphicsUnit.Point, ((byte)(163)));
            xrLabel115.LocationFloat = new DevExpress.Utils.PointFloat(112.8663F, 17.8801F);
            xrLabel115.Name = "xrLabel115";
            xrLabel115.Padding = new DevExpress.XtraPrinting.PaddingInfo(2, 2, 0, 0, 96F);
            xrLabel115.SizeF = new System.Drawing.SizeF(225.1969F, 13.43998F);
            xrLabel115.StylePriority.UseFont = false;
            xrLabel115.StylePriority.UseTextAlignment = false;
            xrLabel115.Text = "(Ký, ghi rõ họ tên)";
            xrLabel115.TextAlignment = DevExpress.XtraPrinting.TextAlignment.TopCenter;
            // 
            // xrLabel9
            // 
            xrLabel9.BorderDashStyle = DevExpress.XtraPrinting.BorderDashStyle.Dot;
            xrLabel9.Borders = DevExpress.XtraPrinting.BorderSide.None;
            xrLabel9.DataBindings.AddRange(new DevExpress.XtraReports.UI.XRBinding[] { new DevExpress.XtraReports.UI.XRBinding("Text", null, "KY_BOI") });
            xrLabel9.Dpi = 96F;
            xrLabel9.Font = new System.Drawing.Font("Arial", 6.75F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            xrLabel9.LocationFloat = new DevExpress.Utils.PointFloat(43.25113F, 12.96017F);
            xrLabel9.Name = "xrLabel9";
            xrLabel9.Padding = new DevExpress.XtraPrinting.PaddingInfo(3, 0, 0, 0, 96F);
            xrLabel9.SizeF = new System.Drawing.SizeF(173.3303F, 11F);
            xrLabel9.StylePriority.UseBorderDashStyle = false;
            xrLabel9.StylePriority.UseBorders = false;
            xrLabel9.StylePriority.UseFont = false;
            xrLabel9.StylePriority.UsePadding = false;
            xrLabel9.StylePriority.UseTextAlignment = false;
            xrLabel9.TextAlignment = DevExpress.XtraPrinting.TextAlignment.BottomLeft;
            // 
            // pnNgayChuyenDoi
            // 
            pnNgayChuyenDoi.Controls.AddRange(new DevExpress.XtraReports.UI.XRControl[] { lblNgayChuyenDoi, xrLabel108, xrLabel89 });
            pnNgayChuyenDoi.Dpi = 96F;
            pnNgayChuyenDoi.LocationFloat = new DevExpress.Utils.PointFloat(48.59384F, 91.77075F);
            pnNgayChuyenDoi.Name = "pnNgayChuyenDoi";
            pnNgayChuyenDoi.SizeF = new System.Drawing.SizeF(311.3335F, 23.19972F);
            // 
            // xrLabel108
            // 
            xrLabel108.Dpi = 96F;
            xrLabel108.Font = new System.Drawing.Font("Times New Roman", 9F, System.Drawing.FontStyle.Italic, System.Drawing.GraphicsUnit.Point, ((byte)(163)));
            xrLabel108.LocationFloat = new DevExpress.Utils.PointFloat(98.4426F, 2.279663F);
            xrLabel108.Name = "xrLabel108";
            xrLabel108.Padding = new DevExpress.XtraPrinting.PaddingInfo(0, 0, 0, 0, 96F);
            xrLabel108.SizeF = new System.Drawing.SizeF(91F, 16F);
            xrLabel108.StylePriority.UseFont = false;
            xrLabel108.StylePriority.UsePadding = false;
            xrLabel108.StylePriority.UseTextAlignment = false;
            xrLabel108.Text = "(Conversion date):";
            xrLabel108.TextAlignment = DevExpress.XtraPrinting.TextAlignment.MiddleLeft;
            // 
            // xrLabel89
            // 
            xrLabel89.BorderDashStyle = DevExpress.XtraPrinting.BorderDashStyle.Dot;
            xrLabel89.Borders = DevExpress.XtraPrinting.BorderSide.None;
            xrLabel89.DataBindings.AddRange(new DevExpress.XtraReports.UI.XRBinding[] { new DevExpress.XtraReports.UI.XRBinding("Text", null, "NGAY_CD") });
            xrLabel89.Dpi = 96F;
            xrLabel89.LocationFloat = new DevExpress.Utils.PointFloat(189.4426F, 2.279663F);
            xrLabel89.Name = "xrLabel89";
            xrLabel89.Padding = new DevExpress.XtraPrinting.PaddingInfo(2, 0, 0, 0, 96F);
            xrLabel89.SizeF = new System.Drawing.SizeF(121.8909F, 17.40013F);
            xrLabel89.StylePriority.UseBorderDashStyle = false;
            xrLabel89.StylePriority.UseBorders = false;
            xrLabel89.StylePriority.UsePadding = false;
            xrLabel89.StylePriority.UseTextAlignment = false;
            xrLabel89.Text = "xrLabel89";
            xrLabel89.TextAlignment = DevExpress.XtraPrinting.TextAlignment.MiddleLeft;
            // 
            // xrLabel8
            // 
            xrLabel8.BorderDashStyle = DevExpress.XtraPrinting.BorderDashStyle.Dot;
            xrLabel8.Borders = DevExpress.XtraPrinting.BorderSide.None;
            xrLabel8.DataBindings.AddRange(new DevExpress.XtraReports.UI.XRBinding[] { new DevExpress.XtraReports.UI.XRBinding("Text", null, "NGAY_KY") });
            xrLabel8.Dpi = 96F;
            xrLabel8.Font = new System.Drawing.Font("Arial", 6.75F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            xrLabel8.LocationFloat = new DevExpress.Utils.PointFloat(36.50774F, 23.96016F);
            xrLabel8.Name = "xrLabel8";
            xrLabel8.Padding = new DevExpress.XtraPrinting.PaddingInfo(3, 0, 0, 0, 96F);
            xrLabel8.SizeF = new System.Drawing.SizeF(180.2397F, 11F);
            xrLabel8.StylePriority.UseBorderDashStyle = false;
            xrLabel8.StylePriority.UseBorders = false;
            xrLabel8.StylePriority.UseFont = false;
            xrLabel8.StylePriority.UsePadding = false;
            xrLabel8.StylePriority.UseTextAlignment = false;
            xrLabel8.TextAlignment = DevExpress.XtraPrinting.TextAlignment.TopLeft;
            // 
            // xrLine6
            // 
            xrLine6.Dpi = 96F;
            xrLine6.LocationFloat = new DevExpress.Utils.PointFloat(0F, 54.5F);
            xrLine6.Name = "xrLine6";
            xrLine6.SizeF = new System.Drawing.SizeF(740.33F, 2F);
            // 
            // xrLabel1
            // 
            xrLabel1.Dpi = 96F;
            xrLabel1.Font = new System.Drawing.Font("Times New Roman", 9.75F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(163)));
            xrLabel1.LocationFloat = new DevExpress.Utils.PointFloat(1.987427F, 0F);
            xrLabel1.Name = "xrLabel1";
            xrLabel1.Padding = new DevExpress.XtraPrinting.PaddingInfo(2, 2, 0, 0, 96F);
            xrLabel1.SizeF = new System.Drawing.SizeF(100.0099F, 15F);
            xrLabel1.StylePriority.UseFont = false;
            xrLabel1.StylePriority.UseTextAlignment = false;
            xrLabel1.Text = "Đơn vị bán hàng";
            xrLabel1.TextAlignment = DevExpress.XtraPrinting.TextAlignment.MiddleLeft;
            // 
            // DetailReport1
            // 
            DetailReport1.Bands.AddRange(new DevExpress.XtraReports.UI.Band[] { Detail2 });
            DetailReport1.DataMember = "Products.OrderDetails";
            DetailReport1.DataSource = objectDataSource;
            DetailReport1.Dpi = 96F;
            DetailReport1.Level = 0;
            DetailReport1.Name = "DetailReport1";
            // 
            // Detail2
            // 
            Detail2.Controls.AddRange(new DevExpress.XtraReports.UI.XRControl[] { XRTable });
            Detail2.Dpi = 96F;
            Detail2.HeightF = 24F;
            Detail2.Name = "Detail2";
            // 
            // objectDataSource
            // 
            objectDataSource.DataSource = typeof(IXVILIA.REPORT.Library.InvoiceCollection);
            objectDataSource.Name = "objectDataSource";
            // 
            // xrCrossBandBox8
            // 
            xrCrossBandBox8.AnchorVertical = DevExpress.XtraReports.UI.VerticalAnchorStyles.None;
            xrCrossBandBox8.Borders = DevExpress.XtraPrinting.BorderSide.Left;
            xrCrossBandBox8.BorderWidth = 1F;
            xrCrossBandBox8.Dpi = 96F;
            xrCrossBandBox8.EndBand = GroupFooter1;
            xrCrossBandBox8.EndPointFloat = new DevExpress.Utils.PointFloat(497.99F, 1.22F);
            xrCrossBandBox8.LocationFloat = new DevExpress.Utils.PointFloat(497.99F, 385F);
            xrCrossBandBox8.Name = "xrCrossBandBox8";
            xrCrossBandBox8.StartBand = PageHeader;
            xrCrossBandBox8.StartPointFloat = new DevExpress.Utils.PointFloat(497.99F, 385F);
            xrCrossBandBox8.WidthF = 4F;
            // 
            // GroupFooter1
            // 
            GroupFooter1.Controls.AddRange(new DevExpress.XtraReports.UI.XRControl[] { line1 });
            GroupFooter1.Dpi = 96F;
            GroupFooter1.HeightF = 2F;
            GroupFooter1.Name = "GroupFooter1";
            GroupFooter1.PrintAtBottom = true;
            GroupFooter1.RepeatEveryPage = true;
            // 
            // line1
            // 
            line1.Dpi = 96F;
            line1.LocationFloat = new DevExpress.Utils.PointFloat(1F, 0F);
            line1.Name = "line1";
            line1.SizeF = new System.Drawing.SizeF(740F, 2F);
            // 
            // pnSignNguoiBan
            // 
            pnSignNguoiBan.Controls.AddRange(new DevExpress.XtraReports.UI.XRControl[] { xrLabel40, xrLabel41, xrLabel1, xrLabel3 });
            pnSignNguoiBan.Dpi = 96F;
            pnSignNguoiBan.LocationFloat = new DevExpress.Utils.PointFloat(567.3F, 56.5F);
            pnSignNguoiBan.Name = "pnSignNguoiBan";
            pnSignNguoiBan.SizeF = new System.Drawing.SizeF(157.3373F, 44.76001F);
            // 
            // xrLabel40
            // 
            xrLabel40.Dpi = 96F;
            xrLabel40.Font = new System.Drawing.Font("Times New Roman", 9F, System.Drawing.FontStyle.Italic, System.Drawing.GraphicsUnit.Point, ((byte)(163)));
            xrLabel40.LocationFloat = new DevExpress.Utils.PointFloat(1.987457F, 31.31995F);
            xrLabel40.Name = "xrLabel40";
            xrLabel40.Padding = new DevExpress.XtraPrinting.PaddingInfo(2, 2, 0, 0, 96F);
            xrLabel40.SizeF = new System.Drawing.SizeF(142.3443F, 13.43998F);
            xrLabel40.StylePriority.UseFont = false;
            xrLabel40.StylePriority.UseTextAlignment = false;
            xrLabel40.Text = "(Sign & full name)";
            xrLabel40.TextAlignment = DevExpress.XtraPrinting.TextAlignment.TopCenter;
            // 
            // xrLabel41
            // 
            xrLabel41.Dpi = 96F;
            xrLabel41.Font = new System.Drawing.Font("Times New Roman", 9F, System.Drawing.FontStyle.Italic, System.Drawing.GraphicsUnit.Point, ((byte)(163)));
            xrLabel41.LocationFloat = new DevExpress.Utils.PointFloat(1.987457F, 17.88F);
            xrLabel41.Name = "xrLabel41";
            xrLabel41.Padding = new DevExpress.XtraPrinting.PaddingInfo(2, 2, 0, 0, 96F);
            xrLabel41.SizeF = new System.Drawing.SizeF(142.3443F, 13.43998F);
            xrLabel41.StylePriority.UseFont = false;
            xrLabel41.StylePriority.UseTextAlignment = false;
            xrLabel41.Text = "(Ký, ghi rõ họ tên)";
            xrLabel41.TextAlignment = DevExpress.XtraPrinting.TextAlignment.TopCenter;
            // 
            // xrLabel3
            // 
            xrLabel3.Dpi = 96F;
            xrLabel3.Font = new System.Drawing.Font("Times New Roman", 9F, System.Drawing.FontStyle.Italic, System.Drawing.GraphicsUnit.Point, ((byte)(163)));
            xrLabel3.LocationFloat = new DevExpress.Utils.PointFloat(101.9973F, 0F);
            xrLabel3.Name = "xrLabel3";
            xrLabel3.Padding = new DevExpress.XtraPrinting.PaddingInfo(2, 2, 0, 0, 96F);
            xrLabel3.SizeF = new System.Drawing.SizeF(45.34F, 15F);
            xrLabel3.StylePriority.UseFont = false;
            xrLabel3.StylePriority.UsePadding = false;
            xrLabel3.StylePriority.UseTextAlignment = false;
            xrLabel3.Text = "(Seller)";
            xrLabel3.TextAlignment = DevExpress.XtraPrinting.TextAlignment.MiddleLeft;
            // 
            // xrCrossBandBox2
            // 
            xrCrossBandBox2.Borders = DevExpress.XtraPrinting.BorderSide.Left;
            xrCrossBandBox2.BorderWidth = 1F;
            xrCrossBandBox2.Dpi = 96F;
            xrCrossBandBox2.EndBand = Detail2;
            xrCrossBandBox2.EndPointFloat = new DevExpress.Utils.PointFloat(0F, 24F);
            xrCrossBandBox2.LocationFloat = new DevExpress.Utils.PointFloat(0F, 0F);
            xrCrossBandBox2.Name = "xrCrossBandBox2";
            xrCrossBandBox2.StartBand = Detail2;
            xrCrossBandBox2.StartPointFloat = new DevExpress.Utils.PointFloat(0F, 0F);
            xrCrossBandBox2.WidthF = 741F;
            // 
            // xrLabel38
            // 
            xrLabel38.Dpi = 96F;
            xrLabel38.Font = new System.Drawing.Font("Times New Roman", 9.75F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(163)));
            xrLabel38.LocationFloat = new DevExpress.Utils.PointFloat(2.964905F, 20.5F);
            xrLabel38.Name = "xrLabel38";
            xrLabel38.Padding = new DevExpress.XtraPrinting.PaddingInfo(0, 0, 0, 0, 96F);
            xrLabel38.SizeF = new System.Drawing.SizeF(120F, 16F);
            xrLabel38.StylePriority.UseFont = false;
            xrLabel38.StylePriority.UsePadding = false;
            xrLabel38.StylePriority.UseTextAlignment = false;
            xrLabel38.Text = "Số tiền viết bằng chữ:";
            xrLabel38.TextAlignment = DevExpress.XtraPrinting.TextAlignment.MiddleLeft;
            // 
            // topMarginBand1
            // 
            topMarginBand1.Dpi = 96F;
            topMarginBand1.HeightF = 20F;
            topMarginBand1.Name = "topMarginBand1";
            // 
            // pnSignNguoiChuyenDoi
            // 
            pnSignNguoiChuyenDoi.Controls.AddRange(new DevExpress.XtraReports.UI.XRControl[] { xrLabel16, xrLabel113, xrLabel115, xrLabel116, xrLabel114, pnNgayChuyenDoi });
            pnSignNguoiChuyenDoi.Dpi = 96F;
            pnSignNguoiChuyenDoi.LocationFloat = new DevExpress.Utils.PointFloat(157.2243F, 56.5F);
            pnSignNguoiChuyenDoi.Name = "pnSignNguoiChuyenDoi";
            pnSignNguoiChuyenDoi.SizeF = new System.Drawing.SizeF(362.0327F, 116.5705F);
            // 
            // xrLabel16
            // 
            xrLabel16.BorderDashStyle = DevExpress.XtraPrinting.BorderDashStyle.Dot;
            xrLabel16.Borders = DevExpress.XtraPrinting.BorderSide.None;
            xrLabel16.DataBindings.AddRange(new DevExpress.XtraReports.UI.XRBinding[] { new DevExpress.XtraReports.UI.XRBinding("Text", null, "NGUOI_CD") });
            xrLabel16.Dpi = 96F;
            xrLabel16.Font = new System.Drawing.Font("Times New Roman", 9.75F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, 0);
            xrLabel16.LocationFloat = new DevExpress.Utils.PointFloat(113.4899F, 74.37065F);
            xrLabel16.Name = "xrLabel16";
            xrLabel16.Padding = new DevExpress.XtraPrinting.PaddingInfo(0, 0, 0, 0, 96F);
            xrLabel16.SizeF = new System.Drawing.SizeF(223.0958F, 17.40013F);
            xrLabel16.StylePriority.UseBorderDashStyle = false;
            xrLabel16.StylePriority.UseBorders = false;
            xrLabel16.StylePriority.UseFont = false;
            xrLabel16.StylePriority.UsePadding = false;
            xrLabel16.StylePriority.UseTextAlignment = false;
            xrLabel16.TextAlignment = DevExpress.XtraPrinting.TextAlignment.MiddleCenter;
            // 
            // xrLabel113
            // 
            xrLabel113.Dpi = 96F;
            xrLabel113.Font = new System.Drawing.Font("Times New Roman", 9F, System.Drawing.FontStyle.Italic, System.Drawing.GraphicsUnit.Point, ((byte)(163)));
            xrLabel113.LocationFloat = new DevExpress.Utils.PointFloat(112.8663F, 31.32004F);
            xrLabel113.Name = "xrLabel113";
            xrLabel113.Padding = new DevExpress.XtraPrinting.PaddingInfo(2, 2, 0, 0, 96F);
            xrLabel113.SizeF = new System.Drawing.SizeF(225.1969F, 13.43998F);
            xrLabel113.StylePriority.UseFont = false;
            xrLabel113.StylePriority.UseTextAlignment = false;
            xrLabel113.Text = "(Sign & full name)";
            xrLabel113.TextAlignment = DevExpress.XtraPrinting.TextAlignment.TopCenter;
            // 
            // xrLabel116
            // 
            xrLabel116.Dpi = 96F;
            xrLabel116.Font = new System.Drawing.Font("Times New Roman", 9.75F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(163)));
            xrLabel116.LocationFloat = new DevExpress.Utils.PointFloat(112.8663F, 0F);
            xrLabel116.Name = "xrLabel116";
            xrLabel116.Padding = new DevExpress.XtraPrinting.PaddingInfo(2, 2, 0, 0, 96F);
            xrLabel116.SizeF = new System.Drawing.SizeF(163.2F, 15F);
            xrLabel116.StylePriority.UseFont = false;
            xrLabel116.StylePriority.UseTextAlignment = false;
            xrLabel116.Text = "Người thực hiện chuyển đổi";
            xrLabel116.TextAlignment = DevExpress.XtraPrinting.TextAlignment.MiddleLeft;
            // 
            // xrLabel46
            // 
            xrLabel46.Dpi = 96F;
            xrLabel46.Font = new System.Drawing.Font("Times New Roman", 9.75F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(163)));
            xrLabel46.LocationFloat = new DevExpress.Utils.PointFloat(1.987457F, 0F);
            xrLabel46.Name = "xrLabel46";
            xrLabel46.Padding = new DevExpress.XtraPrinting.PaddingInfo(2, 2, 0, 0, 96F);
            xrLabel46.SizeF = new System.Drawing.SizeF(100.2F, 15F);
            xrLabel46.StylePriority.UseFont = false;
            xrLabel46.StylePriority.UseTextAlignment = false;
            xrLabel46.Text = "Đơn vị mua hàng";
            xrLabel46.TextAlignment = DevExpress.XtraPrinting.TextAlignment.MiddleLeft;
            // 
            // xrLabel6
            // 
            xrLabel6.BorderDashStyle = DevExpress.XtraPrinting.BorderDashStyle.Dot;
            xrLabel6.Borders = DevExpress.XtraPrinting.BorderSide.None;
            xrLabel6.Dpi = 96F;
            xrLabel6.Font = new System.Drawing.Font("Arial", 6.75F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            xrLabel6.LocationFloat = new DevExpress.Utils.PointFloat(0F, 12.96016F);
            xrLabel6.Name = "xrLabel6";
            xrLabel6.Padding = new DevExpress.XtraPrinting.PaddingInfo(2, 0, 0, 0, 96F);
            xrLabel6.SizeF = new System.Drawing.SizeF(45.39393F, 11F);
            xrLabel6.StylePriority.UseBorderDashStyle = false;
            xrLabel6.StylePriority.UseBorders = false;
            xrLabel6.StylePriority.UseFont = false;
            xrLabel6.StylePriority.UsePadding = false;
            xrLabel6.StylePriority.UseTextAlignment = false;
            xrLabel6.Text = "Người ký: ";
            xrLabel6.TextAlignment = DevExpress.XtraPrinting.TextAlignment.MiddleLeft;
            // 
            // xrLabel43
            // 
            xrLabel43.Dpi = 96F;
            xrLabel43.Font = new System.Drawing.Font("Times New Roman", 9F, System.Drawing.FontStyle.Italic, System.Drawing.GraphicsUnit.Point, ((byte)(163)));
            xrLabel43.LocationFloat = new DevExpress.Utils.PointFloat(1.987457F, 31.32001F);
            xrLabel43.Name = "xrLabel43";
            xrLabel43.Padding = new DevExpress.XtraPrinting.PaddingInfo(2, 2, 0, 0, 96F);
            xrLabel43.SizeF = new System.Drawing.SizeF(155.3499F, 13.43998F);
            xrLabel43.StylePriority.UseFont = false;
            xrLabel43.StylePriority.UseTextAlignment = false;
            xrLabel43.Text = "(Sign & full name)";
            xrLabel43.TextAlignment = DevExpress.XtraPrinting.TextAlignment.TopCenter;
            // 
            // xrCrossBandBox4
            // 
            xrCrossBandBox4.AnchorVertical = DevExpress.XtraReports.UI.VerticalAnchorStyles.None;
            xrCrossBandBox4.Borders = DevExpress.XtraPrinting.BorderSide.Left;
            xrCrossBandBox4.BorderWidth = 1F;
            xrCrossBandBox4.Dpi = 96F;
            xrCrossBandBox4.EndBand = GroupFooter1;
            xrCrossBandBox4.EndPointFloat = new DevExpress.Utils.PointFloat(325.25F, 1.22F);
            xrCrossBandBox4.LocationFloat = new DevExpress.Utils.PointFloat(325.25F, 385F);
            xrCrossBandBox4.Name = "xrCrossBandBox4";
            xrCrossBandBox4.StartBand = PageHeader;
            xrCrossBandBox4.StartPointFloat = new DevExpress.Utils.PointFloat(325.25F, 385F);
            xrCrossBandBox4.WidthF = 4F;
            // 
            // DetailReport
            // 
            DetailReport.Bands.AddRange(new DevExpress.XtraReports.UI.Band[] { Detail1, DetailReport1, GroupFooter1 });
            DetailReport.DataMember = "Products";
            DetailReport.DataSource = objectDataSource;
            DetailReport.Dpi = 96F;
            DetailReport.Level = 0;
            DetailReport.Name = "DetailReport";
            // 
            // Detail1
            // 
            Detail1.Dpi = 96F;
            Detail1.HeightF = 0F;
            Detail1.Name = "Detail1";
            // 
            // xrCrossBandBox3
            // 
            xrCrossBandBox3.AnchorVertical = DevExpress.XtraReports.UI.VerticalAnchorStyles.None;
            xrCrossBandBox3.Borders = DevExpress.XtraPrinting.BorderSide.Left;
            xrCrossBandBox3.BorderWidth = 1F;
            xrCrossBandBox3.Dpi = 96F;
            xrCrossBandBox3.EndBand = GroupFooter1;
            xrCrossBandBox3.EndPointFloat = new DevExpress.Utils.PointFloat(44.46093F, 1.22F);
            xrCrossBandBox3.LocationFloat = new DevExpress.Utils.PointFloat(44.46093F, 385F);
            xrCrossBandBox3.Name = "xrCrossBandBox3";
            xrCrossBandBox3.StartBand = PageHeader;
            xrCrossBandBox3.StartPointFloat = new DevExpress.Utils.PointFloat(44.46093F, 385F);
            xrCrossBandBox3.WidthF = 4F;
            // 
            // xrLabel112
            // 
            xrLabel112.DataBindings.AddRange(new DevExpress.XtraReports.UI.XRBinding[] { new DevExpress.XtraReports.UI.XRBinding("Text", null, "Products.OrderDetails.TONG_TIEN_THANH_TOAN_CHUNG") });
            xrLabel112.Dpi = 96F;
            xrLabel112.Font = new System.Drawing.Font("Times New Roman", 9.75F);
            xrLabel112.LocationFloat = new DevExpress.Utils.PointFloat(607.5392F, 0F);
            xrLabel112.Name = "xrLabel112";
            xrLabel112.Padding = new DevExpress.XtraPrinting.PaddingInfo(2, 2, 0, 0, 96F);
            xrLabel112.SizeF = new System.Drawing.SizeF(131.0502F, 22.08F);
            xrLabel112.StylePriority.UseFont = false;
            xrLabel112.StylePriority.UseTextAlignment = false;
            xrLabel112.TextAlignment = DevExpress.XtraPrinting.TextAlignment.MiddleRight;
            // 
            // xrCrossBandBox7
            // 
            xrCrossBandBox7.AnchorVertical = DevExpress.XtraReports.UI.VerticalAnchorStyles.None;
            xrCrossBandBox7.Borders = DevExpress.XtraPrinting.BorderSide.Left;
            xrCrossBandBox7.BorderWidth = 1F;
            xrCrossBandBox7.Dpi = 96F;
            xrCrossBandBox7.EndBand = GroupFooter1;
            xrCrossBandBox7.EndPointFloat = new DevExpress.Utils.PointFloat(600.9091F, 1.22F);
            xrCrossBandBox7.LocationFloat = new DevExpress.Utils.PointFloat(600.9091F, 385F);
            xrCrossBandBox7.Name = "xrCrossBandBox7";
            xrCrossBandBox7.StartBand = PageHeader;
            xrCrossBandBox7.StartPointFloat = new DevExpress.Utils.PointFloat(600.9091F, 385F);
            xrCrossBandBox7.WidthF = 4F;
            // 
            // pnSignBuyer
            // 
            pnSignBuyer.Controls.AddRange(new DevExpress.XtraReports.UI.XRControl[] { xrLabel43, xrLabel45, xrLabel46, xrLabel103 });
            pnSignBuyer.Dpi = 96F;
            pnSignBuyer.LocationFloat = new DevExpress.Utils.PointFloat(0F, 56.5F);
            pnSignBuyer.Name = "pnSignBuyer";
            pnSignBuyer.SizeF = new System.Drawing.SizeF(157.3373F, 44.76001F);
            // 
            // xrLabel45
            // 
            xrLabel45.Dpi = 96F;
            xrLabel45.Font = new System.Drawing.Font("Times New Roman", 9F, System.Drawing.FontStyle.Italic, System.Drawing.GraphicsUnit.Point, ((byte)(163)));
            xrLabel45.LocationFloat = new DevExpress.Utils.PointFloat(1.987457F, 17.88F);
            xrLabel45.Name = "xrLabel45";
            xrLabel45.Padding = new DevExpress.XtraPrinting.PaddingInfo(2, 2, 0, 0, 96F);
            xrLabel45.SizeF = new System.Drawing.SizeF(155.3499F, 13.43998F);
            xrLabel45.StylePriority.UseFont = false;
            xrLabel45.StylePriority.UseTextAlignment = false;
            xrLabel45.Text = "(Ký, ghi rõ họ tên)";
            xrLabel45.TextAlignment = DevExpress.XtraPrinting.TextAlignment.TopCenter;
            // 
            // pnCKS
            // 
            pnCKS.CanGrow = false;
            pnCKS.Controls.AddRange(new DevExpress.XtraReports.UI.XRControl[] { xrLabel4, xrLabel6, xrLabel8, xrLabel9, pictureBox1 });
            pnCKS.Dpi = 96F;
            pnCKS.LocationFloat = new DevExpress.Utils.PointFloat(519.2569F, 111.4301F);
            pnCKS.Name = "pnCKS";
            pnCKS.SizeF = new System.Drawing.SizeF(219.63F, 64.11995F);
            // 
            // xrLabel4
            // 
            xrLabel4.BorderDashStyle = DevExpress.XtraPrinting.BorderDashStyle.Dot;
            xrLabel4.Borders = DevExpress.XtraPrinting.BorderSide.None;
            xrLabel4.Dpi = 96F;
            xrLabel4.Font = new System.Drawing.Font("Arial", 6.75F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            xrLabel4.LocationFloat = new DevExpress.Utils.PointFloat(0F, 23.96016F);
            xrLabel4.Name = "xrLabel4";
            xrLabel4.Padding = new DevExpress.XtraPrinting.PaddingInfo(2, 0, 0, 0, 96F);
            xrLabel4.SizeF = new System.Drawing.SizeF(40.56527F, 11F);
            xrLabel4.StylePriority.UseBorderDashStyle = false;
            xrLabel4.StylePriority.UseBorders = false;
            xrLabel4.StylePriority.UseFont = false;
            xrLabel4.StylePriority.UsePadding = false;
            xrLabel4.StylePriority.UseTextAlignment = false;
            xrLabel4.Text = "Ngày ký: ";
            xrLabel4.TextAlignment = DevExpress.XtraPrinting.TextAlignment.TopLeft;
            // 
            // pictureBox1
            // 
            pictureBox1.Dpi = 96F;
            pictureBox1.Image = ((System.Drawing.Image)(resources.GetObject("pictureBox1.Image")));
            pictureBox1.LocationFloat = new DevExpress.Utils.PointFloat(0F, 0F);
            pictureBox1.Name = "pictureBox1";
            pictureBox1.SizeF = new System.Drawing.SizeF(83.6493F, 31.11995F);
            // 
            // bottomMarginBand1
            // 
            bottomMarginBand1.Dpi = 96F;
            bottomMarginBand1.HeightF = 20F;
            bottomMarginBand1.Name = "bottomMarginBand1";
            bottomMarginBand1.SnapLinePadding = new DevExpress.XtraPrinting.PaddingInfo(0, 0, 0, 0, 96F);
            bottomMarginBand1.Visible = false;
            // 
            // xrCrossBandBox5
            // 
            xrCrossBandBox5.AnchorVertical = DevExpress.XtraReports.UI.VerticalAnchorStyles.None;
            xrCrossBandBox5.Borders = DevExpress.XtraPrinting.BorderSide.Left;
            xrCrossBandBox5.BorderWidth = 1F;
            xrCrossBandBox5.Dpi = 96F;
            xrCrossBandBox5.EndBand = GroupFooter1;
            xrCrossBandBox5.EndPointFloat = new DevExpress.Utils.PointFloat(406.9F, 1.22F);
            xrCrossBandBox5.LocationFloat = new DevExpress.Utils.PointFloat(406.9F, 385F);
            xrCrossBandBox5.Name = "xrCrossBandBox5";
            xrCrossBandBox5.StartBand = PageHeader;
            xrCrossBandBox5.StartPointFloat = new DevExpress.Utils.PointFloat(406.9F, 385F);
            xrCrossBandBox5.WidthF = 4F;
            // 
            // xrLabel39
            // 
            xrLabel39.BorderDashStyle = DevExpress.XtraPrinting.BorderDashStyle.Dot;
            xrLabel39.Borders = DevExpress.XtraPrinting.BorderSide.None;
            xrLabel39.DataBindings.AddRange(new DevExpress.XtraReports.UI.XRBinding[] { new DevExpress.XtraReports.UI.XRBinding("Text", null, "Products.OrderDetails.SO_TIEN_BANG_CHU") });
            xrLabel39.Dpi = 96F;
            xrLabel39.Font = new System.Drawing.Font("Times New Roman", 9.75F, System.Drawing.FontStyle.Italic, System.Drawing.GraphicsUnit.Point, ((byte)(163)));
            xrLabel39.ForeColor = System.Drawing.Color.Blue;
            xrLabel39.LocationFloat = new DevExpress.Utils.PointFloat(122.9649F, 20.5F);
            xrLabel39.Multiline = true;
            xrLabel39.Name = "xrLabel39";
            xrLabel39.Padding = new DevExpress.XtraPrinting.PaddingInfo(0, 0, 0, 0, 96F);
            xrLabel39.SizeF = new System.Drawing.SizeF(597.5569F, 32F);
            xrLabel39.StylePriority.UseBorderDashStyle = false;
            xrLabel39.StylePriority.UseBorders = false;
            xrLabel39.StylePriority.UseFont = false;
            xrLabel39.StylePriority.UseForeColor = false;
            xrLabel39.StylePriority.UsePadding = false;
            xrLabel39.StylePriority.UseTextAlignment = false;
            xrLabel39.TextAlignment = DevExpress.XtraPrinting.TextAlignment.TopLeft;
            // 
            // ReportFooter
            // 
            ReportFooter.Controls.AddRange(new DevExpress.XtraReports.UI.XRControl[] { pnCKSNguoiMua, line2, xrLabel39, xrLabel38, xrLine6, xrLabel112, xrLabel109, pnSignNguoiBan, pnSignBuyer, lblHoaDonMau, pnSignNguoiChuyenDoi, pnCKS });
            ReportFooter.Dpi = 96F;
            ReportFooter.HeightF = 175.5501F;
            ReportFooter.KeepTogether = true;
            ReportFooter.Name = "ReportFooter";
            ReportFooter.PrintAtBottom = true;
            // 
            // pnCKSNguoiMua
            // 
            pnCKSNguoiMua.Controls.AddRange(new DevExpress.XtraReports.UI.XRControl[] { xrLabel30, xrLabel31, xrLabel32, xrLabel33, xrPictureBox1 });
            pnCKSNguoiMua.Dpi = 96F;
            pnCKSNguoiMua.LocationFloat = new DevExpress.Utils.PointFloat(1.987457F, 134.4301F);
            pnCKSNguoiMua.Name = "pnCKSNguoiMua";
            pnCKSNguoiMua.SizeF = new System.Drawing.SizeF(219.63F, 41.11995F);
            pnCKSNguoiMua.Visible = false;
            // 
            // xrLabel30
            // 
            xrLabel30.BorderDashStyle = DevExpress.XtraPrinting.BorderDashStyle.Dot;
            xrLabel30.Borders = DevExpress.XtraPrinting.BorderSide.None;
            xrLabel30.Dpi = 96F;
            xrLabel30.Font = new System.Drawing.Font("Arial", 6.75F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            xrLabel30.LocationFloat = new DevExpress.Utils.PointFloat(0F, 23.96016F);
            xrLabel30.Name = "xrLabel30";
            xrLabel30.Padding = new DevExpress.XtraPrinting.PaddingInfo(2, 0, 0, 0, 96F);
            xrLabel30.SizeF = new System.Drawing.SizeF(40.56527F, 11F);
            xrLabel30.StylePriority.UseBorderDashStyle = false;
            xrLabel30.StylePriority.UseBorders = false;
            xrLabel30.StylePriority.UseFont = false;
            xrLabel30.StylePriority.UsePadding = false;
            xrLabel30.StylePriority.UseTextAlignment = false;
            xrLabel30.Text = "Ngày ký: ";
            xrLabel30.TextAlignment = DevExpress.XtraPrinting.TextAlignment.TopLeft;
            // 
            // xrLabel31
            // 
            xrLabel31.BorderDashStyle = DevExpress.XtraPrinting.BorderDashStyle.Dot;
            xrLabel31.Borders = DevExpress.XtraPrinting.BorderSide.None;
            xrLabel31.Dpi = 96F;
            xrLabel31.Font = new System.Drawing.Font("Arial", 6.75F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            xrLabel31.LocationFloat = new DevExpress.Utils.PointFloat(0F, 12.96016F);
            xrLabel31.Name = "xrLabel31";
            xrLabel31.Padding = new DevExpress.XtraPrinting.PaddingInfo(2, 0, 0, 0, 96F);
            xrLabel31.SizeF = new System.Drawing.SizeF(45.39393F, 11F);
            xrLabel31.StylePriority.UseBorderDashStyle = false;
            xrLabel31.StylePriority.UseBorders = false;
            xrLabel31.StylePriority.UseFont = false;
            xrLabel31.StylePriority.UsePadding = false;
            xrLabel31.StylePriority.UseTextAlignment = false;
            xrLabel31.Text = "Người ký: ";
            xrLabel31.TextAlignment = DevExpress.XtraPrinting.TextAlignment.MiddleLeft;
            // 
            // xrLabel32
            // 
            xrLabel32.BorderDashStyle = DevExpress.XtraPrinting.BorderDashStyle.Dot;
            xrLabel32.Borders = DevExpress.XtraPrinting.BorderSide.None;
            xrLabel32.DataBindings.AddRange(new DevExpress.XtraReports.UI.XRBinding[] { new DevExpress.XtraReports.UI.XRBinding("Text", null, "NGAY_KY_MUA") });
            xrLabel32.Dpi = 96F;
            xrLabel32.Font = new System.Drawing.Font("Arial", 6.75F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            xrLabel32.LocationFloat = new DevExpress.Utils.PointFloat(36.50774F, 23.96016F);
            xrLabel32.Name = "xrLabel32";
            xrLabel32.Padding = new DevExpress.XtraPrinting.PaddingInfo(3, 0, 0, 0, 96F);
            xrLabel32.SizeF = new System.Drawing.SizeF(180.2397F, 11F);
            xrLabel32.StylePriority.UseBorderDashStyle = false;
            xrLabel32.StylePriority.UseBorders = false;
            xrLabel32.StylePriority.UseFont = false;
            xrLabel32.StylePriority.UsePadding = false;
            xrLabel32.StylePriority.UseTextAlignment = false;
            xrLabel32.TextAlignment = DevExpress.XtraPrinting.TextAlignment.TopLeft;
            // 
            // xrLabel33
            // 
            xrLabel33.BorderDashStyle = DevExpress.XtraPrinting.BorderDashStyle.Dot;
            xrLabel33.Borders = DevExpress.XtraPrinting.BorderSide.None;
            xrLabel33.DataBindings.AddRange(new DevExpress.XtraReports.UI.XRBinding[] { new DevExpress.XtraReports.UI.XRBinding("Text", null, "KY_BOI_MUA") });
            xrLabel33.Dpi = 96F;
            xrLabel33.Font = new System.Drawing.Font("Arial", 6.75F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            xrLabel33.LocationFloat = new DevExpress.Utils.PointFloat(43.25113F, 12.96017F);
            xrLabel33.Name = "xrLabel33";
            xrLabel33.Padding = new DevExpress.XtraPrinting.PaddingInfo(3, 0, 0, 0, 96F);
            xrLabel33.SizeF = new System.Drawing.SizeF(173.3303F, 11F);
            xrLabel33.StylePriority.UseBorderDashStyle = false;
            xrLabel33.StylePriority.UseBorders = false;
            xrLabel33.StylePriority.UseFont = false;
            xrLabel33.StylePriority.UsePadding = false;
            xrLabel33.StylePriority.UseTextAlignment = false;
            xrLabel33.TextAlignment = DevExpress.XtraPrinting.TextAlignment.BottomLeft;
            // 
            // xrPictureBox1
            // 
            xrPictureBox1.Dpi = 96F;
            xrPictureBox1.Image = ((System.Drawing.Image)(resources.GetObject("xrPictureBox1.Image")));
            xrPictureBox1.LocationFloat = new DevExpress.Utils.PointFloat(0F, 0F);
            xrPictureBox1.Name = "xrPictureBox1";
            xrPictureBox1.SizeF = new System.Drawing.SizeF(83.6493F, 31.11995F);
            // 
            // line2
            // 
            line2.Dpi = 96F;
            line2.LocationFloat = new DevExpress.Utils.PointFloat(0F, 0F);
            line2.Name = "line2";
            line2.SizeF = new System.Drawing.SizeF(740.33F, 2F);
            line2.Visible = false;
            // 
            // GTTT002_MultiPages
            // 
            Bands.AddRange(new DevExpress.XtraReports.UI.Band[] { Detail, topMarginBand1, bottomMarginBand1, ReportHeader1, PageHeader, DetailReport, PageFooter, ReportFooter });
            ComponentStorage.AddRange(new System.ComponentModel.IComponent[] { objectDataSource });
            CrossBandControls.AddRange(new DevExpress.XtraReports.UI.XRCrossBandControl[] { xrCrossBandBox8, xrCrossBandBox7, xrCrossBandBox5, xrCrossBandBox4, xrCrossBandBox3, xrCrossBandBox2, xrCrossBandBox1 });
            DataSource = objectDataSource;
            Dpi = 96F;
            DrawWatermark = true;
            Font = new System.Drawing.Font("Times New Roman", 9.75F, System.Drawing.FontStyle.Bold);
            ForeColor = System.Drawing.Color.FromArgb(((int)(((byte)(54)))), ((int)(((byte)(54)))), ((int)(((byte)(54)))));
            Margins = new System.Drawing.Printing.Margins(29, 22, 20, 20);
            PageHeight = 1123;
            PageWidth = 794;
            PaperKind = System.Drawing.Printing.PaperKind.A4;
            ReportUnit = DevExpress.XtraReports.UI.ReportUnit.Pixels;
            ShowPreviewMarginLines = false;
            SnapGridSize = 12.5F;
            Version = "16.1";
            Watermark.Font = new System.Drawing.Font("Verdana", 30F, System.Drawing.FontStyle.Bold);
            Watermark.ForeColor = System.Drawing.Color.Aquamarine;
            Watermark.Image = ((System.Drawing.Image)(resources.GetObject("GTTT002_MultiPages.Watermark.Image")));
            Watermark.ImageTransparency = 179;
            Watermark.TextDirection = DevExpress.XtraPrinting.Drawing.DirectionMode.Horizontal;
            ((System.ComponentModel.ISupportInitialize)XRTable).EndInit();
            ((System.ComponentModel.ISupportInitialize)xrTable1).EndInit();
            ((System.ComponentModel.ISupportInitialize)objectDataSource).EndInit();
            ((System.ComponentModel.ISupportInitialize)this).EndInit();
        }
    }
}
