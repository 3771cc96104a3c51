// Stand-in for DevExpress.Utils / DevExpress.Data (appearance, alignment and format enums) as used by
// 007 IXVILIA.LIB (vSelectBox, MessageConfirmPass). Plain values only; nothing is drawn by them.
using System.Drawing;

namespace DevExpress.Utils
{
    public enum HorzAlignment { Default, Near, Center, Far }
    public enum VertAlignment { Default, Top, Center, Bottom }
    public enum DefaultBoolean { True, False, Default }
    public enum FormatType { None, Numeric, DateTime, Custom }

    public class TextOptions
    {
        public HorzAlignment HAlignment { get; set; }
        public VertAlignment VAlignment { get; set; }
    }

    public class AppearanceOptions
    {
        public bool UseFont { get; set; }
        public bool UseTextOptions { get; set; }
        public bool UseBackColor { get; set; }
        public bool UseForeColor { get; set; }
        public bool UseBorderColor { get; set; }
    }

    public class AppearanceObject
    {
        public Font Font { get; set; }
        public Color BackColor { get; set; }
        public Color ForeColor { get; set; }
        public Color BorderColor { get; set; }
        public TextOptions TextOptions { get; } = new TextOptions();
        public AppearanceOptions Options { get; } = new AppearanceOptions();

        /// <summary>Draws the text in the rectangle with this appearance's font, colour and alignment.</summary>
        public void DrawString(DevExpress.Utils.Drawing.GraphicsCache cache, string text, Rectangle bounds)
        {
            if (cache == null || cache.Graphics == null) return;
            var format = new StringFormat { Alignment = TextOptions.HAlignment == HorzAlignment.Far ? StringAlignment.Far : TextOptions.HAlignment == HorzAlignment.Center ? StringAlignment.Center : StringAlignment.Near, LineAlignment = StringAlignment.Center };
            using (var brush = new SolidBrush(ForeColor.IsEmpty ? Color.Black : ForeColor))
                cache.Graphics.DrawString(text, Font ?? SystemFonts.DefaultFont, brush, bounds, format);
        }
    }

    public class FormatInfo
    {
        public string FormatString { get; set; }
        public FormatType FormatType { get; set; }
    }
}

namespace DevExpress.Data
{
    public enum SummaryItemType { Sum, Min, Max, Count, Average, Custom, None }
    public enum ColumnSortOrder { None, Ascending, Descending }
}

namespace DevExpress.Utils.Drawing
{
    /// <summary>Holds the Graphics custom drawing paints on.</summary>
    public class GraphicsCache
    {
        public GraphicsCache(System.Drawing.Graphics graphics) { Graphics = graphics; }
        public System.Drawing.Graphics Graphics { get; private set; }
    }
}
