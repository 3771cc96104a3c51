// Sending an invoice to the invoicing API and the synchronisation job, against MariaDB and the local API stand-in.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Net;
using System.Security.Cryptography.X509Certificates;
using IXVILIA.LIB.Category;
using IXVILIA.LIB.Library;
using IXVILIA.LIB.Model;
using IXVILIA.LIB.Synchronous;
using Xunit;
using static IXVILIA.LIB.Library.vAPI.OutputData;

namespace Lib.Data.Tests
{
    public class SendSyncTests
    {
        static X509Certificate2 _testCert()
        {
            for (var d = new DirectoryInfo(AppDomain.CurrentDomain.BaseDirectory); d != null; d = d.Parent)
                if (File.Exists(Path.Combine(d.FullName, "testcert", "signer.pfx")))
                    return new X509Certificate2(Path.Combine(d.FullName, "testcert", "signer.pfx"), Environment.GetEnvironmentVariable("TESTCERT_PASS") ?? "test");
            throw new FileNotFoundException("bin/testcert/signer.pfx (run .ci/testcert.sh)");
        }

        /// <summary>A numbered invoice (release of its own), settings pointed at a stand-in started here, signed in.</summary>
        static void _withApi(Action<objSettings, InvoiceModel, FormTypeModel> test)
        {
            var l = new System.Net.Sockets.TcpListener(IPAddress.Loopback, 0); l.Start(); int port = ((IPEndPoint)l.LocalEndpoint).Port; l.Stop();
            HttpListener listener = InvoiceApi.Server.Start(port);
            try
            {
                var s = DataTests._settings();
                string id = Guid.NewGuid().ToString(), message = "";
                Assert.Equal(new[] { 1 }, InvoiceTests._issue(s, id, 1, 5, 1, ref message));
                s._oServerConfigHoaDon.Url = "http://127.0.0.1:" + port + "/api/v1/";
                s.jwt_token = InvoiceApi.Server.IssueToken(s._oServerConfigHoaDon.UserName);
                s.PathFileTempt = Path.Combine(Path.GetTempPath(), "libtest-" + id) + "/";
                test(s, InvoiceModel._loadDataByTBPH(s, id).Single(), FormTypeModel._loadDataById(s, id));
            }
            finally { listener.Stop(); }
        }

        static bool _createData(objSettings s, InvoiceModel inv, FormTypeModel type, ref dataOutError err, ref dataOutSuccess ok, ref string data)
        {
            return InvoiceModel._createDataSendInvoice1(s, new List<InvoiceModel> { inv }, null, GoodsRelateInvoiceModel._loadDataByInvoice(s, inv), new UnitModel { C_TAX_CODE = "0101234567" },
                type, _maLoi(), "", ref err, ref ok, _testCert(), ref data, null, "", null, false, null);
        }

        static List<objGennerateSelectBox> _maLoi() => Xml._createListObject(File.ReadAllText(Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "xml", "XmlData", "DM_MA_LOI.xml")), new objGennerateSelectBox(), Xml._pathRootXml);

        // Sending (_createDataSendInvoice1 → nhanHoaDon): signed XML and data reach the service, its id comes back onto
        // the invoice; the same number sent for another invoice is refused (HE017) with the list's text added.
        [Fact]
        public void SendInvoice()
        {
            _withApi((s, inv, type) =>
            {
                var err = new dataOutError(); var ok = new dataOutSuccess(); string data = "";
                bool sent = false;
                Assert.Empty(Lib.Tests.Dialogs._shown(() => sent = _createData(s, inv, type, ref err, ref ok, ref data)));
                Assert.True(sent, err.code + " " + err.message);
                Assert.Equal("0000001", (string)InvoiceApi.Server.Invoices[ok.data.invoice.id]["invoice"]["invoice_number"]);
                Assert.Equal(DateTime.Today.ToString("yyyy-MM-dd") + " 00:00:00.000", (string)InvoiceApi.Server.Invoices[ok.data.invoice.id]["invoice"]["issued_date"]);
                Assert.Equal(ok.data.invoice.id, InvoiceModel._getInvoiceById(s, inv.PK_INVOICE).FK_INVOICE_ID);

                Assert.False(InvoiceModel._sendInvoice(s, type, data, _maLoi(), ref err, ref ok, null, new InvoiceModel { PK_INVOICE = Guid.NewGuid().ToString() }));
                Assert.Equal(("HE017", "Hóa đơn đã tồn tại trên hệ thống\r\nHE017 : Hóa đơn đã tồn tại trên hệ thống"), (err.code, err.message));
            });
        }

        // Synchronisation: an invoice kept for later sending is pushed from the queue (_synchronousInvoice2, after the
        // connection probe at the configured host), the row is done and its content cleared; the buyer then imports it
        // as a purchase invoice (_synchronousInvoiceBuy), and its order cursor moves on.
        [Fact]
        public void SyncQueuedInvoice()
        {
            _withApi((s, inv, type) =>
            {
                var err = new dataOutError(); var ok = new dataOutSuccess(); string data = "";
                s._oSystemPara.IsSynchronousInvoiceAfter = true;
                string buyer = "01" + new Random().Next(10000000, 99999999);
                inv.C_TAX_CODE = buyer;
                Assert.True(_createData(s, inv, type, ref err, ref ok, ref data), err.code + " " + err.message);
                var syn = new InvoiceSynModel { PK_SYNCHRONOUS = Guid.NewGuid().ToString(), FK_INVOICE = inv.PK_INVOICE, C_STATUS = "DONG_BO_LOI", C_CONTENT_INVOICE = Security._base64Encode(data), C_PROCESS_INVOICE_STATUS = "HD_GOC", C_CREATE_DATE = DateTime.Now };
                Assert.True(InvoiceSynModel._update(s, syn, false));
                var user = new UserModel { PK_USER = "u", C_ROLES = "GROUP.QLHD_DONG_BO_HOA_DON" };
                // The error list is read beside the program (Application.StartupPath: here the test runner's folder).
                File.Copy(Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "xml", "XmlData", "DM_MA_LOI.xml"), Publib.PathXMLDataList + "DM_MA_LOI.xml", true);
                Assert.Empty(Lib.Tests.Dialogs._shown(() => vSynchronous._synchronousInvoice2(s, ref err, ref ok, new List<InvoiceSynModel> { syn }, user)));
                var row = InvoiceSynModel._loadDataById(s, syn.PK_SYNCHRONOUS);
                Assert.Equal(("DA_DONG_BO", ""), (row.C_STATUS, row.C_CONTENT_INVOICE));
                Assert.Equal(ok.data.invoice.id, InvoiceModel._getInvoiceById(s, inv.PK_INVOICE).FK_INVOICE_ID);

                int order = 0;
                var got = new List<IXVILIA.LIB.API.Output.DataInvOut>();
                var tran = new vTransaction(s);
                Assert.True(vSynchronous._synchronousInvoiceBuy(s, ref order, new UnitModel { C_TAX_CODE = buyer }, tran, user, ref got));
                tran._commit();
                Assert.Equal(got.Single().order, order);
                var bought = InvoiceBuyModel._loadData(s).Single(b => b.FK_INVOICE_ID == ok.data.invoice.id);
                Assert.Equal((1, 110m), (bought.C_INVOICE_NUMBER, bought.C_TOTAL_PAYMENT));
            });
        }

        // A queued row not sent yet (CHUA_DONG_BO): a resync of a passed list retries failed rows (DONG_BO_LOI) only, so
        // it stays; the scheduled run (no list) sends it.
        [Fact]
        public void SyncNewQueueRow()
        {
            _withApi((s, inv, type) =>
            {
                var err = new dataOutError(); var ok = new dataOutSuccess(); string data = "";
                s._oSystemPara.IsSynchronousInvoiceAfter = true;
                Assert.True(_createData(s, inv, type, ref err, ref ok, ref data), err.code + " " + err.message);
                var syn = new InvoiceSynModel { PK_SYNCHRONOUS = Guid.NewGuid().ToString(), FK_INVOICE = inv.PK_INVOICE, C_STATUS = "CHUA_DONG_BO", C_CONTENT_INVOICE = Security._base64Encode(data), C_PROCESS_INVOICE_STATUS = "HD_GOC", C_CREATE_DATE = DateTime.Now };
                Assert.True(InvoiceSynModel._update(s, syn, false));
                var user = new UserModel { PK_USER = "u", C_ROLES = "GROUP.QLHD_DONG_BO_HOA_DON" };
                File.Copy(Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "xml", "XmlData", "DM_MA_LOI.xml"), Publib.PathXMLDataList + "DM_MA_LOI.xml", true);
                vSynchronous._synchronousInvoice2(s, ref err, ref ok, new List<InvoiceSynModel> { syn }, user);
                Assert.Equal("CHUA_DONG_BO", InvoiceSynModel._loadDataById(s, syn.PK_SYNCHRONOUS).C_STATUS);
                Assert.Empty(Lib.Tests.Dialogs._shown(() => vSynchronous._synchronousInvoice2(s, ref err, ref ok, null, user)));
                Assert.Equal("DA_DONG_BO", InvoiceSynModel._loadDataById(s, syn.PK_SYNCHRONOUS).C_STATUS);
            });
        }
    }
}
