/*
 * Holds four plain business detail strings, MaSoThue, DiaChiCongTy, Title and ChuSoHuu, with no
 * logic.
 */
using IXVILIA.LIB.Library;

namespace IXVILIA.LIB.API.Output
{
    public class GetInfoBusiness
    {
        public string MaSoThue { get; set; }
        public string DiaChiCongTy { get; set; }
        public string Title { get; set; }
        public string ChuSoHuu { get; set; }
    }
}
