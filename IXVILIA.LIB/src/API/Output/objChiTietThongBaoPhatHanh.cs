/*
 * Carries one release notice detail: a typed start date, a count text and a sequence number,
 * followed by the raw reply fields. start_date is not nullable, so an unset value reads as
 * DateTime.MinValue.
 */
using System;

namespace IXVILIA.LIB.API.Output
{
    /// <summary>
    /// Lớp các thông báo phát hành
    /// </summary>
    public class objChiTietThongBaoPhatHanh
    {
        /// <summary>
        /// Đây là cột ngày bắt đầu sử dụng hóa đơn
        /// </summary>
        public DateTime start_date { get; set; }

        /// <summary>
        /// Số lượng hóa đơn dựa vào từ số -> đến số
        /// </summary>
        public string SoLuong { get; set; }

        /// <summary>
        /// Số thứ tự của thông báo phát hành
        /// </summary>
        public int stt { get; set; }

        /// <summary>
        /// From here down every field is a string taken as it comes, unlike start_date and stt.
        /// soluong and SoLuong are separate properties that differ only in case, so filling one
        /// leaves the other unchanged.
        /// </summary>
        public string ach_id { get; set; }
        public string ach_lan_thaydoi { get; set; }
        public string ach_ma { get; set; }
        public string ach_ten { get; set; }
        public string da_sdung { get; set; }
        public string den_so { get; set; }
        public string id { get; set; }
        public string kyhieu { get; set; }
        public string lan_thaydoi { get; set; }
        public string link { get; set; }
        public string ngay_hopdong { get; set; }
        public string ngay_sdung { get; set; }
        public string nin_ten { get; set; }
        public string nin_tin { get; set; }
        public string search { get; set; }
        public string so_hopdong { get; set; }
        public string soluong { get; set; }
        public string tbh_id { get; set; }
        public string tu_so { get; set; }
        public string ngay_phathanh { get; set; }
        public string so_thong_bao { get; set; }
        public string cqt_ten { get; set; }
        public string ngay_nhan_tbao { get; set; }
    }
}
