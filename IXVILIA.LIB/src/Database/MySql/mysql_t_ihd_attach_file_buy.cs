/*
 * Row of table mysql_t_ihd_attach_file_buy (class name = table name, properties = columns); the models derive
 * from it and the context set mysql_ihoadonEntities.mysql_t_ihd_attach_file_buy reads and writes it.
 */
namespace IXVILIA.LIB.Database.MySql
{
    public class mysql_t_ihd_attach_file_buy
    {
        public string PK_ATTACH_FILE { get; set; }
        public string FK_ACCOUNT { get; set; }
        public string FK_INVOICE { get; set; }
        public string C_PATH { get; set; }
        public string C_FILE_CONTENT { get; set; }
        public int? C_ORDER { get; set; }
        public string C_VALUE { get; set; }
    }
}
