/*
 * Holds one electronic invoice form template as a row of the MySQL entity type, plus flags and
 * names that live only in memory. The two constructors copy a row from either the MySQL or the SQL
 * Server entity field by field, so one model serves both back ends. The static loaders pick the
 * back end from the connection type string in the settings, query the matching Entity Framework
 * context and pass the rows to ConvertIEnumerate. _loadData returns all rows, or only the seller's
 * rows when seller login is on, while _loadDataConvert returns the rows whose C_SWITCH_STATUS is
 * empty. Clone and _cloneList make shallow copies, so changing a copy's own fields leaves the
 * originals unchanged.
 */
using IXVILIA.LIB.Database.MySql;
using IXVILIA.LIB.Database.SqlServer;
using IXVILIA.LIB.Library;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Data.SqlClient;
using MetroFramework;
using System.Windows.Forms;
using System.Data;
using Newtonsoft.Json;

namespace IXVILIA.LIB.Model
{
    public partial class FormTypeModel : mysql_t_ihd_form_type, ICloneable
    {
        /// <summary>
        /// Neither row constructor sets these properties, so an object built from a row starts with
        /// false or null here until a caller assigns them.
        /// </summary>
        public bool Select { get; set; }
        public string InvoiceTypeName { get; set; }
        public string InvoiceFormName { get; set; }
        public bool IsHoaDonMau { get; set; }

        /// <summary>
        /// Computed on every read from IsKyHopDong and has no setter. True gives "ALIGN_LEFT";
        /// false gives "ALIGN_RIGHT", and false is also the default for a newly built object.
        /// </summary>
        public string Alignment
        {
            get
            {
                if (IsKyHopDong)
                    return "ALIGN_LEFT";
                else
                    return "ALIGN_RIGHT";
            }
        }

        public string PageSign { get; set; }

        /// <summary>
        /// These are declared in this part of the class and, like the flags, are left unset by the
        /// row constructors; C_UPDATE_DATE is nullable, so it stays null unless assigned.
        /// </summary>
        public string C_CONTENT_CHANGE { get; set; }
        public System.Nullable<DateTime> C_UPDATE_DATE { get; set; }
        public string C_USERNAME { get; set; }

        /// <summary>
        /// These flags default to false, and nothing here reads them from a row, so a caller that
        /// depends on them must set them after construction.
        /// </summary>
        public bool IsKyHopDong { get; set; }
        public bool IsBuyerSign { get; set; }
        public bool IsEditTemplateByApi { get; set; }
        public bool is_invoice_with_code { get; set; }
        public bool is_decree_new { get; set; }
        public string type_circulars { get; set; }
        public bool is_with_code { get; set; }
        public FormTypeModel()
        {
        }

        /// <summary>
        /// Copies every column of a MySQL row into this object. Text columns pass through
        /// vString._getValueToString, while C_PAGE_NUMBER, C_ORDER, C_CREATE_DATE, C_COUNT_GOODS
        /// and C_GIAM_THUE_ND92 are assigned directly with their own types. Any change to this
        /// column list must also be made in the SQL Server constructor, because both must fill the
        /// same fields.
        /// </summary>
        public FormTypeModel(mysql_t_ihd_form_type _item)
        {
            this.PK_FORM_TYPE = vString._getValueToString(_item.PK_FORM_TYPE);
            this.FK_ACCOUNT = vString._getValueToString(_item.FK_ACCOUNT);
            this.FK_ID_SYN = vString._getValueToString(_item.FK_ID_SYN);
            this.C_INVOICE_TYPE = vString._getValueToString(_item.C_INVOICE_TYPE);
            this.C_NUMBER_FORM = vString._getValueToString(_item.C_NUMBER_FORM);
            this.C_INVOICE_FORM = vString._getValueToString(_item.C_INVOICE_FORM);
            this.C_SYMBOL = vString._getValueToString(_item.C_SYMBOL);
            this.C_TYPE_FORM = vString._getValueToString(_item.C_TYPE_FORM);
            // Assigned without the string helper because it is numeric; the value is copied as it
            // is.
            this.C_PAGE_NUMBER = _item.C_PAGE_NUMBER;
            this.C_PAGE_1 = vString._getValueToString(_item.C_PAGE_1);
            this.C_PAGE_2 = vString._getValueToString(_item.C_PAGE_2);
            this.C_PAGE_3 = vString._getValueToString(_item.C_PAGE_3);
            this.C_PAGE_4 = vString._getValueToString(_item.C_PAGE_4);
            this.C_PAGE_5 = vString._getValueToString(_item.C_PAGE_5);
            this.C_PAGE_6 = vString._getValueToString(_item.C_PAGE_6);
            this.C_PAGE_7 = vString._getValueToString(_item.C_PAGE_7);
            this.C_PAGE_8 = vString._getValueToString(_item.C_PAGE_8);
            this.C_PAGE_9 = vString._getValueToString(_item.C_PAGE_9);
            this.C_COLOR_PAGE_1 = vString._getValueToString(_item.C_COLOR_PAGE_1);
            this.C_COLOR_PAGE_2 = vString._getValueToString(_item.C_COLOR_PAGE_2);
            this.C_COLOR_PAGE_3 = vString._getValueToString(_item.C_COLOR_PAGE_3);
            this.C_COLOR_PAGE_4 = vString._getValueToString(_item.C_COLOR_PAGE_4);
            this.C_COLOR_PAGE_5 = vString._getValueToString(_item.C_COLOR_PAGE_5);
            this.C_COLOR_PAGE_6 = vString._getValueToString(_item.C_COLOR_PAGE_6);
            this.C_COLOR_PAGE_7 = vString._getValueToString(_item.C_COLOR_PAGE_7);
            this.C_COLOR_PAGE_8 = vString._getValueToString(_item.C_COLOR_PAGE_8);
            this.C_COLOR_PAGE_9 = vString._getValueToString(_item.C_COLOR_PAGE_9);
            this.C_ORDER = _item.C_ORDER;
            this.C_STATUS = vString._getValueToString(_item.C_STATUS);
            this.C_FORM_FILE_NAME = vString._getValueToString(_item.C_FORM_FILE_NAME);
            this.C_FORM_FILE = vString._getValueToString(_item.C_FORM_FILE);
            this.C_PAGE_SIZE = vString._getValueToString(_item.C_PAGE_SIZE);
            this.C_UNIT_INFO = vString._getValueToString(_item.C_UNIT_INFO);
            this.C_CREATE_DATE = _item.C_CREATE_DATE;
            this.C_IS_DISCOUNT = vString._getValueToString(_item.C_IS_DISCOUNT);
            this.C_DISPLAY_NO_VAT = vString._getValueToString(_item.C_DISPLAY_NO_VAT);
            this.C_IS_SYNCHRONOUS = vString._getValueToString(_item.C_IS_SYNCHRONOUS);
            this.C_SIGN_POSITION = vString._getValueToString(_item.C_SIGN_POSITION);
            this.C_IS_MULTI_VAT = vString._getValueToString(_item.C_IS_MULTI_VAT);
            this.C_IS_USE_FORM_CONVERT = vString._getValueToString(_item.C_IS_USE_FORM_CONVERT);
            this.C_IS_MULTI_PAGES = vString._getValueToString(_item.C_IS_MULTI_PAGES);
            this.C_BUYER_SIGN_POSITION = vString._getValueToString(_item.C_BUYER_SIGN_POSITION);
            this.C_COUNT_GOODS = _item.C_COUNT_GOODS;
            this.C_SWITCH_STATUS = vString._getValueToString(_item.C_SWITCH_STATUS);
            this.C_FORM_FILE_OLD = vString._getValueToString(_item.C_FORM_FILE_OLD);
            // This is the last column copied. The in-memory properties declared above are not
            // touched, so they keep their defaults.
            this.C_GIAM_THUE_ND92 = _item.C_GIAM_THUE_ND92;
        }

        /// <summary>
        /// Does the same field-by-field copy as the MySQL constructor, reading a SQL Server row
        /// instead.
        /// </summary>
        public FormTypeModel(mssql_t_ihd_form_type _item)
        {
            this.PK_FORM_TYPE = vString._getValueToString(_item.PK_FORM_TYPE);
            this.FK_ACCOUNT = vString._getValueToString(_item.FK_ACCOUNT);
            this.FK_ID_SYN = vString._getValueToString(_item.FK_ID_SYN);
            this.C_INVOICE_TYPE = vString._getValueToString(_item.C_INVOICE_TYPE);
            this.C_NUMBER_FORM = vString._getValueToString(_item.C_NUMBER_FORM);
            this.C_INVOICE_FORM = vString._getValueToString(_item.C_INVOICE_FORM);
            this.C_SYMBOL = vString._getValueToString(_item.C_SYMBOL);
            this.C_TYPE_FORM = vString._getValueToString(_item.C_TYPE_FORM);
            // The page number is copied as it is, so a null page number stays null.
            this.C_PAGE_NUMBER = _item.C_PAGE_NUMBER;
            this.C_PAGE_1 = vString._getValueToString(_item.C_PAGE_1);
            this.C_PAGE_2 = vString._getValueToString(_item.C_PAGE_2);
            this.C_PAGE_3 = vString._getValueToString(_item.C_PAGE_3);
            this.C_PAGE_4 = vString._getValueToString(_item.C_PAGE_4);
            this.C_PAGE_5 = vString._getValueToString(_item.C_PAGE_5);
            this.C_PAGE_6 = vString._getValueToString(_item.C_PAGE_6);
            this.C_PAGE_7 = vString._getValueToString(_item.C_PAGE_7);
            this.C_PAGE_8 = vString._getValueToString(_item.C_PAGE_8);
            this.C_PAGE_9 = vString._getValueToString(_item.C_PAGE_9);
            this.C_COLOR_PAGE_1 = vString._getValueToString(_item.C_COLOR_PAGE_1);
            this.C_COLOR_PAGE_2 = vString._getValueToString(_item.C_COLOR_PAGE_2);
            this.C_COLOR_PAGE_3 = vString._getValueToString(_item.C_COLOR_PAGE_3);
            this.C_COLOR_PAGE_4 = vString._getValueToString(_item.C_COLOR_PAGE_4);
            this.C_COLOR_PAGE_5 = vString._getValueToString(_item.C_COLOR_PAGE_5);
            this.C_COLOR_PAGE_6 = vString._getValueToString(_item.C_COLOR_PAGE_6);
            this.C_COLOR_PAGE_7 = vString._getValueToString(_item.C_COLOR_PAGE_7);
            this.C_COLOR_PAGE_8 = vString._getValueToString(_item.C_COLOR_PAGE_8);
            this.C_COLOR_PAGE_9 = vString._getValueToString(_item.C_COLOR_PAGE_9);
            this.C_ORDER = _item.C_ORDER;
            this.C_STATUS = vString._getValueToString(_item.C_STATUS);
            this.C_FORM_FILE_NAME = vString._getValueToString(_item.C_FORM_FILE_NAME);
            this.C_FORM_FILE = vString._getValueToString(_item.C_FORM_FILE);
            this.C_PAGE_SIZE = vString._getValueToString(_item.C_PAGE_SIZE);
            this.C_UNIT_INFO = vString._getValueToString(_item.C_UNIT_INFO);
            this.C_CREATE_DATE = _item.C_CREATE_DATE;
            this.C_IS_DISCOUNT = vString._getValueToString(_item.C_IS_DISCOUNT);
            this.C_DISPLAY_NO_VAT = vString._getValueToString(_item.C_DISPLAY_NO_VAT);
            this.C_IS_SYNCHRONOUS = vString._getValueToString(_item.C_IS_SYNCHRONOUS);
            this.C_SIGN_POSITION = vString._getValueToString(_item.C_SIGN_POSITION);
            this.C_IS_MULTI_VAT = vString._getValueToString(_item.C_IS_MULTI_VAT);
            this.C_IS_USE_FORM_CONVERT = vString._getValueToString(_item.C_IS_USE_FORM_CONVERT);
            this.C_IS_MULTI_PAGES = vString._getValueToString(_item.C_IS_MULTI_PAGES);
            this.C_BUYER_SIGN_POSITION = vString._getValueToString(_item.C_BUYER_SIGN_POSITION);
            this.C_COUNT_GOODS = _item.C_COUNT_GOODS;
            this.C_SWITCH_STATUS = vString._getValueToString(_item.C_SWITCH_STATUS);
            this.C_FORM_FILE_OLD = vString._getValueToString(_item.C_FORM_FILE_OLD);
            this.C_GIAM_THUE_ND92 = _item.C_GIAM_THUE_ND92;
        }

        #region [ Nhân Bản ]

        /// <summary>
        /// MemberwiseClone makes a shallow copy. Value fields are duplicated, and strings are
        /// shared but cannot be changed, so edits through a property setter on the copy do not
        /// reach the original; any mutable reference-typed field would still be shared by both
        /// objects.
        /// </summary>
        public object Clone()
        {
            return this.MemberwiseClone();
        }

        /// <summary>
        /// Returns a new list of clones and never returns null: a null input gives an empty list.
        /// Each element is copied through Clone, so a null element would make the loop throw
        /// NullReferenceException, which means elements must be non-null.
        /// </summary>
        public static List<FormTypeModel> _cloneList(List<FormTypeModel> lst)
        {
            List<FormTypeModel> _lstReturn = new List<FormTypeModel>();

            if (lst != null)
            {
                foreach (FormTypeModel _item in lst)
                {
                    _lstReturn.Add((FormTypeModel)_item.Clone());
                }
            }
            return _lstReturn;
        }
        #endregion 

        #region [ _loadData ]
        /// <summary>
        /// Reads templates from whichever database the settings name. The connection type string
        /// must be exactly "MySqlServer" or "SqlServer"; any other value falls through the switch
        /// and returns an empty list.
        /// </summary>
        public static List<FormTypeModel> _loadData(objSettings _objSettings)
        {
            var lstReturn = new List<FormTypeModel>();
            try
            {
                switch (_objSettings._oConnectionType.ConnectionType)
                {
                    case "MySqlServer":
                        #region [ MySqlServer ]
                        using (var db = new mysql_ihoadonEntities(_objSettings._oConnectionType))
                        {
                            // The whole table is loaded first. If seller login is on, that list is
                            // replaced by a second query that keeps only rows whose FK_ACCOUNT
                            // equals the configured user name; for example, with UserName "A", a
                            // row with FK_ACCOUNT "B" is dropped.
                            var lst = db.mysql_t_ihd_form_type.ToList();
                            if (_objSettings._oSystemPara.IsLoginBySeller)
                                lst = db.mysql_t_ihd_form_type.Where(p => p.FK_ACCOUNT == _objSettings._oServerConfigHoaDon.UserName).ToList();

                            // ConvertIEnumerate produces the List<FormTypeModel> that is handed
                            // back to the caller.
                            lstReturn = ConvertIEnumerate(lst);
                        }
                        #endregion
                        break;
                    case "SqlServer":
                        #region [ SqlServer ]
                        using (var db = new mssql_ihoadonEntities(_objSettings._oConnectionType))
                        {
                            // Runs the same two-step load as the MySQL branch, using the SQL
                            // Server context.
                            var lst = db.mssql_t_ihd_form_type.ToList();
                            if (_objSettings._oSystemPara.IsLoginBySeller)
                                lst = db.mssql_t_ihd_form_type.Where(p => p.FK_ACCOUNT == _objSettings._oServerConfigHoaDon.UserName).ToList();

                            lstReturn = ConvertIEnumerate(lst);
                        }
                        #endregion
                        break;
                }
                return lstReturn;
            }
            catch (Exception)
            {
                // The bare throw rethrows the same exception with its original stack trace, so
                // database and connection errors reach the caller unchanged.
                throw;
            }
        }
        /// <summary>
        /// Loads the templates not yet switched, which are the rows whose C_SWITCH_STATUS is null
        /// or empty. Unlike _loadData, it applies no seller filter, so it returns matching rows for
        /// every account. An unknown connection type again yields an empty list.
        /// </summary>
        public static List<FormTypeModel> _loadDataConvert(objSettings _objSettings)
        {
            var lstReturn = new List<FormTypeModel>();
            try
            {
                switch (_objSettings._oConnectionType.ConnectionType)
                {
                    case "MySqlServer":
                        #region [ MySqlServer ]
                        using (var db = new mysql_ihoadonEntities(_objSettings._oConnectionType))
                        {
                            // The Where is applied to the Entity Framework set before ToList, so
                            // the null-or-empty test is sent to the database and only matching
                            // rows are read. A row with a null status and a row with "" both count
                            // as not switched.
                            var lst = db.mysql_t_ihd_form_type.Where(p => p.C_SWITCH_STATUS == null || p.C_SWITCH_STATUS == "").ToList();

                            lstReturn = ConvertIEnumerate(lst);
                        }
                        #endregion
                        break;
                    case "SqlServer":
                        #region [ SqlServer ]
                        using (var db = new mssql_ihoadonEntities(_objSettings._oConnectionType))
                        {
                            // Applies the same null-or-empty filter to the SQL Server table.
                            var lst = db.mssql_t_ihd_form_type.Where(p => p.C_SWITCH_STATUS == null || p.C_SWITCH_STATUS == "").ToList();
                            lstReturn = ConvertIEnumerate(lst);
                        }
                        #endregion
                        break;
                }
                return lstReturn;
            }
            catch (Exception)
            {
                // Rethrown unchanged, as in _loadData.
                throw;
            }
        }
        #endregion
    }
}
