/*
 * Stores proxy settings in Proxy.xml inside the Admin folder. _getProxyClient loads them through
 * Xml._createListObject, and _updateProxyClient writes them back through Xml._createXML, both
 * using Xml._pathRootXml as the root, so the file holds a list whose first entry is the active
 * proxy.
 */
using System.Collections.Generic;
using System.IO;
using IXVILIA.SocketServer.Library;
using System.Xml;

namespace IXVILIA.SocketServer.Library
{
    public class objProxyClient
    {
        private bool _c_is_use_proxy;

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
        /// Hàm lấy proxy client
        /// </summary>
        /// <returns></returns>
        public static objProxyClient _getProxyClient()
        {
            // This default, with false flags and null strings, is what callers get when the file
            // is missing, holds no entries, or fails to load or parse.
            objProxyClient _objProxyClient = new objProxyClient();
            try
            {
                XmlDocument xmlDoc = new XmlDocument();
                // Reading PathFileAdmin creates the Admin folder if it does not exist yet.
                if (File.Exists(Publib.PathFileAdmin + "Proxy.xml"))
                {
                    xmlDoc.Load(Publib.PathFileAdmin + "Proxy.xml");
                    List<objProxyClient> _lstCauHinhKetNoi = Xml._createListObject<objProxyClient>(xmlDoc.InnerXml
                    , new objProxyClient(), Xml._pathRootXml);
                    // Only the first entry is used; any further entries are ignored.
                    if (_lstCauHinhKetNoi != null && _lstCauHinhKetNoi.Count > 0)
                        _objProxyClient = _lstCauHinhKetNoi[0];
                }
                return _objProxyClient;
            }
            catch
            {
                return _objProxyClient;
            }
        }

        /// <summary>
        /// hàm update  proxy
        /// </summary>
        /// <param name="_objProxyClient"></param>
        /// <returns></returns>
        public static void _updateProxyClient(objProxyClient _objProxyClient)
        {
            // Passing null saves a default object, which replaces the stored settings with empty
            // ones.
            if (_objProxyClient == null) _objProxyClient = new objProxyClient();
            List<objProxyClient> lstCauHinhKetNoi = new List<objProxyClient> { _objProxyClient };
            // This call is outside the try, so an exception while building the document reaches
            // the caller.
            XmlDocument xmlKetNoi = Xml._createXML(lstCauHinhKetNoi, Xml._pathRootXml);
            try
            { xmlKetNoi.Save(Publib.PathFileAdmin + "Proxy.xml"); }
            catch
            {
                // If Save fails, the raw InnerXml is written as text instead. If that write also
                // fails, the exception propagates.
                System.IO.File.WriteAllText(Publib.PathFileAdmin + "Proxy.xml", xmlKetNoi.InnerXml);
            }
        }
    }
}
