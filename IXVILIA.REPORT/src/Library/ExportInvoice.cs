/*
 * Declares an internal class ExportInvoice that has no members.
 */
using vLib = IXVILIA.LIB.Library;
using IXVILIA.LIB;

using System.Windows.Forms;

namespace IXVILIA.REPORT.Library
{
    class ExportInvoice
    {
    }
}
