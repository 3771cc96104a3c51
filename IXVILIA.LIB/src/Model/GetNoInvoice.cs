/*
 * Issues sequential invoice numbers for a form release and stores the request and response data
 * tied to each number, on SQL Server or MySQL as chosen by ConnectionType. Numbers come from one
 * of two stores. The shared counter table has one row per form release, keyed by PK_FORM_RELEASE,
 * whose C_NO holds the last number issued. Per-form-type tables, named by _getTableNo, issue a
 * number per invoice through an auto-increment column. _createRow seeds or resets a counter row;
 * _getNoInvoice and _getNoInvoiceAndCreateInv then increment it inside a transaction and check the
 * result against C_FROM_NUMBER..C_TO_NUMBER. Failing methods return 0 and put a message in the ref
 * string.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows.Forms;
using System.Xml;
using System.Data;
using System.Data.SqlClient;
using MySql.Data.MySqlClient;
using IXVILIA.LIB.Category;

namespace IXVILIA.LIB.Model
{
    /// <summary>
    /// Each instance maps one row of either store; the static methods build their SQL by
    /// concatenation, passing each text value through _sqlText.
    /// </summary>
    public class GetNoInvoice
    {
        #region Properties

        /// <summary>
        /// In the shared counter table this holds the form-release key; in a per-form-type table it
        /// is the key the caller supplies to _createNoInvoice.
        /// </summary>
        public string PK_NO { get; set; }
        public string FK_INVOICE { get; set; }
        /// <summary>
        /// In the counter table this is the last number handed out, so the next caller gets C_NO +
        /// 1; in a per-form-type table it is the identity value given to the row.
        /// </summary>
        public int C_NO { get; set; }
        public string C_CODE_MESSAGE { get; set; }
        public string C_MESSAGE { get; set; }
        /// <summary>
        /// _createNoInvoice and _update store this and C_DATA_OUT base64-encoded when non-empty, so
        /// readers get encoded text back from _loadNoInvoice.
        /// </summary>
        public string C_DATA_IN { get; set; }
        public string C_DATA_OUT { get; set; }
        public DateTime? C_CREATE_DATE { get; set; }
        public DateTime? C_DATE_UPDATE { get; set; }

        #endregion

        /// <summary>
        /// Issues a number from the per-form-type table by inserting a row and reading back the
        /// identity value given to it. On success it returns that number; on every failure it
        /// returns 0, and _laySoHoaDon carries the reason, except when the insert itself reports
        /// failure, which returns 0 with _laySoHoaDon left as it was. C_CREATE_DATE must have a
        /// value, since .Value on a null throws InvalidOperationException, which the catch turns
        /// into a message.
        /// </summary>
        public static int _createNoInvoice(LIB.Library.objSettings _objSettings, FormReleaseModel _oFormReleaseModel, GetNoInvoice _oGetNoInvoice, ref string _laySoHoaDon)
        {
            try
            {
                int _no = 0;
                // The form type decides which per-form-type table is used, so a missing form type
                // ends the call before any SQL runs.
                FormTypeModel _oFormTypeModel = FormTypeModel._loadDataByTPPH(_objSettings, _oFormReleaseModel);
                if (_oFormTypeModel != null)
                {
                    string TableName = _getTableNo(_objSettings, _oFormTypeModel);
                    string s = "select max(C_NO) from " + TableName;
                    // The highest number stored so far; 0 is taken to mean the table is empty or
                    // absent, which sends control into the create-table branch.
                    _no = LIB.Library.Db._execDataTimeSync(_objSettings, s);
                    if (_no == 0)
                    {
                        s = "create table " + TableName;
                        s += " (PK_NO  varchar (36) NOT NULL primary key,";
                        s += "FK_INVOICE  varchar (36) NOT NULL,";
                        // The SQL Server identity is seeded at C_FROM_NUMBER with step 1, so the
                        // first row inserted gets exactly the start of the registered range.
                        s += "C_NO [int] IDENTITY(" + _oFormReleaseModel.C_FROM_NUMBER + ",1) NOT NULL,";
                        s += "C_CREATE_DATE  datetime  NULL,";
                        s += "C_DATA_IN  nvarchar(max)  NULL,";
                        s += "C_DATA_OUT  nvarchar(max)  NULL,";
                        s += "C_CODE_MESSAGE  varchar (36)  NULL,";
                        s += "C_MESSAGE  nvarchar(max)  NULL,";
                        s += "C_DATE_UPDATE  datetime  NULL)";
                        // Any connection type other than "SqlServer" gets the MySQL form of the
                        // table, with longtext columns and the AUTO_INCREMENT start set to
                        // C_FROM_NUMBER.
                        if (_objSettings._oConnectionType.ConnectionType != "SqlServer")
                        {
                            s = "create table " + TableName;
                            s += " (PK_NO  varchar (36) NOT NULL primary key,";
                            s += "FK_INVOICE  varchar (36) NOT NULL,";
                            s += "C_NO int NOT NULL AUTO_INCREMENT UNIQUE,";
                            s += "C_CREATE_DATE  datetime  NULL,";
                            s += "C_DATA_IN  longtext  NULL,";
                            s += "C_DATA_OUT  longtext  NULL,";
                            s += "C_CODE_MESSAGE  varchar (36)  NULL,";
                            s += "C_MESSAGE  longtext  NULL,";
                            s += "C_DATE_UPDATE  datetime  NULL) AUTO_INCREMENT = " + _oFormReleaseModel.C_FROM_NUMBER;
                        }
                        LIB.Library.Db._execSqlString(_objSettings, s);

                        // The index on C_NO is created only together with a new table, so it is
                        // built once per table.
                        string s_index = "CREATE INDEX index_no ON " + TableName + " (C_NO)";
                        LIB.Library.Db._execSqlString(_objSettings, s_index);
                    }
                    // Bounds check on the highest existing number before inserting. Example: with
                    // C_TO_NUMBER 100 and a max of 100, the next row would exceed the range, so
                    // the exhausted message is returned instead.
                    if (_no < _oFormReleaseModel.C_TO_NUMBER)
                    {
                        // An empty table always passes. Otherwise the next number, _no + 1, must
                        // not fall below C_FROM_NUMBER; for example, a max of 4 with C_FROM_NUMBER
                        // 10 is rejected.
                        if (_no == 0 || _no + 1 >= _oFormReleaseModel.C_FROM_NUMBER)
                        {
                            s = "insert into " + TableName;
                            s += " (PK_NO,FK_INVOICE,C_DATA_IN,C_DATA_OUT,C_CREATE_DATE) values ('";
                            s += _sqlText(_objSettings, _oGetNoInvoice.PK_NO) + "','";
                            s += _sqlText(_objSettings, _oGetNoInvoice.FK_INVOICE) + "','";
                            // Non-empty request data is stored base64-encoded; empty or null input
                            // goes through _sqlText and becomes an empty string.
                            if (LIB.Library.vString._getValueToString(_oGetNoInvoice.C_DATA_IN) != "")
                                s += LIB.Library.Security._base64Encode(_oGetNoInvoice.C_DATA_IN) + "','";
                            else
                                s += _sqlText(_objSettings, _oGetNoInvoice.C_DATA_IN) + "','";
                            s += _sqlText(_objSettings, _oGetNoInvoice.C_DATA_OUT) + "','";
                            // The date is written as a literal in a fixed yyyy-MM-dd HH:mm:ss.fff
                            // format, independent of the current culture.
                            s += _oGetNoInvoice.C_CREATE_DATE.Value.ToString("yyyy-MM-dd HH:mm:ss.fff") + "')";
                            if (LIB.Library.Db._execSqlString(_objSettings, s))
                            {
                                // The issued number is found again by FK_INVOICE, so each invoice
                                // key is expected to appear only once in this table.
                                s = "select C_NO from " + TableName + " where FK_INVOICE ='" + _sqlText(_objSettings, _oGetNoInvoice.FK_INVOICE) + "'";
                                _no = LIB.Library.Db._execDataTimeSync(_objSettings, s);
                                return _no;
                            }
                        }
                        else
                        {
                            _laySoHoaDon = "Số hóa đơn không thuộc dải số đăng ký !";
                            return 0;
                        }
                    }
                    else
                    {
                        _laySoHoaDon = "Mẫu hóa đơn này đã hết số !";
                        return 0;
                    }
                }
                else
                    _laySoHoaDon = "Mẫu hóa đơn không tồn tại !";

                return 0;
            }
            catch (Exception ex)
            {
                _laySoHoaDon = "Không lấy được số hóa đơn !\r\n" + ex.Message;
                return 0;
            }
        }

        /// <summary>
        /// Increments the shared counter row for the form release using the caller's open
        /// connection and transaction. The caller supplies the SQL Server pair or the MySQL pair
        /// matching ConnectionType; the other pair is not used. On a number inside the range it
        /// commits only when _isCommit is true, so the caller can keep the transaction open for
        /// more work. Every range failure rolls back and returns 0.
        /// </summary>
        public static int _getNoInvoice(LIB.Library.objSettings _objSettings, SqlTransaction sqlTran, SqlCommand sqlCommand, MySqlTransaction mySqlTran, MySqlCommand mySqlCommand, FormReleaseModel _oFormReleaseModel, ref string _laySoHoaDon, bool _isCommit)
        {
            try
            {
                int _no = 0;
                string TableName = "";
                // The counter table differs per engine, and the rest of the method chooses between
                // the sqlCommand and mySqlCommand objects by the same test.
                if (_objSettings._oConnectionType.ConnectionType == "SqlServer")
                {
                    TableName = "mssql_t_ihd_get_no_invoice";
                }
                else
                {
                    TableName = "mysql_t_ihd_get_no_invoice";
                }
                FormTypeModel _oFormTypeModel = FormTypeModel._loadDataByTPPH(_objSettings, _oFormReleaseModel);
                if (_oFormTypeModel != null)
                {
                    try
                    {
                        string s = "update " + TableName + " set ";
                        // The increment runs in SQL before the read, so within the transaction the
                        // row stays claimed between the update and the select that follows.
                        s += "C_NO = C_NO +1,";
                        if (_objSettings._oConnectionType.ConnectionType == "SqlServer")
                            s += " C_DATE_UPDATE = GETDATE() ";
                        else
                            s += " C_DATE_UPDATE = NOW() ";
                        s += " where PK_NO = '" + _sqlText(_objSettings, _oFormReleaseModel.PK_FORM_RELEASE) + "' ";

                        if (_objSettings._oConnectionType.ConnectionType == "SqlServer")
                        {
                            sqlCommand.CommandText = s;
                            sqlCommand.ExecuteNonQuery();

                            s = "select C_NO from " + TableName + " where PK_NO ='" + _sqlText(_objSettings, _oFormReleaseModel.PK_FORM_RELEASE) + "'";
                            sqlCommand.CommandText = s;
                            // The value read back is the new number after the increment;
                            // _attemptConvertInt turns the scalar into an int.
                            _no = LIB.Library.NumberUtils._attemptConvertInt(sqlCommand.ExecuteScalar());
                        }
                        else
                        {
                            mySqlCommand.CommandText = s;
                            mySqlCommand.ExecuteNonQuery();

                            s = "select C_NO from " + TableName + " where PK_NO ='" + _sqlText(_objSettings, _oFormReleaseModel.PK_FORM_RELEASE) + "'";
                            mySqlCommand.CommandText = s;
                            _no = LIB.Library.NumberUtils._attemptConvertInt(mySqlCommand.ExecuteScalar());
                        }

                        // The range check comes after the increment. With C_FROM_NUMBER 1 and
                        // C_TO_NUMBER 100, a counter at 99 yields 100 and passes, while a counter
                        // at 100 yields 101, and the rollback undoes the increment.
                        if (_no <= _oFormReleaseModel.C_TO_NUMBER)
                        {
                            if (_no >= _oFormReleaseModel.C_FROM_NUMBER)
                            {
                                // With _isCommit false the caller owns the commit; a success
                                // leaves the increment pending in the caller's transaction.
                                if (_isCommit)
                                {
                                    if (_objSettings._oConnectionType.ConnectionType == "SqlServer")
                                        sqlTran.Commit();
                                    else
                                        mySqlTran.Commit();
                                }
                                return _no;
                            }
                            else
                            {
                                if (_objSettings._oConnectionType.ConnectionType == "SqlServer")
                                    sqlTran.Rollback();
                                else
                                    mySqlTran.Rollback();

                                _laySoHoaDon = "Số hóa đơn không thuộc dải số đăng ký !";

                                return 0;
                            }
                        }
                        else
                        {
                            if (_objSettings._oConnectionType.ConnectionType == "SqlServer")
                                sqlTran.Rollback();
                            else
                                mySqlTran.Rollback();

                            _laySoHoaDon = "Mẫu hóa đơn này đã hết số !";
                            return 0;
                        }
                    }
                    catch
                    {
                        try
                        {
                            if (_objSettings._oConnectionType.ConnectionType == "SqlServer")
                                sqlTran.Rollback();
                            else
                                mySqlTran.Rollback();
                            _laySoHoaDon = "Không lấy được số hóa đơn !";
                            return 0;
                        }
                        catch (Exception ex)
                        {
                            _laySoHoaDon = "Không lấy được số hóa đơn !\r\n" + ex.Message;
                            return 0;
                        }
                    }
                }
                else
                {
                    // A missing form type also rolls back the caller's transaction, so work the
                    // caller did earlier in it is discarded.
                    _laySoHoaDon = "Mẫu hóa đơn không tồn tại !";
                    if (_objSettings._oConnectionType.ConnectionType == "SqlServer")
                        sqlTran.Rollback();
                    else
                        mySqlTran.Rollback();
                }
                return 0;
            }
            catch
            {
                _laySoHoaDon = "Không lấy được số hóa đơn !";
                return 0;
            }
        }

        /// <summary>
        /// Issues the next number for a form release and saves the invoice, its goods lines, status
        /// changes to a linked invoice, usage counters, an audit record and an optional sync
        /// record, all in one vTransaction. On success it returns the number and sets xmlDoc, and
        /// sets _idSyn when a sync record is written. Each failure path rolls back and returns 0
        /// with a message in _laySoHoaDon. A caller that passes its own transaction must commit it;
        /// this method commits only a transaction it created.
        /// </summary>
        public static int _getNoInvoiceAndCreateInv(LIB.Library.objSettings _objSettings, FormReleaseModel _oFormReleaseModel, InvoiceModel _obj,
            UnitModel _objUnitModel, ServicePackageModel _oServicePackageModel, ref string _laySoHoaDon, bool IsAutoExport,
            bool IsUpdate, ref string _idSyn, ref XmlDocument xmlDoc, bool _checkTonTai, LIB.Library.vTransaction _vTransacsion)
        {
            // IsCloseConnect is true only when the caller supplied the transaction, and then the
            // commit near the end is skipped. Rollbacks on failure happen in both cases.
            bool IsCloseConnect = true;
            if (_vTransacsion == null)
            {
                IsCloseConnect = false;
                _vTransacsion = new LIB.Library.vTransaction(_objSettings);
            }
            try
            {
                int C_NO = 0;
                // The invoice table is picked by comparing with "MySqlServer", while the counter
                // and form-release tables below compare with "SqlServer"; the two tests agree only
                // for those two connection types.
                string _tableName = _objSettings._oConnectionType.ConnectionType == "MySqlServer" ? "mysql_t_ihd_invoice" : "mssql_t_ihd_invoice";
                FormTypeModel _oFormTypeModel = FormTypeModel._loadDataByTPPH(_objSettings, _oFormReleaseModel);

                if (_oFormTypeModel != null)
                {
                    // When the form type has no display name, it is filled from the template list
                    // entry whose C_CODE matches C_INVOICE_TYPE, or set to empty when none
                    // matches.
                    if (LIB.Library.vString._getValueToString(_oFormTypeModel.InvoiceTypeName) == "")
                    {
                        objGennerateSelectBox oBoxI = LIB.Library.vSelectBox._loadMauHDTemplace(_objSettings).Where(p => LIB.Library.vString._getValueToString(p.C_CODE) == LIB.Library.vString._getValueToString(_oFormTypeModel.C_INVOICE_TYPE)).FirstOrDefault();
                        _oFormTypeModel.InvoiceTypeName = oBoxI != null ? oBoxI.C_NAME : "";
                    }

                    #region Tạo Xml
                    List<InvoiceModel> lstInv = new List<InvoiceModel>();
                    InvoiceModel objInvoiceOrigOrReplace = new InvoiceModel();
                    lstInv.Add(_obj);
                    // Only an invoice whose status is not HD_GOC loads its linked invoice by
                    // FK_ORIGINAL_INVOICE_ID. For HD_GOC the linked invoice stays an empty new
                    // InvoiceModel, which the status update further down skips because its
                    // PK_INVOICE is empty.
                    if (LIB.Library.vString._getValueToString(_obj.C_PROCESS_INVOICE_STATUS) != "HD_GOC")
                        objInvoiceOrigOrReplace = InvoiceModel._getInvoiceById(_objSettings, _obj.FK_ORIGINAL_INVOICE_ID);

                    // The XML is built before any number is drawn, so an invalid document stops
                    // the call without touching the counter.
                    xmlDoc = InvoiceModel._createInvoiceXml(_objSettings, lstInv, objInvoiceOrigOrReplace, _obj._lstSanPham, _objUnitModel, _oFormTypeModel);
                    // IsValidXml is passed the base64-encoded form of the document, not the raw
                    // XML text.
                    string xml = LIB.Library.Security._base64Encode(xmlDoc.InnerXml);
                    IXVILIA.LIB.Library.Xml _xml = new IXVILIA.LIB.Library.Xml();
                    string PathXsd;
                    string pathXml = "http://laphoadon.gdt.gov.vn/2014/09/invoicexml/v1";
                    // The schema file hoadon1.xsd is looked up under PathFileXml when that is set,
                    // else under Publib.PathXMLDataList.
                    PathXsd = LIB.Library.vString._getValueToString(_objSettings.PathFileXml) == "" ? LIB.Library.Publib.PathXMLDataList + "hoadon1.xsd" : LIB.Library.vString._getValueToString(_objSettings.PathFileXml) + "hoadon1.xsd";
                    // Validation is skipped when the schema file does not exist or the invoice
                    // type is 08HSPT.
                    if (System.IO.File.Exists(PathXsd) && LIB.Library.vString._getValueToString(_oFormTypeModel.C_INVOICE_TYPE) != "08HSPT")
                    {
                        if (!_xml.IsValidXml(xml, PathXsd, pathXml))
                        {
                            _idSyn = "";
                            xmlDoc = null;
                            // The PM_VALID_XML prefix separates schema failures from the other
                            // messages; the validator's own text follows on the next line.
                            _laySoHoaDon = "PM_VALID_XML\r\n" + _xml._messageValidXml;
                            _vTransacsion._rollBack();
                            return 0;
                        }
                    }
                    #endregion

                    // An empty PK_FORM_RELEASE is replaced by a new Guid for the suppress lookup,
                    // so no empty key is used.
                    string _pkTBPH = LIB.Library.vString._getValueToString(_oFormReleaseModel.PK_FORM_RELEASE).Length > 0 ? LIB.Library.vString._getValueToString(_oFormReleaseModel.PK_FORM_RELEASE) : Guid.NewGuid().ToString();
                    List<ProcessSuppressModel> _lstProcessSuppress = ProcessSuppressModel._loadDataByTBPH(_objSettings, _pkTBPH);

                    // Any HUY_TOAN_BO record for the release stops issuing with the
                    // range-exhausted message, before the counter is incremented.
                    ProcessSuppressModel _mProcessSuppress = _lstProcessSuppress.Where(p => p.C_TYPE == "HUY_TOAN_BO").FirstOrDefault();
                    if (_mProcessSuppress != null)
                    {
                        _laySoHoaDon = "Mẫu hóa đơn này đã hết số !";
                        _vTransacsion._rollBack();
                        return 0;
                    }

                    int[] newSoHuyLe = { };

                    if (_lstProcessSuppress.Count > 0)
                    {
                        // C_SUPPRESS_NUMBER values are semicolon lists merged into one sorted set.
                        // Example: "3;5" and "5;8" join to "3;5;5;8" and become [3, 5, 8]. A
                        // non-numeric entry makes int.Parse throw, and the outer catch rolls back.
                        string[] strSoHuyLe = string.Join(";", _lstProcessSuppress.Select(p => p.C_SUPPRESS_NUMBER).ToArray()).Split(';');
                        strSoHuyLe = strSoHuyLe.Where(p => LIB.Library.vString._getValueToString(p) != "").Distinct().ToArray();
                        newSoHuyLe = Array.ConvertAll<string, int>(strSoHuyLe, s => int.Parse(s));
                        newSoHuyLe = newSoHuyLe.OrderBy(i => i).ToArray();
                    }

                    string GetNo = "";
                    if (_objSettings._oConnectionType.ConnectionType == "SqlServer")
                        GetNo = "mssql_t_ihd_get_no_invoice";
                    else
                        GetNo = "mysql_t_ihd_get_no_invoice";

                    try
                    {
                        string str_insert = "";
                        // _checkTonTai turns on two duplicate checks. The self-assigning update
                        // changes no data, but inside the transaction it takes the invoice row's
                        // lock before its C_INVOICE_NUMBER is read.
                        if (_checkTonTai)
                        {
                            str_insert = "update " + _tableName + "";
                            str_insert += " set PK_INVOICE= PK_INVOICE";
                            str_insert += " where PK_INVOICE= '" + _sqlText(_objSettings, _obj.PK_INVOICE) + "'";
                            _vTransacsion._executeNonQuery(str_insert);

                            str_insert = "select C_INVOICE_NUMBER from " + _tableName + " where PK_INVOICE ='" + _sqlText(_objSettings, _obj.PK_INVOICE) + "'";
                            int _cNumber = LIB.Library.NumberUtils._attemptConvertInt(_vTransacsion._executeScalar(str_insert));
                            // An invoice that already carries a positive number is not numbered
                            // again.
                            if (_cNumber > 0)
                            {
                                _idSyn = "";
                                _vTransacsion._rollBack();
                                _laySoHoaDon = "Số hóa đơn đã tồn tại !";
                                return 0;
                            }
                        }
                        str_insert = "update " + GetNo + " set ";
                        str_insert += "C_NO = C_NO +1,";
                        if (_objSettings._oConnectionType.ConnectionType == "SqlServer")
                            str_insert += " C_DATE_UPDATE = GETDATE() ";
                        else
                            str_insert += " C_DATE_UPDATE = NOW() ";
                        str_insert += " where PK_NO = '" + _sqlText(_objSettings, _oFormReleaseModel.PK_FORM_RELEASE) + "' ";
                        // The increment statement is kept so the loop below can reuse it.
                        string str_nextNo = str_insert;
                        _vTransacsion._executeNonQuery(str_insert);

                        str_insert = "select C_NO from " + GetNo + " where PK_NO ='" + _sqlText(_objSettings, _oFormReleaseModel.PK_FORM_RELEASE) + "'";
                        C_NO = LIB.Library.NumberUtils._attemptConvertInt(_vTransacsion._executeScalar(str_insert));
                        // Suppressed numbers are skipped by incrementing again until the counter
                        // lands outside the set. Example: a counter at 2 with suppressed [3, 5, 8]
                        // goes to 3, then 4, and 4 is issued. Skipped numbers stay consumed in the
                        // counter.
                        while (newSoHuyLe.Contains(C_NO))
                        {
                            _vTransacsion._executeNonQuery(str_nextNo);
                            C_NO = LIB.Library.NumberUtils._attemptConvertInt(_vTransacsion._executeScalar(str_insert));
                        }

                        // The range check follows the skip loop, so skipping past C_TO_NUMBER
                        // gives the exhausted message, and the rollback undoes every increment.
                        if (C_NO <= _oFormReleaseModel.C_TO_NUMBER)
                        {
                            if (C_NO >= _oFormReleaseModel.C_FROM_NUMBER)
                            {

                                string _tableProcess = _objSettings._oConnectionType.ConnectionType == "MySqlServer" ? "mysql_t_process" : "mssql_t_process";

                                // A second duplicate check: another invoice on the same release
                                // already holding this number aborts the call. The
                                // C_INVOICE_NUMBER > 0 condition keeps unnumbered rows from
                                // matching.
                                if (_checkTonTai)
                                {
                                    str_insert = "select C_INVOICE_NUMBER from " + _tableName;
                                    str_insert += " where C_INVOICE_NUMBER =" + C_NO + " and FK_FORM_RELEASE = '" + _sqlText(_objSettings, _oFormReleaseModel.PK_FORM_RELEASE) + "' and C_INVOICE_NUMBER >0";
                                    int _cNumber = LIB.Library.NumberUtils._attemptConvertInt(_vTransacsion._executeScalar(str_insert));
                                    if (_cNumber > 0)
                                    {
                                        _idSyn = "";
                                        _vTransacsion._rollBack();
                                        _laySoHoaDon = "Số hóa đơn đã tồn tại !";
                                        return 0;
                                    }
                                }

                                // Both number fields are set before _queryCreateInvoice builds the
                                // insert, so the saved row contains the new number.
                                _obj.C_INVOICE_NUMBER = C_NO;
                                _obj.C_INVOICE_NUMBER_TEMPT = C_NO;
                                #region Insert Invoice
                                // An update deletes the invoice row with its goods and sync rows,
                                // then reinserts them through the same path as a new invoice.
                                if (IsUpdate)
                                {
                                    string _tableGoodInv = _objSettings._oConnectionType.ConnectionType == "MySqlServer" ? "mysql_t_ihd_goods_relate_invoice" : "mssql_t_ihd_goods_relate_invoice";
                                    string _tableSyn = _objSettings._oConnectionType.ConnectionType == "MySqlServer" ? "mysql_t_ihd_syn_invoice" : "mssql_t_ihd_syn_invoice";

                                    str_insert = "Delete from " + _tableName + " where PK_INVOICE ='" + _sqlText(_objSettings, _obj.PK_INVOICE) + "'";
                                    _vTransacsion._executeNonQuery(str_insert);

                                    str_insert = "Delete from " + _tableGoodInv + " where FK_INVOICE ='" + _sqlText(_objSettings, _obj.PK_INVOICE) + "'";
                                    _vTransacsion._executeNonQuery(str_insert);

                                    str_insert = "Delete from " + _tableSyn + " where FK_INVOICE ='" + _sqlText(_objSettings, _obj.PK_INVOICE) + "'";
                                    _vTransacsion._executeNonQuery(str_insert);
                                }

                                // A missing creation date falls back to the invoice date.
                                if (!_obj.C_CREATE_DATE.HasValue)
                                    _obj.C_CREATE_DATE = _obj.C_INVOICE_DATE;

                                str_insert = InvoiceModel._queryCreateInvoice(_objSettings, _obj, false);
                                _vTransacsion._executeNonQuery(str_insert);

                                if (_obj._lstSanPham != null)
                                {
                                    // Each goods line gets a new key and is linked to this
                                    // invoice, so a reinsert after the deletes above does not
                                    // collide with old keys.
                                    foreach (GoodsRelateInvoiceModel _objQuery in _obj._lstSanPham)
                                    {
                                        _objQuery.PK_GOODS_RELATE_INVOICE = Guid.NewGuid().ToString();
                                        _objQuery.FK_INVOICE = _obj.PK_INVOICE;

                                        str_insert = GoodsRelateInvoiceModel._queryCreate(_objSettings, _objQuery, false);
                                        _vTransacsion._executeNonQuery(str_insert);
                                    }
                                }

                                if (objInvoiceOrigOrReplace != null)
                                {
                                    // An adjusting (HD_DIEU_CHINH) or replacing (HD_THAY_THE)
                                    // invoice marks its linked invoice as HD_BI_DIEU_CHINH or
                                    // HD_BI_THAY_THE. Both the link key and the loaded invoice's
                                    // key must be non-empty.
                                    if ((LIB.Library.vString._getValueToString(_obj.C_PROCESS_INVOICE_STATUS) == "HD_DIEU_CHINH" || LIB.Library.vString._getValueToString(_obj.C_PROCESS_INVOICE_STATUS) == "HD_THAY_THE")
                                        && LIB.Library.vString._getValueToString(_obj.FK_ORIGINAL_INVOICE_ID) != "" && LIB.Library.vString._getValueToString(objInvoiceOrigOrReplace.PK_INVOICE) != "")
                                    {
                                        string _status = "";
                                        if (LIB.Library.vString._getValueToString(_obj.C_PROCESS_INVOICE_STATUS) == "HD_DIEU_CHINH")
                                            _status = "HD_BI_DIEU_CHINH";
                                        if (LIB.Library.vString._getValueToString(_obj.C_PROCESS_INVOICE_STATUS) == "HD_THAY_THE")
                                            _status = "HD_BI_THAY_THE";

                                        str_insert = "update " + _tableName;
                                        str_insert += " set C_PROCESS_INVOICE_STATUS = '" + _status + "'";
                                        str_insert += " where PK_INVOICE ='" + _sqlText(_objSettings, objInvoiceOrigOrReplace.PK_INVOICE) + "'";
                                        _vTransacsion._executeNonQuery(str_insert);
                                    }
                                }

                                string _tableRelease = "";
                                if (_objSettings._oConnectionType.ConnectionType == "SqlServer")
                                    _tableRelease = "mssql_t_ihd_form_release";
                                else
                                    _tableRelease = "mysql_t_ihd_form_release";

                                str_insert = "update " + _tableRelease;
                                // The release's used-count goes up by one for each number issued
                                // here; a rollback undoes it together with the counter.
                                str_insert += " set C_NUMBER_INVOICE_USED = C_NUMBER_INVOICE_USED + 1";
                                str_insert += " where PK_FORM_RELEASE ='" + _sqlText(_objSettings, _oFormReleaseModel.PK_FORM_RELEASE) + "'";
                                _vTransacsion._executeNonQuery(str_insert);

                                // 08HSPT invoices do not count against the service package usage.
                                if (_oFormTypeModel.C_INVOICE_TYPE != "08HSPT")
                                {
                                    string _tableServicePack = "";
                                    if (_objSettings._oConnectionType.ConnectionType == "SqlServer")
                                        _tableServicePack = "mssql_t_selvitia_service";
                                    else
                                        _tableServicePack = "mysql_t_selvitia_service";

                                    str_insert = "update " + _tableServicePack;
                                    // A self-assigning update takes the service row's lock before
                                    // its usage value is read and rewritten, in the same way as
                                    // the invoice row above.
                                    str_insert += " set C_NUMBER_INVOICE_USE = C_NUMBER_INVOICE_USE";
                                    str_insert += " where PK_IVAN_SERVICE ='" + _sqlText(_objSettings, _oServicePackageModel.PK_IVAN_SERVICE) + "'";
                                    _vTransacsion._executeNonQuery(str_insert);

                                    str_insert = "select C_NUMBER_INVOICE_USE from " + _tableServicePack + " where PK_IVAN_SERVICE ='" + _sqlText(_objSettings, _oServicePackageModel.PK_IVAN_SERVICE) + "'";
                                    string C_NUMBER_INVOICE_USE = LIB.Library.vString._getValueToString(_vTransacsion._executeScalar(str_insert));

                                    if (C_NUMBER_INVOICE_USE != "")
                                    {
                                        // The usage value is base64 of "name~count". Example:
                                        // "user~41" is rewritten as "user~42" and encoded again. A
                                        // decoded value without a ~ is left unchanged.
                                        List<string> _parames = LIB.Library.Security._base64Decode(C_NUMBER_INVOICE_USE).Split(new char[] { '~' }).ToList();
                                        if (_parames.Count > 1)
                                        {
                                            C_NUMBER_INVOICE_USE = _parames[0] + "~" + (LIB.Library.NumberUtils._attemptConvertInt(_parames[1]) + 1);
                                            C_NUMBER_INVOICE_USE = LIB.Library.Security._base64Encode(C_NUMBER_INVOICE_USE);

                                            str_insert = "update " + _tableServicePack;
                                            str_insert += " set C_NUMBER_INVOICE_USE = '" + _sqlText(_objSettings, C_NUMBER_INVOICE_USE) + "'";
                                            str_insert += " where PK_IVAN_SERVICE ='" + _sqlText(_objSettings, _oServicePackageModel.PK_IVAN_SERVICE) + "'";
                                            _vTransacsion._executeNonQuery(str_insert);
                                        }
                                    }
                                    else
                                    {
                                        // With no stored usage yet, the count starts at 1 under
                                        // the configured UserName.
                                        C_NUMBER_INVOICE_USE = _objSettings._oServerConfigHoaDon.UserName + "~" + 1;
                                        C_NUMBER_INVOICE_USE = LIB.Library.Security._base64Encode(C_NUMBER_INVOICE_USE);

                                        str_insert = "update " + _tableServicePack;
                                        str_insert += " set C_NUMBER_INVOICE_USE = '" + _sqlText(_objSettings, C_NUMBER_INVOICE_USE) + "'";
                                        str_insert += " where PK_IVAN_SERVICE ='" + _sqlText(_objSettings, _oServicePackageModel.PK_IVAN_SERVICE) + "'";
                                        _vTransacsion._executeNonQuery(str_insert);
                                    }
                                }

                                // The audit row records who took the number and when. Its
                                // description holds the number as formatted by _replaceSoHoaDon,
                                // and the user name is empty when the user is not found.
                                UserModel _objUser = UserModel._loadDataById(_objSettings, _obj.FK_USER);
                                str_insert = "INSERT INTO " + _tableProcess ?? "";
                                str_insert += "(PK_PROCESS";
                                str_insert += ",FK_INVOICE";
                                str_insert += ",FK_USER";
                                str_insert += ",C_DATE";
                                str_insert += ",C_DESCRIPTION";
                                str_insert += ",C_USER_NAME";
                                str_insert += ",FK_ACCOUNT)";
                                str_insert += "VALUES";
                                str_insert += "('" + Guid.NewGuid().ToString() + "'";
                                str_insert += ",'" + _sqlText(_objSettings, _obj.PK_INVOICE) + "'";
                                str_insert += ",'" + _sqlText(_objSettings, _obj.FK_USER) + "'";
                                if (_objSettings._oConnectionType.ConnectionType == "SqlServer")
                                    str_insert += ",GETDATE() ";
                                else
                                    str_insert += ",NOW() ";
                                str_insert += ",N'Lấy số hóa đơn " + InvoiceModel._replaceSoHoaDon(LIB.Library.NumberUtils._attemptConvertInt(_obj.C_INVOICE_NUMBER)) + "'";
                                str_insert += ",'" + _sqlText(_objSettings, _objUser != null ? _objUser.C_NAME : "") + "'";
                                str_insert += ",'" + _sqlText(_objSettings, _objUnitModel.C_USER_NAME) + "')";
                                _vTransacsion._executeNonQuery(str_insert);

                                // With IsSynchronousInvoiceAfter set, a CHUA_DONG_BO sync record
                                // is queued, and its key is returned through _idSyn.
                                if (_objSettings._oSystemPara.IsSynchronousInvoiceAfter)
                                {
                                    _idSyn = Guid.NewGuid().ToString();
                                    InvoiceSynModel _oInvoiceSynModel = new InvoiceSynModel
                                    {
                                        PK_SYNCHRONOUS = _idSyn,
                                        FK_ACCOUNT = _obj.FK_ACCOUNT,
                                        FK_INVOICE = _obj.PK_INVOICE,
                                        C_STATUS = "CHUA_DONG_BO",
                                        C_USER_NAME = _obj.FK_USER,
                                        C_PROCESS_INVOICE_STATUS = "HD_GOC",
                                    };
                                    str_insert = InvoiceSynModel._queryCreateSynInvoice(_objSettings, _oInvoiceSynModel, false);
                                    _vTransacsion._executeNonQuery(str_insert);
                                }
                                // The commit comes after every write, so a failure anywhere above
                                // leaves nothing saved.
                                if (!IsCloseConnect)
                                    _vTransacsion._commit();
                                #endregion
                                return C_NO;
                            }
                            else
                            {
                                // Below the registered start the counter increment is rolled back.
                                _idSyn = "";
                                _vTransacsion._rollBack();
                                _laySoHoaDon = "Số hóa đơn không thuộc dải số đăng ký !";
                                return 0;
                            }
                        }
                        else
                        {
                            _idSyn = "";
                            _vTransacsion._rollBack();
                            _laySoHoaDon = "Mẫu hóa đơn này đã hết số !";
                            return 0;
                        }
                    }
                    catch (Exception ex)
                    {
                        try
                        {
                            _idSyn = "";
                            _vTransacsion._rollBack();
                            _laySoHoaDon = "Không lấy được số hóa đơn !\r\n" + ex.ToString();
                            return 0;
                        }
                        catch (Exception ex1)
                        {
                            _idSyn = "";
                            _laySoHoaDon = "Không lấy được số hóa đơn !\r\n" + ex1.Message;
                            return 0;
                        }
                    }
                }
                else
                {
                    // With no form type nothing has been written, but the transaction is still
                    // rolled back.
                    _laySoHoaDon = "Mẫu hóa đơn không tồn tại !";
                    _vTransacsion._rollBack();
                }
                return 0;
            }
            catch (Exception ex)
            {
                _laySoHoaDon = "Không lấy được số hóa đơn !\r\n" + ex.Message;
                _vTransacsion._rollBack();
                return 0;
            }
        }

        /// <summary>
        /// Sets the shared counter row for a release to the highest invoice number already issued
        /// on it, or to C_FROM_NUMBER - 1 when there is none. The next increment then yields the
        /// following number. Example: C_FROM_NUMBER 1 with no invoices stores 0, so the first issue
        /// is 1; a highest invoice of 57 stores 57, so the next issue is 58. IsUpdate chooses
        /// between inserting the row and overwriting an existing one.
        /// </summary>
        public static bool _createRow(LIB.Library.objSettings _objSettings, FormReleaseModel _oFormReleaseModel, bool IsUpdate)
        {
            string s = "";
            if (_objSettings._oConnectionType.ConnectionType == "SqlServer")
            {
                s = "select max(C_INVOICE_NUMBER) from mssql_t_ihd_invoice where FK_FORM_RELEASE='" + _sqlText(_objSettings, _oFormReleaseModel.PK_FORM_RELEASE) + "'";
                // This max covers only invoices on this form release.
                int _maxNumber = LIB.Library.Db._execDataTimeSync(_objSettings, s);

                if (!IsUpdate)
                {
                    s = "insert into mssql_t_ihd_get_no_invoice";
                    s += " (PK_NO,C_NO,C_CREATE_DATE,C_DATE_UPDATE) values ('";
                    s += _sqlText(_objSettings, _oFormReleaseModel.PK_FORM_RELEASE) + "',";

                    if (_maxNumber > 0)
                        s += _maxNumber + ",";
                    else
                        s += (_oFormReleaseModel.C_FROM_NUMBER - 1) + ",";

                    s += " GETDATE(),";
                    s += " GETDATE())";
                }
                else
                {
                    s = "update mssql_t_ihd_get_no_invoice set ";
                    // The reset follows the same rule as the insert, with 0 meaning no invoices
                    // yet.
                    s += "C_NO = " + (_maxNumber == 0 ? _oFormReleaseModel.C_FROM_NUMBER - 1 : _maxNumber) + ",";
                    s += " C_DATE_UPDATE = GETDATE() ";
                    s += " where PK_NO = '" + _sqlText(_objSettings, _oFormReleaseModel.PK_FORM_RELEASE) + "' ";
                }
            }
            else if (_objSettings._oConnectionType.ConnectionType == "MySqlServer")
            {
                s = "select max(C_INVOICE_NUMBER) from mysql_t_ihd_invoice where FK_FORM_RELEASE='" + _sqlText(_objSettings, _oFormReleaseModel.PK_FORM_RELEASE) + "'";
                int _maxNumber = LIB.Library.Db._execDataTimeSync(_objSettings, s);

                if (!IsUpdate)
                {
                    s = "insert into mysql_t_ihd_get_no_invoice";
                    s += " (PK_NO,C_NO,C_CREATE_DATE,C_DATE_UPDATE) values ('";
                    s += _sqlText(_objSettings, _oFormReleaseModel.PK_FORM_RELEASE) + "',";

                    if (_maxNumber > 0)
                        s += _maxNumber + ",";
                    else
                        s += (_oFormReleaseModel.C_FROM_NUMBER - 1) + ",";

                    s += " NOW(),";
                    s += " NOW())";
                }
                else
                {
                    s = "update mysql_t_ihd_get_no_invoice set ";
                    s += "C_NO = " + (_maxNumber == 0 ? _oFormReleaseModel.C_FROM_NUMBER - 1 : _maxNumber) + ",";
                    s += " C_DATE_UPDATE = NOW() ";
                    s += " where PK_NO = '" + _sqlText(_objSettings, _oFormReleaseModel.PK_FORM_RELEASE) + "' ";
                }
            }

            // Returns _execSqlString's result for the insert or update. With a connection type
            // that is neither value, s is still empty when it is run.
            return LIB.Library.Db._execSqlString(_objSettings, s);
        }
        /// <summary>
        /// Reads the per-form-type row for one invoice key and returns the first match, or null
        /// when the form type or the result table is missing. C_NO must not be null in the row,
        /// since Field&lt;int&gt; throws on DBNull. C_MESSAGE is not mapped and stays null.
        /// </summary>
        public GetNoInvoice _loadNoInvoice(LIB.Library.objSettings _objSettings, FormReleaseModel _oFormReleaseModel, string PkInvoice)
        {
            List<GetNoInvoice> _lstGetNoI = new List<GetNoInvoice>();

            FormTypeModel _oFormTypeModel = FormTypeModel._loadDataByTPPH(_objSettings, _oFormReleaseModel);
            if (_oFormTypeModel != null)
            {
                string tableName = _getTableNo(_objSettings, _oFormTypeModel);
                string s = "select * from " + tableName + " where FK_INVOICE ='" + _sqlText(_objSettings, LIB.Library.vString._getValueToString(PkInvoice)) + "'";
                DataTable dt = LIB.Library.Db._querySqlStringDataSet(_objSettings, s);

                if (dt != null)
                {
                    // Every matching row is mapped, but only the first is returned.
                    _lstGetNoI = dt.AsEnumerable().Select(row => new GetNoInvoice
                    {
                        PK_NO = row.Field<string>("PK_NO"),
                        FK_INVOICE = row.Field<string>("FK_INVOICE"),
                        C_NO = row.Field<int>("C_NO"),
                        C_DATA_IN = row.Field<string>("C_DATA_IN"),
                        C_DATA_OUT = row.Field<string>("C_DATA_OUT"),
                        C_CODE_MESSAGE = row.Field<string>("C_CODE_MESSAGE"),
                        C_CREATE_DATE = row.Field<DateTime?>("C_CREATE_DATE"),
                        C_DATE_UPDATE = row.Field<DateTime?>("C_DATE_UPDATE"),
                    }).ToList();

                    return _lstGetNoI != null ? _lstGetNoI.FirstOrDefault() : null;
                }
            }
            return null;
        }

        /// <summary>
        /// Reads the shared counter row of the release, with its last issued number in C_NO.
        /// Returns null when the form type is not found or no result table comes back.
        /// </summary>
        public static GetNoInvoice _loadNoInvoice(LIB.Library.objSettings _objSettings, FormReleaseModel _oFormReleaseModel)
        {
            FormTypeModel _oFormTypeModel = FormTypeModel._loadDataByTPPH(_objSettings, _oFormReleaseModel);
            if (_oFormTypeModel != null)
            {
                List<GetNoInvoice> _lstGetNoI = new List<GetNoInvoice>();
                string Table = "";
                if (_objSettings._oConnectionType.ConnectionType == "SqlServer")
                    Table = "mssql_t_ihd_get_no_invoice";
                else
                    Table = "mysql_t_ihd_get_no_invoice";

                string s = "select * from " + Table + " where PK_NO ='" + _sqlText(_objSettings, LIB.Library.vString._getValueToString(_oFormReleaseModel.PK_FORM_RELEASE)) + "'";
                DataTable dt = LIB.Library.Db._querySqlStringDataSet(_objSettings, s);

                if (dt != null)
                {
                    _lstGetNoI = dt.AsEnumerable().Select(row => new GetNoInvoice
                    {
                        PK_NO = row.Field<string>("PK_NO"),
                        C_NO = row.Field<int>("C_NO"),
                        C_CREATE_DATE = row.Field<DateTime?>("C_CREATE_DATE"),
                        C_DATE_UPDATE = row.Field<DateTime?>("C_DATE_UPDATE"),
                    }).ToList();

                    return _lstGetNoI != null ? _lstGetNoI.FirstOrDefault() : null;
                }
            }
            return null;
        }

        /// <summary>
        /// Returns the PK_NO values of the given releases that have at least one invoice, as a
        /// quoted comma list such as 'a','b', ready for an IN clause. It returns an empty string
        /// when none match or anything throws.
        /// </summary>
        public static string _getPKNo(LIB.Library.objSettings _objSettings, List<FormReleaseModel> _lstFormReleaseModel)
        {
            try
            {
                DataTable dt = new DataTable();
                List<GetNoInvoice> _lstGetNoI = new List<GetNoInvoice>();

                string _sql = "SELECT A.PK_NO";
                if (_objSettings._oConnectionType.ConnectionType == "MySqlServer")
                {
                    _sql += " FROM mysql_t_ihd_get_no_invoice A";
                    // The inner join to the invoice table drops releases without invoices, and the
                    // GROUP BY gives one row per release.
                    _sql += " INNER  join  mysql_t_ihd_invoice B";
                    _sql += " On A.PK_NO = B.FK_FORM_RELEASE where";
                }
                else if (_objSettings._oConnectionType.ConnectionType == "SqlServer")
                {
                    _sql += " FROM mssql_t_ihd_get_no_invoice A";
                    _sql += " INNER  join  mssql_t_ihd_invoice B";
                    _sql += " On A.PK_NO = B.FK_FORM_RELEASE where";
                }

                // Each key is escaped, then wrapped in single quotes and joined, giving 'k1','k2'.
                // An empty input list produces '' as the only entry.
                string _Array = "'" + string.Join("','", _lstFormReleaseModel.Select(p => _sqlText(_objSettings, p.PK_FORM_RELEASE)).ToArray()) + "'";

                _sql += " A.PK_NO in (" + _Array + ")";
                _sql += " group by A.PK_NO";

                dt = LIB.Library.Db._querySqlStringDataSet(_objSettings, _sql);

                if (dt != null)
                {
                    _lstGetNoI = dt.AsEnumerable().Select(row => new GetNoInvoice
                    {
                        PK_NO = row.Field<string>("PK_NO"),
                    }).ToList();
                }

                string _lstPkNo = "";

                if (_lstGetNoI != null && _lstGetNoI.Count > 0)
                {
                    // The output is re-quoted in the same format so _loadDataNoInvoice can put it
                    // directly into its IN clause.
                    _lstPkNo = "'" + string.Join("','", _lstGetNoI.Select(p => _sqlText(_objSettings, p.PK_NO)).ToArray()) + "'";

                    return _lstPkNo;
                }
            }
            catch { return ""; }

            return "";
        }

        /// <summary>
        /// Finds the counter row among the given releases whose C_NO equals cNo, returning the
        /// first match. _lstPKNo is put into the SQL as is, so it must already be a quoted, escaped
        /// list such as _getPKNo produces. Any exception yields null.
        /// </summary>
        public static GetNoInvoice _loadDataNoInvoice(LIB.Library.objSettings _objSettings, string _lstPKNo, int cNo)
        {
            try
            {
                string Table = "";
                if (_objSettings._oConnectionType.ConnectionType == "SqlServer")
                    Table = "mssql_t_ihd_get_no_invoice";
                else
                    Table = "mysql_t_ihd_get_no_invoice";

                string _sql = "select * from " + Table + " where PK_NO in (" + LIB.Library.vString._getValueToString(_lstPKNo) + ") and C_NO = " + cNo;

                DataTable dt = LIB.Library.Db._querySqlStringDataSet(_objSettings, _sql);
                List<GetNoInvoice> _lstGetNoI = new List<GetNoInvoice>();

                if (dt != null)
                {
                    _lstGetNoI = dt.AsEnumerable().Select(row => new GetNoInvoice
                    {
                        PK_NO = row.Field<string>("PK_NO"),
                        C_NO = row.Field<int>("C_NO"),
                        C_CREATE_DATE = row.Field<DateTime?>("C_CREATE_DATE"),
                        C_DATE_UPDATE = row.Field<DateTime?>("C_DATE_UPDATE"),
                    }).ToList();

                    return _lstGetNoI != null ? _lstGetNoI.FirstOrDefault() : null;
                }
            }
            catch { return null; }

            return null;
        }

        /// <summary>
        /// Returns the highest counter value among the given releases that have invoices. MAX
        /// always returns one row; when no release matches, that row holds DBNull, Field&lt;int&gt;
        /// throws, and the catch returns 0.
        /// </summary>
        public static int _getCNo(LIB.Library.objSettings _objSettings, List<FormReleaseModel> _lstFormReleaseModel)
        {
            try
            {
                DataTable dt = new DataTable();
                List<GetNoInvoice> _lstGetNoI = new List<GetNoInvoice>();

                string _sql = "SELECT MAX(A.C_NO) AS MaxC_NO";
                if (_objSettings._oConnectionType.ConnectionType == "MySqlServer")
                {
                    _sql += " FROM mysql_t_ihd_get_no_invoice A";
                    _sql += " INNER  join  mysql_t_ihd_invoice B";
                    _sql += " On A.PK_NO = B.FK_FORM_RELEASE where";
                }
                else if (_objSettings._oConnectionType.ConnectionType == "SqlServer")
                {
                    _sql += " FROM mssql_t_ihd_get_no_invoice A";
                    _sql += " INNER  join  mssql_t_ihd_invoice B";
                    _sql += " On A.PK_NO = B.FK_FORM_RELEASE where";
                }

                string _Array = "'" + string.Join("','", _lstFormReleaseModel.Select(p => _sqlText(_objSettings, p.PK_FORM_RELEASE)).ToArray()) + "'";

                _sql += " A.PK_NO in (" + _Array + ")";

                dt = LIB.Library.Db._querySqlStringDataSet(_objSettings, _sql);

                if (dt != null)
                {
                    _lstGetNoI = dt.AsEnumerable().Select(row => new GetNoInvoice
                    {
                        C_NO = row.Field<int>("MaxC_NO"),
                    }).ToList();
                }

                int _Number = 0;

                if (_lstGetNoI != null && _lstGetNoI.Count > 0)
                {
                    _Number = _lstGetNoI[0].C_NO;
                    return _Number;
                }
            }
            catch { return 0; }

            return 0;
        }

        /// <summary>
        /// Builds the per-form-type table name from the engine prefix, C_NUMBER_FORM and C_SYMBOL,
        /// with slashes replaced by underscores and the result lower-cased. Example: form "AB/12"
        /// and symbol "XY/3" on SQL Server give mssql_t_ihd_no_invoice_ab_12_xy_3. Returns "" if
        /// anything throws, for instance when the form type is null.
        /// </summary>
        public static string _getTableNo(LIB.Library.objSettings _objSettings, FormTypeModel _oFormTypeModel)
        {
            try
            {
                string TableName = "";
                if (_objSettings._oConnectionType.ConnectionType == "SqlServer")
                    TableName = "mssql_t_ihd_no_invoice_";
                else
                    TableName = "mysql_t_ihd_no_invoice_";

                TableName += LIB.Library.vString._getValueToString(_oFormTypeModel.C_NUMBER_FORM).Replace("/", "_");
                TableName += "_" + LIB.Library.vString._getValueToString(_oFormTypeModel.C_SYMBOL).Replace("/", "_");
                TableName = TableName.ToLower();

                return TableName;
            }
            catch { return ""; }
        }

        /// <summary>
        /// Escapes a value for a single-quoted SQL literal. Null and empty both become "". SQL
        /// Server doubles each single quote; any other connection type goes through
        /// MySqlHelper.EscapeString. The caller supplies the surrounding quotes.
        /// </summary>
        private static string _sqlText(LIB.Library.objSettings _objSettings, string value)
        {
            if (string.IsNullOrEmpty(value))
                return value ?? "";
            if (_objSettings._oConnectionType.ConnectionType == "SqlServer")
                return value.Replace("'", "''");
            return MySqlHelper.EscapeString(value);
        }

        /// <summary>
        /// Treats a successful select on the per-form-type table as proof that it exists. As a side
        /// effect it sets IsMultipleLocationsExport on the shared settings the first time a table
        /// is found, and it never clears that flag.
        /// </summary>
        public static bool _checkExitTable(LIB.Library.objSettings _objSettings, FormTypeModel _oFormTypeModel)
        {
            try
            {
                string TableName = _getTableNo(_objSettings, _oFormTypeModel);
                string s = "select * from " + TableName;

                bool _exit = LIB.Library.Db._execSqlString(_objSettings, s);
                if(_exit && !_objSettings._oSystemPara.IsMultipleLocationsExport && _oFormTypeModel != null)
                {
                    _objSettings._oSystemPara.IsMultipleLocationsExport = true;
                }

                return _exit;
            }
            catch { return false; }
        }

        /// <summary>
        /// Writes the response code, message and output data to the per-form-type row whose PK_NO
        /// matches, and stamps C_DATE_UPDATE. A non-empty message or output is base64-encoded;
        /// empty or null values become empty strings. Returns the result of _execSqlString, or
        /// false on an exception.
        /// </summary>
        public static bool _update(LIB.Library.objSettings _objSettings, FormTypeModel _oFormTypeModel, GetNoInvoice _oGetNoInvoice)
        {
            try
            {
                bool _update = false;

                string TableName = _getTableNo(_objSettings, _oFormTypeModel);
                string s = "update " + TableName;
                s += " set  C_CODE_MESSAGE ='" + _sqlText(_objSettings, LIB.Library.vString._getValueToString(_oGetNoInvoice.C_CODE_MESSAGE)) + "',";

                if (LIB.Library.vString._getValueToString(_oGetNoInvoice.C_MESSAGE) != "")
                    s += " C_MESSAGE ='" + LIB.Library.Security._base64Encode(LIB.Library.vString._getValueToString(_oGetNoInvoice.C_MESSAGE)) + "',";
                else
                    s += " C_MESSAGE ='" + _sqlText(_objSettings, LIB.Library.vString._getValueToString(_oGetNoInvoice.C_MESSAGE)) + "',";

                if (LIB.Library.vString._getValueToString(_oGetNoInvoice.C_DATA_OUT) != "")
                    s += " C_DATA_OUT ='" + LIB.Library.Security._base64Encode(LIB.Library.vString._getValueToString(_oGetNoInvoice.C_DATA_OUT)) + "',";
                else
                    s += " C_DATA_OUT ='" + _sqlText(_objSettings, LIB.Library.vString._getValueToString(_oGetNoInvoice.C_DATA_OUT)) + "',";

                if (_objSettings._oConnectionType.ConnectionType == "SqlServer")
                    s += " C_DATE_UPDATE = GETDATE()";
                else
                    s += " C_DATE_UPDATE = NOW()";

                s += " where PK_NO = '" + _sqlText(_objSettings, LIB.Library.vString._getValueToString(_oGetNoInvoice.PK_NO)) + "'";

                _update = LIB.Library.Db._execSqlString(_objSettings, s);

                return _update;
            }
            catch { return false; }
        }

        /// <summary>
        /// Returns true when the per-form-type table has a row with this invoice key and a
        /// non-empty PK_NO. Any exception, such as an unresolved table name, yields false.
        /// </summary>
        public static bool _checkExitInvoice(LIB.Library.objSettings _objSettings, FormTypeModel _oFormTypeModel, string idInvoice)
        {
            try
            {
                string TableName = _getTableNo(_objSettings, _oFormTypeModel);

                string s = "select PK_NO from " + TableName + " where FK_INVOICE ='" + _sqlText(_objSettings, idInvoice) + "'";
                string PK_NO = LIB.Library.Db._querySqlString(_objSettings, s);
                bool _exit = LIB.Library.vString._getValueToString(PK_NO) != "" ? true : false;

                return _exit;
            }
            catch { return false; }
        }
    }
}
