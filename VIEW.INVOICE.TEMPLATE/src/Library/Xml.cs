/*
 * Turns XML rows into lists of plain objects by matching child element names to string properties.
 * _xmlReadListXML loads a named file from the XML data-list folder and hands its markup to
 * CreateListObject with the shared row path. It then turns a null result into an empty list.
 * CreateListObject restores marker tokens, escapes ampersands and reparses the text, then builds
 * one new T per selected node and copies the text of same-named children into its string
 * properties.
 */
using System;
using System.Collections.Generic;
using System.Reflection;
using System.Xml;

namespace VIEW.INVOICE.TEMPLATE.Library
{
    public class Xml
    {
        /// <summary>
        /// XPath evaluated from the document node, so it matches rows only when the document
        /// element is named root and has a data_list child; it is public and writable, so changing
        /// it changes what every later _xmlReadListXML call reads.
        /// </summary>
        public static string _pathRootXml = "root/data_list/row";
        public static List<objGennerateSelectBox> _xmlReadListXML(string sFileNameXML)
        {
            List<objGennerateSelectBox> listGennerateSelectBox = new List<objGennerateSelectBox>();
            String pathXml = vPublib.PathXMLDataList + sFileNameXML;
            XmlDocument objXmlDocument = new XmlDocument();
            // With no resolver the document does not fetch external DTDs or entities; Load still
            // throws if the file is missing or not well-formed.
            objXmlDocument.XmlResolver = null;
            objXmlDocument.Load(pathXml);
            listGennerateSelectBox = CreateListObject<objGennerateSelectBox>(objXmlDocument.InnerXml, new objGennerateSelectBox(), _pathRootXml);
            if (listGennerateSelectBox == null) listGennerateSelectBox = new List<objGennerateSelectBox>();
            return listGennerateSelectBox;
        }
        #region Add 02/11/2017-- đọc XML trả về kiểu List<T> --> 16/10/2017 chuyển từ tthanhtoan qua
        public static List<T> CreateListObject<T>(String XMLString, T _obj, string rootName)
        {
            if (xString._getValueToString(XMLString) != "")
            {
                XmlDocument xml = new XmlDocument();
                xml.XmlResolver = null;
                // Marker tokens are restored before _replaceBadChar runs, so the ampersands they
                // produce are escaped too and LoadXml accepts them.
                xml.LoadXml(vPublib._replaceBadChar(xString._decryptSpecialChar(XMLString)));
                XmlNodeList objects = xml.SelectNodes(rootName);
                List<T> itemsEntity = new List<T>();
                if (objects != null && objects.Count > 0)
                {
                    for (int i = 0; i < objects.Count; i++)
                    {
                        XmlNodeList xmlChiTiet = objects[i].ChildNodes;
                        PropertyInfo[] properties = _obj.GetType().GetProperties();

                        // Each node gets a fresh instance, which needs a public parameterless
                        // constructor; properties with no matching child stay null.
                        _obj = (T)Activator.CreateInstance(typeof(T));
                        foreach (var property in properties)
                        {
                            int count = xmlChiTiet.Count;
                            int j = 0;
                            foreach (XmlNode xn_pro in xmlChiTiet)
                            {
                                j += 1;
                                // Names compare case-sensitively, and the break after a match
                                // means only the first child of a name counts; for example
                                // children C_CODE 01 and C_NAME Ha Noi give C_CODE "01", C_NAME
                                // "Ha Noi" and C_STATUS null.
                                if (property.Name == xn_pro.Name)
                                {
                                    if (j > count)
                                    {
                                        break;
                                    }
                                    else
                                    {
                                        // Only String properties are filled; other types keep
                                        // their defaults, and a failing SetValue is swallowed.
                                        switch (property.PropertyType.Name)
                                        {
                                            case "String":
                                                try
                                                {
                                                    property.SetValue(_obj, xString._getValueToString(xn_pro.InnerText), null);
                                                }
                                                catch { }
                                                break;
                                        }
                                        break;
                                    }
                                }
                                else
                                {
                                    if (j > count)
                                    {
                                        break;
                                    }
                                }
                            }
                        }
                        itemsEntity.Add(_obj);
                    }
                    return itemsEntity;
                }
                else
                {
                    return itemsEntity;
                }
            }
            else
            {
                return null;
            }
        }
        #endregion
    }
}
