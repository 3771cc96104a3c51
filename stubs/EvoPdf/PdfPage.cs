// Stand-in for EvoPdf (HTML to PDF): pages, footer templates and the placing of elements on them; each element
// placed leaves a drawing that Save() makes on its page, in the order placed (rendered HTML pages and texts).
using System;
using System.Collections.Generic;
using System.Drawing;
using PdfSharp.Drawing;

namespace EvoPdf
{
    public class PdfPage
    {
        internal PdfPage(PdfDocument document, int index, float width, float height, Margins margins, PdfPageOrientation orientation)
        {
            Document = document; Index = index; Width = width; Height = height; Margins = margins; Orientation = orientation;
            Footer = new Template(this);
        }

        public PdfDocument Document { get; }
        public int Index { get; }
        internal float Width { get; }
        internal float Height { get; }
        internal Margins Margins { get; }
        internal PdfPageOrientation Orientation { get; }
        internal List<Action<XGraphics>> Drawings { get; } = new List<Action<XGraphics>>();

        public RectangleF ClientRectangle => new RectangleF(0, 0, Width - Margins.Left - Margins.Right, Height - Margins.Top - Margins.Bottom);

        public Template Footer { get; private set; }

        public void AddFooterTemplate(float height) { Footer = new Template(this) { Height = height }; }

        public AddElementResult AddElement(PageElement element) => element._place(this, Margins.Left, Margins.Top, false);
    }

    /// <summary>The footer area at the bottom of a page: its elements' Y counts from the top of that area.</summary>
    public class Template
    {
        private readonly PdfPage _page;
        internal Template(PdfPage page) { _page = page; }
        public float Height { get; set; }

        public AddElementResult AddElement(PageElement element) => element._place(_page, _page.Margins.Left, _page.Height - _page.Margins.Bottom - Height, true);
    }

    public class AddElementResult
    {
        public int EndPageIndex { get; internal set; }
        public RectangleF EndPageBounds { get; internal set; }
    }

    public abstract class PageElement
    {
        public int Opacity { get; set; } = 100;
        internal abstract AddElementResult _place(PdfPage page, float left, float top, bool inTemplate);
    }

    public class TextElement : PageElement
    {
        private readonly float _x, _y, _size;
        private readonly string _text;
        private float _angle, _dx, _dy;

        public TextElement(float x, float y, string text, Font font) : this(x, y, text, font.SizeInPoints) { }
        public TextElement(float x, float y, string text, PdfFont font) : this(x, y, text, font.Size) { }
        private TextElement(float x, float y, string text, float size) { _x = x; _y = y; _text = text ?? ""; _size = size; }

        public Color ForeColor { get; set; } = Color.Black;
        public bool EmbedSysFont { get; set; }
        public void Rotate(float angle) { _angle += angle; }
        public void Translate(float dx, float dy) { _dx += dx; _dy += dy; }

        internal override AddElementResult _place(PdfPage page, float left, float top, bool inTemplate)
        {
            float x = left + _x + _dx, y = top + _y + _dy, size = _size <= 0 ? 10 : _size, angle = _angle;
            Color c = ForeColor;
            int opacity = Opacity;
            page.Drawings.Add(g =>
            {
                // &p; and &P; become the page number and the page count.
                string s = _text.Replace("&p;", (page.Index + 1).ToString()).Replace("&P;", page.Document.Pages.Count.ToString());
                XGraphicsState state = g.Save();
                g.TranslateTransform(x, y);
                g.RotateTransform(angle);
                g.DrawString(s, new XFont("Arial", size), new XSolidBrush(XColor.FromArgb(opacity * 255 / 100, c.R, c.G, c.B)), 0, 0, XStringFormats.TopLeft);
                g.Restore(state);
            });
            return new AddElementResult { EndPageIndex = page.Index, EndPageBounds = new RectangleF(_x, _y, _text.Length * _size * 0.5f, _size * 1.2f) };
        }
    }

    /// <summary>A picture on the page: it takes its place and is not drawn (the stand-in draws the HTML and the texts).</summary>
    public class ImageElement : PageElement
    {
        private readonly RectangleF _bounds;
        public ImageElement(float x, float y, float width, float height, Image image) { _bounds = new RectangleF(x, y, width, height); }
        public bool KeepAspectRatio { get; set; }
        public bool EnlargeEnabled { get; set; }

        internal override AddElementResult _place(PdfPage page, float left, float top, bool inTemplate)
            => new AddElementResult { EndPageIndex = page.Index, EndPageBounds = _bounds };
    }
}
