/*
 * SQL Server rows: the same columns as their MySQL twins (the models copy both ways), named as the
 * SQL Server tables mssql_t_*.
 */
namespace IXVILIA.LIB.Database.SqlServer
{
    public class mssql_t_efylib_config : MySql.mysql_t_efylib_config { }
    public class mssql_t_efylib_list : MySql.mysql_t_efylib_list { }
    public class mssql_t_efylib_listtype : MySql.mysql_t_efylib_listtype { }
    public class mssql_t_efylib_notify : MySql.mysql_t_efylib_notify { }
    public class mssql_t_efyvn_service : MySql.mysql_t_efyvn_service { }
    public class mssql_t_ihd_active : MySql.mysql_t_ihd_active { }
    public class mssql_t_ihd_attach_file : MySql.mysql_t_ihd_attach_file { }
    public class mssql_t_ihd_attach_file_buy : MySql.mysql_t_ihd_attach_file_buy { }
    public class mssql_t_ihd_buyer_account : MySql.mysql_t_ihd_buyer_account { }
    public class mssql_t_ihd_computer : MySql.mysql_t_ihd_computer { }
    public class mssql_t_ihd_customer : MySql.mysql_t_ihd_customer { }
    public class mssql_t_ihd_form_release : MySql.mysql_t_ihd_form_release { }
    public class mssql_t_ihd_form_type : MySql.mysql_t_ihd_form_type { }
    public class mssql_t_ihd_form_type_email : MySql.mysql_t_ihd_form_type_email { }
    public class mssql_t_ihd_get_no_invoice : MySql.mysql_t_ihd_get_no_invoice { }
    public class mssql_t_ihd_goods : MySql.mysql_t_ihd_goods { }
    public class mssql_t_ihd_goods_relate_invoice : MySql.mysql_t_ihd_goods_relate_invoice { }
    public class mssql_t_ihd_goods_relate_invoice_buy : MySql.mysql_t_ihd_goods_relate_invoice_buy { }
    public class mssql_t_ihd_gridview : MySql.mysql_t_ihd_gridview { }
    public class mssql_t_ihd_gridview_column : MySql.mysql_t_ihd_gridview_column { }
    public class mssql_t_ihd_group_goods : MySql.mysql_t_ihd_group_goods { }
    public class mssql_t_ihd_invoice : MySql.mysql_t_ihd_invoice { }
    public class mssql_t_ihd_invoice_buy : MySql.mysql_t_ihd_invoice_buy { }
    public class mssql_t_ihd_invoice_file : MySql.mysql_t_ihd_invoice_file { }
    public class mssql_t_ihd_invoice_number : MySql.mysql_t_ihd_invoice_number { }
    public class mssql_t_ihd_logs : MySql.mysql_t_ihd_logs { }
    public class mssql_t_ihd_service_contract : MySql.mysql_t_ihd_service_contract { }
    public class mssql_t_ihd_syn_invoice : MySql.mysql_t_ihd_syn_invoice { }
    public class mssql_t_ihd_synchronous_invoice_logs : MySql.mysql_t_ihd_synchronous_invoice_logs { }
    public class mssql_t_ihd_tax_authorities : MySql.mysql_t_ihd_tax_authorities { }
    public class mssql_t_ihd_unit : MySql.mysql_t_ihd_unit { }
    public class mssql_t_ihd_user : MySql.mysql_t_ihd_user { }
    public class mssql_t_ihd_warehouse : MySql.mysql_t_ihd_warehouse { }
    public class mssql_t_process : MySql.mysql_t_process { }
    public class mssql_t_process_suppress : MySql.mysql_t_process_suppress { }
    public class mssql_t_register_useca : MySql.mysql_t_register_useca { }
}
