/*
 * Exposes one constant string through the static property PassExcel.
 */
using System.Web;

namespace IXVILIA.Signer.Lib
{
    public static class Config
    {
        public static string PassExcel{
            get{
                return "CHANGE_ME";
            }
        }
    }
}
