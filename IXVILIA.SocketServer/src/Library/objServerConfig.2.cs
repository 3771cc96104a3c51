/*
 * Holds a server address, user name, password and a flag for skipping the login screen. Clone and
 * _cloneList copy entries so callers can edit them independently.
 */
using System.Collections.Generic;

namespace IXVILIA.SocketServer.Library
{
    public class objServerConfig : System.ICloneable
    {
        private string _Url;
        public string Url
        {
            get { return _Url; }
            set { _Url = value; }
        }
        private string _UserName;
        public string UserName
        {
            get { return _UserName; }
            set { _UserName = value; }
        }
        private string _Pass;
        public string Pass
        {
            get { return _Pass; }
            set { _Pass = value; }
        }
        private bool _IsNotShowLogin;
        public bool IsNotShowLogin
        {
            get { return _IsNotShowLogin; }
            set { _IsNotShowLogin = value; }
        }
        /// <summary>
        /// Every member is a string or a bool, so this shallow copy shares nothing mutable with the
        /// original.
        /// </summary>
        public object Clone()
        {
            return this.MemberwiseClone();
        }

        /// <summary>
        /// A null list yields an empty list, and a null element throws on Clone.
        /// </summary>
        public static List<objServerConfig> _cloneList(List<objServerConfig> lst)
        {
            List<objServerConfig> lstResult = new List<objServerConfig>();
            if (lst != null)
            {
                foreach (objServerConfig lstItem in lst)
                {
                    lstResult.Add((objServerConfig)lstItem.Clone());
                }
            }
            return lstResult;
        }
    }
}
