// Stand-in for DevExpress.XtraReports.UI (DevExpress XtraReports): the report object model — controls, bands,
// data bindings and XtraReport itself. The document is made in XtraReports.Document.cs, the layout format is in
// XtraReports.Layout.cs and the exports are in XtraReports.Export.cs.
using System;
using System.Collections;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.Drawing.Printing;
using System.Linq;
using DevExpress.Utils;
using DevExpress.XtraPrinting;

namespace DevExpress.XtraReports.UI
{
    public enum ReportUnit { HundredthsOfAnInch, TenthsOfAMillimeter, Pixels }
    public enum PageBreak { None, BeforeBand, AfterBand, BeforeBandExceptFirstEntry, AfterBandExceptLastEntry }
    public enum VerticalAnchorStyles { None = 0, Top = 1, Bottom = 2, Both = 3 }

    public class PrintOnPageEventArgs : EventArgs
    {
        public PrintOnPageEventArgs(int pageIndex, int pageCount) { PageIndex = pageIndex; PageCount = pageCount; }
        public int PageIndex { get; }
        public int PageCount { get; }
        public bool Cancel { get; set; }
    }
    public delegate void PrintOnPageEventHandler(object sender, PrintOnPageEventArgs e);

    public class StylePriority
    {
        public bool UseFont { get; set; } = true;
        public bool UseTextAlignment { get; set; } = true;
        public bool UsePadding { get; set; } = true;
        public bool UseBorders { get; set; } = true;
        public bool UseBorderDashStyle { get; set; } = true;
        public bool UseBorderColor { get; set; } = true;
        public bool UseForeColor { get; set; } = true;
        public bool UseBackColor { get; set; } = true;
    }

    /// <summary>Binds a control property (Text) to a data member path such as "Products.OrderDetails.STT".</summary>
    public class XRBinding
    {
        public XRBinding(string propertyName, object dataSource, string dataMember) { PropertyName = propertyName; DataSource = dataSource; DataMember = dataMember; }
        public XRBinding(string propertyName, object dataSource, string dataMember, string formatString) : this(propertyName, dataSource, dataMember) { FormatString = formatString; }
        public string PropertyName { get; set; }
        public object DataSource { get; set; }
        public string DataMember { get; set; }
        public string FormatString { get; set; }
    }

    public class XRBindingCollection : List<XRBinding>
    {
        public void AddRange(XRBinding[] bindings) { base.AddRange(bindings); }
        public XRBinding this[string propertyName] { get { return this.FirstOrDefault(b => b.PropertyName == propertyName); } }
    }

    public class XRControlCollection : IEnumerable<XRControl>
    {
        readonly XRControl _owner;
        readonly List<XRControl> _items = new List<XRControl>();
        public XRControlCollection(XRControl owner) { _owner = owner; }
        public int Count { get { return _items.Count; } }
        public XRControl this[int index] { get { return _items[index]; } }
        public XRControl this[string name] { get { return _items.FirstOrDefault(c => c.Name == name); } }
        public void Add(XRControl control) { control.Parent = _owner; _items.Add(control); }
        public void AddRange(XRControl[] controls) { foreach (XRControl c in controls) Add(c); }
        public void Remove(XRControl control) { _items.Remove(control); }
        public void Clear() { _items.Clear(); }
        public bool Contains(XRControl control) { return _items.Contains(control); }
        public IEnumerator<XRControl> GetEnumerator() { return _items.ToList().GetEnumerator(); }
        IEnumerator IEnumerable.GetEnumerator() { return GetEnumerator(); }
    }

    /// <summary>Base of every report element: name, place and size in report units, look, bindings and children.</summary>
    public class XRControl : Component, ISupportInitialize
    {
        PointFloat _location;
        SizeF _size = new SizeF(100f, 23f);

        public XRControl() { Controls = new XRControlCollection(this); }

        public string Name { get; set; }
        public virtual string Text { get; set; }
        public bool Visible { get; set; } = true;
        public float Dpi { get; set; } = 100f;
        public Font Font { get; set; }
        public Color ForeColor { get; set; } = Color.Empty;
        public Color BackColor { get; set; } = Color.Empty;
        public Color BorderColor { get; set; } = Color.Black;
        public BorderSide Borders { get; set; }
        public float BorderWidth { get; set; } = 1f;
        public BorderDashStyle BorderDashStyle { get; set; }
        public PaddingInfo Padding { get; set; }
        public TextAlignment TextAlignment { get; set; }
        public string NavigateUrl { get; set; }
        public string Target { get; set; }
        public bool CanGrow { get; set; } = true;
        public bool Multiline { get; set; }
        public bool WordWrap { get; set; } = true;
        public bool AutoWidth { get; set; }
        public bool KeepTogether { get; set; }
        public bool LockedInUserDesigner { get; set; }
        public VerticalAnchorStyles AnchorVertical { get; set; }

        public PointFloat LocationFloat { get { return _location; } set { _location = value; } }
        [Browsable(false)] public PointF LocationF { get { return _location; } set { _location = value; } }
        public SizeF SizeF { get { return _size; } set { _size = value; } }
        [Browsable(false)] public float WidthF { get { return _size.Width; } set { _size = new SizeF(value, _size.Height); } }
        [Browsable(false)] public virtual float HeightF { get { return _size.Height; } set { _size = new SizeF(_size.Width, value); } }
        [Browsable(false)] public int Left { get { return (int)_location.X; } set { _location = new PointFloat(value, _location.Y); } }
        [Browsable(false)] public int Top { get { return (int)_location.Y; } set { _location = new PointFloat(_location.X, value); } }
        [Browsable(false)] public int Width { get { return (int)_size.Width; } set { WidthF = value; } }
        [Browsable(false)] public int Height { get { return (int)_size.Height; } set { HeightF = value; } }
        [Browsable(false)] public float LeftF { get { return _location.X; } set { _location = new PointFloat(value, _location.Y); } }
        [Browsable(false)] public float TopF { get { return _location.Y; } set { _location = new PointFloat(_location.X, value); } }
        [Browsable(false)] public float RightF { get { return _location.X + _size.Width; } }
        [Browsable(false)] public float BottomF { get { return _location.Y + _size.Height; } }

        [Browsable(false)] public StylePriority StylePriority { get; } = new StylePriority();
        [Browsable(false)] public XRBindingCollection DataBindings { get; } = new XRBindingCollection();
        [Browsable(false)] public XRControlCollection Controls { get; }
        [Browsable(false)] public XRControl Parent { get; internal set; }

        public event PrintEventHandler BeforePrint;
        public event PrintEventHandler AfterPrint;
        public event PrintOnPageEventHandler PrintOnPage;

        internal bool _onBeforePrint()
        {
            PrintEventArgs e = new PrintEventArgs();
            BeforePrint?.Invoke(this, e);
            return !e.Cancel;
        }
        internal void _onAfterPrint() { AfterPrint?.Invoke(this, new PrintEventArgs()); }
        internal bool _hasPrintOnPage { get { return PrintOnPage != null; } }
        internal bool _onPrintOnPage(int pageIndex, int pageCount)
        {
            PrintOnPageEventArgs e = new PrintOnPageEventArgs(pageIndex, pageCount);
            PrintOnPage?.Invoke(this, e);
            return !e.Cancel;
        }

        /// <summary>The controls inside this one, as the designer and FindControl see them.</summary>
        internal virtual IEnumerable<XRControl> _children() { return Controls; }

        public XRControl FindControl(string name, bool ignoreCase)
        {
            foreach (XRControl c in _children())
            {
                if (string.Equals(c.Name, name, ignoreCase ? StringComparison.OrdinalIgnoreCase : StringComparison.Ordinal)) return c;
                XRControl found = c.FindControl(name, ignoreCase);
                if (found != null) return found;
            }
            return null;
        }

        public IEnumerable<T> AllControls<T>() where T : XRControl
        {
            foreach (XRControl c in _children())
            {
                if (c is T t) yield return t;
                foreach (T sub in c.AllControls<T>()) yield return sub;
            }
        }

        public virtual void BeginInit() { }
        public virtual void EndInit() { }
    }

    public class XRLabel : XRControl
    {
        public string TextFormatString { get; set; }
    }

    public class XRTableCell : XRLabel
    {
        public double Weight { get; set; } = 1d;
        public int RowSpan { get; set; } = 1;
    }

    public class XRTableRow : XRControl
    {
        public XRTableRow() { Cells = new XRTableCellCollection(this); }
        public double Weight { get; set; } = 1d;
        [Browsable(false)] public XRTableCellCollection Cells { get; }
        internal override IEnumerable<XRControl> _children() { return Cells; }
    }

    public class XRTableCellCollection : IEnumerable<XRTableCell>
    {
        readonly XRTableRow _owner;
        readonly List<XRTableCell> _items = new List<XRTableCell>();
        public XRTableCellCollection(XRTableRow owner) { _owner = owner; }
        public int Count { get { return _items.Count; } }
        public XRTableCell this[int index] { get { return _items[index]; } }
        public void Add(XRTableCell cell) { cell.Parent = _owner; _items.Add(cell); }
        public void AddRange(XRTableCell[] cells) { foreach (XRTableCell c in cells) Add(c); }
        public IEnumerator<XRTableCell> GetEnumerator() { return _items.GetEnumerator(); }
        IEnumerator IEnumerable.GetEnumerator() { return GetEnumerator(); }
    }

    public class XRTable : XRControl
    {
        public XRTable() { Rows = new XRTableRowCollection(this); }
        [Browsable(false)] public XRTableRowCollection Rows { get; }
        internal override IEnumerable<XRControl> _children() { return Rows; }
    }

    public class XRTableRowCollection : IEnumerable<XRTableRow>
    {
        readonly XRTable _owner;
        readonly List<XRTableRow> _items = new List<XRTableRow>();
        public XRTableRowCollection(XRTable owner) { _owner = owner; }
        public int Count { get { return _items.Count; } }
        public XRTableRow this[int index] { get { return _items[index]; } }
        public void Add(XRTableRow row) { row.Parent = _owner; _items.Add(row); }
        public void AddRange(XRTableRow[] rows) { foreach (XRTableRow r in rows) Add(r); }
        public IEnumerator<XRTableRow> GetEnumerator() { return _items.GetEnumerator(); }
        IEnumerator IEnumerable.GetEnumerator() { return GetEnumerator(); }
    }

    public class XRPanel : XRControl { }
    public class XRLine : XRControl { public float LineWidth { get; set; } = 1f; }

    public class XRPictureBox : XRControl
    {
        public Image Image { get; set; }
        public ImageSizeMode Sizing { get; set; }
    }

    public class XRBarCode : XRControl
    {
        public float Module { get; set; } = 2f;
        public bool ShowText { get; set; } = true;
        public XtraPrinting.BarCode.BarCodeGeneratorBase Symbology { get; set; }
    }

    public class XRPageInfo : XRControl
    {
        public string Format { get; set; }
        [Browsable(false)] public string TextFormatString { get { return Format; } set { Format = value; } }
        public PageInfo PageInfo { get; set; } = PageInfo.NumberOfTotal;
    }

    public class XRCrossBandControl : XRControl
    {
        public Band StartBand { get; set; }
        public Band EndBand { get; set; }
        public PointFloat StartPointFloat { get; set; }
        public PointFloat EndPointFloat { get; set; }
    }
    public class XRCrossBandBox : XRCrossBandControl { }

    public class XRCrossBandControlCollection : List<XRCrossBandControl>
    {
        public void AddRange(XRCrossBandControl[] controls) { base.AddRange(controls); }
    }

    #region Bands
    public class Band : XRControl
    {
        public Band() { SubBands = new SubBandCollection(this); SizeF = new SizeF(0f, 100f); }
        public PageBreak PageBreak { get; set; }
        public PaddingInfo SnapLinePadding { get; set; }
        public bool KeepTogetherWithDetailReports { get; set; }
        public bool PrintAtBottom { get; set; }
        public bool RepeatEveryPage { get; set; }
        [Browsable(false)] public SubBandCollection SubBands { get; }
        internal override IEnumerable<XRControl> _children() { return Controls.Concat(SubBands.Cast<XRControl>()); }
    }

    public class SubBandCollection : List<SubBand>
    {
        readonly Band _owner;
        public SubBandCollection(Band owner) { _owner = owner; }
        public new void Add(SubBand band) { band.Parent = _owner; base.Add(band); }
        public void AddRange(SubBand[] bands) { foreach (SubBand b in bands) Add(b); }
    }

    public class SubBand : Band { }
    public class DetailBand : Band { }
    public class PageHeaderBand : Band { }
    public class PageFooterBand : Band { }
    public class ReportHeaderBand : Band { }
    public class ReportFooterBand : Band { }
    public class GroupHeaderBand : Band { }
    public class GroupFooterBand : Band { }
    public class TopMarginBand : Band { }
    public class BottomMarginBand : Band { }

    public class BandCollection : IEnumerable<Band>
    {
        readonly XtraReportBase _owner;
        readonly List<Band> _items = new List<Band>();
        public BandCollection(XtraReportBase owner) { _owner = owner; }
        public int Count { get { return _items.Count; } }
        public Band this[int index] { get { return _items[index]; } }
        public void Add(Band band) { band.Parent = _owner; _items.Add(band); }
        public void AddRange(Band[] bands) { foreach (Band b in bands) Add(b); }
        public void Remove(Band band) { _items.Remove(band); }
        public void Clear() { _items.Clear(); }
        public T Get<T>() where T : Band { return _items.OfType<T>().FirstOrDefault(); }
        public IEnumerator<Band> GetEnumerator() { return _items.ToList().GetEnumerator(); }
        IEnumerator IEnumerable.GetEnumerator() { return GetEnumerator(); }
    }

    /// <summary>A report or a detail report: bands over a data source or a data member of its parent's data.</summary>
    public class XtraReportBase : Band
    {
        public XtraReportBase() { Bands = new BandCollection(this); }
        [Browsable(false)] public BandCollection Bands { get; }
        [Browsable(false)] public object DataSource { get; set; }
        public string DataMember { get; set; }
        internal override IEnumerable<XRControl> _children() { return Bands.Cast<XRControl>().Concat(Controls); }
    }

    public class DetailReportBand : XtraReportBase
    {
        public int Level { get; set; }
    }
    #endregion

    public class ComponentStorageCollection : List<IComponent>
    {
        public void AddRange(IComponent[] components) { base.AddRange(components); }
    }

    public class XtraPageSettingsBase { public bool UsePaperKind { get; set; } public bool UseMargins { get; set; } public bool UseLandscape { get; set; } }

    /// <summary>The report: page setup, watermark, bands and the document its CreateDocument makes.</summary>
    public partial class XtraReport : XtraReportBase, IComponent
    {
        ReportUnit _reportUnit = ReportUnit.HundredthsOfAnInch;
        PrintingSystem _printingSystem;

        public XtraReport()
        {
            Dpi = 100f;
            Font = new Font("Times New Roman", 9.75f);
            ForeColor = Color.Black;
        }

        public PaperKind PaperKind { get; set; } = PaperKind.Letter;
        public bool Landscape { get; set; }
        public Margins Margins { get; set; } = new Margins(100, 100, 100, 100);
        public ReportUnit ReportUnit
        {
            get { return _reportUnit; }
            set { _reportUnit = value; Dpi = value == ReportUnit.Pixels ? 96f : value == ReportUnit.TenthsOfAMillimeter ? 254f : 100f; }
        }
        public bool ShowPreviewMarginLines { get; set; } = true;
        public float SnapGridSize { get; set; }
        public string Version { get; set; }
        public bool DrawWatermark { get; set; }
        public string DisplayName { get; set; }
        public string PrinterName { get; set; }
        [Browsable(false)] public XtraPrinting.Drawing.Watermark Watermark { get; } = new XtraPrinting.Drawing.Watermark();
        [Browsable(false)] public ComponentStorageCollection ComponentStorage { get; } = new ComponentStorageCollection();
        [Browsable(false)] public XRCrossBandControlCollection CrossBandControls { get; } = new XRCrossBandControlCollection();
        [Browsable(false)] public XtraPageSettingsBase DefaultPrinterSettingsUsing { get; } = new XtraPageSettingsBase();
        [Browsable(false)] public PageList Pages { get; } = new PageList();
        [Browsable(false)] public PrintingSystem PrintingSystem { get { return _printingSystem ?? (_printingSystem = new PrintingSystem(() => Pages)); } }

        /// <summary>Page size in report units: from the paper kind (hundredths of an inch) and the orientation; custom paper keeps the set size.</summary>
        [Browsable(false)] public int PageWidth { get { return (int)Math.Round(_pageSize().Width); } set { if (PaperKind == PaperKind.Custom) _customSize = new SizeF(value, _customSize.Height); } }
        [Browsable(false)] public int PageHeight { get { return (int)Math.Round(_pageSize().Height); } set { if (PaperKind == PaperKind.Custom) _customSize = new SizeF(_customSize.Width, value); } }
        SizeF _customSize = new SizeF(850f, 1100f);

        internal SizeF _pageSize()
        {
            if (PaperKind == PaperKind.Custom) return _customSize;
            SizeF s;
            switch (PaperKind)
            {
                case PaperKind.A4: s = new SizeF(827f, 1169f); break;
                case PaperKind.A4Rotated: s = new SizeF(1169f, 827f); break;
                case PaperKind.A5: case PaperKind.A5Transverse: s = new SizeF(583f, 827f); break;
                case PaperKind.A5Rotated: s = new SizeF(827f, 583f); break;
                case PaperKind.A6: s = new SizeF(413f, 583f); break;
                case PaperKind.A6Rotated: s = new SizeF(583f, 413f); break;
                case PaperKind.A3: s = new SizeF(1169f, 1654f); break;
                default: s = new SizeF(850f, 1100f); break;
            }
            if (Landscape) s = new SizeF(s.Height, s.Width);
            return new SizeF(s.Width * Dpi / 100f, s.Height * Dpi / 100f);
        }
    }

    /// <summary>Stand-in for the print tool: prints the report's pages and shows them in a preview window.</summary>
    public class ReportPrintTool : IDisposable
    {
        readonly XtraReport _report;
        public ReportPrintTool(XtraReport report) { _report = report; PrinterSettings = new PrinterSettings(); }
        public PrintingSystem PrintingSystem { get { return _report.PrintingSystem; } }
        public PrinterSettings PrinterSettings { get; }
        public void Print() { Print(PrinterSettings.PrinterName); }
        public void Print(string printerName)
        {
            if (_report.Pages.Count == 0) _report.CreateDocument();
            int next = 0;
            using (PrintDocument doc = new PrintDocument())
            {
                if (!string.IsNullOrEmpty(printerName)) doc.PrinterSettings.PrinterName = printerName;
                doc.PrintPage += (s, e) =>
                {
                    using (Bitmap bmp = XtraReport._renderPage(_report.Pages[next], next + 1, _report.Pages.Count, 96f))
                        e.Graphics.DrawImage(bmp, e.PageBounds);
                    e.HasMorePages = ++next < _report.Pages.Count;
                };
                doc.Print();
            }
        }
        public bool? PrintDialog()
        {
            using (System.Windows.Forms.PrintDialog dlg = new System.Windows.Forms.PrintDialog { PrinterSettings = PrinterSettings, UseEXDialog = true })
            {
                if (dlg.ShowDialog() != System.Windows.Forms.DialogResult.OK) return false;
                Print(dlg.PrinterSettings.PrinterName);
                return true;
            }
        }
        /// <summary>Opens a window with the report's pages, one under another; its Print button runs the printing system's Print command.</summary>
        public void ShowRibbonPreview()
        {
            if (_report.Pages.Count == 0) _report.CreateDocument();
            System.Windows.Forms.Form form = new System.Windows.Forms.Form { Text = "Print Preview", Width = 900, Height = 700, Name = "ReportPreviewForm" };
            System.Windows.Forms.FlowLayoutPanel panel = new System.Windows.Forms.FlowLayoutPanel { Dock = System.Windows.Forms.DockStyle.Fill, AutoScroll = true, FlowDirection = System.Windows.Forms.FlowDirection.TopDown, WrapContents = false };
            System.Windows.Forms.Button print = new System.Windows.Forms.Button { Text = "Print", Dock = System.Windows.Forms.DockStyle.Top, Name = "btnPrint" };
            print.Click += (s, e) => PrintingSystem.ExecCommand(PrintingSystemCommand.Print);
            for (int i = 0; i < _report.Pages.Count; i++)
                panel.Controls.Add(new System.Windows.Forms.PictureBox { Image = XtraReport._renderPage(_report.Pages[i], i + 1, _report.Pages.Count, 96f), SizeMode = System.Windows.Forms.PictureBoxSizeMode.AutoSize });
            form.Controls.Add(panel);
            form.Controls.Add(print);
            form.Show();
        }
        public void Dispose() { }
    }
}
