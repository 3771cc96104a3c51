// Stand-in for the DevExpress XtraReports exports: ExportToPdf (a simple PDF of the page texts, lines and pictures,
// written through PDFsharp), ExportToImage (pages drawn with System.Drawing) and ExportToHtml (positioned texts).
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Drawing.Drawing2D;
using System.Drawing.Imaging;
using System.IO;
using System.Linq;
using System.Text;
using DevExpress.XtraPrinting;
using PdfSharp.Drawing;
using PdfSharp.Drawing.Layout;
using PdfSharp.Fonts;
using PdfSharp.Pdf;

namespace DevExpress.XtraReports.UI
{
    public partial class XtraReport
    {
        void _ensureDocument() { if (Pages.Count == 0) CreateDocument(); }

        #region PDF
        public void ExportToPdf(string path) { using (FileStream fs = File.Create(path)) ExportToPdf(fs); }

        public void ExportToPdf(Stream stream)
        {
            _ensureDocument();
            if (GlobalFontSettings.FontResolver == null) GlobalFontSettings.FontResolver = new _SystemFontResolver();
            using (PdfDocument doc = new PdfDocument())
            {
                for (int i = 0; i < Pages.Count; i++)
                {
                    Page page = Pages[i];
                    double k = 72d / page.Dpi;
                    PdfPage pdfPage = doc.AddPage();
                    pdfPage.Width = XUnit.FromPoint(page.PageSize.Width * k);
                    pdfPage.Height = XUnit.FromPoint(page.PageSize.Height * k);
                    using (XGraphics gfx = XGraphics.FromPdfPage(pdfPage))
                    {
                        gfx.ScaleTransform(k);
                        if (page.Watermark != null && page.Watermark.Text != "")
                        {
                            Font f = page.Watermark.Font;
                            XFont wf = new XFont(f.Name, f.SizeInPoints / k, f.Bold ? XFontStyleEx.Bold : XFontStyleEx.Regular);
                            Color wc = Color.FromArgb(255 - page.Watermark.TextTransparency, page.Watermark.ForeColor);
                            gfx.DrawString(page.Watermark.Text, wf, new XSolidBrush(XColor.FromArgb(wc.ToArgb())), new XRect(0, 0, page.PageSize.Width, page.PageSize.Height), XStringFormats.Center);
                        }
                        foreach (Brick b in page.Bricks) _drawPdf(gfx, b, i + 1, Pages.Count, k);
                    }
                }
                if (doc.PageCount == 0) doc.AddPage();
                doc.Save(stream, false);
            }
        }

        static void _drawPdf(XGraphics gfx, Brick brick, int number, int count, double k)
        {
            XRect r = new XRect(brick.Rect.X, brick.Rect.Y, brick.Rect.Width, brick.Rect.Height);
            if (brick is LineBrick line)
            {
                double y = r.Y + r.Height / 2;
                gfx.DrawLine(new XPen(XColor.FromArgb(line.ForeColor.ToArgb()), 1), r.X, y, r.Right, y);
                return;
            }
            if (brick is ImageBrick img && img.Image != null)
            {
                using (MemoryStream ms = new MemoryStream())
                {
                    img.Image.Save(ms, ImageFormat.Png);
                    ms.Position = 0;
                    using (XImage x = XImage.FromStream(ms)) gfx.DrawImage(x, r);
                }
            }
            if (brick is TextBrick tb)
            {
                if (tb.BackColor.A > 0) gfx.DrawRectangle(new XSolidBrush(XColor.FromArgb(tb.BackColor.ToArgb())), r);
                string text = tb.GetText(number, count) ?? "";
                if (text != "")
                {
                    Font f = tb.Font;
                    XFont font = new XFont(f.Name, f.SizeInPoints / k, (f.Bold ? XFontStyleEx.Bold : 0) | (f.Italic ? XFontStyleEx.Italic : 0));
                    XBrush brush = new XSolidBrush(XColor.FromArgb(tb.ForeColor.ToArgb()));
                    if (!text.Contains("\n") && gfx.MeasureString(text, font).Width <= r.Width)
                        gfx.DrawString(text, font, brush, r, _pdfFormat(tb.Alignment));
                    else
                    {
                        XTextFormatter tf = new XTextFormatter(gfx);
                        tf.Alignment = _isCenter(tb.Alignment) ? XParagraphAlignment.Center : _isRight(tb.Alignment) ? XParagraphAlignment.Right : XParagraphAlignment.Left;
                        tf.DrawString(text.Replace("\r\n", "\n"), font, brush, r, XStringFormats.TopLeft);
                    }
                }
            }
            if (brick is VisualBrick vb && vb.Sides != BorderSide.None)
            {
                XPen pen = new XPen(XColor.FromArgb(vb.BorderColor.ToArgb()), 1);
                if ((vb.Sides & BorderSide.Left) != 0) gfx.DrawLine(pen, r.Left, r.Top, r.Left, r.Bottom);
                if ((vb.Sides & BorderSide.Top) != 0) gfx.DrawLine(pen, r.Left, r.Top, r.Right, r.Top);
                if ((vb.Sides & BorderSide.Right) != 0) gfx.DrawLine(pen, r.Right, r.Top, r.Right, r.Bottom);
                if ((vb.Sides & BorderSide.Bottom) != 0) gfx.DrawLine(pen, r.Left, r.Bottom, r.Right, r.Bottom);
            }
        }

        static bool _isCenter(TextAlignment a) { return a.ToString().EndsWith("Center"); }
        static bool _isRight(TextAlignment a) { return a.ToString().EndsWith("Right"); }

        static XStringFormat _pdfFormat(TextAlignment a)
        {
            string s = a.ToString();
            XStringFormat f = new XStringFormat();
            f.Alignment = _isCenter(a) ? XStringAlignment.Center : _isRight(a) ? XStringAlignment.Far : XStringAlignment.Near;
            f.LineAlignment = s.StartsWith("Middle") ? XLineAlignment.Center : s.StartsWith("Bottom") ? XLineAlignment.Far : XLineAlignment.Near;
            return f;
        }

        /// <summary>Finds the machine's TrueType files for the report fonts: the Windows fonts, else Liberation or DejaVu.</summary>
        class _SystemFontResolver : IFontResolver
        {
            static List<string> _files;

            public FontResolverInfo ResolveTypeface(string familyName, bool bold, bool italic)
            {
                bool serif = familyName.IndexOf("Times", StringComparison.OrdinalIgnoreCase) >= 0 || familyName.IndexOf("Serif", StringComparison.OrdinalIgnoreCase) >= 0;
                string[][] names = serif
                    ? new[] { new[] { "times.ttf", "LiberationSerif-Regular.ttf", "DejaVuSerif.ttf" }, new[] { "timesbd.ttf", "LiberationSerif-Bold.ttf", "DejaVuSerif-Bold.ttf" }, new[] { "timesi.ttf", "LiberationSerif-Italic.ttf", "DejaVuSerif-Italic.ttf" } }
                    : new[] { new[] { "arial.ttf", "LiberationSans-Regular.ttf", "DejaVuSans.ttf" }, new[] { "arialbd.ttf", "LiberationSans-Bold.ttf", "DejaVuSans-Bold.ttf" }, new[] { "ariali.ttf", "LiberationSans-Italic.ttf", "DejaVuSans-Oblique.ttf" } };
                string styled = bold ? _find(names[1]) : italic ? _find(names[2]) : null;
                if (styled != null) return new FontResolverInfo(styled, false, bold && italic);
                string regular = _find(names[0]) ?? _find(new[] { "DejaVuSans.ttf", "arial.ttf", "LiberationSans-Regular.ttf" });
                if (regular == null) throw new FileNotFoundException("No TrueType font found for " + familyName);
                return new FontResolverInfo(regular, bold, italic);
            }

            public byte[] GetFont(string faceName) { return File.ReadAllBytes(faceName); }

            static string _find(string[] names)
            {
                if (_files == null)
                {
                    _files = new List<string>();
                    foreach (string dir in new[] { Environment.GetFolderPath(Environment.SpecialFolder.Fonts), "/usr/share/fonts", "/usr/local/share/fonts" })
                        if (dir != "" && Directory.Exists(dir)) _files.AddRange(Directory.GetFiles(dir, "*.ttf", SearchOption.AllDirectories));
                }
                foreach (string n in names)
                {
                    string f = _files.FirstOrDefault(p => string.Equals(Path.GetFileName(p), n, StringComparison.OrdinalIgnoreCase));
                    if (f != null) return f;
                }
                return null;
            }
        }
        #endregion

        #region Image
        public void ExportToImage(string path) { ExportToImage(path, new ImageExportOptions()); }
        public void ExportToImage(Stream stream) { ExportToImage(stream, new ImageExportOptions()); }
        public void ExportToImage(string path, ImageExportOptions options) { using (FileStream fs = File.Create(path)) ExportToImage(fs, options); }

        /// <summary>Writes the pages, one under another, into one image.</summary>
        public void ExportToImage(Stream stream, ImageExportOptions options)
        {
            _ensureDocument();
            float dpi = options.Resolution;
            List<Bitmap> pages = Pages.Select((p, i) => _renderPage(p, i + 1, Pages.Count, dpi)).ToList();
            int border = options.PageBorderWidth;
            int width = Math.Max(1, pages.Select(b => b.Width + 2 * border).DefaultIfEmpty(1).Max());
            int height = Math.Max(1, pages.Sum(b => b.Height + 2 * border));
            using (Bitmap all = new Bitmap(width, height))
            using (Graphics g = Graphics.FromImage(all))
            {
                g.Clear(Color.White);
                int y = 0;
                foreach (Bitmap b in pages)
                {
                    if (border > 0) using (Pen pen = new Pen(options.PageBorderColor, border)) g.DrawRectangle(pen, border / 2f, y + border / 2f, b.Width + border, b.Height + border);
                    g.DrawImage(b, border, y + border, b.Width, b.Height);
                    y += b.Height + 2 * border;
                    b.Dispose();
                }
                all.Save(stream, options.Format);
            }
        }

        /// <summary>Draws one page at the given resolution.</summary>
        internal static Bitmap _renderPage(Page page, int number, int count, float dpi)
        {
            float k = dpi / page.Dpi;
            Bitmap bmp = new Bitmap(Math.Max(1, (int)Math.Round(page.PageSize.Width * k)), Math.Max(1, (int)Math.Round(page.PageSize.Height * k)));
            bmp.SetResolution(dpi, dpi);
            using (Graphics g = Graphics.FromImage(bmp))
            {
                g.Clear(Color.White);
                g.PageUnit = GraphicsUnit.Pixel;
                g.ScaleTransform(k, k);
                g.TextRenderingHint = System.Drawing.Text.TextRenderingHint.AntiAlias;
                if (page.Watermark != null)
                {
                    if (page.Watermark.Image != null) g.DrawImage(page.Watermark.Image, new RectangleF(0, 0, page.PageSize.Width, page.PageSize.Height));
                    if (page.Watermark.Text != "")
                        using (Brush wb = new SolidBrush(Color.FromArgb(255 - page.Watermark.TextTransparency, page.Watermark.ForeColor)))
                        using (StringFormat sf = new StringFormat { Alignment = StringAlignment.Center, LineAlignment = StringAlignment.Center })
                        {
                            GraphicsState st = g.Save();
                            g.TranslateTransform(page.PageSize.Width / 2, page.PageSize.Height / 2);
                            if (page.Watermark.TextDirection == XtraPrinting.Drawing.DirectionMode.ForwardDiagonal) g.RotateTransform(-45);
                            else if (page.Watermark.TextDirection == XtraPrinting.Drawing.DirectionMode.BackwardDiagonal) g.RotateTransform(45);
                            else if (page.Watermark.TextDirection == XtraPrinting.Drawing.DirectionMode.Vertical) g.RotateTransform(-90);
                            g.DrawString(page.Watermark.Text, _pixelFont(page.Watermark.Font, page.Dpi), wb, 0, 0, sf);
                            g.Restore(st);
                        }
                }
                foreach (Brick b in page.Bricks)
                {
                    if (b is LineBrick line) using (Pen p = new Pen(line.ForeColor)) g.DrawLine(p, b.Rect.Left, b.Rect.Top + b.Rect.Height / 2, b.Rect.Right, b.Rect.Top + b.Rect.Height / 2);
                    if (b is ImageBrick img && img.Image != null) g.DrawImage(img.Image, b.Rect);
                    if (b is TextBrick tb)
                    {
                        if (tb.BackColor.A > 0) using (Brush bb = new SolidBrush(tb.BackColor)) g.FillRectangle(bb, b.Rect);
                        string s = _isCenter(tb.Alignment) ? "Center" : _isRight(tb.Alignment) ? "Far" : "Near";
                        string a = tb.Alignment.ToString();
                        using (Brush fb = new SolidBrush(tb.ForeColor))
                        using (Font f = _pixelFont(tb.Font, page.Dpi))
                        using (StringFormat sf = new StringFormat())
                        {
                            sf.Alignment = (StringAlignment)Enum.Parse(typeof(StringAlignment), s);
                            sf.LineAlignment = a.StartsWith("Middle") ? StringAlignment.Center : a.StartsWith("Bottom") ? StringAlignment.Far : StringAlignment.Near;
                            if (!tb.WordWrap) sf.FormatFlags |= StringFormatFlags.NoWrap;
                            g.DrawString(tb.GetText(number, count) ?? "", f, fb, b.Rect, sf);
                        }
                    }
                    if (b is VisualBrick vb && vb.Sides != BorderSide.None)
                        using (Pen p = new Pen(vb.BorderColor))
                        {
                            RectangleF r = b.Rect;
                            if ((vb.Sides & BorderSide.Left) != 0) g.DrawLine(p, r.Left, r.Top, r.Left, r.Bottom);
                            if ((vb.Sides & BorderSide.Top) != 0) g.DrawLine(p, r.Left, r.Top, r.Right, r.Top);
                            if ((vb.Sides & BorderSide.Right) != 0) g.DrawLine(p, r.Right, r.Top, r.Right, r.Bottom);
                            if ((vb.Sides & BorderSide.Bottom) != 0) g.DrawLine(p, r.Left, r.Bottom, r.Right, r.Bottom);
                        }
                }
            }
            return bmp;
        }

        /// <summary>The font sized in page units (a point is 1/72 inch; the page has Dpi units an inch).</summary>
        static Font _pixelFont(Font f, float dpi) { return new Font(f.FontFamily, f.SizeInPoints * dpi / 72f, f.Style, GraphicsUnit.Pixel); }
        #endregion

        #region HTML
        public void ExportToHtml(string path) { ExportToHtml(path, new HtmlExportOptions()); }
        public void ExportToHtml(string path, HtmlExportOptions options) { using (FileStream fs = File.Create(path)) ExportToHtml(fs, options); }

        /// <summary>Writes each page as a box of absolutely placed texts and pictures.</summary>
        public void ExportToHtml(Stream stream, HtmlExportOptions options)
        {
            _ensureDocument();
            StringBuilder sb = new StringBuilder("<!DOCTYPE html>\n<html><head><meta charset=\"utf-8\"></head><body>\n");
            for (int i = 0; i < Pages.Count; i++)
            {
                Page page = Pages[i];
                float k = 96f / page.Dpi;
                sb.AppendFormat("<div class=\"page\" style=\"position:relative;width:{0}px;height:{1}px;border:1px solid #ccc;margin:4px\">\n", (int)(page.PageSize.Width * k), (int)(page.PageSize.Height * k));
                if (options.ExportWatermarks && page.Watermark != null && page.Watermark.Text != "")
                    sb.AppendFormat("<div style=\"position:absolute;top:45%;width:100%;text-align:center;opacity:.3\">{0}</div>\n", System.Net.WebUtility.HtmlEncode(page.Watermark.Text));
                foreach (Brick b in page.Bricks)
                {
                    string pos = string.Format(System.Globalization.CultureInfo.InvariantCulture, "position:absolute;left:{0:0.#}px;top:{1:0.#}px;width:{2:0.#}px;height:{3:0.#}px;", b.Rect.X * k, b.Rect.Y * k, b.Rect.Width * k, b.Rect.Height * k);
                    if (b is TextBrick tb)
                        sb.AppendFormat(System.Globalization.CultureInfo.InvariantCulture, "<div style=\"{0}font-family:'{1}';font-size:{2:0.#}pt;{3}color:#{4:X6};text-align:{5}\">{6}</div>\n", pos, tb.Font.Name, tb.Font.SizeInPoints,
                            tb.Font.Bold ? "font-weight:bold;" : "", tb.ForeColor.ToArgb() & 0xFFFFFF, _isCenter(tb.Alignment) ? "center" : _isRight(tb.Alignment) ? "right" : "left", System.Net.WebUtility.HtmlEncode(tb.GetText(i + 1, Pages.Count) ?? ""));
                    else if (b is ImageBrick img && img.Image != null && options.EmbedImagesInHTML)
                        using (MemoryStream ms = new MemoryStream()) { img.Image.Save(ms, ImageFormat.Png); sb.AppendFormat("<img style=\"{0}\" src=\"data:image/png;base64,{1}\"/>\n", pos, Convert.ToBase64String(ms.ToArray())); }
                    else if (b is LineBrick) sb.AppendFormat("<hr style=\"{0}margin:0\"/>\n", pos);
                }
                sb.Append("</div>\n");
            }
            sb.Append("</body></html>");
            byte[] bytes = Encoding.UTF8.GetBytes(sb.ToString());
            stream.Write(bytes, 0, bytes.Length);
        }
        #endregion
    }
}
