// Stand-in for the invoicing web API (invoice server, VAN, remote signing service) that 007
// IXVILIA.LIB calls (vAPI._putData/_putDataIVAN/_putDataRs, vDateTime._getDateTime,
// vSynchronous, InvoiceModel._sendInvoice). An HttpListener on 127.0.0.1; every reply is computed from the request.
// Routes are keyed by the operation name (the last part of the path, or "clients/login" style
// two-part names); other parts may add routes from their own file (Server is partial, Routes public).
// Server.Start(port) serves them alone; Program's host can hand unknown requests to Server.Handle.
using System;
using System.Collections.Concurrent;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Net;
using System.Security.Cryptography.Xml;
using System.Text;
using System.Xml;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;

namespace InvoiceApi
{
    /// <summary>One request as the routes see it.</summary>
    public class ApiRequest
    {
        public string Method;
        public string Operation;
        public string Body;
        public string Query;
        public string User;        // Basic user name, or the user the Bearer token was issued to
        public string Password;    // Basic password
        public string Bearer;      // Bearer token ("" when none)
        public string RemoteIp;
        public JObject Json { get { try { return JObject.Parse(string.IsNullOrEmpty(Body) ? "{}" : Body); } catch { return new JObject(); } } }
    }

    public static partial class Server
    {
        /// <summary>Operation name → handler returning the reply object (serialised as JSON).</summary>
        public static readonly Dictionary<string, Func<ApiRequest, object>> Routes = new Dictionary<string, Func<ApiRequest, object>>(StringComparer.OrdinalIgnoreCase);

        private static readonly Dictionary<string, string> _tokens = new Dictionary<string, string>();

        /// <summary>Invoices received by nhanHoaDon (the posted buyer/invoice/files, with seller_tax_code and the receipt order), by id.</summary>
        public static readonly ConcurrentDictionary<string, JObject> Invoices = new ConcurrentDictionary<string, JObject>();
        private static int _order;

        /// <summary>Data folder: units/&lt;tax code&gt;.json holds a unit, templates/&lt;tax code&gt;.json the list of its invoice templates (draft preview).</summary>
        public static string DataFolder = "invoices";

        /// <summary>The JSON of data file kind/name.json, read at each request; null when there is none.</summary>
        private static JToken _dataFile(string kind, string name)
        {
            string path = Path.Combine(DataFolder, kind, Path.GetFileName(name ?? "") + ".json");
            return File.Exists(path) ? JToken.Parse(File.ReadAllText(path, Encoding.UTF8)) : null;
        }

        public static object Success(object data) { return new { status = "success", code = "200", message = "", data }; }
        public static object Error(string code, string message) { return new { status = "error", code, message }; }

        /// <summary>New token for a user; the routes check Bearer tokens against these.</summary>
        public static string IssueToken(string user)
        {
            string token = Convert.ToBase64String(Guid.NewGuid().ToByteArray()).TrimEnd('=');
            lock (_tokens) _tokens[token] = user;
            return token;
        }

        public static string TokenUser(string token)
        {
            string user;
            lock (_tokens) return token != null && _tokens.TryGetValue(token, out user) ? user : null;
        }

        static Server()
        {
            Routes["layThoiGian"] = r => Success(new { time = DateTime.Now.ToString("yyyy-MM-dd HH:mm:ss") });
            Routes["dangNhapTaiKhoan"] = r =>
            {
                var j = r.Json;
                string user = (string)j["username"], pass = (string)j["password"];
                if (string.IsNullOrEmpty(user) || string.IsNullOrEmpty(pass)) return Error("VE005", "Sai tên đăng nhập hoặc mật khẩu");
                return Success(new { jwt_token = IssueToken(user), expiration_time = DateTime.Now.AddDays(1).ToString("yyyy-MM-dd HH:mm:ss") });
            };
            Routes["dangNhapTaiKhoanSeller"] = r =>
            {
                var j = r.Json; string user = (string)j["username"];
                if (string.IsNullOrEmpty(user) || string.IsNullOrEmpty((string)j["password"])) return Error("VE005", "Sai tên đăng nhập hoặc mật khẩu");
                return Success(new { user_info = new { id = user, name = user }, jwt_token = IssueToken(user) });
            };
            Routes["layThongTinDonViTheoMST"] = r =>
            {
                string mst = (string)r.Json["data"]?["maThongTin"] ?? ""; JToken unit = _dataFile("units", mst);
                return unit != null ? Success(new { customer = unit }) : Error("404", "Không tìm thấy đơn vị " + mst);
            };
            Routes["layDanhSachMauHoaDon"] = r =>
            {
                string mst = (string)r.Json["data"]?["tax_code"] ?? "";
                return Success(new { list_invoice_form = _dataFile("templates", mst) ?? new JArray() });
            };
            Routes["login"] = r =>
            {
                var j = r.Json;
                string account = (string)j["account"];
                if (string.IsNullOrEmpty(account) || string.IsNullOrEmpty((string)j["key_super"])) return Error("VE005", "Sai thông tin đăng nhập");
                return Success(new { access_token = IssueToken(account), expires_in = 86400 });
            };
            Routes["trangThaiNhieuHoaDon"] = r =>
            {
                var ids = r.Json["data"] as JArray ?? new JArray();
                return Success(ids.Select(id => new { id = (string)id, transfer_status = "1", ip = r.RemoteIp, received_date = DateTime.Now.ToString("yyyy-MM-dd HH:mm:ss") }).ToList());
            };
            Routes["clients/login"] = r =>
            {
                var j = r.Json;
                if (string.IsNullOrEmpty((string)j["username"]) || string.IsNullOrEmpty((string)j["password"])) return Error("401", "Sai thông tin đăng nhập");
                return new { token = IssueToken((string)j["username"]) };
            };
            Routes["nhanHoaDon"] = Routes["nhanHoaDonXacThuc"] = _nhanHoaDon;
            _conversionRoutes();
            // Purchase invoices of a buyer: the invoices received for its tax code after the given receipt order.
            Routes["getInputInvoice"] = r =>
            {
                if (TokenUser(r.Bearer) == null) return Error("401", "Chưa đăng nhập");
                string tax = (string)r.Json["tax_code"];
                int after = (int?)r.Json["order"] ?? 0;
                return Success(Invoices.Values.Where(x => (string)x["buyer"]?["tax_code"] == tax && (int)x["order"] > after).OrderBy(x => (int)x["order"]).Select(x => new
                {
                    id = (string)x["invoice"]["id"], invoice_id = (string)x["invoice"]["id"], tax_code = tax, seller_tax_code = (string)x["seller_tax_code"],
                    xml_invoice = (string)x["files"].First(f => (string)f["code"] == "HD01")["base64_content"],
                    invoice_code = (string)x["invoice"]["invoice_code"], origin_id = (string)x["invoice"]["original_id"], order = (int)x["order"]
                }).ToList());
            };
            Routes["sign/xml"] = r =>
            {
                if (TokenUser(r.Bearer) == null) return Error("401", "Chưa đăng nhập");
                string xml = Encoding.UTF8.GetString(Convert.FromBase64String((string)r.Json["data"] ?? ""));
                return Success(Convert.ToBase64String(Encoding.UTF8.GetBytes(XmlSigning.SignEnveloped(xml, "seller"))));
            };
        }

        /// <summary>
        /// Receives an invoice: signed-in caller, the invoice and its XML (file HD01) whose signature, if any, holds;
        /// a number already held under the same template and series by another invoice is refused (HE017).
        /// Keeps it and answers with its id and the values the QR code is built from.
        /// </summary>
        private static object _nhanHoaDon(ApiRequest r)
        {
            if (TokenUser(r.Bearer) == null) return Error("401", "Chưa đăng nhập");
            JObject j = r.Json, inv = j["invoice"] as JObject;
            JToken file = (j["files"] as JArray ?? new JArray()).FirstOrDefault(f => (string)f["code"] == "HD01");
            if (inv == null || file == null) return Error("HE001", "Thiếu thông tin hóa đơn hoặc tệp XML hóa đơn");
            var doc = new XmlDocument { PreserveWhitespace = true };
            try { doc.LoadXml(Encoding.UTF8.GetString(Convert.FromBase64String((string)file["base64_content"] ?? ""))); }
            catch (Exception ex) when (ex is FormatException || ex is XmlException) { return Error("HE001", "Tệp XML hóa đơn không hợp lệ"); }
            var sig = doc.GetElementsByTagName("Signature", SignedXml.XmlDsigNamespaceUrl).OfType<XmlElement>().FirstOrDefault();
            if (sig != null)
            {
                var sx = new SignedXml(doc);
                sx.LoadXml(sig);
                if (!sx.CheckSignature()) return Error("HE002", "Chữ ký số trên hóa đơn không hợp lệ");
            }
            Func<JToken, string> key = i => i["template_code"] + "|" + i["invoice_series"] + "|" + i["invoice_number"];
            string id = (string)inv["id"];
            lock (Invoices)
            {
                if (!string.IsNullOrEmpty((string)inv["invoice_number"]) && Invoices.Values.Any(x => key(x["invoice"]) == key(inv) && (string)x["invoice"]["id"] != id))
                    return Error("HE017", "Hóa đơn đã tồn tại trên hệ thống");
                if (string.IsNullOrEmpty(id)) inv["id"] = id = Guid.NewGuid().ToString("N");
                j["seller_tax_code"] = TokenUser(r.Bearer);
                j["order"] = ++_order;
                Invoices[id] = j;
            }
            return Success(new
            {
                buyer = new { id = (string)j["buyer"]?["customer_code"], tax_code = (string)j["buyer"]?["tax_code"] },
                invoice = new
                {
                    id, invoice_number = (string)inv["invoice_number"], invoice_date = DateTime.Now, issued_date = (string)inv["issued_date"],
                    seller_tax_code = TokenUser(r.Bearer), buyer_tax_code = (string)j["buyer"]?["tax_code"],
                    total_amount = (string)inv["total_amount_without_VAT"], total_vat_amount = (string)inv["total_VAT_amount"],
                    seller_signature_hash = sig == null ? "" : Convert.ToBase64String(System.Security.Cryptography.SHA1.Create().ComputeHash(Encoding.UTF8.GetBytes(sig.OuterXml)))
                }
            });
        }

        /// <summary>Answers one request: Basic or Bearer credentials are read, the route runs, errors become JSON replies.</summary>
        public static int Handle(HttpListenerContext ctx)
        {
            var req = ctx.Request;
            var r = new ApiRequest { Method = req.HttpMethod, Query = req.Url.Query.TrimStart('?'), RemoteIp = req.RemoteEndPoint.Address.ToString(), Bearer = "" };
            using (var sr = new StreamReader(req.InputStream, Encoding.UTF8)) r.Body = sr.ReadToEnd();
            if (r.Method == "GET" && string.IsNullOrEmpty(r.Body)) r.Body = Uri.UnescapeDataString(r.Query);
            string auth = req.Headers["Authorization"] ?? "";
            if (auth.StartsWith("Basic ", StringComparison.OrdinalIgnoreCase))
            {
                string up = Encoding.UTF8.GetString(Convert.FromBase64String(auth.Substring(6).Trim()));
                int i = up.IndexOf(':');
                r.User = i < 0 ? up : up.Substring(0, i);
                r.Password = i < 0 ? "" : up.Substring(i + 1);
            }
            else if (auth.StartsWith("Bearer ", StringComparison.OrdinalIgnoreCase))
            {
                r.Bearer = auth.Substring(7).Trim();
                r.User = TokenUser(r.Bearer);
            }
            string[] parts = req.Url.AbsolutePath.Trim('/').Split('/');
            Func<ApiRequest, object> route = null;
            if (parts.Length >= 2 && Routes.TryGetValue(parts[parts.Length - 2] + "/" + parts[parts.Length - 1], out route)) r.Operation = parts[parts.Length - 2] + "/" + parts[parts.Length - 1];
            else if (Routes.TryGetValue(parts[parts.Length - 1], out route)) r.Operation = parts[parts.Length - 1];
            else if (parts.Length >= 2 && Routes.TryGetValue(parts[parts.Length - 2], out route)) r.Operation = parts[parts.Length - 2] + "/" + parts[parts.Length - 1]; // operation/<parameter>

            int status = 200;
            object reply;
            if (route == null) { status = 404; reply = Error("404", "Không có chức năng " + req.Url.AbsolutePath); }
            else if (auth.StartsWith("Basic ", StringComparison.OrdinalIgnoreCase) && string.IsNullOrEmpty(r.Password)) reply = Error("400", "Sai thông tin đăng nhập");
            else
            {
                try { reply = route(r); }
                catch (Exception ex) { status = 500; reply = Error("500", ex.Message); }
            }
            byte[] bytes = Encoding.UTF8.GetBytes(JsonConvert.SerializeObject(reply));
            ctx.Response.StatusCode = status;
            ctx.Response.ContentType = "application/json; charset=UTF-8";
            ctx.Response.OutputStream.Write(bytes, 0, bytes.Length);
            ctx.Response.Close();
            return status;
        }

        /// <summary>Listens on http://127.0.0.1:port/ until the listener is stopped.</summary>
        public static HttpListener Start(int port)
        {
            var listener = new HttpListener();
            listener.Prefixes.Add("http://127.0.0.1:" + port + "/");
            listener.Start();
            new System.Threading.Thread(() =>
            {
                while (listener.IsListening)
                {
                    try { Handle(listener.GetContext()); } catch (HttpListenerException) { } catch (ObjectDisposedException) { } catch (InvalidOperationException) { }
                }
            }) { IsBackground = true }.Start();
            return listener;
        }
    }
}
