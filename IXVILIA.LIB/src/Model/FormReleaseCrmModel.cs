/*
 * Describes a CRM reply listing invoice form releases, with the status, code and message envelope
 * and the entries under data.form_release.
 */
using System.Collections.Generic;

namespace IXVILIA.LIB.Model
{
    public class FormReleaseCrmModel
    {
        public string status { get; set; }
        public string code { get; set; }
        public string message { get; set; }
        public dataItem data { get; set; }
        public FormReleaseCrmModel()
        {
        }
        public class dataItem
        {
            public List<item> form_release { get; set; }
            public dataItem()
            {
            }
        }
        /// <summary>
        /// release_number, from_number and to_number are ints, while release_date and start_date
        /// stay strings, so any date parsing is left to the code that reads them.
        /// </summary>
        public class item
        {
            public string id { get; set; }
            public string form_type_id { get; set; }
            public string number_form { get; set; }
            public string symbol { get; set; }
            public int release_number { get; set; }
            public int from_number { get; set; }
            public int to_number { get; set; }
            public string release_date { get; set; }
            public string start_date { get; set; }
            public string branch { get; set; }
        }
    }
}
