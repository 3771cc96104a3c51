using System;
using System.Collections.Generic;

namespace IXVILIA.SocketServer.Library
{
    /// <summary>
    /// Class lưu phiên bản cáp nhật thư viện
    /// </summary>
    public class objUpdateVersion : ICloneable
    {
        /// <summary>
        /// Phiên bản start
        /// </summary>
        public string version_start { get; set; }
        /// <summary>
        /// phien ban ket thuc
        /// </summary>
        public string version_end { get; set; }
        /// <summary>
        /// chon auto
        /// </summary>
        public Boolean auto_update { get; set; }
        /// <summary>
        /// Link update
        /// </summary>
        public string link_update { get; set; }
        /// <summary>
        /// Tracking version update
        /// </summary>
        public string status_update { get; set; }
        public string major_version { get; set; }

        public objUpdateVersion() { }

        /// <summary>
        /// CLONE INSTANCE
        /// </summary>
        /// <returns></returns>
        public object Clone()
        {
            return this.MemberwiseClone();
        }

        /// <summary>
        /// TẠO HẲN 1 INSTANCE MỚI ĐƯỢC CLONE BẰNG CÁCH TRUYỀN ARRAY VÀO
        /// </summary>
        /// <param name="lst"></param>
        /// <returns></returns>
        public static List<objUpdateVersion> _cloneList(List<objUpdateVersion> lst)
        {
            List<objUpdateVersion> _lst = new List<objUpdateVersion>();
            if (lst != null)
            {
                foreach (objUpdateVersion _obj in lst)
                {
                    _lst.Add((objUpdateVersion)_obj.Clone());
                }
            }
            return _lst;
        }
    }
}
