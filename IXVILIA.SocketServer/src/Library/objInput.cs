using System;
using System.Collections.Generic;
using IXVILIA.Signer.Lib;

namespace IXVILIA.SocketServer.Library
{
    /// <summary>
    /// Class chứa thông tin - tham số cho API ký.
    /// </summary>
    public class objInput : ICloneable
    {
        #region "Methods and fields"
        ///Tên AppCode
        public string AppCode { get; set; }
        ///Đầu số để connect đúng vào phần mềm ký cho nhiều ứng dụng lại tiết kiệm port.
        public string SvcName { get; set; }
        /// <summary>
        /// Nội dung xml của hóa đơn cần ký.
        /// </summary>
        public objFile Data { get; set; }
        /// <summary>
        /// Đường dẫn start app. nếu modal nhận port 16000 không được
        /// </summary>
        public string PathStartApp { get; set; }
        /// <summary>
        /// VN - EN
        /// </summary>
        public string Language { get; set; }

        /// <summary>
        /// Hàm khởi tạo I_SignData
        /// </summary>
        public objInput() { }

        /// <summary>
        /// Hàm tạo 1 instance class I_SignData mới được clone lại từ class I_SignData khác.
        /// </summary>
        /// <returns></returns>
        public object Clone()
        {
            return this.MemberwiseClone();
        }

        /// <summary>
        /// Tạo mới collection được clone từ một collection khác.
        /// </summary>
        /// <param name="lst"></param>
        /// <returns></returns>
        public static List<objInput> _cloneList(List<objInput> lst)
        {
            List<objInput> _lst = new List<objInput>();
            if (lst != null)
            {
                foreach (objInput _obj in lst)
                {
                    _lst.Add((objInput)_obj.Clone());
                }
            }
            return _lst;
        }
        #endregion
    }
}
