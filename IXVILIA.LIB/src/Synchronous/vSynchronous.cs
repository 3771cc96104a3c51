/*
 * Pushes locally issued invoices to the invoice server in capped batches, pulls buyer-receipt
 * status back for sent invoices, and imports purchase invoices delivered as XML.
 * _synchronousInvoice2 picks rows from the sync table by status, marks them DANG_DONG_BO, sends
 * each one, then records the outcome both on the row and in a separate numbered log row.
 * Overlapping runs share the SYNCHRONOUS_INVOICE config row as a busy flag. _synchronousInvoiceBuy
 * fetches purchase invoices after an order cursor, runs each one through _readDataXml, and writes
 * invoices, goods lines and attachments through the caller's transaction. It returns the new
 * cursor only when every item in the batch parsed.
 */
using IXVILIA.LIB.API.Output;
using IXVILIA.LIB.Category;
using IXVILIA.LIB.Library;
using IXVILIA.LIB.Model;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using System.Threading;
using System.Diagnostics;
using Newtonsoft.Json;
using System.Xml;
using System.ServiceModel.Description;
using Newtonsoft.Json.Linq;
using System.Security;
using static IXVILIA.LIB.Library.vAPI.OutputData;
namespace IXVILIA.LIB.Synchronous
{
    /// <summary>
    /// Every member is static and keeps no state of its own, so all coordination goes through the
    /// database rows passed around via objSettings and through the running external processes.
    /// </summary>
    public class vSynchronous
    {
        /// <summary>
        /// Starts the companion sync program only when no process with its configured name is
        /// running, so calling this repeatedly never starts a second copy. Any failure, such as a
        /// missing executable, is swallowed.
        /// </summary>
        public static void _startAppSynchronous()
        {
            try
            {
                _closeAppSynchronous();
                // GetProcessesByName returns an empty array rather than null when nothing matches,
                // so the Length check is what decides whether the program is launched.
                Process[] nproc = Process.GetProcessesByName(Publib.AppSynName);
                if (nproc != null)
                {
                    if (nproc.Length == 0)
                    {
                        Process.Start(Publib.PathAppSyn);
                    }
                }
            }
            catch { }
        }
        /// <summary>
        /// Starts the auto-export companion program, but only when its configuration file exists in
        /// the admin folder and no process with that name is already running. Errors are swallowed,
        /// as in the sync starter.
        /// </summary>
        public static void _startAppAutoExport()
        {
            try
            {
                // Without Config-auto-export.xml the program is never launched, so having that
                // file is what turns the feature on.
                if (System.IO.File.Exists(Publib.PathFileAdmin + "Config-auto-export.xml"))
                {
                    Process[] nproc = Process.GetProcessesByName(Publib.AppAutoExportName);
                    if (nproc != null)
                    {
                        if (nproc.Length == 0)
                        {
                            Process.Start(Publib.PathAppAutoExport);
                        }
                    }
                }
            }
            catch { }
        }
        public static void _closeAppSynchronous()
        {
            try
            {

            }
            catch
            {

            }
        }
        /// <summary>
        /// Asks the server whether buyers have received sent invoices and writes each answer back
        /// to the local invoice. It also adds a process-history entry for statuses 1 and 2, at most
        /// once per invoice and text. The user given by name is recorded as the actor, and a fixed
        /// fallback username is used when that user is missing. If neither user exists, nothing
        /// happens.
        /// </summary>
        public static void _receivedStatusInvoice(objSettings _objSettings, string UserName)
        {
            try
            {
                UserModel oUser = UserModel._loadDataByUsername(_objSettings, UserName);
                if (oUser == null)
                {
                    oUser = UserModel._loadDataByUsername(_objSettings, "efyadmin");
                }
                if (oUser != null)
                {
                    // Only invoices with both a contact email and a server-side id (FK_INVOICE_ID)
                    // are queried. Ordering by invoice date makes the oldest invoices go out in
                    // the first batch.
                    List<InvoiceModel> lst = InvoiceModel._loadDataSynchronous(_objSettings);
                    lst = lst.Where(p => vString._getValueToString(p.C_CONTACT_EMAIL) != "" && vString._getValueToString(p.FK_INVOICE_ID) != "")
                    .OrderBy(p => p.C_INVOICE_DATE)
                    .ToList();
                    if (lst != null)
                    {
                        if (lst.Count > 0)
                        {
                            // Batches hold 100 ids each. numB is a whole-number division, so 250
                            // invoices give numB = 2 and loop passes 0, 1 and 2 with 100, 100 and
                            // 50 ids. With exactly 200 invoices the third pass gets an empty
                            // slice, which the Count check below skips.
                            int sizes = 100;
                            int numB = lst.Count / sizes;
                            for (int i = 0; i <= numB; i++)
                            {
                                List<InvoiceModel> lstData = lst
                               .Skip(i * sizes)
                               .Take(sizes)
                               .ToList();
                                if (lstData.Count > 0)
                                {
                                    // The request body is a JSON object whose data property is an
                                    // array of the server ids in this batch.
                                    string par = JsonConvert.SerializeObject(new
                                    {
                                        data = lstData
                                    .Select(p => p.FK_INVOICE_ID)
                                    .ToArray()
                                    });
                                    // A single POST to trangThaiNhieuHoaDon returns the status for
                                    // the whole batch. The reply is treated only when status is
                                    // "success" and data is present; any other reply skips this
                                    // batch without retrying it.
                                    string strResult = vAPI._putDataIVAN(_objSettings,_objSettings._oServerConfigHoaDon, "POST", "trangThaiNhieuHoaDon", par, true);
                                    ReceivedStatusInvoice objResult = JsonConvert.DeserializeObject<ReceivedStatusInvoice>(strResult);
                                    if (objResult != null)
                                    {
                                        if (objResult.data != null && objResult.status == "success")
                                        {
                                            foreach (ReceivedStatusInvoice.DataOutput item in objResult.data)
                                            {
                                                // Each result is matched back by server id against
                                                // the full list, not just the current batch, because
                                                // ids are unique across the list.
                                                InvoiceModel oInvoice = lst
                                                    .Where(p => p.FK_INVOICE_ID == item.id)
                                                    .FirstOrDefault();
                                                oInvoice.C_STATUS_RECEIVE_INV = item.transfer_status;
                                                oInvoice.C_IP_RECEIVED = item.ip;
                                                // The receive date is overwritten only when the
                                                // server sent one, so an earlier stored date
                                                // survives a reply that has none.
                                                if (vString._getValueToString(item.received_date) != "")
                                                    oInvoice.C_RECEIVED_DATE = vDateTime._convertToDataTime(item.received_date);
                                                // Status 1 means the invoice was sent to the buyer
                                                // and 2 means the buyer received it. Any other
                                                // status updates the invoice fields but writes no
                                                // history entry.
                                                string process_type = "";
                                                if (item.transfer_status == "1")
                                                    process_type = "Đã gửi hóa đơn cho bên mua";
                                                else if (item.transfer_status == "2")
                                                    process_type = "Bên mua đã nhận hóa đơn";
                                                // A history entry is added only after the invoice
                                                // row saved successfully, and only when no entry
                                                // with the same text already exists for that
                                                // invoice. Polling the same status again therefore
                                                // adds no duplicate entries.
                                                if (InvoiceModel._updateTrangThaiGuiMail(_objSettings, oInvoice))
                                                    if ((item.transfer_status == "1" || item.transfer_status == "2")
                                                        && !ProcessModel._checkExit
                                                        (_objSettings, oInvoice, process_type))
                                                        ProcessModel._update
                                                            (_objSettings, oInvoice, oUser, process_type, oInvoice.C_RECEIVED_DATE);
                                            }
                                        }
                                    }
                                    // Waits one second between batches to space out calls to the
                                    // server. The pause happens only after a non-empty batch.
                                    Thread.Sleep(1000);
                                }
                            }
                        }
                    }
                }
            }
            catch(Exception ex)
            {
                // Any exception ends the whole run silently. Batches that were already processed
                // keep their database updates.
                string messageErr = ex.Message;
            }
        }
        /// <summary>
        /// Sends queued invoices to the server. When _lst is null this is a scheduled run, and rows
        /// are picked by status up to NumberSynchronousInvoice. When _lst is given, only those of
        /// its rows that are currently DONG_BO_LOI are retried. The user must hold the sync role
        /// and the system stop flag must be off. The two ref outputs are reset for every invoice,
        /// so after the call they hold the result of the last invoice sent.
        /// </summary>
        public static void _synchronousInvoice2(objSettings _objSettings,
            ref vAPI.OutputData.dataOutError _dataOutError,
            ref vAPI.OutputData.dataOutSuccess _dataOutSuccess,
            List<InvoiceSynModel> _lst, UserModel _oUserModel)
        {
            try
            {
                // C_ROLES is a semicolon-separated list of role codes, and the exact code
                // GROUP.QLHD_DONG_BO_HOA_DON must appear in it.
                string[] arrayAccess = vString._getValueToString(_oUserModel.C_ROLES).Split(';');
                // blSaiSign records whether the caller passed a list (a manual resync). It lifts
                // the 20-attempt cap below and picks the log text.
                bool blSaiSign = true;
                if (_lst == null)
                    blSaiSign = false;
                if (arrayAccess != null)
                {
                    if (arrayAccess.Length > 0)
                    {
                        bool blAccess = arrayAccess.Contains
                         ("GROUP.QLHD_DONG_BO_HOA_DON");
                        if (!_objSettings._oSystemPara.IsStopSynchronousInvoice && blAccess == true)
                        {
                            try
                            {
                                // On SQL Server only, rows left in DANG_DONG_BO are first settled
                                // from their logs. Where a DA_DONG_BO log row exists, the sync row
                                // takes the log's status and timing and its stored content is
                                // cleared, so a send that succeeded but was never written back is
                                // not sent again. Failures here are ignored so the run can
                                // continue.
                                if (_objSettings._oConnectionType.ConnectionType=="SqlServer")
                                {
                                    string sqlUpdateStatus = "UPDATE A \r\n";
                                    sqlUpdateStatus += " SET A.C_STATUS = B.C_STATUS,\r\n";
                                    sqlUpdateStatus += " A.C_TIME_SYNCHRONOUS = B.C_TIME_SYNCHRONOUS,\r\n";
                                    sqlUpdateStatus += " A.C_CONTENT_INVOICE ='',\r\n";
                                    sqlUpdateStatus += " A.C_DATE_LAST = GETDATE()\r\n";
                                    sqlUpdateStatus += " FROM mssql_t_ihd_syn_invoice A\r\n";
                                    sqlUpdateStatus += " JOIN mssql_t_ihd_synchronous_invoice_logs  B\r\n";
                                    sqlUpdateStatus += " ON A.PK_SYNCHRONOUS = B.FK_SYNCHRONOUS_INVOICE\r\n";
                                    sqlUpdateStatus += " WHERE A.C_STATUS ='DANG_DONG_BO' and B.C_STATUS ='DA_DONG_BO'\r\n";
                                    Db._execSqlString(_objSettings, sqlUpdateStatus);
                                }
                            }
                            catch
                            {

                            }
                            // The SYNCHRONOUS_INVOICE config row acts as a busy flag shared
                            // between runs. If it is missing it is created as true. If it is
                            // already true the run waits five seconds and then goes on anyway. If
                            // it is false it is set to true. It is set back to false after the
                            // send loop.
                            ConfigModel oConfig = ConfigModel._loadDataByName(_objSettings, "SYNCHRONOUS_INVOICE")
                   .FirstOrDefault();
                            if (oConfig == null)
                            {
                                oConfig = new ConfigModel()
                                {
                                    PK_CONFIG = Guid.NewGuid().ToString(),
                                    C_NAME = "SYNCHRONOUS_INVOICE",
                                    C_VALUE = true.ToString()
                                };
                                ConfigModel._update(_objSettings, oConfig, false);
                            }
                            else
                            {
                                if (NumberUtils._attemptConvertBool(oConfig.C_VALUE))
                                {
                                    System.Threading.Thread.Sleep(5000);
                                }
                                else
                                {
                                    oConfig.C_VALUE = true.ToString();
                                    ConfigModel._update(_objSettings, oConfig, true);
                                }
                            }

                            // Selection for scheduled runs. CHUA_DONG_BO rows come first, ordered
                            // by invoice number. Only rows that still carry content count, because
                            // content is cleared once a send succeeds.
                            if (_lst == null)
                            {
                                _lst = InvoiceSynModel._loadData(_objSettings,
                                    _objSettings._oSystemPara.NumberSynchronousInvoice, "CHUA_DONG_BO",false)
                                .Where(p => vString._getValueToString(p.C_CONTENT_INVOICE) != "")
                                .OrderBy(p => p.C_INVOICE_NUMBER)
                                .ToList();
                                // With no CHUA_DONG_BO rows left, the batch is built from
                                // DANG_DONG_BO rows that look abandoned, topped up with
                                // DONG_BO_LOI rows.
                                if (_lst == null || _lst.Count == 0)
                                {
                                    List<InvoiceSynModel> _lstHDDD = InvoiceSynModel._loadData(_objSettings,
                                 _objSettings._oSystemPara.NumberSynchronousInvoice, "DANG_DONG_BO",false)
                                   .Where(p => vString._getValueToString(p.C_CONTENT_INVOICE) != "")
                                   .OrderBy(p => p.C_INVOICE_NUMBER)
                                   .ToList();
                                    // A DANG_DONG_BO row with empty content has already been sent,
                                    // since success clears the content, so it is simply marked
                                    // DA_DONG_BO and is not sent again.
                                    List<InvoiceSynModel> _lstDebug = InvoiceSynModel._loadData(_objSettings,
                                 _objSettings._oSystemPara.NumberSynchronousInvoice, "DANG_DONG_BO",false)
                                   .Where(p => vString._getValueToString(p.C_CONTENT_INVOICE) == "")
                                   .OrderBy(p => p.C_INVOICE_NUMBER)
                                   .ToList();
                                    if (_lstDebug != null && _lstDebug.Count > 0)
                                    {
                                        foreach (var item in _lstDebug)
                                        {
                                            item.C_STATUS = "DA_DONG_BO";
                                            InvoiceSynModel._update(_objSettings, item, true);
                                        }
                                    }

                                    // A DANG_DONG_BO row counts as abandoned when C_DATE_LAST is
                                    // missing or more than ten minutes old. This lets a row left
                                    // behind by a crashed or stuck run be picked up again without
                                    // racing a run that is still in progress.
                                    List<InvoiceSynModel> _lstHDTD = new List<InvoiceSynModel>();
                                    foreach (InvoiceSynModel item in _lstHDDD)
                                    {
                                        if (item.C_DATE_LAST != null)
                                        {
                                            if (item.C_DATE_LAST.Value.AddMinutes(10) < DateTime.Now)
                                            {
                                                _lstHDTD.Add(item);
                                            }
                                        }
                                        else
                                            _lstHDTD.Add(item);
                                    }
                                    // The error rows fill whatever room the abandoned rows leave.
                                    // With a cap of 50 and 8 abandoned rows, up to 42 DONG_BO_LOI
                                    // rows are loaded. If the abandoned rows already reach the
                                    // cap, _lst keeps the empty CHUA_DONG_BO result and only the
                                    // abandoned rows are added.
                                    int number = _lstHDTD.Count;
                                    int numberNext = _objSettings._oSystemPara.NumberSynchronousInvoice - number;
                                    if (numberNext > 0)
                                        _lst = InvoiceSynModel._loadData(_objSettings,
                                        numberNext, "DONG_BO_LOI", false)
                                   .Where(p => vString._getValueToString(p.C_CONTENT_INVOICE) != "")
                                   .OrderBy(p => p.C_INVOICE_NUMBER)
                                   .ToList();
                                    // The abandoned rows are added without a Take, so they are not
                                    // cut down to the cap.
                                    _lst.AddRange(_lstHDTD);

                                }
                                else
                                {
                                    if (_objSettings._oSystemPara != null)
                                    {
                                        // There are some CHUA_DONG_BO rows but fewer than the cap,
                                        // so the batch is topped up in order: first DONG_BO_LOI
                                        // rows, then abandoned DANG_DONG_BO rows. For example,
                                        // with a cap of 50 and 30 pending rows, up to 20 error
                                        // rows are added. If only 12 exist, up to 8 abandoned rows
                                        // are added after them.
                                        if (_lst.Count < _objSettings._oSystemPara.NumberSynchronousInvoice)
                                        {
                                            List<InvoiceSynModel> _lstTemp = new List<InvoiceSynModel>();
                                            int numNext = _objSettings._oSystemPara.NumberSynchronousInvoice - _lst.Count;
                                            // Up to the full cap of error rows is loaded and then
                                            // cut down to numNext, so the rows taken are the
                                            // lowest invoice numbers.
                                            _lstTemp = InvoiceSynModel._loadData(_objSettings,
                                   _objSettings._oSystemPara.NumberSynchronousInvoice, "DONG_BO_LOI", false)
                                  .Where(p => vString._getValueToString(p.C_CONTENT_INVOICE) != "")
                                  .OrderBy(p => p.C_INVOICE_NUMBER)
                                  .ToList();
                                            if (_lstTemp != null)
                                            {
                                                if (_lstTemp.Count > 0)
                                                {
                                                    _lstTemp = _lstTemp.Take(numNext).ToList();
                                                    _lst.AddRange(_lstTemp);
                                                }
                                            }
                                            // A second top-up step, using the same abandoned-row
                                            // rule and the same clean-up of already-sent rows as
                                            // the branch above, limited to the room still left.
                                            if (_lst.Count < _objSettings._oSystemPara.NumberSynchronousInvoice)
                                            {
                                                numNext = _objSettings._oSystemPara.NumberSynchronousInvoice - _lst.Count;
                                                List<InvoiceSynModel> _lstHDDD = InvoiceSynModel._loadData(_objSettings,
                                         _objSettings._oSystemPara.NumberSynchronousInvoice, "DANG_DONG_BO",false)
                                           .Where(p => vString._getValueToString(p.C_CONTENT_INVOICE) != "")
                                           .OrderBy(p => p.C_INVOICE_NUMBER)
                                           .ToList();
                                                List<InvoiceSynModel> _lstDebug = InvoiceSynModel._loadData(_objSettings,
                                         _objSettings._oSystemPara.NumberSynchronousInvoice, "DANG_DONG_BO",false)
                                           .Where(p => vString._getValueToString(p.C_CONTENT_INVOICE) == "")
                                           .OrderBy(p => p.C_INVOICE_NUMBER)
                                           .ToList();
                                                if (_lstDebug != null && _lstDebug.Count > 0)
                                                {
                                                    foreach (var item in _lstDebug)
                                                    {
                                                        item.C_STATUS = "DA_DONG_BO";
                                                        InvoiceSynModel._update(_objSettings, item, true);
                                                    }
                                                }

                                                List<InvoiceSynModel> _lstHDTD = new List<InvoiceSynModel>();
                                                foreach (InvoiceSynModel item in _lstHDDD)
                                                {
                                                    if (item.C_DATE_LAST != null)
                                                    {
                                                        if (item.C_DATE_LAST.Value.AddMinutes(10) < DateTime.Now)
                                                        {
                                                            _lstHDTD.Add(item);
                                                        }
                                                    }
                                                    else
                                                        _lstHDTD.Add(item);
                                                }
                                                _lstHDTD = _lstHDTD.Take(numNext).ToList();
                                                _lst.AddRange(_lstHDTD);

                                            }
                                        }
                                    }
                                }
                            }
                            else
                            {
                                // With a caller-supplied list, only entries whose PK_SYNCHRONOUS
                                // is currently in DONG_BO_LOI are kept. Entries in any other state
                                // drop out silently.
                                List<InvoiceSynModel> _lstError = InvoiceSynModel._loadDataByStatus(_objSettings, "DONG_BO_LOI");
                                _lst = _lst.Join(_lstError, p => p.PK_SYNCHRONOUS,
                                w => w.PK_SYNCHRONOUS, (p, w) => p)
                               .ToList();
                            }
                            // Whatever the source, invoices are sent in order of creation date.
                            _lst = _lst.OrderBy(p => p.C_CREATE_DATE).ToList();
                            // Every selected row is saved as DANG_DONG_BO before any sending
                            // starts. Rows the loop later skips, for example when offline, stay in
                            // that state until the ten-minute rule or the SQL Server settling step
                            // above picks them up again.
                            _lst.Select(_item => _item)
                               .ToList().ForEach(p =>
                               {
                                   p.C_STATUS = "DANG_DONG_BO";
                                   InvoiceSynModel._update(_objSettings, p, true);
                               });
                            // The error-code list from DM_MA_LOI.xml is loaded once per run and
                            // passed to every send, which uses it to interpret server error codes.
                            System.Xml.XmlDocument xmlDoc = new XmlDocument();
                            xmlDoc.Load(Publib.PathXMLDataList + "DM_MA_LOI.xml");
                            List<objGennerateSelectBox> lstDMLOi = Xml._createListObject<objGennerateSelectBox>
                                (xmlDoc.InnerXml, new objGennerateSelectBox(), Xml._pathRootXml);
                            if (_lst != null)
                            {
                                if (_lst.Count > 0)
                                {
                                    foreach (InvoiceSynModel _objInvoice in _lst)
                                    {
                                        // Timing and both result objects are reset for each
                                        // invoice, so a log row never carries the error message of
                                        // an earlier invoice.
                                        int iTimeSynchronous = 0;
                                        _dataOutError = new vAPI.OutputData.dataOutError();
                                        _dataOutSuccess = new vAPI.OutputData.dataOutSuccess();
                                        //kiểm tra đồng bộ chưa
                                        int iNumberSynchronous = InvoiceSynchronousLogsModel._getInvoiceNumber(_objSettings, _objInvoice);

                                        #region quy định chỉ số lần đồng bộ là 20, sau khi 20 lần thì nhập lại
                                        //Kiểm tra số lần đồng bộ
                                        if (iNumberSynchronous >= 20 && blSaiSign == false)
                                        {
                                            // A scheduled run retires an invoice that already has
                                            // 20 or more logged attempts by setting it to
                                            // DONG_BO_LOI without sending it. A manual resync
                                            // (blSaiSign true) ignores this cap.
                                            _objInvoice.C_STATUS = "DONG_BO_LOI";
                                            InvoiceSynModel._update(_objSettings, _objInvoice, true);
                                        }
                                        else
                                        {
                                            List<InvoiceSynModel> lstSyn = new List<InvoiceSynModel>();
                                            lstSyn.Add(_objInvoice);
                                            // If any log row for this sync row already says
                                            // DA_DONG_BO, the invoice is skipped. This prevents
                                            // sending twice when the sync row's own status was not
                                            // updated.
                                            InvoiceSynchronousLogsModel oSynLogs = InvoiceSynchronousLogsModel._loadDataByInvoiceSynchronous(_objSettings, lstSyn)
                                            .Where(p => p.C_STATUS == "DA_DONG_BO")
                                            .FirstOrDefault();
                                            // When the connectivity check fails, no send is made,
                                            // no log row is written and the row stays
                                            // DANG_DONG_BO.
                                            if (oSynLogs == null)
                                            {

                                                //kiểm tra kết nối đến internet
                                                if (_checkConnectInternet(new UnitModel()))
                                                {
                                                    //Mapping dữ liệu hóa đơn
                                                    InvoiceModel invoiceMap = InvoiceModel._getInvoiceById(_objSettings,
                                                        _objInvoice.FK_INVOICE);
                                                    // C_CONTENT_INVOICE holds the request JSON in
                                                    // base64.
                                                    string jsonData = Security._base64Decode(_objInvoice.C_CONTENT_INVOICE);
                                                    // For an HD_XOA row, invoice.original_id in the JSON
                                                    // is set to the server id of the mapped local
                                                    // invoice before sending, so the server knows which
                                                    // issued invoice the request refers to.
                                                    if(_objInvoice.C_PROCESS_INVOICE_STATUS== "HD_XOA")
                                                    {
                                                        dynamic jsonObj = JsonConvert.DeserializeObject(jsonData);
                                                        jsonObj["invoice"]["original_id"] = invoiceMap.FK_INVOICE_ID;
                                                        jsonData = JsonConvert.SerializeObject(jsonObj, Newtonsoft.Json.Formatting.Indented);
                                                    }
                                                    //gửi hóa đơn lên server
                                                    DateTime oDateSys1 = DateTime.Now;
                                                    // Sending time is measured from just before this
                                                    // call to the moment the result is handled, in
                                                    // milliseconds.
                                                    bool blResultSend = InvoiceModel._sendInvoice(_objSettings, null, jsonData, lstDMLOi,
                                                       ref _dataOutError, ref _dataOutSuccess, null, invoiceMap);
                                                    if (blResultSend == true)
                                                    {
                                                        DateTime oDateSys2 = DateTime.Now;
                                                        iTimeSynchronous = NumberUtils._attemptConvertInt((oDateSys2 - oDateSys1).TotalMilliseconds);
                                                        _objInvoice.C_STATUS = "DA_DONG_BO";
                                                        // Clearing the content on success marks the row as
                                                        // sent. The selection logic relies on this: a
                                                        // DANG_DONG_BO row with no content is treated as
                                                        // done.
                                                        _objInvoice.C_CONTENT_INVOICE = "";
                                                        _objInvoice.C_TIME_SYNCHRONOUS = iTimeSynchronous;
                                                        _objInvoice.C_DATE_LAST = oDateSys2;
                                                        InvoiceSynModel._update(_objSettings, _objInvoice, true);
                                                        // With CRM integration on, the invoice is pushed to
                                                        // the CRM only after a successful send. Symbol and
                                                        // form number are taken from the form type reached
                                                        // through the form release. The stored invoice file
                                                        // is attached when present. For adjustment and
                                                        // replacement invoices the original invoice is
                                                        // passed as the reference; otherwise an empty
                                                        // InvoiceModel is passed.
                                                        if (_objSettings._oSystemPara.IsIntegratedCrm)
                                                        {
                                                            FormReleaseModel oFormRelease = FormReleaseModel._loadDataById(_objSettings, invoiceMap.FK_FORM_RELEASE);
                                                            if (oFormRelease != null)
                                                            {
                                                                FormTypeModel oFormType = FormTypeModel._loadDataById(_objSettings, oFormRelease.FK_FORM_TYPE);
                                                                if (oFormType != null)
                                                                {
                                                                    invoiceMap.C_SYMBOL = oFormType.C_SYMBOL;
                                                                    invoiceMap.C_NUMBER_FORM = oFormType.C_NUMBER_FORM;
                                                                    InvoiceFileModel oInvoiceFile = InvoiceFileModel._loadData(_objSettings, invoiceMap)
                                                                   .FirstOrDefault();
                                                                    InvoiceModel oInvoiceRef = new InvoiceModel();
                                                                    if (invoiceMap.C_PROCESS_INVOICE_STATUS == "HD_DIEU_CHINH" || invoiceMap.C_PROCESS_INVOICE_STATUS == "HD_THAY_THE")
                                                                    {
                                                                        oInvoiceRef = InvoiceModel._getInvoiceById(_objSettings, invoiceMap.FK_ORIGINAL_INVOICE_ID);
                                                                    }
                                                                    UserModel oUserRef = UserModel._loadDataById(_objSettings, invoiceMap.FK_USER);
                                                                    InvoiceCrmModel._update(_objSettings,
                                                                        new UnitModel(), oInvoiceRef, invoiceMap,
                                                                        oUserRef != null ? oUserRef.C_NAME : "",
                                                                        oInvoiceFile != null ? oInvoiceFile.C_FILE_CONTENT : "", false);
                                                                }
                                                            }
                                                        }
                                                    }
                                                    else
                                                    {
                                                        DateTime oDateSys2 = DateTime.Now;
                                                        if (_dataOutError != null)
                                                        {
                                                            // HE017 is handled as the server already holding
                                                            // this invoice. The invoice is looked up by its
                                                            // number under its form type. If it is found, the
                                                            // server id, QR code and PDF link are stored locally
                                                            // and the row is counted as DA_DONG_BO. If it is not
                                                            // found, the status is left as it was, which is
                                                            // DANG_DONG_BO.
                                                            if (_dataOutError.code == "HE017")
                                                            {
                                                                FormReleaseModel oFormRelease = new FormReleaseModel();
                                                                FormTypeModel oFormType = new FormTypeModel();
                                                                if (invoiceMap != null)
                                                                    oFormRelease = FormReleaseModel._loadDataById(_objSettings, invoiceMap.FK_FORM_RELEASE);
                                                                if (oFormRelease != null)
                                                                    oFormType = FormTypeModel._loadDataByTPPH(_objSettings, oFormRelease);
                                                                vAPI.OutputData.dataOutSuccess _dataOutInv = InvoiceModel._getInvoiceByInvoiceNumber(
                                                                    _objSettings, oFormType, NumberUtils._attemptConvertInt(invoiceMap.C_INVOICE_NUMBER));
                                                                if (_dataOutInv != null)
                                                                {
                                                                    invoiceMap.FK_INVOICE_ID = _dataOutInv.data.invoice.id;
                                                                    invoiceMap.QRCode = _dataOutInv.data.invoice.qr_code;
                                                                    invoiceMap.C_LINK_FILE = _dataOutInv.data.invoice.link_download_pdf;
                                                                    invoiceMap.C_DATA_ERROR_GW = "";
                                                                    InvoiceModel._updateInfoServer(_objSettings, invoiceMap);
                                                                    _objInvoice.C_STATUS = "DA_DONG_BO";
                                                                    _objInvoice.C_CONTENT_INVOICE = "";
                                                                }
                                                            }
                                                            else
                                                            {
                                                                // Any other error code, or a missing error object,
                                                                // sets the row to DONG_BO_LOI so a later run can
                                                                // retry it.
                                                                _objInvoice.C_STATUS = "DONG_BO_LOI";
                                                            }
                                                        }
                                                        else
                                                        {
                                                            _objInvoice.C_STATUS = "DONG_BO_LOI";
                                                        }
                                                        // Failed and HE017 outcomes also record timing and
                                                        // C_DATE_LAST, so the ten-minute abandoned-row rule
                                                        // starts counting from this attempt.
                                                        iTimeSynchronous = NumberUtils._attemptConvertInt((oDateSys2 - oDateSys1).TotalMilliseconds);
                                                        _objInvoice.C_TIME_SYNCHRONOUS = iTimeSynchronous;
                                                        _objInvoice.C_DATE_LAST = oDateSys2;
                                                        InvoiceSynModel._update(_objSettings, _objInvoice, true);
                                                    }
                                                    // Each attempt that reached the server adds one log
                                                    // row. Its C_NUMBER is the previous attempt count
                                                    // plus one (for example 19 becomes 20), which is the
                                                    // count the 20-attempt cap reads on later runs.
                                                    InvoiceSynchronousLogsModel oSynlo = new InvoiceSynchronousLogsModel();
                                                    oSynlo.PK_SYNCHRONOUS_LOGS = Guid.NewGuid().ToString();
                                                    oSynlo.FK_SYNCHRONOUS_INVOICE = vString._getValueToString(_objInvoice.PK_SYNCHRONOUS);
                                                    oSynlo.C_NUMBER = iNumberSynchronous = iNumberSynchronous + 1;
                                                    oSynlo.C_CREATE_DATE = oDateSys1;
                                                    // The log text tells a manual resync apart from a
                                                    // scheduled sync.
                                                    if (blSaiSign == true)
                                                        oSynlo.C_CONTENT = "Đồng bộ lại hóa đơn";
                                                    else
                                                        oSynlo.C_CONTENT = "Đồng bộ hóa đơn";
                                                    // The log keeps the row's final status, so a
                                                    // DA_DONG_BO log row here is what later stops the
                                                    // invoice from being sent again.
                                                    oSynlo.C_STATUS = _objInvoice.C_STATUS;
                                                    oSynlo.C_USER_NAME = _oUserModel != null ? _oUserModel.PK_USER : "";
                                                    oSynlo.C_MESSAGE = _dataOutError != null ? _dataOutError.message : "";
                                                    oSynlo.C_TIME_SYNCHRONOUS = iTimeSynchronous;
                                                    InvoiceSynchronousLogsModel._update(_objSettings, oSynlo, false);
                                                }
                                            }
                                        }
                                        #endregion

                                    }
                                }
                            }
                            // The busy flag is released after the loop, also when there was nothing to send, so
                            // other runs see the sync as active only for its duration.
                            oConfig.C_VALUE = false.ToString();
                            ConfigModel._update(_objSettings, oConfig, true);

                        }
                    }
                }
            }
            catch(Exception ex)
            {
                string messageErr = ex.Message;
            }
        }
        /// <summary>
        /// Checks internet access with a single ICMP ping to the host named in Admin\ConfigApi.json
        /// (host_kiem_tra_ket_noi; google.com without it), using a 32-byte payload and a one-second
        /// timeout, and returns true only when the reply is Success. A unit whose tax
        /// code equals the fixed value below skips the ping and always counts as online. Any
        /// exception, such as DNS failure or blocked ICMP, returns false.
        /// </summary>
        public static bool _checkConnectInternet(UnitModel _oUnitModel)
        {
            try
            {
                // The sync loop passes a new UnitModel, so unless its constructor sets that tax
                // code, the ping is always performed there.
                if (vString._getValueToString(_oUnitModel.C_TAX_CODE) != "0200912412")
                {
                    System.Net.NetworkInformation.Ping ping =
                    new System.Net.NetworkInformation.Ping();
                    string host = IXVILIA.LIB.Admin.Config._getConfigApi()?.host_kiem_tra_ket_noi ?? "google.com";
                    byte[] buffer = new byte[32];
                    int timeout = 1000; // Timeout period.
                    System.Net.NetworkInformation.PingOptions pingOptions =
                        new System.Net.NetworkInformation.PingOptions();
                    // This is what accually sends the "ping".
                    System.Net.NetworkInformation.PingReply pingReply =
                    ping.Send(host, timeout, buffer, pingOptions);
                    if (pingReply.Status == System.Net.NetworkInformation.IPStatus.Success)
                        return true;
                    else
                        return false;
                }
                else
                {
                    return true;
                }
            }
            catch
            {
                return false;
            }
        }
        /// <summary>
        /// Imports purchase invoices issued to this unit. It asks the server for invoices after
        /// orderMax, parses each XML, and writes them through _vTransaction, which is neither
        /// committed nor rolled back here. It returns true and moves orderMax to the highest order
        /// received only when every returned item parsed. Any exception, including parse errors
        /// rethrown by _readDataXml, returns false with orderMax unchanged.
        /// </summary>
        public static bool _synchronousInvoiceBuy(objSettings _objSettings, ref int orderMax,
          UnitModel _oUnitModel, vTransaction _vTransaction, UserModel _oUserModel, ref List<API.Output.DataInvOut> _lstDataOut)
        {
            try
            {
                // The table name depends on the database type: MySqlServer uses the mysql_ table
                // and any other value uses the mssql_ table. The same name is used in every
                // hand-built SQL statement below.
                string connectType = _objSettings._oConnectionType.ConnectionType == "MySqlServer" ? "mysql_t_ihd_invoice_buy" : "mssql_t_ihd_invoice_buy";
                // The request sends the unit's tax code, the order cursor and the customer
                // account, so the server returns only invoices newer than orderMax for this buyer.
                string par = JsonConvert.SerializeObject(new
                {
                    tax_code = vString._getValueToString(_oUnitModel.C_TAX_CODE),
                    order = orderMax,
                    customer_id = vString._getValueToString(_oUnitModel.FK_ACCOUNT)
                });

                string strResult = vAPI._putDataIVAN(_objSettings, _objSettings._oServerConfigHoaDon, "POST", "getInputInvoice", par, true);
                if (strResult != "")
                {
                    API.Output.ApiInvoiceBuy objApiRes = JsonConvert.DeserializeObject<API.Output.ApiInvoiceBuy>(strResult);
                    // A non-success status, an empty response or an empty data list all return
                    // false, so the caller cannot tell "nothing new" from a failure.
                    if (objApiRes.status == "success")
                    {
                        _lstDataOut = objApiRes.data;
                        if (_lstDataOut == null) _lstDataOut = new List<API.Output.DataInvOut>();
                        if (_lstDataOut != null)
                        {
                            if (_lstDataOut.Count > 0)
                            {
                                List<InvoiceBuyModel> _lstInvoiceBuyModel = new List<InvoiceBuyModel>();
                                foreach (API.Output.DataInvOut item in _lstDataOut)
                                {
                                    XmlDocument xmlInvoice = new XmlDocument();
                                    // Setting XmlResolver to null means the document's DTDs and
                                    // external entities are not fetched while the XML is loaded.
                                    xmlInvoice.XmlResolver = null;
                                    string xmlSource = Security._base64Decode(item.xml_invoice);
                                    //Loại bỏ BOM
                                    try
                                    {
                                        xmlInvoice.LoadXml(xmlSource);
                                    }
                                    catch
                                    {
                                        // When the first load fails, a leading UTF-8 byte-order
                                        // mark left in the decoded text is removed and the load is
                                        // tried again. If there is no such mark, the document
                                        // stays empty and _readDataXml reports "Lỗi nạp dữ liệu",
                                        // so the item is left out.
                                        string preamble = System.Text.Encoding.UTF8.GetString(System.Text.Encoding.UTF8.GetPreamble());
                                        if (xmlSource.StartsWith(preamble))
                                        {
                                            xmlSource = xmlSource.Remove(0, preamble.Length);
                                            xmlInvoice.LoadXml(xmlSource);
                                        }
                                    }
                                    InvoiceBuyModel _invoiceBuy = null;
                                    string _messageErr = "";

                                    // _readDataXml creates the model and assigns it through the
                                    // ref parameter. A non-empty message means the item is left
                                    // out of the list.
                                    _readDataXml(_objSettings, xmlInvoice, ref _invoiceBuy, ref _messageErr);
                                    if (_messageErr == "")
                                    {
                                        // The original base64 XML is kept as a single view-only
                                        // attachment named Ixvilia.xml and linked to the new
                                        // invoice key.
                                        _invoiceBuy.listAttachFile = new List<AttachFileBuyModel>();
                                        AttachFileBuyModel _attachFile = new AttachFileBuyModel()
                                        {
                                            PK_ATTACH_FILE = Guid.NewGuid().ToString(),
                                            FK_INVOICE = vString._getValueToString(_invoiceBuy.PK_INVOICE),
                                            C_ORDER = 1,
                                            C_PATH = "Ixvilia.xml",
                                            C_FILE_CONTENT = item.xml_invoice,
                                            C_VALUE = "VIEW_ONLY"
                                        };
                                        _invoiceBuy.listAttachFile.Add(_attachFile);
                                        _invoiceBuy.FK_USER = vString._getValueToString(_oUserModel.PK_USER);
                                        // The server's ids link the local row to the server
                                        // invoice. FK_INVOICE_ID is what later adjustment,
                                        // replacement and deletion records use to find their
                                        // original.
                                        _invoiceBuy.FK_INVOICE_ID = item.invoice_id;
                                        _invoiceBuy.FK_ORIGINAL_INVOICE_ID = item.origin_id;
                                        _invoiceBuy.C_VERIFY_INVOICE_CODE = item.invoice_code;
                                        _invoiceBuy.C_LINK_FILE = "https://invoice-portal.example/kiem-tra/";
                                        // The server order is stored as text. The numeric orders
                                        // are what move the cursor at the end.
                                        _invoiceBuy.C_ORDER_SERVER = vString._getValueToString(item.order);
                                        _lstInvoiceBuyModel.Add(_invoiceBuy);
                                    }
                                }
                                if (_lstInvoiceBuyModel != null)
                                {
                                    // All or nothing: if even one item failed to parse, the counts
                                    // differ and nothing from this batch is written, and orderMax
                                    // stays where it was, so the whole batch is fetched again next
                                    // time.
                                    if (_lstInvoiceBuyModel.Count > 0 && _lstInvoiceBuyModel.Count == _lstDataOut.Count)
                                    {
                                        foreach (InvoiceBuyModel _invoiceBuy in _lstInvoiceBuyModel)
                                        {
                                            bool check = true;
                                            // A deletion record (adjustment type 7) whose original
                                            // already exists locally is not inserted. Instead the
                                            // original row is set to type 7 and HD_XOA, and the
                                            // deletion's server id is put into FK_ACCOUNT. If the
                                            // original is not found locally, the deletion record
                                            // is inserted as a new invoice.
                                            if (vString._getValueToString(_invoiceBuy.C_ADJUSTMENT_TYPE) == "7" &&
                                                vString._getValueToString(_invoiceBuy.FK_ORIGINAL_INVOICE_ID) != "")
                                            {
                                                // Values put into the SQL text have single quotes
                                                // doubled so they stay inside the quoted literal.
                                                string _sqlSelect = "select PK_INVOICE from " + connectType +
                                                    " where FK_INVOICE_ID='" + vString._getValueToString(_invoiceBuy.FK_ORIGINAL_INVOICE_ID).Replace("'", "''") + "'";
                                                string PK_INVOICE_REF = vString._getValueToString(_vTransaction._executeScalar(_sqlSelect));
                                                if (PK_INVOICE_REF != "")
                                                {
                                                    check = false;
                                                    _sqlSelect = "update " + connectType;
                                                    _sqlSelect += " set C_ADJUSTMENT_TYPE ='7'";
                                                    _sqlSelect += ", C_PROCESS_INVOICE_STATUS ='HD_XOA'";
                                                    _sqlSelect += ", FK_ACCOUNT ='" + vString._getValueToString(_invoiceBuy.FK_INVOICE_ID).Replace("'", "''") + "'";
                                                    _sqlSelect += " where PK_INVOICE ='" + PK_INVOICE_REF + "'";
                                                    _vTransaction._executeNonQuery(_sqlSelect);
                                                }
                                            }
                                            // Insert order matters: the invoice row goes first,
                                            // then its goods lines and attachments, which refer to
                                            // PK_INVOICE.
                                            if (check == true)
                                            {
                                                string _sqlInsert = InvoiceBuyModel._queryCreateInvoiceBuy(_objSettings, _invoiceBuy, false);
                                                _vTransaction._executeNonQuery(_sqlInsert);
                                                if (_invoiceBuy._lstSanPham != null)
                                                {
                                                    // Goods lines without a name are dropped, and the
                                                    // remaining lines get fresh keys bound to this
                                                    // invoice before they are inserted.
                                                    _invoiceBuy._lstSanPham = _invoiceBuy._lstSanPham
                                                        .Where(p => vString._getValueToString(p.C_GOODS_NAME) != "")
                                                        .ToList();
                                                    foreach (GoodsRelateInvoiceBuyModel _goodsRelateInvoiceBuy in _invoiceBuy._lstSanPham)
                                                    {
                                                        _goodsRelateInvoiceBuy.PK_GOODS_RELATE_INVOICE = Guid.NewGuid().ToString();
                                                        _goodsRelateInvoiceBuy.FK_INVOICE = _invoiceBuy.PK_INVOICE;
                                                        _sqlInsert = GoodsRelateInvoiceBuyModel._queryCreate(_objSettings, _goodsRelateInvoiceBuy, false);
                                                        _vTransaction._executeNonQuery(_sqlInsert);
                                                    }
                                                }
                                                if (_invoiceBuy.listAttachFile != null)
                                                {
                                                    // Attachments without a path are dropped before
                                                    // insert.
                                                    _invoiceBuy.listAttachFile = _invoiceBuy.listAttachFile
                                                        .Where(p => vString._getValueToString(p.C_PATH) != "")
                                                        .ToList();
                                                    foreach (AttachFileBuyModel attachFile in _invoiceBuy.listAttachFile)
                                                    {
                                                        _sqlInsert = AttachFileBuyModel._queryCreate(_objSettings, attachFile, false);
                                                        _vTransaction._executeNonQuery(_sqlInsert);
                                                    }
                                                }

                                                //Nếu hóa đơn là bị thay thế
                                                if (vString._getValueToString(_invoiceBuy.C_ADJUSTMENT_TYPE) == "3" &&
                                                vString._getValueToString(_invoiceBuy.FK_ORIGINAL_INVOICE_ID) != "")
                                                {
                                                    // A replacement invoice (type 3) marks its local
                                                    // original as replaced, setting type 2 and
                                                    // HD_BI_THAY_THE. If the original is not stored
                                                    // locally, nothing is changed.
                                                    _sqlInsert = "select PK_INVOICE from " + connectType +
                                                        " where FK_INVOICE_ID='" + vString._getValueToString(_invoiceBuy.FK_ORIGINAL_INVOICE_ID).Replace("'", "''") + "'";
                                                    string PK_INVOICE_REF = vString._getValueToString(_vTransaction._executeScalar(_sqlInsert));
                                                    if (PK_INVOICE_REF != "")
                                                    {
                                                        _sqlInsert = "update " + connectType;
                                                        _sqlInsert += " set C_ADJUSTMENT_TYPE ='2'";
                                                        _sqlInsert += ", C_PROCESS_INVOICE_STATUS ='HD_BI_THAY_THE'";
                                                        _sqlInsert += " where PK_INVOICE ='" + PK_INVOICE_REF + "'";
                                                        _vTransaction._executeNonQuery(_sqlInsert);
                                                    }
                                                }

                                                //Nếu hóa đơn gốc là bị điều chỉnh tăng giảm
                                                if (vString._getValueToString(_invoiceBuy.C_ADJUSTMENT_TYPE) == "5" &&
                                                    vString._getValueToString(_invoiceBuy.FK_ORIGINAL_INVOICE_ID) != "")
                                                {
                                                    // An adjustment invoice (type 5) marks its local
                                                    // original as adjusted, setting type 4 and
                                                    // HD_BI_DIEU_CHINH, again only when the original is
                                                    // found locally.
                                                    _sqlInsert = "select PK_INVOICE from " + connectType +
                                                        " where FK_INVOICE_ID='" + vString._getValueToString(_invoiceBuy.FK_ORIGINAL_INVOICE_ID).Replace("'", "''") + "'";
                                                    string PK_INVOICE_REF = vString._getValueToString(_vTransaction._executeScalar(_sqlInsert));
                                                    if (PK_INVOICE_REF != "")
                                                    {
                                                        _sqlInsert = "update " + connectType;
                                                        _sqlInsert += " set C_ADJUSTMENT_TYPE ='4'";
                                                        _sqlInsert += ", C_PROCESS_INVOICE_STATUS ='HD_BI_DIEU_CHINH'";
                                                        _sqlInsert += " where PK_INVOICE ='" + PK_INVOICE_REF + "'";
                                                        _vTransaction._executeNonQuery(_sqlInsert);
                                                    }
                                                }
                                            }
                                        }
                                        // The cursor moves to the largest order in the batch, so
                                        // the next call asks only for later invoices.
                                        orderMax = _lstDataOut.Max(x => x.order);
                                        return true;
                                    }
                                    else
                                    {
                                        return false;
                                    }
                                }
                                else
                                {
                                    return false;
                                }
                            }
                            else
                            {
                                return false;
                            }
                        }
                        else
                        {
                            return false;
                        }
                    }
                    else
                    {
                        return false;
                    }
                }
                else
                {
                    return false;
                }
            }
            catch
            {
                return false;
            }
        }
        /// <summary>
        /// Builds an InvoiceBuyModel, with its goods lines, from an invoice XML in the inv
        /// namespace. Values are matched by lowercased element name including the literal inv:
        /// prefix, so elements written with any other prefix are not read. An empty document sets
        /// the error message and returns with the model left unset. Any exception sets the same
        /// message and is rethrown to the caller.
        /// </summary>
        public static void _readDataXml(objSettings _objSettings, XmlDocument xmlDoc,
            ref InvoiceBuyModel _objInvoiceBuy, ref string _messageErr)
        {
            try
            {
                // A null document is replaced by an empty one so the check below reports it as a
                // load error rather than throwing.
                if (xmlDoc == null)
                    xmlDoc = new XmlDocument();
                if (vString._getValueToString(xmlDoc.InnerXml) == "")
                {
                    _messageErr = "Lỗi nạp dữ liệu";
                    return;
                }
                // All XPath queries share the inv prefix mapped to the tax-authority invoice
                // namespace. The document root must be transaction, containing invoices and then
                // invoice.
                string path = "//inv:transaction/inv:invoices";
                XmlNamespaceManager manager = new XmlNamespaceManager(xmlDoc.NameTable);
                manager.AddNamespace("inv", "http://laphoadon.gdt.gov.vn/2014/09/invoicexml/v1");
                XmlNodeList xmlInvoiceData = xmlDoc.SelectNodes(path + "/inv:invoice/inv:invoiceData", manager);
                XmlNodeList xmlItem = xmlDoc.SelectNodes(path + "/inv:invoice/inv:invoiceData/inv:items/inv:item", manager);
                XmlNodeList xmlInvoiceTaxBreakdown = xmlDoc.SelectNodes(path + "/inv:invoice/inv:invoiceData/inv:invoiceTaxBreakdowns/inv:invoiceTaxBreakdown", manager);
                XmlNodeList xmlPayment = xmlDoc.SelectNodes(path + "/inv:invoice/inv:invoiceData/inv:payments/inv:payment", manager);
                XmlNodeList xmlSignature = xmlDoc.SelectNodes(path + "/inv:invoice/Signature", manager);
                // The signing certificate is searched first without a namespace and then in the
                // XML-DSig namespace. The first match's text, the base64 certificate, is stored.
                XmlNodeList xmlX509Certificate = xmlDoc.GetElementsByTagName("X509Certificate");
                if (xmlX509Certificate == null || xmlX509Certificate.Count == 0)
                    xmlX509Certificate = xmlDoc.GetElementsByTagName("X509Certificate", "http://www.w3.org/2000/09/xmldsig#");
                // A new invoice key is created here, and the goods lines and the attachment built
                // by the caller are tied to it.
                _objInvoiceBuy = new InvoiceBuyModel();
                _objInvoiceBuy._lstSanPham = new List<GoodsRelateInvoiceBuyModel>();
                _objInvoiceBuy.PK_INVOICE = Guid.NewGuid().ToString();
                _objInvoiceBuy.C_CREATE_DATE = vDateTime._getDateTimeClient(_objSettings);
                if (xmlX509Certificate != null && xmlX509Certificate.Count > 0)
                    _objInvoiceBuy.C_CERTIFICATE_INFO = xmlX509Certificate[0].InnerText;
                _objInvoiceBuy.C_FILE_NAME = "Ixvilia.xml";
                _objInvoiceBuy.C_ADD_INVOICE_FORM = "TU_DONG";
                // These strings keep the raw text of chosen amounts so their decimal places can be
                // counted at the end. They start as "0", so an amount that never appears counts as
                // 0 decimals.
                string tongchuavat = "0";
                string tienvat5 = "0";
                string tientt = "0";
                string ck = "0";
                string tienvat10 = "0";
                string dongia = "0";
                string soluong = "0";
                string thanhtien = "0";
                string tygia = "0";
                // Invoice-level fields. When an element appears more than once, the last
                // occurrence wins. Numbers and dates are converted with the library helpers, and
                // the totals are set only when the text is not empty.
                foreach (XmlNode itemInvoice in xmlInvoiceData)
                {
                    XmlNodeList lstChild = itemInvoice.ChildNodes;
                    foreach (XmlNode itemChild in lstChild)
                    {
                        switch (itemChild.Name.Trim().ToLower())
                        {
                            case "inv:invoicetype":
                                _objInvoiceBuy.C_INVOICE_TYPE = itemChild.InnerText.Trim();
                                break;
                            case "inv:invoicename":
                                _objInvoiceBuy.C_INVOICE_NAME = itemChild.InnerText.Trim();
                                break;
                            case "inv:templatecode":
                                _objInvoiceBuy.C_TEMPLATE_CODE = itemChild.InnerText.Trim();
                                break;
                            case "inv:invoiceseries":
                                _objInvoiceBuy.C_INVOICE_SERIES = itemChild.InnerText.Trim();
                                break;
                            case "inv:invoicenumber":
                                _objInvoiceBuy.C_INVOICE_NUMBER = NumberUtils._attemptConvertInt(itemChild.InnerText.Trim());
                                break;
                            case "inv:invoiceissueddate":
                                _objInvoiceBuy.C_INVOICE_ISSUED_DATE = vDateTime._convertToDataTime(itemChild.InnerText.Trim());
                                break;
                            case "inv:signeddate":
                                _objInvoiceBuy.C_SIGNED_DATE = vDateTime._convertToDataTime(itemChild.InnerText.Trim());
                                break;
                            case "inv:submitteddate":
                                _objInvoiceBuy.C_SUBMITTED_DATE = vDateTime._convertToDataTime(itemChild.InnerText.Trim());
                                break;
                            case "inv:currencycode":
                                _objInvoiceBuy.C_CURRENCY_CODE = vString._getValueToString(itemChild.InnerText.Trim());
                                break;
                            case "inv:exchangerate":
                                _objInvoiceBuy.C_EXCHANG_RATE = NumberUtils._attemptConvertDecimal(itemChild.InnerText.Trim());
                                tygia = itemChild.InnerText.Trim();
                                break;
                            // Adjustment types 1, 3, 5 and 7 map to the process statuses HD_GOC,
                            // HD_THAY_THE, HD_DIEU_CHINH and HD_XOA. Any other value leaves the
                            // status unset, but the raw type is still stored.
                            case "inv:adjustmenttype":
                                switch (NumberUtils._attemptConvertInt(itemChild.InnerText.Trim()))
                                {
                                    case 1:
                                        _objInvoiceBuy.C_PROCESS_INVOICE_STATUS = "HD_GOC";
                                        break;
                                    case 3:
                                        _objInvoiceBuy.C_PROCESS_INVOICE_STATUS = "HD_THAY_THE";
                                        break;
                                    case 5:
                                        _objInvoiceBuy.C_PROCESS_INVOICE_STATUS = "HD_DIEU_CHINH";
                                        break;
                                    case 7:
                                        _objInvoiceBuy.C_PROCESS_INVOICE_STATUS = "HD_XOA";
                                        break;
                                }
                                _objInvoiceBuy.C_ADJUSTMENT_TYPE = vString._getValueToString(itemChild.InnerText.Trim());
                                break;
                            case "inv:sellerlegalname":
                                _objInvoiceBuy.C_SELLER_LEGAL_NAME = vString._getValueToString(itemChild.InnerText.Trim());
                                break;
                            case "inv:sellertaxcode":
                                _objInvoiceBuy.C_SELLER_TAXCODE = vString._getValueToString(itemChild.InnerText.Trim());
                                break;
                            case "inv:selleraddressline":
                                _objInvoiceBuy.C_SELLER_ADDRESS_LINE = vString._getValueToString(itemChild.InnerText.Trim());
                                break;
                            case "inv:sellerphonenumber":
                                _objInvoiceBuy.C_SELLER_MOBILE = vString._getValueToString(itemChild.InnerText.Trim());
                                break;
                            case "inv:selleremail":
                                _objInvoiceBuy.C_SELLER_EMAIL = vString._getValueToString(itemChild.InnerText.Trim());
                                break;
                            case "inv:sellerbankname":
                                _objInvoiceBuy.C_BANK_NAME = vString._getValueToString(itemChild.InnerText.Trim());
                                break;
                            case "inv:sumoftotallineamountwithoutvat":
                                if (itemChild.InnerText.Trim() != "")
                                    _objInvoiceBuy.C_TOTAL = NumberUtils._attemptConvertDecimal(itemChild.InnerText.Trim());
                                tongchuavat = itemChild.InnerText.Trim();
                                break;
                            case "inv:totalvatamount":
                                if (itemChild.InnerText.Trim() != "")
                                    _objInvoiceBuy.C_TOTAL_VAT = NumberUtils._attemptConvertDecimal(itemChild.InnerText.Trim());
                                tienvat5 = itemChild.InnerText.Trim();
                                break;
                            case "inv:totalamountwithvat":
                                if (itemChild.InnerText.Trim() != "")
                                    _objInvoiceBuy.C_TOTAL_PAYMENT = NumberUtils._attemptConvertDecimal(itemChild.InnerText.Trim());
                                tientt = itemChild.InnerText.Trim();
                                break;
                            case "inv:discountamount":
                                if (itemChild.InnerText.Trim() != "")
                                    _objInvoiceBuy.C_TOTAL_DISCOUNT = NumberUtils._attemptConvertDecimal(itemChild.InnerText.Trim());
                                ck = itemChild.InnerText.Trim();
                                break;
                            case "inv:totalamountwithvatinwords":
                                _objInvoiceBuy.C_TOTAL_PAYMENT_WORD = vString._getValueToString(itemChild.InnerText.Trim());
                                break;
                            default:
                                break;
                        }
                    }
                }
                // C_TOTAL_VAT5 first holds the rate, 5 or 10, as a marker, and the following
                // vatTaxAmount replaces it. For example, rate 10 and amount 1000 give
                // C_TOTAL_VAT10 = 1000 and C_TOTAL_VAT5 = null. This relies on the rate element
                // coming before the amount within each breakdown.
                foreach (XmlNode itemTax in xmlInvoiceTaxBreakdown)
                {
                    XmlNodeList lstChild = itemTax.ChildNodes;
                    foreach (XmlNode itemChild in lstChild)
                    {
                        switch (itemChild.Name.Trim().ToLower())
                        {
                            case "inv:vatpercentage":
                                if (NumberUtils._attemptConvertInt(itemChild.InnerText.Trim()) == 5)
                                    _objInvoiceBuy.C_TOTAL_VAT5 = 5;
                                else if (NumberUtils._attemptConvertInt(itemChild.InnerText.Trim()) == 10)
                                    _objInvoiceBuy.C_TOTAL_VAT5 = 10;
                                tienvat10 = itemChild.InnerText.Trim();
                                break;
                            case "inv:vattaxamount":
                                if (_objInvoiceBuy.C_TOTAL_VAT5 == 5)
                                {
                                    if (itemChild.InnerText.Trim() != "")
                                        _objInvoiceBuy.C_TOTAL_VAT5 = NumberUtils._attemptConvertDecimal(itemChild.InnerText.Trim());
                                    _objInvoiceBuy.C_TOTAL_VAT10 = null;
                                }
                                else if (_objInvoiceBuy.C_TOTAL_VAT5 == 10)
                                {
                                    if (itemChild.InnerText.Trim() != "")
                                        _objInvoiceBuy.C_TOTAL_VAT10 = NumberUtils._attemptConvertDecimal(itemChild.InnerText.Trim());
                                    _objInvoiceBuy.C_TOTAL_VAT5 = null;
                                }
                                tienvat5 = itemChild.InnerText.Trim();
                                break;
                            default:
                                break;
                        }
                    }
                }
                // Whichever payment method name comes last, plain or extended, is the one kept.
                foreach (XmlNode itemPayment in xmlPayment)
                {
                    XmlNodeList lstChild = itemPayment.ChildNodes;
                    foreach (XmlNode itemChild in lstChild)
                    {
                        switch (itemChild.Name.Trim().ToLower())
                        {
                            case "inv:paymentmethodname":
                            case "inv:paymentmethodnameext":
                                _objInvoiceBuy.C_PAYMENT_METHOD_NAME = vString._getValueToString(itemChild.InnerText.Trim());
                                break;
                            default:
                                break;
                        }
                    }
                }
                // The first two characters of the template code choose the goods group for every
                // line: "01" gives NHOM1 and anything else, including an empty code, gives NHOM4.
                // The group name comes from the purchase goods-group list.
                string templatePrefix = "";
                if (vString._getValueToString(_objInvoiceBuy.C_TEMPLATE_CODE) != "")
                {
                    templatePrefix = vString._getValueToString(_objInvoiceBuy.C_TEMPLATE_CODE).Substring(0, 2);
                }
                // Each item element becomes one goods line with its own key, linked to the invoice
                // created above.
                foreach (XmlNode itemGoodServices in xmlItem)
                {
                    GoodsRelateInvoiceBuyModel _sp = new GoodsRelateInvoiceBuyModel();
                    _sp.PK_GOODS_RELATE_INVOICE = Guid.NewGuid().ToString();
                    _sp.FK_INVOICE = _objInvoiceBuy.PK_INVOICE;

                    //nhóm hàng hóa
                    if (templatePrefix == "01")
                    {
                        _sp.C_MADE_IN_CODE = "NHOM1";
                    }
                    else
                    {
                        _sp.C_MADE_IN_CODE = "NHOM4";
                    }
                    objGennerateSelectBox objNhom = objGennerateSelectBox._loadNhomHHDVMuaVao()
                   .Where(p => p.C_CODE == _sp.C_MADE_IN_CODE)
                    .FirstOrDefault();
                    if (objNhom != null)
                        _sp.C_MADE_IN_NAME = objNhom.C_NAME;
                    XmlNodeList lstChild = itemGoodServices.ChildNodes;
                    foreach (XmlNode itemChild in lstChild)
                    {
                        switch (itemChild.Name.Trim().ToLower())
                        {
                            case "inv:linenumber":
                                if (itemChild.InnerText.Trim() != "")
                                {
                                    _sp.C_ORDER = NumberUtils._attemptConvertInt(itemChild.InnerText.Trim());
                                    _sp.C_STT = NumberUtils._attemptConvertInt(itemChild.InnerText.Trim());
                                }
                                break;
                            case "inv:itemcode":
                                _sp.C_GOODS_CODE = itemChild.InnerText.Trim();
                                break;
                            case "inv:itemname":
                                _sp.C_GOODS_NAME = itemChild.InnerText.Trim();
                                break;
                            case "inv:unitcode":
                                _sp.C_CAL_UNIT_CODE = itemChild.InnerText.Trim();
                                break;
                            case "inv:unitname":
                                _sp.C_CAL_UNIT = itemChild.InnerText.Trim();
                                break;
                            case "inv:unitprice":
                                if (itemChild.InnerText.Trim() != "")
                                    _sp.C_PRICE = NumberUtils._attemptConvertDecimal(itemChild.InnerText.Trim());
                                dongia = itemChild.InnerText.Trim();
                                break;
                            case "inv:quantity":
                                if (itemChild.InnerText.Trim() != "")
                                    _sp.C_NUMBER = NumberUtils._attemptConvertDecimal(itemChild.InnerText.Trim());
                                soluong = itemChild.InnerText.Trim();
                                break;
                            case "inv:itemtotalamountwithoutvat":
                                if (itemChild.InnerText.Trim() != "")
                                    _sp.C_MONEY = NumberUtils._attemptConvertDecimal(itemChild.InnerText.Trim());
                                thanhtien = itemChild.InnerText.Trim();
                                break;
                            case "inv:vatpercentage":
                                if (itemChild.InnerText.Trim() != "")
                                    _sp.C_VAT = NumberUtils._attemptConvertInt(itemChild.InnerText.Trim());
                                tienvat10 = itemChild.InnerText.Trim();
                                break;
                            case "inv:vatamount":
                                if (itemChild.InnerText.Trim() != "")
                                    _sp.C_TOTAL_VAT = NumberUtils._attemptConvertDecimal(itemChild.InnerText.Trim());
                                tienvat5 = itemChild.InnerText.Trim();
                                break;
                            default:
                                break;
                        }
                    }
                    // The line total is the amount before VAT plus the VAT amount, for example
                    // 100000 + 10000 = 110000. With no VAT amount it equals the amount before VAT.
                    if (_sp.C_TOTAL_VAT != null)
                        _sp.C_TOTAL_PAYMENT = _sp.C_MONEY + _sp.C_TOTAL_VAT;
                    else
                        _sp.C_TOTAL_PAYMENT = _sp.C_MONEY;
                    _sp.C_STATUS = "HOAT_DONG";
                    // A missing item code is stored as an empty string rather than null.
                    if (_sp.C_GOODS_CODE == null)
                        _sp.C_GOODS_CODE = "";
                    _objInvoiceBuy._lstSanPham.Add(_sp);
                }

                #region function check số lượng
                // Counts the digits after the dot in the raw text of each tracked amount. For
                // example, a quantity of "12.345" gives 3 and "12" gives 0. Because each variable
                // is overwritten as the XML is read, only the last line's, or the last
                // breakdown's, text is counted.
                int soluongcheck = 0;
                if (soluong.Contains("."))
                    soluongcheck = soluong.Substring(soluong.IndexOf(".") + 1).Length;
                int dongiacheck = 0;
                if (dongia.Contains("."))
                    dongiacheck = dongia.Substring(dongia.IndexOf(".") + 1).Length;
                int thanhtiencheck = 0;
                if (thanhtien.Contains("."))
                    thanhtiencheck = thanhtien.Substring(thanhtien.IndexOf(".") + 1).Length;
                int tienvat10check = 0;
                if (tienvat10.Contains("."))
                    tienvat10check = tienvat10.Substring(tienvat10.IndexOf(".") + 1).Length;
                int tienvat5check = 0;
                if (tienvat5.Contains("."))
                    tienvat5check = tienvat5.Substring(tienvat5.IndexOf(".") + 1).Length;
                int tongchuavatcheck = 0;
                if (tongchuavat.Contains("."))
                    tongchuavatcheck = tongchuavat.Substring(tongchuavat.IndexOf(".") + 1).Length;
                int tientoncheck = 0;
                if (tientt.Contains("."))
                    tientoncheck = tientt.Substring(tientt.IndexOf(".") + 1).Length;
                int cktoncheck = 0;
                if (ck.Contains("."))
                    cktoncheck = ck.Substring(ck.IndexOf(".") + 1).Length;
                int tiengiacheck = 0;
                if (tygia.Contains("."))
                    tiengiacheck = tygia.Substring(tygia.IndexOf(".") + 1).Length;
                #endregion

                #region Function tạo cấu trúc chiều dài số
                // The decimal-structure string is built only when it is empty, as KEY-digits pairs
                // separated by semicolons. For example, quantity "2.5" and every other amount
                // whole give "SO_LUONG-1;DONGIA_NT-0;DON_GIA-0;…". DONGIA_NT and TY_LE_CK are
                // always 0.
                if(vString._getValueToString(_objInvoiceBuy.C_STRUCTURE_DECIMAL)=="")
                _objInvoiceBuy.C_STRUCTURE_DECIMAL = "SO_LUONG-" + soluongcheck +
                    ";DONGIA_NT-0;DON_GIA-" + dongiacheck +
                    ";THANH_TIEN-" + thanhtiencheck +
                    ";VAT-" + tienvat10check +
                    ";TY_LE_CK-0;TIEN_CHIETKHAU-" + cktoncheck +
                    ";TIEN_THUE-" + tienvat5check +
                    ";TONG_TIEN-" + tongchuavatcheck +
                    ";TONGTIEN_THANHTOAN-" + tientoncheck +
                    ";TY_GIA-" + tiengiacheck;
                #endregion
            }
            catch
            {
                // The message is set for the caller and the exception is then rethrown, so in
                // _synchronousInvoiceBuy it ends in that method's catch, which returns false for
                // the whole batch.
                _messageErr = "Lỗi nạp dữ liệu";
                throw;
            }
        }
    }
}
