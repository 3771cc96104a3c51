/*
 * Keeps one static integer that every caller reads and writes; instances hold no state.
 */
using System.Data.OleDb;
using System.Windows.Forms;

namespace IXVILIA.LIB.Library
{
    public  partial class vChargeMoney
    {
        public vChargeMoney()
        {
        }
        /// <summary>
        /// Static, so a change here is seen program-wide.
        /// </summary>
        public static int _lamTronTien=0;
    }
}
