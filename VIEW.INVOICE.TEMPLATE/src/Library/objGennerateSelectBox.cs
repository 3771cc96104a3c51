/*
 * Holds one code, name and status row for CreateListObject.
 */
namespace VIEW.INVOICE.TEMPLATE.Library
{
    public class objGennerateSelectBox
    {
        public string C_CODE { get; set; }
        public string C_NAME { get; set; }
        public string C_STATUS { get; set; }
    }
}
