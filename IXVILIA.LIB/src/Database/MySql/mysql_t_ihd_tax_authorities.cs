/*
 * Stores one tax-authority entry for an account with province, code, name, managing code, sort
 * order and status; C_ORDER is nullable, so an unsorted row keeps null.
 */
using MySql.Data.MySqlClient;

namespace IXVILIA.LIB.Database.MySql
{
    public class mysql_t_ihd_tax_authorities
    {
        public string PK_TAX_AUTHORITIES { get; set; }
        public string FK_ACCOUNT { get; set; }
        public string C_PROVINCE_CODE { get; set; }
        public string C_CODE { get; set; }
        public string C_NAME { get; set; }
        public string C_MANAGING_CODE { get; set; }
        public int? C_ORDER { get; set; }
        public string C_NOTE { get; set; }
        public string C_STATUS { get; set; }
    }
}
