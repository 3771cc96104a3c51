/*
 * Holds a single Name value and supports copying one instance or a whole list of them.
 */
using System;
using System.Collections.Generic;

namespace IXVILIA.SocketServer.Library
{
    
    public class objPhienBan : ICloneable
    {
        #region FIELDS OBJECT
        #region "Danh mục anhr hưởng"
        public string Name { get; set; }

        #endregion
        #region "Methods|property Class"
        /// <summary>
        /// INIT CLASS
        /// </summary>
        public objPhienBan() { }

        /// <summary>
        /// CLONE INSTANCE
        /// </summary>
        /// <returns></returns>
        public object Clone()
        {
            // Shallow copy: the new instance gets the same Name reference.
            return this.MemberwiseClone();
        }

        /// <summary>
        /// Create new object and clone in collection
        /// </summary>
        /// <param name="lst"></param>
        /// <returns></returns>
        public static List<objPhienBan> _cloneList(List<objPhienBan> lst)
        {
            List<objPhienBan> _lst = new List<objPhienBan>();
            // A null list yields an empty list rather than null, and each element is cloned so the
            // result shares no instances with the input.
            if (lst != null)
            {
                foreach (objPhienBan _obj in lst)
                {
                    _lst.Add((objPhienBan)_obj.Clone());
                }
            }
            return _lst;
        }

        #endregion
        #endregion
    }

}
