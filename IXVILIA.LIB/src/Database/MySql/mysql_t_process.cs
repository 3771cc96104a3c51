/*
 * Records one processing step on an invoice by a user, with its description; C_DATE is not
 * nullable, so an unset date reads as DateTime.MinValue.
 */
using MySql.Data.MySqlClient;
using System;

namespace IXVILIA.LIB.Database.MySql
{
    public class mysql_t_process
    {
        public string PK_PROCESS { get; set; }
        public string FK_ACCOUNT { get; set; }
        public string FK_INVOICE { get; set; }
        public string FK_USER { get; set; }
        public DateTime C_DATE { get; set; }
        public string C_DESCRIPTION { get; set; }
        public string C_USER_NAME { get; set; }
        public string C_SWITCH_STATUS { get; set; }
    }
}
