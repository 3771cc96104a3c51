// Part of the invoicing web API stand-in: the V2 to V3 data conversion calls of 007
// (objThongTinDangKyCDWebs._pushDataFromV2ToV3): the upload size limit, receiving a converted file (its zlib/base64
// content decoded, checked against the schema of its type, kept) and the schema of a type.
using System;
using System.Collections.Concurrent;
using System.IO;
using System.Linq;
using System.Text;
using System.Xml;
using System.Xml.Schema;
using Ionic.Zlib;
using Newtonsoft.Json.Linq;

namespace InvoiceApi
{
    public static partial class Server
    {
        /// <summary>Largest converted file accepted, in KB of its compressed base64 text.</summary>
        public static long ConversionLimitKb = 10240;
        /// <summary>The schemas by type (&lt;type&gt;.xsd): those 007 ships beside the program.</summary>
        public static string SchemaFolder = Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "xml", "XmlData");
        /// <summary>Converted files received, by "seller/type/file name".</summary>
        public static readonly ConcurrentDictionary<string, string> Conversions = new ConcurrentDictionary<string, string>();

        private static void _conversionRoutes()
        {
            Routes["layGioiHanDungLuongFile"] = r => TokenUser(r.Bearer) == null ? Error("401", "Chưa đăng nhập") : Success(new { limit = ConversionLimitKb.ToString() });
            // layFileXsd/<type>: the schema, zlib-compressed in base64.
            Routes["layFileXsd"] = r =>
            {
                string path = Path.Combine(SchemaFolder, r.Operation.Split('/').Last() + ".xsd");
                if (TokenUser(r.Bearer) == null) return Error("401", "Chưa đăng nhập");
                return File.Exists(path) ? Success(new { xsd = Convert.ToBase64String(ZlibStream.CompressString(File.ReadAllText(path))) }) : Error("404", "Không có lược đồ cho loại dữ liệu " + r.Operation);
            };
            Routes["nhanDuLieuChuyenDoi"] = r =>
            {
                string user = TokenUser(r.Bearer);
                if (user == null) return Error("401", "Chưa đăng nhập");
                JObject imp = r.Json["importer"] as JObject ?? new JObject();
                string type = (string)imp["type"] ?? "", content = (string)imp["file_content"] ?? "", path = Path.Combine(SchemaFolder, type + ".xsd");
                if (type == "" || type.IndexOfAny(Path.GetInvalidFileNameChars()) >= 0 || !File.Exists(path)) return Error("404", "Không có lược đồ cho loại dữ liệu " + type);
                if (content.Length / 1024 >= ConversionLimitKb) return Error("413", "Tệp vượt quá dung lượng cho phép (" + ConversionLimitKb + " KB)");
                string xml, errors = "";
                try
                {
                    xml = ZlibStream.UncompressString(Convert.FromBase64String(content));
                    var settings = new XmlReaderSettings { ValidationType = ValidationType.Schema, XmlResolver = null };
                    settings.Schemas.Add(null, path);
                    settings.ValidationEventHandler += (s, e) => errors += e.Message + "\n";
                    using (var reader = XmlReader.Create(new StringReader(xml), settings)) while (reader.Read()) { }
                }
                catch (Exception ex) when (ex is FormatException || ex is XmlException || ex is ZlibException || ex is IOException) { return Error("VE064", "Dữ liệu không đọc được: " + ex.Message); }
                if (errors != "") return Error("VE064", "Dữ liệu không đúng lược đồ " + type + ": " + errors.Trim());
                Conversions[user + "/" + type + "/" + (string)imp["file_name"]] = xml;
                return Success(new { type, file_name = (string)imp["file_name"], record_amount = (int?)imp["record_amount"] ?? 0 });
            };
        }
    }
}
