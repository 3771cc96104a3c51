using System;
using System.Collections.Generic;

namespace IXVILIA.SocketServer.Library
{
    /// <summary>
    /// Class chứa thông tin của 1 object output.
    /// </summary>
    public class objOuput : ICloneable
    {
        #region "Methods and fields"
        /// <summary>
        /// Là giá trị id để mapping connect client - server
        /// </summary>
        public string IdSession { get; set; }
        /// <summary>
        /// File name của nội dung trả về thông qua "ContentSigned".
        /// </summary>
        public string Name { get; set; }
        /// <summary>
        /// Giá trị content của file xml ký trả về.
        /// </summary>
        public string Content { get; set; }
        /// <summary>
        /// Giá trị tên doanh nghiệp trên chứng thư số
        /// </summary>
        public string UnitNameSign { get; set; }

        public string typeView { get; set; }
        public string hinhthucxuat { get; set; }


        public string invoice_date { get; set; }
        public string IssuerName { get; set; }
        public string statusCert { get; set; }
        public string signDateCompareCert { get; set; }
        public string signDateCompareInv { get; set; }
        public string statusFileXml { get; set; }
        public string capBoi { get; set; }
        public string kyBoi { get; set; }
        public string thoiHanChungThu { get; set; }
        public string thoiGianKyHoaDon { get; set; }

        public string SignatureSeller { get; set; }

        #endregion


        #region "Methods and fonctions utility"

        /// <summary>
        /// Khởi tạo instance class O_SignData
        /// </summary>
        public objOuput() { }

        /// <summary>
        /// Tạo mới một instance class và được clone từ một instance khác.
        /// </summary>
        /// <returns></returns>
        public object Clone()
        {
            return this.MemberwiseClone();
        }

        /// <summary>
        /// Tạo mới một collection class O_SignData được clone từ collection khác.
        /// </summary>
        /// <param name="lst"></param>
        /// <returns></returns>
        public static List<objOuput> _cloneList(List<objOuput> lst)
        {
            List<objOuput> _lst = new List<objOuput>();
            if (lst != null)
            {
                foreach (objOuput _obj in lst)
                {
                    _lst.Add((objOuput)_obj.Clone());
                }
            }
            return _lst;
        }

        #endregion
    }
}
