/*
 * Holds the attachment rows of a purchase invoice and moves them between the database, the disk
 * and remote signing or file services. Every data method branches on ConnectionType: "MySqlServer"
 * goes through the MySQL entity context and "SqlServer" through the SQL Server one. Any other
 * value leaves the entity methods with an empty result. A stored C_PATH is resolved first as a
 * path on its own, then relative to Publib.PathDataFilesAttach. _pushFileAttach picks the enabled
 * rows and signs each file through _createContentFileAttach, which uses an HSM, a remote sign API
 * or a local certificate. _getFileAttachFromVan pulls files from a remote API and inserts them
 * with SQL built by _queryCreate, all inside one transaction.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Security.Cryptography.X509Certificates;
using System.Text.RegularExpressions;
using DevExpress.XtraReports.UI;
using IXVILIA.LIB.Admin;
using IXVILIA.LIB.API.Output;
using IXVILIA.LIB.Database.MySql;
using IXVILIA.LIB.Database.SqlServer;
using IXVILIA.LIB.Library;
using IXVILIA.LIB.Signer;
using Newtonsoft.Json;

namespace IXVILIA.LIB.Model
{
    /// <summary>
    /// Extends the attachment table entity with flags for screen state. Clone gives a shallow copy,
    /// so a signed copy can carry new C_FILE_CONTENT while the source row keeps its own.
    /// </summary>
    public class AttachFileBuyModel : mysql_t_ihd_attach_file_buy, ICloneable
    {
        public bool Select { get; set; }
        public bool IsUpdate { get; set; }
        /// <summary>
        /// Set to true for every row returned by _loadData; _pushFileAttach only considers rows
        /// where this is true.
        /// </summary>
        public bool IsEnable { get; set; }
        public string Link { get; set; }
        public string Delete { get; set; }
        public string View { get; set; }

        /// <summary>
        /// Returns the bare file name only when the file is on disk, else "". For C_PATH
        /// "u1\\a.pdf", when that path does not exist but Publib.PathDataFilesAttach + "u1\\a.pdf"
        /// does, the result is "a.pdf".
        /// </summary>
        public string FileName
        {
            get
            {
                if (vString._getValueToString(C_PATH) != "")
                {
                    //File local
                    if (File.Exists(C_PATH))
                    {
                        FileInfo file = new FileInfo(vString._getValueToString(C_PATH));
                        if (file != null)
                            return file.Name;
                    }
                    //File share
                    else if (File.Exists(Publib.PathDataFilesAttach + C_PATH))
                    {
                        FileInfo file = new FileInfo(vString._getValueToString(Publib.PathDataFilesAttach + C_PATH));
                        if (file != null)
                            return file.Name;
                    }
                }
                return "";
            }
        }

        /// <summary>
        /// Works purely on the string and never touches the disk, so it also names records whose
        /// file is absent. "u1\\dir\\a.pdf" gives "a.pdf". A path with no backslash comes back
        /// whole, because Split always yields at least one element.
        /// </summary>
        public string FileName1
        {
            get
            {
                if (vString._getValueToString(C_PATH) != "")
                {
                    List<string> lstString = vString._getValueToString(C_PATH).Split('\\').ToList();
                    if (lstString.Count > 0)
                    {
                        return lstString.LastOrDefault();
                    }
                }
                return "";
            }
        }

        /// <summary>
        /// Uses the same local-then-shared lookup as FileName and returns the extension without its
        /// dot. "report.xlsx" gives "xlsx" and "a.tar.gz" gives "gz". Returns "" when the file
        /// exists in neither place.
        /// </summary>
        public string ExtensionFile
        {
            get
            {
                if (vString._getValueToString(C_PATH) != "")
                {
                    //File local
                    if (File.Exists(C_PATH))
                    {
                        FileInfo file = new FileInfo(vString._getValueToString(C_PATH));
                        if (file != null)
                            return file.Extension.Replace(".", "");
                    }
                    //File share
                    else if (File.Exists(Publib.PathDataFilesAttach + C_PATH))
                    {
                        FileInfo file = new FileInfo(vString._getValueToString(Publib.PathDataFilesAttach + C_PATH));
                        if (file != null)
                            return file.Extension.Replace(".", "");
                    }
                }
                return "";
            }
        }

        /// <summary>
        /// Used for new rows built with an object initializer, and for the empty default in the
        /// lookup methods.
        /// </summary>
        public AttachFileBuyModel()
        {
        }

        /// <summary>
        /// Copies one MySQL row. String columns are normalized through vString._getValueToString
        /// and C_ORDER is copied unchanged; the SQL Server constructor below mirrors this, so a new
        /// column must be added to both.
        /// </summary>
        public AttachFileBuyModel(mysql_t_ihd_attach_file_buy _item)
        {
            PK_ATTACH_FILE = vString._getValueToString(_item.PK_ATTACH_FILE);
            FK_ACCOUNT = vString._getValueToString(_item.FK_ACCOUNT);
            FK_INVOICE = vString._getValueToString(_item.FK_INVOICE);
            C_FILE_CONTENT = vString._getValueToString(_item.C_FILE_CONTENT);
            C_PATH = vString._getValueToString(_item.C_PATH);
            C_ORDER = _item.C_ORDER;
            C_VALUE = vString._getValueToString(_item.C_VALUE);
        }

        public AttachFileBuyModel(mssql_t_ihd_attach_file_buy _item)
        {
            PK_ATTACH_FILE = vString._getValueToString(_item.PK_ATTACH_FILE);
            FK_ACCOUNT = vString._getValueToString(_item.FK_ACCOUNT);
            FK_INVOICE = vString._getValueToString(_item.FK_INVOICE);
            C_FILE_CONTENT = vString._getValueToString(_item.C_FILE_CONTENT);
            C_PATH = vString._getValueToString(_item.C_PATH);
            C_ORDER = _item.C_ORDER;
            C_VALUE = vString._getValueToString(_item.C_VALUE);
        }

        /// <summary>
        /// MemberwiseClone copies every field, so assigning a new value to a property of the clone
        /// leaves the original unchanged.
        /// </summary>
        public object Clone()
        {
            return this.MemberwiseClone();
        }

        /// <summary>
        /// A null input gives an empty list rather than null; each element is cloned on its own.
        /// </summary>
        public static List<AttachFileBuyModel> _cloneList(List<AttachFileBuyModel> lst)
        {
            List<AttachFileBuyModel> lstResult = new List<AttachFileBuyModel>();
            if (lst != null)
            {
                foreach (AttachFileBuyModel model in lst)
                {
                    lstResult.Add((AttachFileBuyModel)model.Clone());
                }
            }
            return lstResult;
        }

        /// <summary>
        /// Loads an invoice's attachments in C_ORDER order, filters them by C_VALUE and marks them
        /// enabled. An error is shown through Publib._showError and then rethrown, so the caller
        /// still sees it.
        /// </summary>
        public static List<AttachFileBuyModel> _loadData(objSettings _objSettings, InvoiceBuyModel obj, bool _isHĐXoa)
        {
            try
            {
                List<AttachFileBuyModel> _lst = new List<AttachFileBuyModel>();
                // A connection type other than the two cases skips both queries, leaving _lst
                // empty.
                switch (_objSettings._oConnectionType.ConnectionType)
                {
                    case "MySqlServer":
                        mysql_ihoadonEntities _mysql_ihoadonEntities = new mysql_ihoadonEntities(_objSettings._oConnectionType);
                        List<mysql_t_ihd_attach_file_buy> _mysql_lst = _mysql_ihoadonEntities.mysql_t_ihd_attach_file_buy.Where(p => p.FK_INVOICE == obj.PK_INVOICE).OrderBy(p => p.C_ORDER).ToList();
                        _lst = ConvertIEnumerate(_mysql_lst);
                        // ToList has already run the query and the models were copied from the
                        // rows, so disposing here leaves the returned list usable.
                        _mysql_ihoadonEntities.Dispose();
                        break;
                    case "SqlServer":
                        mssql_ihoadonEntities _mssql_ihoadonEntities = new mssql_ihoadonEntities(_objSettings._oConnectionType);
                        List<mssql_t_ihd_attach_file_buy> _mssql_lst = _mssql_ihoadonEntities.mssql_t_ihd_attach_file_buy.Where(p => p.FK_INVOICE == obj.PK_INVOICE).OrderBy(p => p.C_ORDER).ToList();
                        _lst = ConvertIEnumerate(_mssql_lst);
                        _mssql_ihoadonEntities.Dispose();
                        break;
                }

                // Example: the rows have C_VALUE "", "HD_XOA" and "VIEW_ONLY", and the invoice
                // status is "HD_XOA". With the flag false, "" and "VIEW_ONLY" are kept. With it
                // true, only "HD_XOA" is kept, because an empty C_VALUE never matches and any
                // other value must equal C_PROCESS_INVOICE_STATUS.
                if (!_isHĐXoa)
                    _lst = _lst.Where(p => p.C_VALUE != "HD_XOA").ToList();
                else
                    _lst = _lst.Where(p => vString._getValueToString(p.C_VALUE) != "" ? p.C_VALUE == vString._getValueToString(obj.C_PROCESS_INVOICE_STATUS) : false).ToList();

                // The intermediate list holds the same objects, so setting IsEnable here changes
                // the models in _lst that are returned.
                _lst.Select(item => item).ToList().ForEach(p => p.IsEnable = true);

                return _lst;
            }
            catch (Exception ex)
            {
                Publib._showError(ex);
                throw;
            }
        }

        /// <summary>
        /// Loads all of the invoice's rows and returns the first one, in C_ORDER order, whose last
        /// path segment equals _name exactly. The match is case-sensitive; the result is null when
        /// nothing matches or the connection type is unknown.
        /// </summary>
        public static AttachFileBuyModel _getDataByName(objSettings _objSettings, InvoiceBuyModel obj, string _name)
        {
            try
            {
                AttachFileBuyModel _model = new AttachFileBuyModel();
                List<AttachFileBuyModel> _lst = new List<AttachFileBuyModel>();
                switch (_objSettings._oConnectionType.ConnectionType)
                {
                    case "MySqlServer":
                        mysql_ihoadonEntities _mysql_ihoadonEntities = new mysql_ihoadonEntities(_objSettings._oConnectionType);
                        List<mysql_t_ihd_attach_file_buy> _mysql_lst = _mysql_ihoadonEntities.mysql_t_ihd_attach_file_buy.Where(p => p.FK_INVOICE == obj.PK_INVOICE).OrderBy(p => p.C_ORDER).ToList();
                        _lst = ConvertIEnumerate(_mysql_lst);
                        _mysql_ihoadonEntities.Dispose();
                        break;
                    case "SqlServer":
                        mssql_ihoadonEntities _mssql_ihoadonEntities = new mssql_ihoadonEntities(_objSettings._oConnectionType);
                        List<mssql_t_ihd_attach_file_buy> _mssql_lst = _mssql_ihoadonEntities.mssql_t_ihd_attach_file_buy.Where(p => p.FK_INVOICE == obj.PK_INVOICE).OrderBy(p => p.C_ORDER).ToList();
                        _lst = ConvertIEnumerate(_mssql_lst);
                        _mssql_ihoadonEntities.Dispose();
                        break;
                }
                _model = _lst.Where(p => p.FileName1 == _name).FirstOrDefault();
                return _model;
            }
            catch (Exception)
            {
                throw;
            }
        }

        /// <summary>
        /// Looks a row up by PK_ATTACH_FILE and returns null when none matches or the connection
        /// type is unknown.
        /// </summary>
        public static AttachFileBuyModel _getDataById(objSettings _objSettings, string id)
        {
            try
            {
                AttachFileBuyModel _model = new AttachFileBuyModel();
                List<AttachFileBuyModel> _lst = new List<AttachFileBuyModel>();
                switch (_objSettings._oConnectionType.ConnectionType)
                {
                    case "MySqlServer":
                        mysql_ihoadonEntities _mysql_ihoadonEntities = new mysql_ihoadonEntities(_objSettings._oConnectionType);
                        List<mysql_t_ihd_attach_file_buy> _mysql_lst = _mysql_ihoadonEntities.mysql_t_ihd_attach_file_buy.Where(p => p.PK_ATTACH_FILE == id).OrderBy(p => p.C_ORDER).ToList();
                        _lst = ConvertIEnumerate(_mysql_lst);
                        _mysql_ihoadonEntities.Dispose();
                        break;
                    case "SqlServer":
                        mssql_ihoadonEntities _mssql_ihoadonEntities = new mssql_ihoadonEntities(_objSettings._oConnectionType);
                        List<mssql_t_ihd_attach_file_buy> _mssql_lst = _mssql_ihoadonEntities.mssql_t_ihd_attach_file_buy.Where(p => p.PK_ATTACH_FILE == id).OrderBy(p => p.C_ORDER).ToList();
                        _lst = ConvertIEnumerate(_mssql_lst);
                        _mssql_ihoadonEntities.Dispose();
                        break;
                }
                _model = _lst.FirstOrDefault();
                return _model;
            }
            catch (Exception)
            {
                throw;
            }
        }

        /// <summary>
        /// With _isUpdate false it inserts a copy of _obj. With true it copies _obj onto the stored
        /// row that has the same PK_ATTACH_FILE. If no such row exists, nothing is written and the
        /// result is still true. A failure comes back as an exception, not as false.
        /// </summary>
        public static bool _update(objSettings _objSettings, AttachFileBuyModel _obj, bool _isUpdate)
        {
            try
            {
                // Fills a blank FK_ACCOUNT on the caller's object itself with the configured user
                // name, or "" when there is no server config.
                if (vString._getValueToString(_obj.FK_ACCOUNT) == "")
                    _obj.FK_ACCOUNT = vString._getValueToString(_objSettings._oServerConfigHoaDon != null ? _objSettings._oServerConfigHoaDon.UserName : "");

                bool result = false;
                switch (_objSettings._oConnectionType.ConnectionType)
                {
                    case "MySqlServer":
                        mysql_ihoadonEntities _mysql_ihoadonEntities = new mysql_ihoadonEntities(_objSettings._oConnectionType);
                        mysql_t_ihd_attach_file_buy _mysql_t_ihd_attach_file_buy = new mysql_t_ihd_attach_file_buy();
                        if (!_isUpdate)
                        {
                            _mysql_t_ihd_attach_file_buy = CloneObject._copyPropertiesTo(_obj, new mysql_t_ihd_attach_file_buy());
                            _mysql_ihoadonEntities.mysql_t_ihd_attach_file_buy.Add(_mysql_t_ihd_attach_file_buy);
                        }
                        else
                        {
                            // The MySQL branch builds the insert entity only when inserting. The
                            // SQL Server branch below builds it first and discards it on update;
                            // the two branches end in the same state.
                            _mysql_t_ihd_attach_file_buy = _mysql_ihoadonEntities.mysql_t_ihd_attach_file_buy.Where(p => p.PK_ATTACH_FILE == _obj.PK_ATTACH_FILE).FirstOrDefault();
                            if (_mysql_t_ihd_attach_file_buy != null) CloneObject._copyPropertiesTo(_obj, _mysql_t_ihd_attach_file_buy);
                        }
                        // SaveChanges returns the number of rows written and never a negative
                        // number, so reaching this line always sets true, even when zero rows
                        // changed.
                        if (_mysql_ihoadonEntities.SaveChanges() >= 0)
                            result = true;
                        _mysql_ihoadonEntities.Dispose();
                        break;
                    case "SqlServer":
                        mssql_ihoadonEntities _mssql_ihoadonEntities = new mssql_ihoadonEntities(_objSettings._oConnectionType);
                        mssql_t_ihd_attach_file_buy _mssql_t_ihd_attach_file_buy = CloneObject._copyPropertiesTo(_obj, new mssql_t_ihd_attach_file_buy());
                        if (!_isUpdate)
                        {
                            _mssql_ihoadonEntities.mssql_t_ihd_attach_file_buy.Add(_mssql_t_ihd_attach_file_buy);
                        }
                        else
                        {
                            _mssql_t_ihd_attach_file_buy = _mssql_ihoadonEntities.mssql_t_ihd_attach_file_buy.Where(p => p.PK_ATTACH_FILE == _obj.PK_ATTACH_FILE).FirstOrDefault();
                            if (_mssql_t_ihd_attach_file_buy != null) CloneObject._copyPropertiesTo(_obj, _mssql_t_ihd_attach_file_buy);
                        }
                        if (_mssql_ihoadonEntities.SaveChanges() >= 0)
                            result = true;
                        _mssql_ihoadonEntities.Dispose();
                        break;
                }
                return result;
            }
            catch (Exception)
            {
                throw;
            }
        }

        /// <summary>
        /// Builds a single INSERT statement for one attachment. Any connection type other than
        /// "SqlServer" gets the MySQL table name. With isCommit false the text is only returned, so
        /// a caller can run it inside its own transaction. Any exception, including one from
        /// execution, is swallowed and "" is returned.
        /// </summary>
        public static string _queryCreate(objSettings _objSettings, AttachFileBuyModel _obj, bool isCommit)
        {
            try
            {
                string _nameTable = "";
                if (_objSettings._oConnectionType.ConnectionType == "SqlServer")
                    _nameTable = "mssql_t_ihd_attach_file_buy";
                else
                    _nameTable = "mysql_t_ihd_attach_file_buy";
                string query = "INSERT INTO " + _nameTable + " (";
                query += "PK_ATTACH_FILE ,FK_ACCOUNT ,FK_INVOICE ,";
                query += "C_PATH ,C_FILE_CONTENT ,C_ORDER ,";
                // Every value goes through vString._getValueToStringSpecial before being quoted.
                // The text columns use the N'' prefix for Unicode literals; the key is quoted
                // without it.
                query += "C_VALUE) VALUES ('";
                query += vString._getValueToStringSpecial(_objSettings, _obj.PK_ATTACH_FILE) + "'";
                query += ",N'" + vString._getValueToStringSpecial(_objSettings, _obj.FK_ACCOUNT) + "'";
                query += ",N'" + vString._getValueToStringSpecial(_objSettings, _obj.FK_INVOICE) + "'";
                query += ",N'" + vString._getValueToStringSpecial(_objSettings, _obj.C_PATH) + "'";
                query += ",N'" + vString._getValueToStringSpecial(_objSettings, _obj.C_FILE_CONTENT) + "'";
                // C_ORDER is appended unquoted, as a number.
                query += "," + _obj.C_ORDER;
                query += ",N'" + vString._getValueToStringSpecial(_objSettings, _obj.C_VALUE) + "')";
                if (isCommit)
                    Db._execSqlString(_objSettings, query);
                return query;
            }
            catch
            {
                return "";
            }
        }

        /// <summary>
        /// Removes every attachment of the invoice in one SaveChanges. Returns true even when there
        /// was nothing to delete, and false only for an unknown connection type.
        /// </summary>
        public static bool _deleteByInvoice(objSettings _objSettings, InvoiceBuyModel _obj)
        {
            try
            {
                bool result = false;
                switch (_objSettings._oConnectionType.ConnectionType)
                {
                    case "MySqlServer":
                        mysql_ihoadonEntities _mysql_ihoadonEntities = new mysql_ihoadonEntities(_objSettings._oConnectionType);
                        List<mysql_t_ihd_attach_file_buy> _mysql_t_ihd_attach_file_buy = _mysql_ihoadonEntities.mysql_t_ihd_attach_file_buy.Where(p => p.FK_INVOICE == _obj.PK_INVOICE).ToList();
                        if (_mysql_t_ihd_attach_file_buy.Count > 0)
                        {
                            foreach (mysql_t_ihd_attach_file_buy m in _mysql_t_ihd_attach_file_buy)
                            {
                                _mysql_ihoadonEntities.mysql_t_ihd_attach_file_buy.Remove(m);
                            }
                        }
                        _mysql_ihoadonEntities.SaveChanges();
                        _mysql_ihoadonEntities.Dispose();
                        result = true;
                        break;
                    case "SqlServer":
                        mssql_ihoadonEntities _mssql_ihoadonEntities = new mssql_ihoadonEntities(_objSettings._oConnectionType);
                        List<mssql_t_ihd_attach_file_buy> _mssql_t_ihd_attach_file_buy = _mssql_ihoadonEntities.mssql_t_ihd_attach_file_buy.Where(p => p.FK_INVOICE == _obj.PK_INVOICE).ToList();
                        if (_mssql_t_ihd_attach_file_buy.Count > 0)
                        {
                            foreach (mssql_t_ihd_attach_file_buy m in _mssql_t_ihd_attach_file_buy)
                            {
                                _mssql_ihoadonEntities.mssql_t_ihd_attach_file_buy.Remove(m);
                            }
                        }
                        _mssql_ihoadonEntities.SaveChanges();
                        _mssql_ihoadonEntities.Dispose();
                        result = true;
                        break;
                }
                return result;
            }
            catch (Exception)
            {
                throw;
            }
        }

        /// <summary>
        /// Wraps each entity in a model through the matching constructor; a null list throws from
        /// the foreach.
        /// </summary>
        public static List<AttachFileBuyModel> ConvertIEnumerate(List<mysql_t_ihd_attach_file_buy> source)
        {
            List<AttachFileBuyModel> _lstResult = new List<AttachFileBuyModel>();
            foreach (mysql_t_ihd_attach_file_buy item in source)
            {
                _lstResult.Add(new AttachFileBuyModel(item));
            }
            return _lstResult;
        }

        public static List<AttachFileBuyModel> ConvertIEnumerate(List<mssql_t_ihd_attach_file_buy> source)
        {
            List<AttachFileBuyModel> _lstResult = new List<AttachFileBuyModel>();
            foreach (mssql_t_ihd_attach_file_buy item in source)
            {
                _lstResult.Add(new AttachFileBuyModel(item));
            }
            return _lstResult;
        }

        /// <summary>
        /// Produces the base64 content of a signed copy of one attachment, or "" with the reason in
        /// _message. The signing date is the invoice issue date, or the date from vDateTime when
        /// the invoice has none. Excel and Word files are first copied to a temporary file with an
        /// image footer. Any other file is signed in place, so the paths below that write back to
        /// fileTemp replace the source file itself.
        /// </summary>
        public static string _createContentFileAttach(objSettings _objSettings, UnitModel _unitModel, X509Certificate2 cert, InvoiceBuyModel _obj, string _pathFileAcctach, FormTypeModel _oFormTypeModel, ref string _message, bool isKyBienBanHuy)
        {
            try
            {
                string fileTemp = "";
                string fileSigned = "";
                string base64Signed = "";
                string pathAdditional = "";

                FileInfo fileInfo = new FileInfo(_pathFileAcctach);
                string extension = fileInfo.Extension.Replace(".", "");
                string nameFile = fileInfo.Name;

                DateTime hdNgayKy;
                if (_obj.C_INVOICE_ISSUED_DATE.HasValue)
                    hdNgayKy = Convert.ToDateTime(_obj.C_INVOICE_ISSUED_DATE);
                else
                    hdNgayKy = vDateTime._getDateTime(_objSettings);

                pathAdditional = Files._getPathTemptLogs(hdNgayKy, "nhanHoaDon", "");
                // Temp name pattern: the log folder for the signing date, then "\\hoadon_<invoice
                // number>_<ddMMyyyy HHmmss>-<original name>".
                fileTemp = pathAdditional + "\\hoadon_" + _obj.C_INVOICE_NUMBER + "_" + DateTime.Now.ToString("ddMMyyyy HHmmss") + "-" + nameFile;

                string pathImage = Publib.PathImage + "kyboi.png";
                // The extension test is lower-cased, so ".XLSX" and ".Docx" also get the footer.
                if (fileInfo.Extension.ToLower() == ".xlsx")
                    Files._addImageToFooterExcel(_pathFileAcctach, fileTemp, pathImage, _unitModel.C_NAME);
                else if (fileInfo.Extension.ToLower() == ".docx")
                    Files._addImageToFooterWord(_pathFileAcctach, fileTemp, pathImage, _unitModel.C_NAME);
                else
                    fileTemp = _pathFileAcctach;

                // Read after the footer is added, so all three signing paths sign the stamped
                // copy.
                string base64Unsigned = Files._getContentFile(fileTemp);
                if (_objSettings._oSystemPara.IsSignCenter)
                {
                    // HSM-mini path: the content is written to a second timestamped file and
                    // signed there through vPdf. The signature is placed left when isKyBienBanHuy
                    // is set and right otherwise. fileSigned is passed by ref, and whatever path
                    // it holds afterwards is deleted. _dataOutErr is not read after the call.
                    if (_objSettings._oSystemPara.IsHSM && _objSettings._oSystemPara.HsmType == "HSMMini")
                    {
                        fileSigned = pathAdditional + "\\hoadon_" + DateTime.Now.ToString("ddMMyyyy HHmmss") + "-" + nameFile;
                        Files._exportFile(fileSigned, base64Unsigned);
                        vAPI.OutputData.dataOutError _dataOutErr = new vAPI.OutputData.dataOutError();
                        if (isKyBienBanHuy)
                            base64Signed = vPdf.Sign_Pdf_ByHsmMini(_objSettings, new XtraReport(), ref fileSigned, false, ref _dataOutErr, "ALIGN_LEFT", _oFormTypeModel);
                        else
                            base64Signed = vPdf.Sign_Pdf_ByHsmMini(_objSettings, new XtraReport(), ref fileSigned, false, ref _dataOutErr, "ALIGN_RIGHT", _oFormTypeModel);
                        File.Delete(fileSigned);
                    }
                    else
                    {
                        // Creating an empty HSM settings object lets the slot and password below
                        // read as "" instead of failing on null.
                        if (_objSettings._oSystemPara._objHsmUtimaco == null) _objSettings._oSystemPara._objHsmUtimaco = new objHsmUtimaco();
                        string jsonParameter = JsonConvert.SerializeObject(new
                        {
                            content_file = base64Unsigned,
                            extension_file = extension,
                            single_node_tag = "",
                            name_space = "",
                            app_code = "HD",
                            sign_date = hdNgayKy.ToString("yyyy-MM-dd HH:mm:ss.fff"),
                            alignment = isKyBienBanHuy ? "ALIGN_LEFT" : "ALIGN_RIGHT",
                            page_sign = "PAGE_LAST",
                            is_sign_hsm = _objSettings._oSystemPara.IsHSM,
                            slot_id = vString._getValueToString(_objSettings._oSystemPara._objHsmUtimaco.SlotIdHSM),
                            pass = vString._getValueToString(_objSettings._oSystemPara._objHsmUtimaco.PassHSM),
                            mst = vString._getValueToString(_unitModel.C_TAX_CODE)
                        });
                        // The copy of the settings is pointed at the sign service address with the
                        // API credentials, so the caller's _objSettings keeps its own URL and
                        // user. The edits are made on the object returned by cloning
                        // _oServerConfigHoaDon.
                        objSettings oLoginSign = (objSettings)_objSettings.Clone();
                        oLoginSign._oServerConfigHoaDon = (objServerConfig)_objSettings._oServerConfigHoaDon.Clone();
                        oLoginSign._oServerConfigHoaDon.Url = _objSettings._oSystemPara.AddressPortE;
                        oLoginSign._oServerConfigHoaDon.UserName = Config.UserNameAuthorizationApi;
                        oLoginSign._oServerConfigHoaDon.Pass = Config.PassAuthorizationApi;
                        string _result = vAPI._putData(oLoginSign, "POST", "sign", jsonParameter, false);
                        vAPI.OutputData.dataOut _oDataOut = JsonConvert.DeserializeObject<vAPI.OutputData.dataOut>(_result);
                        // On success the message field carries the signed base64. It is also
                        // written back to fileTemp, and a failure of that write is ignored. Any
                        // other status returns "" with the service message.
                        if (_oDataOut.status == "success")
                        {
                            base64Signed = _oDataOut.message;
                            try
                            {
                                Files._exportFile(fileTemp, base64Signed);
                            }
                            catch { }
                        }
                        else
                        {
                            _message = _oDataOut.message;
                            return "";
                        }
                    }
                }
                else
                {
                    // Local-certificate path. With no certificate, or no DocumentSigner for the
                    // file type, base64Signed stays "" and _message stays empty. _pushFileAttach
                    // then skips the file without reporting an error.
                    if (cert != null)
                    {
                        DocumentSigner signer = DocumentSigner.For(fileTemp);
                        string outPutFile = "";
                        if (signer != null)
                        {
                            string nameUnit = "";
                            // Takes the text between the first "CN=" and the next comma. A subject
                            // "CN=ABC, O=XYZ" gives "ABC"; a subject without "CN=" leaves nameUnit
                            // as "".
                            string nameSignTmp = cert.Subject.Trim();
                            string[] iCount = Regex.Split(nameSignTmp, "CN=");
                            if (iCount != null && iCount.Length > 1)
                            {
                                string tTemp = iCount[1];
                                string[] lstTemp = Regex.Split(tTemp, ",");
                                if (lstTemp != null && lstTemp.Length > 0)
                                    nameUnit = lstTemp[0];
                            }

                            // Keeps the unit's friendly name in step with the certificate,
                            // comparing without regard to case. It is saved when blank or
                            // different. If the save fails, the in-memory value is cleared to ""
                            // so it does not claim a name that was not stored.
                            if (vString._getValueToString(_unitModel.C_FRIENDLY_NAME) == "")
                            {
                                _unitModel.C_FRIENDLY_NAME = vString._getValueToString(nameUnit);
                                if (!UnitModel._update(_objSettings, _unitModel, true)) _unitModel.C_FRIENDLY_NAME = "";
                            }
                            else if (vString._getValueToString(_unitModel.C_FRIENDLY_NAME).ToUpper() != vString._getValueToString(nameUnit).ToUpper())
                            {
                                _unitModel.C_FRIENDLY_NAME = vString._getValueToString(nameUnit);
                                if (!UnitModel._update(_objSettings, _unitModel, true)) _unitModel.C_FRIENDLY_NAME = "";
                            }

                            outPutFile = InvoiceBuyModel._getOutputNameSafe(fileTemp);
                            // The form settings are cloned so the caller's model keeps its page
                            // and position. The signature goes on the last page with no fixed
                            // position, and isKyBienBanHuy switches on IsKyHopDong.
                            FormTypeModel _newOFormTypeModel = (FormTypeModel)_oFormTypeModel.Clone();
                            _newOFormTypeModel.PageSign = "PAGE_LAST";
                            if (isKyBienBanHuy)
                                _newOFormTypeModel.IsKyHopDong = true;
                            _newOFormTypeModel.C_SIGN_POSITION = "";

                            try
                            {
                                // After signing, the certificate is reloaded by serial number from
                                // the current user's personal store.
                                signer.Sign(fileTemp, outPutFile, cert, hdNgayKy, _newOFormTypeModel);
                                cert = CertUtil.GetBySerial(cert.GetSerialNumberString(), StoreName.My, StoreLocation.CurrentUser, false, true);
                            }
                            catch (Exception eSign)
                            {
                                // Only this exact error text leads to a retry. The user picks a
                                // certificate in a dialog and signing runs once more; a second
                                // failure reaches the outer catch. Any other signing error returns
                                // "" with its message.
                                if (eSign.Message.Contains("The parameter is incorrect."))
                                {
                                    cert = CertUtil.GetByDialog(StoreName.My, StoreLocation.CurrentUser, false, true);
                                    signer.Sign(fileTemp, outPutFile, cert, hdNgayKy, _newOFormTypeModel);
                                    cert = CertUtil.GetBySerial(cert.GetSerialNumberString(), StoreName.My, StoreLocation.CurrentUser, false, true);
                                }
                                else
                                {
                                    _message = eSign.Message;
                                    return "";
                                }
                            }

                            // The signed output replaces fileTemp, which is the source file when
                            // no footer copy was made, and that file is then read back as base64.
                            File.Delete(fileTemp);
                            File.Move(outPutFile, fileTemp);
                            base64Signed = Files._getContentFile(fileTemp);
                        }
                    }
                }
                return base64Signed;
            }
            catch (Exception ex)
            {
                _message = ex.Message;
                return "";
            }
        }

        /// <summary>
        /// Signs or reads each enabled attachment and fills _lstAttachFile with clones that carry
        /// the base64 in C_FILE_CONTENT. Returns "" when no error was recorded; otherwise it
        /// returns the last signing message, the certificate failure text, or the full exception
        /// text. _lstAttachFile is only replaced when at least one candidate row exists.
        /// </summary>
        public static string _pushFileAttach(List<AttachFileBuyModel> _lst, objSettings _objSettings, UnitModel _oUnitLogin, InvoiceBuyModel _objInvoice, FormTypeModel _oFormTypeModel, X509Certificate2 _cert, ref List<AttachFileBuyModel> _lstAttachFile)
        {
            string _result = "";
            try
            {
                if (_lst != null)
                {
                    // Rows without a path are dropped and the rest are processed in C_ORDER order.
                    _lst = _lst.Where(p => p.IsEnable == true && vString._getValueToString(p.C_PATH) != "").OrderBy(p => p.C_ORDER).ToList();
                    if (_lst.Count > 0)
                    {
                        if (_cert == null)
                            _cert = CertUtil.GetByDialog(StoreName.My, StoreLocation.CurrentUser, false, true);
                        // A certificate that fails the unit check is discarded and the failure
                        // text is set. The loop still runs, so files already verified are still
                        // collected, and in local-certificate mode the rest come back "" with no
                        // message.
                        if (!vValidate._validCKS(_cert, _oUnitLogin))
                        {
                            _cert = null;
                            _result = "Đẩy file không thành công";
                        }

                        _lstAttachFile = new List<AttachFileBuyModel>();
                        foreach (AttachFileBuyModel _item in _lst)
                        {
                            // Same lookup as FileName: the path on its own first, then under the
                            // shared folder. A file found in neither place is skipped silently.
                            string _pathItem = File.Exists(_item.C_PATH) ? _item.C_PATH : Publib.PathDataFilesAttach + _item.C_PATH;
                            if (File.Exists(_pathItem))
                            {
                                string fileKyTemp = "";
                                string _message = "";
                                // A file that passes Publib._isCheckVerifyFile is taken as is;
                                // only the others go through signing.
                                if (!Publib._isCheckVerifyFile(_pathItem))
                                    fileKyTemp = _createContentFileAttach(_objSettings, _oUnitLogin, _cert, _objInvoice, _pathItem, _oFormTypeModel, ref _message, false);
                                else
                                    fileKyTemp = Files._getContentFile(_pathItem);

                                if (fileKyTemp != "")
                                {
                                    AttachFileBuyModel rowAdd = (AttachFileBuyModel)_item.Clone();
                                    rowAdd.C_FILE_CONTENT = fileKyTemp;
                                    _lstAttachFile.Add(rowAdd);
                                }
                                else if (_message != "")
                                    _result = _message;
                            }
                        }
                    }
                }
            }
            catch (Exception ex)
            {
                _result = ex.ToString();
            }
            return _result;
        }

        /// <summary>
        /// Builds the relative folder "&lt;user&gt;\\&lt;form&gt;_&lt;symbol&gt;_&lt;invoice
        /// key&gt;\\" with every "/" turned into ".". User "u1", form "1/2", symbol "A/B" and key
        /// "k" give "u1\\1.2_A.B_k\\".
        /// </summary>
        public static string _getPathAttachFile(UnitModel _oUnitLogin, FormTypeModel _oFormTypeModel, InvoiceBuyModel _obj)
        {
            return _oUnitLogin.C_USER_NAME + "\\" + _oFormTypeModel.C_NUMBER_FORM.Replace("/", ".") + "_" + _oFormTypeModel.C_SYMBOL.Replace("/", ".") + "_" + _obj.PK_INVOICE + "\\";
        }

        /// <summary>
        /// Downloads the invoice's files from the remote service and stores them as new rows, all
        /// in one transaction. Returns true after a commit. Returns false after a rollback when the
        /// response is empty or not "success", a file has no name, or any exception occurs.
        /// </summary>
        public static bool _getFileAttachFromVan(objSettings _objSettings, InvoiceBuyModel _objInvoice, UnitModel _oUnitModel)
        {
            vTransaction Tran = new vTransaction(_objSettings);
            try
            {
                string _t_invoice = _objSettings._oConnectionType.ConnectionType == "MySqlServer" ? "mysql_t_ihd_invoice_buy" : "mssql_t_ihd_invoice_buy";
                string _t_file = _objSettings._oConnectionType.ConnectionType == "MySqlServer" ? "mysql_t_ihd_attach_file_buy" : "mssql_t_ihd_attach_file_buy";
                #region C_INVOICE_CODE
                // A self-assignment update of the invoice row, run inside the transaction before
                // the current maximum order is read; it changes no values.
                string _query = "update " + _t_invoice + " set PK_INVOICE = PK_INVOICE where PK_INVOICE='" + vString._getValueToStringSpecial(_objSettings, _objInvoice.PK_INVOICE) + "'";
                Tran._executeNonQuery(_query);
                #endregion

                _query = "select max(C_ORDER) from " + _t_file + " where FK_INVOICE='" + vString._getValueToStringSpecial(_objSettings, _objInvoice.PK_INVOICE) + "'";
                // New rows are numbered on from this maximum with a pre-increment. A maximum of 3
                // and two files give orders 4 and 5.
                int C_ORDER = NumberUtils._attemptConvertInt(Tran._executeScalar(_query));

                string jsonParameter = "";
                jsonParameter = JsonConvert.SerializeObject(new
                {
                    id = vString._getValueToString(_objInvoice.FK_INVOICE_ID),
                    tax_code = vString._getValueToString(_oUnitModel.C_TAX_CODE)
                });
                // The request carries the invoice id known to the service and the unit's tax code.
                string result = vAPI._putDataIVAN(_objSettings, _objSettings._oServerConfigHoaDon, "POST", "getFileInputInvoice", jsonParameter, true);
                if (result != "")
                {
                    ApiFileAttach _oData = Newtonsoft.Json.JsonConvert.DeserializeObject<ApiFileAttach>(result);
                    if (_oData.status == "success")
                    {
                        List<ApiFileAttach.OutFile> _lstFile = _oData.data;
                        if (_lstFile != null && _lstFile.Count > 0)
                        {
                            List<AttachFileBuyModel> _lstModel = new List<AttachFileBuyModel>();
                            foreach (ApiFileAttach.OutFile _item in _lstFile)
                            {
                                // A nameless file aborts the whole batch. The inserts only run
                                // after this loop, so none of the batch's files are written.
                                if (vString._getValueToString(_item.file_name) == "")
                                {
                                    Tran._rollBack();
                                    return false;
                                }
                                // Each row gets a new GUID key. C_PATH holds only the file name
                                // from the service, C_FILE_CONTENT holds the returned content, and
                                // C_VALUE is "VIEW_ONLY".
                                AttachFileBuyModel _model = new AttachFileBuyModel()
                                {
                                    PK_ATTACH_FILE = Guid.NewGuid().ToString(),
                                    FK_INVOICE = vString._getValueToString(_objInvoice.PK_INVOICE),
                                    C_ORDER = ++C_ORDER,
                                    C_PATH = _item.file_name,
                                    C_FILE_CONTENT = _item.file_content,
                                    C_VALUE = "VIEW_ONLY"
                                };
                                _lstModel.Add(_model);
                            }
                            foreach (AttachFileBuyModel _item in _lstModel)
                            {
                                // The INSERT text is built without committing, so it is executed
                                // inside Tran and rolled back with the rest.
                                _query = _queryCreate(_objSettings, _item, false);
                                Tran._executeNonQuery(_query);
                            }

                            #region C_INVOICE_CODE
                            // The invoice is marked 'DA_TAI_FILE' in the same transaction, so the
                            // mark and the inserted files are committed together.
                            _query = "update " + _t_invoice;
                            _query += " set C_INVOICE_CODE ='DA_TAI_FILE'";
                            _query += " where PK_INVOICE ='" + vString._getValueToStringSpecial(_objSettings, _objInvoice.PK_INVOICE) + "'";
                            Tran._executeNonQuery(_query);
                            #endregion

                            Tran._commit();
                            return true;
                        }
                        else
                        {
                            #region C_INVOICE_CODE
                            _query = "update " + _t_invoice;
                            _query += " set C_INVOICE_CODE ='DA_TAI_FILE'";
                            _query += " where PK_INVOICE ='" + vString._getValueToStringSpecial(_objSettings, _objInvoice.PK_INVOICE) + "'";
                            Tran._executeNonQuery(_query);
                            #endregion
                            Tran._commit();
                            return true;
                        }
                    }
                    else
                    {
                        Tran._rollBack();
                        return false;
                    }
                }
                else
                {
                    Tran._rollBack();
                    return false;
                }
            }
            catch
            {
                Tran._rollBack();
                return false;
            }
        }
    }
}
