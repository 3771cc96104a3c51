/*
 * Empty target reports of the paper reflows (vReports._loadMultiReportA5toA4 / _loadMultiReportA6toA5): the
 * sheets drawn from the source pages are appended to their Pages. TestPT collects A4 sheets, TestPT1 the
 * sheets of an A5Transverse source, TestPT2 the A5 rotated sheets.
 */
using DevExpress.XtraReports.UI;
using System.Drawing.Printing;

namespace IXVILIA.REPORT.PT
{
    public class TestPT : XtraReport
    {
        public TestPT()
        {
            ReportUnit = ReportUnit.Pixels;
            PaperKind = PaperKind.A4;
            Margins = new Margins(26, 26, 20, 20);
        }
    }

    public class TestPT1 : XtraReport
    {
        public TestPT1()
        {
            ReportUnit = ReportUnit.Pixels;
            PaperKind = PaperKind.A5Transverse;
            Margins = new Margins(26, 26, 20, 20);
        }
    }

    public class TestPT2 : XtraReport
    {
        public TestPT2()
        {
            ReportUnit = ReportUnit.Pixels;
            PaperKind = PaperKind.A5Rotated;
            Margins = new Margins(26, 26, 20, 20);
        }
    }
}
