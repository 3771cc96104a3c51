/*
 * Proxy settings are kept in Proxy.xml under Publib.PathFileAdmin: _getProxyClient reads the first
 * stored record or falls back to defaults, and _updateProxyClient overwrites the file with one
 * record. Both use Xml._pathRootXml as the root, so a file saved by one is read back by the other.
 */
using System.Collections.Generic;
using System.IO;
using System.Xml;

namespace IXVILIA.SocketServer.Library
{
    public class objProxyClient
    {
        #region FIELD OBJECT
        /// <summary>
        /// khai báo biến tự động sự dụng proxy
        /// </summary>
        public bool c_is_use_proxy { get; set; }
        public string c_address_proxy { get; set; }
        public string c_port_proxy { get; set; }
        public bool c_require_authentication_proxy { get; set; }
        public string c_domain_proxy { get; set; }
        public string c_user_name_proxy { get; set; }
        public string c_pass_proxy { get; set; }

        #endregion
        #region "Methods and fonctions utility"

        /// <summary>
        /// Khởi tạo instance class O_SignData
        /// </summary>
        public objProxyClient() { }

        /// <summary>
        /// Lấy ra proxy
        /// </summary>
        /// <returns></returns>
        public static objProxyClient _getProxyClient()
        {
            // Defaults (proxy off, all strings null) are returned when the file is missing, holds
            // no record, or loading throws.
            objProxyClient _objProxyClient = new objProxyClient();
            try
            {
                XmlDocument _oXml = new XmlDocument();

                if (File.Exists(Publib.PathFileAdmin + "Proxy.xml"))
                {
                    _oXml.Load(Publib.PathFileAdmin + "Proxy.xml");
                    List<objProxyClient> _olst = Xml._createListObject<objProxyClient>(_oXml.InnerXml, new objProxyClient(), Xml._pathRootXml);
                    // Only the first record is used; any further records are ignored.
                    if (_olst != null && _olst.Count > 0) _objProxyClient = _olst[0];
                }

                return _objProxyClient;
            }
            catch
            {
                return _objProxyClient;
            }
        }

        /// <summary>
        /// cap nhat proxy
        /// </summary>
        /// <returns></returns>
        public static void _updateProxyClient(objProxyClient _objProxyClient)
        {
            // A null argument saves a default record, which clears the stored settings.
            if (_objProxyClient == null) _objProxyClient = new objProxyClient();

            List<objProxyClient> lst = new List<objProxyClient>();
            lst.Add(_objProxyClient);
            XmlDocument oXml;
            // Building the XML sits outside the try, so a failure here reaches the caller.
            oXml = Xml._createXML<objProxyClient>(lst, Xml._pathRootXml);
            try
            {
                oXml.Save(Publib.PathFileAdmin + "Proxy.xml");
            }
            catch
            {
                // If Save fails, the raw XML text is written instead; if this write also fails,
                // the exception reaches the caller.
                File.WriteAllText(Publib.PathFileAdmin + "Proxy.xml", oXml.InnerXml);
            }
        }

        #endregion
    }
}
