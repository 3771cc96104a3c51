/*
 * Reads and writes invoice-number ranges in either the MySQL or the SQL Server Entity Framework
 * context, and picks the backend on every call from the connection type in objSettings. Rows are
 * mapped into FormReleaseModel objects through the two constructors and ConvertIEnumerate. The
 * _loadData overload that takes form types also adds a form name from DM_MAU.xml and builds a
 * multi-line summary of each range's numbers, used count and cancellations from
 * ProcessSuppressModel. The _tinhDenSo and _formatNumberInvoice helpers pad numbers to seven
 * digits for that summary and for the export rows. Other static methods post JSON through
 * vAPI._putDataIVAN to list, delete and update release notices and to read the current invoice
 * number, and _synchronousServer writes the returned confirmation file to disk.
 */
using IXVILIA.LIB.API.Output;
using IXVILIA.LIB.Category;
using IXVILIA.LIB.Database.MySql;
using IXVILIA.LIB.Database.SqlServer;
using IXVILIA.LIB.Library;
using MySql.Data.MySqlClient;
using Newtonsoft.Json;
using System;
using System.Collections.Generic;
using System.Data.SqlClient;
using System.Linq;
using System.Xml;

namespace IXVILIA.LIB.Model
{
    /// <summary>
    /// Model for table "mysql_t_ihd_form_release"
    /// </summary>

    public class FormReleaseModel : mysql_t_ihd_form_release, ICloneable
    {

        #region    -- property 

        /// <summary>
        /// Neither mapping constructor sets this flag, so it starts false on every loaded model,
        /// and Clone copies it with the other members.
        /// </summary>
        public bool Select { get; set; }
        /// <summary>
        /// Worked out on each read from C_TAX_AUTHORITIES_STATUS: the exact text CHUA_TB_THUE gives
        /// the Chờ phát hành label, and any other value gives Đã phát hành.
        /// </summary>
        public string StatusDisPlay
        {
            get
            {
                return vString._getValueToString(C_TAX_AUTHORITIES_STATUS) == "CHUA_TB_THUE" ? "Chờ phát hành" : "Đã phát hành";
            }
        }
        /// <summary>
        /// Only the _loadData overload that takes form types fills this summary text; the other
        /// loaders leave it null.
        /// </summary>
        public string SoHoaDon { get; set; }

		/// <summary>
		/// FormNameDisplay, NumberForm, Symbol and InvoiceType are copied from the matching
		/// FormTypeModel in the same _loadData overload. They stay unset when no form types were
		/// passed or DM_MAU.xml gave no entries, and FormNameDisplay becomes empty when no form
		/// type matches.
		/// </summary>
		public string FormNameDisplay { get; set; }
		public string TypeName { get; set; }
		public string NumberForm { get; set; }
		public string Symbol { get; set; }
		public string InvoiceType { get; set; }
		#endregion

		#region    -- expriration  --

		/// <summary>
		/// Serves as the blank target that _loadDataById fills through
		/// CloneObject._copyPropertiesTo.
		/// </summary>
		public FormReleaseModel() { }

		/// <summary>
		/// Copies each column of a MySQL row. String columns pass through
		/// vString._getValueToString, while numeric and date columns are assigned as they are. A
		/// new table column needs an assignment here and in the SQL Server constructor, or the
		/// loaders will leave it unset.
		/// </summary>
		public FormReleaseModel(mysql_t_ihd_form_release _item)
		{
			this.PK_FORM_RELEASE = vString._getValueToString(_item.PK_FORM_RELEASE);
			this.FK_ACCOUNT = vString._getValueToString(_item.FK_ACCOUNT);
			this.FK_FORM_TYPE = vString._getValueToString(_item.FK_FORM_TYPE);
			this.C_RELEASE_NUMBER = _item.C_RELEASE_NUMBER;
			this.C_NUMBER_INVOICE_USED = _item.C_NUMBER_INVOICE_USED;
			this.C_FROM_NUMBER = _item.C_FROM_NUMBER;
			this.C_TO_NUMBER = _item.C_TO_NUMBER;
			this.C_RELEASE_DATE = _item.C_RELEASE_DATE;
			this.C_CREATE_DATE = _item.C_CREATE_DATE;
			this.C_SIGN_DATE = _item.C_SIGN_DATE;
			this.C_START_DATE = _item.C_START_DATE;
			this.C_MANAGING_UNIT_NAME = vString._getValueToString(_item.C_MANAGING_UNIT_NAME);
			this.C_MANAGING_UNIT_TAX = vString._getValueToString(_item.C_MANAGING_UNIT_TAX);
			this.C_MANAGING_UNIT_REPLICENTATIVE = vString._getValueToString(_item.C_MANAGING_UNIT_REPLICENTATIVE);
			this.C_PROVINCE_CODE = vString._getValueToString(_item.C_PROVINCE_CODE);
			this.C_TAX_AUTHORITIES_CODE = vString._getValueToString(_item.C_TAX_AUTHORITIES_CODE);
			this.C_TAX_AUTHORITIES = vString._getValueToString(_item.C_TAX_AUTHORITIES);
			this.C_NOTES = vString._getValueToString(_item.C_NOTES);
			this.C_TAX_AUTHORITIES_STATUS = vString._getValueToString(_item.C_TAX_AUTHORITIES_STATUS);
			this.C_ORDER = _item.C_ORDER;
			this.C_STATUS = vString._getValueToString(_item.C_STATUS);
			this.C_SUPPRESS_NUMBER = _item.C_SUPPRESS_NUMBER;
			this.C_SUPPRESS_FROM_NUMBER = _item.C_SUPPRESS_FROM_NUMBER;
			this.C_SUPPRESS_TO_NUMBER = _item.C_SUPPRESS_TO_NUMBER;
			this.C_SUPPRESS_DATE = _item.C_SUPPRESS_DATE;
			this.C_SUPPRESS_REASON = vString._getValueToString(_item.C_SUPPRESS_REASON);
			this.C_SUPPRESS_METHOD = vString._getValueToString(_item.C_SUPPRESS_METHOD);
			this.C_IS_SYNCHRONOUS = vString._getValueToString(_item.C_IS_SYNCHRONOUS);
			this.C_STATUS_RECORDS_CONFIRM = vString._getValueToString(_item.C_STATUS_RECORDS_CONFIRM);
			this.C_CONTENT_RECORDS_CONFIRM = vString._getValueToString(_item.C_CONTENT_RECORDS_CONFIRM);
			this.C_CONTRACT_NUMBER = vString._getValueToString(_item.C_CONTRACT_NUMBER);
			this.C_CONTRACT_DATE = _item.C_CONTRACT_DATE;
			this.C_SWITCH_STATUS = vString._getValueToString(_item.C_SWITCH_STATUS);
			this.C_IS_ERP = _item.C_IS_ERP;
            this.C_BRANCH = vString._getValueToString(_item.C_BRANCH);
        }
        /// <summary>
        /// Same mapping for the SQL Server entity, field for field, so both backends give identical
        /// models to the rest of the code.
        /// </summary>
        public FormReleaseModel(mssql_t_ihd_form_release _item)
        {
            this.PK_FORM_RELEASE = vString._getValueToString(_item.PK_FORM_RELEASE);
            this.FK_ACCOUNT = vString._getValueToString(_item.FK_ACCOUNT);
            this.FK_FORM_TYPE = vString._getValueToString(_item.FK_FORM_TYPE);
            this.C_RELEASE_NUMBER = _item.C_RELEASE_NUMBER;
            this.C_NUMBER_INVOICE_USED = _item.C_NUMBER_INVOICE_USED;
            this.C_FROM_NUMBER = _item.C_FROM_NUMBER;
            this.C_TO_NUMBER = _item.C_TO_NUMBER;
            this.C_RELEASE_DATE = _item.C_RELEASE_DATE;
            this.C_CREATE_DATE = _item.C_CREATE_DATE;
            this.C_SIGN_DATE = _item.C_SIGN_DATE;
            this.C_START_DATE = _item.C_START_DATE;
            this.C_MANAGING_UNIT_NAME = vString._getValueToString(_item.C_MANAGING_UNIT_NAME);
            this.C_MANAGING_UNIT_TAX = vString._getValueToString(_item.C_MANAGING_UNIT_TAX);
            this.C_MANAGING_UNIT_REPLICENTATIVE = vString._getValueToString(_item.C_MANAGING_UNIT_REPLICENTATIVE);
            this.C_PROVINCE_CODE = vString._getValueToString(_item.C_PROVINCE_CODE);
            this.C_TAX_AUTHORITIES_CODE = vString._getValueToString(_item.C_TAX_AUTHORITIES_CODE);
            this.C_TAX_AUTHORITIES = vString._getValueToString(_item.C_TAX_AUTHORITIES);
            this.C_NOTES = vString._getValueToString(_item.C_NOTES);
            this.C_TAX_AUTHORITIES_STATUS = vString._getValueToString(_item.C_TAX_AUTHORITIES_STATUS);
            this.C_ORDER = _item.C_ORDER;
            this.C_STATUS = vString._getValueToString(_item.C_STATUS);
            this.C_SUPPRESS_NUMBER = _item.C_SUPPRESS_NUMBER;
            this.C_SUPPRESS_FROM_NUMBER = _item.C_SUPPRESS_FROM_NUMBER;
            this.C_SUPPRESS_TO_NUMBER = _item.C_SUPPRESS_TO_NUMBER;
            this.C_SUPPRESS_DATE = _item.C_SUPPRESS_DATE;
            this.C_SUPPRESS_REASON = vString._getValueToString(_item.C_SUPPRESS_REASON);
            this.C_SUPPRESS_METHOD = vString._getValueToString(_item.C_SUPPRESS_METHOD);
            this.C_IS_SYNCHRONOUS = vString._getValueToString(_item.C_IS_SYNCHRONOUS);
            this.C_STATUS_RECORDS_CONFIRM = vString._getValueToString(_item.C_STATUS_RECORDS_CONFIRM);
            this.C_CONTENT_RECORDS_CONFIRM = vString._getValueToString(_item.C_CONTENT_RECORDS_CONFIRM);
            this.C_CONTRACT_NUMBER = vString._getValueToString(_item.C_CONTRACT_NUMBER);
            this.C_CONTRACT_DATE = _item.C_CONTRACT_DATE;
            this.C_SWITCH_STATUS = vString._getValueToString(_item.C_SWITCH_STATUS);
            this.C_IS_ERP = _item.C_IS_ERP;
            this.C_BRANCH = vString._getValueToString(_item.C_BRANCH);
        }
        #endregion

        #region    -- function  --

        /// <summary>
        /// copy object
        /// </summary>
        /// <returns>FormRelease</returns>

        public object Clone()
        {
            return this.MemberwiseClone(); //copy kiểu shallow , đụng vào vùng nhớ nào đó là ảnh hưởng tới tất cả các đối tượng copy
        }
        /// <summary>
        /// Returns a new list of Clone copies, so reordering the result or assigning members on its
        /// items leaves the source items unchanged. A null input gives an empty list, not null.
        /// </summary>
        public static List<FormReleaseModel> _cloneList(List<FormReleaseModel> lst)
        {
            List<FormReleaseModel> lstReturn = new List<FormReleaseModel>();
            if (lst != null)
            {
                foreach (var item in lst)
                {
                    lstReturn.Add((FormReleaseModel)item.Clone());
                }
            }
            return lstReturn;
        }
        /// <summary>
        /// Loads only ranges whose C_SWITCH_STATUS is null or empty, filtered inside the query. An
        /// unknown connection type skips the switch and returns an empty list. The catch only
        /// rethrows, so database errors reach the caller with their stack intact.
        /// </summary>
        public static List<FormReleaseModel> _loadDataConvert(objSettings _objSettings)
        {
            try
            {
                List<FormReleaseModel> lstReturn = new List<FormReleaseModel>();
                switch (_objSettings._oConnectionType.ConnectionType)
                {
                    case vConstant.constant_ConnectionType_MySqlServer:
                        var _mysql_ihoadonEntities = new mysql_ihoadonEntities(_objSettings._oConnectionType);
                        var lstMysql = _mysql_ihoadonEntities.mysql_t_ihd_form_release.Where(p => p.C_SWITCH_STATUS == null || p.C_SWITCH_STATUS == "").ToList();
                        lstReturn = ConvertIEnumerate(lstMysql);
                        break;
                    case vConstant.constant_ConnectionType_SqlServer:
                        var _mssql_ihoadonEntities = new mssql_ihoadonEntities(_objSettings._oConnectionType);
                        var lstMssql = _mssql_ihoadonEntities.mssql_t_ihd_form_release.Where(p => p.C_SWITCH_STATUS == null || p.C_SWITCH_STATUS == "").ToList();
                        lstReturn = ConvertIEnumerate(lstMssql);
                        break;
                }
                return lstReturn;
            }
            catch (Exception)
            {
                throw;
            }
        }
        /// <summary>
        /// load data FormRelease
        /// </summary>
        /// <param name="_objSettings"></param>
        /// <returns>FormRelease</returns>
        public static List<FormReleaseModel> _loadData(objSettings _objSettings)
		{
			try
			{
                // Loads every range with no filter and builds no display text, so SoHoaDon and the
                // form-name fields remain unset.
                List<FormReleaseModel> lstReturn = new List<FormReleaseModel>();
                switch (_objSettings._oConnectionType.ConnectionType)
                {
                    case vConstant.constant_ConnectionType_MySqlServer:
                        var _mysql_ihoadonEntities = new mysql_ihoadonEntities(_objSettings._oConnectionType);
                        var lstMysql = _mysql_ihoadonEntities.mysql_t_ihd_form_release.ToList();
                        lstReturn = ConvertIEnumerate(lstMysql);
                        break;
                    case vConstant.constant_ConnectionType_SqlServer:
                        var _mssql_ihoadonEntities = new mssql_ihoadonEntities(_objSettings._oConnectionType);
                        var lstMssql = _mssql_ihoadonEntities.mssql_t_ihd_form_release.ToList();
                        lstReturn = ConvertIEnumerate(lstMssql);
                        break;
                }
				return lstReturn;
			}
			catch (Exception)
			{
				throw;
			}
		}
        /// <summary>
        /// Loads all ranges the same way as the plain overload, then adds display fields to each
        /// one. Errors while loading rows or cancellation records are rethrown. A failure while
        /// reading DM_MAU.xml is caught and only leaves the form names unset, and SoHoaDon is still
        /// built for every range.
        /// </summary>
        public static List<FormReleaseModel> _loadData(objSettings _objSettings,List<FormTypeModel> _lstFormType)
        {
            try
            {
                List<FormReleaseModel> lstReturn = new List<FormReleaseModel>();
                switch (_objSettings._oConnectionType.ConnectionType)
                {
                    case vConstant.constant_ConnectionType_MySqlServer:
                        var _mysql_ihoadonEntities = new mysql_ihoadonEntities(_objSettings._oConnectionType);
                        var lstMysql = _mysql_ihoadonEntities.mysql_t_ihd_form_release.ToList();
                        lstReturn = ConvertIEnumerate(lstMysql);
                        break;
                    case vConstant.constant_ConnectionType_SqlServer:
                        var _mssql_ihoadonEntities = new mssql_ihoadonEntities(_objSettings._oConnectionType);
                        var lstMssql = _mssql_ihoadonEntities.mssql_t_ihd_form_release.ToList();
                        lstReturn = ConvertIEnumerate(lstMssql);
                        break;
                }
				// Display fields are built only when at least one range was loaded; otherwise the
				// empty list is returned as it is.
				if(lstReturn!=null && lstReturn.Count>0)
				{
					//lst name
					List<objGennerateSelectBox> _lstMauHdName = new List<objGennerateSelectBox>();
					// _lstFormType must not be null, because its Count is read here and again
					// inside the loop for every range.
					if (_lstFormType.Count > 0)
					{
						try
						{
							// The list file path is Publib.PathXMLDataList followed by DM_MAU.xml.
							// A missing file leaves _lstMauHdName empty, which skips naming below.
							if (System.IO.File.Exists(Publib.PathXMLDataList + "DM_MAU.xml"))
							{
								var _objXmlDocument = new XmlDocument();
								_objXmlDocument.Load(Publib.PathXMLDataList + "DM_MAU.xml");
								_lstMauHdName = Xml._createListObject<objGennerateSelectBox>(_objXmlDocument.InnerXml, new objGennerateSelectBox(), Xml._pathRootXml);
							}
						}
						catch { }
					}
					// Cancellation records for all ranges are loaded once, not once per range, and
					// sorted by creation date, so the joined descriptions below appear oldest
					// first.
					var _lstProcessSuppressModel = ProcessSuppressModel._loadData(_objSettings).OrderBy(p=>p.C_CREATE_DATE).ToList();
					//cal number
					lstReturn.Select(item => item).ToList().ForEach(p =>
					{
						if (_lstFormType.Count > 0)
						{
							if (_lstMauHdName != null && _lstMauHdName.Count>0)
							{
								// Finds the range's form type by matching FK_FORM_TYPE to
								// PK_FORM_TYPE; the first match wins.
								var _objFormTypeModel = _lstFormType.Where(w=>w.PK_FORM_TYPE==p.FK_FORM_TYPE).FirstOrDefault();
								if (_objFormTypeModel != null)
								{
									var _mauTB = _lstMauHdName.Where(w => w.C_CODE == _objFormTypeModel.C_FORM_FILE_NAME).FirstOrDefault();
									// With C_NUMBER_FORM X and C_SYMBOL Y the text is "X - Y", and
									// with an empty number form it is just Y. A DM_MAU entry whose
									// C_CODE equals the form type's C_FORM_FILE_NAME adds its
									// C_NAME in front, giving "Name - X - Y".
									p.FormNameDisplay = (vString._getValueToString(_objFormTypeModel.C_NUMBER_FORM) == "" ? _objFormTypeModel.C_SYMBOL : _objFormTypeModel.C_NUMBER_FORM + " - " + _objFormTypeModel.C_SYMBOL);
									if (_mauTB != null) p.FormNameDisplay =_mauTB.C_NAME+ " - " + p.FormNameDisplay;
									p.NumberForm = _objFormTypeModel.C_NUMBER_FORM;
									p.Symbol = _objFormTypeModel.C_SYMBOL;
									p.InvoiceType = _objFormTypeModel.C_INVOICE_TYPE;
								}
								else p.FormNameDisplay = "";
							}
						}
						// Cancellation records belonging to this range, matched by
						// FK_FORM_RELEASE, in creation-date order.
						var lstPsn = _lstProcessSuppressModel.Where(c => c.FK_FORM_RELEASE == p.PK_FORM_RELEASE).ToList();
						var tusoTinh = p.C_FROM_NUMBER.ToString();
						var denso = p.C_TO_NUMBER.ToString();
						// With _isTinh false the end number is not recalculated; both ends are
						// only padded. Example: from 1 and to 500 become 0000001 and 0000500,
						// while a start of 0 stays "0" because only positive starts are padded.
						_tinhDenSo(false, p.C_RELEASE_NUMBER.ToString(), ref tusoTinh, ref denso);
						// Lines are separated by "\n". Example: release number 500 for numbers 1
						// to 500 gives "Số ĐK: 500 (0000001 - 0000500)" followed by a newline.
						var ketqua = "Số ĐK: " + p.C_RELEASE_NUMBER + " (" + tusoTinh + " - " + denso + ") \n";
						// The used-count line is added only when C_NUMBER_INVOICE_USED converts to
						// a number above zero.
						if (NumberUtils._attemptConvertInt(p.C_NUMBER_INVOICE_USED) > 0) ketqua += "Đã sử dụng: " + p.C_NUMBER_INVOICE_USED + "\n";
						if (lstPsn.Count>0)
						{
							// Cancellation records are grouped by C_TYPE. Records with any other
							// C_TYPE value are ignored in the text.
							var _lstXoaToanBo = lstPsn.Where(c => c.C_TYPE == "HUY_TOAN_BO").ToList();
							var _lstXoaDaiSo = lstPsn.Where(c => c.C_TYPE == "HUY_THEO_DAI_SO").ToList();
							var _lstXoaSo = lstPsn.Where(c => c.C_TYPE == "HUY_THEO_SO").ToList();
							// A HUY_TOAN_BO record wins over the others: only "Hủy toàn bộ" is
							// added, and range or single-number records are then not listed.
							if (_lstXoaToanBo.Count>0) ketqua += "Hủy toàn bộ";
							else
							{
								// Range descriptions are joined with "; " and single-number ones
								// below with ";". Each stored C_DESCRIPTION already holds the type
								// prefix, so Replace removes it and the prefix appears once at the
								// head of the line.
								if (_lstXoaDaiSo.Count>0) ketqua += "Hủy theo dải số: " + String.Join("; ", _lstXoaDaiSo.Select(c => c.C_DESCRIPTION).ToArray()).Replace("Hủy theo dải số: ", "") + "\n";
								if (_lstXoaSo.Count>0) ketqua += "Hủy theo số: " + String.Join(";", _lstXoaSo.Select(c => c.C_DESCRIPTION).ToArray()).Replace("Hủy theo số: ", "");
							}
						}
						p.SoHoaDon = ketqua;
					});
				}
				return lstReturn;
			}
			catch (Exception)
			{
				throw;
			}

		}
		/// <summary>
		/// load data by id
		/// </summary>
		/// <param name="_objSettings"></param>
		/// <param name="pkid"></param>
		public static FormReleaseModel _loadDataById(objSettings _objSettings, String pkid)
		{
			try
			{
				// Matches the key without regard to case by lowering both sides. Returns the
				// copied model when a row is found and null when a known connection type finds no
				// row. An unknown connection type returns the blank model.
				FormReleaseModel _obj = new FormReleaseModel();
				var _lstFormRelease = new List<FormReleaseModel>() ;
				var _lstProcessSuppressModel = new List<ProcessSuppressModel>();
				switch (_objSettings._oConnectionType.ConnectionType)
				{
					case vConstant.constant_ConnectionType_MySqlServer:
						var _mysql_ihoadonEntities = new mysql_ihoadonEntities(_objSettings._oConnectionType);
						var objMysql = _mysql_ihoadonEntities.mysql_t_ihd_form_release.Where(p => p.PK_FORM_RELEASE.ToLower() == pkid.ToLower()).FirstOrDefault();
						if (objMysql != null)
						{
							// The object returned by _copyPropertiesTo is returned at once, which
							// skips the final return null.
							_obj = CloneObject._copyPropertiesTo(objMysql, _obj);
							return _obj;
						}
						break;
					case vConstant.constant_ConnectionType_SqlServer:
						var _mssql_ihoadonEntities = new mssql_ihoadonEntities(_objSettings._oConnectionType);
						var objMssql = _mssql_ihoadonEntities.mssql_t_ihd_form_release.Where(p => p.PK_FORM_RELEASE.ToLower() == pkid.ToLower()).FirstOrDefault();
						if (objMssql != null)
						{
							_obj = CloneObject._copyPropertiesTo(objMssql, _obj);
							return _obj;
						}
						break;
					default:
						return _obj;
				}
				return null;
			}
			catch (Exception)
			{
				throw;
			}
		}

        /// <summary>
        /// Posts {payload:{id, get_confirm_file}} to the layDanhSachThongBaoPhatHanh action using
        /// the VAN server config. A null model is replaced by a blank one first, so its id goes
        /// through _getValueToString. The service's list_invoice_release is returned only when
        /// status is success and data is present. An empty response or another status gives an
        /// empty list, and a JSON parse error is thrown because this method has no catch.
        /// </summary>
        public static List<IXVILIA.LIB.API.Output.FormReleaseOutput.formrelease> _layDanhSachThongBaoPhatHanh(objSettings _objSettings,FormReleaseModel _oFormReleaseModel,string _strFileXacNhan)
        {
            if (_oFormReleaseModel == null) _oFormReleaseModel = new FormReleaseModel();
            var _strJson = JsonConvert.SerializeObject(new { payload = new { id = vString._getValueToString(_oFormReleaseModel.PK_FORM_RELEASE), get_confirm_file = _strFileXacNhan } });
            List<API.Output.FormReleaseOutput.formrelease> lstReturn = new List<API.Output.FormReleaseOutput.formrelease>();
            var SendPostRequest = vAPI._putDataIVAN(_objSettings,_objSettings._oServerConfigVan, "POST", "layDanhSachThongBaoPhatHanh", _strJson, true);
            if (vString._getValueToString(SendPostRequest) != "")
            {
                var _objResult = JsonConvert.DeserializeObject<IXVILIA.LIB.API.Output.FormReleaseOutput>(SendPostRequest);
                if (_objResult.status == "success" && _objResult.data != null)
                {
                    return _objResult.data.list_invoice_release;
                }
            }
            return lstReturn;
        }
        /// <summary>
        /// Sends every id in one request as the list_invoice_release_id array, and a null list is
        /// sent as an empty array. Returns true only for a non-empty response whose status is
        /// success. Any exception, including a JSON parse error, returns false.
        /// </summary>
        public static bool _xoaThongBaoPhatHanh(objSettings _objSettings, List<FormReleaseModel> _lstFormRelease)
        {
            try
            {
                var isSuccess = true;
                if (_lstFormRelease == null) _lstFormRelease = new List<FormReleaseModel>();
                var _strJson = JsonConvert.SerializeObject(new { payload = new { list_invoice_release_id = _lstFormRelease.Select(p=>p.PK_FORM_RELEASE) } });
                var SendPostRequest = vAPI._putDataIVAN(_objSettings, _objSettings._oServerConfigVan, "POST", "xoaThongBaoPhatHanh", _strJson, true);
                if (vString._getValueToString(SendPostRequest) != "")
                {
                    var _objResult = JsonConvert.DeserializeObject<IXVILIA.LIB.API.Output.FormReleaseOutput>(SendPostRequest);
                    if (_objResult.status == "success" )
                    {
                        isSuccess = true;
                    }
                    else isSuccess = false;
                }
                else isSuccess= false;
                return isSuccess;
            }
            catch
            {
                return false;
            }
            
        }
        /// <summary>
        /// Uses the invoice server config (_oServerConfigHoaDon) with GET and no body, unlike the
        /// notice calls, which use the VAN config. The result stays 0 unless the response is a
        /// success with data, in which case invoice_number is converted through _attemptConvertInt.
        /// </summary>
        public static int _laySoHoaDonHienTai(objSettings _objSettings)
        {
            int intReturn = 0;
            var SendPostRequest = vAPI._putDataIVAN(_objSettings, _objSettings._oServerConfigHoaDon, "GET", "laySoHoaDonHienTai", "", true);
            if (vString._getValueToString(SendPostRequest) != "")
            {
                var _objResult = JsonConvert.DeserializeObject<IXVILIA.LIB.API.Output.FormReleaseOutput>(SendPostRequest);
                if (_objResult.status == "success" && _objResult.data != null) intReturn = NumberUtils._attemptConvertInt(_objResult.data.invoice_number);
            }
            return intReturn;
        }
        /// <summary>
        /// update FormRelease
        /// </summary>
        /// <param name="_objSettings"></param>
        /// <param name="_obj"></param>
        /// <param name="_isUpdate"></param>
        /// <returns>bool</returns>
        public static bool _update(objSettings _objSettings, FormReleaseModel _obj, bool _isUpdate)
		{
			try
			{
                // An empty FK_ACCOUNT is filled with the invoice server's UserName before saving,
                // or with an empty string when that config is null. This writes into the caller's
                // object too.
                if (vString._getValueToString(_obj.FK_ACCOUNT) == "") _obj.FK_ACCOUNT = vString._getValueToString(_objSettings._oServerConfigHoaDon != null ? _objSettings._oServerConfigHoaDon.UserName : "");
				// _isUpdate false inserts a copy of _obj as a new row. _isUpdate true copies _obj
				// onto the stored row with the same PK_FORM_RELEASE, leaving the database
				// unchanged when no such row exists.
				bool isSuccess = false;
                switch (_objSettings._oConnectionType.ConnectionType)
                {
                    case vConstant.constant_ConnectionType_MySqlServer:
                        var _mysql_ihoadonEntities = new mysql_ihoadonEntities(_objSettings._oConnectionType);
                        var objMySql = new mysql_t_ihd_form_release();
                        if (_isUpdate == false)
                        {
                            objMySql = CloneObject._copyPropertiesTo(_obj, new mysql_t_ihd_form_release());
                            _mysql_ihoadonEntities.mysql_t_ihd_form_release.Add(objMySql);
                        }
                        else
                        {
                            objMySql = _mysql_ihoadonEntities.mysql_t_ihd_form_release.Where(p => p.PK_FORM_RELEASE == _obj.PK_FORM_RELEASE).FirstOrDefault();
                            if (objMySql != null) objMySql = CloneObject._copyPropertiesTo(_obj, objMySql);
                        }
                        // SaveChanges returns the number of rows written, so this check passes on
                        // every call that does not throw. Database errors surface as exceptions,
                        // which the catch rethrows.
                        if (_mysql_ihoadonEntities.SaveChanges() >= 0) isSuccess = true;
                        break;
                    case vConstant.constant_ConnectionType_SqlServer:
                        var _mssql_ihoadonEntities = new mssql_ihoadonEntities(_objSettings._oConnectionType);
                        // The copy is made before the branch, but only the insert path adds it to
                        // the context; the update path copies onto the tracked row instead.
                        var objMsSql = CloneObject._copyPropertiesTo(_obj, new mssql_t_ihd_form_release());
                        if (_isUpdate == false)
                        {
                            _mssql_ihoadonEntities.mssql_t_ihd_form_release.Add(objMsSql);
                        }
                        else
                        {
                            var objUpdateMssql = _mssql_ihoadonEntities.mssql_t_ihd_form_release.Where(p => p.PK_FORM_RELEASE == _obj.PK_FORM_RELEASE).FirstOrDefault();
                            if (objUpdateMssql != null) objUpdateMssql = CloneObject._copyPropertiesTo(_obj, objUpdateMssql);
                        }
                        if (_mssql_ihoadonEntities.SaveChanges() >= 0) isSuccess = true;
                        break;
                }
                return isSuccess;
			}
			catch (Exception)
			{
				throw;
			}
		}
        public static void _updateUsedNumber(objSettings _objSettings, String id)
        {
            // Raises C_NUMBER_INVOICE_USED by one inside a single SQL statement, so the addition
            // happens in the database and not by reading and writing the value in the app. The
            // table name comes from the connection type, and anything other than SQL Server gets
            // the MySQL table name.
            var strTableName = (_objSettings._oConnectionType.ConnectionType == vConstant.constant_ConnectionType_SqlServer ? "mssql_t_ihd_form_release": "mysql_t_ihd_form_release");
            var query = "update " + strTableName ?? "";
            // The key is bound as the @id parameter, and a null id is sent as an empty string.
            query += " set C_NUMBER_INVOICE_USED = C_NUMBER_INVOICE_USED + 1 where PK_FORM_RELEASE= @id";
            switch (_objSettings._oConnectionType.ConnectionType)
            {
                case vConstant.constant_ConnectionType_SqlServer:
                    using (var connect = new SqlConnection(_objSettings._oConnectionType.ConnectionString))
                    {
                        connect.Open();
                        // The statement runs inside a transaction. The catch rolls back and
                        // rethrows, so the caller learns when the count was not raised.
                        SqlTransaction trans = connect.BeginTransaction();
                        SqlCommand cmd = connect.CreateCommand();
                        cmd.Connection = connect;
                        cmd.Transaction = trans;
                        try
                        {
                            cmd.CommandText = query;
                            cmd.Parameters.AddWithValue("@id", id ?? "");
                            cmd.ExecuteNonQuery();
                            // Db._commitTran and Db._rollBackTran take the SQL Server transaction
                            // first and the MySQL one second, with null for the one that is not
                            // used.
                            Db._commitTran(trans, null);
                        }
                        catch
                        {
                            Db._rollBackTran(trans, null);
                            throw;
                        }
                    }
                    break;
                case vConstant.constant_ConnectionType_MySqlServer:
                    using (var connect = new MySqlConnection(_objSettings._oConnectionType.ConnectionString))
                    {
                        connect.Open();
                        var trans = connect.BeginTransaction();
                        MySqlCommand cmd = connect.CreateCommand();
                        cmd.Connection = connect;
                        cmd.Transaction = trans;

                        try
                        {
                            cmd.CommandText = query;
                            cmd.Parameters.AddWithValue("@id", id ?? "");
                            cmd.ExecuteNonQuery();
                            Db._commitTran(null, trans);
                        }
                        catch
                        {
                            Db._rollBackTran(null, trans);
                            throw;
                        }
                    }
                    break;
            }
            
            return ;
        }
        /// <summary>
        /// delete FormRelease
        /// </summary>
        /// <param name="_objSettings"></param>
        /// <param name="_obj"></param>
        /// <returns>bool</returns>
        public static bool _delete(objSettings _objSettings, FormReleaseModel _obj)
		{
			try
			{
				// Removes the row with the same PK_FORM_RELEASE if one exists, then saves. A
				// missing row still returns true. Only an unknown connection type returns false,
				// and database errors are rethrown.
				bool isSuccess = false;
                switch (_objSettings._oConnectionType.ConnectionType)
                {
                    case vConstant.constant_ConnectionType_MySqlServer:
                        var _mysql_ihoadonEntities = new mysql_ihoadonEntities(_objSettings._oConnectionType);
                        var objMysql = _mysql_ihoadonEntities.mysql_t_ihd_form_release.Where(p => p.PK_FORM_RELEASE == _obj.PK_FORM_RELEASE).FirstOrDefault();
                        if (objMysql != null) _mysql_ihoadonEntities.mysql_t_ihd_form_release.Remove(objMysql);
                        _mysql_ihoadonEntities.SaveChanges();
                        isSuccess = true;
                        break;
                    case vConstant.constant_ConnectionType_SqlServer:
                        var _mssql_ihoadonEntities = new mssql_ihoadonEntities(_objSettings._oConnectionType);
                        var objMsSql = _mssql_ihoadonEntities.mssql_t_ihd_form_release.Where(p => p.PK_FORM_RELEASE == _obj.PK_FORM_RELEASE).FirstOrDefault();
                        if (objMsSql != null) _mssql_ihoadonEntities.mssql_t_ihd_form_release.Remove(objMsSql);
                        _mssql_ihoadonEntities.SaveChanges();
                        isSuccess = true;
                        break;
                }
                return isSuccess;
			}
			catch (Exception)
			{
				throw;
			}
		}
		/// <summary>
		/// delete list FormRelease
		/// </summary>
		/// <param name="_objSettings"></param>
		/// <param name="_lst"></param>
		public static bool _delete(objSettings _objSettings, List<FormReleaseModel> _lst)
		{
			try
			{
				bool isSuccess = false;
				// Deletes items one at a time, each with its own context and SaveChanges, and
				// ignores their results. An exception partway through leaves earlier deletions
				// saved and reaches the caller. A null list throws.
				foreach (var obj in _lst)
				{
					_delete(_objSettings, obj);
				}
				isSuccess = true;
				return isSuccess;
			}
			catch (Exception)
			{

				throw;
			}
		}
		/// <summary>
		/// check exist
		/// </summary>
		/// <param name="_objSettings"></param>
		/// <param name="_obj"></param>
		/// <returns>bool</returns>
		public static bool _checkExistCode(objSettings _objSettings, FormReleaseModel _obj)
		{
			try
			{
				// Checks only whether any stored range starts at the same C_FROM_NUMBER, across
				// all form types and without excluding the record's own key, so a saved record
				// compared with itself reports true.
				bool isExist = false;
                switch (_objSettings._oConnectionType.ConnectionType)
                {
                    case vConstant.constant_ConnectionType_MySqlServer:
                        var _mysql_ihoadonEntities = new mysql_ihoadonEntities(_objSettings._oConnectionType);
                        var objMysql = _mysql_ihoadonEntities.mysql_t_ihd_form_release.Where(p => p.C_FROM_NUMBER == _obj.C_FROM_NUMBER).FirstOrDefault();
                        if (objMysql != null) isExist = true;
                        break;
                    case vConstant.constant_ConnectionType_SqlServer:
                        var _mssql_ihoadonEntities = new mssql_ihoadonEntities(_objSettings._oConnectionType);
                        var objMsSql = _mssql_ihoadonEntities.mssql_t_ihd_form_release.Where(p => p.C_FROM_NUMBER == _obj.C_FROM_NUMBER).FirstOrDefault();
                        if (objMsSql != null) isExist = true;
                        break;
                }
                return isExist;
			}
			catch (Exception)
			{
				throw;
			}
		}
        /// <summary>
        /// check exist
        /// </summary>
        /// <param name="_objSettings"></param>
        /// <param name="_obj"></param>
        /// <returns>bool</returns>
        public static bool _checkExitsInvoice(objSettings _objSettings, FormReleaseModel _obj)
        {
            // True when at least one invoice row points to this range through FK_FORM_RELEASE.
            // There is no catch, so database errors reach the caller.
            bool isExist = false;
            switch (_objSettings._oConnectionType.ConnectionType)
            {
                case vConstant.constant_ConnectionType_MySqlServer:
                    var _mysql_ihoadonEntities = new mysql_ihoadonEntities(_objSettings._oConnectionType);
                    var objMysql = _mysql_ihoadonEntities.mysql_t_ihd_invoice.Where(p => p.FK_FORM_RELEASE == _obj.PK_FORM_RELEASE).FirstOrDefault();
                    if (objMysql != null) isExist = true;
                    break;
                case vConstant.constant_ConnectionType_SqlServer:
                    var _mssql_ihoadonEntities = new mssql_ihoadonEntities(_objSettings._oConnectionType);
                    var objMsSql = _mssql_ihoadonEntities.mssql_t_ihd_invoice.Where(p => p.FK_FORM_RELEASE == _obj.PK_FORM_RELEASE).FirstOrDefault();
                    if (objMsSql != null) isExist = true;
                    break;
            }
            return isExist;
        }
        public static List<ExListFormRelease> _convertListFormReleaseDisplay(List<FormReleaseModel> lst,List<FormTypeModel> lstFormType,List<CategorysListModel> lstCategorysListModel)
        {
            // Builds export rows numbered from 1 in list order. Null form-type or category lists
            // are replaced with empty ones, which leaves those columns unset, but lst itself must
            // not be null.
            List<ExListFormRelease> lstReturn = new List<ExListFormRelease>();
            if (lstFormType == null) lstFormType = new List<FormTypeModel>();
            if (lstCategorysListModel == null) lstCategorysListModel = new List<CategorysListModel>();
            int i = 0;
            foreach (FormReleaseModel item in lst)
            {
                i++;
                var _obj = new ExListFormRelease();
                _obj.STT = i.ToString();
                // The start date is written as dd/MM/yyyy and then passed through
                // DateFormat._replaceDateSeparator; a missing date gives an empty string.
                _obj.NgayBatDau = item.C_START_DATE.HasValue ? Library.DateFormat._replaceDateSeparator(item.C_START_DATE.Value.ToString("dd/MM/yyyy")) : "";

                var _oFormTypeModel = lstFormType.Where(p => p.PK_FORM_TYPE == vString._getValueToString(item.FK_FORM_TYPE)).FirstOrDefault();
                if (_oFormTypeModel != null)
                {
                    _obj.MauSo = vString._getValueToString(_oFormTypeModel.C_NUMBER_FORM);
                    _obj.KyHieu = vString._getValueToString(_oFormTypeModel.C_SYMBOL);
                    // The invoice type name comes from the category whose C_CODE equals the form
                    // type's C_INVOICE_TYPE.
                    var _oCategorysListModel = lstCategorysListModel.Where(p=>p.C_CODE == vString._getValueToString(_oFormTypeModel.C_INVOICE_TYPE)).FirstOrDefault();
                    if (_oCategorysListModel!=null) _obj.TenLoaiHoaDon = vString._getValueToString(_oCategorysListModel.C_NAME);
                }
                _obj.SoLuong = item.C_RELEASE_NUMBER.ToString();
                // Both ends are left-padded to seven digits; for example 42 becomes 0000042.
                _obj.TuSo = _formatNumberInvoice(item.C_FROM_NUMBER.ToString());
                _obj.DenSo = _formatNumberInvoice(item.C_TO_NUMBER.ToString());

                lstReturn.Add(_obj);
            }
            return lstReturn;
        }
        /// <summary>
        /// get num rows to table
        /// </summary>
        /// <param name="_objSettings"></param>
        /// <param name="_obj"></param>
        /// <returns>int</returns>
        public static int _getOrder(objSettings _objSettings, FormReleaseModel _obj)
		{
			try
			{
				// Looks at rows with the same PK_FORM_RELEASE, takes the highest C_ORDER and
				// returns it plus one, or 1 when there is no such row. Example: a stored row with
				// C_ORDER 3 gives 4. An unknown connection type returns 0.
				var getOrder = 0;
                switch (_objSettings._oConnectionType.ConnectionType)
                {
                    case vConstant.constant_ConnectionType_MySqlServer:
                        {
                            var _mysql_ihoadonEntities = new mysql_ihoadonEntities(_objSettings._oConnectionType);
                            var objMysql = _mysql_ihoadonEntities.mysql_t_ihd_form_release.Where(p => p.PK_FORM_RELEASE == _obj.PK_FORM_RELEASE).OrderByDescending(p => p.C_ORDER).FirstOrDefault();
                            if (objMysql != null) { getOrder = objMysql.C_ORDER + 1; break; }
                            else
                            {
                                getOrder = 1; break;
                            }
                        }
                    case vConstant.constant_ConnectionType_SqlServer:
                        {
                            var _mssql_ihoadonEntities = new mssql_ihoadonEntities(_objSettings._oConnectionType);
                            var objMsSql = _mssql_ihoadonEntities.mssql_t_ihd_form_release.Where(p => p.PK_FORM_RELEASE == _obj.PK_FORM_RELEASE).OrderByDescending(p => p.C_ORDER).FirstOrDefault();
                            if (objMsSql != null) getOrder = objMsSql.C_ORDER + 1;
                            else getOrder = 1;
                            break;
                        }
                }
                return getOrder;
			}
			catch (Exception)
			{
				throw;
			}
		}
		/// <summary>
		/// order Position
		/// </summary>
		/// <param name="lst"></param>
		/// <returns></returns>
		public static List<FormReleaseModel> _order(List<FormReleaseModel> lst)
		{
			// Renumbers C_ORDER in place from 1 in the current list order, so three items get 1, 2
			// and 3. The same list instance is returned, and a null or empty list comes back
			// unchanged.
			if (lst != null && lst.Count > 0)
			{
				int _intOrder = 0;
				lst.Select(itemUpdate => itemUpdate).ToList().ForEach(p => p.C_ORDER = ++_intOrder);
			}
			return lst;
		}
        /// <summary>
        /// With _isTinh true, the end is start + quantity - 1, after ',' and '.' separators are
        /// removed from both. Example: start "1,001" and quantity "500" give 1500, padded to
        /// 0001500. In both modes the end is padded, so _denSo must not be null. The start is
        /// padded only if it converts to a positive int.
        /// </summary>
        public static void _tinhDenSo(bool _isTinh, string _soLuong, ref string _tuSo, ref string _denSo)
        {
            if (_isTinh)_denSo = Convert.ToString( NumberUtils._attemptConvertInt(_tuSo.Replace(",","").Replace(".", "")) + NumberUtils._attemptConvertInt(_soLuong.Replace(",", "").Replace(".", "")) - 1);
            _denSo = _formatNumberInvoice(_denSo);
            if (NumberUtils._attemptConvertInt( _tuSo) >0)  _tuSo = _formatNumberInvoice(_tuSo);
        }
        /// <summary>
        /// Left-pads with zeros to seven characters, the same result as PadLeft(7, '0'). Example:
        /// "123" becomes "0000123". Longer input is returned unchanged, and input must not be null
        /// because its Length is read.
        /// </summary>
        public static string _formatNumberInvoice(string input)
        {
            if (input.Length < 7)
            {
                string kq = "";
                for (int i = 0; i < 7 - input.Length; i++)
                {
                    kq += "0";
                }
                input = kq + input;
            }
            return input;
        }
        /// <summary>
        /// Counts the range's invoices whose C_INVOICE_NUMBER is above zero, so invoices with no
        /// number yet are left out. An unknown connection type returns 0.
        /// </summary>
        public static int _getNumberInvoiceUsed(objSettings _objSettings, FormReleaseModel _obj)
        {
            int intRes = 0;
            switch (_objSettings._oConnectionType.ConnectionType)
            {
                case vConstant.constant_ConnectionType_MySqlServer:
                        using (var conn = new MySqlConnection(_objSettings._oConnectionType.ConnectionString))
                        {
                            conn.Open();
                            // MySQL runs a parameterised COUNT(*) and converts the ExecuteScalar
                            // result. The SQL Server branch below loads the matching rows through
                            // EF and counts them in memory, with the same result.
                            using (var command = new MySqlCommand(@"select count(*) from mysql_t_ihd_invoice where FK_FORM_RELEASE = @id and C_INVOICE_NUMBER>0", conn))
                            {
                                command.Parameters.AddWithValue("@id", _obj.PK_FORM_RELEASE ?? "");
                                var _objResult = command.ExecuteScalar();
                                intRes = NumberUtils._attemptConvertInt(_objResult);
                            }
                        }
                        return intRes;
                case vConstant.constant_ConnectionType_SqlServer:
                    var _mssql_ihoadonEntities = new mssql_ihoadonEntities(_objSettings._oConnectionType);
                    var objMsSql = _mssql_ihoadonEntities.mssql_t_ihd_invoice.Where(p => p.FK_FORM_RELEASE == _obj.PK_FORM_RELEASE && p.C_INVOICE_NUMBER > 0).ToList();
                    intRes = objMsSql.Count;
                    return NumberUtils._attemptConvertInt(objMsSql.Count);
            }
            return intRes;
        }
        /// <summary>
        /// Returns the highest C_TO_NUMBER among ranges of the given form type, or 0 when it has
        /// none or the connection type is unknown.
        /// </summary>
        public static int _getToNumberLast(objSettings _objSettings,FormTypeModel _obj)
        {
            int numRes = 0;
            switch(_objSettings._oConnectionType.ConnectionType)
            {
                case vConstant.constant_ConnectionType_MySqlServer:
                    var _mysql_ihoadonEntities = new mysql_ihoadonEntities(_objSettings._oConnectionType);
                    var objMysql = _mysql_ihoadonEntities.mysql_t_ihd_form_release.Where(p => p.FK_FORM_TYPE == _obj.PK_FORM_TYPE).OrderByDescending(p => p.C_TO_NUMBER).FirstOrDefault();
                    if (objMysql != null) numRes = NumberUtils._attemptConvertInt(objMysql.C_TO_NUMBER);
                    break;
                case vConstant.constant_ConnectionType_SqlServer:
                    var _mssql_ihoadonEntities = new mssql_ihoadonEntities(_objSettings._oConnectionType);
                    // The SQL Server branch loads the form type's rows before sorting, so the
                    // ordering runs in memory instead of in the query; the chosen row is the same.
                    var objMsSql = _mssql_ihoadonEntities.mssql_t_ihd_form_release.Where(p => p.FK_FORM_TYPE == _obj.PK_FORM_TYPE).ToList().OrderByDescending(p => p.C_TO_NUMBER).FirstOrDefault();
                    if (objMsSql != null) numRes = NumberUtils._attemptConvertInt(objMsSql.C_TO_NUMBER);
                    break;
            }
            return numRes;
        }
        /// <summary>
        /// Sends the range to the capNhatThongBaoPhatHanh action of the VAN service. On success it
        /// sets C_IS_SYNCHRONOUS to "true", and if the service returned a notice it stores that
        /// notice's confirm_file and writes it to a PDF. The model passed by ref is changed in
        /// place but nothing is saved to the database here, so the caller has to persist it. A null
        /// model or any exception returns false.
        /// </summary>
        public static Boolean _synchronousServer(objSettings _objSettings, ref FormReleaseModel _obj)
        {
            string SendPostRequest = "";
            try
            {
                if (_obj != null)
                {
                    // Each date is sent as yyyy-MM-dd HH:mm:ss only when vDateTime.Convert_DDMMYYY
                    // of it is not DateTime.MinValue. A missing date is mapped to MinValue first
                    // and so is sent as null. C_SIGN_DATE goes out as confirm_date, and the stored
                    // confirmation content goes out as confirm_file.
                    var res = JsonConvert.SerializeObject(new
                    {
                        payload = new
                        {
                            id = _obj.PK_FORM_RELEASE,
                            invoice_form_id = _obj.FK_FORM_TYPE,
                            release_number = NumberUtils._attemptConvertInt(_obj.C_RELEASE_NUMBER),
                            number_invoice_used = NumberUtils._attemptConvertInt(_obj.C_NUMBER_INVOICE_USED),
                            from_number = NumberUtils._attemptConvertInt(_obj.C_FROM_NUMBER),
                            to_number = NumberUtils._attemptConvertInt(_obj.C_TO_NUMBER),
                            release_date = vDateTime.Convert_DDMMYYY(_obj.C_RELEASE_DATE.HasValue ? _obj.C_RELEASE_DATE.Value : DateTime.MinValue) != DateTime.MinValue ? _obj.C_RELEASE_DATE.Value.ToString("yyyy-MM-dd HH:mm:ss") : null,
                            create_date = vDateTime.Convert_DDMMYYY(_obj.C_CREATE_DATE.HasValue ? _obj.C_CREATE_DATE.Value : DateTime.MinValue) != DateTime.MinValue ? _obj.C_CREATE_DATE.Value.ToString("yyyy-MM-dd HH:mm:ss") : null,
                            start_date = vDateTime.Convert_DDMMYYY(_obj.C_START_DATE.HasValue ? _obj.C_START_DATE.Value : DateTime.MinValue) != DateTime.MinValue ? _obj.C_START_DATE.Value.ToString("yyyy-MM-dd HH:mm:ss") : null,
                            managing_unit_name = _obj.C_MANAGING_UNIT_NAME,
                            managing_unit_tax = _obj.C_MANAGING_UNIT_TAX,
                            managing_unit_replicentative = _obj.C_MANAGING_UNIT_REPLICENTATIVE,

                            province_code = _obj.C_PROVINCE_CODE,
                            tax_authorities_code = _obj.C_TAX_AUTHORITIES_CODE,
                            tax_authorities_status = _obj.C_TAX_AUTHORITIES_STATUS,

                            suppress_number = NumberUtils._attemptConvertInt( _obj.C_SUPPRESS_NUMBER),
                            suppress_from_number = NumberUtils._attemptConvertInt( _obj.C_SUPPRESS_FROM_NUMBER),
                            suppress_to_number = NumberUtils._attemptConvertInt( _obj.C_SUPPRESS_TO_NUMBER),
                            suppress_date = vDateTime.Convert_DDMMYYY(_obj.C_SUPPRESS_DATE.HasValue ? _obj.C_SUPPRESS_DATE.Value : DateTime.MinValue) != DateTime.MinValue ? _obj.C_SUPPRESS_DATE.Value.ToString("yyyy-MM-dd HH:mm:ss") : null,
                            suppress_method = _obj.C_SUPPRESS_METHOD,
                            suppress_reason = _obj.C_SUPPRESS_REASON,



                            confirm_date = vDateTime.Convert_DDMMYYY(_obj.C_SIGN_DATE.HasValue ? _obj.C_SIGN_DATE.Value : DateTime.MinValue) != DateTime.MinValue ? _obj.C_SIGN_DATE.Value.ToString("yyyy-MM-dd HH:mm:ss") : null,
                            contract_number = vString._getValueToString( _obj.C_CONTRACT_NUMBER),
                            contract_date = vDateTime.Convert_DDMMYYY(_obj.C_CONTRACT_DATE.HasValue ? _obj.C_CONTRACT_DATE.Value : DateTime.MinValue) != DateTime.MinValue ? _obj.C_CONTRACT_DATE.Value.ToString("yyyy-MM-dd HH:mm:ss")  : null,
                            confirm_file =vString._getValueToString( _obj.C_CONTENT_RECORDS_CONFIRM),


                        }
                    });
                    SendPostRequest = vAPI._putDataIVAN(_objSettings, _objSettings._oServerConfigVan, "POST", "capNhatThongBaoPhatHanh", res, true);
                    // A null or empty response makes deserialisation throw or return null, and
                    // either way the catch returns false.
                    var _objResult = JsonConvert.DeserializeObject<IXVILIA.LIB.API.Output.FormReleaseOutput>(SendPostRequest);
                    if (_objResult.status == "success" && _objResult.data != null)
                    {
                        _obj.C_IS_SYNCHRONOUS = "true";
                        
                        // Only the first returned notice's confirm_file is kept, and
                        // C_STATUS_RECORDS_CONFIRM is set to "true" with it.
                        if (_objResult.data.list_invoice_release!=null && _objResult.data.list_invoice_release.Count>0)
                        {
                            _obj.C_CONTENT_RECORDS_CONFIRM = _objResult.data.list_invoice_release[0].confirm_file;
                            _obj.C_STATUS_RECORDS_CONFIRM = "true";
                            var _strPath = "";
                            var path_ = "";
                            var strDir = "";
                            // The PDF path is Publib.PathDataFilesTempt, then a folder named after
                            // the sign date as dd-MM-yyyy (or no date folder when C_SIGN_DATE is
                            // empty), then dangKySuDungHĐ, with a fixed file name. A later sync
                            // with the same sign date replaces the earlier file.
                            if (_obj.C_SIGN_DATE.HasValue) strDir = _obj.C_SIGN_DATE.Value.ToString("dd-MM-yyyy");
                            path_ = Publib.PathDataFilesTempt + strDir + "\\dangKySuDungHĐ\\";
                            _strPath = path_ + "BM06_BB_XAC_NHAN_HOAN_THANH_DKDV" + ".pdf";
                            var _FileExits = new System.IO.FileInfo(_strPath);
                            // An existing file is deleted first. Both branches then create the
                            // folder if needed and write the content through
                            // Library.Files._exportFile.
                            if (!_FileExits.Exists)
                            {
                                if (!System.IO.Directory.Exists(path_)) System.IO.Directory.CreateDirectory(path_);
                                Library.Files._exportFile(_strPath, vString._getValueToString(_obj.C_CONTENT_RECORDS_CONFIRM));
                            }
                            else
                            {
                                System.IO.File.Delete(_strPath);
                                if (!System.IO.Directory.Exists(path_)) System.IO.Directory.CreateDirectory(path_);
                                Library.Files._exportFile(_strPath, vString._getValueToString(_obj.C_CONTENT_RECORDS_CONFIRM));
                            }
                        }
                    }
                    else
                    {
                        // A status other than success, or missing data, shows the service message
                        // in an error box before the model is marked as not synchronised.
                        Library.Publib._showError(_objResult.message, "Thông báo");
                        _obj.C_IS_SYNCHRONOUS = "false";
                    }
                    // The result is read back from the flag that was just set, so it is true only
                    // after a success response.
                    return NumberUtils._attemptConvertBool(_obj.C_IS_SYNCHRONOUS);
                }
                return false;
            }
            catch
            {
                return false;
            }
        }
		/// <summary>
		/// Convert list <mysql_t_ihd_form_release> to IEnumerate
		/// </summary>
		/// <param name="source"></param>
		/// <returns></returns>
		public static List<FormReleaseModel> ConvertIEnumerate(List<mysql_t_ihd_form_release> source)
		{
			// Wraps each MySQL entity with the mapping constructor and keeps the order of the
			// query result. The source must not be null.
			List<FormReleaseModel> lstReturn = new List<FormReleaseModel>();
			foreach (var p in source)
			{
				lstReturn.Add(new FormReleaseModel(p));
			}
			return lstReturn;
		}
        /// <summary>
		/// Convert list <mssql_t_ihd_form_release> to IEnumerate
		/// </summary>
		/// <param name="source"></param>
		/// <returns></returns>
		public static List<FormReleaseModel> ConvertIEnumerate(List<mssql_t_ihd_form_release> source)
        {
            // Same wrapping for SQL Server entities, also keeping the source order.
            List<FormReleaseModel> lstReturn = new List<FormReleaseModel>();
            foreach (var p in source)
            {
                lstReturn.Add(new FormReleaseModel(p));
            }
            return lstReturn;
        }

        #endregion


    }

}
