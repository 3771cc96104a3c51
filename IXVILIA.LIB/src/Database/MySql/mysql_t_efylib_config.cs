/*
 * Row of table mysql_t_efylib_config (class name = table name, properties = columns); the models derive
 * from it and the context set mysql_ihoadonEntities.mysql_t_efylib_config reads and writes it.
 */
namespace IXVILIA.LIB.Database.MySql
{
    public class mysql_t_efylib_config
    {
        public string PK_CONFIG { get; set; }
        public string FK_ACCOUNT { get; set; }
        public string C_NAME { get; set; }
        public string C_VALUE { get; set; }
        public string C_DEFAULT { get; set; }
        public string C_EXPAND { get; set; }
    }
}
