// Stand-in additions for Aspose.Cells / Aspose.Words used by 007 IXVILIA.LIB Files.cs (footer stamps,
// image to PDF) and vExcell (mail merge): Excel footers, Word sections with their headers/footers, page setup
// values, a blank document, a PDF written through iTextSharp with the document's images and texts, and mail
// merge with regions into a .docx (Docx.Merge).
using System.Collections;
using System.Collections.Generic;
using System.IO;
using System.Linq;

namespace Aspose.Cells
{
    public enum LookInType { Values, Formulas, Comments, OnlyFormulas }

    public class FindOptions
    {
        public bool CaseSensitive { get; set; }
        public LookInType LookInType { get; set; }
        public bool SearchNext { get; set; } = true;
    }

    /// <summary>One cell: zero-based Row/Column, A1-style Name, value put by PutValue.</summary>
    public class Cell
    {
        internal Cell(int row, int column) { Row = row; Column = column; }
        public int Row { get; }
        public int Column { get; }
        public object Value { get; internal set; }
        internal bool _isPut;
        public string StringValue { get { return Value == null ? "" : System.Convert.ToString(Value, System.Globalization.CultureInfo.InvariantCulture); } }
        public string Name { get { return Cells.ColumnName(Column) + (Row + 1); } }
        public void PutValue(object value) { Value = value; _isPut = true; }
    }

    /// <summary>The cells a sheet holds in memory (created on first use).</summary>
    public class Cells
    {
        private readonly Dictionary<long, Cell> _cells = new Dictionary<long, Cell>();
        internal IEnumerable<Cell> _put { get { return _cells.Values.Where(c => c._isPut); } }

        internal static string ColumnName(int column)
        {
            string s = "";
            for (int c = column + 1; c > 0; c = (c - 1) / 26) s = (char)('A' + (c - 1) % 26) + s;
            return s;
        }

        public Cell this[int row, int column]
        {
            get
            {
                long key = (long)row << 16 | (uint)column;
                Cell c;
                if (!_cells.TryGetValue(key, out c)) _cells[key] = c = new Cell(row, column);
                return c;
            }
        }

        public Cell this[string name]
        {
            get
            {
                int i = 0, col = 0;
                for (; i < name.Length && char.IsLetter(name[i]); i++) col = col * 26 + (char.ToUpper(name[i]) - 'A' + 1);
                return this[int.Parse(name.Substring(i)) - 1, col - 1];
            }
        }

        /// <summary>First cell after <paramref name="previousCell"/> (rows, then columns) whose value equals the text; null when none.</summary>
        public Cell Find(object what, Cell previousCell, FindOptions options)
        {
            var cmp = options != null && options.CaseSensitive ? System.StringComparison.Ordinal : System.StringComparison.OrdinalIgnoreCase;
            return _cells.Values.OrderBy(c => c.Row).ThenBy(c => c.Column)
                .Where(c => previousCell == null || c.Row > previousCell.Row || (c.Row == previousCell.Row && c.Column > previousCell.Column))
                .FirstOrDefault(c => string.Equals(c.StringValue, System.Convert.ToString(what), cmp));
        }
    }

    public partial class Worksheet
    {
        internal byte[] _book;
        internal int _index;
        internal Cells _cells;
        /// <summary>The sheet's cells, read from the workbook file on first use.</summary>
        public Cells Cells { get { return _cells ?? (_cells = Xlsx.Read(_book, _index)); } }
    }

    public partial class WorkbookDesigner
    {
        public bool CalculateFormula { get; set; }
        public void Process(bool isPreserved) { }
    }

    public partial class PageSetup
    {
        internal readonly Dictionary<int, string> _footers = new Dictionary<int, string>();
        internal readonly Dictionary<int, Drawing.Picture> _footerPictures = new Dictionary<int, Drawing.Picture>();
        public void SetFooter(int section, string footerScript) { _footers[section] = footerScript; }
        public void SetFooterPicture(int section, byte[] footerPicture) { _footerPictures[section] = new Drawing.Picture(footerPicture); }
    }
}

namespace Aspose.Words
{
    public static class ConvertUtil
    {
        public static double PixelToPoint(double pixels) { return pixels * 72 / 96; }
    }

    public partial class PageSetup
    {
        public double PageWidth { get; set; } = 595.3;
        public double PageHeight { get; set; } = 841.9;
        public double LeftMargin { get; set; } = 72;
        public double RightMargin { get; set; } = 72;
        public double TopMargin { get; set; } = 72;
        public double BottomMargin { get; set; } = 72;
        public double HeaderDistance { get; set; } = 36;
    }

    public class HeaderFooter
    {
        private readonly Document _doc;
        private readonly HeaderFooterType _type;
        internal HeaderFooter(Document doc, HeaderFooterType type) { _doc = doc; _type = type; }
        public void Remove() { _doc.Headers.Remove(_type); }
    }

    public class HeaderFooterCollection
    {
        private readonly Document _doc;
        internal HeaderFooterCollection(Document doc) { _doc = doc; }
        public int Count { get { return _doc.Headers.Count; } }
        public HeaderFooter this[HeaderFooterType type] { get { return _doc.Headers.ContainsKey(type) ? new HeaderFooter(_doc, type) : null; } }
        public void RemoveAt(int index)
        {
            if (index < _doc.Headers.Count) _doc.Headers.Remove(_doc.Headers.Keys.OrderBy(k => k).ElementAt(index));
        }
    }

    public partial class Section
    {
        internal Document _doc;
        public HeaderFooterCollection HeadersFooters { get { return new HeaderFooterCollection(_doc); } }
    }

    public partial class Document : IEnumerable
    {
        /// <summary>Blank document.</summary>
        public Document() : this(new byte[0]) { }

        public IEnumerator GetEnumerator() { yield return new Section { _doc = this }; }

        public System.Collections.Generic.List<Section> Sections { get { return this.Cast<Section>().ToList(); } }

        /// <summary>Writes the document's images and texts as a PDF (any other format: the bytes as they are).</summary>
        public void Save(Stream stream, SaveFormat format)
        {
            if (format != SaveFormat.Pdf) { stream.Write(_bytes, 0, _bytes.Length); return; }
            var doc = new iTextSharp.text.Document();
            var writer = iTextSharp.text.pdf.PdfWriter.GetInstance(doc, stream);
            writer.CloseStream = false;
            doc.Open();
            iTextSharp.text.Font font = PdfFont();
            foreach (object o in Body)
            {
                Drawing.Shape s = o as Drawing.Shape;
                if (s != null)
                {
                    var img = iTextSharp.text.Image.GetInstance(s.Data);
                    img.ScaleToFit((float)s.Width, (float)s.Height);
                    doc.Add(img);
                }
                else if (o is Docx.Text) doc.Add(new iTextSharp.text.Paragraph(((Docx.Text)o).Value, font));
            }
            if (Body.Count == 0) doc.Add(new iTextSharp.text.Paragraph(" "));
            doc.Close();
        }
    }

    /// <summary>Mail merge with regions into a .docx (Docx.Merge); for any other document each row is written out as a text line.</summary>
    public class MailMerge
    {
        private readonly Document _doc;
        internal MailMerge(Document doc) { _doc = doc; }
        public void ExecuteWithRegions(System.Data.DataSet dataSet)
        {
            var ms = new MemoryStream();
            ms.Write(_doc._bytes, 0, _doc._bytes.Length);
            try
            {
                using (var pkg = System.IO.Packaging.Package.Open(ms, FileMode.Open, FileAccess.ReadWrite)) Docx.Merge(pkg, dataSet);
                _doc._bytes = ms.ToArray();
            }
            catch (System.Exception ex) when (ex is System.IO.FileFormatException || ex is System.InvalidOperationException || ex is IOException)
            {
                foreach (System.Data.DataTable t in dataSet.Tables)
                    foreach (System.Data.DataRow r in t.Rows)
                        _doc.Body.Add(new Docx.Text { Value = string.Join("\t", r.ItemArray.Select(v => System.Convert.ToString(v))) });
            }
        }
    }

    public partial class Document
    {
        public MailMerge MailMerge { get { return new MailMerge(this); } }
    }

    public partial class Font { public System.Drawing.Color Color { get; set; } }

    public partial class DocumentBuilder
    {
        public Drawing.Shape InsertImage(System.Drawing.Image image, double width, double height)
        {
            Drawing.Shape s = InsertImage(image);
            s.Width = width;
            s.Height = height;
            return s;
        }
    }
}
