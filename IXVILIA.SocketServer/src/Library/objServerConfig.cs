using System;
using System.Collections.Generic;

namespace IXVILIA.SocketServer.Library
{
    public class objServerConfig : ICloneable
    {
        #region FIELD OBJECT
        /// <summary>
        /// khai báo biến url truy cạp cập nhật vesion custom
        /// </summary>
        public string Url { get; set; }

        /// <summary>
        /// User đăng nhập vào module custom custom
        /// </summary>
        public string UserName { get; set; }

        /// <summary>
        /// Pass truy cập vàomodule custom
        /// </summary>
        public string Pass { get; set; }

        public bool IsNotShowLogin { get; set; }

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
        public static List<objServerConfig> _cloneList(List<objServerConfig> lst)
        {
            List<objServerConfig> _lst = new List<objServerConfig>();
            if (lst != null)
            {
                foreach (objServerConfig _obj in lst)
                {
                    _lst.Add((objServerConfig)_obj.Clone());
                }
            }
            return _lst;
        }

        #endregion
    }
}
