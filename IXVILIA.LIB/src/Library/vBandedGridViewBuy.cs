/*
 * Drives a DevExpress banded grid in one of two modes, chosen by which constructor is used. The
 * first constructor wires the footer, cell, row, text, sort and resize handlers to the view. When
 * the layout model is active, it also rebuilds numbered bands from stored column settings, and
 * band widths the user drags are written back into those settings. The second constructor wires
 * only a footer painter for a goods-line grid. The footer painters and some cell handlers read
 * rows from the view's DataSource cast to a List of the matching model, so the view must be bound
 * to such a list. _createBand only fills bands already present in the view under the name gbStt
 * plus an order number.
 */
using DevExpress.Data;
using DevExpress.Utils;
using DevExpress.XtraEditors;
using DevExpress.XtraEditors.Controls;
using DevExpress.XtraEditors.Repository;
using DevExpress.XtraGrid;
using DevExpress.XtraGrid.Columns;
using DevExpress.XtraGrid.Views.BandedGrid;
using DevExpress.XtraGrid.Views.BandedGrid.ViewInfo;
using DevExpress.XtraGrid.Views.Base;
using DevExpress.XtraGrid.Views.Grid;
using DevExpress.XtraGrid.Views.Grid.ViewInfo;
using IXVILIA.LIB.Model;
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Drawing.Drawing2D;
using System.Linq;
using System.Windows.Forms;

namespace IXVILIA.LIB.Library
{
    /// <summary>
    /// Holds one BandedGridView and the settings its handlers consult; each handler attached here
    /// is a delegate on this instance, so the view keeps the instance alive while it can raise
    /// events.
    /// </summary>
    public class vBandedGridViewBuy
    {
        /// <summary>
        /// Set by both constructors and again by the _loadDefaultEvent methods; several handlers
        /// read DataSource from this field instead of from the event sender, so it must be the view
        /// the handlers are attached to.
        /// </summary>
        public BandedGridView _bandedGridView;
        public objSettings _objSettings { get; set; }
        /// <summary>
        /// Read only in the goods-line footer, where a C_GROUP_UNIT_CODE of DIEN-NUOC adds a
        /// quantity total; that footer dereferences it without a null check.
        /// </summary>
        public UnitModel _oUnitModel { get; set; }
        /// <summary>
        /// Chooses which stored column list drives band building and width saving; the second
        /// constructor leaves it null, so bandedGridView_BandWidthChanged does nothing for that
        /// instance.
        /// </summary>
        public GridViewModel _oGridViewModel { get; set; }
        /// <summary>
        /// Culture name passed to every amount formatter in both footer painters; only the second
        /// constructor assigns it.
        /// </summary>
        public string _specificCulture = "";
        private static readonly Font _fontBold = new Font("Microsoft Sans Serif", 9.75f, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, 0);
        private static readonly Font _fontRegular = new Font("Microsoft Sans Serif", 9.75f, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, 0);
        private static readonly Font _fontStrikeout = new Font("Microsoft Sans Serif", 9.75f, System.Drawing.FontStyle.Strikeout, System.Drawing.GraphicsUnit.Point, 0);
        public vBandedGridViewBuy(BandedGridView bandedGridView, objSettings objSettings, UnitModel oUnitModel, GridViewModel oGridViewModel)
        {
            this._bandedGridView = bandedGridView;
            this._objSettings = objSettings;
            this._oUnitModel = oUnitModel;
            this._oGridViewModel = oGridViewModel;
            _loadDefaultEvent(_bandedGridView);
            // Bands are rebuilt only when a layout model is given and its C_STATUS is HOAT_DONG;
            // otherwise the view keeps the bands and columns it already has. The fresh
            // InvoiceBuyModel serves only as the instance whose property types _createBand
            // inspects.
            if (_oGridViewModel != null && _oGridViewModel.C_STATUS == "HOAT_DONG")
            {
                _loadBand<InvoiceBuyModel>(_objSettings, _bandedGridView, _oGridViewModel, new InvoiceBuyModel());
            }
        }

        /// <summary>
        /// Goods-line mode: only footer cells are custom drawn; there is no band building, width
        /// saving, sorting or row styling.
        /// </summary>
        public vBandedGridViewBuy(BandedGridView bandedGridView, objSettings objSettings, string SpecificCulture, UnitModel oUnitModel)
        {
            this._bandedGridView = bandedGridView;
            _specificCulture = SpecificCulture;
            this._objSettings = objSettings;
            this._oUnitModel = oUnitModel;
            _loadDefaultEvent_SP(_bandedGridView);
        }

        /// <summary>
        /// Subscribing is additive: calling this twice on the same view attaches each handler
        /// twice, and each event then runs its handler two times.
        /// </summary>
        public void _loadDefaultEvent(BandedGridView bandedGridView)
        {
            try
            {
                _bandedGridView = bandedGridView;
                bandedGridView.CustomDrawFooterCell += bandedGridView_CustomDrawFooterCell;
                bandedGridView.CustomDrawFooter += new RowObjectCustomDrawEventHandler(bandedGridView_CustomDrawFooter);
                bandedGridView.CustomDrawBandHeader += new BandHeaderCustomDrawEventHandler(bandedGridView_CustomDrawBandHeader);
                bandedGridView.CustomDrawCell += new RowCellCustomDrawEventHandler(bandedGridView_CustomDrawCell);
                bandedGridView.RowStyle += new RowStyleEventHandler(bandedGridView_RowStyle);
                bandedGridView.CustomColumnDisplayText += new CustomColumnDisplayTextEventHandler(bandedGridView_CustomColumnDisplayText);
                bandedGridView.RowCellStyle += new RowCellStyleEventHandler(bandedGridView_RowCellStyle);
                bandedGridView.MouseDown += new MouseEventHandler(bandedGridView_MouseDown);
                bandedGridView.BandWidthChanged += bandedGridView_BandWidthChanged;
            }
            catch (Exception ex)
            {
                Publib._showError(ex);
            }
        }

        /// <summary>
        /// Attaches only the goods-line footer painter; the same rule applies, so repeated calls
        /// would paint each footer cell more than once.
        /// </summary>
        public void _loadDefaultEvent_SP(BandedGridView bandedGridView)
        {
            try
            {
                _bandedGridView = bandedGridView;
                bandedGridView.CustomDrawFooterCell += bandedGridView_CustomDrawFooterCell_SP;
            }
            catch (Exception ex)
            {
                Publib._showError(ex);
            }
        }
        /// <summary>
        /// Footer painter for the invoice list. The cells at visible positions 1 to 3 share one
        /// row-count label. Every other footer cell gets blue, bold text inside a dashed border,
        /// and only the C_TOTAL_PAYMENT cell gets a computed value.
        /// </summary>
        public void bandedGridView_CustomDrawFooterCell(object sender, FooterCellCustomDrawEventArgs e)
        {
            Rectangle bounds = e.Bounds;
            decimal _total = 0;
            int _numberDecimal = 0;
            GridView _gridView = (GridView)sender;
            // Each of the three cells draws the same label into the same widened rectangle, so the
            // text ends up in one place no matter which of them paints.
            if ((e.Column.VisibleIndex == 1 || e.Column.VisibleIndex == 2 || e.Column.VisibleIndex == 3) && _gridView != null)
            {
                e.Info.Value = "Số dòng: " + ConvertObject._convertDecimalToStringN("vi-VN", NumberUtils._attemptConvertDecimal(_bandedGridView.DataRowCount), 0);
                e.Appearance.TextOptions.HAlignment = HorzAlignment.Near;
                e.Info.DisplayText = string.Format("{0:n0}", e.Info.Value);
                Rectangle prevCellBounds = e.Info.Bounds;
                string display = e.Info.DisplayText;
                Rectangle firstCellBounds = ((DevExpress.XtraGrid.Views.Grid.ViewInfo.GridViewInfo)(_gridView.GetViewInfo())).ColumnsInfo[1].Bounds;
                Rectangle thirdCellBounds = ((DevExpress.XtraGrid.Views.Grid.ViewInfo.GridViewInfo)(_gridView.GetViewInfo())).ColumnsInfo[3].Bounds;
                e.Appearance.Font = _fontBold;
                // The label starts at column 1's left edge and is as wide as columns 1 and 3
                // together; e.g. column 1 at x=40 and 60 wide with column 3 80 wide gives a
                // rectangle from x=40, 140 wide.
                e.Info.Bounds = new System.Drawing.Rectangle(firstCellBounds.Left, prevCellBounds.Top, firstCellBounds.Width + thirdCellBounds.Width, prevCellBounds.Height);
                e.Appearance.DrawString(e.Cache, e.Info.DisplayText, e.Info.Bounds);
                // With ButtonBorderStyle.None the call draws no frame, so the merged label has no
                // dividers between the three cells.
                ControlPaint.DrawBorder(e.Graphics, prevCellBounds, Color.FromArgb(217, 218, 224), ButtonBorderStyle.None);
                // Handled true keeps the grid from painting its own text over these cells.
                e.Handled = true;
            }
            else
            {
                try
                {
                    if (e.Column.FieldName == "C_TOTAL_PAYMENT")
                    {
                        // The cast assumes the view is bound to a List<InvoiceBuyModel>; any other
                        // source type throws, and the catch below passes the exception on out of
                        // the paint event.
                        List<InvoiceBuyModel> _tempList = (List<InvoiceBuyModel>)_bandedGridView.DataSource;
                        if (_tempList != null && _tempList.Count > 0)
                        {
                            // Precision is taken from the first row's C_STRUCTURE_DECIMAL and
                            // C_CURRENCY_CODE, so a list mixing formats is shown with the first
                            // row's decimals.
                            _numberDecimal=Publib._formatTypeMoney(vString._getValueToString(_tempList[0].C_STRUCTURE_DECIMAL), "TONGTIEN_THANHTOAN", _objSettings, _tempList[0].C_CURRENCY_CODE);
                            // Rows whose C_PROCESS_INVOICE_STATUS is HD_BI_THAY_THE or HD_XOA are
                            // left out; e.g. payments 100, 250.5 and an HD_XOA row of 40 give
                            // 350.5.
                            _total = _tempList.Where(p=>p.C_PROCESS_INVOICE_STATUS!= "HD_BI_THAY_THE" && p.C_PROCESS_INVOICE_STATUS != "HD_XOA").Sum(p => NumberUtils._attemptConvertDecimal(p.C_TOTAL_PAYMENT));
                            e.Info.Value = _total;
                        }
                        else
                        {
                            e.Info.Value = 0;
                        }
                    }
                }
                catch (Exception)
                {
                    throw;
                }
                e.Appearance.ForeColor = System.Drawing.Color.Blue;
                // When Publib._IsDecimal accepts the total, the precision looked up above is used;
                // otherwise the shared vChargeMoney._lamTronTien value is passed as the decimal
                // count.
                e.Info.DisplayText = Publib._IsDecimal(_total) ? ConvertObject._convertDecimalToStringN(_specificCulture, _total, _numberDecimal) : ConvertObject._convertDecimalToStringN(_specificCulture, _total, vChargeMoney._lamTronTien);
                ControlPaint.DrawBorder(e.Graphics, bounds, Color.FromArgb(217, 218, 224), ButtonBorderStyle.Dashed);
                e.Appearance.Font = _fontBold;
                // The two insets shrink the text area by 3 pixels on each side and 1 pixel top and
                // bottom; a 100×20 cell leaves 94×18 for the text.
                bounds.Inflate(-1, -1);
                bounds.Inflate(-2, 0);
                e.Appearance.DrawString(e.Cache, e.Info.DisplayText, bounds);
                // For C_TOTAL, Handled stays false, so the grid still runs its default painting
                // for that cell after this drawing; every other cell shows only what was drawn
                // here.
                if (e.Column.FieldName == "C_TOTAL")
                {
                    e.Handled = false;
                }
                else
                    e.Handled = true;
            }
        }
        /// <summary>
        /// Footer painter for the goods lines of one invoice. The C_STT and C_GOODS_NAME cells
        /// carry a hint label. The other cells show totals whose decimals come from the first real
        /// goods line.
        /// </summary>
        public void bandedGridView_CustomDrawFooterCell_SP(object sender, FooterCellCustomDrawEventArgs e)
        {
            Rectangle bounds = e.Bounds;
            GridView _gridView = (GridView)sender;
            if ((e.Column.FieldName == "C_STT" || e.Column.FieldName == "C_GOODS_NAME") && _gridView != null)
            {
                // Positions are looked up by field name, so the label follows those two columns
                // wherever the user has moved them.
                int _sttVisibleIndex = _gridView.Columns["C_STT"].VisibleIndex;
                int _ghiChuVisibleIndex = _gridView.Columns["C_GOODS_NAME"].VisibleIndex;
                e.Info.Value = "Ấn chuột phải chọn 'Thêm' để thêm dòng hàng hóa";
                e.Appearance.TextOptions.HAlignment = HorzAlignment.Near;
                e.Info.DisplayText = string.Format("{0:n0}", e.Info.Value);
                Rectangle firstCellBounds = e.Info.Bounds;
                string display = e.Info.DisplayText;
                Rectangle secondCellBounds = ((GridViewInfo)(_gridView.GetViewInfo())).ColumnsInfo[_sttVisibleIndex].Bounds;
                Rectangle thirdCellBounds = ((GridViewInfo)(_gridView.GetViewInfo())).ColumnsInfo[_ghiChuVisibleIndex].Bounds;
                e.Appearance.ForeColor = System.Drawing.Color.Blue;
                e.Appearance.Font = _fontBold;
                // The hint starts 10 pixels inside C_STT and runs across both columns plus 100
                // pixels; e.g. C_STT at x=0 and 40 wide with C_GOODS_NAME 200 wide gives x=10 and
                // 340 wide.
                e.Info.Bounds = new System.Drawing.Rectangle(secondCellBounds.Left+10, firstCellBounds.Top, secondCellBounds.Width + thirdCellBounds.Width+100, firstCellBounds.Height);
                e.Appearance.DrawString(e.Cache, e.Info.DisplayText, e.Info.Bounds);
                ControlPaint.DrawBorder(e.Graphics, firstCellBounds, Color.FromArgb(217, 218, 224), ButtonBorderStyle.None);
                e.Handled = true;
            }
            else
            {
                decimal _total = 0;
                GoodsRelateInvoiceBuyModel _oGoodsModel = new GoodsRelateInvoiceBuyModel();
                try
                {
                    List<GoodsRelateInvoiceBuyModel> _tempList = (List<GoodsRelateInvoiceBuyModel>)_bandedGridView.DataSource;
                    if (_tempList != null && _tempList.Count > 0)
                    {
                        // Comment lines and lines whose code and name are both blank are dropped
                        // first; if none remain, _oGoodsModel keeps the blank instance created
                        // above, and its format fields drive the decimal counts below.
                        _tempList = _tempList.Where(p => p.IsComment == false && (vString._getValueToString(p.C_GOODS_CODE) != "" || vString._getValueToString(p.C_GOODS_NAME) != "")).ToList();
                        if (_tempList != null && _tempList.Count > 0)
                            _oGoodsModel = _tempList[0];
                        InvoiceBuyModel _oInvoiceModel = new InvoiceBuyModel();
                        _oInvoiceModel.C_STRUCTURE_DECIMAL = vString._getValueToString(_oGoodsModel.C_MONEY_FORMAT);
                        // The totals are worked out from the lines, rounding with the first line's
                        // format and currency.
                        _oInvoiceModel.C_CURRENCY_CODE = _oGoodsModel.C_MONEY_TYPE;
                        vChargeMoney._chargeMoneyInvoiceBuy(_tempList, _oInvoiceModel, _objSettings);
                        // The column decides which total is placed in the footer: C_TOTAL_VAT adds
                        // the VAT5, VAT10 and other-rate fields, C_MONEY reads C_TOTAL, and
                        // C_TOTAL_DISCOUNT reads its own field.
                        if (e.Column.FieldName == "C_TOTAL_PAYMENT")
                        {
                            // With IsRound set, the payment total goes through NumberUtils.Round
                            // with the negated RoundNumber setting as its second argument; e.g. a
                            // RoundNumber of 3 passes −3.
                            if (_objSettings._oSystemPara.IsRound)
                                _total=NumberUtils.Round(NumberUtils._attemptConvertDecimal(_oInvoiceModel.C_TOTAL_PAYMENT), -NumberUtils._attemptConvertInt(_objSettings._oSystemPara.RoundNumber));
                            else
                            _total = NumberUtils._attemptConvertDecimal(_oInvoiceModel.C_TOTAL_PAYMENT);
                        }
                        else if (e.Column.FieldName == "C_TOTAL_VAT")
                            _total = NumberUtils._attemptConvertDecimal(_oInvoiceModel.C_TOTAL_VAT5) + NumberUtils._attemptConvertDecimal(_oInvoiceModel.C_TOTAL_VAT10) + NumberUtils._attemptConvertDecimal(_oInvoiceModel.C_TOTAL_VAT_OTHER);
                        else if (e.Column.FieldName == "C_TOTAL_DISCOUNT")
                            _total = NumberUtils._attemptConvertDecimal(_oInvoiceModel.C_TOTAL_DISCOUNT);
                        else if (e.Column.FieldName == "C_MONEY")
                            _total = NumberUtils._attemptConvertDecimal(_oInvoiceModel.C_TOTAL);
                        // For DIEN-NUOC units the quantity footer sums C_NUMBER only over lines
                        // with a nonzero price; e.g. lines (price 0, qty 5), (price 10, qty 3) and
                        // (price 2, qty 4) give 7.
                        if (_oUnitModel.C_GROUP_UNIT_CODE == "DIEN-NUOC")
                        {
                            if (e.Column.FieldName == "C_NUMBER")
                                _total = NumberUtils._attemptConvertDecimal(_tempList.Where(p => NumberUtils._attemptConvertDecimal(p.C_PRICE) != 0).Sum(p => NumberUtils._attemptConvertDecimal(p.C_NUMBER)));
                        }
                        e.Info.Value = _total;
                    }
                    else
                    {
                        // An unbound or empty list puts 0 in the cell value, and drawing below
                        // still runs with _total at 0.
                        e.Info.Value = 0;
                    }
                }
                catch (Exception ex)
                {
                    // Errors are shown to the user, and painting carries on with whatever value
                    // _total had reached.
                    Publib._showError(ex);
                }
                // Each kind of figure (quantity, price, amount, tax, totals) gets its own decimal
                // count from the line's C_MONEY_FORMAT and C_MONEY_TYPE; the payment count is
                // looked up without passing the line's format string.
                int _soLuongNumberDecimal = Publib._formatTypeMoney(vString._getValueToString(_oGoodsModel.C_MONEY_FORMAT), "SO_LUONG", _objSettings, _oGoodsModel.C_MONEY_TYPE);
                int _donGiaNumberDecimal = Publib._formatTypeMoney(vString._getValueToString(_oGoodsModel.C_MONEY_FORMAT), "DON_GIA", _objSettings, _oGoodsModel.C_MONEY_TYPE);
                int _thanhTienNumberDecimal = Publib._formatTypeMoney(vString._getValueToString(_oGoodsModel.C_MONEY_FORMAT), "THANH_TIEN", _objSettings, _oGoodsModel.C_MONEY_TYPE);
                int _tienThueNumberDecimal = Publib._formatTypeMoney(vString._getValueToString(_oGoodsModel.C_MONEY_FORMAT), "TIEN_THUE", _objSettings, _oGoodsModel.C_MONEY_TYPE);
                int _tongTienNumberDecimal = Publib._formatTypeMoney(vString._getValueToString(_oGoodsModel.C_MONEY_FORMAT), "TONG_TIEN", _objSettings, _oGoodsModel.C_MONEY_TYPE);
                int _TongTienThanhToanNumberDecimal = Publib._formatTypeMoney("", "TONGTIEN_THANHTOAN", _objSettings, _oGoodsModel.C_MONEY_TYPE);
                e.Appearance.ForeColor = System.Drawing.Color.Blue;
                // Only these columns, plus C_NUMBER for DIEN-NUOC units, get their text replaced;
                // any other footer cell draws the DisplayText the grid already prepared, in the
                // same blue bold style.
                if (e.Column.FieldName == "C_MONEY")
                    e.Info.DisplayText = ConvertObject._convertDecimalToStringN(_specificCulture, _total, _thanhTienNumberDecimal);
                if (e.Column.FieldName == "C_TOTAL_VAT")
                    e.Info.DisplayText = ConvertObject._convertDecimalToStringN(_specificCulture, _total, _tienThueNumberDecimal);
                if (e.Column.FieldName == "C_TOTAL_PAYMENT")
                {
                    e.Info.DisplayText = ConvertObject._convertDecimalToStringN(_specificCulture, _total, _TongTienThanhToanNumberDecimal);                    
                }
                if (_oUnitModel.C_GROUP_UNIT_CODE == "DIEN-NUOC")
                {
                    if (e.Column.FieldName == "C_NUMBER")
                        e.Info.DisplayText = ConvertObject._convertDecimalToStringN(_specificCulture, _total, _soLuongNumberDecimal);
                }
                ControlPaint.DrawBorder(e.Graphics, bounds, Color.FromArgb(217, 218, 224), ButtonBorderStyle.Dashed);
                e.Appearance.Font = _fontBold;
                bounds.Inflate(-1, -1);
                bounds.Inflate(-2, 0);
                e.Appearance.DrawString(e.Cache, e.Info.DisplayText, bounds);
                // Handled is always true here, so in this mode the grid never adds its own footer
                // text.
                e.Handled = true;
            }
        }
        /// <summary>
        /// Static and keeps no state: fills the whole footer strip white (both gradient stops are
        /// white, so the fill is flat) and frames it with a solid border. Handled true replaces the
        /// grid's default footer background.
        /// </summary>
        public static void bandedGridView_CustomDrawFooter(object sender, RowObjectCustomDrawEventArgs e)
        {
            using (Brush brush = new LinearGradientBrush(e.Bounds, Color.White, Color.White, 90))
                e.Graphics.FillRectangle(brush, e.Bounds);
            Rectangle t = e.Bounds;
            ControlPaint.DrawBorder(e.Graphics, t, Color.FromArgb(217, 218, 224), ButtonBorderStyle.Solid);
            e.Handled = true;
        }
        /// <summary>
        /// Leaves Handled false, so the grid draws band headers as usual.
        /// </summary>
        public static void bandedGridView_CustomDrawBandHeader(object sender, BandHeaderCustomDrawEventArgs e)
        {
        }
        /// <summary>
        /// Colours cells by row status. Negative row handles are skipped, so only data rows are
        /// styled here.
        /// </summary>
        private void bandedGridView_CustomDrawCell(object sender, RowCellCustomDrawEventArgs e)
        {
            if (e.RowHandle < 0)
                return;
            try
            {
                // The Status_Synchronous column takes its colour from C_STATUS_SYNCHRONOUS. Three
                // known codes each get a colour and any other value falls to the last branch. A
                // null value throws on ToString, and the empty catch then leaves the cell at its
                // default appearance.
                if (e.Column.FieldName == "Status_Synchronous")
                {
                    GridView _gridView = sender as GridView;
                    string _value = _gridView.GetRowCellValue(e.RowHandle, "C_STATUS_SYNCHRONOUS").ToString();
                    if (_value == "CHUA_DONG_BO")
                    {
                        e.Appearance.ForeColor = ColorTranslator.FromHtml("#FACE9C");
                        e.Appearance.Font = _fontBold;
                    }
                    else if (_value == "DA_DONG_BO")
                    {
                        e.Appearance.ForeColor = ColorTranslator.FromHtml("#1377d2");
                        e.Appearance.Font = _fontBold;
                    }
                    else if (_value == "DANG_DONG_BO")
                    {
                        e.Appearance.ForeColor = System.Drawing.Color.FromArgb(0, 192, 0);
                        e.Appearance.Font = _fontBold;
                    }
                    else
                    {
                        e.Appearance.ForeColor = System.Drawing.Color.FromArgb(197, 0, 35);
                        e.Appearance.Font = _fontBold;
                    }

                }
                // This is a separate if, not else-if, so a Status_Synchronous cell also passes
                // through the else branch below, where a GHI_TAM, GIU_SO, XUAT_LOI or CHO_KY row
                // overwrites the colour just chosen.
                if (e.Column.FieldName == "Invoice_number_display" || e.Column.FieldName == "Status_receive_invoice")
                {
                    // These two columns read the row's model straight from the bound list;
                    // GetDataSourceRowIndex maps the row handle to its list position, so sorting
                    // or filtering still picks the right item.
                    List<InvoiceBuyModel> _tempList = (List<InvoiceBuyModel>)_bandedGridView.DataSource;
                    InvoiceBuyModel _oInvoiceBuyModel = new InvoiceBuyModel();
                    if (_tempList != null && _tempList.Count > 0)
                        _oInvoiceBuyModel = _tempList[_bandedGridView.GetDataSourceRowIndex(e.RowHandle)];

                    if (e.Column.FieldName == "Invoice_number_display")
                        e.Appearance.ForeColor = System.Drawing.Color.FromArgb(32, 81, 165);
                    if (e.Column.FieldName == "Status_receive_invoice")
                    {
                        // Statuses not listed leave the grid's default colour.
                        switch (_oInvoiceBuyModel.C_STATUS)
                        {
                            case "CHO_KY":
                                e.Appearance.ForeColor = System.Drawing.Color.DarkCyan;
                                break;
                            case "GHI_TAM":
                                e.Appearance.ForeColor = System.Drawing.Color.FromArgb(222, 169, 96);
                                break;
                            case "XUAT_LOI":
                                e.Appearance.ForeColor = System.Drawing.Color.Red;
                                break;
                        }
                    }
                }
                else
                {
                    GridView _gridView = sender as GridView;
                    // Missing values become empty text, so the comparisons below just fail for
                    // those rows.
                    string _status = _gridView.GetRowCellValue(e.RowHandle, "C_STATUS") != null ? _gridView.GetRowCellValue(e.RowHandle, "C_STATUS").ToString() : "";
                    string _statusInvoice = _gridView.GetRowCellValue(e.RowHandle, "C_PROCESS_INVOICE_STATUS") != null ? _gridView.GetRowCellValue(e.RowHandle, "C_PROCESS_INVOICE_STATUS").ToString() : "";
                    // GHI_TAM gets amber, GIU_SO and CHO_KY share DarkCyan, and XUAT_LOI gets red;
                    // the codes are mutually exclusive, so at most one of these assignments
                    // applies.
                    if (e.Column.FieldName != "Invoice_number_display" && _status == "GHI_TAM")
                        e.Appearance.ForeColor = System.Drawing.Color.FromArgb(222, 169, 96);
                    if (e.Column.FieldName != "Invoice_number_display" && _status == "GIU_SO")
                        e.Appearance.ForeColor = System.Drawing.Color.DarkCyan;
                    if (e.Column.FieldName != "Invoice_number_display" && _status == "XUAT_LOI")
                        e.Appearance.ForeColor = System.Drawing.Color.Red;
                    if (e.Column.FieldName != "Invoice_number_display" && _status == "CHO_KY")
                        e.Appearance.ForeColor = System.Drawing.Color.DarkCyan;
                    // Bolds the customer cell of GIU_SO rows, which
                    // bandedGridView_CustomColumnDisplayText fills with placeholder text when it
                    // is empty.
                    if (e.Column.FieldName == "CustomerNameDisplay" &&_status=="GIU_SO")
                    { e.Appearance.Font = _fontBold; 
                    }
                }
            }
            catch
            {
            }

        }

        /// <summary>
        /// Sets a whole-row font. A C_PROCESS_INVOICE_STATUS of HD_XOA or HD_BI_THAY_THE gets
        /// strikeout, the same two codes the payment footer leaves out. Every other row is set back
        /// to regular, so a row whose status changes loses the strikeout on its next repaint.
        /// </summary>
        private void bandedGridView_RowStyle(object sender, RowStyleEventArgs e)
        {
            GridView _gridView = sender as GridView;
            string _status = _gridView.GetRowCellValue(e.RowHandle, "C_PROCESS_INVOICE_STATUS") != null ? _gridView.GetRowCellValue(e.RowHandle, "C_PROCESS_INVOICE_STATUS").ToString() : "";
            string _Cstatus = _gridView.GetRowCellValue(e.RowHandle, "C_STATUS") != null ? _gridView.GetRowCellValue(e.RowHandle, "C_STATUS").ToString() : "";
            if (_status== "HD_XOA" || _status == "HD_BI_THAY_THE") 
            {
                e.Appearance.Font = _fontStrikeout;
            }
            else
                e.Appearance.Font = _fontRegular;

        }

        /// <summary>
        /// Adjusts the shown text in three passes, each working on the text the previous pass left
        /// behind.
        /// </summary>
        private void bandedGridView_CustomColumnDisplayText(object sender, CustomColumnDisplayTextEventArgs e)
        {
            GridView _gridView = (GridView)sender;
            // GetRowHandle turns the list index into the row handle that GetRowCellValue needs;
            // _dataSourceIndex holds that handle.
            int _dataSourceIndex = _gridView.GetRowHandle(e.ListSourceRowIndex);
            if (e.DisplayText.Trim() == "")
            {
                string _Cstatus = _gridView.GetRowCellValue(_dataSourceIndex, "C_STATUS") != null ? _gridView.GetRowCellValue(_dataSourceIndex, "C_STATUS").ToString() : "";
                // An empty customer name on a GIU_SO row is replaced by a fixed placeholder text.
                if (e.Column.FieldName == "CustomerNameDisplay" && _Cstatus == "GIU_SO")
                {
                    e.DisplayText = "Hóa đơn chưa ký";
                }
            }
            // Blank cells of the auto-filter row show the search prompt as a hint, except in the
            // StatusLabel and Select columns; text that already equals the prompt is set to it
            // again, so it stays stable.
            if (e.DisplayText.Trim() == "" || e.DisplayText.Trim() == "Tìm kiếm...")
            {
                if (e.ListSourceRowIndex == int.MinValue && e.Column.FieldName != "StatusLabel" && e.Column.FieldName != "Select")// ListSourceRowIndex = -2147483648 - nếu là dòng auto filter
                    e.DisplayText = "Tìm kiếm...";
            }
            // When the IsViewMoneyTypeInList setting is on, the five amount columns get the row's
            // currency appended; e.g. "1.250.000" with C_MONEY_TYPE "USD" becomes "1.250.000
            // (USD)".
            if (_objSettings._oSystemPara != null && _objSettings._oSystemPara.IsViewMoneyTypeInList &&
                (e.Column.FieldName == "C_TOTAL" || e.Column.FieldName == "C_TOTAL_VAT" || e.Column.FieldName == "C_TOTAL_VAT10" || e.Column.FieldName == "C_TOTAL_DISCOUNT" || e.Column.FieldName == "C_TOTAL_PAYMENT"))
            {
                string _strMoneyType = _gridView.GetRowCellValue(_dataSourceIndex, "C_MONEY_TYPE") != null ? _gridView.GetRowCellValue(_dataSourceIndex, "C_MONEY_TYPE").ToString().Trim() : "";
                // A blank code and VND are both shown as VNĐ.
                if (_strMoneyType == "" || _strMoneyType == "VND")
                    _strMoneyType = "VNĐ";
                // The suffix is skipped when the text already contains the code, and empty text
                // gets no suffix, so blank amounts stay blank.
                if (!e.DisplayText.Contains(_strMoneyType))
                {
                    if (e.DisplayText != "")
                        e.DisplayText = e.DisplayText + " (" + _strMoneyType + ")";
                }
            }
        }
        /// <summary>
        /// Gives the auto-filter row silver text on a white background, which styles the prompt
        /// text set above.
        /// </summary>
        private void bandedGridView_RowCellStyle(object sender, RowCellStyleEventArgs e)
        {
            if (e.RowHandle == DevExpress.XtraGrid.GridControl.AutoFilterRowHandle)
            {
                e.Appearance.ForeColor = Color.Silver;
                e.Appearance.BackColor = Color.White;
            }
        }

        /// <summary>
        /// A click on a band header sorts by that band's first column. The clicked band switches
        /// between descending and ascending, and a column that is not ascending becomes ascending.
        /// Every other band's first column sort is cleared, so only one band sorts at a time.
        /// </summary>
        private void bandedGridView_MouseDown(object sender, MouseEventArgs e)
        {
            try
            {
                BandedGridHitInfo hitInfo = _bandedGridView.CalcHitInfo(e.Location);
                if (hitInfo.InBandPanel)
                {
                    // The clicked band is also pinned to a fixed width with a 10-pixel minimum.
                    hitInfo.Band.OptionsBand.FixedWidth = true;
                    hitInfo.Band.MinWidth = 10;
                    for (int i = 0; i < _bandedGridView.Bands.Count; i++)
                    {
                        // gridBandChon never matches here, so clicking it clears its sort along
                        // with all the others.
                        if (_bandedGridView.Bands[i].Name == hitInfo.Band.Name && _bandedGridView.Bands[i].Name != "gridBandChon" && _bandedGridView.Bands[i].Columns.Count > 0)
                        {
                            if (_bandedGridView.Bands[i].Columns[0].SortOrder == ColumnSortOrder.Ascending)
                                _bandedGridView.Bands[i].Columns[0].SortOrder = ColumnSortOrder.Descending;
                            else
                                _bandedGridView.Bands[i].Columns[0].SortOrder = ColumnSortOrder.Ascending;
                        }
                        else
                        {
                            if (_bandedGridView.Bands[i].Columns.Count > 0)
                                _bandedGridView.Bands[i].Columns[0].SortOrder = ColumnSortOrder.None;
                        }
                    }
                }
            }
            catch (Exception ex)
            {
                Publib._showError(ex);
            }
        }
        /// <summary>
        /// Saves the new width of a numbered band into its stored column setting, so the next
        /// _loadBand call restores it.
        /// </summary>
        private void bandedGridView_BandWidthChanged(object sender, BandEventArgs e)
        {
            if (_oGridViewModel != null)
            {
                // Only bands named gbStt plus a number are stored; that number is matched against
                // C_ORDER.
                if (e.Band.Name.Contains("gbStt"))
                {
                    e.Band.OptionsBand.FixedWidth = true;
                    int _index = NumberUtils._attemptConvertInt(e.Band.Name.Replace("gbStt", ""));
                    // Only orders above zero are stored, so width changes to gbStt0 are never
                    // saved.
                    if (_index > 0)
                    {
                        GridViewColumnModel _obj = GridViewColumnModel._loadData(_objSettings, _oGridViewModel).Where(p => p.C_ORDER == _index).FirstOrDefault();
                        if (_obj != null)
                        {
                            // C_PROPERTIES is a semicolon-separated key=value list. An empty list
                            // becomes "Width=W;", an existing Width entry is rewritten, and
                            // otherwise the entry is appended; e.g. "View=true;Width=120;" widened
                            // to 150 becomes "View=true;Width=150;".
                            if (vString._getValueToString(_obj.C_PROPERTIES) == "")
                            {
                                _obj.C_PROPERTIES = "Width=" + e.Band.Width + ";";
                            }
                            else
                            {
                                List<string> _temp = _obj.C_PROPERTIES.Split(';').ToList();
                                string _strWid = _temp.Where(p => p.Contains("Width")).FirstOrDefault();
                                if (vString._getValueToString(_strWid) != "")
                                {
                                    _obj.C_PROPERTIES = _obj.C_PROPERTIES.Replace(_strWid, "Width=" + e.Band.Width);
                                }
                                else
                                {
                                    _obj.C_PROPERTIES += "Width=" + e.Band.Width + ";";
                                }
                            }
                            // Raising MinWidth to the new width means the band can later be
                            // widened but not dragged narrower than this.
                            e.Band.MinWidth = e.Band.Width;
                            // Writes the changed setting back through GridViewColumnModel._update
                            // right away, on every width change.
                            GridViewColumnModel._update(_objSettings, _obj, true);
                        }
                    }
                }
            }
        }
        /// <summary>
        /// Rebuilds the view's bands from the active column settings. One user lookup editor is
        /// built per call and shared by every user column.
        /// </summary>
        public static void _loadBand<T>(objSettings _objSettings, BandedGridView bandedGridView, GridViewModel _oGridViewModel, T _model)
        {
            if (_oGridViewModel != null)
            {
                RepositoryItemGridLookUpEdit _rpNguoiLap = _loadNguoiSuDung(_objSettings);
                List<GridViewColumnModel> _oGridViewColumnModels = GridViewColumnModel._loadData(_objSettings, _oGridViewModel).Where(p => p.C_STATUS == "HOAT_DONG").ToList();
                // With no active settings, the existing bands are left as they are.
                if (_oGridViewColumnModels != null && _oGridViewColumnModels.Count > 0)
                {

                    // Resets bands gbStt0 to gbStt29: each is hidden and loses its first column,
                    // so bands with no active setting stay hidden. Only one column is removed per
                    // band, and bands numbered 30 or higher are never reset.
                    for (int i = 0; i < 30; i++)
                    {
                        string _bandName = "gbStt" + i;
                        GridBand gridBand = bandedGridView.Bands[_bandName];
                        if (gridBand != null)
                        {
                            gridBand.Visible = false;
                            if (gridBand.Columns.Count > 0)
                            {
                                gridBand.Columns.RemoveAt(0);
                            }
                        }
                    }
                    // Each setting fills the band numbered by its C_ORDER; two settings with the
                    // same order put two columns into one band.
                    foreach (GridViewColumnModel _obj in _oGridViewColumnModels)
                    {
                        _createBand<T>(bandedGridView, _obj, _model, _rpNguoiLap);
                    }
                }
            }
        }
        /// <summary>
        /// Builds one column from one setting and adds it to the matching band; a setting whose
        /// band does not exist in the view adds nothing.
        /// </summary>
        public static void _createBand<T>(BandedGridView bandedGridView, GridViewColumnModel _obj, T _model, RepositoryItemGridLookUpEdit rpNguoiLap)
        {
            string _bandName = "gbStt" + _obj.C_ORDER;
            GridBand gridBand = bandedGridView.Bands[_bandName];
            if (gridBand != null)
            {
                BandedGridColumn gridColumn = new BandedGridColumn();
                gridColumn.AppearanceCell.Font = new Font("Microsoft Sans Serif", 9.75f);
                gridColumn.AppearanceCell.Options.UseFont = true;
                gridColumn.AppearanceCell.Options.UseTextOptions = true;
                // A nonblank SummaryItemType.Sum value adds a Sum summary on the column's field
                // and uses that value as the summary's display format.
                string strSummaryItemType = _getPropertiesBand(_obj.C_PROPERTIES, "SummaryItemType.Sum");
                if (vString._getValueToString(strSummaryItemType) != "")
                {
                    gridColumn.Summary.AddRange(new DevExpress.XtraGrid.GridSummaryItem[] { new DevExpress.XtraGrid.GridColumnSummaryItem(DevExpress.Data.SummaryItemType.Sum, _obj.C_CODE, strSummaryItemType) });
                }
                gridColumn.Caption = vString._getValueToString(_obj.C_NAME);
                // The editor is chosen by the type name Publib._getProperties reports for the
                // model property; Nullable`1 is the name every nullable value type reports, so
                // nullable dates and numbers share the numeric branch.
                switch (Publib._getProperties<T>(_model, _obj.C_CODE))
                {
                    case "String":
                        if (_obj.C_CODE == "FK_USER" || _obj.C_CODE == "FK_APPROVER" || _obj.C_CODE == "FK_USER_DELETE")
                            gridColumn.ColumnEdit = rpNguoiLap;
                        else
                            gridColumn.ColumnEdit = vRepository._rpMemoEdit();
                        break;
                    case "Boolean":
                        gridColumn.ColumnEdit = vRepository._rpCheck();
                        break;
                    case "Single":
                    case "Decimal":
                    case "Nullable`1":
                    case "Int32":
                        // Listed date fields are centred. A View setting that converts to true
                        // gives a dd/MM/yyyy display format with no editor, a blank View gives a
                        // masked date editor, and any other View value gives neither.
                        if (_obj.C_CODE == "C_INVOICE_DATE" || _obj.C_CODE == "C_DELIVERY_DATE" || _obj.C_CODE == "C_ADDITIONAL_REFERENCE_DATE" ||
                            _obj.C_CODE == "C_CREATE_DATE" || _obj.C_CODE == "C_PAYMENT_TERM" || _obj.C_CODE == "C_DATE_CONVERSION" || _obj.C_CODE == "C_RECEIVED_DATE"
                            || _obj.C_CODE == "C_DELIVERY_ORDER_DATE" || _obj.C_CODE == "C_DELIVERY_DATE" || _obj.C_CODE == "C_DELETE_DATE")
                        {
                            gridColumn.AppearanceCell.TextOptions.HAlignment = HorzAlignment.Center;
                            string _View = _getPropertiesBand(_obj.C_PROPERTIES, "View");
                            if (_View != "")
                            {
                                if (NumberUtils._attemptConvertBool(_View))
                                {
                                    gridColumn.DisplayFormat.FormatType = DevExpress.Utils.FormatType.Custom;
                                    gridColumn.DisplayFormat.FormatString = "dd/MM/yyyy";
                                }
                            }
                            else
                                gridColumn.ColumnEdit = vRepository._maskDatetime("dd/MM/yyyy");
                        }
                        else
                        {
                            // Every other numeric field gets a right-aligned decimal editor.
                            gridColumn.ColumnEdit = vRepository._rpDecimal(0);
                            gridColumn.AppearanceCell.TextOptions.HAlignment = HorzAlignment.Far;
                        }
                        break;
                    case "DateTime":
                        gridColumn.ColumnEdit = vRepository._rpMemoEdit();
                        break;
                }
                // A stored alignment is the numeric value of HorzAlignment and overrides whatever
                // the type branch set.
                string _strAlign = _getPropertiesBand(_obj.C_PROPERTIES, "AppearanceCell.TextOptions.HAlignment");
                int _align = NumberUtils._attemptConvertInt(_strAlign);
                if (vString._getValueToString(_strAlign) != "")
                {
                    gridColumn.AppearanceCell.TextOptions.HAlignment = (DevExpress.Utils.HorzAlignment)_align;
                }
                gridColumn.AppearanceCell.TextOptions.VAlignment = VertAlignment.Center;
                gridColumn.FieldName = vString._getValueToString(_obj.C_CODE);
                gridColumn.Name = "col" + vString._getValueToString(_obj.C_CODE);

                // Width drives the column width, the band width and the band minimum together;
                // e.g. Width=120 makes all three 120.
                int _width = NumberUtils._attemptConvertInt(_getPropertiesBand(_obj.C_PROPERTIES, "Width"));
                gridColumn.Width = _width;
                gridBand.Width = _width;
                gridBand.MinWidth = _width;

                gridColumn.Visible = true;
                gridBand.Visible = true;
                // FixedWidth false lets the user resize the band until bandedGridView_MouseDown
                // pins it again.
                gridBand.OptionsBand.FixedWidth = false;
                gridBand.Caption = vString._getValueToString(_obj.C_NAME);
                gridBand.Columns.Add(gridColumn);
            }
        }
        /// <summary>
        /// Reads one value from a key=value list; e.g. ("View=true;Width=120;", "Width") returns
        /// "120". A missing key, an entry without '=' or any exception returns empty text.
        /// </summary>
        public static string _getPropertiesBand(string _propertiesValue, string _properties)
        {
            try
            {
                List<string> _splitList = vString._getValueToString(_propertiesValue).Split(';').ToList();
                _splitList = _splitList.Where(p => vString._getValueToString(p) != "").ToList();
                // The first entry that contains the key as a substring wins, so entry order
                // matters and a key that is part of another key's name can match that other entry.
                string _text = _splitList.Where(p => p.Contains(_properties)).FirstOrDefault();
                if (vString._getValueToString(_text) != "")
                {
                    // Only the text between the first and second '=' is returned, so a value that
                    // itself contains '=' is cut short.
                    _splitList = _text.Split('=').ToList();
                    if (_splitList.Count > 1)
                        return (_splitList[1]);
                    return "";
                }
                return "";
            }
            catch (Exception)
            {
                return "";
            }
        }
        /// <summary>
        /// Builds the lookup editor for user columns: it shows C_NAME and stores PK_USER, and loads
        /// the whole user list through UserModel._loadData each time it is called.
        /// </summary>
        private static RepositoryItemGridLookUpEdit _loadNguoiSuDung(objSettings _objSettings)
        {
            RepositoryItemGridLookUpEdit _return = new RepositoryItemGridLookUpEdit();
            _return.View.OptionsView.ShowAutoFilterRow = true;
            List<UserModel> _oUserModels = UserModel._loadData(_objSettings, new UserModel());
            _return.DataSource = _oUserModels;
            _return.DisplayMember = "C_NAME";
            _return.ValueMember = "PK_USER";
            GridColumn _colID = new GridColumn();
            GridColumn _colName = new GridColumn();

            _colID.FieldName = "PK_USER";
            _colID.Caption = "Mã";
            _colID.Visible = true;
            _colID.VisibleIndex = 0;
            _colID.Width = 10;
            _colID.AppearanceHeader.Font = new Font("Microsoft Sans Serif", 9.75f, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, 0);
            _colID.AppearanceHeader.TextOptions.HAlignment = DevExpress.Utils.HorzAlignment.Center;
            _colID.AppearanceHeader.Options.UseFont = true;
            _colID.AppearanceHeader.Options.UseTextOptions = true;
            _colID.AppearanceCell.Font = new Font("Microsoft Sans Serif", 9.75f, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, 0);
            _colID.AppearanceCell.Options.UseFont = true;
            _colID.AppearanceCell.Options.UseTextOptions = true;
            _colID.OptionsFilter.AllowFilter = false;

            _colName.FieldName = "C_NAME";
            _colName.Caption = "Tên người lập";
            _colName.Visible = true;
            _colName.VisibleIndex = 0;
            _colName.AppearanceHeader.Font = new Font("Microsoft Sans Serif", 9.75f, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, 0);
            _colName.AppearanceHeader.TextOptions.HAlignment = DevExpress.Utils.HorzAlignment.Center;
            _colName.AppearanceHeader.Options.UseFont = true;
            _colName.AppearanceHeader.Options.UseTextOptions = true;
            _colName.AppearanceCell.Font = new Font("Microsoft Sans Serif", 9.75f, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, 0);
            _colName.AppearanceCell.Options.UseFont = true;
            _colName.AppearanceCell.Options.UseTextOptions = true;
            _colName.OptionsFilter.AllowFilter = false;

            _return.View.Columns.AddRange(new DevExpress.XtraGrid.Columns.GridColumn[] { _colID, _colName });
            // Both popup columns filter by substring in the popup's auto-filter row, while text
            // typed into the editor itself filters with StartsWith.
            _return.View.Columns["PK_USER"].OptionsFilter.AutoFilterCondition = AutoFilterCondition.Contains;
            _return.View.Columns["PK_USER"].OptionsFilter.AllowAutoFilter = true;

            _return.View.Columns["C_NAME"].OptionsFilter.AutoFilterCondition = AutoFilterCondition.Contains;
            _return.View.Columns["C_NAME"].OptionsFilter.AllowAutoFilter = true;

            _return.PopupFilterMode = PopupFilterMode.StartsWith;
            _return.TextEditStyle = TextEditStyles.Standard;
            // The popup opens as soon as the user types, and AllowNullInput lets the user clear
            // the value.
            _return.ImmediatePopup = true;
            _return.AllowNullInput = DevExpress.Utils.DefaultBoolean.True;

            return _return;
        }
    }
}
