// Part of the Aspose.Cells stand-in: reads a sheet's cell values (shared, inline and plain values) and writes the
// values put into cells, sheet protection, header and footer texts with their pictures (&G, a VML part named by
// legacyDrawingHF) and pictures (as a drawing) into an .xlsx package (SpreadsheetML worksheet elements in schema
// order, a DrawingML drawing part per sheet with pictures).
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Drawing;
using System.IO;
using System.IO.Packaging;
using System.Linq;
using System.Xml;

namespace Aspose.Cells
{
    internal static class Xlsx
    {
        const string S = "http://schemas.openxmlformats.org/spreadsheetml/2006/main";
        const string R = "http://schemas.openxmlformats.org/officeDocument/2006/relationships";
        const string Rel = "http://schemas.openxmlformats.org/officeDocument/2006/relationships/";
        // CT_Worksheet children after sheetData, in schema order.
        static readonly string[] _order = { "sheetData", "sheetCalcPr", "sheetProtection", "protectedRanges", "scenarios", "autoFilter", "sortState", "dataConsolidate", "customSheetViews", "mergeCells", "phoneticPr", "conditionalFormatting", "dataValidations", "hyperlinks", "printOptions", "pageMargins", "pageSetup", "headerFooter", "rowBreaks", "colBreaks", "customProperties", "cellWatches", "ignoredErrors", "smartTags", "drawing", "legacyDrawing", "legacyDrawingHF", "picture", "oleObjects", "controls", "webPublishItems", "tableParts", "extLst" };
        static int _id = 100;

        /// <summary>The values of sheet <paramref name="index"/> of an .xlsx (empty cells for any other file).</summary>
        internal static Cells Read(byte[] book, int index)
        {
            var cells = new Cells();
            try
            {
                using (var pkg = Package.Open(new MemoryStream(book), FileMode.Open, FileAccess.Read))
                {
                    PackagePart bp = pkg.GetPart(new Uri("/xl/workbook.xml", UriKind.Relative));
                    var shared = new List<string>();
                    foreach (PackageRelationship r in bp.GetRelationshipsByType(Rel + "sharedStrings"))
                        foreach (XmlElement si in _load(pkg.GetPart(PackUriHelper.ResolvePartUri(bp.Uri, r.TargetUri))).GetElementsByTagName("si", S))
                            shared.Add(_text(si));
                    var sheets = _load(bp).GetElementsByTagName("sheet", S).Cast<XmlElement>().ToList();
                    PackagePart sp = pkg.GetPart(PackUriHelper.ResolvePartUri(bp.Uri, bp.GetRelationship(sheets[index].GetAttribute("id", R)).TargetUri));
                    foreach (XmlElement c in _load(sp).GetElementsByTagName("c", S))
                    {
                        string t = c.GetAttribute("t"), v = c["v", S] == null ? null : c["v", S].InnerText;
                        if (c.GetAttribute("r") == "" || (v == null && t != "inlineStr")) continue;
                        cells[c.GetAttribute("r")].Value = t == "inlineStr" ? _text(c["is", S]) : t == "s" ? shared[int.Parse(v)] : t == "b" ? (object)(v == "1")
                            : t == "str" || t == "e" ? v : double.Parse(v, CultureInfo.InvariantCulture);
                    }
                }
            }
            catch (Exception ex) when (ex is FileFormatException || ex is InvalidOperationException || ex is IOException || ex is XmlException) { }
            return cells;
        }

        private static XmlDocument _load(PackagePart part)
        {
            var x = new XmlDocument { PreserveWhitespace = true };
            using (Stream s = part.GetStream()) x.Load(s);
            return x;
        }

        /// <summary>Text of a string item (its t, or its runs' t; phonetic runs left out).</summary>
        private static string _text(XmlElement si)
        {
            return si == null ? "" : string.Concat(si.ChildNodes.OfType<XmlElement>().Select(e => e.LocalName == "t" ? e.InnerText : e.LocalName == "r" && e["t", S] != null ? e["t", S].InnerText : ""));
        }

        /// <summary>Writes a value put into a cell into sheetData (rows and cells kept in order; the cell's style kept).</summary>
        private static void _putCell(XmlDocument x, Cell cell)
        {
            XmlElement data = (XmlElement)x.GetElementsByTagName("sheetData", S)[0];
            XmlElement row = _child(x, data, "row", cell.Row + 1, e => int.Parse(e.GetAttribute("r")), e => e.SetAttribute("r", (cell.Row + 1).ToString()));
            row.RemoveAttribute("spans");
            XmlElement c = _child(x, row, "c", cell.Column, e => new Cells()[e.GetAttribute("r")].Column, e => { });
            string style = c.GetAttribute("s");
            c.RemoveAll();
            c.SetAttribute("r", cell.Name);
            if (style != "") c.SetAttribute("s", style);
            object v = cell.Value is DateTime ? ((DateTime)cell.Value).ToOADate() : cell.Value;
            if (v == null || v as string == "") return;
            if (v is bool) c.SetAttribute("t", "b");
            else if (!(v is double || v is decimal || v is float || v is int || v is long || v is short))
            {
                c.SetAttribute("t", "inlineStr");
                XmlElement t = (XmlElement)c.AppendChild(x.CreateElement("is", S)).AppendChild(x.CreateElement("t", S));
                t.SetAttribute("xml:space", "preserve");
                t.InnerText = System.Convert.ToString(v, CultureInfo.InvariantCulture);
                return;
            }
            c.AppendChild(x.CreateElement("v", S)).InnerText = v is bool ? ((bool)v ? "1" : "0") : System.Convert.ToString(v, CultureInfo.InvariantCulture);
        }

        /// <summary>The child element with the given position, inserted in order when absent.</summary>
        private static XmlElement _child(XmlDocument x, XmlElement parent, string name, int pos, Func<XmlElement, int> posOf, Action<XmlElement> init)
        {
            XmlElement next = parent.ChildNodes.OfType<XmlElement>().Where(e => e.LocalName == name).FirstOrDefault(e => posOf(e) >= pos);
            if (next != null && posOf(next) == pos) return next;
            XmlElement added = x.CreateElement(name, S);
            init(added);
            return (XmlElement)(next == null ? parent.AppendChild(added) : parent.InsertBefore(added, next));
        }

        internal static void Write(Package pkg, Workbook wb)
        {
            PackagePart book = pkg.GetPart(new Uri("/xl/workbook.xml", UriKind.Relative));
            var bx = new XmlDocument { PreserveWhitespace = true };
            using (Stream s = book.GetStream()) bx.Load(s);
            var sheets = bx.GetElementsByTagName("sheet", S).Cast<XmlElement>().ToList();
            for (int i = 0; i < sheets.Count && i < wb.Worksheets.Count; i++)
            {
                PackageRelationship rel = book.GetRelationship(sheets[i].GetAttribute("id", R));
                PackagePart part = pkg.GetPart(PackUriHelper.ResolvePartUri(book.Uri, rel.TargetUri));
                var x = new XmlDocument { PreserveWhitespace = true };
                using (Stream s = part.GetStream()) x.Load(s);
                Worksheet ws = wb.Worksheets[i];
                if (ws._cells != null)
                    foreach (Cell c in ws._cells._put.ToList()) _putCell(x, c);
                if (ws.ProtectPassword != null)
                    _put(x, "sheetProtection", e => { if (ws.ProtectPassword != "") e.SetAttribute("password", _hash(ws.ProtectPassword)); e.SetAttribute("sheet", "1"); e.SetAttribute("objects", "1"); e.SetAttribute("scenarios", "1"); });
                PageSetup ps = ws.PageSetup;
                if (ps._headers.Count + ps._footers.Count > 0)
                    _put(x, "headerFooter", e =>
                    {
                        if (ps._headers.Count > 0) e.AppendChild(x.CreateElement("oddHeader", S)).InnerText = _headerFooter(ps._headers, ps._headerPictures);
                        if (ps._footers.Count > 0) e.AppendChild(x.CreateElement("oddFooter", S)).InnerText = _headerFooter(ps._footers, ps._footerPictures);
                    });
                // Header/footer pictures: one VML shape each, named by place (LH, CH, RH, LF, CF, RF).
                var hf = ps._headerPictures.Where(k => ps._headers.ContainsKey(k.Key)).Select(k => new { id = "LCR"[Math.Min(k.Key, 2)] + "H", pic = k.Value })
                    .Concat(ps._footerPictures.Where(k => ps._footers.ContainsKey(k.Key)).Select(k => new { id = "LCR"[Math.Min(k.Key, 2)] + "F", pic = k.Value })).ToList();
                if (hf.Count > 0)
                {
                    Uri vu = new Uri("/xl/drawings/vmlDrawing" + (++_id) + ".vml", UriKind.Relative);
                    PackagePart vp = pkg.CreatePart(vu, "application/vnd.openxmlformats-officedocument.vmlDrawing");
                    string shapes = "";
                    foreach (var p in hf)
                    {
                        Uri iu = new Uri("/xl/media/image" + (++_id) + ".png", UriKind.Relative);
                        using (Stream s = pkg.CreatePart(iu, "image/png").GetStream(FileMode.Create)) s.Write(p.pic.Data, 0, p.pic.Data.Length);
                        Size size;
                        using (var img = Image.FromStream(new MemoryStream(p.pic.Data))) size = img.Size;
                        shapes += "<v:shape id=\"" + p.id + "\" o:spid=\"_x0000_s" + (1024 + _id) + "\" type=\"#_x0000_t75\" style=\"position:absolute;margin-left:0;margin-top:0;width:"
                            + (p.pic.Width > 0 ? p.pic.Width : size.Width) * 0.75 + "pt;height:" + (p.pic.Height > 0 ? p.pic.Height : size.Height) * 0.75 + "pt;z-index:1\"><v:imagedata o:relid=\""
                            + vp.CreateRelationship(iu, TargetMode.Internal, Rel + "image").Id + "\" o:title=\"" + p.id + "\"/><o:lock v:ext=\"edit\" rotation=\"t\"/></v:shape>";
                    }
                    using (var w = new StreamWriter(vp.GetStream(FileMode.Create)))
                        w.Write("<xml xmlns:v=\"urn:schemas-microsoft-com:vml\" xmlns:o=\"urn:schemas-microsoft-com:office:office\" xmlns:x=\"urn:schemas-microsoft-com:office:excel\">"
                            + "<o:shapelayout v:ext=\"edit\"><o:idmap v:ext=\"edit\" data=\"1\"/></o:shapelayout><v:shapetype id=\"_x0000_t75\" coordsize=\"21600,21600\" o:spt=\"75\" o:preferrelative=\"t\" path=\"m@4@5l@4@11@9@11@9@5xe\" filled=\"f\" stroked=\"f\">"
                            + "<v:stroke joinstyle=\"miter\"/><v:path o:extrusionok=\"f\" gradientshapeok=\"t\" o:connecttype=\"rect\"/><o:lock v:ext=\"edit\" aspectratio=\"t\"/></v:shapetype>" + shapes + "</xml>");
                    string vid = part.CreateRelationship(vu, TargetMode.Internal, Rel + "vmlDrawing").Id;
                    _put(x, "legacyDrawingHF", e => e.SetAttribute("id", R, vid));
                }
                if (ws.Pictures._list.Count > 0)
                {
                    Uri du = new Uri("/xl/drawings/drawing" + (++_id) + ".xml", UriKind.Relative);
                    PackagePart dp = pkg.CreatePart(du, "application/vnd.openxmlformats-officedocument.drawing+xml");
                    string anchors = "";
                    foreach (Drawing.Picture p in ws.Pictures._list)
                    {
                        Uri iu = new Uri("/xl/media/image" + (++_id) + ".png", UriKind.Relative);
                        using (Stream s = pkg.CreatePart(iu, "image/png").GetStream(FileMode.Create)) s.Write(p.Data, 0, p.Data.Length);
                        string rid = dp.CreateRelationship(iu, TargetMode.Internal, Rel + "image").Id;
                        Size size;
                        using (var img = Image.FromStream(new MemoryStream(p.Data))) size = img.Size;
                        anchors += "<xdr:oneCellAnchor><xdr:from><xdr:col>" + p.Column + "</xdr:col><xdr:colOff>0</xdr:colOff><xdr:row>" + p.Row + "</xdr:row><xdr:rowOff>0</xdr:rowOff></xdr:from>"
                            + "<xdr:ext cx=\"" + size.Width * 9525L + "\" cy=\"" + size.Height * 9525L + "\"/><xdr:pic><xdr:nvPicPr><xdr:cNvPr id=\"" + _id + "\" name=\"Picture " + _id + "\"/><xdr:cNvPicPr/></xdr:nvPicPr>"
                            + "<xdr:blipFill><a:blip r:embed=\"" + rid + "\"/><a:stretch><a:fillRect/></a:stretch></xdr:blipFill><xdr:spPr><a:prstGeom prst=\"rect\"><a:avLst/></a:prstGeom></xdr:spPr></xdr:pic><xdr:clientData/></xdr:oneCellAnchor>";
                    }
                    using (var w = new StreamWriter(dp.GetStream(FileMode.Create)))
                        w.Write("<xdr:wsDr xmlns:xdr=\"http://schemas.openxmlformats.org/drawingml/2006/spreadsheetDrawing\" xmlns:a=\"http://schemas.openxmlformats.org/drawingml/2006/main\" xmlns:r=\"" + R + "\">" + anchors + "</xdr:wsDr>");
                    string did = part.CreateRelationship(du, TargetMode.Internal, Rel + "drawing").Id;
                    _put(x, "drawing", e => e.SetAttribute("id", R, did));
                }
                using (Stream s = part.GetStream(FileMode.Create)) x.Save(s);
            }
        }

        /// <summary>Header or footer text by section (&amp;L, &amp;C, &amp;R); &amp;G stays only where the section has a picture.</summary>
        private static string _headerFooter(Dictionary<int, string> texts, Dictionary<int, Drawing.Picture> pictures)
        {
            string[] code = { "&L", "&C", "&R" };
            return string.Concat(texts.OrderBy(k => k.Key).Select(k => code[Math.Min(k.Key, 2)] + (pictures.ContainsKey(k.Key) ? k.Value : k.Value.Replace("&G", ""))));
        }

        /// <summary>Replaces or inserts the worksheet element at its place in the schema order.</summary>
        private static void _put(XmlDocument x, string name, Action<XmlElement> fill)
        {
            XmlElement root = x.DocumentElement;
            foreach (XmlNode old in root.ChildNodes.Cast<XmlNode>().Where(n => n.LocalName == name).ToList()) root.RemoveChild(old);
            XmlElement e = x.CreateElement(name, S);
            fill(e);
            int pos = Array.IndexOf(_order, name);
            XmlNode after = root.ChildNodes.Cast<XmlNode>().FirstOrDefault(n => Array.IndexOf(_order, n.LocalName) > pos);
            if (after != null) root.InsertBefore(e, after); else root.AppendChild(e);
        }

        /// <summary>Excel's legacy 16-bit sheet password hash.</summary>
        private static string _hash(string password)
        {
            int hash = 0;
            for (int i = password.Length - 1; i >= 0; i--)
            {
                hash = ((hash >> 14) & 0x01) | ((hash << 1) & 0x7fff);
                hash ^= password[i];
            }
            hash = ((hash >> 14) & 0x01) | ((hash << 1) & 0x7fff);
            hash ^= password.Length ^ 0xCE4B;
            return hash.ToString("X4");
        }
    }
}
