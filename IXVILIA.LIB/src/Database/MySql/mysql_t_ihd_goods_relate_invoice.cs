/*
 * Row of table mysql_t_ihd_goods_relate_invoice (class name = table name, properties = columns); the models derive
 * from it and the context set mysql_ihoadonEntities.mysql_t_ihd_goods_relate_invoice reads and writes it.
 */
using System;

namespace IXVILIA.LIB.Database.MySql
{
    public class mysql_t_ihd_goods_relate_invoice
    {
        public string PK_GOODS_RELATE_INVOICE { get; set; }
        public string FK_ACCOUNT { get; set; }
        public string FK_INVOICE { get; set; }
        public string FK_GOODS { get; set; }
        public int? C_STT { get; set; }
        public int? C_ORDER { get; set; }
        public string C_GOODS_CODE { get; set; }
        public string C_GOODS_NAME { get; set; }
        public string C_GOODS_NAME_DIEUCHINH { get; set; }
        public string C_GROUP_GOODS { get; set; }
        public string C_CAL_UNIT { get; set; }
        public decimal? C_NUMBER { get; set; }
        public decimal? C_PRICE { get; set; }
        public decimal? C_PRICE_NTE { get; set; }
        public decimal? C_PRICE_AFTER_DISCOUNT { get; set; }
        public decimal? C_MONEY { get; set; }
        public decimal? C_VAT { get; set; }
        public decimal? C_TOTAL_VAT { get; set; }
        public decimal? C_DISCOUNT { get; set; }
        public decimal? C_TOTAL_DISCOUNT { get; set; }
        public decimal? C_TOTAL_PAYMENT { get; set; }
        public decimal? C_ENVIRONMENT_PROTECTION { get; set; }
        public decimal? C_EXCHANG_RATE_GOODS { get; set; }
        public decimal? C_FACTOR { get; set; }
        public decimal? C_NUMBER_REAL_IMPORT { get; set; }
        public decimal? C_NUMBER_REAL_EXPORT { get; set; }
        public string C_IS_COMMENT { get; set; }
        public bool? C_IS_COMMENT_IMPORT_EXCEL { get; set; }
        public string C_IS_DISCOUNT { get; set; }
        public string C_ITEMS_NUMBER { get; set; }
        public string C_LEVY_TYPE { get; set; }
        public string C_LOT { get; set; }
        public string C_MADE_IN_CODE { get; set; }
        public string C_MADE_IN_NAME { get; set; }
        public string C_METER_NAME { get; set; }
        public string C_MONTH { get; set; }
        public string C_NOTE { get; set; }
        public string C_PO_NO { get; set; }
        public string C_PREVIOUS_INDEX { get; set; }
        public string C_CURRENT_INDEX { get; set; }
        public string C_PROVISIONS_ON_ACCOUNTS { get; set; }
        public string C_STATUS { get; set; }
        public string C_EXPIRY_DATE { get; set; }
        public DateTime? C_TRANSACTION_DATE { get; set; }
    }
}
