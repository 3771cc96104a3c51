/*
 * Row of table mysql_t_efylib_notify (class name = table name, properties = columns); the models derive
 * from it and the context set mysql_ihoadonEntities.mysql_t_efylib_notify reads and writes it.
 */
using System;

namespace IXVILIA.LIB.Database.MySql
{
    public class mysql_t_efylib_notify
    {
        public string PK_NOTIFY { get; set; }
        public string C_TITLE { get; set; }
        public string C_CONTENT { get; set; }
        public DateTime? C_NOTIFY_DATE { get; set; }
        public string C_USER_LIST_READ { get; set; }
    }
}
