/*
 * Describes a CRM reply listing invoice form types, using the status, code and message envelope;
 * data.item holds one entry per type with its id, invoice_type, number_form and symbol, all
 * strings, the last two also appearing on form-release items.
 */
using System.Collections.Generic;

namespace IXVILIA.LIB.Model
{
    public class FormTypeCrmModel
    {
        public string status { get; set; }
        public string code { get; set; }
        public string message { get; set; }
        public dataItem data { get; set; }
        public FormTypeCrmModel()
        {
        }
        public class dataItem
        {
            public List<item> item { get; set; }
            public dataItem()
            {
            }
        }
        public class item
        {
            public string id { get; set; }
            public string invoice_type { get; set; }
            public string number_form { get; set; }
            public string symbol { get; set; }
        }
    }
}
