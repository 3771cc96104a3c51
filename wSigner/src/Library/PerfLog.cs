using System;
using System.Collections.Generic;
using System.Text;

namespace wSigner.Library
{
    /// <summary>
    /// Đồng hồ đo từng bước trong lúc ký số, phục vụ chẩn đoán hiệu năng trên máy của người ký.
    /// </summary>
    public static class PerfLog
    {
        public static void Reset()
        {
            lock (_dsBuoc) { _dsBuoc.Clear(); }
        }

        public static void Add(string ten, long mili) { Add(ten, mili, ""); }

        public static void Add(string ten, long mili, string ghiChu)
        {
            lock (_dsBuoc)
            {
                _dsBuoc.Add(new Buoc { KetThuc = DateTime.Now, Ten = ten, Mili = mili, GhiChu = ghiChu });
            }
        }

        /// <summary>Dựng một dòng log dạng thường (ISO-like, chỉ số thời gian theo YYYY-MM-DD HH:mm:ss.fff).</summary>
        public static string Dong(DateTime ketThuc, string ten, long mili, string ghiChu)
        {
            string dong = ketThuc.ToString("yyyy-MM-dd HH:mm:ss.fff") + "  " + ten.PadRight(22) + mili.ToString().PadLeft(7) + " ms";
            if (!string.IsNullOrEmpty(ghiChu)) dong += "   " + ghiChu;
            return dong;
        }

        public static string Text
        {
            get
            {
                lock (_dsBuoc)
                {
                    StringBuilder sb = new StringBuilder();
                    foreach (Buoc b in _dsBuoc) sb.AppendLine(Dong(b.KetThuc, b.Ten, b.Mili, b.GhiChu));
                    return sb.ToString();
                }
            }
        }

        private static readonly List<Buoc> _dsBuoc = new List<Buoc>();

        private class Buoc
        {
            public DateTime KetThuc;
            public string Ten;
            public long Mili;
            public string GhiChu;
        }
    }
}
