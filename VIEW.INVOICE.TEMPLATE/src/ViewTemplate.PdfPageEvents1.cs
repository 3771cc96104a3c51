/*
 * Adds images to each PDF page through two EvoPdf page-render handlers that share only this
 * class's watermark and mark fields, which must be set before conversion runs. Before a page's
 * content is rendered, the default and watermark images are decoded from Base64 strings and added
 * as image elements. After the content is rendered, the cancel and adjust images, already held as
 * Image objects, are placed in a fixed 120-unit box near the page centre.
 */
using System.IO;
using System.Drawing;
using System.Drawing.Drawing2D;
using System.Drawing.Printing;
using System.Drawing.Imaging;
using DevExpress.Utils.Drawing;
using DevExpress.Utils;
using DevExpress.XtraReports.UI;
using DevExpress.XtraPrinting;
using DevExpress.XtraPrinting.Drawing;
using DevExpress.XtraPrinting.BarCode;
using DevExpress.XtraPrinting.Preview;
using System;
using System.Drawing.Text;
using System.Data.Common;
using DevExpress.XtraReports.UserDesigner;

using Zen;
using Zen.Barcode;
using VIEW.INVOICE.TEMPLATE.Library;



using System.Drawing.Design;
using Newtonsoft.Json.Linq;

using EvoPdf;
using System.Runtime.Serialization.Formatters.Binary;
using System.Security.Cryptography;
using Newtonsoft.Json;


namespace VIEW.INVOICE.TEMPLATE
{
    public partial class ViewTemplate
    {
        #region[IN HTML]


        /// <summary>
        /// Runs before the page content is rendered. The default image is added first and the
        /// watermark second, so the watermark is added after it.
        /// </summary>
        private void htmlToPdfConverter_BeforeRenderPdfPageEvent1(EvoPdf.BeforeRenderPdfPageParams eventParams)
        {



            // Add background image covering the PDF page
            PdfPage pdfPage = eventParams.Page;
            // Only the default image uses the client-area size. The watermark uses its own stored
            // position and size instead.
            float pdfPageWidth = pdfPage.ClientRectangle.Width;
            float pdfPageHeight = pdfPage.ClientRectangle.Height;


            // Xử lý ảnh mặc định

            if (xString._getValueToString(watermark_image_default) != "")
            {
                // A value that is not valid Base64 throws FormatException, and nothing in this
                // method catches it.
                byte[] _ba = Convert.FromBase64String(watermark_image_default);
                // The stream is left open on purpose: GDI+ needs the source stream of an Image
                // from FromStream to stay open for as long as the image is in use.
                MemoryStream _memStream = new MemoryStream(_ba, 0, _ba.Length);
                Image imageElement = Image.FromStream(_memStream, true);
                // With KeepAspectRatio and EnlargeEnabled both set, the image is scaled up or down
                // to fit the page box while keeping its shape. It may leave empty bands at the
                // sides or at the top and bottom.
                if (imageElement != null)
                {
                    // Create an image element based on a .NET image. This image element job is to 
                    // resize the image before adding it to the PDF page based on the specified height
                    // and with then adds the image to the PDF page
                    ImageElement img = new ImageElement(0, 0, pdfPageWidth, pdfPageHeight, imageElement);
                    // Set the image element to resize the image proportionally to fit in its specified
                    // width and height
                    img.KeepAspectRatio = true;
                    // Enable upscale (image is bigger than the specified size) of the image  when scaling is
                    // used. By default the element only reduces the size of an image
                    img.EnlargeEnabled = true;
                    // Add the image element to the PDF page to be rendered
                    pdfPage.AddElement(img);
                }
            }


            // Each page decodes the string again and creates a new stream and image for it.
            if (xString._getValueToString(watermark_image) != "")
            {
                // Add watermark image loaded from a Base64 string
                byte[] _ba = Convert.FromBase64String(watermark_image);
                MemoryStream _memStream = new MemoryStream(_ba, 0, _ba.Length);
                Image imageElement = Image.FromStream(_memStream, true);
                // The box comes straight from the watermark_image_left, top, width and height
                // fields. Since KeepAspectRatio is false, the image is stretched to exactly that
                // size. Its opacity is taken from watermark_text_transparency, in the range 0 to
                // 255.
                if (imageElement != null)
                {
                    // Create an image element based on a .NET image. This image element job is to 
                    // resize the image before adding it to the PDF page based on the specified height
                    // and with then adds the image to the PDF page
                    ImageElement img = new ImageElement(watermark_image_left, watermark_image_top, watermark_image_width, watermark_image_height, imageElement);
                    // Set the image element to not resize the image proportionally to fit in its specified
                    // width and height - the image will be stretched if needed
                    img.KeepAspectRatio = false;
                    // Set image element background transparency if used for watermark. The value can be from 0 to 255.
                    // Value of 0 indicates fully transparent element while value of 255 indicates fully 
                    // opaque element
                    img.Opacity = watermark_text_transparency;
                    // Add the image element to the PDF page to be rendered
                    pdfPage.AddElement(img);
                }
            }




        }


        /// <summary>
        /// Runs after the page content is drawn. The mark is added at that point so it is placed
        /// with the finished page.
        /// </summary>
        private void htmlToPdfConverter_AfterRenderPdfPageEvent1(EvoPdf.AfterRenderPdfPageParams eventParams)
        {

            PdfPage pdfPage = eventParams.Page;
            float pdfPageWidth = pdfPage.ClientRectangle.Width;
            float pdfPageHeight = pdfPage.ClientRectangle.Height;


            // Xử lý ảnh hủy bỏ
            if (imageXoaBo != null)
            {
                // On a 500 by 700 client area, the box starts at 200, 300 and spans 120 units. Its
                // middle is therefore at 260, 360, which is 10 units right of and below the page
                // centre. An opacity of 100 out of 255 is about 39 percent opaque.
                ImageElement img = new ImageElement(pdfPageWidth / 2 - 50, pdfPageHeight / 2 - 50, 120, 120, imageXoaBo);
                // Set the image element to resize the image proportionally to fit in its specified
                // width and height
                img.KeepAspectRatio = true;
                // Set image element background transparency if used for watermark. The value can be from 0 to 255.
                // Value of 0 indicates fully transparent element while value of 255 indicates fully 
                // opaque element
                img.Opacity = 100;
                // Add the image element to the PDF page to be rendered
                pdfPage.AddElement(img);
            }

            // Xử lý ảnh BI ĐIỀU CHỈNH
            if (imageBiDieuChinh != null)
            {
                // This uses the same box as the cancel mark. When both images are set, both are
                // drawn in one spot, and this one is added second.
                ImageElement img = new ImageElement(pdfPageWidth / 2 - 50, pdfPageHeight / 2 - 50, 120, 120, imageBiDieuChinh);
                // Set the image element to resize the image proportionally to fit in its specified
                // width and height
                img.KeepAspectRatio = true;
                // Set image element background transparency if used for watermark. The value can be from 0 to 255.
                // Value of 0 indicates fully transparent element while value of 255 indicates fully 
                // opaque element
                img.Opacity = 100;
                // Add the image element to the PDF page to be rendered
                pdfPage.AddElement(img);
            }

        }






        #endregion



    }
}
