/*
 * The SqlServer context: one set per table, named as the table (class name = table name).
 */
using IXVILIA.LIB.Library;

namespace IXVILIA.LIB.Database.SqlServer
{
    public class mssql_ihoadonEntities : vDbContext
    {
        public mssql_ihoadonEntities(objConnectionType _oConnectionType) : base(_oConnectionType, "") { }
        public mssql_ihoadonEntities(objConnectionType _oConnectionType, string _dbType) : base(_oConnectionType, _dbType) { }

        public vDbSet<mssql_t_efylib_config> mssql_t_efylib_config => _set<mssql_t_efylib_config>();
        public vDbSet<mssql_t_efylib_list> mssql_t_efylib_list => _set<mssql_t_efylib_list>();
        public vDbSet<mssql_t_efylib_listtype> mssql_t_efylib_listtype => _set<mssql_t_efylib_listtype>();
        public vDbSet<mssql_t_efylib_notify> mssql_t_efylib_notify => _set<mssql_t_efylib_notify>();
        public vDbSet<mssql_t_efyvn_service> mssql_t_efyvn_service => _set<mssql_t_efyvn_service>();
        public vDbSet<mssql_t_ihd_active> mssql_t_ihd_active => _set<mssql_t_ihd_active>();
        public vDbSet<mssql_t_ihd_attach_file> mssql_t_ihd_attach_file => _set<mssql_t_ihd_attach_file>();
        public vDbSet<mssql_t_ihd_attach_file_buy> mssql_t_ihd_attach_file_buy => _set<mssql_t_ihd_attach_file_buy>();
        public vDbSet<mssql_t_ihd_buyer_account> mssql_t_ihd_buyer_account => _set<mssql_t_ihd_buyer_account>();
        public vDbSet<mssql_t_ihd_computer> mssql_t_ihd_computer => _set<mssql_t_ihd_computer>();
        public vDbSet<mssql_t_ihd_customer> mssql_t_ihd_customer => _set<mssql_t_ihd_customer>();
        public vDbSet<mssql_t_ihd_form_release> mssql_t_ihd_form_release => _set<mssql_t_ihd_form_release>();
        public vDbSet<mssql_t_ihd_form_type> mssql_t_ihd_form_type => _set<mssql_t_ihd_form_type>();
        public vDbSet<mssql_t_ihd_form_type_email> mssql_t_ihd_form_type_email => _set<mssql_t_ihd_form_type_email>();
        public vDbSet<mssql_t_ihd_get_no_invoice> mssql_t_ihd_get_no_invoice => _set<mssql_t_ihd_get_no_invoice>();
        public vDbSet<mssql_t_ihd_goods> mssql_t_ihd_goods => _set<mssql_t_ihd_goods>();
        public vDbSet<mssql_t_ihd_goods_relate_invoice> mssql_t_ihd_goods_relate_invoice => _set<mssql_t_ihd_goods_relate_invoice>();
        public vDbSet<mssql_t_ihd_goods_relate_invoice_buy> mssql_t_ihd_goods_relate_invoice_buy => _set<mssql_t_ihd_goods_relate_invoice_buy>();
        public vDbSet<mssql_t_ihd_gridview> mssql_t_ihd_gridview => _set<mssql_t_ihd_gridview>();
        public vDbSet<mssql_t_ihd_gridview_column> mssql_t_ihd_gridview_column => _set<mssql_t_ihd_gridview_column>();
        public vDbSet<mssql_t_ihd_group_goods> mssql_t_ihd_group_goods => _set<mssql_t_ihd_group_goods>();
        public vDbSet<mssql_t_ihd_invoice> mssql_t_ihd_invoice => _set<mssql_t_ihd_invoice>();
        public vDbSet<mssql_t_ihd_invoice_buy> mssql_t_ihd_invoice_buy => _set<mssql_t_ihd_invoice_buy>();
        public vDbSet<mssql_t_ihd_invoice_file> mssql_t_ihd_invoice_file => _set<mssql_t_ihd_invoice_file>();
        public vDbSet<mssql_t_ihd_invoice_number> mssql_t_ihd_invoice_number => _set<mssql_t_ihd_invoice_number>();
        public vDbSet<mssql_t_ihd_logs> mssql_t_ihd_logs => _set<mssql_t_ihd_logs>();
        public vDbSet<mssql_t_ihd_service_contract> mssql_t_ihd_service_contract => _set<mssql_t_ihd_service_contract>();
        public vDbSet<mssql_t_ihd_syn_invoice> mssql_t_ihd_syn_invoice => _set<mssql_t_ihd_syn_invoice>();
        public vDbSet<mssql_t_ihd_synchronous_invoice_logs> mssql_t_ihd_synchronous_invoice_logs => _set<mssql_t_ihd_synchronous_invoice_logs>();
        public vDbSet<mssql_t_ihd_tax_authorities> mssql_t_ihd_tax_authorities => _set<mssql_t_ihd_tax_authorities>();
        public vDbSet<mssql_t_ihd_unit> mssql_t_ihd_unit => _set<mssql_t_ihd_unit>();
        public vDbSet<mssql_t_ihd_user> mssql_t_ihd_user => _set<mssql_t_ihd_user>();
        public vDbSet<mssql_t_ihd_warehouse> mssql_t_ihd_warehouse => _set<mssql_t_ihd_warehouse>();
        public vDbSet<mssql_t_process> mssql_t_process => _set<mssql_t_process>();
        public vDbSet<mssql_t_process_suppress> mssql_t_process_suppress => _set<mssql_t_process_suppress>();
        public vDbSet<mssql_t_register_useca> mssql_t_register_useca => _set<mssql_t_register_useca>();
    }
}
