/*
 * The MySql context: one set per table, named as the table (class name = table name).
 */
using IXVILIA.LIB.Library;

namespace IXVILIA.LIB.Database.MySql
{
    public class mysql_ihoadonEntities : vDbContext
    {
        public mysql_ihoadonEntities(objConnectionType _oConnectionType) : base(_oConnectionType, "") { }
        public mysql_ihoadonEntities(objConnectionType _oConnectionType, string _dbType) : base(_oConnectionType, _dbType) { }

        public vDbSet<mysql_t_efylib_config> mysql_t_efylib_config => _set<mysql_t_efylib_config>();
        public vDbSet<mysql_t_efylib_list> mysql_t_efylib_list => _set<mysql_t_efylib_list>();
        public vDbSet<mysql_t_efylib_listtype> mysql_t_efylib_listtype => _set<mysql_t_efylib_listtype>();
        public vDbSet<mysql_t_efylib_notify> mysql_t_efylib_notify => _set<mysql_t_efylib_notify>();
        public vDbSet<mysql_t_efyvn_service> mysql_t_efyvn_service => _set<mysql_t_efyvn_service>();
        public vDbSet<mysql_t_ihd_active> mysql_t_ihd_active => _set<mysql_t_ihd_active>();
        public vDbSet<mysql_t_ihd_attach_file> mysql_t_ihd_attach_file => _set<mysql_t_ihd_attach_file>();
        public vDbSet<mysql_t_ihd_attach_file_buy> mysql_t_ihd_attach_file_buy => _set<mysql_t_ihd_attach_file_buy>();
        public vDbSet<mysql_t_ihd_buyer_account> mysql_t_ihd_buyer_account => _set<mysql_t_ihd_buyer_account>();
        public vDbSet<mysql_t_ihd_computer> mysql_t_ihd_computer => _set<mysql_t_ihd_computer>();
        public vDbSet<mysql_t_ihd_customer> mysql_t_ihd_customer => _set<mysql_t_ihd_customer>();
        public vDbSet<mysql_t_ihd_form_release> mysql_t_ihd_form_release => _set<mysql_t_ihd_form_release>();
        public vDbSet<mysql_t_ihd_form_type> mysql_t_ihd_form_type => _set<mysql_t_ihd_form_type>();
        public vDbSet<mysql_t_ihd_form_type_email> mysql_t_ihd_form_type_email => _set<mysql_t_ihd_form_type_email>();
        public vDbSet<mysql_t_ihd_get_no_invoice> mysql_t_ihd_get_no_invoice => _set<mysql_t_ihd_get_no_invoice>();
        public vDbSet<mysql_t_ihd_goods> mysql_t_ihd_goods => _set<mysql_t_ihd_goods>();
        public vDbSet<mysql_t_ihd_goods_relate_invoice> mysql_t_ihd_goods_relate_invoice => _set<mysql_t_ihd_goods_relate_invoice>();
        public vDbSet<mysql_t_ihd_goods_relate_invoice_buy> mysql_t_ihd_goods_relate_invoice_buy => _set<mysql_t_ihd_goods_relate_invoice_buy>();
        public vDbSet<mysql_t_ihd_gridview> mysql_t_ihd_gridview => _set<mysql_t_ihd_gridview>();
        public vDbSet<mysql_t_ihd_gridview_column> mysql_t_ihd_gridview_column => _set<mysql_t_ihd_gridview_column>();
        public vDbSet<mysql_t_ihd_group_goods> mysql_t_ihd_group_goods => _set<mysql_t_ihd_group_goods>();
        public vDbSet<mysql_t_ihd_invoice> mysql_t_ihd_invoice => _set<mysql_t_ihd_invoice>();
        public vDbSet<mysql_t_ihd_invoice_buy> mysql_t_ihd_invoice_buy => _set<mysql_t_ihd_invoice_buy>();
        public vDbSet<mysql_t_ihd_invoice_file> mysql_t_ihd_invoice_file => _set<mysql_t_ihd_invoice_file>();
        public vDbSet<mysql_t_ihd_invoice_number> mysql_t_ihd_invoice_number => _set<mysql_t_ihd_invoice_number>();
        public vDbSet<mysql_t_ihd_logs> mysql_t_ihd_logs => _set<mysql_t_ihd_logs>();
        public vDbSet<mysql_t_ihd_service_contract> mysql_t_ihd_service_contract => _set<mysql_t_ihd_service_contract>();
        public vDbSet<mysql_t_ihd_syn_invoice> mysql_t_ihd_syn_invoice => _set<mysql_t_ihd_syn_invoice>();
        public vDbSet<mysql_t_ihd_synchronous_invoice_logs> mysql_t_ihd_synchronous_invoice_logs => _set<mysql_t_ihd_synchronous_invoice_logs>();
        public vDbSet<mysql_t_ihd_tax_authorities> mysql_t_ihd_tax_authorities => _set<mysql_t_ihd_tax_authorities>();
        public vDbSet<mysql_t_ihd_unit> mysql_t_ihd_unit => _set<mysql_t_ihd_unit>();
        public vDbSet<mysql_t_ihd_user> mysql_t_ihd_user => _set<mysql_t_ihd_user>();
        public vDbSet<mysql_t_ihd_warehouse> mysql_t_ihd_warehouse => _set<mysql_t_ihd_warehouse>();
        public vDbSet<mysql_t_process> mysql_t_process => _set<mysql_t_process>();
        public vDbSet<mysql_t_process_suppress> mysql_t_process_suppress => _set<mysql_t_process_suppress>();
        public vDbSet<mysql_t_register_useca> mysql_t_register_useca => _set<mysql_t_register_useca>();
    }
}
