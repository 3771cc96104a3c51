/*
 * Row of table mysql_t_ihd_logs (class name = table name, properties = columns); the models derive
 * from it and the context set mysql_ihoadonEntities.mysql_t_ihd_logs reads and writes it.
 */
using System;

namespace IXVILIA.LIB.Database.MySql
{
    public class mysql_t_ihd_logs
    {
        public string PK_LOG { get; set; }
        public string FK_ACCOUNT { get; set; }
        public string FK_USER { get; set; }
        public DateTime C_DATE { get; set; }
        public string C_ACTION { get; set; }
        public string C_DESCRIPTION { get; set; }
        public string C_MENU_CODE { get; set; }
        public string C_MENU_NAME { get; set; }
        public string C_IP { get; set; }
        public string C_COMPUTER_NAME { get; set; }
        public string C_SESSION_LOGIN { get; set; }
        public string C_SWITCH_STATUS { get; set; }
    }
}
