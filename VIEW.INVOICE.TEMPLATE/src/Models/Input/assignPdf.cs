/*
 * Holds four string inputs: content, a signature image, its position and page.
 */
using System.Web;

namespace VIEW.INVOICE.TEMPLATE.Models.Input
{
    public class assignPdf
    {
        public string Content { get; set; }
        public string ImageSign { get; set; }
        public string SignPosition { get; set; }
        public string PageSign { get; set; }
    }
}
