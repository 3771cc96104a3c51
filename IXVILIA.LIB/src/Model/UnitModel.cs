/*
 * Represents one taxpayer unit record and moves it between the two database back ends, the filing
 * intermediary's account data and the in-memory lists the forms work with. Every database method
 * switches on `_objSettings._oConnectionType.ConnectionType`. It opens a fresh entity context for
 * that call, reads or writes the MySQL or SQL Server table, and converts rows into UnitModel
 * through the two matching constructors. `_layThongTinDonVi` fetches the account from the
 * intermediary, and `_convert` merges that reply onto an existing or new model, which `_update`
 * can then persist. The static tax-code checks keep no state and only compare a string against
 * fixed lists or a numeric range.
 */
using IXVILIA.LIB.API.Output;
using IXVILIA.LIB.Database.MySql;
using IXVILIA.LIB.Database.SqlServer;
using IXVILIA.LIB.Library;
using Newtonsoft.Json;
using System;
using System.Collections.Generic;
using System.Data;
using System.Linq;

namespace IXVILIA.LIB.Model
{
    /// <summary>
    /// Inherits every C_ column and PK_UNIT/FK_ACCOUNT from the MySQL entity type, so one model can
    /// be filled from either back end. It can also be copied back into either entity by `_update`.
    /// </summary>
    public class UnitModel : mysql_t_ihd_unit, ICloneable
    {
        /// <summary>
        /// UI-only flag. Neither constructor nor `_convert` sets it, so loaded units always start
        /// with it false.
        /// </summary>
        public bool Select { set; get; }

        /// <summary>
        /// No code shown here reads or assigns it; it is left at null by every constructor and
        /// converter.
        /// </summary>
        public string SpecificCulture { set; get; }

        #region Phuc vu nguoi dung
        /// <summary>
        /// These three display fields are not columns of the unit table. They stay null after
        /// loading and must be filled by the caller if needed.
        /// </summary>
        public string District_name { set; get; }
        public string Province_name { set; get; }
        public string Username { set; get; }
        #endregion

        #region Construtor
        public UnitModel() { }

        /// <summary>
        /// Copies a MySQL row field by field. String columns pass through
        /// `vString._getValueToString`, while date and numeric columns are assigned as-is. The
        /// mapping must stay identical to the SQL Server constructor below, or units would look
        /// different depending on the back end.
        /// </summary>
        public UnitModel(mysql_t_ihd_unit _item)
        {
            PK_UNIT = vString._getValueToString(_item.PK_UNIT);
            FK_ACCOUNT = vString._getValueToString(_item.FK_ACCOUNT);
            C_USER_NAME = vString._getValueToString(_item.C_USER_NAME);
            C_TAX_CODE = vString._getValueToString(_item.C_TAX_CODE);
            C_NAME = vString._getValueToString(_item.C_NAME);
            C_GROUP_UNIT_CODE = vString._getValueToString(_item.C_GROUP_UNIT_CODE);
            C_METHOD_CODE = vString._getValueToString(_item.C_METHOD_CODE);
            C_PROVINCE_CODE = vString._getValueToString(_item.C_PROVINCE_CODE);
            C_PROVINCE_CQHC_CODE = vString._getValueToString(_item.C_PROVINCE_CQHC_CODE);
            C_DISTRICTS_CODE = vString._getValueToString(_item.C_DISTRICTS_CODE);
            C_WARDS_CODE = vString._getValueToString(_item.C_WARDS_CODE);
            C_ADRESS_CQHC = vString._getValueToString(_item.C_ADRESS_CQHC);
            C_ADRESS = vString._getValueToString(_item.C_ADRESS);
            C_TRANSITION_ADRESS = vString._getValueToString(_item.C_TRANSITION_ADRESS);
            C_EMAIL = vString._getValueToString(_item.C_EMAIL);
            C_PHONE = vString._getValueToString(_item.C_PHONE);
            C_FAX = vString._getValueToString(_item.C_FAX);
            C_WEBSITE = vString._getValueToString(_item.C_WEBSITE);
            C_REPLICENTATIVE = vString._getValueToString(_item.C_REPLICENTATIVE);
            C_POSITION = vString._getValueToString(_item.C_POSITION);
            C_SUBMITTED_PERSON_NAME = vString._getValueToString(_item.C_SUBMITTED_PERSON_NAME);
            C_CONTACT_NAME = vString._getValueToString(_item.C_CONTACT_NAME);
            C_MOBILE = vString._getValueToString(_item.C_MOBILE);
            C_TAX_AUTHORITIES_CODE = vString._getValueToString(_item.C_TAX_AUTHORITIES_CODE);
            C_COMPANY_TYPE = vString._getValueToString(_item.C_COMPANY_TYPE);
            // Dates and amounts keep their original type and nullability; only the text columns
            // are normalised.
            C_REGISTER_SERVICE_DATE = _item.C_REGISTER_SERVICE_DATE;
            C_YEAR_PACKAGE_CODE = vString._getValueToString(_item.C_YEAR_PACKAGE_CODE);
            C_SERVICE_PACKAGE_CODE = vString._getValueToString(_item.C_SERVICE_PACKAGE_CODE);
            C_TYPE_PAY = vString._getValueToString(_item.C_TYPE_PAY);
            C_MONEY = _item.C_MONEY;
            C_NUMBER_MONTH_REGULATION = _item.C_NUMBER_MONTH_REGULATION;
            C_NUMBER_MONTH_PROMOTION = _item.C_NUMBER_MONTH_PROMOTION;
            C_ACCOUNT_BANK = vString._getValueToString(_item.C_ACCOUNT_BANK);
            C_BANK_NAME = vString._getValueToString(_item.C_BANK_NAME);
            C_SERIAL_NUMBER = vString._getValueToString(_item.C_SERIAL_NUMBER);
            C_ISSUER_NAME = vString._getValueToString(_item.C_ISSUER_NAME);
            C_CERT_VALID_FROM = _item.C_CERT_VALID_FROM;
            C_CERT_VALID_TO = _item.C_CERT_VALID_TO;
            C_FRIENDLY_NAME = vString._getValueToString(_item.C_FRIENDLY_NAME);
            C_CERT_CONTENT = vString._getValueToString(_item.C_CERT_CONTENT);
            C_STATUS = vString._getValueToString(_item.C_STATUS);
            C_REPORT_PERIOD = vString._getValueToString(_item.C_REPORT_PERIOD);

            C_MAIL_CC = vString._getValueToString(_item.C_MAIL_CC);
            C_USE_MAIL_CC = vString._getValueToString(_item.C_USE_MAIL_CC);
            C_REGISTER_TYPE = vString._getValueToString(_item.C_REGISTER_TYPE);
            C_REGISTER_BY = vString._getValueToString(_item.C_REGISTER_BY);

            C_CONTRACT_NUMBER = vString._getValueToString(_item.C_CONTRACT_NUMBER);
            C_CONTRACT_DATE = _item.C_CONTRACT_DATE;
            C_SWITCH_STATUS = vString._getValueToString(_item.C_SWITCH_STATUS);
            C_REPORT_FILE_ID = vString._getValueToString(_item.C_REPORT_FILE_ID);
        }

        /// <summary>
        /// Same mapping as the MySQL constructor but from the SQL Server entity. A column added to
        /// the table needs a line here and in the other constructor, otherwise it silently stays at
        /// its default after loading.
        /// </summary>
        public UnitModel(mssql_t_ihd_unit _item)
        {
            PK_UNIT = vString._getValueToString(_item.PK_UNIT);
            FK_ACCOUNT = vString._getValueToString(_item.FK_ACCOUNT);
            C_USER_NAME = vString._getValueToString(_item.C_USER_NAME);
            C_TAX_CODE = vString._getValueToString(_item.C_TAX_CODE);
            C_NAME = vString._getValueToString(_item.C_NAME);
            C_GROUP_UNIT_CODE = vString._getValueToString(_item.C_GROUP_UNIT_CODE);
            C_METHOD_CODE = vString._getValueToString(_item.C_METHOD_CODE);
            C_PROVINCE_CODE = vString._getValueToString(_item.C_PROVINCE_CODE);
            C_PROVINCE_CQHC_CODE = vString._getValueToString(_item.C_PROVINCE_CQHC_CODE);
            C_DISTRICTS_CODE = vString._getValueToString(_item.C_DISTRICTS_CODE);
            C_WARDS_CODE = vString._getValueToString(_item.C_WARDS_CODE);
            C_ADRESS_CQHC = vString._getValueToString(_item.C_ADRESS_CQHC);
            C_ADRESS = vString._getValueToString(_item.C_ADRESS);
            C_TRANSITION_ADRESS = vString._getValueToString(_item.C_TRANSITION_ADRESS);
            C_EMAIL = vString._getValueToString(_item.C_EMAIL);
            C_PHONE = vString._getValueToString(_item.C_PHONE);
            C_FAX = vString._getValueToString(_item.C_FAX);
            C_WEBSITE = vString._getValueToString(_item.C_WEBSITE);
            C_REPLICENTATIVE = vString._getValueToString(_item.C_REPLICENTATIVE);
            C_POSITION = vString._getValueToString(_item.C_POSITION);
            C_SUBMITTED_PERSON_NAME = vString._getValueToString(_item.C_SUBMITTED_PERSON_NAME);
            C_CONTACT_NAME = vString._getValueToString(_item.C_CONTACT_NAME);
            C_MOBILE = vString._getValueToString(_item.C_MOBILE);
            C_TAX_AUTHORITIES_CODE = vString._getValueToString(_item.C_TAX_AUTHORITIES_CODE);
            C_COMPANY_TYPE = vString._getValueToString(_item.C_COMPANY_TYPE);
            C_REGISTER_SERVICE_DATE = _item.C_REGISTER_SERVICE_DATE;
            C_YEAR_PACKAGE_CODE = vString._getValueToString(_item.C_YEAR_PACKAGE_CODE);
            C_SERVICE_PACKAGE_CODE = vString._getValueToString(_item.C_SERVICE_PACKAGE_CODE);
            C_TYPE_PAY = vString._getValueToString(_item.C_TYPE_PAY);
            C_MONEY = _item.C_MONEY;
            C_NUMBER_MONTH_REGULATION = _item.C_NUMBER_MONTH_REGULATION;
            C_NUMBER_MONTH_PROMOTION = _item.C_NUMBER_MONTH_PROMOTION;
            C_ACCOUNT_BANK = vString._getValueToString(_item.C_ACCOUNT_BANK);
            C_BANK_NAME = vString._getValueToString(_item.C_BANK_NAME);
            C_SERIAL_NUMBER = vString._getValueToString(_item.C_SERIAL_NUMBER);
            C_ISSUER_NAME = vString._getValueToString(_item.C_ISSUER_NAME);
            C_CERT_VALID_FROM = _item.C_CERT_VALID_FROM;
            C_CERT_VALID_TO = _item.C_CERT_VALID_TO;
            C_FRIENDLY_NAME = vString._getValueToString(_item.C_FRIENDLY_NAME);
            C_CERT_CONTENT = vString._getValueToString(_item.C_CERT_CONTENT);
            C_STATUS = vString._getValueToString(_item.C_STATUS);
            C_REPORT_PERIOD = vString._getValueToString(_item.C_REPORT_PERIOD);

            C_MAIL_CC = vString._getValueToString(_item.C_MAIL_CC);
            C_USE_MAIL_CC = vString._getValueToString(_item.C_USE_MAIL_CC);
            C_REGISTER_TYPE = vString._getValueToString(_item.C_REGISTER_TYPE);
            C_REGISTER_BY = vString._getValueToString(_item.C_REGISTER_BY);

            C_CONTRACT_NUMBER = vString._getValueToString(_item.C_CONTRACT_NUMBER);
            C_CONTRACT_DATE = _item.C_CONTRACT_DATE;
            C_SWITCH_STATUS = vString._getValueToString(_item.C_SWITCH_STATUS);
            C_REPORT_FILE_ID = vString._getValueToString(_item.C_REPORT_FILE_ID);
        }
        #endregion

        /// <summary>
        /// Overlays the intermediary's customer data onto a unit and returns that same instance, or
        /// a new one when none is given. Columns the customer object does not carry are left
        /// untouched on an existing unit. These include the CQHC province/address, wards, company
        /// type, packages, money, months, friendly name and mail CC, so a merge never wipes locally
        /// held values for them.
        /// </summary>
        public static UnitModel _convert(UnitModel _oUnitModel, ApiRegisterIvan.Customer _customer)
        {
            // Only a brand-new unit gets a fresh GUID key. An existing unit keeps its PK_UNIT, so
            // `_update` with `_isUpdate` true can still find the row.
            if (_oUnitModel == null)
            {
                _oUnitModel = new UnitModel();
                _oUnitModel.PK_UNIT = Guid.NewGuid().ToString();
            }

            _oUnitModel.FK_ACCOUNT = vString._getValueToString(_customer.id);
            _oUnitModel.C_USER_NAME = vString._getValueToString(_customer.username);
            _oUnitModel.C_TAX_CODE = vString._getValueToString(_customer.tax_code);
            _oUnitModel.C_NAME = vString._getValueToString(_customer.name);
            _oUnitModel.C_PROVINCE_CODE = vString._getValueToString(_customer.city_code);
            // District is always cleared on merge, even if the unit already had one, because the
            // customer data carries only a city code.
            _oUnitModel.C_DISTRICTS_CODE = "";
            _oUnitModel.C_ADRESS = vString._getValueToString(_customer.address_business);
            _oUnitModel.C_TRANSITION_ADRESS = vString._getValueToString(_customer.address_transaction);
            _oUnitModel.C_METHOD_CODE = vString._getValueToString(_customer.declaration_form);
            _oUnitModel.C_GROUP_UNIT_CODE = vString._getValueToString(_customer.group_unit);
            _oUnitModel.C_EMAIL = vString._getValueToString(_customer.email);
            _oUnitModel.C_PHONE = vString._getValueToString(_customer.phone_number);
            _oUnitModel.C_FAX = vString._getValueToString(_customer.fax_number);
            _oUnitModel.C_WEBSITE = vString._getValueToString(_customer.website);
            _oUnitModel.C_REPLICENTATIVE = vString._getValueToString(_customer.surrogate_name);
            _oUnitModel.C_POSITION = vString._getValueToString(_customer.surrogate_position);
            _oUnitModel.C_CONTACT_NAME = vString._getValueToString(_customer.contact_person_name);
            _oUnitModel.C_SUBMITTED_PERSON_NAME = vString._getValueToString(_customer.submitted_person_name);
            _oUnitModel.C_MOBILE = vString._getValueToString(_customer.contact_mobile); ;
            _oUnitModel.C_TAX_AUTHORITIES_CODE = vString._getValueToString(_customer.tax_department); ;
            _oUnitModel.C_ACCOUNT_BANK = vString._getValueToString(_customer.bank_account);
            _oUnitModel.C_BANK_NAME = vString._getValueToString(_customer.bank_name);
            _oUnitModel.C_SERIAL_NUMBER = vString._getValueToString(_customer.cert_serial);
            _oUnitModel.C_ISSUER_NAME = vString._getValueToString(_customer.cert_provider);
            // Certificate dates are changed only when the reply provides them; a null in the reply
            // keeps the unit's previous validity dates.
            if (_customer.cert_valid_from != null)
                _oUnitModel.C_CERT_VALID_FROM = vDateTime._convertToDataTime(_customer.cert_valid_from); ;
            if (_customer.cert_valid_to != null)
                _oUnitModel.C_CERT_VALID_TO = vDateTime._convertToDataTime(_customer.cert_valid_to); ;
            _oUnitModel.C_CERT_CONTENT = vString._getValueToString(_customer.cert_content);
            _oUnitModel.C_STATUS = vString._getValueToString(_customer.service_status);
            _oUnitModel.C_REPORT_PERIOD = vString._getValueToString(_customer.report_period);
            _oUnitModel.C_REGISTER_TYPE = vString._getValueToString(_customer.register_type);
            _oUnitModel.C_REGISTER_BY = vString._getValueToString(_customer.agency_name);
            _oUnitModel.C_CONTRACT_NUMBER = vString._getValueToString(_customer.contract_number);
            // Contract date, switch status and report file id are taken as received, without the
            // string normalisation applied to the other fields.
            _oUnitModel.C_CONTRACT_DATE = _customer.contract_date;
            _oUnitModel.C_SWITCH_STATUS = _customer.switch_status;
            _oUnitModel.C_REPORT_FILE_ID = _customer.report_file_id;
            return _oUnitModel;
        }

        #region ====== Kiểm tra đơn vị có trên hệ thống Ivan ======

        /// <summary>
        /// Asks the intermediary for the current account and, on a successful reply, merges it into
        /// `_obj` via `_convert`. On an empty reply, a non-success status or missing data, the unit
        /// is returned unchanged.
        /// </summary>
        public static UnitModel _layThongTinDonVi(objSettings _objSettings, UnitModel _obj)
        {
            // A unit created here is already non-null when handed to `_convert`, so its GUID key
            // is generated here.
            if (_obj == null)
                _obj = new UnitModel() { PK_UNIT = Guid.NewGuid().ToString() };
            // The request uses the GET verb with the layThongTinTaiKhoan name and an empty body;
            // the account is determined from the settings passed in.
            string _jsonResult = vAPI._putDataIVAN(_objSettings, _objSettings._oServerConfigVan, "GET", "layThongTinTaiKhoan", "", true);
            if (vString._getValueToString(_jsonResult) != "")
            {
                ApiRegisterIvan _apiRegister = JsonConvert.DeserializeObject<ApiRegisterIvan>(_jsonResult);
                // Both conditions are required: a "success" status with null data would otherwise
                // make `_apiRegister.data.customer` throw.
                if (_apiRegister.status == "success" && _apiRegister.data != null)
                    _obj = _convert(_obj, _apiRegister.data.customer);
            }
            return _obj;
        }

        /// <summary>
        /// Shallow copy via MemberwiseClone: value and string members become independent, but any
        /// reference-type member would be shared between original and copy.
        /// </summary>
        public Object Clone()
        {
            return this.MemberwiseClone();
        }

        /// <summary>
        /// Builds a new list of cloned units so edits to the result do not touch the source items.
        /// A null input yields an empty list rather than null.
        /// </summary>
        public static List<UnitModel> _cloneList(List<UnitModel> lst)
        {
            List<UnitModel> lstResult = new List<UnitModel>();
            if (lst != null)
            {
                foreach (UnitModel _item in lst)
                {
                    lstResult.Add((UnitModel)_item.Clone());
                }
            }
            return lstResult;
        }
        #endregion

        #region ====== Lấy dữ liệu từ Database ======

        /// <summary>
        /// Loads every unit of the configured back end into models. Exceptions from the context or
        /// query are rethrown unchanged to the caller.
        /// </summary>
        public static List<UnitModel> _loadData(objSettings _objSettings)
        {
            try
            {
                List<UnitModel> _lst = new List<UnitModel>();
                // A ConnectionType other than "MySqlServer" or "SqlServer" matches no case, so the
                // method returns an empty list without touching any database.
                switch (_objSettings._oConnectionType.ConnectionType)
                {
                    case "MySqlServer":
                        mysql_ihoadonEntities _entity_MySql = new mysql_ihoadonEntities(_objSettings._oConnectionType);
                        // ToList reads the whole table into memory before conversion; there is no
                        // filtering or ordering.
                        List<mysql_t_ihd_unit> _lstMySql = _entity_MySql.mysql_t_ihd_unit.ToList();
                        _lst = ConvertIEnumerate(_lstMySql);
                        break;
                    case "SqlServer":
                        mssql_ihoadonEntities _entity_Sql = new mssql_ihoadonEntities(_objSettings._oConnectionType);
                        List<mssql_t_ihd_unit> _lstSql = _entity_Sql.mssql_t_ihd_unit.ToList();

                        _lst = ConvertIEnumerate(_lstSql);
                        break;
                }
                return _lst;
            }
            catch (Exception)
            {
                throw;
            }
        }

        /// <summary>
        /// Returns the unit whose C_USER_NAME equals `_username`, or null when none matches or the
        /// connection type is unknown. If several rows share the name, the first one the query
        /// returns is used.
        /// </summary>
        public static UnitModel _loadDataByUsername(objSettings _objSettings, string _username)
        {
            try
            {
                List<UnitModel> _lst = new List<UnitModel>();
                switch (_objSettings._oConnectionType.ConnectionType)
                {
                    case "MySqlServer":
                        mysql_ihoadonEntities _entity_MySql = new mysql_ihoadonEntities(_objSettings._oConnectionType);
                        // The filter runs in the database, so only matching rows are converted.
                        List<mysql_t_ihd_unit> _lstMySql = _entity_MySql.mysql_t_ihd_unit.Where(p => p.C_USER_NAME == _username).ToList();
                        _lst = ConvertIEnumerate(_lstMySql);
                        break;
                    case "SqlServer":
                        mssql_ihoadonEntities _entity_Sql = new mssql_ihoadonEntities(_objSettings._oConnectionType);
                        List<mssql_t_ihd_unit> _lstSql = _entity_Sql.mssql_t_ihd_unit.Where(p => p.C_USER_NAME == _username).ToList();
                        _lst = ConvertIEnumerate(_lstSql);
                        break;
                }
                // FirstOrDefault on the converted list gives null for an empty result, so callers
                // must check before use.
                return _lst.FirstOrDefault();
            }
            catch (Exception)
            {
                throw;
            }
        }
        #endregion

        #region ====== Cập nhật dữ liệu ======
        /// <summary>
        /// Kiểm tra thông tin có trong hệ thống hay không
        /// </summary>
        /// <param name="_obj"></param>
        /// <returns></returns>
        public static bool _checkExist(objSettings _objSettings, UnitModel _obj)
        {
            try
            {
                // Returns true only when a row matches both the key and the tax code; a unit whose
                // tax code was changed in memory is reported as not existing.
                bool _isResult = false;
                switch (_objSettings._oConnectionType.ConnectionType)
                {
                    case "MySqlServer":
                        mysql_ihoadonEntities _entities = new mysql_ihoadonEntities(_objSettings._oConnectionType);
                        // FirstOrDefault stops at the first match, so duplicate rows still give
                        // true.
                        mysql_t_ihd_unit _mysql_exist = _entities.mysql_t_ihd_unit.Where(p => p.PK_UNIT == _obj.PK_UNIT && p.C_TAX_CODE == _obj.C_TAX_CODE).FirstOrDefault();
                        if (_mysql_exist != null)
                            _isResult = true;
                        break;
                    case "SqlServer":
                        mssql_ihoadonEntities _entitiesSql = new mssql_ihoadonEntities(_objSettings._oConnectionType);
                        mssql_t_ihd_unit _mssql_exist = _entitiesSql.mssql_t_ihd_unit.Where(p => p.PK_UNIT == _obj.PK_UNIT && p.C_TAX_CODE == _obj.C_TAX_CODE).FirstOrDefault();
                        if (_mssql_exist != null)
                            _isResult = true;
                        break;
                }
                return _isResult;
            }
            catch (Exception)
            {
                throw;
            }
        }

        #region ==== Thông tin tài khoản hệ thống ====
        /// <summary>
        /// Returns true when the value is non-empty and is either one of four fixed codes or
        /// converts to a number in the range 9999999901 to 9999999999. For example, "9999999950"
        /// falls in the range and gives true, while "9999999900" is just below it and gives false.
        /// </summary>
        public static bool _isAcountTest(string _account)
        {
            // The empty check runs first, so null or empty input returns false before any
            // comparison or conversion is attempted.
            if (vString._getValueToString(_account) !=""  && 
                (_account == "0102519043" || _account == "0102519044" || _account == "0102519045" || _account == "0102519046" || (new decimal(9999999901) <= NumberUtils._attemptConvertDecimal(_account) && NumberUtils._attemptConvertDecimal(_account) <= new decimal(9999999999))))
            {
                return true;
            }
            return false;
        }

        /// <summary>
        /// Đơn vị thuộc nhóm Prime (danh sách mã số thuế cố định như _checkIsBradeTor). The list did not
        /// come with the code, so it is empty here: no unit is in the group.
        /// </summary>
        public static bool _checkIsPrimeGroup(string _taxcode)
        {
            return new string[] { }.Contains(vString._getValueToString(_taxcode));
        }

        /// <summary>
        /// Exact string match against a fixed list of tax codes; the comparison is case-sensitive
        /// with no trimming, so surrounding spaces give false.
        /// </summary>
        public static bool _checkIsBradeTor(string _taxcode)
        {
            if (_taxcode == "0104397416" ||
                _taxcode == "2500173773" ||
                _taxcode == "2500212976" ||
                _taxcode == "2500214652" ||
                _taxcode == "2500222572" ||
                _taxcode == "2500235250" ||
                _taxcode == "2500239985" ||
                _taxcode == "2500251358" ||
                _taxcode == "2500260507" ||
                _taxcode == "2500288132" ||
                _taxcode == "3301164790" ||
                _taxcode == "4000467137" ||
                _taxcode == "4000478259" ||
                _taxcode == "4600409440" ||
                _taxcode == "5000291196")
            {
                return true;
            }
            return false;
        }
        /// <summary>
        /// Exact match against a fixed list that includes branch codes with a suffix such as
        /// "-004". A base code and its suffixed forms must each be listed to match.
        /// </summary>
        public static bool _checkIsPriveBex(string _taxcode)
        {
            if (_taxcode == "0200887156" ||
                _taxcode == "0200989824" ||
                _taxcode == "0200140413-004" ||
                _taxcode == "0200912412" ||
                _taxcode == "0200140413-002" ||
                _taxcode == "0201060520" ||
                _taxcode == "5100308598" ||
                _taxcode == "0200140413-003" ||
                _taxcode == "0200140413-007" ||
                _taxcode == "0200974553" ||
                _taxcode == "0200902439" ||
                _taxcode == "0200983773" ||
                _taxcode == "0311864429" ||
                _taxcode == "0104077014" ||
                _taxcode == "4600507254" ||
                _taxcode == "0600461651" ||
                _taxcode == "0200989824")
            {
                return true;
            }
            return false;
        }

        /// <summary>
        /// Exact match against a short fixed list of codes, including suffixed branch codes.
        /// </summary>
        public static bool _checkIsValsatra(string _taxcode)
        {
            if (_taxcode== "0105284398" ||
                _taxcode == "0700525789" ||
                _taxcode== "0105315261-002" ||
                _taxcode== "0109067450" ||
                _taxcode== "0109067450-001")
            {
                return true;
            }
            return false;
        }
        /// <summary>
        /// Exact match against four fixed codes; any other value, including null, returns false.
        /// </summary>
        public static bool _checkIsMelnoTro(string _taxcode)
        {
            if (_taxcode == "0311938695" ||
                _taxcode == "0311938695-004" ||
                _taxcode == "0313257606" ||
                _taxcode == "5801247086")
                return true;
            return false;
        }
        #endregion

        /// <summary>
        /// Cập nhật thông tin
        /// </summary>
        /// <param name="_objSettings"></param>
        /// <param name="_obj"></param>
        /// <param name="_isUpdate"></param>
        /// <returns></returns>
        public static bool _update(objSettings _objSettings, UnitModel _obj, bool _isUpdate)
        {
            try
            {
                // With `_isUpdate` false a new row is inserted from `_obj`. With true, the row
                // with the same PK_UNIT is overwritten with `_obj`'s properties. The result is
                // true whenever SaveChanges completes without throwing, including an update where
                // no row was found and nothing was written.
                bool _isResult = false;
                switch (_objSettings._oConnectionType.ConnectionType)
                {
                    case "MySqlServer":
                        mysql_ihoadonEntities _entities = new mysql_ihoadonEntities(_objSettings._oConnectionType);
                        mysql_t_ihd_unit _mysql = new mysql_t_ihd_unit();
                        // Insert path: properties are copied into a fresh entity, which is then
                        // added, so `_obj` itself is never attached to the context.
                        if (_isUpdate == false)
                        {
                            _mysql = CloneObject._copyPropertiesTo<UnitModel, mysql_t_ihd_unit>(_obj, new mysql_t_ihd_unit());
                            _entities.mysql_t_ihd_unit.Add(_mysql);
                        }
                        else
                        {
                            // Update path: the tracked row is fetched first so the copied values
                            // are saved as changes to it. A missing row is skipped silently.
                            _mysql = _entities.mysql_t_ihd_unit.Where(p => p.PK_UNIT == _obj.PK_UNIT).FirstOrDefault();
                            if (_mysql != null)
                                CloneObject._copyPropertiesTo<UnitModel, mysql_t_ihd_unit>(_obj, _mysql);
                        }
                        // SaveChanges returns the number of rows written, which is zero or more,
                        // so any normal completion sets the result to true.
                        if (_entities.SaveChanges() >= 0)
                            _isResult = true;
                        break;
                    case "SqlServer":
                        mssql_ihoadonEntities _entitiesSql = new mssql_ihoadonEntities(_objSettings._oConnectionType);
                        // The copy is made before the branch; on the update path this object is
                        // replaced by the fetched row in the next step.
                        mssql_t_ihd_unit _mssql = CloneObject._copyPropertiesTo<UnitModel, mssql_t_ihd_unit>(_obj, new mssql_t_ihd_unit());
                        if (_isUpdate == false)
                        {
                            _entitiesSql.mssql_t_ihd_unit.Add(_mssql);
                        }
                        else
                        {
                            // Same lookup by PK_UNIT as the MySQL branch; the tax code is not part
                            // of the match here, unlike `_checkExist`.
                            _mssql = _entitiesSql.mssql_t_ihd_unit.Where(p => p.PK_UNIT == _obj.PK_UNIT).FirstOrDefault();
                            if (_mssql != null)
                                CloneObject._copyPropertiesTo<UnitModel, mssql_t_ihd_unit>(_obj, _mssql);
                        }

                        // As in the MySQL branch, completion without an exception means true.
                        if (_entitiesSql.SaveChanges() >= 0)
                            _isResult = true;
                        break;
                }
                return _isResult;
            }
            catch (Exception)
            {
                throw;
            }
        }

        /// <summary>
        /// Xóa dữ liệu
        /// </summary>
        /// <param name="_objSettings"></param>
        /// <param name="_obj"></param>
        /// <returns></returns>
        public static bool _delete(objSettings _objSettings, UnitModel _obj)
        {
            try
            {
                // Deletes the row with `_obj`'s PK_UNIT. Returns true for either known back end
                // even when no row matched, so the caller cannot tell a missing row from a deleted
                // one.
                bool _isResult = false;
                switch (_objSettings._oConnectionType.ConnectionType)
                {
                    case "MySqlServer":
                        mysql_ihoadonEntities _entities = new mysql_ihoadonEntities(_objSettings._oConnectionType);
                        // Only PK_UNIT is used to find the row; other fields of `_obj` are
                        // ignored.
                        mysql_t_ihd_unit _mysql = _entities.mysql_t_ihd_unit.Where(p => p.PK_UNIT == _obj.PK_UNIT).FirstOrDefault();
                        if (_mysql != null)
                            _entities.mysql_t_ihd_unit.Remove(_mysql);
                        // Called even when nothing was removed, in which case it writes nothing.
                        _entities.SaveChanges();
                        _isResult = true;
                        break;
                    case "SqlServer":
                        mssql_ihoadonEntities _entitiesSql = new mssql_ihoadonEntities(_objSettings._oConnectionType);
                        mssql_t_ihd_unit _mssql = _entitiesSql.mssql_t_ihd_unit.Where(p => p.PK_UNIT == _obj.PK_UNIT).FirstOrDefault();
                        if (_mssql != null)
                            _entitiesSql.mssql_t_ihd_unit.Remove(_mssql);
                        _entitiesSql.SaveChanges();
                        _isResult = true;
                        break;
                }
                return _isResult;
            }
            catch (Exception)
            {
                throw;
            }
        }

        /// <summary>
        /// Deletes units one by one, each through its own context and save. If one delete throws,
        /// the loop stops and the exception is rethrown, but earlier deletions stay committed. A
        /// null list throws on the foreach.
        /// </summary>
        public static bool _delete(objSettings _objSettings, List<UnitModel> _lst)
        {
            try
            {
                bool _isResult = false;
                foreach (UnitModel _item in _lst)
                {
                    // The per-item result is not checked; since `_delete` returns true even for
                    // missing rows, the combined result is true whenever no exception occurs.
                    _delete(_objSettings, _item);
                }
                _isResult = true;
                return _isResult;
            }
            catch (Exception)
            {
                throw;
            }
        }
        #endregion

        #region ====== Wapper ======
        /// <summary>
        /// Wraps each MySQL row in a new UnitModel, keeping the source order. An empty source gives
        /// an empty list.
        /// </summary>
        public static List<UnitModel> ConvertIEnumerate(List<mysql_t_ihd_unit> source)
        {
            List<UnitModel> _lst = new List<UnitModel>();
            foreach (mysql_t_ihd_unit _item in source)
            {
                _lst.Add(new UnitModel(_item));
            }
            return _lst;
        }

        /// <summary>
        /// SQL Server counterpart of the conversion above, used by the load methods so both back
        /// ends return the same model type.
        /// </summary>
        public static List<UnitModel> ConvertIEnumerate(List<mssql_t_ihd_unit> source)
        {
            List<UnitModel> _lst = new List<UnitModel>();
            foreach (mssql_t_ihd_unit _item in source)
            {
                _lst.Add(new UnitModel(_item));
            }
            return _lst;
        }
        #endregion
    }
}
