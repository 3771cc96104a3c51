/*
 * Holds one MySQL or SQL Server connection read from an XML settings file and builds connection
 * strings from it, passing the stored Password through Security._decrypt each time. The plain
 * strings feed MySqlConnection and SqlConnection in _checkConnection. The ADO variants wrap the
 * same text in an Entity Framework metadata string for the embedded model, and the File variants
 * target DataBaseFileName instead of DataBaseName. _getConnectionType loads the first entry and
 * tests it live; _getListConnectionType loads every entry without testing.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows.Forms;
using System.Xml;
using System.IO;
using MySql.Data.MySqlClient;
using System.Data.SqlClient;

namespace IXVILIA.LIB.Library
{
    // Kiểu kết nối
    public class objConnectionType:ICloneable
    {
     
        /// <summary>
        /// Only "MySqlServer" and "SqlServer" are recognised; any other value makes every
        /// connection string empty and _checkConnection return false.
        /// </summary>
        public string ConnectionType { get; set; }
        /// <summary>
        /// Set by _getConnectionType from a live open test and not refreshed afterwards.
        /// </summary>
        public bool IsConnectionSuccess { get; set; }
        public string AccountName { get; set; }
        /// <summary>
        /// DataBaseName with its fixed prefix removed, so "ixvilia-ihoadon-abc" gives "abc"; a
        /// blank name gives "".
        /// </summary>
        public string Account
        {
            get
            {
                if (vString._getValueToString(DataBaseName) != "")
                {
                    return vString._getValueToString(DataBaseName).Replace("ixvilia-ihoadon-","");
                }
                else return "";
                
            }
        }

        /// <summary>
        /// Joins type, server and database with hyphens, such as "SqlServer-srv01-db1".
        /// </summary>
        public string id
        {
            get
            {
                return this.ConnectionType+"-"+this.ServerName+"-"+this.DataBaseName;
            }
        } 

        public string ServerName { get; set; }
        public string Port { get; set; }        
        public string DataBaseName { get; set; }
        public string DataBaseFileName { get; set; }
        public string User { get; set; }
        public string Password { get; set; }
        public DateTime DateCurent { get; set; }

        public string ConnectionStringADO
        {
            get
            {
                string _strConn = "";
                string _strConn_ = "";
                if (this.ConnectionType == "MySqlServer")
                {
                    // Entity Framework format: metadata names the csdl, ssdl and msl resources of
                    // the embedded model, provider names the ADO.NET provider, and the quoted {0}
                    // receives the provider connection string built below.
                    _strConn = @"metadata=res://*/Database.MySql.DbMySqlModel.csdl|res://*/Database.MySql.DbMySqlModel.ssdl|res://*/Database.MySql.DbMySqlModel.msl;" +
                             "provider=MySql.Data.MySqlClient;provider connection string=\"{0}\"";
                    // Adds a utf8 character set and a default command timeout of 100000 seconds to
                    // the plain MySQL settings.
                    _strConn_ = "server=" + this.ServerName + ";user id=" + this.User + ";password=" + Security._decrypt(this.Password, true) + ";port=" + this.Port + ";database=" + this.DataBaseName + ";CharSet=utf8;default command timeout=100000;";

                    return string.Format(_strConn, _strConn_);
                }
                else if (this.ConnectionType == "SqlServer")
                {
                    _strConn = @"metadata=res://*/Database.SqlServer.DbSqlServerModel.csdl|res://*/Database.SqlServer.DbSqlServerModel.ssdl|res://*/Database.SqlServer.DbSqlServerModel.msl;" +
                              "provider=System.Data.SqlClient;provider connection string=\"{0}\"";
                    // The SQL Server form has no port entry, so a non-default port has to be part
                    // of ServerName.
                    _strConn_ = "server=" + this.ServerName + ";Initial Catalog=" + this.DataBaseName + ";Persist Security Info=True;User ID=" + this.User + ";Password=" + Security._decrypt(this.Password, true) + ";";

                    return string.Format(_strConn, _strConn_);
                }
                else return "";
            }
        }
        /// <summary>
        /// Same layout as ConnectionStringADO, but it points at DataBaseFileName.
        /// </summary>
        public string ConnectionStringADOFile
        {
            get
            {
                string _strConn = "";
                string _strConn_ = "";
                if (this.ConnectionType == "MySqlServer")
                {
                    _strConn = @"metadata=res://*/Database.MySql.DbMySqlModel.csdl|res://*/Database.MySql.DbMySqlModel.ssdl|res://*/Database.MySql.DbMySqlModel.msl;" +
                             "provider=MySql.Data.MySqlClient;provider connection string=\"{0}\"";
                    _strConn_ = "server=" + this.ServerName + ";user id=" + this.User + ";password=" + Security._decrypt(this.Password, true) + ";port=" + this.Port + ";database=" + this.DataBaseFileName + ";CharSet=utf8;default command timeout=100000;";

                    return string.Format(_strConn, _strConn_);
                }
                else if (this.ConnectionType == "SqlServer")
                {
                    _strConn = @"metadata=res://*/Database.SqlServer.DbSqlServerModel.csdl|res://*/Database.SqlServer.DbSqlServerModel.ssdl|res://*/Database.SqlServer.DbSqlServerModel.msl;" +
                              "provider=System.Data.SqlClient;provider connection string=\"{0}\"";
                    _strConn_ = "server=" + this.ServerName + ";Initial Catalog=" + this.DataBaseFileName + ";Persist Security Info=True;User ID=" + this.User + ";Password=" + Security._decrypt(this.Password, true) + ";";

                    return string.Format(_strConn, _strConn_);
                }
                else return "";
            }
        }
        /// <summary>
        /// Plain provider string with no EF metadata and no command timeout; _checkConnection opens
        /// connections with this one.
        /// </summary>
        public string ConnectionString
        {
            get
            {
                string _strConn="";
                if (this.ConnectionType == "MySqlServer")
                {
                    _strConn = "server=" + this.ServerName + ";user id=" + this.User + ";password=" + Security._decrypt(this.Password,true) + ";port=" + this.Port + ";database=" + this.DataBaseName + ";CharSet=utf8;";
                    return _strConn;
                }
                else if (this.ConnectionType == "SqlServer")
                {
                     _strConn = "server=" + this.ServerName + ";Initial Catalog=" + this.DataBaseName + ";Persist Security Info=True;User ID=" + this.User + ";Password=" + Security._decrypt(this.Password, true) + ";";

                    return _strConn;
                }
                else return "";
            }
        }
        /// <summary>
        /// Plain provider string for DataBaseFileName, with the same layout as ConnectionString.
        /// </summary>
        public string ConnectionStringFile
        {
            get
            {
                string _strConn = "";
                if (this.ConnectionType == "MySqlServer")
                {
                    _strConn = "server=" + this.ServerName + ";user id=" + this.User + ";password=" + Security._decrypt(this.Password, true) + ";port=" + this.Port + ";database=" + this.DataBaseFileName + ";CharSet=utf8;";
                    return _strConn;
                }
                else if (this.ConnectionType == "SqlServer")
                {
                    _strConn = "server=" + this.ServerName + ";Initial Catalog=" + this.DataBaseFileName + ";Persist Security Info=True;User ID=" + this.User + ";Password=" + Security._decrypt(this.Password, true) + ";";

                    return _strConn;
                }
                else return "";
            }
        }
        public objConnectionType()
        { }
        /// <summary>
        /// MemberwiseClone copies the fields; all of them are strings, bool or DateTime, so
        /// changing the copy's properties leaves the original unchanged.
        /// </summary>
        public object Clone()
        {
            return this.MemberwiseClone();
        }
        #region hàm khởi tạo + ngắt kết nối SqlCLR

        /// <summary>
        /// Returns a new empty object with IsConnectionSuccess false when the file is missing or
        /// holds no entries; otherwise returns the first entry after testing it.
        /// </summary>
        public static objConnectionType _getConnectionType(string fileName)
        {
            objConnectionType _obj = new objConnectionType();
            XmlDocument doc = new XmlDocument();

            if (File.Exists(fileName))
            {
                doc.Load(fileName);

                // Xml._createListObject maps the entries found under Xml._pathRootXml to objects.
                List<objConnectionType> _lstObj = Library.Xml._createListObject(doc.InnerXml, new objConnectionType(), Xml._pathRootXml);
                if (_lstObj != null && _lstObj.Count > 0)
                {
                    _obj = _lstObj[0];
                    // Opens a real connection, so this call waits for the server or its timeout.
                    _obj.IsConnectionSuccess = objConnectionType._checkConnection(_obj);
                }
            }
            return _obj;
        }

        public static List<objConnectionType> _getListConnectionType(string fileName)
        {
            List<objConnectionType> _lstObj = new List<objConnectionType>();
            XmlDocument doc = new XmlDocument();
            if (File.Exists(fileName))
            {
                doc.Load(fileName);

                _lstObj = Library.Xml._createListObject(doc.InnerXml, new objConnectionType(), Xml._pathRootXml);
                if (_lstObj != null && _lstObj.Count > 0)
                {
                    // Entries with the same ConnectionType and DataBaseName collapse to the first
                    // in file order. The key is the two values joined with no separator, and no
                    // connection is tested here.
                    _lstObj = _lstObj.GroupBy(p => p.ConnectionType + p.DataBaseName).Select(g => g.First()).ToList();
                }
            }
            return _lstObj;
        }

        /// <summary>
        /// Returns true only if a connection opens with ConnectionString; an unrecognised type or
        /// any exception returns false.
        /// </summary>
        public static bool _checkConnection(objConnectionType _obj)
        {
            try
            {
                if (vString._getValueToString(_obj.ConnectionType) == "MySqlServer")
                {
                    MySqlConnection conn = new MySqlConnection(_obj.ConnectionString);
                    conn.Open();
                    conn.Close();
                }
                else if (vString._getValueToString(_obj.ConnectionType) == "SqlServer")
                {
                    SqlConnection sqlconn = new SqlConnection(_obj.ConnectionString);
                    sqlconn.Open();
                    sqlconn.Close();
                }
                else return false;
                return true;
            }
            catch
            {
                return false;
            }
        }
        #endregion
    }
}
