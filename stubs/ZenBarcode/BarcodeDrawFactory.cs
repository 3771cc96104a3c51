// Stand-in for Zen.Barcode (Zen.Barcode.Rendering.Framework): only BarcodeDrawFactory.CodeQr.Draw, drawn by QRCoder.
using System;
using System.Drawing;
using QRCoder;

namespace Zen.Barcode
{
    public static class BarcodeDrawFactory
    {
        public static CodeQrBarcodeDraw CodeQr { get; } = new CodeQrBarcodeDraw();
    }

    public class CodeQrBarcodeDraw
    {
        /// <summary>QR image of the text, about maxBarHeight pixels high (at least one pixel a module).</summary>
        public Image Draw(string text, int maxBarHeight)
        {
            using (var generator = new QRCodeGenerator())
            using (QRCodeData data = generator.CreateQrCode(text, QRCodeGenerator.ECCLevel.M))
            using (var code = new QRCode(data))
                return code.GetGraphic(Math.Max(1, maxBarHeight / data.ModuleMatrix.Count), Color.Black, Color.White, false);
        }
    }
}
