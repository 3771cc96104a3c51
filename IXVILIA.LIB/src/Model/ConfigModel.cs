/*
 * Holds the program's system settings and loads them from the CONFIG store, where the whole object
 * is kept as XML in a row named SYSTEM_PARA_NEW. _getSystemPara reads that row, turns the XML into
 * an object, then fills defaults and derived values: empty HSM sections, a page size of 30,
 * decoded HSM passwords, a forced permission to change invoice dates, and the two decimal-format
 * strings. Those format strings come from their own CONFIG rows or are built from
 * AfterDecimalNumber. TimeAutoExportInvoice, objHsmUtimaco and objHsmMini are nested parts of the
 * same XML. Every class offers a shallow Clone and a _cloneList that accepts null.
 */
using IXVILIA.LIB.Library;
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;

namespace IXVILIA.LIB.Model
{
    /// <summary>
    /// Đây là Model dữ liệu cho bảng CONFIG.
    /// </summary>
    public class objSystemPara : ICloneable
    {

        /// <summary>
        /// The value read from the XML does not last. _getSystemPara overwrites it with the
        /// PK_CONFIG key of the row the settings were loaded from.
        /// </summary>
        public string PK_ID
        {
            get;
            set;
        }
        /// <summary>
        /// Gets or sets the C_DECIMAL_SYMBOL_COMMA.
        /// </summary>
        public bool DecimalSymbolComma
        {
            get; set;
        }
        /// <summary>
        /// Gets or sets the C_VIEW_BEFORE_PRINT.
        /// </summary>
        public bool ViewBeforePrint
        {
            get;
            set;
        }
        /// <summary>
        /// Gets or sets the C_TIME_AUTO_SYCHRONIZATION_INVOICE.
        /// </summary>
        public int TimeAutoSynchronousReceiveInvoice
        {
            get;
            set;
        }
        /// <summary>
        /// Gets or sets the C_TIME_SYNCHRONOUS_INVOICE_BUY.
        /// </summary>
        public int TimeSynInvoiceBuy
        {
            get;
            set;
        }
        /// <summary>
        /// Gets or sets the C_TIME_SYNCHRONOUS_INVOICE_OUT.
        /// </summary>
        public int TimeSynchronousInvoice
        {
            get;
            set;
        }
        /// <summary>
        /// Gets or sets the C_NUMBER_SYNCHRONOUS_INVOICE.
        /// </summary>
        public int NumberSynchronousInvoice
        {
            get;
            set;
        }
        /// <summary>
        /// Gets or sets the C_AUTOMATIC_SENDING_MAIL_AFTER_ISSUE_INVOICE.
        /// </summary>
        public bool IsAlwaysSendEmailAfterExport
        {
            get;
            set;
        }
        /// <summary>
        /// Gets or sets the C_AUTO_CONVERT_INVOICE_1.
        /// </summary>
        public bool IsVersionTax
        {
            get;
            set;
        }
        /// <summary>
        /// Gets or sets the C_IS_DISPLAY_NO_VAT.
        /// </summary>
        public bool IsDisplayNoVat
        {
            get; set;
        }
        /// <summary>
        /// Gets or sets the C_ISDISPLAY_PROGRAM.
        /// </summary>
        public bool IsDisplayPromotion
        {
            get;
            set;
        }
        /// <summary>
        /// Gets or sets the C_IS_TOTAL_NO_VAT.
        /// </summary>
        public bool IsNotTotalVat
        {
            get;
            set;
        }
        /// <summary>
        /// Gets or sets the C_AUTO_CREATE_MONTHLY_CANCELLATION_OF_INVOICE.
        /// </summary>
        public bool IsAutoCreateCancelReport
        {
            get;
            set;
        }
        /// <summary>
        /// Gets or sets the C_AUTO_CONVERT_INVOICE_1.
        /// </summary>
        public bool IsConvertInvoiceOne
        {
            get;
            set;
        }
        /// <summary>
        /// Gets or sets the C_IS_NOT_DISPLAY_PRINTER.
        /// </summary>
        public bool IsNotDisplayPrinter
        {
            get;
            set;
        }
        /// <summary>
        /// Gets or sets the C_IS_SHOW_PRINTER_MONEY.
        /// </summary>
        public bool IsMoneyCurrency
        {
            get;
            set;
        }
        /// <summary>
        /// Gets or sets the C_ALLOW_CHANGE_DATE.
        /// </summary>
        public bool IsAllowChangeInvDate
        {
            get;
            set;
        }
        /// <summary>
        /// Gets or sets the C_IS_PLACE_INVOICE.
        /// </summary>
        public bool IsPlaceInvoice
        {
            get;
            set;
        }
        /// <summary>
        /// Gets or sets the C_IS_ADJUST_MANY_INVOICE.
        /// </summary>
        public bool IsAdjustManyInvoice
        {
            get;
            set;
        }
        /// <summary>
        /// Gets or sets the C_IS_SORT_ORDER_BY.
        /// </summary>
        public bool IsSortOrderBy
        {
            get;
            set;
        }
        /// <summary>
        /// Gets or sets the C_IS_NOT_CUSTOMER.
        /// </summary>
        public bool IsNotCustomer
        {
            get;
            set;
        }
        /// <summary>
        /// Gets or sets the C_IS_CONSIGNMENT.
        /// </summary>
        public bool IsConsignment
        {
            get;
            set;
        }
        /// <summary>
        /// Gets or sets the C_IS_RECEPT_NO.
        /// </summary>
        public bool IsReceptNo
        {
            get;
            set;
        }
        /// <summary>
        /// Gets or sets the C_IS_ESTATE.
        /// </summary>
        public bool IsEstate
        {
            get;
            set;
        }
        /// <summary>
        /// Gets or sets the C_IS_READ_INVOICE_XML.
        /// </summary>
        public bool IsTextIle
        {
            get;
            set;
        }
        /// <summary>
        /// Gets or sets the C_ISDISPLAY_DISCOUNT.
        /// </summary>
        public bool IsInvoiceDiscount
        {
            get;
            set;
        }
        /// <summary>
        /// Gets or sets the C_IS_LOAD_INFOR_UNIT.
        /// </summary>
        public bool IsLoadInforUnit
        {
            get;
            set;
        }
        /// <summary>
        /// Gets or sets the C_IS_READ_FILE_DB.
        /// </summary>
        public bool IsReadFileFromDB
        {
            get;
            set;
        }
        /// <summary>
        /// Gets or sets the C_IS_SIGN_CENTER.
        /// </summary>
        public bool IsSignCenter
        {
            get;
            set;
        }
        /// <summary>
        /// Gets or sets the C_ADRESS_PORT_E.
        /// </summary>
        public string AddressPortE
        {
            get;
            set;
        }
        /// <summary>
        /// Gets or sets the C_STRUCTURE_DECIMAL.
        /// </summary>
        public string C_STRUCTURE_DECIMAL
        {
            // Text made of NAME-digits entries separated by semicolons, such as SO_LUONG-2;.
            // _getSystemPara takes it from the STRUCTURE_DECIMAL row when one exists, and
            // otherwise builds it from AfterDecimalNumber.
            get;
            set;
        }
        /// <summary>
        /// Gets or sets the C_STRUCTURE_DECIMAL_NTE.
        /// </summary>
        public string StructureDecimalNte
        {
            // Same NAME-digits format as C_STRUCTURE_DECIMAL. _getSystemPara copies the main
            // format into it when no STRUCTURE_DECIMAL_NTE row exists.
            get;
            set;
        }
        /// <summary>
        /// Gets or sets the C_IS_PAGING.
        /// </summary>
        public bool IsPaging
        {
            get;
            set;
        }
        /// <summary>
        /// Gets or sets the C_PAGING_SIZE.
        /// </summary>
        public int PageSizeInvoice
        {
            get;
            set;
        }
        /// <summary>
        /// Gets or sets the C_IS_INTEGRATED_CRM.
        /// </summary>
        public bool IsIntegratedCrm
        {
            get;
            set;
        }
        /// <summary>
        /// Gets or sets the C_TYPE_INTEGRATED_CRM.
        /// </summary>
        public string TypeIntegratedCrm
        {
            get;
            set;
        }
        /// <summary>
        /// Gets or sets the NAME_SERVER.
        /// </summary>
        public string ServernameDB
        {
            get;
            set;
        }
        /// <summary>
        /// Gets or sets the C_NAME_DB.
        /// </summary>
        public string NameDB
        {
            get;
            set;
        }
        /// <summary>
        /// Gets or sets the C_USER_DB.
        /// </summary>
        public string UsernameDB
        {
            get;
            set;
        }
        /// <summary>
        /// Gets or sets the C_PASSWORD_DB.
        /// </summary>
        public string PasswordDB
        {
            get;
            set;
        }
        /// <summary>
        /// Gets or sets the C_TABLE_INVOICE_DB.
        /// </summary>
        public string TableInvoiceDB
        {
            get;
            set;
        }
        /// <summary>
        /// Gets or sets the C_TABLE_INVOICE_DETAIL_DB.
        /// </summary>
        public string TableInvoiceDetailDB
        {
            get;
            set;
        }
        /// <summary>
        /// Gets or sets the C_DISPLAY_PERCENT_VAT.
        /// </summary>
        public bool IsDisplayPercentVat
        {
            get;
            set;
        }
        /// <summary>
        /// Gets or sets the ConnStringDb
        /// </summary>
        public string ConnStringDb
        {
            get
            {
                // Rebuilt on every read from the four database properties, each passed through
                // vString._getValueToString. For example, server S, database D, user U and
                // password P give server=S;Initial Catalog=D;Persist Security Info=True;User
                // ID=U;Password=P;. The values are placed in the text as they are, without
                // quoting.
                return "server=" +vString._getValueToString(this.ServernameDB) + ";" + "Initial Catalog=" + vString._getValueToString(this.NameDB) + ";" + "Persist Security Info=True;" + "User ID=" + vString._getValueToString(this.UsernameDB) + ";" + "Password=" + vString._getValueToString(this.PasswordDB) + ";";
            }
        }
        /// <summary>
        /// Link api Crm
        /// </summary>
        public string ApiCrm
        {
            get;
            set;
        }
        /// <summary>
        /// Username đăng nhập server Crm
        /// </summary>
        public string UsernameCrm
        {
            get;
            set;
        }
        /// <summary>
        /// Pass đăng nhập server Crm
        /// </summary>
        public string PasswordCrm
        {
            get;
            set;
        }
        /// <summary>
        /// Key Crm
        /// </summary>
        public string KeyCrm
        {
            get;
            set;
        }
        /// <summary>
        /// Số tiền phải đóng trong tháng
        /// </summary>
        public decimal MoneyOfMonth
        {
            get;
            set;
        }
        /// <summary>
        /// Số tháng đóng trong năm
        /// </summary>
        public int NumberMonthOfYear
        {
            get;
            set;
        }
        /// <summary>
        /// Thời gian bắt đầu đóng hàng tháng
        /// </summary>
        public string MonthStart
        {
            get;
            set;
        }
        /// <summary>
        /// Thời gian kết thúc đóng hàng tháng
        /// </summary>
        public string MonthEnd
        {
            get;
            set;
        }
        /// <summary>
        /// Gets or sets the C_DECIMAL_RDLC.
        /// </summary>
        public int AfterDecimalNumber
        {
            // _getSystemPara uses this as the digit count for every entry of the decimal structure
            // it builds, except VAT, which is fixed at 0.
            get;
            set;
        }
        /// <summary>
        /// Gets or sets the C_DISPLAY_PROVISIONS_ON_ACCOUNTS.
        /// </summary>
        public bool IsSynchronousInvoiceAfter
        {
            get;
            set;
        }
        /// <summary>
        /// C_MERGER_INVOICE
        /// </summary>
        public bool IsMergeReceipt
        {
            get;
            set;
        }
        /// <summary>
        /// Gộp A6 ra A5
        /// </summary>
        public bool IsMergeReceiptA6ToA5
        {
            get;
            set;
        }
        /// <summary>
        /// IsRound
        /// </summary>
        public bool IsRound
        {
            get;
            set;
        }
        /// <summary>
        /// C_ROUND_NUMBER
        /// </summary>
        public string RoundNumber
        {
            get;
            set;
        }
        /// <summary>
        /// Gets or sets the C_TEMPLATE_TYPE.
        /// </summary>
        public string TemplateType
        {
            get;
            set;
        }
        /// <summary>
        /// Gets or sets the C_NOTIFI_TO_USER.
        /// </summary>
        public string NotifiToUser
        {
            get;
            set;
        }
        /// <summary>
        /// Gets or sets the C_IS_TEST_SYSTEM.
        /// </summary>
        public bool IsTestSystem
        {
            get;
            set;
        }
        /// <summary>
        /// IsHSM
        /// </summary>
        public bool IsHSM
        {
            get;
            set;
        }

        /// <summary>
        /// HsmType
        /// </summary>
        public string HsmType
        {
            get;
            set;
        }
        /// <summary>
        /// IsTimeClient
        /// </summary>
        public bool IsTimeClient
        {
            get;
            set;
        }
        /// <summary>
        /// C_IS_USE_FORM_CONVERT
        /// </summary>
        public bool IsUseFormConvert
        {
            get;
            set;
        }
        /// <summary>
        /// C_IS_STOP_SYN_INVOICE_PURCHASE
        /// </summary>
        public bool IsStopSynchronousInvoice
        {
            get;
            set;
        }
        /// <summary>
        /// C_EXPORT_SERIES_INVOICE
        /// </summary>
        public bool IsExportSeriesInvoice
        {
            get;
            set;
        }
        /// <summary>
        /// Có tách hóa đơn tổng hợp hay không?
        /// </summary>
        public bool IsGroupInvoice
        {
            get;
            set;
        }
        /// <summary>
        /// Kiểm tra có dùng biên lai không?
        /// </summary>
        public bool IsUseBienLai
        {
            get;
            set;
        }
        /// <summary>
        /// Có dùng chứng từ kiểm tra CHỨNG TỪ THU  BẢO HIỂM             <PO_DEBIT_CREDIT_TAX_CARD> hay không?
               /// </summary>
        public bool IsUseBienLai1
        {
            get;
            set;
        }
        /// <summary>
        /// Có sử dụng phiếu thu hay không
        /// </summary>
        public bool IsUsePhieuThu
        {
            get;
            set;
        }
        /// <summary>
        /// C_FORM_RELEASE_DEFAULT
        /// </summary>
        public string FormReleaseDefault
        {
            get;
            set;
        }
        /// <summary>
        /// Gets or sets the C_DISPLAY_PROVISIONS_ON_ACCOUNTS.
        /// </summary>
        public bool IsDisplayProvisionsOnAccounts
        {
            get;
            set;
        }
        /// <summary>
        /// Có ký sau hay không
        /// </summary>
        public bool IsSignAfter
        {
            get;
            set;
        }
        /// <summary>
        /// Có tự thêm đoạn tiền bằng chữ vào chi tiết hóa đơn ứng với trường dữ liệu nào hay không
        /// </summary>
        public bool IsAddPrice
        {
            get;
            set;
        }
        /// <summary>
        /// Có hiển thị bảng chuyển đổi hóa đơn hay không
        /// </summary>
        public bool IsNoDisplayConvert
        {
            get;
            set;
        }
        /// <summary>
        /// Có hiển thị bảng chữ ký điện tử hay không
        /// </summary>
        public bool IsNoDisplaySign
        {
            get;
            set;
        }
        /// <summary>
        /// Có hiển thị thông tin tiền tệ trên hóa đơn hay không
        /// </summary>
        public bool IsAddMoney
        {
            get;
            set;
        }
        /// <summary>
        /// Mẫu 7, Mẫu 8 có hiển thị tổng thanh toán không bao gồm thuế hay không
        /// </summary>
        public bool IsAddTotalNoVat
        {
            get;
            set;
        }
        /// <summary>
        /// Mẫu 7, Mẫu 8 có hiển thị tổng thuế hay không
        /// </summary>
        public bool IsAddTotalVat
        {
            get;
            set;
        }
        /// <summary>
        /// Mẫu 7, Mẫu 8 có hiển thị tổng thanh toán sau thuế hay không
        /// </summary>
        public bool IsAddTotalPayment
        {
            get;
            set;
        }
        /// <summary>
        /// Mẫu 7, Mẫu 8 có hiển thị tổng thanh toán không bao gồm thuế cho từng sản phẩm không
        /// </summary>
        public bool IsAddTotalPaymentProduct
        {
            get;
            set;
        }
        /// <summary>
        /// Mẫu 7, Mẫu 8 có hiển thị thuế cho từng sản phẩm không
        /// </summary>
        public bool IsAddTotalVatProduct
        {
            get;
            set;
        }
        /// <summary>
        /// Có hiển thị chiết khấu hay không
        /// </summary>
        public bool IsDiscount
        {
            get;
            set;
        }
        /// <summary>
        /// Cho phép xuất hóa đơn ở nhiều vị trí khác nhau hay không
        /// </summary>
        public bool IsMultipleLocationsExport
        {
            get;
            set;
        }
        /// <summary>
        /// Tự động xuất hóa đơn vào thời gian nào trong ngày
        /// </summary>
        public bool IsAutoExportInvoice
        {
            get;
            set;
        }
        /// <summary>
        /// Ngày thứ 2 có tự động xuất hóa đơn hay không
        /// </summary>
        public bool IsAutoExportInvoiceT2
        {
            get;
            set;
        }
        /// <summary>
        /// Ngày thứ 3 có tự động xuất hóa đơn hay không
        /// </summary>
        public bool IsAutoExportInvoiceT3
        {
            get;
            set;
        }
        /// <summary>
        /// Ngày thứ 4 có tự động xuất hóa đơn hay không
        /// </summary>
        public bool IsAutoExportInvoiceT4
        {
            get;
            set;
        }
        /// <summary>
        /// Ngày thứ 5 có tự động xuất hóa đơn hay không
        /// </summary>
        public bool IsAutoExportInvoiceT5
        {
            get;
            set;
        }
        /// <summary>
        /// Ngày thứ 6 có tự động xuất hóa đơn hay không
        /// </summary>
        public bool IsAutoExportInvoiceT6
        {
            get;
            set;
        }
        /// <summary>
        /// Ngày thứ 7 có tự động xuất hóa đơn hay không
        /// </summary>
        public bool IsAutoExportInvoiceT7
        {
            get;
            set;
        }

        /// <summary>
        /// Ngày chủ nhật có tự động xuất hóa đơn hay không
        /// </summary>
        public bool IsAutoExportInvoiceCN
        {
            get;
            set;
        }
        /// <summary>
        /// Đăng nhập bằng tk người bán hay tk kế toán
        /// </summary>
        public bool IsLoginBySeller
        {
            get
            {
                // Checked against the file system on every read, so the result follows the file
                // appearing or disappearing while the program runs. The file name is appended
                // directly to Publib.PathFileAdmin, so that path must end with a directory
                // separator. Any exception, such as one from an invalid path, yields false instead
                // of propagating.
                try
                {
                    //Nếu file tồn tại thì trả về true
                    //Ngược lại thì false
                    if (File.Exists(Publib.PathFileAdmin + "LoginBySeller.txt")) return true;
                    return false;
                }
                catch
                {
                    return false;
                }
            }
        }

        /// <summary>
        /// Times of day for automatic export. _getSystemPara assigns 12:00 and 17:00 only in its
        /// list-reading branch. Otherwise it keeps whatever the XML held, which may be null.
        /// </summary>
        public List<TimeAutoExportInvoice> _lstTimeAutoExport { get; set; }
        /// <summary>
        /// _getSystemPara replaces both HSM sections with empty instances when the parsed XML lacks
        /// them, so after a parsed load their fields can be read without a null check. When no
        /// settings row exists, both stay null.
        /// </summary>
        public objHsmUtimaco _objHsmUtimaco { get; set; }
        public objHsmMini _objHsmMini { get; set; }

        /// <summary>
        /// Thông tin link tạo tk người mua
        /// </summary>
        public bool IsLinkApiCapTaiKhoanNguoiMua { get; set; }
        public string LinkApiCapTaiKhoanNguoiMua { get; set; }
        public string UserApiCapTaiKhoanNguoiMua { get; set; }
        public string PassApiCapTaiKhoanNguoiMua { get; set; }
        public bool IsViewPoNo { get; set; }
        /// <summary>
        /// Hiển thị số lượng item trong list
        /// </summary>
        public bool IsViewItemsNumber { get; set; }
        /// <summary>
        /// Hiển thị tiền tệ trong list
        /// </summary>
        public bool IsViewMoneyTypeInList { get; set; }
        /// <summary>
        /// Phiên bản chi tiết gồm có Tên hàng hóa, dịch vụ
        /// </summary>
        public bool IsIndexText { get; set; }
        /// <summary>
        /// Có hiển thị bảo vệ môi trường trên lưới hay không
        /// </summary>
        public bool IsEnviromentProtection { get; set; }

        /// <summary>
        /// Có sử dụng ngày lập và ngày ký giống nhau không
        /// </summary>
        public bool IsTransactionDate { get; set; }

        /// <summary>
        /// Đọc tiếng việt/tiếng anh
        /// </summary>
        public bool IsReadEnglish { get; set; }
        /// <summary>
        /// Đực tiền lẻ sau dấu phẩy 4 chữ số (số).
        /// </summary>
        public bool IsReadMoneyFour { get; set; }
        /// <summary>
        /// Có ký từ xa hay không
        /// </summary>
        public bool IsRemoteSigning { get; set; }
        /// <summary>
        /// Thỏa thuận chữ ký số
        /// </summary>
        public string AgreementUUID { get; set; }
        /// <summary>
        /// C-A: You agree for your signing certificate credentials to be used by the service provider’s hosted signing service. This means the service provider will always have access to your signing certificate’s protected key.C-P: Same as C-A except that PIN protection is additionally used by the service provider to protect the user’s signing certificate key.C-S: You agree for your signing certificate credentials to be used by the service provider’s hosted signing service. However, each time a signature is invoked, the user must reestablish the connection with the service provider, with the user intervening and approving each activation.C-PS: Same as C-S except that PIN protection is additionally used by the user to protect their signing certificate key.
        /// </summary>
        public string AuthMode { get; set; }
        /// <summary>
        /// EXPLICT or IMPLICIT
        /// </summary>
        public string AuthorizeCode { get; set; }

        #region Consructor
        /// <summary>
        /// Construct a Config object with default value
        /// </summary>
        public objSystemPara()
        {

        }
        #endregion
        #region Member Method

        /// <summary>
        /// Shallow copy. Value fields and strings are copied, but _lstTimeAutoExport,
        /// _objHsmUtimaco and _objHsmMini stay shared with the original, so editing them through
        /// the clone also changes the source object.
        /// </summary>
        public object Clone()
        {
            return this.MemberwiseClone();
        }
        /// <summary>
        /// Returns a new list even for null input. Each item is cloned shallowly, so the nested
        /// export-time list and HSM objects remain shared between the source and the copy.
        /// </summary>
        public static List<objSystemPara> _cloneList(List<objSystemPara> lst)
        {
            List<objSystemPara> lstReturn_ = new List<objSystemPara>();
            if (lst != null)
            {
                lst.ForEach(delegate (objSystemPara currentItem)
                {
                    lstReturn_.Add((objSystemPara)currentItem.Clone());
                });
            }
            return lstReturn_;
        }
        /// <summary>
        /// Loads the settings through ConfigModel._loadDataByName. If no SYSTEM_PARA_NEW row
        /// exists, or the XML yields null, the result is a bare new objSystemPara with none of the
        /// defaults below. The loop repeats only after the list-reading branch has saved a
        /// rewritten row successfully, and the next pass reads that row back.
        /// </summary>
        public static objSystemPara _getSystemPara(objSettings _objSettings)
        {
            // Chooses how the XML is read. True parses it directly into one object. False reads it
            // as a list under Xml._pathRootXml, takes the first item, and then saves the result
            // back with default export times.
            bool blnIsConvert_ = true;
            // The loop has no exit condition; it ends only through the return at its bottom, and a
            // pass is repeated only by the continue after a successful save.
            while (true)
            {
                // A fresh object is made on each pass, so nothing from an earlier pass carries
                // into the next one.
                objSystemPara objSystemPara_ = new objSystemPara();
                // Only the first row with this name is used; any further rows with the same name
                // are ignored.
                List<ConfigModel> lstConfigModel_ = ConfigModel._loadDataByName(_objSettings, "SYSTEM_PARA_NEW");
                if (lstConfigModel_ != null && lstConfigModel_.Count > 0)
                {
                    ConfigModel objConfigModel_ = lstConfigModel_[0];
                    if (blnIsConvert_)
                        objSystemPara_ = Xml._createObjByXML<objSystemPara>(objConfigModel_.C_VALUE, new objSystemPara());
                    else
                        objSystemPara_ = Xml._createListObject<objSystemPara>(objConfigModel_.C_VALUE, objSystemPara_, Xml._pathRootXml).FirstOrDefault();
                    // A null result means the XML gave no object. The else branch then returns a
                    // bare instance, skipping every default and derived value below.
                    if (objSystemPara_ != null)
                    {
                        // These two null checks must run before the password steps below, which
                        // dereference both HSM objects.
                        if (objSystemPara_._objHsmUtimaco == null)
                            objSystemPara_._objHsmUtimaco = new objHsmUtimaco();
                        if (objSystemPara_._objHsmMini == null)
                            objSystemPara_._objHsmMini = new objHsmMini();
                        objSystemPara_.PK_ID = objConfigModel_.PK_CONFIG;
                        if (vString._getValueToString(objSystemPara_.ViewBeforePrint) == "")
                            objSystemPara_.ViewBeforePrint = true;
                        // A stored 0 loads as 30. Any other value, negatives included, is kept as
                        // stored.
                        if (objSystemPara_.PageSizeInvoice == 0)
                            objSystemPara_.PageSizeInvoice = 30;
                        // Each HSM password goes through Security._base64Decode only when its
                        // string form is non-empty, so a null or empty password is left alone and
                        // never decoded. After this step the returned object holds the decoded
                        // passwords.
                        if (vString._getValueToString(objSystemPara_._objHsmUtimaco.PassHSM) != "")
                            objSystemPara_._objHsmUtimaco.PassHSM =Security._base64Decode(objSystemPara_._objHsmUtimaco.PassHSM);
                        //Nếu file HSM mini != ""
                        if (vString._getValueToString(objSystemPara_._objHsmMini.PasswordDV) != "")
                            objSystemPara_._objHsmMini.PasswordDV = Security._base64Decode(objSystemPara_._objHsmMini.PasswordDV);
                        if (vString._getValueToString(objSystemPara_._objHsmMini.PasswordP12) != "")
                            objSystemPara_._objHsmMini.PasswordP12 = Security._base64Decode(objSystemPara_._objHsmMini.PasswordP12);
                        if (vString._getValueToString(objSystemPara_._objHsmMini.PasswordNCC) != "")
                            objSystemPara_._objHsmMini.PasswordNCC = Security._base64Decode(objSystemPara_._objHsmMini.PasswordNCC);
                        // Forces the flag to true whenever it is false, so after a parsed load it
                        // is always true and the stored value has no effect.
                        if (!objSystemPara_.IsAllowChangeInvDate)
                            objSystemPara_.IsAllowChangeInvDate = true;
                        // Stays empty exactly when a STRUCTURE_DECIMAL row was found. The NTE
                        // fallback below relies on this to decide which source to copy.
                        string strStructureDecimal_ = "";
                        // The two decimal-format rows are looked up separately by name, and only
                        // the first of each is used. Either one may be missing.
                        ConfigModel objStructureDecimal_ = ConfigModel._loadDataByName(_objSettings, "STRUCTURE_DECIMAL").FirstOrDefault();
                        ConfigModel objStructureDecimalNte_ = ConfigModel._loadDataByName(_objSettings, "STRUCTURE_DECIMAL_NTE").FirstOrDefault();
                        if (objStructureDecimal_ == null)
                        {
                            // With no STRUCTURE_DECIMAL row, the format is built as one
                            // NAME-digits; entry per amount field, in the fixed order of these
                            // lines. For example, if AfterDecimalNumber converts to 2, the text
                            // begins
                            // SO_LUONG-2;DONGIA_NT-2;DON_GIA-2;THANH_TIEN-2;VAT-0;TY_LE_CK-2; and
                            // ends PHI_BVMT-2;.
                            strStructureDecimal_ = "SO_LUONG-" + NumberUtils._attemptConvertInt(objSystemPara_.AfterDecimalNumber) + ";";
                            strStructureDecimal_ = strStructureDecimal_ + "DONGIA_NT-" + NumberUtils._attemptConvertInt(objSystemPara_.AfterDecimalNumber) + ";";
                            strStructureDecimal_ = strStructureDecimal_ + "DON_GIA-" + NumberUtils._attemptConvertInt(objSystemPara_.AfterDecimalNumber) + ";";
                            strStructureDecimal_ = strStructureDecimal_ + "THANH_TIEN-" + NumberUtils._attemptConvertInt(objSystemPara_.AfterDecimalNumber) + ";";
                            // VAT is always written with 0 digits, whatever AfterDecimalNumber is.
                            strStructureDecimal_ = strStructureDecimal_ + "VAT-0;";
                            strStructureDecimal_ = strStructureDecimal_ + "TY_LE_CK-" + NumberUtils._attemptConvertInt(objSystemPara_.AfterDecimalNumber) + ";";
                            strStructureDecimal_ = strStructureDecimal_ + "TIEN_CHIETKHAU-" + NumberUtils._attemptConvertInt(objSystemPara_.AfterDecimalNumber) + ";";
                            strStructureDecimal_ = strStructureDecimal_ + "TIEN_THUE-" + NumberUtils._attemptConvertInt(objSystemPara_.AfterDecimalNumber) + ";";
                            strStructureDecimal_ = strStructureDecimal_ + "TONG_TIEN-" + NumberUtils._attemptConvertInt(objSystemPara_.AfterDecimalNumber) + ";";
                            strStructureDecimal_ = strStructureDecimal_ + "TONGTIEN_THANHTOAN-" + NumberUtils._attemptConvertInt(objSystemPara_.AfterDecimalNumber) + ";";
                            strStructureDecimal_ = strStructureDecimal_ + "DONGIA_SAU_CHIET_KHAU-" + NumberUtils._attemptConvertInt(objSystemPara_.AfterDecimalNumber) + ";";
                            strStructureDecimal_ = strStructureDecimal_ + "PHI_BVMT-" + NumberUtils._attemptConvertInt(objSystemPara_.AfterDecimalNumber) + ";";
                            objSystemPara_.C_STRUCTURE_DECIMAL = strStructureDecimal_;
                        }
                        else
                            objSystemPara_.C_STRUCTURE_DECIMAL = vString._getValueToString(objStructureDecimal_.C_VALUE);

                        // The NTE format prefers its own row and otherwise copies the main format.
                        // strStructureDecimal_ is empty only when the STRUCTURE_DECIMAL row was
                        // found, so the C_VALUE read in the first inner branch never runs on a
                        // null row.
                        if (objStructureDecimalNte_ == null)
                        {
                            if (strStructureDecimal_ == "")
                                objSystemPara_.StructureDecimalNte = vString._getValueToString(objStructureDecimal_.C_VALUE);
                            else
                                objSystemPara_.StructureDecimalNte = strStructureDecimal_;
                        }
                        else
                            objSystemPara_.StructureDecimalNte = vString._getValueToString(objStructureDecimalNte_.C_VALUE);
                        // Runs only in the list-reading branch. It assigns the default export
                        // times, writes the whole object back to XML and saves it as a
                        // SYSTEM_PARA_NEW row, so later loads read that saved row.
                        if (!blnIsConvert_)
                        {
                            // Two default entries, numbered 1 and 2 in Stt, at 12:00 and 17:00.
                            // Any export times held in the parsed object are replaced.
                            objSystemPara_._lstTimeAutoExport = new List<TimeAutoExportInvoice>
                        {
                            new TimeAutoExportInvoice
                            {
                                 Stt=1,
                                 TimeAutoExport="12:00"
                            },
                            new TimeAutoExportInvoice
                            {
                                 Stt=2,
                                 TimeAutoExport="17:00"
                            }
                        };
                            // The saved row gets a new Guid as PK_CONFIG, so the next pass takes
                            // PK_ID from that key.
                            ConfigModel dt = new ConfigModel
                            {
                                PK_CONFIG = Guid.NewGuid().ToString(),
                                C_NAME = "SYSTEM_PARA_NEW",
                                C_VALUE = Xml._createXML<objSystemPara>(objSystemPara_).InnerXml
                            };
                            // On a successful save, the loop starts over and the settings are read
                            // back from the store. If the save fails, execution falls through and
                            // returns the object built so far, including its default export times.
                            if (ConfigModel._update(_objSettings, dt, false))
                                continue;
                        }
                    }
                    else
                        objSystemPara_ = new objSystemPara();
                }

                // Reached on every path except a successful save. The result may be the bare
                // object from the no-row or null-parse cases, whose HSM sections are null and
                // whose page size is 0.
                return objSystemPara_;
            }
        }
        #endregion
    }
    /// <summary>
    /// One automatic-export entry. Stt numbers the entry, TimeAutoExport holds the time of day as
    /// text such as 17:00, and IsDelete is a flag stored with the entry.
    /// </summary>
    public class TimeAutoExportInvoice : ICloneable
    {
        public int Stt
        {
            get;
            set;
        }
        public string TimeAutoExport
        {
            get;
            set;
        }
        public bool IsDelete
        {
            get;
            set;
        }
        #region Member Method
        public TimeAutoExportInvoice()
        {

        }
        /// <summary>
        /// All members are value types or strings, so this shallow copy can be edited without
        /// affecting the original.
        /// </summary>
        public object Clone()
        {
            return this.MemberwiseClone();
        }
        /// <summary>
        /// Null input gives an empty list. Otherwise each element is cloned in order.
        /// </summary>
        public static List<TimeAutoExportInvoice> _cloneList(List<TimeAutoExportInvoice> lst)
        {
            List<TimeAutoExportInvoice> lstReturn_ = new List<TimeAutoExportInvoice>();
            if (lst != null)
            {
                lst.ForEach(delegate (TimeAutoExportInvoice currentItem)
                {
                    lstReturn_.Add((TimeAutoExportInvoice)currentItem.Clone());
                });
            }
            return lstReturn_;
        }
        #endregion
    }
    /// <summary>
    /// Slot and password pair stored inside the settings XML. _getSystemPara passes PassHSM through
    /// Security._base64Decode on load when it is non-empty.
    /// </summary>
    public class objHsmUtimaco : ICloneable
    {
        /// <summary>
        /// Gets or sets the C_USER_HSM.
        /// </summary>     
        public string SlotIdHSM
        { get; set; }

        /// <summary>
        /// Gets or sets the C_PASS_HSM.
        /// </summary>
        public string PassHSM
        { get; set; }
        #region Member Method
        public objHsmUtimaco()
        { }
        /// <summary>
        /// Both members are strings, so MemberwiseClone yields a copy whose properties can be
        /// changed without touching the original.
        /// </summary>
        public object Clone()
        {
            return this.MemberwiseClone();
        }
        public static List<objHsmUtimaco> _cloneList(List<objHsmUtimaco> lst)
        {
            List<objHsmUtimaco> lstReturn_ = new List<objHsmUtimaco>();
            if (lst != null)
            {
                lst.ForEach(delegate (objHsmUtimaco currentItem)
                {
                    lstReturn_.Add((objHsmUtimaco)currentItem.Clone());
                });
            }
            return lstReturn_;
        }
        #endregion

    }
    /// <summary>
    /// Connection and credential data stored inside the settings XML. PasswordP12, PasswordNCC and
    /// PasswordDV are the three fields _getSystemPara passes through Security._base64Decode on
    /// load; the other fields are kept as read.
    /// </summary>
    public class objHsmMini : ICloneable
    {
        /// <summary>
        /// Gets or sets the C_PATH_SERVER.
        /// </summary>
        public string PathServer
        {
            get; set;
        }
        /// <summary>
        /// Gets or sets the C_PATH_FILE_P12.
        /// </summary>
        public string PathFileP12
        {
            get;
            set;
        }
        /// <summary>
        /// Gets or sets the C_PASS_P12.
        /// </summary>
        public string PasswordP12
        {
            get;
            set;
        }
        /// <summary>
        /// Gets or sets the C_USER_NCC.
        /// </summary>
        public string UserNameNCC
        {
            get;
            set;
        }
        /// <summary>
        /// Gets or sets the C_PASS_NCC.
        /// </summary>
        public string PasswordNCC
        {
            get;
            set;
        }
        /// <summary>
        /// Gets or sets the C_DIGITAL_SIGNATURE.
        /// </summary>
        public string DigitalSignature
        {
            get;
            set;
        }
        /// <summary>
        /// Gets or sets the C_CHANNEL_NAME.
        /// </summary>
        public string ChannelName
        {
            get;
            set;
        }
        /// <summary>
        /// Gets or sets the C_BILL_CODE.
        /// </summary>
        public string BillCode
        {
            get;
            set;
        }
        /// <summary>
        /// Gets or sets the C_USER_HSM_DICH_VU.
        /// </summary>

        public string UserNameDV
        {
            get;
            set;
        }
        /// <summary>
        /// Gets or sets the C_PASS_HSM_DICH_VU.
        /// </summary>
        public string PasswordDV
        { get; set; }
        #region Member Method
        public objHsmMini()
        { }
        /// <summary>
        /// Every member is a string, so this shallow copy's properties can be changed without
        /// affecting the original.
        /// </summary>
        public object Clone()
        {
            return this.MemberwiseClone();
        }
        /// <summary>
        /// Same pattern as the other _cloneList methods: a null input gives an empty list, and each
        /// element is cloned in the source order.
        /// </summary>
        public static List<objHsmMini> _cloneList(List<objHsmMini> lst)
        {
            List<objHsmMini> lstReturn_ = new List<objHsmMini>();
            if (lst != null)
            {
                lst.ForEach(delegate (objHsmMini currentItem)
                {
                    lstReturn_.Add((objHsmMini)currentItem.Clone());
                });
            }
            return lstReturn_;
        }
        #endregion

    }
}
