/*
 * Row of table mysql_t_ihd_get_no_invoice (class name = table name, properties = columns); the models derive
 * from it and the context set mysql_ihoadonEntities.mysql_t_ihd_get_no_invoice reads and writes it.
 */
using System;

namespace IXVILIA.LIB.Database.MySql
{
    public class mysql_t_ihd_get_no_invoice
    {
        public string PK_NO { get; set; }
        public int C_NO { get; set; }
        public DateTime? C_CREATE_DATE { get; set; }
        public DateTime? C_DATE_UPDATE { get; set; }
    }
}
