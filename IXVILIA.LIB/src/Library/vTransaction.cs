/*
 * vTransaction: one open connection and transaction on the configured database (MySQL or SQL
 * Server, chosen by ConnectionType as in Db), for callers that run several statements and then
 * commit or roll back.
 */
using System;
using System.Data;
using System.Data.Common;
using System.Data.SqlClient;
using MySql.Data.MySqlClient;

namespace IXVILIA.LIB.Library
{
    public class vTransaction : IDisposable
    {
        private readonly DbConnection _connection;
        private readonly DbTransaction _transaction;

        public vTransaction(objSettings _objSettings)
        {
            if (_objSettings._oConnectionType.ConnectionType == "SqlServer")
                _connection = new SqlConnection(_objSettings._oConnectionType.ConnectionString);
            else
                _connection = new MySqlConnection(_objSettings._oConnectionType.ConnectionString);
            _connection.Open();
            _transaction = _connection.BeginTransaction();
        }

        private DbCommand _command(string sql)
        {
            DbCommand _cmd = _connection.CreateCommand();
            _cmd.Transaction = _transaction;
            _cmd.CommandText = sql;
            return _cmd;
        }

        public int _executeNonQuery(string sql) { return _command(sql).ExecuteNonQuery(); }

        public object _executeScalar(string sql) { return _command(sql).ExecuteScalar(); }

        public DataTable _executeDataSet(string sql)
        {
            DataTable _dt = new DataTable();
            using (DbDataReader _dr = _command(sql).ExecuteReader()) _dt.Load(_dr);
            return _dt;
        }

        public void _commit() { _transaction.Commit(); _connection.Close(); }

        public void _rollBack()
        {
            try { _transaction.Rollback(); } catch { }
            _connection.Close();
        }

        public void Dispose() { _connection.Dispose(); }
    }
}
