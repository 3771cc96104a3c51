/*
 * Converts between XML text and lists of objects by reflection over public writable properties.
 * _createListObject turns each node matched by an XPath into a new T, filling properties from
 * child elements of the same name; _createXML goes the other way, building an element chain from a
 * slash path plus one item element per object. _xmlReadConfig feeds config.xml through the reader,
 * and the reader unescapes &, < and > in every string value with _decryptencryptBadChar.
 */
using System;
using System.Collections.Generic;
using System.Windows.Forms;
using System.Xml;

namespace IXVILIA.SocketServer.Library
{
    public class Xml
    {
        #region Khai báo biến

        /// <summary>
        /// A three-level path: _createXML needs at least two segments. _xmlReadConfig does not use
        /// it and selects /root/data_list/item instead.
        /// </summary>
        public static string _pathRootXml = "root/data_list/row";
        #endregion

        #region Public method
                
        /// <summary>
        /// Đọc file cấu hình config.xml
        /// </summary>
        /// <returns></returns>
        public static List<objConfig> _xmlReadConfig()
        {
            List<objConfig> lst = new List<objConfig>();
            XmlDocument xmlConfig = new XmlDocument();
            // The path is plain concatenation, so Publib.PathConfig must already end with a
            // separator; errors from Load, such as a missing file or malformed XML, reach the
            // caller.
            xmlConfig.Load(Publib.PathConfig + "config.xml");
            lst = _createListObject(xmlConfig.InnerXml, new objConfig(), "/root/data_list/item");
            return lst;
        }

        #endregion
        #region SubFunction Method

        /// <summary>
        /// Thực hiện tạo một đối tượng từ đầu vào XML
        /// </summary>        
        /// <typeparam name="T"></typeparam>
        /// <param name="XMLString"></param>
        /// <param name="_obj"></param>
        /// <param name="rootName">FullPath Chọn đến tên các node (item)</param>
        /// <returns></returns>
        public static List<T> _createListObject<T>(string XMLString, T _obj, string rootName)
        {
            // Null or whitespace-only input returns null, while input that parses but matches no
            // nodes returns an empty list, so callers must handle both.
            if (vString._getValueToString(XMLString) != "")
            {
                // load input String vào xml document
                XmlDocument xmlRoot = new XmlDocument();
                // The first attempt restores fixed tokens to ' and & and passes the text through
                // Publib._replaceBadChar; if that won't parse, the untouched input is loaded, and
                // an exception from this second LoadXml leaves the method.
                try
                {
                    // Giải mã các ký tự đặc biệt trước khi nạp chuỗi vào xml
                    // Vì giá trị của các ký tự này có thể làm biến dạng chuỗi xml ban đầu, khiến quá trình Load Xml bị lỗi
                    xmlRoot.LoadXml(Publib._replaceBadChar(vString._decryptSpecialChar(XMLString)));


                }
                catch
                {
                    xmlRoot.LoadXml(XMLString);
                }                                              
                // lấy ra danh sách nút
                XmlNodeList item = xmlRoot.SelectNodes(rootName);
                List<T> lst = new List<T>();

                // Nếu nút không có kết quả thì trả về object
                if (item != null && item.Count > 0)
                {
                    for (int i = 0; i < item.Count; i++)
                    {
                        XmlNodeList nodeChildList = item[i].ChildNodes;
                        // Properties are read from _obj before it is replaced, so the instance
                        // passed in only serves as a type sample and its values are never copied.
                        System.Reflection.PropertyInfo[] props = _obj.GetType().GetProperties();

                        // Each node gets a fresh T from the parameterless constructor; a T without
                        // one makes CreateInstance throw, uncaught here.
                        _obj = (T)Activator.CreateInstance(typeof(T), new object[0]);
                        foreach (System.Reflection.PropertyInfo p in props)
                        {
                            if (p.CanWrite == true)
                            {
                                int total = nodeChildList.Count;
                                int j = 0;

                                // Matching is by exact, case-sensitive element name, and the break
                                // after a match means the first matching child wins over later
                                // duplicates.
                                foreach (XmlNode nodeChild in nodeChildList)
                                {
                                    j++;
                                    if (p.Name == nodeChild.Name && j <= total)
                                    {
                                        // Dispatch is on the CLR type name, so a nullable property
                                        // such as int? reports Nullable`1 and falls to the default
                                        // branch.
                                        switch (p.PropertyType.Name)
                                        {
                                            case "String":
                                                try
                                                {
                                                    // The value is trimmed and unescaped; any failed set
                                                    // is swallowed and the property keeps its
                                                    // constructor value, as in every case below.
                                                    string tempt = vString._getValueToString(nodeChild.InnerText);
                                                    tempt = _decryptencryptBadChar(tempt);
                                                    p.SetValue(_obj, tempt, null);
                                                }
                                                catch { }
                                                break;

                                            case "Boolean":
                                                try { p.SetValue(_obj, NumberUtils.AttemptConvertBool(nodeChild.InnerText), null); }
                                                catch { }
                                                break;

                                            case "Single":
                                                try { p.SetValue(_obj, NumberUtils.AttemptConvertFloat(nodeChild.InnerText), null); }
                                                catch { }
                                                break;

                                            case "Decimal":
                                                try { p.SetValue(_obj, NumberUtils.AttemptConvertDecimal(nodeChild.InnerText), null); }
                                                catch { }
                                                break;

                                            case "Int32":
                                                try { p.SetValue(_obj, NumberUtils.AttemptConvertInt(nodeChild.InnerText), null); }
                                                catch { }
                                                break;

                                            case "DateTime":
                                                try
                                                {
                                                    // A trimmed value of exactly ten characters goes to
                                                    // vDateTime.Convert_DDMMYYY; any other length, such
                                                    // as a 19-character value with a time part, goes to
                                                    // Convert.ToDateTime under the current culture.
                                                    if (vString._getValueToString(nodeChild.InnerText).Length == 10)
                                                        p.SetValue(_obj, vDateTime.Convert_DDMMYYY(vString._getValueToString(nodeChild.InnerText)), null);
                                                    else
                                                        p.SetValue(_obj, System.Convert.ToDateTime(vString._getValueToString(nodeChild.InnerText)), null);
                                                }
                                                catch { }
                                                break;

                                            // When the property can't hold a string, SetValue
                                            // throws and the catch leaves its value unchanged.
                                            default:
                                                try { p.SetValue(_obj, "", null); }
                                                catch { }
                                                break;
                                        }
                                        break;
                                    }
                                    else if (j > total)
                                    {
                                        break;
                                    }
                                }
                            }
                        }
                        // Added even when no child matched, so a node with no known elements still
                        // yields a default-constructed T.
                        lst.Add(_obj);
                    }
                    return lst;
                }
                else
                    return lst;
            }
            else
                return null;

        }

        /// <summary>
        /// Thực hiện tạo ra chuỗi XML Document từ danh sách đầu vào
        /// </summary>
        /// <typeparam name="T"></typeparam>
        /// <param name="_lst">Danh sách cần tạo</param>
        /// <param name="rootName">tên của rootName</param>
        /// <returns></returns>
        public static XmlDocument _createXML<T>(List<T> _lst, string rootName)
        {
            XmlDocument xmlRoot = new XmlDocument();
            XmlNode xmldecl;
            xmldecl = xmlRoot.CreateXmlDeclaration("1.0", "UTF-8", null);

            // Example: root/data_list/row splits into three segments; the loop creates root, then
            // data_list under it, and row is left for the per-object elements.
            string[] path = rootName.Split('/');
            if (path.Length > 1)
            {
                XmlNode item = null;
                XmlNode nodeChild = null;

                for (int i = 0; i < path.Length; i++)
                {
                    if (i == 0)
                    {
                        item = xmlRoot.CreateElement(path[i]);
                        xmlRoot.AppendChild(item);
                    }
                    if (i > 0 && i < path.Length - 1)
                    {
                        // Each intermediate element is attached to the first element in the
                        // document named like the previous segment.
                        XmlNodeList nlist = xmlRoot.GetElementsByTagName(path[i - 1]);
                        if (nlist != null && nlist.Count > 0)
                        {
                            nodeChild = xmlRoot.CreateElement(path[i]);
                            nlist[0].AppendChild(nodeChild);
                        }
                    }
                }

                foreach (T obj in _lst)
                {
                    System.Reflection.PropertyInfo[] props = obj.GetType().GetProperties();

                    // For a two-segment path such as root/row this is the root itself.
                    XmlNodeList nlistEnd = xmlRoot.GetElementsByTagName(path[path.Length - 2]);
                    XmlNode nodeItem = xmlRoot.CreateElement(path[path.Length - 1]);
                    nlistEnd[0].AppendChild(nodeItem);
                    foreach (System.Reflection.PropertyInfo p in props)
                    {
                        if (p.CanWrite == true)
                        {
                            // A null property value throws on ToString and is swallowed, so nulls
                            // and blank values produce no element and the reader leaves those
                            // properties at their defaults.
                            try
                            {
                                // Chỉ lưu các giá trị không NULL
                                if (vString._getValueToString(p.GetValue(obj, null).ToString()) != "")
                                {
                                    XmlNode nc = xmlRoot.CreateElement(p.Name);
                                    // The text is stored trimmed, and the InnerText setter does
                                    // the escaping of &, < and >.
                                    nc.InnerText = vString._getValueToString(p.GetValue(obj, null).ToString());
                                    nodeItem.AppendChild(nc);
                                }
                            }
                            catch { }
                        }
                    }
                }
            }
            else
            {
                // A single-segment rootName only shows a message box; the method still returns,
                // with an empty document and no exception.
                MessageBox.Show("Chuỗi rootName truyền vào không được có 1 cấp", "Thông báo");
            }

            return xmlRoot;
        }

        public static string _encryptBadChar(string toEncrypt)
        {
            string res = toEncrypt;

            // & goes first, otherwise the &lt; made for < would become &amp;lt;. Example: a<b&c
            // becomes a&lt;b&amp;c.
            res = res.Replace("&", "&amp;");
            res = res.Replace(">", "&gt;");
            res = res.Replace("<", "&lt;");

            return res;
        }
        public static string _decryptencryptBadChar(string cipherString)
        {
            string res = cipherString;

            // Because &amp; is decoded before the others, a doubly escaped &amp;lt; becomes &lt;
            // and then <.
            res = res.Replace("&amp;", "&");
            res = res.Replace("&gt;", ">");
            res = res.Replace("&lt;", "<");

            // &#x26; is the character reference for &, so this covers an ampersand escaped
            // numerically before gt; the lt line works the same way.
            res = res.Replace("&#x26;gt;", ">");

            res = res.Replace("&#x26;lt;", "<");

            return res;
        }
        #endregion
    }
}
