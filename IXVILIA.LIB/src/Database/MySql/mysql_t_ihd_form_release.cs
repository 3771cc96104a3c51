/*
 * Row of table mysql_t_ihd_form_release (class name = table name, properties = columns); the models derive
 * from it and the context set mysql_ihoadonEntities.mysql_t_ihd_form_release reads and writes it.
 */
using System;

namespace IXVILIA.LIB.Database.MySql
{
    public class mysql_t_ihd_form_release
    {
        public string PK_FORM_RELEASE { get; set; }
        public string FK_ACCOUNT { get; set; }
        public string FK_FORM_TYPE { get; set; }
        public string FK_FORM_RELEASE { get; set; }
        public int C_FROM_NUMBER { get; set; }
        public int? C_TO_NUMBER { get; set; }
        public int? C_NUMBER_INVOICE_USED { get; set; }
        public DateTime? C_START_DATE { get; set; }
        public DateTime? C_RELEASE_DATE { get; set; }
        public int? C_RELEASE_NUMBER { get; set; }
        public DateTime? C_SIGN_DATE { get; set; }
        public DateTime? C_CREATE_DATE { get; set; }
        public string C_CONTRACT_NUMBER { get; set; }
        public DateTime? C_CONTRACT_DATE { get; set; }
        public string C_BRANCH { get; set; }
        public string C_PROVINCE_CODE { get; set; }
        public string C_TAX_AUTHORITIES { get; set; }
        public string C_TAX_AUTHORITIES_CODE { get; set; }
        public string C_TAX_AUTHORITIES_STATUS { get; set; }
        public string C_MANAGING_UNIT_NAME { get; set; }
        public string C_MANAGING_UNIT_TAX { get; set; }
        public string C_MANAGING_UNIT_REPLICENTATIVE { get; set; }
        public DateTime? C_SUPPRESS_DATE { get; set; }
        public string C_SUPPRESS_METHOD { get; set; }
        public string C_SUPPRESS_REASON { get; set; }
        public int? C_SUPPRESS_NUMBER { get; set; }
        public int? C_SUPPRESS_FROM_NUMBER { get; set; }
        public int? C_SUPPRESS_TO_NUMBER { get; set; }
        public string C_STATUS_RECORDS_CONFIRM { get; set; }
        public string C_CONTENT_RECORDS_CONFIRM { get; set; }
        public int? C_IS_ERP { get; set; }
        public string C_IS_SYNCHRONOUS { get; set; }
        public string C_NOTES { get; set; }
        public int C_ORDER { get; set; }
        public string C_STATUS { get; set; }
        public string C_SWITCH_STATUS { get; set; }
    }
}
