/*
 * Describes a CRM customer-list reply: a status, code and message, plus a data object whose
 * customer list holds one item per customer with contact, tax, address and bank details.
 */
using System.Collections.Generic;

namespace IXVILIA.LIB.Model
{
    public class CustomerCrmModel
    {
        public string status { get; set; }
        public string code { get; set; }
        public string message { get; set; }
        public dataItem data { get; set; }
        public CustomerCrmModel()
        {
        }
        /// <summary>
        /// Holds the reply payload; the customer list stays null until assigned, since the
        /// constructor sets nothing.
        /// </summary>
        public class dataItem
        {
            public List<item> customer { get; set; }
            public dataItem()
            {
            }
        }
        /// <summary>
        /// Every field is a string, including identifiers and numbers such as tax_number and
        /// bank_account, so no numeric parsing or checking happens in this type.
        /// </summary>
        public class item
        {
            public string id { get; set; }
            public string unit_code { get; set; }
            public string unit_name { get; set; }
            public string contact { get; set; }
            public string email { get; set; }
            public string mobile { get; set; }
            public string address { get; set; }
            public string adress_transition { get; set; }
            public string tax_number { get; set; }
            public string customer_code { get; set; }
            public string owner_code { get; set; }
            public string username { get; set; }
            public string phone_number { get; set; }
            public string representative { get; set; }
            public string representative_position { get; set; }
            public string bank_name { get; set; }
            public string bank_account { get; set; }
        }
    }
}
