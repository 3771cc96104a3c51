/*
 * Describes one goods line of an invoice as a flat set of bindable properties. Objects of this
 * type sit in OrderDetailCollection, whose ITypedList reports their properties, and
 * InvoiceCollection hands back the same properties for any path that ends in an
 * OrderDetailCollection member. Almost all values are preformatted text; ORDER and SAU_THUE are
 * the only numeric ones.
 */
namespace IXVILIA.REPORT.Library
{ 
    public class objGoodsRelateInvoice
    {
        /// <summary>
        /// Sorting by STT as text puts "10" before "2"; ORDER keeps a numeric value, or null when
        /// unset.
        /// </summary>
        public string STT { get; set; }
        public int? ORDER { get; set; }
        public string TEN_HANG_HOA { get; set; }
        public string MA_HANG_HOA { get; set; }
        public string DON_VI_TINH { get; set; }
        public string SO_LUONG { get; set; }
        public string TONG_SO_LUONG { get; set; }
        public string SO_LUONG_THUC_XUAT { get; set; }
        public string TONG_SO_LUONG_THUC_XUAT { get; set; }
        public string SO_LUONG_THUC_NHAP { get; set; }
        public string TONG_SL_DVT_LON { get; set; }
        public string TONG_SL_DVT_NHO { get; set; }
        public string TONG_SO_LUONG_THUC_NHAP { get; set; }
        public string DON_GIA { get; set; }
        public string DON_GIA_SAU_CK { get; set; }
        public string CK_THEO_DON_GIA { get; set; }
        public string THANH_TIEN { get; set; }
        public string CHIET_KHAU_TUNG_SP { get; set; }
        public string TY_LE_CK_ITEM { get; set; }
        /// <summary>
        /// Line-level and invoice-level values share this one type: totals such as CHIET_KHAU_TONG,
        /// CONG_TIEN_HANG and TONG_TIEN_THANH_TOAN are properties of each line object, not of
        /// Hoadon.
        /// </summary>
        public string CHIET_KHAU_TONG { get; set; }
        /// <summary>
        /// A non-nullable int, so an unset value reads 0 rather than null, unlike ORDER.
        /// </summary>
        public int SAU_THUE { get; set; }
        public string TIEN_THUE_GTGT_CHUNG { get; set; }
        public string TIEN_THUE_GTGT { get; set; }
        public string CONG_TIEN_HANG { get; set; }
        /// <summary>
        /// The Đ here is a non-ASCII letter; a bound field must name it with that exact character.
        /// </summary>
        public string TONG_ĐN_TT { get; set; }
        public string TONG_TIEN_THANH_TOAN_CHUNG { get; set; }
        public string TONG_TIEN_THANH_TOAN { get; set; }
        public string THUE_SUAT_GTGT_ITEM { get; set; }
        public string TIEN_THUE_GTGT_ITEM { get; set; }
        public string THANH_TIEN_GTGT_ITEM { get; set; }
        /// <summary>
        /// Rate and amount columns come per VAT rate. Amounts exist for 0, 5, 8 and 10 percent plus
        /// a no-tax bucket, while separate rate properties exist for 0, 5 and 10 only.
        /// </summary>
        public string THUE_SUAT_GTGT { get; set; }
        public string THUE_SUAT_GTGT_KHONG_THUE { get; set; }
        public string THUE_SUAT_GTGT0 { get; set; }
        public string THUE_SUAT_GTGT5 { get; set; }
        public string THUE_SUAT_GTGT10 { get; set; }
        public string TIEN_THUE_GTGT0 { get; set; }
        public string TIEN_THUE_GTGT5 { get; set; }
        public string TIEN_THUE_GTGT8 { get; set; }
        public string TIEN_THUE_GTGT10 { get; set; }
        public string TONG_TIEN_THUE_GTGT { get; set; }
        public string TIEN_HH_DV_GTGT_KHONG_THUE { get; set; }
        public string TIEN_HH_DV_GTGT0 { get; set; }
        public string TIEN_HH_DV_GTGT5 { get; set; }
        public string TIEN_HH_DV_GTGT8 { get; set; }
        public string TIEN_HH_DV_GTGT10 { get; set; }
        public string TONG_TIEN_HH_DV_GTGT { get; set; }
        public string TIEN_THANH_TOAN_KHONG_THUE { get; set; }
        public string TIEN_THANH_TOAN_GTGT0 { get; set; }
        public string TIEN_THANH_TOAN_GTGT5 { get; set; }
        public string TIEN_THANH_TOAN_GTGT8 { get; set; }
        public string TIEN_THANH_TOAN_GTGT10 { get; set; }
        public string TIEN_PHI_HOAN_VE { get; set; }
        public string TIEN_PHI_KHAC { get; set; }
        public string TONG_TIEN_VE_SAU_THUE { get; set; }
        /// <summary>
        /// Service-fee block with its own rate and per-rate tax amounts, kept apart from the goods
        /// VAT fields above.
        /// </summary>
        public string TIEN_PHI_DV_BAN_VE { get; set; }
        public string THUE_SUAT_DV_GTGT { get; set; }
        public string TIEN_THUE_DV { get; set; }
        public string TIEN_THUE_DV_GTGT0 { get; set; }
        public string TIEN_THUE_DV_GTGT5 { get; set; }
        public string TIEN_THUE_DV_GTGT10 { get; set; }
        public string TONG_PHI_DV_SAU_THUE { get; set; }
        public string SO_TIEN_BANG_CHU_CHUNG { get; set; }
        public string SO_TIEN_BANG_CHU { get; set; }
        public string NUOC_SAN_XUAT { get; set; }
        public string LO { get; set; }
        public string HAN_DUNG { get; set; }
        public string BO_CS { get; set; }
        /// <summary>
        /// Old and new readings with a multiplier, all held as text, so no consumption is computed
        /// here.
        /// </summary>
        public string CHI_SO_CU { get; set; }
        public string CHI_SO_MOI { get; set; }
        public string HE_SO_NHAN { get; set; }
        public string SO_DON_HANG { get; set; }
        public string SO_ITEMS_NUMBER { get; set; }
        public string PHI_BAO_VE_MOI_TRUONG { get; set; }
        public string HOC_KY { get; set; }
        public string NGAY_GIAO_DICH { get; set; }
        public string TY_GIA_HANG_HOA { get; set; }
        public string TONG_SL_CUA_HANG_HOA { get; set; }
        /// <summary>
        /// Two after-tax unit price fields with no link between them in this class.
        /// </summary>
        public string DON_GIA_SAU_THUE { get; set; }
        public string DON_GIA_SAU_THUE1 { get; set; }
        public string MA_DAT_XE { get; set; }
        public string CUOC_PHI_VAN_CHUYEN { get; set; }
        public string THANH_TIEN_UNG_DUNG { get; set; }
        public string THANH_TIEN_DOI_TAC { get; set; }
        public string MA_DIEM_GIAO { get; set; }
        public string NGAY_HOAN_THANH { get; set; }
        public string MAU_SAC_CHAT_LIEU { get; set; }
        public string MPQ { get; set; }
    }
}
