/*
 * Row of table mysql_t_ihd_active (class name = table name, properties = columns); the models derive
 * from it and the context set mysql_ihoadonEntities.mysql_t_ihd_active reads and writes it.
 */
namespace IXVILIA.LIB.Database.MySql
{
    public class mysql_t_ihd_active
    {
        public string PK_ACTIVE { get; set; }
        public string FK_ACCOUNT { get; set; }
        public string C_TRANSACTION_CODE { get; set; }
        public string C_ACTIVE_DATE { get; set; }
        public string C_TO_DATE { get; set; }
    }
}
