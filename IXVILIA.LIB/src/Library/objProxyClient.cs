/*
 * Saves a single proxy record to Proxy.xml under Publib.PathFileAdmin and reads it back, as a
 * one-element list serialized through the shared Xml helpers at Xml._pathRootXml.
 */
using System.Collections.Generic;
using System.Xml;
using System.IO;

namespace IXVILIA.LIB.Library
{
    public class objProxyClient
    {
        public bool IsUsProxy { get; set; }
        public string AddressProxy { get; set; }
        public string PortProxy { get; set; }
        public bool RequireAuthentication { get; set; }
        public string Domain { get; set; }
        public string UserName { get; set; }
        public string Pass { get; set; }
        //
        public objProxyClient() { }
        /// <summary>
        /// Never throws: a missing file, an empty list or any parse error returns a new object with
        /// IsUsProxy and RequireAuthentication false and all strings null; otherwise the first row
        /// is returned.
        /// </summary>
        public static objProxyClient _getProxyClient()
        {
            objProxyClient obj = new objProxyClient();
            try
            {
                XmlDocument doc = new XmlDocument();
                if (File.Exists(Publib.PathFileAdmin + "Proxy.xml"))
                {
                    doc.Load(Publib.PathFileAdmin + "Proxy.xml");
                    List<objProxyClient> _lList = Xml._createListObject<objProxyClient>(doc.InnerXml, new objProxyClient(), Xml._pathRootXml);
                    if (_lList != null && _lList.Count > 0) obj = _lList[0];
                }
                return obj;
            }
            catch { return obj; }
        }
        public static void _updateProxyClient(objProxyClient _objProxyClient)
        {
            if (_objProxyClient == null) _objProxyClient = new objProxyClient();
            List<objProxyClient> _lList = new List<objProxyClient>();
            _lList.Add(_objProxyClient);
            XmlDocument _doc = Xml._createXML<objProxyClient>(_lList, Xml._pathRootXml);
            // If Save fails, the XML text is written with File.WriteAllText instead, and any
            // exception from that fallback propagates to the caller.
            try { _doc.Save(Publib.PathFileAdmin + "Proxy.xml"); }
            catch { File.WriteAllText(Publib.PathFileAdmin + "Proxy.xml", _doc.InnerXml); }
        }
    }
}
