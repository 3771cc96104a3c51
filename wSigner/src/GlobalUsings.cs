// iText 5's PdfPKCS7 is the port's PdfPkcs7.
global using PdfPKCS7 = iTextSharp.text.pdf.PdfPkcs7;
