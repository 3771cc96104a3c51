/*
 * Keeps one report and one form type in static fields, both starting null.
 */
using DevExpress.XtraReports.UI;
using IXVILIA.LIB.Model;

namespace IXVILIA.REPORT.Library
{
    public class vReports
    {

        private static XtraReport _mainXtrareport = null;
        private static FormTypeModel _objTypeForms = null;
    }
}
