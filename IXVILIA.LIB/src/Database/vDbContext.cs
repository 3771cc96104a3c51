/*
 * The entity contexts' working set (the EDMX model and its EF contexts are not in the repo): each
 * set reads its whole table (table name = row class name) on first use, LINQ runs over the rows,
 * and SaveChanges writes added, removed and changed rows back by their PK_ column, with parameters,
 * in one transaction, over MySql.Data or SqlClient as ConnectionType says.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Data.Common;
using System.Data.SqlClient;
using System.Linq;
using System.Reflection;
using IXVILIA.LIB.Library;
using MySql.Data.MySqlClient;

namespace IXVILIA.LIB.Database
{
    public interface _IDbSet
    {
        int _saveChanges(DbConnection _conn, DbTransaction _tran, bool _isMySql);
    }

    public class vDbSet<T> : IEnumerable<T>, _IDbSet where T : class, new()
    {
        private readonly vDbContext _oContext;
        private List<T> _lstRow;
        private readonly Dictionary<T, object[]> _dicOriginal = new Dictionary<T, object[]>();
        private readonly List<T> _lstAdded = new List<T>();
        private readonly List<T> _lstRemoved = new List<T>();
        private static readonly PropertyInfo[] _arrProperty = typeof(T).GetProperties().Where(p => p.CanRead && p.CanWrite).ToArray();
        private static readonly PropertyInfo _oKey = _arrProperty.First(p => p.Name.StartsWith("PK_"));

        public vDbSet(vDbContext _context) { _oContext = _context; }

        public T Add(T _item) { _lstAdded.Add(_item); return _item; }

        public T Remove(T _item)
        {
            if (!_lstAdded.Remove(_item)) _lstRemoved.Add(_item);
            return _item;
        }

        public IEnumerator<T> GetEnumerator()
        {
            if (_lstRow == null) _load();
            return _lstRow.GetEnumerator();
        }

        IEnumerator IEnumerable.GetEnumerator() { return GetEnumerator(); }

        private object[] _values(T _item) { return _arrProperty.Select(p => p.GetValue(_item)).ToArray(); }

        private void _load()
        {
            _lstRow = new List<T>();
            using (DbConnection _conn = _oContext._openConnection())
            {
                DbCommand _cmd = _conn.CreateCommand();
                _cmd.CommandText = "SELECT * FROM " + _oContext._quote(typeof(T).Name);
                using (DbDataReader _dr = _cmd.ExecuteReader())
                {
                    PropertyInfo[] _arrColumn = Enumerable.Range(0, _dr.FieldCount)
                        .Select(i => _arrProperty.FirstOrDefault(p => string.Equals(p.Name, _dr.GetName(i), StringComparison.OrdinalIgnoreCase))).ToArray();
                    while (_dr.Read())
                    {
                        T _item = new T();
                        for (int i = 0; i < _arrColumn.Length; i++)
                            if (_arrColumn[i] != null) _arrColumn[i].SetValue(_item, _convert(_dr.GetValue(i), _arrColumn[i].PropertyType));
                        _lstRow.Add(_item);
                        _dicOriginal[_item] = _values(_item);
                    }
                }
            }
        }

        /// <summary>
        /// NULL text reads as "" (the models normalise text the same way); numbers and dates take the property's type.
        /// </summary>
        private static object _convert(object _value, Type _type)
        {
            if (_type == typeof(string)) return _value == null || _value is DBNull ? "" : _value.ToString();
            if (_value == null || _value is DBNull) return _type.IsValueType && Nullable.GetUnderlyingType(_type) == null ? Activator.CreateInstance(_type) : null;
            Type _oType = Nullable.GetUnderlyingType(_type) ?? _type;
            return _oType.IsInstanceOfType(_value) ? _value : Convert.ChangeType(_value, _oType);
        }

        private DbCommand _command(DbConnection _conn, DbTransaction _tran, string _sql, IEnumerable<object> _lstValue)
        {
            DbCommand _cmd = _conn.CreateCommand();
            _cmd.Transaction = _tran;
            _cmd.CommandText = _sql;
            int i = 0;
            foreach (object _value in _lstValue)
            {
                DbParameter _param = _cmd.CreateParameter();
                _param.ParameterName = "@p" + i++;
                _param.Value = _value ?? DBNull.Value;
                _cmd.Parameters.Add(_param);
            }
            return _cmd;
        }

        public int _saveChanges(DbConnection _conn, DbTransaction _tran, bool _isMySql)
        {
            string _table = _oContext._quote(typeof(T).Name);
            string _where = " WHERE " + _oContext._quote(_oKey.Name) + "=@p";
            int _count = 0;
            foreach (T _item in _lstRemoved)
            {
                _count += _command(_conn, _tran, "DELETE FROM " + _table + _where + "0", new[] { _oKey.GetValue(_item) }).ExecuteNonQuery();
                _lstRow?.Remove(_item);
                _dicOriginal.Remove(_item);
            }
            if (_lstRow != null)
                foreach (T _item in _lstRow)
                {
                    object[] _old = _dicOriginal[_item], _new = _values(_item);
                    int[] _changed = Enumerable.Range(0, _new.Length).Where(i => !Equals(_old[i], _new[i])).ToArray();
                    if (_changed.Length == 0) continue;
                    string _set = string.Join(",", _changed.Select((c, i) => _oContext._quote(_arrProperty[c].Name) + "=@p" + i));
                    List<object> _lstValue = _changed.Select(c => _new[c]).ToList();
                    _lstValue.Add(_old[Array.IndexOf(_arrProperty, _oKey)]);
                    _count += _command(_conn, _tran, "UPDATE " + _table + " SET " + _set + _where + _changed.Length, _lstValue).ExecuteNonQuery();
                    _dicOriginal[_item] = _new;
                }
            foreach (T _item in _lstAdded)
            {
                string _columns = string.Join(",", _arrProperty.Select(p => _oContext._quote(p.Name)));
                string _params = string.Join(",", _arrProperty.Select((p, i) => "@p" + i));
                _count += _command(_conn, _tran, "INSERT INTO " + _table + " (" + _columns + ") VALUES (" + _params + ")", _values(_item)).ExecuteNonQuery();
                if (_lstRow != null) { _lstRow.Add(_item); _dicOriginal[_item] = _values(_item); }
            }
            _lstRemoved.Clear();
            _lstAdded.Clear();
            return _count;
        }
    }

    public abstract class vDbContext : IDisposable
    {
        private readonly objConnectionType _oConnectionType;
        private readonly bool _isFile;
        private readonly Dictionary<Type, _IDbSet> _dicSet = new Dictionary<Type, _IDbSet>();

        /// <summary>
        /// _dbType "FILE" works on DataBaseFileName, anything else on DataBaseName.
        /// </summary>
        protected vDbContext(objConnectionType _connectionType, string _dbType)
        {
            _oConnectionType = _connectionType;
            _isFile = _dbType == "FILE";
        }

        private bool _isMySql { get { return _oConnectionType.ConnectionType != vConstant.constant_ConnectionType_SqlServer; } }

        internal string _quote(string _name) { return _isMySql ? "`" + _name + "`" : "[" + _name + "]"; }

        internal DbConnection _openConnection()
        {
            string _conn = _isFile ? _oConnectionType.ConnectionStringFile : _oConnectionType.ConnectionString;
            DbConnection _oConn = _isMySql ? (DbConnection)new MySqlConnection(_conn) : new SqlConnection(_conn);
            _oConn.Open();
            return _oConn;
        }

        protected vDbSet<T> _set<T>() where T : class, new()
        {
            if (!_dicSet.TryGetValue(typeof(T), out _IDbSet _oSet)) _dicSet[typeof(T)] = _oSet = new vDbSet<T>(this);
            return (vDbSet<T>)_oSet;
        }

        /// <summary>Drops the rows read so far; each set and SaveChanges open and close their own connection.</summary>
        public void Dispose() { _dicSet.Clear(); }

        public int SaveChanges()
        {
            using (DbConnection _conn = _openConnection())
            using (DbTransaction _tran = _conn.BeginTransaction())
            {
                int _count = _dicSet.Values.Sum(s => s._saveChanges(_conn, _tran, _isMySql));
                _tran.Commit();
                return _count;
            }
        }
    }
}
