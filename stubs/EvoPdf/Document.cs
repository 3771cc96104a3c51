// Stand-in for EvoPdf (HTML to PDF, a Windows HTML engine): the document and its pages. An HtmlToPdfElement hands
// its HTML to wkhtmltopdf (HtmlToPdfElement.cs); Save() writes each page, with what was placed on it, with PDFsharp.
using System.Collections.Generic;
using System.Drawing;
using System.IO;
using PdfSharp.Drawing;
using PdfSharp.Fonts;

namespace EvoPdf
{
    public class PdfDocument
    {
        public PdfDocument() { Pages = new PdfPageCollection(this); }
        public PdfPageCollection Pages { get; }
        public string LicenseKey { get; set; }

        public PdfFont AddFont(Font font, bool embed) => new PdfFont(font.SizeInPoints);

        /// <summary>The document as PDF: each page with what was placed on it.</summary>
        public byte[] Save()
        {
            if (GlobalFontSettings.FontResolver == null) GlobalFontSettings.FontResolver = new _FontResolver();
            using (var pdf = new PdfSharp.Pdf.PdfDocument())
            {
                foreach (PdfPage page in Pages)
                {
                    var p = pdf.AddPage();
                    p.Width = XUnit.FromPoint(page.Width);
                    p.Height = XUnit.FromPoint(page.Height);
                    using (XGraphics gfx = XGraphics.FromPdfPage(p))
                        foreach (var draw in page.Drawings) draw(gfx);
                }
                using (var ms = new MemoryStream())
                {
                    pdf.Save(ms, false);
                    return ms.ToArray();
                }
            }
        }
    }

    public class Document : PdfDocument { }

    public class PdfPageCollection : List<PdfPage>
    {
        private readonly PdfDocument _document;
        internal PdfPageCollection(PdfDocument document) { _document = document; }

        public PdfPage AddNewPage() => AddNewPage(PdfPageSize.A4, new Margins(0, 0, 0, 0), PdfPageOrientation.Portrait);

        public PdfPage AddNewPage(PdfPageSize size, Margins margins, PdfPageOrientation orientation)
        {
            bool landscape = orientation == PdfPageOrientation.Landscape;
            var page = new PdfPage(_document, Count, landscape ? size.Height : size.Width, landscape ? size.Width : size.Height, margins, orientation);
            Add(page);
            return page;
        }
    }

    public enum PdfPageOrientation { Portrait, Landscape }

    public class PdfPageSize
    {
        public static readonly PdfPageSize A4 = new PdfPageSize(595, 842);
        public static readonly PdfPageSize A5 = new PdfPageSize(420, 595);
        public PdfPageSize(float width, float height) { Width = width; Height = height; }
        public float Width { get; }
        public float Height { get; }
    }

    public class Margins
    {
        public Margins(float left, float right, float top, float bottom) { Left = left; Right = right; Top = top; Bottom = bottom; }
        public float Left { get; set; }
        public float Right { get; set; }
        public float Top { get; set; }
        public float Bottom { get; set; }
    }

    public class PdfFont
    {
        internal PdfFont(float size) { Size = size; }
        internal float Size { get; }
        // Plain measure: half an em a character.
        public float GetTextWidth(string text) => (text ?? "").Length * Size * 0.5f;
        public SizeF GetTextSize(string text) => new SizeF(GetTextWidth(text), Size * 1.2f);
    }

    /// <summary>Finds a TrueType font on this machine for PDFsharp (DejaVu Sans, else Windows Arial, else any .ttf).</summary>
    internal class _FontResolver : IFontResolver
    {
        public FontResolverInfo ResolveTypeface(string familyName, bool bold, bool italic) => new FontResolverInfo(bold ? "B" : "R");

        public byte[] GetFont(string faceName)
        {
            string bold = faceName == "B" ? "-Bold" : "";
            foreach (string path in new[] { "/usr/share/fonts/truetype/dejavu/DejaVuSans" + bold + ".ttf",
                System.Environment.GetFolderPath(System.Environment.SpecialFolder.Fonts) + (bold == "" ? "/arial.ttf" : "/arialbd.ttf") })
                if (File.Exists(path)) return File.ReadAllBytes(path);
            foreach (string path in Directory.GetFiles("/usr/share/fonts", "*.ttf", SearchOption.AllDirectories))
                return File.ReadAllBytes(path);
            return null;
        }
    }
}
