/*
 * Holds one row of a possible duplicate invoice for display, with customer, goods, levy type,
 * period and invoice number. Only Invoice_number_display has logic; every other member is a plain
 * auto-property.
 */
using System;
using IXVILIA.LIB.Library;

namespace IXVILIA.LIB.Model
{
    public class InvoiceDuplicate
    {
        #region Properties
        public string C_ORDER { get; set; }
        public string PK_INVOICE { get; set; }
        public string C_CUSTOMER_CODE { get; set; }
        public string C_CUSTOMER_NAME { get; set; }
        public string C_CUSTOMER_TYPE { get; set; }

        public DateTime? C_INVOICE_DATE { get; set; }

        public int C_INVOICE_NUMBER { get; set; }
        public string FK_GOODS { get; set; }
        public string C_YEAR { get; set; }
        public string C_GOODS_CODE { get; set; }
        public string C_GOODS_NAME { get; set; }
        public string C_LEVY_TYPE { get; set; }
        public string C_MONTH { get; set; }
        public string C_MONTH_RELEASE { get; set; }
        /// <summary>
        /// Formats the number through FormReleaseModel._formatNumberInvoice only when
        /// NumberUtils._attemptConvertInt gives a value above zero, so an invoice number of 0 or
        /// below shows as an empty string.
        /// </summary>
        public string Invoice_number_display
        {
            get
            {
                if (NumberUtils._attemptConvertInt(C_INVOICE_NUMBER) > 0)
                {
                    return FormReleaseModel._formatNumberInvoice(Convert.ToString(C_INVOICE_NUMBER));
                }
                else return "";
            }
        }
        #endregion
    }
}
