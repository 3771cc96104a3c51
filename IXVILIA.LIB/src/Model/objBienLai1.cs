/*
 * Represents one fee receipt row with twenty numbered fee slots, and turns lists of these rows
 * into invoice headers and invoice line items. Headers and lines are linked because each row's
 * IdInv becomes both the header key and every line's FK_INVOICE. The slot properties are read by
 * passing a property name, built from a prefix and the slot number, to Publib._getValue2Object.
 * The static lookup helpers filter a line-item list by goods code to return one line, a name, or
 * summed quantities and totals. The report builder joins invoices to customers and returns, for
 * each requested class, a header row followed by that class's numbered students.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using IXVILIA.LIB.Library;

namespace IXVILIA.LIB.Model
{
    public class objBienLai1 : ICloneable
    {
        /// <summary>
        /// Fixed at 20 to match the twenty CtValue, CtCode, CtName and IsCommentInportExcel
        /// properties; _convertToSp builds names such as "CtValue" + i for i from 1 to this count,
        /// so the two must stay equal.
        /// </summary>
        public int CountVariable { get { return 20; } }
        public string IdInv { get; set; }
        public string IdHs { get; set; }
        public int Stt { get; set; }
        public string Order { get; set; }
        public string MaHs { get; set; }
        public string TenHs { get; set; }
        /// <summary>
        /// Returns the last space-separated word of TenHs, e.g. "Nguyen Van An" gives "An", and is
        /// used as the sort key in the report. An empty name gives "", and a name ending in a space
        /// also gives "" because its last token is empty.
        /// </summary>
        public string FirstName
        {
            get
            {
                if (vString._getValueToString(TenHs).Length > 0)
                {
                    var temp = vString._getValueToString(TenHs).Split(' ');
                    if (temp.Length > 0)
                        return temp[temp.Length - 1];
                }
                else
                    return "";
                return "";
            }
        }
        public string MaLop { get; set; }
        public string TenLop { get; set; }
        public string TenBaoCao { get; set; }
        public string TenDonVi { get; set; }
        public string Thang { get; set; }
        public string SoHoaDon { get; set; }
        public string NgayHoaDon { get; set; }
        public string MaHttt { get; set; }
        public string TenHttt { get; set; }
        public string NamHoc { get; set; }
        public string LoaiTien { get; set; }
        public string MauHoaDon { get; set; }
        public string GhiChu { get; set; }
        /// <summary>
        /// Per-slot amounts; a null value means the slot is empty, and _convertToSp emits no line
        /// for it.
        /// </summary>
        public decimal? CtValue1 { get; set; }
        public decimal? CtValue2 { get; set; }
        public decimal? CtValue3 { get; set; }
        public decimal? CtValue4 { get; set; }
        public decimal? CtValue5 { get; set; }
        public decimal? CtValue6 { get; set; }
        public decimal? CtValue7 { get; set; }
        public decimal? CtValue8 { get; set; }
        public decimal? CtValue9 { get; set; }
        public decimal? CtValue10 { get; set; }
        public decimal? CtValue11 { get; set; }
        public decimal? CtValue12 { get; set; }
        public decimal? CtValue13 { get; set; }
        public decimal? CtValue14 { get; set; }
        public decimal? CtValue15 { get; set; }
        public decimal? CtValue16 { get; set; }
        public decimal? CtValue17 { get; set; }
        public decimal? CtValue18 { get; set; }
        public decimal? CtValue19 { get; set; }
        public decimal? CtValue20 { get; set; }
        /// <summary>
        /// Per-slot goods codes, copied to C_GOODS_CODE and matched by the _get helpers.
        /// </summary>
        public string CtCode1 { get; set; }
        public string CtCode2 { get; set; }
        public string CtCode3 { get; set; }
        public string CtCode4 { get; set; }
        public string CtCode5 { get; set; }
        public string CtCode6 { get; set; }
        public string CtCode7 { get; set; }
        public string CtCode8 { get; set; }
        public string CtCode9 { get; set; }
        public string CtCode10 { get; set; }
        public string CtCode11 { get; set; }
        public string CtCode12 { get; set; }
        public string CtCode13 { get; set; }
        public string CtCode14 { get; set; }
        public string CtCode15 { get; set; }
        public string CtCode16 { get; set; }
        public string CtCode17 { get; set; }
        public string CtCode18 { get; set; }
        public string CtCode19 { get; set; }
        public string CtCode20 { get; set; }
        /// <summary>
        /// Per-slot display names; when one is empty, _convertToSp falls back to the catalogue
        /// entry "CT" + slot number.
        /// </summary>
        public string CtName1 { get; set; }
        public string CtName2 { get; set; }
        public string CtName3 { get; set; }
        public string CtName4 { get; set; }
        public string CtName5 { get; set; }
        public string CtName6 { get; set; }
        public string CtName7 { get; set; }
        public string CtName8 { get; set; }
        public string CtName9 { get; set; }
        public string CtName10 { get; set; }
        public string CtName11 { get; set; }
        public string CtName12 { get; set; }
        public string CtName13 { get; set; }
        public string CtName14 { get; set; }
        public string CtName15 { get; set; }
        public string CtName16 { get; set; }
        public string CtName17 { get; set; }
        public string CtName18 { get; set; }
        public string CtName19 { get; set; }
        public string CtName20 { get; set; }
        public decimal? SoNop { get; set; }
        public decimal? TienAnTon { get; set; }
        public decimal? TongTien { get; set; }
        public string TienChu { get; set; }
        public bool IsUpdate { get; set; }
        public bool IsChange { get; set; }
        /// <summary>
        /// Per-slot flags copied to C_IS_COMMENT_IMPORT_EXCEL on the line built from the same slot.
        /// </summary>
        public bool IsCommentInportExcel1 { get; set; }
        public bool IsCommentInportExcel2 { get; set; }
        public bool IsCommentInportExcel3 { get; set; }
        public bool IsCommentInportExcel4 { get; set; }
        public bool IsCommentInportExcel5 { get; set; }
        public bool IsCommentInportExcel6 { get; set; }
        public bool IsCommentInportExcel7 { get; set; }
        public bool IsCommentInportExcel8 { get; set; }
        public bool IsCommentInportExcel9 { get; set; }
        public bool IsCommentInportExcel10 { get; set; }
        public bool IsCommentInportExcel11 { get; set; }
        public bool IsCommentInportExcel12 { get; set; }
        public bool IsCommentInportExcel13 { get; set; }
        public bool IsCommentInportExcel14 { get; set; }
        public bool IsCommentInportExcel15 { get; set; }
        public bool IsCommentInportExcel16 { get; set; }
        public bool IsCommentInportExcel17 { get; set; }
        public bool IsCommentInportExcel18 { get; set; }
        public bool IsCommentInportExcel19 { get; set; }
        public bool IsCommentInportExcel20 { get; set; }
        public bool IsValid { get; set; }
        public string DiaChi { get; set; }
        public string Email { get; set; }
        public string MaTyLeMienGiam { get; set; }
        public string TenTyLeMienGiam { get; set; }
        public objBienLai1() { }

        /// <summary>
        /// Maps each row one-to-one, in order, to an invoice header. IdInv becomes PK_INVOICE so
        /// that lines from _convertToSp link to it. Any exception, including a null list, discards
        /// the whole result and returns an empty list rather than a partial one.
        /// </summary>
        public static List<InvoiceModel> _convertToInv(List<objBienLai1> _lstBl)
        {
            try
            {
                var _result = _lstBl.Select(_bl => new InvoiceModel()
                {             
                    PK_INVOICE = _bl.IdInv,
                    C_INVOICE_NUMBER = _bl.SoHoaDon._attemptConvertInt(),
                    C_INVOICE_DATE = _bl.NgayHoaDon._convertToDataTime(),
                    C_CUSTOMER_CODE = _bl.MaHs,
                    C_CUSTOMER_NAME = _bl.TenHs,
                    FK_CUSTOMER = _bl.IdHs,
                    C_CUSTOMER_TYPE = _bl.MaLop,
                    GroupName = _bl.TenLop,
                    C_TOTAL_PAYMENT = _bl.TongTien,
                    C_NOTE_ON_INVOICE = _bl.GhiChu,
                    C_PAY_TYPE = _bl.MaHttt,
                    C_PAY_TYPE_NAME = _bl.TenHttt,
                    C_CONTACT_EMAIL = _bl.Email,
                    C_CONTACT_ADRESS = _bl.DiaChi
                }).ToList();
                return _result;
            }
            catch
            {
                return new List<InvoiceModel>();
            }
        }

        /// <summary>
        /// Walks slots 1 to CountVariable for every row and emits a line only for slots with a
        /// non-null value and a non-empty name, either their own or the fallback. Price, money and
        /// total payment all get that same slot value, and quantity stays null. For example, slots
        /// 1 and 3 named and slot 2 null give lines numbered 1 and 2. An exception anywhere returns
        /// an empty list.
        /// </summary>
        public static List<GoodsRelateInvoiceModel> _convertToSp(objSettings _objSettings, List<objBienLai1> _lstBl)
        {
            // Every line gets VAT -1.
            int vat = -1;
            try
            {
                var result = new List<GoodsRelateInvoiceModel>();
                foreach (var _bl in _lstBl)
                {
                    // Numbering restarts at 0 for each receipt, so C_STT counts only the lines
                    // emitted for that receipt.
                    int stt = 0;
                    for (int i = 1; i <= _bl.CountVariable; i++)
                    {
                        var item = new GoodsRelateInvoiceModel();
                        // Each line gets a fresh GUID key, so converting the same rows twice
                        // yields different line keys.
                        item.PK_GOODS_RELATE_INVOICE = Guid.NewGuid().ToString();
                        item.FK_INVOICE = _bl.IdInv;
                        item.C_GOODS_CODE = Publib._getValue2Object(_bl, "CtCode" + i)._getValueToString();
                        item.C_GOODS_NAME = Publib._getValue2Object(_bl, "CtName" + i)._getValueToString();
                        item.C_VAT = vat;
                        item.C_NUMBER = null;
                        if (Publib._getValue2Object(_bl, "CtValue" + i) != null)
                        {
                            item.C_PRICE = Publib._getValue2Object(_bl, "CtValue" + i)._attemptConvertDecimal();
                            item.C_MONEY = Publib._getValue2Object(_bl, "CtValue" + i)._attemptConvertDecimal();
                            item.C_TOTAL_PAYMENT = Publib._getValue2Object(_bl, "CtValue" + i)._attemptConvertDecimal();
                            item.C_STATUS = "HOAT_DONG";
                            item.C_IS_COMMENT_IMPORT_EXCEL = Publib._getValue2Object(_bl, "IsCommentInportExcel" + i)._attemptConvertBool();
                            if (item.C_GOODS_NAME._getValueToString() == "")
                            {
                                // The fallback looks up code "CT" + slot position, not the slot's
                                // CtCode. Its name is used only when C_IS_VIEW is true.
                                var sp = GoodsModel._getDataByCode(_objSettings, "CT" + i);
                                if (sp != null && sp.C_IS_VIEW == true)
                                {
                                    item.C_GOODS_NAME = sp.C_GOODS_NAME._getValueToString();
                                }
                            }
                            // A slot still nameless after the fallback is dropped even when it has
                            // an amount, and it uses up no number.
                            if (item.C_GOODS_NAME._getValueToString() != "")
                            {
                                item.C_STT = ++stt;
                                item.C_ORDER = item.C_STT;
                                result.Add(item);
                            }
                        }
                        else
                        {
                            item.C_GOODS_NAME = "";
                            item.C_GOODS_CODE = "";
                        }
                    }
                }
                return result;
            }
            catch
            {
                return new List<GoodsRelateInvoiceModel>();
            }
        }

        /// <summary>
        /// Returns the first line that matches both the invoice's PK_INVOICE and the goods code. It
        /// returns null when the list is null or empty or nothing matches.
        /// </summary>
        public static GoodsRelateInvoiceModel _getSp(InvoiceModel _obj, List<GoodsRelateInvoiceModel> _lstSp, string _code)
        {
            if (_lstSp != null && _lstSp.Count > 0)
            {
                return _lstSp.Where(p => p.FK_INVOICE == _obj.PK_INVOICE && p.C_GOODS_CODE == _code).FirstOrDefault();
            }
            else return null;
        }

        /// <summary>
        /// Sums C_NUMBER over every line with the code across the whole list, not per invoice. It
        /// returns 0 for a null or empty list.
        /// </summary>
        public static decimal _getNumber(List<GoodsRelateInvoiceModel> _lstSp, string _code)
        {
            decimal soLuong = 0;
            if (_lstSp != null && _lstSp.Count > 0)
            {
                soLuong = _lstSp.Where(p => p.C_GOODS_CODE == _code).Sum(p => p.C_NUMBER._attemptConvertDecimal());
                return soLuong;
            }
            else return 0;
        }

        /// <summary>
        /// Returns the name of the first line with the code. A missing code or an empty list gives
        /// "".
        /// </summary>
        public static string _getGoodName(List<GoodsRelateInvoiceModel> _lstSp, string _code)
        {
            string _goodName = "";
            if (_lstSp != null && _lstSp.Count > 0)
            {
                var item = _lstSp.Where(p => p.C_GOODS_CODE == _code).FirstOrDefault();
                if (item == null)
                    item = new GoodsRelateInvoiceModel();

                return item.C_GOODS_NAME._getValueToString();
            }
            else
                return _goodName;
        }

        /// <summary>
        /// Sums C_TOTAL_PAYMENT over all lines with the code across every invoice. For example,
        /// lines of 100000 and 50000 give 150000. A null or empty list gives 0.
        /// </summary>
        public static decimal _getTotalPayment(List<GoodsRelateInvoiceModel> _lstSp, string _code)
        {
            decimal tongTien = 0;
            if (_lstSp != null && _lstSp.Count > 0)
            {
                tongTien = _lstSp.Where(p => p.C_GOODS_CODE == _code).Sum(p => p.C_TOTAL_PAYMENT._attemptConvertDecimal());
                return tongTien;
            }
            else return 0;
        }

        /// <summary>
        /// Member-wise copy; every member is a string, bool or number, so the copy shares no
        /// mutable state with the original.
        /// </summary>
        public object Clone()
        {
            return this.MemberwiseClone();
        }

        /// <summary>
        /// Builds the outstanding-payment list for the comma-separated class codes in _lop. Each
        /// class gets a header row whose MaHs and MaLop are the code and whose TenHs is code +
        /// "_END", followed by its students sorted by FirstName. Students are then numbered 1, 2, 3
        /// within their class. On any exception the error is shown and whatever rows were built so
        /// far are returned.
        /// </summary>
        public static List<objBienLai1> _bcNoHSPhieuThu(objSettings _objSettings,List<InvoiceModel> _lstInvoice, string _lop)
        {
            List<objBienLai1> lstReturn = new List<objBienLai1>();
            List<objBienLai1> list = new List<objBienLai1>();
            try
            {
                var lstHS = new List<CustomerModel>();
                var lstLop = new List<CustomerModel>();

                lstHS = CustomerModel._loadData(_objSettings);
                // Empty entries are removed, so "10A,,10B," becomes ["10A", "10B"]. A null _lop
                // throws here and ends in the catch with an empty result.
                var arrLop = _lop.Split(',');
                arrLop = arrLop.Where(p => p != "").ToArray();
                // A left join on customer code produces one row per invoice, so a student with two
                // invoices appears twice. An invoice with no matching customer gets an empty MaLop
                // and matches no class below.
                list = _lstInvoice
                       .GroupJoin(lstHS, invoice => invoice.C_CUSTOMER_CODE, hs => hs.C_CODE, (invoice, gj) => new { invoice = invoice, gj = gj })
                       .SelectMany(a => a.gj.DefaultIfEmpty(), (a, subpet) => new objBienLai1()
                       {
                           MaLop = subpet != null ? subpet.C_GROUP_CODE : "",
                           MaHs = subpet != null ? subpet.C_CODE : "",
                           TenHs = subpet != null ? subpet.C_NAME : ""
                       }).ToList();
                for (int i = 0; i < arrLop.Length; i++)
                {
                    objBienLai1 _objBienLai = new objBienLai1();
                    _objBienLai.MaHs = arrLop[i]._getValueToString();
                    _objBienLai.TenHs = arrLop[i]._getValueToString() + "_END";
                    _objBienLai.MaLop = arrLop[i]._getValueToString();
                    var b = list.Where(p => p.MaLop._getValueToString() == arrLop[i]._getValueToString()).OrderBy(p => p.FirstName).ToList();
                    // The header is added before the class's students so that it heads its block.
                    // A class code listed twice produces its block twice.
                    lstReturn.Add(_objBienLai);
                    lstReturn.AddRange(b);
                }
                for (int i = 0; i < arrLop.Length; i++)
                {
                    int _index = 0;
                    // The header row shares MaLop with its students, so it is picked up here too.
                    // It is told apart only by its MaHs equalling the class code.
                    var ab = lstReturn.Where(itemUpdate => itemUpdate.MaLop == arrLop[i]._getValueToString().Trim()).ToList();
                    ab.ForEach(p =>
                    {
                        if (p.MaHs != arrLop[i]._getValueToString().Trim())
                            p.Order = (++_index).ToString();
                        else
                            p.Order = arrLop[i]._getValueToString().Trim();
                    }
                    );
                }
            }
            catch(Exception ex)
            {
                // After the error is shown, the partly filled lstReturn is still returned to the
                // caller.
                Publib._showError(ex);
            }
            return lstReturn;
        }
    }
}
