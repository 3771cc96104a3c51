/*
 * vRemoteSigning: the remote signing service account (_oServerConfigRS) and the XML signing call
 * through vAPI._putDataRs (login at clients/login, then POST sign/xml {data: base64 XML} → {data:
 * base64 signed XML}).
 */
using System;
using System.Xml;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;

namespace IXVILIA.LIB.Library
{
    public class vRemoteSigning
    {
        public string link_api { get; set; }
        public string username { get; set; }
        public string password { get; set; }
        public string rpCode { get; set; }

        /// <summary>
        /// Ký XML (base64) qua dịch vụ ký từ xa; lỗi thì ném Exception với thông báo của dịch vụ
        /// </summary>
        public static XmlDocument _signXml(objSettings _objSettings, string _base64Xml)
        {
            vRemoteSigning _rs = new vRemoteSigning
            {
                link_api = vString._getValueToString(_objSettings._oServerConfigRS.Url),
                username = vString._getValueToString(_objSettings._oServerConfigRS.UserName),
                password = vString._getValueToString(_objSettings._oServerConfigRS.Pass),
                rpCode = vString._getValueToString(_objSettings.MST)
            };
            string _out = vAPI._putDataRs(_rs, "POST", "sign/xml", JsonConvert.SerializeObject(new { data = _base64Xml }));
            JObject _json = JObject.Parse(_out);
            if (vString._getValueToString(_json["status"]) != "success")
                throw new Exception("Ký số từ xa không thành công: " + vString._getValueToString(_json["message"]));
            XmlDocument _doc = new XmlDocument();
            _doc.PreserveWhitespace = true;
            _doc.LoadXml(Security._base64Decode(vString._getValueToString(_json["data"])));
            return _doc;
        }
    }
}
