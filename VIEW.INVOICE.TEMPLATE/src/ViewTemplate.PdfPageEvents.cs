/*
 * Decorates each page of an invoice PDF as EvoPdf renders it, and builds script that pads the
 * detail table with empty rows. Before a page renders, it draws a full-page background image, a
 * positioned image watermark and a text watermark. After a page renders, it adds the footer with
 * the lookup-code link script and a status stamp image, and from the second page on it writes the
 * page counters. The after-render handlers share the indexPage, totalPage and _footer fields. The
 * row-padding handler measures free space on the last two pages and adds the script from
 * GenerateRowEmpty to _objTypeForms.
 */
using System;
using System.Linq;
using System.Text;
using System.Drawing;
using System.IO;
using System.Web;
using System.Web.UI;
using EvoPdf;
using VIEW.INVOICE.TEMPLATE.Models.Input;
using VIEW.INVOICE.TEMPLATE.Library;

namespace VIEW.INVOICE.TEMPLATE
{
    public partial class ViewTemplate
    {
        private void htmlToPdfConverter_BeforeRenderPdfPageEvent(BeforeRenderPdfPageParams eventParams)
        {
            PdfPage page = eventParams.Page;
            float pageWidth = page.ClientRectangle.Width;
            float pageHeight = page.ClientRectangle.Height;

            // Each watermark source is a Base64 string and is skipped when xString.replaceChar
            // leaves it empty; the default image is stretched over the whole client area, keeping
            // its aspect ratio and allowed to grow past its natural size.
            if(xString.replaceChar(watermark_image_default) != "")
            {
                byte[] bytes = System.Convert.FromBase64String(watermark_image_default);
                MemoryStream stream = new MemoryStream(bytes, 0, bytes.Length);
                Image img = Image.FromStream(stream, true);
                if(img != null)
                {
                    ImageElement imgElement = new ImageElement(0, 0, pageWidth, pageHeight, img);
                    imgElement.KeepAspectRatio = true;
                    imgElement.EnlargeEnabled = true;
                    page.AddElement(imgElement);
                }
            }

            // The second image uses the configured left, top, width and height as given, so
            // KeepAspectRatio is off and it may be distorted to fit that box.
            if (xString.replaceChar(watermark_image) != "")
            {
                byte[] bytes = System.Convert.FromBase64String(watermark_image);
                MemoryStream stream = new MemoryStream(bytes, 0, bytes.Length);
                Image img = Image.FromStream(stream, true);
                if (img != null)
                {
                    ImageElement imgElement = new ImageElement(watermark_image_left, watermark_image_top, watermark_image_width, watermark_image_height, img);
                    imgElement.KeepAspectRatio = false;
                    imgElement.Opacity = watermark_text_transparency;
                    page.AddElement(imgElement);
                }
            }

            PdfDocument doc = page.Document;

            if (xString.replaceChar(watermark_text) != "")
            {
                // The font is created in points and embedded through AddFont, so width and height
                // below are measured in the same units as the page rectangle.
                System.Drawing.Font ft = new System.Drawing.Font("Verdana", watermark_text_size, FontStyle.Bold | FontStyle.Italic, GraphicsUnit.Point);
                PdfFont pdfFont = doc.AddFont(ft, true);

                float width = pdfFont.GetTextWidth(watermark_text);
                SizeF ss = pdfFont.GetTextSize(watermark_text);
                float height = ss.Height;

                float centerX = 0;
                float centerY = 0;

                TextElement txtElement = null;

                // The direction text picks the placement; an empty or unknown value falls to the
                // default branch, which behaves like Horizontal.
                switch (xString.replaceChar(watermark_text_direction))
                {
                    case "ForwardDiagonal":
                        // The text is centred along the page diagonal and then rotated by
                        // atan(height/width) in degrees; for a 595 by 842 page the diagonal is
                        // about 1031, so 300-point text starts at about x 365.5 and turns about
                        // 54.8 degrees.
                        float diagonal = (float)Math.Sqrt(pageWidth * pageWidth + pageHeight * pageHeight);
                        centerX = (diagonal - width) / 2;
                        txtElement = new TextElement(centerX, 0, watermark_text, pdfFont);
                        txtElement.ForeColor = System.Drawing.ColorTranslator.FromHtml(watermark_text_color);
                        txtElement.Rotate((float)(Math.Atan(pageHeight / pageWidth) * (180.0F / System.Math.PI)));
                        txtElement.Opacity = watermark_text_transparency;
                        page.AddElement(txtElement);
                        break;
                    case "Vertical":
                        // The element is moved to the centre and turned -90 degrees; with a page
                        // height of 842 and text width 300, y is 571, so the 300-point run sits
                        // evenly around the middle of the page.
                        centerX = (pageWidth - ss.Height) / 2;
                        centerY = (pageHeight + width) / 2;
                        txtElement = new TextElement(0, 0, watermark_text, pdfFont);
                        txtElement.ForeColor = System.Drawing.ColorTranslator.FromHtml(watermark_text_color);
                        txtElement.Translate(centerX, centerY);
                        txtElement.Rotate(-90);
                        txtElement.Opacity = watermark_text_transparency;
                        page.AddElement(txtElement);
                        break;
                    case "Horizontal":
                        centerX = (pageWidth - width) / 2;
                        centerY = (pageHeight - ss.Height) / 2;
                        txtElement = new TextElement(centerX, centerY, watermark_text, pdfFont);
                        txtElement.ForeColor = System.Drawing.ColorTranslator.FromHtml(watermark_text_color);
                        // Multiplying by 0 makes the angle always zero, so the text stays level at
                        // the centred position.
                        txtElement.Rotate((float)(Math.Atan(pageHeight / pageWidth) * 0.0F));
                        txtElement.Opacity = watermark_text_transparency;
                        page.AddElement(txtElement);
                        break;
                    case "BackwardDiagonal":
                        // Mirrors the Vertical case for a +90 degree turn: the start point sits
                        // half the text width above the centre and the x offset adds the text
                        // height instead of subtracting it.
                        centerX = (pageWidth + height) / 2;
                        centerY = (pageHeight - width) / 2;
                        txtElement = new TextElement(0, 0, watermark_text, pdfFont);
                        txtElement.ForeColor = System.Drawing.ColorTranslator.FromHtml(watermark_text_color);
                        txtElement.Translate(centerX, centerY);
                        txtElement.Rotate(90);
                        txtElement.Opacity = watermark_text_transparency;
                        page.AddElement(txtElement);
                        break;
                    default:
                        centerX = (pageWidth - width) / 2;
                        centerY = (pageHeight - ss.Height) / 2;
                        txtElement = new TextElement(centerX, centerY, watermark_text, pdfFont);
                        txtElement.ForeColor = System.Drawing.ColorTranslator.FromHtml(watermark_text_color);
                        txtElement.Rotate((float)(Math.Atan(pageHeight / pageWidth) * 0.0F));
                        txtElement.Opacity = watermark_text_transparency;
                        page.AddElement(txtElement);
                        break;
                }
            }
        }

        private void htmlToPdfConverter_AfterRenderPdfPageEvent(AfterRenderPdfPageParams eventParams)
        {
            PdfPage page = eventParams.Page;
            float pageWidth = page.ClientRectangle.Width;
            float pageHeight = page.ClientRectangle.Height;
            // The footer area gets the same height as the bottom spacing that the row-padding
            // handler subtracts from the usable page height.
            page.AddFooterTemplate(_objTypeForms.bottomSpacing);
            totalPage = eventParams.PageCount;
            // indexPage counts handled pages across calls, so the counters below depend on this
            // event firing once per page in order.
            indexPage = indexPage + 1;

            // With isNoHead set, the footer is drawn only on the last page; otherwise it is drawn
            // on every page.
            if ((isNoHead == true && indexPage == eventParams.PageCount) || isNoHead == false)
            {
                string scriptTraCuu = "";
                if (xString.replaceChar(_matracuu) != "")
                {
                    // Values are passed through JavaScriptStringEncode because they sit inside
                    // single-quoted script strings. The script takes the link base from the
                    // grandparent href of the first customerUrl element, or falls back to a fixed
                    // address. It then puts a link into the first matracuu element, using
                    // _linktracuu in a new tab when a matracuu_mau_hddv element exists.
                    scriptTraCuu = @"
                                <script>
                                    var matracuu = '" + HttpUtility.JavaScriptStringEncode(_matracuu) + @"';
                                    var sohoadon = '" + HttpUtility.JavaScriptStringEncode(_sohoadon) + @"';
                                    var linkUrl = '';
                                    if (document.getElementsByClassName('customerUrl')[0]) {
                                        linkUrl = document.getElementsByClassName('customerUrl')[0].parentNode.parentNode.href;
                                    } else {
                                        linkUrl = 'http://lookup.einvoice-portal.example/';
                                    }
    
                                    var linkTraCuu = linkUrl + '?shd=" + HttpUtility.JavaScriptStringEncode(_sohoadon) + @"&mtc=" + HttpUtility.JavaScriptStringEncode(_matracuu) + @"';

                                    if (document.getElementsByClassName('matracuu_mau_hddv')[0]) {
                                        linkTraCuu = '" + HttpUtility.JavaScriptStringEncode(_linktracuu) + @"';
                                        var a = document.createElement('a');
                                        a.textContent = matracuu;
                                        a.href = linkTraCuu;
                                        a.target = '_blank';
                                        document.getElementsByClassName('matracuu')[0].innerHTML = a.outerHTML;
                                    } else {
                                        var TLink = document.createElement('a');
                                        TLink.textContent = matracuu;
                                        TLink.href = linkTraCuu;
                                        document.getElementsByClassName('matracuu')[0].innerHTML = TLink.outerHTML;
                                    }
                                </script>
                                ";
                }
                
                // The script and the closing html tag are added after the stored footer HTML, so
                // the script runs against the footer markup.
                string footerHtml = _footer + scriptTraCuu + "</html>";
                HtmlToPdfVariableElement txtFooter = new HtmlToPdfVariableElement(37, 0, 0, 150, footerHtml, "","");
                page.Footer.AddElement(txtFooter);
            }

            // Only one stamp is drawn, chosen in this order: imageXoaBo, then imageBiDieuChinh,
            // imageBiThayThe and imageGhiTam.
            Image drawImage = imageXoaBo ?? imageBiDieuChinh ?? imageBiThayThe ?? imageGhiTam;
            if (drawImage != null)
            {
                // The 120-point box starts 50 points left and up from the page centre; on a
                // 595-point-wide page x is 247.5.
                ImageElement imgElement = new ImageElement(pageWidth / 2 - 50, pageHeight / 2 - 50, 120, 120, drawImage);
                imgElement.KeepAspectRatio = true;
                imgElement.Opacity = 100;
                page.AddElement(imgElement);
            }
            // The first page gets no counter when it renders; when the second page renders, a
            // label is added to both that page and the previous one.
            if(indexPage > 1)
            {
                float top = 250;
                float left = 51;
                string moneyFont = "";
                string pageBegin = "trang ";
                string pageEnd = "tiep theo trang truoc - trang ";
                // Without a header, the counter moves down from 250 to 265.
                if(isNoHead == true)
                {
                    top = 265;
                }
                // Only A5_NGANG changes the defaults, using 20 and 8 and appending a dot; A4_DOC,
                // A4_NGANG and unknown sizes keep 250 and 51.
                switch(xString.replaceChar(paper_size))
                {
                    case "A4_DOC":
                        break;
                    case "A4_NGANG":
                        break;
                    case "A5_NGANG":
                        top = 20;
                        left = 8;
                        moneyFont = ".";
                        break;
                }
                if (indexPage == 2)
                {
                    // With several invoices in one document, the total comes from this event's
                    // PageCount. Otherwise &P; is left for EvoPdf to replace with the total page
                    // count.
                    if(_countInvoices > 1)
                    {
                        TextElement txtTotalPage = new TextElement(top, left, pageBegin + (indexPage - 1).ToString() + "/" + eventParams.PageCount.ToString() + moneyFont, new System.Drawing.Font(new System.Drawing.FontFamily("Times New Roman"), 10, System.Drawing.GraphicsUnit.Point));
                        txtTotalPage.ForeColor = System.Drawing.Color.Navy;
                        txtTotalPage.EmbedSysFont = true;
                        // Page.Index - 1 is the page before the current one, which here is the
                        // first page.
                        eventParams.Page.Document.Pages[eventParams.Page.Index - 1].Footer.AddElement(txtTotalPage);

                        TextElement txtTotalPage3 = new TextElement(top, left, pageEnd + indexPage.ToString() + "/" + eventParams.PageCount.ToString() + moneyFont, new System.Drawing.Font(new System.Drawing.FontFamily("Times New Roman"), 10, System.Drawing.GraphicsUnit.Point));
                        txtTotalPage3.ForeColor = System.Drawing.Color.Navy;
                        txtTotalPage3.EmbedSysFont = true;
                        page.Footer.AddElement(txtTotalPage3);
                    }
                    else
                    {
                        TextElement txtTotalPage = new TextElement(top, left, pageBegin + (indexPage - 1).ToString() + "/&P;" + moneyFont, new System.Drawing.Font(new System.Drawing.FontFamily("Times New Roman"), 10, System.Drawing.GraphicsUnit.Point));
                        txtTotalPage.ForeColor = System.Drawing.Color.Navy;
                        txtTotalPage.EmbedSysFont = true;
                        eventParams.Page.Document.Pages[eventParams.Page.Index - 1].Footer.AddElement(txtTotalPage);

                        TextElement txtTotalPage3 = new TextElement(top, left, pageEnd + indexPage.ToString() + "/&P;" + moneyFont, new System.Drawing.Font(new System.Drawing.FontFamily("Times New Roman"), 10, System.Drawing.GraphicsUnit.Point));
                        txtTotalPage3.ForeColor = System.Drawing.Color.Navy;
                        txtTotalPage3.EmbedSysFont = true;
                        page.Footer.AddElement(txtTotalPage3);
                    }
                }
                else
                {
                    if(_countInvoices > 1)
                    {
                        TextElement txtTotalPage3 = new TextElement(top, left, pageEnd + indexPage.ToString() + "/" + eventParams.PageCount.ToString() + moneyFont, new System.Drawing.Font(new System.Drawing.FontFamily("Times New Roman"), 10, System.Drawing.GraphicsUnit.Point));
                        txtTotalPage3.ForeColor = System.Drawing.Color.Navy;
                        txtTotalPage3.EmbedSysFont = true;
                        page.Footer.AddElement(txtTotalPage3);
                    }
                    else
                    {
                        TextElement txtTotalPage3 = new TextElement(top, left, pageEnd + indexPage.ToString() + "/&P;" + moneyFont, new System.Drawing.Font(new System.Drawing.FontFamily("Times New Roman"), 10, System.Drawing.GraphicsUnit.Point));
                        txtTotalPage3.ForeColor = System.Drawing.Color.Navy;
                        txtTotalPage3.EmbedSysFont = true;
                        page.Footer.AddElement(txtTotalPage3);
                    }
                    
                }

            }
        }

        private void htmlToPdfConverter_GenerateRowEmpty(AfterRenderPdfPageParams eventParams)
        {
            // The result is 1 on the second-to-last page and 0 on the last, so only those two
            // pages are padded.
            int pageRemainCount = eventParams.PageCount - eventParams.PageNumber;
            if (pageRemainCount < 2)
            {
                var pageRect = eventParams.Page.ClientRectangle;
                var renderedRect = eventParams.RenderedRectangle;
                // The free height is the space between the bottom of the rendered content and the
                // top of the footer area, held at zero or above.
                double remainingHeight = Math.Max(0, pageRect.Bottom - _objTypeForms.bottomSpacing - renderedRect.Bottom);
                if (remainingHeight <= 0) return;

                // This converts HTML pixels to PDF points. A 560-point page with an 1120-pixel
                // viewer at 100 zoom gives 0.5, so a 40-pixel row is 20 points. With 130 points
                // free, floor(130.01 / 20) gives 6 rows. The 0.01 keeps an exact fit such as 120
                // from rounding down to 5.
                double convertRate = pageRect.Width / _objTypeForms.htmlToPdfElement.HtmlViewerWidth * (_objTypeForms.htmlToPdfElement.HtmlViewerZoom / 100.00);
                double oneRowHeight = _objTypeForms.rowHeight * convertRate;
                int rowsAmount = (int)Math.Floor((remainingHeight + 0.01) / oneRowHeight);
                if (rowsAmount <= 0) return;

                // When less than 50 points of content were rendered, only one filler row is added.
                if (renderedRect.Bottom < 50 || renderedRect.Height < 50)
                {
                    rowsAmount = 1;
                }

                // Scripts for both pages are appended to _scriptRowEmptyPages. The last page's
                // script also replaces _scriptRowEmptyLastPage.
                _objTypeForms._scriptRowEmptyPages += GenerateRowEmpty(rowsAmount, _objTypeForms.height);
                if (pageRemainCount == 0)
                    _objTypeForms._scriptRowEmptyLastPage = GenerateRowEmpty(rowsAmount, _objTypeForms.height);
            }
        }

        private string GenerateRowEmpty(int sodong, string height)
        {
            // Returns script text rather than HTML: the row string is built in the browser, and
            // each column's cell is added only when an element with that column's class exists in
            // the template.
            var jsBuilder = new StringBuilder();
            jsBuilder.AppendLine("var row = \"\";");

            for (int i = 0; i < sodong; i++)
            {
                jsBuilder.AppendLine("row += \"<tr class='detail-data font-color-data text-left'>\";");
                foreach (var col in ColumnRenderers)
                {
                    jsBuilder.AppendLine(@"if(document.getElementsByClassName(""" + col.Key + @""")[0])");
                    // Each cell's markup comes from the ColumnRenderers delegate, called with null
                    // data and the given height, and is placed inside a double-quoted script
                    // string.
                    jsBuilder.AppendLine("row += \"" + col.Value(null, height) + "\";");
                }
                jsBuilder.AppendLine("row += \"</tr>\";");
            }

            // The rows are appended after the existing body of the first tbody-content-detail
            // element, and nothing happens when the template has no such element.
            jsBuilder.AppendLine(@"if(document.getElementsByClassName('tbody-content-detail')[0]){");
            jsBuilder.AppendLine("var bodyContent = document.getElementsByClassName('tbody-content-detail')[0].innerHTML + row;");
            jsBuilder.AppendLine("document.getElementsByClassName('tbody-content-detail')[0].innerHTML = bodyContent;");
            jsBuilder.AppendLine("}");

            return jsBuilder.ToString();
        }
    }
}
