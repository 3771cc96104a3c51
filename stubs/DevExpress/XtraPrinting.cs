// Stand-in for DevExpress.XtraPrinting (DevExpress printing system): the printed document (pages of bricks),
// printing-system commands, export options and the style values that report controls carry.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Drawing;
using System.Linq;

namespace DevExpress.XtraPrinting
{
    public enum TextAlignment { TopLeft, TopCenter, TopRight, MiddleLeft, MiddleCenter, MiddleRight, BottomLeft, BottomCenter, BottomRight, TopJustify, MiddleJustify, BottomJustify }
    [Flags] public enum BorderSide { None = 0, Left = 1, Top = 2, Right = 4, Bottom = 8, All = 15 }
    public enum BorderDashStyle { Solid, Dash, Dot, DashDot, DashDotDot, Double }
    public enum ImageSizeMode { Normal, StretchImage, ZoomImage, Squeeze, AutoSize, CenterImage, Cover }
    public enum ImageExportMode { SingleFile, SingleFilePageByPage, DifferentFiles }
    public enum HtmlExportMode { SingleFile, SingleFilePageByPage, DifferentFiles }
    public enum PageInfo { None, PageNumber, NumberOfTotal, RomLowNumber, RomHiNumber, DateTime, UserName, Total }
    public enum PrintingSystemCommand { None, Print, PrintDirect, FitToPage, NoMergePageTitles, RemovePageMargins, ExportPdf, ExportHtm, ExportGraphic, Scale, ClosePreview }

    public struct PaddingInfo
    {
        public int Left, Right, Top, Bottom;
        public float Dpi;
        public PaddingInfo(int left, int right, int top, int bottom, float dpi) { Left = left; Right = right; Top = top; Bottom = bottom; Dpi = dpi; }
        public PaddingInfo(int left, int right, int top, int bottom) : this(left, right, top, bottom, 100f) { }
        public override string ToString() { return Left + ";" + Right + ";" + Top + ";" + Bottom + ";" + Dpi.ToString(System.Globalization.CultureInfo.InvariantCulture); }
        public static PaddingInfo Parse(string s)
        {
            string[] p = s.Split(';');
            return new PaddingInfo(int.Parse(p[0]), int.Parse(p[1]), int.Parse(p[2]), int.Parse(p[3]), float.Parse(p[4], System.Globalization.CultureInfo.InvariantCulture));
        }
    }

    /// <summary>Export options of the image export: the whole document, page under page, in one image.</summary>
    public class ImageExportOptions
    {
        public ImageExportMode ExportMode { get; set; } = ImageExportMode.SingleFile;
        public int PageBorderWidth { get; set; } = 1;
        public Color PageBorderColor { get; set; } = Color.Black;
        public int Resolution { get; set; } = 96;
        public System.Drawing.Imaging.ImageFormat Format { get; set; } = System.Drawing.Imaging.ImageFormat.Png;
    }

    public class HtmlExportOptions
    {
        public HtmlExportMode ExportMode { get; set; }
        public bool ExportWatermarks { get; set; } = true;
        public bool TableLayout { get; set; } = true;
        public bool EmbedImagesInHTML { get; set; }
    }

    /// <summary>One printed item on a page; its rectangle is in the report's units.</summary>
    public class Brick
    {
        public virtual string BrickType { get { return "Brick"; } }
        public RectangleF Rect { get; set; }
        public object Control { get; set; }
    }

    public class VisualBrick : Brick
    {
        public BorderSide Sides { get; set; }
        public Color BorderColor { get; set; } = Color.Black;
        public Color BackColor { get; set; } = Color.Transparent;
    }

    public class TextBrick : VisualBrick
    {
        public override string BrickType { get { return "Text"; } }
        public virtual string Text { get; set; }
        public Font Font { get; set; }
        public Color ForeColor { get; set; } = Color.Black;
        public TextAlignment Alignment { get; set; }
        public bool WordWrap { get; set; } = true;
        public string Url { get; set; }
        /// <summary>The text as printed on the page with this number (1-based) of that many pages.</summary>
        public virtual string GetText(int pageNumber, int pageCount) { return Text; }
    }

    public class PageInfoTextBrick : TextBrick
    {
        public override string BrickType { get { return "PageInfoText"; } }
        public string Format { get; set; }
        public PageInfo PageInfo { get; set; } = PageInfo.NumberOfTotal;
        public override string GetText(int pageNumber, int pageCount)
        {
            if (PageInfo == PageInfo.DateTime) return string.Format(string.IsNullOrEmpty(Format) ? "{0}" : Format, DateTime.Now);
            if (string.IsNullOrEmpty(Format)) return PageInfo == PageInfo.NumberOfTotal ? pageNumber + " / " + pageCount : pageNumber.ToString();
            return string.Format(Format, pageNumber, pageCount);
        }
    }

    public class LineBrick : VisualBrick { public override string BrickType { get { return "Line"; } } public Color ForeColor { get; set; } = Color.Black; }

    public class ImageBrick : VisualBrick
    {
        public override string BrickType { get { return "Image"; } }
        public Image Image { get; set; }
        public ImageSizeMode SizeMode { get; set; }
    }

    public class PageBrickEnumerator
    {
        readonly IList<Brick> _bricks;
        int _index = -1;
        public PageBrickEnumerator(IList<Brick> bricks) { _bricks = bricks; }
        public bool MoveNext() { return ++_index < _bricks.Count; }
        public Brick CurrentBrick { get { return _bricks[_index]; } }
        public Brick Current { get { return CurrentBrick; } }
        public void Reset() { _index = -1; }
    }

    /// <summary>A printed page: its size in report units (at Dpi), its bricks and the watermark of the report that made it.</summary>
    public class Page : IEnumerable<Brick>
    {
        public int Index { get; set; }
        public SizeF PageSize { get; set; }
        public float Dpi { get; set; } = 100f;
        public List<Brick> Bricks { get; } = new List<Brick>();
        public Drawing.Watermark Watermark { get; set; }
        public Color ForeColor { get; set; } = Color.Black;
        /// <summary>The report whose document made this page.</summary>
        public object Owner { get; set; }
        public PageBrickEnumerator GetEnumerator() { return new PageBrickEnumerator(Bricks); }
        IEnumerator<Brick> IEnumerable<Brick>.GetEnumerator() { return Bricks.GetEnumerator(); }
        IEnumerator IEnumerable.GetEnumerator() { return Bricks.GetEnumerator(); }
    }

    /// <summary>The pages of a document; a page's Index follows its place in the list it was last put in.</summary>
    public class PageList : IEnumerable<Page>
    {
        readonly List<Page> _pages = new List<Page>();
        public int Count { get { return _pages.Count; } }
        public Page this[int index] { get { return _pages[index]; } }
        public void Add(Page page) { page.Index = _pages.Count; _pages.Add(page); }
        public void AddRange(IEnumerable<Page> pages) { foreach (Page p in pages.ToList()) Add(p); }
        public void Insert(int index, Page page) { _pages.Insert(index, page); _renumber(); }
        public bool Remove(Page page) { bool b = _pages.Remove(page); _renumber(); return b; }
        public void RemoveAt(int index) { _pages.RemoveAt(index); _renumber(); }
        public void Clear() { _pages.Clear(); }
        public IEnumerator<Page> GetEnumerator() { return _pages.ToList().GetEnumerator(); }
        IEnumerator IEnumerable.GetEnumerator() { return GetEnumerator(); }
        void _renumber() { for (int i = 0; i < _pages.Count; i++) _pages[i].Index = i; }
    }

    public interface IPrintControl { }

    public interface ICommandHandler
    {
        bool CanHandleCommand(PrintingSystemCommand command, IPrintControl printControl);
        void HandleCommand(PrintingSystemCommand command, object[] args, IPrintControl printControl, ref bool handled);
    }

    /// <summary>The printing system of one report: its pages, page numbering and command handlers.</summary>
    public class PrintingSystem : IDisposable
    {
        readonly Func<PageList> _pages;
        readonly List<ICommandHandler> _handlers = new List<ICommandHandler>();
        public PrintingSystem(Func<PageList> pages) { _pages = pages; }
        public PageList Pages { get { return _pages(); } }
        public int PageCount { get { return _pages().Count; } }
        public bool ContinuousPageNumbering { get; set; } = true;
        /// <summary>Set by RemovePageMargins: the preview and print show the pages without their margins.</summary>
        public bool PageMarginsRemoved { get; private set; }
        public void AddCommandHandler(ICommandHandler handler) { _handlers.Add(handler); }
        public void RemoveCommandHandler(ICommandHandler handler) { _handlers.Remove(handler); }
        public void ExecCommand(PrintingSystemCommand command) { ExecCommand(command, new object[0]); }
        public void ExecCommand(PrintingSystemCommand command, object[] args)
        {
            // Registered handlers run first, as the preview's commands do; the stand-in itself keeps only the margin choice.
            bool handled = false;
            foreach (ICommandHandler h in _handlers.ToList())
                if (h.CanHandleCommand(command, null)) { h.HandleCommand(command, args, null, ref handled); if (handled) return; }
            if (command == PrintingSystemCommand.RemovePageMargins) PageMarginsRemoved = true;
        }
        public void Dispose() { }
    }
}

namespace DevExpress.XtraPrinting.Drawing
{
    public enum DirectionMode { Horizontal, ForwardDiagonal, BackwardDiagonal, Vertical }

    public class Watermark
    {
        public string Text { get; set; } = "";
        public Font Font { get; set; } = new Font("Verdana", 36f);
        public Color ForeColor { get; set; } = Color.Red;
        public int TextTransparency { get; set; } = 50;
        public DirectionMode TextDirection { get; set; } = DirectionMode.ForwardDiagonal;
        public Image Image { get; set; }
        public int ImageTransparency { get; set; }
        public ContentAlignment ImageAlign { get; set; } = ContentAlignment.MiddleCenter;
        public bool ShowBehind { get; set; } = true;
        public void CopyFrom(Watermark source)
        {
            Text = source.Text; Font = source.Font; ForeColor = source.ForeColor; TextTransparency = source.TextTransparency;
            TextDirection = source.TextDirection; Image = source.Image; ImageTransparency = source.ImageTransparency; ImageAlign = source.ImageAlign; ShowBehind = source.ShowBehind;
        }
    }
}

namespace DevExpress.XtraPrinting.BarCode
{
    public enum QRCodeVersion { AutoVersion, Version1, Version2, Version3, Version4, Version5, Version6, Version7, Version8, Version9, Version10 }
    public enum QRCodeCompactionMode { AlphaNumeric, Byte, Numeric }
    public class BarCodeGeneratorBase { }
    public class QRCodeGenerator : BarCodeGeneratorBase
    {
        public QRCodeVersion Version { get; set; }
        public QRCodeCompactionMode CompactionMode { get; set; }
    }
}

namespace DevExpress.XtraPrinting.Native
{
    /// <summary>Stand-in for the preview's print dialog wrapper: holds nothing, disposes nothing.</summary>
    public class PrintDialog : IDisposable { public void Dispose() { } }
}

namespace DevExpress.XtraPrinting.Preview
{
    /// <summary>Stand-in for the document viewer control: a plain panel.</summary>
    public class DocumentViewer : System.Windows.Forms.Panel { }
}
