/*
 * Maps between XML text and lists of objects by reflection, matching element names to public
 * property names. CreateListObject decodes marker strings through vString, escapes ampersands
 * through Publib, selects record elements with an XPath and fills a fresh T for each one,
 * converting text through NumberUtils according to each property's type. CreateXML works the other
 * way: it builds nested elements from a slash-separated path and writes one child element for each
 * non-empty writable property. Passing the same path to both selects the same record elements.
 */
using System;
using System.Data;
using System.Collections.Generic;
using System.Reflection;
using System.Xml;
using System.Windows.Forms;

namespace IXVILIA.UPDATE.Library
{
    /// <summary>
    /// Create and Load List XML
    /// </summary>
    public static class Xml
    {
        /// <summary>
        /// Returns null when the input is null or empty; whitespace-only text is not treated as
        /// empty by the string overload and makes LoadXml throw. _obj only supplies the runtime
        /// type whose public properties are matched, so it must not be null, and T needs a public
        /// parameterless constructor for Activator.CreateInstance.
        /// </summary>
        public static List<T> CreateListObject<T>(string XMLString, T _obj, string rootName)
        {
            if (vString.getValueToString(XMLString) != "")
            {
                XmlDocument xmlDoc_res = new XmlDocument();
                // Marker strings are decoded first and every ampersand is escaped afterwards, so
                // input that already held an entity such as &amp; ends up as the literal
                // characters &amp; in the values, not as &.
                xmlDoc_res.LoadXml(Publib._replaceBadChar(vString._decryptSpecialChar(XMLString)));

                // rootName is an XPath from the document, so "list/objUpdateVersion" selects every
                // objUpdateVersion element under the list root; each selected element becomes one
                // object, and a selection with no match returns an empty list, not null.
                XmlNodeList lst = xmlDoc_res.SelectNodes(rootName);

                List<T> lstResults = new List<T>();

                //Duyệt trên cả file XML. 1 file XML nhiều result_list
                if (lst != null && lst.Count > 0)
                {
                    // A fresh T is created for each record, so properties without a matching child
                    // element keep their constructor defaults; for example, a record holding only
                    // <auto_update>1</auto_update> gives auto_update true and leaves every string
                    // property null.
                    for (int i = 0; i < lst.Count; i++)
                    {
                        //Mỗi node là con của result_list
                        XmlNodeList lstChilds = lst[i].ChildNodes;

                        //Lấy Property từ một object
                        PropertyInfo[] p = _obj.GetType().GetProperties();

                        //Tạo mới một object ban đầu
                        _obj = (T)Activator.CreateInstance(typeof(T));

                        //Tìm property của từng object
                        foreach (PropertyInfo property in p)
                        {
                            // For each property the child elements are scanned in order, and the
                            // first one whose name matches exactly, letter case included, sets the
                            // value; later duplicates are ignored because of the break after the
                            // switch.
                            int iCount = lstChilds.Count;
                            int iLoop = 0;

                            foreach (XmlNode xmlNode in lstChilds)
                            {
                                iLoop++;
                                //Nếu là property thì không quan tâm lấy theo kiểu dữ liệu
                                if (property.Name == xmlNode.Name && iLoop <= iCount)
                                {
                                    // The conversion is chosen by the CLR type name. Strings are
                                    // taken raw and untrimmed; booleans, floats, decimals and ints
                                    // go through NumberUtils; any other type, nullable ones
                                    // included, receives an empty string, which SetValue rejects
                                    // for non-string types, so that property keeps its default.
                                    // Conversion errors are swallowed.
                                    switch (property.PropertyType.Name)
                                    {
                                        case "String":
                                            try
                                            {
                                                property.SetValue(_obj, vString.getValueToString(xmlNode.InnerText), null);
                                            }
                                            catch
                                            {
                                            }
                                            break;
                                        case "Boolean":
                                            try
                                            {
                                                property.SetValue(_obj, NumberUtils.AttemptConvertBool(xmlNode.InnerText), null);
                                            }
                                            catch
                                            {
                                            }
                                            break;
                                        case "Single":
                                            try
                                            {
                                                property.SetValue(_obj, NumberUtils.AttemptConvertFloat(xmlNode.InnerText), null);
                                            }
                                            catch
                                            {
                                            }
                                            break;
                                        case "Decimal":
                                            try
                                            {
                                                String _strInfo = xmlNode.InnerText.Trim();
                                                property.SetValue(_obj, NumberUtils.AttemptConvertDecimal(_strInfo), null);
                                            }
                                            catch
                                            {
                                            }
                                            break;
                                        case "Int32":
                                            try
                                            {
                                                property.SetValue(_obj, NumberUtils.AttemptConvertInt(xmlNode.InnerText), null);
                                            }
                                            catch
                                            {
                                            }
                                            break;
                                        default:
                                            try
                                            {
                                                property.SetValue(_obj, "", null);
                                            }
                                            catch
                                            {
                                            }
                                            break;
                                    }
                                    break;
                                }
                                //Trường hợp nếu không tìm thấy thì bỏ qua
                                else if (iLoop > iCount)
                                {
                                    break;
                                }
                            }
                        }
                        lstResults.Add(_obj);
                    }

                    return lstResults;
                }
                else
                    return lstResults;
            }
            else
                return null;
        }
        /// <summary>
        /// Create XML from list and rootname
        /// </summary>
        /// <param name="_lst"></param>
        /// <param name="rootName"></param>
        /// <returns></returns>
        public static XmlDocument CreateXML<T>(List<T> _lst, string rootName)
        {
            // rootName is split on '/' into a path such as "list/header/item". The first name
            // becomes the document root, each middle name is nested under the first element with
            // the previous name, and every list item becomes an element named by the last part
            // under the first element with the second-to-last name. The list must not be null.
            XmlDocument xmlDoc = new XmlDocument();

            //Tạo thẻ xml declaration
            XmlNode docNode = xmlDoc.CreateXmlDeclaration("1.0", "UTF-8", null);



            //Lấy Name of Node
            String[] childNodes = rootName.Split(new Char[] { '/' });

            //nếu lớn hơn 2 cấp
            if (childNodes.Length > 1)
            {
                XmlNode _rootNode = null;//Khái báo rootName
                XmlNode _headerNode = null;//Khái báo header
                
                for (int i = 0; i < childNodes.Length; i++)
                {
                    if (i == 0)
                    {
                        _rootNode = xmlDoc.CreateElement(childNodes[i]);//Tạo root
                        xmlDoc.AppendChild(_rootNode);
                    }
                    // Only middle levels are built here, because the last part is created for each
                    // item below; with two parts, such as "list/item", there is no middle level
                    // and items are appended straight under the root.
                    if (i > 0 && i < childNodes.Length - 1)
                    {
                        XmlNodeList _lstNodeHeader = xmlDoc.GetElementsByTagName(childNodes[i - 1]);//Lấy root
                        if (_lstNodeHeader != null && _lstNodeHeader.Count > 0)//Nếu không null
                        {
                            _headerNode = xmlDoc.CreateElement(childNodes[i]);//Tạo mới Node header
                            _lstNodeHeader[0].AppendChild(_headerNode);//Tạo root 1 = root 0 + 1
                        }
                    }
                }


                //Duyệt trên từng object
                foreach (T _item in _lst)
                {
                    //Lấy Property từ một object
                    PropertyInfo[] p = _item.GetType().GetProperties();

                    XmlNodeList _lstNodeDetail = xmlDoc.GetElementsByTagName(childNodes[childNodes.Length - 2]);//Lấy root

                    // Each item gets its own element. An empty list leaves only the bare path of
                    // elements, and passing the same rootName to CreateListObject selects these
                    // elements as its records.
                    XmlNode node = xmlDoc.CreateElement(childNodes[childNodes.Length-1]);//Tạo mới Node

                    _lstNodeDetail[0].AppendChild(node);//Tạo root 1 = root 0 + 1 + 1


                    //Duyệt trên từng property trong object
                    foreach (PropertyInfo property in p)
                    {
                        // Each writable public property whose value has non-empty text becomes a
                        // child element with the same name. A null value throws in ToString and is
                        // skipped by the catch, and an empty string is skipped too, so missing
                        // values produce no element. A bool is written as True or False, which
                        // NumberUtils.AttemptConvertBool reads back.
                        if (property.CanWrite)
                        {
                            try
                            {
                                //Nếu có property CanWrite mới cập nhật thêm xml vào Node
                                if (vString.getValueToString(property.GetValue(_item, null).ToString()) != "")
                                {
                                    XmlNode _itemNode = xmlDoc.CreateElement(property.Name);                     
                                    _itemNode.InnerText = vString.getValueToString(property.GetValue(_item, null).ToString());
                                    node.AppendChild(_itemNode);
                                }
                            }
                            catch
                            {
                            }
                        }
                    }
                }
            }
            else//Thông báo lỗi
            {
                // A single-level name only gets this message, and the document returned stays
                // empty.
                MessageBox.Show("Chuỗi rootName truyền vào không được có 1 cấp", "Thông báo");
            }

            return xmlDoc;
        }
    }
}
