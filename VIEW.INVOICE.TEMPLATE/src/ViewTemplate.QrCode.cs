/*
 * Builds per-column table-cell renderers that read a named property from a dynamic line item by
 * reflection, turns a string into a base64 PNG QR code, and counts rendered PDF pages in
 * indexPage, which the page-render event handler increments once per page.
 */
using System;
using System.IO;
using System.Net;
using VIEW.INVOICE.TEMPLATE.Library;
using EvoPdf;

namespace VIEW.INVOICE.TEMPLATE {
    public partial class ViewTemplate {
        private static Func<dynamic, string, string> GenRenderer(string tdClass, string spanClass, string property,
            bool preLine = false, bool replaceChar = false) {
            // The returned function renders an empty cell sized by height when no property name or
            // item is given.
            return (item, height) => {
                if (string.IsNullOrEmpty(property)) return "<td style='height:" + height + "' class='" + tdClass + "'></td>";
                
                if (item == null) return "<td style='height:" + height + "' class='" + tdClass + "'></td>";
                // A missing property yields null, so the cell is rendered with an empty span
                // rather than throwing.
                var v = item.GetType().GetProperty(property)?.GetValue(item, null);
                string n = v == null ? "" : v.ToString();
                // With replaceChar set, the text goes through xString.replaceChar instead of
                // HtmlEncode. HtmlEncode leaves backslashes and line breaks, which are escaped
                // for the double-quoted script string that the cell is placed in.
                if (replaceChar) n = xString.replaceChar(n);
                else n = WebUtility.HtmlEncode(n).Replace("\\", "\\\\").Replace("\r", "\\r").Replace("\n", "\\n");
                return "<td" + (preLine ? " style='white-space: pre-line;'" : "") + " class='" + tdClass + "'><span class='" + spanClass + "'>" + n + "</span></td>";
            };
        }

        public string _base64QrCode(string code) {
            string base64QrCode = "";
            // Any drawing or encoding failure is swallowed, so callers get an empty string.
            try {
                var drawObject = Zen.Barcode.BarcodeDrawFactory.CodeQr;
                using (var img = drawObject.Draw(code, 50))
                using (MemoryStream ms = new MemoryStream()) {
                    img.Save(ms, System.Drawing.Imaging.ImageFormat.Png);
                    byte[] byteImage = ms.ToArray();
                    base64QrCode = Convert.ToBase64String(byteImage);
                }
            } catch {
            }
            return base64QrCode;
        }

        void _htmltoPdf_AfterRenderPdfPageEvent(AfterRenderPdfPageParams eventParams) {
            indexPage++;
        }
    }

}
