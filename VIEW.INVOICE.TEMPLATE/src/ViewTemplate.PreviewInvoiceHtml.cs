/*
 * Renders a preview of one or more invoices from a JSON request and returns a JSON envelope whose
 * message holds Base64 PDF, PNG, JPG or HTML. The request is parsed and validated, and the Base64
 * template is decoded into main HTML, optional attachment HTML and footer HTML. For each invoice
 * item a JavaScript block is built that fills template elements by CSS class name and switches
 * their display, then EvoPdf renders it into one shared Document, sometimes after trial renders
 * that adjust padding rows. Watermark settings, _objTypeForms, page counters, overlay images and
 * lookup values live in class fields that are written here before each render.
 */
using IXVILIA.LIB.Library;
using IXVILIA.LIB.Model;
using EvoPdf;
using EvoPdf.PdfToImage;
using Newtonsoft.Json;
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.Drawing;
using System.Drawing.Imaging;
using System.IO;
using System.Linq;
using VIEW.INVOICE.TEMPLATE.Library;
using VIEW.INVOICE.TEMPLATE.Models.Input;

namespace VIEW.INVOICE.TEMPLATE
{
    public partial class ViewTemplate
    {
        /// <summary>
        /// Ham xem truoc mau hoa don
        /// </summary>
        public string selvitia_previewInvoiceHtml(string _strData, string _session)
        {
            // paper_size is a class field; it gets this default first and is overwritten from the
            // template once the request parses.
            paper_size = "A4_DOC";
            // Row height for the product table, kept in two forms: the CSS string passed to
            // BuildTableScript and the float placed on _objTypeForms before a trial render; only
            // the A5 landscape case lowers both to 18.
            String _eight = "25px";
            float _rowHeight = 25.0f;
            // Overlay image paths for cancelled invoices; the receipt variant replaces filePath
            // when the template's type_view is "bien_lai".
            String filePath = vPublib.PathFileImages + "XoaBo.png";
            String filePathBLXoa = vPublib.PathFileImages + "XoaBoBienLai.png";
            // Returned JSON envelope; every path below assigns it, and it always carries status
            // and message, with request_id on every path except the page-fit limit error.
            String _strResult = "";
            // Turns false only when deserialization throws, so validation and rendering are
            // skipped and the input error built in the catch stands as the result.
            bool check = true;

            // Pre-initialized so the variable is never null before the deserialize attempt; if the
            // JSON text is "null" the call returns null and the next statement throws, which the
            // inner catch reports as invalid input.
            template_in _modData = new template_in();
            // The outer catch turns any exception not handled below, including a duplicate key
            // passed to Dictionary.Add, into an error envelope carrying the exception text.
            try
            {
                try
                {
                    _modData = JsonConvert.DeserializeObject<template_in>(_strData);
                    // _objTypeForms is the shared template object; its bottomSpacing, row height,
                    // converter and empty-row script fields are written below and read again
                    // during the page-fit loop.
                    _objTypeForms = _modData.data.template;
                }
                catch (Exception ex)
                {
                    check = false;
                    // The message joins a fixed Vietnamese text with the full exception text,
                    // stack trace included.
                    _strResult = JsonConvert.SerializeObject(new { status = "error", message = "Dữ liệu đầu vào không hợp lệ\r\n" + ex.ToString(), request_id = _session });
                }

                if (check)
                {
                    // _validData returns an empty string when the request passes; any other string
                    // is sent back as the error message.
                    string resultCheck = _validData(_modData, true);
                    if (resultCheck == "")
                    {
                        // Single output document; each item's passes add their pages here, and it
                        // is saved once after all items are processed.
                        var document = new Document();
                        // With no items nothing is rendered, and the else branch reports an error
                        // carrying the validation result.
                        if (_modData.data.item != null && _modData.data.item.Count > 0)
                        {
                            // Invoice count is stored on the class before rendering starts.
                            _countInvoices = _modData.data.item.Count;
                            // Holds the decoded template parts; the object is replaced by the
                            // deserialization two statements below.
                            var _rawFile = new rawFile();
                            // html is reloaded for each item and pass, and contents ends up
                            // holding the last assembled page, which the debug dump and the HTML
                            // output reuse.
                            var html = "";
                            var contents = "";
                            // Template content is Base64 text of a JSON object; once decoded it
                            // supplies the main html, the optional html_attach for a second page
                            // set, the footer HTML and the watermark images.
                            _rawFile = JsonConvert.DeserializeObject<rawFile>(Security._base64Decode(_modData.data.template.content));
                            // A newline is appended so the script block added later starts on its
                            // own line.
                            html = _rawFile.html + "\n";
                            // Footer HTML is taken once for the whole request; the footer step
                            // after each render appends to this field.
                            _footer = _rawFile.footer;

                            // lay thong tin xoa bo kho co file anh trong thu muc ke hoach
                            // Xoa bo
                            watermark_image = _rawFile.watermark_image;
                            // Watermark image fields are copied into class fields from the decoded
                            // template, not from the request's template record.
                            watermark_image_default = _rawFile.watermark_image_default;
                            // Transparency arrives as a fraction and is stored as a whole
                            // percentage, e.g. "0.35" becomes 35.0 and then 35.
                            float _text_transparency = NumberUtils._attemptConvertFloat(_modData.data.template.watermark_text_transparency) * 100;
                            watermark_text_transparency = NumberUtils._attemptConvertInt(_text_transparency);
                            // Pixel sizes are converted to points at 72/96, e.g. a 400 px height
                            // becomes 300 pt. Only positive values are applied, so a missing or
                            // zero size leaves the field at whatever value it already held.
                            if (NumberUtils._attemptConvertFloat(_modData.data.template.watermark_image_height) > 0) watermark_image_height = NumberUtils._attemptConvertFloat(_modData.data.template.watermark_image_height) / 96 * 72;
                            if (NumberUtils._attemptConvertFloat(_modData.data.template.watermark_image_width) > 0) watermark_image_width = NumberUtils._attemptConvertFloat(_modData.data.template.watermark_image_width) / 96 * 72;
                            // The stored paper size drives both the limits below and the page
                            // creation in the trial and final renders.
                            paper_size = xString.replaceChar(_modData.data.template.paper_size);
                            // Per paper size, the watermark is capped at 842 by 595 points and a
                            // bottom spacing is chosen; A4 landscape skips both, so it keeps the
                            // bottomSpacing that came with the template.
                            switch (xString.replaceChar(_modData.data.template.paper_size))
                            {
                                case "A4_DOC":
                                    if (watermark_image_height > 842)
                                        watermark_image_height = 842;
                                    if (watermark_image_width > 595)
                                        watermark_image_width = 595;
                                    // bottomSpacing is written onto the shared template object and
                                    // later passed to every converter as BottomSpacing.
                                    _objTypeForms.bottomSpacing = 65;
                                    // HDBTSC templates on A4 portrait get a larger bottom spacing,
                                    // 75 instead of 65.
                                    if (xString.replaceChar(_modData.data.template.invoice_type) == "HDBTSC")
                                        _objTypeForms.bottomSpacing = 75;
                                    break;
                                case "A4_NGANG":
                                    break;
                                // A5 landscape also uses a smaller product row height, 18 px
                                // instead of 25.
                                case "A5_NGANG":
                                    if (watermark_image_height > 842)
                                        watermark_image_height = 842;
                                    if (watermark_image_width > 595)
                                        watermark_image_width = 595;
                                    _objTypeForms.bottomSpacing = 50;
                                    _eight = "18px";
                                    _rowHeight = 18f;
                                    break;
                                // Unrecognized paper sizes are treated like A4 portrait, matching
                                // the default page creation in the render steps.
                                default:
                                    if (watermark_image_height > 842)
                                        watermark_image_height = 842;
                                    if (watermark_image_width > 595)
                                        watermark_image_width = 595;
                                    _objTypeForms.bottomSpacing = 65;
                                    break;

                            }
                            // Position offsets use the same pixel-to-point conversion and the same
                            // positive-only rule as the size.
                            if (NumberUtils._attemptConvertFloat(_modData.data.template.watermark_image_top) > 0) watermark_image_top = NumberUtils._attemptConvertFloat(_modData.data.template.watermark_image_top) / 96 * 72;
                            if (NumberUtils._attemptConvertFloat(_modData.data.template.watermark_image_left) > 0) watermark_image_left = NumberUtils._attemptConvertFloat(_modData.data.template.watermark_image_left) / 96 * 72;
                            // Watermark text, direction and colour are copied as cleaned strings
                            // into class fields.
                            watermark_text = xString.replaceChar(_modData.data.template.watermark_text);
                            watermark_text_direction = xString.replaceChar(_modData.data.template.watermark_text_direction);
                            watermark_text_color = xString.replaceChar(_modData.data.template.watermark_text_color);
                            // Text size is converted without the positive check, so it is
                            // overwritten on every call.
                            watermark_text_size = NumberUtils._attemptConvertFloat(_modData.data.template.watermark_text_size) / 96 * 72;
                            // ket thuc xoa bo

                            bool isCheckViewPage = false;
                            // isCheckViewPage, declared above, becomes true only when the page-fit
                            // loop exceeds its limit; it then stops this loop and turns the whole
                            // response into an error. Otherwise each item renders one or two page
                            // sets into the shared document.
                            foreach (var item in _modData.data.item)
                            {
                                // Overlay images are cleared per item so a status stamp from a
                                // previous invoice does not carry over; only the one matching this
                                // item's process_invoice is loaded below.
                                imageXoaBo = null;
                                imageBiDieuChinh = null;
                                imageBiThayThe = null;
                                imageGhiTam = null;
                                // Reloaded per item because the attachment pass of the previous
                                // item replaced html with html_attach.
                                html = _rawFile.html + "\n";
                                contents = "";
                                int i = 0;
                                // Pass 0 renders the main template and pass 1 renders html_attach;
                                // the exit test at the bottom allows pass 1 only when html_attach
                                // is non-empty, so there are at most two passes.
                                while (true)
                                {
                                    // The second pass swaps in the attachment template while
                                    // keeping the same item data.
                                    if (i == 1)
                                        html = _rawFile.html_attach + "\n";

                                    // This script collects every DOM change for the pass; it is
                                    // closed with </script> only when contents are assembled in
                                    // the page-fit loop.
                                    string _script = "<script>\n";
                                    #region check object null
                                    // Missing sections get empty objects so the many member reads
                                    // below do not throw on null.
                                    if (item.invoice == null) item.invoice = new invoice();
                                    if (item.order == null) item.order = new List<orders>();
                                    if (item.seler == null) item.seler = new seler();
                                    if (item.customer == null) item.customer = new customer();
                                    #endregion

                                    // isNoHead is a class field; this method sets it to true for
                                    // multipage invoices and for the attachment pass but never
                                    // sets it back, and it takes part in the footer decision after
                                    // rendering.
                                    if (NumberUtils._attemptConvertBool(item.invoice.multipages_option) || i == 1)
                                        isNoHead = true;
                                    // Dates that cannot be parsed come back as DateTime.MinValue,
                                    // which the code treats throughout as "no date".
                                    DateTime _dateInvoice = vDateTime._convertToDataTime(item.invoice.invoice_date);
                                    // Lookup code, lookup link and formatted invoice number are
                                    // kept in class fields for the footer script built after the
                                    // page is rendered.
                                    _matracuu = xString.replaceChar(item.invoice.invoice_code);
                                    _linktracuu = xString.replaceChar(item.invoice.lookup_link);
                                    _sohoadon = InvoiceModel._replaceSoHoaDon(NumberUtils._attemptConvertInt(item.invoice.invoice_number));


                                    // dicReplace maps a CSS class name to HTML that replaces the
                                    // first matching element's content; dicReplaceClass maps a
                                    // class name to a CSS display value. Both become script near
                                    // the end of the pass. Keys must be unique: a second Add with
                                    // the same key throws and the outer catch returns an error.
                                    Dictionary<string, string> dicReplace = new Dictionary<string, string>();
                                    Dictionary<string, string> dicReplaceClass = new Dictionary<string, string>();

                                    // Signing timestamps use day/month/year with time, or the date
                                    // only when is_not_display_hhmmss is set.
                                    string _dtimeFormard = "dd/MM/yyyy HH:mm:ss";
                                    if (NumberUtils._attemptConvertBool(item.invoice.is_not_display_hhmmss))
                                    {
                                        _dtimeFormard = "dd/MM/yyyy";
                                    }

                                    #region tạo mẫu số phiếu xuất kho
                                    // Runs only when the template is not flagged invoice_template,
                                    // and fills the issue date parts and the extra signature
                                    // boxes.
                                    if (!NumberUtils._attemptConvertBool(_modData.data.template.invoice_template))
                                    {
                                        // Day, month and year are split so the template can place
                                        // them separately; an unparseable invoice date leaves them
                                        // out.
                                        if (_dateInvoice != DateTime.MinValue)
                                        {
                                            dicReplace.Add("NgayHD", _dateInvoice.ToString("dd"));
                                            dicReplace.Add("ThangHD", _dateInvoice.ToString("MM"));
                                            dicReplace.Add("NamHD", _dateInvoice.ToString("yyyy"));
                                        }
                                        // The exporter signature box is shown only when a
                                        // storekeeper name is present; its date comes from the
                                        // invoice date and falls back to the current time when
                                        // that cannot be parsed.
                                        if (xString.replaceChar(item.invoice.export_storekeeper_name) != "")
                                        {
                                            dicReplaceClass.Add("ixvilia-esign-none-exporter", "block");
                                            // When the cleaned name is empty the raw value is used
                                            // with newlines stripped; otherwise the raw value is
                                            // used unchanged.
                                            dicReplace.Add("exporter-sign-name", xString.replaceChar(item.invoice.export_storekeeper_name) == "" ? xString._getValueToString(item.invoice.export_storekeeper_name).Replace("\n", "") : xString._getValueToString(item.invoice.export_storekeeper_name));
                                            var signTime = vDateTime._convertToDataTime(item.invoice.invoice_date);
                                            if (signTime != DateTime.MinValue)
                                            {
                                                dicReplace.Add("exporter-sign-date", signTime.ToString(_dtimeFormard));
                                            }
                                            else
                                            {
                                                dicReplace.Add("exporter-sign-date", DateTime.Now.ToString(_dtimeFormard));
                                            }
                                        }
                                        // The importer box is keyed on the sign time, not the
                                        // name, so a name without a time shows nothing.
                                        if (xString.replaceChar(item.invoice.import_storekeeper_sign_time) != "")
                                        {
                                            dicReplaceClass.Add("ixvilia-esign-none-importer", "block");
                                            dicReplace.Add("importer-sign-name", xString.replaceChar(item.invoice.import_storekeeper_name) == "" ? xString._getValueToString(item.invoice.import_storekeeper_name).Replace("\n", "") : xString._getValueToString(item.invoice.import_storekeeper_name));
                                            var signTime = vDateTime._convertToDataTime(item.invoice.import_storekeeper_sign_time);
                                            if (signTime != DateTime.MinValue)
                                            {
                                                dicReplace.Add("importer-sign-date", signTime.ToString(_dtimeFormard));
                                            }
                                            else
                                            {
                                                dicReplace.Add("importer-sign-date", DateTime.Now.ToString(_dtimeFormard));
                                            }
                                        }
                                        // The buyer signature box appears when the customer has a
                                        // sign date; only when it does not does a sale_by_phone
                                        // invoice show the mobile-sale label instead.
                                        if (xString.replaceChar(item.customer.sign_date) != "")
                                        {
                                            dicReplaceClass.Add("ixvilia-esign-none-buyer", "block");
                                            // The buyer name follows the same raw-or-stripped rule
                                            // as the exporter name.
                                            dicReplace.Add("seler-sign-name-buyer", xString.replaceChar(item.customer.sign_name) == "" ? xString._getValueToString(item.customer.sign_name).Replace("\n", "") : xString._getValueToString(item.customer.sign_name));
                                            var signTime = vDateTime._convertToDataTime(item.customer.sign_date);
                                            if (signTime != DateTime.MinValue)
                                            {
                                                dicReplace.Add("seler-sign-date-buyer", signTime.ToString(_dtimeFormard));
                                            }
                                            else
                                            {
                                                dicReplace.Add("seler-sign-date-buyer", DateTime.Now.ToString(_dtimeFormard));
                                            }
                                        }
                                        else if (NumberUtils._attemptConvertBool(item.invoice.sale_by_phone))
                                        {
                                            dicReplaceClass.Add("ixvilia-display-sale-mobile", "block");
                                        }
                                        // The tax authority box follows the same pattern, keyed on
                                        // tax_authority_date, with the current time as the date
                                        // fallback.
                                        if (xString.replaceChar(item.invoice.tax_authority_date) != "")
                                        {
                                            dicReplaceClass.Add("ixvilia-esign-none-tax", "block");
                                            dicReplace.Add("seler-sign-name-tax", xString.replaceChar(item.invoice.tax_authority_name) == "" ? xString._getValueToString(item.invoice.tax_authority_name).Replace("\n", "") : xString._getValueToString(item.invoice.tax_authority_name));
                                            var signTime = vDateTime._convertToDataTime(item.invoice.tax_authority_date);
                                            if (signTime != DateTime.MinValue)
                                            {
                                                dicReplace.Add("seler-sign-date-tax", signTime.ToString(_dtimeFormard));
                                            }
                                            else
                                            {
                                                dicReplace.Add("seler-sign-date-tax", DateTime.Now.ToString(_dtimeFormard));
                                            }
                                        }
                                        // For the two listed issuer names the signature label text
                                        // is set; other issuers leave the template text in place.
                                        if (xString.replaceChar(item.invoice.issuer_name) == "IXVILIA-CA" || xString.replaceChar(item.invoice.issuer_name) == "EFYCA_TEST")
                                        {
                                            dicReplace.Add("lblSignValid", "Signature Valid - EFYCA");
                                        }
                                    }
                                    // Converted invoices show the conversion block, hide the
                                    // signer block and print the converter's name and time;
                                    // otherwise the caption depends on is_digital_invoice.
                                    if (NumberUtils._attemptConvertBool(_modData.data.template.is_template_convert))
                                    {
                                        dicReplaceClass.Add("instance_invoice", "block");
                                        dicReplaceClass.Add("nguoilapky", "none");
                                        dicReplaceClass.Add("nguoichuyendoi", "block");
                                        dicReplaceClass.Add("ngaychuyendoi", "block");
                                        dicReplace.Add("ban-sao", "(Hóa đơn chuyển đổi từ hóa đơn điện tử)");
                                        dicReplace.Add("ban-sao-in-duoi", "(E-Invoice convert)");
                                        dicReplace.Add("nguoi_chuyen_doi", xString._getValueToString(item.invoice.name_print_convert));
                                        var _printTime = vDateTime._convertToDataTime(item.invoice.date_print_convert);
                                        if (_printTime != DateTime.MinValue)
                                        {
                                            // Conversion time is printed with two spaces between
                                            // date and time; when it is missing, a spacing
                                            // placeholder fills the slot.
                                            dicReplace.Add("ngay_chuyen_doi", _printTime.ToString("dd/MM/yyyy  HH:mm"));
                                        }
                                        else
                                        {
                                            dicReplace.Add("ngay_chuyen_doi", "  \\  \\ ");
                                        }
                                    }
                                    else
                                    {
                                        if (NumberUtils._attemptConvertBool(_modData.data.template.is_digital_invoice))
                                        {
                                            // Digital invoices print non-breaking spaces in place
                                            // of both captions.
                                            dicReplace.Add("ban-sao", "&nbsp;&nbsp;&nbsp;&nbsp;");
                                            dicReplace.Add("ban-sao-in-duoi", "&nbsp;&nbsp;&nbsp;&nbsp;");
                                        }
                                        else
                                        {
                                            dicReplace.Add("ban-sao", "(Bản thể hiện của hóa đơn điện tử)");
                                            dicReplace.Add("ban-sao-in-duoi", "(E-Invoice viewer)");
                                        }
                                    }
                                    // All signature elements are hidden when the template disables
                                    // signature display, or when the document is a bill the seller
                                    // has not signed.
                                    if (!NumberUtils._attemptConvertBool(_modData.data.template.is_view_signature) || (!NumberUtils._attemptConvertBool(item.invoice.seller_signed) && NumberUtils._attemptConvertBool(item.invoice.is_bill)))
                                    {
                                        dicReplaceClass.Add("ixvilia-esign-none", "none");
                                        dicReplaceClass.Add("lblSignValid", "none");
                                        dicReplaceClass.Add("lblKyBoi", "none");
                                        dicReplaceClass.Add("lblKyNgay", "none");
                                        dicReplaceClass.Add("seler-sign-date", "none");
                                        dicReplaceClass.Add("seler-sign-name", "none");
                                    }
                                    #endregion

                                    #region P1: mẫu template hóa đơn điện tử
                                    //ghep ket noi qua web _symbol , _number_form
                                    dicReplace.Add("number-form", _modData.data.template.number_form);
                                    // Number form and symbol are printed separately and also
                                    // joined, e.g. form "1" and symbol "K" become "1K" in both the
                                    // main and attachment slots.
                                    dicReplace.Add("symbol", _modData.data.template.symbol);
                                    dicReplace.Add("symbol-number-form", _modData.data.template.number_form + _modData.data.template.symbol);
                                    dicReplace.Add("symbol-number-form-attach", _modData.data.template.number_form + _modData.data.template.symbol);
                                    // Under is_decree_new the seller sign date comes from
                                    // invoice_sign_date, with the current time as fallback, and
                                    // the invoice number is printed exactly as received, also
                                    // replacing the formatted number kept for the footer link.
                                    // Otherwise the number goes through
                                    // InvoiceModel._replaceSoHoaDon and no seller sign date is
                                    // filled.
                                    if (NumberUtils._attemptConvertBool(_modData.data.template.is_decree_new))
                                    {
                                        var signTime = vDateTime._convertToDataTime(item.invoice.invoice_sign_date);
                                        if (signTime != DateTime.MinValue)
                                        {
                                            dicReplace.Add("seler-sign-date", signTime.ToString(_dtimeFormard));
                                        }
                                        else
                                        {
                                            dicReplace.Add("seler-sign-date", DateTime.Now.ToString(_dtimeFormard));
                                        }
                                        // The attachment number is set only in this branch, so
                                        // under the older numbering the attachment's number
                                        // element keeps its template content.
                                        dicReplace.Add("invoice-number", item.invoice.invoice_number);
                                        dicReplace.Add("invoice-number-attach", item.invoice.invoice_number);
                                        _sohoadon = item.invoice.invoice_number;
                                    }
                                    else
                                    {
                                        dicReplace.Add("invoice-number", InvoiceModel._replaceSoHoaDon(NumberUtils._attemptConvertInt(item.invoice.invoice_number)));
                                    }
                                    // mã CQT
                                    if (NumberUtils._attemptConvertBool(item.invoice.is_invoice_with_code) && xString.replaceChar(item.invoice.send_department_status) == "KHONG_DU_DK_CAP_MA")
                                    {
                                        // Invoices that need a tax-authority code but were refused
                                        // one get a fixed text in place of the code.
                                        dicReplace.Add("ma-co-quan-thue", "Không đủ điều kiện cấp mã");
                                    }
                                    else
                                    {
                                        // Otherwise the authority code is printed as received.
                                        dicReplace.Add("ma-co-quan-thue", item.invoice.tax_authority_code);
                                    }

                                    // thong tin nguoi ban
                                    dicReplace.Add("value-8e693984-576d-c322-7843-bdacf97ac189", item.seler.name);

                                    // The seller tax number is printed with a space between
                                    // characters, e.g. "0123" becomes "0 1 2 3".
                                    List<char> _tax_number_prev = xString.replaceChar(item.seler.tax_number).ToList();
                                    dicReplace.Add("value-6e693984-576d-c322-7843-bdacf97ac189", string.Join<char>(" ", _tax_number_prev.Select(c => c).ToList()));
                                    dicReplace.Add("value-7e693984-576d-c322-7843-bdacf97ac189", item.seler.address);
                                    dicReplace.Add("value-9f783984-576d-c322-7843-bdacf97ac189", item.seler.email);
                                    dicReplace.Add("value-8f783984-576d-c322-7843-bdacf97ac189", item.seler.tel);
                                    dicReplace.Add("value-7f783984-576d-c322-7843-bdacf97ac189", item.seler.website);
                                    dicReplace.Add("value-2db1350b-570c-0fa1-08fa-10e67f64c8c7", item.seler.fax);
                                    // The seller bank line prefers the account name on the invoice
                                    // and falls back to the seller's bank name.
                                    dicReplace.Add("value-1db1350b-570c-0fa1-08fa-10e67f64c8c7", (!string.IsNullOrEmpty(item.invoice.seller_bank_account_name) ? item.invoice.seller_bank_account_name : item.seler.bank_name));


                                    // Contact, student and class fields are copied from the
                                    // customer record as text.
                                    dicReplace.Add("value-9c103984-576d-c322-7843-bdacf97ac189", item.customer.contact);
                                    dicReplace.Add("value-9c103984-576d-c322-7843-bdacf97bd888", item.customer.student_name);
                                    dicReplace.Add("value-7d873098-576d-c322-7843-bdacf97ac100", item.customer.class_name);

                                    // thong tin nguoi mua
                                    dicReplace.Add("value-ten-don-vi-hoac-nguoi-nop-tien", (!string.IsNullOrEmpty(item.customer.name) ? item.customer.name : item.customer.contact));
                                    // The payer entry just above falls back to the contact when
                                    // the customer name is empty; the plain customer name field
                                    // below has no fallback.
                                    dicReplace.Add("value-ten-loai-phi-le-phi", item.invoice.fee_name);
                                    dicReplace.Add("value-8c103984-576d-c322-7843-bdacf97ac189", item.customer.name);
                                    dicReplace.Add("value-8d903984-576d-c322-7843-bdacf97ac100", item.customer.tax_number);
                                    dicReplace.Add("value-8e31d4c8-40c2-11ee-be56-0242ac120002", item.customer.email);
                                    dicReplace.Add("value-11111120-549a-01ea-e507-cc7b0ab28a69", item.customer.code);
                                    dicReplace.Add("customer-tax-number", item.customer.tax_number);

                                    dicReplace.Add("value-7c103984-576d-c322-7843-bdacf97ac189", item.customer.address);
                                    dicReplace.Add("value-3a9f145a-549a-01ea-e507-cc7b0ab28a69", item.invoice.payment_option);
                                    dicReplace.Add("value-925b5412-03a6-4544-83ad-c22567faddb8", item.invoice.id_card);
                                    // Bank account and bank name are joined by one space only when
                                    // an account is present, e.g. "123" and "ABC" give "123 ABC",
                                    // while a bank name alone is printed with no leading space.
                                    dicReplace.Add("value-d0f2a367-8ca8-006a-eb0c-cf3261f00a1c", item.customer.bank_account + (string.IsNullOrEmpty(item.customer.bank_account) ? "" : " ") + item.customer.bank_name);


                                    // TT ky
                                    dicReplace.Add("seler-sign-name", xString.replaceChar(item.seler.sign_name) == "" ? item.seler.name : item.seler.sign_name);

                                    // Ti gia
                                    if (!NumberUtils._attemptConvertBool(_modData.data.template.is_view_template))
                                    {
                                        // The exchange rate is printed only outside view-template
                                        // mode and when currency_old is not VND. A non-empty
                                        // currency_old uses the old rate and currency; otherwise
                                        // the current ones are used, e.g. rate "24000" with
                                        // currency "USD" gives "24000 VND / USD".
                                        if (xString.replaceChar(item.invoice.currency_old) != "VND")
                                        {
                                            if (xString.replaceChar(item.invoice.currency_old) != "")
                                            {
                                                dicReplace.Add("value-e0f2a367-8ca8-006a-eb0c-cf3261f00a1c", xString.replaceChar(item.invoice.exchange_rate_old) + " VND / " + xString.replaceChar(item.invoice.currency_old));
                                            }
                                            else
                                            {
                                                dicReplace.Add("value-e0f2a367-8ca8-006a-eb0c-cf3261f00a1c", xString.replaceChar(item.invoice.exchange_rate) + " VND / " + xString.replaceChar(item.invoice.currency));
                                            }
                                        }
                                    }
                                    // Currency and note are printed regardless of view mode.
                                    dicReplace.Add("value-f0f2a367-8ca8-006a-eb0c-cf3261f00999", item.invoice.currency);
                                    dicReplace.Add("value-f0f2a367-8ca8-006a-eb0c-cf3261f00a1c", item.invoice.note_on_invoice);
                                    // Invoice detail is added only when present, so an empty
                                    // detail leaves that element's template content untouched.
                                    if (xString.replaceChar(item.invoice.invoice_detail) != "")
                                    {
                                        dicReplace.Add("chitiethoadon", item.invoice.invoice_detail);
                                    }
                                    // Status overlays: the cancelled, replaced and adjusted states
                                    // each load a PNG into a class field when the file exists; a
                                    // missing file leaves the field null.
                                    if (item.invoice.process_invoice == "HD_XOA")
                                    {
                                        /* mẫu bản in giấy báo hỏng thay thế */
                                        if (_modData.data.template.type_view == "bien_lai")
                                            filePath = filePathBLXoa;
                                        if (File.Exists(filePath))
                                        {
                                            // The second argument asks GDI+ to apply the image's
                                            // embedded colour management on load.
                                            imageXoaBo = Image.FromFile(filePath, true);
                                        }
                                    }
                                    if (item.invoice.process_invoice == "HD_BI_THAY_THE")
                                    {
                                        string filePathBiThayThe = vPublib.PathFileImages + "BiThayThe.png";
                                        if (File.Exists(filePathBiThayThe))
                                        {
                                            imageBiThayThe = Image.FromFile(filePathBiThayThe, true);
                                        }
                                    }
                                    if (item.invoice.process_invoice == "HD_BI_DIEU_CHINH")
                                    {
                                        string filePathBiDieuChinh = vPublib.PathFileImages + "BiDieuChinh.png";
                                        if (File.Exists(filePathBiDieuChinh))
                                        {
                                            imageBiDieuChinh = Image.FromFile(filePathBiDieuChinh, true);
                                        }
                                    }

                                    // Thong tin hoa don
                                    if (item.invoice.invoice_options != null && item.invoice.invoice_options.Count > 0)
                                    {
                                        // Free-form invoice options are added under "value-" plus
                                        // their code. Date-typed values are reformatted to
                                        // dd/MM/yyyy, and a date that cannot be parsed is dropped
                                        // rather than printed raw.
                                        foreach (var _c in item.invoice.invoice_options)
                                        {
                                            if (xString.replaceChar(_c.data_type) == "ngay" && xString.replaceChar(_c.value) != "")
                                            {
                                                DateTime _date = vDateTime._convertToDataTime(_c.value);
                                                if (_date != DateTime.MinValue) dicReplace.Add("value-" + _c.code, _date.ToString("dd/MM/yyyy"));
                                            }
                                            else
                                            {
                                                dicReplace.Add("value-" + _c.code, _c.value);
                                            }

                                        }
                                    }
                                    // Thông tin phiếu xuất kho
                                    if (item.invoice.delivery_order_date != null)
                                    {
                                        // The delivery order date is nullable; when present it is
                                        // split into day, month and year like the invoice date.
                                        DateTime signTime = item.invoice.delivery_order_date.Value;
                                        dicReplace.Add("NgayXuat", signTime.ToString("dd"));
                                        dicReplace.Add("ThangXuat", signTime.ToString("MM"));
                                        dicReplace.Add("NamXuat", signTime.ToString("yyyy"));
                                    }
                                    // Delivery fields are added for every invoice; templates
                                    // without the matching class names are unaffected, since each
                                    // generated statement checks that the element exists.
                                    dicReplace.Add("value-1g399973-576d-c322-7843-bdacf97ac189", item.invoice.delivery_order_number);
                                    dicReplace.Add("value-3g399973-576d-c322-7843-bdacf97ac189", item.invoice.delivery_order_by);
                                    dicReplace.Add("value-4g399973-576d-c322-7843-bdacf97ac189", item.invoice.delivery_order_content);
                                    dicReplace.Add("value-5g399973-576d-c322-7843-bdacf97ac189", item.invoice.delivery_by);
                                    dicReplace.Add("value-6g399973-576d-c322-7843-bdacf97ac189", item.invoice.transportation_contract);
                                    dicReplace.Add("value-7g399973-576d-c322-7843-bdacf97ac189", item.invoice.transportation_method);
                                    dicReplace.Add("value-8g399973-576d-c322-7843-bdacf97ac189", item.invoice.from_warehouse_name);
                                    dicReplace.Add("value-9g399973-576d-c322-7843-bdacf97ac189", item.invoice.to_warehouse_name);
                                    dicReplace.Add("tong-thuc-xuat", item.invoice.number_real_export);
                                    dicReplace.Add("tong-thuc-nhap", item.invoice.number_real_import);
                                    dicReplace.Add("tong-so-luong", item.invoice.total_quantity);
                                    // The converted total gets the VND suffix only when present,
                                    // e.g. "1.000.000" becomes "1.000.000 VND".
                                    if (xString.replaceChar(item.invoice.total_payment_vnd) != "")
                                    {
                                        dicReplace.Add("tong-tien-sau-quy-doi", item.invoice.total_payment_vnd + " VND");
                                    }

                                    dicReplace.Add("value-11111119-549a-01ea-e507-cc7b0ab28a69", item.invoice.place_of_delivery);
                                    dicReplace.Add("value-11111125-549a-01ea-e507-cc7b0ab28a69", item.invoice.shiping_point);

                                    //template biên bản truyền thống Mantisbt #20619
                                    if (xString.replaceChar(_modData.data.template.invoice_type) == "HDBTSC")
                                    {
                                        // HDBTSC templates get their own field set; the date parts
                                        // come from xDateTime.toStringFormat with the part format
                                        // as second argument, and the warehouse and export dates
                                        // also pass "dd/MM/yyyy" as the third.
                                        dicReplace.Add("value-3c928152-f453-577e-1fc7-d0b314d59649", item.invoice.delivery_order_number);
                                        dicReplace.Add("value-566ce9e6-7c37-aaf0-d8de-f9b68ea050bd", item.invoice.delivery_order_content);
                                        dicReplace.Add("value-b6daa3dd-47c7-22d9-5fbd-a6403bb6d7ff", item.invoice.place_of_delivery);
                                        dicReplace.Add("value-d6eb9f12-448d-8553-7f79-074ff219642e", xDateTime.toStringFormat(item.invoice.delivery_order_date, "dd", null));
                                        dicReplace.Add("value-da880745-3338-f9e9-b439-981f16b676fd", xDateTime.toStringFormat(item.invoice.delivery_order_date, "MM", null));
                                        dicReplace.Add("value-e9ce457b-26c4-015d-31a2-53eb978976b0", xDateTime.toStringFormat(item.invoice.delivery_order_date, "yyyy", null));
                                        dicReplace.Add("value-6a3c772c-53e0-07b8-420f-a0991cefb527", xString._getValueToString(item.invoice.from_warehouse_name));
                                        dicReplace.Add("value-2c9d3024-3a96-d34e-b7fb-321728259168", xDateTime.toStringFormat(item.invoice.from_warehouse_date, "dd", "dd/MM/yyyy"));
                                        dicReplace.Add("value-561c6b81-51cd-57e7-16ef-6c564f7d7884", xDateTime.toStringFormat(item.invoice.from_warehouse_date, "MM", "dd/MM/yyyy"));
                                        dicReplace.Add("value-e2f37d0a-436c-bb27-ff19-b714783be802", xDateTime.toStringFormat(item.invoice.from_warehouse_date, "yyyy", "dd/MM/yyyy"));
                                        dicReplace.Add("value-7ebe7bf1-14b8-7c83-2e1b-fc17a450fd11", xDateTime.toStringFormat(item.invoice.export_time, "dd", "dd/MM/yyyy"));
                                        dicReplace.Add("value-b50d8f6c-8124-c456-d701-7bc333657571", xDateTime.toStringFormat(item.invoice.export_time, "MM", "dd/MM/yyyy"));
                                        dicReplace.Add("value-8620466d-bfa7-6f55-5d24-8c66a27ba783", xDateTime.toStringFormat(item.invoice.export_time, "yyyy", "dd/MM/yyyy"));
                                    }

                                    // NQ 70/2025
                                    dicReplace.Add("value-nq70-ma-don-vi-qhns", item.invoice.buyer_budgetary_unit_code);
                                    // Buyer budget unit code and passport are filled for every
                                    // invoice.
                                    dicReplace.Add("value-nq70-so-ho-chieu", item.invoice.buyer_passport);
                                    // The taxpayer phone element is always cleared.
                                    dicReplace.Add("dien-thoai-nnt", "");

                                    // Vehicle, contract and service fields are copied as text;
                                    // they only show when the template contains the fixed class
                                    // names used as keys.
                                    dicReplace.Add("value-11111112-549a-01ea-e507-cc7b0ab28a69", item.invoice.vsb_number);
                                    dicReplace.Add("value-11111113-549a-01ea-e507-cc7b0ab28a69", item.invoice.license_number);
                                    dicReplace.Add("value-11111114-549a-01ea-e507-cc7b0ab28a69", item.invoice.model);
                                    dicReplace.Add("value-11111115-549a-01ea-e507-cc7b0ab28a69", item.invoice.color);
                                    dicReplace.Add("value-11111116-549a-01ea-e507-cc7b0ab28a69", item.invoice.invoice_engine_number);
                                    dicReplace.Add("value-11111117-549a-01ea-e507-cc7b0ab28a69", item.invoice.invoice_chassis_number);
                                    dicReplace.Add("value-11111118-549a-01ea-e507-cc7b0ab28a69", item.invoice.manufacture_year);
                                    dicReplace.Add("value-11111111-576d-c322-7843-bdacf97ac100", item.invoice.contract_number);
                                    dicReplace.Add("environmental_fee", item.invoice.environmental_fee);
                                    dicReplace.Add("value-11111122-549a-01ea-e507-cc7b0ab28a69", item.invoice.expire_payment);
                                    dicReplace.Add("value-11111123-549a-01ea-e507-cc7b0ab28a69", item.invoice.wip_number);
                                    dicReplace.Add("value-11111124-549a-01ea-e507-cc7b0ab28a69", item.invoice.in_out_date);
                                    dicReplace.Add("value-11111126-549a-01ea-e507-cc7b0ab28a69", item.invoice.license_plate);
                                    dicReplace.Add("value-11111127-549a-01ea-e507-cc7b0ab28a69", item.invoice.invoice_internal_number);
                                    dicReplace.Add("value-11111128-549a-01ea-e507-cc7b0ab28a69", item.invoice.kilometer_number);
                                    dicReplace.Add("value-11111121-549a-01ea-e507-cc7b0ab28a69", item.customer.tel);
                                    dicReplace.Add("value-11111129-549a-01ea-e507-cc7b0ab28a69", item.invoice.health_insurance_code);
                                    dicReplace.Add("value-22222221-549a-01ea-e507-cc7b0ab28a69", item.invoice.the_order);

                                    // Thu hoi thu phí nhường quyền
                                    dicReplace.Add("fare_refund_total", item.invoice.fare_refund_total);
                                    // Refund totals use their own field names as class names.
                                    dicReplace.Add("vat_amount_refund_total", item.invoice.vat_amount_refund_total);
                                    dicReplace.Add("other_tax_refund_total", item.invoice.other_tax_refund_total);
                                    dicReplace.Add("other_charge_refund_total", item.invoice.other_charge_refund_total);
                                    dicReplace.Add("total_payment_refund_total", item.invoice.total_payment_refund_total);
                                    dicReplace.Add("fare_refund_service", item.invoice.fare_refund_service);
                                    dicReplace.Add("vat_amount_refund_service", item.invoice.vat_amount_refund_service);
                                    dicReplace.Add("other_tax_refund_service", item.invoice.other_tax_refund_service);
                                    dicReplace.Add("other_charge_refund_service", item.invoice.other_charge_refund_service);
                                    dicReplace.Add("total_payment_refund_service", item.invoice.total_payment_refund_service);
                                    dicReplace.Add("vat_rate_refund_service", item.invoice.vat_rate_refund_service);

                                    // Hoa don homestay
                                    dicReplace.Add("value-59d8183b-ecc3-44d4-8e8e-88be6321a27e", item.invoice.buyer_passport);
                                    // The passport number also fills the homestay passport field,
                                    // so buyer_passport appears under two keys.
                                    dicReplace.Add("value-9aae3503-8625-407d-bdcf-0c0a0947db91", item.invoice.passport_date);
                                    dicReplace.Add("value-7bf1aa83-aa09-4808-af74-b4311e85ff28", item.invoice.passport_expiration_date);
                                    dicReplace.Add("value-64203b0c-e6ff-4ea4-bbec-4a3153be7d53", item.invoice.nationality);
                                    // TT hóa đơn BHXH
                                    dicReplace.Add("value-so-bien-lai", item.invoice.receipt_code_number);
                                    dicReplace.Add("value-ky-hieu-bhxh", item.invoice.receipt_code_series);

                                    // đưa giá trị vào từ file lib json
                                    dicReplace.Add("valuefix-ky-hieu-bhxh", "");
                                    // These two fixed BHXH fields are always blanked.
                                    dicReplace.Add("valuefix-so-bien-lai", "");
                                    // BHXH receipt fields are copied as text without any date
                                    // parsing.
                                    dicReplace.Add("value-ma-nhan-vien-thu", item.invoice.cashier_code);
                                    dicReplace.Add("value-ma-so-bhxh", item.invoice.social_security_number);
                                    dicReplace.Add("value-loai-hinh-tham-gia", item.invoice.type_participation);
                                    dicReplace.Add("value-hsd-tu-ngay", item.invoice.from_day);
                                    dicReplace.Add("value-hsd-den-ngay", item.invoice.to_day);
                                    dicReplace.Add("value-hsd-tu-thang", item.invoice.from_month);
                                    dicReplace.Add("value-hsd-den-thang", item.invoice.to_month);
                                    // Order extensions are read from the first order only, with
                                    // the same date handling as invoice options; a code that
                                    // repeats an invoice option code throws on Add.
                                    if (item.order != null && item.order.Count > 0)
                                    {
                                        if (item.order[0].extension != null && item.order[0].extension.Count > 0)
                                        {
                                            foreach (var _c in item.order[0].extension)
                                            {
                                                if (xString.replaceChar(_c.data_type) == "ngay" && xString.replaceChar(_c.value) != "")
                                                {
                                                    DateTime _date = vDateTime._convertToDataTime(_c.value);
                                                    if (_date != DateTime.MinValue) dicReplace.Add("value-" + _c.code, _date.ToString("dd/MM/yyyy"));
                                                }
                                                else
                                                {
                                                    dicReplace.Add("value-" + _c.code, _c.value);
                                                }

                                            }
                                        }
                                        // The first order's item name also fills a single field
                                        // outside the product table.
                                        dicReplace.Add("value-8l873098-576d-c322-7843-bdacf97ac100", item.order[0].item_name);
                                    }
                                    // in bảng danh sách sản phẩm
                                    _script += BuildTableScript(item, _modData, _eight);
                                    //Thuế miên giảm
                                    if (NumberUtils._attemptConvertBool(item.invoice.is_exemption_decree) && xString.replaceChar(item.invoice.text_exemption_decree) != "")
                                    {
                                        // The exemption note is emitted as script that inserts a
                                        // new row at index 1 of the first report-body table and
                                        // writes the text with the amount from
                                        // text_exemption_decree; it comes after the product table
                                        // script, so it runs later in the same script block.
                                        _script += "\r\n                                                var Td92 = \"<td colspan='100' class='col-span-full'>\";"
                                            + "\r\n                                                Td92 += \"<div style='text-align:right'>\";"
                                            + "\r\n                                                Td92 += \"<p class='thue-mien-giam-covid19'></p>\";"
                                            + "\r\n                                                Td92 += \"</div>\";"
                                            + "\r\n                                                Td92 += \"</td>\";"
                                            + "\r\n                                                var tableRef = document.getElementsByClassName('report-body')[0];"
                                            + "\r\n                                                var newRow   = tableRef.insertRow(1);"
                                            + "\r\n                                                newRow.className = 'detail-sumary text-left';"
                                            + "\r\n                                                newRow.innerHTML = Td92;"
                                            + "\r\n                                                if(document.getElementsByClassName('thue-mien-giam-covid19')[0])"
                                            + "\r\n                                                    document.getElementsByClassName('thue-mien-giam-covid19')[0].innerHTML ="
                                            + "\r\n                                                        'Đã giảm " + item.invoice.text_exemption_decree + " tương ứng 30% mức tỷ lệ để tính thuế giá trị gia tăng theo Nghị quyết số 406/NQ-UBTVQH15';\r\n                                                ";
                                    }
                                    //Nghị quyết 43/2022 hỗ trợ giảm thuế GTGT
                                    if (NumberUtils._attemptConvertBool(item.invoice.is_resolution_43) && xString.replaceChar(item.invoice.money_resolution_43) != "")
                                    {
                                        // The resolution 43 note uses the same row-insertion
                                        // pattern; the resolution number printed is
                                        // item.invoice.resolution when given, otherwise a fixed
                                        // default.
                                        _script += "var Td43 = \"<td colspan='100' class='col-span-full'>\";\n";
                                        _script += "Td43 += \"<div style='text-align:right'>\";\n";
                                        _script += "Td43 += \"<p class='thue-mien-giam-nq43'></p>\";\n";
                                        _script += "Td43 += \"</div>\";\n";
                                        _script += "Td43 += \"</td>\";\n";
                                        _script += "var tableRef = document.getElementsByClassName('report-body')[0];\n";
                                        _script += "var newRow = tableRef.insertRow(1);\n";
                                        _script += "newRow.className = 'detail-sumary text-left';\n";
                                        _script += "newRow.innerHTML = Td43;\n";
                                        _script += "if(document.getElementsByClassName('thue-mien-giam-nq43')[0]);\n";
                                        if (xString.replaceChar(item.invoice.resolution) != "")
                                            _script += "document.getElementsByClassName('thue-mien-giam-nq43')[0].innerHTML = 'Đã giảm " + item.invoice.money_resolution_43 + " tương ứng 20% mức tỷ lệ % để tính thuế giá trị gia tăng theo Nghị quyết số " + xString.replaceChar(item.invoice.resolution) + "';\n";
                                        else
                                            _script += "document.getElementsByClassName('thue-mien-giam-nq43')[0].innerHTML = 'Đã giảm " + item.invoice.money_resolution_43 + " tương ứng 20% mức tỷ lệ % để tính thuế giá trị gia tăng theo Nghị quyết số 43/2022/QH15';\n";
                                    }

                                    // lấy total
                                    dicReplace.Add("TIEN_HH_DV_GTGT_KKKNT", item.invoice.total_amount_product_vat_kkknt);
                                    // Totals are copied as text keyed by class name; no arithmetic
                                    // is done here, so amounts must arrive already formatted.
                                    dicReplace.Add("TIEN_THANH_TOAN_KKKNT", item.invoice.total_amount_with_vat_kkknt);
                                    // The KKKNT tax slot shows display_vat rather than a field
                                    // with a KKKNT suffix.
                                    dicReplace.Add("TIEN_THUE_GTGT_KKKNT", item.invoice.display_vat);


                                    dicReplace.Add("TIEN_HH_DV_GTGT_KHONG_THUE", item.invoice.amount_product_without_vat_kthue);
                                    dicReplace.Add("TIEN_HH_DV_GTGT0", item.invoice.amount_product_without_vat_0);
                                    dicReplace.Add("TIEN_HH_DV_GTGT5", item.invoice.amount_product_without_vat_5);
                                    dicReplace.Add("TIEN_HH_DV_GTGT8", item.invoice.amount_product_without_vat_8);
                                    dicReplace.Add("TIEN_HH_DV_GTGT10", item.invoice.amount_product_without_vat_10);
                                    dicReplace.Add("TONG_TIEN_HH_DV_GTGT", item.invoice.total_amount_product_without_vat);
                                    dicReplace.Add("TIEN_HH_DV_GTGT5_26", item.invoice.total_amount_product_vat_other);

                                    dicReplace.Add("TIEN_THUE_GTGT", item.invoice.amount_vat_kthue);
                                    dicReplace.Add("TIEN_THUE_GTGT0", item.invoice.amount_vat_0);
                                    dicReplace.Add("TIEN_THUE_GTGT5", item.invoice.amount_vat_5);
                                    dicReplace.Add("TIEN_THUE_GTGT8", item.invoice.amount_vat_8);
                                    dicReplace.Add("TIEN_THUE_GTGT10", item.invoice.amount_vat_10);
                                    dicReplace.Add("TONG_TIEN_THUE_GTGT", item.invoice.total_amount_vat);
                                    dicReplace.Add("TIEN_THUE_GTGT5_26", item.invoice.amount_vat_other);

                                    dicReplace.Add("TIEN_THANH_TOAN_KHONG_THUE", item.invoice.total_amount_with_vat_kthue);
                                    dicReplace.Add("TIEN_THANH_TOAN_GTGT0", item.invoice.total_amount_with_vat_0);
                                    dicReplace.Add("TIEN_THANH_TOAN_GTGT5", item.invoice.total_amount_with_vat_5);
                                    dicReplace.Add("TIEN_THANH_TOAN_GTGT8", item.invoice.total_amount_with_vat_8);
                                    dicReplace.Add("TIEN_THANH_TOAN_GTGT10", item.invoice.total_amount_with_vat_10);
                                    dicReplace.Add("TONG_TIEN_THANH_TOAN", item.invoice.total_amount_with_vat);
                                    dicReplace.Add("TIEN_THANH_TOAN_GTGT5_26", item.invoice.amount_after_vat_other);

                                    //Bill VAT Italy
                                    dicReplace.Add("total-amount-product-without-vat", item.invoice.total_amount_product_without_vat);

                                    // Marker rates such as "KCT" or "-" are printed as they are.
                                    // Other rates get a percent sign only outside view-template
                                    // mode: "5% x 70" becomes "5% x 70%" and "10" becomes "10 %".
                                    // In view-template mode no vat-percentage entry is added.
                                    if (item.invoice.vat_percentage == "-" || item.invoice.vat_percentage == "/" || item.invoice.vat_percentage == "x" || item.invoice.vat_percentage == "KKKNT" || item.invoice.vat_percentage == "KHAC" || item.invoice.vat_percentage == "KCT")
                                        dicReplace.Add("vat-percentage", item.invoice.vat_percentage);
                                    else
                                    {
                                        if (!NumberUtils._attemptConvertBool(_modData.data.template.is_view_template))
                                        {
                                            if (item.invoice.vat_percentage == "5% x 70" || item.invoice.vat_percentage == "10% x 70")
                                                dicReplace.Add("vat-percentage", item.invoice.vat_percentage + "%");
                                            else
                                                dicReplace.Add("vat-percentage", item.invoice.vat_percentage + " %");
                                        }
                                    }
                                    // The remaining totals, fees and ticket amounts are copied
                                    // straight from the invoice record.
                                    dicReplace.Add("total-amount-vat", item.invoice.total_amount_vat);
                                    dicReplace.Add("total-orther", item.invoice.total_other);
                                    dicReplace.Add("total-money-ticket-return", item.invoice.money_ticket_return);
                                    dicReplace.Add("total-amount-ticket-without-vat", item.invoice.total_ticket_with_vat);
                                    dicReplace.Add("money-service-ticket", item.invoice.money_service_ticket);
                                    dicReplace.Add("money-service", item.invoice.money_service);
                                    dicReplace.Add("vat-percentage-service-ticket", item.invoice.vat_service_ticket);
                                    dicReplace.Add("total-amount-vat-service-ticket", item.invoice.total_vat_service_ticket);
                                    dicReplace.Add("total-amount-service-ticket-without-vat", item.invoice.total_service_ticket_with_vat);
                                    dicReplace.Add("invoice-discount", item.invoice.discount);
                                    dicReplace.Add("total-amount-discount", item.invoice.total_amount_discount);
                                    dicReplace.Add("registry-fee", item.invoice.registry_fee);
                                    dicReplace.Add("other-fee", item.invoice.other_fee);
                                    dicReplace.Add("other-tax", item.invoice.other_tax);
                                    dicReplace.Add("other-charge", item.invoice.other_charge);
                                    dicReplace.Add("total-ticket", item.invoice.total_ticket);
                                    dicReplace.Add("total-payment", item.invoice.total_payment);
                                    // The word total is prefixed with a non-breaking space entity,
                                    // while the second word field gets the bare text.
                                    dicReplace.Add("total-payment-word", "&nbsp" + item.invoice.total_payment_word);
                                    dicReplace.Add("value-1h883984-576d-c322-7843-bdacf97ac189", item.invoice.total_payment_word);
                                    // The replacement loop below only fills the first element of
                                    // each class, so a second total-payment element is set
                                    // separately here.
                                    _script += "\r\n                                            if(document.getElementsByClassName('total-payment')[1])\r\n                                                document.getElementsByClassName('total-payment')[1].innerHTML = '" + item.invoice.total_payment + "';";

                                    // tao ma qrc'
                                    if (xString.replaceChar(item.invoice.qr_code) != "")
                                    {
                                        // The QR content is turned into a Base64 PNG by
                                        // _base64QrCode and set as the background image of the
                                        // first qrcode element, if there is one.
                                        var _base64QrCodeIcon = _base64QrCode(xString.replaceChar(item.invoice.qr_code));
                                        _script += "\r\n                                                if (document.getElementsByClassName('qrcode')[0]) {"
                                            + "\r\n                                                    document.getElementsByClassName('qrcode')[0].style.backgroundImage ="
                                            + "\r\n                                                        \"url('data:image/png;base64," + _base64QrCodeIcon + "')\";"
                                            + "\r\n                                                }"
                                            + "\r\n                                                ";
                                    }

                                    // Table border rules are added only for invoices with a
                                    // positive number. They are appended to the text of the
                                    // element with id tthanghoa, so they come after its existing
                                    // rules and win over them for the same selectors.
                                    if (NumberUtils._attemptConvertInt(item.invoice.invoice_number) > 0)
                                    {
                                        // An empty multipages_option gives the single-page rules
                                        // that drop top borders.
                                        if (xString.replaceChar(item.invoice.multipages_option) == "")
                                        {
                                            _script += "\r\n" +
                                            "                                                    if (document.getElementById('tthanghoa')) {\r\n" +
                                            "                                                        document.getElementById('tthanghoa').childNodes[0].data =\r\n" +
                                            "                                                            document.getElementById('tthanghoa').childNodes[0].data\r\n" +
                                            "                                                            + '#tbDetail .detail-data td {border-width:0px 0px 1px 1px;}'\r\n" +
                                            "                                                            + '#tbDetail .detail-sumary td {border-width:0px 1px 1px 1px;}';\r\n" +
                                            "                                                    }\r\n" +
                                            "                                                    ";
                                        }
                                        else
                                        {
                                            // Multipage invoices and the attachment pass get full
                                            // borders with a light top colour; when multipages is
                                            // off on the attachment pass, both blocks are appended
                                            // and the later single-page rules override the
                                            // overlapping declarations.
                                            if (NumberUtils._attemptConvertBool(item.invoice.multipages_option) || i == 1)
                                            {
                                                _script += "\r\n" +
                                                "                                                        if (document.getElementById('tthanghoa')) {\r\n" +
                                                "                                                            document.getElementById('tthanghoa').childNodes[0].data =\r\n" +
                                                "                                                                document.getElementById('tthanghoa').childNodes[0].data\r\n" +
                                                "                                                                + '#tbDetail .detail-data td {border-width:1px 0px 1px 1px;border-top-color:#dfdfdf}'\r\n" +
                                                "                                                                + '#tbDetail .detail-data td:last-child{border-top-color:#dfdfdf}'\r\n" +
                                                "                                                                + '#tbDetail .detail-sumary td {border-width:1px 1px 1px 1px;border-top-color:#dfdfdf}'\r\n" +
                                                "                                                                + '#tbDetail .report-body td {border-top-color:#dfdfdf}';\r\n" +
                                                "                                                        }\r\n" +
                                                "                                                        ";
                                            }
                                            if (!NumberUtils._attemptConvertBool(item.invoice.multipages_option))
                                            {
                                                _script += "\r\n" +
                                                "                                                        if (document.getElementById('tthanghoa')) {\r\n" +
                                                "                                                            document.getElementById('tthanghoa').childNodes[0].data =\r\n" +
                                                "                                                                document.getElementById('tthanghoa').childNodes[0].data\r\n" +
                                                "                                                                + '#tbDetail .detail-data td {border-width:0px 0px 1px 1px;}'\r\n" +
                                                "                                                                + '#tbDetail .detail-sumary td {border-width:0px 1px 1px 1px;}';\r\n" +
                                                "                                                        }\r\n" +
                                                "                                                        ";
                                            }
                                        }
                                    }

                                    // Display changes are written before content changes; each
                                    // statement checks that the class exists first, so absent
                                    // placeholders are skipped silently.
                                    foreach (KeyValuePair<string, string> _key in dicReplaceClass)
                                        _script += "\r\n                                                if(document.getElementsByClassName('" + _key.Key + "')[0])\r\n                                                    document.getElementsByClassName('" + _key.Key + "')[0].style.display = '" + _key.Value + "';";

                                    // Values pass through xString.replaceChar before being placed
                                    // inside a single-quoted JavaScript string.
                                    foreach (KeyValuePair<string, string> _key in dicReplace)
                                        _script += "\r\n                                                if(document.getElementsByClassName('" + _key.Key + "')[0])\r\n                                                    document.getElementsByClassName('" + _key.Key + "')[0].innerHTML = '" + xString.replaceChar(_key.Value) + "';";
                                    #endregion

                                    // Check hóa đơn >= 21
                                    bool isCheck = false;
                                    // Page-fit loop: for single-page invoices outside
                                    // view-template mode it renders into a throwaway document and
                                    // then rebuilds contents from
                                    // _objTypeForms._scriptRowEmptyPages and
                                    // _scriptRowEmptyLastPage, which start empty here, until the
                                    // layout settles.
                                    int _checkLoop = 0;
                                    // Both empty-row scripts are cleared per pass so padding from
                                    // a previous invoice or pass is not reused.
                                    _objTypeForms._scriptRowEmptyPages = "";
                                    _objTypeForms._scriptRowEmptyLastPage = "";
                                    // Result of the most recent first-mode trial render; later
                                    // iterations compare against its EndPageIndex and
                                    // EndPageBounds.
                                    AddElementResult _result = null;
                                    while (true)
                                    {
                                        // Contents are rebuilt at the top of every iteration,
                                        // before any exit test, so the break that follows an
                                        // adjustment still leaves the latest empty-row script in
                                        // contents.
                                        string _scriptBefor = _script + _objTypeForms._scriptRowEmptyPages;
                                        // The closing script and html tags go only into the
                                        // assembled copy, so _script itself stays open for the
                                        // next iteration.
                                        string _scriptAfter = _scriptBefor + "</script>\n";
                                        contents = html + _scriptAfter + "</html>";
                                        // indexPage is reset for the main pass only.
                                        if (i == 0)
                                            indexPage = 0;
                                        // Trial rendering is skipped, and the loop ends at once,
                                        // in view-template mode, for multipage invoices and on the
                                        // attachment pass.
                                        if (!(!NumberUtils._attemptConvertBool(_modData.data.template.is_view_template) && !NumberUtils._attemptConvertBool(item.invoice.multipages_option)) || i == 1) isCheck = true;
                                        // The limit is tested before isCheck, and _checkLoop grows
                                        // once per trial render, so once 21 trial renders have run
                                        // the next iteration sets the error flag before isCheck is
                                        // looked at.
                                        if (_checkLoop > 20)
                                        {
                                            // The flag also breaks the pass loop and the item
                                            // loop, and the response becomes an error.
                                            isCheckViewPage = true;
                                            break;
                                        }
                                        if (isCheck)
                                            break;
                                        _checkLoop++;

                                        // Trial renders go into a separate Document that is then
                                        // dropped, so only the final render reaches the output.
                                        var document_Temp = new Document();
                                        AddElementResult _textResult = null;
                                        PdfPage page_Temp = null;
                                        // Each trial uses a new converter over the current
                                        // contents, with an empty base URL.
                                        var converter_Temp = new HtmlToPdfElement(contents, "");
                                        // Page size and orientation mirror the final render: A4
                                        // portrait by default, and A4 or A5 landscape with zero
                                        // margins.
                                        switch (xString.replaceChar(_modData.data.template.paper_size))
                                        {
                                            case "A4_DOC":
                                                page_Temp = document_Temp.Pages.AddNewPage();
                                                break;
                                            case "A4_NGANG":
                                                page_Temp = document_Temp.Pages.AddNewPage(PdfPageSize.A4, new Margins(0, 0, 0, 0), PdfPageOrientation.Landscape);
                                                break;
                                            case "A5_NGANG":
                                                page_Temp = document_Temp.Pages.AddNewPage(PdfPageSize.A5, new Margins(0, 0, 0, 0), PdfPageOrientation.Landscape);
                                                break;
                                            default:
                                                page_Temp = document_Temp.Pages.AddNewPage();
                                                break;
                                        }

                                        // Cho phép hiển thị thể ngang                                             
                                        converter_Temp.HtmlViewerWidth = 794;
                                        // Converter settings match the final render; the
                                        // converter, row height and height string are placed on
                                        // _objTypeForms before the render that raises the
                                        // after-page event.
                                        converter_Temp.BottomSpacing = _objTypeForms.bottomSpacing;
                                        converter_Temp.ConversionDelay = 0;
                                        converter_Temp.ClipHtmlView = true;
                                        converter_Temp.ImagesScalingEnabled = true;
                                        _objTypeForms.htmlToPdfElement = converter_Temp;
                                        _objTypeForms.rowHeight = _rowHeight;
                                        _objTypeForms.height = _eight;
                                        // Thu lan 1
                                        if (_checkLoop == 1 || (_result != null && _result.EndPageBounds.Bottom < 50f))
                                        {
                                            // The first trial, or a retry when the previous
                                            // first-mode result ended within 50 points of the top
                                            // of its last page, attaches
                                            // htmlToPdfConverter_GenerateRowEmpty; if the content
                                            // fits on one page (EndPageIndex 0) no adjustment is
                                            // needed.
                                            converter_Temp.AfterRenderPdfPageEvent += new AfterRenderPdfPageDelegate(htmlToPdfConverter_GenerateRowEmpty);
                                            _result = page_Temp.AddElement(converter_Temp);
                                            if (_result.EndPageIndex == 0)
                                                isCheck = true;
                                        }
                                        else
                                        {
                                            // Otherwise the contents, now carrying the empty-row
                                            // script, are rendered without the handler; if they
                                            // end on a later page than the first-mode result, e.g.
                                            // index 2 against 1, the last-page variant replaces
                                            // the script. Either way the next iteration rebuilds
                                            // contents and exits.
                                            _textResult = page_Temp.AddElement(converter_Temp);
                                            if (_result.EndPageIndex < _textResult.EndPageIndex)
                                            {
                                                _objTypeForms._scriptRowEmptyPages = _objTypeForms._scriptRowEmptyLastPage;
                                                isCheck = true;
                                            }
                                            else isCheck = true;
                                        }
                                    }
                                    // A page-fit failure stops this item's passes; the check after
                                    // the pass loop stops the remaining items.
                                    if (isCheckViewPage)
                                        break;

                                    /** làm dòng mã tra cứu và link fix ở bottom trang cuối cùng **/
                                    PdfPage _page = null;
                                    // The final render takes the settled contents into the shared
                                    // output document.
                                    var converter = new HtmlToPdfElement(contents, "");

                                    // Same page selection as the trial render, so the final layout
                                    // uses the page size the trials measured.
                                    switch (xString.replaceChar(_modData.data.template.paper_size))
                                    {
                                        case "A4_DOC":
                                            _page = document.Pages.AddNewPage();
                                            break;
                                        case "A4_NGANG":
                                            _page = document.Pages.AddNewPage(PdfPageSize.A4, new Margins(0, 0, 0, 0), PdfPageOrientation.Landscape);
                                            break;
                                        case "A5_NGANG":
                                            _page = document.Pages.AddNewPage(PdfPageSize.A5, new Margins(0, 0, 0, 0), PdfPageOrientation.Landscape);
                                            break;
                                        default:
                                            _page = document.Pages.AddNewPage();
                                            break;
                                    }

                                    // Page counters are reset for the main pass and are not reset
                                    // here on the attachment pass.
                                    if (i == 0)
                                    {
                                        indexPage = 0;
                                        totalPage = 0;
                                    }
                                    // Before and after page events are attached only to this
                                    // converter, not to the trial ones; width, spacing, delay,
                                    // clipping and scaling match the trial settings.
                                    converter.BeforeRenderPdfPageEvent += new BeforeRenderPdfPageDelegate(htmlToPdfConverter_BeforeRenderPdfPageEvent);
                                    // Cho phép hiển thị thể ngang                                             
                                    converter.HtmlViewerWidth = 794;
                                    converter.AfterRenderPdfPageEvent += new AfterRenderPdfPageDelegate(htmlToPdfConverter_AfterRenderPdfPageEvent);
                                    converter.BottomSpacing = _objTypeForms.bottomSpacing;
                                    converter.ConversionDelay = 0;
                                    converter.ClipHtmlView = true;
                                    converter.ImagesScalingEnabled = true;
                                    // Multipage and attachment renders start with a top spacing of
                                    // 30 and do not repeat table headers on each page.
                                    if (NumberUtils._attemptConvertBool(item.invoice.multipages_option) || i == 1)
                                    {
                                        converter.TopSpacing = 30f;
                                        converter.TableHeaderRepeatEnabled = false;
                                    }
                                    _page.AddElement(converter);

                                    // && binds tighter than ||, so the footer is always added on
                                    // the attachment pass, and on the main pass only when isNoHead
                                    // is set and indexPage is below totalPage.
                                    if (isNoHead && indexPage < totalPage || i == 1)
                                    {
                                        string _htmlEndPageFooter = "";
                                        // The lookup script is added only when a lookup code
                                        // exists. It builds the URL from the href two levels above
                                        // the first customerUrl element, or a fixed default,
                                        // adding the invoice number and code as shd and mtc query
                                        // values; templates with matracuu_mau_hddv use the
                                        // request's lookup_link instead.
                                        if (xString.replaceChar(_matracuu) != "")
                                        {
                                            _htmlEndPageFooter = "\r\n                                                        <script>"
                                                + "\r\n                                                            var matracuu = '" + _matracuu + "';"
                                                + "\r\n                                                            var sohoadon = '" + _sohoadon + "';"
                                                + "\r\n                                                            var linkUrl = '';"
                                                + "\r\n                                                            if (document.getElementsByClassName('customerUrl')[0]) {"
                                                + "\r\n                                                                linkUrl = document.getElementsByClassName('customerUrl')[0].parentNode.parentNode.href;"
                                                + "\r\n                                                            } else {"
                                                + "\r\n                                                                linkUrl = 'http://invoice-lookup.example/';"
                                                + "\r\n                                                            }"
                                                + "\r\n                                                            var linkTraCuu = linkUrl + '?shd=" + _sohoadon + "&mtc=" + _matracuu + "';"
                                                + "\r\n                                                            if (document.getElementsByClassName('matracuu_mau_hddv')[0]) {"
                                                + "\r\n                                                                linkTraCuu = '" + _linktracuu + "';"
                                                + "\r\n                                                                var a = document.createElement('a');"
                                                + "\r\n                                                                a.textContent = matracuu;"
                                                + "\r\n                                                                a.href = linkTraCuu;"
                                                + "\r\n                                                                a.target = '_blank';"
                                                + "\r\n                                                                document.getElementsByClassName('matracuu')[0].innerHTML = a.outerHTML;"
                                                + "\r\n                                                            } else {"
                                                + "\r\n                                                                var TLink = matracuu.link(linkTraCuu);"
                                                + "\r\n                                                                document.getElementsByClassName('matracuu')[0].innerHTML = TLink;"
                                                + "\r\n                                                            }"
                                                + "\r\n                                                        </script>"
                                                + "\r\n                                                        ";
                                        }

                                        // The footer HTML is closed, wrapped in a variable element
                                        // and attached to the footer of the document's last page
                                        // at this point.
                                        _footer = _footer + _htmlEndPageFooter + "</html>";
                                        HtmlToPdfVariableElement footer = new HtmlToPdfVariableElement(37, 0, 0, 150, _footer, "", "");
                                        _page.Document.Pages[_page.Document.Pages.Count - 1].Footer.AddElement(footer);
                                    }

                                    // The pass loop repeats only after the main pass and only when
                                    // html_attach is non-empty.
                                    if (!(xString.replaceChar(_rawFile.html_attach) != "" && i == 0))
                                    {
                                        break;
                                    }
                                    i++;
                                }
                                if (isCheckViewPage)
                                    break;

                                // in file de test
                                try
                                {
                                    // When vPublib.isStartHtml is on, the final HTML of the last
                                    // pass is written to the temp folder under the session name
                                    // and opened with the default program; any failure here is
                                    // ignored so the preview still returns.
                                    if (vPublib.isStartHtml)
                                    {
                                        string _htmlPathFile = vPublib.PathFileTempt + "\\" + _session + ".html";
                                        File.WriteAllText(_htmlPathFile, contents);
                                        Process.Start(_htmlPathFile);
                                    }
                                }
                                catch (Exception) { }
                            }
                            // The page-fit error replaces any output and is reported without
                            // request_id.
                            if (isCheckViewPage)
                            {
                                _strResult = JsonConvert.SerializeObject(new { status = "error", message = "Lỗi view file hóa đơn!" });
                            }
                            else
                            {
                                // stringBase64 holds the final Base64 output for every format.
                                String stringBase64 = "";
                                String stringBase64Result = "";
                                HtmlToPdfConverter _converter = new HtmlToPdfConverter();
                                // The output format is chosen by the template's extension_file,
                                // upper-cased; a value other than PDF, PNG, JPG or HTML leaves the
                                // message empty while status still reads success.
                                switch (xString.replaceChar(_modData.data.template.extension_file).ToUpper())
                                {
                                    case "PDF":
                                        // There is no catch here, so a failure while saving
                                        // reaches the outer catch and becomes an error envelope.
                                        try
                                        {
                                            // The EvoPdf license key is set before saving; the
                                            // whole document, covering every item, becomes one
                                            // Base64 string.
                                            document.LicenseKey = "YOUR_EVOPDF_LICENSE_KEY";
                                            stringBase64 = Convert.ToBase64String(document.Save());
                                            try
                                            {
                                                // Same debug switch as for HTML: the PDF is written
                                                // to the temp folder and opened, with failures
                                                // ignored.
                                                if (vPublib.isStartHtml)
                                                {
                                                    string _htmlPathFile = vPublib.PathFileTempt + "\\" + _session + ".pdf";
                                                    Files._exportFile(_htmlPathFile, stringBase64);
                                                    Process.Start(_htmlPathFile);
                                                }
                                            }
                                            catch { }
                                        }
                                        finally
                                        {
                                        }
                                        break;
                                    case "PNG":
                                    case "JPG":
                                        try
                                        {
                                            document.LicenseKey = "YOUR_EVOPDF_LICENSE_KEY";
                                            // Images are produced by saving the PDF and rendering
                                            // it to a multi-page TIFF, one frame per page.
                                            var byteArray = document.Save();


                                            // The PDF-to-image converter takes its own license
                                            // key.
                                            var pdfToImageConverter = new PdfToImageConverter();
                                            pdfToImageConverter.LicenseKey = "YOUR_EVOPDF_LICENSE_KEY";

                                            var imageBytes = pdfToImageConverter.ConvertPdfToTiff(byteArray);
                                            // The TIFF bytes are loaded into a GDI+ image through
                                            // a memory stream.
                                            MemoryStream TIFFImageStream = new MemoryStream(imageBytes);
                                            Image TIFFImageFile = System.Drawing.Image.FromStream(TIFFImageStream);
                                            // Every page of the TIFF, one below the other, in one image.
                                            int frameCount = TIFFImageFile.GetFrameCount(FrameDimension.Page);
                                            // Pages are stacked vertically into one bitmap sized
                                            // from the first frame, e.g. three 800 by 1100 frames
                                            // give 800 by 3300, with each frame drawn at height
                                            // times its index.
                                            Image framesImage = new Bitmap(TIFFImageFile.Width, TIFFImageFile.Height * frameCount);
                                            using (Graphics framesGraphics = Graphics.FromImage(framesImage))
                                                for (int frame = 0; frame < frameCount; frame++)
                                                {
                                                    // SelectActiveFrame switches which page the image
                                                    // draws, so each step draws the next page.
                                                    TIFFImageFile.SelectActiveFrame(FrameDimension.Page, frame);
                                                    framesGraphics.DrawImage(TIFFImageFile, 0, TIFFImageFile.Height * frame, TIFFImageFile.Width, TIFFImageFile.Height);
                                                }
                                            // The TIFF is disposed after stacking and the variable
                                            // is reused for the stacked bitmap.
                                            TIFFImageFile.Dispose();
                                            TIFFImageFile = framesImage;
                                            using (MemoryStream stream = new MemoryStream())
                                            {
                                                // The stacked image is encoded as PNG or JPEG to
                                                // match the requested extension.
                                                if (xString.replaceChar(_modData.data.template.extension_file).ToUpper() == "PNG")
                                                {
                                                    TIFFImageFile.Save(stream, ImageFormat.Png);
                                                }
                                                else
                                                    TIFFImageFile.Save(stream, ImageFormat.Jpeg);
                                                stream.Position = 0;
                                                byte[] stringBase64Array = stream.ToArray();
                                                stringBase64Result = Convert.ToBase64String(stringBase64Array);
                                            }
                                            // The stacked bitmap is disposed once its bytes are
                                            // encoded.
                                            TIFFImageFile.Dispose();
                                            stringBase64 = stringBase64Result;
                                        }
                                        finally
                                        {
                                            _converter.BeforeRenderPdfPageEvent -= new BeforeRenderPdfPageDelegate(htmlToPdfConverter_BeforeRenderPdfPageEvent);
                                        }
                                        break;
                                    case "HTML":
                                        // HTML output is the Base64 of the last assembled contents
                                        // only, that is the last pass of the last item, not every
                                        // item.
                                        stringBase64 = Security._base64Encode(contents);
                                        break;
                                }
                                // The success envelope carries the encoded output in message.
                                _strResult = JsonConvert.SerializeObject(new { status = "success", message = stringBase64, request_id = _session });
                            }
                        }
                        else
                        {
                            // Reached when the request has no items.
                            _strResult = JsonConvert.SerializeObject(new { status = "error", message = resultCheck, request_id = _session });
                        }
                    }
                    else
                        _strResult = JsonConvert.SerializeObject(new { status = "error", message = resultCheck, request_id = _session });
                }
            }
            catch (Exception ex)
            {
                _strResult = JsonConvert.SerializeObject(new { status = "error", message = ex.ToString(), request_id = _session });
            }
            // Always returns a JSON string; failures are reported inside it rather than thrown.
            return _strResult;
        }
    }
}
