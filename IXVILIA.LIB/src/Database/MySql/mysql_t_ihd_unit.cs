/*
 * Describes one registered unit for an account as a single flat record: identity and address
 * codes, contacts, the service package and payment terms, the signing certificate, report and mail
 * settings, and contract details. It only holds values; nothing here validates or links the code
 * fields. Every date and number is nullable, so absent columns stay null.
 */
using MySql.Data.MySqlClient;
using System;

namespace IXVILIA.LIB.Database.MySql
{
    public class mysql_t_ihd_unit
    {
        public string PK_UNIT { get; set; }
        public string FK_ACCOUNT { get; set; }
        public string C_USER_NAME { get; set; }
        public string C_TAX_CODE { get; set; }
        public string C_NAME { get; set; }
        public string C_GROUP_UNIT_CODE { get; set; }
        public string C_METHOD_CODE { get; set; }
        public string C_PROVINCE_CODE { get; set; }
        public string C_PROVINCE_CQHC_CODE { get; set; }
        public string C_DISTRICTS_CODE { get; set; }
        public string C_WARDS_CODE { get; set; }
        public string C_ADRESS_CQHC { get; set; }
        public string C_ADRESS { get; set; }
        public string C_TRANSITION_ADRESS { get; set; }
        public string C_PHONE { get; set; }
        public string C_EMAIL { get; set; }
        public string C_FAX { get; set; }
        public string C_WEBSITE { get; set; }
        public string C_REPLICENTATIVE { get; set; }
        public string C_POSITION { get; set; }
        public string C_SUBMITTED_PERSON_NAME { get; set; }
        public string C_CONTACT_NAME { get; set; }
        public string C_MOBILE { get; set; }
        public string C_TAX_AUTHORITIES_CODE { get; set; }
        public string C_COMPANY_TYPE { get; set; }
        public DateTime? C_REGISTER_SERVICE_DATE { get; set; }
        public string C_YEAR_PACKAGE_CODE { get; set; }
        public string C_SERVICE_PACKAGE_CODE { get; set; }
        public string C_TYPE_PAY { get; set; }
        /// <summary>
        /// C_MONEY is a nullable int here, while the service contract record keeps money as
        /// decimal, so amounts copied between the two need conversion.
        /// </summary>
        public int? C_MONEY { get; set; }
        /// <summary>
        /// The month counts are ints here but arrive as strings in ApiPackage.packages, so filling
        /// them from a package reply needs parsing.
        /// </summary>
        public int? C_NUMBER_MONTH_REGULATION { get; set; }
        public int? C_NUMBER_MONTH_PROMOTION { get; set; }
        public string C_ACCOUNT_BANK { get; set; }
        public string C_BANK_NAME { get; set; }
        public string C_SERIAL_NUMBER { get; set; }
        public string C_ISSUER_NAME { get; set; }
        /// <summary>
        /// These certificate validity bounds are nullable, unlike C_CERT_VALIDFROM and
        /// C_CERT_VALIDTO in mysql_t_register_useca.
        /// </summary>
        public DateTime? C_CERT_VALID_FROM { get; set; }
        public DateTime? C_CERT_VALID_TO { get; set; }
        public string C_FRIENDLY_NAME { get; set; }
        public string C_CERT_CONTENT { get; set; }
        public string C_STATUS { get; set; }
        public string C_REPORT_PERIOD { get; set; }
        public string C_MAIL_CC { get; set; }
        /// <summary>
        /// C_USE_MAIL_CC is text, not a bool, so callers compare its value as a string.
        /// </summary>
        public string C_USE_MAIL_CC { get; set; }
        public string C_REGISTER_TYPE { get; set; }
        public string C_REGISTER_BY { get; set; }
        public string C_CONTRACT_NUMBER { get; set; }
        public DateTime? C_CONTRACT_DATE { get; set; }
        public string C_SWITCH_STATUS { get; set; }
        public string C_REPORT_FILE_ID { get; set; }
    }
}
