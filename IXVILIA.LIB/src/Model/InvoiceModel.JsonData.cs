/*
 * Serializes a clone of the invoice rather than the invoice itself, and fills in the goods lines
 * and clears the file content on that clone only; an exception anywhere from cloning to conversion
 * returns empty text.
 */
using IXVILIA.LIB.Category;
using IXVILIA.LIB.Database.MySql;
using IXVILIA.LIB.Database.SqlServer;
using IXVILIA.LIB.Library;
using Newtonsoft.Json;
using System;
using System.Collections.Generic;
using System.ComponentModel.DataAnnotations;
using System.ComponentModel.DataAnnotations.Schema;

namespace IXVILIA.LIB.Model
{
    public partial class InvoiceModel : mysql_t_ihd_invoice, ICloneable
    {
        public static String _getJsonData(InvoiceModel _inv, List<GoodsRelateInvoiceModel> _lstSP)
        {
            string result = "";
            try
            {
                // The as cast yields null if Clone returns something other than an InvoiceModel,
                // so the next line throws and the catch returns empty text.
                InvoiceModel clone = _inv.Clone() as InvoiceModel;

                clone._lstSanPham = _lstSP;
                clone.ContentFile = null;

                dynamic ab = JsonConvert.SerializeObject(clone);
                result = vString._getValueToString(ab);
            }
            catch
            {
                return "";
            }
            return result;
        }
    }
}
