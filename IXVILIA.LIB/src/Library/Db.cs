/*
 * Runs SQL against MySQL or SQL Server through static helpers. Each helper picks the provider from
 * the exact ConnectionType string ("MySqlServer" or "SqlServer"), opens a fresh connection for the
 * call, runs one statement and closes it. Query helpers return a DataTable or one scalar value,
 * and command helpers return success as a bool, a row count or a message, or rethrow.
 * _createDbDefault first creates an empty database, by a SQL statement for MySQL or through SMO in
 * CreateDatabase for SQL Server, then hands it to BackupRestoreData to restore a template file.
 * The only shared state is the pair of static SMO fields, which every CreateDatabase call
 * overwrites.
 */
#region using directives

using System;
using System.Collections.Generic;
using System.Data;
using System.Data.SqlClient;
using System.IO;
using System.Linq;
using IXVILIA.LIB.Category;
using MySql.Data.MySqlClient;

#endregion

namespace IXVILIA.LIB.Library
{
  public class Db
  {
    #region method
    /// <summary>
    /// SMO server object rebuilt on each CreateDatabase call; being static, it still holds the last
    /// call's server after that method returns.
    /// </summary>
    private static Microsoft.SqlServer.Management.Smo.Server srv;
    /// <summary>
    /// SMO connection wrapper around the ADO.NET connection opened in CreateDatabase; that method
    /// disconnects it after Create succeeds, but the field keeps the object.
    /// </summary>
    private static Microsoft.SqlServer.Management.Common.ServerConnection conn;

    /// <summary>
    /// Returns an unopened MySqlConnection built from the stored ConnectionStringFile when
    /// _isDBFile is true, otherwise from ConnectionString; null settings give a connection with no
    /// connection string. The caller owns the connection and must open and close it.
    /// </summary>
    public static MySqlConnection _setConnectionMySQL(objSettings _objSettings, bool _isDBFile)
    {
      MySqlConnection myConnection = new MySqlConnection();
      if (_objSettings != null)
      {
        string serverName = vString._getValueToString(_objSettings._oConnectionType.ServerName);
        string databaseName = vString._getValueToString(_objSettings._oConnectionType.DataBaseName);
        string port = vString._getValueToString(_objSettings._oConnectionType.Port);
        string user = vString._getValueToString(_objSettings._oConnectionType.User);
        string pass = vString._getValueToString(_objSettings._oConnectionType.Password);

        if (_isDBFile)
          myConnection = new MySqlConnection(_objSettings._oConnectionType.ConnectionStringFile);
        else myConnection = new MySqlConnection(_objSettings._oConnectionType.ConnectionString);
      }
      return myConnection;
    }

    /// <summary>
    /// SqlConnection counterpart of _setConnectionMySQL: the same choice between
    /// ConnectionStringFile and ConnectionString, and the same empty, unopened connection for null
    /// settings.
    /// </summary>
    public static SqlConnection _setConnectionSQL(objSettings _objSettings, bool _isDBFile)
    {
      SqlConnection sqlConnection = new SqlConnection();
      if (_objSettings != null)
      {
        string serverName = vString._getValueToString(_objSettings._oConnectionType.ServerName);
        string databaseName = vString._getValueToString(_objSettings._oConnectionType.DataBaseName);
        string port = vString._getValueToString(_objSettings._oConnectionType.Port);
        string user = vString._getValueToString(_objSettings._oConnectionType.User);
        string pass = vString._getValueToString(_objSettings._oConnectionType.Password);

        if (_isDBFile)
          sqlConnection = new SqlConnection(_objSettings._oConnectionType.ConnectionStringFile);
        else
          sqlConnection = new SqlConnection(_objSettings._oConnectionType.ConnectionString);

      }
      return sqlConnection;
    }

    /// <summary>
    /// Returns the first table produced by the query, on the connection selected by _isDBFile. Any
    /// further tables from a multi-statement batch are dropped. A ConnectionType other than the two
    /// names runs nothing and returns the empty DataTable created up front. All exceptions reach
    /// the caller.
    /// </summary>
    public static DataTable _querySqlString(objSettings _objSettings, string _sql, bool _isDBFile)
    {
      try
      {
        DataSet _dSet = new DataSet();
        DataTable _dt = new DataTable();

        MySqlConnection myConnection;
        SqlConnection sqlConnection;

        switch (_objSettings._oConnectionType.ConnectionType)
        {
          case "MySqlServer":
            myConnection = _setConnectionMySQL(_objSettings, _isDBFile);
            myConnection.Open();
            using (MySqlCommand myCommand = new MySqlCommand(_sql, myConnection))
            {
              MySqlDataAdapter myAdapter = new MySqlDataAdapter(myCommand);
              _dSet.Reset();
              myAdapter.Fill(_dSet);
              // When the statement yields no result set, Fill adds no table to the DataSet and
              // this index throws; the exception then goes to the caller.
              _dt = _dSet.Tables[0];
              myAdapter.Dispose();
            }
            myConnection.Close();
            break;
          case "SqlServer":
            sqlConnection = _setConnectionSQL(_objSettings, _isDBFile);
            sqlConnection.Open();
            using (SqlCommand myCommand = new SqlCommand(_sql, sqlConnection))
            {
              SqlDataAdapter myAdapter = new SqlDataAdapter(myCommand);
              _dSet.Reset();
              myAdapter.Fill(_dSet);
              _dt = _dSet.Tables[0];
              myAdapter.Dispose();
            }
            sqlConnection.Close();
            break;
        }

        return _dt;
      }
      catch (Exception ex) { throw ex; }
    }

    /// <summary>
    /// SQL Server-only overload that takes a complete connection string instead of settings; it
    /// keeps the same first-table rule and also passes exceptions on to the caller.
    /// </summary>
    public static DataTable _querySqlString(string _conn, string _sql)
    {
      try
      {
        DataSet _dSet = new DataSet();
        DataTable _dt = new DataTable();
        SqlConnection sqlConnection;

        sqlConnection = new SqlConnection(_conn);

        sqlConnection.Open();
        using (SqlCommand myCommand = new SqlCommand(_sql, sqlConnection))
        {
          SqlDataAdapter myAdapter = new SqlDataAdapter(myCommand);
          _dSet.Reset();
          myAdapter.Fill(_dSet);
          _dt = _dSet.Tables[0];
          myAdapter.Dispose();
        }
        sqlConnection.Close();

        return _dt;
      }
      catch (Exception ex) { throw ex; }
    }

    /// <summary>
    /// Truy van -> tra ve DataTable
    /// </summary>
    /// <param name="_objSettings"></param>
    /// <param name="_sql"></param>
    /// <returns></returns>
    public static DataTable _querySqlStringDataSet(objSettings _objSettings, string _sql)
    {

      // Fills the DataTable directly rather than through a DataSet, so a statement with no result
      // set leaves an empty table instead of failing on an index. It always uses ConnectionString,
      // never the file string, and builds its connections without the _setConnection helpers.
      try
      {
        DataSet _dSet = new DataSet();
        DataTable _dt = new DataTable();
        switch (_objSettings._oConnectionType.ConnectionType)
        {
          case "MySqlServer":
            // Lay ket noi
            MySqlConnection session = new MySqlConnection(_objSettings._oConnectionType.ConnectionString);
            MySqlCommand cmd = new MySqlCommand(_sql, session);
            // Tao doi tuong dataAdapter
            session.Open();
            MySqlDataAdapter adapter = new MySqlDataAdapter(cmd);
            adapter.Fill(_dt);
            session.Close();
            adapter.Dispose();
            break;
          case "SqlServer":
            SqlConnection session1 = new SqlConnection(_objSettings._oConnectionType.ConnectionString);
            SqlCommand cmd1 = new SqlCommand(_sql, session1);
            // Tao doi tuong dataAdapter
            session1.Open();
            SqlDataAdapter adapter1 = new SqlDataAdapter(cmd1);
            adapter1.Fill(_dt);
            session1.Close();
            adapter1.Dispose();
            break;
        }
        return _dt;

      }
      catch (Exception ex)
      {
        throw ex;
      }
    }


    /// <summary>
    /// Lệnh Select ở chế độ đồng bộ
    /// </summary>
    /// <param name="_objSettings"></param>
    /// <param name="_sql"></param>
    /// <returns></returns>
    public static int _execDataTimeSync(objSettings _objSettings, string _sql)
    {
      // Runs the statement with ExecuteScalar and converts the first column of the first row with
      // NumberUtils._attemptConvertInt. Every exception, whether from connecting, executing or
      // converting, returns 0, the same value an unknown ConnectionType yields, so to the caller a
      // failure looks like a real result of 0.
      try
      {
        int i = 0;
        switch (_objSettings._oConnectionType.ConnectionType)
        {
          case "MySqlServer":
            MySqlConnection session = new MySqlConnection(_objSettings._oConnectionType.ConnectionString);
            // Lay ket noi
            MySqlCommand cmd = new MySqlCommand(_sql, session);
            session.Open();
            i = NumberUtils._attemptConvertInt(cmd.ExecuteScalar());
            session.Close();
            break;
          case "SqlServer":
            SqlConnection session1 = new SqlConnection(_objSettings._oConnectionType.ConnectionString);
            SqlCommand cmd1 = new SqlCommand(_sql, session1);
            session1.Open();
            i = NumberUtils._attemptConvertInt(cmd1.ExecuteScalar());
            session1.Close();
            break;
        }
        return i;

      }
      catch
      {
        return 0;
      }
    }

    /// <summary>
    /// Lệnh Select ở chế độ đồng bộ
    /// </summary>
    /// <param name="_objSettings"></param>
    /// <param name="_sql"></param>
    /// <returns></returns>
    public static string _querySqlString(objSettings _objSettings, string _sql)
    {
      // Text counterpart of the scalar helper: the first column of the first row goes through
      // vString._getValueToString. Any exception, or an unknown ConnectionType, returns an empty
      // string.
      try
      {
        string _return = "";
        switch (_objSettings._oConnectionType.ConnectionType)
        {
          case "MySqlServer":
            MySqlConnection session = new MySqlConnection(_objSettings._oConnectionType.ConnectionString);
            // Lay ket noi
            MySqlCommand cmd = new MySqlCommand(_sql, session);
            session.Open();
            _return = vString._getValueToString(cmd.ExecuteScalar());
            session.Close();
            break;
          case "SqlServer":
            SqlConnection session1 = new SqlConnection(_objSettings._oConnectionType.ConnectionString);
            SqlCommand cmd1 = new SqlCommand(_sql, session1);
            session1.Open();
            _return = vString._getValueToString(cmd1.ExecuteScalar());
            session1.Close();
            break;
        }
        return _return;
      }
      catch
      {
        return "";
      }
    }
    /// <summary>
    /// Thuc thi lenh sql chi tra ve true va false
    /// </summary>
    /// <param name="_objSettings"></param>
    /// <param name="_sql"></param>
    /// <returns></returns>
    public static bool _execSqlString(objSettings _objSettings, string _sql)
    {
      // Executes a non-query on a fresh non-file connection. It returns true once ExecuteNonQuery
      // completes, however many rows were affected. Any exception becomes false and its detail is
      // discarded, and an unknown ConnectionType also returns false without running anything.
      try
      {
        bool _return = false;
        switch (_objSettings._oConnectionType.ConnectionType)
        {
          case "MySqlServer":
            MySqlConnection session = _setConnectionMySQL(_objSettings, false);
            // Close on a connection that is not open has no effect, so the session starts with the
            // Open that follows.
            session.Close();
            session.Open();
            MySqlCommand cmd = new MySqlCommand(_sql, session);
            cmd.ExecuteNonQuery();
            session.Close();
            _return = true;
            break;
          case "SqlServer":
            SqlConnection session1 = _setConnectionSQL(_objSettings, false);
            session1.Close();
            session1.Open();
            SqlCommand cmd1 = new SqlCommand(_sql, session1);
            cmd1.ExecuteNonQuery();
            session1.Close();
            _return = true;
            break;
        }
        return _return;
      }
      catch
      {
        return false;
      }
    }

    /// <summary>
    /// Executes the same way as the plain overload, but a failure is rethrown to the caller instead
    /// of becoming false.
    /// </summary>
    public static bool _execSqlString(objSettings _objSettings, string _sql, ref Exception exc)
    {
      try
      {
        bool _return = false;
        switch (_objSettings._oConnectionType.ConnectionType)
        {
          case "MySqlServer":
            MySqlConnection session = _setConnectionMySQL(_objSettings, false);
            session.Close();
            session.Open();
            MySqlCommand cmd = new MySqlCommand(_sql, session);
            cmd.ExecuteNonQuery();
            session.Close();
            _return = true;
            break;
          case "SqlServer":
            SqlConnection session1 = _setConnectionSQL(_objSettings, false);
            session1.Close();
            session1.Open();
            SqlCommand cmd1 = new SqlCommand(_sql, session1);
            cmd1.ExecuteNonQuery();
            session1.Close();
            _return = true;
            break;
        }
        return _return;
      }
      catch (Exception ex)
      {
        throw ex;
      }
    }

    /// <summary>
    /// Passes the affected-row count out through _count, and on failure returns false with the
    /// exception's Message in _message; when the command fails, _count keeps the caller's value.
    /// With SqlClient, statements other than INSERT, UPDATE and DELETE report -1.
    /// </summary>
    public static bool _execSqlString(objSettings _objSettings, string _sql, ref string _message, ref int _count)
    {
      try
      {
        bool _return = false;
        switch (_objSettings._oConnectionType.ConnectionType)
        {
          case "MySqlServer":
            MySqlConnection session = _setConnectionMySQL(_objSettings, false);
            session.Close();
            session.Open();
            MySqlCommand cmd = new MySqlCommand(_sql, session);
            _count = cmd.ExecuteNonQuery();
            session.Close();
            _return = true;
            break;
          case "SqlServer":
            SqlConnection session1 = _setConnectionSQL(_objSettings, false);
            session1.Close();
            session1.Open();
            SqlCommand cmd1 = new SqlCommand(_sql, session1);
            _count = cmd1.ExecuteNonQuery();
            session1.Close();
            _return = true;
            break;
        }
        return _return;
      }
      catch (Exception ex)
      {
        _message = ex.Message;
        return false;
      }
    }

    /// <summary>
    /// SQL Server-only variant that takes a raw connection string; any failure, including a bad
    /// connection string, returns false.
    /// </summary>
    public static bool _execSqlString(string _conn, string _sql)
    {
      try
      {
        bool _return = false;

        SqlConnection session1 = new SqlConnection(_conn);
        session1.Close();
        session1.Open();
        SqlCommand cmd1 = new SqlCommand(_sql, session1);
        cmd1.ExecuteNonQuery();
        session1.Close();

        _return = true;
        return _return;
      }
      catch
      {
        return false;
      }
    }
    /// <summary>
    /// Thuc thi lenh sql chi tra ve true va false
    /// </summary>
    /// <param name="_objSettings"></param>
    /// <param name="_sql"></param>
    /// <returns></returns>
    public static bool _execSqlString(objSettings _objSettings, string _sql, ref int _count)
    {
      // Row-count variant that rethrows failures; when it throws, the caller's _count is left
      // unchanged.
      try
      {
        bool _return = false;
        switch (_objSettings._oConnectionType.ConnectionType)
        {
          case "MySqlServer":
            MySqlConnection session = _setConnectionMySQL(_objSettings, false);
            session.Close();
            session.Open();
            MySqlCommand cmd = new MySqlCommand(_sql, session);
            _count = cmd.ExecuteNonQuery();
            session.Close();
            _return = true;
            break;
          case "SqlServer":
            SqlConnection session1 = _setConnectionSQL(_objSettings, false);
            session1.Close();
            session1.Open();
            SqlCommand cmd1 = new SqlCommand(_sql, session1);
            _count = cmd1.ExecuteNonQuery();
            session1.Close();
            _return = true;
            break;
        }
        return _return;
      }
      catch (Exception ex)
      {
        throw ex;
      }
    }
    /// <summary>
    /// Runs a non-query on the connection built from ConnectionStringFile (the _isDBFile path of
    /// the _setConnection helpers), rethrows any failure, and returns true once the command has
    /// run.
    /// </summary>
    public static bool _execDBFileSqlString(objSettings _objSettings, string _sql)
    {
      try
      {
        bool _return = false;
        switch (_objSettings._oConnectionType.ConnectionType)
        {
          case "MySqlServer":
            MySqlConnection session = _setConnectionMySQL(_objSettings, true);
            session.Close();
            session.Open();
            MySqlCommand cmd = new MySqlCommand(_sql, session);
            cmd.ExecuteNonQuery();
            session.Close();
            _return = true;
            break;
          case "SqlServer":
            SqlConnection session1 = _setConnectionSQL(_objSettings, true);
            session1.Close();
            session1.Open();
            SqlCommand cmd1 = new SqlCommand(_sql, session1);
            cmd1.ExecuteNonQuery();
            session1.Close();
            _return = true;
            break;
        }
        return _return;

      }
      catch (Exception ex)
      {
        throw ex;
      }
    }

    /// <summary>
    /// thuc hien commit transaction
    /// </summary>
    /// <param name="sqlTran"></param>
    /// <param name="mySqlTran"></param>
    public static void _commitTran(SqlTransaction sqlTran, MySqlTransaction mySqlTran)
    {
      // Commits each transaction that is not null. When both are given, SQL Server commits first,
      // and an exception there reaches the caller before the MySQL commit runs.
      if (sqlTran != null)
        sqlTran.Commit();
      if (mySqlTran != null)
        mySqlTran.Commit();
    }

    /// <summary>
    /// Thuc hien roll back transaction
    /// </summary>
    /// <param name="sqlTran"></param>
    /// <param name="mySqlTran"></param>
    public static void _rollBackTran(SqlTransaction sqlTran, MySqlTransaction mySqlTran)
    {
      // Rolls back each transaction that is not null and swallows every exception. A failure in
      // the SQL Server rollback jumps to the catch, so the MySQL rollback is then skipped.
      try
      {
        if (sqlTran != null)
          sqlTran.Rollback();
        if (mySqlTran != null)
          mySqlTran.Rollback();
      }
      catch { }
    }

    /// <summary>
    /// Creates database dbName, then restores the template Publib.PathDB + dbSourceName into it
    /// through BackupRestoreData._restore. dbCreate receives the name quoted for later statements,
    /// in backticks for MySQL or brackets for SQL Server, but only when it contains a hyphen: ab-1
    /// becomes `ab-1` or [ab-1], while ab1 stays ab1. An empty name does nothing and still returns
    /// true. Each branch catches only its own provider's exception and shows it, returning false;
    /// other exceptions, for example from the restore, reach the caller.
    /// </summary>
    public static bool _createDbDefault(string dbSourceName, string dbName, objSettings _objSettings, ref string dbCreate)
    {
      bool _return = true;
      SqlConnection sqlConnection = new SqlConnection();
      switch (_objSettings._oConnectionType.ConnectionType)
      {
        case "MySqlServer":
          try
          {
            dbCreate = dbName;
            if (vString._getValueToString(dbName) != "")
            {
              if (vString._getValueToString(dbName).Contains("-"))
                dbCreate = "`" + dbName + "`";

              // Server-level connection that names no database, because the target does not exist
              // yet; the stored Password goes through Security._decrypt before use.
              string _conn = "server=" + _objSettings._oConnectionType.ServerName + ";user=" + _objSettings._oConnectionType.User + ";pwd=" + Security._decrypt(_objSettings._oConnectionType.Password, true) + ";port=" + _objSettings._oConnectionType.Port + ";CharSet=utf8;";
              MySqlConnection sqlCon = new MySqlConnection(_conn);
              // Backticks inside the name are doubled so it stays one quoted identifier, e.g. a`b
              // becomes `a``b`. The new database gets utf8mb4 with utf8mb4_unicode_ci.
              string _query = "CREATE DATABASE `" + dbName.Replace("`", "``") + "` CHARACTER SET utf8mb4 COLLATE utf8mb4_unicode_ci";
              sqlCon.Open();
              MySqlCommand sqlCmd = new MySqlCommand(_query, sqlCon);
              sqlCmd.ExecuteNonQuery();
              sqlCon.Close();

              BackupRestoreData _backupResoreData = new BackupRestoreData(0, "Đang khởi tạo cơ sở dữ liệu");
              // The restore is reached only after CREATE DATABASE succeeded, since a
              // MySqlException there jumps straight to the catch.
              _backupResoreData._restore(_objSettings, dbName, Publib.PathDB + dbSourceName);
            }
          }
          catch (MySqlException ex)
          {
            _return = false;
            // Error number 1007 is shown with the database-already-exists message, and any other
            // MySQL error gets the generic cannot-connect message.
            switch (ex.Number)
            {
              case 1007:
                Publib._showError("Database đã tồn tại", "Thông báo");
                break;
              default:
                Publib._showError("Không thể kết nối cơ sở dữ liệu !. Vui lòng kiểm tra lại các thông số kết nối", "Thông báo");
                break;
            }
          }
          break;
        case "SqlServer":
          try
          {
            dbCreate = dbName;
            if (vString._getValueToString(dbName) != "")
            {
              if (vString._getValueToString(dbName).Contains("-"))
                dbCreate = "[" + dbName + "]";

              // Unlike the MySQL branch, this string names the configured DataBaseName as Initial
              // Catalog, so that database has to be reachable. Connection Timeout=600 allows up to
              // 600 seconds to open the connection.
              string _conn = "server=" + _objSettings._oConnectionType.ServerName + ";Initial Catalog=" + _objSettings._oConnectionType.DataBaseName + ";Persist Security Info=True;User ID=" + _objSettings._oConnectionType.User + ";Password=" + Security._decrypt(_objSettings._oConnectionType.Password, true) + ";Connection Timeout=600;";
              sqlConnection = new SqlConnection(_conn);

              // Data and log files go in a fixed folder on the drive returned by
              // Files._getDriveName("C"); the folder is created locally when missing.
              string dataPath = Files._getDriveName("C") + "EFYVN\\iHD\\Data\\";
              if (!Directory.Exists(dataPath))
                Directory.CreateDirectory(dataPath);

              // SMO creates the empty database first, and only then does the restore fill it from
              // the template.
              CreateDatabase(_conn, dbName, dataPath);
              BackupRestoreData _backupResoreData = new BackupRestoreData();
              _backupResoreData._restore(_objSettings, dbName, Publib.PathDB + dbSourceName);
            }
          }
          catch (SqlException ex)
          {
            sqlConnection.Close();
            _return = false;
            // Number 1007 gets the already-exists message; every other SqlException is passed
            // whole to Publib._showError.
            switch (ex.Number)
            {
              case 1007:
                Publib._showError("Database đã tồn tại", "Thông báo");
                break;
              default:
                Publib._showError(ex);
                break;
            }
          }
          break;
      }
      return _return;
    }
    /// <summary>
    /// Create database in sql server
    /// </summary>
    /// <param name="connectionString"></param>
    /// <param name="databaseName"></param>
    /// <param name="dataFilePath"></param>
    public static void CreateDatabase(string connectionString, string databaseName, string dataFilePath)
    {
      // Builds the database through SMO: one PRIMARY filegroup holding a primary data file
      // <name>_Data.mdf, plus a log file <name>_Log.ldf, both in dataFilePath, then issues Create.
      // For example, db1 with C:\Data\ gives C:\Data\db1_Data.mdf and C:\Data\db1_Log.ldf. File
      // sizes and growth are left to SMO defaults. Exceptions from Create propagate, and the using
      // block disposes the connection either way.
      using (var connection = new Microsoft.Data.SqlClient.SqlConnection(connectionString))
      {
        conn = new Microsoft.SqlServer.Management.Common.ServerConnection(connection);
        srv = new Microsoft.SqlServer.Management.Smo.Server(conn);

        var database = new Microsoft.SqlServer.Management.Smo.Database(srv, databaseName);


        string dataFileName = string.Format("{0}_Data", databaseName);
        // Path.ChangeExtension replaces whatever follows the last dot. A name with a dot therefore
        // loses part of itself: a.b gives a.mdf here and a.ldf for the log.
        string physicalDataFileName = Path.ChangeExtension(Path.Combine(dataFilePath, dataFileName), ".mdf");

        string logFileName = string.Format("{0}_Log", databaseName);
        string physicalLogFileName = Path.ChangeExtension(Path.Combine(dataFilePath, logFileName), ".ldf");

        var primaryFileGroup = new Microsoft.SqlServer.Management.Smo.FileGroup(database, "PRIMARY");
        database.FileGroups.Add(primaryFileGroup);

        var dataFile = new Microsoft.SqlServer.Management.Smo.DataFile(primaryFileGroup, dataFileName, physicalDataFileName);
        // A database needs exactly one primary data file; this marks the .mdf as that file.
        dataFile.IsPrimaryFile = true;

        primaryFileGroup.Files.Add(dataFile);
        var logFile = new Microsoft.SqlServer.Management.Smo.LogFile(database, logFileName, physicalLogFileName);

        database.LogFiles.Add(logFile);

        database.Create();
        conn.Disconnect();
      }
    }
    /// <summary>
    /// Hàm xóa databse và file databse
    /// </summary>
    /// <param name="_objSettings"></param>
    /// <returns></returns>
    public static bool _deleteDb(objSettings _objSettings)
    {
      // Issues DROP DATABASE twice, once for DataBaseName and then for DataBaseFileName, each on
      // its own connection through _execSqlString, which turns errors into false. The return
      // value is true only when both drops succeed.
      // The catch sees only failures outside those calls, such as null settings.
      try
      {
        bool _result = true;
        string _dbName = _objSettings._oConnectionType.DataBaseName;
        string _dbNameFile = _objSettings._oConnectionType.DataBaseFileName;
        switch (_objSettings._oConnectionType.ConnectionType)
        {
          case "MySqlServer":
            // Only DataBaseName is tested for a hyphen; the file name is quoted or left as is by
            // that same test.
            if (vString._getValueToString(_objSettings._oConnectionType.DataBaseName).Contains("-"))
            {
              _dbName = "`" + _objSettings._oConnectionType.DataBaseName + "`";
              _dbNameFile = "`" + _objSettings._oConnectionType.DataBaseFileName + "`";
            }
            break;
          case "SqlServer":
            if (vString._getValueToString(_objSettings._oConnectionType.DataBaseName).Contains("-"))
            {
              _dbName = "[" + _objSettings._oConnectionType.DataBaseName + "]";
              _dbNameFile = "[" + _objSettings._oConnectionType.DataBaseFileName + "]";
            }
            break;
        }
        string _query = "DROP DATABASE " + _dbName + ";";
        string _queryDeleteFile = "DROP DATABASE " + _dbNameFile + ";";
        _result = _execSqlString(_objSettings, _query);
        _result = _execSqlString(_objSettings, _queryDeleteFile) && _result;
        return _result;
      }
      catch (Exception ex)
      {
        Publib._showError(ex);
        return false;
      }
    }

    /// <summary>
    /// Nạp dữ liệu quyền 
    /// </summary>
    /// <param name="_nhomQuyen"></param>
    public string _loadQuyenByNhom(string _nhomQuyen)
    {
      // Loads DM_QUYEN.xml from Publib.PathXMLDataList and collects entries from three depths
      // (root, rows/row, rows/row/rows/row) into one list. It keeps those whose C_PARENT_ID equals
      // _nhomQuyen and joins their C_CODE values with ';' plus a trailing ';', so matches with
      // codes A and B give "A;B;". Unlike the rest of the class, this is an instance method. A
      // missing or malformed file makes Load throw to the caller.
      System.Xml.XmlDocument xml = new System.Xml.XmlDocument();
      xml.Load(Publib.PathXMLDataList + "DM_QUYEN.xml");
      List<objGennerateSelectBox> _lGennerateSelectBoxTemp = new List<objGennerateSelectBox>();
      List<objGennerateSelectBox> _lGennerateSelectBoxClassify =
          Xml._createListObject(xml.InnerXml, new objGennerateSelectBox(), Xml._pathRootXml);
      List<objGennerateSelectBox> _lGennerateSelectBoxMain =
          Xml._createListObject(xml.InnerXml, new objGennerateSelectBox(), Xml._pathRootXml + "/rows/row");
      List<objGennerateSelectBox> _lGennerateSelectBoxSub =
          Xml._createListObject(xml.InnerXml, new objGennerateSelectBox(), Xml._pathRootXml + "/rows/row/rows/row");
      if (_lGennerateSelectBoxClassify != null && _lGennerateSelectBoxClassify.Count > 0)
        _lGennerateSelectBoxTemp.AddRange(_lGennerateSelectBoxClassify);
      if (_lGennerateSelectBoxMain != null && _lGennerateSelectBoxMain.Count > 0)
        _lGennerateSelectBoxTemp.AddRange(_lGennerateSelectBoxMain);
      if (_lGennerateSelectBoxSub != null && _lGennerateSelectBoxSub.Count > 0)
        _lGennerateSelectBoxTemp.AddRange(_lGennerateSelectBoxSub);
      if (_lGennerateSelectBoxTemp.Count > 0)
      {
        // The empty check above runs before this filter, so a file with entries but no match for
        // the group returns ";" rather than an empty string.
        _lGennerateSelectBoxTemp = _lGennerateSelectBoxTemp.Where(p => p.C_PARENT_ID == _nhomQuyen).ToList();
        return string.Join(";", _lGennerateSelectBoxTemp.Select(p => p.C_CODE.ToString()).ToArray()) + ";";
      }
      else return "";
    }

    /// <summary>
    /// Lấy database từ server
    /// </summary>
    /// <param name="_objConnectionType"></param>
    /// <returns></returns>
    public static List<objGennerateSelectBox> _loadDatabaseName(objConnectionType _objConnectionType)
    {
      // Lists the server's databases with GetSchema("Databases") and keeps a name only when the
      // text left after removing ixvilia-ihoadon- converts to a decimal greater than 0; for
      // example, ixvilia-ihoadon-12 leaves 12 and passes. Any exception returns an empty list.
      List<objGennerateSelectBox> _lDataBaseName = new List<objGennerateSelectBox>();
      DataTable _dt = new DataTable();
      try
      {
        string _query;
        switch (vString._getValueToString(_objConnectionType.ConnectionType))
        {
          case "MySqlServer":
            // The Password is used here as it is held in the object. Further down, the same
            // object's Password is replaced through Security._encrypt, which changes it for the
            // caller.
            _query = "server=" + _objConnectionType.ServerName + ";user id='" + _objConnectionType.User + "';password='" + _objConnectionType.Password + "';port=" + _objConnectionType.Port + ";";
            using (MySqlConnection _sqlCon = new MySqlConnection(_query))
            {
              _sqlCon.Open();
              // The schema table names the database in database_name (SQL Server) or SCHEMA_NAME
              // (MySQL); the loop below reads whichever is present.
              _dt = _sqlCon.GetSchema("Databases");
            }  //lay database tu server theo thiet lap ket noi
            break;
          case "SqlServer":
            _query = "server=" + _objConnectionType.ServerName + ";Persist Security Info=True;User ID='" + _objConnectionType.User + "';Password='" + _objConnectionType.Password + "';";
            using (SqlConnection sqlCon = new SqlConnection(_query))
            {
              sqlCon.Open();
              _dt = sqlCon.GetSchema("Databases");
            }  //lay database tu server theo thiet lap ket noi
            break;
        }

        // This line runs only after the schema query succeeded, so a connection failure leaves the
        // caller's Password unchanged.
        _objConnectionType.Password = Security._encrypt(_objConnectionType.Password, true);

        foreach (DataRow dr in _dt.Rows)
        {
          objGennerateSelectBox _oGennerateSelectBox = new objGennerateSelectBox() { C_CODE = vString._getValueToString(dr.Field<string>(_dt.Columns.Contains("database_name") ? "database_name" : "SCHEMA_NAME")) };
          _oGennerateSelectBox.C_NAME = _oGennerateSelectBox.C_CODE;
          if (NumberUtils._attemptConvertDecimal(_oGennerateSelectBox.C_CODE.Replace("ixvilia-ihoadon-", "")) > 0)
          {
            // _checkConnection runs once for each name that passes, always with the same settings
            // object. The name is added only when the check reports success, and
            // IsConnectionSuccess keeps the last result.
            _objConnectionType.IsConnectionSuccess = objConnectionType._checkConnection(_objConnectionType);
            if (_objConnectionType.IsConnectionSuccess)
              _lDataBaseName.Add(_oGennerateSelectBox);
          }
        }
        return _lDataBaseName;
      }
      catch (Exception)
      {
        // A failure at any point, including partway through the loop, discards names already
        // collected and returns a new empty list.
        _lDataBaseName = new List<objGennerateSelectBox>();
        return _lDataBaseName;
      }
    }
    #endregion
  }
}
