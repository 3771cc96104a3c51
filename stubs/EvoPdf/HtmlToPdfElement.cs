// Stand-in for EvoPdf (HTML to PDF): HTML elements, converters and the page render events. The HTML, its scripts
// run, is laid out by Debian's wkhtmltopdf at the page's size and spacing, the viewer width across the page; its
// pages are drawn on the document's pages, and the render events see where the content ends on each.
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.Drawing;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Text;
using PdfSharp.Drawing;
using UglyToad.PdfPig.Graphics;

namespace EvoPdf
{
    public delegate void BeforeRenderPdfPageDelegate(BeforeRenderPdfPageParams eventParams);
    public delegate void AfterRenderPdfPageDelegate(AfterRenderPdfPageParams eventParams);

    public class BeforeRenderPdfPageParams
    {
        public PdfPage Page { get; internal set; }
    }

    public class AfterRenderPdfPageParams
    {
        public PdfPage Page { get; internal set; }
        public int PageCount { get; internal set; }
        public int PageNumber { get; internal set; }
        public RectangleF RenderedRectangle { get; internal set; }
    }

    public class HtmlToPdfElement : PageElement
    {
        // wkhtmltopdf (unpatched Qt) sets one CSS pixel in 0.576 pt; a user style sheet zooms the page to the viewer width.
        private const float WkPointsPerPixel = 0.576f;
        private readonly string _html;
        protected float _x, _y, _width, _height;

        public HtmlToPdfElement(string htmlString, string baseUrl) { _html = htmlString; }
        /// <summary>An element at (x, y) of the given size (0: to the right edge / to the bottom of the page).</summary>
        public HtmlToPdfElement(float x, float y, float width, float height, string htmlString, string baseUrl, string referer)
            : this(htmlString, baseUrl) { _x = x; _y = y; _width = width; _height = height; }

        public int HtmlViewerWidth { get; set; } = 1024;
        public int HtmlViewerZoom { get; set; } = 100;
        public float TopSpacing { get; set; }
        public float BottomSpacing { get; set; }
        public int ConversionDelay { get; set; }
        public bool ClipHtmlView { get; set; }
        public bool ImagesScalingEnabled { get; set; }
        public bool TableHeaderRepeatEnabled { get; set; } = true;
        public event BeforeRenderPdfPageDelegate BeforeRenderPdfPageEvent;
        public event AfterRenderPdfPageDelegate AfterRenderPdfPageEvent;

        /// <summary>The HTML, its scripts run, as PDF pages of the given size in points (wkhtmltopdf), HtmlViewerWidth pixels across the width.</summary>
        internal byte[] _render(float width, float height, float top, float bottom)
        {
            string dir = Path.Combine(Path.GetTempPath(), "evopdf-" + Guid.NewGuid().ToString("N"));
            Directory.CreateDirectory(dir);
            try
            {
                string mm(float pt) => (pt * 25.4f / 72f).ToString("0.###", CultureInfo.InvariantCulture) + "mm";
                float zoom = width / HtmlViewerWidth * HtmlViewerZoom / 100f / WkPointsPerPixel;
                // A line of the marker colour closes the page: the end of the content shows on the last page even below its last text.
                File.WriteAllText(Path.Combine(dir, "page.html"), (_html ?? "") + "<div style='height:1px;background:#fefefe'></div>", new UTF8Encoding(false));
                File.WriteAllText(Path.Combine(dir, "zoom.css"), "html{zoom:" + zoom.ToString("0.####", CultureInfo.InvariantCulture) + "}");
                var psi = new ProcessStartInfo("wkhtmltopdf", "-q --encoding utf-8 --page-width " + mm(width) + " --page-height " + mm(height)
                    + " -T " + mm(top) + " -B " + mm(bottom) + " -L 0 -R 0 --javascript-delay " + ConversionDelay * 1000
                    + " --load-error-handling ignore --load-media-error-handling ignore --user-style-sheet zoom.css page.html page.pdf")
                { WorkingDirectory = dir, UseShellExecute = false, RedirectStandardError = true, CreateNoWindow = true };
                using (Process p = Process.Start(psi))
                {
                    string err = p.StandardError.ReadToEnd();
                    p.WaitForExit();
                    string pdf = Path.Combine(dir, "page.pdf");
                    if (!File.Exists(pdf)) throw new InvalidOperationException("wkhtmltopdf: " + err);
                    return File.ReadAllBytes(pdf);
                }
            }
            finally { try { Directory.Delete(dir, true); } catch (IOException) { } }
        }

        /// <summary>Each rendered page's bottom of content (its text, or the closing marker line), in points from the top of that page (the top margin when empty).</summary>
        internal static List<float> _contentBottoms(byte[] pdf, float top)
        {
            Func<PdfPath, bool> marker = p => p.IsFilled && p.FillColor != null && Math.Abs(p.FillColor.ToRGBValues().r - 254 / 255.0) < 0.002
                && Math.Abs(p.FillColor.ToRGBValues().g - 254 / 255.0) < 0.002 && Math.Abs(p.FillColor.ToRGBValues().b - 254 / 255.0) < 0.002;
            using (var doc = UglyToad.PdfPig.PdfDocument.Open(pdf))
                return doc.GetPages().Select(pg => pg.Letters.Select(l => pg.Height - l.GlyphRectangle.Bottom)
                    .Concat(pg.ExperimentalAccess.Paths.Where(marker).Select(p => pg.Height - p.GetBoundingRectangle().Value.Top))
                    .Select(v => (float)v).DefaultIfEmpty(top).Max()).ToList();
        }

        internal override AddElementResult _place(PdfPage page, float left, float top, bool inTemplate)
        {
            float width = _width > 0 ? _width : page.ClientRectangle.Width - _x;
            if (inTemplate)
            {
                // A header/footer element stays on its page, clipped to its height.
                float height = _height > 0 ? _height : page.Height - top - _y;
                byte[] part = _render(width, height, 0, 0);
                page.Drawings.Add(g => _drawPage(g, part, 0, left + _x, top + _y, new XRect(left + _x, top + _y, width, height)));
                return new AddElementResult { EndPageIndex = page.Index, EndPageBounds = new RectangleF(_x, _y, width, Math.Min(height, _contentBottoms(part, 0)[0])) };
            }

            // Every page is laid out with the top spacing of the pages after the first; the first is drawn that much
            // higher, from the element's own y. The page count is known before the events fire.
            float clientHeight = page.ClientRectangle.Height;
            byte[] pdf = _render(width, clientHeight, TopSpacing, BottomSpacing);
            List<float> bottoms = _contentBottoms(pdf, TopSpacing);
            var pages = new List<PdfPage> { page };
            while (pages.Count < bottoms.Count)
                pages.Add(page.Document.Pages.AddNewPage(new PdfPageSize(page.Width, page.Height), page.Margins, PdfPageOrientation.Portrait));

            var result = new AddElementResult();
            for (int i = 0; i < pages.Count; i++)
            {
                PdfPage p = pages[i];
                int index = i;
                float shift = i == 0 ? _y - TopSpacing : 0;
                BeforeRenderPdfPageEvent?.Invoke(new BeforeRenderPdfPageParams { Page = p });
                p.Drawings.Add(g => _drawPage(g, pdf, index, p.Margins.Left + _x, p.Margins.Top + shift, new XRect(p.Margins.Left, p.Margins.Top, p.ClientRectangle.Width, p.ClientRectangle.Height)));
                float start = i == 0 ? _y : TopSpacing;
                var rendered = new RectangleF(_x, start, width, Math.Max(0, bottoms[i] + shift - start));
                AfterRenderPdfPageEvent?.Invoke(new AfterRenderPdfPageParams { Page = p, PageCount = p.Document.Pages.Count, PageNumber = p.Index + 1, RenderedRectangle = rendered });
                result.EndPageIndex = p.Index;
                result.EndPageBounds = rendered;
            }
            return result;
        }

        /// <summary>Draws one page of a rendered PDF at (x, y), clipped to the given area.</summary>
        private void _drawPage(XGraphics g, byte[] pdf, int index, float x, float y, XRect clip)
        {
            using (var form = XPdfForm.FromStream(new MemoryStream(pdf)))
            {
                form.PageIndex = index;
                XGraphicsState state = g.Save();
                g.IntersectClip(clip);
                g.DrawImage(form, x, y);
                g.Restore(state);
            }
        }
    }

    /// <summary>An HTML element for a page header or footer.</summary>
    public class HtmlToPdfVariableElement : HtmlToPdfElement
    {
        public HtmlToPdfVariableElement(float x, float y, float width, float height, string htmlString, string baseUrl, string referer)
            : base(x, y, width, height, htmlString, baseUrl, referer) { }
    }

    public class PdfDocumentOptions
    {
        public PdfPageSize PdfPageSize { get; set; } = PdfPageSize.A4;
        public PdfPageOrientation PdfPageOrientation { get; set; }
        public float BottomSpacing { get; set; }
        public bool ShowFooter { get; set; }
    }

    /// <summary>Converts a whole HTML page: one document from its options, the HTML laid out from the first page on.</summary>
    public class HtmlToPdfConverter
    {
        public string LicenseKey { get; set; }
        public int HtmlViewerWidth { get; set; } = 1024;
        public int ConversionDelay { get; set; }
        public bool ClipHtmlView { get; set; }
        public PdfDocumentOptions PdfDocumentOptions { get; } = new PdfDocumentOptions();
        public event BeforeRenderPdfPageDelegate BeforeRenderPdfPageEvent;
        public event AfterRenderPdfPageDelegate AfterRenderPdfPageEvent;

        public byte[] ConvertHtml(string html, string baseUrl)
        {
            var document = new Document { LicenseKey = LicenseKey };
            PdfPage page = document.Pages.AddNewPage(PdfDocumentOptions.PdfPageSize, new Margins(0, 0, 0, 0), PdfDocumentOptions.PdfPageOrientation);
            var element = new HtmlToPdfElement(html, baseUrl) { HtmlViewerWidth = HtmlViewerWidth, BottomSpacing = PdfDocumentOptions.BottomSpacing, ConversionDelay = ConversionDelay, ClipHtmlView = ClipHtmlView };
            if (BeforeRenderPdfPageEvent != null) element.BeforeRenderPdfPageEvent += BeforeRenderPdfPageEvent;
            if (AfterRenderPdfPageEvent != null) element.AfterRenderPdfPageEvent += AfterRenderPdfPageEvent;
            page.AddElement(element);
            return document.Save();
        }
    }

    public class HtmlToImageConverter
    {
        public string LicenseKey { get; set; }
    }
}
