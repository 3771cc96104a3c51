using DevExpress.XtraEditors;
using IXVILIA.LIB.Category;
using IXVILIA.LIB.Database.MySql;
using IXVILIA.LIB.Database.SqlServer;
using IXVILIA.LIB.Library;
using Newtonsoft.Json;
using System;
using System.Collections.Generic;
using System.Data;
using System.Globalization;
using System.Linq;

namespace IXVILIA.LIB.Model
{
    public partial class InvoiceModel : mysql_t_ihd_invoice, ICloneable
    {
        public static List<InvoiceDuplicate> _checkInvoiceDuplicate(List<GoodsModel> _lsGoodsModel, objSettings _objSettings, List<objGennerateSelectBox> _lstHinhThucThu, string _maHS, string _maHangHoa, string _hinhThucThu, string _groupGood, string _strMonth,string _fkformrelease)
        {
            try
            {
                List<InvoiceDuplicate> _lstInvoiceDuplicate = new List<InvoiceDuplicate>();
                DataTable _datatable = new DataTable();
                string _tableGoodsRelate = "";
                string _tableInvoice = "";

                DateTime _today = vDateTime._getDateTime(_objSettings, false);
                string[] arrayMonydb = new string[0];

                if (_strMonth != "")
                {
                    List<string> lstMonth = new List<string>();
                    string[] arrMonth = new string[0];
                    if (_strMonth.Length == 7)
                    {
                        lstMonth.Add(_strMonth);
                        arrayMonydb = lstMonth.ToArray();
                    }
                    arrayMonydb = _strMonth.Split(';');
                    arrayMonydb = arrayMonydb.Where(p => p != "").ToArray();
                }


                DateTime _beginDay = DateTime.MinValue;
                DateTime _endDay = DateTime.MaxValue;
                List<InvoiceDuplicate> _lstInvoiceDup = new List<InvoiceDuplicate>();
                if (vString._getValueToString(_hinhThucThu) != "")
                {
                    var _ht = _lstHinhThucThu.Where(p => p.C_CODE == vString._getValueToString(_hinhThucThu)).FirstOrDefault();
                    if (_ht != null)
                    {
                        switch (_objSettings._oConnectionType.ConnectionType)
                        {
                            case "MySqlServer":
                                _tableGoodsRelate = "mysql_t_ihd_goods_relate_invoice";
                                _tableInvoice = "mysql_t_ihd_invoice";
                                break;
                            case "SqlServer":
                                _tableGoodsRelate = "mssql_t_ihd_goods_relate_invoice";
                                _tableInvoice = "mssql_t_ihd_invoice";
                                break;
                        }

                        if (_today.Month >= 9 && _today.Month <= 12)
                        {
                            _beginDay = new DateTime(_today.Year, 9, 1, 0, 0, 0);
                            _endDay = new DateTime(_today.Year + 1, 5, vDateTime._getLastDayOfMonth(5, _today.Year + 1).Day, 23, 59, 59);
                        }
                        else if (_today.Month >= 1 && _today.Month < 9)
                        {
                            _beginDay = new DateTime(_today.Year - 1, 9, 1, 0, 0, 0);
                            _endDay = new DateTime(_today.Year, 5, vDateTime._getLastDayOfMonth(5, _today.Year + 1).Day, 23, 59, 59);
                        }

                        string _sqlSelect = "SELECT B.PK_INVOICE,";
                        _sqlSelect += " B.C_CUSTOMER_CODE,";
                        _sqlSelect += " B.C_CUSTOMER_NAME,";
                        _sqlSelect += " B.C_CUSTOMER_TYPE,";
                        _sqlSelect += " A.C_GOODS_CODE,";
                        _sqlSelect += " A.C_GOODS_NAME,";
                        _sqlSelect += " A.C_LEVY_TYPE,";
                        _sqlSelect += " A.C_MONTH as C_MONTH_RELEASE ,";
                        _sqlSelect += " A.FK_GOODS,";
                        _sqlSelect += " B.C_INVOICE_DATE,";
                        _sqlSelect += " B.C_MONTH,";
                        _sqlSelect += " B.C_YEAR,";
                        _sqlSelect += " B.C_INVOICE_NUMBER";
                        _sqlSelect += " FROM " + _tableGoodsRelate + " A";
                        _sqlSelect += " INNER  join  " + _tableInvoice + "  B";
                        _sqlSelect += " On A.FK_INVOICE = B.PK_INVOICE";
                        _sqlSelect += " WHERE  B.C_INVOICE_DATE >='" + _beginDay.ToString("yyyy-MM-dd HH:mm:ss.fff", CultureInfo.InvariantCulture) + "'";
                        _sqlSelect += " and B.C_INVOICE_DATE<='" + _endDay.ToString("yyyy-MM-dd HH:mm:ss.fff", CultureInfo.InvariantCulture) + "'";
                        _sqlSelect += " and B.C_CUSTOMER_CODE ='" + vString._getValueToString(_maHS).Replace("'", "''") + "'";
                        _sqlSelect += " and B.C_STATUS <>'GIU_SO'";
                        _sqlSelect += " and B.C_PROCESS_INVOICE_STATUS <>'HD_XOA'";
                        _sqlSelect += " and B.C_PROCESS_INVOICE_STATUS <>'HD_BI_THAY_THE'";
                        _sqlSelect += " and B.FK_FORM_RELEASE ='" + vString._getValueToString(_fkformrelease).Replace("'", "''") + "'";
                     
                        if(_hinhThucThu == "THANG" && _groupGood == "HOCTHEM") _sqlSelect += " and A.C_GOODS_CODE ='" + vString._getValueToString(_maHangHoa).Replace("'", "''") + "'";


                        _datatable = Db._querySqlStringDataSet(_objSettings, _sqlSelect);


                        if (_datatable != null)
                        {

                            _lstInvoiceDup = _datatable.AsEnumerable().Select(row => new InvoiceDuplicate
                            {
                                PK_INVOICE = row.Field<string>("PK_INVOICE"),
                                FK_GOODS = row.Field<string>("FK_GOODS"),
                                C_CUSTOMER_CODE = row.Field<string>("C_CUSTOMER_CODE"),
                                C_CUSTOMER_NAME = row.Field<string>("C_CUSTOMER_NAME"),
                                C_CUSTOMER_TYPE = row.Field<string>("C_CUSTOMER_TYPE"),
                                C_GOODS_CODE = row.Field<string>("C_GOODS_CODE"),
                                C_GOODS_NAME = row.Field<string>("C_GOODS_NAME"),
                                C_INVOICE_DATE = row.Field<DateTime?>("C_INVOICE_DATE"),
                                C_LEVY_TYPE = row.Field<string>("C_LEVY_TYPE"),
                                C_YEAR = row.Field<string>("C_YEAR"),
                                C_INVOICE_NUMBER = row.Field<int>("C_INVOICE_NUMBER"),
                                C_MONTH_RELEASE = row.Field<string>("C_MONTH_RELEASE"),
                                C_MONTH = row.Field<string>("C_MONTH")
                            }).ToList();


                            switch (_hinhThucThu)
                            {
                                case "THANG":
                                    string[] _arrMonthDB = new string[0];
                                    List<string> lstMonth = new List<string>();
                                    if (_lstInvoiceDup != null && _lstInvoiceDup.Count > 0)
                                    {
                                        foreach (InvoiceDuplicate item in _lstInvoiceDup)
                                        {
                                            GoodsModel _goods = _lsGoodsModel.Where(p => p.PK_GOODS == item.FK_GOODS).FirstOrDefault();
                                            if (_goods != null)
                                            {
                                                if (vString._getValueToString(_goods.C_GROUP_GOODS) == _groupGood)
                                                {
                                                    if (vString._getValueToString(item.C_LEVY_TYPE) == "THANG")
                                                    {
                                                        if (vString._getValueToString(item.C_MONTH_RELEASE) != "" && vString._getValueToString(item.C_MONTH_RELEASE).Length > 1)
                                                        {
                                                            _getThangNam(vString._getValueToString(item.C_MONTH_RELEASE), ref _arrMonthDB, _groupGood);
                                                            if (vDateTime._interSect(arrayMonydb, _arrMonthDB))
                                                            {
                                                                _lstInvoiceDuplicate.Add(item);
                                                                return _lstInvoiceDuplicate;
                                                            }
                                                        }
                                                        else
                                                        {
                                                            _getThangNam(vString._getValueToString(item.C_MONTH), ref _arrMonthDB, _groupGood);
                                                            if (vDateTime._interSect(arrayMonydb, _arrMonthDB))
                                                            {
                                                                _lstInvoiceDuplicate.Add(item);
                                                                return _lstInvoiceDuplicate;
                                                            }
                                                        }
                                                    }
                                                    else
                                                    {
                                                        if (vString._getValueToString(item.C_LEVY_TYPE) == "HKI")
                                                        {
                                                            if (vString._getValueToString(item.C_YEAR) != "")
                                                            {
                                                                for (int i = 9; i <= 12; i++)
                                                                {
                                                                    string s = i + "/" + NumberUtils._attemptConvertInt(item.C_YEAR.Split('-')[0]);
                                                                    lstMonth.Add(s);
                                                                }
                                                                _arrMonthDB = lstMonth.ToArray();
                                                                if (vDateTime._interSect(arrayMonydb, _arrMonthDB))
                                                                {
                                                                    _lstInvoiceDuplicate.Add(item);
                                                                    return _lstInvoiceDuplicate;
                                                                }
                                                            }
                                                        }
                                                        if (vString._getValueToString(item.C_LEVY_TYPE) == "HKII")
                                                        {
                                                            if (vString._getValueToString(item.C_YEAR) != "")
                                                            {
                                                                for (int i = 1; i <= 5; i++)
                                                                {
                                                                    string s = i + "/" + NumberUtils._attemptConvertInt(item.C_YEAR.Split('-')[1]);
                                                                    lstMonth.Add(s);
                                                                }
                                                                _arrMonthDB = lstMonth.ToArray();
                                                                if (vDateTime._interSect(arrayMonydb, _arrMonthDB))
                                                                {
                                                                    _lstInvoiceDuplicate.Add(item);
                                                                    return _lstInvoiceDuplicate;
                                                                }
                                                            }
                                                        }
                                                        if (vString._getValueToString(item.C_LEVY_TYPE) == "CANAM")
                                                        {
                                                            if (vString._getValueToString(item.C_YEAR) != "")
                                                            {
                                                                for (int i = 9; i <= 12; i++)
                                                                {
                                                                    string s = i + "/" + NumberUtils._attemptConvertInt(item.C_YEAR.Split('-')[0]);
                                                                    lstMonth.Add(s);
                                                                }
                                                                for (int i = 1; i <= 5; i++)
                                                                {
                                                                    string s = i + "/" + NumberUtils._attemptConvertInt(item.C_YEAR.Split('-')[1]);
                                                                    lstMonth.Add(s);
                                                                }
                                                                _arrMonthDB = lstMonth.ToArray();
                                                                if (vDateTime._interSect(arrayMonydb, _arrMonthDB))
                                                                {
                                                                    _lstInvoiceDuplicate.Add(item);
                                                                    return _lstInvoiceDuplicate;
                                                                }
                                                            }
                                                        }
                                                    }
                                                }
                                            }
                                        }
                                    }
                                    break;
                                case "HKI":
                                    _lstInvoiceDuplicate = _lstInvoiceDup.Where(p => vString._getValueToString(p.C_LEVY_TYPE) == "HKI" || vString._getValueToString(p.C_LEVY_TYPE) == "CANAM").ToList();
                                    break;
                                case "HKII":
                                    _lstInvoiceDuplicate = _lstInvoiceDup.Where(p => vString._getValueToString(p.C_LEVY_TYPE) == "HKII" || vString._getValueToString(p.C_LEVY_TYPE) == "CANAM").ToList();
                                    break;
                                case "CANAM":
                                    _lstInvoiceDuplicate = _lstInvoiceDup.Where(p => (vString._getValueToString(p.C_LEVY_TYPE) == "CANAM")).ToList();
                                    break;
                                default:
                                    break;
                            }
                        }
                    }
                }
                return _lstInvoiceDuplicate;
            }
            catch (Exception ex)
            {
                Publib._showError(ex);
                return new List<InvoiceDuplicate>();
            }
        }

        public static vAPI.OutputData.dataOutSuccess _getInvoiceByInvoiceNumber(objSettings _oSettings, FormTypeModel _oFormTypeModel, int _invoice_number)
        {


            string _data = JsonConvert.SerializeObject(new { data = new { invoice_number = _replaceSoHoaDon(_invoice_number), template_code = vString._getValueToString(_oFormTypeModel.C_NUMBER_FORM), invoice_series = vString._getValueToString(_oFormTypeModel.C_SYMBOL) } });

            var _response = vAPI._putDataIVAN(_oSettings, _oSettings._oServerConfigHoaDon, "POST", "layThongTinTheoSoHoaDon", _data, true);
            if (vString._getValueToString(_response) != "")
            {
                vAPI.OutputData.dataOutSuccess _obj = JsonConvert.DeserializeObject<vAPI.OutputData.dataOutSuccess>(_response);
                if (_obj != null)
                {
                    if (_obj.status == "success") return _obj;
                    else return null;
                }
                else return null;
            }
            else
                return null;
        }

        public static void _getThangNam(string _month, ref string[] _arrMonthDB, string _groupGood)
        {
            List<string> lstMonth = new List<string>();
            if (_month.Length > 0)
            {
                if (_month.Contains("HP") || _month.Contains("HT") || _month.Contains("-"))
                {
                    string strmonth = "";
                    string[] arrayMonyTemp = new string[0];
                    arrayMonyTemp = _month.Split('-');
                    if (arrayMonyTemp.Length > 0)
                    {
                        foreach (var item in arrayMonyTemp)
                        {
                            if (_groupGood == "HOCPHI")
                            {
                                if (item.Contains("HP"))
                                {
                                    strmonth = item;
                                    strmonth = strmonth.Replace("HP", "");
                                }
                            }
                            if (_groupGood == "HOCTHEM")
                            {
                                if (item.Contains("HT"))
                                {
                                    strmonth = item;
                                    strmonth = strmonth.Replace("HT", "");
                                }
                            }
                        }
                        if (_month.Length == 7)
                        {
                            lstMonth.Add(_month);
                            _arrMonthDB = lstMonth.ToArray();
                        }
                        if (strmonth != "")
                        {
                            _arrMonthDB = strmonth.Split(';');
                            _arrMonthDB = _arrMonthDB.Where(p => p != "").ToArray();
                        }
                    }
                }
                else
                {
                    _arrMonthDB = _month.Split(';');
                    _arrMonthDB = _arrMonthDB.Where(p => p != "").ToArray();
                }
            }
        }

        public static List<InvoiceDuplicate> _checkInvoiceDuplicate(objSettings _objSettings, List<GoodsModel> _lsGoodsModel, string _pkTbph, string _maHs, string _nam, string _maHangHoa, string _thang, string _khoanThu)
        {
            try
            {
                List<InvoiceDuplicate> _lstInv = new List<InvoiceDuplicate>();
                List<InvoiceDuplicate> _lstInvoiceDuplicate = new List<InvoiceDuplicate>();
                string _tableGoodsRelate = "";
                string _tableInvoice = "";
                List<string> lstNam = _nam.Split('-').OrderBy(p => NumberUtils._attemptConvertInt(p)).ToList();
                switch (_objSettings._oConnectionType.ConnectionType)
                {
                    case "MySqlServer":
                        _tableGoodsRelate = "mysql_t_ihd_goods_relate_invoice";
                        _tableInvoice = "mysql_t_ihd_invoice";
                        break;
                    case "SqlServer":
                        _tableGoodsRelate = "mssql_t_ihd_goods_relate_invoice";
                        _tableInvoice = "mssql_t_ihd_invoice";
                        break;
                }
                string _sqlSelect = "SELECT B.PK_INVOICE,";
                _sqlSelect += " B.C_CUSTOMER_CODE,";
                _sqlSelect += " B.C_CUSTOMER_NAME,";
                _sqlSelect += " B.C_CUSTOMER_TYPE,";
                _sqlSelect += " A.C_GOODS_CODE,";
                _sqlSelect += " A.C_GOODS_NAME,";
                _sqlSelect += " A.C_LEVY_TYPE,";
                _sqlSelect += " A.C_MONTH as C_MONTH_RELEASE ,";
                _sqlSelect += " A.FK_GOODS,";
                _sqlSelect += " B.C_INVOICE_DATE,";
                _sqlSelect += " B.C_MONTH,";
                _sqlSelect += " B.C_YEAR,";
                _sqlSelect += " B.C_INVOICE_NUMBER";
                _sqlSelect += " FROM " + _tableGoodsRelate + " A";
                _sqlSelect += " INNER  join  " + _tableInvoice + "  B";
                _sqlSelect += " On A.FK_INVOICE = B.PK_INVOICE";
                _sqlSelect += " WHERE  B.C_INVOICE_DATE >='" + lstNam[0].Replace("'", "''") + "-01-01 00:00:00.000'";
                _sqlSelect += " and B.C_INVOICE_DATE<='" + lstNam[1].Replace("'", "''") + "-12-31 23:59:59.000 '";
                _sqlSelect += " and B.C_CUSTOMER_CODE ='" + vString._getValueToString(_maHs).Replace("'", "''") + "'";
                _sqlSelect += " and B.C_STATUS <>'GIU_SO'";
                _sqlSelect += " and B.C_STATUS <>'CHO_KY'";
                _sqlSelect += " and B.C_PROCESS_INVOICE_STATUS <>'HD_XOA'";
                _sqlSelect += " and B.C_PROCESS_INVOICE_STATUS <>'HD_BI_THAY_THE'";
                _sqlSelect += " and B.FK_FORM_RELEASE ='" + vString._getValueToString(_pkTbph).Replace("'", "''") + "'";
                if (_maHangHoa != "" || _lsGoodsModel != null)
                {
                    if (_khoanThu == "HOCTHEM" || _lsGoodsModel == null)
                        _sqlSelect += " and A.C_GOODS_CODE ='" + vString._getValueToString(_maHangHoa).Replace("'", "''") + "'";
                    else
                    {
                        var _str = "'" + string.Join("','", _lsGoodsModel.Where(p => p.C_GROUP_GOODS == _khoanThu).Select(p => vString._getValueToString(p.C_GOODS_CODE).Replace("'", "''")).ToArray()) + "'";
                        _sqlSelect += " and A.C_GOODS_CODE in(" + vString._getValueToString(_str) + ")";
                    }
                }

                DataTable _datatable = Db._querySqlStringDataSet(_objSettings, _sqlSelect);

                if (_datatable != null)
                {
                    _lstInv = _datatable.AsEnumerable().Select(row => new InvoiceDuplicate
                    {
                        PK_INVOICE = row.Field<string>("PK_INVOICE"),
                        FK_GOODS = row.Field<string>("FK_GOODS"),
                        C_CUSTOMER_CODE = row.Field<string>("C_CUSTOMER_CODE"),
                        C_CUSTOMER_NAME = row.Field<string>("C_CUSTOMER_NAME"),
                        C_CUSTOMER_TYPE = row.Field<string>("C_CUSTOMER_TYPE"),
                        C_GOODS_CODE = row.Field<string>("C_GOODS_CODE"),
                        C_GOODS_NAME = row.Field<string>("C_GOODS_NAME"),
                        C_INVOICE_DATE = row.Field<DateTime?>("C_INVOICE_DATE"),
                        C_LEVY_TYPE = row.Field<string>("C_LEVY_TYPE"),
                        C_YEAR = row.Field<string>("C_YEAR"),
                        C_INVOICE_NUMBER = row.Field<int>("C_INVOICE_NUMBER"),
                        C_MONTH_RELEASE = row.Field<string>("C_MONTH_RELEASE"),
                        C_MONTH = row.Field<string>("C_MONTH")
                    }).ToList();
                    List<string> lstm = _thang.Split(';').Where(p => vString._getValueToString(p) != "").ToList();
                    foreach (var item in lstm)
                    {
                        var _lstIn = _lstInv.Where(p => (";" + p.C_MONTH_RELEASE).Contains(";" + item + ";")).ToList();
                        if (_lstIn != null && _lstIn.Count > 0)
                        {
                            _lstInvoiceDuplicate.AddRange(_lstIn);
                        }
                    }
                    _lstInvoiceDuplicate = _lstInvoiceDuplicate.GroupBy(p => p.PK_INVOICE).Select(ss => ss.FirstOrDefault()).ToList();

                }
                return _lstInvoiceDuplicate;
            }
            catch (Exception ex)
            {
                Publib._showError(ex);
                return new List<InvoiceDuplicate>();
            }
        }

        #region Class_Methods
        public static string _createJsonIn(objSettings _objSettings, InvoiceModel _obj, List<GoodsRelateInvoiceModel> _lstSp)
        {
            List<InvoiceModel> _lstInv = new List<InvoiceModel>();
            _lstInv.Add(_obj);
            AttachFileModel _temp = new AttachFileModel();
            int _index = 0;

            string _resul = JsonConvert.SerializeObject(new { data = new { invoices = _lstInv.Select(item => new
            {
                invoice = new
                {
                    id = item.PK_INVOICE,
                    id_form_release = item.FK_FORM_RELEASE,
                    adjustment_type = "1",
                    currency_code = item.C_MONEY_TYPE,
                    exchange_rate = item.C_EXCHANG_RATE,
                    payment_option = (vString._getValueToString(item.C_PAY_TYPE_NAME) == "" ? vString._getValueToString(item.C_PAY_TYPE) : vString._getValueToString(item.C_PAY_TYPE_NAME)),
                    id_user_name = item.FK_USER,
                    user_name = "",
                    no_print_convert = "true"
                },
                customer = new
                {
                    id = item.FK_CUSTOMER,
                    code = item.C_CUSTOMER_CODE,
                    tax_number = item.C_TAX_CODE,
                    unit_name = item.C_CUSTOMER_NAME,
                    address = item.C_CONTACT_ADRESS,
                    contact = item.C_CONTACT_NAME,
                    email = item.C_CONTACT_EMAIL,
                    bank_name = item.C_BANK_NUMBER,
                    bank_account = item.C_ACCOUNT_NUMBER
                },
                order = _lstSp.Select(order => new
                {
                    item_code = order.C_GOODS_CODE,
                    item_name = order.C_GOODS_NAME,
                    amount = order.C_NUMBER,
                    price = order.C_PRICE,
                    unit_name = order.C_CAL_UNIT,
                    vat_percentage = NumberUtils._attemptConvertInt(order.C_VAT),
                    money = order.C_TOTAL_PAYMENT,
                    order = ++_index
                })
            }) } });
            return _resul;
        }

        public static bool _exportInvoice(ref objSettings _objSettings, ref InvoiceModel _oInvoiceModel, ref InvoiceModel _oInvoiceGoc, UnitModel _oUnitModel, TextEdit txtSoHD, TextEdit txtSoXacThuc, TextEdit txtNgayHD, ref DateTime? _ngayHDDienTu, ref bool IsUpdate, List<AttachFileModel> _lstAttachFile)
        {
            bool _result = false;
            return _result;
        }

        public static bool _resultXuatInvoice(objSettings _objSettings, InvoiceModel _objInvoice, bool _result, TextEdit txtSoHD, TextEdit txtSoXacThuc, TextEdit txtNgayHD, string _noiDungFile, ref DateTime?_ngayHDDienTu, ref bool IsUpdate)
        {
            bool _isValid = false;
            return _isValid;
        }

        public static bool _saveData(objSettings _objSettings, InvoiceModel _objInvoice, InvoiceModel _objInvoiceGoc, List<AttachFileModel> _lstAttachFile, bool IsUpdate, string _hinhThucSave, bool _isRefresh)
        {
            bool _result = false;
            return _result;
        }

        public static bool _upDateData(objSettings _objSettings, string _table, string PK_ID, string lstId)
        {
            try
            {
                if (vString._getValueToString(lstId).Length > 0)
                    lstId = "'" + lstId.Replace("'", "''").Replace(";", "','") + "'";

                string sqlupdate = "update " + _table + " set ";

                sqlupdate += "C_NO = C_NO +1";

                sqlupdate += " where " + PK_ID + " in (" + lstId + ")";

                if (Db._execSqlString(_objSettings, sqlupdate)) return true;

            }
            catch
            {
                return false;

            }
            return false;
        }
        #endregion

    }
}
