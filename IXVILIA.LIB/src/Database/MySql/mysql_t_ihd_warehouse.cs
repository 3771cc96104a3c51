/*
 * Keeps one warehouse row for an account: code, name, place, note, order and status; C_ORDER is a
 * plain int, so an unset order is 0.
 */
using MySql.Data.MySqlClient;

namespace IXVILIA.LIB.Database.MySql
{
    public class mysql_t_ihd_warehouse
    {
        public string PK_WAREHOUSE { get; set; }
        public string FK_ACCOUNT { get; set; }
        public string C_WAREHOUSE_CODE { get; set; }
        public string C_WAREHOUSE_NAME { get; set; }
        public string C_PLACE { get; set; }
        public string C_NOTE { get; set; }
        public int C_ORDER { get; set; }
        public string C_STATUS { get; set; }
        public string C_SWITCH_STATUS { get; set; }
    }
}
