/*
 * Maps between flat XML records and objects by property name, using reflection. _xmlReadConfig
 * loads config.xml and passes its text to _createListObject. That method selects nodes by XPath
 * and builds one new T per node, filling each writable property from the first child element with
 * the same name, converted by property type. _createXML works the other way: it builds a nested
 * element path from a slash-separated name and writes one child element per non-empty property.
 * The two BadChar helpers escape and unescape &, < and > in text values.
 */
using System;
using System.Collections.Generic;
using System.Reflection;
using System.Windows.Forms;
using System.Xml;

namespace IXVILIA.SocketServer.Library
{
    public class Xml
    {
        /// <summary>
        /// A slash-separated path in the form _createXML takes: document element, then container,
        /// then the element name used for each record.
        /// </summary>
        public static string _pathRootXml = "root/data_list/row";

        public static List<objConfig> _xmlReadConfig()
        {
            List<objConfig> _lstConfig = new List<objConfig>();
            XmlDocument xml = new XmlDocument();
            // With no resolver set, DTDs and external entities in the file are not fetched.
            xml.XmlResolver = null;
            // The path is joined without a separator, so Publib.PathConfig must already end with
            // one. A missing or malformed file makes Load throw, and that exception is not caught
            // here.
            xml.Load(Publib.PathConfig + "config.xml");
            // Each item under data_list becomes one objConfig, and Config reads only element [0].
            _lstConfig = _createListObject(xml.InnerXml, new objConfig(), "/root/data_list/item");

            return _lstConfig;
        }

        /// <summary>
        /// tạo ra object từ xml
        /// </summary>
        public static List<T> _createListObject<T>(string XMLString, T _obj, string rootName)
        {
            // Returns null, not an empty list, when the input is null, empty or whitespace.
            // Callers that index the result must handle both null and an empty list.
            if (vString._getValueToString(XMLString) != "")
            {
                XmlDocument xml = new XmlDocument();
                xml.XmlResolver = null;
                //bỏ encode & và > sang dạng html code &gt; trong hàm _decryptSpecialChar => giải decode và chạy như 1 xml bình thường
                try
                {
                    // The preprocessed text is parsed first. If that fails, the raw string is
                    // parsed instead, and any error from that second parse reaches the caller.
                    xml.LoadXml(Publib._replaceBadChar(vString._decryptSpecialChar(XMLString)));
                }
                catch
                {
                    xml.LoadXml(XMLString);
                }

                // For example, "/root/data_list/item" with two item elements gives two objects, in
                // document order.
                XmlNodeList nodeList = xml.SelectNodes(rootName);
                List<T> lst = new List<T>();
                if (nodeList != null && nodeList.Count > 0)
                {
                    for (int i = 0; i < nodeList.Count; i++)
                    {
                        XmlNodeList childNodes = nodeList[i].ChildNodes;

                        // On the first record, the properties come from the runtime type of the
                        // object passed in, and on later records from T. The passed instance
                        // itself is never filled or added to the list.
                        PropertyInfo[] properties = _obj.GetType().GetProperties();
                        // A fresh instance is made for each node, so T needs a public
                        // parameterless constructor. Properties with no matching child keep their
                        // default values.
                        _obj = (T)Activator.CreateInstance(typeof(T));
                        //hàm load field
                        foreach (PropertyInfo prop in properties)
                        {
                            if (prop.CanWrite)
                            {
                                int countRecord = childNodes.Count;
                                int _indexColumn = 0;
                                foreach (XmlNode _node in childNodes)
                                {
                                    _indexColumn++;
                                    // Names match case-sensitively. For a String property
                                    // c_port_proxy and a child <c_port_proxy> 8080
                                    // </c_port_proxy>, the stored value is "8080" after trimming
                                    // and unescaping.
                                    if (prop.Name == _node.Name && _indexColumn <= countRecord)
                                    {
                                        // The branch is chosen by CLR type name. A nullable such
                                        // as int? has the name "Nullable`1", so it falls to the
                                        // default branch.
                                        switch (prop.PropertyType.Name)
                                        {
                                            case "String":
                                                try
                                                {
                                                    string _value = vString._getValueToString(_node.InnerText);
                                                    _value = _decryptencryptBadChar(_value);
                                                    prop.SetValue(_obj, _value, null);
                                                }
                                                catch
                                                {
                                                }
                                                break;

                                            case "Boolean":
                                                try
                                                {
                                                    // NumberUtils does the conversion. Any exception,
                                                    // here or in SetValue, is swallowed and the property
                                                    // keeps its default.
                                                    prop.SetValue(_obj, NumberUtils.AttemptConvertBool(_node.InnerText), null);
                                                }
                                                catch
                                                {
                                                }
                                                break;

                                            case "Single":
                                                try
                                                {
                                                    prop.SetValue(_obj, NumberUtils.AttemptConvertFloat(_node.InnerText), null);
                                                }
                                                catch
                                                {
                                                }
                                                break;

                                            case "Decimal":
                                                try
                                                {
                                                    prop.SetValue(_obj, NumberUtils.AttemptConvertDecimal(_node.InnerText), null);
                                                }
                                                catch
                                                {
                                                }
                                                break;

                                            case "Int32":
                                                try
                                                {
                                                    prop.SetValue(_obj, NumberUtils.AttemptConvertInt(_node.InnerText), null);
                                                }
                                                catch
                                                {
                                                }
                                                break;

                                            case "DateTime":
                                                try
                                                {
                                                    // A value of exactly 10 characters is read as
                                                    // day/month/year through vDateTime.Convert_DDMMYYY.
                                                    // Any other length goes to Convert.ToDateTime, which
                                                    // uses the current culture.
                                                    if (vString._getValueToString(_node.InnerText).Length == 10)
                                                        prop.SetValue(_obj, vDateTime.Convert_DDMMYYY(vString._getValueToString(_node.InnerText)), null);
                                                    else
                                                        prop.SetValue(_obj, Convert.ToDateTime(vString._getValueToString(_node.InnerText)), null);
                                                }
                                                catch
                                                {
                                                }
                                                break;

                                            default:
                                                try
                                                {
                                                    // Setting "" on a property that is not a string
                                                    // throws. The exception is swallowed, so such
                                                    // properties keep their default value.
                                                    prop.SetValue(_obj, "", null);
                                                }
                                                catch
                                                {
                                                }
                                                break;
                                        }
                                        // The scan stops at the first matching child, so a
                                        // repeated element name supplies only its first
                                        // occurrence.
                                        break;
                                    }
                                    if (_indexColumn > countRecord)
                                        break;
                                }
                            }
                        }
                        lst.Add(_obj);
                    }
                    return lst;
                }
                else return lst;
            }
            else return null;
        }

        /// <summary>
        /// tạo xml từ list <parent><child>
        /// </summary>
        public static XmlDocument _createXML<T>(List<T> _lst, string rootName)
        {
            XmlDocument xml = new XmlDocument();
            XmlNode declaration = xml.CreateXmlDeclaration("1.0", "UTF-8", null);

            // For "root/data_list/row", root becomes the document element, data_list goes under
            // it, and each object becomes a row under the first data_list. A leading slash gives
            // an empty first segment, and CreateElement rejects that.
            string[] _arrRootName = rootName.Split('/');

            if (_arrRootName.Length > 1)
            {
                XmlNode nRoot = null;
                XmlNode nParent = null;
                for (int i = 0; i < _arrRootName.Length; i++)
                {
                    if (i == 0)
                    {
                        nRoot = xml.CreateElement(_arrRootName[i]);
                        xml.AppendChild(nRoot);
                    }
                    // Each middle segment is added under the first element that has the previous
                    // segment's name, so a repeated segment name attaches to its first match.
                    if (i > 0 && i < _arrRootName.Length - 1)
                    {
                        XmlNodeList fatherList = xml.GetElementsByTagName(_arrRootName[i - 1]);
                        if (fatherList != null && fatherList.Count > 0)
                        {
                            nParent = xml.CreateElement(_arrRootName[i]);
                            fatherList[0].AppendChild(nParent);
                        }
                    }
                }
                foreach (T _obj in _lst)
                {
                    // A null list element throws NullReferenceException here, and it is not
                    // caught.
                    PropertyInfo[] properties = _obj.GetType().GetProperties();//lay thuoc tinh
                    // With only two segments, this parent is the document element itself.
                    XmlNodeList listParent = xml.GetElementsByTagName(_arrRootName[_arrRootName.Length - 2]);
                    XmlNode nChild = xml.CreateElement(_arrRootName[_arrRootName.Length - 1]);
                    listParent[0].AppendChild(nChild);

                    foreach (var prop in properties)
                    {
                        if (prop.CanWrite)
                        {
                            try
                            {
                                // A null value throws in ToString and is skipped by the catch, and
                                // so is a value whose trimmed text is empty. Values are written
                                // trimmed.
                                if (vString._getValueToString(prop.GetValue(_obj, null).ToString()) != "")
                                {
                                    XmlNode node = xml.CreateElement(prop.Name);
                                    node.InnerText = vString._getValueToString(prop.GetValue(_obj, null).ToString());
                                    nChild.AppendChild(node);
                                }
                            }
                            catch
                            {
                            }
                        }
                    }
                }
            }
            else
            {
                // A single segment builds nothing: the message box is shown and an empty document
                // is returned.
                MessageBox.Show("Chuỗi rootName truyền vào không được có 1 cấp", "Thông báo");
            }
            return xml;
        }

        /// <summary>
        /// encrypt
        /// </summary>
        public static string _encryptBadChar(string toEncrypt)
        {
            string result = toEncrypt;
            // & is escaped first, so the entities added by the next two replacements are not
            // escaped again. For example, "a<b&c" becomes "a&lt;b&amp;c".
            result = result.Replace("&", "&amp;");
            result = result.Replace(">", "&gt;");
            result = result.Replace("<", "&lt;");
            return result;
        }

        /// <summary>
        /// DEcrypt
        /// </summary>
        public static string _decryptencryptBadChar(string cipherString)
        {
            string result = cipherString;
            // &amp; is undone first, so text escaped twice decodes fully. For example,
            // "x&amp;gt;y" becomes "x&gt;y" and then "x>y".
            result = result.Replace("&amp;", "&");
            result = result.Replace("&gt;", ">");
            result = result.Replace("&lt;", "<");
            // Also accepts entities whose ampersand was itself written as the numeric reference
            // &#x26;.
            result = result.Replace("&#x26;gt;", ">");
            result = result.Replace("&#x26;lt;", "<");
            return result;
        }
    }
}
