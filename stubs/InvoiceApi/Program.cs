// Stands in for the invoicing web API (config.xml c_link_api_ihd_v3): a small host on 127.0.0.1 for the
// endpoint classes of this folder. Usage: InvoiceApi.exe <invoices folder> [port, default 8091] [user] [pass] [serials]
// The invoices folder is also its data folder (Server.DataFolder: units and templates for the draft preview).
using System;
using System.Threading;

namespace InvoiceApi
{
    static class Program
    {
        static void Main(string[] args)
        {
            string Arg(int i, string d) => args.Length > i ? args[i] : d;
            int port = int.Parse(Arg(1, "8091"));
            Server.DataFolder = Arg(0, "invoices");
            new ToolInvoices(Arg(0, "invoices"), Arg(2, "tool"), Arg(3, "tool"), Arg(4, "")).Start(port);
            Console.WriteLine("InvoiceApi http://127.0.0.1:" + port + "/");
            Thread.Sleep(Timeout.Infinite);
        }
    }
}
