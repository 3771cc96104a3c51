/*
 * Represents one invoice synchronization record that links an account and an invoice to the sent
 * content, its status and message, the last attempt date and a count; every date and count is
 * nullable.
 */
using MySql.Data.MySqlClient;
using System;

namespace IXVILIA.LIB.Database.MySql
{
    public class mysql_t_ihd_syn_invoice
    {
        public string PK_SYNCHRONOUS { get; set; }
        public string FK_ACCOUNT { get; set; }
        public string FK_INVOICE { get; set; }
        public string C_CONTENT_INVOICE { get; set; }
        public string C_USER_NAME { get; set; }
        public string C_STATUS { get; set; }
        public string C_MESSAGE { get; set; }
        public DateTime? C_DATE_LAST { get; set; }
        public int? C_TIME_SYNCHRONOUS { get; set; }
        public string C_PROCESS_INVOICE_STATUS { get; set; }
        public DateTime? C_CREATE_DATE { get; set; }
    }
}
