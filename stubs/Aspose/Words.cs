// Stand-in for Aspose.Words (office engine, not to be used): the members that 003 (Files, Publib) call.
// A Document keeps the file's bytes; for a .docx, Save writes what DocumentBuilder put into the headers and footers (pictures
// and text) and the body (pictures) through System.IO.Packaging (other formats are written back unchanged), and
// SaveFormat.Pdf writes the paragraphs' text of a .docx as a PDF through the iTextSharp port, in a font that holds
// Vietnamese letters (DejaVu Sans from Debian's fonts-dejavu-core, else Windows' Arial).
using System;
using System.Collections.Generic;
using System.IO;
using System.IO.Packaging;
using System.Linq;
using System.Xml;

namespace Aspose.Words
{
    public enum SaveFormat { Doc, Docx, Pdf }
    public enum HeaderFooterType { HeaderEven, HeaderPrimary, FooterEven, FooterPrimary, HeaderFirst, FooterFirst }
    public enum ParagraphAlignment { Left, Center, Right, Justify }

    public partial class Document
    {
        internal byte[] _bytes;
        internal bool DifferentFirstPage;
        internal readonly Dictionary<HeaderFooterType, List<object>> Headers = new Dictionary<HeaderFooterType, List<object>>();
        internal readonly List<object> Body = new List<object>();
        public Document(string fileName) : this(File.ReadAllBytes(fileName)) { }
        public Document(Stream stream) { var ms = new MemoryStream(); stream.CopyTo(ms); _bytes = ms.ToArray(); }
        private Document(byte[] bytes) { _bytes = bytes; }

        /// <summary>Paragraph texts of a .docx (word/document.xml); empty for other formats.</summary>
        public List<string> Paragraphs
        {
            get
            {
                var list = new List<string>();
                try
                {
                    using (var pkg = Package.Open(new MemoryStream(_bytes), FileMode.Open, FileAccess.Read))
                    {
                        var part = pkg.GetPart(new Uri("/word/document.xml", UriKind.Relative));
                        var xml = new XmlDocument();
                        xml.Load(part.GetStream());
                        var ns = new XmlNamespaceManager(xml.NameTable);
                        ns.AddNamespace("w", "http://schemas.openxmlformats.org/wordprocessingml/2006/main");
                        foreach (XmlNode p in xml.SelectNodes("//w:body/w:p", ns))
                            list.Add(string.Concat(p.SelectNodes(".//w:r/w:t|.//w:r/w:br|.//w:r/w:tab", ns).Cast<XmlNode>().Select(n => n.LocalName == "t" ? n.InnerText : n.LocalName == "br" ? "\n" : "\t")));
                    }
                }
                catch (Exception) { }
                return list;
            }
        }

        public int PageCount { get { return 1; } }

        public void Save(string fileName)
        {
            if (Headers.Count == 0 && Body.Count == 0) { File.WriteAllBytes(fileName, _bytes); return; }
            var ms = new MemoryStream();
            ms.Write(_bytes, 0, _bytes.Length);
            try
            {
                using (var pkg = Package.Open(ms, FileMode.Open, FileAccess.ReadWrite)) Docx.Write(pkg, this);
            }
            catch (Exception ex) when (ex is FileFormatException || ex is InvalidOperationException || ex is IOException)
            {
                File.WriteAllBytes(fileName, _bytes); // not a .docx: unchanged
                return;
            }
            File.WriteAllBytes(fileName, ms.ToArray());
        }

        public void Save(string fileName, SaveFormat format)
        {
            if (format != SaveFormat.Pdf) { Save(fileName); return; }
            using (var fs = new FileStream(fileName, FileMode.Create))
            {
                var doc = new iTextSharp.text.Document();
                iTextSharp.text.pdf.PdfWriter.GetInstance(doc, fs);
                doc.Open();
                iTextSharp.text.Font font = PdfFont();
                foreach (string p in Paragraphs) doc.Add(new iTextSharp.text.Paragraph(p, font));
                if (Paragraphs.Count == 0) doc.Add(new iTextSharp.text.Paragraph(" "));
                doc.Close();
            }
        }
    }

    public partial class Document
    {
        /// <summary>The PDF text font: one that holds Vietnamese letters.</summary>
        internal static iTextSharp.text.Font PdfFont()
        {
            foreach (string path in new[] { "/usr/share/fonts/truetype/dejavu/DejaVuSans.ttf", Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.Fonts), "arial.ttf") })
                if (File.Exists(path)) return new iTextSharp.text.Font(iTextSharp.text.pdf.BaseFont.CreateFont(path, iTextSharp.text.pdf.BaseFont.IDENTITY_H, iTextSharp.text.pdf.BaseFont.EMBEDDED), 11);
            return new iTextSharp.text.Font();
        }
    }

    public partial class PageSetup { public bool DifferentFirstPageHeaderFooter { get; set; } }
    public partial class Section { public PageSetup PageSetup { get; } = new PageSetup(); }
    public partial class ParagraphFormat { public ParagraphAlignment Alignment { get; set; } }
    public partial class Font { public string Name { get; set; } public bool Bold { get; set; } public double Size { get; set; } }

    public partial class DocumentBuilder
    {
        private List<object> _target;
        public DocumentBuilder(Document doc) { Document = doc; _target = doc.Body; }
        public Document Document { get; }
        public Section CurrentSection { get; } = new Section();
        public ParagraphFormat ParagraphFormat { get; } = new ParagraphFormat();
        public Font Font { get; } = new Font();
        public void MoveToHeaderFooter(HeaderFooterType type)
        {
            Document.DifferentFirstPage |= CurrentSection.PageSetup.DifferentFirstPageHeaderFooter;
            if (!Document.Headers.ContainsKey(type)) Document.Headers[type] = new List<object>();
            _target = Document.Headers[type];
        }
        public void MoveToSection(int index) { _target = Document.Body; }
        public void Write(string text) { _target.Add(new Docx.Text { Value = text, Font = Font.Name, Bold = Font.Bold, Size = Font.Size, Alignment = ParagraphFormat.Alignment }); }
        public Drawing.Shape InsertImage(System.Drawing.Image image)
        {
            var ms = new MemoryStream();
            image.Save(ms, System.Drawing.Imaging.ImageFormat.Png);
            return _add(new Drawing.Shape { Data = ms.ToArray(), Width = image.Width * 0.75, Height = image.Height * 0.75 });
        }
        public Drawing.Shape InsertImage(byte[] imageBytes, Drawing.RelativeHorizontalPosition horzPos, double left,
            Drawing.RelativeVerticalPosition vertPos, double top, double width, double height, Drawing.WrapType wrapType)
        {
            return _add(new Drawing.Shape { Data = imageBytes, RelativeHorizontalPosition = horzPos, Left = left, RelativeVerticalPosition = vertPos, Top = top, Width = width, Height = height, WrapType = wrapType });
        }
        private Drawing.Shape _add(Drawing.Shape shape) { _target.Add(shape); return shape; }
    }
}

namespace Aspose.Words.Drawing
{
    public enum WrapType { None, Inline, TopBottom, Square, Tight, Through }
    public enum RelativeHorizontalPosition { Margin, Page, Column, Character, LeftMargin, RightMargin }
    public enum RelativeVerticalPosition { Margin, Page, Paragraph, Line, TopMargin, BottomMargin }

    public partial class Shape
    {
        public WrapType WrapType { get; set; }
        public bool BehindText { get; set; }
        public RelativeHorizontalPosition RelativeHorizontalPosition { get; set; }
        public RelativeVerticalPosition RelativeVerticalPosition { get; set; }
        public double Left { get; set; }
        public double Top { get; set; }
        public double Width { get; set; }
        public double Height { get; set; }
        internal byte[] Data;
    }
}
