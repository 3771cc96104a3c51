/*
 * Stamps a signer's picture and name onto every page or sheet of Word, Excel and PDF documents,
 * and carries the data of one signing request. Each stamping method reads the input path, loads
 * the picture file into memory, places the picture next to the name in 6-point Times New Roman,
 * and writes the result once to a separate output path. objFile instances can be copied singly or
 * as a whole list, so a request can be duplicated without sharing state. A last helper clears the
 * read-only flag on a file.
 */
using System;
using System.Collections.Generic;
using System.Web;
using System.IO;
using Aspose.Words;
using Aspose.Cells;
using Aspose.Cells.Drawing;
using Aspose.Words.Drawing;
using iTextSharp.text.pdf;
using iTextSharp.text;
using System.Drawing.Imaging;
using System.Drawing;


namespace IXVILIA.Signer.Lib
{
    /// <summary>
    /// Holds the data of one signing request; every field except tsaCode is a string, so flags,
    /// dates and codes are held as text.
    /// </summary>
    public class objFile : ICloneable
    {
        public string IdSession { set; get; }

        public string SerialNumber { set; get; }

        public string ListSerialNumber { set; get; }

        public string Taxcode { set; get; }

        public string Name { set; get; }

        public string Content { set; get; }

        public string ImageSign { set; get; }

        public string Extension { set; get; }

        public string DateSign { set; get; }

        public string NodeSign { set; get; }

        public string IdSigner { set; get; }

        public string Alignment { set; get; }

        public string PageSign { set; get; }

        public string DisplaySignDate { set; get; }

        public string SignPosition { set; get; }

        public string GetCert { set; get; }

        public string SignedBy { set; get; }

        public string SignXmlByTax { set; get; }

        public string AppCode { set; get; }

        public string HideText { set; get; }

        public string isTT78 { set; get; }
        public string isCheckOCSP { set; get; }
        public string typeView { set; get; }
        public string hinhthucxuat { set; get; }
        public string invoice_date { set; get; }
        public string Description { set; get; }
        public string SignatureSeller { set; get; }

        //bỏ kiểm tra cert hay không
        public string isNotVerifyCert { set; get; }
        public string isTimeStamp { set; get; }
        public bool tsaCode { set; get; }
        public string isEnrichLT { set; get; }
        public string isNotCheckSerialNumber { set; get; }//bỏ kiểm tra serialnumber cert với invoice ký
        public string hashAlgorithm { set; get; }
        public string hashAlgorithmXml { set; get; }

        public string is_not_check_expired { set; get; }//ignore expire of cert

        public objFile()
        {
        }

        /// <summary>
        /// MemberwiseClone makes a shallow copy, and because every field is a string or a bool,
        /// setting a property on the copy never changes the original.
        /// </summary>
        public object Clone()
        {
            return this.MemberwiseClone();
        }

        /// <summary>
        /// Returns a new list of copies; a null list gives an empty list, while a null item inside
        /// the list throws when Clone is called on it.
        /// </summary>
        public static List<objFile> _cloneList(List<objFile> lst)
        {
            List<objFile> _new = new List<objFile> { };
            if (lst != null)
            {
                foreach (var item in lst)
                {
                    _new.Add((objFile)item.Clone());
                }
            }
            return _new;
        }
    }

    public static class  Files
    {
        //sign office
        public static void _addImageToHeaderWord(string input, string output, string image, string signname)
        {
            // Open the document
            Aspose.Words.Document doc = new Aspose.Words.Document(input);
            // The whole picture file is read into one byte array, which is then inserted into two
            // headers.
            var sourceStream = new FileStream(image, FileMode.Open, FileAccess.Read);
            Byte[] data = new Byte[sourceStream.Length];
            long numBytesToRead = sourceStream.Read(data, 0, (int)sourceStream.Length);
            sourceStream.Dispose();
            // Inserting image into header
            DocumentBuilder builder = new DocumentBuilder(doc);
            // A new builder starts in the first section, so only that section's page setup and
            // headers are changed.
            Aspose.Words.Section section = builder.CurrentSection;
            Aspose.Words.PageSetup pageSetup = section.PageSetup;
            // With a separate first-page header turned on, the stamp has to be written into both
            // HeaderFirst and HeaderPrimary to show on page one and on the pages after it.
            pageSetup.DifferentFirstPageHeaderFooter = true;
            builder.MoveToHeaderFooter(Aspose.Words.HeaderFooterType.HeaderFirst);
            builder.ParagraphFormat.Alignment = ParagraphAlignment.Right;

            // Here we create a 40pt * 40pt image and place it in the right side of the header. 
            builder.InsertImage(data, RelativeHorizontalPosition.RightMargin,
                10.0, RelativeVerticalPosition.Margin, 0.0, 40.0, 40.0, Aspose.Words.Drawing.WrapType.Inline);
            // Write the text.
            builder.Font.Name = "Times New Roman";
            builder.Font.Bold = true;
            builder.Font.Size = 6;
            // The name is written after the inline picture in the same right-aligned header
            // paragraph, so it follows the picture on that line.
            builder.Write(signname);
            // Repeats the same picture and name in the primary header, which the pages after the
            // first use.
            builder.MoveToHeaderFooter(Aspose.Words.HeaderFooterType.HeaderPrimary);
            builder.InsertImage(data, RelativeHorizontalPosition.RightMargin,
                10.0, RelativeVerticalPosition.Margin, 0.0, 40.0, 40.0, Aspose.Words.Drawing.WrapType.Inline);
            // Write the text.
            builder.ParagraphFormat.Alignment = ParagraphAlignment.Right;
            builder.Font.Name = "Times New Roman";
            builder.Font.Bold = true;
            builder.Font.Size = 6;
            builder.Write(signname);
            builder.MoveToHeaderFooter(Aspose.Words.HeaderFooterType.HeaderPrimary);            
            // The input file is left unchanged; the saved format follows the output file's
            // extension.
            doc.Save(output);
        }
        public static void _addImageToHeaderExcel(string input, string output, string image, string signname)
        {
            //Create the Workbook object
            Aspose.Cells.Workbook workbook = new Aspose.Cells.Workbook(input);
            //Open the image file into the stream
            var sourceStream = new FileStream(image, FileMode.Open, FileAccess.Read);
            //Read the image data into the data array
            Byte[] data = new Byte[sourceStream.Length];
            long numBytesToRead = sourceStream.Read(data, 0, (int)sourceStream.Length);
            sourceStream.Dispose();
            // Inserting image into header
            for (int i = 0; i < workbook.Worksheets.Count; i++)
            {
                Aspose.Cells.PageSetup pageSetup = workbook.Worksheets[i].PageSetup;
                // Section 2 is the right-hand header; &G marks where the header picture goes, and
                // the font and size codes apply to the name that follows. Any right-hand header
                // text already there is replaced.
                pageSetup.SetHeader(2, "&G&\"Times New Roman\"&6 " + signname);
                // The picture bytes fill the &G placeholder of that same section, and every
                // worksheet gets its own copy.
                pageSetup.SetHeaderPicture(2, data);
                // GetPicture(true, 2) fetches the header picture just added so it can be sized to
                // 50 by 50; the null check skips resizing when no picture comes back.
                Picture pic = workbook.Worksheets[i].PageSetup.GetPicture(true, 2);
                if (pic != null)
                {
                    pic.Width = 50;
                    pic.Height = 50;
                }
            }
            //Save the Workbook
            workbook.Save(output);
        }
        //sign pdf        
        public static void _addImageToFooterPdf(string input, string output, string image, string signname)
        {
            // The font file is looked up in the system's Fonts folder; if times.ttf is not there,
            // CreateFont throws before any file is opened.
            string fonts = Environment.GetFolderPath(Environment.SpecialFolder.Fonts);
            // IDENTITY_H with embedding turned on lets a name with any Unicode characters render,
            // and carries the font inside the output PDF.
            var baseFont = BaseFont.CreateFont(fonts + "\\times.ttf", BaseFont.IDENTITY_H, true);
            // The output file is created or overwritten with FileShare.None while the input is
            // still open, so input and output must be different paths.
            using (Stream inputPdfStream = new FileStream(input,
                                        FileMode.Open, FileAccess.Read, FileShare.Read))

            using (Stream inputImageStream = new FileStream(image,
                        FileMode.Open, FileAccess.Read, FileShare.Read))
            using (Stream outputPdfStream = new FileStream(output,
                        FileMode.Create, FileAccess.Write, FileShare.None))
            {

                var reader = new iTextSharp.text.pdf.PdfReader(inputPdfStream);
                // Everything drawn through the stamper reaches the output stream only when the
                // stamper is closed after the page loop.
                var stamper = new PdfStamper(reader, outputPdfStream);

                var signImage = iTextSharp.text.Image.GetInstance(inputImageStream);

                //place the watermark in every page

                for (int i = 1; i < reader.NumberOfPages+1; i++)
                {
                    // iTextSharp numbers pages from 1, so the loop covers pages 1 through
                    // NumberOfPages, and each page gets its own over-content layer above the
                    // existing content.
                    var pdfContentByte = stamper.GetOverContent(i);

                    PdfTemplate template = pdfContentByte.CreateTemplate(20, 20);
                    pdfContentByte.BeginText();

                    var text = signname;
                    pdfContentByte.SetFontAndSize(baseFont, 6);
                    var textWidth = baseFont.GetWidthPoint(text, 6);

                    // GetRight(textWidth) is the page's right edge minus the text width, so the
                    // name starts textWidth + 18 points from the right, 5 points above the bottom;
                    // on a 595-point wide page with a 60-point name it starts at x = 517.
                    pdfContentByte.SetTextMatrix(reader.GetPageSize(i).GetRight(textWidth) - 18, 5);
                    pdfContentByte.ShowText(text);

                    pdfContentByte.EndText();
                    pdfContentByte.AddTemplate(template, 0, 0);
                    // The picture's lower-left corner sits textWidth + 50 points from the right
                    // edge and 2 points up, which is x = 485 in the same example; the picture
                    // keeps its native size, so one wider than 32 points runs into the name.
                    signImage.SetAbsolutePosition(
                        reader.GetPageSize(i).Width - textWidth - 50,
                            2);
                    signImage.Alignment = iTextSharp.text.Image.ALIGN_RIGHT;

                    // The same Image instance is reused on every page, and only its position is
                    // set again each time.
                    pdfContentByte.AddImage(signImage);
                    
                }

                // Closing the stamper finishes writing the PDF to the output stream before the
                // using blocks close the files.
                stamper.Close();
            }
        }
        public static void _addImageToHeaderPdf(string input, string output, string image, string signname)
        {
            // Uses the same font lookup and file handling as the footer method; only the picture
            // size and the vertical placement differ.
            String fonts = Environment.GetFolderPath(Environment.SpecialFolder.Fonts);
            var baseFont = BaseFont.CreateFont(fonts + "\\times.ttf", BaseFont.IDENTITY_H, true);
            using (Stream inputPdfStream = new FileStream(input,
                FileMode.Open, FileAccess.Read, FileShare.Read))
            using (Stream inputImageStream = new FileStream(image,
                FileMode.Open, FileAccess.Read, FileShare.Read))
            using (Stream outputPdfStream = new FileStream(output,
                FileMode.Create, FileAccess.Write, FileShare.None))
            {
                var reader = new iTextSharp.text.pdf.PdfReader(inputPdfStream);
                var stamper = new PdfStamper(reader, outputPdfStream);
                var signImage = iTextSharp.text.Image.GetInstance(inputImageStream);
                // The picture is forced to 40 by 40 points whatever its original shape, so its
                // aspect ratio can change.
                signImage.ScaleAbsoluteWidth(40);
                signImage.ScaleAbsoluteHeight(40);
                //place the watermark in every page
                for (int i = 1; i < reader.NumberOfPages + 1; i++)
                {
                    var pdfContentByte = stamper.GetOverContent(i);
                    PdfTemplate template = pdfContentByte.CreateTemplate(40, 40);

                    pdfContentByte.BeginText();
                    var text = signname;
                    pdfContentByte.SetFontAndSize(baseFont, 6);
                    var textWidth = baseFont.GetWidthPoint(text, 6);

                    // The name starts textWidth + 10 points from the right edge, 50 points below
                    // the top; on an 842-point tall page its baseline is at y = 792.
                    pdfContentByte.SetTextMatrix(
                        reader.GetPageSize(i).GetRight(textWidth) - 10,
                        reader.GetPageSize(i).Height - 40 - 10);
                    pdfContentByte.ShowText(text);

                    pdfContentByte.EndText();

                    pdfContentByte.AddTemplate(template, 0, 0);
                    // The picture's left edge is textWidth + 50 points from the right, so with its
                    // 40-point width its right edge lands at width - textWidth - 10, exactly where
                    // the name starts, and both share the line at height - 50.
                    signImage.SetAbsolutePosition(
                        reader.GetPageSize(i).Width - textWidth - 50,
                            reader.GetPageSize(i).Height - 40 - 10);
                    signImage.Alignment = iTextSharp.text.Image.ALIGN_RIGHT;

                    pdfContentByte.AddImage(signImage);
                }
                stamper.Close();
            }
        }

        #region remove read only file
        /// <summary>
        /// Clears the read-only flag when it is set, and keeps all the file's other attributes.
        /// </summary>
        public static void _removeReadonlyFile(string sPath)
        {
            // Any error, such as a missing file or denied access, is swallowed, so the caller gets
            // no sign that nothing changed.
            try
            {
                FileAttributes attributes = File.GetAttributes(sPath);

                if ((attributes & FileAttributes.ReadOnly) == FileAttributes.ReadOnly)
                {
                    attributes = RemoveAttribute(attributes, FileAttributes.ReadOnly);
                    File.SetAttributes(sPath, attributes);
                }
            }
            catch
            {
            }
        }

        /// <summary>
        /// A bitwise AND with the complement clears only the given flags, so ReadOnly | Archive
        /// with ReadOnly removed leaves Archive.
        /// </summary>
        private static FileAttributes RemoveAttribute(FileAttributes attributes, FileAttributes attributesToRemove)
        {
            return attributes & ~attributesToRemove;
        }
        #endregion
    }
}
