/*
 * Holds a response's status, code, message and data strings, with a nested info class for a tax
 * code, name and address.
 */
using System.Web;
using System.Xml.XPath;

namespace VIEW.INVOICE.TEMPLATE.Models.Output
{
    public class out_taxcodeModel
    {
        public string status { get; set; }
        public string code { get; set; }
        public string message { get; set; }
        public string data { get; set; }

        public class info
        {
            public string taxcode { get; set; }
            public string name { get; set; }
            public string address { get; set; }
            
        }
    }
}
