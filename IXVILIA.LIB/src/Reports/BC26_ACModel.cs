/*
 * Builds one report row for each invoice form and symbol, from tax-notified number releases, the
 * invoices issued under them and the suppression records that go with them. _loadData parses the
 * requested period. It drops form types and releases the report leaves out, then loads the
 * category names, the invoices and the suppression records once. For each form type it then splits
 * releases and invoices into those before the period and those inside it, and derives opening,
 * purchased, used, deleted, cancelled and closing ranges. Computed properties turn the stored
 * ranges into counts and display strings. _getQuiThang decides whether release-end dates are
 * rounded to a quarter or a month, and _loadDataOld is a simpler variant of the same calculation.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using IXVILIA.LIB.Model;
using IXVILIA.LIB.Library;
using IXVILIA.LIB.Find;

namespace IXVILIA.LIB.Reports
{
    /// <summary>
    /// Holds one report row. Plain properties are filled by _loadData, and the computed properties
    /// read them back, so the totals and display strings are only meaningful once _loadData has set
    /// the ranges.
    /// </summary>
    public class BC26_ACModel
    {
        public BC26_ACModel()
        {
        }

        /// <summary>
        /// Both bounds are copied onto every row after all rows are built. They hold
        /// DateTime.MinValue or DateTime.MaxValue when the requested date text could not be parsed.
        /// </summary>
        public DateTime TuNgay { get; set; }
        public DateTime DenNgay { get; set; }
        /// <summary>
        /// One-based row number, assigned in list order after the rows are built.
        /// </summary>
        public int Stt { get; set; }
        public string TenLoaiHoaDon { get; set; }
        public string MauHoaDon { get; set; }
        public string KyHieu { get; set; }
        public bool IsEnable { get; set; }
        /// <summary>
        /// Combines the opening stock with the numbers bought during the period into one count, and
        /// returns null instead of 0 so an empty row shows a blank cell. The other totals in
        /// _loadData test this value for null to decide whether to show zeros.
        /// </summary>
        public int? TongSoDauKyPHTrongKy
        {
            get {
                int _Value = 0;
                int _Value1 = 0;
                // A range whose start equals its end, with both greater than zero, is one number;
                // the subtraction below would give 0 for it.
                if (NumberUtils._attemptConvertInt(SoTonDK_TuSo) > 0 && NumberUtils._attemptConvertInt(SoTonDK_DenSo) > 0 && SoTonDK_TuSo == SoTonDK_DenSo)
                {
                    _Value = 1;
                }
                else
                {
                    // Counts an inclusive range. For example, start 31 and end 100 give 69, plus 1
                    // makes 70, while a missing or reversed range stays at or below zero and adds
                    // nothing.
                    _Value = NumberUtils._attemptConvertInt(SoTonDK_DenSo) - NumberUtils._attemptConvertInt(SoTonDK_TuSo);
                    if (_Value > 0)
                    {
                        _Value += 1;
                    }
                }
                // _loadData sets the flag to false when it has already stretched the opening end
                // to the last in-period release. Adding the purchased range then as well would
                // count those numbers twice.
                if(IsTBPHNewChuaXuaHĐ == true)
                {
                    _Value1 = NumberUtils._attemptConvertInt(SoMuaPHTrongKy_DenSo) - NumberUtils._attemptConvertInt(SoMuaPHTrongKy_TuSo);
                    if (_Value1 > 0)
                    {
                        _Value1 += 1;
                    }
                }
                int? _ValueReturn = _Value + _Value1;
                // Opening range 31..100 (70) plus purchased range 101..150 (50) gives 120, and a
                // total of 0 becomes null.
                return (_ValueReturn == 0) ? null : _ValueReturn;
            }
        }


        /// <summary>
        /// First number of the opening range. _loadData sets it to the first earlier release's
        /// start plus the count of invoices issued before the period, and clears it with the end
        /// when the start passes the end.
        /// </summary>
        public int? SoTonDK_TuSo { get; set; }

        /// <summary>
        /// Each _Display property returns the number formatted by InvoiceModel._replaceSoHoaDon
        /// when it converts to a value above zero, and an empty string otherwise, so unset ranges
        /// print blank.
        /// </summary>
        public string SoTonDK_TuSo_Display
        {
            get
            {
                if(NumberUtils._attemptConvertInt(SoTonDK_TuSo) > 0) {
                    return InvoiceModel._replaceSoHoaDon(SoTonDK_TuSo);
                }
                return "";
            }
        }

        public int? SoTonDK_DenSo { get; set; }

        public string SoTonDK_DenSo_Display
        {
            get
            {
                if (NumberUtils._attemptConvertInt(SoTonDK_DenSo) > 0)
                {
                    return InvoiceModel._replaceSoHoaDon(SoTonDK_DenSo);
                }
                return "";
            }
        }

        public int? SoMuaPHTrongKy_TuSo { get; set; }

        public string SoMuaPHTrongKy_TuSo_Display
        {
            get
            {
                if (NumberUtils._attemptConvertInt(SoMuaPHTrongKy_TuSo) > 0)
                {
                    return InvoiceModel._replaceSoHoaDon(SoMuaPHTrongKy_TuSo);
                }
                return "";
            }
        }

        public int? SoMuaPHTrongKy_DenSo { get; set; }

        public string SoMuaPHTrongKy_DenSo_Display
        {
            get
            {
                if (NumberUtils._attemptConvertInt(SoMuaPHTrongKy_DenSo) > 0)
                {
                    return InvoiceModel._replaceSoHoaDon(SoMuaPHTrongKy_DenSo);
                }
                return "";
            }
        }

        public int? TongSoSuDungXoaBoMatHuy_TuSo { get; set; }

        public string TongSoSuDungXoaBoMatHuy_TuSo_Display
        {
            get
            {
                if (NumberUtils._attemptConvertInt(TongSoSuDungXoaBoMatHuy_TuSo) > 0)
                {
                    return InvoiceModel._replaceSoHoaDon(TongSoSuDungXoaBoMatHuy_TuSo);
                }
                return "";
            }
        }

        public int? TongSoSuDungXoaBoMatHuy_DenSo { get; set; }

        public string TongSoSuDungXoaBoMatHuy_DenSo_Display
        {
            get
            {
                if (NumberUtils._attemptConvertInt(TongSoSuDungXoaBoMatHuy_DenSo) > 0)
                {
                    return InvoiceModel._replaceSoHoaDon(TongSoSuDungXoaBoMatHuy_DenSo);
                }
                return "";
            }
        }

        public int? TongSoSuDungXoaBoMatHuy_Cong { get; set; }

        /// <summary>
        /// Rebuilds the used-plus-deleted-plus-lost-plus-cancelled total from its four parts
        /// instead of returning TongSoSuDungXoaBoMatHuy_Cong, and maps 0 to null. When all four
        /// parts are set, TongSoSuDung is Cong minus the other three, so the sum equals Cong again.
        /// </summary>
        public int? TongSoSuDungXoaBoMatHuy_Cong_Display
        {
            get
            {
                int _Value = NumberUtils._attemptConvertInt(TongSoSuDung) + NumberUtils._attemptConvertInt(TongSoXoaBo_SoLuong) + NumberUtils._attemptConvertInt(TongSoMat_SoLuong) + NumberUtils._attemptConvertInt(TongSoHuy_SoLuong);
                int? _ValueReturn = _Value;
                return (_ValueReturn == 0) ? null : _ValueReturn;
            }
        }

        /// <summary>
        /// Set twice by _loadData: first from converted values, then overwritten by nullable
        /// arithmetic at the end, so it becomes null when any of the four inputs is null.
        /// </summary>
        public int? TongSoSuDung { get; set; }

        public int? TongSoXoaBo_SoLuong { get; set; }

        /// <summary>
        /// Semicolon-separated formatted numbers of the in-period invoices with a deleted or
        /// replaced status, in ascending order.
        /// </summary>
        public string TongSoXoaBo_So { get; set; }

        public int? TongSoMat_SoLuong { get; set; }

        public string TongSoMat_So { get; set; }

        public int? TongSoHuy_SoLuong { get; set; }

        /// <summary>
        /// Comma-separated strip numbers taken from the in-period suppression records.
        /// </summary>
        public string TongSoHuy_So { get; set; }

        /// <summary>
        /// Start of the closing range. It follows the used range's end plus one, or the opening or
        /// purchased start, and may be replaced by the release-totals formula in _loadData.
        /// </summary>
        public int? SoTonCK_TuSo { get; set; }

        public string SoTonCK_TuSo_Display
        {
            get
            {
                if (NumberUtils._attemptConvertInt(SoTonCK_TuSo) > 0)
                {
                    return InvoiceModel._replaceSoHoaDon(SoTonCK_TuSo);
                }
                return "";
            }
        }

        public int? SoTonCK_DenSo { get; set; }

        public string SoTonCK_DenSo_Display
        {
            get
            {
                if (NumberUtils._attemptConvertInt(SoTonCK_DenSo) > 0)
                {
                    return InvoiceModel._replaceSoHoaDon(SoTonCK_DenSo);
                }
                return "";
            }
        }

        /// <summary>
        /// Counts the closing range inclusively, treating a start that converts to 0 as 1.
        /// </summary>
        public int? SoTonCK_SoLuong {
            get {
                // A single-number range with both ends above zero counts as 1.
                if(NumberUtils._attemptConvertInt(SoTonCK_DenSo) > 0 && NumberUtils._attemptConvertInt(SoTonCK_TuSo) > 0 && SoTonCK_DenSo == SoTonCK_TuSo)
                {
                    return 1;
                }
                else
                {
                    // For example, start 121 and end 150 give 29, and start 0 with end 50 gives 50
                    // - 1 = 49; the +1 further down turns these into 30 and 50.
                    int? _ValueReturn = NumberUtils._attemptConvertInt(SoTonCK_DenSo) - ((NumberUtils._attemptConvertInt(SoTonCK_TuSo) == 0) ? 1 : NumberUtils._attemptConvertInt(SoTonCK_TuSo));

                    // A difference of exactly 0 arises when the end is 1 and the start converts to
                    // 0. The row then shows 0 if it has stock at all, and blank otherwise.
                    if(_ValueReturn == 0 && TongSoDauKyPHTrongKy != null)
                    {
                        return 0;
                    }    

                    // A negative difference means the end lies before the start, so no closing
                    // count is shown.
                    if (_ValueReturn <= 0)
                    {
                        return null;
                    }

                    if (_ValueReturn >= 0 && _ValueReturn != 0)
                    {
                        _ValueReturn =  _ValueReturn + 1;
                    }    

                    return _ValueReturn;
                }
            }
        }


        public string MaTinh { get; set; }

        public string TenTinh { get; set; }

        public string MaHuyen { get; set; }

        public string TenHuyen { get; set; }

        public string MaXa { get; set; }

        public string TenXa { get; set; }

        public string DiaChi { get; set; }


        /// <summary>
        /// Public field rather than a property, defaulting to true. It tells TongSoDauKyPHTrongKy
        /// whether to add the in-period purchased range to the opening stock.
        /// </summary>
        public bool IsTBPHNewChuaXuaHĐ = true;

        /// <summary>
        /// Returns one row per form type that has at least one usable release. _lstInvKeepNumber is
        /// replaced with the loaded invoices whose status is GIU_SO or CHO_KY, but only when some
        /// release survives the filters; otherwise the caller's list is left as it was. Any
        /// exception stops processing, is shown, and the rows built so far are returned.
        /// </summary>
        public static List<BC26_ACModel> _loadData(objSettings _objSettings, FindInvoice _find, List<FormReleaseModel> _lstTBPH, List<FormTypeModel> _lstFormType, string[] _arrNhomQuyen, ref List<InvoiceModel> _lstInvKeepNumber)
        {
            List<BC26_ACModel> _lstObjReturn = new List<BC26_ACModel>();
            try
            {
                DateTime _dteCreateFrom = DateTime.MinValue;

                DateTime _dteCreateTo = DateTime.MaxValue;

                string _dateFrom = "";
                string _dateTo = "";

                // Only text exactly 10 characters long is used. Day, month and year are read at
                // offsets 0, 3 and 6, as in dd/MM/yyyy, and the characters at offsets 2 and 5 are
                // not checked. The start is pinned to the first moment of the day and the end to
                // 23:59:59.
                if (vString._getValueToString(_find.TuNgay).Length == 10)
                    _dateFrom = _find.TuNgay.Substring(6, 4) + "-" + _find.TuNgay.Substring(3, 2) + "-" + _find.TuNgay.Substring(0, 2) + " 00:00:00.000";

                if (vString._getValueToString(_find.DenNgay).Length == 10)
                    _dateTo = _find.DenNgay.Substring(6, 4) + "-" + _find.DenNgay.Substring(3, 2) + "-" + _find.DenNgay.Substring(0, 2) + " 23:59:59.000";

                // Text that does not form a valid date leaves the bound open at MinValue or
                // MaxValue, so the period becomes unbounded on that side instead of failing.
                if (_dateFrom.Length > 0)
                    if (!DateTime.TryParseExact(_dateFrom, "yyyy-MM-dd HH:mm:ss.fff", null, System.Globalization.DateTimeStyles.None, out _dteCreateFrom))
                        _dteCreateFrom = DateTime.MinValue;
                if (_dateTo.Length > 0)
                    if (!DateTime.TryParseExact(_dateTo, "yyyy-MM-dd HH:mm:ss.fff", null, System.Globalization.DateTimeStyles.None, out _dteCreateTo))
                        _dteCreateTo = DateTime.MaxValue;

                bool _isQuy = true;

                // Only the ref flag is used here, and the returned label is discarded. The flag
                // decides below whether a suppression date is rounded to its quarter end or its
                // month end.
                BC26_ACModel._getQuiThang(vString._getValueToString(_find.TuNgay), vString._getValueToString(_find.DenNgay), ref _isQuy);

                // Form types with invoice type 08HSPT, or whose C_NUMBER_FORM contains "/000", get
                // no row at all.
                _lstFormType = _lstFormType.Where(p => vString._getValueToString(p.C_INVOICE_TYPE) != "08HSPT" && !p.C_NUMBER_FORM.Contains("/000")).ToList();

                // Keeps releases with tax status DA_TB_THUE that started no later than the period
                // end; releases starting after the period cannot contribute numbers.
                _lstTBPH = _lstTBPH.Where(p => p.C_TAX_AUTHORITIES_STATUS == "DA_TB_THUE" && p.C_START_DATE.Value <= _dteCreateTo).ToList();
                string _strPKRelease = "";
                if (_lstTBPH != null && _lstTBPH.Count > 0)
                {
                    int _index = 0;
                    foreach (FormReleaseModel _item in _lstTBPH)
                    {
                        // Picks releases whose suppressed-up-to count equals the number released,
                        // with the count above zero, meaning every number of the release was
                        // suppressed. Only these are candidates for removal from the report.
                        if (NumberUtils._attemptConvertInt(_item.C_SUPPRESS_TO_NUMBER) > 0 && _item.C_SUPPRESS_TO_NUMBER == _item.C_RELEASE_NUMBER)
                        {
                            // Without a suppression date there is nothing to round, so the release
                            // stays in the report.
                            if (_item.C_SUPPRESS_DATE != null && _item.C_SUPPRESS_DATE.Value > DateTime.MinValue)
                            {
                                DateTime? _date = null;
                                // In quarterly mode the suppression date moves to the last day of
                                // its quarter. For example, month 5 moves to 30 June of the same
                                // year.
                                if (_isQuy == true)
                                {
                                    if (_item.C_SUPPRESS_DATE.Value.Month >= 1 && _item.C_SUPPRESS_DATE.Value.Month <= 3)
                                    {
                                        try
                                        {
                                            // Each branch tries day 31, then 30, 29 and 28. The
                                            // first date the calendar accepts wins, which yields
                                            // the month's last day: 30 for June and September, 31
                                            // for March and December.
                                            _date = new DateTime(_item.C_SUPPRESS_DATE.Value.Year, 3, 31, 0, 0, 0);
                                        } catch
                                        {
                                            try
                                            {
                                                _date = new DateTime(_item.C_SUPPRESS_DATE.Value.Year, 3, 30, 0, 0, 0);
                                            } catch
                                            {
                                                try
                                                {
                                                    _date = new DateTime(_item.C_SUPPRESS_DATE.Value.Year, 3, 29, 0, 0, 0);
                                                } catch
                                                {
                                                    _date = new DateTime(_item.C_SUPPRESS_DATE.Value.Year, 3, 28, 0, 0, 0);
                                                }
                                            }
                                        }
                                        
                                    }
                                    else if (_item.C_SUPPRESS_DATE.Value.Month >= 4 && _item.C_SUPPRESS_DATE.Value.Month <= 6)
                                    {
                                        try
                                        {
                                            // June has no 31st, so this constructor throws and the
                                            // catch below settles on the 30th.
                                            _date = new DateTime(_item.C_SUPPRESS_DATE.Value.Year, 6, 31, 0, 0, 0);
                                        }
                                        catch
                                        {
                                            try
                                            {
                                                _date = new DateTime(_item.C_SUPPRESS_DATE.Value.Year, 6, 30, 0, 0, 0);
                                            }
                                            catch
                                            {
                                                try
                                                {
                                                    _date = new DateTime(_item.C_SUPPRESS_DATE.Value.Year, 6, 29, 0, 0, 0);
                                                }
                                                catch
                                                {
                                                    _date = new DateTime(_item.C_SUPPRESS_DATE.Value.Year, 6, 28, 0, 0, 0);
                                                }
                                            }
                                        }
                                        
                                    }
                                    else if (_item.C_SUPPRESS_DATE.Value.Month >= 7 && _item.C_SUPPRESS_DATE.Value.Month <= 9)
                                    {
                                        try
                                        {
                                            _date = new DateTime(_item.C_SUPPRESS_DATE.Value.Year, 9, 31, 0, 0, 0);
                                        }
                                        catch
                                        {
                                            try
                                            {
                                                _date = new DateTime(_item.C_SUPPRESS_DATE.Value.Year, 9, 30, 0, 0, 0);
                                            }
                                            catch
                                            {
                                                try
                                                {
                                                    _date = new DateTime(_item.C_SUPPRESS_DATE.Value.Year, 9, 29, 0, 0, 0);
                                                }
                                                catch
                                                {
                                                    _date = new DateTime(_item.C_SUPPRESS_DATE.Value.Year, 9, 28, 0, 0, 0);
                                                }
                                            }
                                        }
                                        
                                    }
                                    else if (_item.C_SUPPRESS_DATE.Value.Month >= 10 && _item.C_SUPPRESS_DATE.Value.Month <= 12)
                                    {
                                        try
                                        {
                                            _date = new DateTime(_item.C_SUPPRESS_DATE.Value.Year, 12, 31, 0, 0, 0);
                                        }
                                        catch
                                        {
                                            try
                                            {
                                                _date = new DateTime(_item.C_SUPPRESS_DATE.Value.Year, 12, 30, 0, 0, 0);
                                            }
                                            catch
                                            {
                                                try
                                                {
                                                    _date = new DateTime(_item.C_SUPPRESS_DATE.Value.Year, 12, 29, 0, 0, 0);
                                                }
                                                catch
                                                {
                                                    _date = new DateTime(_item.C_SUPPRESS_DATE.Value.Year, 12, 28, 0, 0, 0);
                                                }
                                            }
                                        }
                                       
                                    }
                                }
                                else
                                {
                                    // In monthly mode the same fallback finds the last day of the
                                    // suppression month. For February that is the 29th in a leap
                                    // year and the 28th otherwise.
                                    try
                                    {
                                        _date = new DateTime(_item.C_SUPPRESS_DATE.Value.Year, _item.C_SUPPRESS_DATE.Value.Month, 31, 0, 0, 0);
                                    }
                                    catch
                                    {
                                        try
                                        {
                                            _date = new DateTime(_item.C_SUPPRESS_DATE.Value.Year, _item.C_SUPPRESS_DATE.Value.Month, 30, 0, 0, 0);
                                        }
                                        catch
                                        {
                                            try
                                            {
                                                _date = new DateTime(_item.C_SUPPRESS_DATE.Value.Year, _item.C_SUPPRESS_DATE.Value.Month, 29, 0, 0, 0);
                                            }
                                            catch
                                            {
                                                _date = new DateTime(_item.C_SUPPRESS_DATE.Value.Year, _item.C_SUPPRESS_DATE.Value.Month, 28, 0, 0, 0);
                                            }
                                        }
                                    }
                                }
                                
                                // A fully suppressed release is dropped only when its rounded
                                // month or quarter end falls before the period's last day. A
                                // release suppressed in the reported month or quarter stays
                                // visible for that period.
                                if (_date != null && _date.Value < _dteCreateTo.Date)
                                {
                                    _index++;
                                    // Builds a key string like ";12;40;" with a separator on both
                                    // sides of every id, so the Contains test below matches whole
                                    // ids only. ";12;" does not match inside ";112;".
                                    if (_index == 1)
                                        _strPKRelease = ";" + vString._getValueToString(_item.PK_FORM_RELEASE) + ";";
                                    else
                                        _strPKRelease = _strPKRelease + vString._getValueToString(_item.PK_FORM_RELEASE) + ";";
                                }
                                    
                            }

                        }    
                    }
                    // Removes every release whose id was collected above.
                    _lstTBPH = _lstTBPH.Where(p => !_strPKRelease.Contains(";" + p.PK_FORM_RELEASE + ";")).ToList();
                }    
               
                if (_lstTBPH.Count > 0)
                {
                    // Looks up the DM_LOAI_HOA_DON category. If it is missing, an empty category
                    // object is passed on, and the names come from whatever that lookup returns.
                    CategorysTypeModel _LoaiHoaDon = CategorysTypeModel._loadData(_objSettings).Where(p => p.C_CODE == "DM_LOAI_HOA_DON").FirstOrDefault();

                    if (_LoaiHoaDon == null)
                        _LoaiHoaDon = new CategorysTypeModel();

                    // Only HOAT_DONG entries are kept. A form type whose invoice type code has no
                    // active entry gets an empty TenLoaiHoaDon.
                    List<CategorysListModel> _lstLoaiHoaDon = CategorysListModel._loadData(_objSettings, _LoaiHoaDon).Where(p => p.C_STATUS == "HOAT_DONG").ToList();

                    // Loaded once and shared by every form type in the loop below.
                    List<InvoiceModel> _lisHoaDon = InvoiceModel._loadDataBC26(_objSettings, _find).ToList();

                    // Written back through the ref parameter for the caller, independent of the
                    // report rows.
                    _lstInvKeepNumber = _lisHoaDon.Where(p => vString._getValueToString(p.C_STATUS) == "GIU_SO" || vString._getValueToString(p.C_STATUS) == "CHO_KY").ToList();

                    // Invoices are split on C_INVOICE_DATE into those before the period start and
                    // those inside the inclusive period.
                    List<InvoiceModel> _lisHoaDonDauKy = _lisHoaDon.Where(p => p.C_INVOICE_DATE.Value < _dteCreateFrom).ToList();
                    List<InvoiceModel> _lisHoaDonTrongKy = _lisHoaDon.Where(p => p.C_INVOICE_DATE.Value >= _dteCreateFrom && p.C_INVOICE_DATE.Value <= _dteCreateTo).ToList();

                    // Loaded once, newest first. Each form type later picks out its own records by
                    // release id and creation date.
                    List<ProcessSuppressModel> _lstProcessSuppress = ProcessSuppressModel._loadData(_objSettings).OrderByDescending(p => p.C_CREATE_DATE).ToList();

                    int _tmpTuSo = 0;
                    int _tmpDenSo = 0;

                    List<FormTypeModel> _lstFormTypeTmp = new List<FormTypeModel>();

                    foreach (FormTypeModel _itemFormType in _lstFormType)
                    {
                        CategorysListModel _objLoaiHoaDon = _lstLoaiHoaDon.Where(p => p.C_CODE == _itemFormType.C_INVOICE_TYPE).FirstOrDefault();

                        // A release's effective date is C_RELEASE_DATE, or C_CREATE_DATE when no
                        // release date is set. Releases are sorted by C_FROM_NUMBER, so First and
                        // Last below give the lowest start and the highest-starting range.
                        List<FormReleaseModel> _lstTBPHTrongKy = _lstTBPH.Where(p => p.FK_FORM_TYPE == _itemFormType.PK_FORM_TYPE && (p.C_RELEASE_DATE.HasValue ? p.C_RELEASE_DATE.Value : p.C_CREATE_DATE.Value) >= _dteCreateFrom && (p.C_RELEASE_DATE.HasValue ? p.C_RELEASE_DATE.Value : p.C_CREATE_DATE.Value) <= _dteCreateTo)
                            .OrderBy(p => p.C_FROM_NUMBER).ToList();
                        // Releases of this form type effective before the period start give the
                        // opening range.
                        List<FormReleaseModel> _lstTBPHDauKy = _lstTBPH.Where(p => p.FK_FORM_TYPE == _itemFormType.PK_FORM_TYPE && (p.C_RELEASE_DATE.HasValue ? p.C_RELEASE_DATE.Value : p.C_CREATE_DATE.Value) < _dteCreateFrom)
                            .OrderBy(p => p.C_FROM_NUMBER).ToList();
                        // A row is emitted only when the form type has at least one surviving
                        // release, whatever its date.
                        List<FormReleaseModel> _lstTBPHMau = _lstTBPH.Where(p => p.FK_FORM_TYPE == _itemFormType.PK_FORM_TYPE).ToList();
                        if (_lstTBPHMau != null && _lstTBPHMau.Count > 0)
                        {
                            
                            BC26_ACModel _itemReturn = new BC26_ACModel();
                            _itemReturn.TenLoaiHoaDon = _objLoaiHoaDon != null ? _objLoaiHoaDon.C_NAME : "";
                            _itemReturn.MauHoaDon = vString._getValueToString(_itemFormType.C_NUMBER_FORM);
                            _itemReturn.KyHieu = vString._getValueToString(_itemFormType.C_SYMBOL);

                            List<InvoiceModel> _invDauKy = new List<InvoiceModel>();

                            List<InvoiceModel> _invDauKyTmp = new List<InvoiceModel>();

                            bool chkIsSoMoi = true;

                            // When nothing was released in the period, all of the type's releases
                            // stand in, ordered by release date. They still feed the suppression
                            // and closing calculations, but chkIsSoMoi = false keeps the
                            // purchased-in-period range empty.
                            if (_lstTBPHTrongKy.Count == 0)
                            {
                                _lstTBPHTrongKy = _lstTBPH.Where(p => p.FK_FORM_TYPE == _itemFormType.PK_FORM_TYPE).OrderBy(p => p.C_RELEASE_DATE).ToList();
                                chkIsSoMoi = false;
                            }

                            // Takes one sample invoice per distinct FK_FORM_RELEASE among the
                            // in-period invoices, so each release is looked up only once. The
                            // Count() > 0 filter keeps every group.
                            List<InvoiceModel> _lstHoaDon_Distinct_FK_FORM_RELEASE = _lisHoaDonTrongKy
                                .Where(p => vString._getValueToString(p.FK_FORM_RELEASE) != "")
                                .GroupBy(i => i.FK_FORM_RELEASE)
                                .Where(g => g.Count() > 0)
                                .Select(ss => ss.FirstOrDefault())
                                .ToList();

                            if(_lstHoaDon_Distinct_FK_FORM_RELEASE != null && _lstHoaDon_Distinct_FK_FORM_RELEASE.Count > 0)
                            {
                                foreach (InvoiceModel itemTBPH in _lstHoaDon_Distinct_FK_FORM_RELEASE)
                                {
                                    // Collects all in-period invoices of a release that belongs to
                                    // the current form type. Releases of other types, or ids not
                                    // among the surviving releases, add nothing.
                                    FormReleaseModel _objTBPHDTK = _lstTBPH.Where(p => p.PK_FORM_RELEASE == itemTBPH.FK_FORM_RELEASE).FirstOrDefault();
                                    if (_objTBPHDTK != null)
                                    {
                                        List<InvoiceModel> _invDauKyTmp1 = _lisHoaDonTrongKy.Where(p => p.FK_FORM_RELEASE == _objTBPHDTK.PK_FORM_RELEASE && _objTBPHDTK.FK_FORM_TYPE == _itemFormType.PK_FORM_TYPE).ToList();
                                        if (_invDauKyTmp1.Count > 0)
                                            _invDauKyTmp.AddRange(_invDauKyTmp1);
                                    }
                                }
                            }  

                            // Sorted highest number first.
                            _invDauKyTmp = _invDauKyTmp.OrderByDescending(p => p.C_INVOICE_NUMBER).ToList();

                            // Gathers invoices issued before the period under releases that were
                            // also effective before it. Their count advances the opening start.
                            foreach (FormReleaseModel itemTBPH in _lstTBPHDauKy)
                            {
                                List<InvoiceModel> _invDauKy_Tmp = _lisHoaDonDauKy.Where(p => p.FK_FORM_RELEASE == itemTBPH.PK_FORM_RELEASE).ToList();
                                if (_invDauKy_Tmp.Count > 0)
                                    _invDauKy.AddRange(_invDauKy_Tmp);
                            }


                            _invDauKy = _invDauKy.OrderByDescending(p => p.C_INVOICE_NUMBER).ToList();

                            // With no earlier release the opening range stays empty and the flag
                            // stays true, so TongSoDauKyPHTrongKy counts only the purchased range.
                            if (_lstTBPHDauKy.Count > 0)
                            {
                                // The opening start skips as many numbers as were issued before
                                // the period. For example, a release starting at 1 with 30 earlier
                                // invoices opens at 31. This assumes earlier invoices used
                                // consecutive numbers from the first release's start.
                                if (_invDauKy != null && _invDauKy.Count > 0)
                                    _itemReturn.SoTonDK_TuSo = _lstTBPHDauKy.FirstOrDefault().C_FROM_NUMBER + _invDauKy.Count;
                                else
                                    _itemReturn.SoTonDK_TuSo = _lstTBPHDauKy.FirstOrDefault().C_FROM_NUMBER;

                                // The end comes from the earlier release with the highest
                                // C_FROM_NUMBER.
                                _itemReturn.SoTonDK_DenSo = _lstTBPHDauKy.LastOrDefault().C_TO_NUMBER;

                                // Once in-period invoices exist, the opening range is extended to
                                // the end of the last in-period release. The flag is then cleared
                                // so the purchased range is not added a second time.
                                if (_invDauKyTmp.Count > 0)
                                {
                                    _itemReturn.SoTonDK_DenSo = _lstTBPHTrongKy.LastOrDefault().C_TO_NUMBER;
                                    _itemReturn.IsTBPHNewChuaXuaHĐ = false;
                                }
                                else
                                {
                                    _itemReturn.IsTBPHNewChuaXuaHĐ = true;
                                }

                            }else
                            {
                                _itemReturn.IsTBPHNewChuaXuaHĐ = true;
                            }    

                            // The purchased range spans the lowest start to the end of the
                            // highest-starting release issued in the period.
                            if (_lstTBPHTrongKy != null && _lstTBPHTrongKy.Count > 0 && chkIsSoMoi)
                            {
                                _itemReturn.SoMuaPHTrongKy_TuSo = _lstTBPHTrongKy.FirstOrDefault().C_FROM_NUMBER;
                                _itemReturn.SoMuaPHTrongKy_DenSo = _lstTBPHTrongKy.LastOrDefault().C_TO_NUMBER;
                            }

                            // With in-period invoices, the used block runs from the lowest to the
                            // highest invoice number, plus the numbers suppressed in the period.
                            if (_invDauKyTmp.Count > 0)
                            {
                                // The suppression bounds come only from releases whose
                                // C_SUPPRESS_DATE falls within the period's calendar days. The
                                // lower bound takes Min and the upper bound takes Max, so the
                                // upper bound is the largest C_SUPPRESS_TO_NUMBER among them.
                                int _tmpTuSo1 = NumberUtils._attemptConvertInt(_lstTBPHTrongKy.Where(p => p.C_SUPPRESS_DATE != null && p.C_SUPPRESS_DATE.Value >= _dteCreateFrom.Date && p.C_SUPPRESS_DATE.Value <= _dteCreateTo.Date).Min(x => x.C_SUPPRESS_FROM_NUMBER));
                                int _tmpDenSo1 = NumberUtils._attemptConvertInt(_lstTBPHTrongKy.Where(p => p.C_SUPPRESS_DATE != null && p.C_SUPPRESS_DATE.Value >= _dteCreateFrom.Date && p.C_SUPPRESS_DATE.Value <= _dteCreateTo.Date).Max(x => x.C_SUPPRESS_TO_NUMBER));
                                _tmpTuSo = NumberUtils._attemptConvertInt(_invDauKyTmp.Min(x => x.C_INVOICE_NUMBER));
                                _tmpDenSo = NumberUtils._attemptConvertInt(_invDauKyTmp.Max(x => x.C_INVOICE_NUMBER));
                                // Total count of numbers suppressed in the period across those
                                // releases.
                                int _tmpHanhDong = _lstTBPHTrongKy.Where(p => p.C_SUPPRESS_DATE != null && p.C_SUPPRESS_DATE.Value >= _dteCreateFrom.Date && p.C_SUPPRESS_DATE.Value <= _dteCreateTo.Date).Sum(p => NumberUtils._attemptConvertInt(p.C_SUPPRESS_NUMBER));
                                // For example, invoices 31..45 with 5 suppressed numbers give (45
                                // - 31) + 5 + 1 = 20.
                                _itemReturn.TongSoSuDungXoaBoMatHuy_Cong = (_tmpDenSo - _tmpTuSo) + _tmpHanhDong + 1;

                                // The start is the smaller of the suppression start and the lowest
                                // invoice number. The suppression start counts only when it
                                // converts to a value above zero.
                                if (_tmpTuSo1 > 0)
                                {
                                    if (_tmpTuSo1 < _tmpTuSo)
                                        _itemReturn.TongSoSuDungXoaBoMatHuy_TuSo = _tmpTuSo1;
                                    else
                                        _itemReturn.TongSoSuDungXoaBoMatHuy_TuSo = _tmpTuSo;
                                }   
                                else
                                {
                                    _itemReturn.TongSoSuDungXoaBoMatHuy_TuSo = _tmpTuSo;
                                }
                                    
                                // The end is the larger of the suppression bound and the highest
                                // invoice number.
                                if (_tmpDenSo1 > _tmpDenSo)
                                    _itemReturn.TongSoSuDungXoaBoMatHuy_DenSo = _tmpDenSo1;
                                else
                                    _itemReturn.TongSoSuDungXoaBoMatHuy_DenSo = _tmpDenSo;
                            }
                            else
                            {
                                // With no in-period invoices, only suppressions within the period
                                // count toward the used block, and its range is the suppression
                                // range.
                                int _tmpTuSo1 = NumberUtils._attemptConvertInt(_lstTBPHTrongKy.Where(p => p.C_SUPPRESS_DATE != null && p.C_SUPPRESS_DATE.Value >= _dteCreateFrom.Date && p.C_SUPPRESS_DATE.Value <= _dteCreateTo.Date).Min(x => x.C_SUPPRESS_FROM_NUMBER));
                                int _tmpDenSo1 = NumberUtils._attemptConvertInt(_lstTBPHTrongKy.Where(p => p.C_SUPPRESS_DATE != null && p.C_SUPPRESS_DATE.Value >= _dteCreateFrom.Date && p.C_SUPPRESS_DATE.Value <= _dteCreateTo.Date).Max(x => x.C_SUPPRESS_TO_NUMBER));
                                int _tmpHanhDong = _lstTBPHTrongKy.Where(p => p.C_SUPPRESS_DATE != null && p.C_SUPPRESS_DATE.Value >= _dteCreateFrom.Date && p.C_SUPPRESS_DATE.Value <= _dteCreateTo.Date).Sum(p => NumberUtils._attemptConvertInt(p.C_SUPPRESS_NUMBER));
                                _itemReturn.TongSoSuDungXoaBoMatHuy_Cong = _tmpHanhDong;
                                _itemReturn.TongSoSuDungXoaBoMatHuy_TuSo = _tmpTuSo1;
                                _itemReturn.TongSoSuDungXoaBoMatHuy_DenSo = _tmpDenSo1;
                            }   

                            // In-period invoices with status HD_XOA or HD_BI_THAY_THE count as
                            // deleted.
                            List<InvoiceModel> _lstHoaDonXoaBoMatHuy = _invDauKyTmp.Where(p => p.C_PROCESS_INVOICE_STATUS == "HD_XOA" || p.C_PROCESS_INVOICE_STATUS == "HD_BI_THAY_THE").ToList();

                            // The date test uses C_INVOICE_DATE, falling back to C_CREATE_DATE,
                            // with the same inclusive period bounds.
                            _lstHoaDonXoaBoMatHuy = _lstHoaDonXoaBoMatHuy.Where(p => (p.C_INVOICE_DATE != null ? p.C_INVOICE_DATE.Value : p.C_CREATE_DATE.Value) >= _dteCreateFrom && (p.C_INVOICE_DATE!=null?p.C_INVOICE_DATE.Value: p.C_CREATE_DATE.Value) <= _dteCreateTo).ToList();

                            _lstHoaDonXoaBoMatHuy = _lstHoaDonXoaBoMatHuy.OrderBy(p => p.C_INVOICE_NUMBER).ToList();

                            if (_lstHoaDonXoaBoMatHuy.Count > 0)
                            {
                                _itemReturn.TongSoXoaBo_SoLuong = _lstHoaDonXoaBoMatHuy.Count();
                                // The outer Join over a one-element array returns the inner string
                                // unchanged, so the list is the formatted numbers separated by
                                // semicolons.
                                _itemReturn.TongSoXoaBo_So = string.Join(",", new string[]
                                        {
                                        string.Join (";", _lstHoaDonXoaBoMatHuy.Select(p =>  InvoiceModel._replaceSoHoaDon(p.C_INVOICE_NUMBER)).ToArray())
                                    });
                            }

                            List<ProcessSuppressModel> _lstProcessSuppress_new = new List<ProcessSuppressModel>();

                            foreach (FormReleaseModel itemTBPH in _lstTBPHTrongKy)
                            {
                                // Suppression records count only when their creation day falls
                                // inside the period's days and they belong to a release in the
                                // in-period set, including the fallback set.
                                List<ProcessSuppressModel> _invprocessSuppress = _lstProcessSuppress.Where(p => p.FK_FORM_RELEASE == itemTBPH.PK_FORM_RELEASE && p.C_CREATE_DATE.Date >= _dteCreateFrom.Date && p.C_CREATE_DATE.Date <= _dteCreateTo.Date).ToList();
                                if (_invprocessSuppress.Count > 0)
                                    _lstProcessSuppress_new.AddRange(_invprocessSuppress);
                            }

                            if (_lstProcessSuppress_new.Count > 0)
                            {
                                // Each record may hold several values separated by semicolons. All
                                // records are joined and split again, so the values from every
                                // record form one flat list.
                                string[] tmpSplit_BanHanhSoatXet_TuSo = string.Join(";", _lstProcessSuppress_new.Select(p => p.C_STRIP_NUMBER).ToArray()).Split(';');
                                string[] tmpSplit_BanHanhSoatXet_DenSo = string.Join(";", _lstProcessSuppress_new.Select(p => p.C_SUPPRESS_NUMBER).ToArray()).Split(';');

                                // Blank entries are dropped and repeated values counted once, so
                                // the same number listed by two records is not double counted.
                                tmpSplit_BanHanhSoatXet_TuSo = tmpSplit_BanHanhSoatXet_TuSo.Where(p => vString._getValueToString(p) != "").Distinct().ToArray();
                                tmpSplit_BanHanhSoatXet_DenSo = tmpSplit_BanHanhSoatXet_DenSo.Where(p => vString._getValueToString(p) != "").Distinct().ToArray();

                                // Every distinct suppression value must be an integer. Any other
                                // text makes int.Parse throw, which ends the whole method through
                                // the catch below.
                                int[] intArray = Array.ConvertAll(tmpSplit_BanHanhSoatXet_DenSo, s => int.Parse(s));

                                intArray = intArray.OrderBy(i => i).ToArray();

                                // The cancelled count is the number of distinct suppression
                                // values, while the listed numbers are the distinct strip numbers.
                                _itemReturn.TongSoHuy_SoLuong = tmpSplit_BanHanhSoatXet_DenSo.Length;
                                _itemReturn.TongSoHuy_So = string.Join(",", tmpSplit_BanHanhSoatXet_TuSo);
                            }

                            // A first value of the used count. The final assignment further down
                            // replaces it.
                            _itemReturn.TongSoSuDung = NumberUtils._attemptConvertInt(_itemReturn.TongSoSuDungXoaBoMatHuy_Cong) - NumberUtils._attemptConvertInt(_itemReturn.TongSoXoaBo_SoLuong) - NumberUtils._attemptConvertInt(_itemReturn.TongSoMat_SoLuong) - NumberUtils._attemptConvertInt(_itemReturn.TongSoHuy_SoLuong);

                            // An opening range whose start passed its end means all its numbers
                            // were consumed, so both ends are cleared. For example, a release
                            // 1..50 with 50 earlier invoices gives start 51 and end 50.
                            if(_itemReturn.SoTonDK_TuSo != null && _itemReturn.SoTonDK_DenSo != null && _itemReturn.SoTonDK_TuSo.Value > _itemReturn.SoTonDK_DenSo.Value)
                            {
                                _itemReturn.SoTonDK_TuSo = null;
                                _itemReturn.SoTonDK_DenSo = null;
                            }    

                            if(_itemReturn.TongSoSuDungXoaBoMatHuy_TuSo != null && _itemReturn.TongSoSuDungXoaBoMatHuy_DenSo != null && _itemReturn.TongSoSuDungXoaBoMatHuy_TuSo.Value > _itemReturn.TongSoSuDungXoaBoMatHuy_DenSo.Value)
                            {
                                _itemReturn.TongSoSuDungXoaBoMatHuy_TuSo = null;
                                _itemReturn.TongSoSuDungXoaBoMatHuy_DenSo = null;
                            }    

                            // The closing end is the end of the highest-starting in-period or
                            // fallback release. A value that converts to 0 becomes null.
                            if (_lstTBPHTrongKy != null && _lstTBPHTrongKy.Count > 0)
                            {
                                _itemReturn.SoTonCK_DenSo = NumberUtils._attemptConvertInt(_lstTBPHTrongKy.LastOrDefault().C_TO_NUMBER) != 0 ? _lstTBPHTrongKy.LastOrDefault().C_TO_NUMBER : (int?)null;
                            }
                            else
                            {
                                _itemReturn.SoTonCK_DenSo = _itemReturn.SoTonDK_DenSo;
                            }

                            // The closing start follows the used block when something was used.
                            // Otherwise it is the opening start, or the purchased start when there
                            // is no opening range.
                            _itemReturn.SoTonCK_TuSo = NumberUtils._attemptConvertInt(_itemReturn.TongSoSuDungXoaBoMatHuy_Cong) > 0 ? _itemReturn.TongSoSuDungXoaBoMatHuy_DenSo + 1 : _itemReturn.SoTonDK_TuSo.HasValue ? _itemReturn.SoTonDK_TuSo : _itemReturn.SoMuaPHTrongKy_TuSo;

                            // Nullable comparison is false when either side is null, so only a
                            // real start-past-end pair is cleared here.
                            if (_itemReturn.SoTonCK_TuSo > _itemReturn.SoTonCK_DenSo)
                            {
                                _itemReturn.SoTonCK_TuSo = null;
                                _itemReturn.SoTonCK_DenSo = null;
                            }

                            // A closing end without a start is meaningless, so it is cleared too.
                            if (_itemReturn.SoTonCK_TuSo == null)
                            {
                                _itemReturn.SoTonCK_DenSo = null;
                            }

                            // When some release had numbers suppressed in the period, the closing
                            // range is recomputed from release totals and replaces the values set
                            // above.
                            if (_lstTBPHTrongKy != null && _lstTBPHTrongKy.Count > 0)
                            {
                                FormReleaseModel _objTBPH = _lstTBPHTrongKy.Where(p => p.C_SUPPRESS_DATE != null && p.C_SUPPRESS_DATE.Value >= _dteCreateFrom.Date && p.C_SUPPRESS_DATE.Value <= _dteCreateTo.Date && NumberUtils._attemptConvertInt(p.C_SUPPRESS_NUMBER) > 0).FirstOrDefault();
                                if(_objTBPH != null)
                                {
                                    // These sums cover every release in the in-period set, not
                                    // only those suppressed in the period.
                                    int _tongSuDung = _lstTBPHTrongKy.Sum(p => NumberUtils._attemptConvertInt(p.C_SUPPRESS_NUMBER));
                                    int _tongSoLuongPHMua = _lstTBPHTrongKy.Sum(p => NumberUtils._attemptConvertInt(p.C_RELEASE_NUMBER));
                                    int _tongSoLuongPHDaSuDung = _lstTBPHTrongKy.Sum(p => NumberUtils._attemptConvertInt(p.C_NUMBER_INVOICE_USED));
                                    // When released minus suppressed minus used is 0, no numbers
                                    // remain, so no closing range is shown.
                                    if (_tongSoLuongPHMua - _tongSuDung - _tongSoLuongPHDaSuDung == 0)
                                    {
                                        _itemReturn.SoTonCK_TuSo = null;
                                        _itemReturn.SoTonCK_DenSo = null;
                                    }    
                                    else
                                    {
                                        // This simplifies to suppressed + used + 1. For example,
                                        // 100 released, 10 suppressed and 40 used leave 50, so the
                                        // range starts at 51 and ends at the last release's end.
                                        // This treats numbering as starting at 1.
                                        _itemReturn.SoTonCK_TuSo = _tongSoLuongPHMua - (_tongSoLuongPHMua - _tongSuDung - _tongSoLuongPHDaSuDung) + 1;                                     
                                        _itemReturn.SoTonCK_DenSo = NumberUtils._attemptConvertInt(_lstTBPHTrongKy.LastOrDefault().C_TO_NUMBER) != 0 ? _lstTBPHTrongKy.LastOrDefault().C_TO_NUMBER : (int?)null;
                                    }    
                                }    

                            }

                            // A row that has any stock shows 0 instead of blank in its empty total
                            // columns. A row without stock keeps them null.
                            if(_itemReturn.TongSoSuDungXoaBoMatHuy_Cong == null && _itemReturn.TongSoDauKyPHTrongKy != null)
                                _itemReturn.TongSoSuDungXoaBoMatHuy_Cong = 0;

                            if (_itemReturn.TongSoSuDung == null && _itemReturn.TongSoDauKyPHTrongKy != null)
                                _itemReturn.TongSoSuDung = 0;
                            else
                            {
                                // A used count of 0 on a row without stock is blanked.
                                if(_itemReturn.TongSoSuDung == 0 && _itemReturn.TongSoDauKyPHTrongKy == null)
                                {
                                    _itemReturn.TongSoSuDung = null;
                                }    
                            }    

                            if (_itemReturn.TongSoXoaBo_SoLuong == null && _itemReturn.TongSoDauKyPHTrongKy != null)
                                _itemReturn.TongSoXoaBo_SoLuong = 0;

                            if (_itemReturn.TongSoMat_SoLuong == null && _itemReturn.TongSoDauKyPHTrongKy != null)
                                _itemReturn.TongSoMat_SoLuong = 0;

                            if (_itemReturn.TongSoHuy_SoLuong == null && _itemReturn.TongSoDauKyPHTrongKy != null)
                                _itemReturn.TongSoHuy_SoLuong = 0;

                            // Nullable arithmetic yields null when any of the four operands is
                            // null, and this value replaces both earlier assignments. On a row
                            // with stock but no used block it gives 0, since Cong, deleted, lost
                            // and cancelled have all been set to 0 above.
                            _itemReturn.TongSoSuDung = _itemReturn.TongSoSuDungXoaBoMatHuy_Cong - _itemReturn.TongSoXoaBo_SoLuong -
                                    _itemReturn.TongSoMat_SoLuong - _itemReturn.TongSoHuy_SoLuong;


                            _lstObjReturn.Add(_itemReturn);
                        }

                    }

                    // Rows keep the order of _lstFormType, and each gets the period bounds and a
                    // one-based number.
                    int _index = 0;
                    (from item in _lstObjReturn
                     select item).ToList().ForEach(p =>
                     {
                         p.TuNgay = _dteCreateFrom;
                         p.DenNgay = _dteCreateTo;
                         p.Stt = ++_index;
                     });
                }
            }
            catch (Exception ex)
            {
                // The error is shown, and the caller gets the rows built before the failure.
                Publib._showError(ex);
            }

            return _lstObjReturn;
        }

        /// <summary>
        /// Returns a label "q/yyyy" when the two dates are more than one month apart, and "m/yyyy"
        /// otherwise, and reports which one through isQuy. From month 4 to month 6 the difference
        /// is 2, giving "2/yyyy" and true. From month 4 to 5 the difference is 1, giving "4/yyyy"
        /// and false. Only the month numbers are compared, so a range ending in an earlier month of
        /// a later year gives a negative difference and falls into the monthly branch.
        /// </summary>
        public static string _getQuiThang(string _TuNgay, string _DenNgay, ref bool isQuy)
        {
            string _quyThang = "";

            DateTime _dteTuNgay = vDateTime._convertToDataTime(_TuNgay);

            if (vDateTime._convertToDataTime(_DenNgay).Month - _dteTuNgay.Month > 1)
            {
                if (_dteTuNgay.Month == 1 || _dteTuNgay.Month == 2 || _dteTuNgay.Month == 3)
                    _quyThang = "1";

                if (_dteTuNgay.Month == 4 || _dteTuNgay.Month == 5 || _dteTuNgay.Month == 6)
                    _quyThang = "2";

                if (_dteTuNgay.Month == 7 || _dteTuNgay.Month == 8 || _dteTuNgay.Month == 9)
                    _quyThang = "3";

                if (_dteTuNgay.Month == 10 || _dteTuNgay.Month == 11 || _dteTuNgay.Month == 12)
                    _quyThang = "4";

                isQuy = true;
            }
            else
            {
                _quyThang = _dteTuNgay.Month.ToString();
                isQuy = false;
            }

            // The year always comes from the start date.
            return _quyThang + "/" + _dteTuNgay.Year;
        }

        /// <summary>
        /// Computes the same row shape from fewer inputs. Releases are filtered only by type 08HSPT
        /// and tax status DA_TB_THUE, and a row is emitted only for form types with a release
        /// effective in the period. It does not touch the flag or the kept-number list. Suppression
        /// records are taken regardless of date, and ranges are neither validated nor cleared.
        /// Exceptions end processing and are shown, and the rows built so far are returned.
        /// </summary>
        public static List<BC26_ACModel> _loadDataOld(objSettings _objSettings, FindInvoice _find, List<FormReleaseModel> _lstTBPH, List<FormTypeModel> _lstFormType, string[] _arrNhomQuyen)
        {
            List<BC26_ACModel> _lstObjReturn = new List<BC26_ACModel>();

            try
            {
                _lstFormType = _lstFormType.Where(p => vString._getValueToString(p.C_INVOICE_TYPE) != "08HSPT").ToList();

                _lstTBPH = _lstTBPH.Where(p => p.C_TAX_AUTHORITIES_STATUS == "DA_TB_THUE").ToList();

                if (_lstTBPH.Count > 0)
                {
                    CategorysTypeModel _LoaiHoaDon = CategorysTypeModel._loadData(_objSettings).Where(p => p.C_CODE == "DM_LOAI_HOA_DON").FirstOrDefault();

                    if (_LoaiHoaDon == null)
                        _LoaiHoaDon = new CategorysTypeModel();

                    List<CategorysListModel> _lstLoaiHoaDon = CategorysListModel._loadData(_objSettings, _LoaiHoaDon).Where(p => p.C_STATUS == "HOAT_DONG").ToList();

                    DateTime _dteCreateFrom = DateTime.MinValue;

                    DateTime _dteCreateTo = DateTime.MaxValue;

                    string _dateFrom = "";
                    string _dateTo = "";

                    if (vString._getValueToString(_find.TuNgay).Length == 10)
                        _dateFrom = _find.TuNgay.Substring(6, 4) + "-" + _find.TuNgay.Substring(3, 2) + "-" + _find.TuNgay.Substring(0, 2) + " 00:00:00.000";

                    if (vString._getValueToString(_find.DenNgay).Length == 10)
                        _dateTo = _find.DenNgay.Substring(6, 4) + "-" + _find.DenNgay.Substring(3, 2) + "-" + _find.DenNgay.Substring(0, 2) + " 23:59:59.000";

                    if (_dateFrom.Length > 0)
                        if (!DateTime.TryParseExact(_dateFrom, "yyyy-MM-dd HH:mm:ss.fff", null, System.Globalization.DateTimeStyles.None, out _dteCreateFrom))
                            _dteCreateFrom = DateTime.MinValue;
                    if (_dateTo.Length > 0)
                        if (!DateTime.TryParseExact(_dateTo, "yyyy-MM-dd HH:mm:ss.fff", null, System.Globalization.DateTimeStyles.None, out _dteCreateTo))
                            _dteCreateTo = DateTime.MaxValue;

                    // Invoices without a usable C_INVOICE_DATE are left out before the period
                    // split, so the .Value reads below always find a value.
                    List<InvoiceModel> _lisHoaDon = InvoiceModel._loadData(_objSettings).Where(p => p.C_INVOICE_DATE != null && p.C_INVOICE_DATE.Value > DateTime.MinValue).ToList();

                    List<InvoiceModel> _lisHoaDonDauKy = _lisHoaDon.Where(p => p.C_INVOICE_DATE.Value < _dteCreateFrom).ToList();

                    List<InvoiceModel> _lisHoaDonTrongKy = _lisHoaDon.Where(p => p.C_INVOICE_DATE.Value >= _dteCreateFrom && p.C_INVOICE_DATE.Value <= _dteCreateTo).ToList();

                    List<ProcessSuppressModel> _lstProcessSuppress = ProcessSuppressModel._loadData(_objSettings).OrderByDescending(p => p.C_CREATE_DATE).ToList();

                    string _flag = "";

                    int _tuSo = 0;
                    int _denSo = 0;

                    List<FormTypeModel> _lstFormTypeTmp = new List<FormTypeModel>();

                    foreach (FormTypeModel _itemFormType in _lstFormType)
                    {
                        CategorysListModel _objLoaiHoaDon = _lstLoaiHoaDon.Where(p => p.C_CODE == _itemFormType.C_INVOICE_TYPE).FirstOrDefault();

                        // The effective date is compared by day: the lower bound against the start
                        // day, the upper bound against the converted end as returned by
                        // vDateTime._convertToDataTime.
                        List<FormReleaseModel> _lstTBPHTrongKy = _lstTBPH.Where(p => p.FK_FORM_TYPE == _itemFormType.PK_FORM_TYPE && (((p.C_RELEASE_DATE.HasValue ? p.C_RELEASE_DATE.Value.Date : p.C_CREATE_DATE.Value.Date)) >= vDateTime._convertToDataTime(_find.TuNgay).Date && ((p.C_RELEASE_DATE.HasValue ? p.C_RELEASE_DATE.Value.Date : p.C_CREATE_DATE.Value.Date)) <= vDateTime._convertToDataTime(_find.DenNgay)))
                            .ToList();
                        _lstTBPHTrongKy = _lstTBPHTrongKy.OrderBy(p => p.C_RELEASE_DATE).ToList();
                        if (_lstTBPHTrongKy.Count > 0)
                        {
                            BC26_ACModel _itemReturn = new BC26_ACModel();
                            _itemReturn.TenLoaiHoaDon = _objLoaiHoaDon != null ? _objLoaiHoaDon.C_NAME : "";
                            _itemReturn.MauHoaDon = vString._getValueToString(_itemFormType.C_NUMBER_FORM);
                            _itemReturn.KyHieu = vString._getValueToString(_itemFormType.C_SYMBOL);

                            List<InvoiceModel> _invDauKy = new List<InvoiceModel>();

                            List<InvoiceModel> _invDauKyTmp = new List<InvoiceModel>();

                            // Collects the invoices issued before the period under the in-period
                            // releases, keeping only numbers that convert above zero.
                            foreach (FormReleaseModel itemTBPH in _lstTBPHTrongKy)
                            {
                                List<InvoiceModel> _invDauKyTmp1 = _lisHoaDonDauKy.Where(p => p.FK_FORM_RELEASE == itemTBPH.PK_FORM_RELEASE && NumberUtils._attemptConvertInt(p.C_INVOICE_NUMBER) > 0).ToList();

                                if (_invDauKyTmp1.Count > 0)
                                    _invDauKy.AddRange(_invDauKyTmp1);
                            }

                            _invDauKy = _invDauKy.OrderByDescending(p => p.C_INVOICE_NUMBER).ToList();

                            foreach (FormReleaseModel itemTBPH in _lstTBPHTrongKy)
                            {
                                List<InvoiceModel> _invDauKyTmp2 = _lisHoaDonTrongKy.Where(p => p.FK_FORM_RELEASE == itemTBPH.PK_FORM_RELEASE 
                                    && NumberUtils._attemptConvertInt(p.C_INVOICE_NUMBER) > 0).ToList();

                                if (_invDauKyTmp2.Count > 0)
                                    _invDauKyTmp.AddRange(_invDauKyTmp2);
                            }
                            _invDauKyTmp = _invDauKyTmp.OrderByDescending(p => p.C_INVOICE_NUMBER).ToList();

                            // The opening start comes from InvoiceModel._getInvoiceNumber for the
                            // highest earlier invoice, and the end from the last in-period
                            // release. _flag is shared by reference across all calls in the loop.
                            if (_invDauKy.Count > 0)
                            {
                                _itemReturn.SoTonDK_TuSo = InvoiceModel._getInvoiceNumber(_objSettings, _invDauKy.FirstOrDefault(), ref _flag);
                                _itemReturn.SoTonDK_DenSo = _lstTBPHTrongKy.LastOrDefault().C_TO_NUMBER;
                            }

                            // The purchased range is always filled here, because rows exist only
                            // when in-period releases exist.
                            _itemReturn.SoMuaPHTrongKy_TuSo = _lstTBPHTrongKy.FirstOrDefault().C_FROM_NUMBER;
                            _itemReturn.SoMuaPHTrongKy_DenSo = _lstTBPHTrongKy.LastOrDefault().C_TO_NUMBER;

                            if (_invDauKyTmp.Count > 0)
                            {
                                _tuSo = NumberUtils._attemptConvertInt(_invDauKyTmp.Min(x => x.C_INVOICE_NUMBER));
                                // The used block runs from the lowest in-period invoice number to
                                // one less than the value _getInvoiceNumber gives for the highest.
                                // Its count is the inclusive difference, so 31 to 45 gives 15.
                                _denSo = InvoiceModel._getInvoiceNumber(_objSettings, _invDauKyTmp.FirstOrDefault(), ref _flag) - 1;
                                _itemReturn.TongSoSuDungXoaBoMatHuy_Cong = (_denSo - _tuSo) + 1;
                                _itemReturn.TongSoSuDungXoaBoMatHuy_TuSo = _tuSo;
                                _itemReturn.TongSoSuDungXoaBoMatHuy_DenSo = _denSo;
                            }
                            // Unlike _loadData, this test applies no date filter and lists the raw
                            // invoice numbers.
                            List<InvoiceModel> _lstHoaDonXoaBoMatHuy = _invDauKyTmp.Where(p => p.C_PROCESS_INVOICE_STATUS == "HD_XOA" || p.C_PROCESS_INVOICE_STATUS == "HD_BI_THAY_THE").ToList();
                            if (_lstHoaDonXoaBoMatHuy.Count > 0)
                            {
                                _itemReturn.TongSoXoaBo_SoLuong = _lstHoaDonXoaBoMatHuy.Count();
                                _itemReturn.TongSoXoaBo_So = string.Join(",", new string[]
                                        {
                                        string.Join (";", _lstHoaDonXoaBoMatHuy.Select(p => p.C_INVOICE_NUMBER).ToArray())
                                    });
                            }

                            List<ProcessSuppressModel> _lstProcessSuppress_new = new List<ProcessSuppressModel>();

                            foreach (FormReleaseModel itemTBPH in _lstTBPHTrongKy)
                            {
                                // Every suppression record of these releases counts, whatever its
                                // creation date.
                                List<ProcessSuppressModel> _invprocessSuppress = _lstProcessSuppress.Where(p => p.FK_FORM_RELEASE == itemTBPH.PK_FORM_RELEASE).ToList();
                                if (_invprocessSuppress.Count > 0)
                                    _lstProcessSuppress_new.AddRange(_invprocessSuppress);
                            }
                            if (_lstProcessSuppress_new.Count > 0)
                            {
                                string[] tmpSplit_BanHanhSoatXet_TuSo = string.Join(";", _lstProcessSuppress_new.Select(p => p.C_STRIP_NUMBER).ToArray()).Split(';');
                                string[] tmpSplit_BanHanhSoatXet_DenSo = string.Join(";", _lstProcessSuppress_new.Select(p => p.C_SUPPRESS_NUMBER).ToArray()).Split(';');

                                tmpSplit_BanHanhSoatXet_TuSo = tmpSplit_BanHanhSoatXet_TuSo.Where(p => vString._getValueToString(p) != "").Distinct().ToArray();
                                tmpSplit_BanHanhSoatXet_DenSo = tmpSplit_BanHanhSoatXet_DenSo.Where(p => vString._getValueToString(p) != "").Distinct().ToArray();

                                int[] intArray = Array.ConvertAll(tmpSplit_BanHanhSoatXet_DenSo, s => int.Parse(s));

                                intArray = intArray.OrderBy(i => i).ToArray();

                                _itemReturn.TongSoHuy_SoLuong = tmpSplit_BanHanhSoatXet_DenSo.Length;
                                _itemReturn.TongSoHuy_So = string.Join(",", tmpSplit_BanHanhSoatXet_TuSo);
                            }
                            // Null whenever any part is null, which includes a row with no
                            // in-period invoices.
                            _itemReturn.TongSoSuDung = _itemReturn.TongSoSuDungXoaBoMatHuy_Cong - _itemReturn.TongSoXoaBo_SoLuong -
                                    _itemReturn.TongSoMat_SoLuong - _itemReturn.TongSoHuy_SoLuong;
                            // Only the closing end is set here, and the closing start is left
                            // unset.
                            _itemReturn.SoTonCK_DenSo = NumberUtils._attemptConvertInt(_lstTBPHTrongKy.LastOrDefault().C_TO_NUMBER) != 0 ? _lstTBPHTrongKy.LastOrDefault().C_TO_NUMBER : (int?)null;
                            _lstObjReturn.Add(_itemReturn);
                        }

                    }

                    // Numbering and period bounds are assigned the same way as in _loadData.
                    int _index = 0;
                    (from item in _lstObjReturn
                     select item).ToList().ForEach(p =>
                     {
                         p.TuNgay = _dteCreateFrom;
                         p.DenNgay = _dteCreateTo;
                         p.Stt = ++_index;
                     });
                }
            }
            catch (Exception ex)
            {
                Publib._showError(ex);
            }



            return _lstObjReturn;
        }
    }
}
