// Stand-in for EvoPdf PDF-to-image (EvoPdf.PdfToImage): every page drawn at 96 dpi by Debian's pdftoppm
// (poppler-utils); ConvertPdfToTiff gives them as a TIFF of one frame a page, written by BitMiracle.LibTiff.NET
// (libgdiplus saves no frame after the first).
using System;
using System.Diagnostics;
using System.Drawing;
using System.Drawing.Imaging;
using System.IO;
using System.Runtime.InteropServices;
using System.Threading.Tasks;
using BitMiracle.LibTiff.Classic;

namespace EvoPdf.PdfToImage
{
    public class PdfToImageConverter
    {
        public string LicenseKey { get; set; }

        public byte[] ConvertPdfToTiff(byte[] pdfBytes)
        {
            string dir = Path.Combine(Path.GetTempPath(), "evopdf-" + Guid.NewGuid().ToString("N"));
            Directory.CreateDirectory(dir);
            try
            {
                var psi = new ProcessStartInfo("pdftoppm", "-png -r 96 - \"" + Path.Combine(dir, "p") + "\"")
                { UseShellExecute = false, RedirectStandardInput = true, RedirectStandardError = true, CreateNoWindow = true };
                using (Process p = Process.Start(psi))
                {
                    Task<string> err = p.StandardError.ReadToEndAsync();
                    p.StandardInput.BaseStream.Write(pdfBytes, 0, pdfBytes.Length);
                    p.StandardInput.Close();
                    p.WaitForExit();
                    // pdftoppm pads the page numbers to one width, so the names sort in page order.
                    string[] files = Directory.GetFiles(dir, "p-*.png");
                    if (files.Length == 0) throw new InvalidOperationException("pdftoppm: " + err.Result);
                    Array.Sort(files, StringComparer.Ordinal);
                    return _tiff(files);
                }
            }
            finally { Directory.Delete(dir, true); }
        }

        /// <summary>A TIFF through LibTiff.NET: one frame a page, its RGB rows in one strip.</summary>
        static byte[] _tiff(string[] pages)
        {
            var tiff = new MemoryStream();
            using (Tiff t = Tiff.ClientOpen("pages", "w", tiff, new TiffStream()))
                foreach (string file in pages)
                    using (var page = new Bitmap(file))
                    {
                        int width = page.Width, height = page.Height;
                        t.SetField(TiffTag.IMAGEWIDTH, width);
                        t.SetField(TiffTag.IMAGELENGTH, height);
                        t.SetField(TiffTag.SAMPLESPERPIXEL, 3);
                        t.SetField(TiffTag.BITSPERSAMPLE, 8);
                        t.SetField(TiffTag.PHOTOMETRIC, Photometric.RGB);
                        t.SetField(TiffTag.PLANARCONFIG, PlanarConfig.CONTIG);
                        t.SetField(TiffTag.ROWSPERSTRIP, height);
                        t.SetField(TiffTag.SUBFILETYPE, FileType.PAGE);
                        BitmapData bits = page.LockBits(new Rectangle(0, 0, width, height), ImageLockMode.ReadOnly, PixelFormat.Format24bppRgb);
                        byte[] row = new byte[width * 3];
                        for (int y = 0; y < height; y++)
                        {
                            Marshal.Copy(bits.Scan0 + y * bits.Stride, row, 0, row.Length);
                            for (int i = 0; i < row.Length; i += 3) { byte b = row[i]; row[i] = row[i + 2]; row[i + 2] = b; }
                            t.WriteScanline(row, y);
                        }
                        page.UnlockBits(bits);
                        t.WriteDirectory();
                    }
            return tiff.ToArray();
        }
    }
}
