/*
 * Builds, in memory, the XML batch for a list of invoices. The root is a transaction element
 * holding a resend flag and one invoice element per InvoiceModel. Each invoice has an invoiceData
 * section (form and currency header, seller details from the unit model, buyer details from the
 * invoice, one payment, delivery data for two invoice types, numbered goods lines, a VAT breakdown
 * per rate, totals and adjustment direction flags) followed by a controlData section. Every
 * element lives in one namespace under the inv prefix, and most fields are appended only when
 * their text is non-empty, so blank values produce no tag at all. Numbers get a decimal count from
 * Publib._formatTypeMoney, go through one of two ConvertObject formatters chosen by whether the
 * thread culture is vi-VN, and then have their commas stripped.
 */
using DevExpress.Utils;
using DevExpress.XtraEditors;
using DevExpress.XtraGrid;
using DevExpress.XtraGrid.Columns;
using DevExpress.XtraGrid.Repository;
using IXVILIA.LIB.Database.MySql;
using IXVILIA.LIB.Library;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows.Forms;
using System.Xml;
using System.Xml.Serialization;

namespace IXVILIA.LIB.Model
{
    public partial class InvoiceModel : mysql_t_ihd_invoice, ICloneable
    {
        /// <summary>
        /// Returns a new XmlDocument; nothing in this method signs, saves or sends it. _lst must
        /// hold at least one invoice, because its first entry supplies the decimal structure and
        /// currency for most numbers of every invoice in the batch. _oFormTypeModel and
        /// _objUnitModel are read without null checks for invoiceName, the delivery test and every
        /// seller and control field, so both must be supplied. _objHDGoc may be null, in which case
        /// no originalInvoiceId is written. _lstSanpham is written in full under every invoice, and
        /// this call rewrites its items' C_ORDER values.
        /// </summary>
        public static XmlDocument _createInvoiceXml1(Library.objSettings _objSettings, List<InvoiceModel> _lst, InvoiceModel _objHDGoc, List<GoodsRelateInvoiceModel> _lstSanpham, UnitModel _objUnitModel, FormTypeModel _oFormTypeModel)
        {
            // Every element below is created with xmlns and then given this prefix, so the
            // serialized tags read inv:name. The ds namespace is only declared, on the root and on
            // each invoice; no element created in this method is placed in it.
            string prefix = "inv";
            string xmlns = "http://laphoadon.gdt.gov.vn/2014/09/invoicexml/v1";
            string xmlnsDs = "http://www.w3.org/2000/09/xmldsig#";

            // ClearCachedData refreshes the culture information cached from the system's regional
            // settings before the culture is captured. From here on ss is used only for its Name,
            // which picks between the two number formatters for every numeric field.
            System.Threading.Thread.CurrentThread.CurrentCulture.ClearCachedData();
            System.Globalization.CultureInfo ss = System.Threading.Thread.CurrentThread.CurrentCulture;

            // One decimal count per key, all resolved from the first invoice's C_STRUCTURE_DECIMAL
            // and C_MONEY_TYPE and reused for every invoice in the loop. Usage below: _amountSL
            // for quantities, _amountThanhTien for line amounts, _amountTienChietKhau for the
            // discount, _amountVat for VAT rates, _amountTienThue for tax amounts, _amountTongTien
            // for payment and invoice totals, and _amountDonGia only for the breakdown taxable
            // amount. An empty _lst fails here with ArgumentOutOfRangeException before any XML is
            // built.
            int _amountSL = Publib._formatTypeMoney(vString._getValueToString(_lst[0].C_STRUCTURE_DECIMAL), "SO_LUONG", _objSettings, _lst[0].C_MONEY_TYPE);
            int _amountDonGia = Publib._formatTypeMoney(vString._getValueToString(_lst[0].C_STRUCTURE_DECIMAL), "DON_GIA", _objSettings, _lst[0].C_MONEY_TYPE);
            int _amountThanhTien = Publib._formatTypeMoney(vString._getValueToString(_lst[0].C_STRUCTURE_DECIMAL), "THANH_TIEN", _objSettings, _lst[0].C_MONEY_TYPE);
            int _amountTienChietKhau = Publib._formatTypeMoney(vString._getValueToString(_lst[0].C_STRUCTURE_DECIMAL), "TIEN_CHIETKHAU", _objSettings, _lst[0].C_MONEY_TYPE);
            int _amountVat = Publib._formatTypeMoney(vString._getValueToString(_lst[0].C_STRUCTURE_DECIMAL), "VAT", _objSettings, _lst[0].C_MONEY_TYPE);
            int _amountTienThue = Publib._formatTypeMoney(vString._getValueToString(_lst[0].C_STRUCTURE_DECIMAL), "TIEN_THUE", _objSettings, _lst[0].C_MONEY_TYPE);
            int _amountTongTien = Publib._formatTypeMoney(vString._getValueToString(_lst[0].C_STRUCTURE_DECIMAL), "TONG_TIEN", _objSettings, _lst[0].C_MONEY_TYPE);

            // The declaration is appended before the root so it comes first in the serialized
            // output; transactionRoot is the document's only root element.
            XmlDocument xmlDoc = new XmlDocument();
            XmlNode docNode = xmlDoc.CreateXmlDeclaration("1.0", "UTF-8", null);
            xmlDoc.AppendChild(docNode);

            // The root is created in the invoice namespace and its prefix set afterwards. The
            // explicit xmlns:ds and xmlns:inv attributes place both namespace declarations on the
            // root tag itself.
            XmlElement transactionRoot = xmlDoc.CreateElement("transaction", xmlns);
            transactionRoot.Prefix = prefix;
            transactionRoot.SetAttribute("xmlns:ds", xmlnsDs);
            transactionRoot.SetAttribute("xmlns:inv", xmlns);
            xmlDoc.AppendChild(transactionRoot);

            #region ====== resend ======

            // resend is always written as 0; no argument of this method changes it, and it is
            // appended without the non-empty check.
            XmlElement resendNode = xmlDoc.CreateElement("resend", xmlns);
            resendNode.Prefix = prefix;

            resendNode.InnerText = "0";
            transactionRoot.AppendChild(resendNode);

            #endregion

            #region ====== invoice ======
            // The invoices container is appended once; every invoice built in the loop below
            // becomes one of its children, in the order of _lst.
            XmlElement invoicesNode = xmlDoc.CreateElement("invoices", xmlns);
            invoicesNode.Prefix = prefix;
            transactionRoot.AppendChild(invoicesNode);

            // Each pass builds one complete invoice element from item. Seller data, form type data
            // and the goods list are the same objects on every pass, so within one batch the
            // invoices differ only in the fields read from item, including totals, flags and the
            // buyer.
            foreach (InvoiceModel item in _lst)
            {
                // The namespace declarations are repeated here, so each serialized invoice tag
                // carries both declarations in addition to those on the root.
                XmlElement invoiceNode = xmlDoc.CreateElement("invoice", xmlns);
                invoiceNode.Prefix = prefix;
                invoiceNode.SetAttribute("xmlns:ds", xmlnsDs);
                invoiceNode.SetAttribute("xmlns:inv", xmlns);
                invoicesNode.AppendChild(invoiceNode);

                #region ====== invoiceData ======
                // invoiceData receives every header, party, payment, delivery, line and total
                // element below, in the order they are appended; controlData is added later as its
                // sibling.
                XmlElement invoiceDataNode = xmlDoc.CreateElement("invoiceData", xmlns);
                invoiceDataNode.Prefix = prefix;
                invoiceDataNode.SetAttribute("id", "data");
                invoiceNode.AppendChild(invoiceDataNode);

                // This is the pattern for almost every field: create the element, set its text,
                // then append it only when vString._getValueToString of that text has a non-zero
                // length. An empty or missing value therefore produces no element at all, rather
                // than an empty tag.
                XmlElement sellerAppRecordIdNode = xmlDoc.CreateElement("sellerAppRecordId", xmlns);
                sellerAppRecordIdNode.Prefix = prefix;

                if (vString._getValueToString(sellerAppRecordIdNode.InnerText).Length > 0)
                    invoiceDataNode.AppendChild(sellerAppRecordIdNode);

                XmlElement invoiceAppRecordIdNode = xmlDoc.CreateElement("invoiceAppRecordId", xmlns);
                invoiceAppRecordIdNode.Prefix = prefix;

                if (vString._getValueToString(invoiceAppRecordIdNode.InnerText).Length > 0)
                    invoiceDataNode.AppendChild(invoiceAppRecordIdNode);

                XmlElement invoiceTypeNode = xmlDoc.CreateElement("invoiceType", xmlns);
                invoiceTypeNode.Prefix = prefix;

                // The form type's C_INVOICE_TYPE wins; the invoice's own value is used only when
                // _oFormTypeModel is null. templateCode and invoiceSeries below follow the same
                // rule with C_NUMBER_FORM and C_SYMBOL.
                invoiceTypeNode.InnerText = _oFormTypeModel != null ? vString._getValueToString(_oFormTypeModel.C_INVOICE_TYPE) : vString._getValueToString(item.C_INVOICE_TYPE);

                if (vString._getValueToString(invoiceTypeNode.InnerText).Length > 0)
                    invoiceDataNode.AppendChild(invoiceTypeNode);

                XmlElement templateCodeNode = xmlDoc.CreateElement("templateCode", xmlns);
                templateCodeNode.Prefix = prefix;

                templateCodeNode.InnerText = _oFormTypeModel != null ? vString._getValueToString(_oFormTypeModel.C_NUMBER_FORM) : vString._getValueToString(item.C_NUMBER_FORM);

                if (vString._getValueToString(templateCodeNode.InnerText).Length > 0)
                    invoiceDataNode.AppendChild(templateCodeNode);

                XmlElement invoiceSeriesNode = xmlDoc.CreateElement("invoiceSeries", xmlns);
                invoiceSeriesNode.Prefix = prefix;

                invoiceSeriesNode.InnerText = _oFormTypeModel != null ? vString._getValueToString(_oFormTypeModel.C_SYMBOL) : vString._getValueToString(item.C_SYMBOL);

                if (vString._getValueToString(invoiceSeriesNode.InnerText).Length > 0)
                    invoiceDataNode.AppendChild(invoiceSeriesNode);

                XmlElement invoiceNameNode = xmlDoc.CreateElement("invoiceName", xmlns);
                invoiceNameNode.Prefix = prefix;


                // Unlike the three fields above, invoiceName has no fallback to the invoice and
                // always comes from the form type's InvoiceTypeName.
                invoiceNameNode.InnerText = _oFormTypeModel.InvoiceTypeName;

                if (vString._getValueToString(invoiceNameNode.InnerText).Length > 0)
                    invoiceDataNode.AppendChild(invoiceNameNode);

                XmlElement contractNumberNode = xmlDoc.CreateElement("contractNumber", xmlns);
                contractNumberNode.Prefix = prefix;

                if (vString._getValueToString(contractNumberNode.InnerText).Length > 0)
                    invoiceDataNode.AppendChild(contractNumberNode);

                XmlElement contractDateNode = xmlDoc.CreateElement("contractDate", xmlns);
                contractDateNode.Prefix = prefix;

                if (vString._getValueToString(contractDateNode.InnerText).Length > 0)
                    invoiceDataNode.AppendChild(contractDateNode);

                XmlElement currencyCodeNode = xmlDoc.CreateElement("currencyCode", xmlns);
                currencyCodeNode.Prefix = prefix;

                // currencyCode is the raw C_MONEY_TYPE of this invoice. The same field fed the
                // decimal counts above, and near the end it decides whether a foreign-currency
                // total is computed.
                currencyCodeNode.InnerText = item.C_MONEY_TYPE;

                if (vString._getValueToString(currencyCodeNode.InnerText).Length > 0)
                    invoiceDataNode.AppendChild(currencyCodeNode);

                XmlElement exchangeRateNode = xmlDoc.CreateElement("exchangeRate", xmlns);
                exchangeRateNode.Prefix = prefix;

                // A rate stored as exactly the string 0 is written as 1. Any other text, such as
                // 0.00, goes to a formatter with the system-wide AfterDecimalNumber instead of a
                // count from Publib._formatTypeMoney.
                if (item.C_EXCHANG_RATE == "0")
                    exchangeRateNode.InnerText = "1";
                else
                {
                    // The vi-VN branch uses _convertDecimalToStringN and every other culture uses
                    // _convertDecimalDisplayInvoice; after either call every comma is removed from
                    // the text. This two-branch shape recurs for every number in the method, each
                    // time with that field's decimal count.
                    if (ss.Name == "vi-VN")
                        exchangeRateNode.InnerText = ConvertObject._convertDecimalToStringN("", NumberUtils._attemptConvertDecimal(item.C_EXCHANG_RATE), _objSettings._oSystemPara.AfterDecimalNumber).Replace(",", "");
                    else
                        exchangeRateNode.InnerText = ConvertObject._convertDecimalDisplayInvoice("", NumberUtils._attemptConvertDecimal(item.C_EXCHANG_RATE), _objSettings._oSystemPara.AfterDecimalNumber).Replace(",", "");
                }


                if (vString._getValueToString(exchangeRateNode.InnerText).Length > 0)
                    invoiceDataNode.AppendChild(exchangeRateNode);

                XmlElement invoiceNoteNode = xmlDoc.CreateElement("invoiceNote", xmlns);
                invoiceNoteNode.Prefix = prefix;

                // The invoice note is copied as stored, with no formatting or trimming here.
                invoiceNoteNode.InnerText = item.C_NOTE_ON_INVOICE;

                if (vString._getValueToString(invoiceNoteNode.InnerText).Length > 0)
                    invoiceDataNode.AppendChild(invoiceNoteNode);

                XmlElement adjustmentTypeNode = xmlDoc.CreateElement("adjustmentType", xmlns);
                adjustmentTypeNode.Prefix = prefix;

                // adjustmentType is copied unchanged from the invoice; it does not affect any
                // other element in this method, because the adjustment flags read C_ADJUSTED_FORM
                // instead.
                adjustmentTypeNode.InnerText = item.adjustment_type;

                if (vString._getValueToString(adjustmentTypeNode.InnerText).Length > 0)
                    invoiceDataNode.AppendChild(adjustmentTypeNode);

                XmlElement originalInvoiceIdNode = xmlDoc.CreateElement("originalInvoiceId", xmlns);
                originalInvoiceIdNode.Prefix = prefix;

                // originalInvoiceId is filled for any status other than HD_GOC, including no
                // status at all, but only when an original invoice object was passed; its
                // C_CERTIFIED_ID becomes the text. For HD_GOC, or with a null _objHDGoc, the
                // element is left out.
                if (item.C_PROCESS_INVOICE_STATUS != "HD_GOC")
                {
                    if (_objHDGoc != null)
                        originalInvoiceIdNode.InnerText = vString._getValueToString(_objHDGoc.C_CERTIFIED_ID);
                }

                if (vString._getValueToString(originalInvoiceIdNode.InnerText).Length > 0)
                    invoiceDataNode.AppendChild(originalInvoiceIdNode);

                XmlElement additionalReferenceDescNode = xmlDoc.CreateElement("additionalReferenceDesc", xmlns);
                additionalReferenceDescNode.Prefix = prefix;

                // The reference description and date below are independent: either can be written
                // without the other.
                additionalReferenceDescNode.InnerText = item.C_ADDITIONAL_REFERENCE_DESC;

                if (vString._getValueToString(additionalReferenceDescNode.InnerText).Length > 0)
                    invoiceDataNode.AppendChild(additionalReferenceDescNode);

                XmlElement additionalReferenceDateNode = xmlDoc.CreateElement("additionalReferenceDate", xmlns);
                additionalReferenceDateNode.Prefix = prefix;

                // Dates in this method are always written with the yyyy-MM-dd pattern. A missing
                // date leaves the element without text, so it is dropped.
                if (item.C_ADDITIONAL_REFERENCE_DATE.HasValue)
                    additionalReferenceDateNode.InnerText = item.C_ADDITIONAL_REFERENCE_DATE.Value.ToString("yyyy-MM-dd");

                if (vString._getValueToString(additionalReferenceDateNode.InnerText).Length > 0)
                    invoiceDataNode.AppendChild(additionalReferenceDateNode);
                #endregion

                XmlElement sellerLegalNameNode = xmlDoc.CreateElement("sellerLegalName", xmlns);
                sellerLegalNameNode.Prefix = prefix;

                // All seller fields come from _objUnitModel, so every invoice in one batch names
                // the same seller.
                sellerLegalNameNode.InnerText = _objUnitModel.C_NAME;

                if (vString._getValueToString(sellerLegalNameNode.InnerText).Length > 0)
                    invoiceDataNode.AppendChild(sellerLegalNameNode);


                XmlElement sellerTaxCodeNode = xmlDoc.CreateElement("sellerTaxCode", xmlns);
                sellerTaxCodeNode.Prefix = prefix;

                // The seller tax code is copied as stored; no format check is made here.
                sellerTaxCodeNode.InnerText = _objUnitModel.C_TAX_CODE;

                if (vString._getValueToString(sellerTaxCodeNode.InnerText).Length > 0)
                    invoiceDataNode.AppendChild(sellerTaxCodeNode);

                XmlElement sellerAddressLineNode = xmlDoc.CreateElement("sellerAddressLine", xmlns);
                sellerAddressLineNode.Prefix = prefix;

                // The main address is written when it is non-empty; otherwise C_TRANSITION_ADRESS
                // is used, and if both are empty the element is dropped.
                sellerAddressLineNode.InnerText = vString._getValueToString(_objUnitModel.C_ADRESS) == "" ? vString._getValueToString(_objUnitModel.C_TRANSITION_ADRESS) : vString._getValueToString(_objUnitModel.C_ADRESS);

                if (vString._getValueToString(sellerAddressLineNode.InnerText).Length > 0)
                    invoiceDataNode.AppendChild(sellerAddressLineNode);

                XmlElement sellerPostalCodeNode = xmlDoc.CreateElement("sellerPostalCode", xmlns);
                sellerPostalCodeNode.Prefix = prefix;

                if (vString._getValueToString(sellerPostalCodeNode.InnerText).Length > 0)
                    invoiceDataNode.AppendChild(sellerPostalCodeNode);

                XmlElement sellerDistrictNameNode = xmlDoc.CreateElement("sellerDistrictName", xmlns);
                sellerDistrictNameNode.Prefix = prefix;

                if (vString._getValueToString(sellerDistrictNameNode.InnerText).Length > 0)
                    invoiceDataNode.AppendChild(sellerDistrictNameNode);

                XmlElement sellerCityNameNode = xmlDoc.CreateElement("sellerCityName", xmlns);
                sellerCityNameNode.Prefix = prefix;

                if (vString._getValueToString(sellerCityNameNode.InnerText).Length > 0)
                    invoiceDataNode.AppendChild(sellerCityNameNode);

                XmlElement sellerCountryCodeNode = xmlDoc.CreateElement("sellerCountryCode", xmlns);
                sellerCountryCodeNode.Prefix = prefix;

                // The seller country code is fixed at VN for every invoice, whatever the unit
                // model holds.
                sellerCountryCodeNode.InnerText = "VN";

                if (vString._getValueToString(sellerCountryCodeNode.InnerText).Length > 0)
                    invoiceDataNode.AppendChild(sellerCountryCodeNode);

                XmlElement sellerPhoneNumberNode = xmlDoc.CreateElement("sellerPhoneNumber", xmlns);
                sellerPhoneNumberNode.Prefix = prefix;

                // Seller phone, fax and email are copied directly from the unit model and are each
                // omitted when empty.
                sellerPhoneNumberNode.InnerText = _objUnitModel.C_MOBILE;

                if (vString._getValueToString(sellerPhoneNumberNode.InnerText).Length > 0)
                    invoiceDataNode.AppendChild(sellerPhoneNumberNode);

                XmlElement sellerFaxNumberNode = xmlDoc.CreateElement("sellerFaxNumber", xmlns);
                sellerFaxNumberNode.Prefix = prefix;

                sellerFaxNumberNode.InnerText = _objUnitModel.C_FAX;


                if (vString._getValueToString(sellerFaxNumberNode.InnerText).Length > 0)
                    invoiceDataNode.AppendChild(sellerFaxNumberNode);

                XmlElement sellerEmailNode = xmlDoc.CreateElement("sellerEmail", xmlns);
                sellerEmailNode.Prefix = prefix;

                sellerEmailNode.InnerText = _objUnitModel.C_EMAIL;

                if (vString._getValueToString(sellerEmailNode.InnerText).Length > 0)
                    invoiceDataNode.AppendChild(sellerEmailNode);

                XmlElement sellerBankNameNode = xmlDoc.CreateElement("sellerBankName", xmlns);
                sellerBankNameNode.Prefix = prefix;

                // The seller bank name and account come from the unit model's C_BANK_NAME and
                // C_ACCOUNT_BANK.
                sellerBankNameNode.InnerText = _objUnitModel.C_BANK_NAME;

                if (vString._getValueToString(sellerBankNameNode.InnerText).Length > 0)
                    invoiceDataNode.AppendChild(sellerBankNameNode);

                XmlElement sellerBankAccountNode = xmlDoc.CreateElement("sellerBankAccount", xmlns);
                sellerBankAccountNode.Prefix = prefix;

                sellerBankAccountNode.InnerText = _objUnitModel.C_ACCOUNT_BANK;

                if (vString._getValueToString(sellerBankAccountNode.InnerText).Length > 0)
                    invoiceDataNode.AppendChild(sellerBankAccountNode);

                XmlElement sellerContactPersonNameNode = xmlDoc.CreateElement("sellerContactPersonName", xmlns);
                sellerContactPersonNameNode.Prefix = prefix;

                // The contact person's name fills this element and is written again as
                // sellerSubmittedPersonName below.
                sellerContactPersonNameNode.InnerText = _objUnitModel.C_CONTACT_NAME;

                if (vString._getValueToString(sellerContactPersonNameNode.InnerText).Length > 0)
                    invoiceDataNode.AppendChild(sellerContactPersonNameNode);

                XmlElement sellerSignedPersonNameNode = xmlDoc.CreateElement("sellerSignedPersonName", xmlns);
                sellerSignedPersonNameNode.Prefix = prefix;

                // The signing person's name comes from C_REPLICENTATIVE, a separate field from the
                // contact name.
                sellerSignedPersonNameNode.InnerText = _objUnitModel.C_REPLICENTATIVE;

                if (vString._getValueToString(sellerSignedPersonNameNode.InnerText).Length > 0)
                    invoiceDataNode.AppendChild(sellerSignedPersonNameNode);

                XmlElement sellerSubmittedPersonNameNode = xmlDoc.CreateElement("sellerSubmittedPersonName", xmlns);
                sellerSubmittedPersonNameNode.Prefix = prefix;

                // sellerSubmittedPersonName repeats C_CONTACT_NAME, so it always matches
                // sellerContactPersonName.
                sellerSubmittedPersonNameNode.InnerText = _objUnitModel.C_CONTACT_NAME;

                if (vString._getValueToString(sellerSubmittedPersonNameNode.InnerText).Length > 0)
                    invoiceDataNode.AppendChild(sellerSubmittedPersonNameNode);

                XmlElement buyerDisplayNameNode = xmlDoc.CreateElement("buyerDisplayName", xmlns);
                buyerDisplayNameNode.Prefix = prefix;

                // Buyer fields come from the invoice itself: the display name is C_CONTACT_NAME
                // and the legal name is C_CUSTOMER_NAME.
                buyerDisplayNameNode.InnerText = item.C_CONTACT_NAME;

                if (vString._getValueToString(buyerDisplayNameNode.InnerText).Length > 0)
                    invoiceDataNode.AppendChild(buyerDisplayNameNode);

                XmlElement buyerLegalNameNode = xmlDoc.CreateElement("buyerLegalName", xmlns);
                buyerLegalNameNode.Prefix = prefix;

                buyerLegalNameNode.InnerText = item.C_CUSTOMER_NAME;

                if (vString._getValueToString(buyerLegalNameNode.InnerText).Length > 0)
                    invoiceDataNode.AppendChild(buyerLegalNameNode);

                XmlElement buyerTaxCodeNode = xmlDoc.CreateElement("buyerTaxCode", xmlns);
                buyerTaxCodeNode.Prefix = prefix;

                // The buyer tax code is the invoice's C_TAX_CODE; a buyer without one simply gets
                // no buyerTaxCode element.
                buyerTaxCodeNode.InnerText = item.C_TAX_CODE;

                if (vString._getValueToString(buyerTaxCodeNode.InnerText).Length > 0)
                    invoiceDataNode.AppendChild(buyerTaxCodeNode);

                XmlElement buyerAddressLineNode = xmlDoc.CreateElement("buyerAddressLine", xmlns);
                buyerAddressLineNode.Prefix = prefix;

                // The buyer address is C_CONTACT_ADRESS as stored; there is no fallback field as
                // there is for the seller.
                buyerAddressLineNode.InnerText = item.C_CONTACT_ADRESS;

                if (vString._getValueToString(buyerAddressLineNode.InnerText).Length > 0)
                    invoiceDataNode.AppendChild(buyerAddressLineNode);

                XmlElement buyerPostalCodeNode = xmlDoc.CreateElement("buyerPostalCode", xmlns);
                buyerPostalCodeNode.Prefix = prefix;

                if (vString._getValueToString(buyerPostalCodeNode.InnerText).Length > 0)
                    invoiceDataNode.AppendChild(buyerPostalCodeNode);

                XmlElement buyerDistrictNameNode = xmlDoc.CreateElement("buyerDistrictName", xmlns);
                buyerDistrictNameNode.Prefix = prefix;

                if (vString._getValueToString(buyerDistrictNameNode.InnerText).Length > 0)
                    invoiceDataNode.AppendChild(buyerDistrictNameNode);

                XmlElement buyerCityNameNode = xmlDoc.CreateElement("buyerCityName", xmlns);
                buyerCityNameNode.Prefix = prefix;

                if (vString._getValueToString(buyerCityNameNode.InnerText).Length > 0)
                    invoiceDataNode.AppendChild(buyerCityNameNode);

                XmlElement buyerCountryCodeNode = xmlDoc.CreateElement("buyerCountryCode", xmlns);
                buyerCountryCodeNode.Prefix = prefix;

                if (vString._getValueToString(buyerCountryCodeNode.InnerText).Length > 0)
                    invoiceDataNode.AppendChild(buyerCountryCodeNode);

                XmlElement buyerPhoneNumberNode = xmlDoc.CreateElement("buyerPhoneNumber", xmlns);
                buyerPhoneNumberNode.Prefix = prefix;

                // Buyer phone and email come from the invoice's contact fields.
                buyerPhoneNumberNode.InnerText = item.C_CONTACT_MOBILE;

                if (vString._getValueToString(buyerPhoneNumberNode.InnerText).Length > 0)
                    invoiceDataNode.AppendChild(buyerPhoneNumberNode);

                XmlElement buyerFaxNumberNode = xmlDoc.CreateElement("buyerFaxNumber", xmlns);
                buyerFaxNumberNode.Prefix = prefix;

                if (vString._getValueToString(buyerFaxNumberNode.InnerText).Length > 0)
                    invoiceDataNode.AppendChild(buyerFaxNumberNode);

                XmlElement buyerEmailNode = xmlDoc.CreateElement("buyerEmail", xmlns);
                buyerEmailNode.Prefix = prefix;

                buyerEmailNode.InnerText = item.C_CONTACT_EMAIL;

                if (vString._getValueToString(buyerEmailNode.InnerText).Length > 0)
                    invoiceDataNode.AppendChild(buyerEmailNode);

                XmlElement buyerBankNameNode = xmlDoc.CreateElement("buyerBankName", xmlns);
                buyerBankNameNode.Prefix = prefix;

                // C_BANK_NUMBER and C_ACCOUNT_NUMBER fill the buyer bank elements here and are
                // written again as bankName and bankAccountNumber inside payment.
                buyerBankNameNode.InnerText = item.C_BANK_NUMBER;

                if (vString._getValueToString(buyerBankNameNode.InnerText).Length > 0)
                    invoiceDataNode.AppendChild(buyerBankNameNode);

                XmlElement buyerBankAccountNode = xmlDoc.CreateElement("buyerBankAccount", xmlns);
                buyerBankAccountNode.Prefix = prefix;

                buyerBankAccountNode.InnerText = item.C_ACCOUNT_NUMBER;

                if (vString._getValueToString(buyerBankAccountNode.InnerText).Length > 0)
                    invoiceDataNode.AppendChild(buyerBankAccountNode);

                #region ====== payments ======
                // payments and its single payment child are appended without the non-empty check,
                // so each invoice always has exactly one payment element, even when all of its
                // children are omitted.
                XmlElement paymentsNode = xmlDoc.CreateElement("payments", xmlns);
                paymentsNode.Prefix = prefix;
                invoiceDataNode.AppendChild(paymentsNode);

                XmlElement paymentNode = xmlDoc.CreateElement("payment", xmlns);
                paymentNode.Prefix = prefix;
                paymentsNode.AppendChild(paymentNode);

                XmlElement paymentMethodNameNode = xmlDoc.CreateElement("paymentMethodName", xmlns);
                paymentMethodNameNode.Prefix = prefix;

                // The payment method is the invoice's C_PAY_TYPE text, copied unchanged.
                paymentMethodNameNode.InnerText = item.C_PAY_TYPE;

                if (vString._getValueToString(paymentMethodNameNode.InnerText).Length > 0)
                    paymentNode.AppendChild(paymentMethodNameNode);

                XmlElement paymentNoteNode = xmlDoc.CreateElement("paymentNote", xmlns);
                paymentNoteNode.Prefix = prefix;

                if (vString._getValueToString(paymentNoteNode.InnerText).Length > 0)
                    paymentNode.AppendChild(paymentNoteNode);

                XmlElement paymentAmountNode = xmlDoc.CreateElement("paymentAmount", xmlns);
                paymentAmountNode.Prefix = prefix;

                // paymentAmount is C_TOTAL_PAYMENT with the TONG_TIEN decimal count, the same
                // value and format that is later written as totalAmountWithVAT.
                if (ss.Name == "vi-VN")
                    paymentAmountNode.InnerText = ConvertObject._convertDecimalToStringN("", NumberUtils._attemptConvertDecimal(item.C_TOTAL_PAYMENT), _amountTongTien).Replace(",", "");
                else
                    paymentAmountNode.InnerText = ConvertObject._convertDecimalDisplayInvoice("", NumberUtils._attemptConvertDecimal(item.C_TOTAL_PAYMENT), _amountTongTien).Replace(",", "");

                if (vString._getValueToString(paymentAmountNode.InnerText).Length > 0)
                    paymentNode.AppendChild(paymentAmountNode);

                XmlElement paymentDueDateNode = xmlDoc.CreateElement("paymentDueDate", xmlns);
                paymentDueDateNode.Prefix = prefix;

                // C_PAYMENT_TERM holds a date here and becomes paymentDueDate in yyyy-MM-dd form.
                if (item.C_PAYMENT_TERM.HasValue)
                    paymentDueDateNode.InnerText = item.C_PAYMENT_TERM.Value.ToString("yyyy-MM-dd");

                if (vString._getValueToString(paymentDueDateNode.InnerText).Length > 0)
                    paymentNode.AppendChild(paymentDueDateNode);

                XmlElement paymentTermNode = xmlDoc.CreateElement("paymentTerm", xmlns);
                paymentTermNode.Prefix = prefix;

                if (vString._getValueToString(paymentTermNode.InnerText).Length > 0)
                    paymentNode.AppendChild(paymentTermNode);

                XmlElement bankNameNode = xmlDoc.CreateElement("bankName", xmlns);
                bankNameNode.Prefix = prefix;

                // bankName and bankAccountNumber repeat the buyer bank values written above.
                bankNameNode.InnerText = item.C_BANK_NUMBER;

                if (vString._getValueToString(bankNameNode.InnerText).Length > 0)
                    paymentNode.AppendChild(bankNameNode);

                XmlElement bankAccountNumberNode = xmlDoc.CreateElement("bankAccountNumber", xmlns);
                bankAccountNumberNode.Prefix = prefix;

                bankAccountNumberNode.InnerText = item.C_ACCOUNT_NUMBER;

                if (vString._getValueToString(bankAccountNumberNode.InnerText).Length > 0)
                    paymentNode.AppendChild(bankAccountNumberNode);
                #endregion

                // Delivery data is added only when the form type's C_INVOICE_TYPE is 03XKNB or
                // 04HGDL. The test reads _oFormTypeModel directly, not the fallback used for
                // invoiceType. Inside the block the delivery element itself is always appended,
                // and each child follows the non-empty rule.
                if (_oFormTypeModel.C_INVOICE_TYPE == "03XKNB" || _oFormTypeModel.C_INVOICE_TYPE == "04HGDL")
                {
                    XmlElement deliveryNode = xmlDoc.CreateElement("delivery", xmlns);
                    deliveryNode.Prefix = prefix;
                    invoiceDataNode.AppendChild(deliveryNode);

                    XmlElement deliveryOrderNumberNode = xmlDoc.CreateElement("deliveryOrderNumber", xmlns);
                    deliveryOrderNumberNode.Prefix = prefix;

                    // The delivery order number, issuer and carrier are copied as stored from the
                    // invoice.
                    deliveryOrderNumberNode.InnerText = item.C_DELIVERY_ORDER_NUMBER;

                    if (vString._getValueToString(deliveryOrderNumberNode.InnerText).Length > 0)
                        deliveryNode.AppendChild(deliveryOrderNumberNode);

                    XmlElement deliveryOrderDateNode = xmlDoc.CreateElement("deliveryOrderDate", xmlns);
                    deliveryOrderDateNode.Prefix = prefix;

                    // A missing delivery order date becomes an empty string and is dropped, like
                    // any other empty field.
                    deliveryOrderDateNode.InnerText = item.C_DELIVERY_ORDER_DATE.HasValue ? item.C_DELIVERY_ORDER_DATE.Value.ToString("yyyy-MM-dd") : "";

                    if (vString._getValueToString(deliveryOrderDateNode.InnerText).Length > 0)
                        deliveryNode.AppendChild(deliveryOrderDateNode);

                    XmlElement deliveryOrderByNode = xmlDoc.CreateElement("deliveryOrderBy", xmlns);
                    deliveryOrderByNode.Prefix = prefix;

                    deliveryOrderByNode.InnerText = item.C_DELIVERY_ORDER_BY;

                    if (vString._getValueToString(deliveryOrderByNode.InnerText).Length > 0)
                        deliveryNode.AppendChild(deliveryOrderByNode);

                    XmlElement deliveryByNode = xmlDoc.CreateElement("deliveryBy", xmlns);
                    deliveryByNode.Prefix = prefix;

                    deliveryByNode.InnerText = item.C_DELIVERY_BY;

                    if (vString._getValueToString(deliveryByNode.InnerText).Length > 0)
                        deliveryNode.AppendChild(deliveryByNode);

                    XmlElement fromWarehouseNameNode = xmlDoc.CreateElement("fromWarehouseName", xmlns);
                    fromWarehouseNameNode.Prefix = prefix;

                    // Source and destination warehouses are independent, so either may appear
                    // without the other.
                    fromWarehouseNameNode.InnerText = item.C_FROM_WAREHOUSE;

                    if (vString._getValueToString(fromWarehouseNameNode.InnerText).Length > 0)
                        deliveryNode.AppendChild(fromWarehouseNameNode);

                    XmlElement toWarehouseNameNode = xmlDoc.CreateElement("toWarehouseName", xmlns);
                    toWarehouseNameNode.Prefix = prefix;

                    toWarehouseNameNode.InnerText = item.C_TO_WAREHOUSE;

                    if (vString._getValueToString(toWarehouseNameNode.InnerText).Length > 0)
                        deliveryNode.AppendChild(toWarehouseNameNode);

                    XmlElement transportationMethodNode = xmlDoc.CreateElement("transportationMethod", xmlns);
                    transportationMethodNode.Prefix = prefix;

                    // The transport method and the order content are free text from the invoice.
                    transportationMethodNode.InnerText = item.C_TRANSPORTATION_METHOD;

                    if (vString._getValueToString(transportationMethodNode.InnerText).Length > 0)
                        deliveryNode.AppendChild(transportationMethodNode);

                    XmlElement containerNumberNode = xmlDoc.CreateElement("containerNumber", xmlns);
                    containerNumberNode.Prefix = prefix;

                    if (vString._getValueToString(containerNumberNode.InnerText).Length > 0)
                        deliveryNode.AppendChild(containerNumberNode);

                    XmlElement deliveryOrderContentNode = xmlDoc.CreateElement("deliveryOrderContent", xmlns);
                    deliveryOrderContentNode.Prefix = prefix;

                    deliveryOrderContentNode.InnerText = item.C_DELIVERY_ORDER_CONTENT;

                    if (vString._getValueToString(deliveryOrderContentNode.InnerText).Length > 0)
                        deliveryNode.AppendChild(deliveryOrderContentNode);
                }

                #region ====== items ======
                // _l is the same list object as _lstSanpham, and the ToList copy in the next
                // statement holds the same item objects. The C_ORDER changes made there therefore
                // persist in the caller's list and are what the next invoice in the batch starts
                // from.
                List<GoodsRelateInvoiceModel> _l = _lstSanpham;

                XmlElement itemsNode = xmlDoc.CreateElement("items", xmlns);
                itemsNode.Prefix = prefix;
                invoiceDataNode.AppendChild(itemsNode);
                // _index restarts at zero for every invoice, so each invoice's lines are numbered
                // from 1.
                int _index = 0;
                // A line with a C_ORDER value gets the next number, except that with IsEstate on a
                // stored 0 stays 0 and takes no number. A line without a value becomes 0 under
                // IsEstate and stays without a value otherwise. Example with IsEstate on: orders
                // 5, 0, none, 7 become 1, 0, 0, 2; with it off they become 1, 2, none, 3.
                _l.Select(_item => _item).ToList().ForEach(p => {
                    if (p.C_ORDER != null)
                    {
                        if (_objSettings._oSystemPara.IsEstate)
                        {
                            if (p.C_ORDER != 0)
                                p.C_ORDER = ++_index;
                        }
                        else
                            p.C_ORDER = ++_index;
                    }
                    else
                    {
                        if(_objSettings._oSystemPara.IsEstate)
                            p.C_ORDER = 0;
                    }
                });
                // One item element per goods line, in list order. The item element itself is
                // always appended, while its children follow the non-empty rule.
                foreach (GoodsRelateInvoiceModel goodsLine in _l)
                {
                    XmlElement itemNode = xmlDoc.CreateElement("item", xmlns);
                    itemNode.Prefix = prefix;
                    itemsNode.AppendChild(itemNode);

                    XmlElement lineNumberNode = xmlDoc.CreateElement("lineNumber", xmlns);
                    lineNumberNode.Prefix = prefix;

                    // A line without a C_ORDER value converts to an empty string and so gets no
                    // lineNumber element; a 0 set under IsEstate is written as 0.
                    lineNumberNode.InnerText = goodsLine.C_ORDER.ToString();

                    if (vString._getValueToString(lineNumberNode.InnerText).Length > 0)
                        itemNode.AppendChild(lineNumberNode);

                    XmlElement itemCodeNode = xmlDoc.CreateElement("itemCode", xmlns);
                    itemCodeNode.Prefix = prefix;

                    // Code and name come straight from the goods line.
                    itemCodeNode.InnerText = goodsLine.C_GOODS_CODE;

                    if (vString._getValueToString(itemCodeNode.InnerText).Length > 0)
                        itemNode.AppendChild(itemCodeNode);

                    XmlElement itemNameNode = xmlDoc.CreateElement("itemName", xmlns);
                    itemNameNode.Prefix = prefix;

                    itemNameNode.InnerText = goodsLine.C_GOODS_NAME;

                    if (vString._getValueToString(itemNameNode.InnerText).Length > 0)
                        itemNode.AppendChild(itemNameNode);

                    XmlElement unitCodeNode = xmlDoc.CreateElement("unitCode", xmlns);
                    unitCodeNode.Prefix = prefix;

                    // unitCode and unitName come from two separate fields, so either can be
                    // present alone.
                    unitCodeNode.InnerText = goodsLine.C_CAL_UNIT_CODE;

                    if (vString._getValueToString(unitCodeNode.InnerText).Length > 0)
                        itemNode.AppendChild(unitCodeNode);

                    XmlElement unitNameNode = xmlDoc.CreateElement("unitName", xmlns);
                    unitNameNode.Prefix = prefix;

                    unitNameNode.InnerText = goodsLine.C_CAL_UNIT;

                    if (vString._getValueToString(unitNameNode.InnerText).Length > 0)
                        itemNode.AppendChild(unitNameNode);

                   

                    XmlElement unitPriceNode = xmlDoc.CreateElement("unitPrice", xmlns);
                    unitPriceNode.Prefix = prefix;

                    // Unlike the other numbers, the unit price decimal count is recomputed for
                    // each line from the current invoice's C_STRUCTURE_DECIMAL and C_MONEY_TYPE,
                    // passed without vString conversion, instead of using _amountDonGia from the
                    // first invoice.
                    if (ss.Name == "vi-VN")
                        unitPriceNode.InnerText = ConvertObject._convertDecimalToStringN("", NumberUtils._attemptConvertDecimal(goodsLine.C_PRICE), Publib._formatTypeMoney(item.C_STRUCTURE_DECIMAL, "DON_GIA", _objSettings, item.C_MONEY_TYPE)).Replace(",", "");
                    else
                        unitPriceNode.InnerText = ConvertObject._convertDecimalDisplayInvoice("", NumberUtils._attemptConvertDecimal(goodsLine.C_PRICE), Publib._formatTypeMoney(item.C_STRUCTURE_DECIMAL, "DON_GIA", _objSettings, item.C_MONEY_TYPE)).Replace(",", "");

                    if (vString._getValueToString(unitPriceNode.InnerText).Length > 0)
                        itemNode.AppendChild(unitPriceNode);

                    XmlElement quantityNode = xmlDoc.CreateElement("quantity", xmlns);
                    quantityNode.Prefix = prefix;

                    // The quantity uses _amountSL, the count resolved once from the first invoice.
                    if (ss.Name == "vi-VN")
                        quantityNode.InnerText = ConvertObject._convertDecimalToStringN("", NumberUtils._attemptConvertDecimal(goodsLine.C_NUMBER), _amountSL).Replace(",", "");
                    else
                        quantityNode.InnerText = ConvertObject._convertDecimalDisplayInvoice("", NumberUtils._attemptConvertDecimal(goodsLine.C_NUMBER), _amountSL).Replace(",", "");

                    if (vString._getValueToString(quantityNode.InnerText).Length > 0)
                        itemNode.AppendChild(quantityNode);

                    XmlElement itemTotalAmountWithoutVatNode = xmlDoc.CreateElement("itemTotalAmountWithoutVat", xmlns);
                    itemTotalAmountWithoutVatNode.Prefix = prefix;

                    // itemTotalAmountWithoutVat is the line's stored C_MONEY; it is not recomputed
                    // from price and quantity here.
                    if (ss.Name == "vi-VN")
                        itemTotalAmountWithoutVatNode.InnerText = ConvertObject._convertDecimalToStringN("", NumberUtils._attemptConvertDecimal(goodsLine.C_MONEY), _amountThanhTien).Replace(",", "");
                    else
                        itemTotalAmountWithoutVatNode.InnerText = ConvertObject._convertDecimalDisplayInvoice("", NumberUtils._attemptConvertDecimal(goodsLine.C_MONEY), _amountThanhTien).Replace(",", "");

                    if (vString._getValueToString(itemTotalAmountWithoutVatNode.InnerText).Length > 0)
                        itemNode.AppendChild(itemTotalAmountWithoutVatNode);

                    XmlElement vatPercentageNode = xmlDoc.CreateElement("vatPercentage", xmlns);
                    vatPercentageNode.Prefix = prefix;

                    // A line with no VAT value is written as -1. Otherwise, text that
                    // Publib._IsDecimal accepts is formatted with the VAT decimal count, and
                    // anything else goes through NumberUtils._attemptConvertInt and is written as
                    // a plain integer. The tax breakdown repeats this three-way rule for each
                    // rate.
                    if (goodsLine.C_VAT == null)
                    {
                        vatPercentageNode.InnerText = "-1";
                    }
                    else
                    {
                        if (Publib._IsDecimal(goodsLine.C_VAT))
                        {
                            if (ss.Name == "vi-VN")
                                vatPercentageNode.InnerText = ConvertObject._convertDecimalToStringN("", NumberUtils._attemptConvertDecimal(goodsLine.C_VAT), _amountVat).Replace(",", "");
                            else
                                vatPercentageNode.InnerText = ConvertObject._convertDecimalDisplayInvoice("", NumberUtils._attemptConvertDecimal(goodsLine.C_VAT), _amountVat).Replace(",", "");
                        }
                        else
                        {
                            vatPercentageNode.InnerText = NumberUtils._attemptConvertInt(goodsLine.C_VAT).ToString();
                        }
                    }

                    if (vString._getValueToString(vatPercentageNode.InnerText).Length > 0)
                        itemNode.AppendChild(vatPercentageNode);

                    XmlElement vatAmountNode = xmlDoc.CreateElement("vatAmount", xmlns);
                    vatAmountNode.Prefix = prefix;

                    // vatAmount is the line's stored C_TOTAL_VAT with the TIEN_THUE decimal count,
                    // the same count used for the invoice's totalVATAmount.
                    if (ss.Name == "vi-VN")
                        vatAmountNode.InnerText = ConvertObject._convertDecimalToStringN("", NumberUtils._attemptConvertDecimal(goodsLine.C_TOTAL_VAT), _amountTienThue).Replace(",", "");
                    else
                        vatAmountNode.InnerText = ConvertObject._convertDecimalDisplayInvoice("", NumberUtils._attemptConvertDecimal(goodsLine.C_TOTAL_VAT), _amountTienThue).Replace(",", "");

                    if (vString._getValueToString(vatAmountNode.InnerText).Length > 0)
                        itemNode.AppendChild(vatAmountNode);


                    XmlElement promotionNode = xmlDoc.CreateElement("promotion", xmlns);
                    promotionNode.Prefix = prefix;

                    // promotion is always 0 on every line, so it is always written.
                    promotionNode.InnerText = "0";

                    if (vString._getValueToString(promotionNode.InnerText).Length > 0)
                        itemNode.AppendChild(promotionNode);

                    XmlElement adjustmentVatAmountNode = xmlDoc.CreateElement("adjustmentVatAmount", xmlns);
                    adjustmentVatAmountNode.Prefix = prefix;

                    // adjustmentVatAmount is written only when the invoice's
                    // C_PROCESS_INVOICE_STATUS is HD_DIEU_CHINH, and then repeats the line's
                    // C_TOTAL_VAT in the same format as vatAmount. For any other status the text
                    // is set to null, which leaves the element empty so the length check drops it.
                    if (item.C_PROCESS_INVOICE_STATUS == "HD_DIEU_CHINH")
                    {
                        if (ss.Name == "vi-VN")
                            adjustmentVatAmountNode.InnerText = ConvertObject._convertDecimalToStringN("", NumberUtils._attemptConvertDecimal(goodsLine.C_TOTAL_VAT), _amountTienThue).Replace(",", "");
                        else
                            adjustmentVatAmountNode.InnerText = ConvertObject._convertDecimalDisplayInvoice("", NumberUtils._attemptConvertDecimal(goodsLine.C_TOTAL_VAT), _amountTienThue).Replace(",", "");
                    }
                    else adjustmentVatAmountNode.InnerText = null;

                    if (vString._getValueToString(adjustmentVatAmountNode.InnerText).Length > 0)
                        itemNode.AppendChild(adjustmentVatAmountNode);

                    XmlElement isIncreaseItemNode = xmlDoc.CreateElement("isIncreaseItem", xmlns);
                    isIncreaseItemNode.Prefix = prefix;

                    // The direction flag comes from the invoice's C_ADJUSTED_FORM, not from the
                    // line: DC_TANG gives true, DC_GIAM gives false, and any other value,
                    // including none, leaves the element out. Every line of one invoice therefore
                    // carries the same flag.
                    if (item.C_ADJUSTED_FORM == "DC_TANG") isIncreaseItemNode.InnerText = "true";
                    else if (item.C_ADJUSTED_FORM == "DC_GIAM") isIncreaseItemNode.InnerText = "false";
                    else isIncreaseItemNode.InnerText = null;

                    if (vString._getValueToString(isIncreaseItemNode.InnerText).Length > 0)
                        itemNode.AppendChild(isIncreaseItemNode);
                }
                #endregion

                // The whole breakdown section is skipped when C_ADJUSTED_FORM is
                // DC_KHONG_THAY_DOI_TIEN. For any other value, including none,
                // invoiceTaxBreakdowns is appended, even if the goods list is empty.
                if (item.C_ADJUSTED_FORM != "DC_KHONG_THAY_DOI_TIEN")
                {
                    XmlElement invoiceTaxBreakdownsNode = xmlDoc.CreateElement("invoiceTaxBreakdowns", xmlns);
                    invoiceTaxBreakdownsNode.Prefix = prefix;
                    invoiceDataNode.AppendChild(invoiceTaxBreakdownsNode);

                    // Keeps one representative line per distinct C_VAT value, in order of first
                    // appearance, because GroupBy keeps that order and First takes the earliest
                    // line of each group. Lines without a VAT value form one group of their own.
                    // Example: rates 10, 5, 10 and none give three breakdowns, for 10, 5 and none,
                    // with the two lines at 10 summed together below.
                    List<GoodsRelateInvoiceModel> vatDistinct = _l.GroupBy(p => p.C_VAT)
                                     .Select(g => g.First())
                                                   .ToList();

                    foreach (GoodsRelateInvoiceModel itemSP in vatDistinct)
                    {
                        XmlElement invoiceTaxBreakdownNode = xmlDoc.CreateElement("invoiceTaxBreakdown", xmlns);
                        invoiceTaxBreakdownNode.Prefix = prefix;
                        invoiceTaxBreakdownsNode.AppendChild(invoiceTaxBreakdownNode);

                        XmlElement vatPercentageNode = xmlDoc.CreateElement("vatPercentage", xmlns);
                        vatPercentageNode.Prefix = prefix;

                        // The representative's rate is written with the same rule as on the lines,
                        // so the group without a VAT value appears as -1.
                        if (itemSP.C_VAT == null)
                        {
                            vatPercentageNode.InnerText = "-1";
                        }
                        else
                        {
                            if (Publib._IsDecimal(itemSP.C_VAT))
                            {
                                if (ss.Name == "vi-VN")
                                    vatPercentageNode.InnerText = ConvertObject._convertDecimalToStringN("", NumberUtils._attemptConvertDecimal(itemSP.C_VAT), _amountVat).Replace(",", "");
                                else
                                    vatPercentageNode.InnerText = ConvertObject._convertDecimalDisplayInvoice("", NumberUtils._attemptConvertDecimal(itemSP.C_VAT), _amountVat).Replace(",", "");
                            }
                            else
                            {
                                vatPercentageNode.InnerText = NumberUtils._attemptConvertInt(itemSP.C_VAT).ToString();
                            }
                        }
                        if (vString._getValueToString(vatPercentageNode.InnerText).Length > 0)
                            invoiceTaxBreakdownNode.AppendChild(vatPercentageNode);

                        XmlElement vatTaxableAmountNode = xmlDoc.CreateElement("vatTaxableAmount", xmlns);
                        vatTaxableAmountNode.Prefix = prefix;

                        // Both amounts of a breakdown are sums over every line whose C_VAT equals
                        // the representative's. This one is formatted with _amountDonGia, the only
                        // place that count is used.
                        if (ss.Name == "vi-VN")
                            vatTaxableAmountNode.InnerText = ConvertObject._convertDecimalToStringN("", NumberUtils._attemptConvertDecimal(_l.Where(p => p.C_VAT == itemSP.C_VAT).Sum(p => p.C_MONEY)), _amountDonGia).Replace(",", "");
                        else
                            vatTaxableAmountNode.InnerText = ConvertObject._convertDecimalDisplayInvoice("", NumberUtils._attemptConvertDecimal(_l.Where(p => p.C_VAT == itemSP.C_VAT).Sum(p => p.C_MONEY)), _amountDonGia).Replace(",", "");

                        if (vString._getValueToString(vatTaxableAmountNode.InnerText).Length > 0)
                            invoiceTaxBreakdownNode.AppendChild(vatTaxableAmountNode);

                        XmlElement vatTaxAmountNode = xmlDoc.CreateElement("vatTaxAmount", xmlns);
                        vatTaxAmountNode.Prefix = prefix;

                        // Example: two lines at the same rate with C_TOTAL_VAT 100 and 50 give a
                        // vatTaxAmount of 150 before formatting with the TIEN_THUE decimal count.
                        if (ss.Name == "vi-VN")
                            vatTaxAmountNode.InnerText = ConvertObject._convertDecimalToStringN("", NumberUtils._attemptConvertDecimal(_l.Where(p => p.C_VAT == itemSP.C_VAT).Sum(p => p.C_TOTAL_VAT)), _amountTienThue).Replace(",", "");
                        else
                            vatTaxAmountNode.InnerText = ConvertObject._convertDecimalDisplayInvoice("", NumberUtils._attemptConvertDecimal(_l.Where(p => p.C_VAT == itemSP.C_VAT).Sum(p => p.C_TOTAL_VAT)), _amountTienThue).Replace(",", "");

                        if (vString._getValueToString(vatTaxAmountNode.InnerText).Length > 0)
                            invoiceTaxBreakdownNode.AppendChild(vatTaxAmountNode);

                        XmlElement isVatTaxableAmountPosNode = xmlDoc.CreateElement("isVatTaxableAmountPos", xmlns);
                        isVatTaxableAmountPosNode.Prefix = prefix;

                        // The two sign flags of every breakdown use the same DC_TANG and DC_GIAM
                        // mapping as the lines, so all breakdowns of one invoice agree.
                        if (item.C_ADJUSTED_FORM == "DC_TANG") isVatTaxableAmountPosNode.InnerText = "true";
                        else if (item.C_ADJUSTED_FORM == "DC_GIAM") isVatTaxableAmountPosNode.InnerText = "false";
                        else isVatTaxableAmountPosNode.InnerText = null;

                        if (vString._getValueToString(isVatTaxableAmountPosNode.InnerText).Length > 0)
                            invoiceTaxBreakdownNode.AppendChild(isVatTaxableAmountPosNode);

                        XmlElement isVatTaxAmountPosNode = xmlDoc.CreateElement("isVatTaxAmountPos", xmlns);
                        isVatTaxAmountPosNode.Prefix = prefix;

                        if (item.C_ADJUSTED_FORM == "DC_TANG") isVatTaxAmountPosNode.InnerText = "true";
                        else if (item.C_ADJUSTED_FORM == "DC_GIAM") isVatTaxAmountPosNode.InnerText = "false";
                        else isVatTaxAmountPosNode.InnerText = null;

                        if (vString._getValueToString(isVatTaxAmountPosNode.InnerText).Length > 0)
                            invoiceTaxBreakdownNode.AppendChild(isVatTaxAmountPosNode);

                        XmlElement vatExemptionReasonNode = xmlDoc.CreateElement("vatExemptionReason", xmlns);
                        vatExemptionReasonNode.Prefix = prefix;

                        vatExemptionReasonNode.InnerText = null;

                        if (vString._getValueToString(vatExemptionReasonNode.InnerText).Length > 0)
                            invoiceTaxBreakdownNode.AppendChild(vatExemptionReasonNode);
                    }
                }


                // sumOfTotalLineAmountWithoutVAT and totalAmountWithoutVAT below both write the
                // invoice's stored C_TOTAL with the TONG_TIEN decimal count, so they always carry
                // the same text; neither is recomputed from the lines.
                XmlElement sumOfTotalLineAmountWithoutVATNode = xmlDoc.CreateElement("sumOfTotalLineAmountWithoutVAT", xmlns);
                sumOfTotalLineAmountWithoutVATNode.Prefix = prefix;

                if (ss.Name == "vi-VN")
                    sumOfTotalLineAmountWithoutVATNode.InnerText = ConvertObject._convertDecimalToStringN("", NumberUtils._attemptConvertDecimal(item.C_TOTAL), _amountTongTien).Replace(",", "");
                else
                    sumOfTotalLineAmountWithoutVATNode.InnerText = ConvertObject._convertDecimalDisplayInvoice("", NumberUtils._attemptConvertDecimal(item.C_TOTAL), _amountTongTien).Replace(",", "");

                if (vString._getValueToString(sumOfTotalLineAmountWithoutVATNode.InnerText).Length > 0)
                    invoiceDataNode.AppendChild(sumOfTotalLineAmountWithoutVATNode);

                XmlElement totalAmountWithoutVATNode = xmlDoc.CreateElement("totalAmountWithoutVAT", xmlns);
                totalAmountWithoutVATNode.Prefix = prefix;

                if (ss.Name == "vi-VN")
                    totalAmountWithoutVATNode.InnerText = ConvertObject._convertDecimalToStringN("", NumberUtils._attemptConvertDecimal(item.C_TOTAL), _amountTongTien).Replace(",", "");
                else
                    totalAmountWithoutVATNode.InnerText = ConvertObject._convertDecimalDisplayInvoice("", NumberUtils._attemptConvertDecimal(item.C_TOTAL), _amountTongTien).Replace(",", "");

                if (vString._getValueToString(totalAmountWithoutVATNode.InnerText).Length > 0)
                    invoiceDataNode.AppendChild(totalAmountWithoutVATNode);

                XmlElement totalVATAmountNode = xmlDoc.CreateElement("totalVATAmount", xmlns);
                totalVATAmountNode.Prefix = prefix;

                // totalVATAmount is the invoice-level C_TOTAL_VAT, not the sum of the line values
                // written above.
                if (ss.Name == "vi-VN")
                    totalVATAmountNode.InnerText = ConvertObject._convertDecimalToStringN("", NumberUtils._attemptConvertDecimal(item.C_TOTAL_VAT), _amountTienThue).Replace(",", "");
                else
                    totalVATAmountNode.InnerText = ConvertObject._convertDecimalDisplayInvoice("", NumberUtils._attemptConvertDecimal(item.C_TOTAL_VAT), _amountTienThue).Replace(",", "");

                if (vString._getValueToString(totalVATAmountNode.InnerText).Length > 0)
                    invoiceDataNode.AppendChild(totalVATAmountNode);

                XmlElement totalAmountWithVATNode = xmlDoc.CreateElement("totalAmountWithVAT", xmlns);
                totalAmountWithVATNode.Prefix = prefix;

                // totalAmountWithVAT is C_TOTAL_PAYMENT, identical in value and format to
                // paymentAmount.
                if (ss.Name == "vi-VN")
                    totalAmountWithVATNode.InnerText = ConvertObject._convertDecimalToStringN("", NumberUtils._attemptConvertDecimal(item.C_TOTAL_PAYMENT), _amountTongTien).Replace(",", "");
                else
                    totalAmountWithVATNode.InnerText = ConvertObject._convertDecimalDisplayInvoice("", NumberUtils._attemptConvertDecimal(item.C_TOTAL_PAYMENT), _amountTongTien).Replace(",", "");

                if (vString._getValueToString(totalAmountWithVATNode.InnerText).Length > 0)
                    invoiceDataNode.AppendChild(totalAmountWithVATNode);

                XmlElement totalAmountWithVATFrnNode = xmlDoc.CreateElement("totalAmountWithVATFrn", xmlns);
                totalAmountWithVATFrnNode.Prefix = prefix;

                // For any currency code other than exactly VND, including none, the foreign total
                // is C_TOTAL_FOREIGN_CURRENCY plus the invoice's C_TOTAL_VAT, formatted with the
                // TONG_TIEN count; for example, 100 and 10 give 110 before formatting. For VND the
                // text is the string 0, which is non-empty, so the element is still written.
                if (item.C_MONEY_TYPE != "VND")
                {
                    if (ss.Name == "vi-VN")
                        totalAmountWithVATFrnNode.InnerText = ConvertObject._convertDecimalToStringN("", NumberUtils._attemptConvertDecimal(item.C_TOTAL_FOREIGN_CURRENCY) + NumberUtils._attemptConvertDecimal(item.C_TOTAL_VAT), _amountTongTien).Replace(",", "");
                    else
                        totalAmountWithVATFrnNode.InnerText = ConvertObject._convertDecimalDisplayInvoice("", NumberUtils._attemptConvertDecimal(item.C_TOTAL_FOREIGN_CURRENCY) + NumberUtils._attemptConvertDecimal(item.C_TOTAL_VAT), _amountTongTien).Replace(",", "");
                }                
                else
                    totalAmountWithVATFrnNode.InnerText = "0";

                if (vString._getValueToString(totalAmountWithVATFrnNode.InnerText).Length > 0)
                    invoiceDataNode.AppendChild(totalAmountWithVATFrnNode);

                XmlElement totalAmountWithVATInWordsNode = xmlDoc.CreateElement("totalAmountWithVATInWords", xmlns);
                totalAmountWithVATInWordsNode.Prefix = prefix;

                // The amount in words is taken ready-made from the invoice; nothing here derives
                // it from the totals.
                totalAmountWithVATInWordsNode.InnerText = item.C_TOTAL_PAYMENT_WORD;

                if (vString._getValueToString(totalAmountWithVATInWordsNode.InnerText).Length > 0)
                    invoiceDataNode.AppendChild(totalAmountWithVATInWordsNode);

                XmlElement isTotalAmountPosNode = xmlDoc.CreateElement("isTotalAmountPos", xmlns);
                isTotalAmountPosNode.Prefix = prefix;

                // This flag and the two that follow use the same DC_TANG and DC_GIAM mapping, so
                // within one invoice they always agree with each other and with every line's
                // isIncreaseItem.
                if (item.C_ADJUSTED_FORM == "DC_TANG") isTotalAmountPosNode.InnerText = "true";
                else if (item.C_ADJUSTED_FORM == "DC_GIAM") isTotalAmountPosNode.InnerText = "false";
                else isTotalAmountPosNode.InnerText = null;

                if (vString._getValueToString(isTotalAmountPosNode.InnerText).Length > 0)
                    invoiceDataNode.AppendChild(isTotalAmountPosNode);

                XmlElement isTotalVATAmountPosNode = xmlDoc.CreateElement("isTotalVATAmountPos", xmlns);
                isTotalVATAmountPosNode.Prefix = prefix;

                if (item.C_ADJUSTED_FORM == "DC_TANG") isTotalVATAmountPosNode.InnerText = "true";
                else if (item.C_ADJUSTED_FORM == "DC_GIAM") isTotalVATAmountPosNode.InnerText = "false";
                else isTotalVATAmountPosNode.InnerText = null;

                if (vString._getValueToString(isTotalVATAmountPosNode.InnerText).Length > 0)
                    invoiceDataNode.AppendChild(isTotalVATAmountPosNode);

                XmlElement isTotalAmtWithoutVatPosNode = xmlDoc.CreateElement("isTotalAmtWithoutVatPos", xmlns);
                isTotalAmtWithoutVatPosNode.Prefix = prefix;

                if (item.C_ADJUSTED_FORM == "DC_TANG") isTotalAmtWithoutVatPosNode.InnerText = "true";
                else if (item.C_ADJUSTED_FORM == "DC_GIAM") isTotalAmtWithoutVatPosNode.InnerText = "false";
                else isTotalAmtWithoutVatPosNode.InnerText = null;

                if (vString._getValueToString(isTotalAmtWithoutVatPosNode.InnerText).Length > 0)
                    invoiceDataNode.AppendChild(isTotalAmtWithoutVatPosNode);

                XmlElement discountAmountNode = xmlDoc.CreateElement("discountAmount", xmlns);
                discountAmountNode.Prefix = prefix;

                // The discount is the invoice's C_TOTAL_DISCOUNT, formatted with the
                // TIEN_CHIETKHAU decimal count.
                if (ss.Name == "vi-VN")
                    discountAmountNode.InnerText = ConvertObject._convertDecimalToStringN("", NumberUtils._attemptConvertDecimal(item.C_TOTAL_DISCOUNT), _amountTienChietKhau).Replace(",", "");
                else
                    discountAmountNode.InnerText = ConvertObject._convertDecimalDisplayInvoice("", NumberUtils._attemptConvertDecimal(item.C_TOTAL_DISCOUNT), _amountTienChietKhau).Replace(",", "");

                if (vString._getValueToString(discountAmountNode.InnerText).Length > 0)
                    invoiceDataNode.AppendChild(discountAmountNode);

                XmlElement isDiscountAmtPosNode = xmlDoc.CreateElement("isDiscountAmtPos", xmlns);
                isDiscountAmtPosNode.Prefix = prefix;

                // The discount sign flag follows the same mapping, so it is present exactly when
                // the other total flags are.
                if (item.C_ADJUSTED_FORM == "DC_TANG") isDiscountAmtPosNode.InnerText = "true";
                else if (item.C_ADJUSTED_FORM == "DC_GIAM") isDiscountAmtPosNode.InnerText = "false";
                else isDiscountAmtPosNode.InnerText = null;

                if (vString._getValueToString(isDiscountAmtPosNode.InnerText).Length > 0)
                    invoiceDataNode.AppendChild(isDiscountAmtPosNode);

                #region ====== controlData ======
                // controlData is a sibling of invoiceData under invoice, not a child of it. It and
                // its three children are appended without the non-empty check, so an invoice
                // without QRCode or a tax office code still gets those elements, empty.
                XmlElement controlDataNode = xmlDoc.CreateElement("controlData", xmlns);
                controlDataNode.Prefix = prefix;
                invoiceNode.AppendChild(controlDataNode);

                XmlElement qrCodeDataNode = xmlDoc.CreateElement("qrCodeData", xmlns);
                qrCodeDataNode.Prefix = prefix;

                // The QR code data is copied from the invoice's QRCode as stored; nothing in this
                // method generates it.
                qrCodeDataNode.InnerText = item.QRCode;

                controlDataNode.AppendChild(qrCodeDataNode);

                XmlElement systemCodeNode = xmlDoc.CreateElement("systemCode", xmlns);
                systemCodeNode.Prefix = prefix;

                // systemCode is the same fixed constant for every invoice.
                systemCodeNode.InnerText =  "LHD_IXVILIA";
                    
                controlDataNode.AppendChild(systemCodeNode);

                XmlElement taxOfficeCodeNode = xmlDoc.CreateElement("taxOfficeCode", xmlns);
                taxOfficeCodeNode.Prefix = prefix;

                // The tax office code comes from the unit model, so it is the same for every
                // invoice in the batch.
                taxOfficeCodeNode.InnerText = _objUnitModel.C_TAX_AUTHORITIES_CODE;

                controlDataNode.AppendChild(taxOfficeCodeNode);
                #endregion
            }
            #endregion

            // The returned document holds every invoice of _lst, in input order, under one
            // transaction root.
            return xmlDoc;
        }
    }
}
