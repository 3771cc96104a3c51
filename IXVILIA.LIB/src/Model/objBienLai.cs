/*
 * Holds one student receipt: the student, the class, the receipt number and date, and twenty
 * parallel fee slots, each with a code, name and value. _convertToInv turns receipts into invoice
 * headers, and _convertToSp expands the same receipts into line items linked back to them through
 * IdInv and FK_INVOICE. The lookup helpers then query those line items by fee code. They sum
 * quantities (C_NUMBER) for codes CT1 and CT2 and amounts (C_TOTAL_PAYMENT) for every other code.
 * _bcNoHSPhieuThu joins invoices to customers, totals the amount per student, and returns numbered
 * blocks of students per class, each block led by a header row.
 */
using IXVILIA.LIB.Database;
using IXVILIA.LIB.Library;
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;

namespace IXVILIA.LIB.Model
{
    public partial class objBienLai : ICloneable
    {
        #region =====PROPERTY=====
        public string IdInv { get; set; }
        public string IdHs { get; set; }
        /// <summary>
        /// Running number within a class block, filled by _bcNoHSPhieuThu. The block's header row
        /// takes 1, so the students start at 2.
        /// </summary>
        public int Stt { get; set; }
        public string Order { get; set; }
        public string MaHs { get; set; }
        public string TenHs { get; set; }
        /// <summary>
        /// Returns the last space-separated word of TenHs, for example "Nguyen Van An" gives "An",
        /// and "" when the name is empty. A trailing space makes the last word "", because Split('
        /// ') keeps empty entries. _bcNoHSPhieuThu sorts each class by this value.
        /// </summary>
        public string FirstName
        {
            get 
            {
                if (vString._getValueToString(TenHs).Length > 0)
                {
                    string[] str = vString._getValueToString(TenHs).Split(' ');
                    return str[str.Length - 1];
                }
                return "";
            }
        }
        public string MaLop { get; set; }
        public string GroupName { get; set; }
        public string TenLop { get; set; }
        public string TenBaoCao { get; set; }
        public string TenDonVi { get; set; }
        public string Thang { get; set; }
        public string SoBienLai { get; set; }
        public string NgayBienLai { get; set; }
        public string MaHttt { get; set; }
        public string TenHttt { get; set; }
        public string NamHoc { get; set; }
        public string LoaiTien { get; set; }
        public string MauHoaDon { get; set; }
        public string GhiChu { get; set; }
        /// <summary>
        /// In _bcNoHSPhieuThu this first holds one invoice's total for a join row. After grouping
        /// it holds the sum of all of that student's invoices.
        /// </summary>
        public decimal? ThanhTien { get; set; }
        /// <summary>
        /// The per-student total from ThanhTien, formatted with "N0" (no decimals, grouped
        /// thousands) in the culture chosen from the settings.
        /// </summary>
        public string SoTienChuaNop { get; set; }
        /// <summary>
        /// Value of fee slot 1. _convertToSp always copies it to C_PRICE, and also to either
        /// C_NUMBER or C_TOTAL_PAYMENT depending on CtCode1.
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
        /// Code of fee slot 1. Only the exact values "CT1" and "CT2" make the slot's value count as
        /// a quantity. Line items are later looked up and summed by this code.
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
        /// Name of fee slot 1. _convertToSp emits a line item for the slot only when this name is
        /// non-empty, whatever the slot's value.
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
        /// <summary>
        /// Set by _bcNoHSPhieuThu from the PK_INVOICE of a student's first matched invoice. It is
        /// "" for invoices whose customer code matched no customer.
        /// </summary>
        public string InvoiceId { get; set; }
        public bool IsUpdate { get; set; }
        public bool IsChange { get; set; }
        public bool IsCt1PhieuAn { get; set; }
        public bool IsCt2PhieuAn { get; set; }
        public bool IsCt3PhieuAn { get; set; }
        public bool IsCt4PhieuAn { get; set; }
        public bool IsCt5PhieuAn { get; set; }
        public bool IsCt6PhieuAn { get; set; }
        public bool IsCt7PhieuAn { get; set; }
        public bool IsCt8PhieuAn { get; set; }
        public bool IsCt9PhieuAn { get; set; }
        public bool IsCt10PhieuAn { get; set; }
        public bool IsCt11PhieuAn { get; set; }
        public bool IsCt12PhieuAn { get; set; }
        public bool IsCt13PhieuAn { get; set; }
        public bool IsCt14PhieuAn { get; set; }
        public bool IsCt15PhieuAn { get; set; }
        public bool IsCt16PhieuAn { get; set; }
        public bool IsCt17PhieuAn { get; set; }
        public bool IsCt18PhieuAn { get; set; }
        public bool IsCt19PhieuAn { get; set; }
        public bool IsCt20PhieuAn { get; set; }
        #endregion

        #region =====PHẦN XỬ LÝ=====
        /// <summary>
        /// CHUYỂN DTO THÀNH INVOICE MODEL
        /// </summary>
        /// <param name="_lstBl"></param>
        /// <returns></returns>
        public static List<InvoiceModel> _convertToInv(List<objBienLai> _lstBl)
        {
            // Builds one InvoiceModel per receipt in input order, parsing SoBienLai and
            // NgayBienLai through the NumberUtils and vDateTime helpers. ToList runs inside the
            // try, so any exception, including a null list, returns an empty list and never a
            // partial one.
            try 
            {
                // The class code MaLop is carried into C_CUSTOMER_TYPE, and IdInv becomes
                // PK_INVOICE. This is the key that the line items from _convertToSp point back to.
                return _lstBl.Select(_bl => new InvoiceModel
                {
                    PK_INVOICE = _bl.IdInv,
                    C_INVOICE_NUMBER = NumberUtils._attemptConvertInt(_bl.SoBienLai),
                    C_INVOICE_DATE = vDateTime._convertToDataTime(_bl.NgayBienLai),
                    C_CUSTOMER_CODE = _bl.MaHs,
                    C_CUSTOMER_NAME = _bl.TenHs,
                    FK_CUSTOMER = _bl.IdHs,
                    C_CUSTOMER_TYPE = _bl.MaLop,
                    C_TOTAL_PAYMENT = _bl.TongTien,
                    C_NOTE_ON_INVOICE = _bl.GhiChu
                }).ToList();
            }
            catch { return new List<InvoiceModel>(); }
        }
        /// <summary>
        /// CHUYỂN DTO THÀNH SẢN PHẨM MODEL
        /// </summary>
        /// <param name="_lstBl"></param>
        /// <returns></returns>
        public static List<GoodsRelateInvoiceModel> _convertToSp(List<objBienLai> _lstBl)
        {
            // Expands each receipt into up to twenty line items, one per fee slot, all tied to the
            // receipt through FK_INVOICE = IdInv. An exception in any slot discards everything
            // already built, and the caller gets an empty list.
            try
            {
                // Items are appended receipt by receipt and, within a receipt, slot 1 to slot 20,
                // so the output keeps that order.
                List<GoodsRelateInvoiceModel> _result = new List<GoodsRelateInvoiceModel>();
                foreach (objBienLai _bl in _lstBl)
                {
                    #region CT1
                    // Each slot sets C_PRICE to its value, then puts the same value into C_NUMBER
                    // when the code is CT1 or CT2, otherwise into C_TOTAL_PAYMENT. Only one of the
                    // two is set. Example: code "CT1" with value 20 gives C_NUMBER 20; code "HP"
                    // with value 150000 gives C_TOTAL_PAYMENT 150000.
                    GoodsRelateInvoiceModel _item1 = new GoodsRelateInvoiceModel();
                    _item1.FK_INVOICE = _bl.IdInv;
                    _item1.C_GOODS_CODE = _bl.CtCode1;
                    _item1.C_GOODS_NAME = _bl.CtName1;
                    _item1.C_PRICE = _bl.CtValue1;
                    if (_checkPhieu(_bl.CtCode1)) _item1.C_NUMBER = _bl.CtValue1;
                    else _item1.C_TOTAL_PAYMENT = _bl.CtValue1;
                    // Every generated item gets the same fixed status string.
                    _item1.C_STATUS = "HOAT_DONG";
                    // The item is built before this check but added only when the slot has a name.
                    // A slot with a value but no name is dropped.
                    if (vString._getValueToString(_bl.CtName1) != "") _result.Add(_item1);
                    #endregion

                    #region CT2
                    // Slot 2 repeats the slot 1 steps. Every later slot follows the same pattern
                    // with its own CtCodeN, CtNameN and CtValueN.
                    GoodsRelateInvoiceModel _item2 = new GoodsRelateInvoiceModel();
                    _item2.FK_INVOICE = _bl.IdInv;
                    _item2.C_GOODS_CODE = _bl.CtCode2;
                    _item2.C_GOODS_NAME = _bl.CtName2;
                    _item2.C_PRICE = _bl.CtValue2;
                    if (_checkPhieu(_bl.CtCode2)) _item2.C_NUMBER = _bl.CtValue2;
                    else _item2.C_TOTAL_PAYMENT = _bl.CtValue2;
                    _item2.C_STATUS = "HOAT_DONG";
                    if (vString._getValueToString(_bl.CtName2) != "") _result.Add(_item2);
                    #endregion

                    #region CT3
                    GoodsRelateInvoiceModel _item3 = new GoodsRelateInvoiceModel();
                    _item3.FK_INVOICE = _bl.IdInv;
                    _item3.C_GOODS_CODE = _bl.CtCode3;
                    _item3.C_GOODS_NAME = _bl.CtName3;
                    _item3.C_PRICE = _bl.CtValue3;
                    if (_checkPhieu(_bl.CtCode3)) _item3.C_NUMBER = _bl.CtValue3;
                    else _item3.C_TOTAL_PAYMENT = _bl.CtValue3;
                    _item3.C_STATUS = "HOAT_DONG";
                    if (vString._getValueToString(_bl.CtName3) != "") _result.Add(_item3);
                    #endregion

                    #region CT4
                    GoodsRelateInvoiceModel _item4 = new GoodsRelateInvoiceModel();
                    _item4.FK_INVOICE = _bl.IdInv;
                    _item4.C_GOODS_CODE = _bl.CtCode4;
                    _item4.C_GOODS_NAME = _bl.CtName4;
                    _item4.C_PRICE = _bl.CtValue4;
                    if (_checkPhieu(_bl.CtCode4)) _item4.C_NUMBER = _bl.CtValue4;
                    else _item4.C_TOTAL_PAYMENT = _bl.CtValue4;
                    _item4.C_STATUS = "HOAT_DONG";
                    if (vString._getValueToString(_bl.CtName4) != "") _result.Add(_item4);
                    #endregion

                    #region CT5
                    GoodsRelateInvoiceModel _item5 = new GoodsRelateInvoiceModel();
                    _item5.FK_INVOICE = _bl.IdInv;
                    _item5.C_GOODS_CODE = _bl.CtCode5;
                    _item5.C_GOODS_NAME = _bl.CtName5;
                    _item5.C_PRICE = _bl.CtValue5;
                    if (_checkPhieu(_bl.CtCode5)) _item5.C_NUMBER = _bl.CtValue5;
                    else _item5.C_TOTAL_PAYMENT = _bl.CtValue5;
                    _item5.C_STATUS = "HOAT_DONG";
                    if (vString._getValueToString(_bl.CtName5) != "") _result.Add(_item5);
                    #endregion

                    #region CT6
                    GoodsRelateInvoiceModel _item6 = new GoodsRelateInvoiceModel();
                    _item6.FK_INVOICE = _bl.IdInv;
                    _item6.C_GOODS_CODE = _bl.CtCode6;
                    _item6.C_GOODS_NAME = _bl.CtName6;
                    _item6.C_PRICE = _bl.CtValue6;
                    if (_checkPhieu(_bl.CtCode6)) _item6.C_NUMBER = _bl.CtValue6;
                    else _item6.C_TOTAL_PAYMENT = _bl.CtValue6;
                    _item6.C_STATUS = "HOAT_DONG";
                    if (vString._getValueToString(_bl.CtName6) != "") _result.Add(_item6);
                    #endregion

                    #region CT7
                    GoodsRelateInvoiceModel _item7 = new GoodsRelateInvoiceModel();
                    _item7.FK_INVOICE = _bl.IdInv;
                    _item7.C_GOODS_CODE = _bl.CtCode7;
                    _item7.C_GOODS_NAME = _bl.CtName7;
                    _item7.C_PRICE = _bl.CtValue7;
                    if (_checkPhieu(_bl.CtCode7)) _item7.C_NUMBER = _bl.CtValue7;
                    else _item7.C_TOTAL_PAYMENT = _bl.CtValue7;
                    _item7.C_STATUS = "HOAT_DONG";
                    if (vString._getValueToString(_bl.CtName7) != "") _result.Add(_item7);
                    #endregion

                    #region CT8
                    GoodsRelateInvoiceModel _item8 = new GoodsRelateInvoiceModel();
                    _item8.FK_INVOICE = _bl.IdInv;
                    _item8.C_GOODS_CODE = _bl.CtCode8;
                    _item8.C_GOODS_NAME = _bl.CtName8;
                    _item8.C_PRICE = _bl.CtValue8;
                    if (_checkPhieu(_bl.CtCode8)) _item8.C_NUMBER = _bl.CtValue8;
                    else _item8.C_TOTAL_PAYMENT = _bl.CtValue8;
                    _item8.C_STATUS = "HOAT_DONG";
                    if (vString._getValueToString(_bl.CtName8) != "") _result.Add(_item8);
                    #endregion

                    #region CT9
                    GoodsRelateInvoiceModel _item9 = new GoodsRelateInvoiceModel();
                    _item9.FK_INVOICE = _bl.IdInv;
                    _item9.C_GOODS_CODE = _bl.CtCode9;
                    _item9.C_GOODS_NAME = _bl.CtName9;
                    _item9.C_PRICE = _bl.CtValue9;
                    if (_checkPhieu(_bl.CtCode9)) _item9.C_NUMBER = _bl.CtValue9;
                    else _item9.C_TOTAL_PAYMENT = _bl.CtValue9;
                    _item9.C_STATUS = "HOAT_DONG";
                    if (vString._getValueToString(_bl.CtName9) != "") _result.Add(_item9);
                    #endregion

                    #region CT10
                    GoodsRelateInvoiceModel _item10 = new GoodsRelateInvoiceModel();
                    _item10.FK_INVOICE = _bl.IdInv;
                    _item10.C_GOODS_CODE = _bl.CtCode10;
                    _item10.C_GOODS_NAME = _bl.CtName10;
                    _item10.C_PRICE = _bl.CtValue10;
                    if (_checkPhieu(_bl.CtCode10)) _item10.C_NUMBER = _bl.CtValue10;
                    else _item10.C_TOTAL_PAYMENT = _bl.CtValue10;
                    _item10.C_STATUS = "HOAT_DONG";
                    if (vString._getValueToString(_bl.CtName10) != "") _result.Add(_item10);
                    #endregion

                    #region CT11
                    GoodsRelateInvoiceModel _item11 = new GoodsRelateInvoiceModel();
                    _item11.FK_INVOICE = _bl.IdInv;
                    _item11.C_GOODS_CODE = _bl.CtCode11;
                    _item11.C_GOODS_NAME = _bl.CtName11;
                    _item11.C_PRICE = _bl.CtValue11;
                    if (_checkPhieu(_bl.CtCode11)) _item11.C_NUMBER = _bl.CtValue11;
                    else _item11.C_TOTAL_PAYMENT = _bl.CtValue11;
                    _item11.C_STATUS = "HOAT_DONG";
                    if (vString._getValueToString(_bl.CtName11) != "") _result.Add(_item11);
                    #endregion

                    #region CT12
                    GoodsRelateInvoiceModel _item12 = new GoodsRelateInvoiceModel();
                    _item12.FK_INVOICE = _bl.IdInv;
                    _item12.C_GOODS_CODE = _bl.CtCode12;
                    _item12.C_GOODS_NAME = _bl.CtName12;
                    _item12.C_PRICE = _bl.CtValue12;
                    if (_checkPhieu(_bl.CtCode12)) _item12.C_NUMBER = _bl.CtValue12;
                    else _item12.C_TOTAL_PAYMENT = _bl.CtValue12;
                    _item12.C_STATUS = "HOAT_DONG";
                    if (vString._getValueToString(_bl.CtName12) != "") _result.Add(_item12);
                    #endregion

                    #region CT13
                    GoodsRelateInvoiceModel _item13 = new GoodsRelateInvoiceModel();
                    _item13.FK_INVOICE = _bl.IdInv;
                    _item13.C_GOODS_CODE = _bl.CtCode13;
                    _item13.C_GOODS_NAME = _bl.CtName13;
                    _item13.C_PRICE = _bl.CtValue13;
                    if (_checkPhieu(_bl.CtCode13)) _item13.C_NUMBER = _bl.CtValue13;
                    else _item13.C_TOTAL_PAYMENT = _bl.CtValue13;
                    _item13.C_STATUS = "HOAT_DONG";
                    if (vString._getValueToString(_bl.CtName13) != "") _result.Add(_item13);
                    #endregion

                    #region CT14
                    GoodsRelateInvoiceModel _item14 = new GoodsRelateInvoiceModel();
                    _item14.FK_INVOICE = _bl.IdInv;
                    _item14.C_GOODS_CODE = _bl.CtCode14;
                    _item14.C_GOODS_NAME = _bl.CtName14;
                    _item14.C_PRICE = _bl.CtValue14;
                    if (_checkPhieu(_bl.CtCode14)) _item14.C_NUMBER = _bl.CtValue14;
                    else _item14.C_TOTAL_PAYMENT = _bl.CtValue14;
                    _item14.C_STATUS = "HOAT_DONG";
                    if (vString._getValueToString(_bl.CtName14) != "") _result.Add(_item14);
                    #endregion

                    #region CT15
                    GoodsRelateInvoiceModel _item15 = new GoodsRelateInvoiceModel();
                    _item15.FK_INVOICE = _bl.IdInv;
                    _item15.C_GOODS_CODE = _bl.CtCode15;
                    _item15.C_GOODS_NAME = _bl.CtName15;
                    _item15.C_PRICE = _bl.CtValue15;
                    if (_checkPhieu(_bl.CtCode15)) _item15.C_NUMBER = _bl.CtValue15;
                    else _item15.C_TOTAL_PAYMENT = _bl.CtValue15;
                    _item15.C_STATUS = "HOAT_DONG";
                    if (vString._getValueToString(_bl.CtName15) != "") _result.Add(_item15);
                    #endregion

                    #region CT16
                    GoodsRelateInvoiceModel _item16 = new GoodsRelateInvoiceModel();
                    _item16.FK_INVOICE = _bl.IdInv;
                    _item16.C_GOODS_CODE = _bl.CtCode16;
                    _item16.C_GOODS_NAME = _bl.CtName16;
                    _item16.C_PRICE = _bl.CtValue16;
                    if (_checkPhieu(_bl.CtCode16)) _item16.C_NUMBER = _bl.CtValue16;
                    else _item16.C_TOTAL_PAYMENT = _bl.CtValue16;
                    _item16.C_STATUS = "HOAT_DONG";
                    if (vString._getValueToString(_bl.CtName16) != "") _result.Add(_item16);
                    #endregion

                    #region CT17
                    GoodsRelateInvoiceModel _item17 = new GoodsRelateInvoiceModel();
                    _item17.FK_INVOICE = _bl.IdInv;
                    _item17.C_GOODS_CODE = _bl.CtCode17;
                    _item17.C_GOODS_NAME = _bl.CtName17;
                    _item17.C_PRICE = _bl.CtValue17;
                    if (_checkPhieu(_bl.CtCode17)) _item17.C_NUMBER = _bl.CtValue17;
                    else _item17.C_TOTAL_PAYMENT = _bl.CtValue17;
                    _item17.C_STATUS = "HOAT_DONG";
                    if (vString._getValueToString(_bl.CtName17) != "") _result.Add(_item17);
                    #endregion

                    #region CT18
                    GoodsRelateInvoiceModel _item18 = new GoodsRelateInvoiceModel();
                    _item18.FK_INVOICE = _bl.IdInv;
                    _item18.C_GOODS_CODE = _bl.CtCode18;
                    _item18.C_GOODS_NAME = _bl.CtName18;
                    _item18.C_PRICE = _bl.CtValue18;
                    if (_checkPhieu(_bl.CtCode18)) _item18.C_NUMBER = _bl.CtValue18;
                    else _item18.C_TOTAL_PAYMENT = _bl.CtValue18;
                    _item18.C_STATUS = "HOAT_DONG";
                    if (vString._getValueToString(_bl.CtName18) != "") _result.Add(_item18);
                    #endregion

                    #region CT19
                    GoodsRelateInvoiceModel _item19 = new GoodsRelateInvoiceModel();
                    _item19.FK_INVOICE = _bl.IdInv;
                    _item19.C_GOODS_CODE = _bl.CtCode19;
                    _item19.C_GOODS_NAME = _bl.CtName19;
                    _item19.C_PRICE = _bl.CtValue19;
                    if (_checkPhieu(_bl.CtCode19)) _item19.C_NUMBER = _bl.CtValue19;
                    else _item19.C_TOTAL_PAYMENT = _bl.CtValue19;
                    _item19.C_STATUS = "HOAT_DONG";
                    if (vString._getValueToString(_bl.CtName19) != "") _result.Add(_item19);
                    #endregion

                    #region CT20
                    // Last slot. Any slot beyond twenty would need its own properties and block
                    // here.
                    GoodsRelateInvoiceModel _item20 = new GoodsRelateInvoiceModel();
                    _item20.FK_INVOICE = _bl.IdInv;
                    _item20.C_GOODS_CODE = _bl.CtCode20;
                    _item20.C_GOODS_NAME = _bl.CtName20;
                    _item20.C_PRICE = _bl.CtValue20;
                    if (_checkPhieu(_bl.CtCode20)) _item20.C_NUMBER = _bl.CtValue20;
                    else _item20.C_TOTAL_PAYMENT = _bl.CtValue20;
                    _item20.C_STATUS = "HOAT_DONG";
                    if (vString._getValueToString(_bl.CtName20) != "") _result.Add(_item20);
                    #endregion
                }
                return _result;
            }
            catch { return new List<GoodsRelateInvoiceModel>(); }
        }
        /// <summary>
        /// Finds the line item for a single invoice and fee code, matching FK_INVOICE to the
        /// invoice's PK_INVOICE. It returns the first match, or null when there is no match or the
        /// list is null or empty. _obj is only read when the list has items.
        /// </summary>
        public static GoodsRelateInvoiceModel _getSp(InvoiceModel _obj,List<GoodsRelateInvoiceModel> _lstSp,string _code)
        {
            if (_lstSp != null && _lstSp.Count > 0)
            {
                return _lstSp.Where(p => p.FK_INVOICE == _obj.PK_INVOICE && p.C_GOODS_CODE == _code).FirstOrDefault();
            }
            else return null;
        }
        /// <summary>
        /// Totals C_NUMBER for one fee code across every invoice in the list, converting each value
        /// with NumberUtils._attemptConvertDecimal. Example: two CT1 items with 20 and 22 give 42.
        /// A code with no items, or a null or empty list, gives 0.
        /// </summary>
        public static decimal _getNumber(List<GoodsRelateInvoiceModel> _lstSp, string _code)
        {
            decimal _result = 0;
            if (_lstSp != null && _lstSp.Count > 0)
            {
                _result = _lstSp.Where(p => p.C_GOODS_CODE == _code).Sum(p => NumberUtils._attemptConvertDecimal(p.C_NUMBER));
                return _result;
            }
            else return 0;
        }
        /// <summary>
        /// Returns the name of the first item with the given code. A missing code or an empty list
        /// gives "", the missing case by reading an empty model.
        /// </summary>
        public static string _getGoodName(List<GoodsRelateInvoiceModel> _lstSp, string _code)
        {
            string _result = "";
            if (_lstSp != null && _lstSp.Count > 0)
            {
                var _sp = _lstSp.Where(p => p.C_GOODS_CODE == _code).FirstOrDefault();
                if (_sp == null) _sp = new GoodsRelateInvoiceModel();
                return vString._getValueToString(_sp.C_GOODS_NAME);
            }
            else return _result;
        }
        /// <summary>
        /// Counterpart of _getNumber for amounts. It totals C_TOTAL_PAYMENT per code across all
        /// invoices, which _convertToSp fills only for codes other than CT1 and CT2. It returns 0
        /// for a null or empty list.
        /// </summary>
        public static decimal _getTotalPayment(List<GoodsRelateInvoiceModel> _lstSp, string _code)
        {
            decimal _result = 0;
            if (_lstSp != null && _lstSp.Count > 0)
            {
                _result = _lstSp.Where(p => p.C_GOODS_CODE == _code).Sum(p => NumberUtils._attemptConvertDecimal(p.C_TOTAL_PAYMENT));
                return _result;
            }
            else return 0;
        }
        /// <summary>
        /// KIỂM TRA CÓ PHẢI CHỨNG TỪ PHIẾU ĂN HAY KHÔNG
        /// </summary>
        /// <param name="_phieu"></param>
        /// <returns></returns>
        public static bool _checkPhieu(string _phieu)
        {
            // Exact, case-sensitive comparison. Null, "ct1" or any other code returns false.
            if (_phieu == "CT1" || _phieu == "CT2") return true;
            else return false;
        }
        /// <summary>
        /// BÁO CÁO CÁC HỌ SINH KÈM PHIẾU THU
        /// </summary>
        /// <param name="_objSettings"></param>
        /// <param name="_lstInvoice"></param>
        /// <param name="_lop"></param>
        /// <returns></returns>
        public static List<objBienLai> _bcNoHSPhieuThu(objSettings _objSettings, List<InvoiceModel> _lstInvoice, string _lop)
        {
            #region=====Data=====
            List<objBienLai> _result = new List<objBienLai>();
            List<objBienLai> _lstBc = new List<objBienLai>();
            // The culture only affects how SoTienChuaNop is printed. For example, 1500000 becomes
            // "1,500,000" under en-US and "1.500.000" under vi-VN.
            string _specificCulture = _objSettings._oSystemPara.DecimalSymbolComma ? "en-US" : "vi-VN";
            #endregion

            try
            {
                List<CustomerModel> _lstHs = new List<CustomerModel>();
                List<CustomerModel> _lstDoan = new List<CustomerModel>();

                #region=====Lấy danh sách học sinh=====
                // Loads every customer. _lop is a comma-separated list of class codes whose entries
                // are trimmed and whose empty entries are removed, so "1A,, 2B," becomes
                // ["1A","2B"].
                _lstHs = CustomerModel._loadData(_objSettings);
                string[] _arrLop = _lop.Split(',');
                _arrLop = _arrLop.Select(p => p.Trim()).Where(p => p != "").ToArray();
                #endregion

                #region Lấy dữ liệu phiếu thu chi tiết
                // Left join of invoices to customers by customer code. An invoice whose code
                // matches no customer yields a row with empty codes and ThanhTien 0, so it never
                // falls under a requested class. A code shared by several customers yields one row
                // per customer.
                _lstBc = _lstInvoice.GroupJoin(_lstHs,
                                        invoice => invoice.C_CUSTOMER_CODE,
                                        hs => hs.C_CODE,
                                        (invoice, gj) => new { invoice = invoice, gj = gj })
                                       .SelectMany(a => a.gj.DefaultIfEmpty(), (a, subpet) => new objBienLai
                                       {
                                           InvoiceId = subpet != null ? a.invoice.PK_INVOICE : "",
                                           MaLop = subpet != null ? subpet.C_GROUP_CODE : "",
                                           MaHs = subpet != null ? subpet.C_CODE : "",
                                           TenHs = subpet != null ? subpet.C_NAME : "",
                                           ThanhTien = subpet != null ? NumberUtils._attemptConvertDecimal(a.invoice.C_TOTAL_PAYMENT) : 0
                                       })
                                       .ToList();
                // Collapses the rows to one per student code, taking the invoice id, class and
                // name from the student's first row and summing ThanhTien. Example: invoices of
                // 500000 and 300000 for one student give ThanhTien 800000, shown as "800,000"
                // under en-US. All unmatched invoices fall together into the "" group.
                _lstBc = _lstBc.GroupBy(l => l.MaHs)
                        .Select(bil => new objBienLai
                        {
                            InvoiceId = bil.First().InvoiceId,
                            MaLop = bil.First().MaLop,
                            MaHs = bil.Key,
                            TenHs = bil.First().TenHs,
                            ThanhTien = bil.Sum(p => p.ThanhTien),
                            SoTienChuaNop = NumberUtils._attemptConvertDecimal(bil.Sum(p => p.ThanhTien)).ToString("N0", CultureInfo.GetCultureInfo(_specificCulture))
                        })
                        .ToList();
                #endregion

                // Classes are emitted in the order given in _lop. Each class gets a header row
                // whose MaHs and MaLop are the class code and whose TenHs is the code plus "_END",
                // followed by its students. A class with no students gets no header at all.
                for (int i = 0; i < _arrLop.Length; i++)
                {
                    objBienLai _item = new objBienLai();
                    _item.MaHs = vString._getValueToString(_arrLop[i]);
                    _item.TenHs = vString._getValueToString(_arrLop[i]) + "_END";
                    _item.MaLop = vString._getValueToString(_arrLop[i]);
                    // Students are sorted by the last word of their name. OrderBy is stable, so
                    // ties keep their grouped order.
                    var _lstTem = _lstBc.Where(p => p.MaLop == _arrLop[i]).OrderBy(p => p.FirstName).ToList();
                    if (_lstTem != null && _lstTem.Count > 0)
                    {
                        _result.Add(_item);
                        _result.AddRange(_lstTem);
                    }
                }

                // Numbers every row of each class in list order. Because the header row carries
                // the class code in MaLop, it receives 1. Example: class "1A" with three students
                // gives header 1 and students 2, 3, 4. The rows are the same objects held in
                // _result, so setting Stt changes the returned list.
                for (int i = 0; i < _arrLop.Length; i++)
                {
                    int _index = 0;
                    _result.Where(p => p.MaLop == _arrLop[i]).ToList().ForEach(p =>
                    {
                        _index++;
                        p.Stt = _index;
                    });
                }
            }
            catch (Exception ex)
            {
                // On any exception the error is shown through Publib._showError, and the rows
                // added so far are still returned.
                Publib._showError(ex);
            }
            return _result;
        }
        #endregion

        #region =====CLONE=====
        /// <summary>
        /// Shallow copy. Every member here is a string, number or bool, so the copy's fields can be
        /// reassigned without touching the original.
        /// </summary>
        public object Clone()
        {
            return this.MemberwiseClone();
        }
        #endregion
    }
}
