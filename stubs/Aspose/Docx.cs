// Part of the Aspose.Words stand-in: writes the recorded header and body content into a .docx package
// (WordprocessingML header and footer parts, inline pictures, their references in the section properties), and merges a
// DataSet into the document's MERGEFIELDs (simple fields) with regions.
using System;
using System.Collections.Generic;
using System.Data;
using System.IO;
using System.IO.Packaging;
using System.Linq;
using System.Security;
using System.Text;
using System.Xml;

namespace Aspose.Words
{
    internal static class Docx
    {
        internal class Text { public string Value, Font; public bool Bold; public double Size; public ParagraphAlignment Alignment; }

        const string W = "http://schemas.openxmlformats.org/wordprocessingml/2006/main";
        const string R = "http://schemas.openxmlformats.org/officeDocument/2006/relationships";
        const string Rel = "http://schemas.openxmlformats.org/officeDocument/2006/relationships/";
        static int _id = 100;

        private static PackagePart _main(Package pkg)
        {
            PackagePart main = null;
            foreach (PackageRelationship r in pkg.GetRelationshipsByType(Rel + "officeDocument"))
                main = pkg.GetPart(PackUriHelper.ResolvePartUri(new Uri("/", UriKind.Relative), r.TargetUri));
            return main;
        }

        /// <summary>
        /// Mail merge with regions: the body paragraphs between the fields TableStart:&lt;table&gt; and TableEnd:&lt;table&gt;
        /// are repeated for each row of a table that has no parent (for a child table: each child row of the row being
        /// merged, inside its parent's region), and each MERGEFIELD naming one of the table's columns becomes the row's value.
        /// </summary>
        internal static void Merge(Package pkg, DataSet ds)
        {
            PackagePart main = _main(pkg);
            var xml = new XmlDocument { PreserveWhitespace = true };
            using (Stream s = main.GetStream()) xml.Load(s);
            XmlNode body = xml.GetElementsByTagName("body", W)[0];
            foreach (DataTable t in ds.Tables)
                if (t.ParentRelations.Count == 0) _region(body, t, t.Rows.Cast<DataRow>());
            using (Stream s = main.GetStream(FileMode.Create)) xml.Save(s);
        }

        private static string _field(XmlElement fld)
        {
            string[] instr = fld.GetAttribute("instr", W).Split(new[] { ' ' }, StringSplitOptions.RemoveEmptyEntries);
            return instr.Length > 1 && instr[0] == "MERGEFIELD" ? instr[1] : null;
        }

        private static List<XmlElement> _fields(XmlNode n) { return n.SelectNodes(".//*[local-name()='fldSimple']").Cast<XmlElement>().ToList(); }

        private static void _region(XmlNode parent, DataTable t, IEnumerable<DataRow> rows)
        {
            Func<string, XmlNode> marker = m => parent.ChildNodes.Cast<XmlNode>().FirstOrDefault(n => _fields(n).Any(f => _field(f) == m + ":" + t.TableName));
            XmlNode start = marker("TableStart"), end = marker("TableEnd");
            if (start == null || end == null) return;
            var block = new List<XmlNode>();
            for (XmlNode n = start.NextSibling; n != null && n != end; n = n.NextSibling) block.Add(n);
            foreach (DataRow row in rows)
            {
                XmlElement copy = parent.OwnerDocument.CreateElement("copy");
                foreach (XmlNode n in block) copy.AppendChild(n.CloneNode(true));
                foreach (DataRelation rel in t.ChildRelations) _region(copy, rel.ChildTable, row.GetChildRows(rel));
                foreach (XmlElement f in _fields(copy).Where(f => _field(f) != null && t.Columns.Contains(_field(f))))
                {
                    // The field's first run keeps its formatting; its text becomes the value (lines split by breaks).
                    XmlElement run = (XmlElement)(f.SelectSingleNode("*[local-name()='r']") ?? parent.OwnerDocument.CreateElement("w", "r", W)).CloneNode(true);
                    foreach (XmlNode old in run.ChildNodes.Cast<XmlNode>().Where(n => n.LocalName != "rPr").ToList()) run.RemoveChild(old);
                    string[] lines = System.Convert.ToString(row[_field(f)]).Split('\n');
                    for (int i = 0; i < lines.Length; i++)
                    {
                        if (i > 0) run.AppendChild(parent.OwnerDocument.CreateElement("w", "br", W));
                        XmlElement text = (XmlElement)run.AppendChild(parent.OwnerDocument.CreateElement("w", "t", W));
                        text.SetAttribute("xml:space", "preserve");
                        text.InnerText = lines[i];
                    }
                    f.ParentNode.ReplaceChild(run, f);
                }
                while (copy.FirstChild != null) parent.InsertBefore(copy.FirstChild, start);
            }
            foreach (XmlNode n in block.Concat(new[] { start, end })) parent.RemoveChild(n);
        }

        internal static void Write(Package pkg, Document doc)
        {
            PackagePart main = _main(pkg);
            var xml = new XmlDocument { PreserveWhitespace = true };
            using (Stream s = main.GetStream()) xml.Load(s);
            var ns = new XmlNamespaceManager(xml.NameTable);
            ns.AddNamespace("w", W);
            XmlNode body = xml.SelectSingleNode("//w:body", ns);
            XmlNode sectPr = body.SelectSingleNode("w:sectPr", ns) ?? body.AppendChild(xml.CreateElement("w", "sectPr", W));

            foreach (var kv in doc.Headers)
            {
                string key = kv.Key.ToString(), type = key.EndsWith("First") ? "first" : key.EndsWith("Even") ? "even" : "default";
                string kind = key.StartsWith("Footer") ? "footer" : "header", tag = kind == "footer" ? "w:ftr" : "w:hdr";
                Uri uri = new Uri("/word/" + kind + (++_id) + ".xml", UriKind.Relative);
                PackagePart hdr = pkg.CreatePart(uri, "application/vnd.openxmlformats-officedocument.wordprocessingml." + kind + "+xml");
                string runs = _runs(hdr, kv.Value, out string jc);
                using (var w = new StreamWriter(hdr.GetStream(FileMode.Create), new UTF8Encoding(false)))
                    w.Write("<" + tag + " " + _ns + "><w:p><w:pPr><w:jc w:val=\"" + jc + "\"/></w:pPr>" + runs + "</w:p></" + tag + ">");
                string id = main.CreateRelationship(uri, TargetMode.Internal, Rel + kind).Id;
                foreach (XmlNode old in sectPr.SelectNodes("w:" + kind + "Reference[@w:type='" + type + "']", ns)) sectPr.RemoveChild(old);
                XmlElement href = xml.CreateElement("w", kind + "Reference", W);
                href.SetAttribute("type", W, type);
                href.SetAttribute("id", R, id);
                sectPr.PrependChild(href);
            }
            if (doc.DifferentFirstPage && sectPr.SelectSingleNode("w:titlePg", ns) == null)
                sectPr.InsertBefore(xml.CreateElement("w", "titlePg", W), sectPr.SelectSingleNode("w:textDirection|w:bidi|w:rtlGutter|w:docGrid|w:printerSettings|w:sectPrChange", ns)); // schema order

            if (doc.Body.Count > 0)
            {
                var frag = new XmlDocument();
                frag.LoadXml("<w:p " + _ns + ">" + _runs(main, doc.Body, out string jc) + "</w:p>");
                body.PrependChild(xml.ImportNode(frag.DocumentElement, true));
            }
            using (Stream s = main.GetStream(FileMode.Create)) xml.Save(s);
        }

        const string _ns = "xmlns:w=\"" + W + "\" xmlns:r=\"" + R + "\" xmlns:wp=\"http://schemas.openxmlformats.org/drawingml/2006/wordprocessingDrawing\" xmlns:a=\"http://schemas.openxmlformats.org/drawingml/2006/main\" xmlns:pic=\"http://schemas.openxmlformats.org/drawingml/2006/picture\"";

        private static string _runs(PackagePart part, List<object> items, out string jc)
        {
            jc = "left";
            var sb = new StringBuilder();
            foreach (object o in items)
            {
                if (o is Text t)
                {
                    jc = t.Alignment.ToString().ToLowerInvariant() == "justify" ? "both" : t.Alignment.ToString().ToLowerInvariant();
                    sb.Append("<w:r><w:rPr>" + (t.Font != null ? "<w:rFonts w:ascii=\"" + SecurityElement.Escape(t.Font) + "\" w:hAnsi=\"" + SecurityElement.Escape(t.Font) + "\"/>" : "")
                        + (t.Bold ? "<w:b/>" : "") + (t.Size > 0 ? "<w:sz w:val=\"" + (int)(t.Size * 2) + "\"/>" : "") + "</w:rPr><w:t xml:space=\"preserve\">" + SecurityElement.Escape(t.Value) + "</w:t></w:r>");
                }
                else if (o is Drawing.Shape p)
                {
                    Uri img = new Uri("/word/media/image" + (++_id) + ".png", UriKind.Relative);
                    PackagePart ip = part.Package.CreatePart(img, "image/png");
                    using (Stream s = ip.GetStream(FileMode.Create)) s.Write(p.Data, 0, p.Data.Length);
                    string rid = part.CreateRelationship(img, TargetMode.Internal, Rel + "image").Id;
                    long cx = (long)(p.Width * 12700), cy = (long)(p.Height * 12700);
                    sb.Append("<w:r><w:drawing><wp:inline><wp:extent cx=\"" + cx + "\" cy=\"" + cy + "\"/><wp:docPr id=\"" + _id + "\" name=\"Picture " + _id + "\"/>"
                        + "<a:graphic><a:graphicData uri=\"http://schemas.openxmlformats.org/drawingml/2006/picture\"><pic:pic><pic:nvPicPr><pic:cNvPr id=\"" + _id + "\" name=\"image.png\"/><pic:cNvPicPr/></pic:nvPicPr>"
                        + "<pic:blipFill><a:blip r:embed=\"" + rid + "\"/><a:stretch><a:fillRect/></a:stretch></pic:blipFill><pic:spPr><a:xfrm><a:off x=\"0\" y=\"0\"/><a:ext cx=\"" + cx + "\" cy=\"" + cy + "\"/></a:xfrm>"
                        + "<a:prstGeom prst=\"rect\"><a:avLst/></a:prstGeom></pic:spPr></pic:pic></a:graphicData></a:graphic></wp:inline></w:drawing></w:r>");
                }
            }
            return sb.ToString();
        }
    }
}
