/*
 * Carries one invoice-sync log entry: the account and sync record it belongs to, when it was made,
 * its content, status, number and message, with no behaviour attached.
 */
using MySql.Data.MySqlClient;
using System;

namespace IXVILIA.LIB.Database.MySql
{
    public class mysql_t_ihd_synchronous_invoice_logs
    {
        public string PK_SYNCHRONOUS_LOGS { get; set; }
        public string FK_ACCOUNT { get; set; }
        public string FK_SYNCHRONOUS_INVOICE { get; set; }
        public DateTime C_CREATE_DATE { get; set; }
        public int? C_TIME_SYNCHRONOUS { get; set; }
        public string C_CONTENT { get; set; }
        public string C_STATUS { get; set; }
        public int? C_NUMBER { get; set; }
        public string C_MESSAGE { get; set; }
        public string C_USER_NAME { get; set; }
    }
}
