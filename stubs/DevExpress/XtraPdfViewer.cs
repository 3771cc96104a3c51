// Stand-in for DevExpress.XtraPdfViewer (PdfViewer, PdfPrintFileCommand) and DevExpress.Pdf printer
// settings as used by 007 IXVILIA.LIB vPrinter. The viewer counts the pages of the loaded PDF
// through PDFsharp and prints one sheet per page through System.Drawing.Printing (no PDF renderer:
// each sheet carries the file name and page number), raising PrintPage for each page.
using System;
using System.Drawing;
using System.Drawing.Printing;
using System.IO;
using System.Windows.Forms;
using DevExpress.Pdf;

namespace DevExpress.Pdf
{
    public enum PdfPrintScaleMode { Fit, ActualSize, CustomScale }
    public enum PdfPrintPageOrientation { Auto, Portrait, Landscape }

    public class PdfPrinterSettings
    {
        public PdfPrinterSettings() : this(new PrinterSettings()) { }
        public PdfPrinterSettings(PrinterSettings settings) { Settings = settings; }
        public PrinterSettings Settings { get; private set; }
        public PdfPrintScaleMode ScaleMode { get; set; }
        public float Scale { get; set; } = 100;
        public PdfPrintPageOrientation PageOrientation { get; set; }
    }

    public class PdfPrintPageEventArgs : EventArgs
    {
        public PdfPrintPageEventArgs(int pageNumber, int pageCount) { PageNumber = pageNumber; PageCount = pageCount; }
        public int PageNumber { get; private set; }
        public int PageCount { get; private set; }
    }

    public delegate void PdfPrintPageEventHandler(object sender, PdfPrintPageEventArgs e);
}

namespace DevExpress.XtraPdfViewer
{
    public class PdfViewer : Control
    {
        public string DocumentFilePath { get; private set; }
        public int PageCount { get; private set; }
        public event PdfPrintPageEventHandler PrintPage;

        public void LoadDocument(string path)
        {
            using (var doc = PdfSharp.Pdf.IO.PdfReader.Open(path, PdfSharp.Pdf.IO.PdfDocumentOpenMode.Import))
                PageCount = doc.PageCount;
            DocumentFilePath = path;
        }

        public void Print(PdfPrinterSettings settings)
        {
            if (DocumentFilePath == null) return;
            int page = 0;
            using (PrintDocument pd = new PrintDocument())
            {
                pd.PrinterSettings = settings.Settings;
                pd.DefaultPageSettings.Landscape = settings.PageOrientation == PdfPrintPageOrientation.Landscape;
                pd.PrintPage += (s, e) =>
                {
                    page++;
                    e.Graphics.DrawString(Path.GetFileName(DocumentFilePath) + " - " + page + "/" + PageCount, SystemFonts.DefaultFont, Brushes.Black, e.MarginBounds.Location);
                    PrintPage?.Invoke(this, new PdfPrintPageEventArgs(page, PageCount));
                    e.HasMorePages = page < PageCount;
                };
                pd.Print();
            }
        }
    }
}

namespace DevExpress.XtraPdfViewer.Commands
{
    public class PdfPrintFileCommand
    {
        public PdfPrintFileCommand(PdfViewer control) { Control = control; }
        public PdfViewer Control { get; private set; }

        /// <summary>Asks for a printer, then prints the loaded document.</summary>
        public virtual void Execute()
        {
            using (PrintDialog dlg = new PrintDialog { UseEXDialog = true })
            {
                if (dlg.ShowDialog() == DialogResult.OK) Control.Print(new PdfPrinterSettings(dlg.PrinterSettings));
            }
        }
    }
}

namespace DevExpress.Utils.Commands
{
    public class Command { }
}
