/*
 * Turns a JSON request of invoice data plus a base64 template into a rendered invoice file, and
 * returns a JSON status envelope. selvitia_Test parses and validates the request and decodes the
 * template HTML. For each invoice it builds a browser script that fills template elements by class
 * name and appends it to that HTML. A measuring loop renders each invoice into a scratch EvoPdf
 * document and adds blank table rows until the last page is filled, then renders it once more into
 * the shared output document with page handlers attached. Watermark, paper and per-invoice fields
 * are set before that render. The result is base64 PDF, a stacked PNG or JPEG, or base64 HTML.
 */
using EvoPdf;
using EvoPdf.PdfToImage;
using Newtonsoft.Json;
using System;
using System.Collections.Generic;
using System.Drawing;
using System.IO;
using System.IO.Compression;
using System.Linq;
using VIEW.INVOICE.TEMPLATE.Library;
using VIEW.INVOICE.TEMPLATE.Models.Input;
using VIEW.INVOICE.TEMPLATE.Models.Output;

namespace VIEW.INVOICE.TEMPLATE
{
    public partial class ViewTemplate
    {
        /// <summary>
        /// Returns JSON with status and message. Status is "error", with text, for unparsable
        /// input, failed validation or any exception; otherwise it is "success" with the encoded
        /// output. When the request has no items, neither object is built and the initial empty
        /// string is returned. The method writes many instance fields that the renders read:
        /// watermark values, paper size, form spacing and per-invoice images and numbers. Two calls
        /// on one instance must therefore not overlap.
        /// </summary>
        public string selvitia_Test(string _strData, string _session)
        {
            // The paper_size field starts as A4 portrait and is overwritten from the template once
            // the request parses. The layout switches further down key on the template value each
            // time, not on this field.
            paper_size = "A4_DOC";
            // These are the per-layout row metrics. average_height is the CSS height given to
            // blank filler cells. invoice_height is that same height as a pixel number, used to
            // divide the free space. page_height is the point value that the measured content
            // bottom is subtracted from. A5 landscape replaces all three below with 18px, 18 and
            // 365; every other layout keeps 25px, 25 and 775.
            string average_height = "25px";
            float invoice_height = 25;
            float page_height = 775;
            string stringJson = "";
            DateTime dateBegin = DateTime.Now;
            // isJson gates everything after parsing. Once it is false, the error JSON built in the
            // catch is the final result and nothing else runs.
            bool isJson = true;
            template_in _objTemplate = new template_in();
            try
            {
                try
                {
                    // Deserialization and the read of data.template share one try. Malformed JSON
                    // and a request whose data object is missing both end in the 'invalid input'
                    // error, with the full exception text appended after a line break.
                    _objTemplate = JsonConvert.DeserializeObject<template_in>(_strData);
                    // _objTypeForms holds the template object itself, not a copy. Its
                    // bottomSpacing is set in the paper switch below and then read by every
                    // render, so the spacing travels on the request's own template object.
                    _objTypeForms = _objTemplate.data.template;
                }
                catch (Exception ex)
                {
                    // Because isJson is false, the validation and rendering block is skipped and
                    // this message is what gets returned.
                    isJson = false;
                    stringJson = JsonConvert.SerializeObject(new
                    {
                        status = "error",
                        message = "Dữ liệu đầu vào không hợp lệ\r\n" + ex.ToString()
                    });
                }
                // Only parsed input reaches validation. The outer try still guards everything
                // below, so any later exception also becomes an error status.
                if (isJson == true)
                {
                    // _validData returns an empty string when the request passes. Any other text
                    // becomes the error message, and nothing is rendered.
                    string mess = _validData(_objTemplate, true);
                    if (mess == "")
                    {
                        // doc collects the final pages of every invoice in request order.
                        // Measuring renders use their own throwaway documents, so only the last
                        // render of each invoice lands here and is saved at the end.
                        Document doc = new Document();
                        // With a null or empty item list nothing is rendered and stringJson is
                        // never assigned. The caller then receives an empty string rather than a
                        // status object.
                        if (_objTemplate.data.item != null && _objTemplate.data.item.Count > 0)
                        {
                            // _countInvoices records how many invoices this request holds. It is
                            // set before the loop starts, so it is already in place for every
                            // render in the batch.
                            _countInvoices = _objTemplate.data.item.Count;
                            rawFile rawFile = new rawFile();
                            // htmlstr is declared outside the loop because the HTML output at the
                            // end reads it. After the loop it holds the markup of the last invoice
                            // rendered.
                            string html = "";
                            string htmlstr = "";

                            // The template content is base64 text that decodes to JSON holding the
                            // page HTML, the footer and the watermark images. A decoding or parse
                            // failure here is caught by the outer handler and returned as an error
                            // status.
                            rawFile = JsonConvert.DeserializeObject<rawFile>(IXVILIA.LIB.Library.Security._base64Decode(_objTemplate.data.template.content));
                            // The template HTML is used without a closing html tag. Each invoice
                            // later appends its script and '</html>', so the script comes after
                            // every template element and can find them by class name when it runs.
                            html = rawFile.html + "\n";
                            // Footer and watermark images are copied into instance fields once per
                            // request, so every invoice in the batch shares them.
                            _footer = rawFile.footer;
                            watermark_image = rawFile.watermark_image;
                            watermark_image_default = rawFile.watermark_image_default;

                            // Transparency arrives as a fraction and is stored as a whole
                            // percentage. For example, 0.35 becomes 35.0 here and 35 on the next
                            // line.
                            float waterSpace = IXVILIA.LIB.Library.NumberUtils._attemptConvertFloat(_objTemplate.data.template.watermark_text_transparency) * 100;
                            watermark_text_transparency = IXVILIA.LIB.Library.NumberUtils._attemptConvertInt(waterSpace);
                            // Watermark sizes arrive in CSS pixels and are stored in points by
                            // dividing by 96 and multiplying by 72, so 200 becomes 150. Only a
                            // positive value replaces the field. Zero, negative or unparsable
                            // input leaves whatever value the field already held.
                            if (IXVILIA.LIB.Library.NumberUtils._attemptConvertFloat(_objTemplate.data.template.watermark_image_height) > 0)
                                watermark_image_height = (IXVILIA.LIB.Library.NumberUtils._attemptConvertFloat(_objTemplate.data.template.watermark_image_height) / 96 * 72);

                            if (IXVILIA.LIB.Library.NumberUtils._attemptConvertFloat(_objTemplate.data.template.watermark_image_width) > 0)
                                watermark_image_width = (IXVILIA.LIB.Library.NumberUtils._attemptConvertFloat(_objTemplate.data.template.watermark_image_width) / 96 * 72);

                            // The switch below sets the spacing and row metrics for each layout.
                            // A4_NGANG changes nothing, so it keeps the template's own
                            // bottomSpacing, the default row metrics and unclamped watermark
                            // sizes.
                            paper_size = xString._getValueToString(_objTemplate.data.template.paper_size);
                            switch (xString._getValueToString(_objTemplate.data.template.paper_size))
                            {
                                // Portrait A4 clamps the watermark to at most 842 points high and
                                // 595 wide, and reserves a bottom spacing of 65. The default
                                // branch does exactly the same for any unlisted paper value.
                                case "A4_DOC":
                                    if (watermark_image_height > 842) watermark_image_height = 842;
                                    if (watermark_image_width > 595) watermark_image_width = 595;
                                    _objTypeForms.bottomSpacing = 65;
                                    break;
                                // Landscape A4 keeps the template's values as they are. The later
                                // renders still create a landscape A4 page with zero margins for
                                // it.
                                case "A4_NGANG":
                                    break;
                                // A5 landscape clamps the watermark with the same 842 by 595
                                // limits and reserves 50 at the bottom. It also shrinks the row
                                // metrics: filler rows are 18px high, and the remaining space is
                                // measured against 365.
                                case "A5_NGANG":
                                    if (watermark_image_height > 842) watermark_image_height = 842;
                                    if (watermark_image_width > 595) watermark_image_width = 595;
                                    _objTypeForms.bottomSpacing = 50;
                                    average_height = "18px";
                                    page_height = 365;
                                    invoice_height = 18;
                                    break;
                                default:
                                    if (watermark_image_height > 842) watermark_image_height = 842;
                                    if (watermark_image_width > 595) watermark_image_width = 595;
                                    _objTypeForms.bottomSpacing = 65;
                                    break;
                            }

                            // Offsets use the same pixel-to-point conversion as the sizes, and
                            // they also ignore non-positive values. The paper switch does not
                            // clamp them.
                            if (IXVILIA.LIB.Library.NumberUtils._attemptConvertFloat(_objTemplate.data.template.watermark_image_top) > 0)
                                watermark_image_top = (IXVILIA.LIB.Library.NumberUtils._attemptConvertFloat(_objTemplate.data.template.watermark_image_top) / 96 * 72);

                            if (IXVILIA.LIB.Library.NumberUtils._attemptConvertFloat(_objTemplate.data.template.watermark_image_left) > 0)
                                watermark_image_left = (IXVILIA.LIB.Library.NumberUtils._attemptConvertFloat(_objTemplate.data.template.watermark_image_left) / 96 * 72);

                            // Watermark text, direction and colour are stored as strings for all
                            // invoices in the request.
                            watermark_text = xString._getValueToString(_objTemplate.data.template.watermark_text);
                            watermark_text_direction = xString._getValueToString(_objTemplate.data.template.watermark_text_direction);
                            watermark_text_color = xString._getValueToString(_objTemplate.data.template.watermark_text_color);
                            // Text size is converted to points unconditionally, with no positive
                            // check. An empty or unparsable size is stored as whatever
                            // _attemptConvertFloat returns, scaled by 72/96.
                            watermark_text_size = IXVILIA.LIB.Library.NumberUtils._attemptConvertFloat(_objTemplate.data.template.watermark_text_size) / 96 * 72;
                            // Each pass builds one invoice's script, measures and pads it, and
                            // appends its final pages to doc. The per-invoice fields set in a pass
                            // are the ones in place during that invoice's final render.
                            foreach (item _objitem in _objTemplate.data.item)
                            {
                                // The overlay images are cleared first so that an image loaded for
                                // one invoice does not carry over to the next. Of the three, only
                                // imageXoaBo is assigned again in this method.
                                imageXoaBo = null;
                                imageBiDieuChinh = null;
                                imageBiThayThe = null;

                                // html is reset from the template for every invoice. strScript
                                // starts a fresh script block, and every later step of this pass
                                // appends to it.
                                html = rawFile.html + "\n";
                                string strScript = "<script>\n";

                                // Missing sections are replaced with empty objects so that the
                                // many member reads below do not throw. Empty fields then fill the
                                // template elements with empty or default text.
                                if (_objitem.invoice == null) _objitem.invoice = new invoice();
                                if (_objitem.order == null) _objitem.order = new List<orders>();
                                if (_objitem.seler == null) _objitem.seler = new seler();
                                if (_objitem.customer == null) _objitem.customer = new customer();

                                // A date that cannot be converted comes back as DateTime.MinValue.
                                // The code below treats that value as "no date".
                                DateTime invoiceDate = IXVILIA.LIB.Library.vDateTime._convertToDataTime(_objitem.invoice.invoice_date);
                                // _matracuu and _sohoadon hold this invoice's code and formatted
                                // number in fields. They are set before this invoice's render.
                                _matracuu = xString._getValueToString(_objitem.invoice.invoice_code);
                                // The invoice number is first converted to an int. The same
                                // formatted number is written into the invoice-number element
                                // further down.
                                _sohoadon = IXVILIA.LIB.Model.InvoiceModel._replaceSoHoaDon(IXVILIA.LIB.Library.NumberUtils._attemptConvertInt(_objitem.invoice.invoice_number));
                                //Thêm logic nếu là template hóa đơn mua vé xe(hóa đơn nang cao) thì ẩn người bán, và ký và họ tên ở phần đầu bên khách hàng
                                if (!IXVILIA.LIB.Library.NumberUtils._attemptConvertBool(_objTemplate.data.template.invoice_template))
                                {
                                    // The date and signature steps run only when invoice_template
                                    // converts to false. A valid invoice date fills the NgayHD,
                                    // ThangHD and NamHD elements, and the seller sign date comes
                                    // from it.
                                    if (invoiceDate != DateTime.MinValue)
                                    {
                                        // The date is split into zero-padded parts, so day 5 of
                                        // month 3 writes '05' and '03', with the four-digit year
                                        // in the third element. These three writes do not first
                                        // test whether the element exists.
                                        strScript += "document.getElementsByClassName('NgayHD')[0].innerHTML = '" + invoiceDate.ToString("dd") + "';\n" +
                                                    "document.getElementsByClassName('ThangHD')[0].innerHTML = '" + invoiceDate.ToString("MM") + "';\n" +
                                                    "document.getElementsByClassName('NamHD')[0].innerHTML = '" + invoiceDate.ToString("yyyy") + "';\n";
                                        // When is_not_display_hhmmss converts to false, the seller
                                        // sign date includes the time as dd/MM/yyyy HH:mm:ss. When
                                        // it is true, only dd/MM/yyyy is written.
                                        if (!IXVILIA.LIB.Library.NumberUtils._attemptConvertBool(_objitem.invoice.is_not_display_hhmmss))
                                        {
                                            // Each generated write is preceded by a one-line if on
                                            // the element lookup, so a template without that
                                            // element skips the assignment instead of failing.
                                            strScript += "if(document.getElementsByClassName('seler-sign-date')[0])\n";
                                            strScript += "document.getElementsByClassName('seler-sign-date')[0].innerHTML = '" + invoiceDate.ToString("dd/MM/yyyy HH:mm:ss") + "';\n";
                                        }
                                        else
                                        {
                                            strScript += "if(document.getElementsByClassName('seler-sign-date')[0])\n";
                                            strScript += "document.getElementsByClassName('seler-sign-date')[0].innerHTML = '" + invoiceDate.ToString("dd/MM/yyyy") + "';\n";
                                        }
                                    }
                                    else
                                    {
                                        // Without a usable invoice date, the seller sign date
                                        // falls back to the server's current time, in the same two
                                        // formats chosen by the same flag.
                                        if (!IXVILIA.LIB.Library.NumberUtils._attemptConvertBool(_objitem.invoice.is_not_display_hhmmss))
                                        {
                                            strScript += "if(document.getElementsByClassName('seler-sign-date')[0])\n";
                                            strScript += "document.getElementsByClassName('seler-sign-date')[0].innerHTML = '" + DateTime.Now.ToString("dd/MM/yyyy HH:mm:ss") + "';\n";
                                        }
                                        else
                                        {
                                            strScript += "if(document.getElementsByClassName('seler-sign-date')[0])\n";
                                            strScript += "document.getElementsByClassName('seler-sign-date')[0].innerHTML = '" + DateTime.Now.ToString("dd/MM/yyyy") + "';\n";
                                        }
                                    }

                                    // A non-empty buyer sign date shows the
                                    // ixvilia-esign-none-buyer block and fills the buyer sign name
                                    // and date. Otherwise the sale-by-phone block may be shown
                                    // instead. Because of the else-if, the two are never both set.
                                    if (xString._getValueToString(_objitem.customer.sign_date) != "")
                                    {
                                        strScript += "if(document.getElementsByClassName('ixvilia-esign-none-buyer')[0])\n";
                                        strScript += "document.getElementsByClassName('ixvilia-esign-none-buyer')[0].style.display = 'block'; \n";
                                        strScript += "if(document.getElementsByClassName('seler-sign-name-buyer')[0])\n";
                                        // The buyer sign name passes through replaceChar before it
                                        // is placed inside the single-quoted script string.
                                        strScript += "document.getElementsByClassName('seler-sign-name-buyer')[0].innerHTML = '" + (xString.replaceChar(_objitem.customer.sign_name) == "" ? xString.replaceChar(_objitem.customer.sign_name).Replace("\n", "") : xString.replaceChar(_objitem.customer.sign_name)) + "';\n";

                                        // The buyer date follows the seller rule: the parsed date
                                        // when it is valid, the current time when it is not, with
                                        // or without HH:mm:ss depending on the same flag.
                                        DateTime dateBuyer = IXVILIA.LIB.Library.vDateTime._convertToDataTime(_objitem.customer.sign_date);
                                        if (dateBuyer != DateTime.MinValue)
                                        {
                                            if (!IXVILIA.LIB.Library.NumberUtils._attemptConvertBool(_objitem.invoice.is_not_display_hhmmss))
                                            {
                                                strScript += "if(document.getElementsByClassName('seler-sign-date-buyer')[0])\n";
                                                strScript += "document.getElementsByClassName('seler-sign-date-buyer')[0].innerHTML = '" + dateBuyer.ToString("dd/MM/yyyy HH:mm:ss") + "';\n";
                                            }
                                            else
                                            {
                                                strScript += "if(document.getElementsByClassName('seler-sign-date-buyer')[0])\n";
                                                strScript += "document.getElementsByClassName('seler-sign-date-buyer')[0].innerHTML = '" + dateBuyer.ToString("dd/MM/yyyy") + "';\n";
                                            }
                                        }
                                        else
                                        {
                                            if (!IXVILIA.LIB.Library.NumberUtils._attemptConvertBool(_objitem.invoice.is_not_display_hhmmss))
                                            {
                                                strScript += "if(document.getElementsByClassName('seler-sign-date-buyer')[0])\n";
                                                strScript += "document.getElementsByClassName('seler-sign-date-buyer')[0].innerHTML = '" + DateTime.Now.ToString("dd/MM/yyyy HH:mm:ss") + "';\n";
                                            }
                                            else
                                            {
                                                strScript += "if(document.getElementsByClassName('seler-sign-date-buyer')[0])\n";
                                                strScript += "document.getElementsByClassName('seler-sign-date-buyer')[0].innerHTML = '" + DateTime.Now.ToString("dd/MM/yyyy") + "';\n";
                                            }
                                        }
                                    }
                                    else if (IXVILIA.LIB.Library.NumberUtils._attemptConvertBool(_objitem.invoice.sale_by_phone))
                                    {
                                        // Showing the block only changes its display to block; no
                                        // text is written into it.
                                        strScript += "if(document.getElementsByClassName('ixvilia-display-sale-mobile')[0])\n";
                                        strScript += "document.getElementsByClassName('ixvilia-display-sale-mobile')[0].style.display = 'block'; \n";
                                    }
                                }

                                // When is_template_convert is set, the script hides nguoilapky and
                                // writes the conversion captions in Vietnamese and English into
                                // ban-sao and ban-sao-in-duoi. It also shows the nguoichuyendoi
                                // and ngaychuyendoi blocks and fills the converter's name and
                                // date. The captions written here take the place of the viewer
                                // captions in the else branch.
                                if (IXVILIA.LIB.Library.NumberUtils._attemptConvertBool(_objTemplate.data.template.is_template_convert))
                                {
                                    strScript += "if(document.getElementsByClassName('nguoilapky')[0])\n";
                                    strScript += "document.getElementsByClassName('nguoilapky')[0].style.display = 'none'; \n";
                                    strScript += "if(document.getElementsByClassName('ban-sao')[0])\n";
                                    strScript += "document.getElementsByClassName('ban-sao')[0].innerHTML = '(Hóa đơn chuyển đổi từ hóa đơn điện tử)'; \n";
                                    strScript += "if(document.getElementsByClassName('ban-sao-in-duoi')[0])\n";
                                    strScript += "document.getElementsByClassName('ban-sao-in-duoi')[0].innerHTML = '(E-Invoice convert)'; \n";
                                    strScript += "if(document.getElementsByClassName('nguoichuyendoi')[0])\n";
                                    strScript += "document.getElementsByClassName('nguoichuyendoi')[0].style.display = 'block'; \n";
                                    strScript += "if(document.getElementsByClassName('ngaychuyendoi')[0])\n";
                                    strScript += "document.getElementsByClassName('ngaychuyendoi')[0].style.display = 'block'; \n";
                                    strScript += "if(document.getElementsByClassName('nguoi_chuyen_doi')[0])\n";
                                    // name_print_convert passes through replaceChar, like every
                                    // other free-text value embedded in the script.
                                    strScript += "document.getElementsByClassName('nguoi_chuyen_doi')[0].innerHTML = '" + xString.replaceChar(_objitem.invoice.name_print_convert) + "';\n";

                                    // The conversion date is written as dd/MM/yyyy, then two
                                    // spaces, then HH:mm. An unusable date writes a fixed
                                    // placeholder string instead.
                                    DateTime date = IXVILIA.LIB.Library.vDateTime._convertToDataTime(_objitem.invoice.date_print_convert);
                                    if (date != DateTime.MinValue)
                                    {
                                        strScript += "if(document.getElementsByClassName('ngay_chuyen_doi')[0])\n";
                                        strScript += "document.getElementsByClassName('ngay_chuyen_doi')[0].innerHTML = '" + date.ToString("dd/MM/yyyy  HH:mm") + "';\n";
                                    }
                                    else
                                    {
                                        strScript += "if(document.getElementsByClassName('ngay_chuyen_doi')[0])\n";
                                        strScript += "document.getElementsByClassName('ngay_chuyen_doi')[0].innerHTML = '  \\  \\ ';\n";
                                    }
                                }
                                else
                                {
                                    // For an invoice that is not converted, the copy captions
                                    // depend on is_digital_invoice. They are either blanked with
                                    // four non-breaking spaces or set to the viewer wording.
                                    if (IXVILIA.LIB.Library.NumberUtils._attemptConvertBool(_objTemplate.data.template.is_digital_invoice))
                                    {
                                        strScript += "if(document.getElementsByClassName('ban-sao')[0])\n";
                                        strScript += "document.getElementsByClassName('ban-sao')[0].innerHTML = '&nbsp;&nbsp;&nbsp;&nbsp;'; \n";
                                        strScript += "if(document.getElementsByClassName('ban-sao-in-duoi')[0])\n";
                                        strScript += "document.getElementsByClassName('ban-sao-in-duoi')[0].innerHTML = '&nbsp;&nbsp;&nbsp;&nbsp;'; \n";
                                    }
                                    else
                                    {
                                        // These are the two viewer captions: the Vietnamese one at
                                        // the top and '(E-Invoice viewer)' in the lower slot.
                                        strScript += "if(document.getElementsByClassName('ban-sao')[0])\n";
                                        strScript += "document.getElementsByClassName('ban-sao')[0].innerHTML = '(Bản thể hiện của hóa đơn điện tử)'; \n";
                                        strScript += "if(document.getElementsByClassName('ban-sao-in-duoi')[0])\n";
                                        strScript += "document.getElementsByClassName('ban-sao-in-duoi')[0].innerHTML = '(E-Invoice viewer)'; \n";
                                    }
                                }
                                // When is_view_signature converts to false, six elements are
                                // hidden: ixvilia-esign-none, lblSignValid, lblKyBoi, lblKyNgay,
                                // seler-sign-date and seler-sign-name. The sign date and name are
                                // still filled elsewhere in the script. Those writes only set
                                // innerHTML, so the elements stay hidden.
                                if (!IXVILIA.LIB.Library.NumberUtils._attemptConvertBool(_objTemplate.data.template.is_view_signature))
                                {
                                    strScript += "if(document.getElementsByClassName('ixvilia-esign-none')[0])\n";
                                    strScript += "document.getElementsByClassName('ixvilia-esign-none')[0].style.display = 'none';\n";

                                    strScript += "if(document.getElementsByClassName('lblSignValid')[0])\n";
                                    strScript += "document.getElementsByClassName('lblSignValid')[0].style.display = 'none';\n";
                                    strScript += "if(document.getElementsByClassName('lblKyBoi')[0])\n";
                                    strScript += "document.getElementsByClassName('lblKyBoi')[0].style.display = 'none';\n";
                                    strScript += "if(document.getElementsByClassName('lblKyNgay')[0])\n";
                                    strScript += "document.getElementsByClassName('lblKyNgay')[0].style.display = 'none';\n";
                                    strScript += "if(document.getElementsByClassName('seler-sign-date')[0])\n";
                                    strScript += "document.getElementsByClassName('seler-sign-date')[0].style.display = 'none';\n";
                                    strScript += "if(document.getElementsByClassName('seler-sign-name')[0])\n";
                                    strScript += "document.getElementsByClassName('seler-sign-name')[0].style.display = 'none';\n";

                                }
                                // Form number and symbol come from the template. The invoice
                                // number comes from the item, formatted the same way as _sohoadon.
                                strScript += "if(document.getElementsByClassName('number-form')[0])\n";
                                strScript += "document.getElementsByClassName('number-form')[0].innerHTML = '" + xString.replaceChar(_objTemplate.data.template.number_form) + "';\n";

                                strScript += "if(document.getElementsByClassName('symbol')[0])\n";
                                strScript += "document.getElementsByClassName('symbol')[0].innerHTML = '" + xString.replaceChar(_objTemplate.data.template.symbol) + "';\n";

                                strScript += "if(document.getElementsByClassName('invoice-number')[0])\n";
                                strScript += "document.getElementsByClassName('invoice-number')[0].innerHTML = '" + IXVILIA.LIB.Model.InvoiceModel._replaceSoHoaDon(IXVILIA.LIB.Library.NumberUtils._attemptConvertInt(_objitem.invoice.invoice_number)) + "';\n";

                                // The value-<id> class names are fixed element names in the
                                // template HTML. Each write is guarded, so a template lacking the
                                // element simply skips it. Here the seller's name, address, email,
                                // phone, website, fax and bank name each go to their own element.
                                strScript += "if(document.getElementsByClassName('value-8e693984-576d-c322-7843-bdacf97ac189')[0])\n";
                                strScript += "document.getElementsByClassName('value-8e693984-576d-c322-7843-bdacf97ac189')[0].innerHTML = '" + xString.replaceChar(_objitem.seler.name) + "';\n";

                                strScript += "if(document.getElementsByClassName('value-6e693984-576d-c322-7843-bdacf97ac189')[0])\n";
                                // The seller tax number is written one character at a time with
                                // spaces between, so '12345' appears as '1 2 3 4 5'. It goes
                                // through _getValueToString only, not replaceChar.
                                strScript += "document.getElementsByClassName('value-6e693984-576d-c322-7843-bdacf97ac189')[0].innerHTML = '" + string.Join(" ", (xString._getValueToString(_objitem.seler.tax_number).Select(c => c).ToList())) + "';\n";

                                strScript += "if(document.getElementsByClassName('value-7e693984-576d-c322-7843-bdacf97ac189')[0])\n";
                                strScript += "document.getElementsByClassName('value-7e693984-576d-c322-7843-bdacf97ac189')[0].innerHTML = '" + xString.replaceChar(_objitem.seler.address) + "';\n";

                                strScript += "if(document.getElementsByClassName('value-9f783984-576d-c322-7843-bdacf97ac189')[0])\n";
                                strScript += "document.getElementsByClassName('value-9f783984-576d-c322-7843-bdacf97ac189')[0].innerHTML = '" + xString.replaceChar(_objitem.seler.email) + "';\n";

                                strScript += "if(document.getElementsByClassName('value-8f783984-576d-c322-7843-bdacf97ac189')[0])\n";
                                strScript += "document.getElementsByClassName('value-8f783984-576d-c322-7843-bdacf97ac189')[0].innerHTML = '" + xString.replaceChar(_objitem.seler.tel) + "';\n";

                                strScript += "if(document.getElementsByClassName('value-7f783984-576d-c322-7843-bdacf97ac189')[0])\n";
                                strScript += "document.getElementsByClassName('value-7f783984-576d-c322-7843-bdacf97ac189')[0].innerHTML = '" + xString.replaceChar(_objitem.seler.website) + "';\n";

                                strScript += "if(document.getElementsByClassName('value-2db1350b-570c-0fa1-08fa-10e67f64c8c7')[0])\n";
                                strScript += "document.getElementsByClassName('value-2db1350b-570c-0fa1-08fa-10e67f64c8c7')[0].innerHTML = '" + xString.replaceChar(_objitem.seler.fax) + "';\n";

                                strScript += "if(document.getElementsByClassName('value-1db1350b-570c-0fa1-08fa-10e67f64c8c7')[0])\n";
                                strScript += "document.getElementsByClassName('value-1db1350b-570c-0fa1-08fa-10e67f64c8c7')[0].innerHTML = '" + xString.replaceChar(_objitem.seler.bank_name) + "';\n";

                                // Customer contact, student name, class name and name follow. Each
                                // passes through replaceChar before it is embedded in the quoted
                                // script string.
                                strScript += "if(document.getElementsByClassName('value-9c103984-576d-c322-7843-bdacf97ac189')[0])\n";
                                strScript += "document.getElementsByClassName('value-9c103984-576d-c322-7843-bdacf97ac189')[0].innerHTML = '" + xString.replaceChar(_objitem.customer.contact) + "';\n";

                                strScript += "if(document.getElementsByClassName('value-9c103984-576d-c322-7843-bdacf97bd888')[0])\n";
                                strScript += "document.getElementsByClassName('value-9c103984-576d-c322-7843-bdacf97bd888')[0].innerHTML = '" + xString.replaceChar(_objitem.customer.student_name) + "';\n";

                                strScript += "if(document.getElementsByClassName('value-7d873098-576d-c322-7843-bdacf97ac100')[0])\n";
                                strScript += "document.getElementsByClassName('value-7d873098-576d-c322-7843-bdacf97ac100')[0].innerHTML = '" + xString.replaceChar(_objitem.customer.class_name) + "';\n";

                                strScript += "if(document.getElementsByClassName('value-8c103984-576d-c322-7843-bdacf97ac189')[0])\n";
                                strScript += "document.getElementsByClassName('value-8c103984-576d-c322-7843-bdacf97ac189')[0].innerHTML = '" + xString.replaceChar(_objitem.customer.name) + "';\n";

                                // The customer tax number is written twice: unprocessed into the
                                // value-8d903984 element, and through replaceChar into
                                // customer-tax-number.
                                strScript += "if(document.getElementsByClassName('value-8d903984-576d-c322-7843-bdacf97ac100')[0])\n";
                                strScript += "document.getElementsByClassName('value-8d903984-576d-c322-7843-bdacf97ac100')[0].innerHTML = '" + xString._getValueToString(_objitem.customer.tax_number) + "';\n";

                                strScript += "if(document.getElementsByClassName('value-11111120-549a-01ea-e507-cc7b0ab28a69')[0])\n";
                                // The customer code and the payment option go to their own
                                // value-<id> elements, each through replaceChar.
                                strScript += "document.getElementsByClassName('value-11111120-549a-01ea-e507-cc7b0ab28a69')[0].innerHTML = '" + xString.replaceChar(_objitem.customer.code) + "';\n";

                                strScript += "if(document.getElementsByClassName('customer-tax-number')[0])\n";
                                strScript += "document.getElementsByClassName('customer-tax-number')[0].innerHTML = '" + xString.replaceChar(_objitem.customer.tax_number) + "';\n";

                                strScript += "if(document.getElementsByClassName('value-7c103984-576d-c322-7843-bdacf97ac189')[0])\n";
                                strScript += "document.getElementsByClassName('value-7c103984-576d-c322-7843-bdacf97ac189')[0].innerHTML = '" + xString.replaceChar(_objitem.customer.address) + "';\n";

                                strScript += "if(document.getElementsByClassName('value-3a9f145a-549a-01ea-e507-cc7b0ab28a69')[0])\n";
                                strScript += "document.getElementsByClassName('value-3a9f145a-549a-01ea-e507-cc7b0ab28a69')[0].innerHTML = '" + xString.replaceChar(_objitem.invoice.payment_option) + "';\n";
                                // bank_account is replaced on the item itself, so the value tested
                                // on the next line is the processed one.
                                _objitem.customer.bank_account = xString.replaceChar(_objitem.customer.bank_account);
                                strScript += "if(document.getElementsByClassName('value-d0f2a367-8ca8-006a-eb0c-cf3261f00a1c')[0])\n";
                                // A non-empty account is followed by a space and then the bank
                                // name, for example '0123 BankName'. An empty account leaves only
                                // the bank name.
                                strScript += "document.getElementsByClassName('value-d0f2a367-8ca8-006a-eb0c-cf3261f00a1c')[0].innerHTML = '" + (_objitem.customer.bank_account != "" ? xString._getValueToString(_objitem.customer.bank_account) + " " : "") + xString.replaceChar(_objitem.customer.bank_name) + "';\n";

                                strScript += "if(document.getElementsByClassName('seler-sign-name')[0])\n";
                                // When seler.sign_name is empty, the seller sign name falls back
                                // to the seller's name with line breaks removed.
                                strScript += "document.getElementsByClassName('seler-sign-name')[0].innerHTML = '" + (xString._getValueToString(_objitem.seler.sign_name) == "" ? xString.replaceChar(xString._getValueToString(_objitem.seler.name).Replace("\n", "")) : xString.replaceChar(_objitem.seler.sign_name)) + "';\n";
                                // The exchange-rate line is set only when is_view_template
                                // converts to false, and only when currency_old is not 'VND'.
                                if (!IXVILIA.LIB.Library.NumberUtils._attemptConvertBool(_objTemplate.data.template.is_view_template))
                                {
                                    if (xString._getValueToString(_objitem.invoice.currency_old) != "VND")
                                    {
                                        if (xString._getValueToString(_objitem.invoice.currency_old) != "")
                                        {
                                            // A non-empty old currency uses the old rate and
                                            // currency, for example '24,000 VND / USD'.
                                            strScript += "if(document.getElementsByClassName('value-e0f2a367-8ca8-006a-eb0c-cf3261f00a1c')[0])\n";
                                            strScript += "document.getElementsByClassName('value-e0f2a367-8ca8-006a-eb0c-cf3261f00a1c')[0].innerHTML = '" + xString.replaceChar(_objitem.invoice.exchange_rate_old) + " VND / " + xString.replaceChar(_objitem.invoice.currency_old) + "';\n";
                                        }
                                        else
                                        {
                                            // An empty old currency falls back to the current
                                            // exchange rate and currency, in the same 'rate VND /
                                            // currency' form.
                                            strScript += "if(document.getElementsByClassName('value-e0f2a367-8ca8-006a-eb0c-cf3261f00a1c')[0])\n";
                                            strScript += "document.getElementsByClassName('value-e0f2a367-8ca8-006a-eb0c-cf3261f00a1c')[0].innerHTML = '" + xString.replaceChar(_objitem.invoice.exchange_rate) + " VND / " + xString.replaceChar(_objitem.invoice.currency) + "';\n";
                                        }
                                    }
                                }
                                // The currency code and the note on the invoice are written after
                                // replaceChar, with no condition.
                                strScript += "if(document.getElementsByClassName('value-f0f2a367-8ca8-006a-eb0c-cf3261f00999')[0])\n";
                                strScript += "document.getElementsByClassName('value-f0f2a367-8ca8-006a-eb0c-cf3261f00999')[0].innerHTML = '" + xString.replaceChar(_objitem.invoice.currency) + "';\n";


                                strScript += "if(document.getElementsByClassName('value-f0f2a367-8ca8-006a-eb0c-cf3261f00a1c')[0])\n";
                                strScript += "document.getElementsByClassName('value-f0f2a367-8ca8-006a-eb0c-cf3261f00a1c')[0].innerHTML = '" + xString.replaceChar(_objitem.invoice.note_on_invoice) + "';\n";

                                // invoice_detail overwrites chitiethoadon only when it is
                                // non-empty. Otherwise the template's own content in that element
                                // stays.
                                if (xString._getValueToString(_objitem.invoice.invoice_detail) != "")
                                {
                                    strScript += "if(document.getElementsByClassName('chitiethoadon')[0])\n";
                                    strScript += "document.getElementsByClassName('chitiethoadon')[0].innerHTML = '" + xString.replaceChar(_objitem.invoice.invoice_detail) + "';\n";
                                }

                                //process_invoice
                                if (_objitem.invoice.process_invoice == "HD_XOA" || _objitem.invoice.process_invoice == "HD_BI_THAY_THE")
                                {
                                    // When process_invoice is HD_XOA or HD_BI_THAY_THE, XoaBo.png
                                    // is read from vPublib.PathFileImages into imageXoaBo before
                                    // this invoice's render. If the file is missing, the field
                                    // stays null, as cleared at the top of the pass.
                                    string imgPath = vPublib.PathFileImages + "XoaBo.png";
                                    if (File.Exists(imgPath))
                                    {
                                        // Image.FromFile keeps the file open for as long as the
                                        // image lives. The true argument turns on embedded colour
                                        // management.
                                        imageXoaBo = System.Drawing.Image.FromFile(imgPath, true);
                                    }
                                }
                                //chen phan mo rong
                                if (_objitem.invoice.invoice_options != null && _objitem.invoice.invoice_options.Count > 0)
                                {
                                    // Each extension option targets an element named value-<code>.
                                    // An option typed 'ngay' with a value is written as
                                    // dd/MM/yyyy; if that value does not parse, nothing is
                                    // written, and continue skips the plain-text path. Every other
                                    // option overwrites item.value with its replaceChar form and
                                    // writes that.
                                    foreach (invoice_options item in _objitem.invoice.invoice_options)
                                    {
                                        if (xString._getValueToString(item.data_type) == "ngay" && xString._getValueToString(item.value) != "")
                                        {
                                            DateTime dateInvOption = IXVILIA.LIB.Library.vDateTime._convertToDataTime(item.value);
                                            // These strings are verbatim literals, so the line
                                            // breaks and indentation inside them become part of
                                            // the script. JavaScript ignores them.
                                            if (dateInvOption != DateTime.MinValue)
                                                strScript += @"if(document.getElementsByClassName('value-" + item.code + @"')[0])
                                                                document.getElementsByClassName('value-" + item.code + @"')[0].innerHTML = '" + dateInvOption.ToString("dd/MM/yyyy") + @"';
                                                                ";
                                            continue;
                                        }
                                        // The processed text is stored back into the option
                                        // object, so the request object carries the replaced value
                                        // after this call.
                                        item.value = xString.replaceChar(item.value);
                                        strScript += @"if(document.getElementsByClassName('value-" + item.code + @"')[0])
                                                            document.getElementsByClassName('value-" + item.code + @"')[0].innerHTML = '" + item.value + @"';
                                                            ";
                                    }
                                }

                                //Chuyển kho

                                strScript += "if(document.getElementsByClassName('value-1g399973-576d-c322-7843-bdacf97ac189')[0])\n";
                                // The delivery and warehouse fields follow: order number, order
                                // date, issuer, content, delivery person, transport contract and
                                // method, and source and target warehouse names.
                                strScript += "document.getElementsByClassName('value-1g399973-576d-c322-7843-bdacf97ac189')[0].innerHTML = '" + xString.replaceChar(_objitem.invoice.delivery_order_number) + "';\n";

                                // delivery_order_date is nullable. Without a value, the NgayXuat,
                                // ThangXuat and NamXuat elements keep their template content; with
                                // one, each receives its zero-padded part.
                                if (_objitem.invoice.delivery_order_date.HasValue)
                                {
                                    strScript += "if(document.getElementsByClassName('NgayXuat')[0])\n";
                                    strScript += "document.getElementsByClassName('NgayXuat')[0].innerHTML = '" + _objitem.invoice.delivery_order_date.Value.ToString("dd") + "';\n";
                                    strScript += "if(document.getElementsByClassName('ThangXuat')[0])\n";
                                    strScript += "document.getElementsByClassName('ThangXuat')[0].innerHTML = '" + _objitem.invoice.delivery_order_date.Value.ToString("MM") + "';\n";
                                    strScript += "if(document.getElementsByClassName('NamXuat')[0])\n";
                                    strScript += "document.getElementsByClassName('NamXuat')[0].innerHTML = '" + _objitem.invoice.delivery_order_date.Value.ToString("yyyy") + "';\n";
                                }

                                // Each of these delivery strings passes through replaceChar before
                                // it is embedded.
                                strScript += "if(document.getElementsByClassName('value-3g399973-576d-c322-7843-bdacf97ac189')[0])\n";
                                strScript += "document.getElementsByClassName('value-3g399973-576d-c322-7843-bdacf97ac189')[0].innerHTML = '" + xString.replaceChar(_objitem.invoice.delivery_order_by) + "';\n";

                                strScript += "if(document.getElementsByClassName('value-4g399973-576d-c322-7843-bdacf97ac189')[0])\n";
                                strScript += "document.getElementsByClassName('value-4g399973-576d-c322-7843-bdacf97ac189')[0].innerHTML = '" + xString.replaceChar(_objitem.invoice.delivery_order_content) + "';\n";

                                strScript += "if(document.getElementsByClassName('value-5g399973-576d-c322-7843-bdacf97ac189')[0])\n";
                                strScript += "document.getElementsByClassName('value-5g399973-576d-c322-7843-bdacf97ac189')[0].innerHTML = '" + xString.replaceChar(_objitem.invoice.delivery_by) + "';\n";

                                strScript += "if(document.getElementsByClassName('value-6g399973-576d-c322-7843-bdacf97ac189')[0])\n";
                                strScript += "document.getElementsByClassName('value-6g399973-576d-c322-7843-bdacf97ac189')[0].innerHTML = '" + xString.replaceChar(_objitem.invoice.transportation_contract) + "';\n";

                                strScript += "if(document.getElementsByClassName('value-7g399973-576d-c322-7843-bdacf97ac189')[0])\n";
                                strScript += "document.getElementsByClassName('value-7g399973-576d-c322-7843-bdacf97ac189')[0].innerHTML = '" + xString.replaceChar(_objitem.invoice.transportation_method) + "';\n";

                                strScript += "if(document.getElementsByClassName('value-8g399973-576d-c322-7843-bdacf97ac189')[0])\n";
                                strScript += "document.getElementsByClassName('value-8g399973-576d-c322-7843-bdacf97ac189')[0].innerHTML = '" + xString.replaceChar(_objitem.invoice.from_warehouse_name) + "';\n";

                                strScript += "if(document.getElementsByClassName('value-9g399973-576d-c322-7843-bdacf97ac189')[0])\n";
                                strScript += "document.getElementsByClassName('value-9g399973-576d-c322-7843-bdacf97ac189')[0].innerHTML = '" + xString.replaceChar(_objitem.invoice.to_warehouse_name) + "';\n";

                                strScript += "if(document.getElementsByClassName('tong-thuc-xuat')[0])\n";
                                // These quantity totals are concatenated as they are, without
                                // replaceChar, so the element shows their default string form.
                                strScript += "document.getElementsByClassName('tong-thuc-xuat')[0].innerHTML = '" + _objitem.invoice.number_real_export + "';\n";

                                strScript += "if(document.getElementsByClassName('tong-thuc-nhap')[0])\n";
                                strScript += "document.getElementsByClassName('tong-thuc-nhap')[0].innerHTML = '" + _objitem.invoice.number_real_import + "';\n";
                                strScript += "if(document.getElementsByClassName('tong-so-luong')[0])\n";
                                strScript += "document.getElementsByClassName('tong-so-luong')[0].innerHTML = '" + _objitem.invoice.total_quantity + "';\n";
                                // The vehicle, contract, place, payment, workshop and insurance
                                // fields each go into their own value-<id> element through
                                // replaceChar.
                                strScript += "if(document.getElementsByClassName('value-11111112-549a-01ea-e507-cc7b0ab28a69')[0])\n";
                                strScript += "document.getElementsByClassName('value-11111112-549a-01ea-e507-cc7b0ab28a69')[0].innerHTML = '" + xString.replaceChar(_objitem.invoice.vsb_number) + "';\n";

                                strScript += "if(document.getElementsByClassName('value-11111113-549a-01ea-e507-cc7b0ab28a69')[0])\n";
                                strScript += "document.getElementsByClassName('value-11111113-549a-01ea-e507-cc7b0ab28a69')[0].innerHTML = '" + xString.replaceChar(_objitem.invoice.license_number) + "';\n";

                                strScript += "if(document.getElementsByClassName('value-11111114-549a-01ea-e507-cc7b0ab28a69')[0])\n";
                                strScript += "document.getElementsByClassName('value-11111114-549a-01ea-e507-cc7b0ab28a69')[0].innerHTML = '" + xString.replaceChar(_objitem.invoice.model) + "';\n";

                                strScript += "if(document.getElementsByClassName('value-11111115-549a-01ea-e507-cc7b0ab28a69')[0])\n";
                                strScript += "document.getElementsByClassName('value-11111115-549a-01ea-e507-cc7b0ab28a69')[0].innerHTML = '" + xString.replaceChar(_objitem.invoice.color) + "';\n";

                                strScript += "if(document.getElementsByClassName('value-11111116-549a-01ea-e507-cc7b0ab28a69')[0])\n";
                                strScript += "document.getElementsByClassName('value-11111116-549a-01ea-e507-cc7b0ab28a69')[0].innerHTML = '" + xString.replaceChar(_objitem.invoice.invoice_engine_number) + "';\n";

                                strScript += "if(document.getElementsByClassName('value-11111117-549a-01ea-e507-cc7b0ab28a69')[0])\n";
                                strScript += "document.getElementsByClassName('value-11111117-549a-01ea-e507-cc7b0ab28a69')[0].innerHTML = '" + xString.replaceChar(_objitem.invoice.invoice_chassis_number) + "';\n";

                                strScript += "if(document.getElementsByClassName('value-11111118-549a-01ea-e507-cc7b0ab28a69')[0])\n";
                                strScript += "document.getElementsByClassName('value-11111118-549a-01ea-e507-cc7b0ab28a69')[0].innerHTML = '" + xString.replaceChar(_objitem.invoice.manufacture_year) + "';\n";

                                strScript += "if(document.getElementsByClassName('value-11111111-576d-c322-7843-bdacf97ac100')[0])\n";
                                strScript += "document.getElementsByClassName('value-11111111-576d-c322-7843-bdacf97ac100')[0].innerHTML = '" + xString.replaceChar(_objitem.invoice.contract_number) + "';\n";


                                strScript += "if(document.getElementsByClassName('value-11111119-549a-01ea-e507-cc7b0ab28a69')[0])\n";
                                strScript += "document.getElementsByClassName('value-11111119-549a-01ea-e507-cc7b0ab28a69')[0].innerHTML = '" + xString.replaceChar(_objitem.invoice.place_of_delivery) + "';\n";

                                strScript += "if(document.getElementsByClassName('value-11111125-549a-01ea-e507-cc7b0ab28a69')[0])\n";
                                strScript += "document.getElementsByClassName('value-11111125-549a-01ea-e507-cc7b0ab28a69')[0].innerHTML = '" + xString.replaceChar(_objitem.invoice.shiping_point) + "';\n";
                                strScript += "if(document.getElementsByClassName('value-11111122-549a-01ea-e507-cc7b0ab28a69')[0])\n";
                                strScript += "document.getElementsByClassName('value-11111122-549a-01ea-e507-cc7b0ab28a69')[0].innerHTML = '" + xString.replaceChar(_objitem.invoice.expire_payment) + "';\n";
                                strScript += "if(document.getElementsByClassName('value-11111123-549a-01ea-e507-cc7b0ab28a69')[0])\n";
                                strScript += "document.getElementsByClassName('value-11111123-549a-01ea-e507-cc7b0ab28a69')[0].innerHTML = '" + xString.replaceChar(_objitem.invoice.wip_number) + "';\n";
                                strScript += "if(document.getElementsByClassName('value-11111124-549a-01ea-e507-cc7b0ab28a69')[0])\n";
                                strScript += "document.getElementsByClassName('value-11111124-549a-01ea-e507-cc7b0ab28a69')[0].innerHTML = '" + xString.replaceChar(_objitem.invoice.in_out_date) + "';\n";

                                strScript += "if(document.getElementsByClassName('value-11111126-549a-01ea-e507-cc7b0ab28a69')[0])\n";
                                strScript += "document.getElementsByClassName('value-11111126-549a-01ea-e507-cc7b0ab28a69')[0].innerHTML = '" + xString.replaceChar(_objitem.invoice.license_plate) + "';\n";

                                strScript += "if(document.getElementsByClassName('value-11111127-549a-01ea-e507-cc7b0ab28a69')[0])\n";
                                strScript += "document.getElementsByClassName('value-11111127-549a-01ea-e507-cc7b0ab28a69')[0].innerHTML = '" + xString.replaceChar(_objitem.invoice.invoice_internal_number) + "';\n";

                                strScript += "if(document.getElementsByClassName('value-11111128-549a-01ea-e507-cc7b0ab28a69')[0])\n";
                                strScript += "document.getElementsByClassName('value-11111128-549a-01ea-e507-cc7b0ab28a69')[0].innerHTML = '" + xString.replaceChar(_objitem.invoice.kilometer_number) + "';\n";

                                // The customer phone sits among the invoice fields, and it also
                                // goes through replaceChar.
                                strScript += "if(document.getElementsByClassName('value-11111121-549a-01ea-e507-cc7b0ab28a69')[0])\n";
                                strScript += "document.getElementsByClassName('value-11111121-549a-01ea-e507-cc7b0ab28a69')[0].innerHTML = '" + xString.replaceChar(_objitem.customer.tel) + "';\n";

                                strScript += "if(document.getElementsByClassName('value-11111129-549a-01ea-e507-cc7b0ab28a69')[0])\n";
                                strScript += "document.getElementsByClassName('value-11111129-549a-01ea-e507-cc7b0ab28a69')[0].innerHTML = '" + xString.replaceChar(_objitem.invoice.health_insurance_code) + "';\n";

                                strScript += "if(document.getElementsByClassName('value-22222221-549a-01ea-e507-cc7b0ab28a69')[0])\n";
                                // the_order is written after replaceChar into the value-22222221
                                // element.
                                strScript += "document.getElementsByClassName('value-22222221-549a-01ea-e507-cc7b0ab28a69')[0].innerHTML = '" + xString.replaceChar(_objitem.invoice.the_order) + "';\n";

                                // With order lines present, the first line's name also goes into
                                // the value-8l873098 element, and the rows of the detail table are
                                // built as script.
                                if (_objitem.order != null && _objitem.order.Count > 0)
                                {
                                    // Only the first line in request order is used here, before
                                    // any sorting.
                                    string onameInvocie = xString.replaceChar(_objitem.order[0].item_name);
                                    strScript += "if(document.getElementsByClassName('value-8l873098-576d-c322-7843-bdacf97ac100')[0])\n";
                                    strScript += "document.getElementsByClassName('value-8l873098-576d-c322-7843-bdacf97ac100')[0].innerHTML = '" + onameInvocie + "';\n";

                                    // The generated script reads the header cells of #tbDetail.
                                    // Each row walks those headers and adds one cell per header
                                    // class, so the template's header decides the column order and
                                    // which columns appear. Headers whose class matches no case
                                    // get no cell.
                                    strScript += "var tr = \"\";\n";
                                    strScript += "var tbDetail = document.getElementById(\"tbDetail\");\n";
                                    strScript += "var ths = tbDetail.getElementsByTagName(\"th\");\n";
                                    // cnt counts the rows built. It only decides whether the
                                    // append script is added.
                                    int cnt = 0;

                                    // Lines are sorted by their order field before they are
                                    // rendered. OrderBy is stable, so lines with equal values keep
                                    // their input order.
                                    List<orders> lsttempOrder = _objitem.order.OrderBy(p => p.order).ToList();

                                    // Each row's script is collected separately and joined once
                                    // after the loop.
                                    List<string> DetailRow = new List<string>();

                                    foreach (orders dt in lsttempOrder)
                                    {
                                        cnt += 1;

                                        string row = "";
                                        // Each row is wrapped in a check on ths.length, so a table
                                        // without header cells gets no rows.
                                        row += "if(ths.length>0){\n";
                                        row += "tr +=\"<tr class='detail-data font-color-data text-left'>\"\n";
                                        row += "for(var i=0;i<ths.length;i++){\n";
                                        row += "var myClass = ths[i].className;\n";
                                        row += "switch(myClass) {\n";
                                        row += "case \"columnSTT\":\n";
                                        // Numeric fields such as stt, amount, price and the tax
                                        // amounts are concatenated without replaceChar. Text
                                        // fields go through it.
                                        row += "tr +=\"<td  class='center'><span class='valueSTT'>" + dt.stt + "</span></td>\"\n";
                                        row += "break;\n";
                                        row += "case \"name-6a783984-576d-c322-7843-bdacf97ac189\":\n";
                                        row += "tr +=\"<td  class='center name-6a783984-576d-c322-7843-bdacf97ac189'><span class='valueMaQuanLy'>" + xString.replaceChar(dt.management_code) + "</span></td>\"\n";
                                        row += "break;\n";
                                        row += "case \"name-1a783984-576d-c322-7843-bdacf97ac189\":\n";
                                        row += "tr +=\"<td  class='center name-1a783984-576d-c322-7843-bdacf97ac189'><span class='valueMaHangHoa'>" + xString.replaceChar(dt.item_code) + "</span></td>\"\n";
                                        row += "break;\n";
                                        row += "case \"columnTenHangHoa\":\n";
                                        row += "tr +=\"<td style='white-space: pre-line;' class='dgt'><span class='valueTenHangHoa'>" + xString.replaceChar(dt.item_name) + "</span></td>\"\n";
                                        row += "break;\n";
                                        row += "case \"name-2a783984-576d-c322-7843-bdacf97ac189\":\n";
                                        row += "tr +=\"<td  class='name-2a783984-576d-c322-7843-bdacf97ac189'><span class='valueSolo'>" + xString.replaceChar(dt.lot) + "</span></td>\"\n";
                                        row += "break;\n";
                                        row += "case \"name-3a783984-576d-c322-7843-bdacf97ac189\":\n";
                                        row += "tr +=\"<td  class='name-3a783984-576d-c322-7843-bdacf97ac189'><span class='valueHanDung'>" + xString.replaceChar(dt.expiration_date) + "</span></td>\"\n";
                                        row += "break;\n";
                                        row += "case \"name-4a783984-576d-c322-7843-bdacf97ac189\":\n";
                                        row += "tr +=\"<td  class='name-4a783984-576d-c322-7843-bdacf97ac189'><span class='valueNuocSx'>" + xString.replaceChar(dt.country_name) + "</span></td>\"\n";
                                        row += "break;\n";
                                        row += "case \"name-5a783984-576d-c322-7843-bdacf97ac189\":\n";
                                        row += "tr +=\"<td  class='name-5a783984-576d-c322-7843-bdacf97ac189'><span class='valueDonHangHopDong'>" + xString.replaceChar(dt.contract_order) + "</span></td>\"\n";
                                        row += "break;\n";
                                        row += "case \"columnMaSo\":\n";
                                        // The columnMaSo cell is always left empty, even for real
                                        // lines.
                                        row += "tr +=\"<td  class='center columnMaSo'></td>\"\n";
                                        row += "break;\n";
                                        row += "case \"columnDonViTinh\":\n";
                                        row += "tr +=\"<td  class='center columnDonViTinh'><span class='valueDonViTinh'>" + xString.replaceChar(dt.unit_name) + "</span></td>\"\n";
                                        row += "break;\n";
                                        row += "case \"columnSoLuong\":\n";
                                        row += "tr +=\"<td  class='number-center columnSoLuong'><span class='valueSoLuong'>" + dt.amount + "</span></td>\"\n";
                                        row += "break;\n";
                                        row += "case \"columnDonGia\":\n";
                                        row += "tr +=\"<td  class='number'><span class='valueDonGia'>" + dt.price + "</span></td>\"\n";
                                        row += "break;\n";
                                        row += "case \"columnDonGiaSauCK\":\n";
                                        row += "tr +=\"<td  class='number'><span class='valueDonGiaSauCK'>" + dt.price_after_discount + "</span></td>\"\n";
                                        row += "break;\n";
                                        row += "case \"columnThueSuatGTGT\":\n";
                                        row += "tr +=\"<td  class='number-center'><span class='valueThueSuatGTGT'>" + dt.vat_percentage + "</span></td>\"\n";
                                        row += "break;\n";
                                        row += "case \"columnTienThueGTGT\":\n";
                                        row += "tr +=\"<td  class='number'><span class='valueTienThueGTGT'>" + dt.total_vat + "</span></td>\"\n";
                                        row += "break;\n";
                                        row += "case \"columnTienCK\":\n";
                                        row += "tr +=\"<td  class='number'><span class='valueTienCK'>" + dt.total_discount + "</span></td>\"\n";
                                        row += "break;\n";
                                        row += "case \"columnThanhTien\":\n";
                                        row += "tr +=\"<td  class='number'><span class='valueThanhTien'>" + dt.money + "</span></td>\"\n";
                                        row += "break;\n";
                                        row += "case \"columnThanhTienSauThue\":\n";
                                        row += "tr +=\"<td  class='number'><span class='valueThanhTienSauThue'>" + dt.money_with_vat + "</span></td>\"\n";
                                        row += "break;\n";
                                        row += "case \"columnThucXuat\":\n";
                                        row += "tr +=\"<td  class='number-center columnThucXuat'><span class='valueThucXuat'>" + dt.number_real_export + "</span></td>\"\n";
                                        row += "break;\n";
                                        row += "case \"columnThucNhap\":\n";
                                        row += "tr +=\"<td  class='number-center columnThucNhap'><span class='valueThucNhap'>" + dt.number_real_import + "</span></td>\"\n";
                                        row += "break;\n";
                                        row += "case \"columnThanhTienChuaCK\":\n";
                                        row += "tr +=\"<td  class='number columnThanhTienChuaCK'><span class='valueThanhTienChuaCK'>" + dt.amount_without_discount + "</span></td>\"\n";
                                        row += "break;\n";
                                        row += "case \"columnSoMay\":\n";
                                        row += "tr +=\"<td  class='center columnSoMay'><span class='valueSoMay'>" + xString.replaceChar(dt.engine_number) + "</span></td>\"\n";
                                        row += "break;\n";
                                        row += "case \"columnSoKhung\":\n";
                                        row += "tr +=\"<td  class='center columnSoKhung'><span class='valueSoKhung'>" + xString.replaceChar(dt.chassis_number) + "</span></td>\"\n";
                                        row += "break;\n";
                                        row += "case \"columnBienSo\":\n";
                                        row += "tr +=\"<td  class='center columnBienSo'><span class='valueBienSo'>" + xString.replaceChar(dt.license_plate) + "</span></td>\"\n";
                                        row += "break;\n";
                                        row += "case \"columnThueKhac\":\n";
                                        row += "tr +=\"<td  class='number'><span class='valueThueKhac'>" + dt.other_tax + "</span></td>\"\n";
                                        row += "break;\n";
                                        row += "case \"columnPhiKhac\":\n";
                                        row += "tr +=\"<td  class='number'><span class='valuePhiKhac'>" + dt.other_charge + "</span></td>\"\n";
                                        row += "break;\n";
                                        row += "case \"columnTenHanhTrinh\":\n";
                                        row += "tr +=\"<td  style='white-space: pre-line;' class='dgt'><span class='valueTenHanhTrinh'>" + xString.replaceChar(dt.journey_name) + "</span></td>\"\n";
                                        row += "break;\n";
                                        row += "case \"columnTinhChat\":\n";
                                        // The two type columns use
                                        // IXVILIA.LIB.Library.vString._getValueToString rather
                                        // than xString, and they skip replaceChar.
                                        row += "tr +=\"<td style='white-space: pre-line;' class='dgt'><span class='valueTinhChat'>" + IXVILIA.LIB.Library.vString._getValueToString(dt.distinctive_type) + "</span></td>\"\n";
                                        row += "break;\n";
                                        row += "case \"columnLoaiHangHoa\":\n";
                                        row += "tr +=\"<td style='white-space: pre-line;' class='dgt'><span class='valueLoaiHangHoa'>" + IXVILIA.LIB.Library.vString._getValueToString(dt.distinctive_type_name) + "</span></td>\"\n";
                                        row += "break;\n";
                                        // These close the switch, the header loop and the
                                        // ths.length check, after the closing tr has been added to
                                        // the row string.
                                        row += "}\n";
                                        row += "}\n";
                                        row += "tr +=\"</tr>\"\n";
                                        row += "}\n";

                                        DetailRow.Add(row);
                                    }

                                    // All row scripts are joined in order. Together they build one
                                    // string in the script variable tr.
                                    strScript += string.Join("", DetailRow);

                                    // The built rows are added to the table only when cnt is above
                                    // 0.
                                    if (cnt > 0)
                                    {
                                        // The rows are appended to tbody-content-detail only when
                                        // the template has no value-8l873098 element. A template
                                        // that shows a single item name therefore gets no detail
                                        // rows.
                                        strScript += "if(!document.getElementsByClassName('value-8l873098-576d-c322-7843-bdacf97ac100')[0]){\n";
                                        strScript += "var bodyContent = document.getElementsByClassName('tbody-content-detail')[0].innerHTML + tr;\n";
                                        strScript += "document.getElementsByClassName('tbody-content-detail')[0].innerHTML = bodyContent ;\n";
                                        strScript += "}\n";
                                    }
                                }
                                else
                                {
                                    // Without order lines the same script variables are declared.
                                    // Only template previews then get empty rows; for a real
                                    // invoice without lines, tr stays empty and nothing is
                                    // appended here.
                                    strScript += "var tr = \"\";\n";
                                    strScript += "var tbDetail = document.getElementById(\"tbDetail\");\n";
                                    strScript += "var ths = tbDetail.getElementsByTagName(\"th\");\n";
                                    if (IXVILIA.LIB.Library.NumberUtils._attemptConvertBool(_objTemplate.data.template.is_view_template))
                                    {
                                        // numberRow comes from number_of_row. Zero or an
                                        // unparsable value gives no rows, so cnt stays 0 and no
                                        // append is emitted.
                                        int numberRow = IXVILIA.LIB.Library.NumberUtils._attemptConvertInt(_objTemplate.data.template.number_of_row);
                                        strScript += "if(document.getElementsByClassName('template-table')[0])\n";
                                        // The template-table block is made visible only on this
                                        // preview path.
                                        strScript += "document.getElementsByClassName('template-table')[0].style.display = 'block';\n";
                                        int cnt = 0;

                                        List<string> DetailRow = new List<string>();
                                        for (int i = 0; i < numberRow; i++)
                                        {
                                            cnt += 1;

                                            string row = "";
                                            row += "if(ths.length>0){\n";
                                            row += "tr +=\"<tr class='detail-data font-color-data text-left'>\"\n";
                                            row += "for(var i=0;i<ths.length;i++){\n";
                                            row += "var myClass = ths[i].className;\n";
                                            row += "switch(myClass) {\n";
                                            row += "case \"columnSTT\":\n";
                                            // Only some preview cells carry the explicit
                                            // average_height (25px, or 18px on A5 landscape); the
                                            // rest take the row's height. The preview rows follow
                                            // the header order, just like real rows.
                                            row += "tr +=\"<td style='height:" + average_height + "' class='center'></td>\"\n";
                                            row += "break;\n";
                                            row += "case \"name-6a783984-576d-c322-7843-bdacf97ac189\":\n";
                                            row += "tr +=\"<td style='height:" + average_height + "' class='name-6a783984-576d-c322-7843-bdacf97ac189'></td>\"\n";
                                            row += "break;\n";
                                            row += "case \"name-1a783984-576d-c322-7843-bdacf97ac189\":\n";
                                            row += "tr +=\"<td style='height:" + average_height + "' class='name-1a783984-576d-c322-7843-bdacf97ac189'></td>\"\n";
                                            row += "break;\n";
                                            row += "case \"columnTenHangHoa\":\n";
                                            row += "tr +=\"<td style='height:" + average_height + "' class='dgt'></td>\"\n";
                                            row += "break;\n";
                                            row += "case \"name-2a783984-576d-c322-7843-bdacf97ac189\":\n";
                                            row += "tr +=\"<td  class='name-2a783984-576d-c322-7843-bdacf97ac189'></td>\"\n";
                                            row += "break;\n";
                                            row += "case \"name-3a783984-576d-c322-7843-bdacf97ac189\":\n";
                                            row += "tr +=\"<td  class='name-3a783984-576d-c322-7843-bdacf97ac189'></td>\"\n";
                                            row += "break;\n";
                                            row += "case \"name-4a783984-576d-c322-7843-bdacf97ac189\":\n";
                                            row += "tr +=\"<td  class='name-4a783984-576d-c322-7843-bdacf97ac189'></td>\"\n";
                                            row += "break;\n";
                                            row += "case \"name-5a783984-576d-c322-7843-bdacf97ac189\":\n";
                                            row += "tr +=\"<td  class='name-5a783984-576d-c322-7843-bdacf97ac189'></td>\"\n";
                                            row += "break;\n";
                                            row += "case \"columnDonViTinh\":\n";
                                            row += "tr +=\"<td  class='center columnDonViTinh'></td>\"\n";
                                            row += "break;\n";
                                            row += "case \"columnMaSo\":\n";
                                            row += "tr +=\"<td  class='center columnMaSo'></td>\"\n";
                                            row += "break;\n";
                                            row += "case \"columnSoLuong\":\n";
                                            row += "tr +=\"<td  class='number columnSoLuong'></td>\"\n";
                                            row += "break;\n";
                                            row += "case \"columnThucXuat\":\n";
                                            row += "tr +=\"<td  class='number-center columnThucXuat'></td>\"\n";
                                            row += "break;\n";
                                            row += "case \"columnThucNhap\":\n";
                                            row += "tr +=\"<td  class='number-center columnThucNhap'></td>\"\n";
                                            row += "break;\n";
                                            row += "case \"columnThanhTienChuaCK\":\n";
                                            row += "tr +=\"<td  class='number columnThanhTienChuaCK'></td>\"\n";
                                            row += "break;\n";
                                            row += "case \"columnDonGia\":\n";
                                            row += "tr +=\"<td  class='number'></td>\"\n";
                                            row += "break;\n";
                                            row += "case \"columnDonGiaSauCK\":\n";
                                            row += "tr +=\"<td  class='number'></td>\"\n";
                                            row += "break;\n";
                                            row += "case \"columnThueSuatGTGT\":\n";
                                            row += "tr +=\"<td  class='number'></td>\"\n";
                                            row += "break;\n";
                                            row += "case \"columnTienThueGTGT\":\n";
                                            row += "tr +=\"<td  class='number'></td>\"\n";
                                            row += "break;\n";
                                            row += "case \"columnTienCK\":\n";
                                            row += "tr +=\"<td  class='number'></td>\"\n";
                                            row += "break;\n";
                                            row += "case \"columnThanhTien\":\n";
                                            row += "tr +=\"<td  class='number'></td>\"\n";
                                            row += "break;\n";
                                            row += "case \"columnThanhTienSauThue\":\n";
                                            row += "tr +=\"<td  class='number'></td>\"\n";
                                            row += "break;\n";
                                            row += "case \"columnSoMay\":\n";
                                            row += "tr +=\"<td  class='center'></td>\"\n";
                                            row += "break;\n";
                                            row += "case \"columnSoKhung\":\n";
                                            row += "tr +=\"<td  class='center'></td>\"\n";
                                            row += "break;\n";
                                            row += "case \"columnBienSo\":\n";
                                            row += "tr +=\"<td  class='center'></td>\"\n";
                                            row += "break;\n";
                                            row += "case \"columnThueKhac\":\n";
                                            row += "tr +=\"<td  class='number'></td>\"\n";
                                            row += "break;\n";
                                            row += "case \"columnPhiKhac\":\n";
                                            row += "tr +=\"<td  class='number'></td>\"\n";
                                            row += "break;\n";
                                            row += "case \"columnTenHanhTrinh\":\n";
                                            row += "tr +=\"<td  class='number'></td>\"\n";
                                            row += "break;\n";
                                            row += "case \"columnTinhChat\":\n";
                                            row += "tr +=\"<td style='height:" + average_height + "' class='dgt'></td>\"\n";
                                            row += "break;\n";
                                            row += "case \"columnLoaiHangHoa\":\n";
                                            row += "tr +=\"<td style='height:" + average_height + "' class='dgt'></td>\"\n";
                                            row += "break;\n";
                                            row += "}\n";
                                            row += "}\n";
                                            row += "tr +=\"</tr>\"\n";
                                            row += "}\n";

                                            DetailRow.Add(row);
                                        }

                                        strScript += string.Join("", DetailRow);

                                        if (cnt > 0)
                                        {
                                            strScript += "var bodyContent = document.getElementsByClassName('tbody-content-detail')[0].innerHTML + tr;\n";
                                            strScript += "document.getElementsByClassName('tbody-content-detail')[0].innerHTML = bodyContent ;\n";
                                        }
                                    }
                                }


                                // These are the net amounts by rate: the kthue amount, the 0, 5, 8
                                // and 10 amounts, and their total. The tax and payable blocks
                                // below follow the same five-plus-total pattern.
                                strScript += "if(document.getElementsByClassName('TIEN_HH_DV_GTGT_KHONG_THUE')[0])\n";
                                strScript += "document.getElementsByClassName('TIEN_HH_DV_GTGT_KHONG_THUE')[0].innerHTML = '" + _objitem.invoice.amount_product_without_vat_kthue + "';\n";
                                strScript += "if(document.getElementsByClassName('TIEN_HH_DV_GTGT0')[0])\n";
                                strScript += "document.getElementsByClassName('TIEN_HH_DV_GTGT0')[0].innerHTML = '" + _objitem.invoice.amount_product_without_vat_0 + "';\n";
                                strScript += "if(document.getElementsByClassName('TIEN_HH_DV_GTGT5')[0])\n";
                                strScript += "document.getElementsByClassName('TIEN_HH_DV_GTGT5')[0].innerHTML = '" + _objitem.invoice.amount_product_without_vat_5 + "';\n";
                                strScript += "if(document.getElementsByClassName('TIEN_HH_DV_GTGT8')[0])\n";
                                strScript += "document.getElementsByClassName('TIEN_HH_DV_GTGT8')[0].innerHTML = '" + _objitem.invoice.amount_product_without_vat_8 + "';\n";
                                strScript += "if(document.getElementsByClassName('TIEN_HH_DV_GTGT10')[0])\n";
                                strScript += "document.getElementsByClassName('TIEN_HH_DV_GTGT10')[0].innerHTML = '" + _objitem.invoice.amount_product_without_vat_10 + "';\n";
                                strScript += "if(document.getElementsByClassName('TONG_TIEN_HH_DV_GTGT')[0])\n";
                                strScript += "document.getElementsByClassName('TONG_TIEN_HH_DV_GTGT')[0].innerHTML = '" + _objitem.invoice.total_amount_product_without_vat + "';\n";

                                // The tax amounts by rate go into the TIEN_THUE_GTGT elements; the
                                // TIEN_THUE_GTGT class takes the kthue value.
                                strScript += "if(document.getElementsByClassName('TIEN_THUE_GTGT')[0])\n";
                                strScript += "document.getElementsByClassName('TIEN_THUE_GTGT')[0].innerHTML = '" + _objitem.invoice.amount_vat_kthue + "';\n";
                                strScript += "if(document.getElementsByClassName('TIEN_THUE_GTGT0')[0])\n";
                                strScript += "document.getElementsByClassName('TIEN_THUE_GTGT0')[0].innerHTML = '" + _objitem.invoice.amount_vat_0 + "';\n";
                                strScript += "if(document.getElementsByClassName('TIEN_THUE_GTGT5')[0])\n";
                                strScript += "document.getElementsByClassName('TIEN_THUE_GTGT5')[0].innerHTML = '" + _objitem.invoice.amount_vat_5 + "';\n";
                                strScript += "if(document.getElementsByClassName('TIEN_THUE_GTGT8')[0])\n";
                                strScript += "document.getElementsByClassName('TIEN_THUE_GTGT8')[0].innerHTML = '" + _objitem.invoice.amount_vat_8 + "';\n";
                                strScript += "if(document.getElementsByClassName('TIEN_THUE_GTGT10')[0])\n";
                                strScript += "document.getElementsByClassName('TIEN_THUE_GTGT10')[0].innerHTML = '" + _objitem.invoice.amount_vat_10 + "';\n";
                                strScript += "if(document.getElementsByClassName('TONG_TIEN_THUE_GTGT')[0])\n";
                                strScript += "document.getElementsByClassName('TONG_TIEN_THUE_GTGT')[0].innerHTML = '" + _objitem.invoice.total_amount_vat + "';\n";

                                // The payable amounts by rate, and their overall total, are
                                // concatenated unchanged.
                                strScript += "if(document.getElementsByClassName('TIEN_THANH_TOAN_KHONG_THUE')[0])\n";
                                strScript += "document.getElementsByClassName('TIEN_THANH_TOAN_KHONG_THUE')[0].innerHTML = '" + _objitem.invoice.total_amount_with_vat_kthue + "';\n";
                                strScript += "if(document.getElementsByClassName('TIEN_THANH_TOAN_GTGT0')[0])\n";
                                strScript += "document.getElementsByClassName('TIEN_THANH_TOAN_GTGT0')[0].innerHTML = '" + _objitem.invoice.total_amount_with_vat_0 + "';\n";
                                strScript += "if(document.getElementsByClassName('TIEN_THANH_TOAN_GTGT5')[0])\n";
                                strScript += "document.getElementsByClassName('TIEN_THANH_TOAN_GTGT5')[0].innerHTML = '" + _objitem.invoice.total_amount_with_vat_5 + "';\n";
                                strScript += "if(document.getElementsByClassName('TIEN_THANH_TOAN_GTGT8')[0])\n";
                                strScript += "document.getElementsByClassName('TIEN_THANH_TOAN_GTGT8')[0].innerHTML = '" + _objitem.invoice.total_amount_with_vat_8 + "';\n";
                                strScript += "if(document.getElementsByClassName('TIEN_THANH_TOAN_GTGT10')[0])\n";
                                strScript += "document.getElementsByClassName('TIEN_THANH_TOAN_GTGT10')[0].innerHTML = '" + _objitem.invoice.total_amount_with_vat_10 + "';\n";
                                strScript += "if(document.getElementsByClassName('TONG_TIEN_THANH_TOAN')[0])\n";
                                strScript += "document.getElementsByClassName('TONG_TIEN_THANH_TOAN')[0].innerHTML = '" + _objitem.invoice.total_amount_with_vat + "';\n";

                                // The total net amount is written here a second time, into a
                                // differently named element.
                                strScript += "if(document.getElementsByClassName('total-amount-product-without-vat')[0])\n";
                                strScript += "document.getElementsByClassName('total-amount-product-without-vat')[0].innerHTML = '" + _objitem.invoice.total_amount_product_without_vat + "';\n";
                                // The vat-percentage block opens a brace, and the line after the
                                // if/else closes it. The block may hold zero or one statement, so
                                // it needs the braces to stay well formed.
                                strScript += "if(document.getElementsByClassName('vat-percentage')[0]){\n";

                                // Marker values '-', '/', 'x', 'KKKNT', 'KHAC' and 'KCT' are
                                // written exactly as they are, with no percent sign.
                                if (_objitem.invoice.vat_percentage == "-" || _objitem.invoice.vat_percentage == "/" ||
                                       _objitem.invoice.vat_percentage == "x" || _objitem.invoice.vat_percentage == "KKKNT"
                                       || _objitem.invoice.vat_percentage == "KHAC" || _objitem.invoice.vat_percentage == "KCT")
                                    strScript += "document.getElementsByClassName('vat-percentage')[0].innerHTML = '" + _objitem.invoice.vat_percentage + "';\n";
                                else
                                {
                                    // Numeric rates get a percent sign only on real invoices. '5%
                                    // x 70' and '10% x 70' get '%' directly, giving '5% x 70%'.
                                    // Any other value gets ' %', so '10' shows as '10 %'. Previews
                                    // with a numeric rate write nothing inside the block.
                                    if (!IXVILIA.LIB.Library.NumberUtils._attemptConvertBool(_objTemplate.data.template.is_view_template))
                                    {
                                        if (_objitem.invoice.vat_percentage == "5% x 70" || _objitem.invoice.vat_percentage == "10% x 70")
                                            strScript += "document.getElementsByClassName('vat-percentage')[0].innerHTML = '" + _objitem.invoice.vat_percentage + "%';\n";
                                        else
                                            strScript += "document.getElementsByClassName('vat-percentage')[0].innerHTML = '" + _objitem.invoice.vat_percentage + " %';\n";
                                    }
                                }
                                strScript += "}\n";

                                // The tax total, ticket and service amounts, discount, fees and
                                // other charges are concatenated unchanged.
                                strScript += "if(document.getElementsByClassName('total-amount-vat')[0])\n";
                                strScript += "document.getElementsByClassName('total-amount-vat')[0].innerHTML = '" + _objitem.invoice.total_amount_vat + "';\n";

                                strScript += "if(document.getElementsByClassName('total-orther')[0])\n";
                                strScript += "document.getElementsByClassName('total-orther')[0].innerHTML = '" + _objitem.invoice.total_other + "';\n";

                                strScript += "if(document.getElementsByClassName('total-money-ticket-return')[0])\n";
                                strScript += "document.getElementsByClassName('total-money-ticket-return')[0].innerHTML = '" + _objitem.invoice.money_ticket_return + "';\n";

                                strScript += "if(document.getElementsByClassName('total-amount-ticket-without-vat')[0])\n";
                                strScript += "document.getElementsByClassName('total-amount-ticket-without-vat')[0].innerHTML = '" + _objitem.invoice.total_ticket_with_vat + "';\n";

                                strScript += "if(document.getElementsByClassName('money-service-ticket')[0])\n";
                                strScript += "document.getElementsByClassName('money-service-ticket')[0].innerHTML = '" + _objitem.invoice.money_service_ticket + "';\n";

                                strScript += "if(document.getElementsByClassName('money-service')[0])\n";
                                strScript += "document.getElementsByClassName('money-service')[0].innerHTML = '" + _objitem.invoice.money_service + "';\n";

                                strScript += "if(document.getElementsByClassName('vat-percentage-service-ticket')[0])\n";
                                strScript += "document.getElementsByClassName('vat-percentage-service-ticket')[0].innerHTML = '" + _objitem.invoice.vat_service_ticket + "';\n";

                                strScript += "if(document.getElementsByClassName('total-amount-vat-service-ticket')[0])\n";
                                strScript += "document.getElementsByClassName('total-amount-vat-service-ticket')[0].innerHTML = '" + _objitem.invoice.total_vat_service_ticket + "';\n";

                                strScript += "if(document.getElementsByClassName('total-amount-service-ticket-without-vat')[0])\n";
                                strScript += "document.getElementsByClassName('total-amount-service-ticket-without-vat')[0].innerHTML = '" + _objitem.invoice.total_service_ticket_with_vat + "';\n";

                                strScript += "if(document.getElementsByClassName('invoice-discount')[0])\n";
                                strScript += "document.getElementsByClassName('invoice-discount')[0].innerHTML = '" + _objitem.invoice.discount + "';\n";


                                strScript += "if(document.getElementsByClassName('total-amount-discount')[0])\n";
                                strScript += "document.getElementsByClassName('total-amount-discount')[0].innerHTML = '" + _objitem.invoice.total_amount_discount + "';\n";

                                strScript += "if(document.getElementsByClassName('registry-fee')[0])\n";
                                strScript += "document.getElementsByClassName('registry-fee')[0].innerHTML = '" + _objitem.invoice.registry_fee + "';\n";

                                strScript += "if(document.getElementsByClassName('other-fee')[0])\n";
                                strScript += "document.getElementsByClassName('other-fee')[0].innerHTML = '" + _objitem.invoice.other_fee + "';\n";

                                strScript += "if(document.getElementsByClassName('other-tax')[0])\n";
                                strScript += "document.getElementsByClassName('other-tax')[0].innerHTML = '" + _objitem.invoice.other_tax + "';\n";

                                strScript += "if(document.getElementsByClassName('other-charge')[0])\n";
                                strScript += "document.getElementsByClassName('other-charge')[0].innerHTML = '" + _objitem.invoice.other_charge + "';\n";

                                strScript += "if(document.getElementsByClassName('total-ticket')[0])\n";
                                strScript += "document.getElementsByClassName('total-ticket')[0].innerHTML = '" + _objitem.invoice.total_ticket + "';\n";


                                // The total payment is written as a number and in words.
                                strScript += "if(document.getElementsByClassName('total-payment')[0])\n";
                                strScript += "document.getElementsByClassName('total-payment')[0].innerHTML = '" + _objitem.invoice.total_payment + "';\n";

                                strScript += "if(document.getElementsByClassName('total-payment-word')[0])\n";
                                // The words go into two elements; only the first gets a leading
                                // non-breaking space.
                                strScript += "document.getElementsByClassName('total-payment-word')[0].innerHTML = '&nbsp' + '" + _objitem.invoice.total_payment_word + "';\n";

                                strScript += "if(document.getElementsByClassName('value-1h883984-576d-c322-7843-bdacf97ac189')[0])\n";
                                strScript += "document.getElementsByClassName('value-1h883984-576d-c322-7843-bdacf97ac189')[0].innerHTML = '" + _objitem.invoice.total_payment_word + "';\n";


                                // Only a non-empty qr_code produces an image.
                                if (xString._getValueToString(_objitem.invoice.qr_code) != "")
                                {
                                    // The result of _base64QrCode is placed into a data URL as
                                    // base64 PNG and set as the background image of the qrcode
                                    // element.
                                    string strQrcode = _base64QrCode(xString._getValueToString(_objitem.invoice.qr_code));
                                    strScript += "if(document.getElementsByClassName('qrcode')[0])\n";
                                    strScript += "document.getElementsByClassName('qrcode')[0].style.backgroundImage = \"url('data:image/png;base64," + strQrcode + "')\";\n";
                                }

                                // This is the state of the measuring loop. heightEnd records the
                                // last page's content height the first time the content spills
                                // past page one, and heightPage marks that it has been recorded.
                                // Once isSuccess is set, the next pass renders into doc and leaves
                                // the loop.
                                int heightPage = 0;
                                int indexPagePre = 0;
                                float heightEnd = 0;
                                bool isSuccess = false;
                                // Each pass renders the current script, then adds blank rows sized
                                // to the space left on the last page. strScript keeps growing, so
                                // rows from earlier passes stay and each pass measures the padded
                                // result.
                                while (true)
                                {
                                    // The closing tags are added to a copy each pass, leaving
                                    // strScript open so later passes can append to it.
                                    string strScriptNew = strScript + "</script>\n";
                                    htmlstr = html + strScriptNew + "</html>";
                                    // indexPage is an instance field. It is reset before each
                                    // render.
                                    indexPage = 0;
                                    // addResult carries the bounds of where the rendered content
                                    // ended. That is all the measuring logic reads.
                                    AddElementResult addResult = null;
                                    float fremainHeight = 0;

                                    // Template previews skip measuring entirely and render
                                    // straight into doc on the first pass.
                                    if (IXVILIA.LIB.Library.NumberUtils._attemptConvertBool(_objTemplate.data.template.is_view_template)) isSuccess = true;

                                    if (!isSuccess)
                                    {
                                        // This is a measuring render. doc1 is a scratch document
                                        // dropped after the pass, so trial pages never reach the
                                        // output.
                                        Document doc1 = new Document();
                                        PdfPage page1 = null;
                                        HtmlToPdfElement htmlToPdfElement1 = new HtmlToPdfElement(htmlstr, "");
                                        // The page is created for the same paper choice as the
                                        // final render. A4 and A5 landscape use zero margins;
                                        // other values use the AddNewPage defaults.
                                        switch (xString._getValueToString(_objTemplate.data.template.paper_size))
                                        {
                                            case "A4_DOC":
                                                page1 = doc1.Pages.AddNewPage();
                                                break;
                                            case "A4_NGANG":
                                                page1 = doc1.Pages.AddNewPage(PdfPageSize.A4, new Margins(0, 0, 0, 0), PdfPageOrientation.Landscape);
                                                break;
                                            case "A5_NGANG":
                                                page1 = doc1.Pages.AddNewPage(PdfPageSize.A5, new Margins(0, 0, 0, 0),
                                            PdfPageOrientation.Landscape);
                                                break;
                                            default:
                                                page1 = doc1.Pages.AddNewPage();
                                                break;
                                        }
                                        // Viewer width, bottom spacing, zero conversion delay and
                                        // clipping all match the final render, so the measured
                                        // bounds reflect the final layout.
                                        htmlToPdfElement1.HtmlViewerWidth = 794;
                                        htmlToPdfElement1.BottomSpacing = _objTypeForms.bottomSpacing;
                                        htmlToPdfElement1.ConversionDelay = 0;
                                        htmlToPdfElement1.ClipHtmlView = true;
                                        // AddElement lays the HTML out from this page and adds
                                        // pages as needed. The returned bounds describe the last
                                        // page used.
                                        addResult = page1.AddElement(htmlToPdfElement1);
                                        // After the measuring render, indexPage holds the scratch
                                        // document's page count.
                                        indexPage = doc1.Pages.Count;
                                    }
                                    else
                                    {
                                        // This is the final render into doc, with the before- and
                                        // after-page handlers attached. The fields set in this
                                        // pass are already in place when those handlers run.
                                        PdfPage page = null;
                                        HtmlToPdfElement htmlToPdfElement = new HtmlToPdfElement(htmlstr, "");
                                        switch (xString._getValueToString(_objTemplate.data.template.paper_size))
                                        {
                                            case "A4_DOC":
                                                page = doc.Pages.AddNewPage();
                                                break;
                                            case "A4_NGANG":
                                                page = doc.Pages.AddNewPage(PdfPageSize.A4, new Margins(0, 0, 0, 0), PdfPageOrientation.Landscape);
                                                break;
                                            case "A5_NGANG":
                                                page = doc.Pages.AddNewPage(PdfPageSize.A5, new Margins(0, 0, 0, 0),
                                            PdfPageOrientation.Landscape);
                                                break;
                                            default:
                                                page = doc.Pages.AddNewPage();
                                                break;
                                        }
                                        indexPage = 0;
                                        // Handlers are attached only on this element, so measuring
                                        // renders never trigger them. indexPage was reset to 0
                                        // just before.
                                        htmlToPdfElement.BeforeRenderPdfPageEvent += new BeforeRenderPdfPageDelegate(htmlToPdfConverter_BeforeRenderPdfPageEvent);
                                        htmlToPdfElement.HtmlViewerWidth = 794;
                                        htmlToPdfElement.AfterRenderPdfPageEvent += new AfterRenderPdfPageDelegate(htmlToPdfConverter_AfterRenderPdfPageEvent);
                                        htmlToPdfElement.BottomSpacing = _objTypeForms.bottomSpacing;
                                        htmlToPdfElement.ConversionDelay = 0;
                                        htmlToPdfElement.ClipHtmlView = true;
                                        // The pages for this invoice are appended to doc after the
                                        // pages of earlier invoices.
                                        addResult = page.AddElement(htmlToPdfElement);
                                    }
                                    // The loop is left only after a render into doc; every earlier
                                    // pass was measurement.
                                    if (isSuccess)
                                    {
                                        break;
                                    }

                                    // This is the space left on the last page, in points:
                                    // page_height minus where the content ended. With the A4 value
                                    // 775 and a bottom at 500, 275 remain.
                                    fremainHeight = page_height - addResult.EndPageBounds.Bottom;

                                    // EndPageIndex above 0 means the content ran past the first
                                    // page.
                                    if (addResult.EndPageIndex > 0)
                                    {
                                        if (heightPage == 0)
                                        {
                                            // The first time the content spills, the last page's
                                            // content height is stored as the baseline.
                                            heightEnd = addResult.EndPageBounds.Height;
                                            heightPage++;
                                        }
                                        else
                                        {
                                            // On later passes, once padding makes the last page's
                                            // height exceed that baseline, the loop is ended after
                                            // one more render.
                                            if (heightEnd < addResult.EndPageBounds.Height)
                                                isSuccess = true;
                                        }
                                    }

                                    // Points become pixels by multiplying by 96/72, so the 275
                                    // points above give about 366.7 pixels.
                                    float fremainHeightCompare = fremainHeight * 96 / 72;

                                    // Dividing by the row height gives the filler row count: 366.7
                                    // / 25 is about 14.7, which _attemptConvertInt turns into a
                                    // whole number. A negative remainder gives a negative count,
                                    // and the loop below adds no rows.
                                    int row = IXVILIA.LIB.Library.NumberUtils._attemptConvertInt(fremainHeightCompare / invoice_height);
                                    indexPagePre = indexPage;

                                    // No room for a row, or content that fits on page one, ends
                                    // the loop. The rows computed in this pass are still appended,
                                    // and the next pass renders into doc.
                                    if (row == 0 || addResult.EndPageIndex == 0) isSuccess = true;

                                    // When the last page ends less than 50 points from its top, or
                                    // holds less than 50 points of content, the stored baseline is
                                    // cleared and exactly one row is added. The baseline is then
                                    // taken again at the next spill.
                                    if (addResult.EndPageBounds.Bottom < 50 || addResult.EndPageBounds.Height < 50)
                                    {
                                        heightPage = 0;
                                        row = 1;
                                    }

                                    // Each pass declares its own row variable in the script. var
                                    // allows the redeclaration, and each pass's rows are appended
                                    // after the earlier ones.
                                    strScript += "var row = \"\";\n";

                                    List<string> DetailRow = new List<string>();

                                    // A zero or negative count skips this loop, leaving only the
                                    // declaration and an append of an empty string.
                                    for (int i = 0; i < row; i++)
                                    {
                                        string row1 = "";
                                        // Each filler cell is added only if its column class
                                        // exists somewhere in the document, so filler rows carry
                                        // cells just for the columns the template has. The cells
                                        // are added in the fixed order written here.
                                        row1 += "row +=\"<tr class='detail-data font-color-data text-left'>\"\n";
                                        row1 += "if(document.getElementsByClassName('columnSTT')[0])\n";
                                        row1 += "row +=\"<td style='height:" + average_height + "' class='center'></td>\"\n";
                                        row1 += "if(document.getElementsByClassName('name-6a783984-576d-c322-7843-bdacf97ac189')[0])\n";
                                        row1 += "row +=\"<td  class='name-6a783984-576d-c322-7843-bdacf97ac189'></td>\"\n";
                                        row1 += "if(document.getElementsByClassName('name-5a783984-576d-c322-7843-bdacf97ac189')[0])\n";
                                        row1 += "row +=\"<td  class='name-5a783984-576d-c322-7843-bdacf97ac189'></td>\"\n";
                                        row1 += "if(document.getElementsByClassName('name-1a783984-576d-c322-7843-bdacf97ac189')[0])\n";
                                        row1 += "row +=\"<td  class='center name-1a783984-576d-c322-7843-bdacf97ac189'></td>\"\n";
                                        row1 += "if(document.getElementsByClassName('columnTenHangHoa')[0])\n";
                                        row1 += "row +=\"<td style='height:" + average_height + "' class='dgt'></td>\"\n";
                                        row1 += "if(document.getElementsByClassName('name-2a783984-576d-c322-7843-bdacf97ac189')[0])\n";
                                        row1 += "row +=\"<td  class='name-2a783984-576d-c322-7843-bdacf97ac189'></td>\"\n";
                                        row1 += "if(document.getElementsByClassName('name-3a783984-576d-c322-7843-bdacf97ac189')[0])\n";
                                        row1 += "row +=\"<td  class='name-3a783984-576d-c322-7843-bdacf97ac189'></td>\"\n";
                                        row1 += "if(document.getElementsByClassName('name-4a783984-576d-c322-7843-bdacf97ac189')[0])\n";
                                        row1 += "row +=\"<td  class='name-4a783984-576d-c322-7843-bdacf97ac189'></td>\"\n";
                                        row1 += "if(document.getElementsByClassName('columnMaSo')[0])\n";
                                        row1 += "row +=\"<td  class='center columnMaSo'></td>\"\n";
                                        row1 += "if(document.getElementsByClassName('columnDonViTinh')[0])\n";
                                        row1 += "row +=\"<td  class='center columnDonViTinh'></td>\"\n";
                                        row1 += "if(document.getElementsByClassName('columnSoLuong')[0])\n";
                                        row1 += "row +=\"<td  class='number-center columnSoLuong'></td>\"\n";
                                        row1 += "if(document.getElementsByClassName('columnDonGia')[0])\n";
                                        row1 += "row +=\"<td  class='number'></td>\"\n";
                                        row1 += "if(document.getElementsByClassName('columnDonGiaSauCK')[0])\n";
                                        row1 += "row +=\"<td  class='number'></td>\"\n";
                                        row1 += "if(document.getElementsByClassName('columnThueSuatGTGT')[0])\n";
                                        row1 += "row +=\"<td  class='number-center'></td>\"\n";
                                        row1 += "if(document.getElementsByClassName('columnTienThueGTGT')[0])\n";
                                        row1 += "row +=\"<td  class='number'></td>\"\n";
                                        row1 += "if(document.getElementsByClassName('columnTienCK')[0])\n";
                                        row1 += "row +=\"<td  class='number columnTienCK'></td>\"\n";
                                        row1 += "if(document.getElementsByClassName('columnThanhTien')[0])\n";
                                        row1 += "row +=\"<td  class='number'></td>\"\n";
                                        row1 += "if(document.getElementsByClassName('columnThanhTienSauThue')[0])\n";
                                        row1 += "row +=\"<td  class='number'></td>\"\n";
                                        row1 += "if(document.getElementsByClassName('columnThucXuat')[0])\n";
                                        row1 += "row +=\"<td  class='number-center columnThucXuat'></td>\"\n";
                                        row1 += "if(document.getElementsByClassName('columnThanhTienChuaCK')[0])\n";
                                        row1 += "row +=\"<td  class='number columnThanhTienChuaCK'></td>\"\n";
                                        row1 += "if(document.getElementsByClassName('columnThucNhap')[0])\n";
                                        row1 += "row +=\"<td  class='number-center columnThucNhap'></td>\"\n";
                                        row1 += "if(document.getElementsByClassName('columnSoMay')[0])\n";
                                        row1 += "row +=\"<td  class='center columnSoMay'></td>\"\n";
                                        row1 += "if(document.getElementsByClassName('columnSoKhung')[0])\n";
                                        row1 += "row +=\"<td  class='center columnSoKhung'></td>\"\n";
                                        row1 += "if(document.getElementsByClassName('columnBienSo')[0])\n";
                                        row1 += "row +=\"<td  class='center columnBienSo'></td>\"\n";
                                        row1 += "if(document.getElementsByClassName('columnThueKhac')[0])\n";
                                        row1 += "row +=\"<td  class='number-center columnThueKhac'></td>\"\n";
                                        row1 += "if(document.getElementsByClassName('columnPhiKhac')[0])\n";
                                        row1 += "row +=\"<td  class='number-center columnPhiKhac'></td>\"\n";
                                        row1 += "if(document.getElementsByClassName('columnTenHanhTrinh')[0])\n";
                                        row1 += "row +=\"<td  class='number-center columnTenHanhTrinh'></td>\"\n";
                                        row1 += "if(document.getElementsByClassName('columnTinhChat')[0])\n";
                                        row1 += "row +=\"<td style='height:" + average_height + "' class='dgt'></td>\"\n";
                                        row1 += "if(document.getElementsByClassName('columnLoaiHangHoa')[0])\n";
                                        row1 += "row +=\"<td style='height:" + average_height + "' class='dgt'></td>\"\n";
                                        // Each filler row is closed before the next one starts,
                                        // all inside the single row string.
                                        row1 += "row +=\"</tr>\"\n";

                                        DetailRow.Add(row1);
                                    }

                                    // The filler scripts of this pass are joined onto strScript,
                                    // so every later render includes them.
                                    strScript += string.Join("", DetailRow);
                                    // The filler rows are appended after whatever the table body
                                    // already holds, including any detail or preview rows.
                                    strScript += "var bodyContent = document.getElementsByClassName('tbody-content-detail')[0].innerHTML + row;\n";
                                    strScript += "document.getElementsByClassName('tbody-content-detail')[0].innerHTML = bodyContent ;\n";
                                }
                            }

                            //Chuyển đổi file
                            string dataReturn = "";
                            string base64File = "";
                            HtmlToPdfConverter pdfconvert = new HtmlToPdfConverter();
                            HtmlToImageConverter imageconvert = new HtmlToImageConverter();
                            // The output format comes from extension_file, compared in upper case.
                            // HTML returns the base64 of htmlstr, which holds only the last
                            // invoice's markup. XML and any other value return success with an
                            // empty message.
                            switch (xString._getValueToString(_objTemplate.data.template.extension_file).ToUpper())
                            {
                                case "PDF":
                                    try
                                    {
                                        // The license key is set on the document just before Save,
                                        // which returns the whole multi-invoice PDF as bytes.
                                        doc.LicenseKey = "EVOPDF_LICENSE_KEY_PLACEHOLDER";
                                        dataReturn = Convert.ToBase64String(doc.Save());
                                    }
                                    finally
                                    {
                                    }
                                    break;
                                // PNG and JPG share one path: save the PDF, convert it to a
                                // multi-page TIFF, stack its pages into one bitmap and encode that
                                // bitmap.
                                case "PNG":
                                case "JPG":
                                    try
                                    {
                                        doc.LicenseKey = "EVOPDF_LICENSE_KEY_PLACEHOLDER";

                                        //Save the PDF
                                        byte[] pdfBytes = doc.Save();

                                        //Instantiate a PDF to Image converter object
                                        PdfToImageConverter pdfConverter = new PdfToImageConverter();
                                        pdfConverter.LicenseKey = "EVOPDF_LICENSE_KEY_PLACEHOLDER";
                                        // The converter produces one TIFF frame per PDF page, and
                                        // the frames are read back with System.Drawing.
                                        byte[] tiffData = pdfConverter.ConvertPdfToTiff(pdfBytes);

                                        // The stream backs the TIFF image and must stay open while
                                        // the frames are read from it.
                                        MemoryStream pdfStream = new MemoryStream(tiffData);
                                        Image tiffImage = Image.FromStream(pdfStream);
                                        // Every page of the TIFF, one below the other, in one image.
                                        int frameCount = tiffImage.GetFrameCount(System.Drawing.Imaging.FrameDimension.Page);
                                        // The combined bitmap uses the first frame's width and
                                        // height for every page. For example, three frames of 1000
                                        // by 1400 make a bitmap of 1000 by 4200.
                                        Image framesImage = new Bitmap(tiffImage.Width, tiffImage.Height * frameCount);
                                        // The Graphics object is disposed when the loop ends,
                                        // before the bitmap is encoded.
                                        using (Graphics framesGraphics = Graphics.FromImage(framesImage))
                                            for (int frame = 0; frame < frameCount; frame++)
                                            {
                                                tiffImage.SelectActiveFrame(System.Drawing.Imaging.FrameDimension.Page, frame);
                                                // Frame n is drawn at y = height × n, so the pages
                                                // stack from top to bottom in page order.
                                                framesGraphics.DrawImage(tiffImage, 0, tiffImage.Height * frame, tiffImage.Width, tiffImage.Height);
                                            }
                                        // The TIFF is disposed once its frames are copied. The
                                        // variable then refers to the stacked bitmap, which is
                                        // disposed after it is saved.
                                        tiffImage.Dispose();
                                        tiffImage = framesImage;

                                        MemoryStream memoryStream = new MemoryStream();

                                        // PNG is encoded losslessly with ImageFormat.Png; JPG uses
                                        // ImageFormat.Jpeg.
                                        if (xString._getValueToString(_objTemplate.data.template.extension_file).ToUpper() == "PNG")
                                        {
                                            tiffImage.Save(memoryStream, System.Drawing.Imaging.ImageFormat.Png);
                                        }
                                        else
                                            tiffImage.Save(memoryStream, System.Drawing.Imaging.ImageFormat.Jpeg);
                                        tiffImage.Dispose();
                                        // ToArray copies the whole buffer whatever Position is.
                                        // The reset does not change the bytes returned.
                                        memoryStream.Position = 0;
                                        byte[] bytes = memoryStream.ToArray();
                                        // The image is returned as base64 text in the message
                                        // field, just like the PDF.
                                        base64File = Convert.ToBase64String(bytes);
                                        dataReturn = base64File;
                                    }
                                    finally
                                    {
                                        pdfconvert.BeforeRenderPdfPageEvent -= htmlToPdfConverter_BeforeRenderPdfPageEvent;
                                    }
                                    break;
                                // HTML output is the complete page with its script,
                                // base64-encoded, not a rendering of it.
                                case "HTML":
                                    dataReturn = IXVILIA.LIB.Library.Security._base64Encode(htmlstr);
                                    break;
                                // XML leaves dataReturn empty, so the status is success with an
                                // empty message.
                                case "XML":
                                    break;
                                default:
                                    break;
                            }

                            // Success carries the base64 payload in message for every format
                            // handled above.
                            stringJson = JsonConvert.SerializeObject(new { status = "success", message = dataReturn });
                        }
                    }
                    else
                    {
                        // A validation failure returns the text from _validData unchanged as the
                        // message.
                        stringJson = JsonConvert.SerializeObject(new { status = "error", message = mess });
                    }
                }
            }
            catch (Exception ex)
            {
                // Anything thrown after parsing, from template decoding through rendering and
                // saving, becomes an error status with the full exception text.
                stringJson = JsonConvert.SerializeObject(new { status = "error", message = ex.ToString() });
            }
            // The result is either empty (no items) or a serialized status object.
            return stringJson;
        }
    }
}
