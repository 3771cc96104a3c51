/*
 * Wraps one nested data object of three string identifiers under the invoice property; nothing
 * here sets or checks those values.
 */
namespace IXVILIA.LIB.Model
{
    public class PrintConvertCrmModel
    {
        /// <summary>
        /// Starts null, because the empty constructor never creates a data instance.
        /// </summary>
        public data invoice { get; set; }
        public PrintConvertCrmModel()
        {

        }
        public class data
        {
            public string id_invoice { get; set; }
            public string id_form_release { get; set; }
            public string id_user_name { get; set; }
            public data()
            {
            }
        }
    }
}
