/*
 * Maps rows of the invoice-file table to InvoiceFileModel objects and back, for either a MySQL or
 * a SQL Server Entity Framework context, chosen by the ConnectionType string in the settings.
 * Reads go through _loadData, which queries the rows whose FK_INVOICE equals the invoice's
 * PK_INVOICE and converts them with ConvertIEnumerate and the entity constructors. Writes go
 * through _update, which overwrites the first row for the invoice or inserts one, and through
 * _deleteByInvoice, which removes all of them. Each static call opens its own context, so no state
 * is shared between calls.
 */
using System;
using IXVILIA.LIB.Library;
using System.Linq;
using IXVILIA.LIB.Database.MySql;
using IXVILIA.LIB.Database.SqlServer;
using System.Collections.Generic;

namespace IXVILIA.LIB.Model
{
    /// <summary>
    /// Derives from the MySQL entity, so PK_INVOICE_FILE, FK_INVOICE, C_FILE_CONTENT and C_TYPE are
    /// the base class's properties; the SQL Server entity is handled through the converting
    /// constructor and _update.
    /// </summary>
    public class InvoiceFileModel : mysql_t_ihd_invoice_file, ICloneable
    {
        public bool Select { get; set; }
        public InvoiceFileModel() { }
        /// <summary>
        /// Builds a new, unsaved record for an invoice: the key is a fresh GUID string, FK_INVOICE
        /// points at the invoice, and C_TYPE comes from the invoice's C_INVOICE_FORM, so two calls
        /// for the same invoice give two distinct keys.
        /// </summary>
        public InvoiceFileModel(InvoiceModel obj,string FileContent)
        {
            try
            {
                PK_INVOICE_FILE = Guid.NewGuid().ToString();
                FK_INVOICE = vString._getValueToString(obj.PK_INVOICE);
                C_FILE_CONTENT = vString._getValueToString(FileContent);
                C_TYPE = vString._getValueToString(obj.C_INVOICE_FORM);

            }
            catch (Exception)
            {
                throw;
            }
        }
        /// <summary>
        /// Copies the four columns of a loaded row through vString._getValueToString; the SQL
        /// Server constructor below does the same mapping, so the rest of the code sees one model
        /// type whatever the database.
        /// </summary>
        public InvoiceFileModel(mysql_t_ihd_invoice_file _item)
        {
            try
            {
                PK_INVOICE_FILE = vString._getValueToString(_item.PK_INVOICE_FILE);
                FK_INVOICE = vString._getValueToString(_item.FK_INVOICE);
                C_FILE_CONTENT = vString._getValueToString(_item.C_FILE_CONTENT);
                C_TYPE = vString._getValueToString(_item.C_TYPE);

            }
            catch (Exception)
            {
                throw;
            }
        }
        public InvoiceFileModel(mssql_t_ihd_invoice_file _item)
        {
            try
            {
                PK_INVOICE_FILE = vString._getValueToString(_item.PK_INVOICE_FILE);
                FK_INVOICE = vString._getValueToString(_item.FK_INVOICE);
                C_FILE_CONTENT = vString._getValueToString(_item.C_FILE_CONTENT);
                C_TYPE = vString._getValueToString(_item.C_TYPE);            }
            catch (Exception)
            {
                throw;
            }

        }
        /// <summary>
        /// Shallow copy made by MemberwiseClone: string and bool members end up independent, but
        /// any reference-type member inherited from the entity would be shared between the original
        /// and the copy.
        /// </summary>
        public object Clone()
        {
            return this.MemberwiseClone();
        }
        /// <summary>
        /// Returns a new list of clones, so edits to the result leave the caller's items untouched;
        /// a null input gives an empty list rather than null.
        /// </summary>
        public static List<InvoiceFileModel> _cloneList(List<InvoiceFileModel> lst)
        {
            List<InvoiceFileModel> _lst = new List<InvoiceFileModel>();
            if (lst != null)
            {
                foreach (InvoiceFileModel item in lst)
                {
                    _lst.Add((InvoiceFileModel)item.Clone());
                }
            }
            return _lst;
        }
        public static List<InvoiceFileModel> _loadData(objSettings _objSettings, InvoiceModel obj)
        {
            List<InvoiceFileModel> _lst = new List<InvoiceFileModel>();
            try
            {
                // A ConnectionType other than "MySqlServer" or "SqlServer" matches no case, so the
                // method returns the empty list created above.
                switch (_objSettings._oConnectionType.ConnectionType)
                {
                    case "MySqlServer":
                        using (mysql_ihoadonEntities _mysql_ihoadonEntities = new mysql_ihoadonEntities(_objSettings._oConnectionType, "FILE"))
                        {
                        List<mysql_t_ihd_invoice_file> _mysql_t_ihd_invoice_file = _mysql_ihoadonEntities.mysql_t_ihd_invoice_file.Where(p => p.FK_INVOICE == obj.PK_INVOICE).ToList();
                        _lst = ConvertIEnumerate(_mysql_t_ihd_invoice_file);
                        }
                        break;
                    case "SqlServer":
                        using (mssql_ihoadonEntities _mssql_ihoadonEntities = new mssql_ihoadonEntities(_objSettings._oConnectionType, "FILE"))
                        {
                        List<mssql_t_ihd_invoice_file> _mssql_t_ihd_invoice_file = _mssql_ihoadonEntities.mssql_t_ihd_invoice_file.Where(p => p.FK_INVOICE == obj.PK_INVOICE).ToList();
                        _lst = ConvertIEnumerate(_mssql_t_ihd_invoice_file);
                        }
                        break;
                }

            }
            catch (Exception)
            {
                throw;
            }

            return _lst;
        }
        /// <summary>
        /// Saves _obj as the file of _objInvoice; the lookup uses _objInvoice.PK_INVOICE, not
        /// _obj.FK_INVOICE. Any exception is caught and reported as false, and an unmatched
        /// ConnectionType also returns false.
        /// </summary>
        public static bool _update(objSettings _objSettings, InvoiceFileModel _obj, InvoiceModel _objInvoice)
        {
            bool iResult = false;
            try
            {
                switch (_objSettings._oConnectionType.ConnectionType)
                {
                    case "MySqlServer":
                        using (mysql_ihoadonEntities _mysql_ihoadonEntities = new mysql_ihoadonEntities(_objSettings._oConnectionType, "FILE"))
                        {
                        mysql_t_ihd_invoice_file _mysql_t_ihd_invoice_file = new mysql_t_ihd_invoice_file();
                        // FirstOrDefault means only one row per invoice is updated; if several
                        // exist, the others keep their old values.
                        _mysql_t_ihd_invoice_file = _mysql_ihoadonEntities.mysql_t_ihd_invoice_file.Where(p => p.FK_INVOICE == _objInvoice.PK_INVOICE).FirstOrDefault();
                        if (_mysql_t_ihd_invoice_file != null)
                        {
                            // The stored key is read before the copy and written back after it, so
                            // the row keeps its existing PK_INVOICE_FILE even when _obj carries
                            // another one, such as a fresh GUID from the invoice constructor.
                            string _oldPK = _mysql_t_ihd_invoice_file.PK_INVOICE_FILE;
                            CloneObject._copyPropertiesTo(_obj, _mysql_t_ihd_invoice_file);
                            _mysql_t_ihd_invoice_file.PK_INVOICE_FILE = _oldPK;
                        }
                        else
                        {
                            // No row exists for the invoice yet, so the copied entity, including
                            // _obj's own PK_INVOICE_FILE, is added as a new row.
                            _mysql_t_ihd_invoice_file = CloneObject._copyPropertiesTo(_obj, new mysql_t_ihd_invoice_file());
                            _mysql_ihoadonEntities.mysql_t_ihd_invoice_file.Add(_mysql_t_ihd_invoice_file);
                        }
                        // SaveChanges returns the number of rows written, so any call that
                        // completes without an exception sets the result to true, including when
                        // no values changed.
                        if (_mysql_ihoadonEntities.SaveChanges() >= 0) iResult = true;
                        }

                        break;
                    case "SqlServer":

                        using (mssql_ihoadonEntities _mssql_ihoadonEntities = new mssql_ihoadonEntities(_objSettings._oConnectionType, "FILE"))
                        {
                        mssql_t_ihd_invoice_file _mssql_t_ihd_invoice_file = new mssql_t_ihd_invoice_file();
                        _mssql_t_ihd_invoice_file = _mssql_ihoadonEntities.mssql_t_ihd_invoice_file.Where(p => p.FK_INVOICE == _objInvoice.PK_INVOICE).FirstOrDefault();
                        if (_mssql_t_ihd_invoice_file != null)
                        {
                            string _oldPK = _mssql_t_ihd_invoice_file.PK_INVOICE_FILE;
                            CloneObject._copyPropertiesTo(_obj, _mssql_t_ihd_invoice_file);
                            _mssql_t_ihd_invoice_file.PK_INVOICE_FILE = _oldPK;
                        }
                        else
                        {
                            _mssql_t_ihd_invoice_file = CloneObject._copyPropertiesTo(_obj, new mssql_t_ihd_invoice_file());
                            _mssql_ihoadonEntities.mssql_t_ihd_invoice_file.Add(_mssql_t_ihd_invoice_file);
                        }
                        if (_mssql_ihoadonEntities.SaveChanges() >= 0) iResult = true;
                        }
                        break;
                }
            }
            catch (Exception ex) { string t = ex.ToString(); return false; }

            return iResult;
        }
        /// <summary>
        /// Removes every file row whose FK_INVOICE equals the invoice's key. Unlike _update,
        /// exceptions propagate to the caller instead of becoming false.
        /// </summary>
        public static bool _deleteByInvoice(objSettings _objSettings, InvoiceModel _obj)
        {
            bool iResult = false;
            try
            {
                switch (_objSettings._oConnectionType.ConnectionType)
                {
                    case "MySqlServer":
                        using (mysql_ihoadonEntities _mysql_ihoadonEntities = new mysql_ihoadonEntities(_objSettings._oConnectionType, ""))
                        {
                        List<mysql_t_ihd_invoice_file> _mysql_t_ihd_invoice_file = _mysql_ihoadonEntities.mysql_t_ihd_invoice_file.Where(p => p.FK_INVOICE ==  _obj.PK_INVOICE).ToList();
                        // With no matching rows the loop is skipped, SaveChanges still runs and
                        // writes nothing, and the method returns true.
                        if (_mysql_t_ihd_invoice_file.Count > 0)
                        {
                            foreach (mysql_t_ihd_invoice_file file in _mysql_t_ihd_invoice_file)
                            {
                                _mysql_ihoadonEntities.mysql_t_ihd_invoice_file.Remove(file);
                            }
                        }
                        _mysql_ihoadonEntities.SaveChanges();
                        iResult = true;
                        }

                        break;
                    case "SqlServer":

                        using (mssql_ihoadonEntities _mssql_ihoadonEntities = new mssql_ihoadonEntities(_objSettings._oConnectionType, ""))
                        {
                        List<mssql_t_ihd_invoice_file> _mssql_t_ihd_invoice_file = _mssql_ihoadonEntities.mssql_t_ihd_invoice_file.Where(p => p.FK_INVOICE == _obj.PK_INVOICE).ToList();
                        if (_mssql_t_ihd_invoice_file.Count > 0)
                        {
                            foreach (mssql_t_ihd_invoice_file file in _mssql_t_ihd_invoice_file)
                            {
                                _mssql_ihoadonEntities.mssql_t_ihd_invoice_file.Remove(file);
                            }
                        }
                        _mssql_ihoadonEntities.SaveChanges();
                        iResult = true;
                        }
                        break;
                }
            }
            catch (Exception) { throw; }

            return iResult;
        }
        /// <summary>
        /// Wraps each row with the matching constructor and keeps the source order; a null source
        /// throws in the foreach, and an empty one yields an empty list.
        /// </summary>
        public static List<InvoiceFileModel> ConvertIEnumerate(List<mysql_t_ihd_invoice_file> source)
        {
            List<InvoiceFileModel> objList = new List<InvoiceFileModel>();

            foreach (mysql_t_ihd_invoice_file item in source)
            {
                objList.Add(new InvoiceFileModel(item));
            }
            return objList;
        }
        public static List<InvoiceFileModel> ConvertIEnumerate(List<mssql_t_ihd_invoice_file> source)
        {
            List<InvoiceFileModel> objList = new List<InvoiceFileModel>();

            foreach (mssql_t_ihd_invoice_file item in source)
            {
                objList.Add(new InvoiceFileModel(item));
            }
            return objList;
        }
    }
}
