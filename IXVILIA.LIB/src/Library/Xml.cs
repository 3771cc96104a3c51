/*
 * Converts between object lists and XML, builds help-guide lists from a stored setting, signs
 * invoice XML and checks XML against an XSD schema. Reading goes one of two ways: reflection
 * matches child element names to writable property names and converts the text by the property's
 * type name, or XmlSerializer handles the whole object graph. Writing mirrors this by nesting one
 * element per item under a slash-separated path. The three signing methods add an enveloped
 * XML-DSig signature with Id seller to each matched node using a local certificate's RSA key, and
 * they change and return the same XmlDocument. Sign_By_HsmMini instead sends the saved file to a
 * remote signing web service and returns the signed XML base64-encoded. IsValidXml and
 * ValidationCallBack share the instance field _messageValidXml, which gathers schema errors across
 * calls.
 */
using CAG360.ClientWS;
using IXVILIA.LIB.Category;
using IXVILIA.LIB.Model;
using IXVILIA.LIB.Modules.Guide;
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Data;
using System.IO;
using System.Reflection;
using System.Security.Cryptography;
using System.Security.Cryptography.X509Certificates;
using System.Security.Cryptography.Xml;
using System.Text;
using System.Xml;
using System.Xml.Linq;
using System.Xml.Schema;
using System.Xml.Serialization;

namespace IXVILIA.LIB.Library
{
    /// <summary>
    /// Every member is static except the validation pair, which needs an instance so that
    /// ValidationCallBack can write into the same _messageValidXml that IsValidXml reads.
    /// </summary>
    public class Xml
    {
        /// <summary>
        /// element cấp 1 của Xml
        /// </summary>
        public static string _pathRootXml = "root/data_list/row";
        /// <summary>
        /// Holds schema error text, added to by ValidationCallBack and by the catch in IsValidXml.
        /// IsValidXml reports success only while this is empty, and nothing in the class clears it,
        /// so one instance gathers messages over all of its checks until the caller resets the
        /// field.
        /// </summary>
        public string _messageValidXml = "";
        public Xml()
        {
        }

        /// <summary>
        /// Tạo ds object từ Xml
        /// </summary>
        /// <typeparam name="T"></typeparam>
        /// <param name="XMLString"></param>
        /// <param name="_obj"></param>
        /// <param name="rootName">D/L/data_list/row</param>
        /// <returns></returns>
        public static List<T> _createListObject<T>(string XMLString, T _obj, string rootName)
        {
            // Builds one new T for each node that the XPath rootName selects, setting each
            // writable property whose name equals a child element name. Input that
            // vString._getValueToString turns into an empty string gives null, and a path that
            // matches nothing gives an empty list. Example: rootName root/data_list/row over two
            // row elements, each with Name and Age children, gives two objects with Name and Age
            // set from the element text.
            if (vString._getValueToString(XMLString) != "")
            {
                XmlDocument doc = new XmlDocument();
                // With the resolver cleared, loading does not fetch external DTDs or entities.
                doc.XmlResolver = null;
                // The text goes through vString._decryptSpecialChar and then
                // Publib._replaceBadChar before parsing. Text that is still malformed afterwards
                // makes LoadXml throw to the caller, because this method has no outer catch.
                XMLString = Publib._replaceBadChar(vString._decryptSpecialChar(XMLString));
                doc.LoadXml(XMLString);
                // No namespace manager is passed, so the path steps match only elements that are
                // in no namespace.
                XmlNodeList nodes = doc.SelectNodes(rootName);
                List<T> lst = new List<T>();

                if (nodes != null && nodes.Count > 0)
                {
                    for (int y = 0; y < nodes.Count; y++)
                    {
                        XmlNodeList nodesInfos = nodes[y].ChildNodes;
                        // Properties come from the runtime type of the current _obj. After the
                        // first row, _obj has been replaced by a fresh T, so from then on these
                        // are T's own public properties.
                        PropertyInfo[] propertyInfos = _obj.GetType().GetProperties();
                        // A fresh instance for each row keeps rows from sharing values. T
                        // therefore needs a public parameterless constructor, or Activator throws
                        // and the whole call fails.
                        _obj = (T)Activator.CreateInstance(typeof(T));

                        foreach (var info in propertyInfos)
                        {
                            //Lọc ra những thuộc tính có thể ghi được
                            if (info.CanWrite)
                            {
                                // For each writable property the children are scanned in document
                                // order, and the first child whose name matches exactly
                                // (case-sensitive) is used. Later children with the same name are
                                // ignored.
                                int total = nodesInfos.Count;
                                int j = 0;
                                foreach (XmlNode node in nodesInfos)
                                {
                                    j++;
                                    if (info.Name == node.Name && j <= total)
                                    {
                                        // The conversion is chosen only by the CLR type name. Any
                                        // Nullable property, for example int? or DateTime?,
                                        // therefore goes through the Int32 branch, and types such
                                        // as Int64 or Double fall to the default branch.
                                        switch (info.PropertyType.Name)
                                        {
                                            case "String":
                                                // Each branch swallows conversion and assignment
                                                // failures, which leaves that property at its
                                                // constructor default and moves on to the next
                                                // property.
                                                try
                                                {
                                                    // String values pass through
                                                    // vString._getValueToString and then
                                                    // Publib._replaceBadXML before they are assigned.
                                                    if (info.Name == "TenXaGiayKhaiSinh" || info.Name == "TenXaThuongTru" || info.Name == "TenXaTamTru")
                                                        info.SetValue(_obj, Publib._replaceBadXML(vString._getValueToString(node.InnerText)), null);
                                                    else
                                                        info.SetValue(_obj, Publib._replaceBadXML(vString._getValueToString(node.InnerText)), null);
                                                }
                                                catch
                                                {
                                                }
                                                break;

                                            case "Boolean":
                                                try
                                                {
                                                    // NumberUtils does the text conversion, so what
                                                    // unparseable text becomes depends on that helper;
                                                    // an exception from SetValue is swallowed.
                                                    info.SetValue(_obj, NumberUtils._attemptConvertBool(node.InnerText), null);
                                                }
                                                catch
                                                {
                                                }
                                                break;

                                            case "Single":
                                                try
                                                {
                                                    info.SetValue(_obj, NumberUtils._attemptConvertFloat(node.InnerText), null);
                                                }
                                                catch
                                                {
                                                }
                                                break;

                                            case "Decimal":
                                                try
                                                {
                                                    info.SetValue(_obj, NumberUtils._attemptConvertDecimal(node.InnerText), null);
                                                }
                                                catch
                                                {
                                                }
                                                break;

                                            // Every Nullable property, whatever its underlying
                                            // type, is filled through the int converter.
                                            case "Nullable`1":
                                            case "Int32":
                                                try
                                                {
                                                    info.SetValue(_obj, NumberUtils._attemptConvertInt(node.InnerText), null);
                                                }
                                                catch
                                                {
                                                }
                                                break;

                                            case "DateTime":
                                                try
                                                {
                                                    // Text of exactly ten characters is parsed by
                                                    // vDateTime.Convert_DDMMYYY. Any other length, such
                                                    // as a value with a time part, goes through
                                                    // Convert.ToDateTime with the current culture.
                                                    if (vString._getValueToString(node.InnerText).Length == 10)
                                                        info.SetValue(_obj, vDateTime.Convert_DDMMYYY(vString._getValueToString(node.InnerText)), null);
                                                    else
                                                        info.SetValue(_obj, Convert.ToDateTime(vString._getValueToString(node.InnerText)), null);
                                                }
                                                catch
                                                {
                                                }
                                                break;

                                            default:
                                                try
                                                {
                                                    // Properties of any other type are given an empty
                                                    // string. Unless the property can accept a string,
                                                    // SetValue throws and the catch leaves the default
                                                    // value.
                                                    info.SetValue(_obj, "", null);
                                                }
                                                catch
                                                {
                                                }
                                                break;
                                        }
                                        // Once this property has been handled, the scan of the
                                        // remaining children stops.
                                        break;
                                    }
                                    else
                                    {
                                        if (j > total)
                                        {
                                            break;
                                        }
                                    }
                                }
                            }
                        }
                        // The object is added even when no child matched, so each selected node
                        // gives exactly one list entry in document order.
                        lst.Add(_obj);
                    }
                    return lst;
                }
                else return lst;
            }
            else return null;
        }

        /// <summary>
        /// Tạo Xml từ List object
        /// </summary>
        /// <typeparam name="T"></typeparam>
        /// <param name="_lst"></param>
        /// <returns></returns>
        public static XmlDocument _createXML_cu<T>(List<T> _lst)
        {
            // Serializes the list with XmlSerializer, then renames the serializer's wrapper
            // elements by plain string replacement into root/data_list, with one item element per
            // entry. A null or empty list gives a skeleton holding one empty item element.
            try
            {
                string sXml = "";
                XmlDocument xm = new XmlDocument();

                if (_lst == null || _lst.Count == 0)
                {
                    sXml = "<root><data_list><item></item></data_list></root>";
                    xm.LoadXml(sXml);
                    return xm; ;
                }
                XmlSerializer xsIn = new XmlSerializer(_lst.GetType());
                XmlSerializer xs = new XmlSerializer(typeof(List<T>));
                // Creating a sample instance also requires a public parameterless constructor on
                // T. Its runtime name drives all the tag replacements below.
                T item = (T)Activator.CreateInstance(typeof(T));
                string name = item.GetType().Name;
                string objectName = "ArrayOf";
                // The wrapper name is ArrayOf plus the type name with its first letter
                // upper-cased; for a class named invoiceRow it becomes ArrayOfInvoiceRow. A
                // one-character type name leaves objectName as just ArrayOf.
                if (vString._getValueToString(name).Length > 1)
                {
                    objectName = objectName + name.Substring(0, 1).ToUpper() + name.Substring(1);
                }

                using (var stream = new MemoryStream())
                {
                    // The list is serialized with its runtime type, and the stream is rewound so
                    // that Load reads from the start.
                    xsIn.Serialize(stream, _lst);
                    stream.Position = 0;
                    xm.Load(stream);
                    sXml = xm.InnerXml;

                    // This replacement fires only when the serialized root has exactly this name
                    // followed by exactly these two namespace declarations in this order.
                    // Otherwise the serializer's own wrapper stays in the result.
                    sXml = sXml.Replace(@"<" + objectName + @" xmlns:xsd=""http://www.w3.org/2001/XMLSchema"" xmlns:xsi=""http://www.w3.org/2001/XMLSchema-instance"">", @"<root><data_list>");
                    sXml = sXml.Replace(@"</" + objectName + @">", @"</data_list></root>");
                    // Entry tags are swapped by literal text, so only tags written exactly as
                    // <Name> and </Name> are renamed. Any other element that has the same exact
                    // tag text is renamed too.
                    sXml = sXml.Replace(@"<" + name + @">", @"<item>");
                    sXml = sXml.Replace(@"</" + name + @">", @"</item>");

                    // Removing CRLF pairs before reparsing also removes them from inside text
                    // values.
                    sXml = sXml.Replace("\r\n", "");
                    xm.LoadXml(sXml);
                    return xm;
                }
            }
            catch (Exception)
            {
                throw;
            }
        }

        /// <summary>
        /// Tạo XML từ list object
        /// </summary>
        /// <typeparam name="T"></typeparam>
        /// <param name="_lst">list object</param>
        /// <param name="rootName">root/row D/L/data_list/row</param>
        /// <returns></returns>
        public static XmlDocument _createXML<T>(List<T> _lst, string rootName)
        {
            // Builds the document by hand. Every path segment before the last becomes a nested
            // container, and the last segment becomes one element per list item. Under that
            // element, each writable property with non-empty text becomes a child element.
            // Example: rootName root/data_list/row with two items gives root, then data_list, then
            // two row elements, each holding elements named after the properties.
            XmlDocument doc = new XmlDocument();
            XmlNode docNode = doc.CreateXmlDeclaration("1.0", "UTF-8", null);
            // A rootName without a slash has only one segment. That case shows a message box and
            // returns an empty document.
            string[] pathXml = rootName.Split('/');

            if (pathXml.Length > 1)
            {
                XmlNode node = null;
                XmlNode node2 = null;
                for (int k = 0; k < pathXml.Length; k++)
                {
                    if (k == 0)
                    {
                        node = doc.CreateElement(pathXml[k]);
                        doc.AppendChild(node);
                    }
                    // Each middle segment is attached under the first element named like the
                    // previous segment. For root/a/row, k=0 creates root and k=1 puts a under
                    // root, while row is left for the item loop.
                    if (k > 0 && k < (pathXml.Length - 1))
                    {
                        XmlNodeList nodeList = doc.GetElementsByTagName(pathXml[k - 1]);
                        if (nodeList != null && nodeList.Count > 0)
                        {
                            node2 = doc.CreateElement(pathXml[k]);
                            nodeList[0].AppendChild(node2);
                        }
                    }
                }

                // A null _lst throws here. For a two-segment path such as root/row, the container
                // is the root element itself.
                foreach (T t in _lst)
                {
                    PropertyInfo[] pInfo = t.GetType().GetProperties();
                    // The container is looked up again for each item, always taking the first
                    // element that has the second-to-last segment's name.
                    XmlNodeList nodeList = doc.GetElementsByTagName(pathXml[pathXml.Length - 2]);
                    XmlNode node3 = doc.CreateElement(pathXml[pathXml.Length - 1]);
                    nodeList[0].AppendChild(node3);

                    foreach (PropertyInfo info in pInfo)
                    {
                        if (info.CanWrite)
                        {
                            try
                            {
                                // A null property value throws on ToString and is skipped by the
                                // catch, and a value whose text is empty is skipped too, so
                                // neither produces an element. Values are written with ToString,
                                // so numbers and dates follow the current culture.
                                if (vString._getValueToString(info.GetValue(t, null).ToString()) != "")
                                {
                                    XmlNode node4 = doc.CreateElement(info.Name);
                                    node4.InnerText = vString._getValueToString(info.GetValue(t, null).ToString());
                                    node3.AppendChild(node4);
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
                System.Windows.Forms.MessageBox.Show("Chuỗi rootName truyền vào không được có 1 cấp", "Thông báo");
                return doc;
            }

          
            return doc;
        }

        /// <summary>
        /// Serializes one object with XmlSerializer using its runtime type and loads the result
        /// into a new XmlDocument. A null _obj throws from GetType, and the exception is rethrown.
        /// </summary>
        public static XmlDocument _createXML<T>(T _obj)
        {
            try
            {
                XmlDocument xm = new XmlDocument();
                // Using the runtime type rather than T lets a derived object be written with its
                // own members.
                XmlSerializer xsIn = new XmlSerializer(_obj.GetType());
                XmlSerializer xs = new XmlSerializer(typeof(T));

                using (var stream = new MemoryStream())
                {
                    xsIn.Serialize(stream, _obj);
                    // The stream must be rewound after writing, or Load would start at the end and
                    // find no content.
                    stream.Position = 0;
                    xm.Load(stream);
                    return xm;
                }
            }
            catch (Exception)
            {
                throw;
            }
        }

        /// <summary>
        /// List form of the single-object overload. The root element is the serializer's own list
        /// wrapper, not root/data_list, and a null list throws from GetType.
        /// </summary>
        public static XmlDocument _createXML<T>(List<T> _lst)
        {
            try
            {
                XmlDocument xm = new XmlDocument();
                XmlSerializer xsIn = new XmlSerializer(_lst.GetType());
                XmlSerializer xs = new XmlSerializer(typeof(List<T>));

                using (var stream = new MemoryStream())
                {
                    xsIn.Serialize(stream, _lst);
                    stream.Position = 0;
                    xm.Load(stream);
                    return xm;
                }
            }
            catch (Exception)
            {
                throw;
            }
        }

        /// <summary>
        /// Deserializes _xml into the runtime type of _obj. On failure, Publib._showError shows the
        /// error and the passed-in _obj is returned unchanged, so the return value alone does not
        /// tell success from failure.
        /// </summary>
        public static T _createObjByXML<T>(string _xml, T _obj)
        {
            try
            {
                XmlDocument doc = new XmlDocument();
                XmlSerializer xs = new XmlSerializer(_obj.GetType());
                // The string is encoded as UTF-16 bytes with no byte order mark and read back from
                // memory by the serializer.
                var byteArray = Encoding.Unicode.GetBytes(_xml);
                var gridStream = new MemoryStream(byteArray);
                Object _o = xs.Deserialize(gridStream);
                _obj = (T)_o;
                return _obj;
            }
            catch (Exception ex)
            {
                Publib._showError(ex);
                return _obj;
            }
        }

        /// <summary>
        /// List form of _createObjByXML. It expects the serializer's own list wrapper as the root
        /// and returns the given _lst after showing the error when parsing fails.
        /// </summary>
        public static List<T> _createListObjByXML<T>(string _xml, List<T> _lst)
        {
            try
            {
                XmlDocument doc = new XmlDocument();
                XmlSerializer xsIn = new XmlSerializer(_lst.GetType());
                XmlSerializer xs = new XmlSerializer(typeof(List<T>));

                var byteArray = Encoding.Unicode.GetBytes(_xml);
                var gridStream = new MemoryStream(byteArray);
                Object _o = xsIn.Deserialize(gridStream);
                _lst = (List<T>)_o;
                return _lst;
            }
            catch (Exception ex)
            {
                Publib._showError(ex);
                return _lst;
            }
        }

        /// <summary>
        /// Đọc file XML tạo danh sách xã phường
        /// </summary>
        /// <param name="sPathFileNameXML"></param>
        /// <returns></returns>
        public static List<objGennerateSelectBox> _xmlReadListXML(string sPathFileNameXML)
        {
            // Loads an XML file from disk and maps each root/data_list/row element to
            // objGennerateSelectBox through _createListObject, using the static _pathRootXml. A
            // missing or malformed file throws to the caller.
            List<objGennerateSelectBox> _objs = new List<objGennerateSelectBox>();
            XmlDocument doc = new XmlDocument();
            doc.XmlResolver = null;
            doc.Load(sPathFileNameXML);
            // InnerXml writes the loaded document back out as text, which _createListObject then
            // cleans and parses again.
            _objs = _createListObject(doc.InnerXml, new objGennerateSelectBox(), _pathRootXml);

            // A null result is replaced with an empty list, so callers always receive a list.
            if (_objs == null)
                _objs = new List<objGennerateSelectBox>();

            return _objs;
        }

        /// <summary>
        /// Đọc danh sách các file hướng dẫn đã bật trạng thái
        /// </summary>
        /// <param name="_objSettings"></param>
        /// <param name="_obj"></param>
        /// <returns></returns>
        public static List<objGuide> _xmlReadListXMLHelp(objSettings _objSettings, ConfigModel _obj)
        {
            // Parses the XML stored in _obj.C_VALUE and turns the children of the first doc_list,
            // video_list and question_list elements into objGuide entries, in that order. Each tag
            // is looked up in lower case first and in upper case only when the lower-case form is
            // absent, so mixed-case tags are not found. After the lists are read, the config
            // record is saved back through ConfigModel._update.
            List<objGuide> _objs = new List<objGuide>();
            XmlDocument doc = new XmlDocument();
            doc.XmlResolver = null;
            // An empty or malformed C_VALUE makes LoadXml throw, so the method fails before
            // anything is saved.
            doc.LoadXml(vString._getValueToString(_obj.C_VALUE));

            String sVersion = "";
            XmlNodeList nodeListVersion = doc.GetElementsByTagName("version");
            if (nodeListVersion == null || nodeListVersion.Count == 0)
                nodeListVersion = doc.GetElementsByTagName("VERSION");

            if (nodeListVersion != null && nodeListVersion.Count > 0)
                sVersion = nodeListVersion[0].InnerText.Trim();

            XmlNodeList nodeList = doc.GetElementsByTagName("doc_list");
            if (nodeList == null || nodeList.Count == 0)
                nodeList = doc.GetElementsByTagName("DOC_LIST");

            XmlNodeList nodeList1 = doc.GetElementsByTagName("video_list");
            if (nodeList1 == null || nodeList1.Count == 0)
                nodeList1 = doc.GetElementsByTagName("VIDEO_LIST");

            XmlNodeList nodeList2 = doc.GetElementsByTagName("question_list");
            if (nodeList2 == null || nodeList2.Count == 0)
                nodeList2 = doc.GetElementsByTagName("QUESTION_LIST");

            if (nodeList != null && nodeList.Count > 0)
            {
                // Only direct children of the first doc_list element are read. A child with no
                // child nodes, such as an empty element, is skipped; any other child becomes one
                // entry.
                XmlNodeList xnL = nodeList[0].ChildNodes;
                foreach (XmlNode xn in xnL)
                {
                    XmlNodeList xnList1 = xn.ChildNodes;
                    if (xnList1 != null && xnList1.Count > 0)
                    {
                        String sId = "";
                        String sTitle = "";
                        String sType = "";
                        String sUrl = "";

                        foreach (XmlNode xnRow1 in xnList1)
                        {
                            // Field names are compared after trimming and lower-casing, so ID,
                            // Title and URL are accepted as well. Unknown children are ignored,
                            // and a repeated field keeps its last value.
                            switch (xnRow1.Name.Trim().ToLower())
                            {
                                case "id":
                                    sId = xnRow1.InnerText.Trim();
                                    break;

                                case "title":
                                    sTitle = xnRow1.InnerText.Trim();
                                    break;

                                case "type":
                                    sType = xnRow1.InnerText.Trim();
                                    break;

                                case "url":
                                    sUrl = xnRow1.InnerText.Trim();
                                    break;
                            }
                        }

                        // A non-empty url gets the id and type added as query parameters. For url
                        // /guide/a, id 7 and type pdf the result is
                        // /guide/a?viewid=7&viewtype=pdf. The values are joined as they are,
                        // without encoding. An empty url stays empty.
                        if (sUrl.Length > 0)
                            sUrl = sUrl +
                                "?viewid=" +
                                sId +
                                "&viewtype=" +
                                sType;

                        // The fifth argument marks the source list: 0 for doc_list entries here, 1
                        // for video_list and 2 for question_list below. The last argument is
                        // always false.
                        _objs.Add(new objGuide(
                            sId,
                            sTitle,
                            sType,
                            sUrl,
                            0,
                            false));
                    }
                }
            }

            if (nodeList1 != null && nodeList1.Count > 0)
            {
                // Same field handling as the doc_list block, applied to the first video_list
                // element's children.
                XmlNodeList xnL = nodeList1[0].ChildNodes;
                foreach (XmlNode xn in xnL)
                {
                    XmlNodeList xnList1 = xn.ChildNodes;
                    if (xnList1 != null && xnList1.Count > 0)
                    {
                        String sId = "";
                        String sTitle = "";
                        String sType = "";
                        String sUrl = "";

                        foreach (XmlNode xnRow1 in xnList1)
                        {
                            switch (xnRow1.Name.Trim().ToLower())
                            {
                                case "id":
                                    sId = xnRow1.InnerText.Trim();
                                    break;

                                case "title":
                                    sTitle = xnRow1.InnerText.Trim();
                                    break;

                                case "type":
                                    sType = xnRow1.InnerText.Trim();
                                    break;

                                case "url":
                                    sUrl = xnRow1.InnerText.Trim();
                                    break;
                            }
                        }

                        if (sUrl.Length > 0)
                            sUrl = sUrl +
                                "?viewid=" +
                                sId +
                                "&viewtype=" +
                                sType;

                        // Entries from video_list are tagged 1.
                        _objs.Add(new objGuide(
                            sId,
                            sTitle,
                            sType,
                            sUrl,
                            1,
                            false));
                    }
                }
            }

            if (nodeList2 != null && nodeList2.Count > 0)
            {
                // Same field handling again, for the first question_list element.
                XmlNodeList xnL = nodeList2[0].ChildNodes;
                foreach (XmlNode xn in xnL)
                {
                    XmlNodeList xnList1 = xn.ChildNodes;
                    if (xnList1 != null && xnList1.Count > 0)
                    {
                        String sId = "";
                        String sTitle = "";
                        String sType = "";
                        String sUrl = "";

                        foreach (XmlNode xnRow1 in xnList1)
                        {
                            switch (xnRow1.Name.Trim().ToLower())
                            {
                                case "id":
                                    sId = xnRow1.InnerText.Trim();
                                    break;

                                case "title":
                                    sTitle = xnRow1.InnerText.Trim();
                                    break;

                                case "type":
                                    sType = xnRow1.InnerText.Trim();
                                    break;

                                case "url":
                                    sUrl = xnRow1.InnerText.Trim();
                                    break;
                            }
                        }

                        if (sUrl.Length > 0)
                            sUrl = sUrl +
                                "?viewid=" +
                                sId +
                                "&viewtype=" +
                                sType;

                        // Entries from question_list are tagged 2.
                        _objs.Add(new objGuide(
                            sId,
                            sTitle,
                            sType,
                            sUrl,
                            2,
                            false));
                    }
                }
            }

            // The config record is written back whether or not any entries were found. The last
            // argument is true when PK_CONFIG has a value and false otherwise.
            ConfigModel._update(_objSettings, _obj, vString._getValueToString(_obj.PK_CONFIG).Length > 0 ? true : false);
            return _objs;
        }

        /// <summary>
        /// Adds an enveloped signature to every node that SingleNodeTag selects. It signs with the
        /// certificate's RSA private key and embeds the certificate in KeyInfo. The reference
        /// points at the id of the node's inv:invoiceData child, or at #data when that child or its
        /// id is missing. The document is changed in place and also returned; exceptions are
        /// rethrown.
        /// </summary>
        public static XmlDocument Sign_Enveloped_HD(objConnectionType _oConnectionType, DateTime? _dteSign, XmlDocument document, X509Certificate2 cert, string SingleNodeTag)
        {
            try
            {
                string _signatureId = "seller"; //id của chữ ký số
                XmlElement signtime_properties = null;

                //namespace cho HD
                XmlNamespaceManager xmlnsManager = new XmlNamespaceManager(document.NameTable);
                // The inv prefix lets SingleNodeTag and the invoiceData lookup use prefixed XPath.
                // A path that uses any other unregistered prefix throws.
                xmlnsManager.AddNamespace("inv", "http://laphoadon.gdt.gov.vn/2014/09/invoicexml/v1");

                //key sign
                RSACryptoServiceProvider key = (RSACryptoServiceProvider)cert.PrivateKey;

                // The certificate must carry a private key exposed as RSACryptoServiceProvider;
                // another key type fails the cast above. Whitespace is preserved from here on, so
                // saving the document does not reformat whitespace inside the signed content.
                document.PreserveWhitespace = true;
                XmlNodeList sign_nodeList = document.SelectNodes(SingleNodeTag, xmlnsManager);
                foreach (XmlNode nd in sign_nodeList)
                {
                    XmlElement eToSign = (XmlElement)nd;
                    // Building SignedXml on the element makes id references resolve in that
                    // element's document. The enveloped transform then leaves the Signature
                    // element out of the digest, which is why the signature can be appended inside
                    // the signed node.
                    SignedXml signedXml = new SignedXml(eToSign);
                    signedXml.SigningKey = key;

                    Signature xmlSignature = signedXml.Signature;
                    xmlSignature.Id = _signatureId;

                    Reference reference = new Reference();
                    reference.AddTransform(new XmlDsigEnvelopedSignatureTransform());
                    // idUri defaults to data. An attribute named id, in lower case only, on the
                    // first inv:invoiceData child replaces it; for example, <inv:invoiceData
                    // id="inv1"> gives reference #inv1.
                    string idUri = "data";
                    try
                    {
                        XmlNodeList list = nd.SelectNodes("inv:invoiceData", xmlnsManager);
                        if (list != null && list.Count > 0)
                        {
                            if (list[0].Attributes["id"] != null)
                                idUri = list[0].Attributes["id"].Value;
                        }
                    }
                    catch { }

                    // SignedXml resolves #value to the element whose Id, id or ID attribute equals
                    // it. If no element has that value, ComputeSignature throws.
                    reference.Uri = "#" + idUri;
                    signedXml.AddReference(reference);

                    //ky cert
                    KeyInfo keyInfo = new KeyInfo();
                    KeyInfoX509Data keyInfoData = new KeyInfoX509Data(cert);
                    keyInfo.AddClause(keyInfoData);
                    xmlSignature.KeyInfo = keyInfo;

                    //ky time
                    signtime_properties = document.CreateElement("SignatureProperties");
                    signtime_properties.SetAttribute("Id", _signatureId);

                    var dataObject = new DataObject();

                    XmlElement signingTime = document.CreateElement("SigningTime", "http://example.org/#signatureProperties");
                    // _dteSign must have a value; a null date throws InvalidOperationException
                    // before this node is signed.
                    signingTime.InnerText = _dteSign.Value.ToString("yyyy-MM-ddTHH:mm:ssZ");
                    XmlElement signProperty = document.CreateElement("SignatureProperty");
                    signProperty.SetAttribute("Target", "#" + _signatureId);
                    signProperty.AppendChild(signingTime);
                    signtime_properties.AppendChild(signProperty);
                    dataObject.Data = signtime_properties.SelectNodes(".");

                    // The digest and signature are computed for this node alone. GetXml then
                    // returns the finished Signature element.
                    signedXml.ComputeSignature();
                    XmlElement signature = signedXml.GetXml();
                    // Appending inside the signed node makes the signature enveloped. Because
                    // nodes are signed one after another, a later node that contains an earlier
                    // one also covers that earlier signature.
                    nd.AppendChild(signature);
                }

                return document;
            }
            catch (Exception ex)
            {
                throw ex;
            }
        }


        /// <summary>
        /// Signs through a remote signing web service rather than a local key. It builds
        /// credentials whose pkcs1Signature signs username+password+digitalSignature+timestamp with
        /// a local PKCS#12 file, then saves the document to a temp file. It sends the file bytes
        /// together with metadata naming the signature id and the XPath of the nodes to sign. On
        /// response code 0 it writes back the returned file and returns its XML base64-encoded. A
        /// non-zero code sets _dataOutError to LOI_KY_FILE with the service message and returns an
        /// empty string, as does any exception after Publib._showError shows it.
        /// </summary>
        public static string Sign_By_HsmMini(objSettings _oSettings, XmlDocument xmlDoc, FormTypeModel _oFormTypeModel, InvoiceModel _objInvoice, ref vAPI.OutputData.dataOutError _dataOutError)
        {
            String _Xml = "";
            String _sPath = "";

            try
            {
                // A missing settings block is replaced by an empty one, so the reads below do not
                // hit a null reference.
                if (_oSettings._oSystemPara._objHsmMini == null) _oSettings._oSystemPara._objHsmMini = new objHsmMini();
                
                string _sPathFileP12 = vString._getValueToString(_oSettings._oSystemPara._objHsmMini.PathFileP12);
                string _sPasswordP12 = vString._getValueToString(_oSettings._oSystemPara._objHsmMini.PasswordP12);

                //pkcs1 signature bằng chứng thư số
                string username = vString._getValueToString(_oSettings._oSystemPara._objHsmMini.UserNameNCC);
                string password = vString._getValueToString(_oSettings._oSystemPara._objHsmMini.PasswordNCC);
                // The timestamp comes from Publib.CurrentTimeMillis. The same string is used in
                // the signed data and in credentials.timestamp, so the two always match. For
                // example, user u, password p, signature s and timestamp 1000 give the signed text
                // ups1000.
                string timestamp = Publib.CurrentTimeMillis().ToString();
                string digitalSignature = vString._getValueToString(_oSettings._oSystemPara._objHsmMini.DigitalSignature);
                string data = username + password + digitalSignature + timestamp;
                string pkcs1Signature = Publib.getPKCS1Signature(data, _sPathFileP12, _sPasswordP12);

                string _sPathServer = vString._getValueToString(_oSettings._oSystemPara._objHsmMini.PathServer);

                // The service client is built against the server path taken from settings.
                var serviceClient = new CAG360.ClientWS.ClientWSService(_sPathServer);

                string channelName = vString._getValueToString(_oSettings._oSystemPara._objHsmMini.ChannelName);
                string User = vString._getValueToString(_oSettings._oSystemPara._objHsmMini.UserNameDV);
                string _sPassword = vString._getValueToString(_oSettings._oSystemPara._objHsmMini.PasswordDV);
                string _sBillCode = vString._getValueToString(_oSettings._oSystemPara._objHsmMini.BillCode);

                string fileType = "xml";
                string externalStorage = "P2P";
                string externalAction = "SynchronousSign";
                string signatureId = "seller";
                // Selects every element that has an id attribute directly under each inv:invoice,
                // inside inv:invoices, inside inv:transaction. It matches the prefixed names as
                // text rather than by namespace, so the document must use the inv prefix
                // literally.
                string xPathExpression = @"*[name() = 'inv:transaction']/*[name()='inv:invoices']/*[name()='inv:invoice']/*[@id]";
                string hashAlg = "sha1";
                string workerName = "MultiSigner";


                // Carries the signing options (signature id seller, the XPath above, sha1 hashing
                // and the SynchronousSign method) alongside channel, user, bill code and password
                // from settings. Values are inserted into the text exactly as they are.
                string metaData = " " +
                            "<Channel>" + channelName + "</Channel>\n" +
                            "<User>" + User + "</User>\n" +
                            "<ExternalBillCode>" + _sBillCode + "</ExternalBillCode>\n" +
                            "<FileType>" + fileType + "</FileType>\n" +
                            "<MetaData>\n" + 
                            "  <Password>" + _sPassword + "</Password>\n" +
                            "  <ExternalStorage>" + externalStorage + "</ExternalStorage>\n" +
                            "  <Method>" + externalAction + "</Method>\n" +
                            "  <SignatureID>" + signatureId + "</SignatureID>\n" +
                            "  <XPathExpression>" + xPathExpression + "</XPathExpression>\n" +
                            "  <HashAlgorithm>" + hashAlg + "</HashAlgorithm>\n" +
                            "  </MetaData>\n" +
                            "  <WorkerName>" + workerName + "</WorkerName>";

                //credential info: xác định hợp lệ của người sử dụng dvu
                var credentials = new CAG360.ClientWS.cagCredential();
                credentials.username = username;
                credentials.password = password;
                credentials.signature = digitalSignature;
                credentials.timestamp = timestamp;
                credentials.pkcs1Signature = pkcs1Signature;

                //lưu xml ra temp
                if (_oFormTypeModel.C_INVOICE_FORM == "E")
                {
                    // Form type E saves into the nhanHoaDon temp folder and every other type into
                    // nhanHoaDonXacThuc. Both folders come from Files._getPathTemptLogs using the
                    // invoice date and PathFileTempt.
                    _sPath = Files._getPathTemptLogs(_objInvoice.C_INVOICE_DATE, "nhanHoaDon", _oSettings.PathFileTempt);
                }
                else
                {
                    _sPath = Files._getPathTemptLogs(_objInvoice.C_INVOICE_DATE, "nhanHoaDonXacThuc", _oSettings.PathFileTempt);
                }

                // The file name carries the local time down to the second, so two calls in the
                // same second use the same path.
                string pathXml = _sPath + @"\" + "XML_" + DateTime.Now.ToString("ddMMyyyy HHmmss") + ".xml";
                xmlDoc.Save(pathXml);

                //đọc file xml đưa vào mảng byte
                FileStream fileStream = new FileStream(pathXml, FileMode.Open, FileAccess.Read);
                BinaryReader binaryReader = new BinaryReader(fileStream);
                // The whole file is read into one array, and the cast to int limits its length to
                // what an int can hold.
                long numBytes = new FileInfo(pathXml).Length;
                byte[] fileData = binaryReader.ReadBytes((int)numBytes);
                fileStream.Close();

                //data info: thông tin ký và file ký
                var transInfo = new CAG360.ClientWS.transactionInfo();
                transInfo.credentialData = credentials;
                transInfo.fileData = fileData;
                transInfo.xmlData = metaData;

                //Api
                var wsParams = new CAG360.ClientWS.processData();
                wsParams.transInfo = transInfo;

                // This is a blocking call. The response's xmlData carries ResponseCode and
                // ResponseMessage, which are read with Publib._getContent.
                var response = serviceClient.processData(wsParams);
                // A missing or non-numeric code makes short.Parse throw, which lands in the outer
                // catch and returns an empty string.
                int respCode = short.Parse(Publib._getContent("ResponseCode", response.@return.xmlData));
                string respMessage = Publib._getContent("ResponseMessage", response.@return.xmlData);
                if(respCode == 0)
                {
                    try
                    {
                        // The signed file from the service overwrites the temp file, which is then
                        // reloaded for its InnerXml, base64-encoded by Security._base64Encode and
                        // deleted. Any failure in this block is swallowed, and the method then
                        // returns the empty _Xml.
                        File.WriteAllBytes(pathXml, response.@return.fileData);

                        XmlDocument _xm = new XmlDocument();
                        _xm.XmlResolver = null;
                        _xm.Load(pathXml);

                        _Xml = Security._base64Encode(_xm.InnerXml);

                        File.Delete(pathXml);
                    }
                    catch { }
                }
                else
                {
                    _dataOutError.code = "LOI_KY_FILE";
                    _dataOutError.message = respMessage;

                    return "";
                }
            }
            catch (Exception ex)
            {
                Publib._showError(ex);
                return "";
            }

            return _Xml;
        }

        /// <summary>
        /// Same enveloped signing as Sign_Enveloped_HD, with three differences. The reference
        /// always points at #data, a C14N transform follows the enveloped one, and the signing time
        /// comes from vDateTime._getDateTime(_objSettings, false) rather than a passed-in date.
        /// </summary>
        public static XmlDocument Sign_Enveloped_HDXacThuc(objSettings _objSettings, XmlDocument document, X509Certificate2 cert, string SingleNodeTag)
        {
            try
            {
                string _signatureId = "seller"; //id của chữ ký số
                XmlElement signtime_properties = null;

                //namespace cho HD
                XmlNamespaceManager xmlnsManager = new XmlNamespaceManager(document.NameTable);
                xmlnsManager.AddNamespace("inv", "http://laphoadon.gdt.gov.vn/2014/09/invoicexml/v1");

                //key sign
                RSACryptoServiceProvider key = (RSACryptoServiceProvider)cert.PrivateKey;

                // Preserving whitespace keeps the saved output byte-for-byte close to what was
                // digested.
                document.PreserveWhitespace = true;

                XmlNodeList sign_nodeList = document.SelectNodes(SingleNodeTag, xmlnsManager);
                foreach (XmlNode nd in sign_nodeList)
                {
                    XmlElement eToSign = (XmlElement)nd;
                    SignedXml signedXml = new SignedXml(eToSign);
                    signedXml.SigningKey = key;

                    Signature xmlSignature = signedXml.Signature;
                    xmlSignature.Id = _signatureId;

                    Reference reference = new Reference();
                    reference.AddTransform(new XmlDsigEnvelopedSignatureTransform());
                    // Transforms run in the order they are added: the Signature is removed first,
                    // then canonical XML without comments is applied to the rest.
                    reference.AddTransform(new XmlDsigC14NTransform());
                    // Every matched node points at the same element whose id is data, so the
                    // document must contain one; otherwise ComputeSignature throws.
                    reference.Uri = "#data";
                    signedXml.AddReference(reference);

                    //ky cert
                    KeyInfo keyInfo = new KeyInfo();
                    KeyInfoX509Data keyInfoData = new KeyInfoX509Data(cert);
                    keyInfo.AddClause(keyInfoData);
                    xmlSignature.KeyInfo = keyInfo;

                    //ky time                    
                    signtime_properties = document.CreateElement("SignatureProperties");
                    signtime_properties.SetAttribute("Id", _signatureId);

                    var dataObject = new DataObject();

                    XmlElement signingTime = document.CreateElement("SigningTime", "http://example.org/#signatureProperties");
                    signingTime.InnerText = vDateTime._getDateTime(_objSettings, false).ToString("yyyy-MM-ddTHH:mm:ssZ");
                    XmlElement signProperty = document.CreateElement("SignatureProperty");
                    signProperty.SetAttribute("Target", "#" + _signatureId);
                    signProperty.AppendChild(signingTime);
                    signtime_properties.AppendChild(signProperty);
                    dataObject.Data = signtime_properties.SelectNodes(".");

                    signedXml.ComputeSignature();
                    XmlElement signature = signedXml.GetXml();

                    // The signature goes inside the matched node, as in the other enveloped
                    // variants.
                    nd.AppendChild(signature);
                }

                return document;
            }
            catch (Exception ex)
            {
                throw ex;
            }
        }


        /// <summary>
        /// Variant of Sign_Enveloped_HD for documents without the inv prefix. SingleNodeTag and the
        /// DLHDon lookup are plain XPath, and the default reference target is #InvoiceData.
        /// </summary>
        public static XmlDocument Sign_Enveloped_HDTT78(objConnectionType _oConnectionType, DateTime? _dteSign, XmlDocument document, X509Certificate2 cert, string SingleNodeTag)
        {
            try
            {
                string _signatureId = "seller"; //id của chữ ký số
                XmlElement signtime_properties = null;

                //key sign
                RSACryptoServiceProvider key = (RSACryptoServiceProvider)cert.PrivateKey;

                document.PreserveWhitespace = true;
                // No namespace manager is supplied, so a prefixed SingleNodeTag throws, and plain
                // steps match only elements in no namespace.
                XmlNodeList sign_nodeList = document.SelectNodes(SingleNodeTag);
                foreach (XmlNode nd in sign_nodeList)
                {
                    XmlElement eToSign = (XmlElement)nd;
                    SignedXml signedXml = new SignedXml(eToSign);
                    signedXml.SigningKey = key;

                    Signature xmlSignature = signedXml.Signature;
                    xmlSignature.Id = _signatureId;

                    Reference reference = new Reference();
                    reference.AddTransform(new XmlDsigEnvelopedSignatureTransform());
                    // The id attribute of the first DLHDon child overrides the default. For
                    // example, <DLHDon id="A1"> gives reference #A1; only the lower-case attribute
                    // name id is checked.
                    string idUri = "InvoiceData";
                    try
                    {
                        XmlNodeList list = nd.SelectNodes("DLHDon");
                        if (list != null && list.Count > 0)
                        {
                            if (list[0].Attributes["id"] != null)
                                idUri = list[0].Attributes["id"].Value;
                        }
                    }
                    catch { }

                    reference.Uri = "#" + idUri;
                    signedXml.AddReference(reference);

                    //ky cert
                    KeyInfo keyInfo = new KeyInfo();
                    KeyInfoX509Data keyInfoData = new KeyInfoX509Data(cert);
                    keyInfo.AddClause(keyInfoData);
                    xmlSignature.KeyInfo = keyInfo;

                    //ky time
                    signtime_properties = document.CreateElement("SignatureProperties");
                    signtime_properties.SetAttribute("Id", _signatureId);

                    var dataObject = new DataObject();

                    XmlElement signingTime = document.CreateElement("SigningTime", "http://example.org/#signatureProperties");
                    // _dteSign must be non-null here, as in Sign_Enveloped_HD.
                    signingTime.InnerText = _dteSign.Value.ToString("yyyy-MM-ddTHH:mm:ssZ");
                    XmlElement signProperty = document.CreateElement("SignatureProperty");
                    signProperty.SetAttribute("Target", "#" + _signatureId);
                    signProperty.AppendChild(signingTime);
                    signtime_properties.AppendChild(signProperty);
                    dataObject.Data = signtime_properties.SelectNodes(".");

                    signedXml.ComputeSignature();
                    XmlElement signature = signedXml.GetXml();
                    nd.AppendChild(signature);
                }

                return document;
            }
            catch (Exception ex)
            {
                throw ex;
            }
        }

        /// <summary>
        /// Validate xml theo file xsd
        /// </summary>
        /// <param name="xmlContent">Nội dung XML base64 </param>
        /// <param name="xsdFilePath">url file xsd</param>
        /// <param name="namespaceName">tên namespace trong file xsd</param>
        /// <returns></returns>
        public bool IsValidXml(string xmlContent, string xsdFilePath, string namespaceName)
        {
            // Decodes base64 XML, loads it as an XDocument and validates it against the XSD at
            // xsdFilePath, registered under namespaceName. ValidationCallBack collects errors in
            // _messageValidXml. The result is true only when that field is still empty afterwards,
            // which includes messages left by earlier calls on this instance.
            XmlReaderSettings settings = new XmlReaderSettings();
            settings.ValidationType = ValidationType.Schema;
            settings.ValidationFlags |= XmlSchemaValidationFlags.ProcessInlineSchema;
            settings.ValidationFlags |= XmlSchemaValidationFlags.ProcessSchemaLocation;
            settings.ValidationFlags |= XmlSchemaValidationFlags.ReportValidationWarnings;
            settings.ValidationEventHandler += new ValidationEventHandler(ValidationCallBack);

            // Invalid base64 throws FormatException and malformed XML throws XmlException. Both
            // happen before the try and reach the caller.
            byte[] bytes = Convert.FromBase64String(xmlContent);
            Stream stream = new MemoryStream(bytes);
            XDocument xDoc = XDocument.Load(stream);
            XmlSchemaSet schema = new XmlSchemaSet();
            // A missing or invalid schema file throws from Add, which is also outside the try.
            schema.Add(namespaceName, xsdFilePath);
            try
            {
                // Because a handler is passed, schema errors are reported to ValidationCallBack
                // instead of thrown, so the result depends on the field check below.
                xDoc.Validate(schema, ValidationCallBack);
                // Warnings never reach the field, so a document with only warnings is still
                // reported valid.
                if (vString._getValueToString(_messageValidXml) == "")
                    return true;
                return false;
            }
            catch (XmlSchemaValidationException ex)
            {
                _messageValidXml = _messageValidXml + ex.Message;
                return false;
            }
        }

        /// <summary>
        /// Warnings go to the console only. Each error is appended to _messageValidXml after a
        /// CRLF, so two errors give CRLF, the first message, CRLF, then the second message.
        /// </summary>
        private void ValidationCallBack(object sender, ValidationEventArgs args)
        {
            if (args.Severity == XmlSeverityType.Warning)
                Console.WriteLine(args.Message);
            else
                _messageValidXml = _messageValidXml + "\r\n" + args.Message;
        }
    }
}
