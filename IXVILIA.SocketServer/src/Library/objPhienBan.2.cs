/*
 * Holds a single name value and makes copies of it, either one at a time through Clone or for a
 * whole list through _cloneList, which clones each element into a new list.
 */
using System;
using System.Collections.Generic;

namespace IXVILIA.SocketServer.Library
{
    public class objPhienBan : ICloneable
    {
        public objPhienBan()
        {
        }

        string _name;
        public string Name { get => _name; set => _name = value; }


        public object Clone()
        {
            return this.MemberwiseClone();
        }

        public static List<objPhienBan> _cloneList(List<objPhienBan> lst)
        {
            List<objPhienBan> lstOut = new List<objPhienBan>();
            // A null input list yields an empty list rather than null.
            if (lst != null)
            {
                foreach (objPhienBan item in lst)
                {
                    lstOut.Add((objPhienBan)item.Clone());
                }
            }
            return lstOut;
        }
    }
}
