// Stand-in for Aspose.Cells (office engine, not to be used): the members that 003 (Files, Publib) call.
// A Workbook keeps the file's bytes and one Worksheet per sheet of an .xlsx (xl/workbook.xml), whose cells are read from
// the sheet part on first use; for an .xlsx, Save
// writes cell values, sheet protection, header and footer texts with their pictures, and pictures (as a drawing) through
// System.IO.Packaging (Xlsx.cs). Other formats are written back unchanged.
using System;
using System.Collections;
using System.Collections.Generic;
using System.IO;
using System.IO.Packaging;
using System.Xml;

namespace Aspose.Cells
{
    public enum ProtectionType { All, Contents, Objects, Scenarios, Structure, Windows, None }

    public partial class Workbook
    {
        private readonly byte[] _bytes;
        public Workbook(string file)
        {
            _bytes = File.ReadAllBytes(file);
            int count = 1;
            try
            {
                using (var pkg = Package.Open(new MemoryStream(_bytes), FileMode.Open, FileAccess.Read))
                {
                    var xml = new XmlDocument();
                    xml.Load(pkg.GetPart(new Uri("/xl/workbook.xml", UriKind.Relative)).GetStream());
                    count = Math.Max(1, xml.GetElementsByTagName("sheet").Count);
                }
            }
            catch (Exception) { }
            for (int i = 0; i < count; i++) Worksheets.Add(new Worksheet { _book = _bytes, _index = i });
        }
        public WorksheetCollection Worksheets { get; } = new WorksheetCollection();
        public void Save(string file)
        {
            var ms = new MemoryStream();
            ms.Write(_bytes, 0, _bytes.Length);
            try
            {
                using (var pkg = Package.Open(ms, FileMode.Open, FileAccess.ReadWrite)) Xlsx.Write(pkg, this);
            }
            catch (Exception ex) when (ex is FileFormatException || ex is InvalidOperationException || ex is IOException)
            {
                File.WriteAllBytes(file, _bytes); // not an .xlsx: unchanged
                return;
            }
            File.WriteAllBytes(file, ms.ToArray());
        }
    }

    public partial class WorkbookDesigner { public Workbook Workbook { get; set; } }

    public partial class WorksheetCollection : IEnumerable
    {
        private readonly List<Worksheet> _list = new List<Worksheet>();
        internal void Add(Worksheet ws) { _list.Add(ws); }
        public int Count { get { return _list.Count; } }
        public Worksheet this[int index] { get { return _list[index]; } }
        public IEnumerator GetEnumerator() { return _list.GetEnumerator(); }
    }

    public partial class Worksheet
    {
        public PageSetup PageSetup { get; } = new PageSetup();
        public Drawing.PictureCollection Pictures { get; } = new Drawing.PictureCollection();
        internal string ProtectPassword;
        public void Protect(ProtectionType type, string password, string oldPassword) { ProtectPassword = password ?? ""; }
    }

    public partial class PageSetup
    {
        internal readonly Dictionary<int, Drawing.Picture> _headerPictures = new Dictionary<int, Drawing.Picture>();
        internal readonly Dictionary<int, string> _headers = new Dictionary<int, string>();
        public void SetHeader(int section, string headerScript) { _headers[section] = headerScript; }
        public void SetHeaderPicture(int section, byte[] headerPicture) { _headerPictures[section] = new Drawing.Picture(headerPicture); }
        public Drawing.Picture GetPicture(bool isHeader, int section)
        {
            Drawing.Picture pic;
            return isHeader && _headerPictures.TryGetValue(section, out pic) ? pic : null;
        }
    }
}

namespace Aspose.Cells.Drawing
{
    public partial class Picture
    {
        public Picture(byte[] data) { Data = data; }
        public byte[] Data { get; }
        internal int Row, Column;
        public int Width { get; set; }
        public int Height { get; set; }
    }

    public partial class PictureCollection
    {
        internal readonly List<Picture> _list = new List<Picture>();
        public int Add(int upperLeftRow, int upperLeftColumn, Stream stream)
        {
            var ms = new MemoryStream(); stream.Position = 0; stream.CopyTo(ms);
            _list.Add(new Picture(ms.ToArray()) { Row = upperLeftRow, Column = upperLeftColumn });
            return _list.Count - 1;
        }
    }
}
