/*
 * Row of table mysql_t_ihd_invoice_buy (class name = table name, properties = columns); the models derive
 * from it and the context set mysql_ihoadonEntities.mysql_t_ihd_invoice_buy reads and writes it.
 */
using System;

namespace IXVILIA.LIB.Database.MySql
{
    public class mysql_t_ihd_invoice_buy
    {
        public string PK_INVOICE { get; set; }
        public string FK_ACCOUNT { get; set; }
        public string FK_INVOICE { get; set; }
        public string FK_INVOICE_ID { get; set; }
        public string FK_USER { get; set; }
        public string C_FILE_NAME { get; set; }
        public string C_SELLER_LEGAL_NAME { get; set; }
        public string C_SELLER_TAXCODE { get; set; }
        public string C_SELLER_MOBILE { get; set; }
        public string C_SELLER_EMAIL { get; set; }
        public string C_SELLER_ADDRESS_LINE { get; set; }
        public string C_TEMPLATE_CODE { get; set; }
        public string C_INVOICE_SERIES { get; set; }
        public string C_INVOICE_CODE { get; set; }
        public string C_INVOICE_NAME { get; set; }
        public string C_INVOICE_TYPE { get; set; }
        public string C_ADD_INVOICE_FORM { get; set; }
        public int? C_INVOICE_NUMBER { get; set; }
        public DateTime? C_INVOICE_ISSUED_DATE { get; set; }
        public DateTime? C_SIGNED_DATE { get; set; }
        public DateTime? C_SUBMITTED_DATE { get; set; }
        public DateTime? C_CREATE_DATE { get; set; }
        public string C_CURRENCY_CODE { get; set; }
        public decimal? C_EXCHANG_RATE { get; set; }
        public string C_PAYMENT_METHOD_NAME { get; set; }
        public string C_ADJUSTMENT_TYPE { get; set; }
        public string C_BANK_NAME { get; set; }
        public string C_NOTES { get; set; }
        public string C_LINK_FILE { get; set; }
        public string C_VERIFY_INVOICE_CODE { get; set; }
        public decimal? C_TOTAL { get; set; }
        public decimal? C_TOTAL_DISCOUNT { get; set; }
        public decimal? C_TOTAL_VAT { get; set; }
        public decimal? C_TOTAL_VAT5 { get; set; }
        public decimal? C_TOTAL_VAT10 { get; set; }
        public decimal? C_TOTAL_VAT_OTHER { get; set; }
        public decimal? C_TOTAL_OTHER { get; set; }
        public decimal? C_TOTAL_PAYMENT { get; set; }
        public decimal? C_TOTAL_WITH_VAT { get; set; }
        public decimal? C_TOTAL_FOREIGN_CURRENCY { get; set; }
        public decimal? C_TOTAL_NUMBER { get; set; }
        public decimal? C_TOTAL_TICKET { get; set; }
        public decimal? C_TOTAL_VAT_TICKET { get; set; }
        public decimal? C_VAT_TICKET { get; set; }
        public decimal? C_MONEY_TICKET { get; set; }
        public decimal? C_MONEY_TICKET_RETURN { get; set; }
        public string C_TOTAL_PAYMENT_WORD { get; set; }
        public string C_AUTO_VALUE { get; set; }
        public string C_AUTO_VALUE_REVERSE { get; set; }
        public string C_ORDER_SERVER { get; set; }
        public string C_XML_DATA { get; set; }
        public string C_PROCESS_INVOICE_STATUS { get; set; }
        public string C_STATUS { get; set; }
        public string C_STRUCTURE_DECIMAL { get; set; }
        public string C_CERTIFICATE_INFO { get; set; }
        public string C_DATA_SEND_SERVER { get; set; }
    }
}
