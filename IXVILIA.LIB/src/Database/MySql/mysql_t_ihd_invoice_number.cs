/*
 * Row of table mysql_t_ihd_invoice_number (class name = table name, properties = columns); the models derive
 * from it and the context set mysql_ihoadonEntities.mysql_t_ihd_invoice_number reads and writes it.
 */
namespace IXVILIA.LIB.Database.MySql
{
    public class mysql_t_ihd_invoice_number
    {
        public string PK_ID { get; set; }
        public string FK_ACCOUNT { get; set; }
        public string FK_FORM_RELEASE { get; set; }
        public int? C_INVOICE_NUMBER { get; set; }
        public string C_STATUS_TAKING_NUMBER { get; set; }
    }
}
