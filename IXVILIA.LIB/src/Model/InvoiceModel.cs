/*
 * Wraps a stored invoice row with extra screen state and display texts worked out from its
 * columns. The copy constructor takes a mysql_t_ihd_invoice and copies its columns one by one,
 * passing text columns through vString._getValueToString and copying dates, numbers and flags as
 * they are. The read-only properties then build their labels on every read from those copied
 * columns, such as C_STATUS, C_PROCESS_INVOICE_STATUS, C_STATUS_SYNCHRONOUS and the delivery and
 * warehouse fields. Nothing is cached, so a label changes as soon as its source field is set. The
 * constructor does not fill fields declared only in this class, such as the sync, selection and
 * duplicate fields, so the caller must set them.
 */
using IXVILIA.LIB.Database.MySql;
using IXVILIA.LIB.Library;
using System;
using System.Collections.Generic;
using System.ComponentModel.DataAnnotations;

namespace IXVILIA.LIB.Model
{
    public partial class InvoiceModel : mysql_t_ihd_invoice, ICloneable
    {
        public bool Select { get; set; }
        public int C_ORDER { get; set; }
        public bool IsUpdate { get; set; }


        /// <summary>
        /// DataAnnotations validators accept a value of 5 to 7 characters here and report "min 5
        /// max 7" otherwise. For example, "12345" and "1234567" pass, while "1234" and "12345678"
        /// fail.
        /// </summary>
        [StringLength(7, ErrorMessage = "min 5 max 7", MinimumLength = 5)]
        public string C_NUMBER_FORM { get; set; }
        // Trạng thái đồng bộ
        public string C_STATUS_SYNCHRONOUS { get; set; }
        public bool C_IS_XML { get; set; }

        public bool IsIndividual { get; set; }

        // Trạng thái đồng bộ
        public string Status_Synchronous
        {
            get
            {
                // The empty check uses vString._getValueToString, but the switch below matches the
                // raw C_STATUS_SYNCHRONOUS value. Any code not listed leaves _status empty, so an
                // unknown state shows as a blank label rather than failing.
                if (vString._getValueToString(C_STATUS_SYNCHRONOUS) != "")
                {
                    string _status = "";
                    switch (C_STATUS_SYNCHRONOUS)
                    {
                        // DA_DONG_BO and DONG_BO_THANH_CONG produce the same text, so the screen
                        // cannot tell these two codes apart.
                        case "DA_DONG_BO":
                            _status = "Đã đồng bộ";
                            break;
                        case "CHUA_DONG_BO":
                            _status = "Chưa đồng bộ";
                            break;
                        case "DONG_BO_THANH_CONG":
                            _status = "Đã đồng bộ";
                            break;
                        case "DONG_BO_LOI":
                            _status = "Đồng bộ lỗi";
                            break;
                        case "DANG_DONG_BO":
                            _status = "Đang đồng bộ...";
                            break;
                    }
                    return _status;
                }
                return "";
            }
        }

        public string FK_FORM_TYPE { get; set; }
        public string C_INVOICE_TYPE { get; set; }
        public String C_SYMBOL { get; set; }
        public string C_INVOICE_FORM { get; set; }

        public string Invoice_number_display
        {
            get
            {
                // A number is shown only when C_INVOICE_NUMBER is set and
                // NumberUtils._attemptConvertInt gives more than zero. Null, zero and anything
                // that converts to zero or less all give an empty string.
                if (C_INVOICE_NUMBER != null && NumberUtils._attemptConvertInt(C_INVOICE_NUMBER) > 0)
                {
                    // FormReleaseModel._formatNumberInvoice builds the base text from the number.
                    // A reprint suffix is appended only when C_NUMBER_PRINT is set and greater
                    // than zero. For example, with C_NUMBER_PRINT = 2 the result ends in "-CĐ
                    // (2)", while null or 0 adds nothing.
                    string s = FormReleaseModel._formatNumberInvoice(C_INVOICE_NUMBER.ToString());
                    if ((C_NUMBER_PRINT == null ? false : C_NUMBER_PRINT > 0))
                        s = s + "-CĐ (" + C_NUMBER_PRINT + ")";
                    return s;
                }
                return "";
            }
        }

        // Thời gian đồng bộ
        public int? C_TIME_SYNCHRONOUS { get; set; }
        // PK_SYNCHRONOUS
        public string PK_SYNCHRONOUS { get; set; }

        public bool IsDuplicate { get; set; }
        public string DuplicateNote { get; set; }

        // Email cũ trên GUI
        public string EmailOld { get; set; }

        // Hiển thị thời gian đồng bộ
        public string TimeSync_Display
        {
            get
            {
                // A null sync time gives an empty label, so rows that were never synced show a
                // blank cell.
                if (C_TIME_SYNCHRONOUS == null)
                    return "";
                // C_TIME_SYNCHRONOUS is read as milliseconds. For example, 3723456 ms becomes
                // TimeSpan 01:02:03.456, which the format below renders as "01h:02m:03s:456ms".
                // Hours come from TimeSpan.Hours, which holds only the hour part within a day.
                TimeSpan time = TimeSpan.FromMilliseconds(NumberUtils._attemptConvertInt(C_TIME_SYNCHRONOUS));
                string timeDisplay = string.Format("{0:D2}h:{1:D2}m:{2:D2}s:{3:D3}ms",
                   time.Hours,
                   time.Minutes,
                   time.Seconds,
                   time.Milliseconds);
                return timeDisplay;
            }
        }

        // Load lên trạng thái hóa đơn
        public string ProcessInvoiceStatusName
        {
            get
            {
                // The value starts as the original-invoice text, so an empty or unlisted process
                // status, HD_DIEU_CHINH_CK included, is labelled as an original invoice. Only the
                // seven codes below change it.
                string val = "Hóa đơn gốc";
                switch (vString._getValueToString(C_PROCESS_INVOICE_STATUS))
                {
                    case "HD_GOC": // Gốc
                        val = "Hóa đơn gốc";
                        break;
                    case "HD_BI_DIEU_CHINH":
                        val = "Hóa đơn bị điều chỉnh";
                        break;
                    case "HD_DIEU_CHINH": // Điều chỉnh
                        val = "Hóa đơn điều chỉnh";
                        break;
                    case "HD_BI_THAY_THE": // Bị thay thế
                        val = "Hóa đơn bị thay thế";
                        break;
                    case "HD_THAY_THE": // Thay thế
                        val = "Hóa đơn thay thế";
                        break;
                    case "HD_XOA": // Xoá
                        val = "Hóa đơn xóa bỏ";
                        break;
                    case "HD_CHUYEN_DOI": // Chuyển đổi
                        val = "Hóa đơn chuyển đổi";
                        break;
                }
                return val;
            }
        }
        // Kiểu điều chỉnh
        public string adjustment_type
        {
            get
            {
                // Maps the process status to a one-digit code: HD_GOC gives 1, HD_THAY_THE gives
                // 3, HD_DIEU_CHINH gives 5, HD_XOA gives 7 and HD_DIEU_CHINH_CK gives 9. Every
                // other status, including HD_BI_DIEU_CHINH, HD_BI_THAY_THE and HD_CHUYEN_DOI,
                // gives an empty string.
                string TypeFormTemplate = "";
                switch (vString._getValueToString(C_PROCESS_INVOICE_STATUS))
                {
                    case "HD_GOC": // Gốc
                        TypeFormTemplate = "1";
                        break;
                    case "HD_THAY_THE": // Thay thế
                        TypeFormTemplate = "3";
                        break;
                    case "HD_DIEU_CHINH": // Điều chỉnh
                        TypeFormTemplate = "5";
                        break;
                    case "HD_XOA": // Xoá
                        TypeFormTemplate = "7";
                        break;
                    case "HD_DIEU_CHINH_CK": // Điều chỉnh thông tin chiết khấu
                        TypeFormTemplate = "9";
                        break;
                }
                return TypeFormTemplate;
            }
        }

        public string QRCode { get; set; }
        public string GHI_CHU { get; set; }

        public string Status_receive_invoice
        {
            get
            {
                string val = "";

                // C_STATUS is checked first and wins. XUAT_LOI, GHI_TAM and CHO_KY each return
                // their own text whatever the receive status is, and only other statuses fall
                // through to the customer receive state.
                if (vString._getValueToString(C_STATUS) == "XUAT_LOI")
                {
                    return "Lỗi ký HĐ(Ký lại)";
                }
                else if (vString._getValueToString(C_STATUS) == "GHI_TAM")
                {
                    return "Ghi tạm";
                }
                else if (vString._getValueToString(C_STATUS) == "CHO_KY")
                {
                    return "Chờ ký";
                }
                else
                {
                    // This branch reads C_STATUS_RECEIVE_INV, not C_STATUS_RECEIVE_INVOICE. "1"
                    // means waiting for the customer and "2" means the customer received it. Any
                    // other value, including empty, shows as not yet sent to the customer.
                    switch (vString._getValueToString(C_STATUS_RECEIVE_INV))
                    {
                        case "1":
                            val = "Chờ k/h nhận";
                            break;
                        case "2":
                            val = "K/h đã nhận";
                            break;
                        default:
                            val = "Chưa gửi k/h";
                            break;
                    }
                    return val;
                }
            }
        }
        // Hiển thị trên lưới
        public string MauBienBan { get { return "Tải về"; } }

        // Check row có bị lỗi liên kết khi xóa => color dòng chữ lại thành đỏ
        public string XoaLoi { get; set; }

        public string C_PAY_TYPE_NAME { get; set; }   // Hình thức thanh toán từ function
        public string ChiTietHD { get; set; }// Nội dung chi tiết hóa đơn

        public bool DongY { get; set; }
        public bool TuChoi { get; set; }

        // Hiển thị thông tin điều động cho hàng nội bộ
        public string ThongTinDieuDong
        {
            get
            {
                // Joins up to four pieces, each added only when its source is non-empty, and each
                // of the first two carries its own trailing ", ". For example, number "12" alone
                // gives "Số: 12, ". The date piece uses dd/MM/yyyy. The last piece is gated on
                // C_DELIVERY_ORDER_BY like the one before it, so the issuer and the "về việc" text
                // appear together or not at all.
                string val = (vString._getValueToString(C_DELIVERY_ORDER_NUMBER) != "" ? "Số: " + C_DELIVERY_ORDER_NUMBER + ", " : "") +
                    (C_DELIVERY_ORDER_DATE != null ? "ngày " + C_DELIVERY_ORDER_DATE.Value.ToString("dd/MM/yyyy") + ", " : "") +
                    (vString._getValueToString(C_DELIVERY_ORDER_BY) != "" ? "của " + C_DELIVERY_ORDER_BY : "") +
                    (vString._getValueToString(C_DELIVERY_ORDER_BY) != "" ? " về việc " + C_DELIVERY_ORDER_CONTENT : "");
                return val;
            }
        }

        // Hiển thị thông tin vận chuyển cho hàng nội bộ
        public string ThongTinVanChuyen
        {
            get
            {
                // Same pattern: carrier, contract and vehicle are each added only when non-empty.
                // For example, only carrier "A" gives "Người vận chuyển: A, " with the trailing
                // separator kept. The vehicle piece has no separator because it comes last.
                string val = (vString._getValueToString(C_DELIVERY_BY) != "" ? "Người vận chuyển: " + C_DELIVERY_BY + ", " : "") +
                    (vString._getValueToString(C_TRANSPORTATION_CONTRACT) != "" ? "Theo hợp đồng số: " + C_TRANSPORTATION_CONTRACT + ", " : "") +
                    (vString._getValueToString(C_TRANSPORTATION_METHOD) != "" ? "Phương tiện vận chuyển: " + C_TRANSPORTATION_METHOD : "");
                return val;
            }
        }

        // Hiển thị thông tin đại lý cho hàng nội bộ
        public string ThongTinDaiLy
        {
            // The customer name is always included as it is. The tax code is added in brackets
            // only when it converts to non-empty text, so "X" with tax code "0101" gives "X
            // (0101)", and "X" without one gives just "X".
            get { return C_CUSTOMER_NAME + (vString._getValueToString(C_TAX_CODE) != "" ? " (" + C_TAX_CODE + ")" : ""); }
        }

        // Hiển thị thông tin kho cho hàng nội bộ
        public string ThongTinKho
        {
            // Always builds two lines split by "\n", even when a warehouse name is empty. The
            // second line begins with a space after the line break.
            get { return "- Kho xuất: " + C_FROM_WAREHOUSE_NAME + "\n - Kho nhập: " + C_TO_WAREHOUSE_NAME; }
        }

        public string ContentFile { get; set; }

        public string C_CUSTOMER_NAME_FIRST { get; set; }

        public string GroupName { get; set; }

        public string DepartmentName { get; set; }

        public string DepartmentMedicalExaminationName { get; set; }


        public decimal LotInvoiceOrder
        {
            // Turns the text lot number into a decimal, so lots compare by value: "10" sorts above
            // "9", where text order would put it first.
            get { return NumberUtils._attemptConvertDecimal(C_LOT_INVOICE); }
        }

        public string PathFileAttach { get; set; }

        public List<GoodsRelateInvoiceModel> _lstSanPham { get; set; }
        public List<AttachFileModel> listAttachFile { get; set; }
        public FormTypeModel _oFormTypeModel { get; set; }

        // Hàm hiển thị và xử lý in hóa đơn: có 3 kiểu hóa đơn 
        public string CustomerObject
        {
            get
            {
                // Checks are made in order. A non-empty customer name always means DOANH_NGHIEP.
                // Below that point the name is known to be empty, so status GIU_SO always yields
                // CA_NHAN. Any other status yields CA_NHAN when a contact address is set, and
                // KHACH_LE when it is not.
                if (vString._getValueToString(C_CUSTOMER_NAME) != "")
                    return "DOANH_NGHIEP";
                else
                {
                    if (vString._getValueToString(C_STATUS) == "GIU_SO") //Giữ số
                    {
                        if (vString._getValueToString(C_CUSTOMER_NAME) != "")
                            return "DOANH_NGHIEP";
                        else
                            return "CA_NHAN";
                    }
                    else
                    {
                        if (vString._getValueToString(C_CONTACT_ADRESS) != "")
                            return "CA_NHAN";

                        return "KHACH_LE";
                    }
                }
            }
        }

        public string CustomerNameDisplay
        {
            get
            {
                // When both names are set, equal names are shown once and different names are
                // shown as "A (B)", with the customer name first and the contact in brackets. When
                // only one name is set, that one is returned.
                if (vString._getValueToString(C_CUSTOMER_NAME) != "" && vString._getValueToString(C_CONTACT_NAME) != "")
                {
                    if (vString._getValueToString(C_CUSTOMER_NAME) == vString._getValueToString(C_CONTACT_NAME))
                        return vString._getValueToString(C_CUSTOMER_NAME);
                    return vString._getValueToString(C_CUSTOMER_NAME) + " (" + vString._getValueToString(C_CONTACT_NAME) + ")";
                }
                else
                {
                    if (vString._getValueToString(C_CONTACT_NAME) == "")
                        return vString._getValueToString(C_CUSTOMER_NAME);
                    else if (vString._getValueToString(C_CUSTOMER_NAME) == "")
                        return vString._getValueToString(C_CONTACT_NAME);
                    return "";
                }
            }
        }

        public string So_HD_Goc { get; set; }
        public DateTime? Ngay_HD_Goc { get; set; }

        public string So_HD_DieuChinh { get; set; }
        public DateTime? Ngay_HD_DieuChinh { get; set; }

        public string Invoice_Date { get; set; }
        public string Delivery_order_date { get; set; }

        public string NgayVB_Display { get; set; }
        public string NgayHuy_Display { get; set; }
        /// <summary>
        /// Leaves every field at its default. Display properties built on null text columns then
        /// depend on how vString._getValueToString treats null.
        /// </summary>
        public InvoiceModel()
        {
        }

        /// <summary>
        /// Copies the row field by field into this instance's inherited columns. Later edits to
        /// this model do not write back into _item's fields.
        /// </summary>
        public InvoiceModel(mysql_t_ihd_invoice _item)
        {
            // Text columns go through vString._getValueToString, so the label properties compare
            // the converted text with "".
            PK_INVOICE = vString._getValueToString(_item.PK_INVOICE);
            FK_ACCOUNT = vString._getValueToString(_item.FK_ACCOUNT);
            FK_INVOICE_ID = vString._getValueToString(_item.FK_INVOICE_ID);
            FK_ORIGINAL_INVOICE_ID = vString._getValueToString(_item.FK_ORIGINAL_INVOICE_ID);
            FK_FORM_RELEASE = vString._getValueToString(_item.FK_FORM_RELEASE);
            FK_USER = vString._getValueToString(_item.FK_USER);
            FK_USER_DELETE = vString._getValueToString(_item.FK_USER_DELETE);
            FK_APPROVER = vString._getValueToString(_item.FK_APPROVER);
            FK_CUSTOMER = vString._getValueToString(_item.FK_CUSTOMER);
            C_TAX_CODE = vString._getValueToString(_item.C_TAX_CODE);
            C_USER_DEPARTMENT = vString._getValueToString(_item.C_USER_DEPARTMENT);
            C_DEPARTMENT_MEDICAL_EXAMINATION = vString._getValueToString(_item.C_DEPARTMENT_MEDICAL_EXAMINATION);
            C_CUSTOMER_CODE = vString._getValueToString(_item.C_CUSTOMER_CODE);
            C_CUSTOMER_NAME = vString._getValueToString(_item.C_CUSTOMER_NAME);
            C_CUSTOMER_TYPE = vString._getValueToString(_item.C_CUSTOMER_TYPE);
            C_CUSTOMER_OBJECT = vString._getValueToString(_item.C_CUSTOMER_OBJECT);
            C_FREE_REDUCED = vString._getValueToString(_item.C_FREE_REDUCED);

            C_MONTH = vString._getValueToString(_item.C_MONTH);
            // Dates, amounts and nullable numbers are assigned directly, so a null in the row
            // stays null here. TimeSync_Display, Invoice_number_display and the delivery-date
            // piece depend on that nullability.
            C_FROM_DATE = _item.C_FROM_DATE;
            C_TO_DATE = _item.C_TO_DATE;
            C_INVOICE_DATE = _item.C_INVOICE_DATE;
            C_YEAR = vString._getValueToString(_item.C_YEAR);

            C_CONTACT_NAME = vString._getValueToString(_item.C_CONTACT_NAME);
            C_CONTACT_MOBILE = vString._getValueToString(_item.C_CONTACT_MOBILE);
            C_CONTACT_EMAIL = vString._getValueToString(_item.C_CONTACT_EMAIL);
            C_CONTACT_ADRESS = vString._getValueToString(_item.C_CONTACT_ADRESS);

            C_PLACES_EXPORT_INV_CODE = vString._getValueToString(_item.C_PLACES_EXPORT_INV_CODE);
            C_PLACES_EXPORT_INV_NAME = vString._getValueToString(_item.C_PLACES_EXPORT_INV_NAME);

            C_ACCOUNT_NUMBER = vString._getValueToString(_item.C_ACCOUNT_NUMBER);
            C_BANK_NUMBER = vString._getValueToString(_item.C_BANK_NUMBER);
            C_CLOCK_CODE = vString._getValueToString(_item.C_CLOCK_CODE);
            C_PEOPLE_NUM = vString._getValueToString(_item.C_PEOPLE_NUM);
            C_POINT_NUM = vString._getValueToString(_item.C_POINT_NUM);

            C_INVOICE_DATE = _item.C_INVOICE_DATE;
            C_CREATE_DATE = _item.C_CREATE_DATE;
            C_DELETE_DATE = _item.C_DELETE_DATE;
            C_LOT_INVOICE = vString._getValueToString(_item.C_LOT_INVOICE);
            // C_INVOICE_NUMBER keeps its original type and nullability because
            // Invoice_number_display tests it for null before converting it.
            C_INVOICE_NUMBER = _item.C_INVOICE_NUMBER;
            C_INVOICE_NUMBER_TEMPT = _item.C_INVOICE_NUMBER_TEMPT;
            C_CERTIFIED_ID = vString._getValueToString(_item.C_CERTIFIED_ID);
            C_VERIFY_INVOICE_CODE = vString._getValueToString(_item.C_VERIFY_INVOICE_CODE);
            C_MONEY_TYPE = vString._getValueToString(_item.C_MONEY_TYPE);
            C_EXCHANG_RATE = vString._getValueToString(_item.C_EXCHANG_RATE);
            C_PAY_TYPE = vString._getValueToString(_item.C_PAY_TYPE);

            C_NOTE_ON_INVOICE = vString._getValueToString(_item.C_NOTE_ON_INVOICE);
            C_PAYMENT_TERM = _item.C_PAYMENT_TERM;
            C_LOCAL_NOTE = vString._getValueToString(_item.C_LOCAL_NOTE);
            C_REASON = vString._getValueToString(_item.C_REASON);

            C_TOTAL_FOREIGN_CURRENCY = _item.C_TOTAL_FOREIGN_CURRENCY;
            C_TOTAL_NUMBER = _item.C_TOTAL_NUMBER;
            C_TOTAL = _item.C_TOTAL;
            C_TOTAL_DISCOUNT = _item.C_TOTAL_DISCOUNT;
            C_TOTAL_VAT5 = _item.C_TOTAL_VAT5;
            C_TOTAL_VAT10 = _item.C_TOTAL_VAT10;
            C_TOTAL_VAT_OTHER = _item.C_TOTAL_VAT_OTHER;
            C_TOTAL_VAT = _item.C_TOTAL_VAT;
            C_TOTAL_WITH_VAT = _item.C_TOTAL_WITH_VAT;
            C_TOTAL_OTHER = _item.C_TOTAL_OTHER;
            C_MONEY_TICKET = _item.C_MONEY_TICKET;
            C_MONEY_TICKET_RETURN = _item.C_MONEY_TICKET_RETURN;
            C_VAT_TICKET = _item.C_VAT_TICKET;
            C_TOTAL_VAT_TICKET = _item.C_TOTAL_VAT_TICKET;
            C_TOTAL_TICKET = _item.C_TOTAL_TICKET;
            C_TOTAL_PAYMENT = _item.C_TOTAL_PAYMENT;
            C_TOTAL_PAYMENT_WORD = _item.C_TOTAL_PAYMENT_WORD;

            // C_STATUS and C_PROCESS_INVOICE_STATUS drive Status_receive_invoice, CustomerObject,
            // ProcessInvoiceStatusName and adjustment_type, so changing how they are copied
            // changes all four labels.
            C_STATUS = vString._getValueToString(_item.C_STATUS);
            C_PROCESS_INVOICE_STATUS = vString._getValueToString(_item.C_PROCESS_INVOICE_STATUS);
            C_AUTO_VALUE = vString._getValueToString(_item.C_AUTO_VALUE);
            C_AUTO_VALUE_REVERSE = vString._getValueToString(_item.C_AUTO_VALUE_REVERSE);
            C_ORDER_CODE = vString._getValueToString(_item.C_ORDER_CODE);
            C_AUTO_PRINT = vString._getValueToString(_item.C_AUTO_PRINT);
            C_NUMBER_PRINT = _item.C_NUMBER_PRINT;
            C_ADJUSTED_FORM = vString._getValueToString(_item.C_ADJUSTED_FORM);
            C_ADJUSTED_TYPE = vString._getValueToString(_item.C_ADJUSTED_TYPE);

            C_ADDITIONAL_REFERENCE_DESC = vString._getValueToString(_item.C_ADDITIONAL_REFERENCE_DESC);
            C_ADDITIONAL_REFERENCE_DATE = _item.C_ADDITIONAL_REFERENCE_DATE;
            C_DATE_CONVERSION = _item.C_DATE_CONVERSION;
            C_USER_CONVERSION = vString._getValueToString(_item.C_USER_CONVERSION);

            // Both receive-status columns are copied, but only C_STATUS_RECEIVE_INV on the next
            // line is read by Status_receive_invoice.
            C_STATUS_RECEIVE_INVOICE = vString._getValueToString(_item.C_STATUS_RECEIVE_INVOICE);
            C_STATUS_RECEIVE_INV = vString._getValueToString(_item.C_STATUS_RECEIVE_INV);
            C_IP_RECEIVED = vString._getValueToString(_item.C_IP_RECEIVED);
            C_RECEIVED_DATE = _item.C_RECEIVED_DATE;
            C_DATA_ERROR_GW = vString._getValueToString(_item.C_DATA_ERROR_GW);

            // The delivery-order, carrier, contract and vehicle fields copied from here on feed
            // ThongTinDieuDong and ThongTinVanChuyen.
            C_DELIVERY_ORDER_NUMBER = vString._getValueToString(_item.C_DELIVERY_ORDER_NUMBER);
            C_DELIVERY_ORDER_DATE = _item.C_DELIVERY_ORDER_DATE;
            C_DELIVERY_ORDER_BY = vString._getValueToString(_item.C_DELIVERY_ORDER_BY);
            C_DELIVERY_ORDER_CONTENT = vString._getValueToString(_item.C_DELIVERY_ORDER_CONTENT);
            C_DELIVERY_BY = vString._getValueToString(_item.C_DELIVERY_BY);
            C_TRANSPORTATION_CONTRACT = vString._getValueToString(_item.C_TRANSPORTATION_CONTRACT);
            C_TRANSPORTATION_METHOD = vString._getValueToString(_item.C_TRANSPORTATION_METHOD);
            C_FROM_WAREHOUSE = vString._getValueToString(_item.C_FROM_WAREHOUSE);
            C_TO_WAREHOUSE = vString._getValueToString(_item.C_TO_WAREHOUSE);
            // The warehouse names, not the warehouse codes above them, are what ThongTinKho shows.
            C_FROM_WAREHOUSE_NAME = vString._getValueToString(_item.C_FROM_WAREHOUSE_NAME);
            C_TO_WAREHOUSE_NAME = vString._getValueToString(_item.C_TO_WAREHOUSE_NAME);
            C_DELIVERY_DATE = _item.C_DELIVERY_DATE;
            C_CONTENT = vString._getValueToString(_item.C_CONTENT);
            C_DELIVERY_USER = vString._getValueToString(_item.C_DELIVERY_USER);

            C_INVOICE_ID_CRM = vString._getValueToString(_item.C_INVOICE_ID_CRM);
            C_INVOICE_SOURCE = vString._getValueToString(_item.C_INVOICE_SOURCE);
            C_INVOICE_SOURCE_CRM = vString._getValueToString(_item.C_INVOICE_SOURCE_CRM);
            C_LINK_FILE = vString._getValueToString(_item.C_LINK_FILE);

            C_RECEIPTS_NO = vString._getValueToString(_item.C_RECEIPTS_NO);
            C_BOOK_NO = vString._getValueToString(_item.C_BOOK_NO);
            C_STRUCTURE_DECIMAL = vString._getValueToString(_item.C_STRUCTURE_DECIMAL);
            C_TRANSPORT_NUMBER = vString._getValueToString(_item.C_TRANSPORT_NUMBER);
            C_TRAIN_NAME = vString._getValueToString(_item.C_TRAIN_NAME);
            C_ADDRESS_EXPORT_INV = vString._getValueToString(_item.C_ADDRESS_EXPORT_INV);

            // Flags and the buyer-sign marker are copied without conversion, while the signed date
            // is copied as text through the string helper.
            C_IS_BUYER_SIGN = _item.C_IS_BUYER_SIGN;
            C_BUYER_SIGNED_DATE = vString._getValueToString(_item.C_BUYER_SIGNED_DATE);
            C_BUYER_SIGNED_NAME = vString._getValueToString(_item.C_BUYER_SIGNED_NAME);
            C_UNIT_INFO = vString._getValueToString(_item.C_UNIT_INFO);
            C_EXPORT_FORM = vString._getValueToString(_item.C_EXPORT_FORM);
            C_DRIVERS_NAME = vString._getValueToString(_item.C_DRIVERS_NAME);
            C_CAR_REGISTERED_NO = vString._getValueToString(_item.C_CAR_REGISTERED_NO);
            C_XML_DATA = vString._getValueToString(_item.C_XML_DATA);
            C_ID_EXCEL = vString._getValueToString(_item.C_ID_EXCEL);

            C_IS_ONLY_DISCOUNT = _item.C_IS_ONLY_DISCOUNT;
            C_INVOICE_DATE_ORI = _item.C_INVOICE_DATE_ORI;
            C_INVOICE_NUMBER_ORI = _item.C_INVOICE_NUMBER_ORI;
            C_INVOICE_FORM_ORI = vString._getValueToString(_item.C_INVOICE_FORM_ORI);
            C_SYMBOL_ORI = vString._getValueToString(_item.C_SYMBOL_ORI);
            C_SWITCH_STATUS = vString._getValueToString(_item.C_SWITCH_STATUS);

            C_NOT_VIEW_DETAIL_ORI = _item.C_NOT_VIEW_DETAIL_ORI;
            C_IS_CHANGE_CLOCK_CODE = _item.C_IS_CHANGE_CLOCK_CODE;

            // The tax-reduction amounts, rate and the VAT8 total are copied unchanged. Nothing in
            // this class derives or checks them.
            C_DOB = _item.C_DOB;
            C_GIAM_THUE_ND92 = _item.C_GIAM_THUE_ND92;
            C_GIAM_THUE_NQ43 = _item.C_GIAM_THUE_NQ43;
            C_TIEN_GIAM_THUE_ND92 = _item.C_TIEN_GIAM_THUE_ND92;
            C_TIEN_GIAM_THUE_NQ43 = _item.C_TIEN_GIAM_THUE_NQ43;
            C_RATE_PERCENT = _item.C_RATE_PERCENT;
            C_TOTAL_VAT8 = _item.C_TOTAL_VAT8;
        }

    }

}
