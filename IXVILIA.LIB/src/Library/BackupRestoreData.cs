/*
 * BackupRestoreData: fills a newly created database from a template. MySQL: the template is an SQL
 * script, run statement by statement on the new database. SQL Server: the template is a backup
 * restored with RESTORE DATABASE (followed through the code only; no SQL Server here).
 */
using System.Data.SqlClient;
using System.IO;
using MySql.Data.MySqlClient;

namespace IXVILIA.LIB.Library
{
    public class BackupRestoreData
    {
        public int Maximum { get; set; }
        public string Caption { get; set; }

        public BackupRestoreData() { }

        public BackupRestoreData(int maximum, string caption)
        {
            Maximum = maximum;
            Caption = caption;
        }

        /// <summary>
        /// Khôi phục dữ liệu mẫu vào cơ sở dữ liệu dbName
        /// </summary>
        public bool _restore(objSettings _objSettings, string dbName, string templatePath)
        {
            objConnectionType _c = _objSettings._oConnectionType;
            if (_c.ConnectionType == "SqlServer")
            {
                string _conn = "server=" + _c.ServerName + ";Initial Catalog=master;User ID=" + _c.User + ";Password=" + Security._decrypt(_c.Password, true) + ";Connection Timeout=600;";
                using (SqlConnection _con = new SqlConnection(_conn))
                {
                    _con.Open();
                    SqlCommand _cmd = new SqlCommand("RESTORE DATABASE [" + dbName.Replace("]", "]]") + "] FROM DISK = @path WITH REPLACE", _con);
                    _cmd.Parameters.AddWithValue("@path", templatePath);
                    _cmd.CommandTimeout = 600;
                    _cmd.ExecuteNonQuery();
                }
                return true;
            }
            string _connMy = "server=" + _c.ServerName + ";user=" + _c.User + ";pwd=" + Security._decrypt(_c.Password, true) + ";port=" + _c.Port + ";database=" + dbName + ";CharSet=utf8;";
            using (MySqlConnection _con = new MySqlConnection(_connMy))
            {
                _con.Open();
                new MySqlScript(_con, File.ReadAllText(templatePath)).Execute();
            }
            return true;
        }
    }
}
