/*
 * Row of table mysql_t_efylib_list (class name = table name, properties = columns); the models derive
 * from it and the context set mysql_ihoadonEntities.mysql_t_efylib_list reads and writes it.
 */
namespace IXVILIA.LIB.Database.MySql
{
    public class mysql_t_efylib_list
    {
        public string PK_LISTTYPE { get; set; }
        public string FK_ACCOUNT { get; set; }
        public string FK_LISTTYPE { get; set; }
        public string C_CODE { get; set; }
        public string C_NAME { get; set; }
        public string C_MANAGING_CODE { get; set; }
        public int? C_ORDER { get; set; }
        public string C_NOTE { get; set; }
        public string C_STATUS { get; set; }
        public string C_SWITCH_STATUS { get; set; }
    }
}
