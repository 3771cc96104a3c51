/*
 * Wraps a stored invoice attachment row with display helpers and the static methods that read,
 * save, delete and sign attachments. Every data method switches on the connection type string and
 * opens a new MySQL or SQL Server entity context. The matching constructor and ConvertIEnumerate
 * overload turn either provider's row into this one model, so callers handle a single type.
 * Signing starts in _pushFileAttach, which picks the enabled attachments, gets and checks a
 * certificate, and calls _createContentFileAttach for each file. That method returns the signed
 * content, or an empty string with a message. The signed content goes into clones, so the loaded
 * list keeps its values.
 */
using DevExpress.XtraReports.UI;
using IXVILIA.LIB.Database.MySql;
using IXVILIA.LIB.Database.SqlServer;
using IXVILIA.LIB.Library;
using static IXVILIA.LIB.Library.vAPI;
using static IXVILIA.LIB.Library.vAPI.OutputData;
using IXVILIA.LIB.Signer;
using Newtonsoft.Json;
using System;
using System.Collections.Generic;
using System.ComponentModel.DataAnnotations;
using System.ComponentModel.DataAnnotations.Schema;
using System.IO;
using System.Linq;
using System.Security.Cryptography.X509Certificates;
using System.Text.RegularExpressions;

namespace IXVILIA.LIB.Model
{
    /// <summary>
    /// Inherits the MySQL row type, so its columns double as the model's fields; ICloneable lets
    /// the signing step copy an attachment before filling in its content.
    /// </summary>
    public class AttachFileModel : mysql_t_ihd_attach_file, ICloneable
    {
        public bool Select { get; set; }
        public bool IsUpdate { get; set; }
        /// <summary>
        /// Set to true for every row returned by _loadData; _pushFileAttach only sends items where
        /// it is true.
        /// </summary>
        public bool IsEnable { get; set; }
        public string Link { get; set; }
        public string Delete { get; set; }
        public string View { get; set; }
        /// <summary>
        /// Resolves C_PATH as given first, then relative to Publib.PathDataFilesAttach. It returns
        /// an empty string when neither file exists, so a stored path to a missing file shows no
        /// name. Example: C_PATH "u1\\a\\scan.pdf" that exists only under the attachment root gives
        /// "scan.pdf".
        /// </summary>
        public string FileName
        {
            get
            {
                if (vString._getValueToString(C_PATH) != "")
                {
                    if (File.Exists(C_PATH))
                    {
                        FileInfo item = new FileInfo(vString._getValueToString(C_PATH));
                        if (item != null)
                            return item.Name;
                    }
                    else if (File.Exists(Publib.PathDataFilesAttach + C_PATH))
                    {
                        FileInfo item = new FileInfo(vString._getValueToString(Publib.PathDataFilesAttach + C_PATH));
                        if (item != null)
                            return item.Name;
                    }
                }
                return "";
            }
        }
        /// <summary>
        /// Unlike FileName this never touches the disk: it takes the text after the last backslash
        /// of C_PATH. Example: "u1\\01GTKT0.001_AA.19E_123\\scan.pdf" gives "scan.pdf", and a path
        /// with no backslash is returned whole. _getDataByName matches on this value.
        /// </summary>
        public string FileName1
        {
            get
            {
                if (vString._getValueToString(C_PATH) != "")
                {
                    List<string> _ListData = vString._getValueToString(C_PATH).Split('\\').ToList();
                    if (_ListData.Count > 0)
                    {
                        return _ListData.LastOrDefault();
                    }
                }
                return "";
            }
        }
        /// <summary>
        /// Uses the same two-step file lookup as FileName and returns the extension without its
        /// dot, keeping its case; ".PDF" gives "PDF". A missing file gives an empty string.
        /// </summary>
        public string ExtensionFile
        {
            get
            {
                if (vString._getValueToString(C_PATH) != "")
                {
                    if (File.Exists(C_PATH))
                    {
                        FileInfo item = new FileInfo(vString._getValueToString(C_PATH));
                        if (item != null)
                            return item.Extension.Replace(".", "");
                    }
                    else if (File.Exists(Publib.PathDataFilesAttach + C_PATH))
                    {
                        FileInfo item = new FileInfo(vString._getValueToString(Publib.PathDataFilesAttach + C_PATH));
                        if (item != null)
                            return item.Extension.Replace(".", "");
                    }
                }
                return "";
            }
        }

        public AttachFileModel()
        {
        }
        /// <summary>
        /// Copies each MySQL column. C_ORDER is taken as is; the other columns go through
        /// vString._getValueToString.
        /// </summary>
        public AttachFileModel(mysql_t_ihd_attach_file _item)
        {
            PK_ATTACH_FILE = vString._getValueToString(_item.PK_ATTACH_FILE);
            FK_ACCOUNT = vString._getValueToString(_item.FK_ACCOUNT);
            FK_INVOICE = vString._getValueToString(_item.FK_INVOICE);
            C_FILE_CONTENT = vString._getValueToString(_item.C_FILE_CONTENT);
            C_PATH = vString._getValueToString(_item.C_PATH);
            C_ORDER = _item.C_ORDER;
            C_VALUE = vString._getValueToString(_item.C_VALUE);
            C_SWITCH_STATUS = vString._getValueToString(_item.C_SWITCH_STATUS);
        }
        /// <summary>
        /// Same mapping as the MySQL constructor, so rows from either database produce models with
        /// the same field values.
        /// </summary>
        public AttachFileModel(mssql_t_ihd_attach_file _item)
        {
            PK_ATTACH_FILE = vString._getValueToString(_item.PK_ATTACH_FILE);
            FK_ACCOUNT = vString._getValueToString(_item.FK_ACCOUNT);
            FK_INVOICE = vString._getValueToString(_item.FK_INVOICE);
            C_FILE_CONTENT = vString._getValueToString(_item.C_FILE_CONTENT);
            C_PATH = vString._getValueToString(_item.C_PATH);
            C_ORDER = _item.C_ORDER;
            C_VALUE = vString._getValueToString(_item.C_VALUE);
            C_SWITCH_STATUS = vString._getValueToString(_item.C_SWITCH_STATUS);
        }

        #region Method

        /// <summary>
        /// Shallow copy. The fields are strings and value types, so giving the copy a new
        /// C_FILE_CONTENT leaves the original's value unchanged.
        /// </summary>
        public object Clone()
        {
            return this.MemberwiseClone();
        }
        /// <summary>
        /// A null input gives an empty list, not null. Each element is cloned, so changing a field
        /// on the new list leaves the old items as they were.
        /// </summary>
        public static List<AttachFileModel> _cloneList(List<AttachFileModel> lst)
        {
            List<AttachFileModel> _objNew = new List<AttachFileModel>();
            if (lst != null)
            {
                foreach (var item in lst)
                {
                    _objNew.Add((AttachFileModel)item.Clone());
                }
            }
            return _objNew;
        }
        /// <summary>
        /// Loads an invoice's attachments ordered by C_ORDER, then filters in memory. An unknown
        /// connection type gives an empty list. Any error is shown with Publib._showError and then
        /// rethrown, so callers must still handle it.
        /// </summary>
        public static List<AttachFileModel> _loadData(objSettings _objSettings, InvoiceModel obj, bool _isHĐXoa)
        {
            try
            {
                List<AttachFileModel> _objListData = new List<AttachFileModel>();
                switch (_objSettings._oConnectionType.ConnectionType)
                {
                    case "MySqlServer":
                        mysql_ihoadonEntities mysql = new mysql_ihoadonEntities(_objSettings._oConnectionType);
                        var _data = mysql.mysql_t_ihd_attach_file.Where(p => p.FK_INVOICE == obj.PK_INVOICE).OrderBy(p => p.C_ORDER).ToList();
                        _objListData = ConvertIEnumerate(_data);
                        mysql.Dispose();
                        break;
                    case "SqlServer":
                        mssql_ihoadonEntities mssql = new mssql_ihoadonEntities(_objSettings._oConnectionType);
                        var _data1 = mssql.mssql_t_ihd_attach_file.Where(p => p.FK_INVOICE == obj.PK_INVOICE).OrderBy(p => p.C_ORDER).ToList();
                        _objListData = ConvertIEnumerate(_data1);
                        mssql.Dispose();
                        break;
                }
                // With _isHĐXoa set, only rows whose C_VALUE is not empty and equals the invoice's
                // C_PROCESS_INVOICE_STATUS are kept, so rows with empty C_VALUE drop out.
                // Otherwise only rows with C_VALUE "HD_XOA" are dropped. Example: with statuses
                // "A", "", "HD_XOA" and the invoice at "A", the first case keeps "A" and the
                // second keeps "A" and "".
                if (_isHĐXoa)
                    _objListData = _objListData.Where(p => (vString._getValueToString(p.C_VALUE)) != "" ? p.C_VALUE == vString._getValueToString(obj.C_PROCESS_INVOICE_STATUS) : false).ToList();
                else
                    _objListData = _objListData.Where(p => p.C_VALUE != "HD_XOA").ToList();
                // The copied list holds the same objects, so setting IsEnable here marks every
                // item in the returned list.
                _objListData.Select(item => item).ToList().ForEach(p =>
                {
                    p.IsEnable = true;
                });
                return _objListData;
            }
            catch (Exception ex)
            {
                Publib._showError(ex);
                throw;
            }
        }
        /// <summary>
        /// Returns rows from all invoices whose C_SWITCH_STATUS is null or empty, with no ordering.
        /// Both checks are needed because the column can hold either value.
        /// </summary>
        public static List<AttachFileModel> _loadDataConvert(objSettings _objSettings)
        {
            try
            {
                List<AttachFileModel> _objListData = new List<AttachFileModel>();
                switch (_objSettings._oConnectionType.ConnectionType)
                {
                    case "MySqlServer":
                        mysql_ihoadonEntities mysql = new mysql_ihoadonEntities(_objSettings._oConnectionType);
                        var _data = mysql.mysql_t_ihd_attach_file.Where(p => p.C_SWITCH_STATUS == null || p.C_SWITCH_STATUS == "").ToList();
                        _objListData = ConvertIEnumerate(_data);
                        mysql.Dispose();
                        break;
                    case "SqlServer":
                        mssql_ihoadonEntities mssql = new mssql_ihoadonEntities(_objSettings._oConnectionType);
                        var _data1 = mssql.mssql_t_ihd_attach_file.Where(p => p.C_SWITCH_STATUS == null || p.C_SWITCH_STATUS == "").ToList();
                        _objListData = ConvertIEnumerate(_data1);
                        mssql.Dispose();
                        break;
                }
                return _objListData;
            }
            catch (Exception ex)
            {
                Publib._showError(ex);
                throw;
            }
        }
        /// <summary>
        /// Loads every attachment of the invoice and returns the first one whose last path segment
        /// equals _name. The match is exact and case-sensitive, and null is returned when nothing
        /// matches. Unlike _loadData, no HD_XOA filter is applied and IsEnable is left false.
        /// </summary>
        public static AttachFileModel _getDataByName(objSettings _objSettings, InvoiceModel obj, string _name)
        {
            try
            {
                AttachFileModel _objData = new AttachFileModel();
                List<AttachFileModel> _objListData = new List<AttachFileModel>();
                switch (_objSettings._oConnectionType.ConnectionType)
                {
                    case "MySqlServer":
                        mysql_ihoadonEntities mySql = new mysql_ihoadonEntities(_objSettings._oConnectionType);
                        var _data1 = mySql.mysql_t_ihd_attach_file.Where(p => p.FK_INVOICE == obj.PK_INVOICE).OrderBy(p => p.C_ORDER).ToList();
                        _objListData = ConvertIEnumerate(_data1);
                        mySql.Dispose();
                        break;
                    case "SqlServer":
                        mssql_ihoadonEntities mssql = new mssql_ihoadonEntities(_objSettings._oConnectionType);
                        var _data = mssql.mssql_t_ihd_attach_file.Where(p => p.FK_INVOICE == obj.PK_INVOICE).OrderBy(p => p.C_ORDER).ToList();
                        _objListData = ConvertIEnumerate(_data);
                        mssql.Dispose();
                        break;
                }
                _objData = _objListData.Where(p => p.FileName1 == _name).FirstOrDefault();
                return _objData;
            }
            catch (Exception)
            {
                throw;
            }
        }
        /// <summary>
        /// Returns the row with this primary key, or null when none exists; the object made at the
        /// start is always overwritten by FirstOrDefault.
        /// </summary>
        public static AttachFileModel _getDataById(objSettings _objSettings, string id)
        {
            try
            {
                AttachFileModel _objData = new AttachFileModel();
                List<AttachFileModel> _objListData = new List<AttachFileModel>();
                switch (_objSettings._oConnectionType.ConnectionType)
                {
                    case "MySqlServer":
                        mysql_ihoadonEntities mySql = new mysql_ihoadonEntities(_objSettings._oConnectionType);
                        var _data1 = mySql.mysql_t_ihd_attach_file.Where(p => p.PK_ATTACH_FILE == id).OrderBy(p => p.C_ORDER).ToList();
                        _objListData = ConvertIEnumerate(_data1);
                        mySql.Dispose();
                        break;
                    case "SqlServer":
                        mssql_ihoadonEntities mssql = new mssql_ihoadonEntities(_objSettings._oConnectionType);
                        var _data = mssql.mssql_t_ihd_attach_file.Where(p => p.PK_ATTACH_FILE == id).OrderBy(p => p.C_ORDER).ToList();
                        _objListData = ConvertIEnumerate(_data);
                        mssql.Dispose();
                        break;
                }
                _objData = _objListData.FirstOrDefault();
                return _objData;
            }
            catch (Exception)
            {
                throw;
            }
        }
        /// <summary>
        /// Inserts the model when _isUpdate is false; otherwise copies its properties onto the
        /// stored row with the same PK_ATTACH_FILE. SaveChanges never returns a negative number, so
        /// the result is true whenever no exception is thrown, including an update that matched no
        /// row. An unknown connection type returns false.
        /// </summary>
        public static bool _update(objSettings _objSettings, AttachFileModel _obj, bool _isUpdate)
        {
            try
            {
                // An attachment without an account takes the user name from the invoice server
                // config, or an empty value when that config is null.
                if (vString._getValueToString(_obj.FK_ACCOUNT) == "")
                    _obj.FK_ACCOUNT = vString._getValueToString(_objSettings._oServerConfigHoaDon != null ? _objSettings._oServerConfigHoaDon.UserName : "");
                bool ischeck = false;
                switch (_objSettings._oConnectionType.ConnectionType)
                {
                    case "MySqlServer":
                        mysql_ihoadonEntities mysql = new mysql_ihoadonEntities(_objSettings._oConnectionType);
                        mysql_t_ihd_attach_file _objData = new mysql_t_ihd_attach_file();
                        if (!_isUpdate)
                        {
                            _objData = CloneObject._copyPropertiesTo(_obj, new mysql_t_ihd_attach_file());
                            mysql.mysql_t_ihd_attach_file.Add(_objData);
                        }
                        else
                        {
                            _objData = mysql.mysql_t_ihd_attach_file.Where(p => p.PK_ATTACH_FILE == _obj.PK_ATTACH_FILE).FirstOrDefault();
                            if (_objData != null) CloneObject._copyPropertiesTo(_obj, _objData);
                        }
                        if (mysql.SaveChanges() >= 0) ischeck = true;
                        mysql.Dispose();
                        break;
                    case "SqlServer":
                        mssql_ihoadonEntities mssql = new mssql_ihoadonEntities(_objSettings._oConnectionType);
                        // This copy is only used for inserts; in the update branch it is replaced
                        // by the row loaded from the database.
                        mssql_t_ihd_attach_file _objData1 = CloneObject._copyPropertiesTo(_obj, new mssql_t_ihd_attach_file());
                        if (!_isUpdate)
                        {
                            mssql.mssql_t_ihd_attach_file.Add(_objData1);
                        }
                        else
                        {
                            _objData1 = mssql.mssql_t_ihd_attach_file.Where(p => p.PK_ATTACH_FILE == _obj.PK_ATTACH_FILE).FirstOrDefault();
                            if (_objData1 != null) CloneObject._copyPropertiesTo(_obj, _objData1);
                        }
                        if (mssql.SaveChanges() >= 0) ischeck = true;
                        mssql.Dispose();
                        break;
                }
                return ischeck;
            }
            catch (Exception)
            {
                throw;
            }
        }
        /// <summary>
        /// Removes all attachment rows of the invoice in one SaveChanges. It returns true even when
        /// the invoice had no attachments, and false only for an unknown connection type.
        /// </summary>
        public static bool _deleteByInvoice(objSettings _objSettings, InvoiceModel _obj)
        {
            try
            {
                bool ischeck = false;
                switch (_objSettings._oConnectionType.ConnectionType)
                {
                    case "MySqlServer":
                        mysql_ihoadonEntities mySql = new mysql_ihoadonEntities(_objSettings._oConnectionType);
                        var _data = mySql.mysql_t_ihd_attach_file.Where(p => p.FK_INVOICE == _obj.PK_INVOICE).ToList();
                        if (_data.Count > 0)
                        {
                            foreach (var item in _data)
                            {
                                mySql.mysql_t_ihd_attach_file.Remove(item);
                            }
                        }
                        mySql.SaveChanges();
                        mySql.Dispose();
                        ischeck = true;
                        break;
                    case "SqlServer":
                        mssql_ihoadonEntities mssql = new mssql_ihoadonEntities(_objSettings._oConnectionType);
                        var _data1 = mssql.mssql_t_ihd_attach_file.Where(p => p.FK_INVOICE == _obj.PK_INVOICE).ToList();
                        if (_data1.Count > 0)
                        {
                            foreach (var item in _data1)
                            {
                                mssql.mssql_t_ihd_attach_file.Remove(item);
                            }
                        }
                        mssql.SaveChanges();
                        mssql.Dispose();
                        ischeck = true;
                        break;
                }
                return ischeck;
            }
            catch (Exception)
            {
                throw;
            }
        }

        #endregion
        #region convert
        /// <summary>
        /// Wraps each MySQL row in a new model; a null source throws.
        /// </summary>
        public static List<AttachFileModel> ConvertIEnumerate(List<mysql_t_ihd_attach_file> source)
        {
            List<AttachFileModel> _res = new List<AttachFileModel>();
            foreach (var item in source)
            {
                _res.Add(new AttachFileModel(item));
            }
            return _res;
        }
        /// <summary>
        /// SQL Server counterpart of the overload above, using the mssql constructor.
        /// </summary>
        public static List<AttachFileModel> ConvertIEnumerate(List<mssql_t_ihd_attach_file> source)
        {
            List<AttachFileModel> _res = new List<AttachFileModel>();
            foreach (var item in source)
            {
                _res.Add(new AttachFileModel(item));
            }
            return _res;
        }
        #endregion
        #region Ký
        /// <summary>
        /// Returns the signed file content, or an empty string on failure with the reason in
        /// _message. The signing date is the invoice date, or the system date from vDateTime when
        /// the invoice has none. Office files are first copied to a dated temp folder with the
        /// kyboi.png image and the unit name in the footer. Signing then goes to the signing
        /// service (HSMMini or the HTTP sign endpoint) when IsSignCenter is set, and to the local
        /// certificate otherwise. isKyBienBanHuy picks left alignment instead of right.
        /// </summary>
        public static string _createContentFileAttach(objSettings _objSettings, UnitModel _unitModel, X509Certificate2 cert, InvoiceModel _obj, string _pathFileAcctach, FormTypeModel _oFormTypeModel, ref string _message, bool isKyBienBanHuy)
        {
            try
            {
                string _pathFileTempt = "";
                string _pathFileKy = "";
                string _newContent = "";
                string _folderDate = "";
                FileInfo fileDN = new FileInfo(_pathFileAcctach);
                string _extensionFile = fileDN.Extension.Replace(".", "");
                string _nameFileDuaLen = fileDN.Name;
                DateTime _dateTimeNgayky;
                if (_obj.C_INVOICE_DATE.HasValue)
                    _dateTimeNgayky = Convert.ToDateTime(_obj.C_INVOICE_DATE);
                else
                    _dateTimeNgayky = vDateTime._getDateTime(_objSettings, false);
                _folderDate = Files._getPathTemptLogs(_dateTimeNgayky, "nhanHoaDon", "");
                // The timestamp has only second precision, so the invoice number and file name are
                // added to keep temp names apart.
                _pathFileTempt = _folderDate + "\\hoadon_" + _obj.C_INVOICE_NUMBER + "_" + DateTime.Now.ToString("ddMMyyyy HHmmss") + "-" + _nameFileDuaLen;
                string _pathImageFile = Publib.PathImage + "kyboi.png";
                // Only .xlsx and .docx get the footer image on a temp copy; every other type, PDF
                // included, is signed straight from the source path. With a local certificate,
                // that source file is then deleted and replaced by its signed version.
                if (fileDN.Extension.ToLower() == ".xlsx")
                    Files._addImageToFooterExcel(_pathFileAcctach, _pathFileTempt, _pathImageFile, _unitModel.C_NAME);
                else if (fileDN.Extension.ToLower() == ".docx")
                    Files._addImageToFooterWord(_pathFileAcctach, _pathFileTempt, _pathImageFile, _unitModel.C_NAME);
                else _pathFileTempt = _pathFileAcctach;
                string contentFile = Files._getContentFile(_pathFileTempt);
                if (_objSettings._oSystemPara.IsSignCenter)
                {
                    if (_objSettings._oSystemPara.IsHSM && _objSettings._oSystemPara.HsmType == "HSMMini")
                    {
                        // The HSMMini signer works on a file path, so the content is written to a
                        // second temp file, signed there and deleted afterwards.
                        _pathFileKy = _folderDate + "\\hoadon_" + DateTime.Now.ToString("ddMMyyyy HHmmss") + "-" + _nameFileDuaLen;

                        Files._exportFile(_pathFileKy, contentFile);

                        dataOutError _objCheck = new dataOutError();
                        if (isKyBienBanHuy)
                            _newContent = vPdf.Sign_Pdf_ByHsmMini(_objSettings, new XtraReport(), ref _pathFileKy, false, ref _objCheck, "ALIGN_LEFT", _oFormTypeModel);
                        else
                            _newContent = vPdf.Sign_Pdf_ByHsmMini(_objSettings, new XtraReport(), ref _pathFileKy, false, ref _objCheck, "ALIGN_RIGHT", _oFormTypeModel);
                        File.Delete(_pathFileKy);
                    }
                    else
                    {
                        // An empty HSM settings object is created when none exists, so the slot
                        // and password fields below can be read without a null check.
                        if (_objSettings._oSystemPara._objHsmUtimaco == null) _objSettings._oSystemPara._objHsmUtimaco = new objHsmUtimaco();
                        var dataJson = JsonConvert.SerializeObject(new
                        {
                            content_file = contentFile,
                            extension_file = _extensionFile,
                            single_node_tag = "",
                            name_space = "",
                            app_code = "HD",
                            sign_date = _dateTimeNgayky.ToString("yyyy-MM-dd HH:mm:ss.fff"),
                            alignment = isKyBienBanHuy ? "ALIGN_LEFT" : "ALIGN_RIGHT",
                            page_sign = "PAGE_LAST",
                            is_sign_hsm = _objSettings._oSystemPara.IsHSM,
                            slot_id = vString._getValueToString(_objSettings._oSystemPara._objHsmUtimaco.SlotIdHSM),
                            pass = vString._getValueToString(_objSettings._oSystemPara._objHsmUtimaco.PassHSM),
                            mst = vString._getValueToString(_unitModel.C_TAX_CODE)
                        });
                        // The request is sent with a cloned settings object whose server config is
                        // also cloned, then pointed at AddressPortE with the API user name and
                        // password.
                        objSettings _objSettings1 = (objSettings)_objSettings.Clone();
                        _objSettings1._oServerConfigHoaDon = (objServerConfig)_objSettings._oServerConfigHoaDon.Clone();
                        _objSettings1._oServerConfigHoaDon.Url = _objSettings._oSystemPara.AddressPortE;
                        _objSettings1._oServerConfigHoaDon.UserName = Admin.Config.UserNameAuthorizationApi;
                        _objSettings1._oServerConfigHoaDon.Pass = Admin.Config.PassAuthorizationApi;
                        var responseText = vAPI._putData(_objSettings1, "POST", "sign", dataJson, false);
                        dataOut _objData = JsonConvert.DeserializeObject<dataOut>(responseText);
                        // On success the service returns the signed content in message. It is also
                        // written back to the temp path, and a failure of that write is ignored
                        // because the content is already in hand.
                        if (_objData.status == "success")
                        {
                            _newContent = _objData.message;
                            try
                            {
                                Files._exportFile(_pathFileTempt, _newContent);
                            }
                            catch
                            {
                            }
                        }
                        else
                        {
                            // For any other status the service's message is returned to the caller
                            // and the empty result marks the failure.
                            _message = _objData.message;
                            return "";
                        }
                    }
                }
                else
                {
                    // A null certificate, or a file type DocumentSigner has no signer for, leaves
                    // the result empty with no message set.
                    if (cert != null)
                    {
                        DocumentSigner signer = DocumentSigner.For(_pathFileTempt);
                        string _pathSignature = "";
                        if (signer != null)
                        {
                            string _nameCKS = "";
                            // Takes the common name from the subject: "CN=ABC, O=X, C=VN" splits
                            // on "CN=" into "" and "ABC, O=X, C=VN", and the text before the first
                            // comma gives "ABC".
                            string subjectName = cert.Subject.Trim();
                            String[] nameParts = Regex.Split(subjectName, "CN=");
                            if (nameParts != null && nameParts.Length > 1)
                            {
                                String keyName = nameParts[1];
                                String[] StringCKS = Regex.Split(keyName, ",");
                                if (StringCKS != null && StringCKS.Length > 0)
                                    _nameCKS = StringCKS[0];
                            }
                            // The unit's friendly name follows the certificate's common name: it
                            // is filled in when empty, or replaced when it differs ignoring case.
                            // If saving fails the in-memory value is reset to empty.
                            if (vString._getValueToString(_unitModel.C_FRIENDLY_NAME) == "")
                            {
                                _unitModel.C_FRIENDLY_NAME = vString._getValueToString(_nameCKS);
                                if (!UnitModel._update(_objSettings, _unitModel, true))
                                    _unitModel.C_FRIENDLY_NAME = "";
                            }
                            else if (vString._getValueToString(_unitModel.C_FRIENDLY_NAME).ToUpper() != vString._getValueToString(_nameCKS).ToUpper())
                            {
                                _unitModel.C_FRIENDLY_NAME = vString._getValueToString(_nameCKS);
                                if (!UnitModel._update(_objSettings, _unitModel, true))
                                    _unitModel.C_FRIENDLY_NAME = "";
                            }
                            // The signature is written to a separate output path, then moved over
                            // the temp file further down so the signed file keeps the temp name.
                            _pathSignature = InvoiceModel._getOutputNameSafe(_pathFileTempt);
                            // A clone is changed so the caller's form settings keep their values.
                            // The signature goes on the last page, and the sign position is
                            // cleared.
                            FormTypeModel _oFormTypeModelNew = (FormTypeModel)_oFormTypeModel.Clone();
                            _oFormTypeModelNew.PageSign = "PAGE_LAST";
                            if (isKyBienBanHuy)
                                _oFormTypeModelNew.IsKyHopDong = true;
                            _oFormTypeModelNew.C_SIGN_POSITION = "";
                            try
                            {
                                signer.Sign(_pathFileTempt, _pathSignature, cert, _dateTimeNgayky, _oFormTypeModelNew);
                                // After signing, the certificate is looked up again by serial
                                // number in the current user's personal store.
                                cert = CertUtil.GetBySerial(cert.GetSerialNumberString(), StoreName.My, StoreLocation.CurrentUser, false, true);
                            }
                            catch (Exception ex)
                            {
                                // Only this error message leads to picking a certificate in a
                                // dialog and signing once more. A second failure there goes to the
                                // outer catch. Any other error sets _message and returns an empty
                                // result, leaving the files as they are.
                                if (ex.Message.Contains("The parameter is incorrect."))
                                {
                                    cert = CertUtil.GetByDialog(StoreName.My, StoreLocation.CurrentUser, false, true);
                                    signer.Sign(_pathFileTempt, _pathSignature, cert, _dateTimeNgayky, _oFormTypeModelNew);
                                    cert = CertUtil.GetBySerial(cert.GetSerialNumberString(), StoreName.My, StoreLocation.CurrentUser, false, true);
                                }
                                else
                                {
                                    _message = ex.Message;
                                    return "";
                                }
                            }
                            File.Delete(_pathFileTempt);
                            File.Move(_pathSignature, _pathFileTempt);
                            // Reads the signed file back as the content to return; every other
                            // outcome in this branch leaves the result empty.
                            _newContent = Files._getContentFile(_pathFileTempt);
                        }
                    }
                }
                return _newContent;
            }
            catch (Exception ex)
            {
                _message = ex.Message;
                return "";
            }
        }
        /// <summary>
        /// Signs or reads each enabled attachment that has a path, in C_ORDER order. It fills
        /// _lstAttachFile with clones that carry the content, and returns an empty string or an
        /// error text. When no items qualify, _lstAttachFile is left as it was; otherwise it is
        /// rebuilt from scratch.
        /// </summary>
        public static string _pushFileAttach(List<AttachFileModel> _lst, objSettings _objSettings, UnitModel _oUnitLogin, InvoiceModel _objInvoice, FormTypeModel _oFormTypeModel, X509Certificate2 _cert, ref List<AttachFileModel> _lstAttachFile)
        {
            string _msg = "";
            try
            {
                if (_lst != null)
                {
                    _lst = _lst.Where(p => p.IsEnable && vString._getValueToString(p.C_PATH) != "").ToList().OrderBy(p => p.C_ORDER).ToList();
                    if (_lst.Count > 0)
                    {
                        // With no certificate passed in, the user picks one from the current
                        // user's personal store in a dialog.
                        if (_cert == null)
                            _cert = CertUtil.GetByDialog(StoreName.My, StoreLocation.CurrentUser, false, true);
                        // When the certificate fails the check against the logged-in unit it is
                        // set to null and the failure message stored, yet the loop still runs.
                        // Local signing then yields empty content and skips files that still need
                        // signing. Files that pass the verify check are still read and added.
                        if (!vValidate._validCKS(_cert, _oUnitLogin))
                        {
                            _cert = null;
                            _msg = "Đẩy file không thành công";
                        }
                        _lstAttachFile = new List<AttachFileModel>();
                        foreach (AttachFileModel _item in _lst)
                        {
                            // C_PATH is checked as stored, then under the attachment root; items
                            // whose file is missing are skipped without a message.
                            string _pathItem = File.Exists(_item.C_PATH) ? _item.C_PATH : Publib.PathDataFilesAttach + _item.C_PATH;
                            if (File.Exists(_pathItem))
                            {
                                string _content = "";
                                string _message = "";
                                // Files that pass Publib._isCheckVerifyFile are read as they are;
                                // all others go through signing with right alignment. A file's
                                // own error message becomes the returned error text.
                                if (!Publib._isCheckVerifyFile(_pathItem, null))
                                    _content = _createContentFileAttach(_objSettings, _oUnitLogin, _cert, _objInvoice, _pathItem, _oFormTypeModel, ref _message,false);
                                else
                                    _content = Files._getContentFile(_pathItem);
                                // Empty content means signing failed, so that item is left out of
                                // the output list.
                                if (_content != "")
                                {
                                    var _dataNew = (AttachFileModel)_item.Clone();
                                    _dataNew.C_FILE_CONTENT = _content;
                                    _lstAttachFile.Add(_dataNew);
                                }
                                else if (_message != "")
                                    _msg = _message;
                            }
                        }
                    }
                }
            }
            catch (Exception _ex)
            {
                // The full exception text, stack trace included, becomes the return value, and
                // _lstAttachFile keeps whatever was added before the error.
                _msg = _ex.ToString();
            }
            return _msg;
        }
        /// <summary>
        /// Builds the relative folder of an invoice's attachments: the user name, then the form
        /// number, symbol and invoice key joined by underscores. Slashes in the form number and
        /// symbol become dots so they don't add folder levels. Example: user "u1", form
        /// "01GTKT0/001", symbol "AA/19E" and invoice "123" give "u1\\01GTKT0.001_AA.19E_123\\",
        /// which ends with a backslash.
        /// </summary>
        public static string _getPathAttachFile(UnitModel _oUnitLogin, FormTypeModel _oFormTypeModel, InvoiceModel _obj)
        {
            return _oUnitLogin.C_USER_NAME + "\\" + _oFormTypeModel.C_NUMBER_FORM.Replace("/", ".") + "_" + _oFormTypeModel.C_SYMBOL.Replace("/", ".") + "_" + _obj.PK_INVOICE + "\\";
        }
        #endregion
    }
}
