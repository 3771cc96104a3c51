// Stand-in for the DevExpress XtraReports layout files (SaveLayout, SaveLayoutToXml, LoadLayout, FromStream): the
// stand-in's own plain XML — each control with its type, its settable properties, its bindings and its children.
// Layouts saved by the real product are not in this format and are refused.
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.Drawing.Imaging;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Xml.Linq;
using DevExpress.Utils;
using DevExpress.XtraPrinting;

namespace DevExpress.XtraReports.UI
{
    public partial class XtraReport
    {
        const string _layoutRoot = "XtraReportsLayout";

        public void SaveLayout(string path) { using (FileStream fs = File.Create(path)) SaveLayout(fs); }
        public void SaveLayout(Stream stream) { SaveLayoutToXml(stream); }
        public void SaveLayoutToXml(string path) { SaveLayout(path); }

        public void SaveLayoutToXml(Stream stream)
        {
            XElement report = _saveControl(this, null);
            report.Add(_saveProperties(Watermark, new XElement("Watermark")));
            foreach (XRCrossBandControl c in CrossBandControls)
            {
                XElement x = _saveControl(c, "CrossBand");
                x.Add(new XAttribute("StartBand", c.StartBand?.Name ?? ""), new XAttribute("EndBand", c.EndBand?.Name ?? ""));
                report.Add(x);
            }
            new XDocument(new XElement(_layoutRoot, new XAttribute("Version", "1"), report)).Save(stream);
        }

        public void LoadLayout(string path) { using (FileStream fs = File.OpenRead(path)) LoadLayout(fs); }

        /// <summary>Replaces this report's bands, controls and settings with those of a layout in the stand-in's format.</summary>
        public void LoadLayout(Stream stream)
        {
            if (stream.CanSeek) stream.Position = 0;
            XDocument doc;
            try { doc = XDocument.Load(stream); }
            catch (Exception ex) { throw new InvalidDataException("The layout is not in the report stand-in's format.", ex); }
            if (doc.Root?.Name != _layoutRoot) throw new InvalidDataException("The layout is not in the report stand-in's format.");
            XElement report = doc.Root.Element("Control");
            Bands.Clear();
            Controls.Clear();
            CrossBandControls.Clear();
            Pages.Clear();
            _loadInto(this, report);
            XElement watermark = report.Element("Watermark");
            if (watermark != null) _loadProperties(Watermark, watermark);
            foreach (XElement x in report.Elements("Control").Where(e => (string)e.Attribute("In") == "CrossBand"))
            {
                XRCrossBandControl c = (XRCrossBandControl)_loadControl(x);
                c.StartBand = FindControl((string)x.Attribute("StartBand"), false) as Band;
                c.EndBand = FindControl((string)x.Attribute("EndBand"), false) as Band;
                CrossBandControls.Add(c);
            }
        }

        public static XtraReport FromStream(Stream stream, bool loadState)
        {
            XtraReport report = new XtraReport();
            report.LoadLayout(stream);
            return report;
        }

        public static XtraReport FromFile(string path, bool loadState) { using (FileStream fs = File.OpenRead(path)) return FromStream(fs, loadState); }

        static XElement _saveControl(XRControl c, string place)
        {
            XElement x = new XElement("Control", new XAttribute("Type", c is XtraReport ? typeof(XtraReport).FullName : c.GetType().FullName));
            if (place != null) x.Add(new XAttribute("In", place));
            _saveProperties(c, x);
            foreach (XRBinding b in c.DataBindings)
                x.Add(new XElement("Binding", new XAttribute("Property", b.PropertyName ?? ""), new XAttribute("Member", b.DataMember ?? ""), new XAttribute("Format", b.FormatString ?? "")));
            if (c is XtraReportBase r) foreach (Band b in r.Bands) x.Add(_saveControl(b, "Bands"));
            if (c is Band band) foreach (SubBand b in band.SubBands) x.Add(_saveControl(b, "SubBands"));
            if (c is XRTable t) foreach (XRTableRow row in t.Rows) x.Add(_saveControl(row, "Rows"));
            if (c is XRTableRow tr) foreach (XRTableCell cell in tr.Cells) x.Add(_saveControl(cell, "Cells"));
            foreach (XRControl child in c.Controls) x.Add(_saveControl(child, "Controls"));
            return x;
        }

        static XRControl _loadControl(XElement x)
        {
            Type type = typeof(XRControl).Assembly.GetType((string)x.Attribute("Type")) ?? Type.GetType((string)x.Attribute("Type"), true);
            XRControl c = (XRControl)Activator.CreateInstance(type);
            _loadInto(c, x);
            return c;
        }

        static void _loadInto(XRControl c, XElement x)
        {
            _loadProperties(c, x);
            foreach (XElement b in x.Elements("Binding"))
                c.DataBindings.Add(new XRBinding((string)b.Attribute("Property"), null, (string)b.Attribute("Member"), (string)b.Attribute("Format") == "" ? null : (string)b.Attribute("Format")));
            foreach (XElement child in x.Elements("Control"))
            {
                switch ((string)child.Attribute("In"))
                {
                    case "Bands": ((XtraReportBase)c).Bands.Add((Band)_loadControl(child)); break;
                    case "SubBands": ((Band)c).SubBands.Add((SubBand)_loadControl(child)); break;
                    case "Rows": ((XRTable)c).Rows.Add((XRTableRow)_loadControl(child)); break;
                    case "Cells": ((XRTableRow)c).Cells.Add((XRTableCell)_loadControl(child)); break;
                    case "Controls": c.Controls.Add(_loadControl(child)); break;
                }
            }
        }

        /// <summary>The stand-in's own settable, visible properties of simple value types.</summary>
        static IEnumerable<PropertyInfo> _layoutProperties(object o)
        {
            return o.GetType().GetProperties(BindingFlags.Public | BindingFlags.Instance)
                .Where(p => p.CanRead && p.CanWrite && p.GetIndexParameters().Length == 0 && p.DeclaringType.Assembly == typeof(XRControl).Assembly
                    && p.GetCustomAttribute<BrowsableAttribute>()?.Browsable != false
                    && (p.PropertyType == typeof(Image) || p.PropertyType == typeof(PointFloat) || p.PropertyType == typeof(PaddingInfo) || TypeDescriptor.GetConverter(p.PropertyType).CanConvertFrom(typeof(string))));
        }

        /// <summary>Writes the properties whose values differ from those of a new object of the same type.</summary>
        static XElement _saveProperties(object o, XElement x)
        {
            object fresh = Activator.CreateInstance(o is XtraReport ? typeof(XtraReport) : o.GetType());
            foreach (PropertyInfo p in _layoutProperties(o))
            {
                object v = p.GetValue(o);
                if (v == null || (!(v is Image) && Equals(v, p.GetValue(fresh)))) continue;
                string s;
                if (v is Image img) using (MemoryStream ms = new MemoryStream()) { img.Save(ms, ImageFormat.Png); s = Convert.ToBase64String(ms.ToArray()); }
                else if (v is PointFloat || v is PaddingInfo) s = v.ToString();
                else s = TypeDescriptor.GetConverter(p.PropertyType).ConvertToInvariantString(v);
                x.Add(new XElement("Property", new XAttribute("Name", p.Name), new XAttribute("Value", s)));
            }
            return x;
        }

        static void _loadProperties(object o, XElement x)
        {
            Dictionary<string, PropertyInfo> props = _layoutProperties(o).GroupBy(p => p.Name).ToDictionary(g => g.Key, g => g.First());
            foreach (XElement e in x.Elements("Property"))
            {
                if (!props.TryGetValue((string)e.Attribute("Name"), out PropertyInfo p)) continue;
                string s = (string)e.Attribute("Value");
                object v;
                if (p.PropertyType == typeof(Image)) v = Image.FromStream(new MemoryStream(Convert.FromBase64String(s)));
                else if (p.PropertyType == typeof(PointFloat)) v = PointFloat.Parse(s);
                else if (p.PropertyType == typeof(PaddingInfo)) v = PaddingInfo.Parse(s);
                else v = TypeDescriptor.GetConverter(p.PropertyType).ConvertFromInvariantString(s);
                p.SetValue(o, v);
            }
        }
    }
}
