/*
 * Holds the server's settings as a mutable property bag: logging switch, listening port and proxy
 * options. Clone and _cloneList produce copies so a caller can edit a settings object without
 * touching the original.
 */
using System;
using System.Collections.Generic;

namespace IXVILIA.SocketServer.Library
{
    public class objConfig : System.ICloneable
    {
        private bool _c_logs;
        public bool c_logs
        {
            get { return _c_logs; }
            set { _c_logs = value; }
        }
        private int _c_port;
        public int c_port
        {
            get { return _c_port; }
            set { _c_port = value; }
        }

        // proxy client setup
        private bool _c_is_use_proxy;

        /// <summary>
        /// The proxy members carry the same names as objProxyClient. Here the proxy port is a
        /// string, while c_port is an int.
        /// </summary>
        public bool c_is_use_proxy
        {
            get { return _c_is_use_proxy; }
            set { _c_is_use_proxy = value; }
        }
        private string _c_address_proxy;

        public string c_address_proxy
        {
            get { return _c_address_proxy; }
            set { _c_address_proxy = value; }
        }
        private string _c_port_proxy;

        public string c_port_proxy
        {
            get { return _c_port_proxy; }
            set { _c_port_proxy = value; }
        }
        private bool _c_require_authentication_proxy;

        public bool c_require_authentication_proxy
        {
            get { return _c_require_authentication_proxy; }
            set { _c_require_authentication_proxy = value; }
        }
        private string _c_domain_proxy;

        public string c_domain_proxy
        {
            get { return _c_domain_proxy; }
            set { _c_domain_proxy = value; }
        }
        private string _c_user_name_proxy;

        public string c_user_name_proxy
        {
            get { return _c_user_name_proxy; }
            set { _c_user_name_proxy = value; }
        }
        private string _c_pass_proxy;

        public string c_pass_proxy
        {
            get { return _c_pass_proxy; }
            set { _c_pass_proxy = value; }
        }
        
        /// <summary>
        /// MemberwiseClone makes a shallow copy. Every field is a bool, int or immutable string, so
        /// changing the copy's properties never affects the original.
        /// </summary>
        public object Clone()
        {
            return this.MemberwiseClone();
        }

        /// <summary>
        /// A null list gives an empty list rather than null. A null element would throw when Clone
        /// is called on it.
        /// </summary>
        public static List<objConfig> _cloneList(List<objConfig> lst)
        {
            List<objConfig> lstResult = new List<objConfig>();
            if (lst != null)
            {
                foreach (objConfig lstItem in lst)
                {
                    lstResult.Add((objConfig)lstItem.Clone());
                }
            }
            return lstResult;
        }
    }
}
