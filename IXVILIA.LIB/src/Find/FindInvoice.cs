/*
 * Holds one set of invoice search values as plain settable properties, and Clone returns an
 * independent copy so a caller can change one field for a new search without touching the
 * original.
 */
using System;

namespace IXVILIA.LIB.Find
{
    /// <summary>
    /// Nothing is checked or filled in here, so a new instance leaves every string null and every
    /// number at zero.
    /// </summary>
    public class FindInvoice : ICloneable
    {
        #region Property
        public string MaKhoiDonVi { get; set; }
        public string TrangThai { get; set; }
        public string TrangThaiXuLyHoaDon { get; set; }
        public string LoaiTimKiem { get; set; }

        public string KyHoaDon { get; set; }
        public string Quy { get; set; }
        public string Nam { get; set; }
        public string Thang { get; set; }
        public string TuNgay { get; set; }
        public string DenNgay { get; set; }
        public string TheoNgay { get; set; }

        public string HinhThucHoaDon { get; set; }
        public string TrangThaiGuiHD { get; set; }
        public string LoaiHoaDon { get; set; }
        public string MaThanhToanBHYT { get; set; }
        public string MauHoaDon { get; set; }
        public string KyHieu { get; set; }
        public string SoBienBan { get; set; }
        /// <summary>
        /// Being a non-nullable int, this reads 0 when unset, which cannot be told apart from a 0
        /// set on purpose.
        /// </summary>
        public int SoHoaDon { get; set; }
        public string SoHoaDonXacThuc { get; set; }
        public string MaSoThue { get; set; }
        public string MaKhachHang { get; set; }
        public string TenKhachHang { get; set; }
        public bool isLoadFirst { get; set; }

        public string TuKhoa { get; set; }
        public string PkUsername { get; set; }
        /// <summary>
        /// PageSize and PageNumber also start at 0 unless the caller sets them.
        /// </summary>
        public int PageSize { get; set; }
        public int PageNumber { get; set; }

        public string InvoiceSource { get; set; }
        public string MaDoiTuong { get; set; }

        public string InChuyenDoi { get; set; }
        public string NguoiMuaKy { get; set; }
        public string MaPhongBan { get; set; }
        public string KhoiDonVi { get; set; }
        public DateTime _dteCurent { get; set; }
        public string MenuCurent { get; set; }
        /// <summary>
        /// Nullable, so an unset bound stays null rather than 0, unlike SoHoaDon.
        /// </summary>
        public decimal? TuSo { get; set; }
        public decimal? DenSo { get; set; }
        public string FromNumberInvoice { get; set; }
        public string ToNumberInvoice { get; set; }

        public string ToanTuSoSanhTuSo { get; set; }
        public string ToanTuSoSanhDenSo { get; set; }
        public string TyLeMienGiam { get; set; }
        public string HinhThucThem { get; set; }
        #endregion
        #region  Constructor
        public FindInvoice()
        {
        }
        /// <summary>
        /// MemberwiseClone copies each field; since all are strings, value types or nullable value
        /// types, the copy shares no changeable state with the source.
        /// </summary>
        public object Clone()
        {
            return this.MemberwiseClone();
        }
        #endregion
    }
}
