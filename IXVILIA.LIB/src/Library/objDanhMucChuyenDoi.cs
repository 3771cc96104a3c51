/*
 * Carries a set of independent boolean flags plus the TuNgay and DenNgay strings, with no logic of
 * its own; the empty constructor leaves every flag false and both strings null, so callers must
 * assign the strings before reading them.
 */
namespace IXVILIA.LIB.Library
{
    public class objDanhMucChuyenDoi
    {
        public bool IsMauHoaDon { get; set; }
        public bool IsThongBaoPhatHanh { get; set; }
        public bool IsKhachHang { get; set; }
        public bool IsNguoiSuDung { get; set; }
        public bool IsDanhMucDacThu { get; set; }
        public bool IsDanhMucKhac { get; set; }
        public bool IsHinhThucThanhToan { get; set; }
        public bool IsThamSoHeThong { get; set; }
        public bool IsHoaDon { get; set; }
        public bool IsHangHoa { get; set; }
        public bool IsGoiDichVu { get; set; }
        public bool IsThongTinHuyHD { get; set; }
        public bool IsNhatKyHoaDon { get; set; }
        public bool IsKhoHangHoa { get; set; }
        public bool IsBangKeHoaDon { get; set; }
        public bool IsSoLonNhatTBPH { get; set; }
        public string TuNgay { get; set; }
        public string DenNgay { get; set; }
        public objDanhMucChuyenDoi() { }
    }
}
