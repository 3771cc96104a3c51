/*
 * A single pass over the API's form-type list copies each entry into a new record. A counter
 * captured by the lambda numbers the records, so the result keeps the API's order with C_ORDER
 * values 1, 2, 3 and so on.
 */
using System;
using System.Collections.Generic;
using Newtonsoft.Json.Linq;
using Newtonsoft.Json;
using IXVILIA.LIB.API.Input;
using IXVILIA.LIB.Database.MySql;
using IXVILIA.LIB.Library;
using IXVILIA.LIB.Logic.API;
using IXVILIA.LIB.Model;
using VIEW.INVOICE.TEMPLATE.Library;
using VIEW.INVOICE.TEMPLATE.Library.TEMPLATE;
using DevExpress.XtraPrinting;
using DevExpress.XtraReports.UI;
using IXVILIA.LIB.API.BoardReadTempTMDT;
using IXVILIA.LIB.API.BoardReadTemp;

namespace VIEW.INVOICE.TEMPLATE
{
    public partial class ViewTemplate
    {
        private List<FormTypeModel> _getFormTypeJsonFromENV()
        {
            var _lstFormTypeData = new List<FormTypeModel>();
            var formtypes = this._formTypeLogicAPI._getListFormTypeById();
            // Incremented before it is assigned, so the first record gets order 1, not 0.
            int _index = 0;

            formtypes.ForEach(p =>
            {
                    FormTypeModel formTypes = new FormTypeModel();
                    formTypes.PK_FORM_TYPE = p.id.ToLower();
                    formTypes.FK_ID_SYN = p.id.ToLower();
                    formTypes.C_STATUS = "HOAT_DONG";
                    // Only an invoice form that reads as "1" becomes "E". Any other value,
                    // including null, is copied unchanged.
                    formTypes.C_INVOICE_FORM = xString._getValueToString(p.invoice_form) == "1" 
                        ? "E" : p.invoice_form;
                    formTypes.C_INVOICE_TYPE = p.invoice_type;
                    formTypes.C_NUMBER_FORM = p.number_form;
                    // The page number is the seventh character (index 6), read only when the form
                    // number is longer than 7 characters. For example, "ABCDEF2/001" gives 2. A
                    // form number of 7 characters or fewer gives 0.
                    formTypes.C_PAGE_NUMBER = xString._getValueToString(p.number_form).Length > 7
                        ? NumberUtils._attemptConvertInt(xString._getValueToString(p.number_form).Substring(6, 1))
                        : 0;
                    formTypes.C_SYMBOL = p.symbol;
                    formTypes.C_FORM_FILE_NAME = p.form_file_name;
                    formTypes.C_FORM_FILE = p.form_file;
                    formTypes.C_UNIT_INFO = p.unit_info;
                    
                    // Dates are parsed only when non-empty, so a missing date leaves the record's
                    // default in place.
                    if (xString._getValueToString(p.create_date) != "")
                        formTypes.C_CREATE_DATE = vDateTime._convertToDataTime(p.create_date);
                    
                    if (xString._getValueToString(p.update_date) != "") 
                        formTypes.C_UPDATE_DATE = vDateTime._convertToDataTime(p.update_date);

                    formTypes.C_IS_DISCOUNT = p.is_discount;
                    formTypes.C_DISPLAY_NO_VAT = p.display_no_vat;
                    formTypes.C_PAGE_SIZE = p.page_size;
                    formTypes.C_SIGN_POSITION = p.sign_position;
                    // true.ToString() stores the text "True", not a bool.
                    formTypes.C_IS_SYNCHRONOUS = true.ToString();
                    formTypes.C_IS_MULTI_VAT = xString._getValueToString(p.is_multi_vat);
                    formTypes.C_IS_MULTI_PAGES = xString._getValueToString(p.is_multi_pages);
                    // The is_view_pages_xy flag is stored in the count-goods field as 1 or 0.
                    formTypes.C_COUNT_GOODS = NumberUtils._attemptConvertBool(p.is_view_pages_xy) ? 1 : 0;
                    formTypes.C_CONTENT_CHANGE = xString._getValueToString(p.content);
                    formTypes.C_USERNAME = xString._getValueToString(p.user_name);
                    formTypes.C_IS_USE_FORM_CONVERT = xString._getValueToString(p.is_use_form_convert);
                    formTypes.C_BUYER_SIGN_POSITION = xString._getValueToString(p.buyer_sign_position);
                    
                    // The counter is shared across iterations, so the order follows the position
                    // in the fetched list.
                    _index++;

                    formTypes.C_ORDER = _index;

                    _lstFormTypeData.Add(formTypes);
            });

            return _lstFormTypeData;
        }
    }
}
