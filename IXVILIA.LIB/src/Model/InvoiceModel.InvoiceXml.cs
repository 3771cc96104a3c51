/*
 * Builds one XmlDocument that packs a batch of invoices into a single transaction. Digit counts
 * for each kind of amount are read once from the first invoice in the list, and the root
 * transaction, resend and invoices elements are created. Then, for each invoice, an invoice
 * element is built holding invoiceData and controlData. invoiceData carries, in append order: the
 * header, seller details from the unit model, buyer and payment details from the invoice, an
 * optional delivery block, item lines from the shared goods list (renumbered in place), VAT
 * breakdowns grouped by rate, totals and adjustment flags. Every amount is written by one of two
 * formatters, chosen by the thread culture name, and then has its commas removed.
 */
using IXVILIA.LIB.Database.MySql;
using IXVILIA.LIB.Library;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Xml;

namespace IXVILIA.LIB.Model
{
    public partial class InvoiceModel : mysql_t_ihd_invoice, ICloneable
    {
        /// <summary>
        /// Fills the transaction element for every invoice in _lst, which must hold at least one
        /// entry because _lst[0] is read before the loop. The same _lstSanpham, _objUnitModel,
        /// _objHDGoc and _oFormTypeModel are applied to every invoice in the batch. When
        /// _oFormTypeModel is non-null, its type, number form and symbol are used in place of the
        /// invoice's own values.
        /// </summary>
        public static XmlDocument _createInvoiceXml(objSettings _objSettings, List<InvoiceModel> _lst, InvoiceModel _objHDGoc, List<GoodsRelateInvoiceModel> _lstSanpham, UnitModel _objUnitModel, FormTypeModel _oFormTypeModel)
        {
            //Khai bao namespaces
            string prefix = "inv";
            // Every CreateElement call passes ns, so all elements share one namespace and
            // serialize with the inv prefix that is assigned on each element.
            string ns = "http://laphoadon.gdt.gov.vn/2014/09/invoicexml/v1";
            // The ds namespace is declared as an xmlns attribute on the root and on each invoice
            // element; no element here is created in it.
            string nsds = "http://www.w3.org/2000/09/xmldsig#";

            // ClearCachedData drops the culture information the thread has cached, so the culture
            // read next reflects the current system settings instead of values cached earlier.
            System.Threading.Thread.CurrentThread.CurrentCulture.ClearCachedData();
            // _Culture.Name is compared with "vi-VN" before every amount is written, to pick
            // _convertDecimalToStringN or _convertDecimalDisplayInvoice.
            System.Globalization.CultureInfo _Culture = System.Threading.Thread.CurrentThread.CurrentCulture;

            // One date is computed for the whole batch: the first invoice's C_INVOICE_DATE, or the
            // date from vDateTime._getDateTime when that is null. It later fills signedDate and
            // submittedDate of every invoice, while invoiceIssuedDate uses each invoice's own
            // date.
            DateTime? _deDate = _lst[0].C_INVOICE_DATE == null ? vDateTime._getDateTime(_objSettings, false) : _lst[0].C_INVOICE_DATE;
            // The digit counts come from the first invoice's C_STRUCTURE_DECIMAL and C_MONEY_TYPE,
            // with a different key for each kind of value. Every invoice in the batch is therefore
            // formatted with the first invoice's settings, except unitPrice, which recomputes its
            // count per invoice.
            int _intQuantityDig = Publib._formatTypeMoney(vString._getValueToString(_lst[0].C_STRUCTURE_DECIMAL), "SO_LUONG", _objSettings, _lst[0].C_MONEY_TYPE);
            int _intPriceDig = Publib._formatTypeMoney(vString._getValueToString(_lst[0].C_STRUCTURE_DECIMAL), "DON_GIA", _objSettings, _lst[0].C_MONEY_TYPE);
            int _intMoneyDig = Publib._formatTypeMoney(vString._getValueToString(_lst[0].C_STRUCTURE_DECIMAL), "THANH_TIEN", _objSettings, _lst[0].C_MONEY_TYPE);
            int _intDiscountDig = Publib._formatTypeMoney(vString._getValueToString(_lst[0].C_STRUCTURE_DECIMAL), "TIEN_CHIETKHAU", _objSettings, _lst[0].C_MONEY_TYPE);
            int _intVatDig = Publib._formatTypeMoney(vString._getValueToString(_lst[0].C_STRUCTURE_DECIMAL), "VAT", _objSettings, _lst[0].C_MONEY_TYPE);
            int _intVatMoneyDig = Publib._formatTypeMoney(vString._getValueToString(_lst[0].C_STRUCTURE_DECIMAL), "TIEN_THUE", _objSettings, _lst[0].C_MONEY_TYPE);
            int _intTotalMoneyDig = Publib._formatTypeMoney(vString._getValueToString(_lst[0].C_STRUCTURE_DECIMAL), "TONG_TIEN", _objSettings, _lst[0].C_MONEY_TYPE);

            XmlDocument xmldoc;

            //Start the creation of XML
            xmldoc = new XmlDocument();
            // The declaration is appended first, so the serialized text begins with version 1.0
            // and UTF-8 encoding, ahead of the root element.
            XmlNode xmlnode = xmldoc.CreateXmlDeclaration("1.0", "UTF-8", null);
            xmldoc.AppendChild(xmlnode);

            // Setting Prefix after creating the element with ns makes it serialize as
            // inv:transaction. The two xmlns attributes put both declarations explicitly on the
            // root element.
            XmlElement _trans = xmldoc.CreateElement("transaction", ns);
            _trans.Prefix = prefix;
            _trans.SetAttribute("xmlns:ds", nsds);
            _trans.SetAttribute("xmlns:inv", ns);

            // The document holds a single root: the transaction element, with resend and then
            // invoices beneath it, in that order.
            xmldoc.AppendChild(_trans);

            // resend is always written with the fixed text "0", whatever the invoices contain.
            XmlElement _resend = xmldoc.CreateElement("resend", ns);
            _resend.Prefix = prefix;
            _resend.InnerText = "0";
            _trans.AppendChild(_resend);

            XmlElement _invs = xmldoc.CreateElement("invoices", ns);
            _invs.Prefix = prefix;

            _trans.AppendChild(_invs);

            // Each entry in _lst becomes one invoice element under invoices, in list order. The
            // per-invoice elements, flags and sums below read _item for invoice-level data and
            // _itemSP or itemSP for goods lines.
            foreach (InvoiceModel _item in _lst)
            {
                XmlElement _inv = xmldoc.CreateElement("invoice", ns);
                _inv.Prefix = prefix;
                // Each invoice element repeats both namespace declarations, so a single invoice
                // element still carries them if it is taken out of the transaction.
                _inv.SetAttribute("xmlns:ds", nsds);
                _inv.SetAttribute("xmlns:inv", ns);
                _invs.AppendChild(_inv);

                //Level 1.1
                XmlElement _invData = xmldoc.CreateElement("invoiceData", ns);
                _invData.Prefix = prefix;
                // invoiceData gets the fixed id attribute "data" and is appended before its
                // children are filled, so it always comes before controlData inside invoice.
                _invData.SetAttribute("id", "data");
                _inv.AppendChild(_invData);

                // Every optional element follows the same steps: create it, set its text, then
                // append it only if vString._getValueToString of the text has length above zero.
                // An element left without text is created but never attached. Because append order
                // is output order, a new element must be added at the matching place in this
                // sequence.
                XmlElement _sellerAppRecordId = xmldoc.CreateElement("sellerAppRecordId", ns);
                _sellerAppRecordId.Prefix = prefix;
                if (vString._getValueToString(_sellerAppRecordId.InnerText).Length > 0) _invData.AppendChild(_sellerAppRecordId);

                XmlElement _invoiceAppRecordId = xmldoc.CreateElement("invoiceAppRecordId", ns);
                _invoiceAppRecordId.Prefix = prefix;
                if (vString._getValueToString(_invoiceAppRecordId.InnerText).Length > 0) _invData.AppendChild(_invoiceAppRecordId);

                XmlElement _invoiceType = xmldoc.CreateElement("invoiceType", ns);
                _invoiceType.Prefix = prefix;
                // When _oFormTypeModel is present, its C_INVOICE_TYPE wins over the invoice's own
                // value; the two fields below choose their source the same way.
                _invoiceType.InnerText = _oFormTypeModel != null ? vString._getValueToString(_oFormTypeModel.C_INVOICE_TYPE) : vString._getValueToString(_item.C_INVOICE_TYPE);
                if (vString._getValueToString(_invoiceType.InnerText).Length > 0) _invData.AppendChild(_invoiceType);

                XmlElement _templateCode = xmldoc.CreateElement("templateCode", ns);
                _templateCode.Prefix = prefix;
                _templateCode.InnerText = _oFormTypeModel != null ? vString._getValueToString(_oFormTypeModel.C_NUMBER_FORM) : vString._getValueToString(_item.C_NUMBER_FORM);
                if (vString._getValueToString(_templateCode.InnerText).Length > 0) _invData.AppendChild(_templateCode);

                XmlElement _invoiceSeries = xmldoc.CreateElement("invoiceSeries", ns);
                _invoiceSeries.Prefix = prefix;
                _invoiceSeries.InnerText = _oFormTypeModel != null ? vString._getValueToString(_oFormTypeModel.C_SYMBOL) : vString._getValueToString(_item.C_SYMBOL);
                if (vString._getValueToString(_invoiceSeries.InnerText).Length > 0) _invData.AppendChild(_invoiceSeries);

                XmlElement _invoiceNumber = xmldoc.CreateElement("invoiceNumber", ns);
                _invoiceNumber.Prefix = prefix;
                // C_INVOICE_NUMBER goes through NumberUtils._attemptConvertInt first, and the
                // resulting int is passed to _replaceSoHoaDon to produce the text.
                _invoiceNumber.InnerText = _replaceSoHoaDon(NumberUtils._attemptConvertInt(_item.C_INVOICE_NUMBER));
                if (vString._getValueToString(_invoiceNumber.InnerText).Length > 0) _invData.AppendChild(_invoiceNumber);

                XmlElement _invoiceName = xmldoc.CreateElement("invoiceName", ns);
                _invoiceName.Prefix = prefix;
                // The invoice name is taken straight from the form type model, with no fallback to
                // the invoice.
                _invoiceName.InnerText = _oFormTypeModel != null ? _oFormTypeModel.InvoiceTypeName : null;
                if (vString._getValueToString(_invoiceName.InnerText).Length > 0) _invData.AppendChild(_invoiceName);

                XmlElement _invoiceIssuedDate = xmldoc.CreateElement("invoiceIssuedDate", ns);
                _invoiceIssuedDate.Prefix = prefix;
                // invoiceIssuedDate is written only when the invoice has a date. The custom format
                // keeps the literal T between the date and the time, as in 2020-03-05T14:07:00 for
                // that moment.
                if (_item.C_INVOICE_DATE != null) _invoiceIssuedDate.InnerText = ((DateTime)_item.C_INVOICE_DATE).ToString("yyyy-MM-ddTHH:mm:ss");
                if (vString._getValueToString(_invoiceIssuedDate.InnerText).Length > 0) _invData.AppendChild(_invoiceIssuedDate);

                XmlElement _signedDate = xmldoc.CreateElement("signedDate", ns);
                _signedDate.Prefix = prefix;
                // signedDate and submittedDate both take the batch-wide _deDate, so every invoice
                // in one call carries the same signing and submission time.
                _signedDate.InnerText = ((DateTime)_deDate).ToString("yyyy-MM-ddTHH:mm:ss");
                if (vString._getValueToString(_signedDate.InnerText).Length > 0) _invData.AppendChild(_signedDate);

                XmlElement _submittedDate = xmldoc.CreateElement("submittedDate", ns);
                _submittedDate.Prefix = prefix;
                _submittedDate.InnerText = ((DateTime)_deDate).ToString("yyyy-MM-ddTHH:mm:ss");
                if (vString._getValueToString(_submittedDate.InnerText).Length > 0) _invData.AppendChild(_submittedDate);

                XmlElement _contractNumber = xmldoc.CreateElement("contractNumber", ns);
                _contractNumber.Prefix = prefix;
                if (vString._getValueToString(_contractNumber.InnerText).Length > 0) _invData.AppendChild(_contractNumber);

                XmlElement _contractDate = xmldoc.CreateElement("contractDate", ns);
                _contractDate.Prefix = prefix;
                if (vString._getValueToString(_contractDate.InnerText).Length > 0) _invData.AppendChild(_contractDate);

                XmlElement _currencyCode = xmldoc.CreateElement("currencyCode", ns);
                _currencyCode.Prefix = prefix;
                // The currency code is copied as stored on the invoice. The same value later
                // decides whether the foreign-currency total is computed.
                _currencyCode.InnerText = _item.C_MONEY_TYPE;
                if (vString._getValueToString(_currencyCode.InnerText).Length > 0) _invData.AppendChild(_currencyCode);

                // An exchange rate stored as exactly "0" is written as "1". Any other text, "0.00"
                // included, is parsed and formatted with the system-wide AfterDecimalNumber, not
                // with one of the per-field digit counts.
                XmlElement _exchangeRate = xmldoc.CreateElement("exchangeRate", ns);
                _exchangeRate.Prefix = prefix;
                //co su khac biet giua cac nen do la cach su dung ham tao gia tri input
                if (_item.C_EXCHANG_RATE == "0")
                    _exchangeRate.InnerText = "1";
                else
                {
                    // Under vi-VN, the amount goes through _convertDecimalToStringN; under any
                    // other culture it goes through _convertDecimalDisplayInvoice. Either way,
                    // every comma in the result is then removed. All amounts below use this same
                    // two-way split with their own value and digit count.
                    if (_Culture.Name == "vi-VN")
                        _exchangeRate.InnerText = ConvertObject._convertDecimalToStringN("", NumberUtils._attemptConvertDecimal(_item.C_EXCHANG_RATE), _objSettings._oSystemPara.AfterDecimalNumber).Replace(",", "");
                    else
                        _exchangeRate.InnerText = ConvertObject._convertDecimalDisplayInvoice("", NumberUtils._attemptConvertDecimal(_item.C_EXCHANG_RATE), _objSettings._oSystemPara.AfterDecimalNumber).Replace(",", "");
                }
                if (vString._getValueToString(_exchangeRate.InnerText).Length > 0) _invData.AppendChild(_exchangeRate);

                XmlElement _invoiceNote = xmldoc.CreateElement("invoiceNote", ns);
                _invoiceNote.Prefix = prefix;
                // The note printed on the invoice is copied unchanged and is left out when empty.
                _invoiceNote.InnerText = _item.C_NOTE_ON_INVOICE;
                if (vString._getValueToString(_invoiceNote.InnerText).Length > 0) _invData.AppendChild(_invoiceNote);

                //Level 1.1.12
                XmlElement _adjustmentType = xmldoc.CreateElement("adjustmentType", ns);
                _adjustmentType.Prefix = prefix;
                // adjustment_type is copied as stored; a null or empty value keeps the element
                // out.
                _adjustmentType.InnerText = _item.adjustment_type;
                if (vString._getValueToString(_adjustmentType.InnerText).Length > 0) _invData.AppendChild(_adjustmentType);

                XmlElement _originalInvoiceId = xmldoc.CreateElement("originalInvoiceId", ns);
                _originalInvoiceId.Prefix = prefix;
                // originalInvoiceId is filled only for invoices whose status is not "HD_GOC" and
                // only when _objHDGoc was supplied. It takes that invoice's C_CERTIFIED_ID, so the
                // same id goes to every non-"HD_GOC" invoice in the batch.
                if (_item.C_PROCESS_INVOICE_STATUS != "HD_GOC")
                    if (_objHDGoc != null)
                        _originalInvoiceId.InnerText = vString._getValueToString(_objHDGoc.C_CERTIFIED_ID);
                if (vString._getValueToString(_originalInvoiceId.InnerText).Length > 0) _invData.AppendChild(_originalInvoiceId);

                XmlElement _additionalReferenceDesc = xmldoc.CreateElement("additionalReferenceDesc", ns);
                _additionalReferenceDesc.Prefix = prefix;
                _additionalReferenceDesc.InnerText = _item.C_ADDITIONAL_REFERENCE_DESC;
                if (vString._getValueToString(_additionalReferenceDesc.InnerText).Length > 0) _invData.AppendChild(_additionalReferenceDesc);

                XmlElement _additionalReferenceDate = xmldoc.CreateElement("additionalReferenceDate", ns);
                _additionalReferenceDate.Prefix = prefix;
                // The additional reference date uses a date-only format, unlike the issued date,
                // which carries the time as well.
                if (_item.C_ADDITIONAL_REFERENCE_DATE != null) _additionalReferenceDate.InnerText = ((DateTime)_item.C_ADDITIONAL_REFERENCE_DATE).ToString("yyyy-MM-dd");
                if (vString._getValueToString(_additionalReferenceDate.InnerText).Length > 0) _invData.AppendChild(_additionalReferenceDate);

                XmlElement _sellerLegalName = xmldoc.CreateElement("sellerLegalName", ns);
                _sellerLegalName.Prefix = prefix;
                // All seller fields come from _objUnitModel, so every invoice in the batch gets an
                // identical seller block.
                _sellerLegalName.InnerText = _objUnitModel.C_NAME; ;
                if (vString._getValueToString(_sellerLegalName.InnerText).Length > 0) _invData.AppendChild(_sellerLegalName);

                XmlElement _sellerTaxCode = xmldoc.CreateElement("sellerTaxCode", ns);
                _sellerTaxCode.Prefix = prefix;
                _sellerTaxCode.InnerText = _objUnitModel.C_TAX_CODE;
                if (vString._getValueToString(_sellerTaxCode.InnerText).Length > 0) _invData.AppendChild(_sellerTaxCode);

                XmlElement _sellerAddressLine = xmldoc.CreateElement("sellerAddressLine", ns);
                _sellerAddressLine.Prefix = prefix;
                // The seller address falls back to C_TRANSITION_ADRESS when C_ADRESS is null or
                // empty; otherwise C_ADRESS is used.
                _sellerAddressLine.InnerText = vString._getValueToString(_objUnitModel.C_ADRESS) == "" ? vString._getValueToString(_objUnitModel.C_TRANSITION_ADRESS) : vString._getValueToString(_objUnitModel.C_ADRESS);
                if (vString._getValueToString(_sellerAddressLine.InnerText).Length > 0) _invData.AppendChild(_sellerAddressLine);

                XmlElement _sellerPostalCode = xmldoc.CreateElement("sellerPostalCode", ns);
                _sellerPostalCode.Prefix = prefix;
                if (vString._getValueToString(_sellerPostalCode.InnerText).Length > 0) _invData.AppendChild(_sellerPostalCode);

                XmlElement _sellerDistrictName = xmldoc.CreateElement("sellerDistrictName", ns);
                _sellerDistrictName.Prefix = prefix;
                if (vString._getValueToString(_sellerDistrictName.InnerText).Length > 0) _invData.AppendChild(_sellerDistrictName);

                XmlElement _sellerCityName = xmldoc.CreateElement("sellerCityName", ns);
                _sellerCityName.Prefix = prefix;
                if (vString._getValueToString(_sellerCityName.InnerText).Length > 0) _invData.AppendChild(_sellerCityName);

                XmlElement _sellerCountryCode = xmldoc.CreateElement("sellerCountryCode", ns);
                _sellerCountryCode.Prefix = prefix;
                // The seller country is always written as "VN"; the buyer country below is never
                // given text and so stays out.
                _sellerCountryCode.InnerText = "VN";
                if (vString._getValueToString(_sellerCountryCode.InnerText).Length > 0) _invData.AppendChild(_sellerCountryCode);

                XmlElement _sellerPhoneNumber = xmldoc.CreateElement("sellerPhoneNumber", ns);
                _sellerPhoneNumber.Prefix = prefix;
                _sellerPhoneNumber.InnerText = _objUnitModel.C_MOBILE;
                if (vString._getValueToString(_sellerPhoneNumber.InnerText).Length > 0) _invData.AppendChild(_sellerPhoneNumber);

                XmlElement _sellerFaxNumber = xmldoc.CreateElement("sellerFaxNumber", ns);
                _sellerFaxNumber.Prefix = prefix;
                _sellerFaxNumber.InnerText = _objUnitModel.C_FAX;
                if (vString._getValueToString(_sellerFaxNumber.InnerText).Length > 0) _invData.AppendChild(_sellerFaxNumber);

                XmlElement _sellerEmail = xmldoc.CreateElement("sellerEmail", ns);
                _sellerEmail.Prefix = prefix;
                _sellerEmail.InnerText = _objUnitModel.C_EMAIL; ;
                if (vString._getValueToString(_sellerEmail.InnerText).Length > 0) _invData.AppendChild(_sellerEmail);

                XmlElement _sellerBankName = xmldoc.CreateElement("sellerBankName", ns);
                _sellerBankName.Prefix = prefix;
                _sellerBankName.InnerText = _objUnitModel.C_BANK_NAME;
                if (vString._getValueToString(_sellerBankName.InnerText).Length > 0) _invData.AppendChild(_sellerBankName);

                XmlElement _sellerBankAccount = xmldoc.CreateElement("sellerBankAccount", ns);
                _sellerBankAccount.Prefix = prefix;
                _sellerBankAccount.InnerText = _objUnitModel.C_ACCOUNT_BANK;
                if (vString._getValueToString(_sellerBankAccount.InnerText).Length > 0) _invData.AppendChild(_sellerBankAccount);

                XmlElement _sellerContactPersonName = xmldoc.CreateElement("sellerContactPersonName", ns);
                _sellerContactPersonName.Prefix = prefix;
                _sellerContactPersonName.InnerText = _objUnitModel.C_CONTACT_NAME;
                if (vString._getValueToString(_sellerContactPersonName.InnerText).Length > 0) _invData.AppendChild(_sellerContactPersonName);

                XmlElement _sellerSignedPersonName = xmldoc.CreateElement("sellerSignedPersonName", ns);
                _sellerSignedPersonName.Prefix = prefix;
                // The signed person comes from C_REPLICENTATIVE. C_CONTACT_NAME is reused for both
                // the contact person and the submitting person.
                _sellerSignedPersonName.InnerText = _objUnitModel.C_REPLICENTATIVE;
                if (vString._getValueToString(_sellerSignedPersonName.InnerText).Length > 0) _invData.AppendChild(_sellerSignedPersonName);

                XmlElement _sellerSubmittedPersonName = xmldoc.CreateElement("sellerSubmittedPersonName", ns);
                _sellerSubmittedPersonName.Prefix = prefix;
                _sellerSubmittedPersonName.InnerText = _objUnitModel.C_CONTACT_NAME;
                if (vString._getValueToString(_sellerSubmittedPersonName.InnerText).Length > 0) _invData.AppendChild(_sellerSubmittedPersonName);

                XmlElement _buyerDisplayName = xmldoc.CreateElement("buyerDisplayName", ns);
                _buyerDisplayName.Prefix = prefix;
                // The buyer display name takes the invoice's C_CONTACT_NAME and the buyer legal
                // name takes C_CUSTOMER_NAME.
                _buyerDisplayName.InnerText = _item.C_CONTACT_NAME;
                if (vString._getValueToString(_buyerDisplayName.InnerText).Length > 0) _invData.AppendChild(_buyerDisplayName);

                XmlElement _buyerLegalName = xmldoc.CreateElement("buyerLegalName", ns);
                _buyerLegalName.Prefix = prefix;
                _buyerLegalName.InnerText = _item.C_CUSTOMER_NAME;
                if (vString._getValueToString(_buyerLegalName.InnerText).Length > 0) _invData.AppendChild(_buyerLegalName);

                XmlElement _buyerTaxCode = xmldoc.CreateElement("buyerTaxCode", ns);
                _buyerTaxCode.Prefix = prefix;
                _buyerTaxCode.InnerText = _item.C_TAX_CODE;
                if (vString._getValueToString(_buyerTaxCode.InnerText).Length > 0) _invData.AppendChild(_buyerTaxCode);

                XmlElement _buyerAddressLine = xmldoc.CreateElement("buyerAddressLine", ns);
                _buyerAddressLine.Prefix = prefix;
                _buyerAddressLine.InnerText = _item.C_CONTACT_ADRESS;
                if (vString._getValueToString(_buyerAddressLine.InnerText).Length > 0) _invData.AppendChild(_buyerAddressLine);

                XmlElement _buyerPostalCode = xmldoc.CreateElement("buyerPostalCode", ns);
                _buyerPostalCode.Prefix = prefix;
                if (vString._getValueToString(_buyerPostalCode.InnerText).Length > 0) _invData.AppendChild(_buyerPostalCode);

                XmlElement _buyerDistrictName = xmldoc.CreateElement("buyerDistrictName", ns);
                _buyerDistrictName.Prefix = prefix;
                if (vString._getValueToString(_buyerDistrictName.InnerText).Length > 0) _invData.AppendChild(_buyerDistrictName);

                XmlElement _buyerCityName = xmldoc.CreateElement("buyerCityName", ns);
                _buyerCityName.Prefix = prefix;
                if (vString._getValueToString(_buyerCityName.InnerText).Length > 0) _invData.AppendChild(_buyerCityName);

                XmlElement _buyerCountryCode = xmldoc.CreateElement("buyerCountryCode", ns);
                _buyerCountryCode.Prefix = prefix;
                if (vString._getValueToString(_buyerCountryCode.InnerText).Length > 0) _invData.AppendChild(_buyerCountryCode);

                XmlElement _buyerPhoneNumber = xmldoc.CreateElement("buyerPhoneNumber", ns);
                _buyerPhoneNumber.Prefix = prefix;
                _buyerPhoneNumber.InnerText = _item.C_CONTACT_MOBILE;
                if (vString._getValueToString(_buyerPhoneNumber.InnerText).Length > 0) _invData.AppendChild(_buyerPhoneNumber);

                XmlElement _buyerFaxNumber = xmldoc.CreateElement("buyerFaxNumber", ns);
                _buyerFaxNumber.Prefix = prefix;
                if (vString._getValueToString(_buyerFaxNumber.InnerText).Length > 0) _invData.AppendChild(_buyerFaxNumber);

                XmlElement _buyerEmail = xmldoc.CreateElement("buyerEmail", ns);
                _buyerEmail.Prefix = prefix;
                _buyerEmail.InnerText = _item.C_CONTACT_EMAIL;
                if (vString._getValueToString(_buyerEmail.InnerText).Length > 0) _invData.AppendChild(_buyerEmail);

                XmlElement _buyerBankName = xmldoc.CreateElement("buyerBankName", ns);
                _buyerBankName.Prefix = prefix;
                // buyerBankName takes C_BANK_NUMBER and buyerBankAccount takes C_ACCOUNT_NUMBER.
                // The payment block below writes the same two fields into bankName and
                // bankAccountNumber.
                _buyerBankName.InnerText = _item.C_BANK_NUMBER;
                if (vString._getValueToString(_buyerBankName.InnerText).Length > 0) _invData.AppendChild(_buyerBankName);

                XmlElement _buyerBankAccount = xmldoc.CreateElement("buyerBankAccount", ns);
                _buyerBankAccount.Prefix = prefix;
                _buyerBankAccount.InnerText = _item.C_ACCOUNT_NUMBER;
                if (vString._getValueToString(_buyerBankAccount.InnerText).Length > 0) _invData.AppendChild(_buyerBankAccount);

                //Level 1.1.2
                XmlElement _payments = xmldoc.CreateElement("payments", ns);
                _payments.Prefix = prefix;
                _invData.AppendChild(_payments);

                XmlElement _payment = xmldoc.CreateElement("payment", ns);
                _payment.Prefix = prefix;
                _payments.AppendChild(_payment);

                XmlElement _paymentMethodName = xmldoc.CreateElement("paymentMethodName", ns);
                _paymentMethodName.Prefix = prefix;
                _paymentMethodName.InnerText = _item.C_PAY_TYPE;
                if (vString._getValueToString(_paymentMethodName.InnerText).Length > 0) _payment.AppendChild(_paymentMethodName);

                XmlElement _paymentNote = xmldoc.CreateElement("paymentNote", ns);
                _paymentNote.Prefix = prefix;
                if (vString._getValueToString(_paymentNote.InnerText).Length > 0) _payment.AppendChild(_paymentNote);

                XmlElement _paymentAmount = xmldoc.CreateElement("paymentAmount", ns);
                _paymentAmount.Prefix = prefix;
                // paymentAmount is C_TOTAL_PAYMENT formatted with the total-money digit count, so
                // it always matches totalAmountWithVAT further down.
                if (_Culture.Name == "vi-VN")
                    _paymentAmount.InnerText = ConvertObject._convertDecimalToStringN("", NumberUtils._attemptConvertDecimal(_item.C_TOTAL_PAYMENT), _intTotalMoneyDig).Replace(",", "");
                else
                    _paymentAmount.InnerText = ConvertObject._convertDecimalDisplayInvoice("", NumberUtils._attemptConvertDecimal(_item.C_TOTAL_PAYMENT), _intTotalMoneyDig).Replace(",", "");
                if (vString._getValueToString(_paymentAmount.InnerText).Length > 0) _payment.AppendChild(_paymentAmount);

                XmlElement _paymentDueDate = xmldoc.CreateElement("paymentDueDate", ns);
                _paymentDueDate.Prefix = prefix;
                // The due date comes from C_PAYMENT_TERM in date-only form; a null term keeps the
                // element out.
                if (_item.C_PAYMENT_TERM != null) _paymentDueDate.InnerText = ((DateTime)_item.C_PAYMENT_TERM).ToString("yyyy-MM-dd");
                if (vString._getValueToString(_paymentDueDate.InnerText).Length > 0) _payment.AppendChild(_paymentDueDate);

                XmlElement _paymentTerm = xmldoc.CreateElement("paymentTerm", ns);
                _paymentTerm.Prefix = prefix;
                if (vString._getValueToString(_paymentTerm.InnerText).Length > 0) _payment.AppendChild(_paymentTerm);

                XmlElement _bankName = xmldoc.CreateElement("bankName", ns);
                _bankName.Prefix = prefix;
                _bankName.InnerText = _item.C_BANK_NUMBER;
                if (vString._getValueToString(_bankName.InnerText).Length > 0) _payment.AppendChild(_bankName);

                XmlElement _bankAccountNumber = xmldoc.CreateElement("bankAccountNumber", ns);
                _bankAccountNumber.Prefix = prefix;
                _bankAccountNumber.InnerText = _item.C_ACCOUNT_NUMBER;
                if (vString._getValueToString(_bankAccountNumber.InnerText).Length > 0) _payment.AppendChild(_bankAccountNumber);

                #region Delivery
                // The delivery block exists only when the form type's C_INVOICE_TYPE is one of the
                // two listed codes. The code is the invoiceType text chosen above, from
                // _oFormTypeModel when present, otherwise from the invoice.
                if (_invoiceType.InnerText == "03XKNB" || _invoiceType.InnerText == "04HGDL")
                {
                    //NODE Giao hắng
                    XmlElement _delivery = xmldoc.CreateElement("delivery", ns);
                    _delivery.Prefix = prefix;
                    // delivery is appended before its children are filled, so it appears even if
                    // all of its children turn out empty.
                    _invData.AppendChild(_delivery);

                    XmlElement _deliveryOrderNumber = xmldoc.CreateElement("deliveryOrderNumber", ns);
                    _deliveryOrderNumber.Prefix = prefix;
                    _deliveryOrderNumber.InnerText = _item.C_DELIVERY_ORDER_NUMBER;
                    if (vString._getValueToString(_deliveryOrderNumber.InnerText).Length > 0) _delivery.AppendChild(_deliveryOrderNumber);

                    XmlElement _deliveryOrderDate = xmldoc.CreateElement("deliveryOrderDate", ns);
                    _deliveryOrderDate.Prefix = prefix;
                    // A null delivery order date becomes "" and is therefore skipped by the length
                    // check.
                    _deliveryOrderDate.InnerText = _item.C_DELIVERY_ORDER_DATE == null ? "" : ((DateTime)_item.C_DELIVERY_ORDER_DATE).ToString("yyyy-MM-dd");
                    if (vString._getValueToString(_deliveryOrderDate.InnerText).Length > 0) _delivery.AppendChild(_deliveryOrderDate);

                    XmlElement _deliveryOrderBy = xmldoc.CreateElement("deliveryOrderBy", ns);
                    _deliveryOrderBy.Prefix = prefix;
                    _deliveryOrderBy.InnerText = _item.C_DELIVERY_ORDER_BY;
                    if (vString._getValueToString(_deliveryOrderBy.InnerText).Length > 0) _delivery.AppendChild(_deliveryOrderBy);

                    XmlElement _deliveryBy = xmldoc.CreateElement("deliveryBy", ns);
                    _deliveryBy.Prefix = prefix;
                    _deliveryBy.InnerText = _item.C_DELIVERY_BY;
                    if (vString._getValueToString(_deliveryBy.InnerText).Length > 0) _delivery.AppendChild(_deliveryBy);

                    XmlElement _fromWarehouseName = xmldoc.CreateElement("fromWarehouseName", ns);
                    _fromWarehouseName.Prefix = prefix;
                    _fromWarehouseName.InnerText = _item.C_FROM_WAREHOUSE;
                    if (vString._getValueToString(_fromWarehouseName.InnerText).Length > 0) _delivery.AppendChild(_fromWarehouseName);

                    XmlElement _toWarehouseName = xmldoc.CreateElement("toWarehouseName", ns);
                    _toWarehouseName.Prefix = prefix;
                    _toWarehouseName.InnerText = _item.C_TO_WAREHOUSE;
                    if (vString._getValueToString(_toWarehouseName.InnerText).Length > 0) _delivery.AppendChild(_toWarehouseName);

                    XmlElement _transportationMethod = xmldoc.CreateElement("transportationMethod", ns);
                    _transportationMethod.Prefix = prefix;
                    _transportationMethod.InnerText = _item.C_TRANSPORTATION_METHOD;
                    if (vString._getValueToString(_transportationMethod.InnerText).Length > 0) _delivery.AppendChild(_transportationMethod);

                    XmlElement _containerNumber = xmldoc.CreateElement("containerNumber", ns);
                    _containerNumber.Prefix = prefix;
                    if (vString._getValueToString(_containerNumber.InnerText).Length > 0) _delivery.AppendChild(_containerNumber);

                    XmlElement _deliveryOrderContent = xmldoc.CreateElement("deliveryOrderContent", ns);
                    _deliveryOrderContent.Prefix = prefix;
                    _deliveryOrderContent.InnerText = _item.C_DELIVERY_ORDER_CONTENT;
                    if (vString._getValueToString(_deliveryOrderContent.InnerText).Length > 0) _delivery.AppendChild(_deliveryOrderContent);
                }
                #endregion

                // _lstGoods refers to the same list as _lstSanpham, so every invoice in the batch
                // lists the same goods lines.
                List<GoodsRelateInvoiceModel> _lstGoods = _lstSanpham;

                XmlElement _items = xmldoc.CreateElement("items", ns);
                _items.Prefix = prefix;
                _invData.AppendChild(_items);

                #region Danh so thu tu
                // _index starts again at 0 for each invoice. Select(...).ToList() copies only the
                // references, so the assignments to C_ORDER change the caller's goods objects. In
                // an estate setup, orders [5, 0, null, 7] become [1, 0, 0, 2]. Without it they
                // become [1, 2, null, 3].
                int _index = 0;
                _lstGoods.Select(_good => _good).ToList().ForEach(p =>
                {
                    if (p.C_ORDER != null)
                    {
                        //Hàng hóa về Đại điện BB có cấp số thự tự
                        if (_objSettings._oSystemPara.IsEstate)
                        {
                            // In an estate setup, a line whose order is 0 keeps 0 and does not use
                            // up a number, so only lines with a non-zero order are numbered in
                            // sequence.
                            if (p.C_ORDER != 0)
                                p.C_ORDER = ++_index;
                        }
                        else
                            p.C_ORDER = ++_index;
                    }
                    else
                    {
                        //Hàng  nếu null mà là  ĐBB gàn số thự tự luôn bằng 0
                        if (_objSettings._oSystemPara.IsEstate)
                            p.C_ORDER = 0;
                    }
                });
                #endregion
                //Level 1.1.5
                foreach (GoodsRelateInvoiceModel _itemSP in _lstGoods)
                {

                    //Level 1.1.5.1
                    XmlElement _item_ = xmldoc.CreateElement("item", ns);
                    // Each goods line becomes one item element under items, in list order, and is
                    // appended before its fields are filled.
                    _item_.Prefix = prefix;
                    _items.AppendChild(_item_);

                    XmlElement _lineNumber = xmldoc.CreateElement("lineNumber", ns);
                    _lineNumber.Prefix = prefix;
                    // C_ORDER is a nullable value, and a null one gives an empty string from
                    // ToString, so such a line is written without a lineNumber.
                    _lineNumber.InnerText = _itemSP.C_ORDER.ToString();
                    if (vString._getValueToString(_lineNumber.InnerText).Length > 0) _item_.AppendChild(_lineNumber);


                    XmlElement _itemCode = xmldoc.CreateElement("itemCode", ns);
                    _itemCode.Prefix = prefix;
                    _itemCode.InnerText = _itemSP.C_GOODS_CODE;
                    if (vString._getValueToString(_itemCode.InnerText).Length > 0) _item_.AppendChild(_itemCode);

                    XmlElement _itemName = xmldoc.CreateElement("itemName", ns);
                    _itemName.Prefix = prefix;
                    _itemName.InnerText = _itemSP.C_GOODS_NAME;
                    if (vString._getValueToString(_itemName.InnerText).Length > 0) _item_.AppendChild(_itemName);

                    XmlElement _unitCode = xmldoc.CreateElement("unitCode", ns);
                    _unitCode.Prefix = prefix;
                    _unitCode.InnerText = _itemSP.C_CAL_UNIT_CODE;
                    if (vString._getValueToString(_unitCode.InnerText).Length > 0) _item_.AppendChild(_unitCode);

                    XmlElement _unitName = xmldoc.CreateElement("unitName", ns);
                    _unitName.Prefix = prefix;
                    _unitName.InnerText = _itemSP.C_CAL_UNIT;
                    if (vString._getValueToString(_unitName.InnerText).Length > 0) _item_.AppendChild(_unitName);

                    XmlElement _unitPrice = xmldoc.CreateElement("unitPrice", ns);
                    _unitPrice.Prefix = prefix;
                    // unitPrice computes its digit count again from the current invoice's
                    // C_STRUCTURE_DECIMAL and currency. Every other line amount uses the counts
                    // taken from the first invoice.
                    if (_Culture.Name == "vi-VN")
                        _unitPrice.InnerText = ConvertObject._convertDecimalToStringN("", NumberUtils._attemptConvertDecimal(_itemSP.C_PRICE), Publib._formatTypeMoney(_item.C_STRUCTURE_DECIMAL, "DON_GIA", _objSettings, _item.C_MONEY_TYPE)).Replace(",", "");
                    else
                        _unitPrice.InnerText = ConvertObject._convertDecimalDisplayInvoice("", NumberUtils._attemptConvertDecimal(_itemSP.C_PRICE), Publib._formatTypeMoney(_item.C_STRUCTURE_DECIMAL, "DON_GIA", _objSettings, _item.C_MONEY_TYPE)).Replace(",", "");
                    if (vString._getValueToString(_unitPrice.InnerText).Length > 0) _item_.AppendChild(_unitPrice);

                    XmlElement _quantity = xmldoc.CreateElement("quantity", ns);
                    _quantity.Prefix = prefix;
                    // The quantity uses the quantity digit count, the line amount below uses the
                    // money digit count, and the line VAT amount uses the tax-money digit count.
                    if (_Culture.Name == "vi-VN")
                        _quantity.InnerText = ConvertObject._convertDecimalToStringN("", NumberUtils._attemptConvertDecimal(_itemSP.C_NUMBER), _intQuantityDig).Replace(",", "");
                    else
                        _quantity.InnerText = ConvertObject._convertDecimalDisplayInvoice("", NumberUtils._attemptConvertDecimal(_itemSP.C_NUMBER), _intQuantityDig).Replace(",", "");
                    if (vString._getValueToString(_quantity.InnerText).Length > 0) _item_.AppendChild(_quantity);

                    XmlElement _itemTotalAmountWithoutVAT = xmldoc.CreateElement("itemTotalAmountWithoutVat", ns);
                    _itemTotalAmountWithoutVAT.Prefix = prefix;
                    if (_Culture.Name == "vi-VN")
                        _itemTotalAmountWithoutVAT.InnerText = ConvertObject._convertDecimalToStringN("", NumberUtils._attemptConvertDecimal(_itemSP.C_MONEY), _intMoneyDig).Replace(",", "");
                    else
                        _itemTotalAmountWithoutVAT.InnerText = ConvertObject._convertDecimalDisplayInvoice("", NumberUtils._attemptConvertDecimal(_itemSP.C_MONEY), _intMoneyDig).Replace(",", "");
                    if (vString._getValueToString(_itemTotalAmountWithoutVAT.InnerText).Length > 0) _item_.AppendChild(_itemTotalAmountWithoutVAT);

                    XmlElement _vatPercentage = xmldoc.CreateElement("vatPercentage", ns);
                    _vatPercentage.Prefix = prefix;
                    // A null rate is written as "-1". A rate accepted by Publib._IsDecimal goes
                    // through the culture-dependent formatter with the VAT digit count. Any other
                    // value is written as the int that NumberUtils._attemptConvertInt returns for
                    // it.
                    if (_itemSP.C_VAT == null)
                        _vatPercentage.InnerText = "-1";
                    else
                    {
                        if (Publib._IsDecimal(_itemSP.C_VAT))
                        {
                            if (_Culture.Name == "vi-VN")
                                _vatPercentage.InnerText = ConvertObject._convertDecimalToStringN("", NumberUtils._attemptConvertDecimal(_itemSP.C_VAT), _intVatDig).Replace(",", "");
                            else
                                _vatPercentage.InnerText = ConvertObject._convertDecimalDisplayInvoice("", NumberUtils._attemptConvertDecimal(_itemSP.C_VAT), _intVatDig).Replace(",", "");
                        }
                        else
                        {
                            _vatPercentage.InnerText = (NumberUtils._attemptConvertInt(_itemSP.C_VAT)).ToString();
                        }
                    }

                    if (vString._getValueToString(_vatPercentage.InnerText).Length > 0) _item_.AppendChild(_vatPercentage);

                    XmlElement _vatAmount = xmldoc.CreateElement("vatAmount", ns);
                    _vatAmount.Prefix = prefix;
                    // vatAmount is the line's C_TOTAL_VAT. adjustmentVatAmount below reuses the
                    // same value and format on adjusting invoices.
                    if (_Culture.Name == "vi-VN")
                        _vatAmount.InnerText = ConvertObject._convertDecimalToStringN("", NumberUtils._attemptConvertDecimal(_itemSP.C_TOTAL_VAT), _intVatMoneyDig).Replace(",", "");
                    else
                        _vatAmount.InnerText = ConvertObject._convertDecimalDisplayInvoice("", NumberUtils._attemptConvertDecimal(_itemSP.C_TOTAL_VAT), _intVatMoneyDig).Replace(",", "");
                    if (vString._getValueToString(_vatAmount.InnerText).Length > 0) _item_.AppendChild(_vatAmount);


                    XmlElement _promotion = xmldoc.CreateElement("promotion", ns);
                    _promotion.Prefix = prefix;
                    // promotion is always written as "0" on every line.
                    _promotion.InnerText = "0";
                    if (vString._getValueToString(_promotion.InnerText).Length > 0) _item_.AppendChild(_promotion);

                    XmlElement _adjustmentVatAmount = xmldoc.CreateElement("adjustmentVatAmount", ns);
                    _adjustmentVatAmount.Prefix = prefix;
                    // adjustmentVatAmount appears only on invoices whose status is
                    // "HD_DIEU_CHINH". For any other status the text is set to null, and the
                    // length check then keeps the element out.
                    if (_item.C_PROCESS_INVOICE_STATUS == "HD_DIEU_CHINH")
                    {
                        if (_Culture.Name == "vi-VN")
                            _adjustmentVatAmount.InnerText = ConvertObject._convertDecimalToStringN("", NumberUtils._attemptConvertDecimal(_itemSP.C_TOTAL_VAT), _intVatMoneyDig).Replace(",", "");
                        else
                            _adjustmentVatAmount.InnerText = ConvertObject._convertDecimalDisplayInvoice("", NumberUtils._attemptConvertDecimal(_itemSP.C_TOTAL_VAT), _intVatMoneyDig).Replace(",", "");
                    }
                    else
                        _adjustmentVatAmount.InnerText = null;
                    if (vString._getValueToString(_adjustmentVatAmount.InnerText).Length > 0) _item_.AppendChild(_adjustmentVatAmount);

                    XmlElement _isIncreaseItem = xmldoc.CreateElement("isIncreaseItem", ns);
                    // isIncreaseItem follows the invoice-level C_ADJUSTED_FORM: "DC_TANG" gives
                    // "true", "DC_GIAM" gives "false", and any other value, null included, leaves
                    // the element out. The flag is the same on every line of one invoice.
                    _isIncreaseItem.Prefix = prefix;
                    //ket lu7n
                    if (_item.C_ADJUSTED_FORM == "DC_TANG")
                        _isIncreaseItem.InnerText = "true";
                    else if (_item.C_ADJUSTED_FORM == "DC_GIAM")
                        _isIncreaseItem.InnerText = "false";
                    else
                        _isIncreaseItem.InnerText = null;

                    if (vString._getValueToString(_isIncreaseItem.InnerText).Length > 0) _item_.AppendChild(_isIncreaseItem);

                    XmlElement _poNo = xmldoc.CreateElement("poNo", ns);
                    _poNo.Prefix = prefix;
                    // poNo and itemNo are copied from the goods line and are left out when empty.
                    _poNo.InnerText = _itemSP.C_PO_NO;
                    if (vString._getValueToString(_poNo.InnerText).Length > 0) _item_.AppendChild(_poNo);

                    XmlElement _itemNo = xmldoc.CreateElement("itemNo", ns);
                    _itemNo.Prefix = prefix;
                    _itemNo.InnerText = _itemSP.C_ITEMS_NUMBER;
                    if (vString._getValueToString(_itemNo.InnerText).Length > 0) _item_.AppendChild(_itemNo);
                }

                // The whole invoiceTaxBreakdowns block is skipped only when C_ADJUSTED_FORM equals
                // "DC_KHONG_THAY_DOI_TIEN". Any other value, null included, produces it.
                if (_item.C_ADJUSTED_FORM != "DC_KHONG_THAY_DOI_TIEN")
                {
                    //Level 1.1.6
                    XmlElement _invoiceTaxBreakdowns = xmldoc.CreateElement("invoiceTaxBreakdowns", ns);
                    _invoiceTaxBreakdowns.Prefix = prefix;
                    // After this element is appended, the goods are grouped by C_VAT and the first
                    // line of each group stands for the rate. Groups keep the order in which each
                    // rate first appears, and a null rate forms its own group. Rates [10, 5, 10,
                    // null] give three breakdowns, in the order 10, 5, null.
                    _invData.AppendChild(_invoiceTaxBreakdowns);

                    //Group list  theo thuế xuất
                    //code group list theo vat xuất

                    //-------------code group theo hàm group by ------------------
                    List<GoodsRelateInvoiceModel> lst_group = _lstGoods.GroupBy(p => p.C_VAT).Select(g => g.First()).ToList();
                    //note code trả về kiểu dữ liệu list nhóm theo vat nên phải dùng foreach
                    //luu y khi group bằng hàm group by trả về kết quả nhóm nên chỉ thấy 1 phần tử trả về TỪ TỨ Nên phải dùng foreach
                    foreach (GoodsRelateInvoiceModel itemSP in lst_group)
                    {

                        //Level 1.1.6.1
                        XmlElement _invoiceTaxBreakdown = xmldoc.CreateElement("invoiceTaxBreakdown", ns);
                        // Each distinct rate gets one invoiceTaxBreakdown, appended before its
                        // children are filled.
                        _invoiceTaxBreakdown.Prefix = prefix;
                        _invoiceTaxBreakdowns.AppendChild(_invoiceTaxBreakdown);

                        XmlElement _vatPercentage = xmldoc.CreateElement("vatPercentage", ns);
                        _vatPercentage.Prefix = prefix;
                        // The rate text is produced by the same three-way rule as the line-level
                        // vatPercentage, so a breakdown and its lines show the same text.
                        if (itemSP.C_VAT == null)
                            _vatPercentage.InnerText = "-1";
                        else
                        {
                            if (Publib._IsDecimal(itemSP.C_VAT))
                            {
                                if (_Culture.Name == "vi-VN")
                                    _vatPercentage.InnerText = ConvertObject._convertDecimalToStringN("", NumberUtils._attemptConvertDecimal(itemSP.C_VAT), _intVatDig).Replace(",", "");
                                else
                                    _vatPercentage.InnerText = ConvertObject._convertDecimalDisplayInvoice("", NumberUtils._attemptConvertDecimal(itemSP.C_VAT), _intVatDig).Replace(",", "");
                            }
                            else
                            {
                                _vatPercentage.InnerText = (NumberUtils._attemptConvertInt(itemSP.C_VAT)).ToString();
                            }
                        }

                        if (vString._getValueToString(_vatPercentage.InnerText).Length > 0) _invoiceTaxBreakdown.AppendChild(_vatPercentage);

                        XmlElement _vatTaxableAmount = xmldoc.CreateElement("vatTaxableAmount", ns);
                        _vatTaxableAmount.Prefix = prefix;
                        // The taxable amount adds up C_MONEY over every line whose C_VAT equals
                        // this group's rate, then formats the sum with the price digit count. Two
                        // lines at rate 10 with amounts 100 and 50 give 150.
                        if (_Culture.Name == "vi-VN")
                            _vatTaxableAmount.InnerText = ConvertObject._convertDecimalToStringN("", NumberUtils._attemptConvertDecimal(_lstGoods.Where(p => p.C_VAT == itemSP.C_VAT).Sum(p => NumberUtils._attemptConvertDecimal(p.C_MONEY))), _intPriceDig).Replace(",", "");
                        else
                            _vatTaxableAmount.InnerText = ConvertObject._convertDecimalDisplayInvoice("", NumberUtils._attemptConvertDecimal(_lstGoods.Where(p => p.C_VAT == itemSP.C_VAT).Sum(p => NumberUtils._attemptConvertDecimal(p.C_MONEY))), _intPriceDig).Replace(",", "");

                        if (vString._getValueToString(_vatTaxableAmount.InnerText).Length > 0) _invoiceTaxBreakdown.AppendChild(_vatTaxableAmount);

                        XmlElement _vatTaxAmount = xmldoc.CreateElement("vatTaxAmount", ns);
                        _vatTaxAmount.Prefix = prefix;
                        // The tax amount adds up C_TOTAL_VAT over the same lines. Lines at rate 10
                        // with VAT 10 and 5 give 15, formatted with the tax-money digit count.
                        if (_Culture.Name == "vi-VN")
                            _vatTaxAmount.InnerText = ConvertObject._convertDecimalToStringN("", NumberUtils._attemptConvertDecimal(_lstGoods.Where(p => p.C_VAT == itemSP.C_VAT).Sum(p => p.C_TOTAL_VAT)), _intVatMoneyDig).Replace(",", "");
                        else
                            _vatTaxAmount.InnerText = ConvertObject._convertDecimalDisplayInvoice("", NumberUtils._attemptConvertDecimal(_lstGoods.Where(p => p.C_VAT == itemSP.C_VAT).Sum(p => p.C_TOTAL_VAT)), _intVatMoneyDig).Replace(",", "");

                        if (vString._getValueToString(_vatTaxAmount.InnerText).Length > 0) _invoiceTaxBreakdown.AppendChild(_vatTaxAmount);

                        //theo kỷ thuật chỉ truyền lên nên khi nó điều chỉnh tăng
                        //--------------------------------
                        XmlElement _isvatTaxableAmountPos = xmldoc.CreateElement("isVatTaxableAmountPos", ns);
                        // isVatTaxableAmountPos and isVatTaxAmountPos repeat the isIncreaseItem
                        // mapping from C_ADJUSTED_FORM, now at breakdown level: "DC_TANG" gives
                        // "true", "DC_GIAM" gives "false", and anything else leaves the flag out.
                        _isvatTaxableAmountPos.Prefix = prefix;
                        //ket lu7n
                        if (_item.C_ADJUSTED_FORM == "DC_TANG")
                            _isvatTaxableAmountPos.InnerText = "true";
                        else if (_item.C_ADJUSTED_FORM == "DC_GIAM")
                            _isvatTaxableAmountPos.InnerText = "false";
                        else
                            _isvatTaxableAmountPos.InnerText = null;

                        if (vString._getValueToString(_isvatTaxableAmountPos.InnerText).Length > 0) _invoiceTaxBreakdown.AppendChild(_isvatTaxableAmountPos);
                        //Level 1.1.6.1.4
                        XmlElement _isVatTaxAmountPos = xmldoc.CreateElement("isVatTaxAmountPos", ns);
                        _isVatTaxAmountPos.Prefix = prefix;
                        //ket lu7n
                        if (_item.C_ADJUSTED_FORM == "DC_TANG")
                            _isVatTaxAmountPos.InnerText = "true";
                        else if (_item.C_ADJUSTED_FORM == "DC_GIAM")
                            _isVatTaxAmountPos.InnerText = "false";
                        else
                            _isVatTaxAmountPos.InnerText = null;

                        if (vString._getValueToString(_isVatTaxAmountPos.InnerText).Length > 0) _invoiceTaxBreakdown.AppendChild(_isVatTaxAmountPos);
                        //Level 1.1.6.1.5
                        XmlElement _vatExemptionReason = xmldoc.CreateElement("vatExemptionReason", ns);
                        _vatExemptionReason.Prefix = prefix;
                        _vatExemptionReason.InnerText = null;//khi vat =-2 thì điền lý do
                        if (vString._getValueToString(_vatExemptionReason.InnerText).Length > 0) _invoiceTaxBreakdown.AppendChild(_vatExemptionReason);
                    }
                }

                //Level 1.1.6
                XmlElement _sumOfTotalLineAmountWithoutVAT = xmldoc.CreateElement("sumOfTotalLineAmountWithoutVAT", ns);
                _sumOfTotalLineAmountWithoutVAT.Prefix = prefix;
                // sumOfTotalLineAmountWithoutVAT and totalAmountWithoutVAT both take the stored
                // invoice C_TOTAL, not a sum over the lines, so the two elements always carry the
                // same text.
                if (_Culture.Name == "vi-VN")
                    _sumOfTotalLineAmountWithoutVAT.InnerText = ConvertObject._convertDecimalToStringN("", NumberUtils._attemptConvertDecimal(_item.C_TOTAL), _intTotalMoneyDig).Replace(",", "");
                else
                    _sumOfTotalLineAmountWithoutVAT.InnerText = ConvertObject._convertDecimalDisplayInvoice("", NumberUtils._attemptConvertDecimal(_item.C_TOTAL), _intTotalMoneyDig).Replace(",", "");

                if (vString._getValueToString(_sumOfTotalLineAmountWithoutVAT.InnerText).Length > 0) _invData.AppendChild(_sumOfTotalLineAmountWithoutVAT);

                XmlElement _totalAmountWithoutVAT = xmldoc.CreateElement("totalAmountWithoutVAT", ns);
                _totalAmountWithoutVAT.Prefix = prefix;
                if (_Culture.Name == "vi-VN")
                    _totalAmountWithoutVAT.InnerText = ConvertObject._convertDecimalToStringN("", NumberUtils._attemptConvertDecimal(_item.C_TOTAL), _intTotalMoneyDig).Replace(",", "");
                else
                    _totalAmountWithoutVAT.InnerText = ConvertObject._convertDecimalDisplayInvoice("", NumberUtils._attemptConvertDecimal(_item.C_TOTAL), _intTotalMoneyDig).Replace(",", "");
                if (vString._getValueToString(_totalAmountWithoutVAT.InnerText).Length > 0) _invData.AppendChild(_totalAmountWithoutVAT);

                XmlElement _totalVATAmount = xmldoc.CreateElement("totalVATAmount", ns);
                _totalVATAmount.Prefix = prefix;
                // totalVATAmount is the invoice's stored C_TOTAL_VAT with the tax-money digit
                // count, independent of the per-rate sums above.
                if (_Culture.Name == "vi-VN")
                    _totalVATAmount.InnerText = ConvertObject._convertDecimalToStringN("", NumberUtils._attemptConvertDecimal(_item.C_TOTAL_VAT), _intVatMoneyDig).Replace(",", "");
                else
                    _totalVATAmount.InnerText = ConvertObject._convertDecimalDisplayInvoice("", NumberUtils._attemptConvertDecimal(_item.C_TOTAL_VAT), _intVatMoneyDig).Replace(",", "");
                if (vString._getValueToString(_totalVATAmount.InnerText).Length > 0) _invData.AppendChild(_totalVATAmount);

                XmlElement _totalAmountWithVAT = xmldoc.CreateElement("totalAmountWithVAT", ns);
                _totalAmountWithVAT.Prefix = prefix;
                // totalAmountWithVAT is the stored C_TOTAL_PAYMENT, the same value as
                // paymentAmount.
                if (_Culture.Name == "vi-VN")
                    _totalAmountWithVAT.InnerText = ConvertObject._convertDecimalToStringN("", NumberUtils._attemptConvertDecimal(_item.C_TOTAL_PAYMENT), _intTotalMoneyDig).Replace(",", "");
                else
                    _totalAmountWithVAT.InnerText = ConvertObject._convertDecimalDisplayInvoice("", NumberUtils._attemptConvertDecimal(_item.C_TOTAL_PAYMENT), _intTotalMoneyDig).Replace(",", "");
                if (vString._getValueToString(_totalAmountWithVAT.InnerText).Length > 0) _invData.AppendChild(_totalAmountWithVAT);

                XmlElement _totalAmountWithVATFrn = xmldoc.CreateElement("totalAmountWithVATFrn", ns);
                _totalAmountWithVATFrn.Prefix = prefix;
                // For any currency other than exactly "VND", C_TOTAL_FOREIGN_CURRENCY and
                // C_TOTAL_VAT are parsed separately and added before formatting, so 1000 and 100
                // give 1100. For "VND" the text is "0", which is non-empty, so the element is
                // always appended.
                if (_item.C_MONEY_TYPE != "VND")
                {
                    if (_Culture.Name == "vi-VN")
                        _totalAmountWithVATFrn.InnerText = ConvertObject._convertDecimalToStringN("", NumberUtils._attemptConvertDecimal(_item.C_TOTAL_FOREIGN_CURRENCY) + NumberUtils._attemptConvertDecimal(_item.C_TOTAL_VAT), _intTotalMoneyDig).Replace(",", "");
                    else
                        _totalAmountWithVATFrn.InnerText = ConvertObject._convertDecimalDisplayInvoice("", NumberUtils._attemptConvertDecimal(_item.C_TOTAL_FOREIGN_CURRENCY) + NumberUtils._attemptConvertDecimal(_item.C_TOTAL_VAT), _intTotalMoneyDig).Replace(",", "");
                }
                else
                    _totalAmountWithVATFrn.InnerText = "0";
                if (vString._getValueToString(_totalAmountWithVATFrn.InnerText).Length > 0) _invData.AppendChild(_totalAmountWithVATFrn);

                XmlElement _totalAmountWithVATInWords = xmldoc.CreateElement("totalAmountWithVATInWords", ns);
                _totalAmountWithVATInWords.Prefix = prefix;
                // The amount in words is copied as stored and is not derived from the formatted
                // totals.
                _totalAmountWithVATInWords.InnerText = _item.C_TOTAL_PAYMENT_WORD;
                if (vString._getValueToString(_totalAmountWithVATInWords.InnerText).Length > 0) _invData.AppendChild(_totalAmountWithVATInWords);

                //Level 2.1.9
                XmlElement _isTotalAmountPos = xmldoc.CreateElement("isTotalAmountPos", ns);
                // The three total-level flags below use the same C_ADJUSTED_FORM mapping, so all
                // three are written together or left out together.
                _isTotalAmountPos.Prefix = prefix;
                //ket lu7n
                if (_item.C_ADJUSTED_FORM == "DC_TANG")
                    _isTotalAmountPos.InnerText = "true";
                else if (_item.C_ADJUSTED_FORM == "DC_GIAM")
                    _isTotalAmountPos.InnerText = "false";
                else
                    _isTotalAmountPos.InnerText = null;

                if (vString._getValueToString(_isTotalAmountPos.InnerText).Length > 0) _invData.AppendChild(_isTotalAmountPos);

                XmlElement _isTotalVATAmountPos = xmldoc.CreateElement("isTotalVATAmountPos", ns);
                _isTotalVATAmountPos.Prefix = prefix;
                //ket lu7n
                if (_item.C_ADJUSTED_FORM == "DC_TANG")
                    _isTotalVATAmountPos.InnerText = "true";
                else if (_item.C_ADJUSTED_FORM == "DC_GIAM")
                    _isTotalVATAmountPos.InnerText = "false";
                else
                    _isTotalVATAmountPos.InnerText = null;

                if (vString._getValueToString(_isTotalVATAmountPos.InnerText).Length > 0) _invData.AppendChild(_isTotalVATAmountPos);

                XmlElement _isTotalAmtWithoutVatPos = xmldoc.CreateElement("isTotalAmtWithoutVatPos", ns);
                _isTotalAmtWithoutVatPos.Prefix = prefix;
                //ket lu7n
                if (_item.C_ADJUSTED_FORM == "DC_TANG")
                    _isTotalAmtWithoutVatPos.InnerText = "true";
                else if (_item.C_ADJUSTED_FORM == "DC_GIAM")
                    _isTotalAmtWithoutVatPos.InnerText = "false";
                else
                    _isTotalAmtWithoutVatPos.InnerText = null;

                if (vString._getValueToString(_isTotalAmtWithoutVatPos.InnerText).Length > 0) _invData.AppendChild(_isTotalAmtWithoutVatPos);

                // discountAmount is C_TOTAL_DISCOUNT formatted with the discount digit count.
                XmlElement _discountAmount = xmldoc.CreateElement("discountAmount", ns);
                _discountAmount.Prefix = prefix;
                if (_Culture.Name == "vi-VN")
                    _discountAmount.InnerText = ConvertObject._convertDecimalToStringN("", NumberUtils._attemptConvertDecimal(_item.C_TOTAL_DISCOUNT), _intDiscountDig).Replace(",", "");
                else
                    _discountAmount.InnerText = ConvertObject._convertDecimalDisplayInvoice("", NumberUtils._attemptConvertDecimal(_item.C_TOTAL_DISCOUNT), _intDiscountDig).Replace(",", "");
                if (vString._getValueToString(_discountAmount.InnerText).Length > 0) _invData.AppendChild(_discountAmount);

                XmlElement _isDiscountAmtPos = xmldoc.CreateElement("isDiscountAmtPos", ns);
                _isDiscountAmtPos.Prefix = prefix;
                // isDiscountAmtPos follows the same "DC_TANG" and "DC_GIAM" mapping as the other
                // flags.
                if (_item.C_ADJUSTED_FORM == "DC_TANG")
                    _isDiscountAmtPos.InnerText = "true";
                else if (_item.C_ADJUSTED_FORM == "DC_GIAM")
                    _isDiscountAmtPos.InnerText = "false";
                else
                    _isDiscountAmtPos.InnerText = null;

                if (vString._getValueToString(_isDiscountAmtPos.InnerText).Length > 0) _invData.AppendChild(_isDiscountAmtPos);
                //Level 1.2
                XmlElement _controlData = xmldoc.CreateElement("controlData", ns);
                // controlData is a sibling of invoiceData inside invoice. It and its three
                // children are appended without the length check, so they appear even when empty.
                _controlData.Prefix = prefix;
                _inv.AppendChild(_controlData);

                XmlElement _qrCodeData = xmldoc.CreateElement("qrCodeData", ns);
                _qrCodeData.Prefix = prefix;
                // qrCodeData holds the invoice's QRCode text as stored; nothing in this method
                // produces it.
                _qrCodeData.InnerText = _item.QRCode;
                _controlData.AppendChild(_qrCodeData);

                XmlElement _systemCode = xmldoc.CreateElement("systemCode", ns);
                _systemCode.Prefix = prefix;
                // systemCode is always written with the same fixed text for every invoice.
                _systemCode.InnerText = "LHD_IXVILIA";
                _controlData.AppendChild(_systemCode);

                XmlElement _taxOfficeCode = xmldoc.CreateElement("taxOfficeCode", ns);
                _taxOfficeCode.Prefix = prefix;
                // taxOfficeCode comes from the unit model, so it is the same for every invoice in
                // the batch.
                _taxOfficeCode.InnerText = _objUnitModel.C_TAX_AUTHORITIES_CODE;
                _controlData.AppendChild(_taxOfficeCode);
            }

            // The finished document holds every invoice of the batch under one transaction.
            // Nothing here saves or sends it; that is left to the caller.
            return xmldoc;
        }
    }
}
