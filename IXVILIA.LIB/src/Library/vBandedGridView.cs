/*
 * Paints, colours and configures DevExpress banded grids for two screens: an invoice list and a
 * goods-entry list. The first constructor hooks a full set of view events and, when the view
 * settings record is active, rebuilds the configurable bands from stored column settings. The
 * second constructor hooks only a footer painter for the goods grid. Every handler reads the
 * instance fields set at construction rather than anything passed with the event, and the footer
 * painters re-read the grid's DataSource list, filter it and sum it on every repaint. Band widths
 * the user drags are written back into each column's "key=value;" property string, which
 * _getPropertiesBand parses again the next time _createBand builds that band.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using IXVILIA.LIB.Model;
using DevExpress.XtraGrid.Views.BandedGrid;
using DevExpress.XtraGrid.Views.Base;
using DevExpress.XtraGrid.Views.Grid;
using System.Drawing;
using DevExpress.XtraGrid.Columns;
using System.Drawing.Drawing2D;
using System.Windows.Forms;
using DevExpress.XtraEditors;
using DevExpress.XtraEditors.Controls;
using DevExpress.XtraEditors.Repository;

namespace IXVILIA.LIB.Library
{
    /// <summary>
    /// Wraps one BandedGridView together with its settings objects. The view's event subscriptions
    /// hold delegates to this instance, so the instance stays reachable for as long as the view
    /// keeps those handlers. Several handlers cast DataSource to a specific list type, so each
    /// instance must only be attached to a view bound to that type.
    /// </summary>
    public class vBandedGridView
    {
        /// <summary>
        /// The view every handler works on; handlers use this field rather than the sender when
        /// they read DataSource or call CalcHitInfo, and both _loadDefault methods overwrite it.
        /// </summary>
        public BandedGridView _bandedGridView;
        public objSettings _objSettings { get; set; }
        public UnitModel _oUnitModel { get; set; }
        public GridViewModel _oGridViewModel { get; set; }
        /// <summary>
        /// Culture name passed to ConvertObject for footer number formatting; only the second
        /// constructor sets it, so footers of the invoice-list view format with the empty string.
        /// </summary>
        public String _specificCulture = "";
        private static readonly Font _fontBold = new Font("Microsoft Sans Serif", 9.75F, System.Drawing.FontStyle.Bold, GraphicsUnit.Point, ((byte)(0)));
        private static readonly Font _fontRegular = new Font("Microsoft Sans Serif", 9.75F, System.Drawing.FontStyle.Regular, GraphicsUnit.Point, ((byte)(0)));
        private static readonly Font _fontStrikeout = new Font("Microsoft Sans Serif", 9.75F, System.Drawing.FontStyle.Strikeout, GraphicsUnit.Point, ((byte)(0)));
        /// <summary>
        /// Invoice-list constructor: events are wired first, and then, only when a GridViewModel is
        /// supplied whose C_STATUS is "HOAT_DONG", the configurable bands are rebuilt.
        /// _oGridViewModel is also what BandWidthChanged checks before it saves widths.
        /// </summary>
        public vBandedGridView(BandedGridView bandedGridView, objSettings objSettings, UnitModel oUnitModel, GridViewModel oGridViewModel)
        {
            _bandedGridView = bandedGridView;
            _objSettings = objSettings;
            _oUnitModel = oUnitModel;
            _oGridViewModel = oGridViewModel;
            _loadDefaultEvent(_bandedGridView);
            if (_oGridViewModel != null && _oGridViewModel.C_STATUS == "HOAT_DONG")
            {

                // The fresh InvoiceModel carries no data; _createBand only uses it so that
                // Publib._getProperties can report the property type of each configured field
                // code.
                _loadBand(_objSettings, _bandedGridView, _oGridViewModel, new InvoiceModel());
            }
        }
        /// <summary>
        /// Goods-entry constructor: it sets the culture and hooks only the _SP footer painter, so
        /// none of the invoice-list cell, row, sort or width handlers run for this view and no
        /// bands are rebuilt.
        /// </summary>
        public vBandedGridView(BandedGridView bandedGridView, objSettings objSettings, String SpecificCulture, UnitModel oUnitModel)
        {
            _bandedGridView = bandedGridView;
            _specificCulture = SpecificCulture;
            _objSettings = objSettings;
            _oUnitModel = oUnitModel;
            _loadDefaultEvent_SP(_bandedGridView);
        }
        /// <summary>
        /// Each call adds another subscription with +=, so calling this twice on the same view
        /// makes every handler run twice per event. Any exception raised while subscribing is shown
        /// through Publib._showError instead of propagating.
        /// </summary>
        public void _loadDefaultEvent(BandedGridView bandedGridView)
        {
            try
            {
                _bandedGridView = bandedGridView;
                // The footer-cell painter computes its totals from DataSource on every paint, so
                // the footer always reflects the current list without any cached sum to
                // invalidate.
                bandedGridView.CustomDrawFooterCell += bandedGridView_CustomDrawFooterCell;
                bandedGridView.CustomDrawFooter += bandedGridView_CustomDrawFooter;
                bandedGridView.CustomDrawBandHeader += bandedGridView_CustomDrawBandHeader;
                bandedGridView.CustomDrawCell += bandedGridView_CustomDrawCell;
                bandedGridView.RowStyle += bandedGridView_RowStyle;
                bandedGridView.CustomColumnDisplayText += bandedGridView_CustomColumnDisplayText;
                bandedGridView.RowCellStyle += bandedGridView_RowCellStyle;
                bandedGridView.MouseDown += bandedGridView_MouseDown;
                // BandWidthChanged is what persists user-resized widths; MouseDown resets a band's
                // MinWidth to 10, which undoes the minimum that BandWidthChanged sets after a
                // save.
                bandedGridView.BandWidthChanged += bandedGridView_BandWidthChanged;
            }
            catch (Exception ex)
            {
                Publib._showError(ex);
            }
        }

        /// <summary>
        /// Hooks only the goods-grid footer painter and stores the view; errors are shown rather
        /// than thrown.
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
        /// Footer painter for the invoice list. Cells at visible positions 1 to 3 share one
        /// row-count label. The other cells are chosen by field name: payment, pre-tax and tax
        /// totals follow status rules and are drawn by the shared code at the end of the method,
        /// while the reduction and sales labels draw themselves and return early. Every sum starts
        /// from the full DataSource list, not from the rows that remain visible after filtering.
        /// </summary>
        public void bandedGridView_CustomDrawFooterCell(object sender, DevExpress.XtraGrid.Views.Grid.FooterCellCustomDrawEventArgs e)
        {
            Rectangle r = e.Bounds;
            decimal _totalMoney = 0;
            Int32 _soPhanLeTinh = 0;

            DevExpress.XtraGrid.Views.Grid.GridView view = (DevExpress.XtraGrid.Views.Grid.GridView)sender;
            if ((((DevExpress.XtraGrid.Views.Base.RowCellObjectCustomDrawEventArgs)(e)).Column.VisibleIndex == 1 || ((DevExpress.XtraGrid.Views.Base.RowCellObjectCustomDrawEventArgs)(e)).Column.VisibleIndex == 2
                || ((DevExpress.XtraGrid.Views.Base.RowCellObjectCustomDrawEventArgs)(e)).Column.VisibleIndex == 3) && view != null)
            {
                // DataRowCount is the number of data rows the view currently shows, formatted for
                // vi-VN with 0 decimals; for example 1234 rows becomes "1.234" in that culture's
                // grouping.
                e.Info.Value = "Số dòng: " + ConvertObject._convertDecimalToStringN("vi-VN", NumberUtils._attemptConvertDecimal(_bandedGridView.DataRowCount), 0);
                e.Appearance.TextOptions.HAlignment = DevExpress.Utils.HorzAlignment.Near;
                // Value is already a string at this point, and "{0:n0}" has no effect on a string
                // argument, so DisplayText is simply the label text.
                e.Info.DisplayText = string.Format("{0:n0}", e.Info.Value);
                Rectangle textRect = e.Info.Bounds;
                String text = e.Info.DisplayText;
                // ColumnsInfo is indexed by on-screen position. The label spans from the left edge
                // of position 1 across the widths of positions 1 and 3; for example, a left edge
                // at x=40 with widths 80 and 120 gives a 200-pixel text area starting at x=40.
                Rectangle bound1 = ((DevExpress.XtraGrid.Views.Grid.ViewInfo.GridViewInfo)view.GetViewInfo()).ColumnsInfo[1].Bounds;
                Rectangle bound2 = ((DevExpress.XtraGrid.Views.Grid.ViewInfo.GridViewInfo)view.GetViewInfo()).ColumnsInfo[3].Bounds;
                e.Appearance.Font = _fontBold;
                e.Info.Bounds = new Rectangle(bound1.Left, textRect.Top, bound1.Width + bound2.Width, textRect.Height);
                e.Appearance.DrawString(e.Cache, e.Info.DisplayText, e.Info.Bounds);
                ControlPaint.DrawBorder(e.Graphics, textRect, Color.FromArgb(217, 218, 224), ButtonBorderStyle.None);
                // Setting Handled to true stops the default painting for each of the three cells,
                // so the painters of cells 2 and 3 do not draw over the spanned label that cell 1
                // started.
                e.Handled = true;
            }
            else
            {
                try
                {
                    if (((DevExpress.XtraGrid.Views.Base.RowCellObjectCustomDrawEventArgs)(e)).Column.FieldName == "C_TOTAL_PAYMENT")
                    {
                        // The cast requires DataSource to be exactly List<InvoiceModel>; any other
                        // binding throws, and the catch below rethrows it to the grid's paint
                        // call.
                        List<InvoiceModel> _lstInvoiceModel = (List<InvoiceModel>)this._bandedGridView.DataSource;
                        if (_lstInvoiceModel != null && _lstInvoiceModel.Count > 0)
                        {
                            // The decimal count is taken from the first row's C_STRUCTURE_DECIMAL
                            // and C_MONEY_TYPE and applied to the whole total, so mixed-currency
                            // lists are formatted by whichever row is first.
                            _soPhanLeTinh = Publib._formatTypeMoney(vString._getValueToString(_lstInvoiceModel[0].C_STRUCTURE_DECIMAL), "TONGTIEN_THANHTOAN", _objSettings, _lstInvoiceModel[0].C_MONEY_TYPE);

                            // CRM rule: if any row has an invoice number that converts to 0 and
                            // C_INVOICE_SOURCE "CRM", only those rows are summed and every status
                            // rule below is skipped. The same rule opens every total branch in
                            // this method.
                            List<InvoiceModel> _invoiceModel = _lstInvoiceModel.Where(p => NumberUtils._attemptConvertInt(p.C_INVOICE_NUMBER) == 0 && vString._getValueToString(p.C_INVOICE_SOURCE) == "CRM").ToList();
                            if (_invoiceModel != null && _invoiceModel.Count > 0)
                            {
                                _totalMoney = _invoiceModel.Sum(p => NumberUtils._attemptConvertDecimal(p.C_TOTAL_PAYMENT));
                            }
                            else
                            {
                                // When IsGhiTam is set, the total covers only unnumbered rows in
                                // status "GHI_TAM"; numbered invoices are left out entirely.
                                if (_objSettings.IsGhiTam)
                                {
                                    _lstInvoiceModel = _lstInvoiceModel.Where(p => NumberUtils._attemptConvertInt(p.C_INVOICE_NUMBER) == 0 && p.C_STATUS == "GHI_TAM").ToList();
                                    _totalMoney = _lstInvoiceModel.Sum(p => NumberUtils._attemptConvertDecimal(p.C_TOTAL_PAYMENT));
                                }
                                else
                                {
                                    // The main rule starts from numbered rows that are neither
                                    // "GIU_SO" nor "CHO_KY"; every bucket below is drawn from this
                                    // reduced list.
                                    _lstInvoiceModel = _lstInvoiceModel.Where(p => NumberUtils._attemptConvertInt(p.C_INVOICE_NUMBER) > 0 && p.C_STATUS != "GIU_SO" && p.C_STATUS != "CHO_KY").ToList();
                                    List<InvoiceModel> _invoiceModelGoc = _lstInvoiceModel.Where(p => p.C_PROCESS_INVOICE_STATUS == "HD_GOC" && p.C_STATUS != "GIU_SO").ToList();
                                    List<InvoiceModel> _invoiceModelBiThayThe = _lstInvoiceModel.Where(p => p.C_PROCESS_INVOICE_STATUS == "HD_BI_THAY_THE").ToList();
                                    List<InvoiceModel> _invoiceModelThayThe = _lstInvoiceModel.Where(p => p.C_PROCESS_INVOICE_STATUS == "HD_THAY_THE").ToList();
                                    List<InvoiceModel> _invoiceModelXoa = _lstInvoiceModel.Where(p => p.C_PROCESS_INVOICE_STATUS == "HD_XOA").ToList();
                                    List<InvoiceModel> _invoiceModelBiDieuChinh = _lstInvoiceModel.Where(p => p.C_PROCESS_INVOICE_STATUS == "HD_BI_DIEU_CHINH").ToList();
                                    List<InvoiceModel> _invoiceModelDieuChinhTang = _lstInvoiceModel.Where(p => vString._getValueToString(p.C_PROCESS_INVOICE_STATUS) == "HD_DIEU_CHINH" && vString._getValueToString(p.C_ADJUSTED_FORM) == "DC_TANG").ToList();
                                    List<InvoiceModel> _invoiceModelDieuChinhGiam = _lstInvoiceModel.Where(p => vString._getValueToString(p.C_PROCESS_INVOICE_STATUS) == "HD_DIEU_CHINH" && vString._getValueToString(p.C_ADJUSTED_FORM) == "DC_GIAM").ToList();
                                    List<InvoiceModel> _invoiceModelDieuChinhDieuChinhKhongTinhThue = _lstInvoiceModel.Where(p => NumberUtils._attemptConvertBool(p.C_IS_ONLY_DISCOUNT)).ToList();

                                    // Payment total = HD_GOC + HD_THAY_THE + HD_BI_DIEU_CHINH +
                                    // DC_TANG − rows flagged C_IS_ONLY_DISCOUNT. For example, 1000
                                    // + 300 + 200 + 50 − 20 = 1530. Rows in HD_BI_THAY_THE, HD_XOA
                                    // or DC_GIAM add nothing here; DC_GIAM payments appear in the
                                    // separate label footers instead. An only-discount row that
                                    // also sits in an added bucket is counted once and then
                                    // removed once, so its net effect is 0.
                                    _totalMoney = _invoiceModelGoc.Sum(p => NumberUtils._attemptConvertDecimal(p.C_TOTAL_PAYMENT))
                                                + _invoiceModelThayThe.Sum(p => NumberUtils._attemptConvertDecimal(p.C_TOTAL_PAYMENT))
                                                + _invoiceModelBiDieuChinh.Sum(p => NumberUtils._attemptConvertDecimal(p.C_TOTAL_PAYMENT)) + _invoiceModelDieuChinhTang.Sum(p => NumberUtils._attemptConvertDecimal(p.C_TOTAL_PAYMENT))
                                                - _invoiceModelDieuChinhDieuChinhKhongTinhThue.Sum(p => NumberUtils._attemptConvertDecimal(p.C_TOTAL_PAYMENT));
                                }
                            }
                            e.Info.Value = _totalMoney;
                        }
                        else
                            e.Info.Value = 0;
                    }
                    else if (((DevExpress.XtraGrid.Views.Base.RowCellObjectCustomDrawEventArgs)(e)).Column.FieldName == "Status_receive_invoice")
                    {
                        List<InvoiceModel> _lstInvoiceModel = (List<InvoiceModel>)this._bandedGridView.DataSource;
                        if (_lstInvoiceModel != null && _lstInvoiceModel.Count > 0)
                        {
                            _soPhanLeTinh = Publib._formatTypeMoney(vString._getValueToString(_lstInvoiceModel[0].C_STRUCTURE_DECIMAL), "TONGTIEN_THANHTOAN", _objSettings, _lstInvoiceModel[0].C_MONEY_TYPE);

                            List<InvoiceModel> _invoiceModel = _lstInvoiceModel.Where(p => NumberUtils._attemptConvertInt(p.C_INVOICE_NUMBER) == 0 && vString._getValueToString(p.C_INVOICE_SOURCE) == "CRM").ToList();
                            if (_invoiceModel != null && _invoiceModel.Count > 0)
                            {
                                _totalMoney = _invoiceModel.Sum(p => NumberUtils._attemptConvertDecimal(p.C_TOTAL_PAYMENT));
                            }
                            else
                            {
                                if (_objSettings.IsGhiTam)
                                {
                                    _lstInvoiceModel = _lstInvoiceModel.Where(p => NumberUtils._attemptConvertInt(p.C_INVOICE_NUMBER) == 0 && p.C_STATUS == "GHI_TAM").ToList();
                                    _totalMoney = _lstInvoiceModel.Sum(p => NumberUtils._attemptConvertDecimal(p.C_TOTAL_PAYMENT));
                                }
                                else
                                {
                                    _lstInvoiceModel = _lstInvoiceModel.Where(p => NumberUtils._attemptConvertInt(p.C_INVOICE_NUMBER) > 0 && p.C_STATUS != "GIU_SO" && p.C_STATUS != "CHO_KY").ToList();

                                    List<InvoiceModel> _invoiceModelDieuChinhGiam = _lstInvoiceModel.Where(p => vString._getValueToString(p.C_PROCESS_INVOICE_STATUS) == "HD_DIEU_CHINH" && vString._getValueToString(p.C_ADJUSTED_FORM) == "DC_GIAM").ToList();

                                    _totalMoney = _invoiceModelDieuChinhGiam.Sum(p => NumberUtils._attemptConvertDecimal(p.C_TOTAL_PAYMENT));
                                }
                            }
                        }
                        e.Info.Value = "TTHĐ giảm trừ: " + _totalMoney;
                        Int32 iCot = view.Columns["Status_receive_invoice"].VisibleIndex;
                        e.Appearance.TextOptions.HAlignment = DevExpress.Utils.HorzAlignment.Near;
                        // When Publib._IsDecimal reports true for the total, it is formatted with
                        // the decimal count taken from the row format; otherwise it uses
                        // vChargeMoney._lamTronTien. When DataSource is empty, _soPhanLeTinh stays
                        // 0.
                        e.Info.DisplayText = Publib._IsDecimal(_totalMoney) ? ConvertObject._convertDecimalToStringN(_specificCulture, _totalMoney, _soPhanLeTinh) : ConvertObject._convertDecimalToStringN(_specificCulture, _totalMoney, vChargeMoney._lamTronTien);
                        e.Info.DisplayText = "TTHĐ giảm trừ: " + e.Info.DisplayText;
                        Rectangle textRect = e.Info.Bounds;
                        e.Appearance.ForeColor = Color.Blue;
                        // Both rectangles come from the same column, so the text area starts 10
                        // pixels inside that column and is twice its width; for example, a column
                        // at x=300 that is 150 wide gives a box from x=310 that is 300 wide,
                        // letting the label run into the next column.
                        Rectangle bound1 = ((DevExpress.XtraGrid.Views.Grid.ViewInfo.GridViewInfo)view.GetViewInfo()).ColumnsInfo[iCot].Bounds;
                        Rectangle bound2 = ((DevExpress.XtraGrid.Views.Grid.ViewInfo.GridViewInfo)view.GetViewInfo()).ColumnsInfo[iCot].Bounds;
                        e.Appearance.Font = _fontBold;
                        e.Info.Bounds = new Rectangle(bound1.Left + 10, textRect.Top, bound1.Width + bound2.Width, textRect.Height);
                        e.Appearance.DrawString(e.Cache, e.Info.DisplayText, e.Info.Bounds);
                        ControlPaint.DrawBorder(e.Graphics, textRect, Color.FromArgb(217, 218, 224), ButtonBorderStyle.None);
                        e.Handled = true;
                        // Returning here skips the shared dashed-border drawing at the end of the
                        // method, which would otherwise draw a second copy of the text.
                        return;
                    }
                    else if (((DevExpress.XtraGrid.Views.Base.RowCellObjectCustomDrawEventArgs)(e)).Column.FieldName == "ProcessInvoiceStatusName")
                    {
                        List<InvoiceModel> _lstInvoiceModel = (List<InvoiceModel>)this._bandedGridView.DataSource;
                        if (_lstInvoiceModel != null && _lstInvoiceModel.Count > 0)
                        {
                            _soPhanLeTinh = Publib._formatTypeMoney(vString._getValueToString(_lstInvoiceModel[0].C_STRUCTURE_DECIMAL), "TONGTIEN_THANHTOAN", _objSettings, _lstInvoiceModel[0].C_MONEY_TYPE);

                            List<InvoiceModel> _invoiceModel = _lstInvoiceModel.Where(p => NumberUtils._attemptConvertInt(p.C_INVOICE_NUMBER) == 0 && vString._getValueToString(p.C_INVOICE_SOURCE) == "CRM").ToList();
                            if (_invoiceModel != null && _invoiceModel.Count > 0)
                            {
                                _totalMoney = _invoiceModel.Sum(p => NumberUtils._attemptConvertDecimal(p.C_TOTAL_PAYMENT));
                            }
                            else
                            {
                                if (_objSettings.IsGhiTam)
                                {
                                    _lstInvoiceModel = _lstInvoiceModel.Where(p => NumberUtils._attemptConvertInt(p.C_INVOICE_NUMBER) == 0 && p.C_STATUS == "GHI_TAM").ToList();
                                    _totalMoney = _lstInvoiceModel.Sum(p => NumberUtils._attemptConvertDecimal(p.C_TOTAL_PAYMENT));
                                }
                                else
                                {
                                    _lstInvoiceModel = _lstInvoiceModel.Where(p => NumberUtils._attemptConvertInt(p.C_INVOICE_NUMBER) > 0 && p.C_STATUS != "GIU_SO" && p.C_STATUS != "CHO_KY").ToList();
                                    List<InvoiceModel> _invoiceModelDieuChinhGiam = _lstInvoiceModel.Where(p => vString._getValueToString(p.C_PROCESS_INVOICE_STATUS) == "HD_DIEU_CHINH" && vString._getValueToString(p.C_ADJUSTED_FORM) == "DC_GIAM").ToList();

                                    _totalMoney = _invoiceModelDieuChinhGiam.Sum(p => NumberUtils._attemptConvertDecimal(p.C_TOTAL_PAYMENT));
                                }
                            }
                        }
                        e.Info.Value = "TTHĐ giảm trừ: " + _totalMoney;
                        Int32 iCot = view.Columns["ProcessInvoiceStatusName"].VisibleIndex;
                        GridColumn column = view.Columns["Status_receive_invoice"];
                        Int32 iCotStatus = 0;
                        if (column != null)
                            iCotStatus = view.Columns["Status_receive_invoice"].VisibleIndex;
                        else
                        {
                            column = view.Columns["GHI_CHU"];
                            if (column != null)
                                iCotStatus = view.Columns["GHI_CHU"].VisibleIndex;
                        }
                        e.Appearance.TextOptions.HAlignment = DevExpress.Utils.HorzAlignment.Near;
                        e.Info.DisplayText = Publib._IsDecimal(_totalMoney) ? ConvertObject._convertDecimalToStringN(_specificCulture, _totalMoney, _soPhanLeTinh) : ConvertObject._convertDecimalToStringN(_specificCulture, _totalMoney, vChargeMoney._lamTronTien);
                        e.Info.DisplayText = "TTHĐ giảm trừ: " + e.Info.DisplayText;
                        Rectangle textRect = e.Info.Bounds;
                        e.Appearance.ForeColor = Color.Blue;
                        Rectangle bound1 = ((DevExpress.XtraGrid.Views.Grid.ViewInfo.GridViewInfo)view.GetViewInfo()).ColumnsInfo[iCot].Bounds;
                        Rectangle bound2 = ((DevExpress.XtraGrid.Views.Grid.ViewInfo.GridViewInfo)view.GetViewInfo()).ColumnsInfo[iCotStatus].Bounds;
                        e.Appearance.Font = _fontBold;
                        e.Info.Bounds = new Rectangle(bound1.Left + 10, textRect.Top, bound1.Width + bound2.Width, textRect.Height);
                        e.Appearance.DrawString(e.Cache, e.Info.DisplayText, e.Info.Bounds);
                        ControlPaint.DrawBorder(e.Graphics, textRect, Color.FromArgb(217, 218, 224), ButtonBorderStyle.None);
                        e.Handled = true;
                        return;
                    }
                    else if (((DevExpress.XtraGrid.Views.Base.RowCellObjectCustomDrawEventArgs)(e)).Column.FieldName == "CustomerNameDisplay")
                    {
                        e.Info.Value = "TTHĐ bán ra: ";
                        Int32 iCot = view.Columns["CustomerNameDisplay"].VisibleIndex;
                        e.Appearance.TextOptions.HAlignment = DevExpress.Utils.HorzAlignment.Near;
                        e.Info.DisplayText = string.Format("{0:n0}", e.Info.Value);
                        Rectangle textRect = e.Info.Bounds;
                        e.Appearance.ForeColor = Color.Blue;
                        Rectangle bound1 = ((DevExpress.XtraGrid.Views.Grid.ViewInfo.GridViewInfo)view.GetViewInfo()).ColumnsInfo[iCot].Bounds;
                        Rectangle bound2 = ((DevExpress.XtraGrid.Views.Grid.ViewInfo.GridViewInfo)view.GetViewInfo()).ColumnsInfo[iCot].Bounds;
                        e.Appearance.Font = _fontBold;
                        // Text starts 100 pixels before the column's right edge; for example, a
                        // column spanning x=200 to x=500 places the label at x=400, and the box is
                        // twice the column's width, so it extends into the next column.
                        e.Info.Bounds = new Rectangle(bound1.Right - 100, textRect.Top, bound1.Width + bound2.Width, textRect.Height);
                        e.Appearance.DrawString(e.Cache, e.Info.DisplayText, e.Info.Bounds);
                        ControlPaint.DrawBorder(e.Graphics, textRect, Color.FromArgb(217, 218, 224), ButtonBorderStyle.None);
                        e.Handled = true;
                        return;
                    }
                    else if (((DevExpress.XtraGrid.Views.Base.RowCellObjectCustomDrawEventArgs)(e)).Column.FieldName == "C_TOTAL")
                    {
                        List<InvoiceModel> _lstInvoiceModel = (List<InvoiceModel>)this._bandedGridView.DataSource;
                        if (_lstInvoiceModel != null && _lstInvoiceModel.Count > 0)
                        {
                            _soPhanLeTinh = Publib._formatTypeMoney(vString._getValueToString(_lstInvoiceModel[0].C_STRUCTURE_DECIMAL), "TONG_TIEN", _objSettings, _lstInvoiceModel[0].C_MONEY_TYPE);

                            List<InvoiceModel> _invoiceModel = _lstInvoiceModel.Where(p => NumberUtils._attemptConvertInt(p.C_INVOICE_NUMBER) == 0 && vString._getValueToString(p.C_INVOICE_SOURCE) == "CRM").ToList();
                            if (_invoiceModel != null && _invoiceModel.Count > 0)
                            {
                                _totalMoney = _invoiceModel.Sum(p => NumberUtils._attemptConvertDecimal(p.C_TOTAL));
                            }
                            else
                            {
                                if (_objSettings.IsGhiTam)
                                {
                                    _lstInvoiceModel = _lstInvoiceModel.Where(p => NumberUtils._attemptConvertInt(p.C_INVOICE_NUMBER) == 0 && p.C_STATUS == "GHI_TAM").ToList();
                                    _totalMoney = _lstInvoiceModel.Sum(p => NumberUtils._attemptConvertDecimal(p.C_TOTAL));
                                }
                                else
                                {
                                    _lstInvoiceModel = _lstInvoiceModel.Where(p => NumberUtils._attemptConvertInt(p.C_INVOICE_NUMBER) > 0).ToList();
                                    List<InvoiceModel> _invoiceModelGoc = _lstInvoiceModel.Where(p => p.C_PROCESS_INVOICE_STATUS == "HD_GOC" && p.C_STATUS != "GIU_SO").ToList();
                                    List<InvoiceModel> _invoiceModelBiThayThe = _lstInvoiceModel.Where(p => p.C_PROCESS_INVOICE_STATUS == "HD_BI_THAY_THE").ToList();
                                    List<InvoiceModel> _invoiceModelThayThe = _lstInvoiceModel.Where(p => p.C_PROCESS_INVOICE_STATUS == "HD_THAY_THE").ToList();
                                    List<InvoiceModel> _invoiceModelXoa = _lstInvoiceModel.Where(p => p.C_PROCESS_INVOICE_STATUS == "HD_XOA").ToList();
                                    List<InvoiceModel> _invoiceModelBiDieuChinh = _lstInvoiceModel.Where(p => p.C_PROCESS_INVOICE_STATUS == "HD_BI_DIEU_CHINH").ToList();
                                    List<InvoiceModel> _invoiceModelDieuChinhTang = _lstInvoiceModel.Where(p => vString._getValueToString(p.C_PROCESS_INVOICE_STATUS) == "HD_DIEU_CHINH" && vString._getValueToString(p.C_ADJUSTED_FORM) == "DC_TANG").ToList();
                                    List<InvoiceModel> _invoiceModelDieuChinhGiam = _lstInvoiceModel.Where(p => vString._getValueToString(p.C_PROCESS_INVOICE_STATUS) == "HD_DIEU_CHINH" && vString._getValueToString(p.C_ADJUSTED_FORM) == "DC_GIAM").ToList();
                                    List<InvoiceModel> _invoiceModelDieuChinhDieuChinhKhongTinhThue = _lstInvoiceModel.Where(p => NumberUtils._attemptConvertBool(p.C_IS_ONLY_DISCOUNT)).ToList();


                                    // Pre-tax total = HD_GOC − HD_BI_THAY_THE + HD_THAY_THE +
                                    // HD_BI_DIEU_CHINH + DC_TANG − DC_GIAM − only-discount rows.
                                    // For example, 1000 − 400 + 400 + 200 + 50 − 30 − 20 = 1200. A
                                    // replaced original counted in HD_GOC would be subtracted
                                    // again here only if it also carries HD_BI_THAY_THE; each
                                    // bucket is matched on C_PROCESS_INVOICE_STATUS alone.
                                    _totalMoney = _invoiceModelGoc.Sum(p => NumberUtils._attemptConvertDecimal(p.C_TOTAL)) - _invoiceModelBiThayThe.Sum(p => NumberUtils._attemptConvertDecimal(p.C_TOTAL))
                                                + _invoiceModelThayThe.Sum(p => NumberUtils._attemptConvertDecimal(p.C_TOTAL))
                                                + _invoiceModelBiDieuChinh.Sum(p => NumberUtils._attemptConvertDecimal(p.C_TOTAL)) + _invoiceModelDieuChinhTang.Sum(p => NumberUtils._attemptConvertDecimal(p.C_TOTAL))
                                                - _invoiceModelDieuChinhGiam.Sum(p => NumberUtils._attemptConvertDecimal(p.C_TOTAL)) - _invoiceModelDieuChinhDieuChinhKhongTinhThue.Sum(p => NumberUtils._attemptConvertDecimal(p.C_TOTAL));

                                }

                            }

                            e.Info.Value = _totalMoney;
                        }
                        else
                            e.Info.Value = 0;
                    }
                    else if (((DevExpress.XtraGrid.Views.Base.RowCellObjectCustomDrawEventArgs)(e)).Column.FieldName == "C_TOTAL_VAT")
                    {
                        List<InvoiceModel> _lstInvoiceModel = (List<InvoiceModel>)this._bandedGridView.DataSource;
                        if (_lstInvoiceModel != null && _lstInvoiceModel.Count > 0)
                        {
                            _soPhanLeTinh = Publib._formatTypeMoney(vString._getValueToString(_lstInvoiceModel[0].C_STRUCTURE_DECIMAL), "TIEN_THUE", _objSettings, _lstInvoiceModel[0].C_MONEY_TYPE);

                            List<InvoiceModel> _invoiceModel = _lstInvoiceModel.Where(p => NumberUtils._attemptConvertInt(p.C_INVOICE_NUMBER) == 0 && vString._getValueToString(p.C_INVOICE_SOURCE) == "CRM").ToList();
                            if (_invoiceModel != null && _invoiceModel.Count > 0)
                            {
                                _totalMoney = _invoiceModel.Sum(p => NumberUtils._attemptConvertDecimal(p.C_TOTAL_VAT));
                            }
                            else
                            {
                                if (_objSettings.IsGhiTam)
                                {
                                    _lstInvoiceModel = _lstInvoiceModel.Where(p => NumberUtils._attemptConvertInt(p.C_INVOICE_NUMBER) == 0 && p.C_STATUS == "GHI_TAM").ToList();
                                    _totalMoney = _lstInvoiceModel.Sum(p => NumberUtils._attemptConvertDecimal(p.C_TOTAL_VAT));
                                }
                                else
                                {
                                    _lstInvoiceModel = _lstInvoiceModel.Where(p => NumberUtils._attemptConvertInt(p.C_INVOICE_NUMBER) > 0).ToList();
                                    List<InvoiceModel> _invoiceModelGoc = _lstInvoiceModel.Where(p => p.C_PROCESS_INVOICE_STATUS == "HD_GOC" && p.C_STATUS != "GIU_SO").ToList();
                                    List<InvoiceModel> _invoiceModelBiThayThe = _lstInvoiceModel.Where(p => p.C_PROCESS_INVOICE_STATUS == "HD_BI_THAY_THE").ToList();
                                    List<InvoiceModel> _invoiceModelThayThe = _lstInvoiceModel.Where(p => p.C_PROCESS_INVOICE_STATUS == "HD_THAY_THE").ToList();
                                    List<InvoiceModel> _invoiceModelXoa = _lstInvoiceModel.Where(p => p.C_PROCESS_INVOICE_STATUS == "HD_XOA").ToList();
                                    List<InvoiceModel> _invoiceModelBiDieuChinh = _lstInvoiceModel.Where(p => p.C_PROCESS_INVOICE_STATUS == "HD_BI_DIEU_CHINH").ToList();
                                    List<InvoiceModel> _invoiceModelDieuChinhTang = _lstInvoiceModel.Where(p => vString._getValueToString(p.C_PROCESS_INVOICE_STATUS) == "HD_DIEU_CHINH" && vString._getValueToString(p.C_ADJUSTED_FORM) == "DC_TANG").ToList();
                                    List<InvoiceModel> _invoiceModelDieuChinhGiam = _lstInvoiceModel.Where(p => vString._getValueToString(p.C_PROCESS_INVOICE_STATUS) == "HD_DIEU_CHINH" && vString._getValueToString(p.C_ADJUSTED_FORM) == "DC_GIAM").ToList();
                                    List<InvoiceModel> _invoiceModelDieuChinhDieuChinhKhongTinhThue = _lstInvoiceModel.Where(p => NumberUtils._attemptConvertBool(p.C_IS_ONLY_DISCOUNT)).ToList();

                                    _totalMoney = _invoiceModelGoc.Sum(p => NumberUtils._attemptConvertDecimal(p.C_TOTAL_VAT)) - _invoiceModelBiThayThe.Sum(p => NumberUtils._attemptConvertDecimal(p.C_TOTAL_VAT))
                                                + _invoiceModelThayThe.Sum(p => NumberUtils._attemptConvertDecimal(p.C_TOTAL_VAT))
                                                + _invoiceModelBiDieuChinh.Sum(p => NumberUtils._attemptConvertDecimal(p.C_TOTAL_VAT)) + _invoiceModelDieuChinhTang.Sum(p => NumberUtils._attemptConvertDecimal(p.C_TOTAL_VAT))
                                                - _invoiceModelDieuChinhGiam.Sum(p => NumberUtils._attemptConvertDecimal(p.C_TOTAL_VAT)) - _invoiceModelDieuChinhDieuChinhKhongTinhThue.Sum(p => NumberUtils._attemptConvertDecimal(p.C_TOTAL_VAT));
                                }
                            }
                            e.Info.Value = _totalMoney;
                        }
                        else
                            e.Info.Value = 0;
                    }

                }
                catch (Exception)
                {
                    throw;
                }
                // Shared drawing for the three summed totals and for any footer cell whose field
                // matched no branch; such a cell falls through with _totalMoney still 0 and is
                // drawn as a formatted zero in blue.
                e.Appearance.ForeColor = Color.Blue;
                e.Info.DisplayText = Publib._IsDecimal(_totalMoney) ? ConvertObject._convertDecimalToStringN(_specificCulture, _totalMoney, _soPhanLeTinh) : ConvertObject._convertDecimalToStringN(_specificCulture, _totalMoney, vChargeMoney._lamTronTien);
                // The border is drawn with the unshrunk bounds before the text rectangle is inset.
                ControlPaint.DrawBorder(e.Graphics, r, Color.FromArgb(217, 218, 224), ButtonBorderStyle.Dashed);
                e.Appearance.Font = _fontBold;
                // Two insets keep the text clear of the border: for example, (0,0,100,20) becomes
                // (1,1,98,18) and then (3,1,94,18).
                r.Inflate(-1, -1);
                r.Inflate(-2, 0);
                e.Appearance.DrawString(e.Cache, e.Info.DisplayText, r);
                // For C_TOTAL, Handled stays false, so the grid still runs its own footer painting
                // for that cell after this text is drawn; every other cell painted here suppresses
                // it.
                if (((DevExpress.XtraGrid.Views.Base.RowCellObjectCustomDrawEventArgs)(e)).Column.FieldName == "C_TOTAL")
                {
                    e.Handled = false;
                }
                else
                    e.Handled = true;
            }
        }

        /// <summary>
        /// Footer painter for the goods grid. The C_STT and C_GOODS_NAME cells show a hint spanning
        /// both columns. Every other cell rebuilds a whole invoice from the goods rows through
        /// vChargeMoney and shows the matching figure. The recalculation runs once per footer cell
        /// on every paint.
        /// </summary>
        public void bandedGridView_CustomDrawFooterCell_SP(object sender, DevExpress.XtraGrid.Views.Grid.FooterCellCustomDrawEventArgs e)
        {
            Rectangle r = e.Bounds;
            DevExpress.XtraGrid.Views.Grid.GridView view = (DevExpress.XtraGrid.Views.Grid.GridView)sender;
            if ((((DevExpress.XtraGrid.Views.Base.RowCellObjectCustomDrawEventArgs)(e)).Column.FieldName == "C_STT" || ((DevExpress.XtraGrid.Views.Base.RowCellObjectCustomDrawEventArgs)(e)).Column.FieldName == "C_GOODS_NAME")
                && view != null)
            {
                Int32 iColStt = view.Columns["C_STT"].VisibleIndex;
                Int32 iColGoodName = view.Columns["C_GOODS_NAME"].VisibleIndex;
                e.Info.Value = "Ấn chuột phải chọn 'Thêm' để thêm dòng hàng hóa";
                e.Appearance.TextOptions.HAlignment = DevExpress.Utils.HorzAlignment.Near;
                e.Info.DisplayText = string.Format("{0:n0}", e.Info.Value);
                Rectangle textRect = e.Info.Bounds;
                String text = e.Info.DisplayText;
                Rectangle bound1 = ((DevExpress.XtraGrid.Views.Grid.ViewInfo.GridViewInfo)view.GetViewInfo()).ColumnsInfo[iColStt].Bounds;
                Rectangle bound2 = ((DevExpress.XtraGrid.Views.Grid.ViewInfo.GridViewInfo)view.GetViewInfo()).ColumnsInfo[iColGoodName].Bounds;
                e.Appearance.ForeColor = Color.Blue;
                e.Appearance.Font = _fontBold;
                // The hint box starts 10 pixels into the C_STT column and covers both columns plus
                // 100 extra pixels; for example, widths 40 and 200 give a 340-pixel box.
                e.Info.Bounds = new Rectangle(bound1.Left + 10, textRect.Top, bound1.Width + bound2.Width + 100, textRect.Height);
                e.Appearance.DrawString(e.Cache, e.Info.DisplayText, e.Info.Bounds);
                ControlPaint.DrawBorder(e.Graphics, textRect, Color.FromArgb(217, 218, 224), ButtonBorderStyle.None);
                e.Handled = true;
            }
            else
            {
                decimal _totalMoney = 0m;
                // Starts as an empty model so the decimal-count lookups after the try block always
                // have an object, even when the list is empty or the cast fails.
                GoodsRelateInvoiceModel _goodsModel = new GoodsRelateInvoiceModel();
                try
                {
                    List<GoodsRelateInvoiceModel> _lstGoodModel = (List<GoodsRelateInvoiceModel>)this._bandedGridView.DataSource;
                    if (_lstGoodModel != null && _lstGoodModel.Count > 0)
                    {
                        // Only rows that are not comments and have a goods code or a goods name
                        // take part; the first of them supplies the money format and the currency
                        // for the whole footer.
                        _lstGoodModel = _lstGoodModel.Where(p => p.IsComment == false && (vString._getValueToString(p.C_GOODS_CODE) != "" || vString._getValueToString(p.C_GOODS_NAME) != "")).ToList();
                        if (_lstGoodModel != null && _lstGoodModel.Count > 0)
                            _goodsModel = _lstGoodModel[0];
                        // A throwaway invoice that the charge routine fills with totals; its
                        // decimal structure is copied from the first goods row so that rounding
                        // inside the routine follows that row's format.
                        InvoiceModel _invoiceModel = new InvoiceModel();
                        _invoiceModel.C_STRUCTURE_DECIMAL = vString._getValueToString(_goodsModel.C_MONEY_FORMAT);
                        // Estate mode uses its own charge routine, which is not given the
                        // currency; the regular routine receives the first row's C_MONEY_TYPE.
                        if (_objSettings._oSystemPara.IsEstate)
                            vChargeMoney._chargeMoneyInvoiceEstate(_lstGoodModel, _invoiceModel, _objSettings);
                        else
                            vChargeMoney._chargeMoneyInvoice(_lstGoodModel, _invoiceModel, _objSettings, _goodsModel.C_MONEY_TYPE);

                        if (((DevExpress.XtraGrid.Views.Base.RowCellObjectCustomDrawEventArgs)(e)).Column.FieldName == "C_TOTAL_PAYMENT")
                        {
                            // With IsRound on, the payment is rounded using the negated
                            // RoundNumber as the digit argument; with it off, the computed payment
                            // is shown as it stands.
                            if (_objSettings._oSystemPara.IsRound)
                                _totalMoney = NumberUtils.Round(NumberUtils._attemptConvertDecimal(_invoiceModel.C_TOTAL_PAYMENT), -NumberUtils._attemptConvertInt(_objSettings._oSystemPara.RoundNumber));
                            else
                                _totalMoney = NumberUtils._attemptConvertDecimal(_invoiceModel.C_TOTAL_PAYMENT);

                        }
                        else if (((DevExpress.XtraGrid.Views.Base.RowCellObjectCustomDrawEventArgs)(e)).Column.FieldName == "C_TOTAL_VAT")
                        {
                            // The tax footer adds the three separate tax buckets the charge
                            // routine produces, so a line taxed at any rate is included exactly
                            // once.
                            _totalMoney = NumberUtils._attemptConvertDecimal(_invoiceModel.C_TOTAL_VAT5) + NumberUtils._attemptConvertDecimal(_invoiceModel.C_TOTAL_VAT10)
                                            + NumberUtils._attemptConvertDecimal(_invoiceModel.C_TOTAL_VAT_OTHER);
                        }
                        else if (((DevExpress.XtraGrid.Views.Base.RowCellObjectCustomDrawEventArgs)(e)).Column.FieldName == "C_TOTAL_DISCOUNT")
                        {
                            _totalMoney = NumberUtils._attemptConvertDecimal(_invoiceModel.C_TOTAL_DISCOUNT);
                        }
                        else if (((DevExpress.XtraGrid.Views.Base.RowCellObjectCustomDrawEventArgs)(e)).Column.FieldName == "C_MONEY")
                        {
                            // The C_MONEY column's footer shows the invoice's pre-tax C_TOTAL, not
                            // a direct sum of the column.
                            _totalMoney = NumberUtils._attemptConvertDecimal(_invoiceModel.C_TOTAL);
                        }
                        // For the "DIEN-NUOC" unit group, the quantity footer sums C_NUMBER only
                        // over rows with a non-zero price; for example, quantities 10, 5 and 3 at
                        // prices 2000, 0 and 1500 give 13.
                        if (_oUnitModel.C_GROUP_UNIT_CODE == "DIEN-NUOC")
                        {
                            if (((DevExpress.XtraGrid.Views.Base.RowCellObjectCustomDrawEventArgs)(e)).Column.FieldName == "C_NUMBER")
                            {
                                _totalMoney = NumberUtils._attemptConvertDecimal(_lstGoodModel.Where(p => NumberUtils._attemptConvertDecimal(p.C_PRICE) != 0).Sum(p => NumberUtils._attemptConvertDecimal(p.C_NUMBER)));
                            }
                        }
                        e.Info.Value = _totalMoney;
                    }
                    else
                        e.Info.Value = 0;
                }
                catch (Exception ex)
                {
                    // Errors are shown and painting continues, so the cell is drawn with whatever
                    // _totalMoney held when the error occurred, which is 0 if it failed before any
                    // assignment.
                    Publib._showError(ex);
                }
                // Decimal counts are looked up per figure kind from the first row's format; the
                // payment count is looked up with an empty format string, so only the settings and
                // the currency decide it.
                Int32 _soPhanLeTinhSoLuong = Publib._formatTypeMoney(vString._getValueToString(_goodsModel.C_MONEY_FORMAT), "SO_LUONG", _objSettings, _goodsModel.C_MONEY_TYPE);
                Int32 _soPhanLeTinhDonGia = Publib._formatTypeMoney(vString._getValueToString(_goodsModel.C_MONEY_FORMAT), "DON_GIA", _objSettings, _goodsModel.C_MONEY_TYPE);
                Int32 _soPhanLeTinhThanhTien = Publib._formatTypeMoney(vString._getValueToString(_goodsModel.C_MONEY_FORMAT), "THANH_TIEN", _objSettings, _goodsModel.C_MONEY_TYPE);
                Int32 _soPhanLeTinhThueTien = Publib._formatTypeMoney(vString._getValueToString(_goodsModel.C_MONEY_FORMAT), "TIEN_THUE", _objSettings, _goodsModel.C_MONEY_TYPE);
                Int32 _soPhanLeTinhTongTien = Publib._formatTypeMoney(vString._getValueToString(_goodsModel.C_MONEY_FORMAT), "TONG_TIEN", _objSettings, _goodsModel.C_MONEY_TYPE);
                Int32 _soPhanLeTinhTongTienThanhToan = Publib._formatTypeMoney("", "TONGTIEN_THANHTOAN", _objSettings, _goodsModel.C_MONEY_TYPE);
                e.Appearance.ForeColor = Color.Blue;
                // Only C_MONEY, C_TOTAL_VAT, C_TOTAL_PAYMENT and, for "DIEN-NUOC", C_NUMBER get a
                // newly formatted DisplayText. Other cells, including C_TOTAL_DISCOUNT, are drawn
                // with the DisplayText they arrived with, even though Value was replaced above.
                if (((DevExpress.XtraGrid.Views.Base.RowCellObjectCustomDrawEventArgs)(e)).Column.FieldName == "C_MONEY")
                    e.Info.DisplayText = ConvertObject._convertDecimalToStringN(_specificCulture, _totalMoney, _soPhanLeTinhThanhTien);
                if (((DevExpress.XtraGrid.Views.Base.RowCellObjectCustomDrawEventArgs)(e)).Column.FieldName == "C_TOTAL_VAT")
                    e.Info.DisplayText = ConvertObject._convertDecimalToStringN(_specificCulture, _totalMoney, _soPhanLeTinhThueTien);
                if (((DevExpress.XtraGrid.Views.Base.RowCellObjectCustomDrawEventArgs)(e)).Column.FieldName == "C_TOTAL_PAYMENT")
                {
                    e.Info.DisplayText = ConvertObject._convertDecimalToStringN(_specificCulture, _totalMoney, _soPhanLeTinhTongTienThanhToan);
                }
                if (_oUnitModel.C_GROUP_UNIT_CODE == "DIEN-NUOC")
                {
                    if (((DevExpress.XtraGrid.Views.Base.RowCellObjectCustomDrawEventArgs)(e)).Column.FieldName == "C_NUMBER")
                        e.Info.DisplayText = ConvertObject._convertDecimalToStringN(_specificCulture, _totalMoney, _soPhanLeTinhSoLuong);
                }
                ControlPaint.DrawBorder(e.Graphics, r, Color.FromArgb(217, 218, 224), ButtonBorderStyle.Dashed);
                e.Appearance.Font = _fontBold;
                r.Inflate(-1, -1);
                r.Inflate(-2, 0);
                e.Appearance.DrawString(e.Cache, e.Info.DisplayText, r);
                // Every non-hint cell of this view suppresses default painting, so the grid's own
                // footer summaries never appear on top of these figures.
                e.Handled = true;
            }

        }
        /// <summary>
        /// Paints the whole footer strip before its cells: a gradient from white to white, which
        /// amounts to a solid white fill, plus a solid border. Handled stops the default footer
        /// background from painting over it.
        /// </summary>
        public static void bandedGridView_CustomDrawFooter(object sender, DevExpress.XtraGrid.Views.Base.RowObjectCustomDrawEventArgs e)
        {
            LinearGradientBrush brush_linear = new LinearGradientBrush(e.Bounds, Color.White, Color.White, 90F);
            e.Graphics.FillRectangle(brush_linear, e.Bounds);
            brush_linear.Dispose();
            Rectangle r = e.Bounds;
            ControlPaint.DrawBorder(e.Graphics, r, Color.FromArgb(217, 218, 224), ButtonBorderStyle.Solid);
            e.Handled = true;
        }

        /// <summary>
        /// Subscribed but empty; Handled stays false, so band headers keep their default painting.
        /// </summary>
        public static void bandedGridView_CustomDrawBandHeader(object sender, BandHeaderCustomDrawEventArgs e)
        {
        }

        /// <summary>
        /// Per-cell colouring for data rows only; group rows and the special rows such as the
        /// filter row have negative handles and are skipped. Every failure inside is swallowed,
        /// which leaves the cell with whatever appearance it had reached.
        /// </summary>
        private void bandedGridView_CustomDrawCell(object sender, RowCellCustomDrawEventArgs e)
        {
            if (e.RowHandle >= 0)
            {
                try
                {
                    // The sync-status colour is chosen from C_STATUS_SYNCHRONOUS; any value other
                    // than the three listed, including an empty one, falls to the last colour. A
                    // null value makes ToString throw, and the empty catch leaves the cell
                    // uncoloured. Because this column is not one of the two handled next, it also
                    // passes through the status colouring in the else branch below, which can then
                    // override this colour.
                    if (e.Column.FieldName == "Status_Synchronous")
                    {
                        GridView view = (GridView)sender;
                        string _status = view.GetRowCellValue(e.RowHandle, "C_STATUS_SYNCHRONOUS").ToString();
                        if (_status == "CHUA_DONG_BO")
                        {
                            e.Appearance.ForeColor = System.Drawing.Color.FromArgb(250, 206, 156);
                            e.Appearance.Font = _fontBold;
                        }
                        else if (_status == "DA_DONG_BO")
                        {
                            e.Appearance.ForeColor = System.Drawing.Color.FromArgb(19, 119, 210);
                            e.Appearance.Font = _fontBold;
                        }
                        else if (_status == "DANG_DONG_BO")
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


                    if (e.Column.FieldName == "Invoice_number_display" || e.Column.FieldName == "Status_receive_invoice")
                    {
                        // The row's model is fetched from the list by its data-source index, which
                        // stays correct under sorting and filtering; when the list is empty, an
                        // empty model is used and falls to the default colours.
                        List<InvoiceModel> _lstModel = (List<InvoiceModel>)this._bandedGridView.DataSource;
                        InvoiceModel _model = new InvoiceModel();
                        if (_lstModel != null && _lstModel.Count > 0)
                            _model = _lstModel[_bandedGridView.GetDataSourceRowIndex(e.RowHandle)];

                        if (e.Column.FieldName == "Invoice_number_display")
                            e.Appearance.ForeColor = System.Drawing.Color.FromArgb(32, 81, 165);

                        if (e.Column.FieldName == "Status_receive_invoice")
                        {
                            // The status colours take priority; only rows in none of the three
                            // statuses are coloured by C_STATUS_RECEIVE_INV, where "1" and "2" get
                            // their own colours and any other value, including null, is red.
                            switch (_model.C_STATUS)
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
                                default:
                                    if (_model.C_STATUS_RECEIVE_INV == "1")
                                        e.Appearance.ForeColor = System.Drawing.Color.FromArgb(31, 71, 163);
                                    else
                                    if (_model.C_STATUS_RECEIVE_INV == "2")
                                    {
                                        e.Appearance.ForeColor = System.Drawing.Color.Black;
                                    }
                                    else
                                    {
                                        e.Appearance.ForeColor = System.Drawing.Color.Red;
                                    }
                                    break;
                            }
                        }
                    }
                    else
                    {
                        // Remaining columns take their text colour from the row's C_STATUS; null
                        // cell values are read as an empty string, so rows without a status keep
                        // the default colour.
                        GridView view = (GridView)sender;
                        string _status = view.GetRowCellValue(e.RowHandle, "C_STATUS") == null ? "" : view.GetRowCellValue(e.RowHandle, "C_STATUS").ToString();
                        string _processInvoiceStatus = view.GetRowCellValue(e.RowHandle, "C_PROCESS_INVOICE_STATUS") == null ? "" : view.GetRowCellValue(e.RowHandle, "C_PROCESS_INVOICE_STATUS").ToString();

                        if (e.Column.FieldName != "Invoice_number_display" && _status == "GHI_TAM")
                            e.Appearance.ForeColor = System.Drawing.Color.FromArgb(222, 169, 96);

                        if (e.Column.FieldName != "Invoice_number_display" && _status == "GIU_SO")
                            e.Appearance.ForeColor = System.Drawing.Color.DarkCyan;

                        if (e.Column.FieldName != "Invoice_number_display" && _status == "XUAT_LOI")
                            e.Appearance.ForeColor = System.Drawing.Color.Red;
                        if (e.Column.FieldName != "Invoice_number_display" && _status == "CHO_KY")
                            e.Appearance.ForeColor = System.Drawing.Color.DarkCyan;
                        // Customer names in "GIU_SO" rows are also bolded; CustomColumnDisplayText
                        // replaces a blank name in these rows with a fixed caption, so the bold
                        // applies to that text as well.
                        if (e.Column.FieldName == "CustomerNameDisplay" && _status == "GIU_SO")
                        {
                            e.Appearance.Font = _fontBold;
                        }
                    }
                }
                catch { }
            }
        }

        /// <summary>
        /// Runs for every row and always assigns a font: strikeout for "HD_XOA" and
        /// "HD_BI_THAY_THE", regular otherwise, so a row reused for another record does not keep a
        /// previous strikeout. CustomDrawCell may later bold individual cells of a row.
        /// </summary>
        private void bandedGridView_RowStyle(object sender, DevExpress.XtraGrid.Views.Grid.RowStyleEventArgs e)
        {
            GridView View = (GridView)sender;
            string _processInvoiceStatus = View.GetRowCellValue(e.RowHandle, "C_PROCESS_INVOICE_STATUS") == null ? "" : View.GetRowCellValue(e.RowHandle, "C_PROCESS_INVOICE_STATUS").ToString();
            string _status = View.GetRowCellValue(e.RowHandle, "C_STATUS") == null ? "" : View.GetRowCellValue(e.RowHandle, "C_STATUS").ToString();
            if (_processInvoiceStatus == "HD_XOA" || _processInvoiceStatus == "HD_BI_THAY_THE")
            {
                e.Appearance.Font = _fontStrikeout;
            }
            else
                e.Appearance.Font = _fontRegular;
        }

        /// <summary>
        /// Adjusts cell text before display: a caption for blank customer names in "GIU_SO" rows, a
        /// placeholder in the filter row, and a currency suffix on money columns. The row handle is
        /// derived from the list index so that C_STATUS and C_MONEY_TYPE can be read from the same
        /// row.
        /// </summary>
        private void bandedGridView_CustomColumnDisplayText(object sender, CustomColumnDisplayTextEventArgs e)
        {
            GridView View = (GridView)sender;
            int rowHandle = View.GetRowHandle(e.ListSourceRowIndex);
            if (e.DisplayText.Trim() == "")
            {
                String _status = View.GetRowCellValue(rowHandle, "C_STATUS") == null ? "" : View.GetRowCellValue(rowHandle, "C_STATUS").ToString();
                if (e.Column.FieldName == "CustomerNameDisplay" && _status == "GIU_SO")
                {
                    e.DisplayText = "Hóa đơn chưa ký";
                }
            }
            // The placeholder is applied only where ListSourceRowIndex is Int32.MinValue, and
            // never to the StatusLabel or Select columns; text that already equals the placeholder
            // is reassigned unchanged.
            if (e.DisplayText.Trim() == "" || e.DisplayText.Trim() == "Tìm kiếm...")
            {
                if (e.ListSourceRowIndex == Int32.MinValue && e.Column.FieldName != "StatusLabel" && e.Column.FieldName != "Select")
                    e.DisplayText = "Tìm kiếm...";
            }
            // When IsViewMoneyTypeInList is on, money columns get the row's currency in brackets,
            // with an empty type or "VND" shown as "VNĐ". For example, "1,500,000" becomes
            // "1,500,000 (VNĐ)". The Contains check stops a second suffix if the event fires again
            // on text that already has one, and empty text stays empty.
            if (_objSettings._oSystemPara != null && _objSettings._oSystemPara.IsViewMoneyTypeInList && (e.Column.FieldName == "C_TOTAL" || e.Column.FieldName == "C_TOTAL_VAT"
                || e.Column.FieldName == "C_TOTAL_VAT10" || e.Column.FieldName == "C_TOTAL_DISCOUNT" || e.Column.FieldName == "C_TOTAL_PAYMENT"))
            {
                String _moneyType = View.GetRowCellValue(rowHandle, "C_MONEY_TYPE") != null ? View.GetRowCellValue(rowHandle, "C_MONEY_TYPE").ToString().Trim() : "";
                if (_moneyType == "" || _moneyType == "VND") _moneyType = "VNĐ";
                if (!e.DisplayText.Contains(_moneyType))
                {
                    if (e.DisplayText != "")
                        e.DisplayText = e.DisplayText + " (" + _moneyType + ")";
                }
            }
        }

        private void bandedGridView_RowCellStyle(object sender, DevExpress.XtraGrid.Views.Grid.RowCellStyleEventArgs e)
        {
            // Shows the filter row in silver on white so its contents read as hints rather than
            // data.
            if (e.RowHandle == DevExpress.XtraGrid.GridControl.AutoFilterRowHandle)
            {
                e.Appearance.ForeColor = Color.Silver;
                e.Appearance.BackColor = Color.White;
            }
        }
        /// <summary>
        /// A click on the band panel pins the clicked band's width, lowers its MinWidth to 10 and
        /// cycles the sort of its first column: Ascending becomes Descending, and anything else
        /// becomes Ascending. Every other band with columns has its first column's sort cleared, so
        /// only one band is sorted at a time. The "gridBandChon" band never toggles and is cleared
        /// like the others.
        /// </summary>
        private void bandedGridView_MouseDown(object sender, MouseEventArgs e)
        {
            try
            {
                DevExpress.XtraGrid.Views.BandedGrid.ViewInfo.BandedGridHitInfo _hit;
                _hit = _bandedGridView.CalcHitInfo(e.Location);
                if (_hit.InBandPanel)
                {
                    _hit.Band.OptionsBand.FixedWidth = true;
                    _hit.Band.MinWidth = 10;
                    for (int i = 0; i < _bandedGridView.Bands.Count; i++)
                    {
                        if (_bandedGridView.Bands[i].Name == _hit.Band.Name && _bandedGridView.Bands[i].Name != "gridBandChon" && _bandedGridView.Bands[i].Columns.Count > 0)
                        {
                            if (_bandedGridView.Bands[i].Columns[0].SortOrder == DevExpress.Data.ColumnSortOrder.Ascending)
                                _bandedGridView.Bands[i].Columns[0].SortOrder = DevExpress.Data.ColumnSortOrder.Descending;
                            else
                                _bandedGridView.Bands[i].Columns[0].SortOrder = DevExpress.Data.ColumnSortOrder.Ascending;
                        }
                        else if (_bandedGridView.Bands[i].Columns.Count > 0)
                            _bandedGridView.Bands[i].Columns[0].SortOrder = DevExpress.Data.ColumnSortOrder.None;
                    }
                }
            }
            catch (Exception ex)
            {
                Publib._showError(ex);
            }
        }

        /// <summary>
        /// Saves a user-dragged width for configurable bands only. The index is the number after
        /// "gbStt"; for example, "gbStt7" gives 7, which is matched against C_ORDER. An index of 0
        /// or a name that does not convert is never saved.
        /// </summary>
        private void bandedGridView_BandWidthChanged(object sender, BandEventArgs e)
        {
            if (_oGridViewModel != null)
            {
                if (e.Band.Name.Contains("gbStt"))
                {
                    e.Band.OptionsBand.FixedWidth = true;
                    Int32 _index = NumberUtils._attemptConvertInt(e.Band.Name.Replace("gbStt", ""));
                    if (_index > 0)
                    {
                        // The column settings are reloaded from storage on each width change, so
                        // the saved record reflects the stored state rather than a copy cached
                        // from when the bands were built.
                        GridViewColumnModel _oGridViewColumnModel = GridViewColumnModel._loadData(_objSettings, _oGridViewModel).Where(p => p.C_ORDER == _index).FirstOrDefault();
                        if (_oGridViewColumnModel != null)
                        {
                            // The width is written into the "key=value;" string. An empty string
                            // becomes "Width=150;". With "Width=120;View=true;" the entry
                            // "Width=120" is replaced, giving "Width=150;View=true;". A string
                            // without a width entry has "Width=150;" appended.
                            if (vString._getValueToString(_oGridViewColumnModel.C_PROPERTIES) == "")
                            {
                                _oGridViewColumnModel.C_PROPERTIES = "Width=" + e.Band.Width + ";";
                            }
                            else
                            {
                                List<String> _lstProperties = _oGridViewColumnModel.C_PROPERTIES.Split(';').ToList();
                                String _properties = _lstProperties.Where(p => p.Contains("Width")).FirstOrDefault();
                                if (vString._getValueToString(_properties) != "")
                                {
                                    _oGridViewColumnModel.C_PROPERTIES = _oGridViewColumnModel.C_PROPERTIES.Replace(_properties, "Width=" + e.Band.Width + "");
                                }
                                else
                                    _oGridViewColumnModel.C_PROPERTIES += "Width=" + e.Band.Width + ";";
                            }
                            // The new width becomes the band's minimum, so it cannot be dragged
                            // narrower until a band-panel click in MouseDown lowers MinWidth back
                            // to 10.
                            e.Band.MinWidth = e.Band.Width;
                            GridViewColumnModel._update(_objSettings, _oGridViewColumnModel, true);
                        }
                    }
                }
            }

        }
        /// <summary>
        /// Rebuilds the configurable bands from the active column settings. The user lookup editor
        /// is built once and shared by every user-id column. Nothing changes when there is no
        /// GridViewModel or no active setting, so existing bands stay as they are.
        /// </summary>
        public static void _loadBand<T>(objSettings _objSettings, BandedGridView bandedGridView, GridViewModel _oGridViewModel, T _model)
        {
            if (_oGridViewModel != null)
            {
                RepositoryItemGridLookUpEdit rpNguoiLap = _loadNguoiSuDung(_objSettings);
                List<GridViewColumnModel> _lstGridViewColumnModel = GridViewColumnModel._loadData(_objSettings, _oGridViewModel).Where(p => p.C_STATUS == "HOAT_DONG").ToList();
                if (_lstGridViewColumnModel != null && _lstGridViewColumnModel.Count > 0)
                {
                    // Slots gbStt0 to gbStt29 are hidden and emptied first, so a setting that was
                    // deactivated disappears. Only the first column of each band is removed, which
                    // relies on _createBand adding exactly one column per band.
                    for (int i = 0; i < 30; i++)
                    {
                        String _name = "gbStt" + i;
                        DevExpress.XtraGrid.Views.BandedGrid.GridBand band = bandedGridView.Bands[_name];
                        if (band != null)
                        {
                            band.Visible = false;
                            if (band.Columns.Count > 0)
                            {
                                band.Columns.RemoveAt(0);
                            }
                        }
                    }

                    // Each setting fills the band named after its C_ORDER; two active settings
                    // with the same C_ORDER would both add a column to one band.
                    foreach (GridViewColumnModel item in _lstGridViewColumnModel)
                    {
                        _createBand(bandedGridView, item, _model, rpNguoiLap);
                    }
                }
            }
        }
        /// <summary>
        /// Builds one column for a setting and shows it in band "gbStt" + C_ORDER; a setting whose
        /// band does not exist in the designer layout is ignored. The editor is chosen from the
        /// .NET type name of the matching property on _model, and width, alignment, summary and
        /// date display come from C_PROPERTIES.
        /// </summary>
        public static void _createBand<T>(BandedGridView bandedGridView, GridViewColumnModel _obj, T _model, RepositoryItemGridLookUpEdit rpNguoiLap)
        {
            String gbName = "gbStt" + _obj.C_ORDER;
            DevExpress.XtraGrid.Views.BandedGrid.GridBand band = bandedGridView.Bands[gbName];
            if (band != null)
            {
                DevExpress.XtraGrid.Views.BandedGrid.BandedGridColumn bandedGridViewColumn = new DevExpress.XtraGrid.Views.BandedGrid.BandedGridColumn();
                bandedGridViewColumn.AppearanceCell.Font = new System.Drawing.Font("Microsoft Sans Serif", 9.75F);
                bandedGridViewColumn.AppearanceCell.Options.UseFont = true;
                bandedGridViewColumn.AppearanceCell.Options.UseTextOptions = true;

                // A summary is added only when the property string has an entry containing
                // "SummaryItemType.Sum"; the text after '=' becomes the format. For example,
                // "SummaryItemType.Sum={0:n0};" gives "{0:n0}".
                String _sumformat = _getPropertiesBand(_obj.C_PROPERTIES, "SummaryItemType.Sum");

                if (vString._getValueToString(_sumformat) != "")
                {
                    bandedGridViewColumn.Summary.AddRange(new DevExpress.XtraGrid.GridSummaryItem[] {
                new DevExpress.XtraGrid.GridColumnSummaryItem(DevExpress.Data.SummaryItemType.Sum, _obj.C_CODE, _sumformat)});
                }

                bandedGridViewColumn.Caption = vString._getValueToString(_obj.C_NAME);

                switch (IXVILIA.LIB.Library.Publib._getProperties<T>(_model, _obj.C_CODE))
                {
                    case "String":
                        // User-id fields show the shared user lookup, which displays a user's
                        // C_NAME instead of the stored PK_USER.
                        if (_obj.C_CODE == "FK_USER" || _obj.C_CODE == "FK_APPROVER" || _obj.C_CODE == "FK_USER_DELETE")
                            bandedGridViewColumn.ColumnEdit = rpNguoiLap;
                        else
                            bandedGridViewColumn.ColumnEdit = vRepository._rpMemoEdit();
                        break;

                    case "Boolean":
                        {
                            bandedGridViewColumn.ColumnEdit = vRepository._rpCheck();
                        }
                        break;

                    case "Single":
                    case "Decimal":
                    // A nullable property of any type reports its type name as "Nullable`1", so
                    // nullable date fields arrive in this numeric case and are singled out by
                    // their field codes.
                    case "Nullable`1":
                    case "Int32":
                        {
                            if (_obj.C_CODE == "C_INVOICE_DATE" || _obj.C_CODE == "C_DELIVERY_DATE" || _obj.C_CODE == "C_ADDITIONAL_REFERENCE_DATE"
                            || _obj.C_CODE == "C_CREATE_DATE" || _obj.C_CODE == "C_PAYMENT_TERM" || _obj.C_CODE == "C_DATE_CONVERSION" || _obj.C_CODE == "C_RECEIVED_DATE" || _obj.C_CODE == "C_DELIVERY_ORDER_DATE"
                            || _obj.C_CODE == "C_DELIVERY_DATE" || _obj.C_CODE == "C_DELETE_DATE")
                            {

                                bandedGridViewColumn.AppearanceCell.TextOptions.HAlignment = DevExpress.Utils.HorzAlignment.Center;

                                // Date fields read the "View" entry: when it converts to true, the
                                // cell shows dd/MM/yyyy text with no editor; when the entry is
                                // present but false, no format or editor is set; when it is
                                // absent, a dd/MM/yyyy masked editor is attached.
                                string _properties = _getPropertiesBand(_obj.C_PROPERTIES, "View");

                                if (_properties != "")
                                {
                                    if (NumberUtils._attemptConvertBool(_properties))
                                    {
                                        bandedGridViewColumn.DisplayFormat.FormatType = DevExpress.Utils.FormatType.Custom;
                                        bandedGridViewColumn.DisplayFormat.FormatString = "dd/MM/yyyy";

                                    }
                                }
                                else
                                    bandedGridViewColumn.ColumnEdit = vRepository._maskDatetime("dd/MM/yyyy");
                            }
                            else
                            {
                                // Other numeric fields get a decimal editor and right alignment;
                                // an "AppearanceCell.TextOptions.HAlignment" entry processed below
                                // can still override that alignment.
                                bandedGridViewColumn.ColumnEdit = vRepository._rpDecimal(0);
                                bandedGridViewColumn.AppearanceCell.TextOptions.HAlignment = DevExpress.Utils.HorzAlignment.Far;
                            }
                            break;
                        }
                    case "DateTime":
                        {
                            bandedGridViewColumn.ColumnEdit = vRepository._rpMemoEdit();
                            break;
                        }
                }
                // The alignment entry is stored as an integer and cast straight to HorzAlignment,
                // so the stored number must be a value of that enum.
                String _alignValue = _getPropertiesBand(_obj.C_PROPERTIES, "AppearanceCell.TextOptions.HAlignment");
                int _align = NumberUtils._attemptConvertInt(_alignValue);

                if (vString._getValueToString(_alignValue) != "")
                {
                    bandedGridViewColumn.AppearanceCell.TextOptions.HAlignment = (DevExpress.Utils.HorzAlignment)_align;
                }

                bandedGridViewColumn.AppearanceCell.TextOptions.VAlignment = DevExpress.Utils.VertAlignment.Center;

                bandedGridViewColumn.FieldName = vString._getValueToString(_obj.C_CODE);
                bandedGridViewColumn.Name = "col" + vString._getValueToString(_obj.C_CODE);
                // The same stored width goes to the column, the band and the band's MinWidth, so
                // the band opens at the width that BandWidthChanged last saved.
                Int32 _width = NumberUtils._attemptConvertInt(_getPropertiesBand(_obj.C_PROPERTIES, "Width"));
                bandedGridViewColumn.Width = _width;
                band.Width = _width;
                band.MinWidth = _width;
                bandedGridViewColumn.Visible = true;
                band.Visible = true;
                // FixedWidth is cleared here and set again by MouseDown and BandWidthChanged after
                // user interaction.
                band.OptionsBand.FixedWidth = false;
                band.Caption = vString._getValueToString(_obj.C_NAME);
                band.Columns.Add(bandedGridViewColumn);
            }
        }

        /// <summary>
        /// Finds the first non-empty entry of a "key=value;" string whose text contains the key and
        /// returns the text after its first '='. For example, "Width=120;View=true" with "Width"
        /// gives "120", and "A=b=c" gives "b". Matching is by substring, so an earlier entry
        /// containing the key inside a longer name wins. A missing entry, an entry without '=', or
        /// any exception gives "".
        /// </summary>
        public static String _getPropertiesBand(string _propertiesValue, string _properties)
        {
            string returnValue = "";
            try
            {
               List<string> lst = vString._getValueToString(_propertiesValue).Split(';').ToList();
                lst = lst.Where(p => vString._getValueToString(p) != "").ToList();
                string entry = lst.Where(p => p.Contains(_properties)).FirstOrDefault();
                if (vString._getValueToString(entry) != "")
                {
                    lst = entry.Split('=').ToList();
                    if (lst.Count > 1)
                        returnValue = lst[1];
                    else
                        returnValue = "";
                }
                else
                    returnValue = "";
            }
            catch (Exception)
            {
                returnValue = "";
            }
            return returnValue;
        }
        /// <summary>
        /// Builds the drop-down editor for user-id columns: the value is PK_USER, the display is
        /// C_NAME, and the list of users is loaded from storage once per call. Typing filters both
        /// code and name columns by "contains" in the filter row, while the popup text filter
        /// matches by start. The popup opens immediately and the value may be cleared.
        /// </summary>
        private static RepositoryItemGridLookUpEdit _loadNguoiSuDung(objSettings _objSettings)
        {
            RepositoryItemGridLookUpEdit rpNguoiLap = new RepositoryItemGridLookUpEdit();
            rpNguoiLap.View.OptionsView.ShowAutoFilterRow = true;
            List<UserModel> _lstUser = UserModel._loadData(_objSettings, new UserModel());
            rpNguoiLap.DataSource = _lstUser;
            rpNguoiLap.DisplayMember = "C_NAME";
            rpNguoiLap.ValueMember = "PK_USER";
            GridColumn _cotMaUser = new GridColumn();
            GridColumn _cotTenUser = new GridColumn();
            _cotMaUser.FieldName = "PK_USER";
            _cotMaUser.Caption = "Mã";
            _cotMaUser.Visible = true;
            _cotMaUser.VisibleIndex = 0;
            _cotMaUser.Width = 10;
            _cotMaUser.AppearanceHeader.Font = new System.Drawing.Font("Microsoft Sans Serif", 9.75F, System.Drawing.FontStyle.Bold, GraphicsUnit.Point, ((byte)(0)));
            _cotMaUser.AppearanceHeader.TextOptions.HAlignment = DevExpress.Utils.HorzAlignment.Center;
            _cotMaUser.AppearanceHeader.Options.UseFont = true;
            _cotMaUser.AppearanceHeader.Options.UseTextOptions = true;
            _cotMaUser.AppearanceCell.Font = new System.Drawing.Font("Microsoft Sans Serif", 9.75F);
            _cotMaUser.AppearanceCell.Options.UseFont = true;
            _cotMaUser.AppearanceCell.Options.UseTextOptions = true;
            _cotMaUser.OptionsFilter.AllowFilter = false;

            _cotTenUser.FieldName = "C_NAME";
            _cotTenUser.Caption = "Tên người lập";
            _cotTenUser.Visible = true;
            _cotTenUser.VisibleIndex = 0;

            _cotTenUser.AppearanceHeader.Font = new System.Drawing.Font("Microsoft Sans Serif", 9.75F, System.Drawing.FontStyle.Bold, GraphicsUnit.Point, ((byte)(0)));
            _cotTenUser.AppearanceHeader.TextOptions.HAlignment = DevExpress.Utils.HorzAlignment.Center;
            _cotTenUser.AppearanceHeader.Options.UseFont = true;
            _cotTenUser.AppearanceHeader.Options.UseTextOptions = true;
            _cotTenUser.AppearanceCell.Font = new System.Drawing.Font("Microsoft Sans Serif", 9.75F);
            _cotTenUser.AppearanceCell.Options.UseFont = true;
            _cotTenUser.AppearanceCell.Options.UseTextOptions = true;
            _cotTenUser.OptionsFilter.AllowFilter = false;

            // The columns are added before their filter options are set, because the options are
            // looked up by field name in the view's Columns collection.
            rpNguoiLap.View.Columns.AddRange(new DevExpress.XtraGrid.Columns.GridColumn[] { _cotMaUser, _cotTenUser });
            rpNguoiLap.View.Columns["PK_USER"].OptionsFilter.AutoFilterCondition = DevExpress.XtraGrid.Columns.AutoFilterCondition.Contains;
            rpNguoiLap.View.Columns["PK_USER"].OptionsFilter.AllowAutoFilter = true;
            rpNguoiLap.View.Columns["C_NAME"].OptionsFilter.AutoFilterCondition = DevExpress.XtraGrid.Columns.AutoFilterCondition.Contains;
            rpNguoiLap.View.Columns["C_NAME"].OptionsFilter.AllowAutoFilter = true;
            rpNguoiLap.PopupFilterMode = DevExpress.XtraEditors.PopupFilterMode.StartsWith;
            rpNguoiLap.TextEditStyle = TextEditStyles.Standard;
            rpNguoiLap.ImmediatePopup = true;
            rpNguoiLap.AllowNullInput = DevExpress.Utils.DefaultBoolean.True;
            return rpNguoiLap;
        }
    }
}
