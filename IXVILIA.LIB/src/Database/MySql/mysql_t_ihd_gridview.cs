/*
 * Row of table mysql_t_ihd_gridview (class name = table name, properties = columns); the models derive
 * from it and the context set mysql_ihoadonEntities.mysql_t_ihd_gridview reads and writes it.
 */
using System;

namespace IXVILIA.LIB.Database.MySql
{
    public class mysql_t_ihd_gridview
    {
        public string PK_ID { get; set; }
        public string C_CODE { get; set; }
        public string C_NAME { get; set; }
        public string C_NOTE { get; set; }
        public int? C_ORDER { get; set; }
        public string C_PROPERTIES { get; set; }
        public string C_STATUS { get; set; }
        public DateTime? C_CREATE_DATE { get; set; }
        public DateTime? C_UPDATE_DATE { get; set; }
    }
}
