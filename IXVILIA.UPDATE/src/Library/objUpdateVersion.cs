/*
 * Holds one update version entry whose writable properties the Xml mapper fills and writes by
 * property name. Cloning is shallow, and that is enough for independent copies here because every
 * property is a string or a bool.
 */
using System;
using System.Collections.Generic;

namespace IXVILIA.UPDATE.Library
{
    public class objUpdateVersion : ICloneable
    {        
        public string version_start { get; set; }
        public string version_end { get; set; }
        public bool auto_update { get; set; }
        public string link_update { get; set; }
        public string status_update { get; set; }
        public string major_version { get; set; }

        public objUpdateVersion()
        {

        }
        public object Clone()
        {
            return this.MemberwiseClone();
        }
        /// <summary>
        /// A null source gives an empty list, not null; every element is cloned, so editing the new
        /// list's items leaves the originals untouched.
        /// </summary>
        public static List<objUpdateVersion> _cloneList(List<objUpdateVersion> lst)
        {
            List<objUpdateVersion> lst_new = new List<objUpdateVersion>();

            if (lst != null)
            {
                foreach (objUpdateVersion item in lst)
                {
                    lst_new.Add((objUpdateVersion)item.Clone());
                }
            }

            return lst_new;
        }
    }
}
