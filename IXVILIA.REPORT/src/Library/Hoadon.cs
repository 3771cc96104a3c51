/*
 * Holds one invoice as the row object of a bound report: header, seller, buyer, delivery, school,
 * hospital, tax and parallel-invoice fields, plus two child lists, Products and List_Lien. Nearly
 * all fields are plain strings, so values reach the layout already formatted, and nothing here
 * parses, checks or totals them. Callers fill the properties, then call Add for each Sanpham and
 * each DLien. InvoiceCollection exposes these two lists as nested members typed ProductCollection
 * and DLienCollection, which it resolves to Sanpham and DLien fields.
 */
using IXVILIA.LIB.Library;
using System;
namespace IXVILIA.REPORT.Library
{ 
    public class Hoadon
    {
        /// <summary>
        /// Read-only: the list object is fixed for the life of the invoice and filled only through
        /// Add(Sanpham), so the property never returns null.
        /// </summary>
        public ProductCollection Products
        {
            get { return products; }
        }

        /// <summary>
        /// Copy labels for the invoice. Like Products, this is a fixed, non-null list filled
        /// through Add(DLien). A report reaches it as a nested member whose type InvoiceCollection
        /// maps to DLien fields.
        /// </summary>
        public DLienCollection List_Lien
        {
            get { return list_lien; }
        }

        public string MA_BAO_MAT_HD { get; set; }
        public string SO_HD { get; set; }
        public string MAU_SO_HD { get; set; }
        public string KY_HIEU_HD { get; set; }
        /// <summary>
        /// NGAY_LAP_HD, NGAY_HD, THANG_HD and NAM_HD are separate text values; nothing here derives
        /// one from another.
        /// </summary>
        public string NGAY_LAP_HD { get; set; }
        public string NGAY_KY { get; set; }
        public string NGAY_KY_MUA { get; set; }
        public string KY_BOI { get; set; }
        public string KY_BOI_MUA { get; set; }
        public string NGAY_HD { get; set; }
        /// <summary>
        /// The only nullable date here, next to NGAY_HD and the other date fields held as text;
        /// null means no value was set.
        /// </summary>
        public DateTime? NGAY_THANG_NAM_HD { get; set; }
        /// <summary>
        /// Plain flag that nothing in this class reads; it defaults to false.
        /// </summary>
        public bool IsNotDisplayHHmmss { get; set; }
        public string THANG_HD { get; set; }
        public string NAM_HD { get; set; }
        public string NGUOI_CD { get; set; }
        public string NGAY_CD { get; set; }
        /// <summary>
        /// Kept apart from the labels in List_Lien; nothing here ties this value to those entries.
        /// </summary>
        public string SO_LIEN { get; set; }
        public string TEN_DV { get; set; }
        public string MST_DV { get; set; }
        public string DIA_CHI_DK_DV { get; set; }
        public string DIA_CHI_GD_DV { get; set; }
        public string DIEN_THOAI_DV { get; set; }
        public string FAX_DV { get; set; }
        public string TAI_KHOAN_DV { get; set; }
        public string CHI_NHANH_TAI_KHOAN_DV { get; set; }
        public string TEN_NGUOI_MUA { get; set; }
        public string DIEN_THOAI_MUA { get; set; }
        public string TEN_DV_MUA { get; set; }
        public string MA_KHACH_HANG { get; set; }
        public string GHI_CHU { get; set; }
        public string MST_MUA { get; set; }
        public string DIA_CHI_MUA { get; set; }
        public string HINH_THUC_TT { get; set; }
        public string TAI_KHOAN_MUA { get; set; }
        public string VPGD { get; set; }
        public string EMAIL_DV { get; set; }
        public string WEBSITE_DV { get; set; }
        public string BANSAO_DV { get; set; }
        public string HD_CHUYEN_DOI_NUOC_NGOAI { get; set; }
        public string SO_HD_XACTHUC { get; set; }
        public string MA_XACTHUC { get; set; }
        public string QRCode { get; set; }
        public string CHI_TIET_HD { get; set; }
        public string SO_THAM_CHIEU { get; set; }
        public string TUYEN { get; set; }
        public string DON_DAT_HANG { get; set; }
        public string SO_THAM_KHAO { get; set; }
        public string PHIEU_NHAN_HANG { get; set; }
        public string NHAN_VIEN_THU_TIEN { get; set; }
        public string NGUON_XUAT_HOA_DON { get; set; }
        public string TEN_KHACH_HANG_GIAO_HANG { get; set; }
        public string TEN_KHACH_HANG { get; set; }
        public string DIA_CHI_GIAO_HANG { get; set; }
        /// <summary>
        /// Fourteen generic text slots with no fixed meaning in this class.
        /// </summary>
        public string NUMBER1 { get; set; }
        public string NUMBER2 { get; set; }
        public string NUMBER3 { get; set; }
        public string NUMBER4 { get; set; }
        public string NUMBER5 { get; set; }
        public string NUMBER6 { get; set; }
        public string NUMBER7 { get; set; }
        public string NUMBER8 { get; set; }
        public string NUMBER9 { get; set; }
        public string NUMBER10 { get; set; }
        public string NUMBER11 { get; set; }
        public string NUMBER12 { get; set; }
        public string NUMBER13 { get; set; }
        public string NUMBER14 { get; set; }
        public string LOP { get; set; }
        public string NAM_HOC { get; set; }
        public string THANG_BIEN_LAI { get; set; }
        public string NAM_BIEN_LAI { get; set; }
        public string KHOA_HOC { get; set; }
        public string PHONG_BAN { get; set; }
        public string KHOA_KHAM_BENH { get; set; }
        public string TRANG_THAI_HOA_DON { get; set; }
        public string TRANG_THAI_HOA_DON_TEMPT { get; set; }
        /// <summary>
        /// Computed, read-only text that joins the department and the clinic. With PHONG_BAN "A"
        /// and KHOA_KHAM_BENH "B" it gives "A / B"; with only "A" it gives "A"; with only "B" it
        /// gives "B". Each part is first passed through vString._getValueToString and compared with
        /// the empty string, and the getter calls that helper up to four times per read.
        /// </summary>
        public string PHONG_VA_KHOA
        {
            get { return LIB.Library.vString._getValueToString(PHONG_BAN) != "" ? LIB.Library.vString._getValueToString(PHONG_BAN) + (LIB.Library.vString._getValueToString(KHOA_KHAM_BENH) != "" ? " / " + LIB.Library.vString._getValueToString(KHOA_KHAM_BENH) : "") : LIB.Library.vString._getValueToString(KHOA_KHAM_BENH); }
        }
        public string SO_CONG_TO { get; set; }
        public string SO_HO { get; set; }
        public string SO_COT { get; set; }
        public string TY_GIA { get; set; }
        public string DON_VI_TIEN_TE { get; set; }
        public string TY_GIA_NGOAI_TE { get; set; }
        public string KY_HOA_DON { get; set; }
        public string TU_NGAY { get; set; }
        public string DEN_NGAY { get; set; }
        public string MA_HSSV { get; set; }
        public string TEN_HSSV { get; set; }
        public string BIEN_SO { get; set; }
        public string SO_LO_HANG { get; set; }
        public string TONG_CHI_PHI { get; set; }
        public string BHYT_THANH_TOAN { get; set; }
        public string DA_TAM_UNG { get; set; }
        public string THU_THEM { get; set; }
        public string MIEN_GIAM { get; set; }
        public string SO_THE_BHYT { get; set; }
        public string C_TIEN_GIAM_TRU { get; set; }
        public string MAU_SO_KY_HIEU { get; set; }
        public string MA_CO_QUAN_THUE { get; set; }
        public string BAN_THE_HIEN_HD { get; set; }
        public string SO_XUAT { get; set; }
        public string NGAY_XUAT { get; set; }
        public string THANG_XUAT { get; set; }
        public string NAM_XUAT { get; set; }
        public string NGUOI_XUAT { get; set; }
        public string NOI_DUNG_XUAT { get; set; }
        public string NGUOI_VAN_CHUYEN { get; set; }
        public string SO_HOP_DONG { get; set; }
        public string PHUONG_TIEN_VAN_CHUYEN { get; set; }
        public string KHO_XUAT { get; set; }
        public string KHO_NHAP { get; set; }
        public string TEN_TAU { get; set; }
        public string SO_VAN_DON { get; set; }
        public string NOI_XUAT_HOA_DON { get; set; }
        public string DIA_CHI_NOI_XUAT { get; set; }
        public string TEN_LAI_XE { get; set; }
        public string BIEN_KIEM_SOAT { get; set; }
        public string SO_PHIEU { get; set; }
        public string MA_KHO { get; set; }
        public string THOI_HAN_THANH_TOAN { get; set; }
        public string DON_VI_VAN_CHUYEN { get; set; }
        public string DIA_DIEM_GIAO_HANG { get; set; }
        public string DIA_DIEM_NHAN_HANG { get; set; }
        public string NGAY_XUAT_KHO { get; set; }
        public string SO_LUONG_THUC_XUAT_BANG_CHU { get; set; }
        public string CONG_TIEN_HANG_CUOC_PHI_VC { get; set; }
        public string CONG_TIEN_HANG_UNG_DUNG { get; set; }
        public string CONG_TIEN_HANG_DOI_TAC { get; set; }
        public string TONG_CONG_CUOC_PHI_VC { get; set; }
        public string TONG_CONG_UNG_DUNG { get; set; }
        public string TONG_CONG_DOI_TAC { get; set; }
        /// <summary>
        /// The Đ in these identifiers is a non-ASCII letter, so a report field bound by name must
        /// use the same character or it will not find the property.
        /// </summary>
        public string TONG_TIEN_HĐ_SONG_SONG { get; set; }
        public string TIEN_BANG_CHU_HĐ_SONG_SONG { get; set; }
        public string TIEN_THUE_HĐ_SONG_SONG { get; set; }
        public string THANH_TIEN_HĐ_SONG_SONG { get; set; }
        public string MAU_SO_HĐ_SONG_SONG { get; set; }
        public string NGAY_THANG_NAM_HĐ_SONG_SONG { get; set; }
        public string GIOI_TINH { get; set; }
        public string NGAY_SINH { get; set; }
        public string HINH_THUC_BAN_HANG { get; set; }
        public string NGUOI_XUAT_HOA_DON { get; set; }
        public string THUOC_DOI_TUONG { get; set; }
        public string TIEN_TE { get; set; }
        public string TONG_TIEN_CHUA_CHIET_KHAU { get; set; }
        public string TONG_TIEN_SAU_QUY_DOI { get; set; }
        public string TONG_TIEN_CK_THUONG_MAI { get; set; }
        public string DIEU_KHOAN_GIAO_HANG { get; set; }
        public string SO_CHUNG_TU { get; set; }
        public string TEN_TONG_CUC_THUE { get; set; }
        public string NGAY_KY_TONG_CUC_THUE { get; set; }
        public string DON_VI_TINH_CHUNG { get; set; }
        public string THUE_SUAT_CHUNG { get; set; }
        public string MA_DVNS { get; set; }
        public string CCCD { get; set; }
        public string HO_CHIEU { get; set; }
        /// <summary>
        /// Like the other amounts, these are text, so any arithmetic or number formatting happens
        /// before the value is set.
        /// </summary>
        public string SO_LUONG_VAT_KKKNT { get; set; }
        public string TIEN_THANH_TOAN_KKKNT { get; set; }
        public string TIEN_HH_DV_GTGT_KKKNT { get; set; }


        /// <summary>
        /// Created with the object, so both lists exist before any Add and the empty constructor
        /// needs no setup.
        /// </summary>
        ProductCollection products = new ProductCollection();
        DLienCollection list_lien = new DLienCollection();
        public Hoadon() { }
        /// <summary>
        /// Appends without any check, so duplicates and nulls are stored as given.
        /// </summary>
        public void Add(Sanpham sanpham)
        {
            products.Add(sanpham);
        }
        /// <summary>
        /// Overload for copy labels. The argument's static type picks the overload, so a DLien goes
        /// to List_Lien, never to Products.
        /// </summary>
        public void Add(DLien solien)
        {
            list_lien.Add(solien);
        }
    }
}
