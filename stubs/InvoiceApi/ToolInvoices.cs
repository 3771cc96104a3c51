// Stands in for the invoicing web API's four "FromTool" endpoints that IXVILIA.Signatures.exe calls
// (MainForm._sendInvoice, config.xml c_link_api_ihd_v3): efyvn_createInvoiceFromTool builds the invoice
// XML from the posted data and keeps it; efyvn_exportInvoiceFromTool and efyvn_cancelInvoiceFromTool
// check the XML signature they receive and store the signed XML; efyvn_getXmlFromTool returns the kept
// invoice for its cancellation. Basic auth of one account, whose certificate serials the API lists.
using System;
using System.Collections.Concurrent;
using System.IO;
using System.Net;
using System.Security.Cryptography.Xml;
using System.Text;
using System.Xml;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;

namespace InvoiceApi
{
    public class ToolInvoices
    {
        public class Invoice
        {
            public string Id, Xml, SignedXml, Status, InvoiceDate, DestroyDate, DestroyReason, CancelXml;
        }

        public readonly ConcurrentDictionary<string, Invoice> Invoices = new ConcurrentDictionary<string, Invoice>();
        readonly string _auth, _serials, _dir;
        int _number;

        /// <param name="dir">folder the signed invoices are written to</param>
        /// <param name="serials">the account's certificate serial numbers, comma separated</param>
        public ToolInvoices(string dir, string user, string pass, string serials)
        {
            _dir = dir;
            _auth = "Basic " + Convert.ToBase64String(Encoding.UTF8.GetBytes(user + ":" + pass));
            _serials = serials;
            Directory.CreateDirectory(dir);
        }

        /// <summary>Answers the request if it is one of the four endpoints; false otherwise.</summary>
        public bool Handle(HttpListenerContext ctx)
        {
            string name = ctx.Request.Url.AbsolutePath.TrimEnd('/');
            name = name.Substring(name.LastIndexOf('/') + 1);
            if (!name.StartsWith("efyvn_") || !name.EndsWith("FromTool")) return false;
            if (ctx.Request.Headers["Authorization"] != _auth)
            {
                _send(ctx, 401, new { status = "error", message = "Sai tài khoản hoặc mật khẩu" });
                return true;
            }
            JObject body;
            try { body = JObject.Parse(new StreamReader(ctx.Request.InputStream, Encoding.UTF8).ReadToEnd()); }
            catch { body = new JObject(); }
            JObject data = body["data"] as JObject ?? new JObject();
            object reply;
            switch (name)
            {
                case "efyvn_createInvoiceFromTool": reply = _create(data); break;
                case "efyvn_exportInvoiceFromTool": reply = _signed(data, false); break;
                case "efyvn_getXmlFromTool": reply = _getXml(data); break;
                case "efyvn_cancelInvoiceFromTool": reply = _signed(data, true); break;
                default: reply = new { status = "error", message = "Không có chức năng " + name }; break;
            }
            _send(ctx, 200, reply);
            return true;
        }

        object _create(JObject data)
        {
            if (!data.HasValues) return new { status = "error", message = "Dữ liệu hóa đơn không được để trống" };
            Invoice inv = new Invoice { Id = Guid.NewGuid().ToString("N"), Status = "created", InvoiceDate = (string)data["invoice_date"] ?? DateTime.Now.ToString("yyyy-MM-dd") };
            XmlDocument doc = new XmlDocument();
            XmlElement root = doc.CreateElement("HDon"), dl = doc.CreateElement("DLHDon"), tt = doc.CreateElement("TTChung"), nd = doc.CreateElement("NDHDon");
            dl.SetAttribute("Id", "InvoiceData");
            tt.AppendChild(doc.CreateElement("SHDon")).InnerText = System.Threading.Interlocked.Increment(ref _number).ToString();
            tt.AppendChild(doc.CreateElement("NLap")).InnerText = inv.InvoiceDate;
            foreach (JProperty p in data.Properties())
                if (XmlReader.IsName(p.Name)) nd.AppendChild(doc.CreateElement(p.Name)).InnerText = p.Value.ToString(Newtonsoft.Json.Formatting.None).Trim('"');
            doc.AppendChild(root).AppendChild(dl).AppendChild(tt);
            dl.AppendChild(nd);
            root.AppendChild(doc.CreateElement("DSCKS")).AppendChild(doc.CreateElement("NBan"));
            inv.Xml = doc.OuterXml;
            Invoices[inv.Id] = inv;
            return new { status = "success", message = "", data = new { xml_string = inv.Xml, list_serial_number = _serials, node_sign = "//HDon/DSCKS/NBan", message_code = "M" + inv.Id, invoice_date = inv.InvoiceDate, id = inv.Id } };
        }

        object _getXml(JObject data)
        {
            Invoice inv;
            if (!Invoices.TryGetValue((string)data["id"] ?? "", out inv) || inv.Status != "issued")
                return new { status = "error", message = "Không tìm thấy hóa đơn đã phát hành" };
            return new
            {
                status = "success",
                data = new
                {
                    invoice = new
                    {
                        xml_string = inv.Xml, list_serial_number = _serials, node_sign = "//HDon/DSCKS/NBan", message_code = "M" + inv.Id,
                        invoice_sign_date = inv.InvoiceDate, other_id = (string)data["other_id"] ?? inv.Id,
                        destroy_date = (string)data["destroy_date"] ?? DateTime.Now.ToString("yyyy-MM-dd"), destroy_reason = (string)data["destroy_reason"] ?? "", id = inv.Id
                    }
                }
            };
        }

        /// <summary>Export (cancel=false) or cancel: the XML must be the kept invoice, signed with a valid signature.</summary>
        object _signed(JObject data, bool cancel)
        {
            Invoice inv;
            if (!Invoices.TryGetValue((string)data["id"] ?? "", out inv) || inv.Status != (cancel ? "issued" : "created"))
                return new { status = "error", message = "Không tìm thấy hóa đơn" };
            string xml = (string)data["xml_string"] ?? "";
            if (!_isSigned(xml, inv.Xml)) return new { status = "error", message = "Chữ ký số trên hóa đơn không hợp lệ" };
            if (cancel)
            {
                inv.CancelXml = xml;
                inv.DestroyDate = (string)data["destroy_date"];
                inv.DestroyReason = (string)data["destroy_reason"];
                inv.Status = "cancelled";
            }
            else
            {
                inv.SignedXml = xml;
                inv.Status = "issued";
            }
            File.WriteAllText(Path.Combine(_dir, inv.Id + (cancel ? "_cancel" : "") + ".xml"), xml);
            return new { status = "success", message = cancel ? "Hủy hóa đơn thành công" : "Phát hành hóa đơn thành công", data = new { id = inv.Id, status = inv.Status } };
        }

        static bool _isSigned(string xml, string kept)
        {
            try
            {
                XmlDocument doc = new XmlDocument { PreserveWhitespace = true };
                doc.LoadXml(xml);
                XmlDocument keptDoc = new XmlDocument();
                keptDoc.LoadXml(kept);
                if (doc.SelectSingleNode("//DLHDon")?.OuterXml != keptDoc.SelectSingleNode("//DLHDon").OuterXml) return false;
                XmlNodeList signatures = doc.GetElementsByTagName("Signature", SignedXml.XmlDsigNamespaceUrl);
                if (signatures.Count == 0) return false;
                foreach (XmlElement s in signatures)
                {
                    SignedXml signed = new SignedXml(doc);
                    signed.LoadXml(s);
                    if (!signed.CheckSignature()) return false;
                }
                return true;
            }
            catch { return false; }
        }

        static void _send(HttpListenerContext ctx, int status, object reply)
        {
            byte[] bytes = Encoding.UTF8.GetBytes(JsonConvert.SerializeObject(reply));
            ctx.Response.StatusCode = status;
            ctx.Response.ContentType = "application/json; charset=UTF-8";
            ctx.Response.OutputStream.Write(bytes, 0, bytes.Length);
            ctx.Response.Close();
        }

        /// <summary>Serves these endpoints on 127.0.0.1:port in the background (tests; Program.Main for runs).</summary>
        public HttpListener Start(int port)
        {
            HttpListener listener = new HttpListener();
            listener.Prefixes.Add("http://127.0.0.1:" + port + "/");
            listener.Start();
            new System.Threading.Thread(() =>
            {
                while (listener.IsListening)
                {
                    HttpListenerContext ctx;
                    try { ctx = listener.GetContext(); } catch { return; }
                    try { if (!Handle(ctx)) Server.Handle(ctx); }
                    catch (Exception ex) { Console.WriteLine(ex); }
                }
            }) { IsBackground = true }.Start();
            return listener;
        }
    }
}
