/*
 * Answers count and existence questions about invoice rows for either a MySQL or a SQL Server
 * store. Each call picks the store from the ConnectionType string in objSettings ("MySqlServer" or
 * "SqlServer"), which selects either the mysql_ or mssql_ table prefix or the matching Entity
 * Framework context. The count methods build raw SQL text, run it through Db._execDataTimeSync and
 * turn any failure into zero. The existence checks query a new entity context on each call and
 * rethrow failures. _checkInvoiceNumber works out the next number for a form release and tests it
 * against that release's range. _checkExitVerifyInvoice and _checkExitBillCode put string values
 * into SQL literals through _escapeSqlValue, and all methods are static with no shared state.
 */
using System;
using System.Linq;
using IXVILIA.LIB.Library;
using IXVILIA.LIB.Database.MySql;

using System.Data;
using IXVILIA.LIB.Signer;
using System.IO;

namespace IXVILIA.LIB.Model
{
    public partial class InvoiceModel : mysql_t_ihd_invoice, ICloneable
    {
        #region get count
        /// <summary>
        /// Counts invoice rows whose C_STATUS is either GIU_SO or CHO_KY, across all form releases.
        /// </summary>
        public static int _getCountInvoiceKeepNumber(objSettings _objSettings)
        {
            try
            {
                // Starts at 0 but is overwritten by the query result; only that result reaches the
                // return.
                int?  _result = 0;
                DataTable _dt = new DataTable();
                string m_Query = "select count(*) from ";
                // Any ConnectionType other than "MySqlServer", not only "SqlServer", selects the
                // mssql_ table here.
                m_Query += _objSettings._oConnectionType.ConnectionType == "MySqlServer"? "mysql_t_ihd_invoice": "mssql_t_ihd_invoice";
                m_Query += " where C_STATUS='GIU_SO' or C_STATUS='CHO_KY'";
                // The query returns a single scalar, the count, which comes back as a nullable int
                // and is unwrapped below.
                _result = Db._execDataTimeSync(_objSettings,m_Query);
                return _result.Value;
            }
            catch
            {
                // Every failure, whether a bad connection, bad SQL or a null result, is reported
                // as 0, so callers cannot tell an error from an empty count.
                return 0;
            }
        }
        /// <summary>
        /// Counts issued invoices that have not been received or printed. Invoices whose form
        /// release belongs to form type 08HSPT are excluded through a subquery over form_release
        /// joined to form_type.
        /// </summary>
        public static int _getCountInvNotSentEmail(objSettings _objSettings)
        {
            try
            {
                int? _result = 0;
                DataTable _dt = new DataTable();
                string m_Query = "select count(*) from ";
                // An unrecognised ConnectionType matches no case and appends no table name, so the
                // SQL fails and the catch returns 0.
                switch (_objSettings._oConnectionType.ConnectionType)
                {
                    case "MySqlServer":
                        m_Query += "mysql_t_ihd_invoice A";
                    break;
                    case "SqlServer":
                        m_Query += "mssql_t_ihd_invoice A";
                    break;
                }
                // The table aliases A, C and D must stay as written, because the conditions
                // appended later refer to them.
                m_Query += " Where A.FK_FORM_RELEASE NOT IN (SELECT C.PK_FORM_RELEASE FROM ";
                switch (_objSettings._oConnectionType.ConnectionType)
                {
                    case "MySqlServer":
                        m_Query += "mysql_t_ihd_form_release C";
                        break;
                    case "SqlServer":
                        m_Query += "mssql_t_ihd_form_release C";
                        break;
                }
                m_Query += " inner join ";
                switch (_objSettings._oConnectionType.ConnectionType)
                {
                    case "MySqlServer":
                        m_Query += "mysql_t_ihd_form_type D";
                        break;
                    case "SqlServer":
                        m_Query += "mssql_t_ihd_form_type D";
                        break;
                }
                m_Query += " on C.FK_FORM_TYPE = D.PK_FORM_TYPE ";
                m_Query += " Where D.C_INVOICE_TYPE = '08HSPT')";
                // The conditions keep rows with status DA_XUAT that are neither HD_XOA nor
                // HD_BI_THAY_THE. C_STATUS_RECEIVE_INV must be outside '1' and '2' or null.
                // C_NUMBER_PRINT must be null or below 1, so an invoice printed once (value 1) is
                // no longer counted.
                m_Query += " And C_STATUS='DA_XUAT' AND C_PROCESS_INVOICE_STATUS not in('HD_XOA' ,'HD_BI_THAY_THE') and  (C_STATUS_RECEIVE_INV not in ('1','2') or C_STATUS_RECEIVE_INV is null)  AND ( C_NUMBER_PRINT is null Or C_NUMBER_PRINT<1 ) ";
                // The closing parenthesis of the NOT IN subquery is appended on the line before,
                // so the order of these appends decides the SQL's structure.
                _result = Db._execDataTimeSync(_objSettings,m_Query);
                return _result.Value;
            }
            catch
            {
                // As with the other counts, a failure is reported as zero.
                return 0;
            }
        }
        /// <summary>
        /// Counts invoices in C_STATUS XUAT_LOI, the same status that _getCountSynsInvoice also
        /// takes in.
        /// </summary>
        public static int _getCountErrorInvoice(objSettings _objSettings)
        {
            try
            {
                int? _result = 0;
                DataTable _dt = new DataTable();
                string m_Query = "select count(*) from ";
                m_Query += _objSettings._oConnectionType.ConnectionType == "MySqlServer"? "mysql_t_ihd_invoice": "mssql_t_ihd_invoice";
                // The trailing space is harmless; nothing else is appended after it.
                m_Query += " where C_STATUS='XUAT_LOI' ";
                _result = Db._execDataTimeSync(_objSettings,m_Query);
                return _result.Value;
            }
            catch
            {
                return 0;
            }
        }

        /// <summary>
        /// Counts invoices that have no row in the syn_invoice table keyed by FK_INVOICE. Invoices
        /// of form type 08HSPT are left out through the same release/type subquery used by
        /// _getCountInvNotSentEmail.
        /// </summary>
        public static int _getCountSynsInvoice(objSettings _objSettings)
        {
            try
            {
                int? _result = 0;
                DataTable _dt = new DataTable();
                string m_Query = "SELECT COUNT(*) FROM ";
                switch (_objSettings._oConnectionType.ConnectionType)
                {
                    case "MySqlServer":
                        m_Query += "mysql_t_ihd_invoice A";
                        break;
                    case "SqlServer":
                        m_Query += "mssql_t_ihd_invoice A";
                        break;
                }
                // NOT IN against B.FK_INVOICE compares each invoice's PK_INVOICE with every synced
                // foreign key.
                m_Query += " Where A.PK_INVOICE NOT IN (SELECT B.FK_INVOICE FROM ";
                switch (_objSettings._oConnectionType.ConnectionType)
                {
                    case "MySqlServer":
                        m_Query += "mysql_t_ihd_syn_invoice B";
                        break;
                    case "SqlServer":
                        m_Query += "mssql_t_ihd_syn_invoice B";
                        break;
                }
                m_Query += " ) ";
                // This second NOT IN reuses the form-release exclusion, with aliases C and D.
                m_Query += " and A.FK_FORM_RELEASE NOT IN (SELECT C.PK_FORM_RELEASE FROM ";
                switch (_objSettings._oConnectionType.ConnectionType)
                {
                    case "MySqlServer":
                        m_Query += "mysql_t_ihd_form_release C";
                        break;
                    case "SqlServer":
                        m_Query += "mssql_t_ihd_form_release C";
                        break;
                }
                m_Query += " inner join ";
                switch (_objSettings._oConnectionType.ConnectionType)
                {
                    case "MySqlServer":
                        m_Query += "mysql_t_ihd_form_type D";
                        break;
                    case "SqlServer":
                        m_Query += "mssql_t_ihd_form_type D";
                        break;
                }
                m_Query += " on C.FK_FORM_TYPE = D.PK_FORM_TYPE ";
                m_Query += " Where D.C_INVOICE_TYPE = '08HSPT')";
                // The dated-and-numbered test requires both C_INVOICE_DATE present and
                // C_INVOICE_NUMBER above zero. FK_INVOICE_ID counts as absent whether it is an
                // empty string or null. The clause ends with the XUAT_LOI status condition.
                m_Query += " And  ((A.C_INVOICE_DATE is not null And A.C_INVOICE_NUMBER > 0 And (A.FK_INVOICE_ID = '' or A.FK_INVOICE_ID is null)) or A.C_STATUS='XUAT_LOI') ";
                _result = Db._execDataTimeSync(_objSettings,m_Query);
                return _result.Value;
            }
            catch
            {
                return 0;
            }
        }
        #endregion
        #region Check Exits Record
        /// <summary>
        /// Returns true when any invoice in the whole table, across all releases, has the same
        /// C_INVOICE_NUMBER as _obj. Its logic matches _checkExitsOfInnvoiceNumber.
        /// </summary>
        public static bool _checkExistCode(objSettings _objSettings,InvoiceModel _obj)
        {
            try
            {
                bool _result = false;
                // An unknown ConnectionType matches no case and leaves the result false.
                switch (_objSettings._oConnectionType.ConnectionType)
                {
                    case "MySqlServer":
                        mysql_ihoadonEntities m_Databases = new mysql_ihoadonEntities(_objSettings._oConnectionType);
                        // FirstOrDefault fetches at most one row; only whether it is null matters.
                        var m_CurRecord = (from p in m_Databases.mysql_t_ihd_invoice where p.C_INVOICE_NUMBER == _obj.C_INVOICE_NUMBER select p).FirstOrDefault();
                        if (m_CurRecord != null) _result = true;
                        break;
                    case "SqlServer":
                        Database.SqlServer.mssql_ihoadonEntities m_Databases0 = new Database.SqlServer.mssql_ihoadonEntities(_objSettings._oConnectionType);
                        var m_CurRecord0 = (from p in m_Databases0.mssql_t_ihd_invoice where p.C_INVOICE_NUMBER == _obj.C_INVOICE_NUMBER select p).FirstOrDefault();
                        if (m_CurRecord0 != null) _result = true;
                        break;
                }
                return _result;
            }
            catch (Exception)
            {
                // Rethrowing keeps the original stack trace, so callers see the database error
                // itself rather than a false result.
                throw;
            }
        }
        /// <summary>
        /// Returns true when a row with the same primary key PK_INVOICE as _obj already exists, for
        /// example to decide between insert and update.
        /// </summary>
        public static bool _checkExistInvoice(objSettings _objSettings ,InvoiceModel _obj)
        {
            try
            {
                bool _result = false;
                switch (_objSettings._oConnectionType.ConnectionType)
                {
                    case "MySqlServer":
                        mysql_ihoadonEntities m_Databases = new mysql_ihoadonEntities(_objSettings._oConnectionType);
                        // Matching by PK_INVOICE ignores all other fields, including status, so
                        // deleted invoices still count as existing.
                        var m_CurRecord = (from p in m_Databases.mysql_t_ihd_invoice where p.PK_INVOICE == _obj.PK_INVOICE select p).FirstOrDefault();
                        if (m_CurRecord != null) _result = true;
                        break;
                    case "SqlServer":
                        Database.SqlServer.mssql_ihoadonEntities m_Databases0 = new Database.SqlServer.mssql_ihoadonEntities(_objSettings._oConnectionType);
                        var m_CurRecord0 = (from p in m_Databases0.mssql_t_ihd_invoice where p.PK_INVOICE == _obj.PK_INVOICE select p).FirstOrDefault();
                        if (m_CurRecord0 != null) _result = true;
                        break;
                }
                return _result;
            }
            catch (Exception)
            {
                throw;
            }
        }
        /// <summary>
        /// Returns true when a non-deleted invoice (process status other than HD_XOA) already
        /// carries _obj's CRM id.
        /// </summary>
        public static bool _checkExistInvoiceCrm(objSettings _objSettings, InvoiceModel _obj)
        {
            try
            {
                bool _result = false;
                switch (_objSettings._oConnectionType.ConnectionType)
                {
                    case "MySqlServer":
                        mysql_ihoadonEntities m_Databases = new mysql_ihoadonEntities(_objSettings._oConnectionType);
                        // Rows marked HD_XOA are skipped, so a CRM id whose only invoice was
                        // deleted reports false and may be reused.
                        var m_CurRecord = (from p in m_Databases.mysql_t_ihd_invoice where p.C_INVOICE_ID_CRM == _obj.C_INVOICE_ID_CRM && p.C_PROCESS_INVOICE_STATUS != "HD_XOA" select p).FirstOrDefault();
                        if (m_CurRecord != null) _result = true;
                        break;
                    case "SqlServer":
                        Database.SqlServer.mssql_ihoadonEntities m_Databases0 = new Database.SqlServer.mssql_ihoadonEntities(_objSettings._oConnectionType);
                        Database.SqlServer.mssql_t_ihd_invoice m_CurRecord0 = null;
                        // For this one configured user name, the SQL Server lookup also needs a
                        // matching C_BOOK_NO. The same CRM id can then exist once per book; the
                        // MySQL branch has no such rule.
                        if (_objSettings._oServerConfigHoaDon.UserName == "0000000001")
                        {
                            m_CurRecord0 = (from p in m_Databases0.mssql_t_ihd_invoice where p.C_INVOICE_ID_CRM == _obj.C_INVOICE_ID_CRM && p.C_BOOK_NO == _obj.C_BOOK_NO && p.C_PROCESS_INVOICE_STATUS != "HD_XOA" select p).FirstOrDefault();
                        }
                        else
                        {
                            m_CurRecord0 = (from p in m_Databases0.mssql_t_ihd_invoice where p.C_INVOICE_ID_CRM == _obj.C_INVOICE_ID_CRM && p.C_PROCESS_INVOICE_STATUS != "HD_XOA" select p).FirstOrDefault();
                        }
                        if (m_CurRecord0 != null) _result = true;
                        break;
                    default:
                        break;
                }
                return _result;
            }
            catch (Exception)
            {
                throw;
            }
        }
        /// <summary>
        /// Returns true when an invoice with _obj's CRM id is still unissued. That means its number
        /// is null or 0, or it has a number but its status is CHO_KY. Deleted invoices are not
        /// excluded here.
        /// </summary>
        public static bool _checkExistInvoiceCrmEMCHUAXUAT(objSettings _objSettings, InvoiceModel _obj)
        {
            try
            {
                bool _result = false;
                switch (_objSettings._oConnectionType.ConnectionType)
                {
                    case "MySqlServer":
                        mysql_ihoadonEntities m_Databases = new mysql_ihoadonEntities(_objSettings._oConnectionType);
                        // Example: a row with number 0 or null matches whatever its status is. A
                        // row with number 15 matches only while its status is CHO_KY.
                        var m_CurRecord = (from p in m_Databases.mysql_t_ihd_invoice where p.C_INVOICE_ID_CRM == _obj.C_INVOICE_ID_CRM && (p.C_INVOICE_NUMBER == null || p.C_INVOICE_NUMBER == 0 || (p.C_INVOICE_NUMBER > 0 && p.C_STATUS == "CHO_KY" )  )select p).FirstOrDefault();
                        if (m_CurRecord != null) _result = true;
                        break;
                    case "SqlServer":
                        Database.SqlServer.mssql_ihoadonEntities m_Databases0 = new Database.SqlServer.mssql_ihoadonEntities(_objSettings._oConnectionType);
                        var m_CurRecord0 = (from p in m_Databases0.mssql_t_ihd_invoice where p.C_INVOICE_ID_CRM == _obj.C_INVOICE_ID_CRM && (p.C_INVOICE_NUMBER == null || p.C_INVOICE_NUMBER == 0 || (p.C_INVOICE_NUMBER > 0 && p.C_STATUS == "CHO_KY" ) ) select p).FirstOrDefault();
                        if (m_CurRecord0 != null) _result = true;
                        break;
                    default:
                        break;
                }
                return _result;
            }
            catch (Exception)
            {
                throw;
            }
        }
        /// <summary>
        /// Returns true when an invoice with _obj's CRM id exists in HD_XOA process status. This is
        /// the complement of the filter in _checkExistInvoiceCrm.
        /// </summary>
        public static bool _checkIsDeleteInvoice(objSettings _objSettings, InvoiceModel _obj)
        {
            try
            {
                bool _result = false;
                switch (_objSettings._oConnectionType.ConnectionType)
                {
                    case "MySqlServer":
                        mysql_ihoadonEntities m_Databases = new mysql_ihoadonEntities(_objSettings._oConnectionType);
                        // Any single deleted row is enough, even if another non-deleted row with
                        // the same CRM id also exists.
                        var m_CurRecord = (from p in m_Databases.mysql_t_ihd_invoice where p.C_INVOICE_ID_CRM == _obj.C_INVOICE_ID_CRM && p.C_PROCESS_INVOICE_STATUS == "HD_XOA" select p).FirstOrDefault();
                        if (m_CurRecord != null) _result = true;
                        break;
                    case "SqlServer":
                        Database.SqlServer.mssql_ihoadonEntities m_Databases0 = new Database.SqlServer.mssql_ihoadonEntities(_objSettings._oConnectionType);
                        var m_CurRecord0 = (from p in m_Databases0.mssql_t_ihd_invoice where p.C_INVOICE_ID_CRM == _obj.C_INVOICE_ID_CRM && p.C_PROCESS_INVOICE_STATUS == "HD_XOA" select p).FirstOrDefault();
                        if (m_CurRecord0 != null) _result = true;
                        break;
                    default:
                        break;
                }
                return _result;
            }
            catch (Exception)
            {
                throw;
            }
        }
        /// <summary>
        /// Returns true when an invoice with _obj's CRM id has a positive number and a status other
        /// than CHO_KY. Together with _checkExistInvoiceCrmEMCHUAXUAT, this splits rows with a CRM
        /// id into unissued and issued.
        /// </summary>
        public static bool _checkExistInvoiceCrmEMDAXUAT(objSettings _objSettings, InvoiceModel _obj)
        {
            try
            {
                bool _result = false;
                switch (_objSettings._oConnectionType.ConnectionType)
                {
                    case "MySqlServer":
                        mysql_ihoadonEntities m_Databases = new mysql_ihoadonEntities(_objSettings._oConnectionType);
                        // A null number fails the "> 0" test, so unnumbered rows never match here.
                        var m_CurRecord = (from p in m_Databases.mysql_t_ihd_invoice where p.C_INVOICE_ID_CRM == _obj.C_INVOICE_ID_CRM && ( p.C_INVOICE_NUMBER > 0 && p.C_STATUS != "CHO_KY")  select p).FirstOrDefault();
                        if (m_CurRecord != null) _result = true;
                        break;
                    case "SqlServer":
                        Database.SqlServer.mssql_ihoadonEntities m_Databases0 = new Database.SqlServer.mssql_ihoadonEntities(_objSettings._oConnectionType);
                        var m_CurRecord0 = (from p in m_Databases0.mssql_t_ihd_invoice where p.C_INVOICE_ID_CRM == _obj.C_INVOICE_ID_CRM && ( p.C_INVOICE_NUMBER > 0 && p.C_STATUS != "CHO_KY") select p).FirstOrDefault();
                        if (m_CurRecord0 != null) _result = true;
                        break;
                    default:
                        break;
                }
                return _result;
            }
            catch (Exception)
            {
                throw;
            }
        }

        /// <summary>
        /// Works out the next invoice number for obj's form release and checks it lies within
        /// C_FROM_NUMBER..C_TO_NUMBER of that release. It returns false when the release cannot be
        /// found.
        /// </summary>
        public static bool _checkInvoiceNumber(objSettings _objSettings, InvoiceModel obj)
        {
            bool _result= true;
            int _nextNumber = 0;

            int _fromNumber = 0;
            int _toNumber = 0;
            // An empty or null FK_FORM_RELEASE is replaced by a new Guid that no release key
            // matches. The range then stays at 0..0, and the check below returns false.
            string FK_FORM_RELEASE = vString._getValueToString(obj.FK_FORM_RELEASE).Length > 0 ? vString._getValueToString(obj.FK_FORM_RELEASE) : System.Guid.NewGuid().ToString();
            switch (_objSettings._oConnectionType.ConnectionType)
            {
                case "MySqlServer":
                    mysql_ihoadonEntities m_Databases = new mysql_ihoadonEntities(_objSettings._oConnectionType);

                    // _fromNumber and _toNumber hold the release's first and last allowed numbers; they stay 0
                    // when no release row is found.
                    var m_Form = (from p in m_Databases.mysql_t_ihd_form_release where p.PK_FORM_RELEASE == FK_FORM_RELEASE select p).FirstOrDefault();
                    if (m_Form != null)
                    {
                        _fromNumber = m_Form.C_FROM_NUMBER;
                        _toNumber = m_Form.C_TO_NUMBER ?? 0;
                    }
                    var m_List = (from p in m_Databases.mysql_t_ihd_invoice where p.FK_FORM_RELEASE == obj.FK_FORM_RELEASE select p).ToList();
                    // _nextNumber becomes the highest number already used by invoices in this release.
                    if (m_List != null && m_List.Count > 0) _nextNumber = m_List.Max(x => x.C_INVOICE_NUMBER) ?? 0;
                    // With no numbered invoice yet, the next number is the range start. Otherwise
                    // it is one past the highest used. Example: range 1..100 with a highest of 57
                    // gives 58, which is accepted.
                    if (_nextNumber == 0) {
                        _nextNumber = _fromNumber;
                    }
                    else
                    {
                        _nextNumber = _nextNumber + 1;
                    }
                    break;
                case "SqlServer":
                    Database.SqlServer.mssql_ihoadonEntities m_Databases0 = new Database.SqlServer.mssql_ihoadonEntities(_objSettings._oConnectionType);
                    var m_Form0 = (from p in m_Databases0.mssql_t_ihd_form_release where p.PK_FORM_RELEASE == FK_FORM_RELEASE select p).FirstOrDefault();
                    if (m_Form0 != null)
                    {
                        _fromNumber = m_Form0.C_FROM_NUMBER;
                        _toNumber = m_Form0.C_TO_NUMBER ?? 0;
                    }
                    var m_List0 = (from p in m_Databases0.mssql_t_ihd_invoice where p.FK_FORM_RELEASE == obj.FK_FORM_RELEASE select p).ToList();
                    if (m_List0 != null && m_List0.Count > 0) _nextNumber = m_List0.Max(x => x.C_INVOICE_NUMBER) ?? 0;
                    if (_nextNumber == 0) {
                        _nextNumber = _fromNumber;
                    }
                    else
                    {
                        _nextNumber = _nextNumber + 1;
                    }
                    break;
            }
            // A range end of 0 means no usable release, so the result is false. Otherwise the next
            // number must fall within bounds. Example: range 1..100 with a highest used of 100
            // gives 101, which is rejected.
            if (_toNumber == 0) {
                _result = false;
            }
            else if (_nextNumber < _fromNumber || _nextNumber > _toNumber) {
                _result = false;
            }
            return _result;
        }
        #endregion

        #region xử lý invoice number
        /// <summary>
        /// Returns true when any invoice in the table already uses _obj's C_INVOICE_NUMBER, across
        /// all releases. Unlike the checks above, there is no try/catch, so exceptions reach the
        /// caller unchanged.
        /// </summary>
        public static bool _checkExitsOfInnvoiceNumber(objSettings _objSettings, InvoiceModel _obj)
        {
            bool _result = false;
            switch (_objSettings._oConnectionType.ConnectionType)
            {
                case "MySqlServer":
                    mysql_ihoadonEntities m_Databases = new mysql_ihoadonEntities(_objSettings._oConnectionType);
                    var m_Where = (from p in m_Databases.mysql_t_ihd_invoice where p.C_INVOICE_NUMBER == _obj.C_INVOICE_NUMBER select p).FirstOrDefault();
                    if (m_Where != null) _result = true;
                    break;
                case "SqlServer":
                    Database.SqlServer.mssql_ihoadonEntities m_Databases0 = new Database.SqlServer.mssql_ihoadonEntities(_objSettings._oConnectionType);
                    var m_Where0 = (from p in m_Databases0.mssql_t_ihd_invoice where p.C_INVOICE_NUMBER == _obj.C_INVOICE_NUMBER select p).FirstOrDefault();
                    if (m_Where0 != null) _result = true;
                    break;
            }
            return _result;
        }

        #endregion
        #region Check
        /// <summary>
        /// Returns true only when DocumentSigner.For finds a signer for the path and that signer's
        /// Verify accepts the file contents read from disk.
        /// </summary>
        public static bool _checkVerifyFile(string sPathFile)
        {
            try
            {
                bool _result = false;
                // When For returns null, the file is treated as not verified rather than raising
                // an error.
                DocumentSigner sSigner = DocumentSigner.For(sPathFile);
                if (sSigner != null)
                {
                    using (var sIn = File.OpenRead(sPathFile))
                    {
                        // The stream is opened from the same path given to For, and the using
                        // block closes it before the result is returned.
                        _result = sSigner.Verify(sIn, null);
                    }

                }
                return _result;
            }
            catch
            {
                // Any exception, such as a missing file, an unreadable stream or a verify error,
                // is reported as false.
                return false;
            }
        }
        /// <summary>
        /// Returns true when some invoice already holds the given C_VERIFY_INVOICE_CODE. Any
        /// non-empty C_VERIFY_INVOICE_CODE returned counts as a match.
        /// </summary>
        public static bool _checkExitVerifyInvoice(objSettings _objSettings,vTransaction _vTransaction, string certify)
        {
            string insertCommand = "select C_VERIFY_INVOICE_CODE from " + (_objSettings._oConnectionType.ConnectionType == "MySqlServer" ? "mysql_t_ihd_invoice" : "mssql_t_ihd_invoice");
            // The code is escaped before it is placed between quotes in the WHERE clause.
            insertCommand = insertCommand + " where C_VERIFY_INVOICE_CODE ='" + _escapeSqlValue(_objSettings, certify) + "'";
            string stringResult = "";
            // With no transaction the query goes through Db._querySqlString on the settings'
            // connection. Otherwise it runs through the transaction's own _executeScalar.
            if (_vTransaction == null)
                stringResult = Db._querySqlString(_objSettings, insertCommand);
            else
            {
                stringResult = vString._getValueToString( _vTransaction._executeScalar(insertCommand));
            }

            // A null or empty scalar, meaning no row or an empty code, gives false.
            if (vString._getValueToString(stringResult) != "") return true;
            else return false;
        }
        /// <summary>
        /// Returns true when another original invoice (process status HD_GOC) in the same form
        /// release already uses billCode as its C_ID_EXCEL.
        /// </summary>
        public static bool _checkExitBillCode(objSettings _objSettings, FormReleaseModel _oFormReleaseModel, string idInv, string billCode)
        {
            string insertCommand = "select C_ID_EXCEL from " + (_objSettings._oConnectionType.ConnectionType == "MySqlServer" ? "mysql_t_ihd_invoice" : "mssql_t_ihd_invoice");
            // The bill code and the release key are both escaped, and only HD_GOC rows are
            // compared, so rows in other process statuses never clash.
            insertCommand = insertCommand + " where C_ID_EXCEL ='" + _escapeSqlValue(_objSettings, billCode) + "' and FK_FORM_RELEASE ='" + _escapeSqlValue(_objSettings, vString._getValueToString(_oFormReleaseModel.PK_FORM_RELEASE)) + "' and C_PROCESS_INVOICE_STATUS ='HD_GOC'";
            // When idInv is given, that invoice is excluded, so a record being updated does not
            // match its own bill code.
            if (vString._getValueToString(idInv) != "")
                insertCommand = insertCommand + " and PK_INVOICE <> '" + _escapeSqlValue(_objSettings, idInv) + "'";
            // Unlike _checkExitVerifyInvoice, this check always runs outside any transaction.
            string stringResult = Db._querySqlString(_objSettings, insertCommand);
            if (vString._getValueToString(stringResult) != "") return true;
            else return false;
        }
        #endregion
    }
}
