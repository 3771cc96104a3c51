/*
 * Holds one copy label of an invoice: its number, its name and the total copy count.
 */
using IXVILIA.LIB.Library;
namespace IXVILIA.REPORT.Library
{
    public class objLien
    {
        public string TONG_SO_LIEN { get; set; }
        public string LIEN_SO { get; set; }
        public string TEN_LIEN { get; set; }
        public objLien() {

        }
        /// <summary>
        /// Leaves TONG_SO_LIEN null; it must be set separately when needed.
        /// </summary>
        public objLien(string LienSo, string TenLien)
        {
            LIEN_SO = LienSo;
            TEN_LIEN = TenLien;
        }
    }
}
