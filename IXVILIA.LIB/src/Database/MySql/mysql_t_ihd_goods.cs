/*
 * Row of table mysql_t_ihd_goods (class name = table name, properties = columns); the models derive
 * from it and the context set mysql_ihoadonEntities.mysql_t_ihd_goods reads and writes it.
 */
namespace IXVILIA.LIB.Database.MySql
{
    public class mysql_t_ihd_goods
    {
        public string PK_GOODS { get; set; }
        public string FK_ACCOUNT { get; set; }
        public string C_GOODS_CODE { get; set; }
        public string C_GOODS_NAME { get; set; }
        public string C_CAL_UNIT { get; set; }
        public decimal? C_PRICE { get; set; }
        public decimal? C_VAT { get; set; }
        public decimal? C_DISCOUNT { get; set; }
        public string C_GROUP_GOODS { get; set; }
        public string C_STORE_CODE { get; set; }
        public bool? C_IS_VIEW { get; set; }
        public string C_NOTE { get; set; }
        public int? C_ORDER { get; set; }
        public string C_STATUS { get; set; }
    }
}
