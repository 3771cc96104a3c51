/*
 * Row of table mysql_t_ihd_invoice_file (class name = table name, properties = columns); the models derive
 * from it and the context set mysql_ihoadonEntities.mysql_t_ihd_invoice_file reads and writes it.
 */
namespace IXVILIA.LIB.Database.MySql
{
    public class mysql_t_ihd_invoice_file
    {
        public string PK_INVOICE_FILE { get; set; }
        public string FK_INVOICE { get; set; }
        public string C_TYPE { get; set; }
        public string C_FILE_CONTENT { get; set; }
    }
}
