/*
 * Carries one input file for signing: its name, its content as a string, its extension, a signing
 * date and NodeSign. Values are stored as given, with no validation or conversion. Clone and
 * _cloneList copy instances.
 */
using System.Collections.Generic;

namespace IXVILIA.SocketServer.Library
{
    public class objFile : System.ICloneable
    {
        #region khai báo biến
        private string _Name;
        /// <summary>
        /// Tên file đầu vào
        /// </summary>
        /// 
        public string Name
        {
            get { return _Name; }
            set { _Name = value; }
        }
        private string _Content;
        /// <summary>
        /// Nội dung file kiểu string đầu vào
        /// </summary>
        public string Content
        {
            get { return _Content; }
            set { _Content = value; }
        }
        private string _Extension;
        /// <summary>
        /// đuôi file đầu vào vd: .xml
        /// </summary>
        public string Extension
        {
            get { return _Extension; }
            set { _Extension = value; }
        }
        private string _DateSign;
        /// <summary>
        /// Ngày ký đầu vào
        /// </summary>
        public string DateSign
        {
            get { return _DateSign; }
            set { _DateSign = value; }
        }
        private string _NodeSign;
        public string NodeSign
        {
            get { return _NodeSign; }
            set { _NodeSign = value; }
        }
        #endregion

        /// <summary>
        /// Every field is an immutable string, so this shallow copy is fully independent of the
        /// original.
        /// </summary>
        public object Clone()
        {
            return this.MemberwiseClone();
        }

        /// <summary>
        /// A null list yields an empty list, and a null element throws on Clone.
        /// </summary>
        public static List<objFile> _cloneList(List<objFile> lst)
        {
            List<objFile> lstResult = new List<objFile>();
            if (lst != null)
            {
                foreach (objFile lstItem in lst)
                {
                    lstResult.Add((objFile)lstItem.Clone());
                }
            }
            return lstResult;
        }
    }
}
