/*
 * Builds one XmlDocument per kind of local data (goods, customers, payment methods, other
 * catalogues, system settings, users, release notices, catalogue types, activity logs, invoices
 * with their line items, next invoice numbers and service packages). Every builder produces the
 * same envelope: a transaction root holding a data element, in one unprefixed namespace, with the
 * models the caller has already loaded copied in as text. Local codes and statuses are mapped to
 * the target codes, and numbers are formatted by the thread's culture and by digit counts from
 * Publib._formatTypeMoney. _pushDataFromV2ToV3 then validates any of these documents against a
 * local schema named after its type, compresses it, checks its size against a limit fetched from
 * the service and posts it. The goods builder and the push share state through each good's C_NOTE:
 * the builder stamps and saves it as awaiting conversion, and a successful push rewrites it as
 * converted.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Xml;
using IXVILIA.LIB.API.Input;
using IXVILIA.LIB.API.Output;
using IXVILIA.LIB.Library;
using MySql.Data.MySqlClient;
using Newtonsoft.Json;
using System.Data;
using System.Data.SqlClient;
using System.Windows.Forms;
using IXVILIA.LIB.Model;

namespace IXVILIA.LIB.Model
{
    /// <summary>
    /// Carries one web conversion registration as plain string properties, and also hosts the
    /// static builders and the upload routine. The static methods never create an instance, so they
    /// never read or write these properties.
    /// </summary>
    public class objThongTinDangKyCDWebs
    {
        /// <summary>
        /// Every property is a string, the dates included, so values are carried exactly as
        /// received and nothing in this class parses, trims or validates them.
        /// </summary>
        public string id { set; get; }
        public string service_registration_id { set; get; }
        public string contact_name { set; get; }
        public string mobile { set; get; }
        public string email { set; get; }
        public string switch_status { set; get; }
        public string reason { set; get; }
        public string report_file_id { set; get; }
        public string signer_name { set; get; }
        public string error_message { set; get; }
        /// <summary>
        /// The registration, proposal, signing, activation and finish dates are held as text rather
        /// than DateTime, so a blank or malformed value is carried through unchanged instead of
        /// failing on assignment.
        /// </summary>
        public string registration_date { set; get; }
        public string proposed_date { set; get; }
        public string sign_date { set; get; }
        public string active_date { set; get; }
        public string finish_date { set; get; }
        public string ReEmail { set; get; }
        /// <summary>
        /// Builds one goods file. Only goods whose C_NOTE is blank are eligible, and rows are added
        /// until the running size reaches the limit. Every included good is stamped
        /// "HHOA;&lt;_sttFile&gt;;CHO_CHUYEN_DOI" and saved through GoodsModel._update before the
        /// document is returned, and _recordAmount receives how many rows were written. Stamped
        /// goods no longer have a blank note, so the next call with the next _sttFile picks up the
        /// goods this file left out. A result with no rows means every good has been stamped.
        /// </summary>
        public static XmlDocument _createHHOAXml(IXVILIA.LIB.Library.objSettings _objSettings, List<GoodsModel> _listGood, int _sttFile, ref int _recordAmount)
        {
            // _prefix stays empty, so every element is written in the default namespace with no
            // prefix. _urn is the same namespace that _pushDataFromV2ToV3 passes to the schema
            // validator, so the builders and the push must change it together.
            string _prefix = "";
            string _urn = "http://invoice-portal.example/v1";

            // ClearCachedData drops the culture data cached for the thread's current culture
            // before its name is read. The vi-VN checks below therefore see the current regional
            // settings rather than values cached earlier in the process.
            System.Threading.Thread.CurrentThread.CurrentCulture.ClearCachedData();
            System.Globalization.CultureInfo ci = System.Threading.Thread.CurrentThread.CurrentCulture;

            // A fresh document is created for every call, so one returned document corresponds to
            // exactly one uploaded file and to one value of _sttFile.
            XmlDocument xmlDoc = new XmlDocument();
            // _size accumulates what Publib._getSizeFile returns for each finished row's OuterXml.
            // It is the only thing that limits how many goods go into one file; the number of
            // goods itself is not capped.
            long _size = 0;
            // The declaration says UTF-8. The push sends xmlDoc.InnerXml, which it encodes on its
            // own, so the declaration does not decide the bytes that are sent.
            XmlNode docNode = xmlDoc.CreateXmlDeclaration("1.0", "UTF-8", null);
            xmlDoc.AppendChild(docNode);

            // Root, then data, is the transaction/data envelope that every builder in this class
            // produces. Rows are appended under data in list order.
            XmlElement ndRoot = xmlDoc.CreateElement("transaction", _urn);
            ndRoot.Prefix = _prefix;
            xmlDoc.AppendChild(ndRoot);

            XmlElement ndData = xmlDoc.CreateElement("data", _urn);
            ndData.Prefix = _prefix;
            ndRoot.AppendChild(ndData);

            // The filter assigns a new list to the parameter, so the caller's list object is not
            // reordered or shortened. Goods with any note at all are skipped, including goods
            // stamped by an earlier file number.
            _listGood = _listGood.Where(p => vString._getValueToString(p.C_NOTE) == "").ToList();

            // _listGoodUpload holds exactly the goods written as rows, so the record count and the
            // saving step after the loop cover the same set and never include a skipped good.
            List<GoodsModel> _listGoodUpload = new List<GoodsModel>();
            foreach (GoodsModel _itemGood in _listGood)
            {
                // The limit is checked before a row is added, using integer division. With rows of
                // 30000 each, after three rows _size is 90000 and 90000/1024 is 87, so a fourth
                // row is added; that makes 120000, or 117, and every later good is skipped. A file
                // can therefore pass the threshold by one row. continue, not break, keeps the loop
                // running but adds nothing, and the skipped goods keep their blank notes for the
                // next file.
                if ((_size / 1024) >= 100)
                    continue;

                long _sizeTemp = 0;
                // The note encodes the file type, the file number and the waiting status; for
                // example _sttFile 4 gives "HHOA;4;CHO_CHUYEN_DOI". It is set on the model before
                // the note element is built, so the row's note element carries this stamp.
                _itemGood.C_NOTE = "HHOA;" + _sttFile + ";CHO_CHUYEN_DOI";
                _listGoodUpload.Add(_itemGood);
                // Each row is appended to data before its children are filled, so when its
                // OuterXml is measured at the end it already holds every child element.
                XmlElement ndRow = xmlDoc.CreateElement("row", _urn);
                ndRow.Prefix = _prefix;
                ndData.AppendChild(ndRow);
                {
                    // The id is always written, even when blank, because vString._getValueToString
                    // supplies the text directly without a length test.
                    XmlElement ndId = xmlDoc.CreateElement("id", _urn);
                    ndId.Prefix = _prefix;
                    ndId.InnerText = vString._getValueToString(_itemGood.PK_GOODS);
                    ndRow.AppendChild(ndId);

                    // The optional text fields all follow one pattern: the element is always
                    // created and appended, and text is set only when the source value is
                    // non-blank. Every row therefore has the same elements in the same order,
                    // whatever data is missing.
                    XmlElement ndGroupCode = xmlDoc.CreateElement("group_code", _urn);
                    ndGroupCode.Prefix = _prefix;
                    if (vString._getValueToString(_itemGood.C_GROUP_GOODS).Length > 0)
                        ndGroupCode.InnerText = vString._getValueToString(_itemGood.C_GROUP_GOODS);
                    ndRow.AppendChild(ndGroupCode);

                    // code and name take C_GOODS_CODE and C_GOODS_NAME unchanged. Duplicate codes
                    // in the source produce duplicate rows, because no check is made here.
                    XmlElement ndCode = xmlDoc.CreateElement("code", _urn);
                    ndCode.Prefix = _prefix;
                    if (vString._getValueToString(_itemGood.C_GOODS_CODE).Length > 0)
                        ndCode.InnerText = vString._getValueToString(_itemGood.C_GOODS_CODE);
                    ndRow.AppendChild(ndCode);

                    XmlElement ndName = xmlDoc.CreateElement("name", _urn);
                    ndName.Prefix = _prefix;
                    if (vString._getValueToString(_itemGood.C_GOODS_NAME).Length > 0)
                        ndName.InnerText = vString._getValueToString(_itemGood.C_GOODS_NAME);
                    ndRow.AppendChild(ndName);

                    // unit_code takes C_CAL_UNIT as stored; no lookup against the unit catalogue
                    // happens in this builder.
                    XmlElement ndUnitCode = xmlDoc.CreateElement("unit_code", _urn);
                    ndUnitCode.Prefix = _prefix;
                    if (vString._getValueToString(_itemGood.C_CAL_UNIT).Length > 0)
                        ndUnitCode.InnerText = vString._getValueToString(_itemGood.C_CAL_UNIT);
                    ndRow.AppendChild(ndUnitCode);

                    // number_per_invoice is always written empty; no goods property feeds it.
                    XmlElement ndNumberPerInvoice = xmlDoc.CreateElement("number_per_invoice", _urn);
                    ndNumberPerInvoice.Prefix = _prefix;
                    ndRow.AppendChild(ndNumberPerInvoice);

                    XmlElement ndPrice = xmlDoc.CreateElement("price", _urn);
                    ndPrice.Prefix = _prefix;
                    // A null price leaves the element empty. Otherwise the price goes through
                    // NumberUtils._attemptConvertDecimal and is formatted to 5 decimal places by a
                    // formatter chosen by culture.
                    if (_itemGood.C_PRICE != null)
                    {
                        // Under the vi-VN culture ConvertObject._convertDecimalToStringN formats
                        // the number; every other culture uses
                        // ConvertObject._convertDecimalDisplayInvoice. In both cases every comma
                        // is then removed from the formatted text before it becomes element
                        // content.
                        if (ci.Name == "vi-VN")
                            ndPrice.InnerText = ConvertObject._convertDecimalToStringN("", NumberUtils._attemptConvertDecimal(_itemGood.C_PRICE), 5).Replace(",", "");
                        else
                            ndPrice.InnerText = ConvertObject._convertDecimalDisplayInvoice("", NumberUtils._attemptConvertDecimal(_itemGood.C_PRICE), 5).Replace(",", "");
                    }
                    ndRow.AppendChild(ndPrice);

                    XmlElement ndVat = xmlDoc.CreateElement("vat", _urn);
                    ndVat.Prefix = _prefix;
                    // VAT has three outcomes. Null becomes "-1", the same value the invoice
                    // builder uses as its own VAT group. A value that Publib._IsDecimal accepts is
                    // formatted to 5 decimals like the price. Anything else goes through
                    // NumberUtils._attemptConvertInt and is written as an integer.
                    if (_itemGood.C_VAT == null)
                        ndVat.InnerText = "-1";
                    else
                    {
                        if (Publib._IsDecimal(_itemGood.C_VAT))
                        {
                            if (ci.Name == "vi-VN")
                                ndVat.InnerText = ConvertObject._convertDecimalToStringN("", NumberUtils._attemptConvertDecimal(_itemGood.C_VAT), 5).Replace(",", "");
                            else
                                ndVat.InnerText = ConvertObject._convertDecimalDisplayInvoice("", NumberUtils._attemptConvertDecimal(_itemGood.C_VAT), 5).Replace(",", "");
                        }
                        else
                            ndVat.InnerText = NumberUtils._attemptConvertInt(_itemGood.C_VAT).ToString();
                    }
                    ndRow.AppendChild(ndVat);

                    XmlElement ndDiscount = xmlDoc.CreateElement("discount", _urn);
                    ndDiscount.Prefix = _prefix;
                    // Discount follows the price rule: null leaves the element empty, and any
                    // other value is formatted to 5 decimals with commas removed.
                    if (_itemGood.C_DISCOUNT != null)
                    {
                        if (ci.Name == "vi-VN")
                            ndDiscount.InnerText = ConvertObject._convertDecimalToStringN("", NumberUtils._attemptConvertDecimal(_itemGood.C_DISCOUNT), 5).Replace(",", "");
                        else
                            ndDiscount.InnerText = ConvertObject._convertDecimalDisplayInvoice("", NumberUtils._attemptConvertDecimal(_itemGood.C_DISCOUNT), 5).Replace(",", "");
                    }
                    ndRow.AppendChild(ndDiscount);

                    XmlElement ndOrder = xmlDoc.CreateElement("order", _urn);
                    ndOrder.Prefix = _prefix;
                    // order is copied as text without renumbering, so its values and gaps are
                    // whatever the local table holds.
                    if (vString._getValueToString(_itemGood.C_ORDER).Length > 0)
                        ndOrder.InnerText = vString._getValueToString(_itemGood.C_ORDER);
                    ndRow.AppendChild(ndOrder);

                    // accountant_number is always written empty; no goods property feeds it.
                    XmlElement ndAccountantNumber = xmlDoc.CreateElement("accountant_number", _urn);
                    ndAccountantNumber.Prefix = _prefix;
                    ndRow.AppendChild(ndAccountantNumber);

                    // once_per_month, once_per_year and once_per_day are fixed at "0" for every
                    // good, whatever the local data says.
                    XmlElement ndOncePerMonth = xmlDoc.CreateElement("once_per_month", _urn);
                    ndOncePerMonth.Prefix = _prefix;
                    ndOncePerMonth.InnerText = "0";
                    ndRow.AppendChild(ndOncePerMonth);

                    XmlElement ndOncePerYear = xmlDoc.CreateElement("once_per_year", _urn);
                    ndOncePerYear.Prefix = _prefix;
                    ndOncePerYear.InnerText = "0";
                    ndRow.AppendChild(ndOncePerYear);

                    XmlElement ndOncePerDay = xmlDoc.CreateElement("once_per_day", _urn);
                    ndOncePerDay.Prefix = _prefix;
                    ndOncePerDay.InnerText = "0";
                    ndRow.AppendChild(ndOncePerDay);

                    // C_NOTE was overwritten above and the filter only admitted blank notes, so
                    // this element always carries the "HHOA;n;CHO_CHUYEN_DOI" stamp, never an
                    // original note.
                    XmlElement ndNote = xmlDoc.CreateElement("note", _urn);
                    ndNote.Prefix = _prefix;
                    if (vString._getValueToString(_itemGood.C_NOTE).Length > 0)
                        ndNote.InnerText = vString._getValueToString(_itemGood.C_NOTE);
                    ndRow.AppendChild(ndNote);

                    // search_able is fixed at "1" for every good.
                    XmlElement ndSearchAble = xmlDoc.CreateElement("search_able", _urn);
                    ndSearchAble.Prefix = _prefix;
                    ndSearchAble.InnerText = "1";
                    ndRow.AppendChild(ndSearchAble);

                    // status is copied as stored, with no code mapping, unlike invoice statuses.
                    XmlElement ndStatus = xmlDoc.CreateElement("status", _urn);
                    ndStatus.Prefix = _prefix;
                    if (vString._getValueToString(_itemGood.C_STATUS).Length > 0)
                        ndStatus.InnerText = vString._getValueToString(_itemGood.C_STATUS);
                    ndRow.AppendChild(ndStatus);

                    // import_from_crm and is_clear are fixed at "0" for every good.
                    XmlElement ndImportFromCrm = xmlDoc.CreateElement("import_from_crm", _urn);
                    ndImportFromCrm.Prefix = _prefix;
                    ndImportFromCrm.InnerText = "0";
                    ndRow.AppendChild(ndImportFromCrm);

                    XmlElement ndIsClear = xmlDoc.CreateElement("is_clear", _urn);
                    ndIsClear.Prefix = _prefix;
                    ndIsClear.InnerText = "0";
                    ndRow.AppendChild(ndIsClear);

                    // created_at and updated_at both hold the local time of export, not a stored
                    // date, in a pattern with no time zone offset. Each DateTime.Now call is
                    // separate, so the two values can differ by the time that passes between them.
                    XmlElement ndCreatedAt = xmlDoc.CreateElement("created_at", _urn);
                    ndCreatedAt.Prefix = _prefix;
                    ndCreatedAt.InnerText = DateTime.Now.ToString("yyyy-MM-ddTHH:mm:ss");
                    ndRow.AppendChild(ndCreatedAt);

                    XmlElement ndUpdatedAt = xmlDoc.CreateElement("updated_at", _urn);
                    ndUpdatedAt.Prefix = _prefix;
                    ndUpdatedAt.InnerText = DateTime.Now.ToString("yyyy-MM-ddTHH:mm:ss");
                    ndRow.AppendChild(ndUpdatedAt);

                    // The row is measured only after all its children are appended, so the size
                    // added covers the whole row, including its tags.
                    _sizeTemp = Publib._getSizeFile(ndRow.OuterXml);
                    _size = _size + _sizeTemp;
                }
            }
            // _recordAmount is set only after the loop, so if building throws before this point
            // the caller's variable keeps its previous value.
            _recordAmount = _listGoodUpload.Count;
            (from item in _listGoodUpload
             select item).ToList().ForEach(p =>
             {
                 // Saving happens only after the whole document is built. Each included good is
                 // written back with its new note, so from this point those goods are left out of
                 // later calls whatever the upload result. Only the push moves their notes on to
                 // DA_CHUYEN_DOI.
                 GoodsModel._update(_objSettings, p, true);
             });
            return xmlDoc;
        }

        /// <summary>
        /// Builds the customer file with one row per customer and no size limit or filtering. Field
        /// values are copied as text, the optional ones only when non-blank, and is_clear and the
        /// two timestamps are filled in by the builder. Unlike the goods builder, it neither counts
        /// rows nor saves anything back to the local tables.
        /// </summary>
        public static XmlDocument _createKHANGXml(List<CustomerModel> _listCustomer)
        {
            string _prefix = "";
            string _urn = "http://invoice-portal.example/v1";

            System.Threading.Thread.CurrentThread.CurrentCulture.ClearCachedData();
            System.Globalization.CultureInfo ci = System.Threading.Thread.CurrentThread.CurrentCulture;

            XmlDocument xmlDoc = new XmlDocument();
            XmlNode docNode = xmlDoc.CreateXmlDeclaration("1.0", "UTF-8", null);
            xmlDoc.AppendChild(docNode);

            XmlElement ndRoot = xmlDoc.CreateElement("transaction", _urn);
            ndRoot.Prefix = _prefix;
            xmlDoc.AppendChild(ndRoot);

            XmlElement ndData = xmlDoc.CreateElement("data", _urn);
            ndData.Prefix = _prefix;
            ndRoot.AppendChild(ndData);

            // Rows follow the list order, and duplicate customers in the list become duplicate
            // rows, because ids are not checked here.
            foreach (CustomerModel item in _listCustomer)
            {
                XmlElement ndRow = xmlDoc.CreateElement("row", _urn);
                ndRow.Prefix = _prefix;
                ndData.AppendChild(ndRow);
                {
                    // The id is written only when PK_CUSTOMER is non-blank, so a customer without
                    // a key still gets a row, with an empty id element.
                    XmlElement ndId = xmlDoc.CreateElement("id", _urn);
                    ndId.Prefix = _prefix;
                    if (vString._getValueToString(item.PK_CUSTOMER).Length > 0)
                        ndId.InnerText = vString._getValueToString(item.PK_CUSTOMER);
                    ndRow.AppendChild(ndId);

                    XmlElement ndCode = xmlDoc.CreateElement("code", _urn);
                    ndCode.Prefix = _prefix;
                    if (vString._getValueToString(item.C_CODE).Length > 0)
                        ndCode.InnerText = vString._getValueToString(item.C_CODE);
                    ndRow.AppendChild(ndCode);

                    // tax_code is copied as stored; its format is not checked here, so any
                    // checking happens only against the schema at push time.
                    XmlElement ndTaxCode = xmlDoc.CreateElement("tax_code", _urn);
                    ndTaxCode.Prefix = _prefix;
                    if (vString._getValueToString(item.C_TAX_CODE).Length > 0)
                        ndTaxCode.InnerText = vString._getValueToString(item.C_TAX_CODE);
                    ndRow.AppendChild(ndTaxCode);

                    XmlElement ndName = xmlDoc.CreateElement("name", _urn);
                    ndName.Prefix = _prefix;
                    if (vString._getValueToString(item.C_NAME).Length > 0)
                        ndName.InnerText = vString._getValueToString(item.C_NAME);
                    ndRow.AppendChild(ndName);

                    // business_address comes from C_ADRESS and transaction_address from
                    // C_TRANSITION_ADRESS. The source property names are used as they stand.
                    XmlElement ndBusinessAddress = xmlDoc.CreateElement("business_address", _urn);
                    ndBusinessAddress.Prefix = _prefix;
                    if (vString._getValueToString(item.C_ADRESS).Length > 0)
                        ndBusinessAddress.InnerText = vString._getValueToString(item.C_ADRESS);
                    ndRow.AppendChild(ndBusinessAddress);

                    XmlElement ndTransactionAddress = xmlDoc.CreateElement("transaction_address", _urn);
                    ndTransactionAddress.Prefix = _prefix;
                    if (vString._getValueToString(item.C_TRANSITION_ADRESS).Length > 0)
                        ndTransactionAddress.InnerText = vString._getValueToString(item.C_TRANSITION_ADRESS);
                    ndRow.AppendChild(ndTransactionAddress);

                    XmlElement ndGroupCode = xmlDoc.CreateElement("group_code", _urn);
                    ndGroupCode.Prefix = _prefix;
                    if (vString._getValueToString(item.C_GROUP_CODE).Length > 0)
                        ndGroupCode.InnerText = vString._getValueToString(item.C_GROUP_CODE);
                    ndRow.AppendChild(ndGroupCode);

                    // surrogate_name takes C_REPLICENTATIVE and surrogate_position takes
                    // C_POSITION, both only when non-blank.
                    XmlElement ndSurrogateName = xmlDoc.CreateElement("surrogate_name", _urn);
                    ndSurrogateName.Prefix = _prefix;
                    if (vString._getValueToString(item.C_REPLICENTATIVE).Length > 0)
                        ndSurrogateName.InnerText = vString._getValueToString(item.C_REPLICENTATIVE);
                    ndRow.AppendChild(ndSurrogateName);

                    XmlElement ndSurrogatePosition = xmlDoc.CreateElement("surrogate_position", _urn);
                    ndSurrogatePosition.Prefix = _prefix;
                    if (vString._getValueToString(item.C_POSITION).Length > 0)
                        ndSurrogatePosition.InnerText = vString._getValueToString(item.C_POSITION);
                    ndRow.AppendChild(ndSurrogatePosition);

                    // bank_account_number and bank_name come from C_ACCOUNT_BANK and C_BANK_NAME
                    // respectively, each copied as text.
                    XmlElement ndBankAccountNumber = xmlDoc.CreateElement("bank_account_number", _urn);
                    ndBankAccountNumber.Prefix = _prefix;
                    if (vString._getValueToString(item.C_ACCOUNT_BANK).Length > 0)
                        ndBankAccountNumber.InnerText = vString._getValueToString(item.C_ACCOUNT_BANK);
                    ndRow.AppendChild(ndBankAccountNumber);

                    XmlElement ndBankName = xmlDoc.CreateElement("bank_name", _urn);
                    ndBankName.Prefix = _prefix;
                    if (vString._getValueToString(item.C_BANK_NAME).Length > 0)
                        ndBankName.InnerText = vString._getValueToString(item.C_BANK_NAME);
                    ndRow.AppendChild(ndBankName);

                    // contact_person_name, contact_mobile and email come from the customer's
                    // contact fields as stored; nothing here checks the mobile or email format.
                    XmlElement ndContactPersonName = xmlDoc.CreateElement("contact_person_name", _urn);
                    ndContactPersonName.Prefix = _prefix;
                    if (vString._getValueToString(item.C_CONTACT_NAME).Length > 0)
                        ndContactPersonName.InnerText = vString._getValueToString(item.C_CONTACT_NAME);
                    ndRow.AppendChild(ndContactPersonName);

                    XmlElement ndContactMobile = xmlDoc.CreateElement("contact_mobile", _urn);
                    ndContactMobile.Prefix = _prefix;
                    if (vString._getValueToString(item.C_MOBILE).Length > 0)
                        ndContactMobile.InnerText = vString._getValueToString(item.C_MOBILE);
                    ndRow.AppendChild(ndContactMobile);

                    XmlElement ndEmail = xmlDoc.CreateElement("email", _urn);
                    ndEmail.Prefix = _prefix;
                    if (vString._getValueToString(item.C_EMAIL).Length > 0)
                        ndEmail.InnerText = vString._getValueToString(item.C_EMAIL);
                    ndRow.AppendChild(ndEmail);

                    // student_reduce_rate_code takes C_FREE_REDUCED and object_code takes
                    // C_CUSTOMER_OBJECT, passed through without mapping to target codes.
                    XmlElement ndStudentReduceRateCode = xmlDoc.CreateElement("student_reduce_rate_code", _urn);
                    ndStudentReduceRateCode.Prefix = _prefix;
                    if (vString._getValueToString(item.C_FREE_REDUCED).Length > 0)
                        ndStudentReduceRateCode.InnerText = vString._getValueToString(item.C_FREE_REDUCED);
                    ndRow.AppendChild(ndStudentReduceRateCode);

                    XmlElement ndObjectCode = xmlDoc.CreateElement("object_code", _urn);
                    ndObjectCode.Prefix = _prefix;
                    if (vString._getValueToString(item.C_CUSTOMER_OBJECT).Length > 0)
                        ndObjectCode.InnerText = vString._getValueToString(item.C_CUSTOMER_OBJECT);
                    ndRow.AppendChild(ndObjectCode);

                    // order, note and status pass through unchanged; no status mapping is applied
                    // to customers.
                    XmlElement ndOrder = xmlDoc.CreateElement("order", _urn);
                    ndOrder.Prefix = _prefix;
                    if (vString._getValueToString(item.C_ORDER).Length > 0)
                        ndOrder.InnerText = vString._getValueToString(item.C_ORDER);
                    ndRow.AppendChild(ndOrder);

                    XmlElement ndNote = xmlDoc.CreateElement("note", _urn);
                    ndNote.Prefix = _prefix;
                    if (vString._getValueToString(item.C_NOTE).Length > 0)
                        ndNote.InnerText = vString._getValueToString(item.C_NOTE);
                    ndRow.AppendChild(ndNote);

                    XmlElement ndStatus = xmlDoc.CreateElement("status", _urn);
                    ndStatus.Prefix = _prefix;
                    if (vString._getValueToString(item.C_STATUS).Length > 0)
                        ndStatus.InnerText = vString._getValueToString(item.C_STATUS);
                    ndRow.AppendChild(ndStatus);

                    // is_clear is fixed at "0" for every customer.
                    XmlElement ndIsClear = xmlDoc.CreateElement("is_clear", _urn);
                    ndIsClear.Prefix = _prefix;
                    ndIsClear.InnerText = "0";
                    ndRow.AppendChild(ndIsClear);

                    // Both timestamps are the export time, so a customer's original creation time
                    // is not carried into the file.
                    XmlElement ndCreatedAt = xmlDoc.CreateElement("created_at", _urn);
                    ndCreatedAt.Prefix = _prefix;
                    ndCreatedAt.InnerText = DateTime.Now.ToString("yyyy-MM-ddTHH:mm:ss");
                    ndRow.AppendChild(ndCreatedAt);

                    XmlElement ndUpdatedAt = xmlDoc.CreateElement("updated_at", _urn);
                    ndUpdatedAt.Prefix = _prefix;
                    ndUpdatedAt.InnerText = DateTime.Now.ToString("yyyy-MM-ddTHH:mm:ss");
                    ndRow.AppendChild(ndUpdatedAt);
                }
            }
            return xmlDoc;
        }

        /// <summary>
        /// Builds the payment method catalogue: one row per entry, with a json_data child whose
        /// is_default is "true" only for entries whose C_NOTE is exactly "MAC_DINH". The same note
        /// is also copied into the row's own note element, so the marker appears in both places.
        /// </summary>
        public static XmlDocument _createDMHTTTOANXml(List<CategorysListModel> _listHinhThucTT)
        {
            string _prefix = "";
            string _urn = "http://invoice-portal.example/v1";

            System.Threading.Thread.CurrentThread.CurrentCulture.ClearCachedData();
            System.Globalization.CultureInfo ci = System.Threading.Thread.CurrentThread.CurrentCulture;

            XmlDocument xmlDoc = new XmlDocument();
            XmlNode docNode = xmlDoc.CreateXmlDeclaration("1.0", "UTF-8", null);
            xmlDoc.AppendChild(docNode);

            XmlElement ndRoot = xmlDoc.CreateElement("transaction", _urn);
            ndRoot.Prefix = _prefix;
            xmlDoc.AppendChild(ndRoot);

            XmlElement ndData = xmlDoc.CreateElement("data", _urn);
            ndData.Prefix = _prefix;
            ndRoot.AppendChild(ndData);

            // Every entry noted MAC_DINH gets is_default "true", so several entries can be marked
            // default, and none is marked if no note matches.
            foreach (CategorysListModel _itemCateList in _listHinhThucTT)
            {
                XmlElement ndRow = xmlDoc.CreateElement("row", _urn);
                ndRow.Prefix = _prefix;
                ndData.AppendChild(ndRow);
                {
                    // The id comes from the entry's PK_LISTTYPE, the same property the other
                    // catalogue builders read for entry ids.
                    XmlElement ndId = xmlDoc.CreateElement("id", _urn);
                    ndId.Prefix = _prefix;
                    if (vString._getValueToString(_itemCateList.PK_LISTTYPE).Length > 0)
                        ndId.InnerText = vString._getValueToString(_itemCateList.PK_LISTTYPE);
                    ndRow.AppendChild(ndId);

                    XmlElement ndCode = xmlDoc.CreateElement("code", _urn);
                    ndCode.Prefix = _prefix;
                    if (vString._getValueToString(_itemCateList.C_CODE).Length > 0)
                        ndCode.InnerText = vString._getValueToString(_itemCateList.C_CODE);
                    ndRow.AppendChild(ndCode);

                    // name and code are copied when non-blank; a blank code still produces a row
                    // with an empty code element.
                    XmlElement ndName = xmlDoc.CreateElement("name", _urn);
                    ndName.Prefix = _prefix;
                    if (vString._getValueToString(_itemCateList.C_NAME).Length > 0)
                        ndName.InnerText = vString._getValueToString(_itemCateList.C_NAME);
                    ndRow.AppendChild(ndName);

                    XmlElement ndOrder = xmlDoc.CreateElement("order", _urn);
                    ndOrder.Prefix = _prefix;
                    if (vString._getValueToString(_itemCateList.C_ORDER).Length > 0)
                        ndOrder.InnerText = vString._getValueToString(_itemCateList.C_ORDER);
                    ndRow.AppendChild(ndOrder);

                    XmlElement ndNote = xmlDoc.CreateElement("note", _urn);
                    ndNote.Prefix = _prefix;
                    if (vString._getValueToString(_itemCateList.C_NOTE).Length > 0)
                        ndNote.InnerText = vString._getValueToString(_itemCateList.C_NOTE);
                    ndRow.AppendChild(ndNote);

                    // status is copied as stored, with no mapping.
                    XmlElement ndStatus = xmlDoc.CreateElement("status", _urn);
                    ndStatus.Prefix = _prefix;
                    if (vString._getValueToString(_itemCateList.C_STATUS).Length > 0)
                        ndStatus.InnerText = vString._getValueToString(_itemCateList.C_STATUS);
                    ndRow.AppendChild(ndStatus);

                    // created_date, created_at and updated_at all take the export time rather than
                    // any stored date.
                    XmlElement ndCreatedDate = xmlDoc.CreateElement("created_date", _urn);
                    ndCreatedDate.Prefix = _prefix;
                    ndCreatedDate.InnerText = DateTime.Now.ToString("yyyy-MM-ddTHH:mm:ss");
                    ndRow.AppendChild(ndCreatedDate);

                    // import_from_crm is fixed at "0", the same as in the other catalogue
                    // builders.
                    XmlElement ndImportFromCrm = xmlDoc.CreateElement("import_from_crm", _urn);
                    ndImportFromCrm.Prefix = _prefix;
                    ndImportFromCrm.InnerText = "0";
                    ndRow.AppendChild(ndImportFromCrm);

                    // json_data is a nested element, not a JSON string, so is_default is written
                    // as its XML child.
                    XmlElement ndJsonData = xmlDoc.CreateElement("json_data", _urn);
                    ndJsonData.Prefix = _prefix;
                    ndRow.AppendChild(ndJsonData);
                    {
                        XmlElement ndIsDefault = xmlDoc.CreateElement("is_default", _urn);
                        ndIsDefault.Prefix = _prefix;
                        // The comparison is ordinal and case-sensitive, so "mac_dinh" or any other
                        // spelling gives "false".
                        ndIsDefault.InnerText = vString._getValueToString(_itemCateList.C_NOTE) == "MAC_DINH" ? "true" : "false";
                        ndJsonData.AppendChild(ndIsDefault);
                    }

                    XmlElement ndCreatedAt = xmlDoc.CreateElement("created_at", _urn);
                    ndCreatedAt.Prefix = _prefix;
                    ndCreatedAt.InnerText = DateTime.Now.ToString("yyyy-MM-ddTHH:mm:ss");
                    ndRow.AppendChild(ndCreatedAt);

                    XmlElement ndUpdatedAt = xmlDoc.CreateElement("updated_at", _urn);
                    ndUpdatedAt.Prefix = _prefix;
                    ndUpdatedAt.InnerText = DateTime.Now.ToString("yyyy-MM-ddTHH:mm:ss");
                    ndRow.AppendChild(ndUpdatedAt);
                }
            }
            return xmlDoc;
        }

        /// <summary>
        /// Builds one flat file for the other catalogues. First come all list entries whose
        /// FK_LISTTYPE matches a type's PK_LISTTYPE, each tagged with that type's code; then come
        /// all goods groups, tagged with the fixed code DM_NHOM_HANG_HOA. Entries with no matching
        /// type are dropped without notice. The method changes the type list it is given: a type
        /// coded DM_DOI_TUONG_KHACH_HANG is recoded DM_NHOM_KHACH_HANG, so the caller and any later
        /// builder see the new code.
        /// </summary>
        public static XmlDocument _createDMKHACXml(List<CategorysListModel> _listDanhMucKhac, List<CategorysTypeModel> _listTypeModel, List<GroupGoodsModel> _listGroupGood)
        {
            string _prefix = "";
            string _urn = "http://invoice-portal.example/v1";

            System.Threading.Thread.CurrentThread.CurrentCulture.ClearCachedData();
            System.Globalization.CultureInfo ci = System.Threading.Thread.CurrentThread.CurrentCulture;

            XmlDocument xmlDoc = new XmlDocument();
            XmlNode docNode = xmlDoc.CreateXmlDeclaration("1.0", "UTF-8", null);
            xmlDoc.AppendChild(docNode);

            XmlElement ndRoot = xmlDoc.CreateElement("transaction", _urn);
            ndRoot.Prefix = _prefix;
            xmlDoc.AppendChild(ndRoot);

            XmlElement ndData = xmlDoc.CreateElement("data", _urn);
            ndData.Prefix = _prefix;
            ndRoot.AppendChild(ndData);

            foreach (CategorysListModel _itemCategorysListModel in _listDanhMucKhac)
            {
                // The type lookup is a linear scan per entry that takes the first match, so if
                // type ids are duplicated the earlier type in _listTypeModel wins. FK_LISTTYPE is
                // turned to text before being compared with PK_LISTTYPE.
                CategorysTypeModel _itemCategorysTypeModel = _listTypeModel.Where(p => p.PK_LISTTYPE == vString._getValueToString(_itemCategorysListModel.FK_LISTTYPE)).FirstOrDefault();
                if (_itemCategorysTypeModel != null)
                {
                    XmlElement ndRow = xmlDoc.CreateElement("row", _urn);
                    ndRow.Prefix = _prefix;
                    ndData.AppendChild(ndRow);
                    {
                        XmlElement ndId = xmlDoc.CreateElement("id", _urn);
                        ndId.Prefix = _prefix;
                        // The row id is the entry's own PK_LISTTYPE, not the type's key; the type
                        // only supplies listype_code.
                        if (vString._getValueToString(_itemCategorysListModel.PK_LISTTYPE).Length > 0)
                            ndId.InnerText = vString._getValueToString(_itemCategorysListModel.PK_LISTTYPE);
                        ndRow.AppendChild(ndId);

                        XmlElement ndListypeCode = xmlDoc.CreateElement("listype_code", _urn);
                        ndListypeCode.Prefix = _prefix;
                        if (vString._getValueToString(_itemCategorysTypeModel.C_CODE).Length > 0)
                        {
                            // The rename writes into the shared type object. After the first entry
                            // of that type, the model already holds DM_NHOM_KHACH_HANG, the test
                            // no longer matches, and later entries take the new code straight from
                            // the model. The element text is the same either way.
                            if (vString._getValueToString(_itemCategorysTypeModel.C_CODE) == "DM_DOI_TUONG_KHACH_HANG")
                                _itemCategorysTypeModel.C_CODE = "DM_NHOM_KHACH_HANG";
                            ndListypeCode.InnerText = vString._getValueToString(_itemCategorysTypeModel.C_CODE);
                        }
                        ndRow.AppendChild(ndListypeCode);

                        XmlElement ndCode = xmlDoc.CreateElement("code", _urn);
                        ndCode.Prefix = _prefix;
                        if (vString._getValueToString(_itemCategorysListModel.C_CODE).Length > 0)
                            ndCode.InnerText = vString._getValueToString(_itemCategorysListModel.C_CODE);
                        ndRow.AppendChild(ndCode);

                        XmlElement ndName = xmlDoc.CreateElement("name", _urn);
                        ndName.Prefix = _prefix;
                        if (vString._getValueToString(_itemCategorysListModel.C_NAME).Length > 0)
                            ndName.InnerText = vString._getValueToString(_itemCategorysListModel.C_NAME);
                        ndRow.AppendChild(ndName);

                        XmlElement ndOrder = xmlDoc.CreateElement("order", _urn);
                        ndOrder.Prefix = _prefix;
                        if (vString._getValueToString(_itemCategorysListModel.C_ORDER).Length > 0)
                            ndOrder.InnerText = vString._getValueToString(_itemCategorysListModel.C_ORDER);
                        ndRow.AppendChild(ndOrder);

                        XmlElement ndNote = xmlDoc.CreateElement("note", _urn);
                        ndNote.Prefix = _prefix;
                        if (vString._getValueToString(_itemCategorysListModel.C_NOTE).Length > 0)
                            ndNote.InnerText = vString._getValueToString(_itemCategorysListModel.C_NOTE);
                        ndRow.AppendChild(ndNote);

                        XmlElement ndStatus = xmlDoc.CreateElement("status", _urn);
                        ndStatus.Prefix = _prefix;
                        if (vString._getValueToString(_itemCategorysListModel.C_STATUS).Length > 0)
                            ndStatus.InnerText = vString._getValueToString(_itemCategorysListModel.C_STATUS);
                        ndRow.AppendChild(ndStatus);

                        // The entry's created_date is the export time, like created_at and
                        // updated_at below.
                        XmlElement ndCreatedDate = xmlDoc.CreateElement("created_date", _urn);
                        ndCreatedDate.Prefix = _prefix;
                        ndCreatedDate.InnerText = DateTime.Now.ToString("yyyy-MM-ddTHH:mm:ss");
                        ndRow.AppendChild(ndCreatedDate);

                        XmlElement ndImportFromCrm = xmlDoc.CreateElement("import_from_crm", _urn);
                        ndImportFromCrm.Prefix = _prefix;
                        ndImportFromCrm.InnerText = "0";
                        ndRow.AppendChild(ndImportFromCrm);

                        XmlElement ndCreatedAt = xmlDoc.CreateElement("created_at", _urn);
                        ndCreatedAt.Prefix = _prefix;
                        ndCreatedAt.InnerText = DateTime.Now.ToString("yyyy-MM-ddTHH:mm:ss");
                        ndRow.AppendChild(ndCreatedAt);

                        XmlElement ndUpdatedAt = xmlDoc.CreateElement("updated_at", _urn);
                        ndUpdatedAt.Prefix = _prefix;
                        ndUpdatedAt.InnerText = DateTime.Now.ToString("yyyy-MM-ddTHH:mm:ss");
                        ndRow.AppendChild(ndUpdatedAt);
                    }
                }
            }

            // Goods groups come from a separate list with no type record, so their listype_code is
            // the literal DM_NHOM_HANG_HOA. They are appended after every list entry, so the data
            // element holds the two kinds in that order.
            foreach (GroupGoodsModel _itemGroupGoods in _listGroupGood)
            {
                XmlElement ndRow = xmlDoc.CreateElement("row", _urn);
                ndRow.Prefix = _prefix;
                ndData.AppendChild(ndRow);
                {
                    // The group's id is PK_GROUP_GOODS, written only when non-blank.
                    XmlElement ndId = xmlDoc.CreateElement("id", _urn);
                    ndId.Prefix = _prefix;
                    if (vString._getValueToString(_itemGroupGoods.PK_GROUP_GOODS).Length > 0)
                        ndId.InnerText = vString._getValueToString(_itemGroupGoods.PK_GROUP_GOODS);
                    ndRow.AppendChild(ndId);

                    XmlElement ndListypeCode = xmlDoc.CreateElement("listype_code", _urn);
                    ndListypeCode.Prefix = _prefix;
                    ndListypeCode.InnerText = "DM_NHOM_HANG_HOA";
                    ndRow.AppendChild(ndListypeCode);

                    XmlElement ndCode = xmlDoc.CreateElement("code", _urn);
                    ndCode.Prefix = _prefix;
                    if (vString._getValueToString(_itemGroupGoods.C_CODE).Length > 0)
                        ndCode.InnerText = vString._getValueToString(_itemGroupGoods.C_CODE);
                    ndRow.AppendChild(ndCode);

                    XmlElement ndName = xmlDoc.CreateElement("name", _urn);
                    ndName.Prefix = _prefix;
                    if (vString._getValueToString(_itemGroupGoods.C_NAME).Length > 0)
                        ndName.InnerText = vString._getValueToString(_itemGroupGoods.C_NAME);
                    ndRow.AppendChild(ndName);

                    XmlElement ndOrder = xmlDoc.CreateElement("order", _urn);
                    ndOrder.Prefix = _prefix;
                    if (vString._getValueToString(_itemGroupGoods.C_ORDER).Length > 0)
                        ndOrder.InnerText = vString._getValueToString(_itemGroupGoods.C_ORDER);
                    ndRow.AppendChild(ndOrder);

                    XmlElement ndNote = xmlDoc.CreateElement("note", _urn);
                    ndNote.Prefix = _prefix;
                    if (vString._getValueToString(_itemGroupGoods.C_NOTE).Length > 0)
                        ndNote.InnerText = vString._getValueToString(_itemGroupGoods.C_NOTE);
                    ndRow.AppendChild(ndNote);

                    XmlElement ndStatus = xmlDoc.CreateElement("status", _urn);
                    ndStatus.Prefix = _prefix;
                    if (vString._getValueToString(_itemGroupGoods.C_STATUS).Length > 0)
                        ndStatus.InnerText = vString._getValueToString(_itemGroupGoods.C_STATUS);
                    ndRow.AppendChild(ndStatus);

                    XmlElement ndCreatedDate = xmlDoc.CreateElement("created_date", _urn);
                    ndCreatedDate.Prefix = _prefix;
                    ndCreatedDate.InnerText = DateTime.Now.ToString("yyyy-MM-ddTHH:mm:ss");
                    ndRow.AppendChild(ndCreatedDate);

                    XmlElement ndImportFromCrm = xmlDoc.CreateElement("import_from_crm", _urn);
                    ndImportFromCrm.Prefix = _prefix;
                    ndImportFromCrm.InnerText = "0";
                    ndRow.AppendChild(ndImportFromCrm);

                    XmlElement ndCreatedAt = xmlDoc.CreateElement("created_at", _urn);
                    ndCreatedAt.Prefix = _prefix;
                    ndCreatedAt.InnerText = DateTime.Now.ToString("yyyy-MM-ddTHH:mm:ss");
                    ndRow.AppendChild(ndCreatedAt);

                    XmlElement ndUpdatedAt = xmlDoc.CreateElement("updated_at", _urn);
                    ndUpdatedAt.Prefix = _prefix;
                    ndUpdatedAt.InnerText = DateTime.Now.ToString("yyyy-MM-ddTHH:mm:ss");
                    ndRow.AppendChild(ndUpdatedAt);
                }
            }
            return xmlDoc;
        }

        /// <summary>
        /// Builds the single settings document: display flags, system parameters, integration
        /// settings, a fixed import ceiling, per-field decimal digit counts and the unit's address
        /// codes. It has no rows; each group is a named child of data. Flags are written as
        /// "true"/"false", whereas the invoice builder writes some of the same flags per invoice as
        /// "1"/"0". _objSystemPara supplies the flags, _objSettings the digit counts and
        /// _oUnitModel the address.
        /// </summary>
        public static XmlDocument _createTSHTHONGXml(UnitModel _oUnitModel, IXVILIA.LIB.Library.objSettings _objSettings, IXVILIA.LIB.Model.objSystemPara _objSystemPara)
        {
            string _prefix = "";
            string _urn = "http://invoice-portal.example/v1";

            System.Threading.Thread.CurrentThread.CurrentCulture.ClearCachedData();
            System.Globalization.CultureInfo ci = System.Threading.Thread.CurrentThread.CurrentCulture;

            XmlDocument xmlDoc = new XmlDocument();
            XmlNode docNode = xmlDoc.CreateXmlDeclaration("1.0", "UTF-8", null);
            xmlDoc.AppendChild(docNode);

            XmlElement ndRoot = xmlDoc.CreateElement("transaction", _urn);
            ndRoot.Prefix = _prefix;
            xmlDoc.AppendChild(ndRoot);

            XmlElement ndData = xmlDoc.CreateElement("data", _urn);
            ndData.Prefix = _prefix;
            ndRoot.AppendChild(ndData);

            // The seven display_currency flags map one to one from the IsAdd* properties of
            // _objSystemPara. The invoice builder writes the same group for each invoice from
            // _oSettings._oSystemPara.
            XmlElement ndDisplayCurrency = xmlDoc.CreateElement("display_currency", _urn);
            ndDisplayCurrency.Prefix = _prefix;
            ndData.AppendChild(ndDisplayCurrency);
            {
                XmlElement ndDonGiaHangHoa = xmlDoc.CreateElement("don_gia_hang_hoa", _urn);
                ndDonGiaHangHoa.Prefix = _prefix;
                ndDonGiaHangHoa.InnerText = _objSystemPara.IsAddPrice ? "true" : "false";
                ndDisplayCurrency.AppendChild(ndDonGiaHangHoa);

                XmlElement ndThanhTienHangHoa = xmlDoc.CreateElement("thanh_tien_hang_hoa", _urn);
                ndThanhTienHangHoa.Prefix = _prefix;
                ndThanhTienHangHoa.InnerText = _objSystemPara.IsAddMoney ? "true" : "false";
                ndDisplayCurrency.AppendChild(ndThanhTienHangHoa);

                XmlElement ndTienThueHangHoa = xmlDoc.CreateElement("tien_thue_hang_hoa", _urn);
                ndTienThueHangHoa.Prefix = _prefix;
                ndTienThueHangHoa.InnerText = _objSystemPara.IsAddTotalVatProduct ? "true" : "false";
                ndDisplayCurrency.AppendChild(ndTienThueHangHoa);

                XmlElement ndTongTienHangHoa = xmlDoc.CreateElement("tong_tien_hang_hoa", _urn);
                ndTongTienHangHoa.Prefix = _prefix;
                ndTongTienHangHoa.InnerText = _objSystemPara.IsAddTotalPaymentProduct ? "true" : "false";
                ndDisplayCurrency.AppendChild(ndTongTienHangHoa);

                XmlElement ndTienChuaThue = xmlDoc.CreateElement("tien_chua_thue", _urn);
                ndTienChuaThue.Prefix = _prefix;
                ndTienChuaThue.InnerText = _objSystemPara.IsAddTotalNoVat ? "true" : "false";
                ndDisplayCurrency.AppendChild(ndTienChuaThue);

                XmlElement ndTienThue = xmlDoc.CreateElement("tien_thue", _urn);
                ndTienThue.Prefix = _prefix;
                ndTienThue.InnerText = _objSystemPara.IsAddTotalVat ? "true" : "false";
                ndDisplayCurrency.AppendChild(ndTienThue);

                XmlElement ndTongTien = xmlDoc.CreateElement("tong_tien", _urn);
                ndTongTien.Prefix = _prefix;
                ndTongTien.InnerText = _objSystemPara.IsAddTotalPayment ? "true" : "false";
                ndDisplayCurrency.AppendChild(ndTongTien);
            }

            XmlElement ndSystemParameter = xmlDoc.CreateElement("system_parameter", _urn);
            ndSystemParameter.Prefix = _prefix;
            ndData.AppendChild(ndSystemParameter);
            {
                XmlElement ndNumberDigitAfterDecpoint = xmlDoc.CreateElement("number_digits_after_decpoint", _urn);
                ndNumberDigitAfterDecpoint.Prefix = _prefix;
                // number_digits_after_decpoint is AfterDecimalNumber turned to text, left empty
                // when that text is blank.
                if (vString._getValueToString(_objSystemPara.AfterDecimalNumber).Length > 0)
                    ndNumberDigitAfterDecpoint.InnerText = vString._getValueToString(_objSystemPara.AfterDecimalNumber);
                ndSystemParameter.AppendChild(ndNumberDigitAfterDecpoint);

                XmlElement ndDecpointIsDot = xmlDoc.CreateElement("decpoint_is_dot", _urn);
                ndDecpointIsDot.Prefix = _prefix;
                ndDecpointIsDot.InnerText = _objSystemPara.DecimalSymbolComma ? "true" : "false";
                ndSystemParameter.AppendChild(ndDecpointIsDot);

                XmlElement ndMoneyDecimalFormat = xmlDoc.CreateElement("money_decimal_format", _urn);
                ndMoneyDecimalFormat.Prefix = _prefix;
                // money_decimal_format is fixed at "false" in the settings file, while the invoice
                // builder decides its own money_decimal_format per invoice.
                ndMoneyDecimalFormat.InnerText = "false";
                ndSystemParameter.AppendChild(ndMoneyDecimalFormat);

                XmlElement ndSendMailAfterExportInvoice = xmlDoc.CreateElement("send_mail_after_export_invoice", _urn);
                ndSendMailAfterExportInvoice.Prefix = _prefix;
                // Each of these flags is a direct boolean copy, written as "true" when the
                // property is true and "false" otherwise; no other value can appear.
                ndSendMailAfterExportInvoice.InnerText = _objSystemPara.IsAlwaysSendEmailAfterExport ? "true" : "false";
                ndSystemParameter.AppendChild(ndSendMailAfterExportInvoice);

                XmlElement ndMergeReceipt = xmlDoc.CreateElement("merge_receipt", _urn);
                ndMergeReceipt.Prefix = _prefix;
                ndMergeReceipt.InnerText = _objSystemPara.IsMergeReceipt ? "true" : "false";
                ndSystemParameter.AppendChild(ndMergeReceipt);

                XmlElement ndBachExport = xmlDoc.CreateElement("batch_export", _urn);
                ndBachExport.Prefix = _prefix;
                // batch_export takes IsExportSeriesInvoice.
                ndBachExport.InnerText = _objSystemPara.IsExportSeriesInvoice ? "true" : "false";
                ndSystemParameter.AppendChild(ndBachExport);

                XmlElement ndAllowKeepInvoiceNumber = xmlDoc.CreateElement("allow_keep_invoice_number", _urn);
                ndAllowKeepInvoiceNumber.Prefix = _prefix;
                // allow_keep_invoice_number is the negation of IsVersionTax: "true" when
                // IsVersionTax is false, and "false" when it is true.
                ndAllowKeepInvoiceNumber.InnerText = _objSystemPara.IsVersionTax ? "false" : "true";
                ndSystemParameter.AppendChild(ndAllowKeepInvoiceNumber);

                XmlElement ndViewProvisionsOnAccounts = xmlDoc.CreateElement("view_provisions_on_accounts", _urn);
                ndViewProvisionsOnAccounts.Prefix = _prefix;
                ndViewProvisionsOnAccounts.InnerText = _objSystemPara.IsDisplayProvisionsOnAccounts ? "true" : "false";
                ndSystemParameter.AppendChild(ndViewProvisionsOnAccounts);

                XmlElement ndAccoungtingSoftware = xmlDoc.CreateElement("accounting_software", _urn);
                ndAccoungtingSoftware.Prefix = _prefix;
                ndAccoungtingSoftware.InnerText = "";
                if (vString._getValueToString(ndAccoungtingSoftware.InnerText).Length > 0)
                    ndSystemParameter.AppendChild(ndAccoungtingSoftware);

                XmlElement ndCommercialDiscount = xmlDoc.CreateElement("commercial_discount", _urn);
                ndCommercialDiscount.Prefix = _prefix;
                ndCommercialDiscount.InnerText = _objSystemPara.IsDiscount ? "true" : "false";
                ndSystemParameter.AppendChild(ndCommercialDiscount);

                XmlElement ndDisplayVatSymbol = xmlDoc.CreateElement("display_vat_symbol", _urn);
                ndDisplayVatSymbol.Prefix = _prefix;
                ndDisplayVatSymbol.InnerText = _objSystemPara.IsDisplayPercentVat ? "true" : "false";
                ndSystemParameter.AppendChild(ndDisplayVatSymbol);

                XmlElement ndDontDisplayConversionName = xmlDoc.CreateElement("dont_display_conversion_name", _urn);
                ndDontDisplayConversionName.Prefix = _prefix;
                ndDontDisplayConversionName.InnerText = _objSystemPara.IsNotDisplayPrinter ? "true" : "false";
                ndSystemParameter.AppendChild(ndDontDisplayConversionName);

                XmlElement ndDisplayExportPlace = xmlDoc.CreateElement("display_export_place", _urn);
                ndDisplayExportPlace.Prefix = _prefix;
                ndDisplayExportPlace.InnerText = _objSystemPara.IsPlaceInvoice ? "true" : "false";
                ndSystemParameter.AppendChild(ndDisplayExportPlace);
            }

            // integrate_parameter has two subgroups, integrate_crm and concentrate_signature, each
            // with its own link_api element. Elements are scoped by their parent, so the repeated
            // name is unambiguous.
            XmlElement ndIntegrateParameter = xmlDoc.CreateElement("integrate_parameter", _urn);
            ndIntegrateParameter.Prefix = _prefix;
            ndData.AppendChild(ndIntegrateParameter);
            {
                XmlElement ndIntegrateCrm = xmlDoc.CreateElement("integrate_crm", _urn);
                ndIntegrateCrm.Prefix = _prefix;
                ndIntegrateParameter.AppendChild(ndIntegrateCrm);

                XmlElement ndIsIntegrate = xmlDoc.CreateElement("is_integrate", _urn);
                ndIsIntegrate.Prefix = _prefix;
                ndIsIntegrate.InnerText = _objSystemPara.IsIntegratedCrm ? "true" : "false";
                ndIntegrateCrm.AppendChild(ndIsIntegrate);

                XmlElement ndDefaultInvoiceRelease = xmlDoc.CreateElement("default_invoice_release", _urn);
                ndDefaultInvoiceRelease.Prefix = _prefix;
                // default_invoice_release takes FormReleaseDefault as text, empty when blank.
                if (vString._getValueToString(_objSystemPara.FormReleaseDefault).Length > 0)
                    ndDefaultInvoiceRelease.InnerText = vString._getValueToString(_objSystemPara.FormReleaseDefault);
                ndIntegrateCrm.AppendChild(ndDefaultInvoiceRelease);

                XmlElement ndLinkApi = xmlDoc.CreateElement("link_api", _urn);
                ndLinkApi.Prefix = _prefix;
                if (vString._getValueToString(_objSystemPara.ApiCrm).Length > 0)
                    ndLinkApi.InnerText = vString._getValueToString(_objSystemPara.ApiCrm);
                ndIntegrateCrm.AppendChild(ndLinkApi);

                // The CRM username, password and key are copied as held in _objSystemPara, each
                // only when non-blank.
                XmlElement ndUserName = xmlDoc.CreateElement("username", _urn);
                ndUserName.Prefix = _prefix;
                if (vString._getValueToString(_objSystemPara.UsernameCrm).Length > 0)
                    ndUserName.InnerText = vString._getValueToString(_objSystemPara.UsernameCrm);
                ndIntegrateCrm.AppendChild(ndUserName);

                XmlElement ndPassword = xmlDoc.CreateElement("password", _urn);
                ndPassword.Prefix = _prefix;
                if (vString._getValueToString(_objSystemPara.PasswordCrm).Length > 0)
                    ndPassword.InnerText = vString._getValueToString(_objSystemPara.PasswordCrm);
                ndIntegrateCrm.AppendChild(ndPassword);

                XmlElement ndKeyCode = xmlDoc.CreateElement("key_code", _urn);
                ndKeyCode.Prefix = _prefix;
                if (vString._getValueToString(_objSystemPara.KeyCrm).Length > 0)
                    ndKeyCode.InnerText = vString._getValueToString(_objSystemPara.KeyCrm);
                ndIntegrateCrm.AppendChild(ndKeyCode);

                // concentrate_signature sits beside integrate_crm inside integrate_parameter, not
                // inside it, so its link_api is separate from the CRM one.
                XmlElement ndConcentrateSignature = xmlDoc.CreateElement("concentrate_signature", _urn);
                ndConcentrateSignature.Prefix = _prefix;
                ndIntegrateParameter.AppendChild(ndConcentrateSignature);

                XmlElement ndIsConcentrateSignature = xmlDoc.CreateElement("is_concentrate_signature", _urn);
                ndIsConcentrateSignature.Prefix = _prefix;
                ndIsConcentrateSignature.InnerText = _objSystemPara.IsSignCenter ? "true" : "false";
                ndConcentrateSignature.AppendChild(ndIsConcentrateSignature);

                XmlElement ndLinkApiSignature = xmlDoc.CreateElement("link_api", _urn);
                ndLinkApiSignature.Prefix = _prefix;
                // The signature link_api takes AddressPortE.
                if (vString._getValueToString(_objSystemPara.AddressPortE).Length > 0)
                    ndLinkApiSignature.InnerText = vString._getValueToString(_objSystemPara.AddressPortE);
                ndConcentrateSignature.AppendChild(ndLinkApiSignature);
            }

            // The import ceiling is a fixed "500" for every export, not read from settings.
            XmlElement ndMaximumObjectImport = xmlDoc.CreateElement("maximum_object_import", _urn);
            ndMaximumObjectImport.Prefix = _prefix;
            ndMaximumObjectImport.InnerText = "500";
            ndData.AppendChild(ndMaximumObjectImport);

            // Every digit count in this group comes from Publib._formatTypeMoney with an empty
            // structure string, its field key and currency VND, so these are the defaults from
            // _objSettings rather than any invoice's values. Each call is made twice, once for the
            // test and once for the text.
            XmlElement ndDecimalPlacesJson = xmlDoc.CreateElement("decimal_places_json", _urn);
            ndDecimalPlacesJson.Prefix = _prefix;
            ndData.AppendChild(ndDecimalPlacesJson);
            {
                XmlElement ndSoLuong = xmlDoc.CreateElement("so_luong", _urn);
                ndSoLuong.Prefix = _prefix;
                if (vString._getValueToString(Publib._formatTypeMoney("", "SO_LUONG", _objSettings, "VND")).Length > 0)
                    ndSoLuong.InnerText = vString._getValueToString(Publib._formatTypeMoney("", "SO_LUONG", _objSettings, "VND"));
                ndDecimalPlacesJson.AppendChild(ndSoLuong);
            }

            {
                XmlElement ndDonGia = xmlDoc.CreateElement("don_gia", _urn);
                ndDonGia.Prefix = _prefix;
                if (vString._getValueToString(Publib._formatTypeMoney("", "DON_GIA", _objSettings, "VND")).Length > 0)
                    ndDonGia.InnerText = vString._getValueToString(Publib._formatTypeMoney("", "DON_GIA", _objSettings, "VND"));
                ndDecimalPlacesJson.AppendChild(ndDonGia);
            }

            {
                XmlElement ndThanhTien = xmlDoc.CreateElement("thanh_tien", _urn);
                ndThanhTien.Prefix = _prefix;
                if (vString._getValueToString(Publib._formatTypeMoney("", "THANH_TIEN", _objSettings, "VND")).Length > 0)
                    ndThanhTien.InnerText = vString._getValueToString(Publib._formatTypeMoney("", "THANH_TIEN", _objSettings, "VND"));
                ndDecimalPlacesJson.AppendChild(ndThanhTien);
            }

            {
                XmlElement ndThue = xmlDoc.CreateElement("thue", _urn);
                ndThue.Prefix = _prefix;
                if (vString._getValueToString(Publib._formatTypeMoney("", "VAT", _objSettings, "VND")).Length > 0)
                    ndThue.InnerText = vString._getValueToString(Publib._formatTypeMoney("", "VAT", _objSettings, "VND"));
                ndDecimalPlacesJson.AppendChild(ndThue);
            }

            {
                XmlElement ndTienThue = xmlDoc.CreateElement("tien_thue", _urn);
                ndTienThue.Prefix = _prefix;
                if (vString._getValueToString(Publib._formatTypeMoney("", "TIEN_THUE", _objSettings, "VND")).Length > 0)
                    ndTienThue.InnerText = vString._getValueToString(Publib._formatTypeMoney("", "TIEN_THUE", _objSettings, "VND"));
                ndDecimalPlacesJson.AppendChild(ndTienThue);
            }

            {
                XmlElement ndTyLeChietKhau = xmlDoc.CreateElement("ty_le_chiet_khau", _urn);
                ndTyLeChietKhau.Prefix = _prefix;
                if (vString._getValueToString(Publib._formatTypeMoney("", "TY_LE_CK", _objSettings, "VND")).Length > 0)
                    ndTyLeChietKhau.InnerText = vString._getValueToString(Publib._formatTypeMoney("", "TY_LE_CK", _objSettings, "VND"));
                ndDecimalPlacesJson.AppendChild(ndTyLeChietKhau);
            }

            {
                XmlElement ndTienChietKhau = xmlDoc.CreateElement("tien_chiet_khau", _urn);
                ndTienChietKhau.Prefix = _prefix;
                if (vString._getValueToString(Publib._formatTypeMoney("", "TIEN_CHIETKHAU", _objSettings, "VND")).Length > 0)
                    ndTienChietKhau.InnerText = vString._getValueToString(Publib._formatTypeMoney("", "TIEN_CHIETKHAU", _objSettings, "VND"));
                ndDecimalPlacesJson.AppendChild(ndTienChietKhau);
            }

            {
                // tien_nguyen_te is fixed at "0", both here and in each invoice's
                // decimal_places_json.
                XmlElement ndTienNguyenTe = xmlDoc.CreateElement("tien_nguyen_te", _urn);
                ndTienNguyenTe.Prefix = _prefix;
                ndTienNguyenTe.InnerText = "0";
                ndDecimalPlacesJson.AppendChild(ndTienNguyenTe);
            }

            {
                XmlElement ndTongTien = xmlDoc.CreateElement("tong_tien", _urn);
                ndTongTien.Prefix = _prefix;
                if (vString._getValueToString(Publib._formatTypeMoney("", "TONG_TIEN", _objSettings, "VND")).Length > 0)
                    ndTongTien.InnerText = vString._getValueToString(Publib._formatTypeMoney("", "TONG_TIEN", _objSettings, "VND"));
                ndDecimalPlacesJson.AppendChild(ndTongTien);
            }

            // info_export_declaration takes the province, district, commune codes and the address
            // from _oUnitModel, each only when non-blank.
            XmlElement ndInfoExportDeclaration = xmlDoc.CreateElement("info_export_declaration", _urn);
            ndInfoExportDeclaration.Prefix = _prefix;
            ndData.AppendChild(ndInfoExportDeclaration);
            {
                XmlElement ndProvinceCode = xmlDoc.CreateElement("province_code", _urn);
                ndProvinceCode.Prefix = _prefix;
                if (vString._getValueToString(_oUnitModel.C_PROVINCE_CQHC_CODE).Length > 0)
                    ndProvinceCode.InnerText = vString._getValueToString(_oUnitModel.C_PROVINCE_CQHC_CODE);
                ndInfoExportDeclaration.AppendChild(ndProvinceCode);

                XmlElement ndDistrictCode = xmlDoc.CreateElement("district_code", _urn);
                ndDistrictCode.Prefix = _prefix;
                if (vString._getValueToString(_oUnitModel.C_DISTRICTS_CODE).Length > 0)
                    ndDistrictCode.InnerText = vString._getValueToString(_oUnitModel.C_DISTRICTS_CODE);
                ndInfoExportDeclaration.AppendChild(ndDistrictCode);

                XmlElement ndCommuneCode = xmlDoc.CreateElement("commune_code", _urn);
                ndCommuneCode.Prefix = _prefix;
                if (vString._getValueToString(_oUnitModel.C_WARDS_CODE).Length > 0)
                    ndCommuneCode.InnerText = vString._getValueToString(_oUnitModel.C_WARDS_CODE);
                ndInfoExportDeclaration.AppendChild(ndCommuneCode);

                XmlElement ndHomeAddress = xmlDoc.CreateElement("home_address", _urn);
                ndHomeAddress.Prefix = _prefix;
                if (vString._getValueToString(_oUnitModel.C_ADRESS_CQHC).Length > 0)
                    ndHomeAddress.InnerText = vString._getValueToString(_oUnitModel.C_ADRESS_CQHC);
                ndInfoExportDeclaration.AppendChild(ndHomeAddress);
            }

            return xmlDoc;
        }

        /// <summary>
        /// Builds the user file: one row per user with profile fields, a roles list split from
        /// C_GROUP_PERMISSION, and is_super_admin and is_hidden fixed at "0". The password is
        /// copied from C_PASSWORD as stored locally; nothing here transforms it.
        /// </summary>
        public static XmlDocument _createNSDUNGXml(List<UserModel> _listUser)
        {
            string _prefix = "";
            string _urn = "http://invoice-portal.example/v1";

            System.Threading.Thread.CurrentThread.CurrentCulture.ClearCachedData();
            System.Globalization.CultureInfo ci = System.Threading.Thread.CurrentThread.CurrentCulture;

            XmlDocument xmlDoc = new XmlDocument();
            XmlNode docNode = xmlDoc.CreateXmlDeclaration("1.0", "UTF-8", null);
            xmlDoc.AppendChild(docNode);

            XmlElement ndRoot = xmlDoc.CreateElement("transaction", _urn);
            ndRoot.Prefix = _prefix;
            xmlDoc.AppendChild(ndRoot);

            XmlElement ndData = xmlDoc.CreateElement("data", _urn);
            ndData.Prefix = _prefix;
            ndRoot.AppendChild(ndData);

            foreach (UserModel _itemUser in _listUser)
            {
                XmlElement ndRow = xmlDoc.CreateElement("row", _urn);
                ndRow.Prefix = _prefix;
                ndData.AppendChild(ndRow);
                {
                    // The user id is written only when PK_USER is non-blank; invoices and logs
                    // refer to users by this key.
                    XmlElement ndId = xmlDoc.CreateElement("id", _urn);
                    ndId.Prefix = _prefix;
                    if (vString._getValueToString(_itemUser.PK_USER).Length > 0)
                        ndId.InnerText = vString._getValueToString(_itemUser.PK_USER);
                    ndRow.AppendChild(ndId);

                    XmlElement ndUserName = xmlDoc.CreateElement("username", _urn);
                    ndUserName.Prefix = _prefix;
                    if (vString._getValueToString(_itemUser.C_USER_NAME).Length > 0)
                        ndUserName.InnerText = vString._getValueToString(_itemUser.C_USER_NAME);
                    ndRow.AppendChild(ndUserName);

                    XmlElement ndPassword = xmlDoc.CreateElement("password", _urn);
                    ndPassword.Prefix = _prefix;
                    if (vString._getValueToString(_itemUser.C_PASSWORD).Length > 0)
                        ndPassword.InnerText = vString._getValueToString(_itemUser.C_PASSWORD);
                    ndRow.AppendChild(ndPassword);

                    XmlElement ndName = xmlDoc.CreateElement("name", _urn);
                    ndName.Prefix = _prefix;
                    if (vString._getValueToString(_itemUser.C_NAME).Length > 0)
                        ndName.InnerText = vString._getValueToString(_itemUser.C_NAME);
                    ndRow.AppendChild(ndName);

                    XmlElement ndPosition = xmlDoc.CreateElement("position", _urn);
                    ndPosition.Prefix = _prefix;
                    if (vString._getValueToString(_itemUser.C_POSITION).Length > 0)
                        ndPosition.InnerText = vString._getValueToString(_itemUser.C_POSITION);
                    ndRow.AppendChild(ndPosition);

                    // department_name takes C_DEPARMENT_NAME; the property name is used as it
                    // stands.
                    XmlElement ndDepartmentName = xmlDoc.CreateElement("department_name", _urn);
                    ndDepartmentName.Prefix = _prefix;
                    if (vString._getValueToString(_itemUser.C_DEPARMENT_NAME).Length > 0)
                        ndDepartmentName.InnerText = vString._getValueToString(_itemUser.C_DEPARMENT_NAME);
                    ndRow.AppendChild(ndDepartmentName);

                    XmlElement ndMobile = xmlDoc.CreateElement("mobile", _urn);
                    ndMobile.Prefix = _prefix;
                    if (vString._getValueToString(_itemUser.C_MOBILE).Length > 0)
                        ndMobile.InnerText = vString._getValueToString(_itemUser.C_MOBILE);
                    ndRow.AppendChild(ndMobile);

                    XmlElement ndEmail = xmlDoc.CreateElement("email", _urn);
                    ndEmail.Prefix = _prefix;
                    if (vString._getValueToString(_itemUser.C_EMAIL).Length > 0)
                        ndEmail.InnerText = vString._getValueToString(_itemUser.C_EMAIL);
                    ndRow.AppendChild(ndEmail);

                    XmlElement ndOrder = xmlDoc.CreateElement("order", _urn);
                    ndOrder.Prefix = _prefix;
                    if (vString._getValueToString(_itemUser.C_ORDER).Length > 0)
                        ndOrder.InnerText = vString._getValueToString(_itemUser.C_ORDER);
                    ndRow.AppendChild(ndOrder);

                    XmlElement ndNote = xmlDoc.CreateElement("note", _urn);
                    ndNote.Prefix = _prefix;
                    if (vString._getValueToString(_itemUser.C_NOTE).Length > 0)
                        ndNote.InnerText = vString._getValueToString(_itemUser.C_NOTE);
                    ndRow.AppendChild(ndNote);

                    XmlElement ndStatus = xmlDoc.CreateElement("status", _urn);
                    ndStatus.Prefix = _prefix;
                    if (vString._getValueToString(_itemUser.C_STATUS).Length > 0)
                        ndStatus.InnerText = vString._getValueToString(_itemUser.C_STATUS);
                    ndRow.AppendChild(ndStatus);

                    // created_date is the export time rather than the user's stored creation date.
                    XmlElement ndCreatedDate = xmlDoc.CreateElement("created_date", _urn);
                    ndCreatedDate.Prefix = _prefix;
                    ndCreatedDate.InnerText = DateTime.Now.ToString("yyyy-MM-ddTHH:mm:ss");
                    ndRow.AppendChild(ndCreatedDate);

                    XmlElement ndRoles = xmlDoc.CreateElement("roles", _urn);
                    ndRoles.Prefix = _prefix;
                    ndRow.AppendChild(ndRoles);
                    {
                        // C_GROUP_PERMISSION is a ";"-separated list, and each non-empty segment
                        // becomes a role. For example, "ADMIN;;KE_TOAN;" yields the roles ADMIN
                        // and KE_TOAN. A blank value splits into one empty segment, so the roles
                        // element ends up with no children.
                        for (int i = 0; i < vString._getValueToString(_itemUser.C_GROUP_PERMISSION).Split(';').Length; i++)
                        {
                            XmlElement ndRole = xmlDoc.CreateElement("role", _urn);
                            ndRole.Prefix = _prefix;
                            // The role element is created and filled before the empty check but
                            // appended only when the segment has text, so an element for an empty
                            // segment never reaches the document.
                            ndRole.InnerText = vString._getValueToString(_itemUser.C_GROUP_PERMISSION).Split(';')[i];
                            if (vString._getValueToString(_itemUser.C_GROUP_PERMISSION).Split(';')[i].Length > 0)
                                ndRoles.AppendChild(ndRole);
                        }
                    }

                    // Every migrated user gets is_super_admin "0" and is_hidden "0", whatever the
                    // local role.
                    XmlElement ndIsSuperAdmin = xmlDoc.CreateElement("is_super_admin", _urn);
                    ndIsSuperAdmin.Prefix = _prefix;
                    ndIsSuperAdmin.InnerText = "0";
                    ndRow.AppendChild(ndIsSuperAdmin);

                    XmlElement ndIsHidden = xmlDoc.CreateElement("is_hidden", _urn);
                    ndIsHidden.Prefix = _prefix;
                    ndIsHidden.InnerText = "0";
                    ndRow.AppendChild(ndIsHidden);

                    XmlElement ndCreatedAt = xmlDoc.CreateElement("created_at", _urn);
                    ndCreatedAt.Prefix = _prefix;
                    ndCreatedAt.InnerText = DateTime.Now.ToString("yyyy-MM-ddTHH:mm:ss");
                    ndRow.AppendChild(ndCreatedAt);

                    XmlElement ndUpdatedAt = xmlDoc.CreateElement("updated_at", _urn);
                    ndUpdatedAt.Prefix = _prefix;
                    ndUpdatedAt.InnerText = DateTime.Now.ToString("yyyy-MM-ddTHH:mm:ss");
                    ndRow.AppendChild(ndUpdatedAt);
                }
            }
            return xmlDoc;
        }

        /// <summary>
        /// Builds the release notice file, one row per FormReleaseModel: identifiers, dates, number
        /// ranges and suppression details copied from the model, plus a fixed user_id literal,
        /// destroy_at set to the export time, and is_default "0". Creation and signing times keep
        /// the time of day, while release, start and suppression dates are cut to yyyy-MM-dd.
        /// </summary>
        public static XmlDocument _createTBPHANHXml(List<FormReleaseModel> _listFormRelease)
        {
            string _prefix = "";
            string _urn = "http://invoice-portal.example/v1";

            System.Threading.Thread.CurrentThread.CurrentCulture.ClearCachedData();
            System.Globalization.CultureInfo ci = System.Threading.Thread.CurrentThread.CurrentCulture;

            XmlDocument xmlDoc = new XmlDocument();
            XmlNode docNode = xmlDoc.CreateXmlDeclaration("1.0", "UTF-8", null);
            xmlDoc.AppendChild(docNode);

            XmlElement ndRoot = xmlDoc.CreateElement("transaction", _urn);
            ndRoot.Prefix = _prefix;
            xmlDoc.AppendChild(ndRoot);

            XmlElement ndData = xmlDoc.CreateElement("data", _urn);
            ndData.Prefix = _prefix;
            ndRoot.AppendChild(ndData);

            foreach (FormReleaseModel _itemFormRelease in _listFormRelease)
            {
                XmlElement ndRow = xmlDoc.CreateElement("row", _urn);
                ndRow.Prefix = _prefix;
                ndData.AppendChild(ndRow);
                {
                    // The id is PK_FORM_RELEASE, the key the invoice builder matches each
                    // invoice's FK_FORM_RELEASE against.
                    XmlElement ndID = xmlDoc.CreateElement("id", _urn);
                    ndID.Prefix = _prefix;
                    if (vString._getValueToString(_itemFormRelease.PK_FORM_RELEASE).Length > 0)
                        ndID.InnerText = vString._getValueToString(_itemFormRelease.PK_FORM_RELEASE);
                    ndRow.AppendChild(ndID);

                    XmlElement ndTemplateId = xmlDoc.CreateElement("template_id", _urn);
                    ndTemplateId.Prefix = _prefix;
                    // template_id takes FK_FORM_TYPE, the key the invoice builder uses to find the
                    // form type of a release.
                    if (vString._getValueToString(_itemFormRelease.FK_FORM_TYPE).Length > 0)
                        ndTemplateId.InnerText = vString._getValueToString(_itemFormRelease.FK_FORM_TYPE);
                    ndRow.AppendChild(ndTemplateId);

                    XmlElement ndUserId = xmlDoc.CreateElement("user_id", _urn);
                    ndUserId.Prefix = _prefix;
                    // Every row gets the same literal user_id, whatever user created the release.
                    ndUserId.InnerText = "cbffbb3b-b99e-4190-8284-02c14e8f88b9";
                    ndRow.AppendChild(ndUserId);

                    XmlElement ndCreatedAt = xmlDoc.CreateElement("created_at", _urn);
                    ndCreatedAt.Prefix = _prefix;
                    // A date is written only when it has a value and vDateTime.Convert_DDMMYYY of
                    // it is not DateTime.MinValue; otherwise the element stays empty. This file
                    // uses the same guard for every stored date.
                    if (_itemFormRelease.C_CREATE_DATE != null)
                        ndCreatedAt.InnerText = vDateTime.Convert_DDMMYYY(_itemFormRelease.C_CREATE_DATE.Value) != DateTime.MinValue ? _itemFormRelease.C_CREATE_DATE.Value.ToString("yyyy-MM-ddTHH:mm:ss") : null;
                    ndRow.AppendChild(ndCreatedAt);

                    XmlElement ndUpdatedAt = xmlDoc.CreateElement("updated_at", _urn);
                    ndUpdatedAt.Prefix = _prefix;
                    ndUpdatedAt.InnerText = DateTime.Now.ToString("yyyy-MM-ddTHH:mm:ss");
                    ndRow.AppendChild(ndUpdatedAt);

                    XmlElement ndSignedAt = xmlDoc.CreateElement("signed_at", _urn);
                    ndSignedAt.Prefix = _prefix;
                    // signed_at keeps the time of day, like created_at.
                    if (_itemFormRelease.C_SIGN_DATE != null)
                        ndSignedAt.InnerText = vDateTime.Convert_DDMMYYY(_itemFormRelease.C_SIGN_DATE.Value) != DateTime.MinValue ? _itemFormRelease.C_SIGN_DATE.Value.ToString("yyyy-MM-ddTHH:mm:ss") : null;
                    ndRow.AppendChild(ndSignedAt);

                    XmlElement ndReleaseDate = xmlDoc.CreateElement("release_date", _urn);
                    ndReleaseDate.Prefix = _prefix;
                    // release_date uses the date-only pattern, as do start_using_date and
                    // destroy_apply_date, so their time of day is dropped.
                    if (_itemFormRelease.C_RELEASE_DATE != null)
                        ndReleaseDate.InnerText = vDateTime.Convert_DDMMYYY(_itemFormRelease.C_RELEASE_DATE.Value) != DateTime.MinValue ? _itemFormRelease.C_RELEASE_DATE.Value.ToString("yyyy-MM-dd") : null;
                    ndRow.AppendChild(ndReleaseDate);

                    XmlElement ndStartDate = xmlDoc.CreateElement("start_using_date", _urn);
                    ndStartDate.Prefix = _prefix;
                    if (_itemFormRelease.C_START_DATE != null)
                        ndStartDate.InnerText = vDateTime.Convert_DDMMYYY(_itemFormRelease.C_START_DATE.Value) != DateTime.MinValue ? _itemFormRelease.C_START_DATE.Value.ToString("yyyy-MM-dd") : null;
                    ndRow.AppendChild(ndStartDate);

                    // amount takes C_RELEASE_NUMBER and used_amount takes C_NUMBER_INVOICE_USED,
                    // both copied as text without checking that used does not exceed amount.
                    XmlElement ndAmount = xmlDoc.CreateElement("amount", _urn);
                    ndAmount.Prefix = _prefix;
                    if (vString._getValueToString(_itemFormRelease.C_RELEASE_NUMBER).Length > 0)
                        ndAmount.InnerText = vString._getValueToString(_itemFormRelease.C_RELEASE_NUMBER);
                    ndRow.AppendChild(ndAmount);

                    XmlElement ndUsedAmount = xmlDoc.CreateElement("used_amount", _urn);
                    ndUsedAmount.Prefix = _prefix;
                    if (vString._getValueToString(_itemFormRelease.C_NUMBER_INVOICE_USED).Length > 0)
                        ndUsedAmount.InnerText = vString._getValueToString(_itemFormRelease.C_NUMBER_INVOICE_USED);
                    ndRow.AppendChild(ndUsedAmount);

                    // begin_number and end_number come from C_FROM_NUMBER and C_TO_NUMBER as
                    // stored, with no check that the range is in order.
                    XmlElement ndBeginNumber = xmlDoc.CreateElement("begin_number", _urn);
                    ndBeginNumber.Prefix = _prefix;
                    if (vString._getValueToString(_itemFormRelease.C_FROM_NUMBER).Length > 0)
                        ndBeginNumber.InnerText = vString._getValueToString(_itemFormRelease.C_FROM_NUMBER);
                    ndRow.AppendChild(ndBeginNumber);

                    XmlElement ndEndNumber = xmlDoc.CreateElement("end_number", _urn);
                    ndEndNumber.Prefix = _prefix;
                    if (vString._getValueToString(_itemFormRelease.C_TO_NUMBER).Length > 0)
                        ndEndNumber.InnerText = vString._getValueToString(_itemFormRelease.C_TO_NUMBER);
                    ndRow.AppendChild(ndEndNumber);

                    // release_status takes C_TAX_AUTHORITIES_STATUS and status takes C_STATUS,
                    // both unmapped.
                    XmlElement ndReleaseStatus = xmlDoc.CreateElement("release_status", _urn);
                    ndReleaseStatus.Prefix = _prefix;
                    if (vString._getValueToString(_itemFormRelease.C_TAX_AUTHORITIES_STATUS).Length > 0)
                        ndReleaseStatus.InnerText = vString._getValueToString(_itemFormRelease.C_TAX_AUTHORITIES_STATUS);
                    ndRow.AppendChild(ndReleaseStatus);

                    XmlElement ndStatus = xmlDoc.CreateElement("status", _urn);
                    ndStatus.Prefix = _prefix;
                    if (vString._getValueToString(_itemFormRelease.C_STATUS).Length > 0)
                        ndStatus.InnerText = vString._getValueToString(_itemFormRelease.C_STATUS);
                    ndRow.AppendChild(ndStatus);

                    // destroyer_id is always written empty.
                    XmlElement ndDestroyerId = xmlDoc.CreateElement("destroyer_id", _urn);
                    ndDestroyerId.Prefix = _prefix;
                    ndRow.AppendChild(ndDestroyerId);

                    XmlElement ndDestroyAt = xmlDoc.CreateElement("destroy_at", _urn);
                    ndDestroyAt.Prefix = _prefix;
                    // destroy_at is filled with the export time on every row, including releases
                    // that have no suppression date.
                    ndDestroyAt.InnerText = DateTime.Now.ToString("yyyy-MM-ddTHH:mm:ss");
                    ndRow.AppendChild(ndDestroyAt);

                    XmlElement ndDestroyAppliedDate = xmlDoc.CreateElement("destroy_apply_date", _urn);
                    ndDestroyAppliedDate.Prefix = _prefix;
                    // destroy_apply_date follows the same guard as the other dates, using
                    // C_SUPPRESS_DATE.
                    if (_itemFormRelease.C_SUPPRESS_DATE != null)
                        ndDestroyAppliedDate.InnerText = vDateTime.Convert_DDMMYYY(_itemFormRelease.C_SUPPRESS_DATE.Value) != DateTime.MinValue ? _itemFormRelease.C_SUPPRESS_DATE.Value.ToString("yyyy-MM-dd") : null;
                    ndRow.AppendChild(ndDestroyAppliedDate);

                    XmlElement ndDestroyBeginNumber = xmlDoc.CreateElement("destroy_begin_number", _urn);
                    ndDestroyBeginNumber.Prefix = _prefix;
                    // The suppression start number and reason are copied when non-blank.
                    if (vString._getValueToString(_itemFormRelease.C_SUPPRESS_FROM_NUMBER).Length > 0)
                        ndDestroyBeginNumber.InnerText = vString._getValueToString(_itemFormRelease.C_SUPPRESS_FROM_NUMBER);
                    ndRow.AppendChild(ndDestroyBeginNumber);

                    XmlElement ndDestroyReason = xmlDoc.CreateElement("destroy_reason", _urn);
                    ndDestroyReason.Prefix = _prefix;
                    if (vString._getValueToString(_itemFormRelease.C_SUPPRESS_REASON).Length > 0)
                        ndDestroyReason.InnerText = vString._getValueToString(_itemFormRelease.C_SUPPRESS_REASON);
                    ndRow.AppendChild(ndDestroyReason);

                    // is_default is fixed at "0" for every release.
                    XmlElement ndIsDefault = xmlDoc.CreateElement("is_default", _urn);
                    ndIsDefault.Prefix = _prefix;
                    ndIsDefault.InnerText = "0";
                    ndRow.AppendChild(ndIsDefault);
                }
            }
            return xmlDoc;
        }

        /// <summary>
        /// Builds the nested catalogue file: one listtype element per type that has at least one
        /// entry, holding the type's code, name, order and status, modify_able and view_able fixed
        /// at "0", an empty json_data, and a lists element with one row per matching entry. Types
        /// with no entries are left out, and entries whose FK_LISTTYPE matches no type never
        /// appear. Unlike _createDMKHACXml, it renames no type code and includes no goods groups.
        /// </summary>
        public static XmlDocument _createDMDTHUV2Xml(List<CategorysListModel> _listDanhMucKhac, List<CategorysTypeModel> _listTypeModel)
        {
            string _prefix = "";
            string _urn = "http://invoice-portal.example/v1";

            System.Threading.Thread.CurrentThread.CurrentCulture.ClearCachedData();
            System.Globalization.CultureInfo ci = System.Threading.Thread.CurrentThread.CurrentCulture;

            XmlDocument xmlDoc = new XmlDocument();
            XmlNode docNode = xmlDoc.CreateXmlDeclaration("1.0", "UTF-8", null);
            xmlDoc.AppendChild(docNode);

            XmlElement ndRoot = xmlDoc.CreateElement("transaction", _urn);
            ndRoot.Prefix = _prefix;
            xmlDoc.AppendChild(ndRoot);

            XmlElement ndData = xmlDoc.CreateElement("data", _urn);
            ndData.Prefix = _prefix;
            ndRoot.AppendChild(ndData);

            foreach (CategorysTypeModel _itemCategorysTypeModel in _listTypeModel)
            {
                // Entries are matched by comparing their FK_LISTTYPE with the type's PK_LISTTYPE
                // as text. listtype elements follow the order of _listTypeModel, and the rows
                // inside each follow the order of _listDanhMucKhac.
                List<CategorysListModel> _listCategoryResult = _listDanhMucKhac.Where(p => p.FK_LISTTYPE == vString._getValueToString(_itemCategorysTypeModel.PK_LISTTYPE)).ToList();
                // ToList never returns null, so the count test is what skips types without
                // entries.
                if (_listCategoryResult != null && _listCategoryResult.Count > 0)
                {
                    XmlElement ndListType = xmlDoc.CreateElement("listtype", _urn);
                    ndListType.Prefix = _prefix;
                    ndData.AppendChild(ndListType);
                    {
                        // The type's code is written as stored.
                        XmlElement ndCode = xmlDoc.CreateElement("code", _urn);
                        ndCode.Prefix = _prefix;
                        if (vString._getValueToString(_itemCategorysTypeModel.C_CODE).Length > 0)
                            ndCode.InnerText = vString._getValueToString(_itemCategorysTypeModel.C_CODE);
                        ndListType.AppendChild(ndCode);

                        XmlElement ndName = xmlDoc.CreateElement("name", _urn);
                        ndName.Prefix = _prefix;
                        if (vString._getValueToString(_itemCategorysTypeModel.C_NAME).Length > 0)
                            ndName.InnerText = vString._getValueToString(_itemCategorysTypeModel.C_NAME);
                        ndListType.AppendChild(ndName);

                        XmlElement ndOrder = xmlDoc.CreateElement("order", _urn);
                        ndOrder.Prefix = _prefix;
                        if (vString._getValueToString(_itemCategorysTypeModel.C_ORDER).Length > 0)
                            ndOrder.InnerText = vString._getValueToString(_itemCategorysTypeModel.C_ORDER);
                        ndListType.AppendChild(ndOrder);

                        XmlElement ndStatus = xmlDoc.CreateElement("status", _urn);
                        ndStatus.Prefix = _prefix;
                        if (vString._getValueToString(_itemCategorysTypeModel.C_STATUS).Length > 0)
                            ndStatus.InnerText = vString._getValueToString(_itemCategorysTypeModel.C_STATUS);
                        ndListType.AppendChild(ndStatus);

                        XmlElement ndCreatedDate = xmlDoc.CreateElement("created_date", _urn);
                        ndCreatedDate.Prefix = _prefix;
                        ndCreatedDate.InnerText = DateTime.Now.ToString("yyyy-MM-ddTHH:mm:ss");
                        ndListType.AppendChild(ndCreatedDate);

                        // modify_able and view_able are fixed at "0" for every type.
                        XmlElement ndModifyAble = xmlDoc.CreateElement("modify_able", _urn);
                        ndModifyAble.Prefix = _prefix;
                        ndModifyAble.InnerText = "0";
                        ndListType.AppendChild(ndModifyAble);

                        XmlElement ndViewAble = xmlDoc.CreateElement("view_able", _urn);
                        ndViewAble.Prefix = _prefix;
                        ndViewAble.InnerText = "0";
                        ndListType.AppendChild(ndViewAble);

                        // json_data is written empty for every type.
                        XmlElement ndJsonData = xmlDoc.CreateElement("json_data", _urn);
                        ndJsonData.Prefix = _prefix;
                        ndListType.AppendChild(ndJsonData);

                        // lists holds the entries of this type only, so the same entry can never
                        // appear under two types.
                        XmlElement ndLists = xmlDoc.CreateElement("lists", _urn);
                        ndLists.Prefix = _prefix;
                        ndListType.AppendChild(ndLists);
                        foreach (CategorysListModel _itemCategorysListModel in _listCategoryResult)
                        {
                            XmlElement ndRow = xmlDoc.CreateElement("row", _urn);
                            ndRow.Prefix = _prefix;
                            ndLists.AppendChild(ndRow);
                            {
                                // Row ids come from the entry's PK_LISTTYPE, as in the flat
                                // catalogue builder.
                                XmlElement ndId = xmlDoc.CreateElement("id", _urn);
                                ndId.Prefix = _prefix;
                                if (vString._getValueToString(_itemCategorysListModel.PK_LISTTYPE).Length > 0)
                                    ndId.InnerText = vString._getValueToString(_itemCategorysListModel.PK_LISTTYPE);
                                ndRow.AppendChild(ndId);

                                XmlElement ndRowCode = xmlDoc.CreateElement("code", _urn);
                                ndRowCode.Prefix = _prefix;
                                if (vString._getValueToString(_itemCategorysListModel.C_CODE).Length > 0)
                                    ndRowCode.InnerText = vString._getValueToString(_itemCategorysListModel.C_CODE);
                                ndRow.AppendChild(ndRowCode);

                                XmlElement ndRowName = xmlDoc.CreateElement("name", _urn);
                                ndRowName.Prefix = _prefix;
                                if (vString._getValueToString(_itemCategorysListModel.C_NAME).Length > 0)
                                    ndRowName.InnerText = vString._getValueToString(_itemCategorysListModel.C_NAME);
                                ndRow.AppendChild(ndRowName);

                                XmlElement ndRowOrder = xmlDoc.CreateElement("order", _urn);
                                ndRowOrder.Prefix = _prefix;
                                if (vString._getValueToString(_itemCategorysListModel.C_ORDER).Length > 0)
                                    ndRowOrder.InnerText = vString._getValueToString(_itemCategorysListModel.C_ORDER);
                                ndRow.AppendChild(ndRowOrder);

                                XmlElement ndNote = xmlDoc.CreateElement("note", _urn);
                                ndNote.Prefix = _prefix;
                                if (vString._getValueToString(_itemCategorysListModel.C_NOTE).Length > 0)
                                    ndNote.InnerText = vString._getValueToString(_itemCategorysListModel.C_NOTE);
                                ndRow.AppendChild(ndNote);

                                XmlElement ndRowStatus = xmlDoc.CreateElement("status", _urn);
                                ndRowStatus.Prefix = _prefix;
                                if (vString._getValueToString(_itemCategorysListModel.C_STATUS).Length > 0)
                                    ndRowStatus.InnerText = vString._getValueToString(_itemCategorysListModel.C_STATUS);
                                ndRow.AppendChild(ndRowStatus);

                                XmlElement ndRowCreatedDate = xmlDoc.CreateElement("created_date", _urn);
                                ndRowCreatedDate.Prefix = _prefix;
                                ndRowCreatedDate.InnerText = DateTime.Now.ToString("yyyy-MM-ddTHH:mm:ss");
                                ndRow.AppendChild(ndRowCreatedDate);

                                XmlElement ndImportFromCrm = xmlDoc.CreateElement("import_from_crm", _urn);
                                ndImportFromCrm.Prefix = _prefix;
                                ndImportFromCrm.InnerText = "0";
                                ndRow.AppendChild(ndImportFromCrm);

                                XmlElement ndCreatedAt = xmlDoc.CreateElement("created_at", _urn);
                                ndCreatedAt.Prefix = _prefix;
                                ndCreatedAt.InnerText = DateTime.Now.ToString("yyyy-MM-ddTHH:mm:ss");
                                ndRow.AppendChild(ndCreatedAt);

                                XmlElement ndUpdatedAt = xmlDoc.CreateElement("updated_at", _urn);
                                ndUpdatedAt.Prefix = _prefix;
                                ndUpdatedAt.InnerText = DateTime.Now.ToString("yyyy-MM-ddTHH:mm:ss");
                                ndRow.AppendChild(ndUpdatedAt);
                            }
                        }
                    }
                }
            }
            return xmlDoc;
        }

        /// <summary>
        /// Builds the activity log file. Each row holds the log's id and user, a module_code mapped
        /// from the local menu code, an empty function_code, an action_code mapped from the
        /// Vietnamese action label, the description as content, the log's own date as created_at
        /// and the export time as updated_at. Both mappings are exact string matches. The mapped
        /// module code is written back into each LogsModel's C_MENU_CODE, so the caller's objects
        /// change.
        /// </summary>
        public static XmlDocument _createNKHTHONGXml(List<LogsModel> _listLogModel)
        {
            string _prefix = "";
            string _urn = "http://invoice-portal.example/v1";

            System.Threading.Thread.CurrentThread.CurrentCulture.ClearCachedData();
            System.Globalization.CultureInfo ci = System.Threading.Thread.CurrentThread.CurrentCulture;

            XmlDocument xmlDoc = new XmlDocument();
            XmlNode docNode = xmlDoc.CreateXmlDeclaration("1.0", "UTF-8", null);
            xmlDoc.AppendChild(docNode);

            XmlElement ndRoot = xmlDoc.CreateElement("transaction", _urn);
            ndRoot.Prefix = _prefix;
            xmlDoc.AppendChild(ndRoot);

            XmlElement ndData = xmlDoc.CreateElement("data", _urn);
            ndData.Prefix = _prefix;
            ndRoot.AppendChild(ndData);

            foreach (LogsModel item in _listLogModel)
            {
                XmlElement ndRow = xmlDoc.CreateElement("row", _urn);
                ndRow.Prefix = _prefix;
                ndData.AppendChild(ndRow);
                {
                    // The id is PK_LOG, written only when non-blank.
                    XmlElement ndId = xmlDoc.CreateElement("id", _urn);
                    ndId.Prefix = _prefix;
                    if (vString._getValueToString(item.PK_LOG).Length > 0)
                        ndId.InnerText = vString._getValueToString(item.PK_LOG);
                    ndRow.AppendChild(ndId);

                    // user_id is FK_USER as text, left empty when the log has no user.
                    XmlElement ndUserId = xmlDoc.CreateElement("user_id", _urn);
                    ndUserId.Prefix = _prefix;
                    if (vString._getValueToString(item.FK_USER).Length > 0)
                        ndUserId.InnerText = vString._getValueToString(item.FK_USER);
                    ndRow.AppendChild(ndUserId);

                    XmlElement ndModuleCode = xmlDoc.CreateElement("module_code", _urn);
                    ndModuleCode.Prefix = _prefix;
                    // Known menu codes are rewritten to target module codes, and a code with no
                    // case passes through unchanged; for example "ABC" stays "ABC". None of the
                    // target codes is itself a case label, so running the same list through a
                    // second time leaves the mapped codes as they are.
                    switch (vString._getValueToString(item.C_MENU_CODE))
                    {
                        case "DANGNHAP":
                            item.C_MENU_CODE = "DANG_NHAP";
                            break;
                        case "QLHD_PHAHANH_MAU_HOA_DON":
                            item.C_MENU_CODE = "TAO_MAU_HD";
                            break;
                        case "QLHD_PHAHANH_DANG_KY_PHAT_HANH":
                            item.C_MENU_CODE = "THONG_BAO_PHAT_HANH_HD";
                            break;
                        case "itemQuanLyHD_HDChoXuat":
                            item.C_MENU_CODE = "HD_CHO_XUAT";
                            break;
                        case "itemQuanLyHD_GTGT":
                            item.C_MENU_CODE = "HD_GTVT";
                            break;
                        case "QLHD_PHE_DUYET":
                            item.C_MENU_CODE = "PHE_DUYET";
                            break;
                        case "QLHD_XLHD":
                            item.C_MENU_CODE = "XU_LY_HD";
                            break;
                        case "itemDanhMuc_KhachHang":
                            item.C_MENU_CODE = "DM_KHACH_HANG";
                            break;
                        case "itemDanhMuc_HangHoa":
                            item.C_MENU_CODE = "DM_HANG_HOA_DICH_VU";
                            break;
                        case "itemDanhMuc_KhoHang":
                            item.C_MENU_CODE = "DM_KHO_HANG_HOA_DICH_VU";
                            break;
                        case "itemDanhMuc_NhomHang":
                            item.C_MENU_CODE = "DM_NHOM_HANG_HOA";
                            break;
                        case "itemDanhMuc_DonViTinh":
                            item.C_MENU_CODE = "DM_DON_VI_TINH";
                            break;
                        case "itemDanhMuc_HTTT":
                            item.C_MENU_CODE = "DM_HINH_THUC_THANH_TOAN";
                            break;
                        case "itemDanhMuc_LoaiTien":
                            item.C_MENU_CODE = "DM_LOAI_TIEN";
                            break;
                        case "itemDanhMuc_CoQuanThue":
                            item.C_MENU_CODE = "DM_CO_QUAN_THUE";
                            break;
                        case "itemDanhMuc_DoiTuongKhachHang":
                            item.C_MENU_CODE = "DM_DOI_TUONG_KHACH_HANG";
                            break;
                        case "itemDanhMuc_TyLeMienGiamHP":
                            item.C_MENU_CODE = "DM_TY_LE_MIEN_GIAM";
                            break;
                        case "QUANTRI_NGUOI_SU_DUNG":
                            item.C_MENU_CODE = "NGUOI_SU_DUNG";
                            break;
                        case "QUANTRI_TT_DOANH_NGHIEP":
                            item.C_MENU_CODE = "THONG_TIN_DV";
                            break;
                        // Four local screens share one target module, so the file no longer tells
                        // them apart.
                        case "QUANTRI_THAM_SO_HE_THONG":
                        case "HETHONG_CAU_HINH_KET_NOI":
                        case "HETHONG_SAO_LUU":
                        case "HETHONG_PHUC_HOI":
                            item.C_MENU_CODE = "THAM_SO_HE_THONG";
                            break;
                        case "GIAHAN_DICHVU":
                            item.C_MENU_CODE = "GIA_HAN_DICH_VU";
                            break;
                        case "itemQuanLyHD_BanHang":
                            item.C_MENU_CODE = "HD_BAN_HANG";
                            break;
                        case "itemQuanLyHD_PhieuThu":
                            item.C_MENU_CODE = "PHIEU_THU";
                            break;
                        case "QLHD_CTKHD":
                            item.C_MENU_CODE = "CAP_TAI_KHOAN_KH";
                            break;
                        case "itemDanhMuc_MauEmail":
                            item.C_MENU_CODE = "DM_MAU_EMAIL";
                            break;
                        case "itemDanhMuc_DinhKhoan":
                            item.C_MENU_CODE = "DM_DINH_KHOAN";
                            break;
                        case "itemDanhMuc_CauHinhNapExcel":
                            item.C_MENU_CODE = "DM_CAU_HINH_NAP_EXCEL";
                            break;
                    }
                    if (vString._getValueToString(item.C_MENU_CODE).Length > 0)
                        ndModuleCode.InnerText = vString._getValueToString(item.C_MENU_CODE);
                    ndRow.AppendChild(ndModuleCode);

                    // function_code is always written empty.
                    XmlElement ndFunctionCode = xmlDoc.CreateElement("function_code", _urn);
                    ndFunctionCode.Prefix = _prefix;
                    ndRow.AppendChild(ndFunctionCode);

                    XmlElement ndActionCode = xmlDoc.CreateElement("action_code", _urn);
                    ndActionCode.Prefix = _prefix;
                    string _action = "";
                    // Action labels are matched exactly, accents and spacing included, so a label
                    // that differs by one character falls through to the default below. Several
                    // labels share one code; for example "Thêm (ghi tạm)" and "Sửa(ghi tạm)" both
                    // give GHI_TAM. The result goes into a local variable, so the log's own
                    // C_ACTION keeps its label.
                    switch (vString._getValueToString(item.C_ACTION))
                    {
                        case "Thêm":
                            _action = "THEM";
                            break;
                        case "Sửa":
                        case "Thay đổi cấu hình thập phân":
                            _action = "SUA";
                            break;
                        case "Xóa":
                        case "Xóa bản ghi":
                            _action = "XOA";
                            break;
                        case "Trình ký":
                            _action = "TRINH_KY";
                            break;
                        case "Sửa(ghi tạm)":
                        case "Thêm (ghi tạm)":
                            _action = "GHI_TAM";
                            break;
                        case "Hủy sô":
                            _action = "HUY_SO";
                            break;
                        case "Cập nhật":
                            _action = "CAP_NHAT";
                            break;
                        case "Thay thế toàn bộ":
                        case "Thêm tiếp":
                        case "Nạp dữ liệu":
                            _action = "NAP_DU_LIEU";
                            break;
                        case "File trắng":
                        case "File có dữ liệu":
                            _action = "XUAT_DU_LIEU";
                            break;
                        case "Thay đổi mật khẩu":
                            _action = "DOI_MAT_KHAU";
                            break;
                        case "Cấp lại mật khẩu":
                            _action = "GUI_YC_LAY_LAI_MK";
                            break;
                        case "Xuất":
                            _action = "XUAT";
                            break;
                        case "Tạo hóa đơn chờ ký":
                        case "Giữ số hóa đơn":
                            _action = "GIU_SO";
                            break;
                        case "Gửi Mail":
                        case "Gửi hóa đơn":
                            _action = "GUI_MAIL";
                            break;
                        case "Điểu chỉnh":
                        case "Điểu chỉnh bản ghi":
                            _action = "DIEU_CHINH";
                            break;
                        case "Thay thế":
                        case "Thay thế bản ghi":
                            _action = "THAY_THE";
                            break;
                        case "Đăng nhập":
                            _action = "DANG_NHAP";
                            break;
                        case "Xuất tờ khai(.doc .xml)":
                            _action = "XUAT_TO_KHAI";
                            break;
                    }
                    // A blank or unmatched action becomes DANG_NHAP, so every row has an
                    // action_code, and any action the switch does not know appears in the file
                    // with that code.
                    if (vString._getValueToString(_action).Length > 0)
                        ndActionCode.InnerText = vString._getValueToString(_action);
                    else
                        ndActionCode.InnerText = "DANG_NHAP";
                    ndRow.AppendChild(ndActionCode);

                    // content takes C_DESCRIPTION as stored.
                    XmlElement ndContent = xmlDoc.CreateElement("content", _urn);
                    ndContent.Prefix = _prefix;
                    if (vString._getValueToString(item.C_DESCRIPTION).Length > 0)
                        ndContent.InnerText = vString._getValueToString(item.C_DESCRIPTION);
                    ndRow.AppendChild(ndContent);

                    XmlElement ndCreatedAt = xmlDoc.CreateElement("created_at", _urn);
                    ndCreatedAt.Prefix = _prefix;
                    // created_at uses the log's own C_DATE when vDateTime.Convert_DDMMYYY of it is
                    // not DateTime.MinValue, and an empty string otherwise. C_DATE is read without
                    // .Value, so it is not one of the nullable dates handled elsewhere.
                    ndCreatedAt.InnerText = vDateTime.Convert_DDMMYYY(item.C_DATE) != DateTime.MinValue ? item.C_DATE.ToString("yyyy-MM-ddTHH:mm:ss") : "";
                    ndRow.AppendChild(ndCreatedAt);

                    XmlElement ndUpdatedAt = xmlDoc.CreateElement("updated_at", _urn);
                    ndUpdatedAt.Prefix = _prefix;
                    // updated_at is the export time, so it is later than created_at for every log.
                    ndUpdatedAt.InnerText = DateTime.Now.ToString("yyyy-MM-ddTHH:mm:ss");
                    ndRow.AppendChild(ndUpdatedAt);
                }
            }
            return xmlDoc;
        }

        /// <summary>
        /// Builds the invoice file. For each invoice it finds the release and template, works out
        /// the digit counts for each kind of amount, loads the invoice's line items, derives goods
        /// totals and VAT amounts by tax rate, and writes a header row followed by a products
        /// element with one product per line. Each invoice's line items are read from the database
        /// by GoodsRelateInvoiceModel._loadDataByInvoice. C_STATUS, and C_TOTAL_VAT when it was
        /// null, are written back into each InvoiceModel. _oUserModel supplies user_id for invoices
        /// that have no FK_USER.
        /// </summary>
        public static XmlDocument _createHDONXml(List<InvoiceModel> _listInvoiceModel, List<FormReleaseModel> _lstFormRelease, List<FormTypeModel> _lstFormType,
            IXVILIA.LIB.Library.objSettings _oSettings, UserModel _oUserModel)
        {
            string _prefix = "";
            string _urn = "http://invoice-portal.example/v1";

            System.Threading.Thread.CurrentThread.CurrentCulture.ClearCachedData();
            System.Globalization.CultureInfo ci = System.Threading.Thread.CurrentThread.CurrentCulture;

            XmlDocument xmlDoc = new XmlDocument();
            XmlNode docNode = xmlDoc.CreateXmlDeclaration("1.0", "UTF-8", null);
            xmlDoc.AppendChild(docNode);

            XmlElement ndRoot = xmlDoc.CreateElement("transaction", _urn);
            ndRoot.Prefix = _prefix;
            xmlDoc.AppendChild(ndRoot);

            XmlElement ndData = xmlDoc.CreateElement("data", _urn);
            ndData.Prefix = _prefix;
            ndRoot.AppendChild(ndData);

            foreach (InvoiceModel item in _listInvoiceModel)
            {
                // Precondition: every invoice's FK_FORM_RELEASE must match a release in
                // _lstFormRelease, because the next line reads FK_FORM_TYPE from that match
                // without a null check.
                FormReleaseModel _oFormReleaseModel = _lstFormRelease.Where(p => p.PK_FORM_RELEASE == item.FK_FORM_RELEASE).FirstOrDefault();
                FormTypeModel _oFormTypeModel = _lstFormType.Where(p => p.PK_FORM_TYPE == _oFormReleaseModel.FK_FORM_TYPE).FirstOrDefault();
                // A release whose form type is missing from _lstFormType gets an empty
                // FormTypeModel, so template_id, template_code and invoice_series come out empty
                // instead of throwing.
                if (_oFormTypeModel == null)
                {
                    _oFormTypeModel = new FormTypeModel();
                }

                // _tienthuevat5 and _tienthuevat10 hold the VAT amounts at 5% and 10%. They reach
                // the file only through total_amount_vat, and only when the invoice has no stored
                // C_TOTAL_VAT.
                decimal _tienthuevat5 = 0;
                decimal _tienthuevat10 = 0;

                // Each format value is a digit count from Publib._formatTypeMoney for one kind of
                // figure, based on the invoice's own C_STRUCTURE_DECIMAL and currency
                // C_MONEY_TYPE. These counts set the rounding in the sums and the number of digits
                // in every amount below. The decimal_places_json group asks the same function with
                // currency VND instead, so for other currencies the counts written there may
                // differ from the ones used here.
                int _vatformat = Publib._formatTypeMoney(vString._getValueToString(item.C_STRUCTURE_DECIMAL), "VAT", _oSettings, item.C_MONEY_TYPE);
                int _soluongformat = Publib._formatTypeMoney(vString._getValueToString(item.C_STRUCTURE_DECIMAL), "SO_LUONG", _oSettings, item.C_MONEY_TYPE);
                int _dongiaformat = Publib._formatTypeMoney(vString._getValueToString(item.C_STRUCTURE_DECIMAL), "DON_GIA", _oSettings, item.C_MONEY_TYPE);
                int _thanhtienformat = Publib._formatTypeMoney(vString._getValueToString(item.C_STRUCTURE_DECIMAL), "THANH_TIEN", _oSettings, item.C_MONEY_TYPE);
                int _chietkhauformat = Publib._formatTypeMoney(vString._getValueToString(item.C_STRUCTURE_DECIMAL), "TIEN_CHIETKHAU", _oSettings, item.C_MONEY_TYPE);
                int _tienthueformat = Publib._formatTypeMoney(vString._getValueToString(item.C_STRUCTURE_DECIMAL), "TIEN_THUE", _oSettings, item.C_MONEY_TYPE);
                int _tongtienformat = Publib._formatTypeMoney(vString._getValueToString(item.C_STRUCTURE_DECIMAL), "TONG_TIEN", _oSettings, item.C_MONEY_TYPE);
                int _tongTienThanhToanFormat = Publib._formatTypeMoney(vString._getValueToString(item.C_STRUCTURE_DECIMAL), "TONGTIEN_THANHTOAN", _oSettings, item.C_MONEY_TYPE);

                // Line items are loaded once per invoice, and the same list feeds both the sums
                // below and the products written at the end.
                List<GoodsRelateInvoiceModel> _listGoodsRelateInvoiceModel = GoodsRelateInvoiceModel._loadDataByInvoice(_oSettings, item);

                // Line items are split by their C_VAT value into four groups (-1, 0, 5 and 10) and
                // by IsDisCount. Each line's C_MONEY is rounded with NumberUtils.Round to
                // _thanhtienformat digits before summing, so each total is a sum of rounded
                // amounts. Lines with any other C_VAT value fall into none of the groups.
                decimal _totalDiscountMoney = NumberUtils._attemptConvertDecimal(_listGoodsRelateInvoiceModel.Where(p => p.C_VAT == -1 && p.IsDisCount == true).Sum(p => NumberUtils.Round(NumberUtils._attemptConvertDecimal(p.C_MONEY), _thanhtienformat)));
                decimal _totalDiscountMoneyVat0 = NumberUtils._attemptConvertDecimal(_listGoodsRelateInvoiceModel.Where(p => p.C_VAT == 0 && p.IsDisCount == true).Sum(p => NumberUtils.Round(NumberUtils._attemptConvertDecimal(p.C_MONEY), _thanhtienformat)));

                decimal _totalDiscountMoneyVat5 = NumberUtils._attemptConvertDecimal(_listGoodsRelateInvoiceModel.Where(p => p.C_VAT == MyConstant._vat5 && p.IsDisCount == true).Sum(p => NumberUtils.Round(NumberUtils._attemptConvertDecimal(p.C_MONEY), _thanhtienformat)));
                decimal _totalDiscountMoneyVat10 = NumberUtils._attemptConvertDecimal(_listGoodsRelateInvoiceModel.Where(p => p.C_VAT == MyConstant._vat10 && p.IsDisCount == true).Sum(p => NumberUtils.Round(NumberUtils._attemptConvertDecimal(p.C_MONEY), _thanhtienformat)));

                // The sums of non-discount lines per group are the starting goods totals; the
                // _thanhtien* names are used as they stand.
                decimal _thanhtientrongbang = NumberUtils._attemptConvertDecimal(_listGoodsRelateInvoiceModel.Where(p => p.C_VAT == -1 && !p.IsDisCount).Sum(p => NumberUtils.Round(NumberUtils._attemptConvertDecimal(p.C_MONEY), _thanhtienformat)));
                decimal _thanhtienvat0trongbang = NumberUtils._attemptConvertDecimal(_listGoodsRelateInvoiceModel.Where(p => p.C_VAT == 0 && !p.IsDisCount).Sum(p => NumberUtils.Round(NumberUtils._attemptConvertDecimal(p.C_MONEY), _thanhtienformat)));

                decimal _thanhtienvat5trongztruong = NumberUtils._attemptConvertDecimal(_listGoodsRelateInvoiceModel.Where(p => p.C_VAT == MyConstant._vat5 && !p.IsDisCount).Sum(p => NumberUtils.Round(NumberUtils._attemptConvertDecimal(p.C_MONEY), _thanhtienformat)));
                decimal _thanhtienvat10trongztruong = NumberUtils._attemptConvertDecimal(_listGoodsRelateInvoiceModel.Where(p => p.C_VAT == MyConstant._vat10 && !p.IsDisCount).Sum(p => NumberUtils.Round(NumberUtils._attemptConvertDecimal(p.C_MONEY), _thanhtienformat)));

                // Discount lines in a group are subtracted from that group's goods total. Example
                // with _thanhtienformat 2 in the 10% group: goods lines of 100.004 and 200.006
                // round to 100.00 and 200.01, which sum to 300.01, and a discount line of 50
                // leaves 250.01.
                _thanhtientrongbang = _thanhtientrongbang - _totalDiscountMoney;
                _thanhtienvat0trongbang = _thanhtienvat0trongbang - _totalDiscountMoneyVat0;
                _thanhtienvat5trongztruong = _thanhtienvat5trongztruong - _totalDiscountMoneyVat5;
                _thanhtienvat10trongztruong = _thanhtienvat10trongztruong - _totalDiscountMoneyVat10;

                // When the invoice has no stored C_TOTAL_VAT5, the 5% VAT is rebuilt from its
                // lines: the rounded C_TOTAL_VAT of the goods lines minus that of the discount
                // lines. For example, 15.00 from goods and 2.50 from a discount give 12.50. A
                // stored value is taken as is.
                if (item.C_TOTAL_VAT5 == null)
                {
                    _tienthuevat5 = NumberUtils._attemptConvertDecimal(_listGoodsRelateInvoiceModel.Where(p => p.C_VAT == MyConstant._vat5 && !p.IsDisCount).Sum(p => NumberUtils.Round(NumberUtils._attemptConvertDecimal(p.C_TOTAL_VAT), _tienthueformat)));
                    decimal _tienthue5trongtruong = NumberUtils._attemptConvertDecimal(_listGoodsRelateInvoiceModel.Where(p => p.C_VAT == MyConstant._vat5 && p.IsDisCount).Sum(p => NumberUtils.Round(NumberUtils._attemptConvertDecimal(p.C_TOTAL_VAT), _tienthueformat)));
                    _tienthuevat5 = _tienthuevat5 - _tienthue5trongtruong;
                }
                else
                    _tienthuevat5 = NumberUtils._attemptConvertDecimal(item.C_TOTAL_VAT5);

                // The 10% VAT follows the same rule, using the 10 group and the stored
                // C_TOTAL_VAT10.
                if (item.C_TOTAL_VAT10 == null)
                {
                    _tienthuevat10 = NumberUtils._attemptConvertDecimal(_listGoodsRelateInvoiceModel.Where(p => p.C_VAT == MyConstant._vat10 && !p.IsDisCount).Sum(p => NumberUtils.Round(NumberUtils._attemptConvertDecimal(p.C_TOTAL_VAT), _tienthueformat)));
                    decimal _tienthue10trongtruong = NumberUtils._attemptConvertDecimal(_listGoodsRelateInvoiceModel.Where(p => p.C_VAT == MyConstant._vat10 && p.IsDisCount).Sum(p => NumberUtils.Round(NumberUtils._attemptConvertDecimal(p.C_TOTAL_VAT), _tienthueformat)));
                    _tienthuevat10 = _tienthuevat10 - _tienthue10trongtruong;
                }
                else
                    _tienthuevat10 = NumberUtils._attemptConvertDecimal(item.C_TOTAL_VAT10);

                #region Header

                // From here on the header is written; the line items are written after it, inside
                // the same row.
                XmlElement ndRow = xmlDoc.CreateElement("row", _urn);
                ndRow.Prefix = _prefix;
                ndData.AppendChild(ndRow);
                {
                    // The row id is PK_INVOICE; products carry their own line keys, not this one.
                    XmlElement ndID = xmlDoc.CreateElement("id", _urn);
                    ndID.Prefix = _prefix;
                    if (vString._getValueToString(item.PK_INVOICE).Length > 0)
                        ndID.InnerText = vString._getValueToString(item.PK_INVOICE);
                    ndRow.AppendChild(ndID);

                    // origin_id takes FK_ORIGINAL_INVOICE_ID, which links a replacing or adjusting
                    // invoice to the invoice it refers to; it is empty for invoices without one.
                    XmlElement ndOriginId = xmlDoc.CreateElement("origin_id", _urn);
                    ndOriginId.Prefix = _prefix;
                    if (vString._getValueToString(item.FK_ORIGINAL_INVOICE_ID).Length > 0)
                        ndOriginId.InnerText = vString._getValueToString(item.FK_ORIGINAL_INVOICE_ID);
                    ndRow.AppendChild(ndOriginId);

                    // invoice_release_id is the same FK_FORM_RELEASE used above to look up the
                    // release.
                    XmlElement ndInvoiceReleaseId = xmlDoc.CreateElement("invoice_release_id", _urn);
                    ndInvoiceReleaseId.Prefix = _prefix;
                    if (vString._getValueToString(item.FK_FORM_RELEASE).Length > 0)
                        ndInvoiceReleaseId.InnerText = vString._getValueToString(item.FK_FORM_RELEASE);
                    ndRow.AppendChild(ndInvoiceReleaseId);

                    XmlElement ndUserId = xmlDoc.CreateElement("user_id", _urn);
                    ndUserId.Prefix = _prefix;
                    // user_id falls back to _oUserModel.PK_USER when the invoice has no FK_USER,
                    // so _oUserModel must be supplied whenever such invoices are in the list.
                    if (vString._getValueToString(item.FK_USER).Length > 0)
                        ndUserId.InnerText = vString._getValueToString(item.FK_USER);
                    else
                        ndUserId.InnerText = vString._getValueToString(_oUserModel.PK_USER);
                    ndRow.AppendChild(ndUserId);

                    XmlElement ndTemplateId = xmlDoc.CreateElement("template_id", _urn);
                    ndTemplateId.Prefix = _prefix;
                    // template_id is the form type's key, empty when the form type was not found.
                    if (vString._getValueToString(_oFormTypeModel.PK_FORM_TYPE).Length > 0)
                        ndTemplateId.InnerText = vString._getValueToString(_oFormTypeModel.PK_FORM_TYPE);
                    ndRow.AppendChild(ndTemplateId);

                    XmlElement ndVanId = xmlDoc.CreateElement("van_id", _urn);
                    ndVanId.Prefix = _prefix;
                    // van_id takes FK_INVOICE_ID when non-blank.
                    if (vString._getValueToString(item.FK_INVOICE_ID).Length > 0)
                        ndVanId.InnerText = vString._getValueToString(item.FK_INVOICE_ID);
                    ndRow.AppendChild(ndVanId);

                    // approver_id and modifier_id are always written empty.
                    XmlElement ndApproverId = xmlDoc.CreateElement("approver_id", _urn);
                    ndApproverId.Prefix = _prefix;
                    ndRow.AppendChild(ndApproverId);

                    XmlElement ndDeleterId = xmlDoc.CreateElement("deleter_id", _urn);
                    ndDeleterId.Prefix = _prefix;
                    if (vString._getValueToString(item.FK_USER_DELETE).Length > 0)
                        ndDeleterId.InnerText = vString._getValueToString(item.FK_USER_DELETE);
                    ndRow.AppendChild(ndDeleterId);

                    XmlElement ndModifierId = xmlDoc.CreateElement("modifier_id", _urn);
                    ndModifierId.Prefix = _prefix;
                    ndRow.AppendChild(ndModifierId);

                    // customer_id takes FK_CUSTOMER, the key the customer file writes as its id.
                    XmlElement ndCustomerId = xmlDoc.CreateElement("customer_id", _urn);
                    ndCustomerId.Prefix = _prefix;
                    if (vString._getValueToString(item.FK_CUSTOMER).Length > 0)
                        ndCustomerId.InnerText = vString._getValueToString(item.FK_CUSTOMER);
                    ndRow.AppendChild(ndCustomerId);

                    XmlElement ndCreatedAt = xmlDoc.CreateElement("created_at", _urn);
                    ndCreatedAt.Prefix = _prefix;
                    // created_at follows the Convert_DDMMYYY guard: empty when the date is null or
                    // the check returns DateTime.MinValue.
                    if (item.C_CREATE_DATE != null)
                        ndCreatedAt.InnerText = (vDateTime.Convert_DDMMYYY(item.C_CREATE_DATE.Value) != DateTime.MinValue ? item.C_CREATE_DATE.Value.ToString("yyyy-MM-ddTHH:mm:ss") : null);
                    ndRow.AppendChild(ndCreatedAt);

                    // updated_at is the export time, not the invoice's last change.
                    XmlElement ndUpdatedAt = xmlDoc.CreateElement("updated_at", _urn);
                    ndUpdatedAt.Prefix = _prefix;
                    ndUpdatedAt.InnerText = DateTime.Now.ToString("yyyy-MM-ddTHH:mm:ss");
                    ndRow.AppendChild(ndUpdatedAt);

                    XmlElement ndAdjustmentType = xmlDoc.CreateElement("adjustment_type", _urn);
                    ndAdjustmentType.Prefix = _prefix;
                    // Processing statuses map to numeric adjustment types. A blank or unmatched
                    // status leaves adjustment_type empty, and the values 6 and 8 are never
                    // produced by this mapping.
                    string _adjustmentValue = "";
                    switch (vString._getValueToString(item.C_PROCESS_INVOICE_STATUS))
                    {
                        case "HD_GOC":
                            _adjustmentValue = "1";
                            break;
                        case "HD_BI_THAY_THE":
                            _adjustmentValue = "2";
                            break;
                        case "HD_THAY_THE":
                            _adjustmentValue = "3";
                            break;
                        case "HD_BI_DIEU_CHINH":
                            _adjustmentValue = "4";
                            break;
                        case "HD_DIEU_CHINH":
                            _adjustmentValue = "5";
                            break;
                        case "HD_XOA":
                            _adjustmentValue = "7";
                            break;
                        case "HD_DIEU_CHINH_CK":
                            _adjustmentValue = "9";
                            break;
                    }
                    if (vString._getValueToString(_adjustmentValue).Length > 0)
                        ndAdjustmentType.InnerText = _adjustmentValue;
                    ndRow.AppendChild(ndAdjustmentType);

                    // customer_code, customer_name and customer_type are copied from the invoice's
                    // own snapshot fields, not looked up from the customer list.
                    XmlElement ndCustomerCode = xmlDoc.CreateElement("customer_code", _urn);
                    ndCustomerCode.Prefix = _prefix;
                    if (vString._getValueToString(item.C_CUSTOMER_CODE).Length > 0)
                        ndCustomerCode.InnerText = vString._getValueToString(item.C_CUSTOMER_CODE);
                    ndRow.AppendChild(ndCustomerCode);

                    XmlElement ndCustomerName = xmlDoc.CreateElement("customer_name", _urn);
                    ndCustomerName.Prefix = _prefix;
                    if (vString._getValueToString(item.C_CUSTOMER_NAME).Length > 0)
                        ndCustomerName.InnerText = vString._getValueToString(item.C_CUSTOMER_NAME);
                    ndRow.AppendChild(ndCustomerName);

                    XmlElement ndCustomerType = xmlDoc.CreateElement("customer_type", _urn);
                    ndCustomerType.Prefix = _prefix;
                    if (vString._getValueToString(item.C_CUSTOMER_TYPE).Length > 0)
                        ndCustomerType.InnerText = vString._getValueToString(item.C_CUSTOMER_TYPE);
                    ndRow.AppendChild(ndCustomerType);

                    XmlElement ndCustomerObjectCode = xmlDoc.CreateElement("customer_object_code", _urn);
                    ndCustomerObjectCode.Prefix = _prefix;
                    // An invoice without C_CUSTOMER_OBJECT is exported as CA_NHAN.
                    if (vString._getValueToString(item.C_CUSTOMER_OBJECT).Length > 0)
                        ndCustomerObjectCode.InnerText = vString._getValueToString(item.C_CUSTOMER_OBJECT);
                    else
                        ndCustomerObjectCode.InnerText = "CA_NHAN";
                    ndRow.AppendChild(ndCustomerObjectCode);

                    XmlElement ndMonth = xmlDoc.CreateElement("month", _urn);
                    ndMonth.Prefix = _prefix;
                    // month and year come straight from C_INVOICE_DATE when it is set and not
                    // DateTime.MinValue: a two-digit month (March gives "03") and a four-digit
                    // year. This guard differs from invoice_date below, which goes through
                    // vDateTime.Convert_DDMMYYY.
                    if (item.C_INVOICE_DATE != null && item.C_INVOICE_DATE != DateTime.MinValue)
                        ndMonth.InnerText = item.C_INVOICE_DATE.Value.ToString("MM");
                    ndRow.AppendChild(ndMonth);

                    XmlElement ndYear = xmlDoc.CreateElement("year", _urn);
                    ndYear.Prefix = _prefix;
                    if (item.C_INVOICE_DATE != null && item.C_INVOICE_DATE != DateTime.MinValue)
                        ndYear.InnerText = item.C_INVOICE_DATE.Value.ToString("yyyy");
                    ndRow.AppendChild(ndYear);

                    // buyer_name, buyer_tax_code, buyer_mobile, buyer_email and buyer_address come
                    // from the invoice's contact fields.
                    XmlElement ndBuyerName = xmlDoc.CreateElement("buyer_name", _urn);
                    ndBuyerName.Prefix = _prefix;
                    if (vString._getValueToString(item.C_CONTACT_NAME).Length > 0)
                        ndBuyerName.InnerText = vString._getValueToString(item.C_CONTACT_NAME);
                    ndRow.AppendChild(ndBuyerName);

                    XmlElement ndBuyerTaxCode = xmlDoc.CreateElement("buyer_tax_code", _urn);
                    ndBuyerTaxCode.Prefix = _prefix;
                    if (vString._getValueToString(item.C_TAX_CODE).Length > 0)
                        ndBuyerTaxCode.InnerText = vString._getValueToString(item.C_TAX_CODE);
                    ndRow.AppendChild(ndBuyerTaxCode);

                    XmlElement ndBuyerMobile = xmlDoc.CreateElement("buyer_mobile", _urn);
                    ndBuyerMobile.Prefix = _prefix;
                    if (vString._getValueToString(item.C_CONTACT_MOBILE).Length > 0)
                        ndBuyerMobile.InnerText = vString._getValueToString(item.C_CONTACT_MOBILE);
                    ndRow.AppendChild(ndBuyerMobile);

                    XmlElement ndBuyerEmail = xmlDoc.CreateElement("buyer_email", _urn);
                    ndBuyerEmail.Prefix = _prefix;
                    if (vString._getValueToString(item.C_CONTACT_EMAIL).Length > 0)
                        ndBuyerEmail.InnerText = vString._getValueToString(item.C_CONTACT_EMAIL);
                    ndRow.AppendChild(ndBuyerEmail);

                    XmlElement ndBuyerAddress = xmlDoc.CreateElement("buyer_address", _urn);
                    ndBuyerAddress.Prefix = _prefix;
                    if (vString._getValueToString(item.C_CONTACT_ADRESS).Length > 0)
                        ndBuyerAddress.InnerText = vString._getValueToString(item.C_CONTACT_ADRESS);
                    ndRow.AppendChild(ndBuyerAddress);

                    XmlElement ndBankName = xmlDoc.CreateElement("bank_name", _urn);
                    ndBankName.Prefix = _prefix;
                    if (vString._getValueToString(item.C_BANK_NUMBER).Length > 0)
                        ndBankName.InnerText = vString._getValueToString(item.C_BANK_NUMBER);
                    ndRow.AppendChild(ndBankName);

                    XmlElement ndBankAccountName = xmlDoc.CreateElement("bank_account_name", _urn);
                    ndBankAccountName.Prefix = _prefix;
                    if (vString._getValueToString(item.C_ACCOUNT_NUMBER).Length > 0)
                        ndBankAccountName.InnerText = vString._getValueToString(item.C_ACCOUNT_NUMBER);
                    ndRow.AppendChild(ndBankAccountName);

                    XmlElement ndInvoiceDate = xmlDoc.CreateElement("invoice_date", _urn);
                    ndInvoiceDate.Prefix = _prefix;
                    // invoice_date keeps the time of day and follows the Convert_DDMMYYY guard.
                    if (item.C_INVOICE_DATE != null)
                        ndInvoiceDate.InnerText = (vDateTime.Convert_DDMMYYY(item.C_INVOICE_DATE.Value) != DateTime.MinValue ? item.C_INVOICE_DATE.Value.ToString("yyyy-MM-ddTHH:mm:ss") : null);
                    ndRow.AppendChild(ndInvoiceDate);

                    // invoice_number and invoice_order take C_INVOICE_NUMBER and C_ORDER as text.
                    XmlElement ndInvoiceNumber = xmlDoc.CreateElement("invoice_number", _urn);
                    ndInvoiceNumber.Prefix = _prefix;
                    if (vString._getValueToString(item.C_INVOICE_NUMBER).Length > 0)
                        ndInvoiceNumber.InnerText = vString._getValueToString(item.C_INVOICE_NUMBER);
                    ndRow.AppendChild(ndInvoiceNumber);

                    XmlElement ndInvoiceOrder = xmlDoc.CreateElement("invoice_order", _urn);
                    ndInvoiceOrder.Prefix = _prefix;
                    if (vString._getValueToString(item.C_ORDER).Length > 0)
                        ndInvoiceOrder.InnerText = vString._getValueToString(item.C_ORDER);
                    ndRow.AppendChild(ndInvoiceOrder);

                    // certified_id is copied when non-blank; verify_code is always written empty.
                    XmlElement ndCertifiedId = xmlDoc.CreateElement("certified_id", _urn);
                    ndCertifiedId.Prefix = _prefix;
                    if (vString._getValueToString(item.C_CERTIFIED_ID).Length > 0)
                        ndCertifiedId.InnerText = vString._getValueToString(item.C_CERTIFIED_ID);
                    ndRow.AppendChild(ndCertifiedId);

                    XmlElement ndVerifyCode = xmlDoc.CreateElement("verify_code", _urn);
                    ndVerifyCode.Prefix = _prefix;
                    ndRow.AppendChild(ndVerifyCode);

                    // payment_method_name takes C_PAY_TYPE as stored, not mapped through the
                    // payment method catalogue.
                    XmlElement ndPaymentMethodName = xmlDoc.CreateElement("payment_method_name", _urn);
                    ndPaymentMethodName.Prefix = _prefix;
                    if (vString._getValueToString(item.C_PAY_TYPE).Length > 0)
                        ndPaymentMethodName.InnerText = vString._getValueToString(item.C_PAY_TYPE);
                    ndRow.AppendChild(ndPaymentMethodName);

                    XmlElement ndBankNumber = xmlDoc.CreateElement("bank_account_number", _urn);
                    ndBankNumber.Prefix = _prefix;
                    if (vString._getValueToString(item.C_ACCOUNT_NUMBER).Length > 0)
                        ndBankNumber.InnerText = vString._getValueToString(item.C_ACCOUNT_NUMBER);
                    ndRow.AppendChild(ndBankNumber);

                    XmlElement ndNoteViewOnInvoice = xmlDoc.CreateElement("note_view_on_invoice", _urn);
                    ndNoteViewOnInvoice.Prefix = _prefix;
                    if (vString._getValueToString(item.C_NOTE_ON_INVOICE).Length > 0)
                        ndNoteViewOnInvoice.InnerText = vString._getValueToString(item.C_NOTE_ON_INVOICE);
                    ndRow.AppendChild(ndNoteViewOnInvoice);

                    // payment_expire takes C_PAYMENT_TERM as text.
                    XmlElement ndPaymentExpire = xmlDoc.CreateElement("payment_expire", _urn);
                    ndPaymentExpire.Prefix = _prefix;
                    if (vString._getValueToString(item.C_PAYMENT_TERM).Length > 0)
                        ndPaymentExpire.InnerText = vString._getValueToString(item.C_PAYMENT_TERM);
                    ndRow.AppendChild(ndPaymentExpire);

                    // note takes C_LOCAL_NOTE, while note_view_on_invoice took C_NOTE_ON_INVOICE;
                    // they are separate fields.
                    XmlElement ndNote = xmlDoc.CreateElement("note", _urn);
                    ndNote.Prefix = _prefix;
                    if (vString._getValueToString(item.C_LOCAL_NOTE).Length > 0)
                        ndNote.InnerText = vString._getValueToString(item.C_LOCAL_NOTE);
                    ndRow.AppendChild(ndNote);

                    // C_REASON fills both reason here and destroy_reason further down.
                    XmlElement ndReason = xmlDoc.CreateElement("reason", _urn);
                    ndReason.Prefix = _prefix;
                    if (vString._getValueToString(item.C_REASON).Length > 0)
                        ndReason.InnerText = vString._getValueToString(item.C_REASON);
                    ndRow.AppendChild(ndReason);

                    // on_currency_amount is always written empty.
                    XmlElement ndOnCurrencyAmount = xmlDoc.CreateElement("on_currency_amount", _urn);
                    ndOnCurrencyAmount.Prefix = _prefix;
                    ndRow.AppendChild(ndOnCurrencyAmount);

                    // Every amount below has the same shape: the formatter is picked by culture
                    // name, the value is formatted to its field's digit count, every comma is
                    // stripped, and the element is appended whatever the text turns out to be.
                    // amount is the stored C_TOTAL with _tongtienformat digits.
                    XmlElement ndAmount = xmlDoc.CreateElement("amount", _urn);
                    ndAmount.Prefix = _prefix;
                    if (ci.Name == "vi-VN")
                        ndAmount.InnerText = ConvertObject._convertDecimalToStringN("", NumberUtils._attemptConvertDecimal(item.C_TOTAL), _tongtienformat).Replace(",", "");
                    else
                        ndAmount.InnerText = ConvertObject._convertDecimalDisplayInvoice("", NumberUtils._attemptConvertDecimal(item.C_TOTAL), _tongtienformat).Replace(",", "");
                    if (vString._getValueToString(ndAmount.InnerText).Length == 0)
                        ndAmount.InnerText = null;
                    ndRow.AppendChild(ndAmount);

                    // amount_discount is the stored C_TOTAL_DISCOUNT, using the discount digit
                    // count.
                    XmlElement ndAmountDiscount = xmlDoc.CreateElement("amount_discount", _urn);
                    ndAmountDiscount.Prefix = _prefix;
                    if (ci.Name == "vi-VN")
                        ndAmountDiscount.InnerText = ConvertObject._convertDecimalToStringN("", NumberUtils._attemptConvertDecimal(item.C_TOTAL_DISCOUNT), _chietkhauformat).Replace(",", "");
                    else
                        ndAmountDiscount.InnerText = ConvertObject._convertDecimalDisplayInvoice("", NumberUtils._attemptConvertDecimal(item.C_TOTAL_DISCOUNT), _chietkhauformat).Replace(",", "");
                    if (vString._getValueToString(ndAmountDiscount.InnerText).Length == 0)
                        ndAmountDiscount.InnerText = null;
                    ndRow.AppendChild(ndAmountDiscount);

                    XmlElement ndAmountVat5 = xmlDoc.CreateElement("amount_vat5", _urn);
                    ndAmountVat5.Prefix = _prefix;
                    if (ci.Name == "vi-VN")
                        ndAmountVat5.InnerText = ConvertObject._convertDecimalToStringN("", NumberUtils._attemptConvertDecimal(item.C_TOTAL_VAT5), _tienthueformat).Replace(",", "");
                    else
                        ndAmountVat5.InnerText = ConvertObject._convertDecimalDisplayInvoice("", NumberUtils._attemptConvertDecimal(item.C_TOTAL_VAT5), _tienthueformat).Replace(",", "");
                    if (vString._getValueToString(ndAmountVat5.InnerText).Length == 0)
                        ndAmountVat5.InnerText = null;
                    ndRow.AppendChild(ndAmountVat5);

                    XmlElement ndAmountVat10 = xmlDoc.CreateElement("amount_vat10", _urn);
                    ndAmountVat10.Prefix = _prefix;
                    if (ci.Name == "vi-VN")
                        ndAmountVat10.InnerText = ConvertObject._convertDecimalToStringN("", NumberUtils._attemptConvertDecimal(item.C_TOTAL_VAT10), _tienthueformat).Replace(",", "");
                    else
                        ndAmountVat10.InnerText = ConvertObject._convertDecimalDisplayInvoice("", NumberUtils._attemptConvertDecimal(item.C_TOTAL_VAT10), _tienthueformat).Replace(",", "");
                    if (vString._getValueToString(ndAmountVat10.InnerText).Length == 0)
                        ndAmountVat10.InnerText = null;
                    ndRow.AppendChild(ndAmountVat10);

                    // amount_vatx is always written empty.
                    XmlElement ndAmountVatX = xmlDoc.CreateElement("amount_vatx", _urn);
                    ndAmountVatX.Prefix = _prefix;
                    ndRow.AppendChild(ndAmountVatX);

                    // The per-rate goods totals written here are the discount-adjusted sums from
                    // above, for example 250.01 for the 10% group in the earlier example. vatx
                    // carries the -1 group and vat0 the 0 group.
                    XmlElement ndTotalAmountProductVat5 = xmlDoc.CreateElement("total_amount_product_vat5", _urn);
                    ndTotalAmountProductVat5.Prefix = _prefix;
                    if (ci.Name == "vi-VN")
                        ndTotalAmountProductVat5.InnerText = ConvertObject._convertDecimalToStringN("", NumberUtils._attemptConvertDecimal(_thanhtienvat5trongztruong), _thanhtienformat).Replace(",", "");
                    else
                        ndTotalAmountProductVat5.InnerText = ConvertObject._convertDecimalDisplayInvoice("", NumberUtils._attemptConvertDecimal(_thanhtienvat5trongztruong), _thanhtienformat).Replace(",", "");
                    if (vString._getValueToString(ndTotalAmountProductVat5.InnerText).Length == 0)
                        ndTotalAmountProductVat5.InnerText = null;
                    ndRow.AppendChild(ndTotalAmountProductVat5);

                    XmlElement ndTotalAmountProductVat10 = xmlDoc.CreateElement("total_amount_product_vat10", _urn);
                    ndTotalAmountProductVat10.Prefix = _prefix;
                    if (ci.Name == "vi-VN")
                        ndTotalAmountProductVat10.InnerText = ConvertObject._convertDecimalToStringN("", NumberUtils._attemptConvertDecimal(_thanhtienvat10trongztruong), _thanhtienformat).Replace(",", "");
                    else
                        ndTotalAmountProductVat10.InnerText = ConvertObject._convertDecimalDisplayInvoice("", NumberUtils._attemptConvertDecimal(_thanhtienvat10trongztruong), _thanhtienformat).Replace(",", "");
                    if (vString._getValueToString(ndTotalAmountProductVat10.InnerText).Length == 0)
                        ndTotalAmountProductVat10.InnerText = null;
                    ndRow.AppendChild(ndTotalAmountProductVat10);

                    XmlElement ndTotalAmountProductVatX = xmlDoc.CreateElement("total_amount_product_vatx", _urn);
                    ndTotalAmountProductVatX.Prefix = _prefix;
                    if (ci.Name == "vi-VN")
                        ndTotalAmountProductVatX.InnerText = ConvertObject._convertDecimalToStringN("", NumberUtils._attemptConvertDecimal(_thanhtientrongbang), _thanhtienformat).Replace(",", "");
                    else
                        ndTotalAmountProductVatX.InnerText = ConvertObject._convertDecimalDisplayInvoice("", NumberUtils._attemptConvertDecimal(_thanhtientrongbang), _thanhtienformat).Replace(",", "");
                    if (vString._getValueToString(ndTotalAmountProductVatX.InnerText).Length == 0)
                        ndTotalAmountProductVatX.InnerText = null;
                    ndRow.AppendChild(ndTotalAmountProductVatX);

                    XmlElement ndTotalAmountProductVat0 = xmlDoc.CreateElement("total_amount_product_vat0", _urn);
                    ndTotalAmountProductVat0.Prefix = _prefix;
                    if (ci.Name == "vi-VN")
                        ndTotalAmountProductVat0.InnerText = ConvertObject._convertDecimalToStringN("", NumberUtils._attemptConvertDecimal(_thanhtienvat0trongbang), _thanhtienformat).Replace(",", "");
                    else
                        ndTotalAmountProductVat0.InnerText = ConvertObject._convertDecimalDisplayInvoice("", NumberUtils._attemptConvertDecimal(_thanhtienvat0trongbang), _thanhtienformat).Replace(",", "");
                    if (vString._getValueToString(ndTotalAmountProductVat0.InnerText).Length == 0)
                        ndTotalAmountProductVat0.InnerText = null;
                    ndRow.AppendChild(ndTotalAmountProductVat0);

                    XmlElement ndTotalAmountVat = xmlDoc.CreateElement("total_amount_vat", _urn);
                    ndTotalAmountVat.Prefix = _prefix;
                    // When C_TOTAL_VAT is null, it is set to the 5% plus 10% amounts and written
                    // back into the InvoiceModel; the 0 and -1 groups add nothing. For example,
                    // 12.50 at 5% and 25.00 at 10% give 37.50.
                    if (item.C_TOTAL_VAT == null)
                        item.C_TOTAL_VAT = _tienthuevat5 + _tienthuevat10;
                    if (ci.Name == "vi-VN")
                        ndTotalAmountVat.InnerText = ConvertObject._convertDecimalToStringN("", NumberUtils._attemptConvertDecimal(item.C_TOTAL_VAT), _tienthueformat).Replace(",", "");
                    else
                        ndTotalAmountVat.InnerText = ConvertObject._convertDecimalDisplayInvoice("", NumberUtils._attemptConvertDecimal(item.C_TOTAL_VAT), _tienthueformat).Replace(",", "");
                    if (vString._getValueToString(ndTotalAmountVat.InnerText).Length == 0)
                        ndTotalAmountVat.InnerText = null;
                    ndRow.AppendChild(ndTotalAmountVat);

                    // amount_after_vat is C_TOTAL_VAT plus C_TOTAL as nullable decimals, so the
                    // lifted sum is null when either operand is null. With the figures above and a
                    // C_TOTAL of 1000, it is 1037.50, formatted to _tongtienformat digits.
                    decimal? _amountAfterVat = (item.C_TOTAL_VAT) + (item.C_TOTAL);
                    XmlElement ndAmountAfterVat = xmlDoc.CreateElement("amount_after_vat", _urn);
                    ndAmountAfterVat.Prefix = _prefix;
                    if (ci.Name == "vi-VN")
                        ndAmountAfterVat.InnerText = ConvertObject._convertDecimalToStringN("", NumberUtils._attemptConvertDecimal(_amountAfterVat), _tongtienformat).Replace(",", "");
                    else
                        ndAmountAfterVat.InnerText = ConvertObject._convertDecimalDisplayInvoice("", NumberUtils._attemptConvertDecimal(_amountAfterVat), _tongtienformat).Replace(",", "");
                    if (vString._getValueToString(ndAmountAfterVat.InnerText).Length == 0)
                        ndAmountAfterVat.InnerText = null;
                    ndRow.AppendChild(ndAmountAfterVat);

                    // amount_fee, vat, amount_fee_vat and amount_fee_after_vat are always written
                    // empty.
                    XmlElement ndAmountFee = xmlDoc.CreateElement("amount_fee", _urn);
                    ndAmountFee.Prefix = _prefix;
                    ndRow.AppendChild(ndAmountFee);

                    XmlElement ndVat = xmlDoc.CreateElement("vat", _urn);
                    ndVat.Prefix = _prefix;
                    ndRow.AppendChild(ndVat);

                    XmlElement ndAmountFeeVat = xmlDoc.CreateElement("amount_fee_vat", _urn);
                    ndAmountFeeVat.Prefix = _prefix;
                    ndRow.AppendChild(ndAmountFeeVat);

                    XmlElement ndAmountFeeAfterVat = xmlDoc.CreateElement("amount_fee_after_vat", _urn);
                    ndAmountFeeAfterVat.Prefix = _prefix;
                    ndRow.AppendChild(ndAmountFeeAfterVat);

                    // total_payment is the stored C_TOTAL_PAYMENT, not recomputed from the parts,
                    // formatted with the TONGTIEN_THANHTOAN digit count.
                    XmlElement ndTotalPayment = xmlDoc.CreateElement("total_payment", _urn);
                    ndTotalPayment.Prefix = _prefix;
                    if (ci.Name == "vi-VN")
                        ndTotalPayment.InnerText = ConvertObject._convertDecimalToStringN("", NumberUtils._attemptConvertDecimal(item.C_TOTAL_PAYMENT), _tongTienThanhToanFormat).Replace(",", "");
                    else
                        ndTotalPayment.InnerText = ConvertObject._convertDecimalDisplayInvoice("", NumberUtils._attemptConvertDecimal(item.C_TOTAL_PAYMENT), _tongTienThanhToanFormat).Replace(",", "");
                    if (vString._getValueToString(ndTotalPayment.InnerText).Length == 0)
                        ndTotalPayment.InnerText = null;
                    ndRow.AppendChild(ndTotalPayment);

                    XmlElement ndTotalPaymentInWord = xmlDoc.CreateElement("total_payment_in_word", _urn);
                    ndTotalPaymentInWord.Prefix = _prefix;
                    // The total in words is copied as stored and is not regenerated from the
                    // formatted amount.
                    if (vString._getValueToString(item.C_TOTAL_PAYMENT_WORD).Length > 0)
                        ndTotalPaymentInWord.InnerText = vString._getValueToString(item.C_TOTAL_PAYMENT_WORD);
                    ndRow.AppendChild(ndTotalPaymentInWord);

                    XmlElement ndAutoValue = xmlDoc.CreateElement("auto_value", _urn);
                    ndAutoValue.Prefix = _prefix;
                    // auto_value is "1" when NumberUtils._attemptConvertBool reads C_AUTO_VALUE as
                    // true, and "0" otherwise.
                    ndAutoValue.InnerText = NumberUtils._attemptConvertBool(item.C_AUTO_VALUE) ? "1" : "0";
                    ndRow.AppendChild(ndAutoValue);

                    // currency_code is the same C_MONEY_TYPE that chose the digit counts above.
                    XmlElement ndCurrencyCode = xmlDoc.CreateElement("currency_code", _urn);
                    ndCurrencyCode.Prefix = _prefix;
                    if (vString._getValueToString(item.C_MONEY_TYPE).Length > 0)
                        ndCurrencyCode.InnerText = vString._getValueToString(item.C_MONEY_TYPE);
                    ndRow.AppendChild(ndCurrencyCode);

                    XmlElement ndCurrencyRate = xmlDoc.CreateElement("currency_rate", _urn);
                    ndCurrencyRate.Prefix = _prefix;
                    // The exchange rate always uses 10 digits, whatever the invoice's decimal
                    // structure.
                    if (ci.Name == "vi-VN")
                        ndCurrencyRate.InnerText = ConvertObject._convertDecimalToStringN("", NumberUtils._attemptConvertDecimal(item.C_EXCHANG_RATE), 10).Replace(",", "");
                    else
                        ndCurrencyRate.InnerText = ConvertObject._convertDecimalDisplayInvoice("", NumberUtils._attemptConvertDecimal(item.C_EXCHANG_RATE), 10).Replace(",", "");
                    if (vString._getValueToString(ndCurrencyRate.InnerText).Length == 0)
                        ndCurrencyRate.InnerText = null;
                    ndRow.AppendChild(ndCurrencyRate);

                    XmlElement ndConversionAt = xmlDoc.CreateElement("conversion_at", _urn);
                    ndConversionAt.Prefix = _prefix;
                    // conversion_at follows the Convert_DDMMYYY guard on C_DATE_CONVERSION.
                    if (item.C_DATE_CONVERSION != null)
                        ndConversionAt.InnerText = (vDateTime.Convert_DDMMYYY(item.C_DATE_CONVERSION.Value) != DateTime.MinValue ? item.C_DATE_CONVERSION.Value.ToString("yyyy-MM-ddTHH:mm:ss") : null);
                    ndRow.AppendChild(ndConversionAt);

                    // conversion_user_id is always written empty; only the user name is carried,
                    // from C_USER_CONVERSION.
                    XmlElement ndConversionUserId = xmlDoc.CreateElement("conversion_user_id", _urn);
                    ndConversionUserId.Prefix = _prefix;
                    ndRow.AppendChild(ndConversionUserId);

                    XmlElement ndConversionUserName = xmlDoc.CreateElement("conversion_user_name", _urn);
                    ndConversionUserName.Prefix = _prefix;
                    if (vString._getValueToString(item.C_USER_CONVERSION).Length > 0)
                        ndConversionUserName.InnerText = vString._getValueToString(item.C_USER_CONVERSION);
                    ndRow.AppendChild(ndConversionUserName);

                    XmlElement ndTimePrintConversion = xmlDoc.CreateElement("time_print_conversion", _urn);
                    ndTimePrintConversion.Prefix = _prefix;
                    // time_print_conversion takes C_NUMBER_PRINT as text.
                    if (vString._getValueToString(item.C_NUMBER_PRINT).Length > 0)
                        ndTimePrintConversion.InnerText = vString._getValueToString(item.C_NUMBER_PRINT);
                    ndRow.AppendChild(ndTimePrintConversion);

                    // received_email_at is always written empty.
                    XmlElement ndReceiveEmailAt = xmlDoc.CreateElement("received_email_at", _urn);
                    ndReceiveEmailAt.Prefix = _prefix;
                    ndRow.AppendChild(ndReceiveEmailAt);

                    XmlElement ndXmlString = xmlDoc.CreateElement("xml_string", _urn);
                    ndXmlString.Prefix = _prefix;
                    // xml_string carries the invoice's stored XML as element text, so the document
                    // escapes its markup characters instead of nesting it as elements.
                    if (vString._getValueToString(item.C_XML_DATA).Length > 0)
                        ndXmlString.InnerText = vString._getValueToString(item.C_XML_DATA);
                    ndRow.AppendChild(ndXmlString);

                    XmlElement ndLinkPdfFile = xmlDoc.CreateElement("link_pdf_file", _urn);
                    ndLinkPdfFile.Prefix = _prefix;
                    if (vString._getValueToString(item.C_LINK_FILE).Length > 0)
                        ndLinkPdfFile.InnerText = vString._getValueToString(item.C_LINK_FILE);
                    ndRow.AppendChild(ndLinkPdfFile);

                    XmlElement ndLinkPdfBuyerSignedFile = xmlDoc.CreateElement("link_pdf_buyer_signed_file", _urn);
                    ndLinkPdfBuyerSignedFile.Prefix = _prefix;
                    if (vString._getValueToString(item.C_LINK_FILE).Length > 0)
                        ndLinkPdfBuyerSignedFile.InnerText = vString._getValueToString(item.C_LINK_FILE);
                    ndRow.AppendChild(ndLinkPdfBuyerSignedFile);

                    XmlElement ndStatus = xmlDoc.CreateElement("status", _urn);
                    ndStatus.Prefix = _prefix;
                    // Two local statuses are renamed before writing, CHO_DUYET to GHI_TAM and
                    // CHO_KY to GIU_SO, and the new value is stored back in item.C_STATUS. Other
                    // statuses pass through unchanged.
                    if (vString._getValueToString(item.C_STATUS) == "CHO_DUYET")
                        item.C_STATUS = "GHI_TAM";
                    if (vString._getValueToString(item.C_STATUS) == "CHO_KY")
                        item.C_STATUS = "GIU_SO";
                    if (vString._getValueToString(item.C_STATUS).Length > 0)
                        ndStatus.InnerText = vString._getValueToString(item.C_STATUS);
                    ndRow.AppendChild(ndStatus);

                    XmlElement ndStatusOrder = xmlDoc.CreateElement("status_order", _urn);
                    ndStatusOrder.Prefix = _prefix;
                    // status_order is derived from the renamed status: GHI_TAM gives "1", GIU_SO
                    // gives "0", DA_XUAT gives "3", and any other status leaves the element empty.
                    switch (vString._getValueToString(item.C_STATUS))
                    {
                        case "GHI_TAM":
                            ndStatusOrder.InnerText = "1";
                            break;
                        case "CHO_KY":
                        case "GIU_SO":
                            ndStatusOrder.InnerText = "0";
                            break;
                        case "DA_XUAT":
                            ndStatusOrder.InnerText = "3";
                            break;
                    }
                    ndRow.AppendChild(ndStatusOrder);

                    XmlElement ndSendEmailStatus = xmlDoc.CreateElement("send_email_status", _urn);
                    ndSendEmailStatus.Prefix = _prefix;
                    // C_STATUS_RECEIVE_INV "1" gives DA_GUI and "2" gives DA_NHAN; anything else,
                    // blank included, gives CHUA_GUI.
                    switch (vString._getValueToString(item.C_STATUS_RECEIVE_INV))
                    {
                        case "1":
                            ndSendEmailStatus.InnerText = "DA_GUI";
                            break;
                        case "2":
                            ndSendEmailStatus.InnerText = "DA_NHAN";
                            break;
                        default:
                            ndSendEmailStatus.InnerText = "CHUA_GUI";
                            break;
                    }
                    if (vString._getValueToString(ndSendEmailStatus.InnerText).Length == 0)
                        ndSendEmailStatus.InnerText = null;
                    ndRow.AppendChild(ndSendEmailStatus);

                    // Each digit count here is a fresh Publib._formatTypeMoney call, made twice
                    // per element, with the invoice's structure string and currency VND;
                    // tien_nguyen_te is fixed at "0".
                    XmlElement ndDecimalPlacesJson = xmlDoc.CreateElement("decimal_places_json", _urn);
                    ndDecimalPlacesJson.Prefix = _prefix;
                    ndRow.AppendChild(ndDecimalPlacesJson);
                    {
                        XmlElement ndSoLuong = xmlDoc.CreateElement("so_luong", _urn);
                        ndSoLuong.Prefix = _prefix;
                        if (vString._getValueToString(Publib._formatTypeMoney(vString._getValueToString(item.C_STRUCTURE_DECIMAL), "SO_LUONG", _oSettings, "VND")).Length > 0)
                            ndSoLuong.InnerText = vString._getValueToString(Publib._formatTypeMoney(vString._getValueToString(item.C_STRUCTURE_DECIMAL), "SO_LUONG", _oSettings, "VND"));
                        ndDecimalPlacesJson.AppendChild(ndSoLuong);

                        XmlElement ndDonGia = xmlDoc.CreateElement("don_gia", _urn);
                        ndDonGia.Prefix = _prefix;
                        if (vString._getValueToString(Publib._formatTypeMoney(vString._getValueToString(item.C_STRUCTURE_DECIMAL), "DON_GIA", _oSettings, "VND")).Length > 0)
                            ndDonGia.InnerText = vString._getValueToString(Publib._formatTypeMoney(vString._getValueToString(item.C_STRUCTURE_DECIMAL), "DON_GIA", _oSettings, "VND"));
                        ndDecimalPlacesJson.AppendChild(ndDonGia);

                        XmlElement ndThanhTien = xmlDoc.CreateElement("thanh_tien", _urn);
                        ndThanhTien.Prefix = _prefix;
                        if (vString._getValueToString(Publib._formatTypeMoney(vString._getValueToString(item.C_STRUCTURE_DECIMAL), "THANH_TIEN", _oSettings, "VND")).Length > 0)
                            ndThanhTien.InnerText = vString._getValueToString(Publib._formatTypeMoney(vString._getValueToString(item.C_STRUCTURE_DECIMAL), "THANH_TIEN", _oSettings, "VND"));
                        ndDecimalPlacesJson.AppendChild(ndThanhTien);

                        XmlElement ndThue = xmlDoc.CreateElement("thue", _urn);
                        ndThue.Prefix = _prefix;
                        if (vString._getValueToString(Publib._formatTypeMoney(vString._getValueToString(item.C_STRUCTURE_DECIMAL), "VAT", _oSettings, "VND")).Length > 0)
                            ndThue.InnerText = vString._getValueToString(Publib._formatTypeMoney(vString._getValueToString(item.C_STRUCTURE_DECIMAL), "VAT", _oSettings, "VND"));
                        ndDecimalPlacesJson.AppendChild(ndThue);

                        XmlElement ndTienThue = xmlDoc.CreateElement("tien_thue", _urn);
                        ndTienThue.Prefix = _prefix;
                        if (vString._getValueToString(Publib._formatTypeMoney(vString._getValueToString(item.C_STRUCTURE_DECIMAL), "TIEN_THUE", _oSettings, "VND")).Length > 0)
                            ndTienThue.InnerText = vString._getValueToString(Publib._formatTypeMoney(vString._getValueToString(item.C_STRUCTURE_DECIMAL), "TIEN_THUE", _oSettings, "VND"));
                        ndDecimalPlacesJson.AppendChild(ndTienThue);

                        XmlElement ndTyLeChietKhau = xmlDoc.CreateElement("ty_le_chiet_khau", _urn);
                        ndTyLeChietKhau.Prefix = _prefix;
                        if (vString._getValueToString(Publib._formatTypeMoney(vString._getValueToString(item.C_STRUCTURE_DECIMAL), "TY_LE_CK", _oSettings, "VND")).Length > 0)
                            ndTyLeChietKhau.InnerText = vString._getValueToString(Publib._formatTypeMoney(vString._getValueToString(item.C_STRUCTURE_DECIMAL), "TY_LE_CK", _oSettings, "VND"));
                        ndDecimalPlacesJson.AppendChild(ndTyLeChietKhau);

                        XmlElement ndTienChietKhau = xmlDoc.CreateElement("tien_chiet_khau", _urn);
                        ndTienChietKhau.Prefix = _prefix;
                        if (vString._getValueToString(Publib._formatTypeMoney(vString._getValueToString(item.C_STRUCTURE_DECIMAL), "TIEN_CHIETKHAU", _oSettings, "VND")).Length > 0)
                            ndTienChietKhau.InnerText = vString._getValueToString(Publib._formatTypeMoney(vString._getValueToString(item.C_STRUCTURE_DECIMAL), "TIEN_CHIETKHAU", _oSettings, "VND"));
                        ndDecimalPlacesJson.AppendChild(ndTienChietKhau);

                        XmlElement ndTienNguyenTe = xmlDoc.CreateElement("tien_nguyen_te", _urn);
                        ndTienNguyenTe.Prefix = _prefix;
                        ndTienNguyenTe.InnerText = "0";
                        ndDecimalPlacesJson.AppendChild(ndTienNguyenTe);

                        XmlElement ndTongTien = xmlDoc.CreateElement("tong_tien", _urn);
                        ndTongTien.Prefix = _prefix;
                        if (vString._getValueToString(Publib._formatTypeMoney(vString._getValueToString(item.C_STRUCTURE_DECIMAL), "TONG_TIEN", _oSettings, "VND")).Length > 0)
                            ndTongTien.InnerText = vString._getValueToString(Publib._formatTypeMoney(vString._getValueToString(item.C_STRUCTURE_DECIMAL), "TONG_TIEN", _oSettings, "VND"));
                        ndDecimalPlacesJson.AppendChild(ndTongTien);
                    }

                    XmlElement ndTemplateCode = xmlDoc.CreateElement("template_code", _urn);
                    ndTemplateCode.Prefix = _prefix;
                    // template_code and invoice_series take C_NUMBER_FORM and C_SYMBOL of the form
                    // type, and stay empty when the form type was not found.
                    if (vString._getValueToString(_oFormTypeModel.C_NUMBER_FORM).Length > 0)
                        ndTemplateCode.InnerText = vString._getValueToString(_oFormTypeModel.C_NUMBER_FORM);
                    ndRow.AppendChild(ndTemplateCode);

                    XmlElement ndInvoiceSeries = xmlDoc.CreateElement("invoice_series", _urn);
                    ndInvoiceSeries.Prefix = _prefix;
                    if (vString._getValueToString(_oFormTypeModel.C_SYMBOL).Length > 0)
                        ndInvoiceSeries.InnerText = vString._getValueToString(_oFormTypeModel.C_SYMBOL);
                    ndRow.AppendChild(ndInvoiceSeries);

                    XmlElement ndAdjustmentForm = xmlDoc.CreateElement("adjustment_form", _urn);
                    ndAdjustmentForm.Prefix = _prefix;
                    // Adjusted forms outside the four cases leave adjustment_form empty. Every
                    // product line repeats this mapping from the invoice's C_ADJUSTED_FORM, not
                    // from the line.
                    switch (vString._getValueToString(item.C_ADJUSTED_FORM))
                    {
                        case "DC_TANG":
                            ndAdjustmentForm.InnerText = "TANG";
                            break;
                        case "DC_GIAM":
                            ndAdjustmentForm.InnerText = "GIAM";
                            break;
                        case "DC_KHONG_THAY_DOI_TIEN":
                            ndAdjustmentForm.InnerText = "THONG_TIN";
                            break;
                        case "DC_KHAC":
                            ndAdjustmentForm.InnerText = "KHAC";
                            break;
                    }
                    ndRow.AppendChild(ndAdjustmentForm);

                    XmlElement ndAdjustmentObject = xmlDoc.CreateElement("adjustment_object", _urn);
                    ndAdjustmentObject.Prefix = _prefix;
                    switch (vString._getValueToString(item.C_ADJUSTED_TYPE))
                    {
                        case "HANGHOA_DICHVU":
                            ndAdjustmentObject.InnerText = "HH_DV";
                            break;
                        case "MST":
                            ndAdjustmentObject.InnerText = "MST";
                            break;
                        case "TIENCHU":
                            ndAdjustmentObject.InnerText = "TIEN_CHU";
                            break;
                        case "TENKHACHHANG_DIACHI":
                            ndAdjustmentObject.InnerText = "TT_KH";
                            break;
                        case "KHAC":
                            ndAdjustmentObject.InnerText = "KHAC";
                            break;
                    }
                    ndRow.AppendChild(ndAdjustmentObject);

                    // doc_relate_symbol takes C_ADDITIONAL_REFERENCE_DESC when non-blank.
                    XmlElement ndDocRelateSymbol = xmlDoc.CreateElement("doc_relate_symbol", _urn);
                    ndDocRelateSymbol.Prefix = _prefix;
                    if (vString._getValueToString(item.C_ADDITIONAL_REFERENCE_DESC).Length > 0)
                        ndDocRelateSymbol.InnerText = vString._getValueToString(item.C_ADDITIONAL_REFERENCE_DESC);
                    ndRow.AppendChild(ndDocRelateSymbol);

                    XmlElement ndDocRelateDate = xmlDoc.CreateElement("doc_relate_date", _urn);
                    ndDocRelateDate.Prefix = _prefix;
                    // doc_relate_date is written date-only whenever C_ADDITIONAL_REFERENCE_DATE
                    // has a value, with no DateTime.MinValue check, unlike the other dates.
                    if (item.C_ADDITIONAL_REFERENCE_DATE != null)
                        ndDocRelateDate.InnerText = item.C_ADDITIONAL_REFERENCE_DATE.Value.ToString("yyyy-MM-dd");
                    ndRow.AppendChild(ndDocRelateDate);

                    XmlElement ndDestroyReason = xmlDoc.CreateElement("destroy_reason", _urn);
                    ndDestroyReason.Prefix = _prefix;
                    if (vString._getValueToString(item.C_REASON).Length > 0)
                        ndDestroyReason.InnerText = vString._getValueToString(item.C_REASON);
                    ndRow.AppendChild(ndDestroyReason);

                    // total_payment_process is always written empty.
                    XmlElement ndTotalPaymentProcess = xmlDoc.CreateElement("total_payment_process", _urn);
                    ndTotalPaymentProcess.Prefix = _prefix;
                    ndRow.AppendChild(ndTotalPaymentProcess);

                    XmlElement ndCrmId = xmlDoc.CreateElement("crm_id", _urn);
                    ndCrmId.Prefix = _prefix;
                    // crm_id and crm_code take C_INVOICE_ID_CRM and C_INVOICE_SOURCE_CRM when
                    // non-blank.
                    if (vString._getValueToString(item.C_INVOICE_ID_CRM).Length > 0)
                        ndCrmId.InnerText = vString._getValueToString(item.C_INVOICE_ID_CRM);
                    ndRow.AppendChild(ndCrmId);

                    XmlElement ndCrmCode = xmlDoc.CreateElement("crm_code", _urn);
                    ndCrmCode.Prefix = _prefix;
                    if (vString._getValueToString(item.C_INVOICE_SOURCE_CRM).Length > 0)
                        ndCrmCode.InnerText = vString._getValueToString(item.C_INVOICE_SOURCE_CRM);
                    ndRow.AppendChild(ndCrmCode);

                    XmlElement ndDecpointIsDot = xmlDoc.CreateElement("decpoint_is_dot", _urn);
                    ndDecpointIsDot.Prefix = _prefix;
                    ndDecpointIsDot.InnerText = _oSettings._oSystemPara.DecimalSymbolComma ? "1" : "0";
                    ndRow.AppendChild(ndDecpointIsDot);

                    XmlElement ndMoneyDecimalFormat = xmlDoc.CreateElement("money_decimal_format", _urn);
                    ndMoneyDecimalFormat.Prefix = _prefix;
                    // money_decimal_format is decided per invoice: "1" when Publib._IsDecimal
                    // accepts C_TOTAL_PAYMENT, "0" otherwise.
                    ndMoneyDecimalFormat.InnerText = Publib._IsDecimal(item.C_TOTAL_PAYMENT) ? "1" : "0";
                    ndRow.AppendChild(ndMoneyDecimalFormat);

                    // export_user, export_time and export_content are always written empty.
                    XmlElement ndExportUser = xmlDoc.CreateElement("export_user", _urn);
                    ndExportUser.Prefix = _prefix;
                    ndRow.AppendChild(ndExportUser);

                    XmlElement ndExportTime = xmlDoc.CreateElement("export_time", _urn);
                    ndExportTime.Prefix = _prefix;
                    ndRow.AppendChild(ndExportTime);

                    XmlElement ndExportContent = xmlDoc.CreateElement("export_content", _urn);
                    ndExportContent.Prefix = _prefix;
                    ndRow.AppendChild(ndExportContent);

                    // number_of_vouchers takes C_RECEIPTS_NO as text.
                    XmlElement ndNumberOfVouchers = xmlDoc.CreateElement("number_of_vouchers", _urn);
                    ndNumberOfVouchers.Prefix = _prefix;
                    if (vString._getValueToString(item.C_RECEIPTS_NO).Length > 0)
                        ndNumberOfVouchers.InnerText = vString._getValueToString(item.C_RECEIPTS_NO);
                    ndRow.AppendChild(ndNumberOfVouchers);

                    // display_currency repeats for each invoice the seven flags the settings file
                    // writes once, taken from _oSettings._oSystemPara as "true"/"false".
                    // display_vat_symbol and dont_display_conversion_name just below use "1"/"0"
                    // instead.
                    XmlElement ndDisplayCurrency = xmlDoc.CreateElement("display_currency", _urn);
                    ndDisplayCurrency.Prefix = _prefix;
                    ndRow.AppendChild(ndDisplayCurrency);
                    {
                        XmlElement ndDonGiaHangHoa = xmlDoc.CreateElement("don_gia_hang_hoa", _urn);
                        ndDonGiaHangHoa.Prefix = _prefix;
                        ndDonGiaHangHoa.InnerText = _oSettings._oSystemPara.IsAddPrice ? "true" : "false";
                        ndDisplayCurrency.AppendChild(ndDonGiaHangHoa);

                        XmlElement ndThanhTienHangHoa = xmlDoc.CreateElement("thanh_tien_hang_hoa", _urn);
                        ndThanhTienHangHoa.Prefix = _prefix;
                        ndThanhTienHangHoa.InnerText = _oSettings._oSystemPara.IsAddMoney ? "true" : "false";
                        ndDisplayCurrency.AppendChild(ndThanhTienHangHoa);

                        XmlElement ndTienThueHangHoa = xmlDoc.CreateElement("tien_thue_hang_hoa", _urn);
                        ndTienThueHangHoa.Prefix = _prefix;
                        ndTienThueHangHoa.InnerText = _oSettings._oSystemPara.IsAddTotalVatProduct ? "true" : "false";
                        ndDisplayCurrency.AppendChild(ndTienThueHangHoa);

                        XmlElement ndTongTienHangHoa = xmlDoc.CreateElement("tong_tien_hang_hoa", _urn);
                        ndTongTienHangHoa.Prefix = _prefix;
                        ndTongTienHangHoa.InnerText = _oSettings._oSystemPara.IsAddTotalPaymentProduct ? "true" : "false";
                        ndDisplayCurrency.AppendChild(ndTongTienHangHoa);

                        XmlElement ndTienChuaThue = xmlDoc.CreateElement("tien_chua_thue", _urn);
                        ndTienChuaThue.Prefix = _prefix;
                        ndTienChuaThue.InnerText = _oSettings._oSystemPara.IsAddTotalNoVat ? "true" : "false";
                        ndDisplayCurrency.AppendChild(ndTienChuaThue);

                        XmlElement ndTienThue = xmlDoc.CreateElement("tien_thue", _urn);
                        ndTienThue.Prefix = _prefix;
                        ndTienThue.InnerText = _oSettings._oSystemPara.IsAddTotalVat ? "true" : "false";
                        ndDisplayCurrency.AppendChild(ndTienThue);

                        XmlElement ndTongTien = xmlDoc.CreateElement("tong_tien", _urn);
                        ndTongTien.Prefix = _prefix;
                        ndTongTien.InnerText = _oSettings._oSystemPara.IsAddTotalPayment ? "true" : "false";
                        ndDisplayCurrency.AppendChild(ndTongTien);
                    }

                    XmlElement ndDisplayVatSymbol = xmlDoc.CreateElement("display_vat_symbol", _urn);
                    ndDisplayVatSymbol.Prefix = _prefix;
                    ndDisplayVatSymbol.InnerText = _oSettings._oSystemPara.IsDisplayPercentVat ? "1" : "0";
                    ndRow.AppendChild(ndDisplayVatSymbol);

                    XmlElement ndDontDisplayConversionName = xmlDoc.CreateElement("dont_display_conversion_name", _urn);
                    ndDontDisplayConversionName.Prefix = _prefix;
                    ndDontDisplayConversionName.InnerText = _oSettings._oSystemPara.IsNotDisplayPrinter ? "1" : "0";
                    ndRow.AppendChild(ndDontDisplayConversionName);

                    // export_place and export_address take the invoice's C_PLACES_EXPORT_INV_NAME
                    // and C_ADDRESS_EXPORT_INV.
                    XmlElement ndExportPlace = xmlDoc.CreateElement("export_place", _urn);
                    ndExportPlace.Prefix = _prefix;
                    if (vString._getValueToString(item.C_PLACES_EXPORT_INV_NAME).Length > 0)
                        ndExportPlace.InnerText = vString._getValueToString(item.C_PLACES_EXPORT_INV_NAME);
                    ndRow.AppendChild(ndExportPlace);

                    XmlElement ndExportAddress = xmlDoc.CreateElement("export_address", _urn);
                    ndExportAddress.Prefix = _prefix;
                    if (vString._getValueToString(item.C_ADDRESS_EXPORT_INV).Length > 0)
                        ndExportAddress.InnerText = vString._getValueToString(item.C_ADDRESS_EXPORT_INV);
                    ndRow.AppendChild(ndExportAddress);

                    // subscriber_expiration_date is always written empty.
                    XmlElement ndSubscriberExpirationDate = xmlDoc.CreateElement("subscriber_expiration_date", _urn);
                    ndSubscriberExpirationDate.Prefix = _prefix;
                    ndRow.AppendChild(ndSubscriberExpirationDate);
                    #endregion Header

                    #region Body
                    // There is one product element per line item, in the order
                    // GoodsRelateInvoiceModel._loadDataByInvoice returned them. Discount lines are
                    // included and marked by commercial_discount rather than left out.
                    XmlElement ndProductsBodies = xmlDoc.CreateElement("products", _urn);
                    ndProductsBodies.Prefix = _prefix;
                    ndRow.AppendChild(ndProductsBodies);
                    {
                        foreach (GoodsRelateInvoiceModel _itemInv in _listGoodsRelateInvoiceModel)
                        {
                            XmlElement ndProductBodies = xmlDoc.CreateElement("product", _urn);
                            ndProductBodies.Prefix = _prefix;
                            ndProductsBodies.AppendChild(ndProductBodies);
                            {
                                // product_id is PK_GOODS_RELATE_INVOICE, the line's own key, not
                                // the key of the good in the goods file.
                                XmlElement productId = xmlDoc.CreateElement("product_id", _urn);
                                productId.Prefix = _prefix;
                                if (vString._getValueToString(_itemInv.PK_GOODS_RELATE_INVOICE).Length > 0)
                                    productId.InnerText = vString._getValueToString(_itemInv.PK_GOODS_RELATE_INVOICE);
                                ndProductBodies.AppendChild(productId);

                                // product_code and product_name are the line's own copies, so
                                // later changes to the goods catalogue do not alter them.
                                XmlElement productCode = xmlDoc.CreateElement("product_code", _urn);
                                productCode.Prefix = _prefix;
                                if (vString._getValueToString(_itemInv.C_GOODS_CODE).Length > 0)
                                    productCode.InnerText = vString._getValueToString(_itemInv.C_GOODS_CODE);
                                ndProductBodies.AppendChild(productCode);

                                XmlElement productName = xmlDoc.CreateElement("product_name", _urn);
                                productName.Prefix = _prefix;
                                if (vString._getValueToString(_itemInv.C_GOODS_NAME).Length > 0)
                                    productName.InnerText = vString._getValueToString(_itemInv.C_GOODS_NAME);
                                ndProductBodies.AppendChild(productName);

                                // unit_code takes C_CAL_UNIT_CODE here, while the goods file takes
                                // C_CAL_UNIT.
                                XmlElement unitCode = xmlDoc.CreateElement("unit_code", _urn);
                                unitCode.Prefix = _prefix;
                                if (vString._getValueToString(_itemInv.C_CAL_UNIT_CODE).Length > 0)
                                    unitCode.InnerText = vString._getValueToString(_itemInv.C_CAL_UNIT_CODE);
                                ndProductBodies.AppendChild(unitCode);

                                // quantity uses the SO_LUONG digit count and price the DON_GIA
                                // digit count, both taken from the invoice's structure and
                                // currency.
                                XmlElement quantity = xmlDoc.CreateElement("quantity", _urn);
                                quantity.Prefix = _prefix;
                                if (ci.Name == "vi-VN")
                                    quantity.InnerText = ConvertObject._convertDecimalToStringN("", NumberUtils._attemptConvertDecimal(_itemInv.C_NUMBER), _soluongformat).Replace(",", "");
                                else
                                    quantity.InnerText = ConvertObject._convertDecimalDisplayInvoice("", NumberUtils._attemptConvertDecimal(_itemInv.C_NUMBER), _soluongformat).Replace(",", "");
                                if (vString._getValueToString(quantity.InnerText).Length == 0)
                                    quantity.InnerText = null;
                                ndProductBodies.AppendChild(quantity);

                                XmlElement price = xmlDoc.CreateElement("price", _urn);
                                price.Prefix = _prefix;
                                if (ci.Name == "vi-VN")
                                    price.InnerText = ConvertObject._convertDecimalToStringN("", NumberUtils._attemptConvertDecimal(_itemInv.C_PRICE), _dongiaformat).Replace(",", "");
                                else
                                    price.InnerText = ConvertObject._convertDecimalDisplayInvoice("", NumberUtils._attemptConvertDecimal(_itemInv.C_PRICE), _dongiaformat).Replace(",", "");
                                if (vString._getValueToString(price.InnerText).Length == 0)
                                    price.InnerText = null;
                                ndProductBodies.AppendChild(price);

                                // The VAT rate is written as a formatted number, so a line in the
                                // -1 group shows -1 with _vatformat digits.
                                XmlElement vat = xmlDoc.CreateElement("vat", _urn);
                                vat.Prefix = _prefix;
                                if (ci.Name == "vi-VN")
                                    vat.InnerText = ConvertObject._convertDecimalToStringN("", NumberUtils._attemptConvertDecimal(_itemInv.C_VAT), _vatformat).Replace(",", "");
                                else
                                    vat.InnerText = ConvertObject._convertDecimalDisplayInvoice("", NumberUtils._attemptConvertDecimal(_itemInv.C_VAT), _vatformat).Replace(",", "");
                                if (vString._getValueToString(vat.InnerText).Length == 0)
                                    vat.InnerText = null;
                                ndProductBodies.AppendChild(vat);

                                XmlElement discount = xmlDoc.CreateElement("discount", _urn);
                                discount.Prefix = _prefix;
                                if (ci.Name == "vi-VN")
                                    discount.InnerText = ConvertObject._convertDecimalToStringN("", NumberUtils._attemptConvertDecimal(_itemInv.C_DISCOUNT), _vatformat).Replace(",", "");
                                else
                                    discount.InnerText = ConvertObject._convertDecimalDisplayInvoice("", NumberUtils._attemptConvertDecimal(_itemInv.C_DISCOUNT), _vatformat).Replace(",", "");
                                if (vString._getValueToString(discount.InnerText).Length == 0)
                                    discount.InnerText = null;
                                ndProductBodies.AppendChild(discount);

                                // amount_discount per line is C_TOTAL_DISCOUNT with the discount
                                // digit count, the same count used for the header's
                                // amount_discount.
                                XmlElement amountdiscount = xmlDoc.CreateElement("amount_discount", _urn);
                                amountdiscount.Prefix = _prefix;
                                if (ci.Name == "vi-VN")
                                    amountdiscount.InnerText = ConvertObject._convertDecimalToStringN("", NumberUtils._attemptConvertDecimal(_itemInv.C_TOTAL_DISCOUNT), _chietkhauformat).Replace(",", "");
                                else
                                    amountdiscount.InnerText = ConvertObject._convertDecimalDisplayInvoice("", NumberUtils._attemptConvertDecimal(_itemInv.C_TOTAL_DISCOUNT), _chietkhauformat).Replace(",", "");
                                if (vString._getValueToString(amountdiscount.InnerText).Length == 0)
                                    amountdiscount.InnerText = null;
                                ndProductBodies.AppendChild(amountdiscount);

                                // order and view_order both take the line's C_ORDER.
                                XmlElement orders = xmlDoc.CreateElement("order", _urn);
                                orders.Prefix = _prefix;
                                if (vString._getValueToString(_itemInv.C_ORDER).Length > 0)
                                    orders.InnerText = vString._getValueToString(_itemInv.C_ORDER);
                                ndProductBodies.AppendChild(orders);

                                // amount is the line's C_MONEY formatted to _thanhtienformat
                                // digits, the same digit count the header used to round each line
                                // before summing.
                                XmlElement amount = xmlDoc.CreateElement("amount", _urn);
                                amount.Prefix = _prefix;
                                if (ci.Name == "vi-VN")
                                    amount.InnerText = ConvertObject._convertDecimalToStringN("", NumberUtils._attemptConvertDecimal(_itemInv.C_MONEY), _thanhtienformat).Replace(",", "");
                                else
                                    amount.InnerText = ConvertObject._convertDecimalDisplayInvoice("", NumberUtils._attemptConvertDecimal(_itemInv.C_MONEY), _thanhtienformat).Replace(",", "");
                                if (vString._getValueToString(amount.InnerText).Length == 0)
                                    amount.InnerText = null;
                                ndProductBodies.AppendChild(amount);

                                // amount_vat is the line's C_TOTAL_VAT with _tienthueformat
                                // digits.
                                XmlElement amountVat = xmlDoc.CreateElement("amount_vat", _urn);
                                amountVat.Prefix = _prefix;
                                if (ci.Name == "vi-VN")
                                    amountVat.InnerText = ConvertObject._convertDecimalToStringN("", NumberUtils._attemptConvertDecimal(_itemInv.C_TOTAL_VAT), _tienthueformat).Replace(",", "");
                                else
                                    amountVat.InnerText = ConvertObject._convertDecimalDisplayInvoice("", NumberUtils._attemptConvertDecimal(_itemInv.C_TOTAL_VAT), _tienthueformat).Replace(",", "");
                                if (vString._getValueToString(amountVat.InnerText).Length == 0)
                                    amountVat.InnerText = null;
                                ndProductBodies.AppendChild(amountVat);

                                XmlElement amountAfterVat = xmlDoc.CreateElement("amount_after_vat", _urn);
                                amountAfterVat.Prefix = _prefix;
                                // amount_after_vat per line is C_MONEY plus C_TOTAL_VAT, each
                                // converted with NumberUtils._attemptConvertDecimal; for example,
                                // 100.00 and 10.00 give 110.00, formatted to _tongtienformat
                                // digits.
                                decimal _amountaftervatproduct = NumberUtils._attemptConvertDecimal(_itemInv.C_MONEY) + NumberUtils._attemptConvertDecimal(_itemInv.C_TOTAL_VAT);
                                if (ci.Name == "vi-VN")
                                    amountAfterVat.InnerText = ConvertObject._convertDecimalToStringN("", NumberUtils._attemptConvertDecimal(_amountaftervatproduct), _tongtienformat).Replace(",", "");
                                else
                                    amountAfterVat.InnerText = ConvertObject._convertDecimalDisplayInvoice("", NumberUtils._attemptConvertDecimal(_amountaftervatproduct), _tongtienformat).Replace(",", "");
                                if (vString._getValueToString(amountAfterVat.InnerText).Length == 0)
                                    amountAfterVat.InnerText = null;
                                ndProductBodies.AppendChild(amountAfterVat);

                                XmlElement viewOrder = xmlDoc.CreateElement("view_order", _urn);
                                viewOrder.Prefix = _prefix;
                                if (vString._getValueToString(_itemInv.C_ORDER).Length > 0)
                                    viewOrder.InnerText = vString._getValueToString(_itemInv.C_ORDER);
                                ndProductBodies.AppendChild(viewOrder);

                                XmlElement adjustmentForm = xmlDoc.CreateElement("adjustment_form", _urn);
                                adjustmentForm.Prefix = _prefix;
                                switch (vString._getValueToString(item.C_ADJUSTED_FORM))
                                {
                                    case "DC_TANG":
                                        adjustmentForm.InnerText = "TANG";
                                        break;
                                    case "DC_GIAM":
                                        adjustmentForm.InnerText = "GIAM";
                                        break;
                                    case "DC_KHONG_THAY_DOI_TIEN":
                                        adjustmentForm.InnerText = "THONG_TIN";
                                        break;
                                    case "DC_KHAC":
                                        adjustmentForm.InnerText = "KHAC";
                                        break;
                                }
                                ndProductBodies.AppendChild(adjustmentForm);

                                // row_content takes C_GOODS_NAME_DIEUCHINH when non-blank.
                                XmlElement rowContent = xmlDoc.CreateElement("row_content", _urn);
                                rowContent.Prefix = _prefix;
                                if (vString._getValueToString(_itemInv.C_GOODS_NAME_DIEUCHINH).Length > 0)
                                    rowContent.InnerText = vString._getValueToString(_itemInv.C_GOODS_NAME_DIEUCHINH);
                                ndProductBodies.AppendChild(rowContent);

                                // provisions_on_accounts takes C_PROVISIONS_ON_ACCOUNTS as text.
                                XmlElement provisionsOnAccounts = xmlDoc.CreateElement("provisions_on_accounts", _urn);
                                provisionsOnAccounts.Prefix = _prefix;
                                if (vString._getValueToString(_itemInv.C_PROVISIONS_ON_ACCOUNTS).Length > 0)
                                    provisionsOnAccounts.InnerText = vString._getValueToString(_itemInv.C_PROVISIONS_ON_ACCOUNTS);
                                ndProductBodies.AppendChild(provisionsOnAccounts);

                                XmlElement commercialDiscount = xmlDoc.CreateElement("commercial_discount", _urn);
                                commercialDiscount.Prefix = _prefix;
                                // commercial_discount reads C_IS_DISCOUNT through
                                // NumberUtils._attemptConvertBool, a different property from the
                                // IsDisCount flag that decided the discount groups in the sums
                                // above.
                                commercialDiscount.InnerText = NumberUtils._attemptConvertBool(_itemInv.C_IS_DISCOUNT) ? "1" : "0";
                                ndProductBodies.AppendChild(commercialDiscount);
                            }
                        }
                    }
                    #endregion
                }
            }
            return xmlDoc;
        }

        /// <summary>
        /// Builds the next invoice number file: one row per release, with its template id and the
        /// C_NO that GetNoInvoice._loadNoInvoice returns for that release. Each release costs one
        /// lookup through _objSettings, and when the lookup returns null the invoice_order element
        /// is left empty.
        /// </summary>
        public static XmlDocument _createSHDONXml(IXVILIA.LIB.Library.objSettings _objSettings, List<FormReleaseModel> _lstFormReleaseModel)
        {
            string _prefix = "";
            string _urn = "http://invoice-portal.example/v1";

            System.Threading.Thread.CurrentThread.CurrentCulture.ClearCachedData();
            System.Globalization.CultureInfo ci = System.Threading.Thread.CurrentThread.CurrentCulture;

            XmlDocument xmlDoc = new XmlDocument();
            XmlNode docNode = xmlDoc.CreateXmlDeclaration("1.0", "UTF-8", null);
            xmlDoc.AppendChild(docNode);

            XmlElement ndRoot = xmlDoc.CreateElement("transaction", _urn);
            ndRoot.Prefix = _prefix;
            xmlDoc.AppendChild(ndRoot);

            XmlElement ndData = xmlDoc.CreateElement("data", _urn);
            ndData.Prefix = _prefix;
            ndRoot.AppendChild(ndData);

            foreach (FormReleaseModel item in _lstFormReleaseModel)
            {
                XmlElement ndRow = xmlDoc.CreateElement("row", _urn);
                ndRow.Prefix = _prefix;
                ndData.AppendChild(ndRow);
                {
                    // template_id is the release's FK_FORM_TYPE, the same key the release notice
                    // file writes.
                    XmlElement ndTemplateId = xmlDoc.CreateElement("template_id", _urn);
                    ndTemplateId.Prefix = _prefix;
                    if (vString._getValueToString(item.FK_FORM_TYPE).Length > 0)
                        ndTemplateId.InnerText = vString._getValueToString(item.FK_FORM_TYPE);
                    ndRow.AppendChild(ndTemplateId);

                    XmlElement ndInvoiceOrder = xmlDoc.CreateElement("invoice_order", _urn);
                    ndInvoiceOrder.Prefix = _prefix;
                    // The lookup runs once per release, inside the loop, so its cost grows with
                    // the number of releases.
                    GetNoInvoice _oGetInv = GetNoInvoice._loadNoInvoice(_objSettings, item);
                    if (_oGetInv != null)
                        ndInvoiceOrder.InnerText = vString._getValueToString(_oGetInv.C_NO);
                    ndRow.AppendChild(ndInvoiceOrder);
                }
            }
            return xmlDoc;
        }

        /// <summary>
        /// Builds the service package file. Several package fields are stored base64-encoded as
        /// "~"-separated histories; each is decoded with Security._base64Decode, split on "~", and
        /// the last segment is used. The decoded values are written back into the
        /// ServicePackageModel, so the caller's objects change; passing the same objects through
        /// again would decode text that is already decoded. status is always HOAT_DONG and
        /// day_promotion always "0".
        /// </summary>
        public static XmlDocument _createGDVUXml(List<ServicePackageModel> _listServicePackageModel)
        {
            string _prefix = "";
            string _urn = "http://invoice-portal.example/v1";

            System.Threading.Thread.CurrentThread.CurrentCulture.ClearCachedData();
            System.Globalization.CultureInfo ci = System.Threading.Thread.CurrentThread.CurrentCulture;

            XmlDocument xmlDoc = new XmlDocument();
            XmlNode docNode = xmlDoc.CreateXmlDeclaration("1.0", "UTF-8", null);
            xmlDoc.AppendChild(docNode);

            XmlElement ndRoot = xmlDoc.CreateElement("transaction", _urn);
            ndRoot.Prefix = _prefix;
            xmlDoc.AppendChild(ndRoot);

            XmlElement ndData = xmlDoc.CreateElement("data", _urn);
            ndData.Prefix = _prefix;
            ndRoot.AppendChild(ndData);

            foreach (ServicePackageModel item in _listServicePackageModel)
            {
                // _lst is reused for each decoded field in turn and is reassigned before every
                // use, so no field sees another field's segments.
                List<string> _lst = new List<string>();
                XmlElement ndRow = xmlDoc.CreateElement("row", _urn);
                ndRow.Prefix = _prefix;
                ndData.AppendChild(ndRow);
                {
                    // The id is PK_IVAN_SERVICE, written only when non-blank.
                    XmlElement ndId = xmlDoc.CreateElement("id", _urn);
                    ndId.Prefix = _prefix;
                    if (vString._getValueToString(item.PK_IVAN_SERVICE).Length > 0)
                        ndId.InnerText = vString._getValueToString(item.PK_IVAN_SERVICE);
                    ndRow.AppendChild(ndId);

                    XmlElement ndRegistrationDate = xmlDoc.CreateElement("registration_date", _urn);
                    ndRegistrationDate.Prefix = _prefix;
                    // registration_date reads C_REGISTER_DATE directly and is left without text
                    // when vDateTime.Convert_DDMMYYY gives DateTime.MinValue.
                    ndRegistrationDate.InnerText = vDateTime.Convert_DDMMYYY(item.C_REGISTER_DATE) != DateTime.MinValue ? item.C_REGISTER_DATE.ToString("yyyy-MM-ddTHH:mm:ss") : null;
                    ndRow.AppendChild(ndRegistrationDate);

                    XmlElement ndActivationDate = xmlDoc.CreateElement("activation_date", _urn);
                    ndActivationDate.Prefix = _prefix;
                    // For activation, a decoded "a~b~c" keeps "c", which is then parsed with
                    // vDateTime._convertToDataTime; a value that parses to DateTime.MinValue
                    // leaves the element empty. The parse runs twice on the same text.
                    if (vString._getValueToString(item.C_ACTIVE_DATE) != "")
                    {
                        item.C_ACTIVE_DATE = Security._base64Decode(item.C_ACTIVE_DATE);
                        _lst = item.C_ACTIVE_DATE.Split('~').ToList();
                        // String.Split always returns at least one element, so the count test
                        // passes and LastOrDefault yields the final segment, which is the whole
                        // text when there is no "~".
                        if (_lst.Count > 0)
                            item.C_ACTIVE_DATE = _lst.LastOrDefault();
                        ndActivationDate.InnerText = vDateTime._convertToDataTime(item.C_ACTIVE_DATE) != DateTime.MinValue ? vDateTime._convertToDataTime(item.C_ACTIVE_DATE).ToString("yyyy-MM-ddTHH:mm:ss") : null;
                    }
                    ndRow.AppendChild(ndActivationDate);

                    XmlElement ndExpirationDate = xmlDoc.CreateElement("expiration_date", _urn);
                    ndExpirationDate.Prefix = _prefix;
                    // The expiration date goes through the same decode, split, last-segment and
                    // parse steps as the activation date, and its decoded value is also written
                    // back into the model.
                    if (vString._getValueToString(item.C_EXPIRED_DATE) != "")
                    {
                        item.C_EXPIRED_DATE = Security._base64Decode(item.C_EXPIRED_DATE);
                        _lst = item.C_EXPIRED_DATE.Split('~').ToList();
                        if (_lst.Count > 0)
                            item.C_EXPIRED_DATE = _lst.LastOrDefault();
                        ndExpirationDate.InnerText = vDateTime._convertToDataTime(item.C_EXPIRED_DATE) != DateTime.MinValue ? vDateTime._convertToDataTime(item.C_EXPIRED_DATE).ToString("yyyy-MM-ddTHH:mm:ss") : null;
                    }
                    ndRow.AppendChild(ndExpirationDate);

                    // package_code takes C_SERVICE_PACKAGE as stored.
                    XmlElement ndPackageCode = xmlDoc.CreateElement("package_code", _urn);
                    ndPackageCode.Prefix = _prefix;
                    if (vString._getValueToString(item.C_SERVICE_PACKAGE).Length > 0)
                        ndPackageCode.InnerText = vString._getValueToString(item.C_SERVICE_PACKAGE);
                    ndRow.AppendChild(ndPackageCode);

                    XmlElement ndTotalMoney = xmlDoc.CreateElement("total_money", _urn);
                    ndTotalMoney.Prefix = _prefix;
                    // total_money uses 10 digits, whatever the settings say, and has commas
                    // stripped like the invoice amounts.
                    if (ci.Name == "vi-VN")
                        ndTotalMoney.InnerText = ConvertObject._convertDecimalToStringN("", NumberUtils._attemptConvertDecimal(item.C_MONEY), 10).Replace(",", "");
                    else
                        ndTotalMoney.InnerText = ConvertObject._convertDecimalDisplayInvoice("", NumberUtils._attemptConvertDecimal(item.C_MONEY), 10).Replace(",", "");
                    ndRow.AppendChild(ndTotalMoney);

                    XmlElement ndAmount = xmlDoc.CreateElement("amount", _urn);
                    ndAmount.Prefix = _prefix;
                    // amount and used_amount keep the last decoded segment as text without
                    // parsing, so a decoded "100~300" gives "300", and a blank stored value gives
                    // "0". Only the full decoded text is written back to the model, not the chosen
                    // segment.
                    if (vString._getValueToString(item.C_NUMBER_INVOICE) != "")
                    {
                        item.C_NUMBER_INVOICE = Security._base64Decode(item.C_NUMBER_INVOICE);
                        _lst = item.C_NUMBER_INVOICE.Split('~').ToList();
                        if (_lst.Count > 0)
                            ndAmount.InnerText = _lst.LastOrDefault();
                    }
                    else
                        ndAmount.InnerText = "0";
                    ndRow.AppendChild(ndAmount);

                    XmlElement ndUsedAmount = xmlDoc.CreateElement("used_amount", _urn);
                    ndUsedAmount.Prefix = _prefix;
                    if (vString._getValueToString(item.C_NUMBER_INVOICE_USE) != "")
                    {
                        item.C_NUMBER_INVOICE_USE = Security._base64Decode(item.C_NUMBER_INVOICE_USE);
                        _lst = item.C_NUMBER_INVOICE_USE.Split('~').ToList();
                        if (_lst.Count > 0)
                            ndUsedAmount.InnerText = _lst.LastOrDefault();
                    }
                    else
                        ndUsedAmount.InnerText = "0";
                    ndRow.AppendChild(ndUsedAmount);

                    XmlElement ndMonthRegulation = xmlDoc.CreateElement("month_regulation", _urn);
                    ndMonthRegulation.Prefix = _prefix;
                    // month_regulation and month_promotion default to "0" when blank, so these
                    // elements are never empty.
                    if (vString._getValueToString(item.C_NUMBER_MONTH_REGULATION).Length > 0)
                        ndMonthRegulation.InnerText = vString._getValueToString(item.C_NUMBER_MONTH_REGULATION);
                    else
                        ndMonthRegulation.InnerText = "0";
                    ndRow.AppendChild(ndMonthRegulation);

                    XmlElement ndMonthPromotion = xmlDoc.CreateElement("month_promotion", _urn);
                    ndMonthPromotion.Prefix = _prefix;
                    if (vString._getValueToString(item.C_NUMBER_MONTH_PROMOTION).Length > 0)
                        ndMonthPromotion.InnerText = vString._getValueToString(item.C_NUMBER_MONTH_PROMOTION);
                    else
                        ndMonthPromotion.InnerText = "0";
                    ndRow.AppendChild(ndMonthPromotion);

                    // constract_status takes C_STATUS_CONTRACT unmapped; the element name is used
                    // as it stands.
                    XmlElement ndConstractStatus = xmlDoc.CreateElement("constract_status", _urn);
                    ndConstractStatus.Prefix = _prefix;
                    if (vString._getValueToString(item.C_STATUS_CONTRACT).Length > 0)
                        ndConstractStatus.InnerText = vString._getValueToString(item.C_STATUS_CONTRACT);
                    ndRow.AppendChild(ndConstractStatus);

                    // content_contract and order_invoice_link take C_CONTENT_CONTRACT and
                    // C_LINK_INVOICE as text.
                    XmlElement ndContentContract = xmlDoc.CreateElement("content_contract", _urn);
                    ndContentContract.Prefix = _prefix;
                    if (vString._getValueToString(item.C_CONTENT_CONTRACT).Length > 0)
                        ndContentContract.InnerText = vString._getValueToString(item.C_CONTENT_CONTRACT);
                    ndRow.AppendChild(ndContentContract);

                    XmlElement ndOrderInvoiceLink = xmlDoc.CreateElement("order_invoice_link", _urn);
                    ndOrderInvoiceLink.Prefix = _prefix;
                    if (vString._getValueToString(item.C_LINK_INVOICE).Length > 0)
                        ndOrderInvoiceLink.InnerText = vString._getValueToString(item.C_LINK_INVOICE);
                    ndRow.AppendChild(ndOrderInvoiceLink);

                    XmlElement ndOrder = xmlDoc.CreateElement("order", _urn);
                    ndOrder.Prefix = _prefix;
                    if (vString._getValueToString(item.C_ORDER).Length > 0)
                        ndOrder.InnerText = vString._getValueToString(item.C_ORDER);
                    ndRow.AppendChild(ndOrder);

                    // status is fixed at HOAT_DONG for every package; the local status feeds only
                    // activation_status below.
                    XmlElement ndStatus = xmlDoc.CreateElement("status", _urn);
                    ndStatus.Prefix = _prefix;
                    ndStatus.InnerText = "HOAT_DONG";
                    ndRow.AppendChild(ndStatus);

                    XmlElement ndActivationStatus = xmlDoc.CreateElement("activation_status", _urn);
                    ndActivationStatus.Prefix = _prefix;
                    // Only DA_KICH_HOAT and HET_HAN count as activated and give "1"; every other
                    // status, blank included, gives "0", so an expired package is reported as
                    // activated.
                    switch (vString._getValueToString(item.C_STATUS))
                    {
                        case "DA_KICH_HOAT":
                        case "HET_HAN":
                            ndActivationStatus.InnerText = "1";
                            break;
                        default:
                            ndActivationStatus.InnerText = "0";
                            break;
                    }
                    ndRow.AppendChild(ndActivationStatus);

                    XmlElement ndDayPromotion = xmlDoc.CreateElement("day_promotion", _urn);
                    ndDayPromotion.Prefix = _prefix;
                    ndDayPromotion.InnerText = "0";
                    ndRow.AppendChild(ndDayPromotion);
                }
            }
            return xmlDoc;
        }

        /// <summary>
        /// Uploads one built document of type _filePush and returns true only when the service
        /// accepts it. It validates the XML against "&lt;_filePush&gt;.xsd", compresses and
        /// base64-encodes it, fetches the size limit, posts it with the file number and record
        /// counts, and on acceptance marks the goods found in the file as converted. When the
        /// schema file is missing, nothing is sent and the result is false. An exception at any
        /// step is caught and shown here, and the method returns the result reached so far, which
        /// is false unless the upload was already accepted.
        /// </summary>
        public static bool _pushDataFromV2ToV3(IXVILIA.LIB.Library.objSettings _objSettings, XmlDocument xmlDoc, string _filePush, int _recordAmount, int _sttFile, string _pathFileXml, int _totalRecordAmount)
        {
            // The result starts false and becomes true only after the service reports success.
            bool _boolResult = false;
            try
            {
                // _datapush, the base64 of InnerXml, is what Xml.IsValidXml receives together with
                // the schema path and namespace; the upload uses the separately compressed text.
                string _datapush = Security._base64Encode(xmlDoc.InnerXml);
                string _urn = "http://invoice-portal.example/v1";
                Xml xml = new Xml();
                string _pathFileValidate = "";
                string _result = "";
                // API calls receive a clone of the settings, while the original _objSettings is
                // used for the schema path and for saving goods.
                objSettings _objSettingsClone = (objSettings)_objSettings.Clone();
                // A blank PathFileXml falls back to Publib.PathXMLDataList. Either way the type
                // name and ".xsd" are appended directly, so the configured folder must end with
                // its separator; for example, "xsd/" and type HHOA give "xsd/HHOA.xsd".
                _pathFileValidate = vString._getValueToString(_objSettings.PathFileXml) == "" ? Publib.PathXMLDataList + _filePush + ".xsd" : vString._getValueToString(_objSettings.PathFileXml) + _filePush + ".xsd";
                if (System.IO.File.Exists(_pathFileValidate))
                {
                    // On a validation failure the validator's message is shown under the
                    // PM_VALID_XML key, and nothing is uploaded.
                    if (!xml.IsValidXml(_datapush, _pathFileValidate, _urn))
                    {
                        Publib._showError(xml._messageValidXml, "PM_VALID_XML");
                        return false;
                    }

                    long _sizelimitfileimage = 0;
                    // The payload is built from the same InnerXml with Security._zipBase64Encode.
                    // Its ASCII byte count equals its length in characters, and integer division
                    // by 1024 gives whole kilobytes; for example, 250000 characters give 244.
                    string _pdfBase64Zip = Security._zipBase64Encode(xmlDoc.InnerXml);
                    byte[] _dataByte = System.Text.Encoding.ASCII.GetBytes(_pdfBase64Zip);
                    long _fileSizeMB = _dataByte.Length / 1024;

                    // The limit is fetched from "layGioiHanDungLuongFile" on every upload. If the
                    // reply is blank, not "success", or has no data, _sizelimitfileimage stays 0
                    // and the comparison below rejects every file.
                    _result = vAPI._putDataIVAN(_objSettingsClone, _objSettingsClone._oServerConfigVan, "GET", "layGioiHanDungLuongFile", "", true);
                    if (vString._getValueToString(_result) != "")
                    {
                        // The reply is deserialized as RegisterConvertWeb, the same type used for
                        // the schema download below.
                        RegisterConvertWeb _ret = JsonConvert.DeserializeObject<RegisterConvertWeb>(_result);
                        if (_ret.status == "success")
                        {
                            if (_ret.data != null)
                            {
                                // The limit is converted with Convert.ToInt64 and compared in the
                                // same whole-kilobyte units as the payload size.
                                _sizelimitfileimage = System.Convert.ToInt64(_ret.data.limit);
                            }
                        }
                    }

                    // The file is sent only when its size is strictly below the limit: with a
                    // limit of 244, the 244 KB example above is not sent, and the method returns
                    // false without a message.
                    if (_fileSizeMB < _sizelimitfileimage)
                    {
                        // The request body wraps everything in an importer object: the type, the
                        // compressed payload, a file name made of type, file number and ".xml"
                        // (HHOA and 3 give "HHOA3.xml"), this file's record count and the overall
                        // total.
                        string _dataJson = JsonConvert.SerializeObject(new
                        {
                            importer = new
                            {
                                type = _filePush,
                                file_content = _pdfBase64Zip,
                                file_name = _filePush + _sttFile + ".xml",
                                record_amount = _recordAmount,
                                total_record_amount = _totalRecordAmount
                            }
                        });


                        // The upload is a POST to "nhanDuLieuChuyenDoi"; a blank reply leaves the
                        // result false.
                        _result = vAPI._putDataIVAN(_objSettingsClone, _objSettingsClone._oServerConfigVan, "POST", "nhanDuLieuChuyenDoi", _dataJson, true);
                        if (vString._getValueToString(_result) != "")
                        {
                            // The reply is read as ApiDataOut, and only its status decides
                            // success; its code is examined only on failure.
                            ApiDataOut _out1 = JsonConvert.DeserializeObject<ApiDataOut>(_result);
                            if (_out1.status == "success")
                            {
                                _boolResult = true;
                                // On acceptance the payload is decoded with
                                // Security._decodeBase64Zlib and loaded back into xmlDoc,
                                // replacing the caller's document with the same XML. Its rows are
                                // in the builders' form (transaction/data/row in _urn), so the goods
                                // are those whose PK_GOODS is a row id.
                                string _dataOut = Security._decodeBase64Zlib(_pdfBase64Zip);
                                xmlDoc.LoadXml(_dataOut);
                                List<string> _ids = xmlDoc.GetElementsByTagName("id", _urn).Cast<XmlNode>().Select(p => p.InnerText).ToList();
                                List<GoodsModel> _listGood = GoodsModel._loadData(_objSettings).Where(p => _ids.Contains(p.PK_GOODS)).ToList();
                                (from item in _listGood
                                 select item).ToList().ForEach(p =>
                                 {
                                     // Each parsed good's note moves from CHO_CHUYEN_DOI to
                                     // DA_CHUYEN_DOI and keeps its prefix, so
                                     // "HHOA;3;CHO_CHUYEN_DOI" becomes "HHOA;3;DA_CHUYEN_DOI". It
                                     // is then saved through GoodsModel._update with the original
                                     // settings.
                                     p.C_NOTE = p.C_NOTE.Replace("CHO_CHUYEN_DOI", "DA_CHUYEN_DOI");
                                     GoodsModel._update(_objSettings, p, true);
                                 });
                            }
                            else
                            {
                                // Code VE064 triggers a schema refresh: the current schema for
                                // this type is fetched from "layFileXsd/<type>", and the local
                                // file is deleted and written again. The result stays false, and
                                // the next call validates against the new file.
                                if (_out1.code == "VE064")
                                {
                                    _result = vAPI._putDataIVAN(_objSettingsClone, _objSettingsClone._oServerConfigVan, "GET", "layFileXsd/" + _filePush, "", true);
                                    if (vString._getValueToString(_result) != "")
                                    {
                                        RegisterConvertWeb _ret = JsonConvert.DeserializeObject<RegisterConvertWeb>(_result);
                                        if (_ret.status == "success")
                                        {
                                            if (_ret.data != null)
                                            {
                                                // The old schema file is deleted only after a
                                                // successful reply with data, so a failed download
                                                // leaves the existing file in place.
                                                System.IO.File.Delete(_pathFileValidate);
                                                // The downloaded schema arrives zlib-compressed in
                                                // base64. It is decoded with
                                                // Security._decodeBase64Zlib and handed to
                                                // Files._exportFile base64-encoded again.
                                                Files._exportFile(_pathFileValidate, Security._base64Encode(Security._decodeBase64Zlib(_ret.data.xsd)));
                                            }
                                        }
                                    }
                                }
                            }
                        }
                    }
                }
            }

            catch (System.Exception ex)
            {
                Publib._showError(ex);
            }
            return _boolResult;
        }

        /// <summary>
        /// Creates three vTransaction objects on _objSettings, runs one update against the invoice
        /// number table chosen for the connection type, reads the form type table, commits a fresh
        /// second transaction and the first, releases the third and returns. On an exception it
        /// rolls back all three transactions and shows the error.
        /// </summary>
        public static bool _dayDulieu(UnitModel _oUnitLogin, UserModel _oUserLogin, IXVILIA.LIB.Library.objSettings _objSettings, System.Data.SqlClient.SqlTransaction sqlTran, System.Data.SqlClient.SqlCommand sqlCommand, MySql.Data.MySqlClient.MySqlTransaction mySqlTran, MySql.Data.MySqlClient.MySqlCommand mySqlCommand)
        {
            vTransaction _vTransaction1 = new vTransaction(_objSettings);
            vTransaction _vTransaction2 = new vTransaction(_objSettings);
            vTransaction _vTransaction3 = new vTransaction(_objSettings);


            string _tableName = "";

            // Only the value "SqlServer" selects the mssql table; any other connection type uses
            // the mysql one.
            if (_objSettings._oConnectionType.ConnectionType == "SqlServer")
            {
                _tableName = "mssql_t_ihd_get_no_invoice";

            }
            else
            {
                _tableName = "mysql_t_ihd_get_no_invoice";
            }
            try
            {
                // The update sets PK_NO to itself for one fixed key, so it changes no column
                // value.
                string strSql = "update " + _tableName ?? "";
                strSql += " set PK_NO= PK_NO";
                strSql += " where PK_NO= '0090f42d-0a04-4448-b977-dc7cb3a38314'";
                _vTransaction1._executeNonQuery(strSql);
                while (true)
                {
                    // In this query the mysql table is chosen only for "MySqlServer", and the
                    // mssql table otherwise.
                    strSql = "select * from " + (_objSettings._oConnectionType.ConnectionType == "MySqlServer" ? "mysql_t_ihd_form_type" : "mssql_t_ihd_form_type");
                    DataTable _dt = _vTransaction1._executeDataSet(strSql);

                    XmlDocument _xmlDocLogin = new XmlDocument();
                    bool isUploadOk = true;
                    _vTransaction2 = new vTransaction(_objSettings);
                    // _vTransaction2 is replaced with a new vTransaction just before its commit,
                    // so the commit applies to that new object.
                    _vTransaction2._commit();

                    break;
                }
                _vTransaction1._commit();
                _vTransaction3._rollBack();
                return true;
            }
            catch (System.Exception ex)
            {
                // All three transactions are rolled back before the error is shown.
                _vTransaction1._rollBack();
                _vTransaction2._rollBack();
                _vTransaction3._rollBack();
                Publib._showError(ex);
                return false;
            }

        }

    }
}
