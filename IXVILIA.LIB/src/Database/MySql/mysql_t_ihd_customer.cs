/*
 * Row of table mysql_t_ihd_customer (class name = table name, properties = columns); the models derive
 * from it and the context set mysql_ihoadonEntities.mysql_t_ihd_customer reads and writes it.
 */
namespace IXVILIA.LIB.Database.MySql
{
    public class mysql_t_ihd_customer
    {
        public string PK_CUSTOMER { get; set; }
        public string FK_ACCOUNT { get; set; }
        public string C_CODE { get; set; }
        public string C_CUSTOMER_CODE { get; set; }
        public string C_NAME { get; set; }
        public string C_TAX_CODE { get; set; }
        public string C_ADRESS { get; set; }
        public string C_TRANSITION_ADRESS { get; set; }
        public string C_GROUP_CODE { get; set; }
        public string C_REPLICENTATIVE { get; set; }
        public string C_POSITION { get; set; }
        public string C_ACCOUNT_BANK { get; set; }
        public string C_BANK_NAME { get; set; }
        public string C_CONTACT_NAME { get; set; }
        public string C_MOBILE { get; set; }
        public string C_EMAIL { get; set; }
        public int C_ORDER { get; set; }
        public string C_NOTE { get; set; }
        public string C_STATUS { get; set; }
        public string C_CUSTOMER_OBJECT { get; set; }
        public string C_FREE_REDUCED { get; set; }
    }
}
