using System;
using System.Collections.Generic;

namespace IXVILIA.SocketServer.Library
{
    public class objChungThu : ICloneable
    {
        /// <summary>
        /// Serial Number của chứng thư số
        /// </summary>
        public string SerialNumber { get; set; }
        /// <summary>
        /// Nơi cung cấp chứng thư số - Nhà cung cấp Viettel CA -...
        /// </summary>
        public string Issuer { get; set; }
        /// <summary>
        /// Tên cty - cá nhân ghi trên chứng thư số
        /// </summary>
        public string FriendlyName { get; set; }
        /// <summary>
        /// Mã số thuế - Hoặc số chứng minh trên chứng thư số
        /// </summary>
        public string MST { get; set; }
        /// <summary>
        /// Số chứng minh sau thư trên chứng thư số
        /// </summary>
        public string CMND { get; set; }
        /// <summary>
        /// Ngày bắt đầu thời hạn
        /// </summary>
        public string DateFrom { get; set; }
        /// <summary>
        /// Ngày hết hạn sử dụng chứng thư số
        /// </summary>
        public string DateTo { get; set; }
        /// <summary>
        /// Nội dung mã hóa của chứng thư số
        /// </summary>
        public string CertContent { get; set; }
        #region "Methods"
        public objChungThu() { }

        //CLONE INSTANCE
        public object Clone()
        {
            return this.MemberwiseClone();
        }

        //Create new object and clone in collection
        public static List<objChungThu> _cloneList(List<objChungThu> lst)
        {
            List<objChungThu> _lst = new List<objChungThu>();
            if (lst != null)
            {
                foreach (objChungThu _obj in lst)
                {
                    _lst.Add((objChungThu)_obj.Clone());
                }
            }
            return _lst;
        }

        #endregion
    }
}
