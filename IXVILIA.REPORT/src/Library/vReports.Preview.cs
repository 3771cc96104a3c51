/*
 * Static helpers for invoice printing: one opens a ribbon print preview whose printing system
 * passes commands to a PrintingCommandHandler built from the settings, user, unit, invoice list,
 * printer-convert flag and form type; one turns a form type's copy count into numbered copy
 * labels; one clones a report by round-tripping its layout through XML and renders the clone. The
 * methods share no state, so they can be called in any order.
 */
using System;
using System.Collections.Generic;
using System.Windows.Forms;
using DevExpress.XtraReports.UI;
using System.IO;
using IXVILIA.LIB.Library;
using IXVILIA.LIB.Model;
using DevExpress.XtraPrinting;
using Newtonsoft.Json;
namespace IXVILIA.REPORT.Library
{
    public partial class vReports
    {
        public static void _previewReport(objSettings _objSettings, XtraReport _oXtraReport, UserModel _oUserModel, UnitModel _oUnitModel, List<InvoiceModel> _lstInvoice, bool _isPrinterConvert, FormTypeModel _oFormTypeModel)
        {
            // A null report shows nothing and raises no error.
            if (_oXtraReport != null)
            {
                ReportPrintTool _printTool = new ReportPrintTool(_oXtraReport);
                // The handler is added before the preview opens, so that it is in place for the
                // commands issued from the preview.
                _printTool.PrintingSystem.AddCommandHandler(new PrintingCommandHandler(_objSettings, _oXtraReport, _oUserModel, _oUnitModel, _lstInvoice, _isPrinterConvert,_oFormTypeModel));
                _printTool.ShowRibbonPreview();
            }
        }
        public static List<objLien> _getNumberLien(FormTypeModel _oFormTypeModel)
        {
            try
            {
                List<objLien> _lst = new List<objLien>();
                // A null form type, or a C_PAGE_NUMBER of zero or less, returns an empty list
                // rather than failing.
                if (_oFormTypeModel != null)
                    for (int i = 1; i <= _oFormTypeModel.C_PAGE_NUMBER; i++)
                    {
                        objLien _objlien = new objLien();
                        _objlien.TONG_SO_LIEN = _oFormTypeModel.C_PAGE_NUMBER.ToString();
                        _objlien.LIEN_SO = i.ToString();
                        // Each copy takes its title from the matching C_PAGE_n field. For example,
                        // with C_PAGE_NUMBER 3 and i = 2, TONG_SO_LIEN is "3", LIEN_SO is "2" and
                        // TEN_LIEN is "Liên 2: " followed by C_PAGE_2. Copies numbered above 9 are
                        // still added but leave TEN_LIEN unset.
                        switch (i)
                        {
                            case 1:
                                _objlien.TEN_LIEN = "Liên " + i.ToString() + ": " + _oFormTypeModel.C_PAGE_1;
                                break;
                            case 2:
                                _objlien.TEN_LIEN = "Liên " + i.ToString() + ": " + _oFormTypeModel.C_PAGE_2;
                                break;
                            case 3:
                                _objlien.TEN_LIEN = "Liên " + i.ToString() + ": " + _oFormTypeModel.C_PAGE_3;
                                break;
                            case 4:
                                _objlien.TEN_LIEN = "Liên " + i.ToString() + ": " + _oFormTypeModel.C_PAGE_4;
                                break;
                            case 5:
                                _objlien.TEN_LIEN = "Liên " + i.ToString() + ": " + _oFormTypeModel.C_PAGE_5;
                                break;
                            case 6:
                                _objlien.TEN_LIEN = "Liên " + i.ToString() + ": " + _oFormTypeModel.C_PAGE_6;
                                break;
                            case 7:
                                _objlien.TEN_LIEN = "Liên " + i.ToString() + ": " + _oFormTypeModel.C_PAGE_7;
                                break;
                            case 8:
                                _objlien.TEN_LIEN = "Liên " + i.ToString() + ": " + _oFormTypeModel.C_PAGE_8;
                                break;
                            case 9:
                                _objlien.TEN_LIEN = "Liên " + i.ToString() + ": " + _oFormTypeModel.C_PAGE_9;
                                break;

                        }
                        _lst.Add(_objlien);
                    }
                return _lst;
            }
            catch (Exception)
            {
                throw;
            }
        }
        public static XtraReport _copy(XtraReport _oXtraReport)
        {
            try
            {

            MemoryStream _memoryStream = new MemoryStream();
            XtraReport _nextXtraReport = new XtraReport();
            _oXtraReport.SaveLayoutToXml(_memoryStream);
            // The layout was just written to the stream, so it is rewound so that FromStream reads
            // from the beginning.
            _memoryStream.Seek(0, SeekOrigin.Begin);
            _nextXtraReport = XtraReport.FromStream(_memoryStream, true);
            // Rendering the pages here makes the returned copy ready to preview or print. Any
            // failure, including a null source report, returns null instead of throwing.
            _nextXtraReport.CreateDocument();
            return _nextXtraReport;
            }
            catch
            { return null; }
        }
    }
}
