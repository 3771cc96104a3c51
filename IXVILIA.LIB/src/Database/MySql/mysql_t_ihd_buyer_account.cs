/*
 * Row of table mysql_t_ihd_buyer_account (class name = table name, properties = columns); the models derive
 * from it and the context set mysql_ihoadonEntities.mysql_t_ihd_buyer_account reads and writes it.
 */
using System;

namespace IXVILIA.LIB.Database.MySql
{
    public class mysql_t_ihd_buyer_account
    {
        public string PK_BUYER { get; set; }
        public string FK_ACCOUNT { get; set; }
        public string FK_USER { get; set; }
        public string C_CODE { get; set; }
        public string C_USERNAME { get; set; }
        public string C_PASSWORD { get; set; }
        public string C_DEFAULT_PASSWORD { get; set; }
        public string C_TAX_CODE { get; set; }
        public string C_NAME { get; set; }
        public string C_ADRESS { get; set; }
        public string C_MOBILE { get; set; }
        public string C_EMAIL { get; set; }
        public string C_CUSTOMER_OBJECT { get; set; }
        public int? C_ORDER { get; set; }
        public string C_NOTE { get; set; }
        public string C_STATUS { get; set; }
        public DateTime? C_CREATE_DATE { get; set; }
        public DateTime? C_UPDATE_DATE { get; set; }
        public string C_FREE_REDUCED { get; set; }
    }
}
