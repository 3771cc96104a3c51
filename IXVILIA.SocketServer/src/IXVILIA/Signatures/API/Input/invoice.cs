/*
 * Plain data classes describe an invoice, its buyer, its order lines and a tax-withholding
 * certificate. Nearly every value is held as text, so nothing here parses, checks or computes a
 * field. The invoice and license classes each add getPropertyValue, which uses reflection to read
 * one of their own public properties by its exact name and returns it as text. That method falls
 * back to an empty string when the name matches nothing or the read fails. Custom extra fields
 * travel as lists of code/name/value/data_type records: invoice_options on invoice and license,
 * and product_options on each order line. No state is shared between the classes and no call order
 * is required.
 */
using System;
using System.Collections.Generic;
using IXVILIA.SocketServer.Library;

namespace IXVILIA.Signatures.API.Input
{
    /// <summary>
    /// Holds one invoice's header data. Each public property name doubles as the key
    /// getPropertyValue accepts, so renaming or removing a property changes which lookup names
    /// return a value.
    /// </summary>
    public class invoice
    {

        public string invoice_number { get; set; }

        /// <summary>
        /// Dates and times here are plain text, unlike delivery_order_date below, so their format
        /// is whatever the caller supplied and nothing in this class validates it.
        /// </summary>
        public string invoice_date { get; set; }

        public string invoice_sign_date { get; set; }

        /// <summary>
        /// A flag kept as text; this class never converts it to a boolean, so any string the caller
        /// sets is stored and returned unchanged.
        /// </summary>
        public string is_not_display_hhmmss { get; set; }

     

        public string invoice_code { get; set; }
 
        public string lookup_link { get; set; }

        public string qr_code { get; set; }

        public string invoice_detail { get; set; }

        public string currency { get; set; }

        public string currency_old { get; set; }

        public string exchange_rate { get; set; }

        public string exchange_rate_old { get; set; }

        public string payment_option { get; set; }

        public string name_print_convert { get; set; }

        public string date_print_convert { get; set; }

        public string department_name { get; set; }
    

        public string department_medical_examination_name { get; set; }

        /// <summary>
        /// The amount fields come in groups sharing a suffix (kkknt, kthue, 0, 5, 8, 10), with one
        /// field per suffix for the pre-VAT amount, the VAT amount and the amount with VAT. No
        /// total is computed from its parts here, so totals and parts can disagree if the caller
        /// fills them inconsistently.
        /// </summary>
        public string total_amount_product_vat_kkknt { get; set; }

        public string amount_product_without_vat_kthue { get; set; }

        public string amount_product_without_vat_0 { get; set; }

        public string amount_product_without_vat_5 { get; set; }

        public string amount_product_without_vat_8 { get; set; }

        public string amount_product_without_vat_10 { get; set; }

        /// <summary>
        /// Set independently of the per-suffix fields above; this class never sums them into this
        /// field.
        /// </summary>
        public string total_amount_product_without_vat { get; set; }

        public string amount_vat_kkknt { get; set; }

        public string amount_vat_kthue { get; set; }

        public string amount_vat_0 { get; set; }

        public string amount_vat_5 { get; set; }

        public string amount_vat_8 { get; set; }

        public string amount_vat_10 { get; set; }

        public string total_amount_vat { get; set; }

        public string total_amount_discount { get; set; }

        public string total_amount_with_vat_kkknt { get; set; }

        public string total_amount_with_vat_kthue { get; set; }

        public string total_amount_with_vat_0 { get; set; }

        public string total_amount_with_vat_5 { get; set; }

        public string total_amount_with_vat_8 { get; set; }

        public string total_amount_with_vat_10 { get; set; }

        public string total_amount_with_vat { get; set; }

        public string total_other { get; set; }

        public string money_ticket_return { get; set; }

        public string total_ticket_with_vat { get; set; }

        public string money_service_ticket { get; set; }

        public string money_service { get; set; }

        public string vat_service_ticket { get; set; }

        public string total_vat_service_ticket { get; set; }

        public string total_service_ticket_with_vat { get; set; }

        public string other_tax { get; set; }

        public string other_charge { get; set; }

        public string total_quantity_product { get; set; }

        public string total_ticket { get; set; }

        public string total_payment { get; set; }

        public string registry_fee { get; set; }

        public string other_fee { get; set; }

        public string total_payment_word { get; set; }

        public string vat_percentage { get; set; }

        public string display_vat { get; set; }

        public string process_invoice { get; set; }

        public string train_name { get; set; }

        public string transport_number { get; set; }

        public string places_export_inv { get; set; }

        public string address_export_inv { get; set; }

        public string money_type { get; set; }

        public string exchange_rate_nte { get; set; }

        public string receipts_no { get; set; }

        public string note_on_invoice { get; set; }

        public string delivery_order_number { get; set; }

        /// <summary>
        /// The only nullable date in invoice and its only non-text scalar. getPropertyValue renders
        /// a set value through DateTime's ToString under the current culture. A null value becomes
        /// empty text before it reaches vString.
        /// </summary>
        public DateTime? delivery_order_date { get; set; }

        public string delivery_order_by { get; set; }

        public string delivery_order_content { get; set; }

        public string delivery_by { get; set; }

        public string transportation_contract { get; set; }

        public string transportation_method { get; set; }

        public string from_warehouse_name { get; set; }

        public string to_warehouse_name { get; set; }

        public string number_real_import { get; set; }

        public string number_real_export { get; set; }

        public string sale_by_phone { get; set; }

        public string discount { get; set; }

        public string transportation_name { get; set; }

   
        /// <summary>
        /// Lookups by name must use this exact spelling, since getPropertyValue matches property
        /// names literally.
        /// </summary>
        public string shiping_point { get; set; }

   
        public string place_of_delivery { get; set; }

        public string from_warehouse_date { get; set; }

        public string number_real_export_in_word { get; set; }

        public string total_quantity { get; set; }

        public string to_warehouse_code { get; set; }

        public string contract_number { get; set; }

        public string vsb_number { get; set; }

        public string license_number { get; set; }

        public string ship_receiving_address { get; set; }

        public string ship_receiving_name { get; set; }

   
        public string model { get; set; }

        public string color { get; set; }

        public string invoice_engine_number { get; set; }

        public string invoice_chassis_number { get; set; }

        public string manufacture_year { get; set; }

        public string expire_payment { get; set; }

        public string wip_number { get; set; }

        public string in_out_date { get; set; }

        public string invoice_internal_number { get; set; }

        public string license_plate { get; set; }

        public string kilometer_number { get; set; }

        public string route { get; set; }

        public string the_order { get; set; }

        public string consult_number { get; set; }

        public string receive_bill { get; set; }

        public string cash_staff { get; set; }

        public string amount_discount { get; set; }

   
        public string health_insurance_code { get; set; }

        public string total_large_unit { get; set; }

        public string total_small_unit { get; set; }

        public string billing_source { get; set; }


        public string shipment_no { get; set; }

        public string collect_more { get; set; }

        public string temporary_collection { get; set; }

        public string payment_insurance { get; set; }

        public string total_cost { get; set; }

        public string waiver_information  { get; set; }

        public string amount  { get; set; }

        public string amount_vat  { get; set; }

        public string amount_sell  { get; set; }

        public string amount_without_vat  { get; set; }

   
        public string sex  { get; set; }

   
        public string birth_day  { get; set; }

        public string sell_form  { get; set; }

   
        public string user_name  { get; set; }

        public string patient_subjects  { get; set; }

        public string row_number_white  { get; set; }

        public string import_storekeeper_sign_time  { get; set; }

   
        public string export_storekeeper_name  { get; set; }

   
        public string import_storekeeper_name  { get; set; }

   
        /// <summary>
        /// Flags like this and is_resolution_43 are strings, not booleans, so their accepted values
        /// are decided wherever they are read, not here.
        /// </summary>
        public string is_exemption_decree  { get; set; }

   
        public string text_exemption_decree  { get; set; }

   
        public string is_resolution_43  { get; set; }

   
        public string money_resolution_43  { get; set; }

   
        public string tax_authority_code  { get; set; }

   
        public string send_department_status  { get; set; }

   
        public string is_invoice_with_code  { get; set; }

        public string environmental_fee  { get; set; }

   
        public string payment_status  { get; set; }

   
        public string check_payment_status  { get; set; }

   
        public string delivery_terms  { get; set; }

   
        public string amount_without_discount  { get; set; }

   
        public string total_payment_vnd  { get; set; }

   
        public string number_of_vouchers  { get; set; }

   
        public string issuer_name  { get; set; }

   
        public string tax_authority_name  { get; set; }

   
        public string tax_authority_date  { get; set; }

   
        public string multipages_option  { get; set; }

   
        public string seller_bank_account_name  { get; set; }

   
        public string seller_bank_account_number  { get; set; }

   
        public string unit_general  { get; set; }

   
        public string fare_refund_total  { get; set; }

   
        public string vat_amount_refund_total  { get; set; }

   
        public string other_tax_refund_total  { get; set; }

   
        public string other_charge_refund_total  { get; set; }

   
        public string total_payment_refund_total  { get; set; }

   
        public string fare_refund_service  { get; set; }

   
        public string vat_amount_refund_service  { get; set; }

   
        public string other_tax_refund_service  { get; set; }

   
        public string other_charge_refund_service  { get; set; }

   
        public string total_payment_refund_service  { get; set; }

   
        public string vat_rate_refund_service  { get; set; }
   
        public string nationality  { get; set; }
   
        public string passport  { get; set; }
   
        public string passport_date  { get; set; }
   
        public string passport_expiration_date  { get; set; }
   
        public string is_bill  { get; set; }
   
        public string seller_signed  { get; set; }
   
        public string id_card  { get; set; }
   
        public string fee_name  { get; set; }
   
        public string resolution  { get; set; }
   
        public string user_name_export  { get; set; }
   
        public string receipt_code_number  { get; set; }
   
        public string receipt_code_series  { get; set; }
   
        public string cashier_code  { get; set; }
   
        public string social_security_number  { get; set; }
   
        public string type_participation  { get; set; }
   
        public string from_day  { get; set; }
   
        public string to_day  { get; set; }
   
        public string from_month  { get; set; }
   
        public string to_month  { get; set; }
   
        public string invoice_type_code  { get; set; }
   
        public string export_time  { get; set; }
   
        public string buyer_budgetary_unit_code  { get; set; }
   
        public string buyer_passport  { get; set; }

     

        /// <summary>
        /// Custom fields for the invoice. getPropertyValue cannot reach an entry by its code
        /// because it only matches declared property names. Asking it for "invoice_options" yields
        /// the list type's ToString text, not the entries.
        /// </summary>
        public List<invoice_options> invoice_options  { get; set; }

   

        /// <summary>
        /// Resolves a public instance property on the runtime type by name, case-sensitively. For
        /// example, "invoice_number" matches but "Invoice_Number" does not and yields empty text.
        /// Lookups always return a string, never null.
        /// </summary>
        public string getPropertyValue(string propertyName)
        {
            try
            {
                // GetProperty throws on a null name; the catch below turns that into empty text.
                System.Reflection.PropertyInfo propertyInfo = this.GetType().GetProperty(propertyName);

                if (propertyInfo != null)
                {
                    // Concatenating with a string turns a null value into empty text and any
                    // non-string value into its ToString output. For example, a set
                    // delivery_order_date becomes the culture-formatted date string.
                    string s = propertyInfo.GetValue(this, null) + "".Trim();

                    // Every found value, including an empty one, passes through
                    // vString._getValueToString before it is returned.
                    return vString._getValueToString(s);
                }
                else
                {
                    // An unknown name returns empty text directly, without calling vString.
                    return "";
                }

            }
            catch
            {
                // Any exception, whether from GetProperty, a property getter or vString, is
                // swallowed and reported as empty text, the same result as an unknown name.
                return "";
            }

        }
    }

    /// <summary>
    /// One custom-field record, reused by license for both of its option lists. All four members
    /// are text, so data_type only describes value; nothing here converts value according to it.
    /// </summary>
    public class invoice_options
    {
        public string code { get; set; }
        public string name { get; set; }
        public string value { get; set; }

        public string data_type { get; set; }
    }





    /// <summary>
    /// Buyer details, including student and class fields. It has no getPropertyValue, so its values
    /// are read through the properties directly.
    /// </summary>
    public class customer
    {
        public string tax_number { get; set; }

        public string name { get; set; }

        public string code { get; set; }

        public string unit_type { get; set; }

        public string address { get; set; }

        public string contact { get; set; }

        public string email { get; set; }

        public string bank_name { get; set; }

        public string bank_account { get; set; }

        public string sign_date { get; set; }

        public string sign_name { get; set; }

        public string tel { get; set; }

        public string student_name { get; set; }

        public string student_code { get; set; }

        public string class_name { get; set; }

        public string class_code { get; set; }
    }

    /// <summary>
    /// One order line with quantities, prices, tax amounts, meter readings and ticket figures, all
    /// as text except order. No line total is derived here from amount and price, so the money
    /// fields hold whatever the caller computed. Like customer, it offers no lookup by name.
    /// </summary>
    public class orders
    {

        public string stt { get; set; }

        public string item_code { get; set; }

        public string item_name { get; set; }

        public string amount { get; set; }

        public string price { get; set; }

        public string price_after_discount { get; set; }

        public string unit_name { get; set; }

        public string vat_percentage { get; set; }

        public string total_vat { get; set; }

        public string money { get; set; }

        public string amount_vat { get; set; }

        public string amount_sell { get; set; }

        public string order_id { get; set; }

        public string complete_order_date { get; set; }

        public string delivery_id { get; set; }

        public string transport_fee { get; set; }

        public string money_with_vat { get; set; }

        public string discount { get; set; }

        public string total_discount { get; set; }

        /// <summary>
        /// The only non-text member of an order line. It defaults to 0 when not set, while every
        /// string field defaults to null.
        /// </summary>
        public int order { get; set; }

        /// <summary>
        /// previous_index, current_index and factor are stored separately; nothing here derives one
        /// from the others.
        /// </summary>
        public string previous_index { get; set; }

        public string current_index { get; set; }

        public string factor { get; set; }

        public string meter_name { get; set; }

        public string number_real_export { get; set; }

        public string number_real_import { get; set; }

        public string lot { get; set; }

        public string expiration_date { get; set; }

        public string total_number { get; set; }

        public string total_orther { get; set; }

        public string total_ticket_with_vat { get; set; }

        public string money_ticket { get; set; }

        public string total_ticket { get; set; }

        public string total_vat_ticket { get; set; }

        public string country_name { get; set; }

        public string amount_without_discount { get; set; }

        public string engine_number { get; set; }

        public string chassis_number { get; set; }

        public string other_tax { get; set; }

        public string other_charge { get; set; }

        public string contract_order { get; set; }

        public string items_number  { get; set; }

        public string semester  { get; set; }

        public string discount_on_price  { get; set; }

        public string price_after_vat  { get; set; }

        public string journey_name  { get; set; }

        public string color_material  { get; set; }

        public string management_code  { get; set; }

        public string mpq  { get; set; }

        public string product_date  { get; set; }

        public string product_exchange_rate  { get; set; }

        /// <summary>
        /// Per-line custom fields use product_options, which has the same members as
        /// invoice_options but is a distinct type. A list of one cannot be assigned to the other.
        /// </summary>
        public List<product_options> extension  { get; set; }

    }

    /// <summary>
    /// Same four text members as invoice_options, kept as its own type for order-line extensions;
    /// no conversion by data_type happens here.
    /// </summary>
    public class product_options
    {
        public string code { get; set; }
        public string name { get; set; }
        public string value { get; set; }
        public string data_type { get; set; }
    }




    /// <summary>
    /// Certificate data, all text apart from its two option lists, with its own copy of
    /// getPropertyValue. The two copies are identical, so any change to lookup behaviour has to be
    /// made in both classes.
    /// </summary>
    public class license
    {
        /// <summary>
        /// Shares this name with invoice, but the two classes are unrelated types, so a value set
        /// on one is never seen through the other.
        /// </summary>
        public string is_not_display_hhmmss { get; set; }

    
        public string license_number { get; set; }

    
        public string license_date { get; set; }

    
        public string license_sign_date { get; set; }

    
        public string license_code { get; set; }

   
        public string qr_code { get; set; }

    
        public string license_detail { get; set; }

    
        public string note_on_license { get; set; }

    
        public string process_license { get; set; }

        public string user_id  { get; set; }

        public string template_file_id  { get; set; }

    
        public string province_name  { get; set; }

    
        public string province_code  { get; set; }

    
        public string nationality  { get; set; }

    
        public string resident_individual  { get; set; }

    
        public string id_card  { get; set; }

    
        public string card_issuer_address  { get; set; }

    
        public string card_issuer_date  { get; set; }

    
        /// <summary>
        /// Income, deduction and tax amounts are independent strings; none is derived from another
        /// in this class.
        /// </summary>
        public string income  { get; set; }

    
        public string month_pay_income  { get; set; }

    
        public string year_pay_income  { get; set; }

    
        public string total_taxable_income_deducted  { get; set; }

    
        public string compulsory_insurance_payment  { get; set; }

    
        public string total_taxable_income  { get; set; }

    
        public string amount_personal_income_tax_withheld  { get; set; }

    
        public string amount_personal_income_still_received  { get; set; }

    
        public string total_taxable_income_paid  { get; set; }

    
        public string issuer_name  { get; set; }

    
        public string name  { get; set; }

    
        public string position  { get; set; }

    
        public string date_to_vietnam  { get; set; }

    
        public string income_from_date  { get; set; }

    
        public string income_to_date  { get; set; }

    
        public string income_taxes  { get; set; }

    
        public string income_taxes_in_vietnam  { get; set; }

    
        public string income_taxable_abroad  { get; set; }

    
        public string deductions_outside_vietnam  { get; set; }

    
        public string personal_income_tax  { get; set; }

    
        public string insurance_payments  { get; set; }

    
        public string deductions  { get; set; }

    
        public string rent_money  { get; set; }

    
        public string contract_number { get; set; }
    
        public string contract_date  { get; set; }
    
        public string is_voucher_currency  { get; set; }
    
        public string currency_code  { get; set; }
    
        public string name_print_convert  { get; set; }
    
        public string date_print_convert  { get; set; }
    
        public string mandatory_insurance_amount  { get; set; }
    
        public string from_month_income  { get; set; }
    
        public string to_month_income  { get; set; }
    
        public string charity_support_amount  { get; set; }


        /// <summary>
        /// Two separate custom-field lists reuse invoice_options. An entry added to one is not
        /// visible through the other, and neither is reachable through getPropertyValue by its
        /// code.
        /// </summary>
        public List<invoice_options> license_confirm_letter_options  { get; set; }

        public List<invoice_options> invoice_options  { get; set; }
        
        public string conversion_order  { get; set; }
        /// <summary>
        /// Same lookup as invoice.getPropertyValue, resolved against license's own properties. For
        /// example, "income" returns the income text, while "invoice_number" returns empty text
        /// because license declares no such property.
        /// </summary>
        public string getPropertyValue(string propertyName)
        {
            try
            {
                // A null name throws here and falls through to the catch, giving empty text.
                System.Reflection.PropertyInfo propertyInfo = this.GetType().GetProperty(propertyName);

                if (propertyInfo != null)
                {
                    // As in invoice, the string concatenation makes a null value empty. Asking for
                    // "invoice_options" or "license_confirm_letter_options" yields the list type's
                    // name text, not the entries.
                    string s = propertyInfo.GetValue(this, null) + "".Trim();

                    // Found values, including empty ones, always pass through
                    // vString._getValueToString, so both classes format results the same way.
                    return vString._getValueToString(s);
                }
                else
                {
                    return "";
                }

            }
            catch
            {
                // Any failure reads as empty text, so callers cannot tell an unknown name from a
                // failed read by this result alone.
                return "";
            }

        }
    }

}
