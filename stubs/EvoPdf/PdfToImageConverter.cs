// Stand-in for EvoPdf PDF-to-image (EvoPdf.PdfToImage): draws each page's words, read back with PdfPig, on a white
// 96 dpi picture; ConvertPdfToTiff gives a TIFF of the first page (the callers read the first frame only, and
// libgdiplus writes no multi-frame TIFF).
using System.Drawing;
using System.Drawing.Imaging;
using System.IO;
using UglyToad.PdfPig;
using UglyToad.PdfPig.Content;

namespace EvoPdf.PdfToImage
{
    public class PdfToImageConverter
    {
        public string LicenseKey { get; set; }

        public byte[] ConvertPdfToTiff(byte[] pdfBytes)
        {
            const float scale = 96f / 72f;
            using (var pdf = UglyToad.PdfPig.PdfDocument.Open(pdfBytes))
            using (var ms = new MemoryStream())
            {
                Page page = pdf.GetPage(1);
                using (var bmp = new Bitmap((int)(page.Width * scale), (int)(page.Height * scale)))
                {
                    using (Graphics g = Graphics.FromImage(bmp))
                    {
                        g.Clear(Color.White);
                        foreach (Word word in page.GetWords())
                            using (var font = new Font(FontFamily.GenericSansSerif, (float)word.Letters[0].PointSize, GraphicsUnit.Point))
                            {
                                // Words sit on their baseline: the cell's top is one ascent above it.
                                float ascent = font.SizeInPoints * font.FontFamily.GetCellAscent(font.Style) / font.FontFamily.GetEmHeight(font.Style) * scale;
                                g.DrawString(word.Text, font, Brushes.Black, (float)word.BoundingBox.Left * scale, (float)(page.Height - word.Letters[0].StartBaseLine.Y) * scale - ascent);
                            }
                    }
                    bmp.Save(ms, ImageFormat.Tiff);
                }
                return ms.ToArray();
            }
        }
    }
}
