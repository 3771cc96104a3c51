using System;
using System.Collections.Generic;

namespace VIEW.INVOICE.TEMPLATE.Models.Input
{
    public class template_in
    {
        public data data { get; set; }    
    }

    public class data
    {
        public template template { get; set; }
        public List<item> item { get; set; }
    }

    public class item
    {
        public seler seler { get; set; }
        public invoice invoice { get; set; }
        public customer customer { get; set; }
        public List<orders> order { get; set; }
        public license license { get; set; }
    }

    public class rawFile
    {
        public string watermark_image_default { get; set; }  //Chuỗi ảnh Logo chìm
        public string watermark_image { get; set; }  //Chuỗi ảnh Logo chìm
        public string html { get; set; }
        public string footer { get; set; }
        public string html_attach { get; set; }
    }

    public class template
    {
        public string is_view_template { get; set; }

        public string content { get; set; }

        public string date_view { get; set; }//string

        public string number_form { get; set; }//string

        public string invoice_number { get; set; }//string

        public string symbol { get; set; }//string

        public string extension_file { get; set; }//string

        public string logo { get; set; }//string

        public string watermark_image { get; set; }//string

        public string watermark_text { get; set; }//string

        public string watermark_text_direction { get; set; }//string

        public string watermark_text_color { get; set; }//string

        public string watermark_text_size { get; set; }//string

        public string watermark_text_bold { get; set; }//string

        public string watermark_text_italic { get; set; }//string

        public string watermark_text_transparency { get; set; }//string
        public string edit_template { get; set; }//string

        public string invoice_template { get; set; }//string

        public string is_template_convert { get; set; }

        public string is_digital_invoice { get; set; }

        public string is_view_signature { get; set; }

        public string is_multi_pages { get; set; }

        public string is_view_pages_xy { get; set; }

        public string is_use_form_convert { get; set; }

        public string watermark_image_height { get; set; } //Độ cao của ảnh chìm
        public string watermark_image_width { get; set; }  //Độ rộng của ảnh chìm
        public string watermark_image_top { get; set; }    //Vị trí bên trên của ảnh chìm
        public string watermark_image_left { get; set; }   //Vị trí bên trái của ảnh chìm

        public string number_of_row { get; set; }//Số dòng thêm trong hóa đơn html số 0 là bình thường sẽ tính 1 dòng


        public string paper_size { get; set; } //Size giấy full trang A4, letter, a5ngang

        public string is_decree_new { get; set; } //NGhị định 33 hay 174

        public string is_invoice_with_code { get; set; } //Hóa đơn có mã hay không có mã

        public string multipages_option { get; set; } //Áp dụng ngày 03/04/2020 từ bản hóa đơn đẹp

        public string merge_receipt { get; set; } //Hóa đơn số: 52; Dịch vụ; Ghi chú;Hợp đồng (Phiếu gửi hàng); Xuất kho (Phiếu nhập kho); Xuất khẩu tại chỗ; Tạm ứng; Thanh toán tạm ứng; TEMPLATE_TICKET; phiếu chi; phiếu thu; quan trọng để format tiếng Việt và căn format hóa đơn

        public string type_view { get; set; } //html , popup-template, html-vm: Chỉ xem hóa đơn, IS_INCLUDE_TEMPLATE_CONVERT_NOTICE: Xem đồng thời bảng kê

        public string invoice_type { get; set; } //Mẫu hóa đơn ngang portrait or dọc landscape

        //thuộc tính hứng HTML to PDF là _html
        public EvoPdf.HtmlToPdfElement htmlToPdfElement { get; set; }

        //Chiều cao của dòng
        public float rowHeight { get; set; }

        //chiều cao (mm) của hóa đơn so với khổ A4
        public string height { get; set; }

        //Lề dưới (mm) của hóa đơn so với mặ đất
        public float bottomSpacing { get; set; }

        //Script thêm dòng ở hóa đơn
        public string _scriptRowEmptyPages { get; set; }
        public string _scriptRowEmptyLastPage { get; set; }
    }

    public class seler
    {
        public string name { get; set; }
        public string tax_number { get; set; }
        public string address { get; set; }
        public string tel { get; set; }
        public string email { get; set; }
        public string fax { get; set; }
        public string website { get; set; }
        public string bank_name { get; set; } //Tên ngân hàng của bên bán
        public string bank_account { get; set; } //Tài khoản của bên bán
        public string sign_name { get; set; }
    }

    public class invoice
    {
        public string invoice_number { get; set; }
        public string invoice_date { get; set; }
        public string invoice_sign_date { get; set; }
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
        public string department_name { get; set; } //Tên đội
        public string department_medical_examination_name { get; set; } //Đội khám
        public string amount_product_without_vat_kthue { get; set; }
        public string amount_product_without_vat_0 { get; set; }
        public string amount_product_without_vat_5 { get; set; }
        public string amount_product_without_vat_8 { get; set; }
        public string amount_product_without_vat_10 { get; set; }
        public string total_amount_product_without_vat { get; set; }
        public string total_amount_product_vat_other { get; set; }
        public string amount_vat_kthue { get; set; }
        public string amount_vat_0 { get; set; }
        public string amount_vat_5 { get; set; }
        public string amount_vat_8 { get; set; }
        public string amount_vat_10 { get; set; }
        public string amount_vat_other { get; set; }
        public string amount_after_vat_other { get; set; }
        public string total_amount_vat { get; set; }
        public string total_amount_discount { get; set; } //Discount theem to bill
        public string total_amount_with_vat_kthue { get; set; }
        public string total_amount_with_vat_0 { get; set; }
        public string total_amount_with_vat_5 { get; set; }
        public string total_amount_with_vat_8 { get; set; }
        public string total_amount_with_vat_10 { get; set; }
        public string total_amount_with_vat { get; set; }

        public string total_other { get; set; } //Tổng phí khác hoặc tỷ lệ chiết khấu
        public string money_ticket_return { get; set; } //tiền vé trả lại
        public string total_ticket_with_vat { get; set; } //tổng vé có VAT
        public string money_service_ticket { get; set; } //phí dịch vụ vé
        public string money_service { get; set; } //phí dịch vụ
        public string vat_service_ticket { get; set; } //vat phí dịch vụ vé
        public string total_vat_service_ticket { get; set; } //tổng tiền vat phí dịch vụ vé
        public string total_service_ticket_with_vat { get; set; } //tổng phí dịch vụ vé
        public string other_tax { get; set; } //Phí hải quan
        public string other_charge { get; set; } //phụ thu xăng dầu
        public string total_quantity_product { get; set; } //Tổng số mặt hàng
        public string total_ticket { get; set; } //Tổng số vé
        public string total_payment { get; set; } //Tổng số tiền thanh toán
        public string registry_fee { get; set; } //Phí vé tàu chiết khấu
        public string other_fee { get; set; } //Phí phục vụ bán vé
        public string total_payment_word { get; set; }//Thanh tiền vé chữ
        public string vat_percentage { get; set; } //Tỷ lệ VAT hàng hóa 0, 5, 10, none
        public string display_vat { get; set; } //Hiển thị VAT ở bảng hàng hóa 0 ẩn, 1 có hiển thị
        public string process_invoice { get; set; } //Chứng thư số của bên bán trên hóa đơn. 1 là có, còn lại là ko có
        public string train_name { get; set; } //Tên tàu
        public string transport_number { get; set; } //Số xe
        public string places_export_inv { get; set; } //Nơi xuất hàng
        public string address_export_inv { get; set; } //Địa chỉ xuất hàng
        public string money_type { get; set; } //Loại tiền tệ
        public string exchange_rate_nte { get; set; } //Tỷ giá tiền tệ
        public string receipts_no { get; set; } //Số phiếu thu
        public string note_on_invoice { get; set; } //Ghi chú cho hóa đơn
        public string delivery_order_number { get; set; } //Số phiếu giao hàng
        public DateTime? delivery_order_date { get; set; } //Ngày phiếu giao
        public string delivery_order_by { get; set; } //Người giao phiếu
        public string delivery_order_content { get; set; } //Diễn giải phiếu giao hàng
        public string delivery_by { get; set; } //Người giao hàng
        public string transportation_contract { get; set; } //Hợp đồng vận chuyển
        public string transportation_method  { get; set; } //Phương thức vận chuyển
        public string from_warehouse_name { get; set; } //Tên kho xuất hàng
        public string to_warehouse_name { get; set; } //Tên kho nhập hàng
        public string number_real_import { get; set; } //Số phiếu nhập thực tế
        public string number_real_export { get; set; } //Số phiếu xuất thực tế
        public string sale_by_phone { get; set; } //Số điện thoại của nhân viên bán hàng
        public string discount { get; set; } //Trường discount tổng hóa đơn
        public string transportation_name { get; set; } //Tên đơn vị vận chuyển
        public string shiping_point { get; set; } //Điểm xếp hàng
        public string place_of_delivery { get; set; } //Địa điểm giao hàng
        public string from_warehouse_date { get; set; } //Ngày xuất kho
        public string number_real_export_in_word { get; set; } //Số phiếu xuất thực tế bằng chữ
        public string total_quantity { get; set; } //Tổng số lượng
        public string to_warehouse_code { get; set; } //Mã kho nhập
        public string contract_number { get; set; } //Số hợp đồng
        public string vsb_number { get; set; } //Số VSB
        public string license_number { get; set; } //Số đăng ký
        public string ship_receiving_address { get; set; } //Địa chỉ nhận
        public string ship_receiving_name { get;set; } //Tên người nhận
        public string model { get; set; } //Model xe
        public string color { get;set; } //Màu xe
        public string invoice_engine_number { get;set; } //Số máy xe
        public string invoice_chassis_number { get;set; } //Số khung xe
        public string manufacture_year { get;set; } //Năm sản xuất
        public string expire_payment { get;set; } //Hạn thanh toán
        public string wip_number { get;set; } //Số WIP
        public string in_out_date { get; set; }//Ngày vào ngày ra
        public string invoice_internal_number { get;set; } //Số seriar máy tính tiền (số nội bộ)
        public string license_plate { get;set; } //Biển số xe
        public string kilometer_number{ get;set; } //Số kilomet
        public string route { get;set; } //Số lộ trình
        public string the_order { get;set; } //Số xếp loại
        public string consult_number { get; set; } //Số tiếp rước
        public string receive_bill { get;set; } //Người nhận hóa đơn
        public string cash_staff { get; set; } //NV thu tiền mặt
        public string amount_discount { get; set; } //Số tiền giảm
        public string health_insurance_code { get; set; } //Mã thẻ BHYT
        public string total_large_unit { get; set; } //Tổng số lượng chẵn
        public string total_small_unit { get; set; } //Tổng số lượng lẻ
        public string billing_source { get; set; } //Nguồn thu phí
        public string shipment_no { get; set; } //Số lô hàng
        public string collect_more { get; set; } //Tiền thu nhiều hơn VP
        public string temporary_collection { get; set; } //Tiền tạm thu VP
        public string payment_insurance { get; set; } //BHYT Thanh toán
        public string total_cost { get; set; } //Tổng chi phí
        public string waiver_information { get; set; } //Thông tin miễn giảm
        public string amount { get; set; }
        public string amount_vat { get; set; }
        public string amount_sell { get; set; }
        public string amount_without_vat { get; set; }
        public string sex { get; set; }//Giới tính bệnh nhân
        public string birth_day { get; set; }//Ngày sinh bệnh nhân
        public string sell_form { get; set; }//Hình thức bán hàng
        public string user_name { get; set; }//Nhân viên thực hiện
        public string patient_subjects { get; set; }//Hoa bênh nhân
        public string row_number_white { get; set; }//Số dòng trắng lấp vào
        public string import_storekeeper_sign_time { get; set; }//Ngày nhập kho ký tên
        public string export_storekeeper_name { get; set; }//Thủ kho xuất kho ký tên
        public string import_storekeeper_name { get; set; }//Thủ kho nhập kho ký tên
        public string is_exemption_decree { get; set; }//1 Nghị định miễn thuế nhập khẩu
        public string text_exemption_decree { get; set; }//Nội dung Nghị định miễn thuế nhập khẩu
        public string is_resolution_43 { get; set; }//1 Nghị quyết 43/2022/QH15
        public string money_resolution_43 { get; set; }//Thông tin miễn giảm Nghị quyết 43/2022/QH15
        public string tax_authority_code { get; set; }//Mã cơ quan thuế
        public string send_department_status { get; set; }//Hóa đơn gửi đến cổng TCT notify_code_000Khởi tạo từ MTT or notify_012Gửi CQT 
        public string is_invoice_with_code { get; set; }//Hóa đơn có mã or không mã
        public string environmental_fee { get; set; }//Phí vệ sinh môi trường
        public string payment_status { get; set; }//Trạng thái thanh toán

        public string check_payment_status { get; set; }//Trạng thái thanh toán

        public string delivery_terms { get; set; }//Điều kiện giao hàng

        public string amount_without_discount { get; set; }//Số tiền không tính thuế GTGT

        public string total_payment_vnd { get; set; }//Tổng thanh toán VNĐ

        public string number_of_vouchers { get; set; }//Số giấy đề nghị xuất HĐ
        public string issuer_name { get; set; }//Người ký hóa đơn
        public string tax_authority_name { get; set; }//Tên Cơ quan thuế
        public string tax_authority_date { get; set; }//Ngày cấp mã CQT


        public string multipages_option { get; set; }//Áp dụng ngày 03/04/2020 từ bản hóa đơn đẹp
        public string seller_bank_account_name { get; set; }//Tên tài khoản người bán
        public string seller_bank_account_number { get; set; }//Số tài khoản người bán
        public string unit_general { get; set; }//Đơn vị
        public string fare_refund_total { get; set; }//Tiền Vé còn thừa trả lại
        public string vat_amount_refund_total { get; set; }//Tiền Tổng VAT trả lại
        public string other_tax_refund_total { get; set; }//Phí hải quan trả lại
        public string other_charge_refund_total { get; set; }//Phụ thu phí xăng dầu trả lại
        public string total_payment_refund_total { get; set; }//Tiền thanh toán vé trả lại
        public string fare_refund_service { get; set; }//Phí dịch vụ
        public string vat_amount_refund_service { get; set; }//Tiền VAT trên dịch vụ
        public string other_tax_refund_service { get; set; }//Tổng phí dịch vụ
        public string other_charge_refund_service { get; set; }//Tổng phí dịch vụ
        public string total_payment_refund_service { get; set; }//Thanh toán phí dịch vụ
        public string vat_rate_refund_service { get; set; }//Thuế suất VƯA ở phần phí dịch vụ
        public string nationality { get; set; }//Quốc tịch người mua
        public string passport { get; set; }//Số hộ chiếu người mua
        public string passport_date { get; set; }//Ngày cấp hộ chiếu người mua
        public string is_bill { get; set; }//0 không hiển thị dòng chữ không phải HĐBH
        public string seller_signed { get; set; }//0 không hiển thị dòng đã ký bởi; 1 là có
        public string passport_expiration_date { get; set; }//1 Ngày hết hạn của hộ chiếu/CMND
        public string id_card { get; set; }//CMND
        public string fee_name { get; set; }//Khoan thu, ho roi
        public string resolution { get; set; }//Số nghị quyết 01 141
        public string user_name_export { get; set; }

        public List<invoice_options> invoice_options { get; set; }
        public string total_amount_with_vat_kkknt { get; set; } //Tổng tiền có thuế GTGT của Sản phẩm Không chịu thuế
        public string total_amount_product_vat_kkknt { get; set; } //Tổng tiền (500a) chưa có thuế GTGT của Sản phẩm Không chịu thuế
        public string amount_vat_kkknt { get; set; } //Tổng lũy kế chưa có thuế GTGT và tổng lũy kế có thuế GTGT của Khách hàng



        //Các trường tích hợp nhận từ hàm search
        public string receipt_code_number { get; set; } //Số phiếu thu từ  api tthanhtoan/chuc_nang_lien_quan (chức năng 3) truyền vào

        public string receipt_code_series { get; set; } //Số quyển phiếu thu từ  api tthanhtoan/chuc_nang_lien_quan (chức năng 3) truyền vào

        public string cashier_code { get; set; } //Mã thu ngân từ  api tthanhtoan/chuc_nang_lien_quan (chức năng 3) truyền vào

        public string social_security_number { get; set; } //Số sổ BHXH
        public string type_participation{ get; set; } //Kiểu tham gia BH
        public string from_day { get; set; }//Từ ngày
        public string invoice_type_code { get; set; }//Mẫu HĐ
        public string to_day { get; set; }//Đến ngày
        public string from_month { get; set; }//Tháng đóng BH từ
        public string to_month { get; set; }//Tháng đóng BH đến

        public string export_time { get; set; }

        public string buyer_budgetary_unit_code { get; set; }//Mã số người mua theo ngân sách nhà nước

        public string buyer_passport { get; set; }//Số hộ chiếu | HBC | CMND của chủ phương tiện


        public string getPropertyValue(string propertyName)
        {
            try
            {
                // lấy ra propertyName với tên thuộc tính truyền vào
                System.Reflection.PropertyInfo property = this.GetType().GetProperty(propertyName);
                if (property != null)
                {
                    string s = property.GetValue(this, null)?.ToString() ?? "";
                    return IXVILIA.LIB.Library.vString._getValueToString(s);
                }
                else
                {
                    return "";
                }
            }
            catch
            {
                return "";
            }
        }
    }

    public class invoice_options
    {
        public string code { get; set; }
        public string name { get; set; }
        public string value { get; set; }
        public string data_type { get; set; }
    }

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

        public int order { get; set; } /* @p_order: HĐĐT_HĐChuyển đổi_XK_Thứ tự; Thứ tự của hàng hoá */

        public string previous_index { get; set; } /* @p_previous_index: Chỉ số cũ; Dùng cho hóa đơn điện lực := chỉ số (HĐĐT_Dịch vụ_Dòng hàng hoá_Chỉ số) */

        public string current_index { get; set; } /* @p_current_index: Chỉ số mới; Dùng cho hóa đơn điện lực := chỉ số (HĐĐT_Dịch vụ_Dòng hàng hoá_Chỉ số) */

        public string factor { get; set; }  /* @p_factor: Hệ số nhân; Dùng cho hóa đơn điện lực := chỉ số (HĐĐT_Dịch vụ_Dòng hàng hoá_Chỉ số) */

        public string meter_name { get; set; } /* @p_meter_name: Tên công tơ; Dùng cho hóa đơn điện lực := chỉ số (HĐĐT_Dịch vụ_Dòng hàng hoá_Chỉ số) */

        public string number_real_export { get; set; } /* @p_number_real_export: HĐĐT_BH_XK_Số lượng thực xuất */

        public string number_real_import { get; set; } /* @p_number_real_import: HĐĐT_BH_XK_Số lượng thực NK */

        public string lot { get; set; } /* @p_lot: HĐĐT_BH_Mã lô; Số Lô hàng */

        public string expiration_date { get; set; } /* @p_expiration_date: HĐĐT_BH_Hạn sử dụng; Hạn sử dụng hàng hóa */

        public string total_number { get; set; } /* @p_total_number: HĐĐT_Tổng số lượng vé */

        public string total_orther { get; set; } /* @p_total_orther: HĐĐT_Giá trị phát sinh khác khác; Tổng giá trị vận chuyển + các khoản phí khác + phí phục vụ + VAT phí DV + VAT chiết khấu */

        public string total_ticket_with_vat { get; set; } /* @p_total_ticket_with_vat: HĐĐT_Tổng cộng vé; Tổng giá trị tiền vé: tổng tiền có VAT (của cả vé + dịch vụ) + phí, dịch vụ bên ngoài( (TienVeBan * SoLuong) + (ChietKhau * SoLuong) + (PhiTra * SoLuong)) */

        public string money_ticket { get; set; } /* @p_money_ticket: HĐĐT_Tiền giá vé cước; Thành tiền vé */

        public string total_ticket { get; set; } /* @p_total_ticket: HĐĐT_Tổng giá vé cước; Tổng giá trị vé */

        public string total_vat_ticket { get; set; } /* @p_total_vat_ticket: HĐĐT_Tien_thue_gtgt_ve_cuoc; Tiền thuế GTGT vé cước */

        public string country_name { get; set; } /* @p_country_name: HĐĐT_XK_Tên quốc gia xuất khẩu; Tên nước nhận hàng */

        public string amount_without_discount { get; set; } /* @p_amount_without_discount: Số tiền chưa giảm (cả vat); Tổng giá trị dòng hàng hóa đã tính VAT, chưa tính chiết khấu */

        public string engine_number { get; set; } /* @p_engine_number: HĐĐT_XK_Số_seri_Xe_may_o_to; Số máy (xe máy, ô tô) trên hóa đơn */

        public string chassis_number { get; set; } /* @p_chassis_number: HĐĐT_XK_So_seri_khung_xe_oto_xemay; Số khung (xe máy, ô tô) trên hóa đơn */

        public string license_plate { get; set; } /* @p_license_plate: HĐĐT_XK_Bien_so_xe; Biển số xe trên hóa đơn */

        public string other_tax { get; set; } /* @p_other_tax: HĐĐT_XK_Phi_hai_quan; Phí hải quan */

        public string other_charge { get; set; } /* @p_other_charge: Phu_thu_gia_dau; Phụ thu giá dầu */

        public string contract_order { get; set; } /* @p_contract_order: HĐĐT_BH_XK_Mã số hợp đồng của mặt hàng; Mã số hợp đồng của mặt hàng */

        public string items_number { get; set; } /* @p_items_number: HĐĐT_HĐChuyển đổi_XK_Thứ_tự; Thứ tự mặt hàng */

        public string semester { get; set; } /* @p_semester: HĐĐT_XK_Học kỳ; Học kỳ */

        public string discount_on_price { get; set; } /* @p_discount_on_price: HĐĐT_XK_Số_tiền_chiet_khau_thuong_mai; Số tiền chiết khấu thương mại */

        public string price_after_vat { get; set; } /* @p_price_after_vat: HĐĐT_XK_Đơn_giá_sau_thue; Đơn giá sau thuế */

        public string journey_name { get; set; } /* @p_journey_name: HĐĐT_VT_Hanh_trinh; Hành trình */

        public string distinctive_type { get; set; } /* @p_distinctive_type: HĐĐT_SAP_Mã điểm đến; Mã điểm đến */

        public string distinctive_type_name { get; set; } /* @p_distinctive_type_name: HĐĐT_SAP_Tên điểm đến; Tên điểm đến */

        public string mpq { get; set; } /* @p_mpq: HĐĐT_SAP_Quy cách đóng gói; Quy cách đóng gói */

        public string color_material { get; set; } /* @p_color_material: HĐĐT_SAP_Màu vật tư; Màu vật tư */

        public string management_code { get; set; } /* @p_management_code: HĐĐT_SAP_Mã phiếu xuất kho; Mã phiếu xuất kho */

        public string product_date { get; set; } /* @p_product_date */

        public string product_exchange_rate { get; set; } /* @p_product_exchange_rate: Tỷ giá của hàng hóa nhập khẩu; Tỷ giá của ngân hàng BIDV mua tiền mặt theo ngày khi nhập khẩu hàng hóa*/


        public List<product_options> extension { get; set; }
    }

    public class product_options
    {
        public string code { get; set; }
        public string name { get; set; }
        public string value { get; set; }
        public string data_type { get; set; }
    }


    public class license
    {
        public string is_not_display_hhmmss { get; set; }
        public string license_number { get; set; }
        public string license_date { get; set; }
        public string license_sign_date { get; set; }
        public string license_code { get; set; }
        public string qr_code { get; set; }
        public string license_detail { get; set; }
        public string note_on_license { get; set; }
        public string process_license { get; set; }
        public string user_id { get; set; }
        public string template_file_id { get; set; }
        public string province_name { get; set; }
        public string province_code { get; set; }
        public string nationality { get; set; }
        public string resident_individual { get; set; }
        public string id_card { get; set; }
        public string card_issuer_address { get; set; }
        public string card_issuer_date { get; set; }
        public string income { get; set; }
        public string month_pay_income { get; set; }
        public string year_pay_income { get; set; }
        public string total_taxable_income_deducted { get; set; }
        public string compulsory_insurance_payment { get; set; }
        public string total_taxable_income { get; set; }
        public string amount_personal_income_tax_withheld { get; set; }
        public string amount_personal_income_still_received { get; set; }
        public string total_taxable_income_paid { get; set; }
        public string issuer_name { get; set; }
        public string name { get; set; }
        public string position { get; set; }
        public string date_to_vietnam { get; set; }
        public string income_from_date { get; set; }
        public string income_to_date { get; set; }
        public string income_taxes { get; set; }
        public string income_taxes_in_vietnam { get; set; }
        public string income_taxable_abroad { get; set; }
        public string deductions_outside_vietnam { get; set; }
        public string personal_income_tax { get; set; }
        public string insurance_payments { get; set; }
        public string deductions { get; set; }
        public string rent_money { get; set; }
        public string contract_number { get; set; }
        public string contract_date { get; set; }
        public string is_voucher_currency { get; set; }
        public string currency_code { get; set; }
        public string name_print_convert { get; set; }
        public string date_print_convert { get; set; }
        public string mandatory_insurance_amount { get; set; }
        public string from_month_income { get; set; }
        public string to_month_income { get; set; }
        public string charity_support_amount { get; set; }

        public List<invoice_options> invoice_options { get; set; }
        public string conversion_order { get; set; }
    }
}
