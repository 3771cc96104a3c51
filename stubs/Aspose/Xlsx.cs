// Part of the Aspose.Cells stand-in: writes sheet protection, header text and pictures into an .xlsx package
// (SpreadsheetML worksheet elements in schema order, a DrawingML drawing part per sheet with pictures).
using System;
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
                if (ws.ProtectPassword != null)
                    _put(x, "sheetProtection", e => { if (ws.ProtectPassword != "") e.SetAttribute("password", _hash(ws.ProtectPassword)); e.SetAttribute("sheet", "1"); e.SetAttribute("objects", "1"); e.SetAttribute("scenarios", "1"); });
                if (ws.PageSetup._headers.Count > 0)
                    _put(x, "headerFooter", e =>
                    {
                        string[] code = { "&L", "&C", "&R" };
                        XmlElement h = x.CreateElement("oddHeader", S);
                        h.InnerText = string.Concat(ws.PageSetup._headers.OrderBy(k => k.Key).Select(k => code[Math.Min(k.Key, 2)] + k.Value.Replace("&G", "")));
                        e.AppendChild(h);
                    });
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
