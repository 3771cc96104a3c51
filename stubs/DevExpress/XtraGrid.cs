// Stand-in for DevExpress.XtraGrid (GridColumn, GridView, BandedGridView, bands, summaries, the
// custom-draw/style event args and view/hit info) as used by 007 IXVILIA.LIB (vSelectBox,
// vBandedGridView*, vRepository): columns and bands are kept in lists keyed by name; cell values are
// read from and written to the bound list's items by reflection; nothing is drawn by the view itself.
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using DevExpress.Utils;

namespace DevExpress.XtraGrid.Columns
{
    public enum AutoFilterCondition { Default, Like, Equals, Contains, BeginsWith }

    public class OptionsColumnFilter
    {
        public bool AllowFilter { get; set; } = true;
        public bool AllowAutoFilter { get; set; } = true;
        public AutoFilterCondition AutoFilterCondition { get; set; }
    }

    public class OptionsColumn
    {
        public bool ShowCaption { get; set; } = true;
    }

    public class GridColumn
    {
        public string Name { get; set; }
        public string FieldName { get; set; }
        public string Caption { get; set; }
        public bool Visible { get; set; }
        public int VisibleIndex { get; set; }
        public int Width { get; set; }
        public DevExpress.Data.ColumnSortOrder SortOrder { get; set; }
        public DevExpress.XtraEditors.Repository.RepositoryItem ColumnEdit { get; set; }
        public DevExpress.XtraGrid.GridColumnSummaryItemCollection Summary { get; } = new DevExpress.XtraGrid.GridColumnSummaryItemCollection();
        public AppearanceObject AppearanceHeader { get; } = new AppearanceObject();
        public AppearanceObject AppearanceCell { get; } = new AppearanceObject();
        public OptionsColumnFilter OptionsFilter { get; } = new OptionsColumnFilter();
        public OptionsColumn OptionsColumn { get; } = new OptionsColumn();
        public FormatInfo DisplayFormat { get; } = new FormatInfo();
    }

    public class GridColumnCollection : IEnumerable<GridColumn>
    {
        private readonly List<GridColumn> _list = new List<GridColumn>();
        public void Add(GridColumn c) { _list.Add(c); }
        public void RemoveAt(int index) { _list.RemoveAt(index); }
        public void AddRange(GridColumn[] cols) { _list.AddRange(cols); }
        public int Count { get { return _list.Count; } }
        public GridColumn this[int i] { get { return _list[i]; } }
        public GridColumn this[string fieldName] { get { return _list.FirstOrDefault(c => c.FieldName == fieldName); } }
        public IEnumerator<GridColumn> GetEnumerator() { return _list.GetEnumerator(); }
        IEnumerator IEnumerable.GetEnumerator() { return _list.GetEnumerator(); }
    }
}

namespace DevExpress.XtraGrid.Views.Base
{
    public class ColumnView
    {
        public DevExpress.XtraGrid.Columns.GridColumnCollection Columns { get; } = new DevExpress.XtraGrid.Columns.GridColumnCollection();
        public object DataSource { get; set; }
    }
}

namespace DevExpress.XtraGrid.Views.Grid
{
    using DevExpress.XtraGrid.Columns;

    public class FooterCellInfoArgs
    {
        public object Value { get; set; }
        public string DisplayText { get; set; }
        public System.Drawing.Rectangle Bounds { get; set; }
    }

    public class FooterCellCustomDrawEventArgs : DevExpress.XtraGrid.Views.Base.RowCellObjectCustomDrawEventArgs
    {
        public FooterCellInfoArgs Info { get; } = new FooterCellInfoArgs();
    }
    public delegate void FooterCellCustomDrawEventHandler(object sender, FooterCellCustomDrawEventArgs e);

    public class RowStyleEventArgs : System.EventArgs
    {
        public RowStyleEventArgs(int rowHandle) { RowHandle = rowHandle; }
        public int RowHandle { get; private set; }
        public AppearanceObject Appearance { get; } = new AppearanceObject();
    }
    public delegate void RowStyleEventHandler(object sender, RowStyleEventArgs e);

    public class RowCellStyleEventArgs : RowStyleEventArgs
    {
        public RowCellStyleEventArgs(int rowHandle, GridColumn column) : base(rowHandle) { Column = column; }
        public GridColumn Column { get; private set; }
    }
    public delegate void RowCellStyleEventHandler(object sender, RowCellStyleEventArgs e);

    public class GridOptionsView
    {
        public bool ShowAutoFilterRow { get; set; }
        public bool ShowColumnHeaders { get; set; } = true;
    }

    public class GridView : DevExpress.XtraGrid.Views.Base.ColumnView
    {
        public GridOptionsView OptionsView { get; } = new GridOptionsView();
        public GridColumn FocusedColumn { get; set; }
        public int FocusedRowHandle { get; set; }
        public object EditingValue { get; set; }
        public object FocusedValue { get; set; }

        public event FooterCellCustomDrawEventHandler CustomDrawFooterCell;
        public event DevExpress.XtraGrid.Views.Base.RowObjectCustomDrawEventHandler CustomDrawFooter;
        public event DevExpress.XtraGrid.Views.Base.RowCellCustomDrawEventHandler CustomDrawCell;
        public event DevExpress.XtraGrid.Views.Base.CustomColumnDisplayTextEventHandler CustomColumnDisplayText;
        public event RowStyleEventHandler RowStyle;
        public event RowCellStyleEventHandler RowCellStyle;
        public event System.Windows.Forms.MouseEventHandler MouseDown;

        public int DataRowCount { get { IList l = DataSource as IList; return l == null ? 0 : l.Count; } }
        public int GetDataSourceRowIndex(int rowHandle) { return rowHandle; }
        public int GetRowHandle(int dataSourceIndex) { return dataSourceIndex; }

        /// <summary>Column layout: each visible column gets a cell of its width, left to right.</summary>
        public DevExpress.XtraGrid.Views.Base.ViewInfo.BaseViewInfo GetViewInfo()
        {
            var info = new DevExpress.XtraGrid.Views.Grid.ViewInfo.GridViewInfo();
            int x = 0;
            foreach (GridColumn c in Columns.Where(c => c.Visible).OrderBy(c => c.VisibleIndex))
            {
                info.ColumnsInfo.Add(new DevExpress.XtraGrid.Views.Grid.ViewInfo.GridColumnInfoArgs { Column = c, Bounds = new System.Drawing.Rectangle(x, 0, c.Width, 20) });
                x += c.Width;
            }
            return info;
        }

        protected void RaiseMouseDown(System.Windows.Forms.MouseEventArgs e) { MouseDown?.Invoke(this, e); }

        private object _row(int rowHandle)
        {
            IList _lst = DataSource as IList;
            return _lst != null && rowHandle >= 0 && rowHandle < _lst.Count ? _lst[rowHandle] : null;
        }

        public object GetRowCellValue(int rowHandle, string fieldName)
        {
            object row = _row(rowHandle);
            var property = row == null ? null : row.GetType().GetProperty(fieldName);
            return property == null ? null : property.GetValue(row, null);
        }

        public void SetRowCellValue(int rowHandle, string fieldName, object value)
        {
            object row = _row(rowHandle);
            var property = row == null ? null : row.GetType().GetProperty(fieldName);
            if (property != null && property.CanWrite) property.SetValue(row, value, null);
        }
    }
}

namespace DevExpress.XtraGrid.Views.BandedGrid
{
    public class OptionsBand { public bool FixedWidth { get; set; } }

    public class BandedGridColumn : DevExpress.XtraGrid.Columns.GridColumn { }

    public class GridBandColumnCollection : IEnumerable<BandedGridColumn>
    {
        private readonly List<BandedGridColumn> _list = new List<BandedGridColumn>();
        public void Add(BandedGridColumn c) { _list.Add(c); }
        public void RemoveAt(int index) { _list.RemoveAt(index); }
        public int Count { get { return _list.Count; } }
        public BandedGridColumn this[int i] { get { return _list[i]; } }
        public IEnumerator<BandedGridColumn> GetEnumerator() { return _list.GetEnumerator(); }
        IEnumerator IEnumerable.GetEnumerator() { return _list.GetEnumerator(); }
    }

    public class GridBand
    {
        public string Name { get; set; }
        public string Caption { get; set; }
        public bool Visible { get; set; } = true;
        public int Width { get; set; }
        public int MinWidth { get; set; }
        public OptionsBand OptionsBand { get; } = new OptionsBand();
        public GridBandColumnCollection Columns { get; } = new GridBandColumnCollection();
    }

    public class GridBandCollection : IEnumerable<GridBand>
    {
        private readonly List<GridBand> _list = new List<GridBand>();
        public void Add(GridBand b) { _list.Add(b); }
        public void AddRange(GridBand[] bands) { _list.AddRange(bands); }
        public int Count { get { return _list.Count; } }
        public GridBand this[int i] { get { return _list[i]; } }
        public GridBand this[string name] { get { return _list.FirstOrDefault(b => b.Name == name); } }
        public IEnumerator<GridBand> GetEnumerator() { return _list.GetEnumerator(); }
        IEnumerator IEnumerable.GetEnumerator() { return _list.GetEnumerator(); }
    }

    public class BandEventArgs : System.EventArgs
    {
        public BandEventArgs(GridBand band) { Band = band; }
        public GridBand Band { get; private set; }
    }
    public delegate void BandEventHandler(object sender, BandEventArgs e);

    public class BandHeaderCustomDrawEventArgs : DevExpress.XtraGrid.Views.Base.CustomDrawEventArgs
    {
        public GridBand Band { get; set; }
    }
    public delegate void BandHeaderCustomDrawEventHandler(object sender, BandHeaderCustomDrawEventArgs e);

    public class BandedGridView : DevExpress.XtraGrid.Views.Grid.GridView
    {
        public GridBandCollection Bands { get; } = new GridBandCollection();
        public event BandHeaderCustomDrawEventHandler CustomDrawBandHeader;
        public event BandEventHandler BandWidthChanged;

        /// <summary>The band whose header (top 20 pixels, bands laid out left to right by width) holds the point.</summary>
        public ViewInfo.BandedGridHitInfo CalcHitInfo(System.Drawing.Point pt)
        {
            var hit = new ViewInfo.BandedGridHitInfo();
            int x = 0;
            foreach (GridBand b in Bands.Where(b => b.Visible))
            {
                if (pt.X >= x && pt.X < x + b.Width) { hit.Band = b; hit.InBandPanel = pt.Y >= 0 && pt.Y < 20; break; }
                x += b.Width;
            }
            return hit;
        }
    }
}

namespace DevExpress.XtraGrid.Views.BandedGrid.ViewInfo
{
    public class BandedGridHitInfo
    {
        public DevExpress.XtraGrid.Views.BandedGrid.GridBand Band { get; set; }
        public bool InBandPanel { get; set; }
    }
}

namespace DevExpress.XtraGrid.Views.Base.ViewInfo
{
    public class BaseViewInfo { }
}

namespace DevExpress.XtraGrid.Views.Grid.ViewInfo
{
    public class GridColumnInfoArgs
    {
        public DevExpress.XtraGrid.Columns.GridColumn Column { get; set; }
        public System.Drawing.Rectangle Bounds { get; set; }
    }

    public class GridViewInfo : DevExpress.XtraGrid.Views.Base.ViewInfo.BaseViewInfo
    {
        public List<GridColumnInfoArgs> ColumnsInfo { get; } = new List<GridColumnInfoArgs>();
    }
}

namespace DevExpress.XtraGrid.Views.Base
{
    using DevExpress.Utils.Drawing;
    using DevExpress.XtraGrid.Columns;

    public class CustomDrawEventArgs : System.EventArgs
    {
        public GraphicsCache Cache { get; set; }
        public System.Drawing.Graphics Graphics { get { return Cache == null ? null : Cache.Graphics; } }
        public System.Drawing.Rectangle Bounds { get; set; }
        public AppearanceObject Appearance { get; set; } = new AppearanceObject();
        public bool Handled { get; set; }
    }

    public class RowObjectCustomDrawEventArgs : CustomDrawEventArgs { }
    public delegate void RowObjectCustomDrawEventHandler(object sender, RowObjectCustomDrawEventArgs e);

    public class RowCellObjectCustomDrawEventArgs : CustomDrawEventArgs
    {
        public GridColumn Column { get; set; }
        public int RowHandle { get; set; }
    }

    public class RowCellCustomDrawEventArgs : RowCellObjectCustomDrawEventArgs
    {
        public string DisplayText { get; set; }
    }
    public delegate void RowCellCustomDrawEventHandler(object sender, RowCellCustomDrawEventArgs e);

    public class CustomColumnDisplayTextEventArgs : System.EventArgs
    {
        public CustomColumnDisplayTextEventArgs(GridColumn column, int listSourceRowIndex, object value, string displayText)
        { Column = column; ListSourceRowIndex = listSourceRowIndex; Value = value; DisplayText = displayText; }
        public GridColumn Column { get; private set; }
        public int ListSourceRowIndex { get; private set; }
        public object Value { get; private set; }
        public string DisplayText { get; set; }
    }
    public delegate void CustomColumnDisplayTextEventHandler(object sender, CustomColumnDisplayTextEventArgs e);
}

namespace DevExpress.XtraGrid.Views.Layout
{
    public class LayoutView : DevExpress.XtraGrid.Views.Base.ColumnView { }
}

namespace DevExpress.XtraGrid
{
    public class GridSummaryItem
    {
        public DevExpress.Data.SummaryItemType SummaryType { get; set; }
        public string FieldName { get; set; }
        public string DisplayFormat { get; set; }
    }

    public class GridColumnSummaryItem : GridSummaryItem
    {
        public GridColumnSummaryItem(DevExpress.Data.SummaryItemType summaryType, string fieldName, string displayFormat)
        { SummaryType = summaryType; FieldName = fieldName; DisplayFormat = displayFormat; }
    }

    public class GridColumnSummaryItemCollection : List<GridSummaryItem>
    {
        public void AddRange(GridSummaryItem[] items) { base.AddRange(items); }
    }

    public class GridControl : System.Windows.Forms.Control
    {
        public const int AutoFilterRowHandle = -2147483646;
        public object DataSource { get; set; }
    }
}
