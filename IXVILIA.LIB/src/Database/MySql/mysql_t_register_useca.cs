/*
 * Stores one certificate registration for an account: transaction code, tax code, serial, issuer,
 * friendly name and status. The validity dates and creation date are non-nullable, so unset values
 * read as DateTime.MinValue.
 */
using MySql.Data.MySqlClient;
using System;

namespace IXVILIA.LIB.Database.MySql
{
    public class mysql_t_register_useca
    {
        public string PK_REGISTER_USECA { get; set; }
        public string FK_ACCOUNT { get; set; }
        public string C_TRANSACTION_CODE { get; set; }
        public string C_TAX_CODE { get; set; }
        public string C_SERIAL_NUMBER { get; set; }
        public string C_ISSUER_NAME { get; set; }
        public DateTime C_CERT_VALIDFROM { get; set; }
        public DateTime C_CERT_VALIDTO { get; set; }
        public string C_FRIENDLY_NAME { get; set; }
        public DateTime C_CREATE_DATE { get; set; }
        public string C_STATUS { get; set; }
    }
}
