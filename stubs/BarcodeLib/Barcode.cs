// Stand-in for BarcodeLib (Brad Barnhill's Barcode class): only the members that 003 Publib._generateBarcodeImage calls.
// The image is drawn by ZXing.Net; label text is drawn below when IncludeLabel is set (ZXing's own label).
using System;
using System.Collections.Generic;
using System.Drawing;
using ZXing;
using ZXing.Common;
using ZXing.Rendering;

namespace BarcodeLib
{
    public enum TYPE { UNSPECIFIED, UPCA, UPCE, UPC_SUPPLEMENTAL_2DIGIT, UPC_SUPPLEMENTAL_5DIGIT, EAN13, EAN8, Interleaved2of5, Standard2of5, Industrial2of5, CODE39, CODE39Extended, CODE39_Mod43, Codabar, PostNet, BOOKLAND, ISBN, JAN13, MSI_Mod10, MSI_2Mod10, MSI_Mod11, MSI_Mod11_Mod10, Modified_Plessey, CODE11, USD8, UCC12, UCC13, LOGMARS, CODE128, CODE128A, CODE128B, CODE128C, ITF14, CODE93, TELEPEN, FIM, PHARMACODE }
    public enum AlignmentPositions { CENTER, LEFT, RIGHT }
    public enum LabelPositions { TOPLEFT, TOPCENTER, TOPRIGHT, BOTTOMLEFT, BOTTOMCENTER, BOTTOMRIGHT }

    public class Barcode
    {
        private static readonly Dictionary<TYPE, BarcodeFormat> _formats = new Dictionary<TYPE, BarcodeFormat>
        {
            { TYPE.CODE39, BarcodeFormat.CODE_39 }, { TYPE.CODE39Extended, BarcodeFormat.CODE_39 }, { TYPE.LOGMARS, BarcodeFormat.CODE_39 },
            { TYPE.CODE128, BarcodeFormat.CODE_128 }, { TYPE.CODE128A, BarcodeFormat.CODE_128 }, { TYPE.CODE128B, BarcodeFormat.CODE_128 }, { TYPE.CODE128C, BarcodeFormat.CODE_128 },
            { TYPE.CODE93, BarcodeFormat.CODE_93 }, { TYPE.EAN13, BarcodeFormat.EAN_13 }, { TYPE.JAN13, BarcodeFormat.EAN_13 }, { TYPE.EAN8, BarcodeFormat.EAN_8 },
            { TYPE.UPCA, BarcodeFormat.UPC_A }, { TYPE.UPCE, BarcodeFormat.UPC_E }, { TYPE.ITF14, BarcodeFormat.ITF }, { TYPE.Interleaved2of5, BarcodeFormat.ITF },
            { TYPE.Codabar, BarcodeFormat.CODABAR }, { TYPE.MSI_Mod10, BarcodeFormat.MSI }, { TYPE.PHARMACODE, BarcodeFormat.PHARMA_CODE }
        };

        public AlignmentPositions Alignment { get; set; }
        public bool IncludeLabel { get; set; }
        public RotateFlipType RotateFlipType { get; set; }
        public LabelPositions LabelPosition { get; set; } = LabelPositions.BOTTOMCENTER;

        public Image Encode(TYPE iType, string StringToEncode, Color ForeColor, Color BackColor, int Width, int Height)
        {
            BarcodeFormat format;
            if (!_formats.TryGetValue(iType, out format)) throw new NotSupportedException("Barcode type " + iType + " is not supported.");
            var writer = new BarcodeWriter
            {
                Format = format,
                Options = new EncodingOptions { Width = Width, Height = Height, Margin = 0, PureBarcode = !IncludeLabel },
                Renderer = new BitmapRenderer { Foreground = ForeColor, Background = BackColor }
            };
            Bitmap bmp = writer.Write(StringToEncode);
            bmp.RotateFlip(RotateFlipType);
            return bmp;
        }
    }
}
