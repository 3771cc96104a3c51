/*
 * Reply of trangThaiNhieuHoaDon: the transfer status of each invoice sent to the buyer.
 */
using System.Collections.Generic;

namespace IXVILIA.LIB.API.Output
{
    public class ReceivedStatusInvoice
    {
        public string status { get; set; }
        public string message { get; set; }
        public List<DataOutput> data { get; set; }

        public class DataOutput
        {
            public string id { get; set; }
            public string transfer_status { get; set; }
            public string ip { get; set; }
            public string received_date { get; set; }
        }
    }
}
