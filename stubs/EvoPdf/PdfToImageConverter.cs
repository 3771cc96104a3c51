// Stand-in for EvoPdf PDF-to-image (EvoPdf.PdfToImage): every page drawn at 96 dpi by Debian's pdftoppm
// (poppler-utils); ConvertPdfToTiff gives them as a TIFF of one frame a page (uncompressed RGB, written here:
// libgdiplus saves no frame after the first).
using System;
using System.Diagnostics;
using System.Drawing;
using System.Drawing.Imaging;
using System.IO;
using System.Runtime.InteropServices;
using System.Threading.Tasks;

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

        /// <summary>A little-endian baseline TIFF: per page its RGB rows, then its IFD, each IFD linked to the next.</summary>
        static byte[] _tiff(string[] pages)
        {
            using (var tiff = new MemoryStream())
            using (var w = new BinaryWriter(tiff))
            {
                w.Write(new byte[] { (byte)'I', (byte)'I', 42, 0 });
                w.Write(0u);
                long next = 4;
                foreach (string file in pages)
                    using (var page = new Bitmap(file))
                    {
                        int width = page.Width, height = page.Height;
                        uint data = (uint)tiff.Position;
                        BitmapData bits = page.LockBits(new Rectangle(0, 0, width, height), ImageLockMode.ReadOnly, PixelFormat.Format24bppRgb);
                        byte[] row = new byte[width * 3];
                        for (int y = 0; y < height; y++)
                        {
                            Marshal.Copy(bits.Scan0 + y * bits.Stride, row, 0, row.Length);
                            for (int i = 0; i < row.Length; i += 3) { byte b = row[i]; row[i] = row[i + 2]; row[i + 2] = b; }
                            w.Write(row);
                        }
                        page.UnlockBits(bits);
                        if (tiff.Position % 2 == 1) w.Write((byte)0);
                        uint extra = (uint)tiff.Position;   // BitsPerSample 8,8,8, then the resolution 96/1
                        w.Write((ushort)8); w.Write((ushort)8); w.Write((ushort)8); w.Write(96u); w.Write(1u);
                        uint ifd = (uint)tiff.Position;
                        tiff.Position = next; w.Write(ifd); tiff.Position = ifd;
                        // tag, type (3 SHORT, 4 LONG, 5 RATIONAL), count, value or offset
                        var tags = new uint[,] { { 256, 4, 1, (uint)width }, { 257, 4, 1, (uint)height }, { 258, 3, 3, extra }, { 259, 3, 1, 1 },
                            { 262, 3, 1, 2 }, { 273, 4, 1, data }, { 277, 3, 1, 3 }, { 278, 4, 1, (uint)height }, { 279, 4, 1, (uint)(width * height * 3) },
                            { 282, 5, 1, extra + 6 }, { 283, 5, 1, extra + 6 }, { 284, 3, 1, 1 }, { 296, 3, 1, 2 } };
                        w.Write((ushort)tags.GetLength(0));
                        for (int t = 0; t < tags.GetLength(0); t++)
                        {
                            w.Write((ushort)tags[t, 0]); w.Write((ushort)tags[t, 1]); w.Write(tags[t, 2]); w.Write(tags[t, 3]);
                        }
                        next = tiff.Position;
                        w.Write(0u);
                    }
                w.Flush();
                return tiff.ToArray();
            }
        }
    }
}
