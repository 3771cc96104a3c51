/*
 * Turns the first invoice record, its unit record, its line items and, for adjustment types 3 and
 * 5, an earlier invoice record into one XmlDocument. The single static method builds the tree
 * top-down and in a fixed order: a general-information group, the issuer and buyer groups, a
 * numbered list of line items, an optional totals block with per-rate sums, and finally empty
 * root-level placeholders. Every number passes through one of two ConvertObject helpers, chosen by
 * the current thread culture's name, with digit patterns fetched once up front and commas stripped
 * from the result. Most elements are appended only when their text is non-empty, while a few are
 * always appended, even when empty. Before the items are written, the method reassigns C_ORDER on
 * every item in the list it was given.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading;
using System.ComponentModel.DataAnnotations.Schema;
using System.Globalization;
using System.Xml;
using IXVILIA.LIB.Library;
namespace IXVILIA.LIB.Model
{
    public partial class InvoiceModel : IXVILIA.LIB.Database.MySql.mysql_t_ihd_invoice, ICloneable
    {
        /// <summary>
        /// Only _lst[0] is read, so _lst needs at least one element, and any further records are
        /// ignored. _oFormTypeModel is read for InvoiceTypeName before any null test, so it must be
        /// non-null. _objHDGoc is dereferenced only when adjustment_type is 3 or 5, and it is
        /// needed then even if _oFormTypeModelHĐGoc is supplied. _lstSanpham and _objUnitModel are
        /// used unconditionally. The result is returned without being saved or validated.
        /// </summary>
        public static XmlDocument _createInvoiceXmlTT78(objSettings _objSettings, List<InvoiceModel> _lst, InvoiceModel _objHDGoc, List<GoodsRelateInvoiceModel> _lstSanpham, UnitModel _objUnitModel, FormTypeModel _oFormTypeModel, FormTypeModel _oFormTypeModelHĐGoc)
        {
            try
            {
                // Refreshing the cached culture data before reading CurrentCulture means the name
                // comparisons and number formatting below use the current regional settings rather
                // than values cached earlier in the thread's life.
                Thread.CurrentThread.CurrentCulture.ClearCachedData();
                // Captured once. Every numeric field compares its Name with "vi-VN" to choose
                // between _convertDecimalToStringN and _convertDecimalDisplayInvoice, so all
                // numbers in one document use the same helper.
                CultureInfo currentCulture = Thread.CurrentThread.CurrentCulture;


                DateTime? _dateTime = null;

                // When the first record has no invoice date, the fallback value comes from
                // vDateTime._getDateTime with the settings and false.
                if (!_lst[0].C_INVOICE_DATE.HasValue)
                {
                    _dateTime = vDateTime._getDateTime(_objSettings, false);
                }
                else _dateTime = _lst[0].C_INVOICE_DATE;


                // The header, buyer group and totals all read from this one record.
                InvoiceModel _oInvoice = _lst[0];
                // Each pattern is keyed by a field-kind code together with the invoice's
                // C_STRUCTURE_DECIMAL, the settings and the currency. The patterns are computed
                // once here and reused for every line. SO_LUONG feeds SLuong, DON_GIA feeds DGia,
                // THANH_TIEN feeds ThTien, and TIEN_CHIETKHAU feeds STCKhau.
                var _formatQuantity = Publib._formatTypeMoney(vString._getValueToString(_lst[0].C_STRUCTURE_DECIMAL), "SO_LUONG", _objSettings, _lst[0].C_MONEY_TYPE);
                var _formatPrice = Publib._formatTypeMoney(vString._getValueToString(_lst[0].C_STRUCTURE_DECIMAL), "DON_GIA", _objSettings, _lst[0].C_MONEY_TYPE);
                var _formatToTalMoney = Publib._formatTypeMoney(vString._getValueToString(_lst[0].C_STRUCTURE_DECIMAL), "THANH_TIEN", _objSettings, _lst[0].C_MONEY_TYPE);
                var _formatToTalMoneyDisCount = Publib._formatTypeMoney(vString._getValueToString(_lst[0].C_STRUCTURE_DECIMAL), "TIEN_CHIETKHAU", _objSettings, _lst[0].C_MONEY_TYPE);
                // VAT formats both the per-line and the per-rate TSuat. TIEN_THUE formats TThue
                // and TgTThue. TONG_TIEN formats TgTCThue and TgTTTBSo. TY_LE_CK formats TLCKhau.
                var _formatVat = Publib._formatTypeMoney(vString._getValueToString(_lst[0].C_STRUCTURE_DECIMAL), "VAT", _objSettings, _lst[0].C_MONEY_TYPE);
                var _formatToTalMoneyVat = Publib._formatTypeMoney(vString._getValueToString(_lst[0].C_STRUCTURE_DECIMAL), "TIEN_THUE", _objSettings, _lst[0].C_MONEY_TYPE);
                var _formatTong = Publib._formatTypeMoney(vString._getValueToString(_lst[0].C_STRUCTURE_DECIMAL), "TONG_TIEN", _objSettings, _lst[0].C_MONEY_TYPE);
                var _formatPercentDisCount = Publib._formatTypeMoney(vString._getValueToString(_lst[0].C_STRUCTURE_DECIMAL), "TY_LE_CK", _objSettings, _lst[0].C_MONEY_TYPE);

                var _xmldToc = new XmlDocument();

                // The declaration is appended before the root element so that it comes first in
                // the document.
                XmlNode docNode = _xmldToc.CreateXmlDeclaration("1.0", "UTF-8", null);
                _xmldToc.AppendChild(docNode);

                // HDon is the single root. DLHDon holds the invoice data. DLQRCode, MCCQT and
                // DSCKS are appended to HDon at the end, so they follow DLHDon in append order.
                var hDon = _xmldToc.CreateElement("HDon");
                _xmldToc.AppendChild(hDon);

                var DLHDon = _xmldToc.CreateElement("DLHDon");
                hDon.AppendChild(DLHDon);
                var TTChung = _xmldToc.CreateElement("TTChung");
                DLHDon.AppendChild(TTChung);

                // The version element is always emitted with this fixed text, whatever the input.
                var node_PBan = _xmldToc.CreateElement("PBan");
                node_PBan.InnerText = "2.0.0";
                TTChung.AppendChild(node_PBan);

                // Omitted when the form type has no type name.
                var THDon = _xmldToc.CreateElement("THDon");
                THDon.InnerText = _oFormTypeModel.InvoiceTypeName;
                if (vString._getValueToString(THDon.InnerText).Length > 0)
                    TTChung.AppendChild(THDon);

                var KHMSHDon = _xmldToc.CreateElement("KHMSHDon");
                // The form-type record takes priority, and the invoice's own C_NUMBER_FORM is used
                // only when _oFormTypeModel is null. KHHDon below follows the same rule for the
                // symbol.
                KHMSHDon.InnerText = _oFormTypeModel != null ? vString._getValueToString(_oFormTypeModel.C_NUMBER_FORM) : vString._getValueToString(_oInvoice.C_NUMBER_FORM);
                if (vString._getValueToString(KHMSHDon.InnerText).Length > 0)
                    TTChung.AppendChild(KHMSHDon);

                var KHHDon = _xmldToc.CreateElement("KHHDon");
                KHHDon.InnerText = _oFormTypeModel != null ? vString._getValueToString(_oFormTypeModel.C_SYMBOL) : vString._getValueToString(_oInvoice.C_SYMBOL);
                if (vString._getValueToString(KHHDon.InnerText).Length > 0)
                    TTChung.AppendChild(KHHDon);

                var SHDon = _xmldToc.CreateElement("SHDon");
                // The invoice number is passed through NumberUtils._attemptConvertInt and back to
                // text, so the element carries the converted number rather than the stored string.
                SHDon.InnerText = NumberUtils._attemptConvertInt(_oInvoice.C_INVOICE_NUMBER).ToString();
                if (vString._getValueToString(SHDon.InnerText).Length > 0)
                    TTChung.AppendChild(SHDon);

                // Because the text is assigned as empty, the length check always fails and MHSo is
                // never appended. The same holds for SBKe, NBKe, MSTTCGP, MSTDVNUNLHDon,
                // TDVNUNLHDon and DCDVNUNLDon. Assigning real text is enough to emit any of them.
                var MHSo = _xmldToc.CreateElement("MHSo");
                MHSo.InnerText = "";
                if (vString._getValueToString(MHSo.InnerText).Length > 0)
                    TTChung.AppendChild(MHSo);

                var NLap = _xmldToc.CreateElement("NLap");
                // With no invoice date the text stays empty and NLap is left out. The letter T in
                // the pattern is not a format specifier, so it is copied literally between the
                // date and the time.
                if (_oInvoice.C_INVOICE_DATE.HasValue)
                    NLap.InnerText = _oInvoice.C_INVOICE_DATE.Value.ToString("yyyy-MM-ddTHH:mm:ss");
                if (vString._getValueToString(NLap.InnerText).Length > 0)
                    TTChung.AppendChild(NLap);

                var SBKe = _xmldToc.CreateElement("SBKe");
                SBKe.InnerText = "";
                if (vString._getValueToString(SBKe.InnerText).Length > 0)
                    TTChung.AppendChild(SBKe);

                var NBKe = _xmldToc.CreateElement("NBKe");
                NBKe.InnerText = "";
                if (vString._getValueToString(NBKe.InnerText).Length > 0)
                    TTChung.AppendChild(NBKe);

                var DVTTe = _xmldToc.CreateElement("DVTTe");
                // The currency code is written as stored, and the element is omitted when it is
                // empty.
                DVTTe.InnerText = _oInvoice.C_MONEY_TYPE;
                if (vString._getValueToString(DVTTe.InnerText).Length > 0)
                    TTChung.AppendChild(DVTTe);

                var TGia = _xmldToc.CreateElement("TGia");
                // Only the exact text "0" is replaced by "1". Any other value, including other
                // spellings of zero, goes through the decimal conversion with AfterDecimalNumber
                // places.
                if (_oInvoice.C_EXCHANG_RATE == "0")
                    TGia.InnerText = "1";
                else
                {
                    // The helper is chosen by culture name, and Replace then strips every comma
                    // from its output. For example, a helper result of "23,500" becomes "23500".
                    // This same pattern of choice and stripping repeats for every numeric field
                    // below.
                    if (currentCulture.Name == "vi-VN")
                        TGia.InnerText = ConvertObject._convertDecimalToStringN("", NumberUtils._attemptConvertDecimal(_oInvoice.C_EXCHANG_RATE), _objSettings._oSystemPara.AfterDecimalNumber).Replace(",", "");
                    else
                        TGia.InnerText = ConvertObject._convertDecimalDisplayInvoice("", NumberUtils._attemptConvertDecimal(_oInvoice.C_EXCHANG_RATE), _objSettings._oSystemPara.AfterDecimalNumber).Replace(",", "");
                }
                if (vString._getValueToString(TGia.InnerText).Length > 0)
                    TTChung.AppendChild(TGia);

                var HTTToan = _xmldToc.CreateElement("HTTToan");
                // The payment-type text is copied from the invoice as is.
                HTTToan.InnerText = _oInvoice.C_PAY_TYPE;
                if (vString._getValueToString(HTTToan.InnerText).Length > 0)
                    TTChung.AppendChild(HTTToan);

                var MSTTCGP = _xmldToc.CreateElement("MSTTCGP");
                MSTTCGP.InnerText = "";
                if (vString._getValueToString(MSTTCGP.InnerText).Length > 0)
                    TTChung.AppendChild(MSTTCGP);

                var MSTDVNUNLHDon = _xmldToc.CreateElement("MSTDVNUNLHDon");
                MSTDVNUNLHDon.InnerText = "";
                if (vString._getValueToString(MSTDVNUNLHDon.InnerText).Length > 0)
                    TTChung.AppendChild(MSTDVNUNLHDon);

                var TDVNUNLHDon = _xmldToc.CreateElement("TDVNUNLHDon");
                TDVNUNLHDon.InnerText = "";
                if (vString._getValueToString(TDVNUNLHDon.InnerText).Length > 0)
                    TTChung.AppendChild(TDVNUNLHDon);

                var DCDVNUNLDon = _xmldToc.CreateElement("DCDVNUNLDon");
                DCDVNUNLDon.InnerText = "";
                if (vString._getValueToString(DCDVNUNLDon.InnerText).Length > 0)
                    TTChung.AppendChild(DCDVNUNLDon);

                // The related-invoice group is built only for adjustment types "3" and "5". For
                // type 3, TCHDon gets "1", and for type 5 it gets "2". Every other type produces
                // no TTHDLQuan at all.
                if (vString._getValueToString(_oInvoice.adjustment_type) == "3" || vString._getValueToString(_oInvoice.adjustment_type) == "5")
                {
                    var TTHDLQuan = _xmldToc.CreateElement("TTHDLQuan");
                    TTChung.AppendChild(TTHDLQuan);

                    var TCHDon = _xmldToc.CreateElement("TCHDon");
                    if (vString._getValueToString(_oInvoice.adjustment_type) == "3")
                        TCHDon.InnerText = "1";
                    if (vString._getValueToString(_oInvoice.adjustment_type) == "5")
                        TCHDon.InnerText = "2";
                    if (vString._getValueToString(TCHDon.InnerText).Length > 0)
                        TTHDLQuan.AppendChild(TCHDon);

                    // Unlike its siblings, LHDCLQuan is appended even though its text is always
                    // empty.
                    var LHDCLQuan = _xmldToc.CreateElement("LHDCLQuan");
                    LHDCLQuan.InnerText = "";
                    TTHDLQuan.AppendChild(LHDCLQuan);

                    var KHMSHDCLQuan = _xmldToc.CreateElement("KHMSHDCLQuan");
                    // The earlier invoice's form type is preferred, and _objHDGoc.C_NUMBER_FORM is
                    // used only when _oFormTypeModelHĐGoc is null. KHHDCLQuan repeats this for the
                    // symbol.
                    KHMSHDCLQuan.InnerText = _oFormTypeModelHĐGoc != null ? vString._getValueToString(_oFormTypeModelHĐGoc.C_NUMBER_FORM) : vString._getValueToString(_objHDGoc.C_NUMBER_FORM);
                    if (vString._getValueToString(KHMSHDCLQuan.InnerText).Length > 0)
                        TTHDLQuan.AppendChild(KHMSHDCLQuan);

                    var KHHDCLQuan = _xmldToc.CreateElement("KHHDCLQuan");
                    KHHDCLQuan.InnerText = _oFormTypeModelHĐGoc != null ? vString._getValueToString(_oFormTypeModelHĐGoc.C_SYMBOL) : vString._getValueToString(_objHDGoc.C_SYMBOL);
                    if (vString._getValueToString(KHHDCLQuan.InnerText).Length > 0)
                        TTHDLQuan.AppendChild(KHHDCLQuan);

                    var SHDCLQuan = _xmldToc.CreateElement("SHDCLQuan");
                    // SHDCLQuan always reads _objHDGoc, with no form-type fallback. Its number
                    // goes through the same integer conversion as SHDon.
                    SHDCLQuan.InnerText = NumberUtils._attemptConvertInt(_objHDGoc.C_INVOICE_NUMBER).ToString();
                    if (vString._getValueToString(SHDCLQuan.InnerText).Length > 0)
                        TTHDLQuan.AppendChild(SHDCLQuan);

                    var NLHDCLQuan = _xmldToc.CreateElement("NLHDCLQuan");
                    // If the earlier invoice has no date, NLHDCLQuan is left out. Otherwise it
                    // uses the same pattern as NLap.
                    if (_objHDGoc.C_INVOICE_DATE.HasValue)
                        NLHDCLQuan.InnerText = _objHDGoc.C_INVOICE_DATE.Value.ToString("yyyy-MM-ddTHH:mm:ss");
                    if (vString._getValueToString(NLHDCLQuan.InnerText).Length > 0)
                        TTHDLQuan.AppendChild(NLHDCLQuan);

                    var GChu = _xmldToc.CreateElement("GChu");
                    // The note on the invoice appears only inside the related-invoice group, so it
                    // is written only for adjustment types 3 and 5.
                    GChu.InnerText = vString._getValueToString(_oInvoice.C_NOTE_ON_INVOICE);
                    if (vString._getValueToString(GChu.InnerText).Length > 0)
                        TTHDLQuan.AppendChild(GChu);
                }

                // TTKhac is always appended as the last child of TTChung, after the optional
                // related-invoice group.
                var TTKhac = _xmldToc.CreateElement("TTKhac");
                TTChung.AppendChild(TTKhac);

                // NDHDon receives, in order, NBan, NMua, DSHHDVu and, unless suppressed, TToan.
                var NDHDon = _xmldToc.CreateElement("NDHDon");
                DLHDon.AppendChild(NDHDon);

                var NBan = _xmldToc.CreateElement("NBan");
                NDHDon.AppendChild(NBan);

                // The issuer details come from _objUnitModel, not from the invoice record.
                var T1 = _xmldToc.CreateElement("Ten");
                T1.InnerText = _objUnitModel.C_NAME;
                if (vString._getValueToString(T1.InnerText).Length > 0)
                    NBan.AppendChild(T1);

                var M1 = _xmldToc.CreateElement("MST");
                M1.InnerText = _objUnitModel.C_TAX_CODE;
                if (vString._getValueToString(M1.InnerText).Length > 0)
                    NBan.AppendChild(M1);

                var D1 = _xmldToc.CreateElement("DChi");
                // The unit's C_ADRESS is used when it is non-empty; otherwise C_TRANSITION_ADRESS
                // is used. For example, an empty C_ADRESS with C_TRANSITION_ADRESS "X" writes "X".
                D1.InnerText = vString._getValueToString(_objUnitModel.C_ADRESS) == "" ? vString._getValueToString(_objUnitModel.C_TRANSITION_ADRESS) : vString._getValueToString(_objUnitModel.C_ADRESS);
                if (vString._getValueToString(D1.InnerText).Length > 0)
                    NBan.AppendChild(D1);

                var S1 = _xmldToc.CreateElement("SDThoai");
                S1.InnerText = _objUnitModel.C_MOBILE;
                if (vString._getValueToString(S1.InnerText).Length > 0)
                    NBan.AppendChild(S1);

                var DC1 = _xmldToc.CreateElement("DCTDTu");
                DC1.InnerText = _objUnitModel.C_EMAIL;
                if (vString._getValueToString(DC1.InnerText).Length > 0)
                    NBan.AppendChild(DC1);

                var STK1 = _xmldToc.CreateElement("STKNHang");
                STK1.InnerText = _objUnitModel.C_ACCOUNT_BANK;
                if (vString._getValueToString(STK1.InnerText).Length > 0)
                    NBan.AppendChild(STK1);

                var TN1 = _xmldToc.CreateElement("TNHang");
                TN1.InnerText = _objUnitModel.C_BANK_NAME;
                if (vString._getValueToString(TN1.InnerText).Length > 0)
                    NBan.AppendChild(TN1);

                var FAX1 = _xmldToc.CreateElement("Fax");
                FAX1.InnerText = _objUnitModel.C_FAX;
                if (vString._getValueToString(FAX1.InnerText).Length > 0)
                    NBan.AppendChild(FAX1);

                var WEB1 = _xmldToc.CreateElement("Website");
                WEB1.InnerText = _objUnitModel.C_WEBSITE;
                if (vString._getValueToString(WEB1.InnerText).Length > 0)
                    NBan.AppendChild(WEB1);

                // This TTKhac is always appended, even though it is empty, and it closes the
                // issuer group.
                var TTK1 = _xmldToc.CreateElement("TTKhac");
                NBan.AppendChild(TTK1);

                var NMua = _xmldToc.CreateElement("NMua");
                NDHDon.AppendChild(NMua);

                // All buyer details come from the invoice record itself, and each one is omitted
                // when it is empty.
                var T2 = _xmldToc.CreateElement("Ten");
                T2.InnerText = _oInvoice.C_CUSTOMER_NAME;
                if (vString._getValueToString(T2.InnerText).Length > 0)
                    NMua.AppendChild(T2);

                var M2 = _xmldToc.CreateElement("MST");
                M2.InnerText = _oInvoice.C_TAX_CODE;
                if (vString._getValueToString(M2.InnerText).Length > 0)
                    NMua.AppendChild(M2);

                var D2 = _xmldToc.CreateElement("DChi");
                D2.InnerText = _oInvoice.C_CONTACT_ADRESS;
                if (vString._getValueToString(D2.InnerText).Length > 0)
                    NMua.AppendChild(D2);

                var MK2 = _xmldToc.CreateElement("MKHang");
                MK2.InnerText = _oInvoice.C_CUSTOMER_CODE;
                if (vString._getValueToString(MK2.InnerText).Length > 0)
                    NMua.AppendChild(MK2);

                var S2 = _xmldToc.CreateElement("SDThoai");
                S2.InnerText = _oInvoice.C_CONTACT_MOBILE;
                if (vString._getValueToString(S2.InnerText).Length > 0)
                    NMua.AppendChild(S2);

                var DC2 = _xmldToc.CreateElement("DCTDTu");
                DC2.InnerText = _oInvoice.C_CONTACT_EMAIL;
                if (vString._getValueToString(DC2.InnerText).Length > 0)
                    NMua.AppendChild(DC2);

                var HVT2 = _xmldToc.CreateElement("HVTNMHang");
                HVT2.InnerText = _oInvoice.C_CONTACT_NAME;
                if (vString._getValueToString(HVT2.InnerText).Length > 0)
                    NMua.AppendChild(HVT2);

                var STK2 = _xmldToc.CreateElement("STKNHang");
                STK2.InnerText = _oInvoice.C_ACCOUNT_NUMBER;
                if (vString._getValueToString(STK2.InnerText).Length > 0)
                    NMua.AppendChild(STK2);

                var TN2 = _xmldToc.CreateElement("TNHang");
                TN2.InnerText = _oInvoice.C_BANK_NUMBER;
                if (vString._getValueToString(TN2.InnerText).Length > 0)
                    NMua.AppendChild(TN2);

                // This TTKhac is always appended, even though it is empty, and it closes the buyer
                // group.
                var TTK2 = _xmldToc.CreateElement("TTKhac");
                NMua.AppendChild(TTK2);

                // Numbering walks the list in its given order, and _index counts up from 1. In
                // estate mode, items whose C_ORDER is 0 or null get 0 and are skipped in the
                // count. Otherwise every non-null order gets the next number, and null orders stay
                // null. For example, orders [5, 0, null, 9] become [1, 0, 0, 2] in estate mode and
                // [1, 2, null, 3] otherwise.
                List<GoodsRelateInvoiceModel> lstSP = _lstSanpham;
                int _index = 0;
                lstSP.Select(_item => _item).ToList().ForEach(p =>
                {
                    if (p.C_ORDER != null)
                    {
                        if (_objSettings._oSystemPara.IsEstate)
                        {
                            if (p.C_ORDER != 0)
                            {
                                p.C_ORDER = _index += 1;
                            }
                        }
                        else
                            p.C_ORDER = _index += 1;
                    }
                    else
                    {
                        if (_objSettings._oSystemPara.IsEstate)
                            p.C_ORDER = 0;
                    }

                });

                // DSHHDVu always gets one HHDVu per item in lstSP, in list order. This includes
                // zero-numbered items, promotion lines, discount lines and comment lines.
                var DSHHDVu = _xmldToc.CreateElement("DSHHDVu");
                NDHDon.AppendChild(DSHHDVu);

                foreach (var itemSP in lstSP)
                {
                    var HHDVu = _xmldToc.CreateElement("HHDVu");
                    DSHHDVu.AppendChild(HHDVu);

                    // The first true flag wins, in the order promotion, discount, comment. For
                    // example, an item with both IsDisCount and IsComment set gets "3". An item
                    // with none of these flags set gets "1".
                    string TChat = "1";
                    if (itemSP.IsPromotion)
                        TChat = "2";
                    else if (itemSP.IsDisCount)
                        TChat = "3";
                    else if (itemSP.IsComment)
                        TChat = "4";
                    //TChat
                    //1: Hàng hóa, dịch vụ; 2:Khuyến mại; 3: Chiết khấu thương mại (Chiết khấu theo đơn hàng/khoản mua hàng không phân bổ được cho hàng hóa/dịch vụ đã ghi trên các dòng hàng hóa dịch vụ tại tab thông tin hàng hóa, dịch vụ; 4 Ghi chú diễn giải

                    var TChat1 = _xmldToc.CreateElement("TChat");
                    // TChat is always written, so every HHDVu has at least this child.
                    TChat1.InnerText = TChat;
                    HHDVu.AppendChild(TChat1);

                    var STT = _xmldToc.CreateElement("STT");
                    // STT carries the number assigned by the renumbering pass above.
                    STT.InnerText = itemSP.C_ORDER.ToString();
                    if (vString._getValueToString(STT.InnerText).Length > 0)
                        HHDVu.AppendChild(STT);

                    var MHHDVu = _xmldToc.CreateElement("MHHDVu");
                    MHHDVu.InnerText = itemSP.C_GOODS_CODE;
                    if (vString._getValueToString(MHHDVu.InnerText).Length > 0)
                        HHDVu.AppendChild(MHHDVu);

                    var THHDVu = _xmldToc.CreateElement("THHDVu");
                    THHDVu.InnerText = itemSP.C_GOODS_NAME;
                    if (vString._getValueToString(THHDVu.InnerText).Length > 0)
                        HHDVu.AppendChild(THHDVu);

                    var DVTinh = _xmldToc.CreateElement("DVTinh");
                    DVTinh.InnerText = itemSP.C_CAL_UNIT;
                    if (vString._getValueToString(DVTinh.InnerText).Length > 0)
                        HHDVu.AppendChild(DVTinh);

                    var SLuong = _xmldToc.CreateElement("SLuong");
                    // Each numeric child is written only when its source value is non-null. A null
                    // quantity leaves SLuong out entirely, while a zero is still formatted and
                    // written.
                    if (itemSP.C_NUMBER != null)
                    {
                        if (currentCulture.Name == "vi-VN")
                            SLuong.InnerText = ConvertObject._convertDecimalToStringN("", NumberUtils._attemptConvertDecimal(itemSP.C_NUMBER), _formatQuantity).Replace(",", "");
                        else
                            SLuong.InnerText = ConvertObject._convertDecimalDisplayInvoice("", NumberUtils._attemptConvertDecimal(itemSP.C_NUMBER), _formatQuantity).Replace(",", "");
                        if (vString._getValueToString(SLuong.InnerText).Length > 0)
                            HHDVu.AppendChild(SLuong);
                    }

                    var DGia = _xmldToc.CreateElement("DGia");
                    if (itemSP.C_PRICE != null)
                    {
                        if (currentCulture.Name == "vi-VN")
                            DGia.InnerText = ConvertObject._convertDecimalToStringN("", NumberUtils._attemptConvertDecimal(itemSP.C_PRICE), _formatPrice).Replace(",", "");
                        else
                            DGia.InnerText = ConvertObject._convertDecimalDisplayInvoice("", NumberUtils._attemptConvertDecimal(itemSP.C_PRICE), _formatPrice).Replace(",", "");
                        if (vString._getValueToString(DGia.InnerText).Length > 0)
                            HHDVu.AppendChild(DGia);
                    }

                    // TLCKhau is the discount rate and uses the TY_LE_CK pattern. STCKhau, the
                    // discount amount, uses TIEN_CHIETKHAU instead.
                    var TLCKhau = _xmldToc.CreateElement("TLCKhau");
                    if (itemSP.C_DISCOUNT != null)
                    {
                        if (currentCulture.Name == "vi-VN")
                            TLCKhau.InnerText = ConvertObject._convertDecimalToStringN("", NumberUtils._attemptConvertDecimal(itemSP.C_DISCOUNT), _formatPercentDisCount).Replace(",", "");
                        else
                            TLCKhau.InnerText = ConvertObject._convertDecimalDisplayInvoice("", NumberUtils._attemptConvertDecimal(itemSP.C_DISCOUNT), _formatPercentDisCount).Replace(",", "");
                        if (vString._getValueToString(TLCKhau.InnerText).Length > 0)
                            HHDVu.AppendChild(TLCKhau);
                    }

                    var STCKhau = _xmldToc.CreateElement("STCKhau");
                    if (itemSP.C_TOTAL_DISCOUNT != null)
                    {
                        if (currentCulture.Name == "vi-VN")
                            STCKhau.InnerText = ConvertObject._convertDecimalToStringN("", NumberUtils._attemptConvertDecimal(itemSP.C_TOTAL_DISCOUNT), _formatToTalMoneyDisCount).Replace(",", "");
                        else
                            STCKhau.InnerText = ConvertObject._convertDecimalDisplayInvoice("", NumberUtils._attemptConvertDecimal(itemSP.C_TOTAL_DISCOUNT), _formatToTalMoneyDisCount).Replace(",", "");
                        if (vString._getValueToString(STCKhau.InnerText).Length > 0)
                            HHDVu.AppendChild(STCKhau);
                    }

                    // ThTien is the line's C_MONEY as stored. It is not recomputed from quantity,
                    // price or discount.
                    var ThTien = _xmldToc.CreateElement("ThTien");
                    if (itemSP.C_MONEY != null)
                    {
                        if (currentCulture.Name == "vi-VN")
                            ThTien.InnerText = ConvertObject._convertDecimalToStringN("", NumberUtils._attemptConvertDecimal(itemSP.C_MONEY), _formatToTalMoney).Replace(",", "");
                        else
                            ThTien.InnerText = ConvertObject._convertDecimalDisplayInvoice("", NumberUtils._attemptConvertDecimal(itemSP.C_MONEY), _formatToTalMoney).Replace(",", "");
                        if (vString._getValueToString(ThTien.InnerText).Length > 0)
                            HHDVu.AppendChild(ThTien);
                    }

                    // The per-line rate uses the VAT pattern, the same one used for the per-rate
                    // summary below. Equal rates therefore print identically in both places.
                    var TSuat = _xmldToc.CreateElement("TSuat");
                    if (itemSP.C_VAT != null)
                    {
                        if (currentCulture.Name == "vi-VN")
                            TSuat.InnerText = ConvertObject._convertDecimalToStringN("", NumberUtils._attemptConvertDecimal(itemSP.C_VAT), _formatVat).Replace(",", "");
                        else
                            TSuat.InnerText = ConvertObject._convertDecimalDisplayInvoice("", NumberUtils._attemptConvertDecimal(itemSP.C_VAT), _formatVat).Replace(",", "");

                        if (vString._getValueToString(TSuat.InnerText).Length > 0)
                            HHDVu.AppendChild(TSuat);
                    }

                    // This TTKhac is always appended as the last child of each HHDVu.
                    var TTKhac1_ = _xmldToc.CreateElement("TTKhac");
                    HHDVu.AppendChild(TTKhac1_);
                }

                // When C_ADJUSTED_FORM is exactly "DC_KHONG_THAY_DOI_TIEN", the whole totals block
                // is skipped and NDHDon ends after the item list. Any other value emits it.
                if (vString._getValueToString(_oInvoice.C_ADJUSTED_FORM) != "DC_KHONG_THAY_DOI_TIEN")
                {
                    var TToan = _xmldToc.CreateElement("TToan");
                    NDHDon.AppendChild(TToan);

                    var THTTLTSuat = _xmldToc.CreateElement("THTTLTSuat");
                    TToan.AppendChild(THTTLTSuat);

                    // GroupBy keeps groups in order of the first appearance of each rate, and one
                    // representative item per rate drives one LTSuat. For example, rates [10, 8,
                    // 10] with money [100, 50, 200] give two entries: rate 10 with ThTien 300,
                    // then rate 8 with ThTien 50. Every line counts toward its rate's sums,
                    // whatever its TChat.
                    List<GoodsRelateInvoiceModel> _listThueTSuat = lstSP.GroupBy(p => p.C_VAT).Select(g => g.First()).ToList();
                    foreach (var itemSP in _listThueTSuat)
                    {
                        var LTSuat = _xmldToc.CreateElement("LTSuat");
                        THTTLTSuat.AppendChild(LTSuat);

                        var TSuat = _xmldToc.CreateElement("TSuat");
                        // For a group whose rate is null, TSuat is left out, but ThTien and TThue
                        // are still written for that group.
                        if (itemSP.C_VAT != null)
                        {
                            if (currentCulture.Name == "vi-VN")
                                TSuat.InnerText = ConvertObject._convertDecimalToStringN("", NumberUtils._attemptConvertDecimal(itemSP.C_VAT), _formatVat).Replace(",", "");
                            else
                                TSuat.InnerText = ConvertObject._convertDecimalDisplayInvoice("", NumberUtils._attemptConvertDecimal(itemSP.C_VAT), _formatVat).Replace(",", "");

                            if (vString._getValueToString(TSuat.InnerText).Length > 0)
                                LTSuat.AppendChild(TSuat);
                        }

                        var ThTien = _xmldToc.CreateElement("ThTien");

                        // The per-rate amounts are re-summed from every item that has the same
                        // C_VAT. They are not taken from any invoice-level field.
                        if (currentCulture.Name == "vi-VN")
                            ThTien.InnerText = ConvertObject._convertDecimalToStringN("", NumberUtils._attemptConvertDecimal(
                                                                                                            lstSP.Where(p => p.C_VAT == itemSP.C_VAT).Sum(p => p.C_MONEY)), _formatToTalMoney).Replace(",", "");
                        else
                            ThTien.InnerText = ConvertObject._convertDecimalDisplayInvoice("", NumberUtils._attemptConvertDecimal(
                                                                                                            lstSP.Where(p => p.C_VAT == itemSP.C_VAT).Sum(p => p.C_MONEY)), _formatToTalMoney).Replace(",", "");

                        if (vString._getValueToString(ThTien.InnerText).Length > 0)
                            LTSuat.AppendChild(ThTien);

                        // The rate's tax is summed the same way, from C_TOTAL_VAT of the items,
                        // and it is formatted with the TIEN_THUE pattern.
                        var TThue = _xmldToc.CreateElement("TThue");
                        if (currentCulture.Name == "vi-VN")
                            TThue.InnerText = ConvertObject._convertDecimalToStringN("", NumberUtils._attemptConvertDecimal(
                                                                                                            lstSP.Where(p => p.C_VAT == itemSP.C_VAT).Sum(p => p.C_TOTAL_VAT)), _formatToTalMoneyVat).Replace(",", "");
                        else
                            TThue.InnerText = ConvertObject._convertDecimalDisplayInvoice("", NumberUtils._attemptConvertDecimal(
                                                                                                            lstSP.Where(p => p.C_VAT == itemSP.C_VAT).Sum(p => p.C_TOTAL_VAT)), _formatToTalMoneyVat).Replace(",", "");
                        if (vString._getValueToString(TThue.InnerText).Length > 0)
                            LTSuat.AppendChild(TThue);
                    }

                    // The overall totals are taken from the invoice record's C_TOTAL and
                    // C_TOTAL_VAT, not recomputed from the items. They may therefore differ from
                    // the sum of the per-rate entries if the stored values disagree.
                    var TgTCThue = _xmldToc.CreateElement("TgTCThue");
                    if (_oInvoice.C_TOTAL != null)
                    {
                        if (currentCulture.Name == "vi-VN")
                            TgTCThue.InnerText = ConvertObject._convertDecimalToStringN("", NumberUtils._attemptConvertDecimal(_oInvoice.C_TOTAL), _formatTong).Replace(",", "");
                        else
                            TgTCThue.InnerText = ConvertObject._convertDecimalDisplayInvoice("", NumberUtils._attemptConvertDecimal(_oInvoice.C_TOTAL), _formatTong).Replace(",", "");
                        if (vString._getValueToString(TgTCThue.InnerText).Length > 0)
                            TToan.AppendChild(TgTCThue);
                    }


                    var TgTThue = _xmldToc.CreateElement("TgTThue");
                    if (_oInvoice.C_TOTAL_VAT != null)
                    {
                        if (currentCulture.Name == "vi-VN")
                            TgTThue.InnerText = ConvertObject._convertDecimalToStringN("", NumberUtils._attemptConvertDecimal(_oInvoice.C_TOTAL_VAT), _formatToTalMoneyVat).Replace(",", "");
                        else
                            TgTThue.InnerText = ConvertObject._convertDecimalDisplayInvoice("", NumberUtils._attemptConvertDecimal(_oInvoice.C_TOTAL_VAT), _formatToTalMoneyVat).Replace(",", "");
                        if (vString._getValueToString(TgTThue.InnerText).Length > 0)
                            TToan.AppendChild(TgTThue);
                    }

                    // DSLPhi gets one LPhi per item, each holding an empty TLPhi and an empty
                    // TPhi. For example, three items give three empty LPhi entries.
                    var DSLPhi = _xmldToc.CreateElement("DSLPhi");
                    TToan.AppendChild(DSLPhi);

                    foreach (var itemSP in lstSP)
                    {
                        var LPhi = _xmldToc.CreateElement("LPhi");
                        DSLPhi.AppendChild(LPhi);

                        var TLPhi = _xmldToc.CreateElement("TLPhi");
                        TLPhi.InnerText = "";
                        LPhi.AppendChild(TLPhi);

                        var TPhi = _xmldToc.CreateElement("TPhi");
                        TPhi.InnerText = "";
                        LPhi.AppendChild(TPhi);
                    }

                    // TTCKTMai is always appended with empty text.
                    var TTCKTMai = _xmldToc.CreateElement("TTCKTMai");
                    TTCKTMai.InnerText = "";
                    TToan.AppendChild(TTCKTMai);

                    var TgTTTBSo = _xmldToc.CreateElement("TgTTTBSo");
                    // The payable amount comes from C_TOTAL_PAYMENT and is formatted with the same
                    // TONG_TIEN pattern as TgTCThue.
                    if (_oInvoice.C_TOTAL_PAYMENT != null)
                    {
                        if (currentCulture.Name == "vi-VN")
                            TgTTTBSo.InnerText = ConvertObject._convertDecimalToStringN("", NumberUtils._attemptConvertDecimal(_oInvoice.C_TOTAL_PAYMENT),
                                                                                    _formatTong).Replace(",", "");
                        else
                            TgTTTBSo.InnerText = ConvertObject._convertDecimalDisplayInvoice("", NumberUtils._attemptConvertDecimal(_oInvoice.C_TOTAL_PAYMENT),
                                                                                    _formatTong).Replace(",", "");
                        if (vString._getValueToString(TgTTTBSo.InnerText).Length > 0)
                            TToan.AppendChild(TgTTTBSo);
                    }

                    var TgTTTBChu = _xmldToc.CreateElement("TgTTTBChu");
                    // The amount in words is copied as stored, and it is omitted when empty.
                    TgTTTBChu.InnerText = _oInvoice.C_TOTAL_PAYMENT_WORD;
                    if (vString._getValueToString(TgTTTBChu.InnerText).Length > 0)
                        TToan.AppendChild(TgTTTBChu);

                    // This TTKhac is always appended as the last child of TToan.
                    var TTKhac2 = _xmldToc.CreateElement("TTKhac");
                    TToan.AppendChild(TTKhac2);
                }

                // This TTKhac is appended to DLHDon after NDHDon, so it is the final child of the
                // data part.
                var TTKhac11 = _xmldToc.CreateElement("TTKhac");
                DLHDon.AppendChild(TTKhac11);

                // DLQRCode is written at root level after DLHDon and is always empty here.
                var DLQRCode = _xmldToc.CreateElement("DLQRCode");
                DLQRCode.InnerText = "";
                hDon.AppendChild(DLQRCode);

                var MCCQT = _xmldToc.CreateElement("MCCQT"); //Mã CQT do CQT cấp
                MCCQT.InnerText = "";
                hDon.AppendChild(MCCQT);

                // DSCKS holds four empty children: NBan, NMua, CQT and CCKSKhac. Nothing in this
                // method fills them.
                var DSCKS = _xmldToc.CreateElement("DSCKS");
                hDon.AppendChild(DSCKS);

                var NBanKS = _xmldToc.CreateElement("NBan");
                DSCKS.AppendChild(NBanKS);

                var NMuaKS = _xmldToc.CreateElement("NMua");
                DSCKS.AppendChild(NMuaKS);

                var CQT = _xmldToc.CreateElement("CQT");
                DSCKS.AppendChild(CQT);

                var CCKSKhac = _xmldToc.CreateElement("CCKSKhac");
                DSCKS.AppendChild(CCKSKhac);

                // The document is returned in memory. Saving or serializing it is left to the
                // caller.
                return _xmldToc;
            }
            catch
            {
                // A bare throw rethrows any failure with its original stack trace, so the caller
                // never receives a partly built document.
                throw;
            }
        }
    }
}
