/*
 * Converts between XML text and lists of objects by matching element names to public property
 * names through reflection. _xmlReadConfig loads config.xml from the Config folder and passes its
 * text to _createListObject. That method restores the marker strings, escapes ampersands, selects
 * the item nodes by XPath and fills one new T per node. CreateXML works the other way: it builds
 * the element chain from a slash-separated path and writes each non-empty writable property as a
 * child element.
 */
using System;
using System.Collections.Generic;
using System.Xml;
using System.Reflection;
using System.Windows.Forms;

namespace IXVILIA.GETVERSION.Library
{
    public static class Xml
    {
        public static List<objConfig> _xmlReadConfig()
        {
            List<objConfig> lst = new List<objConfig>();

            XmlDocument dstemp = new XmlDocument();
            // With no resolver, external resources such as DTDs are not fetched. Load throws,
            // uncaught here, if config.xml is missing or malformed.
            dstemp.XmlResolver = null;
            dstemp.Load(Publib.PathConfig + "config.xml");

            lst = _createListObject(dstemp.InnerXml, new objConfig(), "/root/data_list/item");
            // InnerXml is already escaped, so text values come back with entity text; turn it back into characters.
            foreach (objConfig cfg in lst)
                foreach (PropertyInfo p in typeof(objConfig).GetProperties())
                    if (p.PropertyType == typeof(string) && p.CanRead && p.CanWrite && p.GetIndexParameters().Length == 0)
                        p.SetValue(cfg, System.Net.WebUtility.HtmlDecode((string)p.GetValue(cfg, null)), null);
            return lst;
        }

        public static List<T> _createListObject<T>(string XMLString, T _obj, string rootName)
        {
            if (vString.getValueToString(XMLString) != "")
            {
                XmlDocument dstemp = new XmlDocument(); //Tao bien moi XmlDocument
                dstemp.XmlResolver = null;
                //Load Xml voi du lieu truyen vo, neu ai co chu & thi se thanh &#x26;
                dstemp.LoadXml(Publib._replaceBadChar(vString._decryptSpecialChar(XMLString)));

                //Lay root
                XmlNodeList root = dstemp.SelectNodes(rootName);

                List<T> objLst = new List<T>();
                if (root != null && root.Count > 0)
                {
                    for (int i = 0; i < root.Count; i++)
                    {
                        XmlNodeList nodelst = root[i].ChildNodes;
                        //Nhung  doi tuong tu Phan xa(reflection) cung tap hop tu bien _obj truyen vo
                        PropertyInfo[] oPropertys = _obj.GetType().GetProperties();
                        // A new instance for each node keeps every list entry a separate object.
                        _obj = (T)Activator.CreateInstance(typeof(T));
                        foreach (PropertyInfo item in oPropertys)// Tao tung item
                        {
                            //Dinh nghia bien ndlstcount = so Node de sau nay dung o vòng duyet thuoc tinh, neu duyet den so ndlstcount thi dung, bo not vong duyet
                            int ndlstcount = nodelst.Count;
                            int ntmp = 0;
                            foreach (XmlNode node in nodelst)
                            {
                                ntmp++;
                                //So node.Count tinh tu 0; và node chỉ số của node hiện tại
                                if (item.Name == node.Name && ntmp <= ndlstcount) //Neu doi tuong co Thuoc tinh trung voi noi dung Xml
                                {
                                    // The case is chosen by the CLR type name. A conversion or
                                    // SetValue failure is swallowed, so the property keeps its
                                    // default, as do properties with no matching element.
                                    switch (item.PropertyType.Name)
                                    {
                                        case "String":
                                            // This is the string overload, so the inner text is
                                            // stored as read, with no trim.
                                            try { item.SetValue(_obj, vString.getValueToString(node.InnerText), null); }
                                            catch { }
                                            break;
                                        case "Boolean":
                                            try { item.SetValue(_obj, NumberUtils.AttemptConvertBool(node.InnerText), null); }
                                            catch { }
                                            break;
                                        case "Single":
                                            try { item.SetValue(_obj, NumberUtils.AttemptConvertFloat(node.InnerText), null); }
                                            catch { }
                                            break;
                                        case "Decimal":
                                            try
                                            {
                                                string sTemp = node.InnerText.Trim();
                                                item.SetValue(_obj, NumberUtils.AttemptConvertDecimal(sTemp), null);
                                            }
                                            catch { }
                                            break;
                                        case "Int32":
                                            try { item.SetValue(_obj, NumberUtils.AttemptConvertInt(node.InnerText), null); }
                                            catch { }
                                            break;
                                        default:
                                            // Setting "" only works for string-compatible
                                            // properties; for types such as DateTime the exception
                                            // is swallowed and the default stays.
                                            try { item.SetValue(_obj, "", null); }
                                            catch { }
                                            break;
                                    }
                                    break;
                                }
                                else
                                {
                                    if (ntmp > ndlstcount)
                                    {
                                        break;
                                    }
                                }

                            }
                        }
                        objLst.Add(_obj);
                    }
                    return objLst;
                }
                else
                    return objLst;
            }
            else return null;
        }


        /// <summary>
        /// Example: "root/data_list/item" with two objects gives
        /// &lt;root&gt;&lt;data_list&gt;&lt;item&gt;…&lt;/item&gt;&lt;item&gt;…&lt;/item&gt;&lt;/data_list&gt;&lt;/root&gt;.
        /// The first part is the document element, the middle parts nest under it, and the last
        /// part is the element created for each item.
        /// </summary>
        public static XmlDocument CreateXML<T>(List<T> _lst, string rootName)
        {

            XmlDocument xmlDocument = new XmlDocument();
            XmlNode xmldecNode = xmlDocument.CreateXmlDeclaration("1.0", "UTF-8", null);

            string[] arrRoot = rootName.Split(new char[] { '/' });
            if (arrRoot.Length > 1)
            {
                XmlNode slsNode = null;
                XmlNode rowNode = null;
                for (int j = 0; j < arrRoot.Length; j++)
                {
                    if (j == 0) // Root
                    {
                        slsNode = xmlDocument.CreateElement(arrRoot[j]);
                        xmlDocument.AppendChild(slsNode);
                    }
                    if (j > 0 && j < arrRoot.Length - 1) // ROW, ITEM...
                    {
                        // Each middle part is appended under the first element in the document
                        // that carries the previous part's name.
                        XmlNodeList lstNode = xmlDocument.GetElementsByTagName(arrRoot[j - 1]);
                        if (lstNode != null && lstNode.Count > 0)
                        {
                            rowNode = xmlDocument.CreateElement(arrRoot[j]);
                            lstNode[0].AppendChild(rowNode);
                        }
                    }
                }
                foreach (T item in _lst)
                {
                    PropertyInfo[] oPropertys = item.GetType().GetProperties();
                    // Items go under the first element named by the second-to-last part; with
                    // "root/item" that is the root itself.
                    XmlNodeList lstNode = xmlDocument.GetElementsByTagName(arrRoot[arrRoot.Length - 2]);
                    XmlNode xNode = xmlDocument.CreateElement(arrRoot[arrRoot.Length - 1]);
                    lstNode[0].AppendChild(xNode);

                    foreach (PropertyInfo data in oPropertys)
                    {
                        if (data.CanWrite)
                        {
                            try
                            {
                                // A null property value throws inside the try and is skipped, and
                                // empty strings are skipped too, so reading the XML back leaves
                                // those properties at their defaults. Setting InnerText escapes <
                                // and & automatically.
                                if (vString.getValueToString(data.GetValue(item, null).ToString()) != "")
                                {
                                    XmlNode rowContentNode = xmlDocument.CreateElement(data.Name);
                                    rowContentNode.InnerText = vString.getValueToString(data.GetValue(item, null).ToString());
                                    xNode.AppendChild(rowContentNode);
                                }
                            }
                            catch { }
                        }
                    }
                }
            }
            else
            {
                // A rootName with no slash only shows this message, and the returned document has
                // no root element.
                MessageBox.Show("Chuỗi rootName truyền vào không được có 1 cấp", "Thông báo");
            }
            return xmlDocument;
        }
    }
}
