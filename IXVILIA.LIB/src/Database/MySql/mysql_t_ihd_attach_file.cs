/*
 * Row of table mysql_t_ihd_attach_file (class name = table name, properties = columns); the models derive
 * from it and the context set mysql_ihoadonEntities.mysql_t_ihd_attach_file reads and writes it.
 */
namespace IXVILIA.LIB.Database.MySql
{
    public class mysql_t_ihd_attach_file
    {
        public string PK_ATTACH_FILE { get; set; }
        public string FK_ACCOUNT { get; set; }
        public string FK_INVOICE { get; set; }
        public string C_PATH { get; set; }
        public string C_FILE_CONTENT { get; set; }
        public int? C_ORDER { get; set; }
        public string C_VALUE { get; set; }
        public string C_SWITCH_STATUS { get; set; }
    }
}
