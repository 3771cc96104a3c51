/*
 * Builds one report row per class for a single fee code, filling a main column and two split
 * columns chosen by that code, then sorts the rows, numbers them and totals their visible columns.
 * First, every invoice's goods lines are loaded and tagged with the invoice's class and pay type,
 * so that later filters can work from one flat list. Next, each class's row sums the lines that
 * match the fee code: all of them, then those whose pay type is "CK", then all others. The code's
 * number picks the columns; codes CT8 and CT9 wrap round to columns 1 and 2. The last pass sets
 * the row number and TongTien.
 */
using IXVILIA.LIB.Library;
using System;
using System.Collections.Generic;
using System.Linq;

namespace IXVILIA.LIB.Model
{
    public partial class objBienLai : ICloneable
    {
        /// <summary>
        /// Expects _goodCode to be one of CT3 to CT9; any other code passes through the switch
        /// without adding a row, so the result is empty. An empty _lstInvoice also gives an empty
        /// list. Each invoice causes its own call to _loadDataByInvoice with _objSettings, so the
        /// work grows with the number of invoices rather than the number of classes.
        /// </summary>
        public static List<objBienLai> _bcTongHopCacLoaiTien1(objSettings _objSettings, List<InvoiceModel> _lstInvoice,string _goodCode)
        {
            // Collects one row per class; rows are added only inside the switch cases and are
            // reordered before return.
            List<objBienLai> _lstBlReturn = new List<objBienLai>();
            // Flat list of every goods line from every invoice, so a class's figures can be summed
            // across all its invoices at once.
            List<GoodsRelateInvoiceModel> _lstGoodsRelate = new List<GoodsRelateInvoiceModel>();
            foreach (var item in _lstInvoice)
            {
                // Loads the goods lines of this one invoice; those lines carry no class of their
                // own until the next step tags them.
                List<GoodsRelateInvoiceModel> _lstLocalGoodsRelate = GoodsRelateInvoiceModel._loadDataByInvoice(_objSettings, item);
                // Copies the invoice's class and pay type onto each of its goods lines, replacing
                // any pay type the line had. Every later filter matches on these two fields, so
                // this must happen before any summing.
                _lstLocalGoodsRelate.Select(itemUpdate => itemUpdate).ToList().ForEach(p => {
                    p.CustomerType = item.C_CUSTOMER_TYPE;
                    p.C_PAY_TYPE_DISPLAY = item.C_PAY_TYPE;
                });
                // Appended only after tagging, so every line in the flat list already holds its
                // class and pay type.
                _lstGoodsRelate.AddRange(_lstLocalGoodsRelate);
            }
            // Keeps the first invoice seen for each class; LINQ GroupBy keeps groups in the order
            // their key first appears. Only C_CUSTOMER_TYPE of this representative is used below,
            // so several invoices of one class still give a single row. For example, invoices for
            // classes A, B, A give two rows, A and B.
            List<InvoiceModel> _lstInvoiceItems = _lstInvoice.GroupBy(p => p.C_CUSTOMER_TYPE).Select(g => g.First()).ToList();
          
            foreach (var invoice in _lstInvoiceItems)
            {
                objBienLai _currentBienLai = new objBienLai();
                _currentBienLai.MaLop = invoice.C_CUSTOMER_TYPE;
                // Counts the matching lines whose price converts to more than zero. The sums below
                // do not check price, so a line priced 0 adds to the totals but not to SoNop. For
                // example, prices 100, 0 and 50 give SoNop 2.
                _currentBienLai.SoNop = _lstGoodsRelate
                                        .Where(p => p.CustomerType == invoice.C_CUSTOMER_TYPE && p.C_GOODS_CODE == _goodCode && NumberUtils._attemptConvertDecimal(p.C_PRICE) > 0)
                                        .Count(); //So nop
                // For code CTn, column n gets all matching lines, column n+1 the "CK" lines and
                // column n+2 the rest. For example, CT5 fills columns 5, 6 and 7. Past column 9
                // the numbering goes back to 1: CT8 fills 8, 9 and 1, and CT9 fills 9, 1 and 2.
                switch (_goodCode)
                {
                    // Columns 3, 4 and 5.
                    case "CT3":
                         // When _checkPhieu returns true, C_NUMBER is summed instead of
                         // C_TOTAL_PAYMENT. The same result also marks the column hidden, so in
                         // that case these sums are shown but left out of TongTien. A class with
                         // no matching lines gets 0.
                         _currentBienLai.CtValue3 = (_checkPhieu(_goodCode) == true ? _lstGoodsRelate.Where(p => p.CustomerType == invoice.C_CUSTOMER_TYPE
                      && p.C_GOODS_CODE == _goodCode).Sum(p => p.C_NUMBER) : _lstGoodsRelate.Where(p => p.CustomerType == invoice.C_CUSTOMER_TYPE
                      && p.C_GOODS_CODE == _goodCode).Sum(p => p.C_TOTAL_PAYMENT)); //Tổng Tiền
                        // The column title is the goods name from _getSp, which is called twice,
                        // or an empty string when it returns null. The two split titles below are
                        // built from this name, so it must be set before them.
                        _currentBienLai.CtName3 = _getSp(invoice, _lstGoodsRelate, _goodCode)!=null ? _getSp(invoice, _lstGoodsRelate, _goodCode).C_GOODS_NAME : "";
                        // The hidden flag is stored per column; the two split columns copy it, so
                        // all three are either counted in TongTien or all skipped.
                        _currentBienLai.IsCt3PhieuAn = _checkPhieu(_goodCode);

                        // Only lines whose pay type is "CK" go here. Together with the next column
                        // this splits column 3 with nothing shared: a line is either "CK" or not,
                        // and a null pay type counts as not.
                        _currentBienLai.CtValue4 = (_checkPhieu(_goodCode) == true ? _lstGoodsRelate.Where(p => p.CustomerType == invoice.C_CUSTOMER_TYPE
                      && p.C_GOODS_CODE == _goodCode && p.C_PAY_TYPE_DISPLAY == "CK").Sum(p => p.C_NUMBER) : _lstGoodsRelate.Where(p => p.CustomerType == invoice.C_CUSTOMER_TYPE
                      && p.C_GOODS_CODE == _goodCode && p.C_PAY_TYPE_DISPLAY == "CK").Sum(p => p.C_TOTAL_PAYMENT)); //Tổng Tiền
                        // The transfer title is the main title plus a fixed suffix; for a goods
                        // name X it reads "X CHUYỂN KHOẢN". If the name is empty, the title is the
                        // suffix alone, after a space.
                        _currentBienLai.CtName4 = _currentBienLai.CtName3 + " CHUYỂN KHOẢN";
                        _currentBienLai.IsCt4PhieuAn = _currentBienLai.IsCt3PhieuAn;

                        // The transfer branch uses the literal "CT3" and the amount branch uses
                        // _goodCode; inside this case the two are equal, so both pick the same
                        // lines. This column holds every line that is not "CK".
                        _currentBienLai.CtValue5 = (_checkPhieu(_goodCode) == true ? _lstGoodsRelate.Where(p => p.CustomerType == invoice.C_CUSTOMER_TYPE
                       && p.C_GOODS_CODE == "CT3" && p.C_PAY_TYPE_DISPLAY != "CK").Sum(p => p.C_NUMBER) : _lstGoodsRelate.Where(p => p.CustomerType == invoice.C_CUSTOMER_TYPE
                       && p.C_GOODS_CODE == _goodCode && p.C_PAY_TYPE_DISPLAY != "CK").Sum(p => p.C_TOTAL_PAYMENT)); //Tổng Tiền
                        _currentBienLai.CtName5 = _currentBienLai.CtName3 + " KHÔNG CHUYỂN KHOẢN";
                        _currentBienLai.IsCt5PhieuAn = _currentBienLai.IsCt3PhieuAn;
                        // The row is added only here and in the other cases, one add per class.
                        _lstBlReturn.Add(_currentBienLai);
                        break;
                    // Columns 4, 5 and 6, with the same main, transfer and other split as CT3.
                    case "CT4":
                        _currentBienLai.CtValue4 = (_checkPhieu(_goodCode) == true ? _lstGoodsRelate.Where(p => p.CustomerType == invoice.C_CUSTOMER_TYPE
                        && p.C_GOODS_CODE == _goodCode).Sum(p => p.C_NUMBER) : _lstGoodsRelate.Where(p => p.CustomerType == invoice.C_CUSTOMER_TYPE
                        && p.C_GOODS_CODE == _goodCode).Sum(p => p.C_TOTAL_PAYMENT)); //Tổng Tiền
                        _currentBienLai.CtName4 = _getSp(invoice, _lstGoodsRelate, _goodCode) != null ? _getSp(invoice, _lstGoodsRelate, _goodCode).C_GOODS_NAME : "";
                        _currentBienLai.IsCt4PhieuAn = _checkPhieu(_goodCode);

                        // Lines whose pay type is "CK"; this and column 6 together add up to
                        // column 4.
                        _currentBienLai.CtValue5 = (_checkPhieu(_goodCode) == true ? _lstGoodsRelate.Where(p => p.CustomerType == invoice.C_CUSTOMER_TYPE
                        && p.C_GOODS_CODE == _goodCode && p.C_PAY_TYPE_DISPLAY == "CK").Sum(p => p.C_NUMBER) : _lstGoodsRelate.Where(p => p.CustomerType == invoice.C_CUSTOMER_TYPE
                        && p.C_GOODS_CODE == _goodCode && p.C_PAY_TYPE_DISPLAY == "CK").Sum(p => p.C_TOTAL_PAYMENT)); //Tổng Tiền
                        _currentBienLai.CtName5 = _currentBienLai.CtName4 + " CHUYỂN KHOẢN";
                        _currentBienLai.IsCt5PhieuAn = _currentBienLai.IsCt4PhieuAn;

                        // Lines whose pay type is not "CK", null included.
                        _currentBienLai.CtValue6 = (_checkPhieu(_goodCode) == true ? _lstGoodsRelate.Where(p => p.CustomerType == invoice.C_CUSTOMER_TYPE
                      && p.C_GOODS_CODE == _goodCode && p.C_PAY_TYPE_DISPLAY != "CK").Sum(p => p.C_NUMBER) : _lstGoodsRelate.Where(p => p.CustomerType == invoice.C_CUSTOMER_TYPE
                      && p.C_GOODS_CODE == _goodCode && p.C_PAY_TYPE_DISPLAY != "CK").Sum(p => p.C_TOTAL_PAYMENT)); //Tổng Tiền
                        _currentBienLai.CtName6 = _currentBienLai.CtName4 + " KHÔNG CHUYỂN KHOẢN";
                        _currentBienLai.IsCt6PhieuAn = _currentBienLai.IsCt4PhieuAn;
                        _lstBlReturn.Add(_currentBienLai);
                        break;
                    // Columns 5, 6 and 7.
                    case "CT5":
                        _currentBienLai.CtValue5 = (_checkPhieu(_goodCode) == true ? _lstGoodsRelate.Where(p => p.CustomerType == invoice.C_CUSTOMER_TYPE
                        && p.C_GOODS_CODE == _goodCode).Sum(p => p.C_NUMBER) : _lstGoodsRelate.Where(p => p.CustomerType == invoice.C_CUSTOMER_TYPE
                        && p.C_GOODS_CODE == _goodCode).Sum(p => p.C_TOTAL_PAYMENT)); //Tổng Tiền
                        _currentBienLai.CtName5 = _getSp(invoice, _lstGoodsRelate, _goodCode) != null ? _getSp(invoice, _lstGoodsRelate, _goodCode).C_GOODS_NAME : "";
                        _currentBienLai.IsCt5PhieuAn = _checkPhieu(_goodCode);

                        // Lines whose pay type is "CK"; this and column 7 add up to column 5.
                        _currentBienLai.CtValue6 = (_checkPhieu(_goodCode) == true ? _lstGoodsRelate.Where(p => p.CustomerType == invoice.C_CUSTOMER_TYPE
                        && p.C_GOODS_CODE == _goodCode && p.C_PAY_TYPE_DISPLAY == "CK").Sum(p => p.C_NUMBER) : _lstGoodsRelate.Where(p => p.CustomerType == invoice.C_CUSTOMER_TYPE
                        && p.C_GOODS_CODE == _goodCode && p.C_PAY_TYPE_DISPLAY == "CK").Sum(p => p.C_TOTAL_PAYMENT)); //Tổng Tiền
                        _currentBienLai.CtName6 = _currentBienLai.CtName5 + " CHUYỂN KHOẢN";
                        _currentBienLai.IsCt6PhieuAn = _currentBienLai.IsCt5PhieuAn;

                        // Lines whose pay type is not "CK", null included.
                        _currentBienLai.CtValue7 = (_checkPhieu(_goodCode) == true ? _lstGoodsRelate.Where(p => p.CustomerType == invoice.C_CUSTOMER_TYPE
                      && p.C_GOODS_CODE == _goodCode && p.C_PAY_TYPE_DISPLAY != "CK").Sum(p => p.C_NUMBER) : _lstGoodsRelate.Where(p => p.CustomerType == invoice.C_CUSTOMER_TYPE
                      && p.C_GOODS_CODE == _goodCode && p.C_PAY_TYPE_DISPLAY != "CK").Sum(p => p.C_TOTAL_PAYMENT)); //Tổng Tiền
                        _currentBienLai.CtName7 = _currentBienLai.CtName5 + " KHÔNG CHUYỂN KHOẢN";
                        _currentBienLai.IsCt7PhieuAn = _currentBienLai.IsCt5PhieuAn;
                        _lstBlReturn.Add(_currentBienLai);
                        break;
                    // Columns 6, 7 and 8.
                    case "CT6":
                        _currentBienLai.CtValue6 = (_checkPhieu(_goodCode) == true ? _lstGoodsRelate.Where(p => p.CustomerType == invoice.C_CUSTOMER_TYPE
                        && p.C_GOODS_CODE == _goodCode).Sum(p => p.C_NUMBER) : _lstGoodsRelate.Where(p => p.CustomerType == invoice.C_CUSTOMER_TYPE
                        && p.C_GOODS_CODE == _goodCode).Sum(p => p.C_TOTAL_PAYMENT)); //Tổng Tiền
                        _currentBienLai.CtName6 = _getSp(invoice, _lstGoodsRelate, _goodCode) != null ? _getSp(invoice, _lstGoodsRelate, _goodCode).C_GOODS_NAME : "";
                        _currentBienLai.IsCt6PhieuAn = _checkPhieu(_goodCode);

                        // Lines whose pay type is "CK"; this and column 8 add up to column 6.
                        _currentBienLai.CtValue7 = (_checkPhieu(_goodCode) == true ? _lstGoodsRelate.Where(p => p.CustomerType == invoice.C_CUSTOMER_TYPE
                        && p.C_GOODS_CODE == _goodCode && p.C_PAY_TYPE_DISPLAY == "CK").Sum(p => p.C_NUMBER) : _lstGoodsRelate.Where(p => p.CustomerType == invoice.C_CUSTOMER_TYPE
                        && p.C_GOODS_CODE == _goodCode && p.C_PAY_TYPE_DISPLAY == "CK").Sum(p => p.C_TOTAL_PAYMENT)); //Tổng Tiền
                        _currentBienLai.CtName7 = _currentBienLai.CtName6 + " CHUYỂN KHOẢN";
                        _currentBienLai.IsCt7PhieuAn = _currentBienLai.IsCt6PhieuAn;

                        // Lines whose pay type is not "CK", null included.
                        _currentBienLai.CtValue8 = (_checkPhieu(_goodCode) == true ? _lstGoodsRelate.Where(p => p.CustomerType == invoice.C_CUSTOMER_TYPE
                      && p.C_GOODS_CODE == _goodCode && p.C_PAY_TYPE_DISPLAY != "CK").Sum(p => p.C_NUMBER) : _lstGoodsRelate.Where(p => p.CustomerType == invoice.C_CUSTOMER_TYPE
                      && p.C_GOODS_CODE == _goodCode && p.C_PAY_TYPE_DISPLAY != "CK").Sum(p => p.C_TOTAL_PAYMENT)); //Tổng Tiền
                        _currentBienLai.CtName8 = _currentBienLai.CtName6 + " KHÔNG CHUYỂN KHOẢN";
                        _currentBienLai.IsCt8PhieuAn = _currentBienLai.IsCt6PhieuAn;
                        _lstBlReturn.Add(_currentBienLai);
                        break;
                    // Columns 7, 8 and 9, the last case that stays within columns 1 to 9 without
                    // wrapping.
                    case "CT7":
                        _currentBienLai.CtValue7 = (_checkPhieu(_goodCode) == true ? _lstGoodsRelate.Where(p => p.CustomerType == invoice.C_CUSTOMER_TYPE
                        && p.C_GOODS_CODE == _goodCode).Sum(p => p.C_NUMBER) : _lstGoodsRelate.Where(p => p.CustomerType == invoice.C_CUSTOMER_TYPE
                        && p.C_GOODS_CODE == _goodCode).Sum(p => p.C_TOTAL_PAYMENT)); //Tổng Tiền
                        _currentBienLai.CtName7 = _getSp(invoice, _lstGoodsRelate, _goodCode) != null ? _getSp(invoice, _lstGoodsRelate, _goodCode).C_GOODS_NAME : "";
                        _currentBienLai.IsCt7PhieuAn = _checkPhieu(_goodCode);

                        // Lines whose pay type is "CK"; this and column 9 add up to column 7.
                        _currentBienLai.CtValue8 = (_checkPhieu(_goodCode) == true ? _lstGoodsRelate.Where(p => p.CustomerType == invoice.C_CUSTOMER_TYPE
                        && p.C_GOODS_CODE == _goodCode && p.C_PAY_TYPE_DISPLAY == "CK").Sum(p => p.C_NUMBER) : _lstGoodsRelate.Where(p => p.CustomerType == invoice.C_CUSTOMER_TYPE
                        && p.C_GOODS_CODE == _goodCode && p.C_PAY_TYPE_DISPLAY == "CK").Sum(p => p.C_TOTAL_PAYMENT)); //Tổng Tiền
                        _currentBienLai.CtName8 = _currentBienLai.CtName7 + " CHUYỂN KHOẢN";
                        _currentBienLai.IsCt8PhieuAn = _currentBienLai.IsCt7PhieuAn;

                        // Lines whose pay type is not "CK", null included.
                        _currentBienLai.CtValue9 = (_checkPhieu(_goodCode) == true ? _lstGoodsRelate.Where(p => p.CustomerType == invoice.C_CUSTOMER_TYPE
                      && p.C_GOODS_CODE == _goodCode && p.C_PAY_TYPE_DISPLAY != "CK").Sum(p => p.C_NUMBER) : _lstGoodsRelate.Where(p => p.CustomerType == invoice.C_CUSTOMER_TYPE
                      && p.C_GOODS_CODE == _goodCode && p.C_PAY_TYPE_DISPLAY != "CK").Sum(p => p.C_TOTAL_PAYMENT)); //Tổng Tiền
                        _currentBienLai.CtName9 = _currentBienLai.CtName7 + " KHÔNG CHUYỂN KHOẢN";
                        _currentBienLai.IsCt9PhieuAn = _currentBienLai.IsCt7PhieuAn;
                        _lstBlReturn.Add(_currentBienLai);
                        break;
                    // Columns 8 and 9, then back to column 1 for the non-transfer share.
                    case "CT8":
                        _currentBienLai.CtValue8 = (_checkPhieu(_goodCode) == true ? _lstGoodsRelate.Where(p => p.CustomerType == invoice.C_CUSTOMER_TYPE
                        && p.C_GOODS_CODE == _goodCode).Sum(p => p.C_NUMBER) : _lstGoodsRelate.Where(p => p.CustomerType == invoice.C_CUSTOMER_TYPE
                        && p.C_GOODS_CODE == _goodCode).Sum(p => p.C_TOTAL_PAYMENT)); //Tổng Tiền
                        _currentBienLai.CtName8 = _getSp(invoice, _lstGoodsRelate, _goodCode) != null ? _getSp(invoice, _lstGoodsRelate, _goodCode).C_GOODS_NAME : "";
                        _currentBienLai.IsCt8PhieuAn = _checkPhieu(_goodCode);

                        // Lines whose pay type is "CK" go to column 9.
                        _currentBienLai.CtValue9 = (_checkPhieu(_goodCode) == true ? _lstGoodsRelate.Where(p => p.CustomerType == invoice.C_CUSTOMER_TYPE
                        && p.C_GOODS_CODE == _goodCode && p.C_PAY_TYPE_DISPLAY == "CK").Sum(p => p.C_NUMBER) : _lstGoodsRelate.Where(p => p.CustomerType == invoice.C_CUSTOMER_TYPE
                        && p.C_GOODS_CODE == _goodCode && p.C_PAY_TYPE_DISPLAY == "CK").Sum(p => p.C_TOTAL_PAYMENT)); //Tổng Tiền
                        _currentBienLai.CtName9 = _currentBienLai.CtName8 + " CHUYỂN KHOẢN";
                        _currentBienLai.IsCt9PhieuAn = _currentBienLai.IsCt8PhieuAn;

                        // The non-"CK" share lands in column 1, not column 10, so column 1 here
                        // sits to the right of column 9 in meaning though it is numbered first.
                        _currentBienLai.CtValue1 = (_checkPhieu(_goodCode) == true ? _lstGoodsRelate.Where(p => p.CustomerType == invoice.C_CUSTOMER_TYPE
                     && p.C_GOODS_CODE == _goodCode && p.C_PAY_TYPE_DISPLAY != "CK").Sum(p => p.C_NUMBER) : _lstGoodsRelate.Where(p => p.CustomerType == invoice.C_CUSTOMER_TYPE
                     && p.C_GOODS_CODE == _goodCode && p.C_PAY_TYPE_DISPLAY != "CK").Sum(p => p.C_TOTAL_PAYMENT)); //Tổng Tiền
                        // Column 1's title is built from column 8's name, which keeps the three
                        // related titles together even though column 1 is numbered first.
                        _currentBienLai.CtName1 = _currentBienLai.CtName8 + " KHÔNG CHUYỂN KHOẢN";
                        _currentBienLai.IsCt1PhieuAn = _currentBienLai.IsCt8PhieuAn;
                        _lstBlReturn.Add(_currentBienLai);
                        break;
                    // Column 9, then back to columns 1 and 2 for the split.
                    case "CT9":
                        _currentBienLai.CtValue9 = (_checkPhieu(_goodCode) == true ? _lstGoodsRelate.Where(p => p.CustomerType == invoice.C_CUSTOMER_TYPE
                        && p.C_GOODS_CODE == _goodCode).Sum(p => p.C_NUMBER) : _lstGoodsRelate.Where(p => p.CustomerType == invoice.C_CUSTOMER_TYPE
                        && p.C_GOODS_CODE == _goodCode).Sum(p => p.C_TOTAL_PAYMENT)); //Tổng Tiền
                        _currentBienLai.CtName9 = _getSp(invoice, _lstGoodsRelate, _goodCode) != null ? _getSp(invoice, _lstGoodsRelate, _goodCode).C_GOODS_NAME : "";
                        _currentBienLai.IsCt9PhieuAn = _checkPhieu(_goodCode);

                        // Lines whose pay type is "CK" go to column 1.
                        _currentBienLai.CtValue1 = (_checkPhieu(_goodCode) == true ? _lstGoodsRelate.Where(p => p.CustomerType == invoice.C_CUSTOMER_TYPE
                         && p.C_GOODS_CODE == _goodCode && p.C_PAY_TYPE_DISPLAY == "CK").Sum(p => p.C_NUMBER) : _lstGoodsRelate.Where(p => p.CustomerType == invoice.C_CUSTOMER_TYPE
                         && p.C_GOODS_CODE == _goodCode && p.C_PAY_TYPE_DISPLAY == "CK").Sum(p => p.C_TOTAL_PAYMENT)); //Tổng Tiền
                        _currentBienLai.CtName1 = _currentBienLai.CtName9 + " CHUYỂN KHOẢN";
                        _currentBienLai.IsCt1PhieuAn = _currentBienLai.IsCt9PhieuAn;

                        // Lines whose pay type is not "CK" go to column 2; columns 1 and 2 add up
                        // to column 9.
                        _currentBienLai.CtValue2 = (_checkPhieu(_goodCode) == true ? _lstGoodsRelate.Where(p => p.CustomerType == invoice.C_CUSTOMER_TYPE
                     && p.C_GOODS_CODE == _goodCode && p.C_PAY_TYPE_DISPLAY != "CK").Sum(p => p.C_NUMBER) : _lstGoodsRelate.Where(p => p.CustomerType == invoice.C_CUSTOMER_TYPE
                     && p.C_GOODS_CODE == _goodCode && p.C_PAY_TYPE_DISPLAY != "CK").Sum(p => p.C_TOTAL_PAYMENT)); //Tổng Tiền
                        _currentBienLai.CtName2 = _currentBienLai.CtName9 + " KHÔNG CHUYỂN KHOẢN";
                        _currentBienLai.IsCt2PhieuAn = _currentBienLai.IsCt9PhieuAn;
                        _lstBlReturn.Add(_currentBienLai);
                        break;
                }
              
            }
            // Sorting happens before numbering, so Stt follows the report's order of class, then
            // FirstName.
            _lstBlReturn = _lstBlReturn.OrderBy(c => c.MaLop).ThenBy(c => c.FirstName).ToList();
            // Counter for the row numbers; it is pre-incremented, so the first row gets 1.
            int _index = 0;
            // One pass sets each row's number and total. For three rows after sorting, Stt becomes
            // 1, 2 and 3.
            _lstBlReturn.Select(item => item).ToList().ForEach(p => {
                //Tinh lai so thu tu
                p.Stt = ++_index;

                //Cong don lai tong tien tu cac cot
                p.TongTien = 0;
                // TongTien adds each of the twenty columns whose hidden flag is false, converting
                // each value with _attemptConvertDecimal. The method fills at most three columns,
                // so the rest add only whatever value and flag the row already has. For example,
                // with CT4 and a false flag, the sum adds columns 4, 5 and 6, and since columns 5
                // and 6 together equal column 4, it is halved at the end to give column 4's amount.
                if (!p.IsCt1PhieuAn)
                    p.TongTien = p.TongTien + NumberUtils._attemptConvertDecimal(p.CtValue1);
                if (!p.IsCt2PhieuAn)
                    p.TongTien = p.TongTien + NumberUtils._attemptConvertDecimal(p.CtValue2);
                if (!p.IsCt3PhieuAn)
                    p.TongTien = p.TongTien + NumberUtils._attemptConvertDecimal(p.CtValue3);
                if (!p.IsCt4PhieuAn)
                    p.TongTien = p.TongTien + NumberUtils._attemptConvertDecimal(p.CtValue4);
                if (!p.IsCt5PhieuAn)
                    p.TongTien = p.TongTien + NumberUtils._attemptConvertDecimal(p.CtValue5);
                if (!p.IsCt6PhieuAn)
                    p.TongTien = p.TongTien + NumberUtils._attemptConvertDecimal(p.CtValue6);
                if (!p.IsCt7PhieuAn)
                    p.TongTien = p.TongTien + NumberUtils._attemptConvertDecimal(p.CtValue7);
                if (!p.IsCt8PhieuAn)
                    p.TongTien = p.TongTien + NumberUtils._attemptConvertDecimal(p.CtValue8);
                if (!p.IsCt9PhieuAn)
                    p.TongTien = p.TongTien + NumberUtils._attemptConvertDecimal(p.CtValue9);
                if (!p.IsCt10PhieuAn)
                    p.TongTien = p.TongTien + NumberUtils._attemptConvertDecimal(p.CtValue10);
                if (!p.IsCt11PhieuAn)
                    p.TongTien = p.TongTien + NumberUtils._attemptConvertDecimal(p.CtValue11);
                if (!p.IsCt12PhieuAn)
                    p.TongTien = p.TongTien + NumberUtils._attemptConvertDecimal(p.CtValue12);
                if (!p.IsCt13PhieuAn)
                    p.TongTien = p.TongTien + NumberUtils._attemptConvertDecimal(p.CtValue13);
                if (!p.IsCt14PhieuAn)
                    p.TongTien = p.TongTien + NumberUtils._attemptConvertDecimal(p.CtValue14);
                if (!p.IsCt15PhieuAn)
                    p.TongTien = p.TongTien + NumberUtils._attemptConvertDecimal(p.CtValue15);
                if (!p.IsCt16PhieuAn)
                    p.TongTien = p.TongTien + NumberUtils._attemptConvertDecimal(p.CtValue16);
                if (!p.IsCt17PhieuAn)
                    p.TongTien = p.TongTien + NumberUtils._attemptConvertDecimal(p.CtValue17);
                if (!p.IsCt18PhieuAn)
                    p.TongTien = p.TongTien + NumberUtils._attemptConvertDecimal(p.CtValue18);
                if (!p.IsCt19PhieuAn)
                    p.TongTien = p.TongTien + NumberUtils._attemptConvertDecimal(p.CtValue19);
                if (!p.IsCt20PhieuAn)
                    p.TongTien = p.TongTien + NumberUtils._attemptConvertDecimal(p.CtValue20);
                // The two split columns repeat the main column, so the sum above counts it twice.
                p.TongTien = p.TongTien / 2;
            });
            // Returns the sorted, numbered rows; the list's contents are fixed once the pass above
            // has run.
            return _lstBlReturn;
        } 
    } 
  
}
