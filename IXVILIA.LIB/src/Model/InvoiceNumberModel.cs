/*
 * Wraps one invoice-number record and moves it between the application and whichever database the
 * settings name, MySQL or SQL Server. Every static operation reads
 * _oConnectionType.ConnectionType, opens a fresh Entity Framework context for that backend and
 * runs its query. The resulting entity rows become InvoiceNumberModel objects through the
 * ConvertIEnumerate overloads, which call the per-backend copy constructors. Saving looks a record
 * up by PK_ID and either copies the model onto it or adds a new row, and deleting removes by
 * PK_ID. The class inherits the MySQL entity's properties, so the model carries the same columns
 * whichever backend supplied it.
 */
using System;
using System.Collections.Generic;
using System.Linq;

namespace IXVILIA.LIB.Model
{
    /// <summary>
    /// Inherits the MySQL entity type so its columns become the model's own properties, and
    /// implements ICloneable so lists can be copied item by item.
    /// </summary>
    public class InvoiceNumberModel : Database.MySql.mysql_t_ihd_invoice_number, ICloneable
    {
        public InvoiceNumberModel()
        {
        }
        /// <summary>
        /// Copies a MySQL row: the key, account, form-release and status columns go through
        /// vString._getValueToString, while C_INVOICE_NUMBER is assigned directly.
        /// </summary>
        public InvoiceNumberModel(Database.MySql.mysql_t_ihd_invoice_number _item)
        {
            PK_ID = IXVILIA.LIB.Library.vString._getValueToString(_item.PK_ID);
            FK_ACCOUNT = IXVILIA.LIB.Library.vString._getValueToString(_item.FK_ACCOUNT);
            FK_FORM_RELEASE = IXVILIA.LIB.Library.vString._getValueToString(_item.FK_FORM_RELEASE);
            C_INVOICE_NUMBER = _item.C_INVOICE_NUMBER;
            C_STATUS_TAKING_NUMBER = IXVILIA.LIB.Library.vString._getValueToString(_item.C_STATUS_TAKING_NUMBER);
        }
        /// <summary>
        /// Same mapping as the MySQL constructor but from the SQL Server entity, so both backends
        /// yield identical model objects.
        /// </summary>
        public InvoiceNumberModel(Database.SqlServer.mssql_t_ihd_invoice_number _item)
        {
            PK_ID = IXVILIA.LIB.Library.vString._getValueToString(_item.PK_ID);
            FK_ACCOUNT = IXVILIA.LIB.Library.vString._getValueToString(_item.FK_ACCOUNT);
            FK_FORM_RELEASE = IXVILIA.LIB.Library.vString._getValueToString(_item.FK_FORM_RELEASE);
            C_INVOICE_NUMBER = _item.C_INVOICE_NUMBER;
            C_STATUS_TAKING_NUMBER = IXVILIA.LIB.Library.vString._getValueToString(_item.C_STATUS_TAKING_NUMBER);
        }

        /// <summary>
        /// MemberwiseClone makes a shallow copy: each property value is copied into the new object,
        /// but any reference-typed property would still point at the same instance.
        /// </summary>
        public object Clone()
        {
            return this.MemberwiseClone();
        }

        /// <summary>
        /// Returns a new list of clones; a null input gives an empty list rather than null, so
        /// callers can iterate the result without a check.
        /// </summary>
        public static List<InvoiceNumberModel> _cloneList(List<InvoiceNumberModel> lst)
        {
            List<InvoiceNumberModel> _lst = new List<InvoiceNumberModel>();
            if (lst != null)
            {
                foreach (InvoiceNumberModel item in lst)
                {
                    _lst.Add((InvoiceNumberModel)item.Clone());
                }
            }
            return _lst;
        }

        /// <summary>
        /// Reads the whole invoice-number table for the configured backend; a ConnectionType other
        /// than "MySqlServer" or "SqlServer" matches no case and returns an empty list.
        /// </summary>
        public static List<InvoiceNumberModel> _loadData(IXVILIA.LIB.Library.objSettings _objSettings)
        {
            try
            {
                List<InvoiceNumberModel> _lst = new List<InvoiceNumberModel>();
                switch (_objSettings._oConnectionType.ConnectionType)
                {
                    case "MySqlServer":
                        using (var _ctxServer1 = new Database.MySql.mysql_ihoadonEntities(_objSettings._oConnectionType))
                        {
                            // ToList executes the query against the database here, so the conversion
                            // below works on rows already in memory.
                            var _dataServer1 = _ctxServer1.mysql_t_ihd_invoice_number.ToList();
                            _lst = ConvertIEnumerate(_dataServer1);
                        }
                        break;
                    case "SqlServer":
                        using (var _ctxServer2 = new Database.SqlServer.mssql_ihoadonEntities(_objSettings._oConnectionType))
                        {
                            var _dataServer2 = _ctxServer2.mssql_t_ihd_invoice_number.ToList();
                            _lst = ConvertIEnumerate(_dataServer2);
                        }
                        break;
                }
                return _lst;
            }
            catch (Exception)
            {
                // A bare throw rethrows with the original stack trace, so database errors reach
                // the caller unchanged.
                throw;
            }
        }
        /// <summary>
        /// Finds the records whose FK_FORM_RELEASE equals id and returns the first, or null when
        /// none match or the connection type is unrecognised. For example, two rows sharing one
        /// form release return whichever the database lists first, since no ordering is applied.
        /// </summary>
        public static InvoiceNumberModel _loadDataByTBPH(IXVILIA.LIB.Library.objSettings _objSettings, string id)
        {
            try
            {
                List<InvoiceNumberModel> _lstResult = new List<InvoiceNumberModel>();
                switch (_objSettings._oConnectionType.ConnectionType)
                {
                    case "MySqlServer":
                        using (var _ctxServer1 = new Database.MySql.mysql_ihoadonEntities(_objSettings._oConnectionType))
                        {
                            // The Where filter is translated into the SQL query, so only matching rows
                            // are loaded.
                            var _dataServer1 = _ctxServer1.mysql_t_ihd_invoice_number.Where(p=>p.FK_FORM_RELEASE == id).ToList();
                            _lstResult = ConvertIEnumerate(_dataServer1);
                        }
                        break;
                    case "SqlServer":
                        using (var _ctxServer2 = new Database.SqlServer.mssql_ihoadonEntities(_objSettings._oConnectionType))
                        {
                            var _dataServer2 = _ctxServer2.mssql_t_ihd_invoice_number.Where(p => p.FK_FORM_RELEASE == id).ToList();
                            _lstResult = ConvertIEnumerate(_dataServer2);
                        }
                        break;
                }
                if (_lstResult != null && _lstResult.Count > 0)
                {
                    return _lstResult.FirstOrDefault();//Lấy phần tử đầu tiên ~ bản ghi đầu tiên
                }
                else
                {
                    return null;
                }
            }
            catch (Exception)
            {
                throw;
            }
        }
        /// <summary>
        /// Saves one model as an upsert keyed on PK_ID: an existing row is given the model's
        /// properties, otherwise a new entity is filled and added. An empty FK_ACCOUNT is first
        /// replaced with the configured server user name, or with the converted empty string when
        /// no server config exists.
        /// </summary>
        public static bool _update(IXVILIA.LIB.Library.objSettings _objSettings, InvoiceNumberModel _obj)
        {
            try
            {
                // This assignment changes the caller's object, so the filled-in account stays
                // visible to the caller after the call.
                if (IXVILIA.LIB.Library.vString._getValueToString(_obj.FK_ACCOUNT) == "") _obj.FK_ACCOUNT = IXVILIA.LIB.Library.vString._getValueToString(_objSettings._oServerConfigHoaDon != null ? _objSettings._oServerConfigHoaDon.UserName : "");
                bool _flag = false;
                switch (_objSettings._oConnectionType.ConnectionType)
                {
                    case "MySqlServer":
                        using (var _ctxServer1 = new Database.MySql.mysql_ihoadonEntities(_objSettings._oConnectionType))
                        {
                            // An unrecognised connection type skips every case and the method returns
                            // false without touching a database.
                            var item1 = _ctxServer1.mysql_t_ihd_invoice_number.Where(p => p.PK_ID == _obj.PK_ID).FirstOrDefault();
                            if (item1 != null)
                            {
                                // The tracked entity is passed in as the copy target, so changes made
                                // to it are picked up by SaveChanges below.
                                item1 = IXVILIA.LIB.Library.CloneObject._copyPropertiesTo<InvoiceNumberModel, Database.MySql.mysql_t_ihd_invoice_number>(_obj, item1);
                            }
                            else
                            {
                                item1 = IXVILIA.LIB.Library.CloneObject._copyPropertiesTo<InvoiceNumberModel, Database.MySql.mysql_t_ihd_invoice_number>(_obj, new Database.MySql.mysql_t_ihd_invoice_number());
                                _ctxServer1.mysql_t_ihd_invoice_number.Add(item1);
                            }
                            // SaveChanges returns the number of written entries, which is never
                            // negative, so the flag is set whenever the save completes without
                            // throwing, including when nothing changed.
                            if (_ctxServer1.SaveChanges() >= 0) _flag = true;
                        }
                        break;
                    case "SqlServer":
                        using (var _ctxServer2 = new Database.SqlServer.mssql_ihoadonEntities(_objSettings._oConnectionType))
                        {
                            var item2 = _ctxServer2.mssql_t_ihd_invoice_number.Where(p => p.PK_ID == _obj.PK_ID).FirstOrDefault();
                            if (item2 != null)
                            {
                                item2 = IXVILIA.LIB.Library.CloneObject._copyPropertiesTo<InvoiceNumberModel, Database.SqlServer.mssql_t_ihd_invoice_number>(_obj, item2);
                            }
                            else
                            {
                                item2 = IXVILIA.LIB.Library.CloneObject._copyPropertiesTo<InvoiceNumberModel, Database.SqlServer.mssql_t_ihd_invoice_number>(_obj, new Database.SqlServer.mssql_t_ihd_invoice_number());
                                _ctxServer2.mssql_t_ihd_invoice_number.Add(item2);
                            }
                            if (_ctxServer2.SaveChanges() >= 0) _flag = true;
                        }
                        break;
                }
                return _flag;
            }
            catch (Exception)
            {
                throw;
            }
        }
        /// <summary>
        /// Removes the row whose PK_ID matches the model. A missing row is not an error:
        /// SaveChanges still runs with nothing to write and the method reports true. Only an
        /// unrecognised connection type yields false.
        /// </summary>
        public static bool _delete(IXVILIA.LIB.Library.objSettings _objSettings, InvoiceNumberModel _obj)
        {
            try
            {
                bool _flag = false;
                switch (_objSettings._oConnectionType.ConnectionType)
                {
                    case "MySqlServer":
                        using (var _ctxServer1 = new Database.MySql.mysql_ihoadonEntities(_objSettings._oConnectionType))
                        {
                            var item1 = _ctxServer1.mysql_t_ihd_invoice_number.Where(p => p.PK_ID == _obj.PK_ID).FirstOrDefault();
                            if (item1 != null) _ctxServer1.mysql_t_ihd_invoice_number.Remove(item1);
                            _ctxServer1.SaveChanges();
                        }
                        _flag = true;
                        break;
                    case "SqlServer":
                        using (var _ctxServer2 = new Database.SqlServer.mssql_ihoadonEntities(_objSettings._oConnectionType))
                        {
                            var item2 = _ctxServer2.mssql_t_ihd_invoice_number.Where(p => p.PK_ID == _obj.PK_ID).FirstOrDefault();
                            if (item2 != null) _ctxServer2.mssql_t_ihd_invoice_number.Remove(item2);
                            _ctxServer2.SaveChanges();
                        }
                        _flag = true;
                        break;
                }
                return _flag;
            }
            catch (Exception)
            {
                throw;
            }
        }
        /// <summary>
        /// Deletes each item in turn, each with its own context and save, so an exception part way
        /// leaves earlier deletions committed and propagates to the caller. The result is true
        /// whenever the loop finishes, and a null list throws when enumerated.
        /// </summary>
        public static bool _delete(IXVILIA.LIB.Library.objSettings _objSettings, List<InvoiceNumberModel> _lst)
        {
            try
            {
                bool _flag = false;
                foreach (var _item in _lst)
                {
                    _delete(_objSettings, _item);
                }
                _flag = true;
                return _flag;
            }
            catch (Exception)
            {
                throw;
            }
        }
        /// <summary>
        /// Wraps each MySQL row in a new model through the copy constructor, keeping source order;
        /// an empty source gives an empty list.
        /// </summary>
        public static List<InvoiceNumberModel> ConvertIEnumerate(List<Database.MySql.mysql_t_ihd_invoice_number> source)
        {
            List<InvoiceNumberModel> _lst = new List<InvoiceNumberModel>();
            foreach (var item in source)
            {
                _lst.Add(new InvoiceNumberModel(item)); //object InvoiceNumberModel
            }
            return _lst;
        }
        /// <summary>
        /// SQL Server counterpart of the MySQL overload above, producing the same model objects.
        /// </summary>
        public static List<InvoiceNumberModel> ConvertIEnumerate(List<Database.SqlServer.mssql_t_ihd_invoice_number> source)
        {
            List<InvoiceNumberModel> _lst = new List<InvoiceNumberModel>();
            foreach (var item in source)
            {
                _lst.Add(new InvoiceNumberModel(item));
            }
            return _lst;
        }
    }

}
