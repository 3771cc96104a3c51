/*
 * Converts named reporting periods into start and end date strings, turns lists of MySQL or SQL
 * Server invoice records into InvoiceModel instances, and checks whether a customer already has
 * invoices in a fee-collection month range. The period helper reads only the date and key it is
 * given, and it returns its results through two ref strings. The duplicate check reads a month
 * range for the collection method from a lookup list and builds an inclusive date window in the
 * year of the settings' current date. It then picks table names by connection type and runs one
 * SQL query through Db. All members are static and share no state.
 */
using DevExpress.XtraEditors.Repository;
using DevExpress.XtraGrid;
using DevExpress.XtraGrid.Columns;
using DevExpress.XtraGrid.Views.Grid;
using DevExpress.XtraGrid.Views.BandedGrid;
using DevExpress.XtraPrinting;
using DevExpress.XtraEditors;
using IXVILIA.LIB.Library;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Data;
using IXVILIA.LIB.Database.MySql;
using IXVILIA.LIB.Database.SqlServer;
using IXVILIA.LIB.Category;

namespace IXVILIA.LIB.Model
{
    public partial class InvoiceModel:mysql_t_ihd_invoice, ICloneable
    {
        /// <summary>
        /// Sets tungay and denngay to the first and last day of the period named by kyhoadon,
        /// relative to _dteCurrent, both formatted as dd/MM/yyyy. In a .NET custom format the "/"
        /// is replaced by the current culture's date separator. Matching is exact and
        /// case-sensitive on the value returned by vString._getValueToString. A key that matches no
        /// case leaves both ref strings as the caller passed them, so callers should preset them.
        /// </summary>
        public static void _findKyXuatHoaHon(DateTime _dteCurrent, string kyhoadon, ref string tungay, ref string denngay)
        {
            // Holds the current month for the quarter cases; each quarter switch assigns it again
            // before use.
            int quy = 0;
            switch (vString._getValueToString(kyhoadon))
            {
                case "HOM_NAY":
                    tungay = _dteCurrent.ToString("dd/MM/yyyy");
                    denngay = _dteCurrent.ToString("dd/MM/yyyy");
                    break;
                case "TUAN_NAY":
                    // DayOfWeek is Sunday = 0, so Sunday is mapped to 7 to give Monday = 1 …
                    // Sunday = 7, and subtracting (n − 1) days lands on Monday. For example,
                    // Wednesday (n = 3) goes back 2 days to Monday, and Sunday (n = 7) goes back 6
                    // days.
                    tungay = _dteCurrent.AddDays(-(Convert.ToInt32(_dteCurrent.DayOfWeek == 0 ? 7 : (int)_dteCurrent.DayOfWeek) - 1)).ToString("dd/MM/yyyy");
                    denngay = _dteCurrent.AddDays(-(Convert.ToInt32(_dteCurrent.DayOfWeek == 0 ? 7 : (int)_dteCurrent.DayOfWeek) - 1)).AddDays(6).AddSeconds(-1).ToString("dd/MM/yyyy"); ;
                    break;
                // Runs from the Monday of the current week, found with the same Monday formula, to
                // _dteCurrent itself.
                case "DAU_TUAN_DEN_HIEN_TAI":
                    tungay = _dteCurrent.AddDays(-(Convert.ToInt32(_dteCurrent.DayOfWeek == 0 ? 7 : (int)_dteCurrent.DayOfWeek) - 1)).ToString("dd/MM/yyyy");
                    denngay = _dteCurrent.ToString("dd/MM/yyyy");
                    break;
                case "THANG_NAY":
                    // DateTime.DaysInMonth gives the last day including leap years, so February
                    // 2024 ends on 29/02/2024.
                    tungay = new DateTime(_dteCurrent.Year, _dteCurrent.Month, 1).ToString("dd/MM/yyyy");
                    denngay = new DateTime(_dteCurrent.Year, _dteCurrent.Month, DateTime.DaysInMonth(_dteCurrent.Year, _dteCurrent.Month)).ToString("dd/MM/yyyy");
                    break;
                case "DAU_THANG_DEN_HIEN_TAI":
                    tungay = new DateTime(_dteCurrent.Year, _dteCurrent.Month, 1).ToString("dd/MM/yyyy");
                    denngay = _dteCurrent.ToString("dd/MM/yyyy");
                    break;
                case "QUY_NAY":
                    // The four ranges are disjoint and together cover months 1 to 12, so exactly
                    // one block sets both dates.
                    quy = _dteCurrent.Month;
                    if (quy >= 1 && quy <= 3)
                    {
                        tungay = new DateTime(_dteCurrent.Year, 1, 1).ToString("dd/MM/yyyy");
                        denngay = new DateTime(_dteCurrent.Year, 3, 31).ToString("dd/MM/yyyy");
                    }
                    if (quy >= 4 && quy <= 6)
                    {
                        tungay = new DateTime(_dteCurrent.Year, 4, 1).ToString("dd/MM/yyyy");
                        denngay = new DateTime(_dteCurrent.Year, 6, 30).ToString("dd/MM/yyyy");
                    }
                    if (quy >= 7 && quy <= 9)
                    {
                        tungay = new DateTime(_dteCurrent.Year, 7, 1).ToString("dd/MM/yyyy");
                        denngay = new DateTime(_dteCurrent.Year, 9, 30).ToString("dd/MM/yyyy");
                    }
                    if (quy >= 10 && quy <= 12)
                    {
                        tungay = new DateTime(_dteCurrent.Year, 10, 1).ToString("dd/MM/yyyy");
                        denngay = new DateTime(_dteCurrent.Year, 12, 31).ToString("dd/MM/yyyy");
                    }
                    break;
                case "DAU_QUY_DEN_HIEN_TAI":
                    // Integer division maps a month to its quarter's first month. For example,
                    // August: (8 − 1) / 3 = 2, then 2 × 3 + 1 = 7, so the period starts on 01/07.
                    tungay = new DateTime(_dteCurrent.Year, ((_dteCurrent.Month - 1) / 3) * 3 + 1, 1).ToString("dd/MM/yyyy");
                    denngay = _dteCurrent.ToString("dd/MM/yyyy");
                    break;
                // QUYI to QUYIV are fixed quarters of _dteCurrent's year, whatever month
                // _dteCurrent falls in.
                case "QUYI":
                    tungay = new DateTime(_dteCurrent.Year, 1, 1).ToString("dd/MM/yyyy");
                    denngay = new DateTime(_dteCurrent.Year, 3, DateTime.DaysInMonth(_dteCurrent.Year, 3)).ToString("dd/MM/yyyy");
                    break;
                case "QUYII":
                    tungay = new DateTime(_dteCurrent.Year, 4, 1).ToString("dd/MM/yyyy");
                    denngay = new DateTime(_dteCurrent.Year, 6, DateTime.DaysInMonth(_dteCurrent.Year, 6)).ToString("dd/MM/yyyy");
                    break;
                case "QUYIII":
                    tungay = new DateTime(_dteCurrent.Year, 7, 1).ToString("dd/MM/yyyy");
                    denngay = new DateTime(_dteCurrent.Year, 9, DateTime.DaysInMonth(_dteCurrent.Year, 9)).ToString("dd/MM/yyyy");
                    break;
                case "QUYIV":
                    tungay = new DateTime(_dteCurrent.Year, 10, 1).ToString("dd/MM/yyyy");
                    denngay = new DateTime(_dteCurrent.Year, 12, DateTime.DaysInMonth(_dteCurrent.Year, 12)).ToString("dd/MM/yyyy");
                    break;
                case "NAM_NAY":
                    tungay = new DateTime(_dteCurrent.Year, 1, 1).ToString("dd/MM/yyyy");
                    denngay = new DateTime(_dteCurrent.Year, 12, 31).ToString("dd/MM/yyyy");
                    break;
                case "DAU_NAM_DEN_HIEN_TAI":
                    tungay = new DateTime(_dteCurrent.Year, 1, 1).ToString("dd/MM/yyyy");
                    denngay = _dteCurrent.ToString("dd/MM/yyyy");
                    break;
                // These two keys split the current year into halves: January–June and
                // July–December.
                case "SAU_THANG_DAU_NAM":
                    tungay = new DateTime(_dteCurrent.Year, 1, 1).ToString("dd/MM/yyyy");
                    denngay = new DateTime(_dteCurrent.Year, 6, 30).ToString("dd/MM/yyyy");
                    break;
                case "SAU_THANG_CUOI_NAM":
                    tungay = new DateTime(_dteCurrent.Year, 7, 1).ToString("dd/MM/yyyy");
                    denngay = new DateTime(_dteCurrent.Year, 12, 31).ToString("dd/MM/yyyy");
                    break;
                //Ngay truoc
                case "HOM_QUA":
                    // Yesterday is a single day, so both bounds are the same date.
                    tungay = _dteCurrent.AddDays(-1).ToString("dd/MM/yyyy");
                    denngay = _dteCurrent.AddDays(-1).ToString("dd/MM/yyyy");
                    break;
                //Tuan truoc
                case "TUAN_TRUOC":
                    // Going back n + 6 days from any weekday reaches the previous week's Monday,
                    // and going back n days reaches the previous Sunday. For example, Wednesday (n
                    // = 3) goes back 9 days to the Monday before last and 3 days to last Sunday.
                    tungay = _dteCurrent.AddDays(-(Convert.ToInt32(_dteCurrent.DayOfWeek == 0 ? 7 : (int)_dteCurrent.DayOfWeek) + 6)).ToString("dd/MM/yyyy");
                    denngay = _dteCurrent.AddDays(-(Convert.ToInt32(_dteCurrent.DayOfWeek == 0 ? 7 : (int)_dteCurrent.DayOfWeek))).ToString("dd/MM/yyyy"); ;
                    break;
                //Thang truoc
                case "THANG_TRUOC":
                    // Starting from day 1 before calling AddMonths avoids day clamping. For
                    // 31/03/2024 this gives 01/02/2024.
                    tungay = new DateTime(_dteCurrent.Year, _dteCurrent.Month, 1).AddMonths(-1).ToString("dd/MM/yyyy");
                    // The day before the current month's first day is the last day of the previous
                    // month. For March 2024 that is 29/02/2024, and the year rolls back on its own
                    // in January.
                    denngay = new DateTime(_dteCurrent.Year, _dteCurrent.Month, 1).AddDays(-1).ToString("dd/MM/yyyy");
                    break;
                //Quy truoc
                case "QUY_TRUOC":
                    // In the first quarter the previous quarter is October–December of the prior
                    // year; otherwise it is the preceding quarter of the same year.
                    quy = _dteCurrent.Month;
                    if (quy >= 1 && quy <= 3)
                    {
                        tungay = new DateTime(_dteCurrent.AddYears(-1).Year, 10, 1).ToString("dd/MM/yyyy");
                        denngay = new DateTime(_dteCurrent.AddYears(-1).Year, 12, DateTime.DaysInMonth(_dteCurrent.AddYears(-1).Year, 12)).ToString("dd/MM/yyyy");
                    }
                    if (quy >= 4 && quy <= 6)
                    {
                        tungay = new DateTime(_dteCurrent.Year, 1, 1).ToString("dd/MM/yyyy");
                        denngay = new DateTime(_dteCurrent.Year, 3, DateTime.DaysInMonth(_dteCurrent.Year, 3)).ToString("dd/MM/yyyy");
                    }
                    if (quy >= 7 && quy <= 9)
                    {
                        tungay = new DateTime(_dteCurrent.Year, 4, 1).ToString("dd/MM/yyyy");
                        denngay = new DateTime(_dteCurrent.Year, 6, DateTime.DaysInMonth(_dteCurrent.Year, 6)).ToString("dd/MM/yyyy");
                    }
                    if (quy >= 10 && quy <= 12)
                    {
                        tungay = new DateTime(_dteCurrent.Year, 7, 1).ToString("dd/MM/yyyy");
                        denngay = new DateTime(_dteCurrent.Year, 9, DateTime.DaysInMonth(_dteCurrent.Year, 9)).ToString("dd/MM/yyyy");
                    }
                    break;
                //NAM_TRUOC
                case "NAM_TRUOC":
                    // AddYears(−1).Year is simply the previous calendar year.
                    tungay = new DateTime(_dteCurrent.AddYears(-1).Year, 1, 1).ToString("dd/MM/yyyy");
                    denngay = new DateTime(_dteCurrent.AddYears(-1).Year, 12, 31).ToString("dd/MM/yyyy");
                    break;
                //TUAN_SAU
                case "TUAN_SAU":
                    // Next week starts on the current week's Monday plus 7 days.
                    tungay = _dteCurrent.AddDays(-(Convert.ToInt32(_dteCurrent.DayOfWeek == 0 ? 7 : (int)_dteCurrent.DayOfWeek) - 1)).AddDays(7).ToString("dd/MM/yyyy"); ;
                    denngay = _dteCurrent.AddDays(-(Convert.ToInt32(_dteCurrent.DayOfWeek == 0 ? 7 : (int)_dteCurrent.DayOfWeek) - 1)).AddDays(6).AddSeconds(-1).AddDays(7).ToString("dd/MM/yyyy");
                    break;
                //THANG_SAU
                case "THANG_SAU":
                    // Next month is found from the current month's first day, so December rolls
                    // into January of the next year.
                    tungay = new DateTime(_dteCurrent.Year, _dteCurrent.Month, 1).AddMonths(1).ToString("dd/MM/yyyy");
                    // Two months past the current month's first day, minus one day, is the last
                    // day of next month. For example, January 2024 gives 29/02/2024.
                    denngay = new DateTime(_dteCurrent.Year, _dteCurrent.Month, 1).AddMonths(1).AddMonths(1).AddDays(-1).ToString("dd/MM/yyyy");
                    break;
                //QUY_SAU
                case "QUY_SAU":
                    // In October–December the next quarter is January–March of the following year;
                    // otherwise it is the following quarter of the same year.
                    quy = _dteCurrent.Month;
                    if (quy >= 1 && quy <= 3)
                    {
                        tungay = new DateTime(_dteCurrent.Year, 4, 1).ToString("dd/MM/yyyy");
                        denngay = new DateTime(_dteCurrent.Year, 6, DateTime.DaysInMonth(_dteCurrent.AddYears(-1).Year, 6)).ToString("dd/MM/yyyy");
                    }
                    if (quy >= 4 && quy <= 6)
                    {
                        tungay = new DateTime(_dteCurrent.Year, 7, 1).ToString("dd/MM/yyyy");
                        denngay = new DateTime(_dteCurrent.Year, 9, DateTime.DaysInMonth(_dteCurrent.Year, 9)).ToString("dd/MM/yyyy");
                    }
                    if (quy >= 7 && quy <= 9)
                    {
                        tungay = new DateTime(_dteCurrent.Year, 10, 1).ToString("dd/MM/yyyy");
                        denngay = new DateTime(_dteCurrent.Year, 12, DateTime.DaysInMonth(_dteCurrent.Year, 12)).ToString("dd/MM/yyyy");
                    }
                    if (quy >= 10 && quy <= 12)
                    {
                        // AddMonths(0) changes nothing, so this is simply next year's 1 January.
                        tungay = new DateTime(_dteCurrent.AddYears(1).AddMonths(0).Year, 1, 1).ToString("dd/MM/yyyy");
                        denngay = new DateTime(_dteCurrent.AddYears(1).Year, 3, DateTime.DaysInMonth(_dteCurrent.AddYears(1).Year, 3)).ToString("dd/MM/yyyy");
                    }
                    break;
                //NAM_SAU
                case "NAM_SAU":
                    tungay = new DateTime(_dteCurrent.AddYears(1).Year, 1, 1).ToString("dd/MM/yyyy");
                    denngay = new DateTime(_dteCurrent.AddYears(1).Year, 12, 31).ToString("dd/MM/yyyy");
                    break;
                //THANG1
                case "THANG1":
                    // THANG1 to THANG12 each give one whole calendar month of _dteCurrent's year.
                    tungay = new DateTime(_dteCurrent.Year, 1, 1).ToString("dd/MM/yyyy");
                    denngay = new DateTime(_dteCurrent.Year, 1, DateTime.DaysInMonth(_dteCurrent.Year, 1)).ToString("dd/MM/yyyy");
                    break;
                //THANG2
                case "THANG2":
                    tungay = new DateTime(_dteCurrent.Year, 2, 1).ToString("dd/MM/yyyy");
                    denngay = new DateTime(_dteCurrent.Year, 2, DateTime.DaysInMonth(_dteCurrent.Year, 2)).ToString("dd/MM/yyyy");
                    break;
                //THANG3
                case "THANG3":
                    tungay = new DateTime(_dteCurrent.Year, 3, 1).ToString("dd/MM/yyyy");
                    denngay = new DateTime(_dteCurrent.Year, 3, DateTime.DaysInMonth(_dteCurrent.Year, 3)).ToString("dd/MM/yyyy");
                    break;
                //THANG4
                case "THANG4":
                    tungay = new DateTime(_dteCurrent.Year, 4, 1).ToString("dd/MM/yyyy");
                    denngay = new DateTime(_dteCurrent.Year, 4, DateTime.DaysInMonth(_dteCurrent.Year, 4)).ToString("dd/MM/yyyy");
                    break;
                //THANG5
                case "THANG5":
                    tungay = new DateTime(_dteCurrent.Year, 5, 1).ToString("dd/MM/yyyy");
                    denngay = new DateTime(_dteCurrent.Year, 5, DateTime.DaysInMonth(_dteCurrent.Year, 5)).ToString("dd/MM/yyyy");
                    break;
                //THANG6
                case "THANG6":
                    tungay = new DateTime(_dteCurrent.Year, 6, 1).ToString("dd/MM/yyyy");
                    denngay = new DateTime(_dteCurrent.Year, 6, DateTime.DaysInMonth(_dteCurrent.Year, 6)).ToString("dd/MM/yyyy");
                    break;
                //THANG7
                case "THANG7":
                    tungay = new DateTime(_dteCurrent.Year, 7, 1).ToString("dd/MM/yyyy");
                    denngay = new DateTime(_dteCurrent.Year, 7, DateTime.DaysInMonth(_dteCurrent.Year, 7)).ToString("dd/MM/yyyy");
                    break;
                //THANG8
                case "THANG8":
                    tungay = new DateTime(_dteCurrent.Year, 8, 1).ToString("dd/MM/yyyy");
                    denngay = new DateTime(_dteCurrent.Year, 8, DateTime.DaysInMonth(_dteCurrent.Year, 8)).ToString("dd/MM/yyyy");
                    break;
                //THANG9
                case "THANG9":
                    tungay = new DateTime(_dteCurrent.Year, 9, 1).ToString("dd/MM/yyyy");
                    denngay = new DateTime(_dteCurrent.Year, 9, DateTime.DaysInMonth(_dteCurrent.Year, 9)).ToString("dd/MM/yyyy");
                    break;
                //THANG10
                case "THANG10":
                    tungay = new DateTime(_dteCurrent.Year, 10, 1).ToString("dd/MM/yyyy");
                    denngay = new DateTime(_dteCurrent.Year, 10, DateTime.DaysInMonth(_dteCurrent.Year, 10)).ToString("dd/MM/yyyy");
                    break;
                //THANG11
                case "THANG11":
                    tungay = new DateTime(_dteCurrent.Year, 11, 1).ToString("dd/MM/yyyy");
                    denngay = new DateTime(_dteCurrent.Year, 11, DateTime.DaysInMonth(_dteCurrent.Year, 11)).ToString("dd/MM/yyyy");
                    break;
                //THANG12
                case "THANG12":
                    tungay = new DateTime(_dteCurrent.Year, 12, 1).ToString("dd/MM/yyyy");
                    denngay = new DateTime(_dteCurrent.Year, 12, DateTime.DaysInMonth(_dteCurrent.Year, 12)).ToString("dd/MM/yyyy");
                    break;
                //CA_NAM
                case "CA_NAM":
                    // Runs from 1 September of the current year to 31 May of the next year, so it
                    // spans two calendar years.
                    tungay = new DateTime(_dteCurrent.Year, 9, 1).ToString("dd/MM/yyyy");
                    denngay = new DateTime(_dteCurrent.Year + 1, 5, DateTime.DaysInMonth(_dteCurrent.Year + 1, 5)).ToString("dd/MM/yyyy");
                    break;
                //KY_I
                case "KY_I":
                    // First part of the CA_NAM span: 1 September to 31 December of the current
                    // year.
                    tungay = new DateTime(_dteCurrent.Year, 9, 1).ToString("dd/MM/yyyy");
                    denngay = new DateTime(_dteCurrent.Year, 12, DateTime.DaysInMonth(_dteCurrent.Year, 12)).ToString("dd/MM/yyyy");
                    break;
                //KY_II
                case "KY_II":
                    // Second part of the CA_NAM span: January to May of the next year, not of the
                    // current year.
                    tungay = new DateTime(_dteCurrent.Year + 1, 1, 1).ToString("dd/MM/yyyy");
                    denngay = new DateTime(_dteCurrent.Year + 1, 5, DateTime.DaysInMonth(_dteCurrent.Year + 1, 5)).ToString("dd/MM/yyyy");
                    break;
            }
        }
        /// <summary>
        /// Wraps each MySQL invoice record in a new InvoiceModel through its constructor and keeps
        /// the source order. An empty list gives an empty list, and a null list throws
        /// NullReferenceException inside foreach.
        /// </summary>
        public static List<InvoiceModel> ConvertIEnumerate(List<mysql_t_ihd_invoice>  source)
        {
            var target = new List<InvoiceModel>();
            foreach (var item in source)
            {
                target.Add(new InvoiceModel(item));
            }

            return target;
        }
        /// <summary>
        /// Same as the MySQL overload, but for SQL Server invoice records; the overload is chosen
        /// by the element type of the list.
        /// </summary>
        public static List<InvoiceModel> ConvertIEnumerate(List<mssql_t_ihd_invoice> source)
        {
            var target = new List<InvoiceModel>();
            foreach (var item in source)
            {
                target.Add(new InvoiceModel(item));
            }

            return target;
        }

        /// <summary>
        /// Returns true when customer _maHS has at least one invoice dated inside the month window
        /// of collection method _hinhThucThu. It returns false when no query runs, when the query
        /// finds no rows, or when any exception occurs, so a caller cannot tell an error from "no
        /// duplicate". _maHangHoa is never read.
        /// </summary>
        public static bool _checkSameInvoice(objSettings _objSettings, List<objGennerateSelectBox> _lstHinhThucThu, string _maHS,string _maHangHoa, string _hinhThucThu)
        {
            try
            {

                bool flag = false;
                DataTable lstMaHSTrung = new DataTable();
                string t_relate_table = "";
                string t_invoice_table = "";
                int monthFrom = 0;
                int monthTo = 0;
                string hinhThuc = "";
                List<InvoiceDuplicate> lstGiaTri = new List<InvoiceDuplicate>();
                // An empty collection code, a code missing from _lstHinhThucThu, or a note that
                // yields fewer than two parts all skip the query and leave flag false.
                if (vString._getValueToString(_hinhThucThu) != "")
                {
                    // The first entry whose C_CODE equals the normalized code supplies C_NOTE,
                    // which holds the method's month range.
                    var customObject = _lstHinhThucThu.Where(p => p.C_CODE == vString._getValueToString(_hinhThucThu)).FirstOrDefault();
                    if (customObject != null)
                    {
                        hinhThuc = vString._getValueToString(customObject.C_NOTE);
                        // The code "THANG" ignores the note and uses the current month as both
                        // start and end month, for example "5;5" in May.
                        if (_hinhThucThu == "THANG")
                        {
                            DateTime _dteNow = vDateTime._getDateTime(_objSettings, false);
                            hinhThuc = _dteNow.Month + ";" + _dteNow.Month;
                        }
                        if (hinhThuc != "")
                        {
                            // The note may separate months with "|~|" or ";", and both become ";"
                            // before splitting. For example, "9|~|5" becomes ["9", "5"].
                            hinhThuc = hinhThuc.Replace("|~|", ";");
                            var dinhNghia = vString._getValueToString(hinhThuc).Split(';');
                            // Only the first two parts are used, and any extra parts are ignored.
                            if (dinhNghia.Length > 1)
                            {
                                monthFrom = NumberUtils._attemptConvertInt(dinhNghia[0]);
                                monthTo = NumberUtils._attemptConvertInt(dinhNghia[1]);
                                // The connection type chooses between the MySQL and SQL Server
                                // table names; any other value leaves both names empty.
                                switch (_objSettings._oConnectionType.ConnectionType)
                                {
                                    case "MySqlServer":
                                        t_relate_table = "mysql_t_ihd_goods_relate_invoice";
                                        t_invoice_table = "mysql_t_ihd_invoice";
                                        break;
                                    case "SqlServer":
                                        t_relate_table = "mssql_t_ihd_goods_relate_invoice";
                                        t_invoice_table = "mssql_t_ihd_invoice";
                                        break;
                                }
                                DateTime dtpIssueDateFrom = DateTime.MinValue;
                                DateTime dtpIssueDateTo = DateTime.MaxValue;
                                string fromDateString = "";
                                string toDateString = "";
                                DateTime _dteNow = vDateTime._getDateTime(_objSettings, false);
                                // A monthFrom outside 1–12 makes this constructor throw, and the
                                // catch turns that into false.
                                fromDateString = new DateTime(_dteNow.Year, monthFrom, 1).ToString("yyyy-MM-dd") + " 00:00:00.000";
                                // When monthTo is less than monthFrom, the window wraps into the
                                // next year. For example, "9;5" in 2024 runs from 2024-09-01
                                // 00:00:00.000 to the day _getLastDayOfMonth returns for May 2025,
                                // at 23:59:59.
                                if (monthTo < monthFrom) toDateString = vDateTime._getLastDayOfMonth(monthTo, _dteNow.Year + 1).ToString("yyyy-MM-dd") + " 23:59:59.000";
                                else toDateString = vDateTime._getLastDayOfMonth(monthTo, _dteNow.Year).ToString("yyyy-MM-dd") + " 23:59:59.000";
                                // The strings are parsed back into DateTime values; if parsing
                                // fails, the bounds stay open at MinValue and MaxValue.
                                if (fromDateString.Length > 0) if (!DateTime.TryParseExact(fromDateString, "yyyy-MM-dd HH:mm:ss.fff", null, System.Globalization.DateTimeStyles.None, out dtpIssueDateFrom)) dtpIssueDateFrom = DateTime.MinValue;
                                if (toDateString.Length > 0) if (!DateTime.TryParseExact(toDateString, "yyyy-MM-dd HH:mm:ss.fff", null, System.Globalization.DateTimeStyles.None, out dtpIssueDateTo)) dtpIssueDateTo = DateTime.MaxValue;

                                string maHS = vString._getValueToString(_maHS);
                                // The customer code is placed inside a quoted SQL literal, so
                                // backslashes are doubled for MySQL and single quotes are doubled
                                // for both engines.
                                if (_objSettings._oConnectionType.ConnectionType == "MySqlServer") maHS = maHS.Replace("\\", "\\\\");
                                maHS = maHS.Replace("'", "''");

                                // Joins the goods-to-invoice relation rows with their invoices, so
                                // an invoice with several goods returns one row per goods line.
                                var str = "SELECT B.PK_INVOICE,";
                                str += " B.C_CUSTOMER_CODE,";
                                str += " B.C_CUSTOMER_NAME,";
                                str += " B.C_CUSTOMER_TYPE,";
                                str += " A.C_GOODS_CODE,";
                                str += " A.C_GOODS_NAME,";
                                str += " B.C_INVOICE_DATE";
                                str += " FROM " + t_relate_table + " A";
                                str += " INNER  join  " + t_invoice_table + "  B";
                                str += " On A.FK_INVOICE = B.PK_INVOICE";
                                // InvariantCulture keeps the literal in yyyy-MM-dd HH:mm:ss.fff
                                // form whatever the machine culture is, and both bounds are
                                // inclusive.
                                str += " WHERE  B.C_INVOICE_DATE >='"+ dtpIssueDateFrom.ToString("yyyy-MM-dd HH:mm:ss.fff",System.Globalization.CultureInfo.InvariantCulture) + "'";
                                    str += " and B.C_INVOICE_DATE<='"+ dtpIssueDateTo.ToString("yyyy-MM-dd HH:mm:ss.fff", System.Globalization.CultureInfo.InvariantCulture) + "'";
                                str += " and B.C_CUSTOMER_CODE ='" + maHS + "'";
                                    // The query result is a DataTable, and its row count alone
                                    // decides the answer.
                                    lstMaHSTrung = Db._querySqlStringDataSet(_objSettings, str);
                                // Any matching row, even a single one, marks the customer as
                                // already invoiced in the window.
                                if (lstMaHSTrung.Rows.Count > 0) flag = true;
                                else flag = false;
                                if (lstMaHSTrung != null)
                                {
                                    // Projects the rows into InvoiceDuplicate objects with LINQ to
                                    // DataSet. Field<string> and Field<DateTime?> need the columns
                                    // to hold those types or DBNull.
                                    lstGiaTri = lstMaHSTrung.AsEnumerable().Select(row => new InvoiceDuplicate
                                    {
                                        PK_INVOICE = row.Field<string>("PK_INVOICE"),
                                        C_CUSTOMER_CODE = row.Field<string>("C_CUSTOMER_CODE"),
                                        C_CUSTOMER_NAME = row.Field<string>("C_CUSTOMER_NAME"),
                                        C_CUSTOMER_TYPE = row.Field<string>("C_CUSTOMER_TYPE"),
                                        C_GOODS_CODE = row.Field<string>("C_GOODS_CODE"),
                                        C_GOODS_NAME = row.Field<string>("C_GOODS_NAME"),
                                        C_INVOICE_DATE = row.Field<DateTime?>("C_INVOICE_DATE")
                                    }).ToList();
                                }


                            }
                        }
                    }
                }
                return flag;
            }
            catch (Exception ex)
            {
                // Shows the error through Publib and then reports "no duplicate".
                Publib._showError(ex);
                return false;
            }
        }
    }
}
