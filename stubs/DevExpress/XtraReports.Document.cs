// Stand-in for DevExpress XtraReports document creation: CreateDocument lays the bands out on pages, fills bound
// texts from the DataSource (XRBinding paths over lists/ITypedList), and fires BeforePrint and PrintOnPage.
using System;
using System.Collections;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.Linq;
using DevExpress.XtraPrinting;
using PdfSharp.Drawing;
using PdfSharp.Fonts;

namespace DevExpress.XtraReports.UI
{
    public partial class XtraReport
    {
        public void CreateDocument() { CreateDocument(false); }

        /// <summary>Makes the report's own pages again; pages added from other reports stay after them.</summary>
        public void CreateDocument(bool buildPagesInBackground)
        {
            List<Page> foreign = Pages.Where(p => p.Owner != this).ToList();
            Pages.Clear();
            List<Page> own = new _DocumentBuilder(this).Build();
            foreach (Page p in own) Pages.Add(p);
            for (int i = 0; i < own.Count; i++)
            {
                List<XRControl> withHandler = own[i].Bricks.Select(b => b.Control as XRControl).Where(c => c != null && c._hasPrintOnPage).Distinct().ToList();
                if (withHandler.Count == 0) continue;
                List<XRControl> cancelled = withHandler.Where(c => !c._onPrintOnPage(i, own.Count)).ToList();
                own[i].Bricks.RemoveAll(b => b.Control is XRControl c && (cancelled.Contains(c) || !c.Visible));
            }
            foreach (Page p in foreign) Pages.Add(p);
        }

        /// <summary>The height the PDF export needs to draw a text whole: its lines broken at spaces as XTextFormatter does.</summary>
        internal static float _pdfTextHeight(TextBrick brick, float width, float dpi)
        {
            if (GlobalFontSettings.FontResolver == null) GlobalFontSettings.FontResolver = new _SystemFontResolver();
            string text = (brick.Text ?? "").Replace("\r\n", "\n");
            Font f = brick.Font;
            XFont font = new XFont(f.Name, f.SizeInPoints * dpi / 72f, (f.Bold ? XFontStyleEx.Bold : 0) | (f.Italic ? XFontStyleEx.Italic : 0));
            using (XGraphics gfx = XGraphics.CreateMeasureContext(new XSize(width, width), XGraphicsUnit.Point, XPageDirection.Downwards))
            {
                if (text == "" || !text.Contains("\n") && gfx.MeasureString(text, font).Width <= width) return 0f;
                int lines = 0;
                foreach (string paragraph in text.Split('\n'))
                {
                    string line = null;
                    lines++;
                    foreach (string word in paragraph.Split(new[] { ' ' }, StringSplitOptions.RemoveEmptyEntries))
                    {
                        if (line != null && brick.WordWrap && gfx.MeasureString(line + " " + word, font).Width > width) { lines++; line = null; }
                        line = line == null ? word : line + " " + word;
                    }
                }
                return (float)Math.Ceiling(lines * font.GetHeight());
            }
        }
    }

    /// <summary>Lays one report out: bands top to bottom, a new page when a band does not fit, page header and footer on each page.</summary>
    internal class _DocumentBuilder
    {
        readonly XtraReport _report;
        readonly List<Page> _pages = new List<Page>();
        readonly List<KeyValuePair<string, object>> _context = new List<KeyValuePair<string, object>>();
        readonly List<Band> _atBottom = new List<Band>();
        // The table rows grown in the band being printed: their bottom on the page before growing, and the growth.
        readonly List<KeyValuePair<float, float>> _growths = new List<KeyValuePair<float, float>>();
        Page _page;
        bool _bodyPrinted;
        float _y, _limit;
        SizeF _size;

        public _DocumentBuilder(XtraReport report) { _report = report; }

        public List<Page> Build()
        {
            if (_report.Bands.Count == 0) return _pages;
            _size = _report._pageSize();
            Band footer = _report.Bands.Get<PageFooterBand>();
            _limit = _size.Height - _report.Margins.Bottom - (footer != null && footer.Visible ? _height(footer) : 0f);

            List<object> rows = _rows(_report.DataSource is DataAccess.ObjectBinding.ObjectDataSource ods ? ods.DataSource : _report.DataSource, _report.DataMember);
            _context.Add(new KeyValuePair<string, object>("", rows.FirstOrDefault()));
            _newPage();
            _print(_report.Bands.Get<ReportHeaderBand>());
            foreach (object row in rows)
            {
                _context[0] = new KeyValuePair<string, object>("", row);
                _printReportBody(_report);
            }
            _printAtBottom(_report.Bands.Get<ReportFooterBand>());
            // Bands printed at the bottom go together under the last line, on a new page when they do not fit.
            float h = _atBottom.Sum(b => _height(b));
            if (_atBottom.Count > 0 && _y + h > _limit && _bodyPrinted) _newPage();
            if (_atBottom.Count > 0) _y = Math.Max(_y, _limit - h);
            foreach (Band b in _atBottom) _printOn(b);
            _endPage();
            return _pages;
        }

        void _printReportBody(XtraReportBase report)
        {
            _print(report.Bands.Get<DetailBand>());
            foreach (DetailReportBand detail in report.Bands.OfType<DetailReportBand>().OrderBy(d => d.Level))
            {
                if (!detail.Visible) continue;
                object list = _resolve(detail.DataMember);
                foreach (object item in _rows(list, null))
                {
                    _context.Add(new KeyValuePair<string, object>(detail.DataMember ?? "", item));
                    _printReportBody(detail);
                    _context.RemoveAt(_context.Count - 1);
                }
                _printAtBottom(detail.Bands.Get<GroupFooterBand>());
                _printAtBottom(detail.Bands.Get<ReportFooterBand>());
            }
        }

        void _printAtBottom(Band band)
        {
            if (band != null && band.PrintAtBottom && band.Visible) _atBottom.Add(band);
            else _print(band);
        }

        static List<object> _rows(object source, string member)
        {
            if (source == null || source is Type) return new List<object> { null };
            if (source is string || !(source is IEnumerable e)) return new List<object> { source };
            return e.Cast<object>().ToList();
        }

        float _height(Band band)
        {
            return _grownHeight(band) + band.SubBands.Where(s => s.Visible).Sum(s => _grownHeight(s));
        }

        /// <summary>The band's height with its tables' rows grown to their texts, measured before BeforePrint fires.</summary>
        float _grownHeight(Band band)
        {
            return band.HeightF + band.Controls.OfType<XRTable>().Where(t => t.Visible).Sum(t => t.Rows.Sum(r => _growth(r, t.WidthF, _share(t.HeightF, r.Weight, t.Rows.Select(x => x.Weight)))));
        }

        /// <summary>How much the row must grow for its tallest growing cell's text, wrapped as the PDF export draws it.</summary>
        float _growth(XRTableRow row, float width, float height)
        {
            return row.Cells.Where(c => c.Visible && c.CanGrow).Select(c => XtraReport._pdfTextHeight(_text(new TextBrick(), c), _share(width, c.Weight, row.Cells.Select(x => x.Weight)), _report.Dpi) - height).Where(g => g > 0).DefaultIfEmpty(0f).Max();
        }

        /// <summary>A row's height or a cell's width: the size shared out by weight, evenly when there are no weights.</summary>
        static float _share(float size, double weight, IEnumerable<double> weights)
        {
            double all = weights.Sum();
            return (float)(size * (all > 0 ? weight / all : 1d / weights.Count()));
        }

        void _newPage()
        {
            _endPage();
            _page = new Page { PageSize = _size, Dpi = _report.Dpi, Owner = _report };
            if (_report.Watermark.Text != "" || _report.Watermark.Image != null)
            {
                _page.Watermark = new XtraPrinting.Drawing.Watermark();
                _page.Watermark.CopyFrom(_report.Watermark);
            }
            _pages.Add(_page);
            _bodyPrinted = false;
            Band top = _report.Bands.Get<TopMarginBand>();
            if (top != null && top.Visible && top._onBeforePrint()) _place(top.Controls, _report.Margins.Left, 0f);
            _y = _report.Margins.Top;
            Band header = _report.Bands.Get<PageHeaderBand>();
            if (header != null) _printOn(header);
        }

        void _endPage()
        {
            if (_page == null) return;
            Band footer = _report.Bands.Get<PageFooterBand>();
            if (footer != null) { _y = _limit; _printOn(footer); }
            Band bottom = _report.Bands.Get<BottomMarginBand>();
            if (bottom != null && bottom.Visible && bottom._onBeforePrint()) _place(bottom.Controls, _report.Margins.Left, _size.Height - _report.Margins.Bottom);
            _page = null;
        }

        void _print(Band band)
        {
            if (band == null || !band.Visible) return;
            if (band.PageBreak == PageBreak.BeforeBand && _bodyPrinted) _newPage();
            if (_y + _grownHeight(band) > _limit && _bodyPrinted) _newPage();
            _printOn(band);
            _bodyPrinted |= band.HeightF > 0;
            if (band.PageBreak == PageBreak.AfterBand) _newPage();
        }

        /// <summary>Prints a band and its sub bands at the current line, without page checks.</summary>
        void _printOn(Band band)
        {
            if (!band.Visible || !band._onBeforePrint()) return;
            int first = _page.Bricks.Count;
            _growths.Clear();
            _place(band.Controls, _report.Margins.Left, _y);
            // What lies under a grown table row moves down by its growth; the band grows by them all.
            foreach (Brick b in _page.Bricks.Skip(first))
                b.Rect = new RectangleF(b.Rect.X, b.Rect.Y + _growths.Where(g => b.Rect.Y >= g.Key - 0.01f).Sum(g => g.Value), b.Rect.Width, b.Rect.Height);
            _y += band.HeightF + _growths.Sum(g => g.Value);
            foreach (SubBand sub in band.SubBands) _printOn(sub);
        }

        void _place(IEnumerable<XRControl> controls, float x, float y)
        {
            foreach (XRControl c in controls)
            {
                if (!c.Visible || !c._onBeforePrint()) continue;
                RectangleF rect = new RectangleF(x + c.LocationF.X, y + c.LocationF.Y, c.WidthF, c.HeightF);
                if (c is XRTable table) { _placeTable(table, rect); continue; }
                if (c is XRPanel) { _add(new VisualBrick { Sides = c.Borders, BorderColor = c.BorderColor }, c, rect); _place(c.Controls, rect.X, rect.Y); continue; }
                if (c is XRLine) { _add(new LineBrick { ForeColor = _foreColor(c) }, c, rect); continue; }
                if (c is XRPictureBox pic) { _add(new ImageBrick { Image = pic.Image, SizeMode = pic.Sizing, Sides = c.Borders }, c, rect); continue; }
                if (c is XRPageInfo info) { _add(_text(new PageInfoTextBrick { Format = info.Format, PageInfo = info.PageInfo }, c), c, rect); continue; }
                if (c is XRCrossBandControl) continue;
                _add(_text(new TextBrick(), c), c, rect);
                _place(c.Controls, rect.X, rect.Y);
            }
        }

        void _placeTable(XRTable table, RectangleF rect)
        {
            float ry = rect.Y;
            foreach (XRTableRow row in table.Rows)
            {
                float rh = _share(rect.Height, row.Weight, table.Rows.Select(r => r.Weight));
                float cx = rect.X;
                int first = _page.Bricks.Count;
                foreach (XRTableCell cell in row.Cells)
                {
                    float cw = _share(rect.Width, cell.Weight, row.Cells.Select(c => c.Weight));
                    if (cell.Visible && cell._onBeforePrint())
                    {
                        RectangleF cr = new RectangleF(cx, ry, cw, rh);
                        _add(_text(new TextBrick(), cell), cell, cr);
                        _place(cell.Controls, cr.X, cr.Y);
                    }
                    cx += cw;
                }
                // The row's cells grow with it; _printOn moves what lies under it.
                float g = _growth(row, rect.Width, rh);
                if (g == 0) { ry += rh; continue; }
                foreach (Brick b in _page.Bricks.Skip(first).Where(b => b.Control is XRTableCell c && c.Parent == row))
                    b.Rect = new RectangleF(b.Rect.X, b.Rect.Y, b.Rect.Width, rh + g);
                _growths.Add(new KeyValuePair<float, float>(ry + rh, g));
                ry += rh;
            }
        }

        void _add(Brick brick, XRControl c, RectangleF rect)
        {
            brick.Control = c;
            brick.Rect = rect;
            _page.Bricks.Add(brick);
        }

        TextBrick _text(TextBrick brick, XRControl c)
        {
            XRBinding binding = c.DataBindings["Text"];
            brick.Text = binding != null ? _format(_resolve(binding.DataMember), binding.FormatString) : c.Text;
            brick.Font = _font(c);
            brick.ForeColor = _foreColor(c);
            brick.Alignment = c.TextAlignment;
            brick.Sides = c.Borders;
            brick.BorderColor = c.BorderColor;
            brick.BackColor = c.BackColor.IsEmpty ? Color.Transparent : c.BackColor;
            brick.WordWrap = c.WordWrap;
            brick.Url = c.NavigateUrl;
            return brick;
        }

        static string _format(object value, string format)
        {
            if (value == null) return "";
            return string.IsNullOrEmpty(format) ? Convert.ToString(value) : string.Format(format, value);
        }

        static Font _font(XRControl c)
        {
            for (XRControl p = c; p != null; p = p.Parent) if (p.Font != null) return p.Font;
            return new Font("Times New Roman", 9.75f);
        }

        static Color _foreColor(XRControl c)
        {
            for (XRControl p = c; p != null; p = p.Parent) if (!p.ForeColor.IsEmpty) return p.ForeColor;
            return Color.Black;
        }

        /// <summary>The value at a data member path, read from the current row of the deepest data context it lies in.</summary>
        object _resolve(string path)
        {
            path = path ?? "";
            KeyValuePair<string, object> ctx = _context.Where(k => k.Key == "" || path == k.Key || path.StartsWith(k.Key + ".")).OrderBy(k => k.Key.Length).Last();
            object value = ctx.Value;
            string rest = ctx.Key == "" ? path : path.Substring(Math.Min(path.Length, ctx.Key.Length + 1));
            if (rest == "") return value;
            foreach (string member in rest.Split('.'))
            {
                if (value is IEnumerable list && !(value is string)) value = list.Cast<object>().FirstOrDefault();
                if (value == null) return null;
                PropertyDescriptor pd = TypeDescriptor.GetProperties(value).Find(member, true);
                value = pd?.GetValue(value);
            }
            return value;
        }
    }
}
