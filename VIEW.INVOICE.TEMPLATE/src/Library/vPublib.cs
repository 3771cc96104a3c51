/*
 * Supplies application settings, working folder paths and text fixes for XML and base64 content.
 * Each setting is read from the web.config appSettings every time its property is accessed. Each
 * folder property builds a path under the application base directory and creates the folder if it
 * is missing, so callers can write into the returned path directly. _replaceBadChar prepares text
 * for XmlDocument.LoadXml, while _replaceBadXML turns escaped text back into literal characters.
 */
using System;
using System.Text;
using System.Web;
using System.Web.Configuration;
using IXVILIA.LIB.Library;
using System.Security.Cryptography;
using System.IO;


namespace VIEW.INVOICE.TEMPLATE.Library
{
    public static class vPublib
    {
        private static readonly int BufferSize = 32768;
        public static string PathRoot { get => AppDomain.CurrentDomain.BaseDirectory; }
        public static bool isLog { get => NumberUtils._attemptConvertBool(WebConfigurationManager.AppSettings["isLog"]); }//########## <add key="isLog" value="0"/> Is đánh dấu On\Off ghi log hệ thống ##########
        public static bool isStartHtml { get => NumberUtils._attemptConvertBool(WebConfigurationManager.AppSettings["isStartHtml"]); }//########## <add key="isStartHtml" value="1"/> ##########
        /// <summary>
        /// A missing key yields null, which callers receive as is.
        /// </summary>
        public static string UrlApiHoaDon { get => WebConfigurationManager.AppSettings["UrlApiHoaDon"]; }//########## <add key="UrlApiHoaDon" value="http://127.0.0.1:8091/api/v1/"/> Địa chỉ API hóa đơn (xem bản thảo) ##########
        public static string UrlApiVan { get => WebConfigurationManager.AppSettings["UrlApiVan"]; }//########## <add key="UrlApiVan" value="http://127.0.0.1:8091/api/service/ihoadon/v1/"/> Địa chỉ API iVAN (xem bản thảo) ##########
        public static string PathCerIssuer
        {
            get
            {
                // The returned path ends with a backslash so callers append a file name directly.
                string path = PathRoot + @"CerIssuer\";
                // The existence check runs on every access, and CreateDirectory also creates any
                // missing parent folders.
                if (!System.IO.Directory.Exists(path))
                    System.IO.Directory.CreateDirectory(path);
                return path;
            }
        }
        public static string PathXMLDataList
        {
            get
            {
                string path = PathRoot + @"xml\XmlData\";
                if (!System.IO.Directory.Exists(path))
                    System.IO.Directory.CreateDirectory(path);
                return path;
            }
        }
        public static string PathFileTempt
        {
            get
            {
                string path = PathRoot + @"DataFiles\Tempt\";
                if (!System.IO.Directory.Exists(path))
                    System.IO.Directory.CreateDirectory(path);
                return path;
            }
        }
        public static string PathFileImages
        {
            get
            {
                string path = Path.Combine(PathRoot, "DataFiles", "Images") + Path.DirectorySeparatorChar; // Image.FromFile hands the path to GDI+ as it is
                if (!System.IO.Directory.Exists(path))
                    System.IO.Directory.CreateDirectory(path);
                return path;
            }
        }
        public static string PathFileTemplace
        {
            get
            {
                string path = PathRoot + @"DataFiles\Templace\";
                if (!System.IO.Directory.Exists(path))
                    System.IO.Directory.CreateDirectory(path);
                return path;
            }
        }
        public static string _base64Decode(string base64EncodedData)
        {
            // Throws FormatException for text that is not valid base64; the decoded bytes are read
            // as UTF-8.
            var base64EncodedBytes = System.Convert.FromBase64String(base64EncodedData);
            return System.Text.Encoding.UTF8.GetString(base64EncodedBytes);
        }
        public static string _replaceBadChar(String spString)
        {
            // Removing the null-character reference must come before the ampersand rewrite,
            // because afterwards its leading ampersand no longer matches; every remaining
            // ampersand then becomes a character reference so LoadXml accepts bare ones in text.
            string _strTemp = spString.Replace("&#x0;", "");
            _strTemp = _strTemp.Replace("&", "&#x26;");
            return _strTemp;
        }
        public static string _replaceBadXML(string spString)
        {
            string _strTemp = spString.Replace("&#x3B;", ";");
            // Order matters: &#x26;amp;amp; becomes &amp;amp; here, the next line collapses it to
            // &amp;, and the &amp; replacement leaves a single ampersand.
            _strTemp = _strTemp.Replace("&#x26;", "&");
            _strTemp = _strTemp.Replace("amp;amp;", "amp;");
            _strTemp = _strTemp.Replace("amp;amp;", "amp;");
            _strTemp = _strTemp.Replace("&amp;", "&");
            _strTemp = _strTemp.Replace("&amp;", "&");
            _strTemp = _strTemp.Replace("&#x22;", "\"");
            _strTemp = _strTemp.Replace("&#x27;", "'");
            _strTemp = _strTemp.Replace("&#x2F;", "/");
            // The output holds raw angle brackets and quotes, so it is display text rather than
            // markup to reparse.
            _strTemp = _strTemp.Replace("&#x3C;", "<");
            _strTemp = _strTemp.Replace("&#x3E;", ">");
            _strTemp = _strTemp.Replace("&#x5C;", "\\");
            _strTemp = _strTemp.Replace("&#x2D;", "-");
            return _strTemp;
        }
    }
}
