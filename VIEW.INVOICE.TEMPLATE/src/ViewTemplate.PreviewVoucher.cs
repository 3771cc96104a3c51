/*
 * Turns a JSON request that holds a base64-encoded template and a list of items into one rendered
 * document, and returns a JSON object with a status and a message. For each item, the preview
 * method fills two dictionaries: one maps element class names to text, the other maps class names
 * to CSS display values. It also builds extra script lines, and appends all of this as one script
 * block after the template HTML, with _jsString escaping each value placed inside a quoted script
 * string. Each item's finished HTML becomes one EvoPdf element on a new page of a single shared
 * document. Watermark, paper-size, footer and page-counter values are kept in fields of the
 * partial class between steps. After the loop, the document is returned base64-encoded as PDF, as
 * one vertically stacked PNG or JPG image, or as HTML. _validData is a separate check that returns
 * the first problem it finds in a request, or an empty string.
 */
using System;
using System.Text;
using System.IO;
using IXVILIA.LIB.Library;
using System.Collections.Generic;
using VIEW.INVOICE.TEMPLATE.Models.Input;
using System.Linq;
using System.Drawing;
using VIEW.INVOICE.TEMPLATE.Library;
using Newtonsoft.Json;

namespace VIEW.INVOICE.TEMPLATE
{
    public partial class ViewTemplate
    {
        private class ColumnInfo
        {
            public string ClassName { get; set; }
            public string TdClass { get; set; }
            public bool UseHeight { get; set; }
            public string InnerHtml { get; set; }
        }

        /// <summary>
        /// Escapes a value so it can sit inside a single- or double-quoted JavaScript string within
        /// an inline script block. Backslash, both quotes, CR and LF are escaped so the literal
        /// stays on one line and cannot end early, for example It's becomes It\'s. Angle brackets
        /// become \x3C and \x3E, so a value containing &lt;/script&gt; cannot close the surrounding
        /// HTML script element. U+2028 and U+2029 are escaped because older JavaScript engines
        /// treat them as line terminators inside string literals. A null value gives an empty
        /// string, and every other character is copied unchanged.
        /// </summary>
        private static string _jsString(string value)
        {
            if (value == null) return "";
            StringBuilder sb = new StringBuilder(value.Length);
            foreach (char c in value)
            {
                switch (c)
                {
                    case '\\': sb.Append("\\\\"); break;
                    case '\'': sb.Append("\\'"); break;
                    case '"': sb.Append("\\\""); break;
                    case '\r': sb.Append("\\r"); break;
                    case '\n': sb.Append("\\n"); break;
                    case '<': sb.Append("\\x3C"); break;
                    case '>': sb.Append("\\x3E"); break;
                    case '\u2028': sb.Append("\\u2028"); break;
                    case '\u2029': sb.Append("\\u2029"); break;
                    default: sb.Append(c); break;
                }
            }
            return sb.ToString();
        }

        /// <summary>
        /// Builds the preview for every item in _strData and returns JSON of the form {status,
        /// message}. On success, the message is the base64 file. On failure, it is the error text.
        /// Exceptions thrown inside are caught by the outer try and reported as error JSON instead
        /// of propagating. The _session value is used only to name the debug files written when
        /// vPublib.isStartHtml is set.
        /// </summary>
        public string efyvn_previewVoucherHtml(string _strData, string _session)
        {
            // Sets a default paper size first, so the field holds a value even when the input
            // fails to parse and the template's own size is never read.
            paper_size = "A4_DOC";
            string _attribute = "25px";
            float _refXheader = 25, _refWidth = 775;

            string _result = "";

            bool isValidInput = true;
            template_in model_export = new template_in();
            try
            {
                // The inner try keeps parse failures apart from later ones, so bad JSON gets the
                // "invalid input" prefix. A request without a data object also fails here, because
                // reading data.template throws inside this block.
                try
                {
                    model_export = JsonConvert.DeserializeObject<Models.Input.template_in>(_strData);
                    // Shares the template object through a field, because its bottomSpacing is
                    // overwritten in the paper-size switch below and read again when the converter
                    // is configured.
                    _objTypeForms = model_export.data.template;
                }
                catch (Exception ex2)
                {
                    isValidInput = false;
                    _result = JsonConvert.SerializeObject(new { status = "error", message = "Dữ liệu đầu vào không hợp lệ\r\n" + ex2.ToString() });
                }
                if (isValidInput)
                {
                    string errorMessage = "";
                    if (errorMessage == "")
                    {
                        //template mẫu hóa đơn
                        var document = new EvoPdf.Document();
                        // A null or empty item list skips all rendering and returns error JSON
                        // whose message is the empty errorMessage.
                        if (model_export.data.item != null && model_export.data.item.Count > 0)
                        {
                            _countInvoices = model_export.data.item.Count;
                            rawFile model_raw = new rawFile();
                            //Json theo mẫu
                            string _content_raw = "";
                            string _template_complete = "";
                            // The template content is base64 text of a JSON rawFile. Its html,
                            // footer and watermark image values feed every item, and the html is
                            // copied fresh for each item in the loop.
                            model_raw = JsonConvert.DeserializeObject<rawFile>(IXVILIA.LIB.Library.Security._base64Decode(model_export.data.template.content));
                            // The trailing newline makes the appended script block start on its
                            // own line after the template markup.
                            _content_raw = model_raw.html + "\n";
                            _footer = model_raw.footer;
                            watermark_image = model_raw.watermark_image;
                            watermark_image_default = model_raw.watermark_image_default;
                            // Transparency arrives as a fraction and is scaled by 100 before
                            // conversion to an integer, so 0.35 becomes 35.
                            float watermark_text_transparency_tempt = NumberUtils._attemptConvertFloat(model_export.data.template.watermark_text_transparency) * 100;
                            watermark_text_transparency = NumberUtils._attemptConvertInt(watermark_text_transparency_tempt);
                            // Only a positive height replaces the field, so a missing or zero
                            // value leaves the previous value in place. The value is scaled by
                            // 72/96, so 400 becomes 300.
                            if (NumberUtils._attemptConvertFloat(model_export.data.template.watermark_image_height) > 0)
                                watermark_image_height = NumberUtils._attemptConvertFloat(model_export.data.template.watermark_image_height) / 96f * 72f;
                            if (NumberUtils._attemptConvertFloat(model_export.data.template.watermark_image_width) > 0)
                                watermark_image_width = NumberUtils._attemptConvertFloat(model_export.data.template.watermark_image_width) / 96f * 72f;
                            // The same cleaned paper_size string drives this switch and the page
                            // creation switch later. Any value not listed falls into the default
                            // branch, which behaves like A4_DOC.
                            paper_size = Library.xString.replaceChar(model_export.data.template.paper_size);
                            switch (Library.xString.replaceChar(model_export.data.template.paper_size))
                            {
                                // Portrait A4 caps the watermark image at 842 high and 595 wide
                                // after the 72/96 scaling, and reserves 65 units of bottom spacing
                                // for the converter.
                                case "A4_DOC":
                                    if (watermark_image_height > 842) watermark_image_height = 842;
                                    if (watermark_image_width > 595) watermark_image_width = 595;
                                    _objTypeForms.bottomSpacing = 65;
                                    break;
                                // Landscape A5 uses the same watermark caps but a smaller bottom
                                // spacing of 50.
                                case "A5_NGANG":
                                    if (watermark_image_height > 842) watermark_image_height = 842;
                                    if (watermark_image_width > 595) watermark_image_width = 595;
                                    _objTypeForms.bottomSpacing = 50;
                                    _attribute = "18px";
                                    _refWidth = 365;
                                    _refXheader = 18;
                                    break;
                                // Landscape A4 applies no watermark caps and keeps whatever
                                // bottomSpacing the template object already carries.
                                case "A4_NGANG":
                                    break;
                                default:
                                    if (watermark_image_height > 842) watermark_image_height = 842;
                                    if (watermark_image_width > 595) watermark_image_width = 595;
                                    _objTypeForms.bottomSpacing = 65;
                                    break;
                            }
                            // Top and left offsets follow the same rule as the size: they are
                            // replaced only when positive, after scaling by 72/96.
                            if (NumberUtils._attemptConvertFloat(model_export.data.template.watermark_image_top) > 0)
                                watermark_image_top = NumberUtils._attemptConvertFloat(model_export.data.template.watermark_image_top) / 96f * 72f;
                            if (NumberUtils._attemptConvertFloat(model_export.data.template.watermark_image_left) > 0)
                                watermark_image_left = NumberUtils._attemptConvertFloat(model_export.data.template.watermark_image_left) / 96f * 72f;
                            watermark_text = Library.xString.replaceChar(model_export.data.template.watermark_text);
                            watermark_text_direction = Library.xString.replaceChar(model_export.data.template.watermark_text_direction);
                            watermark_text_color = Library.xString.replaceChar(model_export.data.template.watermark_text_color);
                            // Text size is scaled on every call with no positive check, so a
                            // missing or unparseable size passes through the conversion, and 0
                            // stays 0.
                            watermark_text_size = NumberUtils._attemptConvertFloat(model_export.data.template.watermark_text_size) / 96f * 72f;

                            // Each item is rendered separately and gets at least one new page in
                            // the shared document. Fields set in this loop, such as _matracuu and
                            // _sohoadon, hold the current item's values while its page is built.
                            foreach (item _item_raw in model_export.data.item)
                            {
                                // Clears the stamp images held in shared fields, so a stamp loaded
                                // for one item is not still set when a later item with a different
                                // process_license is rendered.
                                imageXoaBo = null;
                                imageBiDieuChinh = null;
                                imageBiThayThe = null;
                                _content_raw = model_raw.html + "\n";
                                string _support_script = "<script>\n";
                                // Both dictionaries are rebuilt for each item. Dictionary.Add
                                // throws on a repeated key, so each class name may be added only
                                // once per item, and a repeat aborts the whole call into the outer
                                // catch.
                                Dictionary<string, string> dic_script_raw = new Dictionary<string, string>();
                                Dictionary<string, string> dic_style_raw = new Dictionary<string, string>();
                                isNoHead = true;
                                //update value datetime
                                if (_item_raw.license == null) _item_raw.license = new Models.Input.license();
                                if (_item_raw.seler == null) _item_raw.seler = new Models.Input.seler();
                                if (_item_raw.customer == null) _item_raw.customer = new Models.Input.customer();
                                DateTime _date_invoice = vDateTime._convertToDataTime(_item_raw.license.license_date);
                                // When is_not_display_hhmmss converts to true, the signing date
                                // shows only the day, month and year. Otherwise it also shows the
                                // time.
                                string _date_sign_time = NumberUtils._attemptConvertBool(_item_raw.license.is_not_display_hhmmss) ? "dd/MM/yyyy" : "dd/MM/yyyy HH:mm:ss";
                                _matracuu = xString.replaceChar(_item_raw.license.license_code);
                                
                                // Date, signing and invoice-number values are filled only when the
                                // template is not flagged as an invoice template.
                                if (!NumberUtils._attemptConvertBool(model_export.data.template.invoice_template))
                                {
                                    // The code treats DateTime.MinValue as "no date". The day,
                                    // month and year keys are then left out, and those elements
                                    // keep the template's own text.
                                    if (_date_invoice != DateTime.MinValue)
                                    {
                                        dic_script_raw.Add("NgayHD", _date_invoice.ToString("dd"));
                                        dic_script_raw.Add("ThangHD", _date_invoice.ToString("MM"));
                                        dic_script_raw.Add("NamHD", _date_invoice.ToString("yyyy"));
                                    }
                                    var dateSigned = vDateTime._convertToDataTime(_item_raw.license.license_sign_date);
                                    // When no signing date can be read, the current local time is
                                    // shown in its place.
                                    if (dateSigned != DateTime.MinValue)
                                    {
                                        dic_script_raw.Add("seler-sign-date", dateSigned.ToString(_date_sign_time));
                                    }
                                    else
                                    {
                                        dic_script_raw.Add("seler-sign-date", DateTime.Now.ToString(_date_sign_time));
                                    }
                                    dic_script_raw.Add("invoice-number", _item_raw.license.license_number);
                                    _sohoadon = _item_raw.license.license_number;
                                    // For two specific issuer names only, the lblSignValid element
                                    // gets a fixed signature-valid text. Other issuers leave the
                                    // template's text unchanged.
                                    if (xString.replaceChar(_item_raw.license.issuer_name) == "IXVILIA-CA" || xString.replaceChar(_item_raw.license.issuer_name) == "EFYCA_TEST")
                                    {
                                        dic_script_raw.Add("lblSignValid", "Signature Valid - EFYCA");
                                    }
                                }

                                // When is_view_signature does not convert to true, six
                                // signature-related elements are hidden. This uses the style
                                // dictionary, so these keys can also appear in the text dictionary
                                // without a clash.
                                if (!NumberUtils._attemptConvertBool(model_export.data.template.is_view_signature))
                                {
                                    dic_style_raw.Add("ixvilia-esign-none", "none");
                                    dic_style_raw.Add("lblSignValid", "none");
                                    dic_style_raw.Add("lblKyBoi", "none");
                                    dic_style_raw.Add("lblKyNgay", "none");
                                    dic_style_raw.Add("seler-sign-date", "none");
                                    dic_style_raw.Add("seler-sign-name", "none");
                                }

                                dic_script_raw.Add("TenTinhCT", _item_raw.license.province_name);

                                dic_script_raw.Add("number-form", model_export.data.template.number_form);
                                dic_script_raw.Add("symbol", model_export.data.template.symbol);
                                // The combined value is plain concatenation with no separator, so
                                // form "1" and symbol "AB" give "1AB".
                                dic_script_raw.Add("symbol-number-form", model_export.data.template.number_form + model_export.data.template.symbol);

                                dic_script_raw.Add("value-8e693984-576d-c322-7843-bdacf97ac189", _item_raw.seler.name);
                                dic_script_raw.Add("value-ten-to-chuc-tncn", _item_raw.seler.name);
                                // The signature name falls back to the seller name with its line
                                // breaks removed when sign_name is empty after
                                // xString.replaceChar.
                                dic_script_raw.Add("seler-sign-name", xString.replaceChar(_item_raw.seler.sign_name) == "" ? xString._getValueToString(_item_raw.seler.name).Replace("\n", "") : xString._getValueToString(_item_raw.seler.sign_name));
                                {
                                    dic_script_raw.Add("value-organization-tax", _item_raw.seler.tax_number);
                                    // Dashes are removed before the value is split into single
                                    // characters, so "0101234567-001" becomes the 13 characters
                                    // "0101234567001".
                                    string value = xString.replaceChar(_item_raw.seler.tax_number).Replace("-", "").Trim();
                                    if (value != null && value.Length > 0)
                                    {
                                        StringBuilder myBuilder = new StringBuilder();
                                        // Always writes exactly 13 per-character cells,
                                        // organization-tax-1 through organization-tax-13. Cells
                                        // past the end of a shorter value get an empty string, and
                                        // characters beyond the 13th are dropped.
                                        for (int idxRes = 0; idxRes < 13; idxRes++)
                                        {
                                            string _string_value = value.Length > idxRes ? value.Substring(idxRes, 1) : "";
                                            myBuilder.AppendLine("if(document.getElementsByClassName('organization-tax-" + (idxRes + 1).ToString() + "')[0])");
                                            // Each single character goes through _jsString,
                                            // because the result is placed inside a single-quoted
                                            // innerHTML assignment.
                                            myBuilder.AppendLine("document.getElementsByClassName('organization-tax-" + (idxRes + 1).ToString() + "')[0].innerHTML = '" + _jsString(_string_value) + "';");
                                        }
                                        _support_script += myBuilder.ToString();
                                    }
                                }
                                dic_script_raw.Add("value-7e693984-576d-c322-7843-bdacf97ac189", _item_raw.seler.address);
                                dic_script_raw.Add("value-8f783984-576d-c322-7843-bdacf97ac189", _item_raw.seler.tel);

                                dic_script_raw.Add("value-ten-nnt", _item_raw.customer.contact);
                                dic_script_raw.Add("value-mst-nnt", _item_raw.customer.tax_number);
                                {
                                    // The buyer's tax number gets the same treatment as the
                                    // seller's, filling mst-nnt-1 through mst-nnt-13 from the
                                    // dash-free value.
                                    string value = xString.replaceChar(_item_raw.customer.tax_number).Replace("-", "").Trim();
                                    if (value != null && value.Length > 0)
                                    {
                                        StringBuilder myBuilder = new StringBuilder();
                                        for (int idxRes = 0; idxRes < 13; idxRes++)
                                        {
                                            string _string_value = value.Length > idxRes ? value.Substring(idxRes, 1) : "";
                                            myBuilder.AppendLine("if(document.getElementsByClassName('mst-nnt-" + (idxRes + 1).ToString() + "')[0])");
                                            myBuilder.AppendLine("document.getElementsByClassName('mst-nnt-" + (idxRes + 1).ToString() + "')[0].innerHTML = '" + _jsString(_string_value) + "';");
                                        }
                                        _support_script += myBuilder.ToString();
                                    }
                                }

                                dic_script_raw.Add("value-quoc-tich-nnt", _item_raw.license.nationality);
                                //value-cu-tru-nnt, value-khong-cu-tru-nnt
                                {
                                    // Exactly one of the two checkbox values is "true" and the
                                    // other stays empty. In the emitted script, the non-empty
                                    // string is truthy when assigned to checked and the empty
                                    // string is falsy, so only one box is ticked.
                                    string _residentChecked = "", _nonResidentChecked = "";
                                    if (NumberUtils._attemptConvertBool(_item_raw.license.resident_individual))
                                        _residentChecked = "true";
                                    else _nonResidentChecked = "true";

                                    _support_script = _support_script + @"
                                            if(document.getElementsByClassName('value-cu-tru-nnt')[0])
                                                document.getElementsByClassName('value-cu-tru-nnt')[0].checked = '" + _residentChecked + @"';

                                            if(document.getElementsByClassName('value-khong-cu-tru-nnt')[0])
                                                document.getElementsByClassName('value-khong-cu-tru-nnt')[0].checked = '" + _nonResidentChecked + @"';
                                            ";
                                }
                                // The address element falls back to the customer's phone number
                                // when the address is empty.
                                dic_script_raw.Add("value-dia-chi-nnt", vString._getValueToString(_item_raw.customer.address) != "" ? _item_raw.customer.address : _item_raw.customer.tel);
                                dic_script_raw.Add("value-cmnd-nnt", _item_raw.license.id_card);
                                dic_script_raw.Add("value-noi-cap-nnt", _item_raw.license.card_issuer_address);
                                dic_script_raw.Add("value-ngay-cap-nnt", _item_raw.license.card_issuer_date);
                                // Each extra option adds the key "value-" followed by its code. An
                                // option whose code repeats, or whose key matches one added
                                // elsewhere for the same item, makes Add throw and turns the whole
                                // call into error JSON.
                                if (_item_raw.license.invoice_options != null && _item_raw.license.invoice_options.Count > 0)
                                {
                                    foreach (invoice_options _object in _item_raw.license.invoice_options)
                                    {
                                        // Options typed "ngay" with a non-empty value are shown as
                                        // dd/MM/yyyy. If the date cannot be read, nothing is added
                                        // for that option. A "ngay" option with an empty value
                                        // falls to the else branch and is added as is.
                                        if (xString.replaceChar(_object.data_type) == "ngay" && xString.replaceChar(_object.value) != "")
                                        {
                                            DateTime _date_value = IXVILIA.LIB.Library.vDateTime._convertToDataTime(_object.value);
                                            if (_date_value != DateTime.MinValue)
                                                dic_script_raw.Add("value-" + _object.code, _date_value.ToString("dd/MM/yyyy"));
                                        }
                                        else
                                        {
                                            dic_script_raw.Add("value-" + _object.code, _object.value);
                                        }
                                    }
                                }
                                dic_script_raw.Add("value-tien-thu-nhap-nnt", _item_raw.license.income);
                                dic_script_raw.Add("value-thang-tra-thu-nhap-nnt", _item_raw.license.month_pay_income);
                                dic_script_raw.Add("value-nam-tra-thu-nhap-nnt", _item_raw.license.year_pay_income);
                                dic_script_raw.Add("value-tien-chiu-thue-nnt", _item_raw.license.total_taxable_income_deducted);
                                dic_script_raw.Add("value-tien-tinh-thue-nnt", _item_raw.license.total_taxable_income);
                                dic_script_raw.Add("value-tien-thue-da-khau-tru-nnt", _item_raw.license.amount_personal_income_tax_withheld);
                                dic_script_raw.Add("value-tien-thue-da-tra-nnt", _item_raw.license.total_taxable_income_paid);
                                dic_script_raw.Add("value-tien-duoc-nhan-nnt", _item_raw.license.amount_personal_income_still_received);
                                // A conversion order fills both authorization labels and adds a
                                // 3px left padding to the two appendix labels next to them.
                                if (xString.replaceChar(_item_raw.license.conversion_order) != "")
                                {
                                    dic_script_raw.Add("lbl-theo-uy-quyen-vn", "(theo ủy quyền) tại dòng (số thứ tự) " + _item_raw.license.conversion_order);
                                    dic_script_raw.Add("lbl-theo-uy-quyen-en", "(as authorized) at line (ordinal numbers) " + _item_raw.license.conversion_order);
                                    _support_script = _support_script + @"
                                                if(document.getElementsByClassName('lbl-phu-luc-bang-ke-vn')[0])
                                                    document.getElementsByClassName('lbl-phu-luc-bang-ke-vn')[0].style.paddingLeft = '3px';

                                                if(document.getElementsByClassName('lbl-phu-luc-bang-ke-en')[0])
                                                    document.getElementsByClassName('lbl-phu-luc-bang-ke-en')[0].style.paddingLeft = '3px';
                                                ";
                                }

                                dic_script_raw.Add("value-ten-txn", _item_raw.license.name);
                                dic_script_raw.Add("value-ten-nguoi-thue-nha-txn", _item_raw.license.name);
                                dic_script_raw.Add("value-chuc-vu-txn", _item_raw.license.position);
                                dic_script_raw.Add("value-ngay-den-viet-nam-txn", _item_raw.license.date_to_vietnam);
                                dic_script_raw.Add("value-thoi-gian-tu-txn", _item_raw.license.income_from_date);
                                dic_script_raw.Add("value-thoi-gian-den-txn", _item_raw.license.income_to_date);
                                dic_script_raw.Add("value-so-tien-txn", _item_raw.license.income_taxes);
                                dic_script_raw.Add("value-so-tien-tai-viet-nam-txn", _item_raw.license.income_taxes_in_vietnam);
                                dic_script_raw.Add("value-so-tien-tai-nuoc-ngoai-txn", _item_raw.license.income_taxable_abroad);
                                dic_script_raw.Add("value-cac-khoan-bi-tru-txn", _item_raw.license.deductions_outside_vietnam);
                                dic_script_raw.Add("value-bao-hiem-xa-hoi-txn", _item_raw.license.insurance_payments);
                                dic_script_raw.Add("value-khoan-khau-tru-khac-txn", _item_raw.license.deductions);
                                dic_script_raw.Add("value-so-tien-thue-nha-txn", _item_raw.license.rent_money);
                                dic_script_raw.Add("value-ten-to-chuc-thue-txn", _item_raw.seler.name);


                                // The contract date must split on '/' into exactly three parts,
                                // which fill the day, month and year elements in that order. Any
                                // other shape, or an empty value, hides the parent element
                                // instead.
                                if (xString.replaceChar(_item_raw.license.contract_date) != "")
                                {
                                    string[] _contract_date = _item_raw.license.contract_date.Split('/');
                                    if (_contract_date.Length != 0 && _contract_date.Length == 3)
                                    {
                                        dic_script_raw.Add("value-ngay-hop-dong", _contract_date[0]);
                                        dic_script_raw.Add("value-thang-hop-dong", _contract_date[1]);
                                        dic_script_raw.Add("value-nam-hop-dong", _contract_date[2]);
                                    }
                                    else
                                    {
                                        dic_style_raw.Add("parent-ngay-hop-dong", "none");
                                    }
                                }
                                else
                                {
                                    dic_style_raw.Add("parent-ngay-hop-dong", "none");
                                }
                                // With no contract number, the parent element is hidden. It uses
                                // the class name exactly as written here.
                                if (xString.replaceChar(_item_raw.license.contract_number) != "")
                                {
                                    dic_script_raw.Add("value-so-hop-dong", _item_raw.license.contract_number);
                                }
                                else
                                {
                                    dic_style_raw.Add("parent-so-ho-dong", "none");
                                }

                                dic_script_raw.Add("value-thue-thu-nhap-ca-nhan-txn", _item_raw.license.personal_income_tax);


                                //Nếu là tờ khai
                                dic_script_raw.Add("value-ten-nguoi-nop-thue-vn", _item_raw.customer.contact);
                                dic_script_raw.Add("value-ten-nguoi-nop-thue-en", _item_raw.customer.contact);
                                dic_script_raw.Add("value-ten-cong-ty-chuyen-doi-vn", _item_raw.seler.name);
                                dic_script_raw.Add("value-ten-cong-ty-chuyen-doi-en", _item_raw.seler.name);
                                // For converted templates, three label blocks are forced visible
                                // and the converter's name and date are filled. An unreadable date
                                // is replaced by spaces, so the element is emptied rather than
                                // keeping template text.
                                if (NumberUtils._attemptConvertBool(model_export.data.template.is_template_convert)) {
                                    dic_style_raw.Add("nguoi_chuyen_doi_lbl", "block");
                                    dic_style_raw.Add("parent-ghi-chu-chuyen-doi", "block");
                                    dic_style_raw.Add("ngaychuyendoi", "block");
                                    dic_script_raw.Add("nguoi_chuyen_doi", _item_raw.license.name_print_convert);
                                    DateTime _date_value = IXVILIA.LIB.Library.vDateTime._convertToDataTime(_item_raw.license.date_print_convert);
                                    if (_date_value != DateTime.MinValue)
                                        dic_script_raw.Add("ngay_chuyen_doi", _date_value.ToString("dd/MM/yyyy  HH:mm"));
                                    else dic_script_raw.Add("ngay_chuyen_doi", "    ");
                                }


                                dic_script_raw.Add("value-tien-khuyen-hoc-nnt", _item_raw.license.charity_support_amount);
                                dic_script_raw.Add("value-thang-tra-thu-nhap-tu-thang", _item_raw.license.from_month_income);
                                dic_script_raw.Add("value-thang-tra-thu-nhap-den-thang", _item_raw.license.to_month_income);
                                dic_script_raw.Add("value-f0f2a367-8ca8-006a-eb0c-cf3261f00a1c", _item_raw.license.note_on_license);

                                dic_script_raw.Add("value-dien-thoai-nnt", _item_raw.customer.tel);
                                // The compulsory insurance payment takes priority, and
                                // mandatory_insurance_amount is used only when that value is empty
                                // after xString.replaceChar.
                                string insurancePayment = xString.replaceChar(_item_raw.license.compulsory_insurance_payment);
                                if (insurancePayment == "") insurancePayment = _item_raw.license.mandatory_insurance_amount;
                                dic_script_raw.Add("value-tien-dong-bao-hiem-nnt", insurancePayment);

                                // license_detail is added only when non-empty. Like every text
                                // value, its angle brackets are turned into entities later, so any
                                // markup in it displays as text.
                                if (xString.replaceChar(_item_raw.license.license_detail)!="")
                                {
                                    dic_script_raw.Add("chitiethoadon", _item_raw.license.license_detail);
                                }
                                //HD_XOA - BI_THAY_THE - BI_DIEU_CHINH
                                if (_item_raw.license.process_license == "HD_XOA")
                                {
                                    string path_temp = vPublib.PathFileImages + "XoaBoChungTu.png";
                                    if (System.IO.File.Exists(path_temp))
                                    {
                                        imageXoaBo = Image.FromFile(path_temp, true);
                                    }
                                }
                                if (_item_raw.license.process_license == "HD_BI_THAY_THE")
                                {
                                    string path_temp = vPublib.PathFileImages + "BiThayThe.png";
                                    if (System.IO.File.Exists(path_temp))
                                    {
                                        imageBiThayThe = Image.FromFile(path_temp, true);
                                    }
                                }

                                if (_item_raw.license.process_license == "HD_BI_DIEU_CHINH")
                                {
                                    string path_temp = vPublib.PathFileImages + "BiDieuChinh.png";
                                    if (System.IO.File.Exists(path_temp))
                                    {
                                        imageBiDieuChinh = Image.FromFile(path_temp, true);
                                    }
                                }

                                // The QR code text is turned into a base64 PNG by _base64QrCode
                                // and set as the CSS background image of the first qrcode element.
                                if (xString.replaceChar(_item_raw.license.qr_code) != "") {
                                    string qrCodeBase64 = _base64QrCode(xString.replaceChar(_item_raw.license.qr_code));
                                    _support_script = _support_script + "if(document.getElementsByClassName('qrcode')[0])\n";
                                    _support_script = _support_script + "document.getElementsByClassName('qrcode')[0].style.backgroundImage = \"url('data:image/png;base64," + qrCodeBase64 + "')\";\n";
                                }


                                #region TẠO SCRIPT 2

                                // Display rules are emitted before text assignments. Each
                                // statement is guarded by an existence check and affects only the
                                // first element carrying that class, so templates without a class
                                // are skipped silently.
                                foreach (var item in dic_style_raw)
                                {
                                    _support_script = _support_script + @"
                                                if(document.getElementsByClassName('" + _jsString(item.Key) + @"')[0])
                                                    document.getElementsByClassName('" + _jsString(item.Key) + @"')[0].style.display = '" + _jsString(item.Value) + @"';";
                                }
                                foreach (var item in dic_script_raw)
                                {
                                    _support_script = _support_script + @"
                                                if(document.getElementsByClassName('" + _jsString(item.Key) + @"')[0])
                                                    document.getElementsByClassName('" + _jsString(item.Key) + @"')[0].innerHTML = '" + _jsString(xString._getValueToString(item.Value).Replace("<", "&lt;").Replace(">", "&gt;")) + "';";
                                }

                                // The script is placed after the template markup and before the
                                // closing html tag, so the elements it looks up already exist when
                                // it runs.
                                string _content_script = _support_script + "</script>\n";
                                // _template_complete is overwritten on each pass, so after the
                                // loop it holds only the last item's page. The HTML output option
                                // returns that value.
                                _template_complete = _content_raw + _content_script + "</html>";
                                indexPage = 0;

                                #endregion

                                //Dựa vào thông tin mẫu


                                #region Khởi tạo file

                                EvoPdf.PdfPage oPage = null;
                                var htmlToPdfConverter = new EvoPdf.HtmlToPdfElement(_template_complete, "");

                                // A page is added for each item. Unknown sizes and A4_DOC use the
                                // library's default new page, while the two landscape sizes use
                                // zero margins and an explicit size and orientation.
                                switch (Library.xString.replaceChar(model_export.data.template.paper_size))
                                {
                                    case "A4_DOC":
                                        oPage = document.Pages.AddNewPage();
                                        break;
                                    case "A4_NGANG":
                                        oPage = document.Pages.AddNewPage(EvoPdf.PdfPageSize.A4, new EvoPdf.Margins(0, 0, 0, 0), EvoPdf.PdfPageOrientation.Landscape);
                                        break;
                                    case "A5_NGANG":
                                        oPage = document.Pages.AddNewPage(EvoPdf.PdfPageSize.A5, new EvoPdf.Margins(0, 0, 0, 0), EvoPdf.PdfPageOrientation.Landscape);
                                        break;
                                    default:
                                        oPage = document.Pages.AddNewPage();
                                        break;
                                }
                                // Both page counters are zeroed just before AddElement. The footer
                                // check below therefore depends only on what the subscribed render
                                // handlers leave in these fields while this element is laid out.
                                indexPage = 0;
                                totalPage = 0;
                                // The render handlers are attached to this item's element only, so
                                // each item's converter gets its own subscription.
                                htmlToPdfConverter.BeforeRenderPdfPageEvent += new EvoPdf.BeforeRenderPdfPageDelegate(htmlToPdfConverter_BeforeRenderPdfPageEvent);
                                // The HTML is laid out at a fixed viewer width of 794. The bottom
                                // spacing comes from the paper-size switch above, and the top
                                // spacing is fixed at 30.
                                htmlToPdfConverter.HtmlViewerWidth = 794;
                                htmlToPdfConverter.AfterRenderPdfPageEvent += htmlToPdfConverter_AfterRenderPdfPageEvent;
                                htmlToPdfConverter.BottomSpacing = _objTypeForms.bottomSpacing;
                                htmlToPdfConverter.ConversionDelay = 0;
                                htmlToPdfConverter.ClipHtmlView = true;//bỏ trắng bottom
                                htmlToPdfConverter.ImagesScalingEnabled = true;
                                htmlToPdfConverter.TopSpacing = 30;
                                htmlToPdfConverter.TableHeaderRepeatEnabled = false;
                                // Adding the element to the page is where the HTML is converted
                                // and the before- and after-render page events fire.
                                oPage.AddElement(htmlToPdfConverter);

                                // The footer is attached only when indexPage is still below
                                // totalPage after rendering. With both values left at 0, no footer
                                // is added for this item.
                                if (indexPage < totalPage)
                                {
                                    string _script_footer = "";
                                    // The lookup script is appended only when a lookup code
                                    // exists. It shows the code as a link built from the
                                    // customerUrl element's grandparent href, or a fixed default
                                    // address, plus shd and mtc query values escaped with
                                    // _jsString.
                                    if (xString.replaceChar(_matracuu) != "")
                                    {
                                        _script_footer = @"
                                                    <script>
                                                        var matracuu = '" + _jsString(_matracuu) + @"';
                                                        var sohoadon = '" + _jsString(_sohoadon) + @"';
                                                        var linkUrl = '';
                                                        if (document.getElementsByClassName('customerUrl')[0]) {
                                                            linkUrl = document.getElementsByClassName('customerUrl')[0].parentNode.parentNode.href;
                                                        }
                                                        else {
                                                            linkUrl = 'http://lookup.example/';
                                                        }
                                                        var linkTraCuu = linkUrl + '?shd=" + _jsString(_sohoadon) + "&mtc=" + _jsString(_matracuu) + @"';
                                                        var TLink = matracuu.link(linkTraCuu);
                                                        document.getElementsByClassName('matracuu')[0].innerHTML = TLink;
                                                    </script>
                                                    ";
                                    }
                                    _footer = _footer + _script_footer + "</html>";
                                    // The footer element is placed at x 37 with a height of 150,
                                    // and attached to the footer of the last page currently in the
                                    // document. That page may be a later page than oPage if
                                    // rendering added more.
                                    var htmlToPdfConverter_footer = new EvoPdf.HtmlToPdfVariableElement(37, 0, 0, 150, _footer, "", "");
                                    oPage.Document.Pages[oPage.Document.Pages.Count - 1].Footer.AddElement(htmlToPdfConverter_footer);
                                }
                                //file
                                try
                                {
                                    // When vPublib.isStartHtml is set, the item's HTML is written
                                    // to the temp folder under the session name and opened. Any
                                    // error here is swallowed, so it never changes the returned
                                    // result.
                                    if (vPublib.isStartHtml)
                                    {
                                        string pathHtml = vPublib.PathFileTempt + "\\" + _session + ".html";
                                        System.IO.File.WriteAllText(pathHtml, _template_complete);
                                        System.Diagnostics.Process.Start(pathHtml);
                                    }
                                }
                                catch (Exception) { }

                                #endregion
                            }



                            #region Trả dữ liệu

                            string _file_base64 = "";
                            string _value_base64Vn = "";
                            var htmlToPdfConverter123 = new EvoPdf.HtmlToPdfConverter();

                            var image = new EvoPdf.HtmlToImageConverter();
                            // The output format is chosen from the upper-cased cleaned extension.
                            // An extension not listed leaves the message empty while the status is
                            // still success.
                            switch (Library.xString.replaceChar(model_export.data.template.extension_file).ToUpper())
                            {
                                case "PDF":
                                    try
                                    {
                                        document.LicenseKey = "YOUR_EVOPDF_LICENSE_KEY";
                                        // PDF output is the saved document bytes encoded as
                                        // base64. The optional debug copy is written and opened
                                        // only when vPublib.isStartHtml is set, and its failures
                                        // are ignored.
                                        _file_base64 = Convert.ToBase64String(document.Save());
                                        try
                                        {
                                            if (vPublib.isStartHtml)
                                            {
                                                string pathPdf = vPublib.PathFileTempt + "\\" + _session + ".pdf";
                                                IXVILIA.LIB.Library.Files._exportFile(pathPdf, _file_base64);
                                                System.Diagnostics.Process.Start(pathPdf);
                                            }
                                        }
                                        catch
                                        {

                                        }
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
                                        //convert html to pdf
                                        var outPdfBuffer = document.Save();
                                        var toPdfConverter = new EvoPdf.PdfToImage.PdfToImageConverter();

                                        toPdfConverter.LicenseKey = "YOUR_EVOPDF_LICENSE_KEY";

                                        // For image output, the saved PDF is converted into one
                                        // multi-frame TIFF with one frame per page.
                                        Byte[] tiffImages = toPdfConverter.ConvertPdfToTiff(outPdfBuffer);


                                        System.IO.MemoryStream streamTemp = new MemoryStream(tiffImages);
                                        System.Drawing.Image imageTemp = System.Drawing.Image.FromStream(streamTemp);
                                        // Every page of the TIFF, one below the other, in one image.
                                        int frameCount = imageTemp.GetFrameCount(System.Drawing.Imaging.FrameDimension.Page);
                                        // The target bitmap uses the first frame's width, and its
                                        // height is the first frame's height times the frame
                                        // count. Three frames of 800 give a bitmap 2400 tall.
                                        System.Drawing.Image framesImage = new System.Drawing.Bitmap(imageTemp.Width, imageTemp.Height * frameCount);
                                        using (System.Drawing.Graphics framesGraphics = System.Drawing.Graphics.FromImage(framesImage))
                                            for (int frame = 0; frame < frameCount; frame++)
                                            {
                                                // Selecting each frame in turn updates Width and
                                                // Height to that frame. Frame 2 of the 800-tall
                                                // example is drawn starting at y 1600.
                                                imageTemp.SelectActiveFrame(System.Drawing.Imaging.FrameDimension.Page, frame);
                                                framesGraphics.DrawImage(imageTemp, 0, imageTemp.Height * frame, imageTemp.Width, imageTemp.Height);
                                            }
                                        imageTemp.Dispose();
                                        imageTemp = framesImage;
                                        streamTemp = new System.IO.MemoryStream();
                                        // Only "PNG" saves as PNG. The JPG case reaches the else
                                        // branch and saves as JPEG.
                                        if (Library.xString.replaceChar(model_export.data.template.extension_file).ToUpper() == "PNG")
                                            imageTemp.Save(streamTemp, System.Drawing.Imaging.ImageFormat.Png);
                                        else imageTemp.Save(streamTemp, System.Drawing.Imaging.ImageFormat.Jpeg);
                                        imageTemp.Dispose();
                                        // The stream is rewound before ToArray. ToArray returns
                                        // the whole buffer regardless of position, so the result
                                        // does not depend on this.
                                        streamTemp.Position = 0;
                                        Byte[] _array = streamTemp.ToArray();
                                        _value_base64Vn = System.Convert.ToBase64String(_array);
                                    }
                                    finally
                                    {
                                        htmlToPdfConverter123.BeforeRenderPdfPageEvent -= htmlToPdfConverter_BeforeRenderPdfPageEvent;
                                    }
                                    break;
                                case "HTML":
                                    // HTML output encodes _template_complete, which holds only the
                                    // page built for the last item.
                                    _file_base64 = IXVILIA.LIB.Library.Security._base64Encode(_template_complete);
                                    break;
                                default:
                                    break;
                            }
                            // The image path writes its result to a separate variable, which
                            // replaces the file text here whenever it is non-empty.
                            if (_value_base64Vn != "")
                            {
                                _file_base64 = _value_base64Vn;
                            }
                            _result = JsonConvert.SerializeObject(new { status = "success", message = _file_base64 });
                        }
                        else
                        {
                            _result = JsonConvert.SerializeObject(new { status = "error", message = errorMessage });
                        }
                        #endregion

                    }
                }
            }
            catch (Exception ex)
            {
                // Any failure after parsing, such as a missing template, a duplicate dictionary
                // key or a conversion error, ends here with the full exception text as the
                // message.
                _result = JsonConvert.SerializeObject(new { status = "error", message = ex.ToString() });
            }
            return _result;

        }

        /// <summary>
        /// Returns the first rule a request breaks, as a Vietnamese message, or an empty string
        /// when none apply. The checks run in a fixed order: template present, number form, symbol,
        /// extension present, then extension value. The remaining checks run only when _isTemptHtml
        /// is false.
        /// </summary>
        public static string _validData(template_in _template, bool _isTemptHtml)
        {

            if (_template != null && _template.data != null && _template.data.template != null)
            {
                if (Library.xString.replaceChar(_template.data.template.number_form) == "")
                {
                    return "Mẫu số hóa đơn không được để trống";
                }
                if (Library.xString.replaceChar(_template.data.template.symbol) == "")
                {
                    return "Ký hiệu hóa đơn không được để trống";
                }
                if (Library.xString.replaceChar(_template.data.template.extension_file) == "")
                {
                    return "Định dạng file không được để trống";
                }

                // The extension is compared case-insensitively after xString.replaceChar, and only
                // PDF, PNG, JPG and HTML are accepted.
                if (Library.xString.replaceChar(_template.data.template.extension_file).ToUpper() != "PDF" && Library.xString.replaceChar(_template.data.template.extension_file).ToUpper() != "PNG" && Library.xString.replaceChar(_template.data.template.extension_file).ToUpper() != "JPG" && Library.xString.replaceChar(_template.data.template.extension_file).ToUpper() != "HTML")
                {
                    return "Định dạng file không hỗ trợ. Chỉ hỗ trợ: PDF | PNG | JPG";
                }
                // When _isTemptHtml is true, the watermark and item checks are skipped and the
                // method falls through to return an empty string.
                if (!_isTemptHtml)
                {
                    if (Library.xString.replaceChar(_template.data.template.watermark_text_color) != "")
                    {
                        // Parts that are empty after xString.replaceChar are dropped before
                        // counting, so "255;0;0" passes, "255;;0;0" also gives three parts and
                        // passes, and "255;0" fails.
                        List<string> list_value = _template.data.template.watermark_text_color.Split(';').Where(p => Library.xString.replaceChar(p) != "").ToList();
                        if (!(list_value.Count == 3))
                        {
                            return "Định dạng màu chữ nền không đúng định dạng RGB";
                        }
                    }
                    // An unparseable transparency passes through NumberUtils._attemptConvertInt
                    // before the comparison, and only values above 255 are rejected.
                    if (IXVILIA.LIB.Library.NumberUtils._attemptConvertInt(_template.data.template.watermark_text_transparency) > 255)
                    {
                        return "Độ mờ nền vượt quá 255";
                    }
                    // When all earlier checks pass, a non-empty item list gives an empty string,
                    // and a null or empty list gives the "no invoice data" message.
                    if (_template.data.item != null && _template.data.item.Count > 0)
                    {
                        return "";
                    }
                    else
                    {
                        return "Không có dữ liệu hóa đơn";
                    }
                }
            }
            else return "Thông tin mẫu hóa đơn không được để trống";
            return "";
        }
    }
}
