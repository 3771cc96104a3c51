/*
 * Maintains invoice rows in either a MySQL or a SQL Server schema, choosing mysql_ or mssql_ table
 * names from the connection type on each call. Deletion and gateway submission run their SQL
 * through a vTransaction, and _sendInvoice can join a transaction the caller already holds instead
 * of owning one. Invoice ids placed into SQL text pass through _escapeSqlValue first.
 * _updateTBPH_SoHDSuDung lowers the used-invoice counters on the form release and on the active
 * service package. Buyer receipt statuses are fetched from the gateway in pages of 100, written
 * onto the in-memory models and logged as process entries, with progress shown on a splash screen.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using DevExpress.XtraSplashScreen;
using IXVILIA.LIB.API.Input;
using IXVILIA.LIB.API.Output;
using IXVILIA.LIB.Category;
using IXVILIA.LIB.Database.MySql;
using IXVILIA.LIB.Library;
using IXVILIA.LIB.Message;
using Newtonsoft.Json;

namespace IXVILIA.LIB.Model
{
    public partial class InvoiceModel : mysql_t_ihd_invoice, ICloneable
    {
        /// <summary>
        /// Sets C_SWITCH_STATUS to an empty string on every row of the table named by _table,
        /// because the statement has no where clause; the name is concatenated as given. Returns
        /// what Db._execSqlString reports, or false after showing the error if it throws.
        /// </summary>
        public static bool _updateStatusConvert(objSettings _objSettings, string _table)
        {
            try
            {
                string _sql = "update " + _table;
                _sql += " set C_SWITCH_STATUS =''";
                return Db._execSqlString(_objSettings, _sql);
            }
            catch (Exception exception)
            {
                Publib._showError(exception);
                return false;
            }
        }


        #region Hàm xóa dữ liệu
        /// <summary>
        /// Deletes the invoices whose ids are in _strID, a semicolon-separated list from which
        /// blank entries are dropped, so "a;;b;" gives a and b. All statements run in one
        /// transaction. If any id already has a nonzero invoice number, _message_error is set, the
        /// rows deleted earlier in the loop are rolled back and false is returned. Any exception
        /// puts its full text in _message_error and also rolls back.
        /// </summary>
        public static bool _deletes(objSettings _objSettings, string _strID,ref string _message_error)
        {
            var _bResult = false;
            var _vTransaction = new vTransaction(_objSettings);
            try
            {
                var _sql = "";
                var _table_invoice = _objSettings._oConnectionType.ConnectionType == "MySqlServer" ? "mysql_t_ihd_invoice" : "mssql_t_ihd_invoice";
                var _table_goods_relate_invoice = _objSettings._oConnectionType.ConnectionType == "MySqlServer" ? "mysql_t_ihd_goods_relate_invoice" : "mssql_t_ihd_goods_relate_invoice";
                var _table_process = _objSettings._oConnectionType.ConnectionType == "MySqlServer" ? "mysql_t_process" : "mssql_t_process";
                var _table_invoice_file = _objSettings._oConnectionType.ConnectionType == "MySqlServer" ? "mysql_t_ihd_invoice_file" : "mssql_t_ihd_invoice_file";
                var _lstId = _strID.Split(';').ToList();
                _lstId = _lstId.Where(p => vString._getValueToString(p) != "").ToList();
                var _lstFileId = new List<string>();
                foreach (var s in _lstId)
                {
                    var _id = _escapeSqlValue(_objSettings, s);
                    // Writes the row to itself so the transaction holds a write lock on it before
                    // the invoice number is read and the row is removed.
                    _sql = "update " + _table_invoice + " set PK_INVOICE = PK_INVOICE where PK_INVOICE= '" + _id + "'";
                    _vTransaction._executeNonQuery(_sql);

                    _sql = "select C_INVOICE_NUMBER from " + _table_invoice + " where PK_INVOICE = '" + _id + "'";
                    // Zero here means the invoice was never given a number. Any other value stops
                    // the whole batch.
                    var _intInvoiceNumber = NumberUtils._attemptConvertInt(_vTransaction._executeScalar(_sql));
                    if (_intInvoiceNumber == 0)
                    {
                        // Child rows go with the invoice: goods lines, process entries and
                        // attached file rows.
                        _sql = "Delete from " + _table_goods_relate_invoice + " where FK_INVOICE in('"+ _id + "')";
                        _vTransaction._executeNonQuery(_sql);

                        _sql = "Delete from " + _table_invoice + " where PK_INVOICE in('" + _id + "')";
                        _vTransaction._executeNonQuery(_sql);

                        _sql = "Delete from " + _table_process + " where FK_INVOICE in('" + _id + "')";
                        _vTransaction._executeNonQuery(_sql);

                        _lstFileId.Add(_id);
                    }
                    else
                    {

                        _message_error = "Hóa đơn đã xuất không thể xóa.";
                        _vTransaction._rollBack();
                        return false;
                    }
                }
                _vTransaction._commit();
                foreach (var _fileId in _lstFileId)
                    Db._execDBFileSqlString(_objSettings, "Delete from " + _table_invoice_file + " where FK_INVOICE in('" + _fileId + "')");
                _bResult = true;
            }
            catch (Exception _exception)
            {
                _message_error = _exception.ToString();
                _vTransaction._rollBack();
                _bResult = false;
            }
            return _bResult;
        }
        #endregion

        #region Cập nhật số hóa đơn dùng từ mẫu ký hiệu
        /// <summary>
        /// Lowers by one the used-invoice count on the invoice's form release and on the first
        /// service package in DA_KICH_HOAT status loaded for _oUnitModel and _dte. The return value
        /// is the result of the last update attempted, so when a package is found its result
        /// replaces the form release result. With a null _obj, or when neither record is found, it
        /// is false.
        /// </summary>
        public static bool _updateTBPH_SoHDSuDung(objSettings _objSettings, UnitModel _oUnitModel, DateTime _dte, InvoiceModel _obj)
        {
            bool _bResult = false;
            if (_obj != null)
            {
                var _formRelease = FormReleaseModel._loadDataById(_objSettings,_obj.FK_FORM_RELEASE);
                if (_formRelease != null)
                {
                    _formRelease.C_NUMBER_INVOICE_USED = _formRelease.C_NUMBER_INVOICE_USED - 1;
                    _bResult = FormReleaseModel._update(_objSettings, _formRelease, true);
                }
                var _objServicePackageModel = ServicePackageModel._loadData(_objSettings, _oUnitModel, _dte).Where(p => p.C_STATUS == "DA_KICH_HOAT")
                    .FirstOrDefault();
                if (_objServicePackageModel != null)
                {
                    // The count is stored as text, so it is parsed as a decimal, lowered and
                    // written back; "15" becomes "14".
                    _objServicePackageModel.C_NUMBER_INVOICE_USE = (NumberUtils._attemptConvertDecimal(_objServicePackageModel.C_NUMBER_INVOICE_USE) - 1).ToString();
                    _bResult = ServicePackageModel._update(_objSettings, _objServicePackageModel, _oUnitModel, true);
                }
            }
            return _bResult;
        }
        #endregion

        /// <summary>
        /// Numbers the invoices 1, 2, 3 and so on in list order into C_ORDER. The copied list holds
        /// the same InvoiceModel objects, so the numbering is visible through the original list
        /// that is returned.
        /// </summary>
        public static List<InvoiceModel> _orderData(List<InvoiceModel> _lst)
        {
            var _intOrder = 0;
            var _lstUpdate = _lst.Select(itemUpdate => itemUpdate).ToList();
            _lstUpdate.ForEach(p => p.C_ORDER = ++_intOrder);
            return _lst;
        }

        #region Thêm số 0 vào hóa đơn chưa đủ 7 số
        /// <summary>
        /// Left-pads a positive invoice number with zeros to seven characters: 42 becomes
        /// "0000042", while 12345678 is returned unchanged. Null, zero or negative input gives
        /// "0000000".
        /// </summary>
        public static string _replaceSoHoaDon(decimal? _soHoaDon)
        {
            if (NumberUtils._attemptConvertDecimal(_soHoaDon) > 0)
            {
                var _sohoaDon = _soHoaDon.ToString();
                if (_sohoaDon.Length < 7)
                {
                    var _so0 = "";
                    for (int i = 0; i < 7 - _sohoaDon.Length; i++)
                    {
                        _so0 += "0";
                    }
                    _sohoaDon = _so0 + _sohoaDon;
                    return _sohoaDon;
                }
                else
                    return _soHoaDon.ToString();
            }
            return "0000000";
        }
        #endregion

        /// <summary>
        /// Submits the invoice JSON in text to the gateway. On success it copies the gateway id, QR
        /// code and PDF link onto _obj and stores them. When _vTransaction is supplied,
        /// _isLocalTransaction stays true and the caller keeps ownership, so this method neither
        /// commits nor rolls it back. When it is null, a transaction is created here and is always
        /// committed or rolled back before returning. _dataOutError must already be an object,
        /// because its fields are written directly.
        /// </summary>
        public static bool _sendInvoice(objSettings _oSettings, FormTypeModel _oFormTypeModel, string text, List<objGennerateSelectBox> _lstMaLoi, ref vAPI.OutputData.dataOutError _dataOutError, ref vAPI.OutputData.dataOutSuccess _dataOutSuccess, vTransaction _vTransaction, InvoiceModel _obj)
        {
            bool _isLocalTransaction = true;
            if (_vTransaction == null)
            {
                _isLocalTransaction = false;
                _vTransaction = new vTransaction(_oSettings);
            }
            try
            {
                string _data;
                var _sql = "";
                var _table_invoice = _oSettings._oConnectionType.ConnectionType == "MySqlServer" ? "mysql_t_ihd_invoice" : "mssql_t_ihd_invoice";

                _sql = "";
                _sql = "select FK_INVOICE_ID from " + _table_invoice + " where PK_INVOICE='" + _escapeSqlValue(_oSettings, vString._getValueToString(_obj.PK_INVOICE)) + "'";
                var _fkInvoiceId = vString._getValueToString(_vTransaction._executeScalar(_sql));

                _sql = "select C_DATA_ERROR_GW from " + _table_invoice + " where PK_INVOICE='" + _escapeSqlValue(_oSettings, vString._getValueToString(_obj.PK_INVOICE)) + "'";
                var _dataErrorGW = vString._getValueToString(_vTransaction._executeScalar(_sql));

                // Submission happens only when the invoice has no gateway id yet, when a stored
                // gateway error payload exists, or when adjustment_type is "7". Otherwise nothing
                // is sent and false is returned.
                if (_fkInvoiceId == "" || _dataErrorGW != "" || _obj.adjustment_type == "7")
                {
                    // With no form type the nhanHoaDon endpoint is used, and form "A" goes to
                    // nhanHoaDonXacThuc.
                    if (_oFormTypeModel == null)
                    {
                        _data = vAPI._putDataIVAN(_oSettings, _oSettings._oServerConfigHoaDon, "POST", "nhanHoaDon", text,
                            true);
                    }
                    else
                    {
                        if (_oFormTypeModel.C_INVOICE_FORM == "A")
                            _data = vAPI._putDataIVAN(_oSettings, _oSettings._oServerConfigHoaDon, "POST",
                                "nhanHoaDonXacThuc", text, true);
                        else
                            _data = vAPI._putDataIVAN(_oSettings, _oSettings._oServerConfigHoaDon, "POST", "nhanHoaDon",
                               text, true);
                    }

                    // The response is read first into the common shape to check its status, then
                    // read again into the error or success shape. A status other than error or
                    // success falls through to false.
                    vAPI.OutputData.dataOut _dataOut =
                        JsonConvert.DeserializeObject<vAPI.OutputData.dataOut>(_data);

                    if (_dataOut.status == "error")
                    {
                        _dataOutError = JsonConvert.DeserializeObject<vAPI.OutputData.dataOutError>(_data);
                        // When the returned code matches an entry in _lstMaLoi, that entry's
                        // display name is appended on a new line to the gateway message. A
                        // three-character code puts the sent JSON in dataErrorGW, while a
                        // four-character code or an unmatched code clears it. With an empty list
                        // or an empty code, dataErrorGW is left as it was deserialized.
                        if (_lstMaLoi != null && _lstMaLoi.Count > 0)
                        {
                            var _strMaLoi = vString._getValueToString(_dataOutError.code);
                            if (_strMaLoi != "")
                            {
                                var _objmaloi = _lstMaLoi.Where(p => p.C_CODE == _strMaLoi).FirstOrDefault();
                                if (_objmaloi != null)
                                {
                                    string _messsage = _dataOutError.message;
                                    _messsage = _messsage + "\r\n" + _objmaloi.C_NAME_DISPLAY;
                                    _dataOutError.message = _messsage;
                                    if (_strMaLoi.Length == 3) _dataOutError.dataErrorGW = text;
                                    else if (_strMaLoi.Length == 4) _dataOutError.dataErrorGW = "";
                                }
                                else
                                {
                                    _dataOutError.dataErrorGW = "";
                                }
                            }
                        }
                         
                        if (!_isLocalTransaction) _vTransaction._rollBack();
                        return false;
                    }
                    else if (_dataOut.status == "success")
                    {
                        // Error fields left over from an earlier call are cleared, so the caller
                        // does not see a previous failure alongside this success.
                        _dataOutError.code = "";
                        _dataOutError.dataErrorGW = "";
                        _dataOutError.message = "";
                        _dataOutSuccess = JsonConvert.DeserializeObject<vAPI.OutputData.dataOutSuccess>(_data);
                        _obj.FK_INVOICE_ID = _dataOutSuccess.data.invoice.id;
                        _obj.QRCode = (_dataOutSuccess.data.invoice.qr_code);
                        _obj.C_LINK_FILE = _dataOutSuccess.data.invoice.link_download_pdf;
                        _obj.C_DATA_ERROR_GW = "";
                        
                        // Runs on the same transaction, so the stored gateway values are committed
                        // or rolled back together with it.
                        _updateInfoServer(_oSettings, _vTransaction, _obj);
                        if (!_isLocalTransaction) _vTransaction._commit();
                        return true;
                    }
                }

                if (!_isLocalTransaction) _vTransaction._rollBack();
                return false;
            }
            catch (Exception _exception)
            {
                if (!_isLocalTransaction) _vTransaction._rollBack();

                // LOI_PM marks a failure raised in this method. message carries the short
                // exception text and data carries the full exception.
                _dataOutError.code = "LOI_PM";
                _dataOutError.message = _exception.Message;
                _dataOutError.dataErrorGW = "";
                _dataOutError.data = new List<string>();
                _dataOutError.data.Add(_exception.ToString());
                return false;
            }

        }

        /// <summary>
        /// Fetches receipt statuses from the gateway for invoices that have a number, have a
        /// gateway id, are of form E or A and are not yet at status "2". It then updates each
        /// model, its mail-status record and the process log. Requests go in pages of 100 while the
        /// splash screen shows page progress, and errors are shown to the user rather than thrown.
        /// </summary>
        public static void _receivedStatusInvoice(objSettings _objSettings, List<InvoiceModel> _lst, UserModel _UserModel)
        {
            try
            {
                if (_lst != null && _lst.Count > 0)
                {
                    var _lstSend = _lst.Where(p => NumberUtils._attemptConvertInt(p.C_INVOICE_NUMBER) > 0 && vString._getValueToString(p.FK_INVOICE_ID) != "" && (p.C_INVOICE_FORM == "E" || p.C_INVOICE_FORM == "A") && p.C_STATUS_RECEIVE_INV != "2").ToList();
                    if (_lstSend != null && _lstSend.Count > 0)
                    {
                        int _intRow = 100;
                        // Pages are counted as Count / 100 plus one: 250 invoices give pages 0, 1
                        // and 2 holding 100, 100 and 50. With exactly 200, the third page is empty
                        // and skipped, so the bar stops at 2 of 3.
                        int _intCountPage = _lstSend.Count / _intRow;


                        SplashScreenManager.ShowForm(typeof(WaitActiveForm));
                        SplashScreenManager.Default.SendCommand(WaitActiveForm.WaitFormCommand.SetProgressBarVisible, true);

                        SplashScreenManager.Default.SendCommand(WaitActiveForm.WaitFormCommand.SetProgressBarMaximum, _intCountPage + 1);
                        SplashScreenManager.Default.SetWaitFormCaption("Đang đồng bộ trạng thái...");
                        var _intItem = 0;
                        for (int i = 0; i <= _intCountPage; i++)
                        {
                            var _returnData = _lstSend.Skip(i * _intRow).Take(_intRow).ToList();

                            if (_returnData.Count > 0)
                            {
                                SplashScreenManager.Default.SetWaitFormDescription(string.Format("Số hóa đơn: {0}/{1}", ++_intItem,
                                                 _intCountPage + 1));
                                SplashScreenManager.Default.SendCommand(WaitActiveForm.WaitFormCommand.SetProgressBarPosition,
                                  _intItem);

                                // Only the gateway ids of this page are serialized as the
                                // trangThaiNhieuHoaDon request body.
                                var _obj = new au<string[]>(_returnData.Select(p=>p.FK_INVOICE_ID).ToArray());
                                var _jsonSend = JsonConvert.SerializeObject(_obj);
                                var _data = vAPI._putData(_objSettings, "POST", "trangThaiNhieuHoaDon", _jsonSend, false);          
                                ReceivedStatusInvoice _outPut = JsonConvert.DeserializeObject<ReceivedStatusInvoice>(_data);

                                if (_outPut != null && _outPut.data != null && _outPut.status == "success")
                                {
                                    foreach (var item in _outPut.data)
                                    {
                                        // Matches are looked up in the full _lst, so the changes
                                        // land on the caller's objects.
                                        var _objinvoice =
                                            _lst.Where(p => p.FK_INVOICE_ID == item.id).FirstOrDefault();
                                            _objinvoice.C_STATUS_RECEIVE_INV = item.transfer_status;
                                            _objinvoice.C_IP_RECEIVED = item.ip;
                                        if (vString._getValueToString(item.received_date) != "")
                                           _objinvoice.C_RECEIVED_DATE = vDateTime._convertToDataTime(item.received_date);
                                        
                                      
                                        // Statuses 1 and 2 map to process-log texts. Other
                                        // statuses update the model but add no log entry.
                                        var _strTransferStaus = "";
                                        if (item.transfer_status == "1")
                                        {
                                            _strTransferStaus = "Đã gửi hóa đơn cho bên mua";
                                        }
                                        else if(item.transfer_status == "2")
                                        {
                                            _strTransferStaus = "Bên mua đã nhận hóa đơn";
                                        }


                                        // A log entry is added only after the mail-status update
                                        // succeeds, and only when ProcessModel._checkExit reports
                                        // no entry with the same text for this invoice, so
                                        // repeated syncs do not add the same text twice.
                                        if (_updateTrangThaiGuiMail(_objSettings, _objinvoice))
                                            if ((item.transfer_status == "1"||item.transfer_status == "2")&&!ProcessModel._checkExit( _objSettings, _objinvoice, _strTransferStaus ))
                                                ProcessModel._update(_objSettings, _objinvoice, _UserModel, _strTransferStaus, _objinvoice.C_RECEIVED_DATE);
                                    }
                                }
                            }
                        }
                    }
                    // Closes the splash screen after all pages have been processed. This point is
                    // reached only when _lst is non-empty.
                    vWaiForm._closeWaiForm();
                }
            }
            catch (Exception _exception)
            {
                vWaiForm._closeWaiForm();
                Publib._showError(_exception);
            }
        }
    }
} 
