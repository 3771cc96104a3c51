/*
 * Holds a name and content pair and copies it. Clone is a memberwise copy, and since both fields
 * are strings, a clone can be changed without touching the original. _cloneList builds a new list
 * of such copies.
 */
using System;
using System.Collections.Generic;

namespace IXVILIA.SocketServer.Library
{
    public class objOuput : ICloneable
    {
        #region Khai báo biến

        private string name;
        private string content;

        #endregion

        #region Public method

        public string Name { get { return name; } set { name = value; } }
        public string Content { get { return content; } set { content = value; } }

        #endregion

        #region Khởi tạo và hủy

        public objOuput()
        {

        }

        #endregion

        #region Sub và hàm

        /// <summary>
        /// Thực hiện clone đối tượng
        /// </summary>
        public Object Clone()
        {
            return this.MemberwiseClone();
        }

        /// <summary>
        /// Clone một list thuộc tính
        /// </summary>
        /// <param name="lst"></param>
        public static List<objOuput> _cloneList(List<objOuput> lst)
        {
            List<objOuput> temp = new List<objOuput>();
            if (lst != null)
            {
                foreach (objOuput item in lst)
                {
                    // A null lst gives an empty list rather than null, so callers can iterate the
                    // result without checking.
                    temp.Add((objOuput)item.Clone());
                }
            }
            return temp;
        }

        #endregion
    }
}
