// Stand-in for EvoPdf (HTML to PDF): HTML elements, converters and the page render events. Plain: no HTML engine
// and no script run; the HTML's text is set line by line in 10 pt type, page after page.
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Linq;
using System.Net;
using System.Text.RegularExpressions;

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
        private const float FontSize = 10, LineHeight = 14;
        private readonly string _html;
        protected float _x, _y, _width, _height;

        public HtmlToPdfElement(string htmlString, string baseUrl) { _html = htmlString; }
        /// <summary>An element at (x, y) of the given size (0: to the right edge / as high as its text).</summary>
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

        /// <summary>The visible text of the HTML, one entry a line, wrapped to the given number of characters.</summary>
        internal static List<string> _textLines(string html, int maxChars)
        {
            string s = Regex.Replace(html ?? "", @"<(script|style|head)\b.*?</\1\s*>|<!--.*?-->", " ", RegexOptions.Singleline | RegexOptions.IgnoreCase);
            s = Regex.Replace(s, @"<\s*(br|/p|/div|/tr|/li|/h\d|/table)\b[^>]*>", "\n", RegexOptions.IgnoreCase);
            s = Regex.Replace(s, @"<\s*/t[dh]\s*>", "  ", RegexOptions.IgnoreCase);
            s = WebUtility.HtmlDecode(Regex.Replace(s, "<[^>]*>", ""));
            var lines = new List<string>();
            foreach (string raw in s.Split('\n'))
            {
                string line = Regex.Replace(raw, @"\s+", " ").Trim();
                for (; line.Length > maxChars; line = line.Substring(maxChars)) lines.Add(line.Substring(0, maxChars));
                if (line != "") lines.Add(line);
            }
            return lines;
        }

        internal override AddElementResult _place(PdfPage page, float left, float top, bool inTemplate)
        {
            float width = _width > 0 ? _width : page.ClientRectangle.Width - _x;
            List<string> lines = _textLines(_html, Math.Max(10, (int)(width / (FontSize * 0.5f))));
            if (inTemplate)
            {
                // A header/footer element stays on its page, clipped to its height.
                float y = _y;
                foreach (string line in lines.TakeWhile((l, i) => _height <= 0 || (i + 1) * LineHeight <= _height))
                {
                    page.Texts.Add(new PageText { X = left + _x, Y = top + y, Size = FontSize, Text = line, Color = Color.Black, Opacity = Opacity });
                    y += LineHeight;
                }
                return new AddElementResult { EndPageIndex = page.Index, EndPageBounds = new RectangleF(_x, _y, width, y - _y) };
            }

            // Lay the lines out first: the page count is known before the events fire.
            var pages = new List<KeyValuePair<PdfPage, List<string>>>();
            PdfPage current = page;
            float start = _y, bottom = page.ClientRectangle.Height - BottomSpacing;
            var onPage = new List<string>();
            foreach (string line in lines)
            {
                if (start + (onPage.Count + 1) * LineHeight > bottom && onPage.Count > 0)
                {
                    pages.Add(new KeyValuePair<PdfPage, List<string>>(current, onPage));
                    current = page.Document.Pages.AddNewPage(new PdfPageSize(page.Width, page.Height), page.Margins, PdfPageOrientation.Portrait);
                    onPage = new List<string>();
                    start = TopSpacing;
                }
                onPage.Add(line);
            }
            pages.Add(new KeyValuePair<PdfPage, List<string>>(current, onPage));

            var result = new AddElementResult();
            for (int i = 0; i < pages.Count; i++)
            {
                PdfPage p = pages[i].Key;
                float y = i == 0 ? _y : TopSpacing;
                BeforeRenderPdfPageEvent?.Invoke(new BeforeRenderPdfPageParams { Page = p });
                foreach (string line in pages[i].Value)
                {
                    p.Texts.Add(new PageText { X = p.Margins.Left + _x, Y = p.Margins.Top + y, Size = FontSize, Text = line, Color = Color.Black, Opacity = Opacity });
                    y += LineHeight;
                }
                var rendered = new RectangleF(_x, i == 0 ? _y : TopSpacing, width, pages[i].Value.Count * LineHeight);
                AfterRenderPdfPageEvent?.Invoke(new AfterRenderPdfPageParams { Page = p, PageCount = p.Document.Pages.Count, PageNumber = p.Index + 1, RenderedRectangle = rendered });
                result.EndPageIndex = p.Index;
                result.EndPageBounds = rendered;
            }
            return result;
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
