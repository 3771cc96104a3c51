/*
 * Describes a CRM reply listing goods, using the status, code and message envelope with the
 * entries under data.item.
 */
using System.Collections.Generic;

namespace IXVILIA.LIB.Model
{
    public class GoodsCrmModel
    {
        public string status { get; set; }
        public string code { get; set; }
        public string message { get; set; }
        public dataItem data { get; set; }
        public GoodsCrmModel()
        {
        }
        public class dataItem
        {
            public List<item> item { get; set; }
            public dataItem()
            {
            }
        }
        /// <summary>
        /// money and vat_percentage are nullable, so a goods item may carry no price or no VAT
        /// rate; the remaining fields are plain strings.
        /// </summary>
        public class item
        {
            public string id { get; set; }
            public string code { get; set; }
            public string name { get; set; }
            public decimal? money { get; set; }
            public string unit_code { get; set; }
            public string unit_name { get; set; }
            public int? vat_percentage { get; set; }
            public string service_type { get; set; }
        }
    }
}
