/*
 * Pairs a service name with an objFile payload. Clone and _cloneList copy requests for separate
 * handling.
 */
using System.Collections.Generic;

namespace IXVILIA.SocketServer.Library
{
    public class objInput : System.ICloneable
    {
        private string _SvcName;

        public string SvcName
        {
            get { return _SvcName; }
            set { _SvcName = value; }
        }
        private objFile _Data;

        public objFile Data
        {
            get { return _Data; }
            set { _Data = value; }
        }

        /// <summary>
        /// The copy is shallow, so it shares the same objFile as Data with the original; edits to
        /// clone.Data.Name show up in both.
        /// </summary>
        public object Clone()
        {
            return this.MemberwiseClone();
        }

        public static List<objInput> _cloneList(List<objInput> lst)
        {
            List<objInput> lstResult = new List<objInput>();
            if (lst != null)
            {
                foreach (objInput lstItem in lst)
                {
                    lstResult.Add((objInput)lstItem.Clone());
                }
            }
            return lstResult;
        }
    }
}
