/*
 * Holds one service contract row as plain settable properties with no logic of its own. String
 * keys tie it to group, customer, branch and user rows. Its nullable date, money and VAT members
 * let an empty column stay null instead of taking a default.
 */
using MySql.Data.MySqlClient;
using System;

namespace IXVILIA.LIB.Database.MySql
{
    public class mysql_t_ihd_service_contract
    {
        public string PK_SERVICE_CONTRACT { get; set; }
        public string C_NO_CONTRACT { get; set; }
        public string C_NAME { get; set; }
        public string FK_GROUP_SERVICE_CONTRACT { get; set; }
        public string FK_CUSTOMER { get; set; }
        public string FK_BRANCH { get; set; }
        public string FK_USER { get; set; }
        public DateTime? C_CREATE_CONTRACT { get; set; }
        public string C_TAX_CODE { get; set; }
        public string C_CUSTOMER_CODE { get; set; }
        public string C_CUSTOMER_NAME { get; set; }
        public string C_CONTACT_ADRESS { get; set; }
        public decimal? C_MONEY { get; set; }
        public int? C_VAT { get; set; }
        public decimal? C_TOTAL_VAT { get; set; }
        public decimal? C_TOTAL_PAYMENT { get; set; }
        public string C_NOTE { get; set; }
    }
}
