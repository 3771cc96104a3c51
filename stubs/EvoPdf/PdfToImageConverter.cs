// Stand-in for EvoPdf PDF-to-image (EvoPdf.PdfToImage): the first page drawn at 96 dpi by Debian's pdftoppm
// (poppler-utils); ConvertPdfToTiff gives it as a one-frame TIFF (the callers read the first frame only).
using System;
using System.Diagnostics;
using System.Drawing;
using System.Drawing.Imaging;
using System.IO;
using System.Threading.Tasks;

namespace EvoPdf.PdfToImage
{
    public class PdfToImageConverter
    {
        public string LicenseKey { get; set; }

        public byte[] ConvertPdfToTiff(byte[] pdfBytes)
        {
            var psi = new ProcessStartInfo("pdftoppm", "-png -r 96 -f 1 -l 1 -singlefile -")
            { UseShellExecute = false, RedirectStandardInput = true, RedirectStandardOutput = true, RedirectStandardError = true, CreateNoWindow = true };
            using (Process p = Process.Start(psi))
            using (var png = new MemoryStream())
            {
                Task<string> err = p.StandardError.ReadToEndAsync();
                Task copy = p.StandardOutput.BaseStream.CopyToAsync(png);
                p.StandardInput.BaseStream.Write(pdfBytes, 0, pdfBytes.Length);
                p.StandardInput.Close();
                copy.Wait();
                p.WaitForExit();
                if (png.Length == 0) throw new InvalidOperationException("pdftoppm: " + err.Result);
                png.Position = 0;
                using (Image img = Image.FromStream(png))
                using (var ms = new MemoryStream())
                {
                    img.Save(ms, ImageFormat.Tiff);
                    return ms.ToArray();
                }
            }
        }
    }
}
