/*
 * Prints invoice reports and records conversion prints. PrintingCommandHandler plugs into a
 * DevExpress print preview, takes over its Print command and calls the list overload of
 * vPrinter._printer. That overload prints once using the first invoice; after a successful
 * conversion print it updates each invoice's print count, conversion date and user, writes a
 * process entry and pushes a status to CRM. The single-invoice overload exports the report to PDF
 * and prints it through a PdfViewer, or uses ReportPrintTool when no invoice is given or quick
 * printing is requested. CustomPdfPrintFileCommand reports whether any page was actually printed.
 */
using DevExpress.Pdf;
using DevExpress.Utils.Commands;
using DevExpress.XtraPdfViewer;
using DevExpress.XtraPdfViewer.Commands;
using DevExpress.XtraPrinting;
using DevExpress.XtraPrinting.Native;
using DevExpress.XtraReports.UI;
using IXVILIA.LIB.Message;
using IXVILIA.LIB.Model;
using System;
using System.Collections.Generic;
using System.Drawing.Printing;
using System.Runtime.InteropServices;
using System.Windows.Forms;

namespace IXVILIA.LIB.Library
{
    /// <summary>
    /// The fields hold the context passed to the printer when the preview's Print command fires.
    /// The parameterless constructor leaves them null, so they must be set before a print.
    /// </summary>
    public class PrintingCommandHandler : ICommandHandler
    {
        public objSettings _objSettings;
        public List<InvoiceModel> _lstInvoice;
        public IXVILIA.LIB.Model.UserModel _oUserModel;
        public IXVILIA.LIB.Model.UnitModel _oUnitModel;
        public XtraReport _oXtraReport;
        public IXVILIA.LIB.Model.FormTypeModel _oFormTypeModel = null;
        public bool _isPrinterConvert = false;

        public PrintingCommandHandler() { }
        public PrintingCommandHandler(objSettings objSettings, XtraReport oXtraReport, IXVILIA.LIB.Model.UserModel oUserModel, IXVILIA.LIB.Model.UnitModel oUnitModel, List<InvoiceModel> lstInvoice, bool isPrinterConvert, IXVILIA.LIB.Model.FormTypeModel oFormTypeModel)
        {
            this._oXtraReport = oXtraReport;
            this._oUserModel = oUserModel;
            this._lstInvoice = lstInvoice;
            this._objSettings = objSettings;
            this._oUnitModel = oUnitModel;
            this._oFormTypeModel = oFormTypeModel;
            this._isPrinterConvert = isPrinterConvert;
        }

        public bool CanHandleCommand(PrintingSystemCommand command, IPrintControl printControl)
        {
            // Only the Print command is taken over; other preview commands keep their default
            // handling.
            return command == PrintingSystemCommand.Print;
        }

        public void HandleCommand(PrintingSystemCommand command, object[] args, IPrintControl printControl, ref bool handled)
        {
            if (!CanHandleCommand(command, printControl)) return;
            Printer(_objSettings, _oUserModel, _oUnitModel, _oFormTypeModel);
            // Marking the command handled stops the default print from also running.
            handled = true;
        }

        void Printer(objSettings _objSettings, IXVILIA.LIB.Model.UserModel _oUserModel, IXVILIA.LIB.Model.UnitModel _oUnitModel, IXVILIA.LIB.Model.FormTypeModel _oFormTypeModel)
        {
            vPrinter._printer(_objSettings, this._oXtraReport, _oUserModel, _oUnitModel, this._lstInvoice, false, _isPrinterConvert, _oFormTypeModel);

        }

    }
    public class vPrinter
    {
        /// <summary>
        /// Shared across calls; each PDF print assigns a new command before executing it.
        /// </summary>
        private static CustomPdfPrintFileCommand _customPdfPrintFileCommand;

        /// <summary>
        /// Win32 SetDefaultPrinter from winspool.drv, which changes the user's default Windows
        /// printer; SetLastError allows the failure code to be read afterwards.
        /// </summary>
        [DllImport("winspool.drv", EntryPoint = "SetDefaultPrinter", CharSet = CharSet.Auto, SetLastError = true)]
        public static extern bool SetDefaultPrinter(string Name);


        public void _checkPrinter(InvoiceModel oInvoiceModel)
        {
            switch (oInvoiceModel.C_INVOICE_FORM)
            {
                case "P":

                    break;
                case "T":


                    break;
                case "E":


                    break;
                case "A":


                    break;
            }
        }

        /// <summary>
        /// Returns true when a PDF print produced at least one page, when the A5 path ran, or when
        /// the report print dialog was confirmed. The quick path and the error-recovery paths fall
        /// through to ss, which holds the retry's result when one was made and is otherwise false.
        /// </summary>
        public static bool _printer(XtraReport _oXtraReport, InvoiceModel _invoice, bool _quickPrinter, IXVILIA.LIB.Model.UnitModel _oUnitModel, objSettings _objSettings, IXVILIA.LIB.Model.FormTypeModel _oFormTypeModel)
        {
            try
            {
                bool ss = false;

                if (!_quickPrinter)
                {
                    try
                    {
                        if (_oXtraReport != null)
                        {
                            if (_invoice != null)
                            {
                                using (PdfViewer _PdfViewer = new PdfViewer())
                                {
                                    string _FilePrint = "";
                                    bool _IsPrinter = false;
                                    // The temporary PDF goes under a logs folder derived from the
                                    // invoice date and the "PrintConvert" category.
                                    string _PathFileTemplace = Files._getPathTemptLogs(_invoice.C_INVOICE_DATE, "PrintConvert", "");
                                    // An invoice number that does not convert to a nonzero integer
                                    // gets a file name stamped with the current time. Otherwise
                                    // the invoice date is used, and it must then have a value.
                                    if (NumberUtils._attemptConvertInt(_invoice.C_INVOICE_NUMBER) == 0)
                                        _FilePrint = _PathFileTemplace + @"\hoadon_" + _invoice.C_INVOICE_NUMBER + "_" + DateTime.Now.ToString("ddMMyyyy HHmmss") + ".pdf"; //tam thoi
                                    else
                                        _FilePrint = _PathFileTemplace + @"\hoadon_" + _invoice.C_INVOICE_NUMBER + "_" + _invoice.C_INVOICE_DATE.Value.ToString("ddMMyyyy HHmmss") + ".pdf";

                                    // The report is exported to the file and loaded into the
                                    // viewer, so the PDF, not the report, is what gets printed.
                                    _oXtraReport.ExportToPdf(_FilePrint);
                                    _PdfViewer.LoadDocument(_FilePrint);


                                    if (_oUnitModel == null) _oUnitModel = new Model.UnitModel();
                                    if (_oFormTypeModel == null) _oFormTypeModel = new Model.FormTypeModel();


                                    PaperSize paperSize = new PaperSize();
                                    paperSize.RawKind = (int)_oXtraReport.PaperKind;

                                    // Only the A5 variants take this scaled path; other paper
                                    // sizes use the custom print-file command below.
                                    if (paperSize.Kind == System.Drawing.Printing.PaperKind.A5Rotated
                                    || paperSize.Kind == System.Drawing.Printing.PaperKind.A5
                                    || paperSize.Kind == System.Drawing.Printing.PaperKind.A5Extra
                                    || paperSize.Kind == System.Drawing.Printing.PaperKind.A5Transverse
                                    )
                                    {
                                        PrinterSettings ps = new PrinterSettings();
                                        ps.PrintToFile = false;
                                        PdfPrinterSettings _PdfPrinterSettings = new PdfPrinterSettings(ps);
                                        // A5 pages print at 95 percent scale in portrait
                                        // orientation, and this branch returns true without
                                        // checking whether anything printed.
                                        _PdfPrinterSettings.ScaleMode = PdfPrintScaleMode.CustomScale;
                                        _PdfPrinterSettings.Scale = 95;
                                        _PdfPrinterSettings.PageOrientation = PdfPrintPageOrientation.Portrait;

                                        using (DevExpress.XtraPrinting.Native.PrintDialog dialog = new DevExpress.XtraPrinting.Native.PrintDialog())
                                        {
                                            _PdfViewer.Print(_PdfPrinterSettings);
                                        }
                                        return true;
                                    }



                                    using (DevExpress.XtraPrinting.Native.PrintDialog dialog = new DevExpress.XtraPrinting.Native.PrintDialog())
                                    {
                                        _customPdfPrintFileCommand = new CustomPdfPrintFileCommand(_PdfViewer);

                                    }

                                    // Execute runs the viewer's print command. isPrintingSuccess
                                    // turns true only if a page was printed, so a cancelled print
                                    // returns false.
                                    _customPdfPrintFileCommand.Execute();
                                    _IsPrinter = _customPdfPrintFileCommand.isPrintingSuccess;

                                    return _IsPrinter;
                                }
                            }
                            else
                            {
                                // Without an invoice the report prints directly, using its own
                                // paper kind and no bottom margin; the wait form is closed before
                                // the modal print dialog opens.
                                _oXtraReport.DefaultPrinterSettingsUsing.UsePaperKind = true;
                                _oXtraReport.Margins.Bottom = 0;
                                using (ReportPrintTool _PrintTool = new ReportPrintTool(_oXtraReport))
                                {

                                    ////sử dụng khi thuế chạy đúng giấy thuế
                                    PaperSize paperSize = new PaperSize();
                                    paperSize.RawKind = (int)_oXtraReport.PaperKind;
                                    _PrintTool.PrinterSettings.DefaultPageSettings.PaperSize = paperSize;

                                    vWaiForm._closeWaiForm();

                                    if (_PrintTool.PrintDialog() == true)
                                        return true;
                                    else
                                        return false;
                                }
                            }
                        }
                    }
                    catch (Exception ex)
                    {
                        Publib._showError(ex);

                        // After an error the user may choose another printer. The method then
                        // retries itself in the same mode and makes the report's PrinterName the
                        // Windows default; the retry's result is returned.
                        MessageBoxQuestion msg = new MessageBoxQuestion("Không tìm thấy hoặc không kết nối được máy in \"" + GetDefaultPrinter() + "\". Bạn có muốn kết nối máy in khác không?");
                        msg.ShowDialog();
                        if (msg._isOK)
                        {
                            ss = _printer(_oXtraReport, _invoice, false, _oUnitModel, _objSettings, _oFormTypeModel);
                            SetDefaultPrinter(_oXtraReport.PrinterName);
                        }
                    }
                }
                else
                {
                    try
                    {
                        // Quick printing skips the dialog and sends the report straight to the
                        // printer.
                        vWaiForm._closeWaiForm();
                        using (ReportPrintTool _PrintTool = new ReportPrintTool(_oXtraReport))
                        {
                            ////sử dụng khi thuế chạy đúng giấy thuế
                            PaperSize paperSize = new PaperSize();
                            paperSize.RawKind = (int)_oXtraReport.PaperKind;
                            _PrintTool.PrinterSettings.DefaultPageSettings.PaperSize = paperSize;

                            vWaiForm._closeWaiForm();
                            _PrintTool.Print();
                        }
                    }
                    catch (Exception)
                    {
                        // Here, accepting only sets the report's PrinterName as the Windows
                        // default; nothing is reprinted.
                        MessageBoxQuestion msg = new MessageBoxQuestion("Không tìm thấy hoặc không kết nối được máy in \"" + GetDefaultPrinter() + "\". Bạn có muốn kết nối máy in khác không?");

                        msg.ShowDialog();
                        if (msg._isOK)
                        {
                            SetDefaultPrinter(_oXtraReport.PrinterName);
                        }
                    }
                }

                return ss;
            }
            catch (Exception ex)
            {
                Publib._showError(ex);
                return false;
            }
        }


        /// <summary>
        /// Prints the report once, passing the first invoice, or null when the list is empty.
        /// Invoices are updated only when that print reports success and the call is a conversion
        /// print.
        /// </summary>
        public static void _printer(objSettings _objSettings, XtraReport _oXtraReport, IXVILIA.LIB.Model.UserModel _oUserModel, IXVILIA.LIB.Model.UnitModel _oUnitModel, List<InvoiceModel> _lstInvoice, bool _quickPrinter, bool _isPrinterConvert, IXVILIA.LIB.Model.FormTypeModel _oFormTypeModel)
        {
            bool ss = false;
            if (_lstInvoice == null || _lstInvoice.Count == 0)
            {
                ss = vPrinter._printer(_oXtraReport, null, _quickPrinter, _oUnitModel, _objSettings, _oFormTypeModel);
            }
            else
            {
                ss = vPrinter._printer(_oXtraReport, _lstInvoice[0], _quickPrinter, _oUnitModel, _objSettings, _oFormTypeModel);

                if (!ss || !_isPrinterConvert) return;

                foreach (InvoiceModel o in _lstInvoice)
                {
                    // A null count becomes 1; otherwise it grows by one. For example, 2 becomes 3
                    // and the process note reads "In hóa đơn chuyển đổi lần 3".
                    if (o.C_NUMBER_PRINT == null)
                        o.C_NUMBER_PRINT = 1;
                    else
                        o.C_NUMBER_PRINT = o.C_NUMBER_PRINT + 1;

                    // On reprints the first conversion date and user are kept; only missing values
                    // are filled.
                    if (o.C_DATE_CONVERSION == null)
                        o.C_DATE_CONVERSION = vDateTime._getDateTime(_objSettings, false);

                    if (vString._getValueToString(o.C_USER_CONVERSION) == "")
                        o.C_USER_CONVERSION = _oUserModel.C_NAME; ;

                    // The process entry is written only if saving the printer fields succeeded.
                    if (InvoiceModel._updatePrinter(_objSettings, o))
                    {
                        ProcessModel._update(_objSettings, o, _oUserModel, "In hóa đơn chuyển đổi lần " + o.C_NUMBER_PRINT, null);
                    }
                    if (o.C_INVOICE_SOURCE == "CRM")
                    {
                        try
                        {
                            InvoiceModel updateInvoiceCrm = (InvoiceModel)o.Clone();
                            // For adjustment and replacement invoices, the CRM update is sent with
                            // the original invoice's key in PK_INVOICE, set on the object returned
                            // by Clone.
                            if (updateInvoiceCrm.C_PROCESS_INVOICE_STATUS == "HD_DIEU_CHINH" || updateInvoiceCrm.C_PROCESS_INVOICE_STATUS == "HD_THAY_THE")
                            {
                                updateInvoiceCrm.PK_INVOICE = updateInvoiceCrm.FK_ORIGINAL_INVOICE_ID;
                            }
                            updateInvoiceCrm.C_PROCESS_INVOICE_STATUS = "HD_CHUYEN_DOI";
                            // Any CRM failure is ignored, so the print and the local updates stand
                            // regardless.
                            IXVILIA.LIB.Model.InvoiceCrmModel._update(_objSettings, _oUnitModel, new InvoiceModel(), updateInvoiceCrm, _oUserModel.C_NAME, "", true);
                        }
                        catch (Exception)
                        {
                        }
                    }
                }
            }
        }

        public static string GetDefaultPrinter()
        {
            PrinterSettings settings = new PrinterSettings();
            // Sets each installed printer name on one PrinterSettings and returns the first one
            // reported as default, or an empty string when none is.
            foreach (string printer in PrinterSettings.InstalledPrinters)
            {
                settings.PrinterName = printer;
                if (settings.IsDefaultPrinter) return printer;
            }
            return string.Empty;
        }
    }


    /// <summary>
    /// Wraps the viewer's print-file command to find out whether printing produced any page.
    /// </summary>
    public class CustomPdfPrintFileCommand : DevExpress.XtraPdfViewer.Commands.PdfPrintFileCommand
    {
        public bool isPrintingSuccess = false;
        public CustomPdfPrintFileCommand(PdfViewer control) : base(control)
        {
        }

        public override void Execute()
        {
            PdfViewer viewer = Control;
            // The handler is attached only for the duration of base.Execute and removed
            // afterwards, so repeated runs do not stack handlers. Removal works because delegates
            // with the same target and method compare equal.
            viewer.PrintPage += new PdfPrintPageEventHandler(viewer_PrintPage);
            base.Execute();
            viewer.PrintPage -= new PdfPrintPageEventHandler(viewer_PrintPage);
        }

        void viewer_PrintPage(object sender, PdfPrintPageEventArgs e)
        {
            // Set on the first printed page and never reset, so one instance keeps reporting
            // success for any later run.
            isPrintingSuccess = true;
        }
    }
}
