/*
 * Keeps invoice processing-history rows and copies them between MySQL or SQL Server entities and
 * the common ProcessModel shape. Each database method reads
 * _objSettings._oConnectionType.ConnectionType, opens a new context for "MySqlServer" or
 * "SqlServer" and does its query or save there. Any other connection type matches no case, so
 * loads return an empty list and the boolean methods return false. Rows read back go through
 * ConvertIEnumerate, which calls the matching constructor for each one. Writes go the other way
 * through CloneObject._copyPropertiesTo.
 */
using System;


using System.Collections.Generic;
using System.Linq;
using IXVILIA.LIB.Database.MySql;
using IXVILIA.LIB.Database.SqlServer;
using IXVILIA.LIB.Library;

namespace IXVILIA.LIB.Model
{
    #region mysql_mssql_t_class
    /// <summary>
    /// Inherits the MySQL entity's columns, so one model type carries rows from either database.
    /// </summary>
    public class ProcessModel : mysql_t_process, ICloneable
    {
        public int C_ORDER { get; set; }

        #region Contructors
        /// <summary>
        /// Contructors
        /// </summary>
        public ProcessModel()
        {

        }

        /// <summary>
        /// MySQL
        /// </summary>
        public ProcessModel(mysql_t_process _item)
        {
            // Every string column goes through vString._getValueToString, while C_DATE is copied
            // unchanged.
            PK_PROCESS = vString._getValueToString(_item.PK_PROCESS);
            FK_ACCOUNT = vString._getValueToString(_item.FK_ACCOUNT);
            FK_INVOICE = vString._getValueToString(_item.FK_INVOICE);
            FK_USER = vString._getValueToString(_item.FK_USER);
            C_DATE = _item.C_DATE;
            C_DESCRIPTION = vString._getValueToString(_item.C_DESCRIPTION);
            C_USER_NAME = vString._getValueToString(_item.C_USER_NAME);
            C_SWITCH_STATUS = vString._getValueToString(_item.C_SWITCH_STATUS);
        }

        /// <summary>
        /// Sql Server
        /// </summary>
        public ProcessModel(mssql_t_process _item)
        {
            // Copies the same columns as the MySQL constructor, in the same way, so rows from both
            // databases look alike to callers.
            PK_PROCESS = vString._getValueToString(_item.PK_PROCESS);
            FK_ACCOUNT = vString._getValueToString(_item.FK_ACCOUNT);
            FK_INVOICE = vString._getValueToString(_item.FK_INVOICE);
            FK_USER = vString._getValueToString(_item.FK_USER);
            C_DATE = _item.C_DATE;
            C_DESCRIPTION = vString._getValueToString(_item.C_DESCRIPTION);
            C_USER_NAME = vString._getValueToString(_item.C_USER_NAME);
            C_SWITCH_STATUS = vString._getValueToString(_item.C_SWITCH_STATUS);
        }
        #endregion

        #region Clone and clone list

        public object Clone()
        {
            // MemberwiseClone makes a shallow copy: a new object holding the same field values.
            return this.MemberwiseClone();
        }

        /// <summary>
        /// A null list gives back an empty list rather than null. Each item is cloned, so changing
        /// an entry in the result does not change the source list.
        /// </summary>
        public static List<ProcessModel> _cloneList(List<ProcessModel> lst)
        {
            List<ProcessModel> list = new List<ProcessModel>();
            if (lst != null)
            {
                foreach (ProcessModel _obj in lst)
                {
                    list.Add((ProcessModel)_obj.Clone());
                }
            }
            return list;
        }
        #endregion

        /// <summary>
        /// Returns only entries whose FK_INVOICE equals invoiceID, newest C_DATE first. An invoice
        /// with no entries gives an empty list.
        /// </summary>
        public static List<ProcessModel> _loadDataByInvoice(objSettings _objSettings, string invoiceID)
        {
            try
            {
                List<ProcessModel> _List = new List<ProcessModel>();
                switch (_objSettings._oConnectionType.ConnectionType)
                {
                    case "MySqlServer":
                        using (mysql_ihoadonEntities _mysql_ihoadonEntities = new mysql_ihoadonEntities(_objSettings._oConnectionType))
                        {
                            List<mysql_t_process> _lstmysql_t_process = _mysql_ihoadonEntities.mysql_t_process.Where(p => p.FK_INVOICE == invoiceID).OrderByDescending(p => p.C_DATE).ToList();
                            _List = ConvertIEnumerate(_lstmysql_t_process);
                        }
                        break;
                    case "SqlServer":
                        using (mssql_ihoadonEntities _mssql_ihoadonEntities = new mssql_ihoadonEntities(_objSettings._oConnectionType))
                        {
                            List<mssql_t_process> _lstmssql_t_process = _mssql_ihoadonEntities.mssql_t_process.Where(p => p.FK_INVOICE == invoiceID).OrderByDescending(p => p.C_DATE).ToList();
                            _List = ConvertIEnumerate(_lstmssql_t_process);
                        }
                        break;
                }
                return _List;
            }
            catch (Exception ex)
            {
                // A bare throw rethrows the exception with its original stack trace.
                throw;
            }
        }
        /// <summary>
        /// Selects entries whose C_SWITCH_STATUS is null or an empty string. Both tests are needed
        /// because either value can be stored. No ordering is applied.
        /// </summary>
        public static List<ProcessModel> _loadDataConvert(objSettings _objSettings)
        {
            try
            {
                List<ProcessModel> _List = new List<ProcessModel>();
                switch (_objSettings._oConnectionType.ConnectionType)
                {
                    case "MySqlServer":
                        mysql_ihoadonEntities _mysql_ihoadonEntities = new mysql_ihoadonEntities(_objSettings._oConnectionType);
                        List<mysql_t_process> _lstmysql_t_process = _mysql_ihoadonEntities.mysql_t_process.Where(p => p.C_SWITCH_STATUS == null || p.C_SWITCH_STATUS == "").ToList();
                        _List = ConvertIEnumerate(_lstmysql_t_process);
                        break;
                    case "SqlServer":
                        mssql_ihoadonEntities _mssql_ihoadonEntities = new mssql_ihoadonEntities(_objSettings._oConnectionType);
                        List<mssql_t_process> _lstmssql_t_process = _mssql_ihoadonEntities.mssql_t_process.Where(p => p.C_SWITCH_STATUS == null || p.C_SWITCH_STATUS == "").ToList();
                        _List = ConvertIEnumerate(_lstmssql_t_process);
                        break;
                }
                return _List;
            }
            catch (Exception ex)
            {
                throw;
            }
        }

        /// <summary>
        /// With _isEdit false the entry is inserted. With _isEdit true the stored row that has the
        /// same PK_PROCESS gets _obj's values copied onto it.
        /// </summary>
        public static bool _update(objSettings _objSettings, ProcessModel _obj, bool _isEdit)
        {
            try
            {
                // A blank FK_ACCOUNT is filled from the server config's UserName. If there is no
                // server config it is set to an empty string.
                if (vString._getValueToString(_obj.FK_ACCOUNT) == "")
                    _obj.FK_ACCOUNT = vString._getValueToString(_objSettings._oServerConfigHoaDon != null ? _objSettings._oServerConfigHoaDon.UserName : "");
                bool _IsResult = false;
                switch (_objSettings._oConnectionType.ConnectionType)
                {
                    case "MySqlServer":
                        using (mysql_ihoadonEntities _mysql_ihoadonEntities = new mysql_ihoadonEntities(_objSettings._oConnectionType))
                        {
                        mysql_t_process _mysql_t_process = new mysql_t_process();
                        if (!_isEdit)
                        {
                            _mysql_t_process = CloneObject._copyPropertiesTo(_obj, _mysql_t_process);
                            _mysql_ihoadonEntities.mysql_t_process.Add(_mysql_t_process);
                        }
                        else
                        {
                            // If no row has this key, nothing is changed. SaveChanges still runs
                            // and returns 0.
                            _mysql_t_process = _mysql_ihoadonEntities.mysql_t_process.Where(p => p.PK_PROCESS == _obj.PK_PROCESS).FirstOrDefault();
                            if (_mysql_t_process != null)
                                _mysql_t_process = CloneObject._copyPropertiesTo(_obj, _mysql_t_process);
                        }



                        // SaveChanges returns a count of zero or more, so the result is true
                        // whenever the save finishes without throwing. This includes an edit that
                        // matched no row.
                        if (_mysql_ihoadonEntities.SaveChanges() > -1)
                            _IsResult = true;
                        }
                        break;

                    case "SqlServer":

                        using (mssql_ihoadonEntities _mssql_ihoadonEntities = new mssql_ihoadonEntities(_objSettings._oConnectionType))
                        {
                        // In edit mode this new entity is dropped and replaced by the row looked
                        // up below. It is added to the context only in insert mode.
                        mssql_t_process _mssql_t_process = CloneObject._copyPropertiesTo(_obj, new mssql_t_process());

                        if (!_isEdit)
                        {
                            _mssql_ihoadonEntities.mssql_t_process.Add(_mssql_t_process);
                        }
                        else
                        {
                            _mssql_t_process = _mssql_ihoadonEntities.mssql_t_process.Where(p => p.PK_PROCESS == _obj.PK_PROCESS).FirstOrDefault();
                            if (_mssql_t_process != null)
                                _mssql_t_process = CloneObject._copyPropertiesTo(_obj, _mssql_t_process);
                        }

                        if (_mssql_ihoadonEntities.SaveChanges() > -1)
                            _IsResult = true;
                        }
                        break;
                    default:
                        break;
                }

                // Stays false only when the connection type matched neither case.
                return _IsResult;
            }
            catch (Exception ex)
            {
                throw;
            }


        }

        /// <summary>
        /// Builds a new history entry for InvoiceModel made by UserModel and always inserts it
        /// through the other _update with _isEdit false. That overload then fills FK_ACCOUNT.
        /// </summary>
        public static bool _update(objSettings _objSettings, InvoiceModel InvoiceModel, UserModel UserModel, string decription, DateTime? _dte)
        {
            #region copy _ProcessModel
            try
            {
                ProcessModel _InvoiceHistoryModel = new ProcessModel();
                // A new GUID string is the key, so every call adds a separate row even when the
                // description repeats.
                _InvoiceHistoryModel.PK_PROCESS = Guid.NewGuid().ToString();
                _InvoiceHistoryModel.FK_INVOICE = vString._getValueToString(InvoiceModel.PK_INVOICE);
                _InvoiceHistoryModel.FK_USER = vString._getValueToString(UserModel.PK_USER);
                // A null or DateTime.MinValue date is replaced by
                // vDateTime._getDateTime(_objSettings, false).
                if (_dte == null || _dte == DateTime.MinValue) _InvoiceHistoryModel.C_DATE = vDateTime._getDateTime(_objSettings, false);
                else _InvoiceHistoryModel.C_DATE = (DateTime)_dte;
                _InvoiceHistoryModel.C_DESCRIPTION = vString._getValueToString(decription);
                // A description over 255 characters is cut to its first 254. For example, 300
                // characters become 254, while exactly 255 is kept whole.
                if (_InvoiceHistoryModel.C_DESCRIPTION.Length > 255)
                {
                    _InvoiceHistoryModel.C_DESCRIPTION = vString._getValueToString(decription).Substring(0,254);
                }
                _InvoiceHistoryModel.C_USER_NAME = vString._getValueToString(UserModel.C_NAME);
                return _update(_objSettings, _InvoiceHistoryModel, false);
            }
            catch (Exception ex)
            {
                // Unlike the other methods, this one reports any failure as false instead of
                // rethrowing it. That includes a null InvoiceModel or UserModel.
                return false;
            }
            #endregion
        }

        /// <summary>
        /// Returns true when any entry for _obj.PK_INVOICE has a C_DESCRIPTION exactly equal to
        /// _value. Callers can use it to avoid writing the same history text twice.
        /// </summary>
        public static bool _checkExit(objSettings _objSettings, InvoiceModel _obj, string _value)
        {
            try
            {
                switch (_objSettings._oConnectionType.ConnectionType)
                {
                    case "MySqlServer":
                        using (mysql_ihoadonEntities _mysql_ihoadonEntities = new mysql_ihoadonEntities(_objSettings._oConnectionType))
                        {
                            mysql_t_process _mysql_t_process = _mysql_ihoadonEntities.mysql_t_process.Where(p => p.FK_INVOICE == _obj.PK_INVOICE && p.C_DESCRIPTION == _value).FirstOrDefault();

                            if (_mysql_t_process != null)
                                return true;
                        }
                        break;
                    case "SqlServer":
                        using (mssql_ihoadonEntities _mssql_ihoadonEntities = new mssql_ihoadonEntities(_objSettings._oConnectionType))
                        {
                            mssql_t_process _mssql_t_process = _mssql_ihoadonEntities.mssql_t_process.Where(p => p.FK_INVOICE == _obj.PK_INVOICE && p.C_DESCRIPTION == _value).FirstOrDefault();
                            if (_mssql_t_process != null)
                                return true;
                        }
                        break;
                }
                return false;
            }
            catch (Exception ex)
            {
                throw;
            }
        }

        /// <summary>
        /// Removes every entry whose FK_INVOICE equals _obj.PK_INVOICE and saves once, so all the
        /// removals are applied in a single SaveChanges call.
        /// </summary>
        public static bool _deleteByInvoice(objSettings _objSettings, InvoiceModel _obj)
        {
            try
            {
                bool _IsResult = false;
                switch (_objSettings._oConnectionType.ConnectionType)
                {
                    case "MySqlServer":
                        using (mysql_ihoadonEntities _mysql_ihoadonEntities = new mysql_ihoadonEntities(_objSettings._oConnectionType))
                        {
                        List<mysql_t_process> _List = _mysql_ihoadonEntities.mysql_t_process.Where(p => p.FK_INVOICE == _obj.PK_INVOICE).ToList();
                        if (_List.Count > 0)
                        {
                            foreach (mysql_t_process _ME in _List)
                            {
                                _mysql_ihoadonEntities.mysql_t_process.Remove(_ME);
                            }
                        }
                        // SaveChanges runs even when no rows matched. An invoice with no history
                        // therefore still returns true.
                        _mysql_ihoadonEntities.SaveChanges();
                        _IsResult = true;
                        }
                        break;
                    case "SqlServer":
                        using (mssql_ihoadonEntities _mssql_ihoadonEntities = new mssql_ihoadonEntities(_objSettings._oConnectionType))
                        {
                        List<mssql_t_process> _Listssql = _mssql_ihoadonEntities.mssql_t_process.Where(p => p.FK_INVOICE == _obj.PK_INVOICE).ToList();
                        if (_Listssql.Count > 0)
                        {
                            foreach (mssql_t_process _ME in _Listssql)
                            {
                                _mssql_ihoadonEntities.mssql_t_process.Remove(_ME);
                            }
                        }
                        _mssql_ihoadonEntities.SaveChanges();
                        _IsResult = true;
                        }
                        break;
                }
                // True once either database branch has saved. False only for an unknown connection
                // type.
                return _IsResult;
            }
            catch (Exception ex)
            {
                throw;
            }
        }
        #region ConvertIEnumerate

        /// <summary>
        /// Wraps each MySQL row through the MySQL constructor and keeps the query's order, which
        /// keeps the newest-first sort from _loadDataByInvoice.
        /// </summary>
        public static List<ProcessModel> ConvertIEnumerate(List<mysql_t_process> source)
        {
            List<ProcessModel> _listClassModel = new List<ProcessModel>();
            foreach (var _mysql_t_class in source)
            {
                _listClassModel.Add(new ProcessModel(_mysql_t_class));
            }
            return _listClassModel;
        }

        /// <summary>
        /// Does the same for SQL Server rows. Callers pass lists from ToList, so source is never
        /// null here.
        /// </summary>
        public static List<ProcessModel> ConvertIEnumerate(List<mssql_t_process> source)
        {
            List<ProcessModel> _listClassModel = new List<ProcessModel>();
            foreach (var _mssql_t_class in source)
            {
                _listClassModel.Add(new ProcessModel(_mssql_t_class));
            }
            return _listClassModel;
        }

        #endregion
    }
    #endregion
}
