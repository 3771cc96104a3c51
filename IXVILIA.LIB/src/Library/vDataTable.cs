/*
 * vDataTable: DataTable rows to typed lists (columns matched to properties by name, values
 * converted to the property type).
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Reflection;

namespace IXVILIA.LIB.Library
{
    public static class vDataTable
    {
        public static List<T> _convertDataTableToList<T>(DataTable _dt, T _obj) where T : new()
        {
            List<T> _lst = new List<T>();
            if (_dt == null) return _lst;
            PropertyInfo[] _props = typeof(T).GetProperties();
            foreach (DataRow _row in _dt.Rows)
            {
                T _item = new T();
                foreach (PropertyInfo _p in _props)
                {
                    if (!_p.CanWrite || !_dt.Columns.Contains(_p.Name) || _row[_p.Name] == DBNull.Value) continue;
                    Type _type = Nullable.GetUnderlyingType(_p.PropertyType) ?? _p.PropertyType;
                    try { _p.SetValue(_item, _type.IsEnum ? Enum.Parse(_type, _row[_p.Name].ToString()) : System.Convert.ChangeType(_row[_p.Name], _type), null); }
                    catch { }
                }
                _lst.Add(_item);
            }
            return _lst;
        }

        /// <summary>
        /// Bảng rỗng có các cột là tiêu đề của tệp Excel mẫu: tìm ô có chữ _columnNameStart ở trang đầu,
        /// _row nhận dòng của ô đó, các cột là các ô khác rỗng từ ô đó sang phải
        /// </summary>
        public static DataTable _getHeaderToFileExCell(string _pathFile, ref int _row, string _columnNameStart)
        {
            DataTable _dt = new DataTable();
            Aspose.Cells.Cells _cells = new Aspose.Cells.Workbook(_pathFile).Worksheets[0].Cells;
            Aspose.Cells.Cell _cell = _cells.Find(_columnNameStart, null, new Aspose.Cells.FindOptions { LookInType = Aspose.Cells.LookInType.Values });
            if (_cell == null) return _dt;
            _row = _cell.Row;
            for (int _col = _cell.Column; vString._getValueToString(_cells[_row, _col].StringValue) != ""; _col++)
            {
                string _name = vString._getValueToString(_cells[_row, _col].StringValue);
                if (!_dt.Columns.Contains(_name)) _dt.Columns.Add(_name);
            }
            return _dt;
        }

        /// <summary>
        /// Như _convertDataTableToList (số được đổi sang kiểu decimal của thuộc tính)
        /// </summary>
        public static List<T> _convertDataTableToListDecimal<T>(DataTable _dt, T _obj) where T : new()
        {
            return _convertDataTableToList(_dt, _obj);
        }
    }
}
