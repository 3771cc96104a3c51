/*
 * Row of table mysql_t_ihd_form_type (class name = table name, properties = columns); the models derive
 * from it and the context set mysql_ihoadonEntities.mysql_t_ihd_form_type reads and writes it.
 */
using System;

namespace IXVILIA.LIB.Database.MySql
{
    public class mysql_t_ihd_form_type
    {
        public string PK_FORM_TYPE { get; set; }
        public string FK_ACCOUNT { get; set; }
        public string FK_ID_SYN { get; set; }
        public string C_INVOICE_TYPE { get; set; }
        public string C_INVOICE_FORM { get; set; }
        public string C_NUMBER_FORM { get; set; }
        public string C_SYMBOL { get; set; }
        public string C_TYPE_FORM { get; set; }
        public string C_FORM_FILE { get; set; }
        public string C_FORM_FILE_NAME { get; set; }
        public string C_FORM_FILE_OLD { get; set; }
        public string C_PAGE_1 { get; set; }
        public string C_PAGE_2 { get; set; }
        public string C_PAGE_3 { get; set; }
        public string C_PAGE_4 { get; set; }
        public string C_PAGE_5 { get; set; }
        public string C_PAGE_6 { get; set; }
        public string C_PAGE_7 { get; set; }
        public string C_PAGE_8 { get; set; }
        public string C_PAGE_9 { get; set; }
        public string C_COLOR_PAGE_1 { get; set; }
        public string C_COLOR_PAGE_2 { get; set; }
        public string C_COLOR_PAGE_3 { get; set; }
        public string C_COLOR_PAGE_4 { get; set; }
        public string C_COLOR_PAGE_5 { get; set; }
        public string C_COLOR_PAGE_6 { get; set; }
        public string C_COLOR_PAGE_7 { get; set; }
        public string C_COLOR_PAGE_8 { get; set; }
        public string C_COLOR_PAGE_9 { get; set; }
        public int? C_PAGE_NUMBER { get; set; }
        public string C_PAGE_SIZE { get; set; }
        public int? C_COUNT_GOODS { get; set; }
        public string C_IS_MULTI_PAGES { get; set; }
        public string C_IS_MULTI_VAT { get; set; }
        public string C_IS_DISCOUNT { get; set; }
        public string C_IS_SYNCHRONOUS { get; set; }
        public string C_IS_USE_FORM_CONVERT { get; set; }
        public string C_DISPLAY_NO_VAT { get; set; }
        public int? C_GIAM_THUE_ND92 { get; set; }
        public string C_SIGN_POSITION { get; set; }
        public string C_BUYER_SIGN_POSITION { get; set; }
        public string C_UNIT_INFO { get; set; }
        public int C_ORDER { get; set; }
        public string C_STATUS { get; set; }
        public string C_SWITCH_STATUS { get; set; }
        public DateTime C_CREATE_DATE { get; set; }
    }
}
