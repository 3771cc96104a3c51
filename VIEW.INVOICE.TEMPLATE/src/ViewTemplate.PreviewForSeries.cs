/*
 * Builds preview output for a series of invoices from one JSON request and returns a JSON object
 * whose status is "success" or "error" and whose message holds base64 output or error text. The
 * template markup, footer and watermark settings come from a base64-encoded JSON blob inside the
 * request. Watermark geometry is converted from pixels to points and kept in instance fields next
 * to per-invoice values such as the lookup code, number and status icons. For each invoice a
 * generated script is appended to the template HTML, and the result is added as a new page of one
 * shared PDF Document. After the loop that document is saved as PDF, rasterised into one PNG or
 * JPEG, or the last page's HTML is returned.
 */
using System;
using System.Collections.Generic;
using System.Net.Mail;
using System.IO;
using System.Drawing;
using System.Drawing.Imaging;
using Newtonsoft.Json;
using System.Data;
using System.Drawing.Drawing2D;
using EvoPdf;
using EvoPdf.PdfToImage;
using System.Linq;
using Zen.Barcode;

using System.CodeDom.Compiler;
using VIEW.INVOICE.TEMPLATE.Library;
using System.Web;
using VIEW.INVOICE.TEMPLATE.Models.Input;
using System.Xml.XPath;
using IXVILIA.LIB.Library;
using IXVILIA.LIB.Model;
using IXVILIA.REPORT;
using DevExpress.XtraReports.UI;
using IXVILIA.LIB.API;
using System.Web.UI.HtmlControls;


namespace VIEW.INVOICE.TEMPLATE
{
    public partial class ViewTemplate
    {
        /// <summary>
        /// Parses _strData as template_in, validates it, renders every item into one Document and
        /// encodes the result according to template.extension_file. Every failure path returns a
        /// serialized { status = "error", message } object instead of throwing. _session is not
        /// read in this method.
        /// </summary>
        public string efyvn_previewInvoiceHtmlForSeries(string _strData, string _session)
        {
            // _heightItem is the CSS height given to the key cells of padding rows, and _heigh_mez
            // is the fixed height of the report container. Both keep these values for every paper
            // size except A5_NGANG, which switches them to 18px and 500px.
            string _heightItem = "25px";
            string _heigh_mez = "1026px";
            string result = "";
            DateTime beginExport = System.DateTime.Now;
            // Stays true unless deserialising the request or reading data.template throws. When it
            // is false, result already holds the input error and every later branch is skipped.
            bool isParserJson = true;
            template_in template_in = new template_in();
            data data = new data();
            string messValidData = "";

            try
            {
                // đọc input
                try
                {
                    //deserialize json attribute
                    template_in = JsonConvert.DeserializeObject<template_in>(_strData);

                    // _objTypeForms is an instance field and takes the template object, and the
                    // paper-size switch below sets its bottomSpacing. If the request has no data
                    // member, reading data.template throws here, and the catch reports it as
                    // invalid input.
                    _objTypeForms = template_in.data.template;
                }
                catch (Exception ex)
                {
                    isParserJson = false;
                    // The Vietnamese text says the input data is invalid. It is followed by the
                    // full exception text. Because isParserJson is now false, nothing later
                    // overwrites this result.
                    result = JsonConvert.SerializeObject(new { status = "error", message = "Dữ liệu đầu vào không hợp lệ" + "\r\n" + ex.ToString() });
                }

                if (isParserJson == true)
                {
                    // kiểm tra và đảo đủ dữ liệu
                    messValidData = _validData(template_in, true);

                    if (messValidData == "")
                    {
                        // A single Document collects one page element per invoice and is only
                        // saved after the loop. As a result every invoice in the request ends up
                        // in the same output file.
                        Document pdfDocument = new Document();

                        // kiểm tra có hóa đơn để tạo ra file pdf.
                        if (template_in.data.item != null && template_in.data.item.Count > 0)
                        {
                            #region Re convert data

                            // html is the working copy of the template, and _html receives the
                            // template plus generated script for the current invoice. After the
                            // loop _html holds the last invoice's markup, which the HTML output
                            // format returns.
                            rawFile rFile = new rawFile();
                            string html = "";
                            string _html = "";

                            //xử lý file phía trên.

                            rFile = JsonConvert.DeserializeObject<rawFile>(Security._base64Decode(template_in.data.template.content));

                            // This value is replaced at the top of each loop iteration anyway. The
                            // trailing newline keeps the appended script on its own line after the
                            // template markup.
                            html = rFile.html + "\n";
                            _footer = rFile.footer;
                            watermark_image = rFile.watermark_image;
                            watermark_image_default = rFile.watermark_image_default;

                            // The transparency is scaled by 100 and then turned into an integer,
                            // so a fraction becomes a percentage: "0.3" gives 0.3 × 100 = 30.
                            float watermark_transparency = NumberUtils._attemptConvertFloat(template_in.data.template.watermark_text_transparency) * 100f;
                            watermark_text_transparency = NumberUtils._attemptConvertInt(watermark_transparency);

                            //Lấy gtri chiều cao image và chiều rộng của image

                            //ĐVT: pixel -> phải chuyển về point 1pixel ~ (0.75pt)
                            if (NumberUtils._attemptConvertFloat(template_in.data.template.watermark_image_height) > 0f)
                                watermark_image_height = NumberUtils._attemptConvertFloat(template_in.data.template.watermark_image_height) / 96f * 72f;
                            if (NumberUtils._attemptConvertFloat(template_in.data.template.watermark_image_width) > 0f)
                                watermark_image_width = NumberUtils._attemptConvertFloat(template_in.data.template.watermark_image_width) / 96f * 72f;

                            // For every paper size except A4_NGANG, the watermark image is capped
                            // at 595 × 842 pt, the A4 portrait page size at 72 points per inch.
                            // For example, 1200 px height becomes 900 pt and is then capped to
                            // 842, while 900 px gives 675 pt and stays as is. The A5_NGANG branch
                            // applies the same A4 cap.
                            switch (xString._getValueToString(template_in.data.template.paper_size))
                            {
                                case "A4_DOC":
                                    if (watermark_image_height > 842f) watermark_image_height = 842f;
                                    if (watermark_image_width > 595f) watermark_image_width = 595f;
                                    _objTypeForms.bottomSpacing = 65f;
                                    break;
                                // Landscape A4 applies no cap to the watermark size and does not
                                // change bottomSpacing, so the template object keeps the value it
                                // arrived with.
                                case "A4_NGANG":
                                    break;
                                // Landscape A5 uses a smaller bottom spacing (50 instead of 65).
                                // It also sets shorter padding rows of 18px and a 500px container
                                // height, which the generated script applies to every page.
                                case "A5_NGANG":
                                    if (watermark_image_height > 842f) watermark_image_height = 842f;
                                    if (watermark_image_width > 595f) watermark_image_width = 595f;
                                    _objTypeForms.bottomSpacing = 50f;
                                    _heightItem = "18px";
                                    _heigh_mez = "500px";
                                    break;
                                // An empty or unknown paper size is handled like A4_DOC. This
                                // matches the page switch further down, whose default also adds a
                                // default page.
                                default:
                                    if (watermark_image_height > 842f) watermark_image_height = 842f;
                                    if (watermark_image_width > 595f) watermark_image_width = 595f;
                                    _objTypeForms.bottomSpacing = 65f;
                                    break;
                            }

                            // Watermark offsets use the same pixel-to-point factor, so a top of 96
                            // px becomes 72 pt. Non-positive or unparsable offsets keep their
                            // previous field values, as with the sizes above.
                            if (NumberUtils._attemptConvertFloat(template_in.data.template.watermark_image_top) > 0f)
                                watermark_image_top = NumberUtils._attemptConvertFloat(template_in.data.template.watermark_image_top) / 96f * 72f;
                            if (NumberUtils._attemptConvertFloat(template_in.data.template.watermark_image_left) > 0f)
                                watermark_image_left = NumberUtils._attemptConvertFloat(template_in.data.template.watermark_image_left) / 96f * 72f;
                            watermark_text = xString._getValueToString(template_in.data.template.watermark_text);
                            watermark_text_direction = xString._getValueToString(template_in.data.template.watermark_text_direction);
                            watermark_text_color = xString._getValueToString(template_in.data.template.watermark_text_color);
                            // Unlike the image sizes, the text size is converted without a
                            // positive check, so a 48 px size becomes 36 pt.
                            watermark_text_size = NumberUtils._attemptConvertFloat(template_in.data.template.watermark_text_size) / 96f * 72f;

                            // Each item is one invoice and produces exactly one HtmlToPdfElement
                            // on its own newly added page. Per-invoice state is rebuilt at the top
                            // of the loop so that nothing leaks from the previous invoice.
                            foreach (item _item in template_in.data.item)
                            {
                                // The status icons are instance fields. Clearing them means an
                                // icon loaded for the previous invoice is not drawn again, because
                                // they are only reassigned further down when this invoice's
                                // process_invoice asks for one.
                                imageXoaBo = null;
                                imageBiDieuChinh = null;
                                imageBiThayThe = null;

                                // The template is restored to its original markup for every
                                // invoice, so each page carries exactly one generated script.
                                html = rFile.html + "\n";

                                // script collects JavaScript statements until the closing tag near
                                // the end. Almost every assignment is wrapped in an "if (element
                                // exists)" guard, so a template that lacks a placeholder class
                                // skips that value instead of stopping the script.
                                string script = "<script>\n";

                                // Missing sections are replaced with empty objects so that member
                                // reads below do not throw. Their fields then read as null or
                                // empty, and the placeholders are filled with empty text.
                                if (_item.invoice == null) _item.invoice = new invoice();

                                if (_item.order == null) _item.order = new List<orders>();

                                if (_item.seler == null) _item.seler = new seler();

                                if (_item.customer == null) _item.customer = new customer();

                                // DateTime.MinValue is the sentinel for an empty or unparsable
                                // date throughout this loop. Each date block below tests for it
                                // before formatting.
                                DateTime invoice_date = vDateTime._convertToDataTime(_item.invoice.invoice_date);

                                // _matracuu and _sohoadon are instance fields that the lookup-link
                                // statements near the end read back. The number here is
                                // invoice_number parsed as an integer and formatted by
                                // _replaceSoHoaDon. When is_decree_new is on, it is later replaced
                                // by the raw invoice_number string.
                                _matracuu = xString._getValueToString(_item.invoice.invoice_code);
                                _sohoadon = InvoiceModel._replaceSoHoaDon((decimal)NumberUtils._attemptConvertInt(_item.invoice.invoice_number));

                                // The whole block of dates, signer names and the signature-valid
                                // label is emitted only when the template's invoice_template flag
                                // is false.
                                if (!NumberUtils._attemptConvertBool(template_in.data.template.invoice_template))
                                {
                                    if (invoice_date != DateTime.MinValue)
                                    {
                                        // The invoice date is split across three placeholders: day
                                        // 5 of month 3 is written as "05" and "03", and the year
                                        // is written with four digits.
                                        script += "document.getElementsByClassName('NgayHD')[0].innerHTML = '" + invoice_date.ToString("dd") + "';\n" +

                                        "document.getElementsByClassName('ThangHD')[0].innerHTML = '" + invoice_date.ToString("MM") + "';\n" +

                                        "document.getElementsByClassName('NamHD')[0].innerHTML = '" + invoice_date.ToString("yyyy") + "';\n";

                                        // is_not_display_hhmmss true means date only (dd/MM/yyyy).
                                        // Otherwise hours, minutes and seconds are appended. The
                                        // same choice is repeated for every signature date in this
                                        // method.
                                        if (!NumberUtils._attemptConvertBool(_item.invoice.is_not_display_hhmmss))
                                        {
                                            script += "if(document.getElementsByClassName('seler-sign-date')[0])\n";
                                            script += "document.getElementsByClassName('seler-sign-date')[0].innerHTML = '" + invoice_date.ToString("dd/MM/yyyy HH:mm:ss") + "';\n";
                                        }
                                        else
                                        {
                                            script += "if(document.getElementsByClassName('seler-sign-date')[0])\n";
                                            script += "document.getElementsByClassName('seler-sign-date')[0].innerHTML = '" + invoice_date.ToString("dd/MM/yyyy") + "';\n";
                                        }
                                    }
                                    else
                                    {
                                        // When the invoice date cannot be parsed, the seller's
                                        // sign date shows the current server time. Exporter,
                                        // importer, buyer and tax-authority dates use the same
                                        // fallback to DateTime.Now.
                                        if (!NumberUtils._attemptConvertBool(_item.invoice.is_not_display_hhmmss))
                                        {
                                            script += "if(document.getElementsByClassName('seler-sign-date')[0])\n";
                                            script += "document.getElementsByClassName('seler-sign-date')[0].innerHTML = '" + DateTime.Now.ToString("dd/MM/yyyy HH:mm:ss") + "';\n";
                                        }
                                        else
                                        {
                                            script += "if(document.getElementsByClassName('seler-sign-date')[0])\n";
                                            script += "document.getElementsByClassName('seler-sign-date')[0].innerHTML = '" + DateTime.Now.ToString("dd/MM/yyyy") + "';\n";
                                        }
                                    }

                                    // The exporter signature block is unhidden and filled only
                                    // when export_storekeeper_name is non-empty. An empty name
                                    // leaves the template's hidden block untouched.
                                    if (xString._getValueToString(_item.invoice.export_storekeeper_name) != "")
                                    {
                                        script += "if(document.getElementsByClassName('ixvilia-esign-none-exporter')[0])\n";
                                        script += "document.getElementsByClassName('ixvilia-esign-none-exporter')[0].style.display = 'block'; \n";

                                        script += "if(document.getElementsByClassName('exporter-sign-name')[0])\n";
                                        script += "document.getElementsByClassName('exporter-sign-name')[0].innerHTML = '" + (xString._getValueToString(_item.invoice.export_storekeeper_name) == "" ? xString.replaceChar(_item.invoice.export_storekeeper_name) : xString.replaceChar(_item.invoice.export_storekeeper_name)) + "';\n";
                                        DateTime export_storekeeper_sign_time = vDateTime._convertToDataTime(_item.invoice.invoice_date);
                                        if (export_storekeeper_sign_time != DateTime.MinValue)
                                        {
                                            if (!NumberUtils._attemptConvertBool(_item.invoice.is_not_display_hhmmss))
                                            {
                                                script += "if(document.getElementsByClassName('exporter-sign-date')[0])\n";
                                                script += "document.getElementsByClassName('exporter-sign-date')[0].innerHTML = '" + export_storekeeper_sign_time.ToString("dd/MM/yyyy HH:mm:ss") + "';\n";
                                            }
                                            else
                                            {
                                                script += "if(document.getElementsByClassName('exporter-sign-date')[0])\n";
                                                script += "document.getElementsByClassName('exporter-sign-date')[0].innerHTML = '" + export_storekeeper_sign_time.ToString("dd/MM/yyyy") + "';\n";
                                            }
                                        }
                                        else
                                        {
                                            if (!NumberUtils._attemptConvertBool(_item.invoice.is_not_display_hhmmss))
                                            {
                                                script += "if(document.getElementsByClassName('exporter-sign-date')[0])\n";
                                                script += "document.getElementsByClassName('exporter-sign-date')[0].innerHTML = '" + DateTime.Now.ToString("dd/MM/yyyy HH:mm:ss") + "';\n";
                                            }
                                            else
                                            {
                                                script += "if(document.getElementsByClassName('exporter-sign-date')[0])\n";
                                                script += "document.getElementsByClassName('exporter-sign-date')[0].innerHTML = '" + DateTime.Now.ToString("dd/MM/yyyy") + "';\n";
                                            }
                                        }
                                    }

                                    //Thủ kho
                                    if (xString._getValueToString(_item.invoice.import_storekeeper_sign_time) != "")
                                    {
                                        script += "if(document.getElementsByClassName('ixvilia-esign-none-importer')[0])\n";
                                        script += "document.getElementsByClassName('ixvilia-esign-none-importer')[0].style.display = 'block'; \n";

                                        script += "if(document.getElementsByClassName('importer-sign-name')[0])\n";
                                        script += "document.getElementsByClassName('importer-sign-name')[0].innerHTML = '" + (xString._getValueToString(_item.invoice.import_storekeeper_name) == "" ? xString.replaceChar(_item.invoice.import_storekeeper_name) : xString.replaceChar(_item.invoice.import_storekeeper_name)) + "';\n";
                                        DateTime import_storekeeper_sign_time = vDateTime._convertToDataTime(_item.invoice.import_storekeeper_sign_time);
                                        if (import_storekeeper_sign_time != DateTime.MinValue)
                                        {
                                            if (!NumberUtils._attemptConvertBool(_item.invoice.is_not_display_hhmmss))
                                            {
                                                script += "if(document.getElementsByClassName('importer-sign-date')[0])\n";
                                                script += "document.getElementsByClassName('importer-sign-date')[0].innerHTML = '" + import_storekeeper_sign_time.ToString("dd/MM/yyyy HH:mm:ss") + "';\n";
                                            }
                                            else
                                            {
                                                script += "if(document.getElementsByClassName('importer-sign-date')[0])\n";
                                                script += "document.getElementsByClassName('importer-sign-date')[0].innerHTML = '" + import_storekeeper_sign_time.ToString("dd/MM/yyyy") + "';\n";
                                            }
                                        }
                                        else
                                        {
                                            if (!NumberUtils._attemptConvertBool(_item.invoice.is_not_display_hhmmss))
                                            {
                                                script += "if(document.getElementsByClassName('importer-sign-date')[0])\n";
                                                script += "document.getElementsByClassName('importer-sign-date')[0].innerHTML = '" + DateTime.Now.ToString("dd/MM/yyyy HH:mm:ss") + "';\n";
                                            }
                                            else
                                            {
                                                script += "if(document.getElementsByClassName('importer-sign-date')[0])\n";
                                                script += "document.getElementsByClassName('importer-sign-date')[0].innerHTML = '" + DateTime.Now.ToString("dd/MM/yyyy") + "';\n";
                                            }
                                        }
                                    }

                                    // Người mua hàng
                                    if (xString._getValueToString(_item.customer.sign_date) != "")
                                    {
                                        script += "if(document.getElementsByClassName('ixvilia-esign-none-buyer')[0])\n";
                                        script += "document.getElementsByClassName('ixvilia-esign-none-buyer')[0].style.display = 'block'; \n";

                                        script += "if(document.getElementsByClassName('seler-sign-name-buyer')[0])\n";
                                        // The buyer's name goes through _scriptText, so HTML
                                        // characters in it are shown as literal text rather than
                                        // parsed as markup.
                                        script += "document.getElementsByClassName('seler-sign-name-buyer')[0].innerHTML = '" + _scriptText(xString._getValueToString(_item.customer.sign_name) == "" ? xString._getValueToString(_item.customer.sign_name).Replace("\n", "") : xString._getValueToString(_item.customer.sign_name)) + "';\n";
                                        // hiển thị ngày ký vào hạng mục người mua hàng
                                        DateTime customer_sign_date = vDateTime._convertToDataTime(_item.customer.sign_date);
                                        if (customer_sign_date != DateTime.MinValue)
                                        {
                                            if (!NumberUtils._attemptConvertBool(_item.invoice.is_not_display_hhmmss))
                                            {
                                                script += "if(document.getElementsByClassName('seler-sign-date-buyer')[0])\n";
                                                script += "document.getElementsByClassName('seler-sign-date-buyer')[0].innerHTML = '" + customer_sign_date.ToString("dd/MM/yyyy HH:mm:ss") + "';\n";
                                            }
                                            else
                                            {
                                                script += "if(document.getElementsByClassName('seler-sign-date-buyer')[0])\n";
                                                script += "document.getElementsByClassName('seler-sign-date-buyer')[0].innerHTML = '" + customer_sign_date.ToString("dd/MM/yyyy") + "';\n";
                                            }
                                        }
                                        else
                                        {
                                            if (!NumberUtils._attemptConvertBool(_item.invoice.is_not_display_hhmmss))
                                            {
                                                script += "if(document.getElementsByClassName('seler-sign-date-buyer')[0])\n";
                                                script += "document.getElementsByClassName('seler-sign-date-buyer')[0].innerHTML = '" + DateTime.Now.ToString("dd/MM/yyyy HH:mm:ss") + "';\n";
                                            }
                                            else
                                            {
                                                script += "if(document.getElementsByClassName('seler-sign-date-buyer')[0])\n";
                                                script += "document.getElementsByClassName('seler-sign-date-buyer')[0].innerHTML = '" + DateTime.Now.ToString("dd/MM/yyyy") + "';\n";
                                            }
                                        }
                                    }
                                    //Bán hàng qua điện thoai
                                    else if (NumberUtils._attemptConvertBool(_item.invoice.sale_by_phone))
                                    {
                                        script += "if(document.getElementsByClassName('ixvilia-display-sale-mobile')[0])\n";
                                        script += "document.getElementsByClassName('ixvilia-display-sale-mobile')[0].style.display = 'block'; \n";
                                    }

                                    //tax_authority_name
                                    if (xString._getValueToString(_item.invoice.tax_authority_date) != "")
                                    {
                                        script += "if(document.getElementsByClassName('ixvilia-esign-none-tax')[0])\n";
                                        script += "document.getElementsByClassName('ixvilia-esign-none-tax')[0].style.display = 'block'; \n";

                                        script += "if(document.getElementsByClassName('seler-sign-name-tax')[0])\n";
                                        script += "document.getElementsByClassName('seler-sign-name-tax')[0].innerHTML = '" + _scriptText(xString._getValueToString(_item.invoice.tax_authority_name) == "" ? xString._getValueToString(_item.invoice.tax_authority_name).Replace("\n", "") : xString._getValueToString(_item.invoice.tax_authority_name)) + "';\n";
                                        DateTime tax_authority_date = vDateTime._convertToDataTime(_item.invoice.tax_authority_date);
                                        if (tax_authority_date != DateTime.MinValue)
                                        {
                                            if (!NumberUtils._attemptConvertBool(_item.invoice.is_not_display_hhmmss))
                                            {
                                                script += "if(document.getElementsByClassName('seler-sign-date-tax')[0])\n";
                                                script += "document.getElementsByClassName('seler-sign-date-tax')[0].innerHTML = '" + tax_authority_date.ToString("dd/MM/yyyy HH:mm:ss") + "';\n";
                                            }
                                            else
                                            {
                                                script += "if(document.getElementsByClassName('seler-sign-date-tax')[0])\n";
                                                script += "document.getElementsByClassName('seler-sign-date-tax')[0].innerHTML = '" + tax_authority_date.ToString("dd/MM/yyyy") + "';\n";
                                            }
                                        }
                                        else
                                        {
                                            if (!NumberUtils._attemptConvertBool(_item.invoice.is_not_display_hhmmss))
                                            {
                                                script += "if(document.getElementsByClassName('seler-sign-date-tax')[0])\n";
                                                script += "document.getElementsByClassName('seler-sign-date-tax')[0].innerHTML = '" + DateTime.Now.ToString("dd/MM/yyyy HH:mm:ss") + "';\n";
                                            }
                                            else
                                            {
                                                script += "if(document.getElementsByClassName('seler-sign-date-tax')[0])\n";
                                                script += "document.getElementsByClassName('seler-sign-date-tax')[0].innerHTML = '" + DateTime.Now.ToString("dd/MM/yyyy") + "';\n";
                                            }
                                        }
                                    }

                                    // valid signature
                                    if (xString._getValueToString(_item.invoice.issuer_name) == "IXVILIA-CA" || xString._getValueToString(_item.invoice.issuer_name) == "EFYCA_TEST")
                                    {
                                        script += "if(document.getElementsByClassName('lblSignValid')[0])\n";
                                        script += "document.getElementsByClassName('lblSignValid')[0].innerHTML = 'Signature Valid - EFYCA';\n";
                                    }
                                }

                                //người chuyển đổi
                                if (NumberUtils._attemptConvertBool(template_in.data.template.is_template_convert))
                                {
                                    script += "if(document.getElementsByClassName('nguoilapky')[0])\n";
                                    script += "document.getElementsByClassName('nguoilapky')[0].style.display = 'none'; \n";

                                    script += "if(document.getElementsByClassName('ban-sao')[0])\n";
                                    script += "document.getElementsByClassName('ban-sao')[0].innerHTML = '(Hóa đơn chuyển đổi từ hóa đơn điện tử)'; \n";

                                    script += "if(document.getElementsByClassName('ban-sao-in-duoi')[0])\n";
                                    script += "document.getElementsByClassName('ban-sao-in-duoi')[0].innerHTML = '(E-Invoice convert)'; \n";

                                    script += "if(document.getElementsByClassName('nguoichuyendoi')[0])\n";
                                    script += "document.getElementsByClassName('nguoichuyendoi')[0].style.display = 'block'; \n";

                                    script += "if(document.getElementsByClassName('ngaychuyendoi')[0])\n";
                                    script += "document.getElementsByClassName('ngaychuyendoi')[0].style.display = 'block'; \n";

                                    script += "if(document.getElementsByClassName('nguoi_chuyen_doi')[0])\n";
                                    script += "document.getElementsByClassName('nguoi_chuyen_doi')[0].innerHTML = '" + xString.replaceChar(_item.invoice.name_print_convert) + "';\n";

                                    // The conversion date uses two spaces between date and time.
                                    // When the date is missing or unparsable, a fixed placeholder
                                    // string is written instead of the current time.
                                    DateTime date_print_convert = vDateTime._convertToDataTime(_item.invoice.date_print_convert);
                                    if (date_print_convert != DateTime.MinValue)
                                    {
                                        script += "if(document.getElementsByClassName('ngay_chuyen_doi')[0])\n";
                                        script += "document.getElementsByClassName('ngay_chuyen_doi')[0].innerHTML = '" + date_print_convert.ToString("dd/MM/yyyy  HH:mm") + "';\n";
                                    }
                                    else
                                    {
                                        script += "if(document.getElementsByClassName('ngay_chuyen_doi')[0])\n";
                                        script += "document.getElementsByClassName('ngay_chuyen_doi')[0].innerHTML = '  \\  \\ ';\n";
                                    }
                                }
                                else
                                {
                                    // Outside conversion mode, digital-invoice templates get four
                                    // non-breaking spaces in both caption placeholders, which
                                    // blanks them while keeping their width. All other templates
                                    // get the viewer caption in Vietnamese and English.
                                    if (NumberUtils._attemptConvertBool(template_in.data.template.is_digital_invoice))
                                    {
                                        script += "if(document.getElementsByClassName('ban-sao')[0])\n";
                                        script += "document.getElementsByClassName('ban-sao')[0].innerHTML = '&nbsp;&nbsp;&nbsp;&nbsp;'; \n";

                                        script += "if(document.getElementsByClassName('ban-sao-in-duoi')[0])\n";
                                        script += "document.getElementsByClassName('ban-sao-in-duoi')[0].innerHTML = '&nbsp;&nbsp;&nbsp;&nbsp;'; \n";
                                    }
                                    else
                                    {
                                        script += "if(document.getElementsByClassName('ban-sao')[0])\n";
                                        script += "document.getElementsByClassName('ban-sao')[0].innerHTML = '(Bản thể hiện của hóa đơn điện tử)'; \n";

                                        script += "if(document.getElementsByClassName('ban-sao-in-duoi')[0])\n";
                                        script += "document.getElementsByClassName('ban-sao-in-duoi')[0].innerHTML = '(E-Invoice viewer)'; \n";
                                    }
                                }

                                //ẩn hiện chữ ký.
                                if (!NumberUtils._attemptConvertBool(template_in.data.template.is_view_signature))
                                {
                                    script += "if(document.getElementsByClassName('ixvilia-esign-none')[0])\n";
                                    script += "document.getElementsByClassName('ixvilia-esign-none')[0].style.display = 'none';\n";

                                    script += "if(document.getElementsByClassName('lblSignValid')[0])\n";
                                    script += "document.getElementsByClassName('lblSignValid')[0].style.display = 'none';\n";

                                    script += "if(document.getElementsByClassName('lblKyBoi')[0])\n";
                                    script += "document.getElementsByClassName('lblKyBoi')[0].style.display = 'none';\n";

                                    script += "if(document.getElementsByClassName('lblKyNgay')[0])\n";
                                    script += "document.getElementsByClassName('lblKyNgay')[0].style.display = 'none';\n";

                                    script += "if(document.getElementsByClassName('seler-sign-date')[0])\n";
                                    script += "document.getElementsByClassName('seler-sign-date')[0].style.display = 'none';\n";

                                    script += "if(document.getElementsByClassName('seler-sign-name')[0])\n";
                                    script += "document.getElementsByClassName('seler-sign-name')[0].style.display = 'none';\n";
                                }

                                // number-form and symbol are written separately and also
                                // concatenated with no separator, so "1" and "C23TAA" become
                                // "1C23TAA".
                                script += "if(document.getElementsByClassName('number-form')[0])\n";
                                script += "document.getElementsByClassName('number-form')[0].innerHTML = '" + xString.replaceChar(template_in.data.template.number_form) + "';\n";

                                script += "if(document.getElementsByClassName('symbol')[0])\n";
                                script += "document.getElementsByClassName('symbol')[0].innerHTML = '" + xString.replaceChar(template_in.data.template.symbol) + "';\n";

                                script += "if(document.getElementsByClassName('symbol-number-form')[0])\n";
                                script += "document.getElementsByClassName('symbol-number-form')[0].innerHTML = '" + xString.replaceChar(template_in.data.template.number_form) + xString.replaceChar(template_in.data.template.symbol) + "';\n";

                                // When is_decree_new is true, the seller's sign date is rewritten
                                // from invoice_sign_date. The browser runs the statements in
                                // order, so this later assignment replaces the one written from
                                // invoice_date in the block above.
                                if (NumberUtils._attemptConvertBool(template_in.data.template.is_decree_new))
                                {
                                    // hiển thị ngày ký vào hạng mục người bán
                                    DateTime invoice_sign_date = vDateTime._convertToDataTime(_item.invoice.invoice_sign_date);
                                    if (invoice_sign_date != DateTime.MinValue)
                                    {
                                        if (!NumberUtils._attemptConvertBool(_item.invoice.is_not_display_hhmmss))
                                        {
                                            script += "if(document.getElementsByClassName('seler-sign-date')[0])\n";
                                            script += "document.getElementsByClassName('seler-sign-date')[0].innerHTML = '" + invoice_sign_date.ToString("dd/MM/yyyy HH:mm:ss") + "';\n";
                                        }
                                        else
                                        {
                                            script += "if(document.getElementsByClassName('seler-sign-date')[0])\n";
                                            script += "document.getElementsByClassName('seler-sign-date')[0].innerHTML = '" + invoice_sign_date.ToString("dd/MM/yyyy") + "';\n";
                                        }
                                    }
                                    else
                                    {
                                        if (!NumberUtils._attemptConvertBool(_item.invoice.is_not_display_hhmmss))
                                        {
                                            script += "if(document.getElementsByClassName('seler-sign-date')[0])\n";
                                            script += "document.getElementsByClassName('seler-sign-date')[0].innerHTML = '" + DateTime.Now.ToString("dd/MM/yyyy HH:mm:ss") + "';\n";
                                        }
                                        else
                                        {
                                            script += "if(document.getElementsByClassName('seler-sign-date')[0])\n";
                                            script += "document.getElementsByClassName('seler-sign-date')[0].innerHTML = '" + DateTime.Now.ToString("dd/MM/yyyy") + "';\n";
                                        }
                                    }

                                    // The raw invoice_number is displayed. _sohoadon takes the
                                    // same raw string, so the lookup link at the end uses it
                                    // instead of the formatted number.
                                    script += "if(document.getElementsByClassName('invoice-number')[0])\n";
                                    script += "document.getElementsByClassName('invoice-number')[0].innerHTML = '" + _scriptText(_item.invoice.invoice_number) + "';\n";

                                    _sohoadon = _item.invoice.invoice_number;
                                }
                                else
                                {
                                    // Without is_decree_new, the displayed number is the same
                                    // formatted value computed into _sohoadon at the top of the
                                    // loop.
                                    script += "if(document.getElementsByClassName('invoice-number')[0])\n";
                                    script += "document.getElementsByClassName('invoice-number')[0].innerHTML = '" + InvoiceModel._replaceSoHoaDon((decimal)NumberUtils._attemptConvertInt(_item.invoice.invoice_number)) + "';\n";
                                }

                                // A with-code invoice whose send_department_status is exactly
                                // KHONG_DU_DK_CAP_MA shows the fixed Vietnamese message in place
                                // of the tax authority code. Every other invoice shows
                                // tax_authority_code, or empty text when it is null.
                                if (NumberUtils._attemptConvertBool(_item.invoice.is_invoice_with_code) && xString._getValueToString(_item.invoice.send_department_status) == "KHONG_DU_DK_CAP_MA")
                                {
                                    script += "if(document.getElementsByClassName('ma-co-quan-thue')[0])\n";
                                    script += "document.getElementsByClassName('ma-co-quan-thue')[0].innerHTML = 'Không đủ điều kiện cấp mã';\n";
                                }
                                else
                                {
                                    script += "if(document.getElementsByClassName('ma-co-quan-thue')[0])\n";
                                    script += "document.getElementsByClassName('ma-co-quan-thue')[0].innerHTML = '" + _scriptText(_item.invoice.tax_authority_code) + "';\n";
                                }

                                // Seller name, tax number, address, email, phone, website and fax
                                // each go into a fixed placeholder class in the template.
                                script += "if(document.getElementsByClassName('value-8e693984-576d-c322-7843-bdacf97ac189')[0])\n";
                                script += "document.getElementsByClassName('value-8e693984-576d-c322-7843-bdacf97ac189')[0].innerHTML = '" + xString.replaceChar(_item.seler.name) + "';\n";

                                script += "if(document.getElementsByClassName('value-6e693984-576d-c322-7843-bdacf97ac189')[0])\n";
                                // string.Join over the characters puts a space between each
                                // character of the seller tax number, so "0101" becomes "0 1 0 1".
                                script += "document.getElementsByClassName('value-6e693984-576d-c322-7843-bdacf97ac189')[0].innerHTML = '" + _scriptText(string.Join(" ", (xString._getValueToString(_item.seler.tax_number)).Select(c => c))) + "';\n";

                                script += "if(document.getElementsByClassName('value-7e693984-576d-c322-7843-bdacf97ac189')[0])\n";
                                script += "document.getElementsByClassName('value-7e693984-576d-c322-7843-bdacf97ac189')[0].innerHTML = '" + xString.replaceChar(_item.seler.address) + "';\n";

                                script += "if(document.getElementsByClassName('value-9f783984-576d-c322-7843-bdacf97ac189')[0])\n";
                                script += "document.getElementsByClassName('value-9f783984-576d-c322-7843-bdacf97ac189')[0].innerHTML = '" + xString.replaceChar(_item.seler.email) + "';\n";

                                script += "if(document.getElementsByClassName('value-8f783984-576d-c322-7843-bdacf97ac189')[0])\n";
                                script += "document.getElementsByClassName('value-8f783984-576d-c322-7843-bdacf97ac189')[0].innerHTML = '" + xString.replaceChar(_item.seler.tel) + "';\n";

                                script += "if(document.getElementsByClassName('value-7f783984-576d-c322-7843-bdacf97ac189')[0])\n";
                                script += "document.getElementsByClassName('value-7f783984-576d-c322-7843-bdacf97ac189')[0].innerHTML = '" + xString.replaceChar(_item.seler.website) + "';\n";

                                script += "if(document.getElementsByClassName('value-2db1350b-570c-0fa1-08fa-10e67f64c8c7')[0])\n";
                                script += "document.getElementsByClassName('value-2db1350b-570c-0fa1-08fa-10e67f64c8c7')[0].innerHTML = '" + xString.replaceChar(_item.seler.fax) + "';\n";

                                // A non-empty seller_bank_account_name on the invoice takes
                                // precedence over seler.bank_name for the same placeholder.
                                if (xString._getValueToString(_item.invoice.seller_bank_account_name) != "")
                                {
                                    script += "if(document.getElementsByClassName('value-1db1350b-570c-0fa1-08fa-10e67f64c8c7')[0])\n";
                                    script += "document.getElementsByClassName('value-1db1350b-570c-0fa1-08fa-10e67f64c8c7')[0].innerHTML = '" + xString.replaceChar(_item.invoice.seller_bank_account_name) + "';\n";
                                }
                                else
                                {
                                    script += "if(document.getElementsByClassName('value-1db1350b-570c-0fa1-08fa-10e67f64c8c7')[0])\n";
                                    script += "document.getElementsByClassName('value-1db1350b-570c-0fa1-08fa-10e67f64c8c7')[0].innerHTML = '" + xString.replaceChar(_item.seler.bank_name) + "';\n";
                                }

                                script += "if(document.getElementsByClassName('value-9c103984-576d-c322-7843-bdacf97ac189')[0])\n";
                                script += "document.getElementsByClassName('value-9c103984-576d-c322-7843-bdacf97ac189')[0].innerHTML = '" + xString.replaceChar(_item.customer.contact) + "';\n";

                                script += "if(document.getElementsByClassName('value-9c103984-576d-c322-7843-bdacf97bd888')[0])\n";
                                script += "document.getElementsByClassName('value-9c103984-576d-c322-7843-bdacf97bd888')[0].innerHTML = '" + xString.replaceChar(_item.customer.student_name) + "';\n";

                                script += "if(document.getElementsByClassName('value-7d873098-576d-c322-7843-bdacf97ac100')[0])\n";
                                script += "document.getElementsByClassName('value-7d873098-576d-c322-7843-bdacf97ac100')[0].innerHTML = '" + xString.replaceChar(_item.customer.class_name) + "';\n";

                                script += "if(document.getElementsByClassName('value-8c103984-576d-c322-7843-bdacf97ac189')[0])\n";
                                script += "document.getElementsByClassName('value-8c103984-576d-c322-7843-bdacf97ac189')[0].innerHTML = '" + xString.replaceChar(_item.customer.name) + "';\n";

                                // The payer placeholder shows the customer name, or the contact
                                // when the name is empty.
                                string value_ten_don_vi = xString._getValueToString(_item.customer.name) != "" ? xString.replaceChar(_item.customer.name) : xString.replaceChar(_item.customer.contact);
                                script += "if(document.getElementsByClassName('value-ten-don-vi-hoac-nguoi-nop-tien')[0])\n";
                                script += "document.getElementsByClassName('value-ten-don-vi-hoac-nguoi-nop-tien')[0].innerHTML = '" + value_ten_don_vi + "';\n";

                                script += "if(document.getElementsByClassName('value-ten-loai-phi-le-phi')[0])\n";
                                script += "document.getElementsByClassName('value-ten-loai-phi-le-phi')[0].innerHTML = '" + xString.replaceChar(_item.invoice.fee_name) + "';\n";

                                script += "if(document.getElementsByClassName('value-8d903984-576d-c322-7843-bdacf97ac100')[0])\n";
                                script += "document.getElementsByClassName('value-8d903984-576d-c322-7843-bdacf97ac100')[0].innerHTML = '" + xString.replaceChar(_item.customer.tax_number) + "';\n";

                                script += "if(document.getElementsByClassName('value-11111120-549a-01ea-e507-cc7b0ab28a69')[0])\n";
                                script += "document.getElementsByClassName('value-11111120-549a-01ea-e507-cc7b0ab28a69')[0].innerHTML = '" + xString.replaceChar(_item.customer.code) + "';\n";

                                script += "if(document.getElementsByClassName('customer-tax-number')[0])\n";
                                script += "document.getElementsByClassName('customer-tax-number')[0].innerHTML = '" + xString.replaceChar(_item.customer.tax_number) + "';\n";

                                script += "if(document.getElementsByClassName('value-7c103984-576d-c322-7843-bdacf97ac189')[0])\n";
                                script += "document.getElementsByClassName('value-7c103984-576d-c322-7843-bdacf97ac189')[0].innerHTML = '" + xString.replaceChar(_item.customer.address) + "';\n";

                                script += "if(document.getElementsByClassName('value-3a9f145a-549a-01ea-e507-cc7b0ab28a69')[0])\n";
                                script += "document.getElementsByClassName('value-3a9f145a-549a-01ea-e507-cc7b0ab28a69')[0].innerHTML = '" + xString.replaceChar(_item.invoice.payment_option) + "';\n";

                                script += "if(document.getElementsByClassName('value-a188b9ae-40c4-11ee-be56-0242ac120002')[0])\n";
                                script += "document.getElementsByClassName('value-a188b9ae-40c4-11ee-be56-0242ac120002')[0].innerHTML = '" + xString.replaceChar(_item.invoice.user_name_export) + "';\n";

                                // The bank fields are replaced in place on the deserialised item.
                                // The next statement can then combine them without calling
                                // replaceChar again.
                                _item.customer.bank_account = xString.replaceChar(_item.customer.bank_account);
                                _item.customer.bank_name = xString.replaceChar(_item.customer.bank_name);

                                script += "if(document.getElementsByClassName('value-d0f2a367-8ca8-006a-eb0c-cf3261f00a1c')[0])\n";
                                // The account is followed by a space and then the bank name, so
                                // "123" and "Bank A" give "123 Bank A". An empty account leaves
                                // only the bank name.
                                script += "document.getElementsByClassName('value-d0f2a367-8ca8-006a-eb0c-cf3261f00a1c')[0].innerHTML = '" + (xString._getValueToString(_item.customer.bank_account) != "" ? (xString._getValueToString(_item.customer.bank_account) + " ") : "") + xString._getValueToString(_item.customer.bank_name) + "';\n";

                                script += "if(document.getElementsByClassName('seler-sign-name')[0])\n";
                                // The seller's signer defaults to the seller name with newlines
                                // removed when seler.sign_name is empty.
                                script += "document.getElementsByClassName('seler-sign-name')[0].innerHTML = '" + _scriptText(xString._getValueToString(_item.seler.sign_name) == "" ? xString._getValueToString(_item.seler.name).Replace("\n", "") : xString._getValueToString(_item.seler.sign_name)) + "';\n";

                                // The exchange-rate line is written only outside view-template
                                // mode and only when currency is not exactly "VND". A null
                                // currency also counts as not VND. For example, "24,000" with
                                // "USD" shows "24,000 VND / USD".
                                if (!NumberUtils._attemptConvertBool(template_in.data.template.is_view_template))
                                {
                                    if (_item.invoice.currency != "VND")
                                    {
                                        script += "if(document.getElementsByClassName('value-e0f2a367-8ca8-006a-eb0c-cf3261f00a1c')[0])\n";
                                        script += "document.getElementsByClassName('value-e0f2a367-8ca8-006a-eb0c-cf3261f00a1c')[0].innerHTML = '" + xString.replaceChar(_item.invoice.exchange_rate) + " VND / " + _scriptText(xString._getValueToString(_item.invoice.currency)) + "';\n";
                                    }
                                }

                                script += "if(document.getElementsByClassName('value-f0f2a367-8ca8-006a-eb0c-cf3261f00999')[0])\n";
                                script += "document.getElementsByClassName('value-f0f2a367-8ca8-006a-eb0c-cf3261f00999')[0].innerHTML = '" + xString.replaceChar(_item.invoice.currency) + "';\n";

                                // The note is stored back on the item after replaceChar. The
                                // placeholder is then filled from that field without further
                                // escaping.
                                _item.invoice.note_on_invoice = xString.replaceChar(_item.invoice.note_on_invoice);

                                script += "if(document.getElementsByClassName('value-f0f2a367-8ca8-006a-eb0c-cf3261f00a1c')[0])\n";
                                script += "document.getElementsByClassName('value-f0f2a367-8ca8-006a-eb0c-cf3261f00a1c')[0].innerHTML = '" + _item.invoice.note_on_invoice + "';\n";

                                //chi tiết hóa đơn
                                if (xString._getValueToString(_item.invoice.invoice_detail) != "")
                                {
                                    script += "if(document.getElementsByClassName('chitiethoadon')[0])\n";
                                    script += "document.getElementsByClassName('chitiethoadon')[0].innerHTML = '" + xString.replaceChar(_item.invoice.invoice_detail) + "';\n";
                                }

                                //render icon xóa bỏ, bị thay thế, bị điều chỉnh
                                if (_item.invoice.process_invoice == "HD_XOA" || _item.invoice.process_invoice == "HD_BI_THAY_THE")
                                {
                                    var nameIcon = "XoaBo.png";
                                    string path = vPublib.PathFileImages + nameIcon;

                                    if (File.Exists(path))
                                    {
                                        imageXoaBo = System.Drawing.Image.FromFile(path, true);
                                    }
                                }

                                // HD_BI_DIEU_CHINH loads BiDieuChinh.png into imageBiDieuChinh
                                // under the same missing-file rule.
                                if (_item.invoice.process_invoice == "HD_BI_DIEU_CHINH")
                                {
                                    var nameIcon = "BiDieuChinh.png";
                                    string path = vPublib.PathFileImages + nameIcon;

                                    if (File.Exists(path))
                                    {
                                        imageBiDieuChinh = System.Drawing.Image.FromFile(path, true);
                                    }
                                }

                                //kiểm tra render option field
                                if (_item.invoice.invoice_options != null && _item.invoice.invoice_options.Count > 0)
                                {
                                    foreach (invoice_options itemOption in _item.invoice.invoice_options)
                                    {
                                        // An option of data_type "ngay" with a non-empty value
                                        // that parses as a date is written as dd/MM/yyyy. A "ngay"
                                        // value that does not parse writes nothing. Every other
                                        // option, including an empty "ngay", goes through
                                        // replaceChar and is stored back on the option before
                                        // being written.
                                        if (xString._getValueToString(itemOption.data_type) == "ngay" && xString._getValueToString(itemOption.value) != "")
                                        {
                                            DateTime dateTime = vDateTime._convertToDataTime(itemOption.value);
                                            if (dateTime != DateTime.MinValue)
                                                script += @"if(document.getElementsByClassName('value-" + HttpUtility.JavaScriptStringEncode(xString._getValueToString(itemOption.code)) + @"')[0])
                                                                document.getElementsByClassName('value-" + HttpUtility.JavaScriptStringEncode(xString._getValueToString(itemOption.code)) + @"')[0].innerHTML = '" + dateTime.ToString("dd/MM/yyyy") + @"';
                                                                ";
                                        }
                                        else
                                        {
                                            itemOption.value = xString.replaceChar(itemOption.value);
                                            script += @"if(document.getElementsByClassName('value-" + HttpUtility.JavaScriptStringEncode(xString._getValueToString(itemOption.code)) + @"')[0])
                                                            document.getElementsByClassName('value-" + HttpUtility.JavaScriptStringEncode(xString._getValueToString(itemOption.code)) + @"')[0].innerHTML = '" + itemOption.value + @"';
                                                            ";
                                        }
                                    }
                                }

                                // The delivery order number is replaced in place on the item, as
                                // are the transportation contract, place of delivery and shipping
                                // point further down.
                                _item.invoice.delivery_order_number = xString.replaceChar(_item.invoice.delivery_order_number);

                                script += "if(document.getElementsByClassName('value-1g399973-576d-c322-7843-bdacf97ac189')[0])\n";
                                script += "document.getElementsByClassName('value-1g399973-576d-c322-7843-bdacf97ac189')[0].innerHTML = '" + xString.replaceChar(_item.invoice.delivery_order_number) + "';\n";

                                // delivery_order_date is nullable. When it has a value, it is
                                // split into day, month and year placeholders in the same way as
                                // the invoice date. When it is null, those placeholders keep the
                                // template's content.
                                if (_item.invoice.delivery_order_date != null)
                                {
                                    script += "if(document.getElementsByClassName('NgayXuat')[0])\n";
                                    script += "document.getElementsByClassName('NgayXuat')[0].innerHTML = '" + _item.invoice.delivery_order_date.Value.ToString("dd") + "';\n";

                                    script += "if(document.getElementsByClassName('ThangXuat')[0])\n";
                                    script += "document.getElementsByClassName('ThangXuat')[0].innerHTML = '" + _item.invoice.delivery_order_date.Value.ToString("MM") + "';\n";

                                    script += "if(document.getElementsByClassName('NamXuat')[0])\n";
                                    script += "document.getElementsByClassName('NamXuat')[0].innerHTML = '" + _item.invoice.delivery_order_date.Value.ToString("yyyy") + "';\n";
                                }

                                script += "if(document.getElementsByClassName('value-3g399973-576d-c322-7843-bdacf97ac189')[0])\n";
                                script += "document.getElementsByClassName('value-3g399973-576d-c322-7843-bdacf97ac189')[0].innerHTML = '" + xString.replaceChar(_item.invoice.delivery_order_by) + "';\n";

                                script += "if(document.getElementsByClassName('value-4g399973-576d-c322-7843-bdacf97ac189')[0])\n";
                                script += "document.getElementsByClassName('value-4g399973-576d-c322-7843-bdacf97ac189')[0].innerHTML = '" + xString.replaceChar(_item.invoice.delivery_order_content) + "';\n";

                                script += "if(document.getElementsByClassName('value-5g399973-576d-c322-7843-bdacf97ac189')[0])\n";
                                script += "document.getElementsByClassName('value-5g399973-576d-c322-7843-bdacf97ac189')[0].innerHTML = '" + xString.replaceChar(_item.invoice.delivery_by) + "';\n";

                                _item.invoice.transportation_contract = xString.replaceChar(_item.invoice.transportation_contract);

                                script += "if(document.getElementsByClassName('value-6g399973-576d-c322-7843-bdacf97ac189')[0])\n";
                                script += "document.getElementsByClassName('value-6g399973-576d-c322-7843-bdacf97ac189')[0].innerHTML = '" + xString.replaceChar(_item.invoice.transportation_contract) + "';\n";

                                script += "if(document.getElementsByClassName('value-7g399973-576d-c322-7843-bdacf97ac189')[0])\n";
                                script += "document.getElementsByClassName('value-7g399973-576d-c322-7843-bdacf97ac189')[0].innerHTML = '" + xString.replaceChar(_item.invoice.transportation_method) + "';\n";


                                script += "if(document.getElementsByClassName('value-8g399973-576d-c322-7843-bdacf97ac189')[0])\n";
                                script += "document.getElementsByClassName('value-8g399973-576d-c322-7843-bdacf97ac189')[0].innerHTML = '" + xString.replaceChar(_item.invoice.from_warehouse_name) + "';\n";

                                script += "if(document.getElementsByClassName('value-9g399973-576d-c322-7843-bdacf97ac189')[0])\n";
                                script += "document.getElementsByClassName('value-9g399973-576d-c322-7843-bdacf97ac189')[0].innerHTML = '" + xString.replaceChar(_item.invoice.to_warehouse_name) + "';\n";

                                // Totals and free-text invoice fields from here on go through
                                // _scriptText, so their HTML characters appear as literal text.
                                script += "if(document.getElementsByClassName('tong-thuc-xuat')[0])\n";
                                script += "document.getElementsByClassName('tong-thuc-xuat')[0].innerHTML = '" + _scriptText(_item.invoice.number_real_export) + "';\n";

                                script += "if(document.getElementsByClassName('tong-thuc-nhap')[0])\n";
                                script += "document.getElementsByClassName('tong-thuc-nhap')[0].innerHTML = '" + _scriptText(_item.invoice.number_real_import) + "';\n";

                                script += "if(document.getElementsByClassName('tong-so-luong')[0])\n";
                                script += "document.getElementsByClassName('tong-so-luong')[0].innerHTML = '" + _scriptText(_item.invoice.total_quantity) + "';\n";

                                script += "if(document.getElementsByClassName('value-11111112-549a-01ea-e507-cc7b0ab28a69')[0])\n";
                                script += "document.getElementsByClassName('value-11111112-549a-01ea-e507-cc7b0ab28a69')[0].innerHTML = '" + xString.replaceChar(_item.invoice.vsb_number) + "';\n";

                                script += "if(document.getElementsByClassName('value-11111113-549a-01ea-e507-cc7b0ab28a69')[0])\n";
                                script += "document.getElementsByClassName('value-11111113-549a-01ea-e507-cc7b0ab28a69')[0].innerHTML = '" + xString.replaceChar(_item.invoice.license_number) + "';\n";

                                script += "if(document.getElementsByClassName('value-11111114-549a-01ea-e507-cc7b0ab28a69')[0])\n";
                                script += "document.getElementsByClassName('value-11111114-549a-01ea-e507-cc7b0ab28a69')[0].innerHTML = '" + xString.replaceChar(_item.invoice.model) + "';\n";

                                script += "if(document.getElementsByClassName('value-11111115-549a-01ea-e507-cc7b0ab28a69')[0])\n";
                                script += "document.getElementsByClassName('value-11111115-549a-01ea-e507-cc7b0ab28a69')[0].innerHTML = '" + xString.replaceChar(_item.invoice.color) + "';\n";

                                script += "if(document.getElementsByClassName('value-11111116-549a-01ea-e507-cc7b0ab28a69')[0])\n";
                                script += "document.getElementsByClassName('value-11111116-549a-01ea-e507-cc7b0ab28a69')[0].innerHTML = '" + xString.replaceChar(_item.invoice.invoice_engine_number) + "';\n";

                                script += "if(document.getElementsByClassName('value-11111117-549a-01ea-e507-cc7b0ab28a69')[0])\n";
                                script += "document.getElementsByClassName('value-11111117-549a-01ea-e507-cc7b0ab28a69')[0].innerHTML = '" + xString.replaceChar(_item.invoice.invoice_chassis_number) + "';\n";

                                script += "if(document.getElementsByClassName('value-11111118-549a-01ea-e507-cc7b0ab28a69')[0])\n";
                                script += "document.getElementsByClassName('value-11111118-549a-01ea-e507-cc7b0ab28a69')[0].innerHTML = '" + xString.replaceChar(_item.invoice.manufacture_year) + "';\n";

                                script += "if(document.getElementsByClassName('value-11111111-576d-c322-7843-bdacf97ac100')[0])\n";
                                script += "document.getElementsByClassName('value-11111111-576d-c322-7843-bdacf97ac100')[0].innerHTML = '" + xString.replaceChar(_item.invoice.contract_number) + "';\n";

                                _item.invoice.place_of_delivery = xString.replaceChar(_item.invoice.place_of_delivery);

                                script += "if(document.getElementsByClassName('value-11111119-549a-01ea-e507-cc7b0ab28a69')[0])\n";
                                script += "document.getElementsByClassName('value-11111119-549a-01ea-e507-cc7b0ab28a69')[0].innerHTML = '" + _item.invoice.place_of_delivery + "';\n";

                                _item.invoice.shiping_point = xString.replaceChar(_item.invoice.shiping_point);

                                script += "if(document.getElementsByClassName('value-11111125-549a-01ea-e507-cc7b0ab28a69')[0])\n";
                                script += "document.getElementsByClassName('value-11111125-549a-01ea-e507-cc7b0ab28a69')[0].innerHTML = '" + _item.invoice.shiping_point + "';\n";

                                script += "if(document.getElementsByClassName('value-11111122-549a-01ea-e507-cc7b0ab28a69')[0])\n";
                                script += "document.getElementsByClassName('value-11111122-549a-01ea-e507-cc7b0ab28a69')[0].innerHTML = '" + _scriptText(_item.invoice.expire_payment) + "';\n";

                                script += "if(document.getElementsByClassName('value-11111123-549a-01ea-e507-cc7b0ab28a69')[0])\n";
                                script += "document.getElementsByClassName('value-11111123-549a-01ea-e507-cc7b0ab28a69')[0].innerHTML = '" + _scriptText(_item.invoice.wip_number) + "';\n";

                                script += "if(document.getElementsByClassName('value-11111124-549a-01ea-e507-cc7b0ab28a69')[0])\n";
                                script += "document.getElementsByClassName('value-11111124-549a-01ea-e507-cc7b0ab28a69')[0].innerHTML = '" + _scriptText(_item.invoice.in_out_date) + "';\n";

                                script += "if(document.getElementsByClassName('value-11111126-549a-01ea-e507-cc7b0ab28a69')[0])\n";
                                script += "document.getElementsByClassName('value-11111126-549a-01ea-e507-cc7b0ab28a69')[0].innerHTML = '" + _scriptText(_item.invoice.license_plate) + "';\n";

                                script += "if(document.getElementsByClassName('value-11111127-549a-01ea-e507-cc7b0ab28a69')[0])\n";
                                script += "document.getElementsByClassName('value-11111127-549a-01ea-e507-cc7b0ab28a69')[0].innerHTML = '" + _scriptText(_item.invoice.invoice_internal_number) + "';\n";

                                script += "if(document.getElementsByClassName('value-11111128-549a-01ea-e507-cc7b0ab28a69')[0])\n";
                                script += "document.getElementsByClassName('value-11111128-549a-01ea-e507-cc7b0ab28a69')[0].innerHTML = '" + _scriptText(_item.invoice.kilometer_number) + "';\n";

                                script += "if(document.getElementsByClassName('value-11111121-549a-01ea-e507-cc7b0ab28a69')[0])\n";
                                script += "document.getElementsByClassName('value-11111121-549a-01ea-e507-cc7b0ab28a69')[0].innerHTML = '" + _scriptText(_item.customer.tel) + "';\n";

                                script += "if(document.getElementsByClassName('value-11111129-549a-01ea-e507-cc7b0ab28a69')[0])\n";
                                script += "document.getElementsByClassName('value-11111129-549a-01ea-e507-cc7b0ab28a69')[0].innerHTML = '" + _scriptText(_item.invoice.health_insurance_code) + "';\n";

                                script += "if(document.getElementsByClassName('value-22222221-549a-01ea-e507-cc7b0ab28a69')[0])\n";
                                script += "document.getElementsByClassName('value-22222221-549a-01ea-e507-cc7b0ab28a69')[0].innerHTML = '" + _scriptText(_item.invoice.the_order) + "';\n";

                                // sttItemOrder counts the order lines written. Only its being
                                // above zero is used, to decide whether the built rows are
                                // appended to the table body.
                                int sttItemOrder = 0;

                                // The first order line's item_name also fills a separate
                                // placeholder. While that placeholder exists in the template, the
                                // detail rows built below are not appended.
                                if (_item.order != null && _item.order.Count > 0)
                                {
                                    //dòng chính sách hóa đơn
                                    var invoice_policy = xString.replaceChar(_item.order[0].item_name);

                                    script += "if(document.getElementsByClassName('value-8l873098-576d-c322-7843-bdacf97ac100')[0])\n";
                                    script += "document.getElementsByClassName('value-8l873098-576d-c322-7843-bdacf97ac100')[0].innerHTML = '" + invoice_policy + "';\n";

                                    // The generated script requires an element with id tbDetail.
                                    // Its header cells decide which cells each row gets and in
                                    // what order.
                                    script += "var tr = \"\";\n";
                                    script += "var tbDetail = document.getElementById(\"tbDetail\");\n";
                                    script += "var ths = tbDetail.getElementsByTagName(\"th\");\n";

                                    //gán dữ liệu vào hàng
                                    foreach (orders itemOrder in _item.order.OrderBy(p => p.order))
                                    {
                                        sttItemOrder++;

                                        // For each header cell, the JavaScript switch matches its
                                        // whole className against the listed strings with strict
                                        // equality. A header whose className has extra classes, or
                                        // is not listed, adds no cell. With headers columnSTT,
                                        // columnTenHangHoa and columnThanhTien, a row gets three
                                        // cells holding stt, item_name and money in that order.
                                        script += "if(ths.length>0){\n";
                                        script += "tr +=\"<tr class='detail-data font-color-data text-left'>\"\n";

                                        script += "for(var i=0;i<ths.length;i++){\n";

                                        script += "var myClass = ths[i].className;\n";
                                        script += "switch(myClass) {\n";
                                        script += "case \"columnSTT\":\n";
                                        // The row number comes from the line's own stt value, not
                                        // from sttItemOrder.
                                        script += "tr +=\"<td  class='center'><span class='valueSTT'>" + _scriptText(itemOrder.stt) + "</span></td>\"\n";
                                        script += "break;\n";
                                        script += "case \"name-1a783984-576d-c322-7843-bdacf97ac189\":\n";
                                        script += "tr +=\"<td  class='center name-1a783984-576d-c322-7843-bdacf97ac189'><span class='valueMaHangHoa'>" + xString.replaceChar(itemOrder.item_code) + "</span></td>\"\n";
                                        script += "break;\n";
                                        script += "case \"columnTenHangHoa\":\n";
                                        script += "tr +=\"<td style='white-space: pre-line;' class='dgt'><span class='valueTenHangHoa'>" + xString.replaceChar(itemOrder.item_name) + "</span></td>\"\n";
                                        script += "break;\n";
                                        script += "case \"name-2a783984-576d-c322-7843-bdacf97ac189\":\n";
                                        script += "tr +=\"<td  class='name-2a783984-576d-c322-7843-bdacf97ac189'><span class='valueSolo'>" + xString.replaceChar(itemOrder.lot) + "</span></td>\"\n";
                                        script += "break;\n";
                                        script += "case \"name-3a783984-576d-c322-7843-bdacf97ac189\":\n";
                                        script += "tr +=\"<td  class='name-3a783984-576d-c322-7843-bdacf97ac189'><span class='valueHanDung'>" + _scriptText(itemOrder.expiration_date) + "</span></td>\"\n";
                                        script += "break;\n";
                                        script += "case \"name-4a783984-576d-c322-7843-bdacf97ac189\":\n";
                                        script += "tr +=\"<td  class='name-4a783984-576d-c322-7843-bdacf97ac189'><span class='valueNuocSx'>" + xString.replaceChar(itemOrder.country_name) + "</span></td>\"\n";
                                        script += "break;\n";
                                        script += "case \"name-5a783984-576d-c322-7843-bdacf97ac189\":\n";
                                        script += "tr +=\"<td  class='name-5a783984-576d-c322-7843-bdacf97ac189'><span class='valueDonHangHopDong'>" + _scriptText(itemOrder.contract_order) + "</span></td>\"\n";
                                        script += "break;\n";
                                        script += "case \"columnMaSo\":\n";
                                        // The code column is always left empty, even for filled
                                        // rows.
                                        script += "tr +=\"<td  class='center columnMaSo'></td>\"\n";
                                        script += "break;\n";
                                        script += "case \"columnDonViTinh\":\n";
                                        script += "tr +=\"<td  class='center columnDonViTinh'><span class='valueDonViTinh'>" + xString.replaceChar(itemOrder.unit_name) + "</span></td>\"\n";
                                        script += "break;\n";
                                        script += "case \"columnSoLuong\":\n";
                                        script += "tr +=\"<td  class='number-center columnSoLuong'><span class='valueSoLuong'>" + _scriptText(itemOrder.amount) + "</span></td>\"\n";
                                        script += "break;\n";
                                        script += "case \"columnDonGia\":\n";
                                        script += "tr +=\"<td  class='number'><span class='valueDonGia'>" + _scriptText(itemOrder.price) + "</span></td>\"\n";
                                        script += "break;\n";
                                        script += "case \"columnDonGiaSauCK\":\n";
                                        script += "tr +=\"<td  class='number'><span class='columnDonGiaSauCK'>" + _scriptText(itemOrder.price_after_discount) + "</span></td>\"\n";
                                        script += "break;\n";
                                        script += "case \"columnThueSuatGTGT\":\n";
                                        script += "tr +=\"<td  class='number-center'><span class='valueThueSuatGTGT'>" + _scriptText(itemOrder.vat_percentage) + "</span></td>\"\n";
                                        script += "break;\n";
                                        script += "case \"columnTienThueGTGT\":\n";
                                        script += "tr +=\"<td  class='number'><span class='valueTienThueGTGT'>" + _scriptText(itemOrder.total_vat) + "</span></td>\"\n";
                                        script += "break;\n";
                                        script += "case \"columnTienCK\":\n";
                                        script += "tr +=\"<td  class='number'><span class='valueTienCK'>" + _scriptText(itemOrder.total_discount) + "</span></td>\"\n";
                                        script += "break;\n";
                                        script += "case \"columnThanhTien\":\n";
                                        script += "tr +=\"<td  class='number'><span class='valueThanhTien'>" + _scriptText(itemOrder.money) + "</span></td>\"\n";
                                        script += "break;\n";
                                        script += "case \"columnThanhTienSauThue\":\n";
                                        script += "tr +=\"<td  class='number'><span class='valueThanhTienSauThue'>" + _scriptText(itemOrder.money_with_vat) + "</span></td>\"\n";
                                        script += "break;\n";
                                        script += "case \"columnThucXuat\":\n";
                                        script += "tr +=\"<td  class='number-center columnThucXuat'><span class='valueThucXuat'>" + _scriptText(itemOrder.number_real_export) + "</span></td>\"\n";
                                        script += "break;\n";
                                        script += "case \"columnThucNhap\":\n";
                                        script += "tr +=\"<td  class='number-center columnThucNhap'><span class='valueThucNhap'>" + _scriptText(itemOrder.number_real_import) + "</span></td>\"\n";
                                        script += "break;\n";
                                        script += "case \"columnThanhTienChuaCK\":\n";
                                        script += "tr +=\"<td  class='number columnThanhTienChuaCK'><span class='valueThanhTienChuaCK'>" + _scriptText(itemOrder.amount_without_discount) + "</span></td>\"\n";
                                        script += "break;\n";
                                        script += "case \"columnSoMay\":\n";
                                        script += "tr +=\"<td  class='center columnSoMay'><span class='valueSoMay'>" + _scriptText(itemOrder.engine_number) + "</span></td>\"\n";
                                        script += "break;\n";
                                        script += "case \"columnSoKhung\":\n";
                                        script += "tr +=\"<td  class='center columnSoKhung'><span class='valueSoKhung'>" + _scriptText(itemOrder.chassis_number) + "</span></td>\"\n";
                                        script += "break;\n";
                                        script += "case \"columnBienSo\":\n";
                                        script += "tr +=\"<td  class='center columnBienSo'><span class='valueBienSo'>" + _scriptText(itemOrder.license_plate) + "</span></td>\"\n";
                                        script += "break;\n";
                                        script += "case \"columnThueKhac\":\n";
                                        script += "tr +=\"<td  class='number'><span class='valueThueKhac'>" + _scriptText(itemOrder.other_tax) + "</span></td>\"\n";
                                        script += "break;\n";
                                        script += "case \"columnPhiKhac\":\n";
                                        script += "tr +=\"<td  class='number'><span class='valuePhiKhac'>" + _scriptText(itemOrder.other_charge) + "</span></td>\"\n";
                                        script += "break;\n";
                                        script += "case \"columnTenHanhTrinh\":\n";
                                        script += "tr +=\"<td  style='white-space: pre-line;' class='dgt'><span class='valueTenHanhTrinh'>" + _scriptText(itemOrder.journey_name) + "</span></td>\"\n";
                                        script += "break;\n";
                                        script += "case \"columnTinhChat\":\n";
                                        script += "tr +=\"<td style='white-space: pre-line;' class='dgt'><span class='valueTinhChat'>" + _scriptText(vString._getValueToString(itemOrder.distinctive_type)) + "</span></td>\"\n";
                                        script += "break;\n";
                                        script += "case \"columnLoaiHangHoa\":\n";
                                        script += "tr +=\"<td style='white-space: pre-line;' class='dgt'><span class='valueLoaiHangHoa'>" + _scriptText(vString._getValueToString(itemOrder.distinctive_type_name)) + "</span></td>\"\n";
                                        script += "break;\n";
                                        script += "}\n";
                                        script += "}\n";

                                        script += "tr +=\"</tr>\"\n";
                                        script += "}\n";
                                    }

                                    //Render dòng trống
                                    int irows = NumberUtils._attemptConvertInt(template_in.data.template.number_of_row) - _item.order.Count;
                                    if (irows > 0)
                                    {
                                        for (int irow = 0; irow < irows; irow++)
                                        {
                                            script += "if(ths.length>0){\n";
                                            script += "tr +=\"<tr class='detail-data font-color-data text-left'>\"\n";

                                            script += "for(var i=0;i<ths.length;i++){\n";

                                            script += "var myClass = ths[i].className;\n";
                                            script += "switch(myClass) {\n";
                                            script += "case \"columnSTT\":\n";
                                            // Only the row-number, item-code, name and the two
                                            // type columns carry the fixed _heightItem. Those
                                            // cells set the height of each empty row.
                                            script += "tr +=\"<td style='height:" + _heightItem + "' class='center'></td>\"\n";
                                            script += "break;\n";

                                            script += "case \"name-1a783984-576d-c322-7843-bdacf97ac189\":\n";
                                            script += "tr +=\"<td style='height:" + _heightItem + "' class='name-1a783984-576d-c322-7843-bdacf97ac189'></td>\"\n";
                                            script += "break;\n";

                                            script += "case \"columnTenHangHoa\":\n";
                                            script += "tr +=\"<td style='height:" + _heightItem + "' class='dgt'></td>\"\n";
                                            script += "break;\n";

                                            script += "case \"name-2a783984-576d-c322-7843-bdacf97ac189\":\n";
                                            script += "tr +=\"<td  class='name-2a783984-576d-c322-7843-bdacf97ac189'></td>\"\n";
                                            script += "break;\n";

                                            script += "case \"name-3a783984-576d-c322-7843-bdacf97ac189\":\n";
                                            script += "tr +=\"<td  class='name-3a783984-576d-c322-7843-bdacf97ac189'></td>\"\n";
                                            script += "break;\n";

                                            script += "case \"name-4a783984-576d-c322-7843-bdacf97ac189\":\n";
                                            script += "tr +=\"<td  class='name-4a783984-576d-c322-7843-bdacf97ac189'></td>\"\n";
                                            script += "break;\n";

                                            script += "case \"name-5a783984-576d-c322-7843-bdacf97ac189\":\n";
                                            script += "tr +=\"<td  class='name-5a783984-576d-c322-7843-bdacf97ac189'></td>\"\n";
                                            script += "break;\n";

                                            script += "case \"columnDonViTinh\":\n";
                                            script += "tr +=\"<td  class='center columnDonViTinh'></td>\"\n";
                                            script += "break;\n";

                                            script += "case \"columnMaSo\":\n";
                                            script += "tr +=\"<td  class='center columnMaSo'></td>\"\n";
                                            script += "break;\n";

                                            script += "case \"columnSoLuong\":\n";
                                            script += "tr +=\"<td  class='number columnSoLuong'></td>\"\n";
                                            script += "break;\n";

                                            script += "case \"columnThucXuat\":\n";
                                            script += "tr +=\"<td  class='number-center columnThucXuat'></td>\"\n";
                                            script += "break;\n";

                                            script += "case \"columnThucNhap\":\n";
                                            script += "tr +=\"<td  class='number-center columnThucNhap'></td>\"\n";
                                            script += "break;\n";

                                            script += "case \"columnThanhTienChuaCK\":\n";
                                            script += "tr +=\"<td  class='number columnThanhTienChuaCK'></td>\"\n";
                                            script += "break;\n";

                                            script += "case \"columnDonGia\":\n";
                                            script += "tr +=\"<td  class='number'></td>\"\n";
                                            script += "break;\n";

                                            script += "case \"columnDonGiaSauCK\":\n";
                                            script += "tr +=\"<td  class='number'></td>\"\n";
                                            script += "break;\n";

                                            script += "case \"columnThueSuatGTGT\":\n";
                                            script += "tr +=\"<td  class='number'></td>\"\n";
                                            script += "break;\n";

                                            script += "case \"columnTienThueGTGT\":\n";
                                            script += "tr +=\"<td  class='number'></td>\"\n";
                                            script += "break;\n";

                                            script += "case \"columnTienCK\":\n";
                                            script += "tr +=\"<td  class='number'></td>\"\n";
                                            script += "break;\n";

                                            script += "case \"columnThanhTien\":\n";
                                            script += "tr +=\"<td  class='number'></td>\"\n";
                                            script += "break;\n";

                                            script += "case \"columnThanhTienSauThue\":\n";
                                            script += "tr +=\"<td  class='number'></td>\"\n";
                                            script += "break;\n";

                                            script += "case \"columnSoMay\":\n";
                                            script += "tr +=\"<td  class='center'></td>\"\n";
                                            script += "break;\n";

                                            script += "case \"columnSoKhung\":\n";
                                            script += "tr +=\"<td  class='center'></td>\"\n";
                                            script += "break;\n";

                                            script += "case \"columnBienSo\":\n";
                                            script += "tr +=\"<td  class='center'></td>\"\n";
                                            script += "break;\n";

                                            script += "case \"columnThueKhac\":\n";
                                            script += "tr +=\"<td  class='number'></td>\"\n";
                                            script += "break;\n";

                                            script += "case \"columnPhiKhac\":\n";
                                            script += "tr +=\"<td  class='number'></td>\"\n";
                                            script += "break;\n";

                                            script += "case \"columnTenHanhTrinh\":\n";
                                            script += "tr +=\"<td  class='dgt'></td>\"\n";
                                            script += "break;\n";

                                            script += "case \"columnTinhChat\":\n";
                                            script += "tr +=\"<td style='height:" + _heightItem + "' class='dgt'></td>\"\n";
                                            script += "break;\n";

                                            script += "case \"columnLoaiHangHoa\":\n";
                                            script += "tr +=\"<td style='height:" + _heightItem + "' class='dgt'></td>\"\n";
                                            script += "break;\n";
                                            script += "}\n";
                                            script += "}\n";

                                            script += "tr +=\"</tr>\"\n";
                                            script += "}\n";
                                        }
                                    }

                                    //Gán dữ liệu dòng trống
                                    if (sttItemOrder > 0)
                                    {
                                        // The accumulated rows are appended after the body's
                                        // existing innerHTML, so any rows already in the template
                                        // stay first. The template must contain a
                                        // tbody-content-detail element for this statement to run.
                                        script += "if(!document.getElementsByClassName('value-8l873098-576d-c322-7843-bdacf97ac100')[0]){\n";
                                        script += "var bodyContent = document.getElementsByClassName('tbody-content-detail')[0].innerHTML + tr;\n";
                                        script += "document.getElementsByClassName('tbody-content-detail')[0].innerHTML = bodyContent ;\n";
                                        script += "}\n";
                                    }
                                }
                                else
                                {
                                    // With no order lines, the same script variables are still
                                    // declared. Rows are added only in view-template mode;
                                    // otherwise the table body keeps the template's own content.
                                    script += "var tr = \"\";\n";
                                    script += "var tbDetail = document.getElementById(\"tbDetail\");\n";
                                    script += "var ths = tbDetail.getElementsByTagName(\"th\");\n";

                                    if (NumberUtils._attemptConvertBool(template_in.data.template.is_view_template))
                                    {
                                        // In view-template mode, number_of_row empty rows are
                                        // generated and the template-table element is made
                                        // visible. For example, 8 gives eight padding rows built
                                        // with the same column switch as above.
                                        int irows = NumberUtils._attemptConvertInt(template_in.data.template.number_of_row);
                                        script += "if(document.getElementsByClassName('template-table')[0])\n";
                                        script += "document.getElementsByClassName('template-table')[0].style.display = 'block';\n";

                                        int sttIndex = 0;

                                        for (int irow = 0; irow < irows; irow++)
                                        {
                                            sttIndex++;

                                            script += "if(ths.length>0){\n";
                                            script += "tr +=\"<tr class='detail-data font-color-data text-left'>\"\n";

                                            script += "for(var i=0;i<ths.length;i++){\n";

                                            script += "var myClass = ths[i].className;\n";
                                            script += "switch(myClass) {\n";
                                            script += "case \"columnSTT\":\n";
                                            script += "tr +=\"<td style='height:" + _heightItem + "' class='center'></td>\"\n";
                                            script += "break;\n";

                                            script += "case \"name-1a783984-576d-c322-7843-bdacf97ac189\":\n";
                                            script += "tr +=\"<td style='height:" + _heightItem + "' class='name-1a783984-576d-c322-7843-bdacf97ac189'></td>\"\n";
                                            script += "break;\n";

                                            script += "case \"columnTenHangHoa\":\n";
                                            script += "tr +=\"<td style='height:" + _heightItem + "' class='dgt'></td>\"\n";
                                            script += "break;\n";

                                            script += "case \"name-2a783984-576d-c322-7843-bdacf97ac189\":\n";
                                            script += "tr +=\"<td  class='name-2a783984-576d-c322-7843-bdacf97ac189'></td>\"\n";
                                            script += "break;\n";

                                            script += "case \"name-3a783984-576d-c322-7843-bdacf97ac189\":\n";
                                            script += "tr +=\"<td  class='name-3a783984-576d-c322-7843-bdacf97ac189'></td>\"\n";
                                            script += "break;\n";

                                            script += "case \"name-4a783984-576d-c322-7843-bdacf97ac189\":\n";
                                            script += "tr +=\"<td  class='name-4a783984-576d-c322-7843-bdacf97ac189'></td>\"\n";
                                            script += "break;\n";

                                            script += "case \"name-5a783984-576d-c322-7843-bdacf97ac189\":\n";
                                            script += "tr +=\"<td  class='name-5a783984-576d-c322-7843-bdacf97ac189'></td>\"\n";
                                            script += "break;\n";

                                            script += "case \"columnDonViTinh\":\n";
                                            script += "tr +=\"<td  class='center columnDonViTinh'></td>\"\n";
                                            script += "break;\n";

                                            script += "case \"columnMaSo\":\n";
                                            script += "tr +=\"<td  class='center columnMaSo'></td>\"\n";
                                            script += "break;\n";

                                            script += "case \"columnSoLuong\":\n";
                                            script += "tr +=\"<td  class='number columnSoLuong'></td>\"\n";
                                            script += "break;\n";

                                            script += "case \"columnThucXuat\":\n";
                                            script += "tr +=\"<td  class='number-center columnThucXuat'></td>\"\n";
                                            script += "break;\n";

                                            script += "case \"columnThucNhap\":\n";
                                            script += "tr +=\"<td  class='number-center columnThucNhap'></td>\"\n";
                                            script += "break;\n";

                                            script += "case \"columnThanhTienChuaCK\":\n";
                                            script += "tr +=\"<td  class='number columnThanhTienChuaCK'></td>\"\n";
                                            script += "break;\n";

                                            script += "case \"columnDonGia\":\n";
                                            script += "tr +=\"<td  class='number'></td>\"\n";
                                            script += "break;\n";

                                            script += "case \"columnDonGiaSauCK\":\n";
                                            script += "tr +=\"<td  class='number'></td>\"\n";
                                            script += "break;\n";

                                            script += "case \"columnThueSuatGTGT\":\n";
                                            script += "tr +=\"<td  class='number'></td>\"\n";
                                            script += "break;\n";

                                            script += "case \"columnTienThueGTGT\":\n";
                                            script += "tr +=\"<td  class='number'></td>\"\n";
                                            script += "break;\n";

                                            script += "case \"columnTienCK\":\n";
                                            script += "tr +=\"<td  class='number'></td>\"\n";
                                            script += "break;\n";

                                            script += "case \"columnThanhTien\":\n";
                                            script += "tr +=\"<td  class='number'></td>\"\n";
                                            script += "break;\n";

                                            script += "case \"columnThanhTienSauThue\":\n";
                                            script += "tr +=\"<td  class='number'></td>\"\n";
                                            script += "break;\n";

                                            script += "case \"columnSoMay\":\n";
                                            script += "tr +=\"<td  class='center'></td>\"\n";
                                            script += "break;\n";

                                            script += "case \"columnSoKhung\":\n";
                                            script += "tr +=\"<td  class='center'></td>\"\n";
                                            script += "break;\n";

                                            script += "case \"columnBienSo\":\n";
                                            script += "tr +=\"<td  class='center'></td>\"\n";
                                            script += "break;\n";

                                            script += "case \"columnThueKhac\":\n";
                                            script += "tr +=\"<td  class='number'></td>\"\n";
                                            script += "break;\n";

                                            script += "case \"columnPhiKhac\":\n";
                                            script += "tr +=\"<td  class='number'></td>\"\n";
                                            script += "break;\n";

                                            script += "case \"columnTenHanhTrinh\":\n";
                                            script += "tr +=\"<td  class='klp'></td>\"\n";
                                            script += "break;\n";

                                            script += "case \"columnTinhChat\":\n";
                                            script += "tr +=\"<td style='height:" + _heightItem + "' class='dgt'></td>\"\n";
                                            script += "break;\n";

                                            script += "case \"columnLoaiHangHoa\":\n";
                                            script += "tr +=\"<td style='height:" + _heightItem + "' class='dgt'></td>\"\n";
                                            script += "break;\n";
                                            script += "}\n";
                                            script += "}\n";

                                            script += "tr +=\"</tr>\"\n";
                                            script += "}\n";
                                        }

                                        // sttIndex is above zero exactly when number_of_row
                                        // converts to a positive number. This statement is not
                                        // guarded by an existence check on the table body.
                                        if (sttIndex > 0)
                                        {
                                            script += "var bodyContent = document.getElementsByClassName('tbody-content-detail')[0].innerHTML + tr;\n";
                                            script += "document.getElementsByClassName('tbody-content-detail')[0].innerHTML = bodyContent ;\n";
                                        }
                                    }
                                }

                                // The goods amount before VAT is written per rate group: no-tax,
                                // 0%, 5%, 8% and 10%, plus their total. Each value goes into its
                                // own class and is not recomputed here.
                                script += "if(document.getElementsByClassName('TIEN_HH_DV_GTGT_KHONG_THUE')[0])\n";
                                script += "document.getElementsByClassName('TIEN_HH_DV_GTGT_KHONG_THUE')[0].innerHTML = '" + _scriptText(_item.invoice.amount_product_without_vat_kthue) + "';\n";

                                script += "if(document.getElementsByClassName('TIEN_HH_DV_GTGT0')[0])\n";
                                script += "document.getElementsByClassName('TIEN_HH_DV_GTGT0')[0].innerHTML = '" + _scriptText(_item.invoice.amount_product_without_vat_0) + "';\n";

                                script += "if(document.getElementsByClassName('TIEN_HH_DV_GTGT5')[0])\n";
                                script += "document.getElementsByClassName('TIEN_HH_DV_GTGT5')[0].innerHTML = '" + _scriptText(_item.invoice.amount_product_without_vat_5) + "';\n";

                                script += "if(document.getElementsByClassName('TIEN_HH_DV_GTGT8')[0])\n";
                                script += "document.getElementsByClassName('TIEN_HH_DV_GTGT8')[0].innerHTML = '" + _scriptText(_item.invoice.amount_product_without_vat_8) + "';\n";

                                script += "if(document.getElementsByClassName('TIEN_HH_DV_GTGT10')[0])\n";
                                script += "document.getElementsByClassName('TIEN_HH_DV_GTGT10')[0].innerHTML = '" + _scriptText(_item.invoice.amount_product_without_vat_10) + "';\n";

                                script += "if(document.getElementsByClassName('TONG_TIEN_HH_DV_GTGT')[0])\n";
                                script += "document.getElementsByClassName('TONG_TIEN_HH_DV_GTGT')[0].innerHTML = '" + _scriptText(_item.invoice.total_amount_product_without_vat) + "';\n";


                                // The VAT amounts are written for the same rate groups and their
                                // total.
                                script += "if(document.getElementsByClassName('TIEN_THUE_GTGT')[0])\n";
                                script += "document.getElementsByClassName('TIEN_THUE_GTGT')[0].innerHTML = '" + _scriptText(_item.invoice.amount_vat_kthue) + "';\n";

                                script += "if(document.getElementsByClassName('TIEN_THUE_GTGT0')[0])\n";
                                script += "document.getElementsByClassName('TIEN_THUE_GTGT0')[0].innerHTML = '" + _scriptText(_item.invoice.amount_vat_0) + "';\n";

                                script += "if(document.getElementsByClassName('TIEN_THUE_GTGT5')[0])\n";
                                script += "document.getElementsByClassName('TIEN_THUE_GTGT5')[0].innerHTML = '" + _scriptText(_item.invoice.amount_vat_5) + "';\n";

                                script += "if(document.getElementsByClassName('TIEN_THUE_GTGT8')[0])\n";
                                script += "document.getElementsByClassName('TIEN_THUE_GTGT8')[0].innerHTML = '" + _scriptText(_item.invoice.amount_vat_8) + "';\n";

                                script += "if(document.getElementsByClassName('TIEN_THUE_GTGT10')[0])\n";
                                script += "document.getElementsByClassName('TIEN_THUE_GTGT10')[0].innerHTML = '" + _scriptText(_item.invoice.amount_vat_10) + "';\n";

                                script += "if(document.getElementsByClassName('TONG_TIEN_THUE_GTGT')[0])\n";
                                script += "document.getElementsByClassName('TONG_TIEN_THUE_GTGT')[0].innerHTML = '" + _scriptText(_item.invoice.total_amount_vat) + "';\n";

                                // The payment amounts including VAT are written for the same rate
                                // groups and their total.
                                script += "if(document.getElementsByClassName('TIEN_THANH_TOAN_KHONG_THUE')[0])\n";
                                script += "document.getElementsByClassName('TIEN_THANH_TOAN_KHONG_THUE')[0].innerHTML = '" + _scriptText(_item.invoice.total_amount_with_vat_kthue) + "';\n";

                                script += "if(document.getElementsByClassName('TIEN_THANH_TOAN_GTGT0')[0])\n";
                                script += "document.getElementsByClassName('TIEN_THANH_TOAN_GTGT0')[0].innerHTML = '" + _scriptText(_item.invoice.total_amount_with_vat_0) + "';\n";

                                script += "if(document.getElementsByClassName('TIEN_THANH_TOAN_GTGT5')[0])\n";
                                script += "document.getElementsByClassName('TIEN_THANH_TOAN_GTGT5')[0].innerHTML = '" + _scriptText(_item.invoice.total_amount_with_vat_5) + "';\n";

                                script += "if(document.getElementsByClassName('TIEN_THANH_TOAN_GTGT8')[0])\n";
                                script += "document.getElementsByClassName('TIEN_THANH_TOAN_GTGT8')[0].innerHTML = '" + _scriptText(_item.invoice.total_amount_with_vat_8) + "';\n";

                                script += "if(document.getElementsByClassName('TIEN_THANH_TOAN_GTGT10')[0])\n";
                                script += "document.getElementsByClassName('TIEN_THANH_TOAN_GTGT10')[0].innerHTML = '" + _scriptText(_item.invoice.total_amount_with_vat_10) + "';\n";

                                script += "if(document.getElementsByClassName('TONG_TIEN_THANH_TOAN')[0])\n";
                                script += "document.getElementsByClassName('TONG_TIEN_THANH_TOAN')[0].innerHTML = '" + _scriptText(_item.invoice.total_amount_with_vat) + "';\n";

                                script += "if(document.getElementsByClassName('total-amount-product-without-vat')[0])\n";
                                script += "document.getElementsByClassName('total-amount-product-without-vat')[0].innerHTML = '" + _scriptText(_item.invoice.total_amount_product_without_vat) + "';\n";

                                // The opening brace of the guard is always emitted and is closed
                                // after the branches. The script therefore stays valid even when
                                // no assignment is written inside.
                                script += "if(document.getElementsByClassName('vat-percentage')[0]){\n";
                                // These special codes are shown exactly as given, with no percent
                                // sign.
                                if (_item.invoice.vat_percentage == "-" || _item.invoice.vat_percentage == "/" ||
                                    _item.invoice.vat_percentage == "x" || _item.invoice.vat_percentage == "KKKNT" ||
                                    _item.invoice.vat_percentage == "KHAC" || _item.invoice.vat_percentage == "KCT")
                                    script += "document.getElementsByClassName('vat-percentage')[0].innerHTML = '" + _scriptText(_item.invoice.vat_percentage) + "';\n";
                                else
                                {
                                    // Numeric rates get " %" appended, so "10" shows "10 %". The
                                    // two reduced-rate strings get "%" with no space, so "5% x 70"
                                    // shows "5% x 70%". In view-template mode nothing is written
                                    // for non-special rates.
                                    if (!NumberUtils._attemptConvertBool(template_in.data.template.is_view_template))
                                    {
                                        if (_item.invoice.vat_percentage == "5% x 70" || _item.invoice.vat_percentage == "10% x 70")
                                            script += "document.getElementsByClassName('vat-percentage')[0].innerHTML = '" + _scriptText(_item.invoice.vat_percentage) + "%';\n";
                                        else
                                            script += "document.getElementsByClassName('vat-percentage')[0].innerHTML = '" + _scriptText(_item.invoice.vat_percentage) + " %';\n";
                                    }
                                }
                                script += "}\n";

                                script += "if(document.getElementsByClassName('total-amount-vat')[0])\n";
                                script += "document.getElementsByClassName('total-amount-vat')[0].innerHTML = '" + _scriptText(_item.invoice.total_amount_vat) + "';\n";

                                script += "if(document.getElementsByClassName('total-orther')[0])\n";
                                script += "document.getElementsByClassName('total-orther')[0].innerHTML = '" + _scriptText(_item.invoice.total_other) + "';\n";

                                script += "if(document.getElementsByClassName('total-money-ticket-return')[0])\n";
                                script += "document.getElementsByClassName('total-money-ticket-return')[0].innerHTML = '" + _scriptText(_item.invoice.money_ticket_return) + "';\n";

                                script += "if(document.getElementsByClassName('total-amount-ticket-without-vat')[0])\n";
                                script += "document.getElementsByClassName('total-amount-ticket-without-vat')[0].innerHTML = '" + _scriptText(_item.invoice.total_ticket_with_vat) + "';\n";

                                //dịch vụ
                                script += "if(document.getElementsByClassName('money-service-ticket')[0])\n";
                                script += "document.getElementsByClassName('money-service-ticket')[0].innerHTML = '" + _scriptText(_item.invoice.money_service_ticket) + "';\n";


                                script += "if(document.getElementsByClassName('money-service')[0])\n";
                                script += "document.getElementsByClassName('money-service')[0].innerHTML = '" + _scriptText(_item.invoice.money_service) + "';\n";

                                script += "if(document.getElementsByClassName('vat-percentage-service-ticket')[0])\n";
                                script += "document.getElementsByClassName('vat-percentage-service-ticket')[0].innerHTML = '" + _scriptText(_item.invoice.vat_service_ticket) + "';\n";

                                script += "if(document.getElementsByClassName('total-amount-vat-service-ticket')[0])\n";
                                script += "document.getElementsByClassName('total-amount-vat-service-ticket')[0].innerHTML = '" + _scriptText(_item.invoice.total_vat_service_ticket) + "';\n";

                                script += "if(document.getElementsByClassName('total-amount-service-ticket-without-vat')[0])\n";
                                script += "document.getElementsByClassName('total-amount-service-ticket-without-vat')[0].innerHTML = '" + _scriptText(_item.invoice.total_service_ticket_with_vat) + "';\n";

                                script += "if(document.getElementsByClassName('invoice-discount')[0])\n";
                                script += "document.getElementsByClassName('invoice-discount')[0].innerHTML = '" + _scriptText(_item.invoice.discount) + "';\n";

                                script += "if(document.getElementsByClassName('total-amount-discount')[0])\n";
                                script += "document.getElementsByClassName('total-amount-discount')[0].innerHTML = '" + _scriptText(_item.invoice.total_amount_discount) + "';\n";

                                script += "if(document.getElementsByClassName('registry-fee')[0])\n";
                                script += "document.getElementsByClassName('registry-fee')[0].innerHTML = '" + _scriptText(_item.invoice.registry_fee) + "';\n";

                                script += "if(document.getElementsByClassName('other-fee')[0])\n";
                                script += "document.getElementsByClassName('other-fee')[0].innerHTML = '" + _scriptText(_item.invoice.other_fee) + "';\n";

                                script += "if(document.getElementsByClassName('other-tax')[0])\n";
                                script += "document.getElementsByClassName('other-tax')[0].innerHTML = '" + _scriptText(_item.invoice.other_tax) + "';\n";

                                script += "if(document.getElementsByClassName('other-charge')[0])\n";
                                script += "document.getElementsByClassName('other-charge')[0].innerHTML = '" + _scriptText(_item.invoice.other_charge) + "';\n";

                                script += "if(document.getElementsByClassName('total-ticket')[0])\n";
                                script += "document.getElementsByClassName('total-ticket')[0].innerHTML = '" + _scriptText(_item.invoice.total_ticket) + "';\n";

                                script += "if(document.getElementsByClassName('total-payment')[0])\n";
                                script += "document.getElementsByClassName('total-payment')[0].innerHTML = '" + _scriptText(_item.invoice.total_payment) + "';\n";

                                script += "if(document.getElementsByClassName('total-payment-word')[0])\n";
                                // The amount in words gets a non-breaking-space entity in front of
                                // it. The second placeholder below receives the same words without
                                // that prefix.
                                script += "document.getElementsByClassName('total-payment-word')[0].innerHTML = '&nbsp' + '" + _scriptText(_item.invoice.total_payment_word) + "';\n";

                                script += "if(document.getElementsByClassName('value-1h883984-576d-c322-7843-bdacf97ac189')[0])\n";
                                script += "document.getElementsByClassName('value-1h883984-576d-c322-7843-bdacf97ac189')[0].innerHTML = '" + _scriptText(_item.invoice.total_payment_word) + "';\n";

                                // These statements unhide the background, footer and detail
                                // blocks. They also fix the container height to _heigh_mez, which
                                // is 1026px, or 500px for A5_NGANG.
                                script += "if(document.getElementsByClassName('bg-template-parent')[0])\n";
                                script += "document.getElementsByClassName('bg-template-parent')[0].style.display = 'block';\n";

                                script += "if(document.getElementsByClassName('report-footer')[0])\n";
                                script += "document.getElementsByClassName('report-footer')[0].style.display = 'block';\n";

                                script += "if(document.getElementsByClassName('detail')[0])\n";
                                script += "document.getElementsByClassName('detail')[0].style.display = 'block';\n";


                                script += "if(document.getElementsByClassName('report-container')[0])\n";
                                script += "document.getElementsByClassName('report-container')[0].style.height = '" + _heigh_mez + "';\n";

                                script += "if(document.getElementsByClassName('report-container')[0])\n";
                                script += "document.getElementsByClassName('report-container')[0].style.pageBreakAfter = 'auto';\n";

                                // _matracuu and _sohoadon are written into script variables. The
                                // lookup link is built from the same two fields through
                                // JavaScriptStringEncode.
                                script += "var matracuu ='" + _scriptText(this._matracuu) + "';\n";
                                script += "var sohoadon ='" + HttpUtility.JavaScriptStringEncode(Convert.ToString(this._sohoadon)) + "';\n";
                                script += "var linkTraCuu ='http://tracuu.invoice.example/?shd=" + HttpUtility.JavaScriptStringEncode(Convert.ToString(this._sohoadon)) + "&mtc=" + HttpUtility.JavaScriptStringEncode(Convert.ToString(this._matracuu)) + "';\n";
                                // String.prototype.link wraps the lookup code text in an anchor
                                // pointing at linkTraCuu. This assignment has no existence guard,
                                // so the template must contain a matracuu element for the script
                                // to get past it.
                                script += "var TLink = matracuu.link(linkTraCuu);\n";
                                script += "document.getElementsByClassName('matracuu')[0].innerHTML = TLink;\n";


                                // The QR image is produced only for a non-empty qr_code.
                                // _base64QrCode's output is set as a PNG data URL in the qrcode
                                // element's background.
                                if (xString._getValueToString(_item.invoice.qr_code) != "")
                                {
                                    string cqt = _base64QrCode(xString._getValueToString(_item.invoice.qr_code));

                                    script += "if(document.getElementsByClassName('qrcode')[0])\n";
                                    script += "document.getElementsByClassName('qrcode')[0].style.backgroundImage = \"url('data:image/png;base64," + cqt + "')\";\n";
                                }

                                script += "</script>\n";

                                // The script is placed after the template markup, so the elements
                                // it looks up have already been parsed when it runs.
                                _html = html + script + "</html>";

                                // indexPage is set back to 0 for every invoice before the render
                                // handlers are attached to this invoice's element.
                                indexPage = 0;
                                PdfPage page = null;
                                //add new page and add render html to Pdf
                                HtmlToPdfElement htmlToPdfElement = new HtmlToPdfElement(_html, "");
                                // A4_DOC and any unknown size add a default page. A4_NGANG and
                                // A5_NGANG add landscape pages with zero margins.
                                switch (xString._getValueToString(template_in.data.template.paper_size))
                                {
                                    case "A4_DOC":
                                        page = pdfDocument.Pages.AddNewPage();
                                        break;
                                    case "A4_NGANG":
                                        page = pdfDocument.Pages.AddNewPage(PdfPageSize.A4, new Margins(0, 0, 0, 0), PdfPageOrientation.Landscape);
                                        break;
                                    case "A5_NGANG":
                                        page = pdfDocument.Pages.AddNewPage(PdfPageSize.A5, new Margins(0, 0, 0, 0), PdfPageOrientation.Landscape);
                                        break;
                                    default:
                                        page = pdfDocument.Pages.AddNewPage();
                                        break;
                                }

                                indexPage = 0;

                                // Each invoice's element gets its own subscription to the
                                // before-render and after-render handlers.
                                htmlToPdfElement.BeforeRenderPdfPageEvent += new BeforeRenderPdfPageDelegate(htmlToPdfConverter_BeforeRenderPdfPageEvent1);
                                htmlToPdfElement.AfterRenderPdfPageEvent += new AfterRenderPdfPageDelegate(htmlToPdfConverter_AfterRenderPdfPageEvent1);
                                // set html viewer width in pixels for wide web pages
                                htmlToPdfElement.HtmlViewerWidth = 794;

                                // With a zero delay, the converter does not wait before capturing
                                // the page, so the inline script's changes are what get rendered.
                                // ClipHtmlView keeps the capture within the viewer width.
                                htmlToPdfElement.ConversionDelay = 0;
                                htmlToPdfElement.ClipHtmlView = true;
                                page.AddElement(htmlToPdfElement);
                            }
                            #endregion

                            string result_file_data = "",
                                result_png_data = "";

                            HtmlToPdfConverter htmlToPdfConverter = new HtmlToPdfConverter();
                            HtmlToImageConverter htmlConverter = new HtmlToImageConverter();

                            // The extension is upper-cased, so "pdf" and "Pdf" also match. An
                            // unmatched extension leaves result_file_data empty, and the method
                            // still returns status "success".
                            switch (xString._getValueToString(template_in.data.template.extension_file).ToUpper())
                            {
                                case "PDF":
                                    try
                                    {
                                        pdfDocument.LicenseKey = "YOUR_EVOPDF_LICENSE_KEY";

                                        // The whole multi-page document is saved and returned as
                                        // one base64 string.
                                        result_file_data = Convert.ToBase64String(pdfDocument.Save());
                                    }
                                    finally
                                    {
                                    }
                                    break;
                                case "PNG":
                                case "JPG":
                                    try
                                    {
                                        pdfDocument.LicenseKey = "YOUR_EVOPDF_LICENSE_KEY";

                                        //Convert PDF To Tiff
                                        byte[] pdfBuffer = pdfDocument.Save();

                                        PdfToImageConverter pdfToImageConverter = new PdfToImageConverter();
                                        pdfToImageConverter.LicenseKey = "YOUR_EVOPDF_LICENSE_KEY";

                                        byte[] tiffBytes = pdfToImageConverter.ConvertPdfToTiff(pdfBuffer);

                                        //Convert Tiff To Jpg
                                        MemoryStream jpgStream = new MemoryStream(tiffBytes);
                                        System.Drawing.Image tiffImage = System.Drawing.Image.FromStream(jpgStream);
                                        // Every page of the TIFF, one below the other, in one image.
                                        int frameCount = tiffImage.GetFrameCount(FrameDimension.Page);
                                        Image framesImage = new Bitmap(tiffImage.Width, tiffImage.Height * frameCount);
                                        using (Graphics framesGraphics = Graphics.FromImage(framesImage))
                                            for (int frame = 0; frame < frameCount; frame++)
                                            {
                                                tiffImage.SelectActiveFrame(FrameDimension.Page, frame);
                                                framesGraphics.DrawImage(tiffImage, 0, tiffImage.Height * frame, tiffImage.Width, tiffImage.Height);
                                            }
                                        tiffImage.Dispose();
                                        // The original TIFF is disposed, and the variable takes
                                        // the stitched bitmap. That bitmap is encoded below and
                                        // then disposed as well.
                                        tiffImage = framesImage;

                                        jpgStream = new MemoryStream();

                                        // "PNG" gives PNG output, and the only other value
                                        // reaching here, "JPG", gives JPEG. The output is still
                                        // stored in result_png_data in both cases.
                                        if (xString._getValueToString(template_in.data.template.extension_file).ToUpper() == "PNG")
                                        {
                                            tiffImage.Save(jpgStream, ImageFormat.Png);
                                        }
                                        else
                                            tiffImage.Save(jpgStream, ImageFormat.Jpeg);
                                        tiffImage.Dispose();

                                        jpgStream.Position = 0;

                                        // ToArray copies the whole buffer regardless of Position,
                                        // so the rewind above does not change these bytes.
                                        byte[] img_When_save = jpgStream.ToArray();
                                        result_png_data = Convert.ToBase64String(img_When_save);

                                        result_file_data = result_png_data;
                                    }
                                    finally
                                    {
                                    }
                                    break;
                                case "HTML":
                                    // Only _html from the last loop iteration is returned, so a
                                    // request with several invoices yields just the final
                                    // invoice's markup, base64-encoded.
                                    result_file_data = Security._base64Encode(_html);
                                    break;
                            }

                            // The success message is the bare base64 string of whichever format
                            // was produced.
                            result = JsonConvert.SerializeObject(new { status = "success", message = result_file_data });
                        }
                        else
                        {
                            result = JsonConvert.SerializeObject(new { status = "error", message = messValidData });
                        }
                    }
                    else
                    {
                        result = JsonConvert.SerializeObject(new { status = "error", message = messValidData });
                    }
                }
            }
            catch (Exception exception)
            {
                // Any exception not handled above, such as a bad template blob, returns its full
                // text as the error message.
                result = JsonConvert.SerializeObject(new { status = "error", message = exception.ToString() });
            }

            return result;
        }

        /// <summary>
        /// Converts the value to a string, HTML-encodes it, then escapes it for a single-quoted
        /// JavaScript literal. When the generated code assigns it to innerHTML, the browser's
        /// JavaScript parser undoes the escaping and innerHTML undoes the HTML encoding. The page
        /// therefore shows the original text: "a&lt;b" is displayed as "a&lt;b" instead of opening
        /// a tag. A null value becomes an empty string.
        /// </summary>
        private static string _scriptText(object value)
        {
            return HttpUtility.JavaScriptStringEncode(HttpUtility.HtmlEncode(Convert.ToString(value)));
        }
    }
}
