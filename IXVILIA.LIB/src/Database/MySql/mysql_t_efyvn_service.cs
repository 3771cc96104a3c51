/*
 * Row of table mysql_t_efyvn_service (class name = table name, properties = columns); the models derive
 * from it and the context set mysql_ihoadonEntities.mysql_t_efyvn_service reads and writes it.
 */
using System;

namespace IXVILIA.LIB.Database.MySql
{
    public class mysql_t_efyvn_service
    {
        public string PK_IVAN_SERVICE { get; set; }
        public string FK_ACCOUNT { get; set; }
        public string FK_IVAN_SERVICE { get; set; }
        public string C_SERVICE_PACKAGE { get; set; }
        public string C_TRANSACTION_CODE { get; set; }
        public DateTime C_REGISTER_DATE { get; set; }
        public string C_ACTIVE_DATE { get; set; }
        public string C_EXPIRED_DATE { get; set; }
        public string C_SUBSCRIBER_EXPIRATION_DATE { get; set; }
        public string C_NUMBER_INVOICE { get; set; }
        public string C_NUMBER_INVOICE_USE { get; set; }
        public bool? C_UNLIMITED_TIME { get; set; }
        public decimal? C_MONEY { get; set; }
        public int? C_NUMBER_MONTH_REGULATION { get; set; }
        public int? C_NUMBER_MONTH_PROMOTION { get; set; }
        public int? C_ORDER { get; set; }
        public string C_STATUS { get; set; }
        public string C_STATUS_CONTRACT { get; set; }
        public string C_CONTENT_CONTRACT { get; set; }
        public string C_LINK_INVOICE { get; set; }
        public string C_SWITCH_STATUS { get; set; }
    }
}
