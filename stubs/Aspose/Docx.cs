// Part of the Aspose.Words stand-in: writes the recorded header and body content into a .docx package
// (WordprocessingML header parts, inline pictures, header references in the section properties).
using System;
using System.Collections.Generic;
using System.IO;
using System.IO.Packaging;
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

        internal static void Write(Package pkg, Document doc)
        {
            PackagePart main = null;
            foreach (PackageRelationship r in pkg.GetRelationshipsByType(Rel + "officeDocument"))
                main = pkg.GetPart(PackUriHelper.ResolvePartUri(new Uri("/", UriKind.Relative), r.TargetUri));
            var xml = new XmlDocument { PreserveWhitespace = true };
            using (Stream s = main.GetStream()) xml.Load(s);
            var ns = new XmlNamespaceManager(xml.NameTable);
            ns.AddNamespace("w", W);
            XmlNode body = xml.SelectSingleNode("//w:body", ns);
            XmlNode sectPr = body.SelectSingleNode("w:sectPr", ns) ?? body.AppendChild(xml.CreateElement("w", "sectPr", W));

            foreach (var kv in doc.Headers)
            {
                string type = kv.Key == HeaderFooterType.HeaderFirst ? "first" : kv.Key == HeaderFooterType.HeaderEven ? "even" : "default";
                Uri uri = new Uri("/word/header" + (++_id) + ".xml", UriKind.Relative);
                PackagePart hdr = pkg.CreatePart(uri, "application/vnd.openxmlformats-officedocument.wordprocessingml.header+xml");
                string runs = _runs(hdr, kv.Value, out string jc);
                using (var w = new StreamWriter(hdr.GetStream(FileMode.Create), new UTF8Encoding(false)))
                    w.Write("<w:hdr " + _ns + "><w:p><w:pPr><w:jc w:val=\"" + jc + "\"/></w:pPr>" + runs + "</w:p></w:hdr>");
                string id = main.CreateRelationship(uri, TargetMode.Internal, Rel + "header").Id;
                foreach (XmlNode old in sectPr.SelectNodes("w:headerReference[@w:type='" + type + "']", ns)) sectPr.RemoveChild(old);
                XmlElement href = xml.CreateElement("w", "headerReference", W);
                href.SetAttribute("type", W, type);
                href.SetAttribute("id", R, id);
                sectPr.PrependChild(href);
            }
            if (doc.DifferentFirstPage && sectPr.SelectSingleNode("w:titlePg", ns) == null) sectPr.AppendChild(xml.CreateElement("w", "titlePg", W));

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
