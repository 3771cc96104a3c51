using System.Collections.Generic;

namespace IXVILIA.SocketServer.Library
{
    public class objUpdateVersion : System.ICloneable
    {
        private string _version_start;
        /// <summary>
        /// Phiên bản hiện tại của client
        /// </summary>
        /// 
        public string version_start
        {
            get { return _version_start; }
            set { _version_start = value; }
        }

        /// <summary>
        /// Phiên bản cần update lên của client
        /// </summary>
        private string _version_end;
        public string version_end
        {
            get { return _version_end; }
            set { _version_end = value; }
        }
        private bool _auto_update;
        /// <summary>
        /// auto_update = V => Tải update về và tự chạy cập nhật
        /// auto_update = F  => Tải update về và yêu cầu chạy cập nhật phiên bản
        /// ghi chú: nhiều trường hợp có update má không auto_update để tránh ảnh hưởng đến người dùng khác
        /// </summary>
        /// 
        public bool auto_update
        {
            get { return _auto_update; }
            set { _auto_update = value; }
        }
        private string _link_update;
        public string link_update
        {
            get { return _link_update; }
            set { _link_update = value; }
        }
        private string _status_update;
        /// <summary>
        /// có 5 trang thái:
        /// danger: Có update bắt buộc cập nhật lên version_end / 2
        /// warning: Có update có hoặc không cập nhật lên version_end / 3
        /// info: Có update có hoặc không cập nhật lên version_end / 2
        /// success: Không có update
        /// status_update = "primary" và version_end = "" => create time update
        /// </summary>
        public string status_update
        {
            get { return _status_update; }
            set { _status_update = value; }
        }
        private string _major_version;
        public string major_version
        {
            get { return _major_version; }
            set { _major_version = value; }
        }
        public static List<objUpdateVersion> _cloneList(List<objUpdateVersion> lst)
        {
            List<objUpdateVersion> lstResult = new List<objUpdateVersion>();
            if (lst != null)
            {
                foreach (objUpdateVersion lstItem in lst)
                {
                    lstResult.Add((objUpdateVersion)lstItem.Clone());
                }
            }
            return lstResult;
        }

        public object Clone()
        {
            return this.MemberwiseClone();
        }
    }
}
