// Stand-in for DevExpress.XtraGrid (GridColumn, GridView, BandedGridView) as used by 007 IXVILIA.LIB
// vSelectBox: columns are kept in a list keyed by field name; cell values are read from and written
// to the bound list's items by reflection.
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using DevExpress.Utils;

namespace DevExpress.XtraGrid.Columns
{
    public enum AutoFilterCondition { Default, Like, Equals, Contains, BeginsWith }
    public enum ColumnSortOrder { None, Ascending, Descending }

    public class OptionsColumnFilter
    {
        public bool AllowFilter { get; set; } = true;
        public bool AllowAutoFilter { get; set; } = true;
        public AutoFilterCondition AutoFilterCondition { get; set; }
    }

    public class OptionsColumn
    {
        public bool ShowCaption { get; set; } = true;
        public bool AllowEdit { get; set; } = true;
    }

    public class GridColumn
    {
        public string Name { get; set; }
        public string FieldName { get; set; }
        public string Caption { get; set; }
        public bool Visible { get; set; }
        public int VisibleIndex { get; set; }
        public int Width { get; set; }
        public ColumnSortOrder SortOrder { get; set; }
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

        private object _row(int rowHandle)
        {
            IList _lst = DataSource as IList;
            return _lst != null && rowHandle >= 0 && rowHandle < _lst.Count ? _lst[rowHandle] : null;
        }

        public object GetRowCellValue(int rowHandle, string fieldName)
        {
            object _o = _row(rowHandle);
            var _p = _o == null ? null : _o.GetType().GetProperty(fieldName);
            return _p == null ? null : _p.GetValue(_o, null);
        }

        public void SetRowCellValue(int rowHandle, string fieldName, object value)
        {
            object _o = _row(rowHandle);
            var _p = _o == null ? null : _o.GetType().GetProperty(fieldName);
            if (_p != null && _p.CanWrite) _p.SetValue(_o, value, null);
        }
    }
}

namespace DevExpress.XtraGrid.Views.BandedGrid
{
    public class BandedGridView : DevExpress.XtraGrid.Views.Grid.GridView { }
}

namespace DevExpress.XtraGrid.Views.Layout
{
    public class LayoutView : DevExpress.XtraGrid.Views.Base.ColumnView { }
}

namespace DevExpress.XtraGrid
{
    public class GridControl : System.Windows.Forms.Control
    {
        public const int AutoFilterRowHandle = -2147483646;
        public object DataSource { get; set; }
    }
}
