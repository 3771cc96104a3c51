/*
 * Loads a user's notification rows from T_NOTIFY into objNotify objects and writes a
 * notification's read status back. _getAllNotify picks the database by the connection type in
 * settings and reads one user's rows, newest first. Each text column passes through
 * _decryptSpecialChar and then a base64-zlib decode that is allowed to fail. _updateStatusNotify
 * joins its values into an UPDATE string, so each value first goes through _escapeSqlValue, which
 * depends on the same connection type. Each instance is a plain holder whose date uses
 * DateTime.MinValue to mean no date.
 */
using System;
using System.Collections.Generic;
using IXVILIA.LIB.Library;

namespace IXVILIA.LIB.Modules.Notify
{
    public class objNotify
    {
        string _strId = string.Empty;
        string _strTitle = string.Empty;
        string _strContent = string.Empty;
        bool _blStatus = false;
        /// <summary>
        /// Left at its default, DateTime.MinValue, until set; NotifyDateDisplay and the reader both
        /// treat that value as no date.
        /// </summary>
        DateTime _dteNotifyDate;

        public string Id
        {
            get
            {
                return _strId;
            }
            set
            {
                _strId = value;
            }
        }
        public string Title
        {
            get
            {
                return _strTitle;
            }
            set
            {
                _strTitle = value;
            }
        }
        public string Content
        {
            get
            {
                return _strContent;
            }
            set
            {
                _strContent = value;
            }
        }
        public DateTime NotifyDate
        {
            get
            {
                return _dteNotifyDate;
            }
            set
            {
                _dteNotifyDate = value;
            }
        }
        /// <summary>
        /// Formats as day/month/year with a 24-hour clock; a row whose date column was null carries
        /// DateTime.MinValue and so shows as an empty string rather than the year-one date.
        /// </summary>
        public string NotifyDateDisplay
        {
            get
            {
                return _dteNotifyDate != DateTime.MinValue ? _dteNotifyDate.ToString("dd/MM/yyyy HH:mm") : "";
            }
        }
        public bool Status 
        {
            get
            {
                return _blStatus;
            }
            set
            {
                _blStatus = value;
            }
        }
        public static List<objNotify> _getAllNotify(objSettings _objSettings, string sTransactionCode)
        {
            try
            {
                List<objNotify> lstNotify = new List<objNotify>();
                // Sorting by C_NOTIFY_DATE descending puts the newest notification first in the
                // returned list.
                string strSql = "select * from T_NOTIFY WHERE C_USER_NAME = @userName Order By C_NOTIFY_DATE DESC";
                switch (_objSettings._oConnectionType.ConnectionType)
                {
                    case "MySqlServer":
                        {
                            using MySql.Data.MySqlClient.MySqlConnection con = Library.Db._setConnectionMySQL(_objSettings, false);
                            con.Open();
                            MySql.Data.MySqlClient.MySqlCommand cmd = new MySql.Data.MySqlClient.MySqlCommand(strSql, con);
                            // The user name is bound as a parameter; a null code is sent as an
                            // empty string, so it matches only rows whose user name is empty,
                            // never rows where it is NULL.
                            cmd.Parameters.AddWithValue("@userName", sTransactionCode ?? "");
                            using MySql.Data.MySqlClient.MySqlDataReader dr = cmd.ExecuteReader();
                            while (dr.Read())
                            {
                                objNotify _objNotify = new objNotify();
                                // Each column is checked for DBNull before reading, so a null
                                // becomes an empty string before _decryptSpecialChar runs.
                                _objNotify.Id = vString._decryptSpecialChar(!dr.IsDBNull(dr.GetOrdinal("PK_NOTIFY")) ? dr.GetString(dr.GetOrdinal("PK_NOTIFY")) : "");
                                _objNotify.Title = vString._decryptSpecialChar(!dr.IsDBNull(dr.GetOrdinal("C_TITLE")) ? dr.GetString(dr.GetOrdinal("C_TITLE")) : "");
                                _objNotify.Content = vString._decryptSpecialChar(!dr.IsDBNull(dr.GetOrdinal("C_CONTENT")) ? dr.GetString(dr.GetOrdinal("C_CONTENT")) : "");

                                // Content is decoded from base64-zlib where possible; when the
                                // text is not in that form the call throws, the catch swallows it,
                                // and Content keeps the value from the step above, so rows stored
                                // either way load.
                                try
                                {
                                    _objNotify.Content = Security._decodeBase64Zlib(_objNotify.Content);
                                }
                                catch
                                {

                                }

                                // Title gets the same decode-or-keep treatment as Content.
                                try
                                {
                                    _objNotify.Title = Security._decodeBase64Zlib(_objNotify.Title);
                                }
                                catch
                                {

                                }

                                // The date is read as text and parsed with Convert.ToDateTime,
                                // which follows the current culture's date format; a null column
                                // gives DateTime.MinValue.
                                _objNotify.NotifyDate = !dr.IsDBNull(dr.GetOrdinal("C_NOTIFY_DATE")) ? Convert.ToDateTime(dr.GetString(dr.GetOrdinal("C_NOTIFY_DATE"))) : DateTime.MinValue;

                                try
                                {
                                    // Convert.ToBoolean on text accepts only true or false in any
                                    // letter case; other text such as a digit throws, the catch
                                    // swallows it and Status stays false.
                                    _objNotify.Status = !dr.IsDBNull(dr.GetOrdinal("C_STATUS")) ? Convert.ToBoolean(dr.GetString(dr.GetOrdinal("C_STATUS"))) : false;
                                }
                                catch
                                {

                                }
                                lstNotify.Add(_objNotify);
                            }
                            dr.Close();
                            con.Close();
                            break;
                        }
                    case "SqlServer":
                        {
                            break;
                        }
                }
                return lstNotify;
            }
            catch (Exception ex)
            {
                throw ex;
            }
        }
        /// <summary>
        /// Writes isStatus as text into C_STATUS for the row whose PK_NOTIFY equals Id; both values
        /// go through _escapeSqlValue because they are joined into the SQL string, then
        /// Db._execSqlString runs it.
        /// </summary>
        public static void _updateStatusNotify(objSettings _objSettings, string Id, string isStatus)
        {
            try
            {
                string strSql = "UPDATE T_NOTIFY set C_STATUS = '" + _escapeSqlValue(_objSettings, isStatus) + "'  WHERE PK_NOTIFY='" + _escapeSqlValue(_objSettings, Id) + "'";
                Db._execSqlString(_objSettings, strSql);
            }
            catch (Exception ex)
            {
                throw ex;
            }
        }

        /// <summary>
        /// Makes a value fit inside a single-quoted SQL literal: null becomes empty, each quote is
        /// doubled, and on MySQL each backslash is doubled too, since MySQL treats backslash as an
        /// escape by default. Example: it's becomes it''s; a\b becomes a\\b on MySQL but stays a\b
        /// on SQL Server.
        /// </summary>
        private static string _escapeSqlValue(objSettings _objSettings, string sValue)
        {
            string sResult = sValue ?? "";
            if (_objSettings._oConnectionType.ConnectionType == "MySqlServer")
                sResult = sResult.Replace("\\", "\\\\");
            return sResult.Replace("'", "''");
        }

        public static string _getNotifyDateLast(objSettings _objSettings, string sTransactionCode)
        {
            try
            {
                string sReturn = "";                
                string strSql = "Select * From T_NOTIFY  Where C_USER_NAME='" + sTransactionCode + "' Order By C_NOTIFY_DATE DESC";

                switch (_objSettings._oConnectionType.ConnectionType)
                {
                    case "MySqlServer":

                        break;
                    case "SqlServer":

                        break;
                }

                return sReturn;

            }
            catch
            {
                return "";
            }
        }

        public static void _getCheckServerNotifyDate(objSettings _objSettings, string sTransactionCode, ref string sPkNotifyDate, ref string sNotifyDateCheckServer)
        {
            try
            {
                string _sPkNotifyDate = "";
                string _sNotifyDateCheckServer = "";

                string strSql = "Select * From T_PARAMETERES Where (C_NAME='DATE_CHECK_NOTIFY_SERVER' And C_EXPAND='" + sTransactionCode + "') Order By C_VALUE DESC";

                switch (_objSettings._oConnectionType.ConnectionType)
                {
                    case "MySqlServer":

                        break;

                    case "SqlServer":

                        break;
                }

                sPkNotifyDate = _sPkNotifyDate;
                sNotifyDateCheckServer = _sNotifyDateCheckServer;

            }
            catch
            {

            }
        }

    }
}
