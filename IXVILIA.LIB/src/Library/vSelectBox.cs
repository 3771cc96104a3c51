/*
 * Supplies the lists behind the program's dropdowns and grid lookups, and keeps related grid cells
 * in step after a lookup choice. Some lists are fixed in code, some are read from XML files under
 * Publib.PathXMLDataList, and some come from the model classes' _loadData methods. Many methods
 * take a cached list and reload only when it is null or empty, so callers can keep the result and
 * pass it back on the next call. Methods that take a GridLookUpEdit bind the list to it. Methods
 * that take a ref RepositoryItemGridLookUpEdit build a new in-grid editor and hand it back. The
 * _rpGridLookUpEdit_Closed and rpGridLookUpEdit_New* handlers use objCopyCell to find the code and
 * name columns paired with the edited column, then write the chosen key and its display text into
 * the focused row.
 */
using DevExpress.XtraEditors;
using DevExpress.XtraEditors.Controls;
using DevExpress.XtraEditors.Repository;
using DevExpress.XtraGrid;
using DevExpress.XtraGrid.Columns;
using DevExpress.XtraGrid.Views.BandedGrid;
using DevExpress.XtraGrid.Views.Grid;
using DevExpress.XtraGrid.Views.Layout;
using IXVILIA.LIB.API.Output;
using static IXVILIA.LIB.API.Output.ApiPackage;
using IXVILIA.LIB.Category;
using IXVILIA.LIB.Model;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows.Forms;
using System.Xml;

namespace IXVILIA.LIB.Library
{
    /// <summary>
    /// Holds no state: every member is static, so calls share nothing but the objSettings, lists
    /// and controls passed in. Most methods end with try { … } catch { throw; }, which lets
    /// exceptions reach the caller with their stack intact. Only _loadKhachHang, _loadHSSV and the
    /// grid event helpers catch and handle errors themselves.
    /// </summary>
    public class vSelectBox
    {
        /// <summary>
        /// Hàm load ra danh sách mẫu hóa đơn trong gridlookup
        /// </summary>
        public static List<FormTypeModel> _loadMauHoaDon(objSettings _objSettings, List<FormTypeModel> _lst, UserModel _oUserModel, string _loaiHoaDon)
        {
            // Builds the template list in three steps: filter by invoice type, filter by the
            // user's role groups, then sort and add display text. The result holds clones, so the
            // rewrites below never touch the caller's list.
            try
            {
                // An empty or null cached list causes a fresh load from FormTypeModel._loadData.
                // The loaded list is cloned the same way, so both paths return objects that are
                // safe to edit.
                List<FormTypeModel> _lstFormType = FormTypeModel._cloneList(_lst);
                if (_lstFormType == null ||  _lstFormType.Count == 0)
                    _lstFormType = FormTypeModel._cloneList(FormTypeModel._loadData(_objSettings));

                if (vString._getValueToString(_loaiHoaDon) != string.Empty)
                {
                    // Wrapping both sides in ';' makes the match whole-token. With "01GTKT;02GTTT"
                    // the haystack becomes ";01GTKT;02GTTT;", so a template whose C_INVOICE_TYPE
                    // is "01GTKT" matches. A type such as "GTKT", which is only part of a token,
                    // does not.
                    _loaiHoaDon = ";" + _loaiHoaDon + ";";
                    _lstFormType = _lstFormType.Where(p => _loaiHoaDon.Contains(";" + p.C_INVOICE_TYPE + ";")).ToList();
                }

                // When the user has no C_ROLES text, or the type filter left nothing, the role
                // step is skipped and every remaining template is kept.
                if (_lstFormType.Count > 0 && vString._getValueToString(_oUserModel.C_ROLES) != string.Empty)
                {
                    var _lstRoles = vString._getValueToString(_oUserModel.C_ROLES).Split(';');
                    if (_lstRoles.Length > 0)
                    {
                        // One bucket per C_INVOICE_FORM letter. A user who holds none of the four
                        // role groups below ends up with an empty list, not the unfiltered one.
                        List<FormTypeModel> _lstResult = new List<FormTypeModel>();
                        List<FormTypeModel> _lstInvoiceFormP = new List<FormTypeModel>();
                        List<FormTypeModel> _lstInvoiceFormE = new List<FormTypeModel>();
                        List<FormTypeModel> _lstInvoiceFormT = new List<FormTypeModel>();
                        List<FormTypeModel> _lstInvoiceFormA = new List<FormTypeModel>();

                        // This is string[].Contains, so the role must equal a whole ';'-separated
                        // element of C_ROLES. A substring of a role does not match.
                        if (_lstRoles.Contains("GROUP.QLHD_LHD_DAT_IN"))
                        {
                            _lstInvoiceFormP = _lstFormType.Where(p => vString._getValueToString(p.C_INVOICE_FORM) == "P").ToList();
                            _lstResult.AddRange(_lstInvoiceFormP);
                        }
                        if (_lstRoles.Contains("GROUP.QLHD_LHD_DIEN_TU"))
                        {
                            _lstInvoiceFormE = _lstFormType.Where(p => vString._getValueToString(p.C_INVOICE_FORM) == "E").ToList();
                            _lstResult.AddRange(_lstInvoiceFormE);
                        }
                        if (_lstRoles.Contains("GROUP.QLHD_LHD_TU_IN"))
                        {
                            _lstInvoiceFormT = _lstFormType.Where(p => vString._getValueToString(p.C_INVOICE_FORM) == "T").ToList();
                            _lstResult.AddRange(_lstInvoiceFormT);
                        }
                        if (_lstRoles.Contains("GROUP.QLHD_LHD_XAC_THUC"))
                        {
                            _lstInvoiceFormA = _lstFormType.Where(p => vString._getValueToString(p.C_INVOICE_FORM) == "A").ToList();
                            _lstResult.AddRange(_lstInvoiceFormA);
                        }

                        // Results are gathered in bucket order P, E, T, A, and the sort that
                        // follows reorders them. A template can only fall in one bucket, because
                        // each bucket tests a different form letter.
                        _lstFormType = _lstResult;//Lấy hóa đơn từng quyền
                    }
                }

                // Newest templates come first by C_CREATE_DATE.
                _lstFormType = _lstFormType.OrderByDescending(p => p.C_CREATE_DATE).ToList();//order
                XmlDocument _doc = new XmlDocument();
                // The folder and file name are joined by plain concatenation, so PathXMLDataList
                // must end with a path separator. The same holds for every XML load in this class.
                _doc.Load(Publib.PathXMLDataList + "DM_HINH_THUC_HOA_DON.xml");
                List<objGennerateSelectBox> _lstHinhThuc = Xml._createListObject<objGennerateSelectBox>(_doc.InnerXml, new objGennerateSelectBox(), Xml._pathRootXml);

                // The objects are edited in place; the ToList copy only drives the loop. After
                // this step, C_INVOICE_FORM holds the form's display name from
                // DM_HINH_THUC_HOA_DON.xml rather than its code. _loadThongBaoPhatHanhHD relies on
                // this when it copies the value into TypeName.
                _lstFormType.Select(item => item).ToList().ForEach(p =>
                {
                    var _hinhThuc = _lstHinhThuc.Where(w => w.C_CODE == p.C_INVOICE_FORM).FirstOrDefault();
                    // With C_NUMBER_FORM "F1" and C_SYMBOL "S1", the text is "F1 - S1". With an
                    // empty C_NUMBER_FORM it is just "S1".
                    p.InvoiceTypeName = vString._getValueToString(p.C_NUMBER_FORM) == string.Empty ? p.C_SYMBOL : p.C_NUMBER_FORM + " - " + p.C_SYMBOL;
                    // A form code that has no entry in the XML file is left as the raw code.
                    if (_hinhThuc != null)
                        p.C_INVOICE_FORM = _hinhThuc.C_NAME;
                });

                return _lstFormType;
            }
            catch (Exception)
            {
                // Rethrows unchanged, so callers see the original exception and stack.
                throw;
            }
        }

        /// <summary>
        /// Hàm load ra danh sách thông báo phát hành HĐ trong gridlookup
        /// </summary>
        public static List<FormReleaseModel> _loadThongBaoPhatHanhHD(objSettings _objSettings, List<FormTypeModel> _lstMauHD, List<FormReleaseModel> _lstTBPH, UserModel _oUserModel, string _loaiHoaDon, bool _isLayHetSo)
        {
            try
            {
                // The _lstTBPH argument is always replaced by a fresh load, so whatever the caller
                // passed is not used. The release list is loaded for the template list as passed
                // in, before _loadMauHoaDon applies the type and role filters.
                _lstTBPH = FormReleaseModel._loadData(_objSettings, _lstMauHD);
                // Templates are taken through the same type and role filter as the dropdown and
                // ordered oldest first. The final sort is stable, so this order decides how
                // releases with equal start dates are listed.
                _lstMauHD = _loadMauHoaDon(_objSettings, _lstMauHD, _oUserModel, _loaiHoaDon).OrderBy(p => p.C_CREATE_DATE).ToList();

                List<FormReleaseModel> _lstResult = new List<FormReleaseModel>();
                foreach (var item in _lstMauHD)
                {
                    if (_lstTBPH != null && _lstTBPH.Count > 0)
                    {
                        // Only releases of this template that are marked DA_TB_THUE and HOAT_DONG
                        // are kept, highest C_FROM_NUMBER first.
                        List<FormReleaseModel> _lstFilter = _lstTBPH.Where(p => p.FK_FORM_TYPE == item.PK_FORM_TYPE && p.C_TAX_AUTHORITIES_STATUS == "DA_TB_THUE" && p.C_STATUS == "HOAT_DONG").OrderByDescending(p => p.C_FROM_NUMBER).ToList();
                        // Cloning lets FormNameDisplay, TypeName and NumberForm be set without
                        // touching the objects returned by FormReleaseModel._loadData.
                        _lstFilter = FormReleaseModel._cloneList(_lstFilter);
                        if (_lstFilter != null && _lstFilter.Count > 0)
                        {
                            _lstFilter.Select(itemUpdate => itemUpdate).ToList().ForEach(p =>
                            {
                                // This runs one ProcessSuppressModel query per matching release,
                                // so the cost grows with the number of releases.
                                var _lstProcess = ProcessSuppressModel._loadDataByTBPH(_objSettings, p.PK_FORM_RELEASE);
                                var _objTBPBHuyToanBo = _lstProcess.Where(w => w.C_TYPE == "HUY_TOAN_BO").FirstOrDefault();
                                // Remaining count is released minus used. For example,
                                // C_RELEASE_NUMBER 50 and C_NUMBER_INVOICE_USED 12 give "38". Any
                                // HUY_TOAN_BO record for the release forces the count to "0".
                                string _soTon = (NumberUtils._attemptConvertInt(p.C_RELEASE_NUMBER) - NumberUtils._attemptConvertInt(p.C_NUMBER_INVOICE_USED)).ToString();
                                if (_objTBPBHuyToanBo != null)
                                    _soTon = "0";

                                // Builds text like "F1 - S1 (from - to) - Số tồn: 38".
                                // InvoiceModel._replaceSoHoaDon formats the two range bounds.
                                p.FormNameDisplay = item.InvoiceTypeName + " (" + InvoiceModel._replaceSoHoaDon(p.C_FROM_NUMBER) + " - " + InvoiceModel._replaceSoHoaDon(p.C_TO_NUMBER) + ") - Số tồn: " + _soTon;
                                // item.C_INVOICE_FORM already holds the display name put there by
                                // _loadMauHoaDon, not the form code.
                                p.TypeName = item.C_INVOICE_FORM;
                                p.NumberForm = item.C_NUMBER_FORM;
                            });

                            _lstResult.AddRange(_lstFilter);
                        }
                    }
                }

                DateTime _dte = vDateTime._getDateTime(_objSettings, false);
                // Unless _isLayHetSo is set, releases whose used count equals the released count
                // are dropped. A null used count is always kept. The test reads the stored counts,
                // not the _soTon text, so a release shown as 0 because of HUY_TOAN_BO still
                // passes.
                if (!_isLayHetSo)
                    _lstResult = _lstResult.Where(p => (p.C_NUMBER_INVOICE_USED != p.C_RELEASE_NUMBER) || p.C_NUMBER_INVOICE_USED == null).ToList();
                // Releases without a C_START_DATE are dropped. So are those starting after the
                // current date from vDateTime._getDateTime; only the date part is compared.
                _lstResult = _lstResult.Where(p => p.C_START_DATE.HasValue == true && p.C_START_DATE.Value.Date <= _dte.Date).ToList();
                // The latest start date comes first.
                return _lstResult.OrderByDescending(p => p.C_START_DATE).ToList();
            }
            catch (Exception)
            {
                throw;
            }
        }

        /// <summary>
        /// Hàm load ra danh sách khách hàng trong gridlookup
        /// </summary>
        public static List<CustomerModel> _loadKhachHang(objSettings _objSettings, List<CustomerModel> _lstCustomer, InvoiceModel oInvoiceModel, GridLookUpEdit cbMST)
        {
            try
            {
                // Works on a clone, so inserts, re-keys and sorting never reorder the caller's
                // list.
                List<CustomerModel> _lst = CustomerModel._cloneList(_lstCustomer);

                CustomerModel item = new CustomerModel();
                // The placeholder row with the all-zero GUID key and an empty tax code is added
                // only if the list does not already hold one. Passing a previous result back in
                // therefore does not duplicate it.
                var _objCustomer = _lst.Where(p => p.PK_CUSTOMER == "00000000-0000-0000-0000-000000000000").FirstOrDefault();
                if (_objCustomer == null)
                {
                    item.PK_CUSTOMER = "00000000-0000-0000-0000-000000000000";
                    item.C_TAX_CODE = "";
                    _lst.Insert(0, item);
                }

                // Collects customers whose PK_CUSTOMER is null or empty, so each can be given a
                // real key below.
                var _lstKhachHang = _lst.Where(p => vString._getValueToString(p.PK_CUSTOMER) == string.Empty).ToList(); //Các khách hàng ko có mã
                if (_lstKhachHang != null && _lstKhachHang.Count > 0)
                {
                    _lstKhachHang.Select(itemParentChange => itemParentChange).ToList().ForEach(p =>
                    {
                        // Each keyless customer is deleted from storage, given a new GUID and
                        // saved again. If _delete returns false, the customer keeps its empty key
                        // in the list and is not saved.
                        if (CustomerModel._delete(_objSettings, p))
                        {
                            p.PK_CUSTOMER = Guid.NewGuid().ToString();

                            var index = _lst.IndexOf(p);
                            if (index >= 0)
                                _lst[index] = p;

                            CustomerModel._update(_objSettings, p);
                        }
                    });

                }

                // Only when an existing invoice is being edited does the method make sure its
                // customer is present, so the lookup can show the invoice's FK_CUSTOMER.
                if (vString._getValueToString(oInvoiceModel.PK_INVOICE) != string.Empty)
                {
                    // Looks in storage first. The list is searched only when storage has no
                    // customer with that key.
                    item = CustomerModel._getDataById(_objSettings, oInvoiceModel.FK_CUSTOMER);
                    if (item == null)
                    {
                        // The match is by tax code. It is tried only when the invoice has a
                        // non-empty tax code; otherwise item stays null.
                        item = _lst.Where(p => p.C_TAX_CODE == oInvoiceModel.C_TAX_CODE && vString._getValueToString(oInvoiceModel.C_TAX_CODE) != string.Empty).FirstOrDefault();
                        if (item == null)
                        {
                            // With no match anywhere, a customer is built from the invoice's own
                            // fields. It takes FK_CUSTOMER as its key, or a new GUID when that is
                            // empty. It is only added to the list and is not saved here.
                            item = new CustomerModel();
                            item.PK_CUSTOMER = vString._getValueToString(oInvoiceModel.FK_CUSTOMER) != string.Empty ? vString._getValueToString(oInvoiceModel.FK_CUSTOMER) : Guid.NewGuid().ToString();
                            item.C_TAX_CODE = vString._getValueToString(oInvoiceModel.C_TAX_CODE);
                            item.C_CODE = vString._getValueToString(oInvoiceModel.C_CUSTOMER_CODE);
                            item.C_NAME = vString._getValueToString(oInvoiceModel.C_CUSTOMER_NAME);
                            item.C_ORDER = CustomerModel._getOrder(_objSettings);
                            item.C_STATUS = "HOAT_DONG";

                            _lst.Add(item);
                        }
                        else
                        {
                            // A customer found by tax code is deleted and saved again under the
                            // invoice's FK_CUSTOMER, so the key stored on the invoice matches a
                            // row in the lookup. If _delete returns false, the customer is left
                            // unchanged.
                            if (CustomerModel._delete(_objSettings, item))
                            {
                                var index = _lst.IndexOf(item);

                                item.PK_CUSTOMER = oInvoiceModel.FK_CUSTOMER;
                                if (index >= 0)
                                    _lst[index] = item;

                                CustomerModel._update(_objSettings, item);
                            }
                        }
                    }
                }

                // Sorting by C_TAX_CODE with the default string order puts the placeholder, whose
                // tax code is empty, ahead of every customer with a non-empty code.
                _lst = _lst.OrderBy(p => p.C_TAX_CODE).ToList();

                // The combo shows the tax code and stores PK_CUSTOMER as its value.
                cbMST.Properties.DataSource = _lst;
                cbMST.Properties.DisplayMember = "C_TAX_CODE";
                cbMST.Properties.ValueMember = "PK_CUSTOMER";
                return _lst;
            }
            catch (Exception ex)
            {
                // Unlike most loaders here, errors are shown to the user and an empty list is
                // returned. If the failure happens before binding, cbMST keeps its previous data
                // source.
                Publib._showError(ex);

                return new List<CustomerModel>();
            }
        }

        /// <summary>
        /// Returns three fixed customer kinds, shown by C_NAME with C_CODE as the value. A null cb
        /// is allowed and only skips binding.
        /// </summary>
        public static List<objGennerateSelectBox> _loadDoiTuongKh(GridLookUpEdit cb)
        {
            List<objGennerateSelectBox> _lst = new List<objGennerateSelectBox>();
            _lst.Add(new objGennerateSelectBox() { C_CODE = "DOANH_NGHIEP", C_NAME = "Đơn vị, Tổ chức" });
            _lst.Add(new objGennerateSelectBox() { C_CODE = "CA_NHAN", C_NAME = "Cá nhân" });
            _lst.Add(new objGennerateSelectBox() { C_CODE = "KHACH_LE", C_NAME = "Khách hàng bán lẻ" });
            if (cb != null)
            {
                cb.Properties.DataSource = _lst;
                cb.Properties.DisplayMember = "C_NAME";
                cb.Properties.ValueMember = "C_CODE";
            }
            return _lst;
        }

        /// <summary>
        /// Hàm load ra danh sách học sinh sinh viên trong gridlookup
        /// </summary>
        public static List<CustomerModel> _loadHSSV(List<CustomerModel> _lstCustomer, InvoiceModel oInvoiceModel, GridLookUpEdit cb)
        {
            try
            {
                // Works on a clone, like _loadKhachHang.
                List<CustomerModel> _lst = CustomerModel._cloneList(_lstCustomer);

                CustomerModel item = new CustomerModel();
                // Unlike _loadKhachHang, the all-zero-key placeholder is inserted on every call
                // without checking for an existing one. Passing this method's own result back in
                // adds a second one.
                item.PK_CUSTOMER = "00000000-0000-0000-0000-000000000000";
                item.C_CODE = "";
                item.C_TAX_CODE = "";

                _lst.Insert(0, item);

                // When editing, the invoice's customer is looked up by FK_CUSTOMER, then by
                // C_CUSTOMER_CODE. The code match has no empty-value guard, unlike the tax-code
                // match in _loadKhachHang.
                if (vString._getValueToString(oInvoiceModel.PK_INVOICE) != string.Empty)
                {
                    item = _lst.Where(p => p.PK_CUSTOMER == oInvoiceModel.FK_CUSTOMER).FirstOrDefault();
                    if (item == null)
                    {
                        item = _lst.Where(p => p.C_CODE == oInvoiceModel.C_CUSTOMER_CODE).FirstOrDefault();
                        if (item == null)
                        {
                            // A student built from the invoice's key and code is only appended to
                            // the list. Nothing is saved.
                            item = new CustomerModel();
                            item.PK_CUSTOMER = vString._getValueToString(oInvoiceModel.FK_CUSTOMER) != string.Empty ? vString._getValueToString(oInvoiceModel.FK_CUSTOMER) : Guid.NewGuid().ToString();
                            item.C_CODE = oInvoiceModel.C_CUSTOMER_CODE;
                            _lst.Add(item);
                        }

                    }
                }

                // Enumerable.OrderBy is stable, so sorting by C_GROUP_CODE and then by FirstName
                // gives FirstName as the main key. C_GROUP_CODE only breaks ties.
                _lst = _lst.OrderBy(p => p.C_GROUP_CODE).ToList().OrderBy(p => p.FirstName).ToList(); ;


                // The combo shows C_CODE and stores PK_CUSTOMER. Binding is skipped when cb is
                // null, but the sorted list is still returned.
                if (cb != null)
                {
                    cb.Properties.DataSource = _lst;
                    cb.Properties.DisplayMember = "C_CODE";
                    cb.Properties.ValueMember = "PK_CUSTOMER";
                }

                return _lst;
            }
            catch (Exception ex)
            {
                Publib._showError(ex);

                return new List<CustomerModel>();
            }
        }

        /// <summary>
        /// Hàm load ra danh sách kỳ hóa đơn trong gridlookup
        /// </summary>
        public static List<objGennerateSelectBox> _loadKyHD()
        {
            try
            {
                // Returns four fixed period entries, HOAT_DONG and ordered 1 to 4. A new list is
                // built on each call, so callers may edit it freely.
                List<objGennerateSelectBox> _lst = new List<objGennerateSelectBox>();

                objGennerateSelectBox item = new objGennerateSelectBox();
                item.C_CODE = "NAM";
                item.C_NAME = "Năm";
                item.C_ORDER = 1;
                item.C_STATUS = "HOAT_DONG";
                _lst.Add(item);

                item = new objGennerateSelectBox();
                item.C_CODE = "QUY";
                item.C_NAME = "Quý";
                item.C_ORDER = 2;
                item.C_STATUS = "HOAT_DONG";
                _lst.Add(item);

                item = new objGennerateSelectBox();
                item.C_CODE = "THANG";
                item.C_NAME = "Tháng";
                item.C_ORDER = 3;
                item.C_STATUS = "HOAT_DONG";
                _lst.Add(item);

                item = new objGennerateSelectBox();
                item.C_CODE = "NGAY";
                item.C_NAME = "Ngày";
                item.C_ORDER = 4;
                item.C_STATUS = "HOAT_DONG";
                _lst.Add(item);

                return _lst;
            }
            catch (Exception)
            {
                throw;
            }
        }

        /// <summary>
        /// Hàm load ra danh sách hình thức xuất hóa đơn trong gridlookup
        /// </summary>
        public static List<objGennerateSelectBox> _loadHTXuat()
        {
            try
            {
                // Returns two fixed entries with orders 1 and 2, built fresh on each call.
                List<objGennerateSelectBox> _lst = new List<objGennerateSelectBox>();

                objGennerateSelectBox item = new objGennerateSelectBox();
                item.C_CODE = "XUAT_VA_KY";
                item.C_NAME = "Xuất và ký";
                item.C_ORDER = 1;
                item.C_STATUS = "HOAT_DONG";
                _lst.Add(item);

                item = new objGennerateSelectBox();
                item.C_CODE = "XUAT_CHO_KY";
                item.C_NAME = "Xuất chờ ký";
                item.C_ORDER = 2;
                item.C_STATUS = "HOAT_DONG";
                _lst.Add(item);

                return _lst;
            }
            catch (Exception)
            {
                throw;
            }
        }

        /// <summary>
        /// Hàm load ra danh sách kỳ xuất hóa đơn trong gridlookup
        /// </summary>
        public static List<objGennerateSelectBox> _loadKyXuatHD(bool isValsatra)
        {
            try
            {
                // Merges the XML periods with the twelve month entries and sorts everything by
                // C_ORDER. Where the months fall relative to the XML entries depends on the orders
                // in the file; the months use 12 to 23.
                XmlDocument _doc = new XmlDocument();
                _doc.Load(Publib.PathXMLDataList + "DM_KY_XUAT_HOA_DON.xml");

                var _lst = Xml._createListObject<objGennerateSelectBox>(_doc.InnerXml, new objGennerateSelectBox(), Xml._pathRootXml);
                _lst.AddRange(_loadThangXuatHD());
                _lst = _lst.OrderBy(p => p.C_ORDER).ToList();

                // For isValsatra, each "previous" entry is moved to directly after its "current"
                // counterpart. This happens only when both entries of a pair exist; otherwise that
                // pair is left alone.
                if (isValsatra)
                {
                    var _thangTruoc = _lst.Where(p => p.C_CODE == "THANG_TRUOC").FirstOrDefault();
                    var _thangNay = _lst.Where(p => p.C_CODE == "THANG_NAY").FirstOrDefault();
                    var _quyTruoc = _lst.Where(p => p.C_CODE == "QUY_TRUOC").FirstOrDefault();
                    var _quyNay = _lst.Where(p => p.C_CODE == "QUY_NAY").FirstOrDefault();
                    var _namTruoc = _lst.Where(p => p.C_CODE == "NAM_TRUOC").FirstOrDefault();
                    var _namNay = _lst.Where(p => p.C_CODE == "NAM_NAY").FirstOrDefault();
                    if (_thangTruoc != null && _thangNay != null)
                    {
                        // The remove has to come before IndexOf(_thangNay), because removing
                        // shifts later indexes. From [THANG_TRUOC, THANG_NAY] removal gives
                        // [THANG_NAY] and inserting at 0+1 gives [THANG_NAY, THANG_TRUOC]. From
                        // [THANG_NAY, X, THANG_TRUOC] the result is [THANG_NAY, THANG_TRUOC, X].
                        _lst.RemoveAt(_lst.IndexOf(_thangTruoc));
                        _lst.Insert(_lst.IndexOf(_thangNay) + 1, _thangTruoc);
                    }
                    if (_quyTruoc != null && _quyNay != null)
                    {
                        _lst.RemoveAt(_lst.IndexOf(_quyTruoc));
                        _lst.Insert(_lst.IndexOf(_quyNay) + 1, _quyTruoc);
                    }
                    if (_namTruoc != null && _namNay != null)
                    {
                        _lst.RemoveAt(_lst.IndexOf(_namTruoc));
                        _lst.Insert(_lst.IndexOf(_namNay) + 1, _namTruoc);
                    }
                }

                return _lst;
            }
            catch (Exception)
            {
                throw;
            }
        }

        /// <summary>
        /// Same merge as _loadKyXuatHD, reading DM_KY_BAO_CAO_HSSV.xml, with no reordering of
        /// pairs.
        /// </summary>
        public static List<objGennerateSelectBox> _loadKyBaoCaoHSSV()
        {
            try
            {
                XmlDocument _doc = new XmlDocument();
                _doc.Load(Publib.PathXMLDataList + "DM_KY_BAO_CAO_HSSV.xml");

                var _lst = Xml._createListObject<objGennerateSelectBox>(_doc.InnerXml, new objGennerateSelectBox(), Xml._pathRootXml);
                _lst.AddRange(_loadThangXuatHD());
                _lst = _lst.OrderBy(p => p.C_ORDER).ToList();

                return _lst;
            }
            catch (Exception)
            {
                throw;
            }
        }

        /// <summary>
        /// Hàm load ra danh sách tháng hóa đơn trong gridlookup
        /// </summary>
        public static List<objGennerateSelectBox> _loadThangXuatHD()
        {
            try
            {
                List<objGennerateSelectBox> _lst = new List<objGennerateSelectBox>();

                objGennerateSelectBox item = new objGennerateSelectBox();
                // Creates codes "THANG1" through "THANG12" with names "Tháng 1" through "Tháng
                // 12". The object made before the loop is always replaced on the first pass.
                for (int i = 1; i <= 12; i++)
                {
                    item = new objGennerateSelectBox();
                    item.C_CODE = "THANG" + i;
                    item.C_NAME = "Tháng "+i;
                    // Orders run from 12 for month 1 up to 23 for month 12. After sorting by
                    // C_ORDER, the months therefore come after any merged XML entry ordered 11 or
                    // lower.
                    item.C_ORDER = i + 11;
                    item.C_STATUS = "HOAT_DONG";
                    _lst.Add(item);
                }

                return _lst;
            }
            catch (Exception)
            {
                throw;
            }
        }

        /// <summary>
        /// Hàm load ra danh sách năm hóa đơn trong gridlookup
        /// </summary>
        public static List<objGennerateSelectBox> _loadNamXuatHD(objSettings _objSettings)
        {
            try
            {
                List<objGennerateSelectBox> _lst = new List<objGennerateSelectBox>();

                objGennerateSelectBox item = new objGennerateSelectBox();
                // The "Tất cả" entry has an empty code and the default C_ORDER, and is always
                // first in the list.
                item.C_CODE = "";
                item.C_NAME = "Tất cả";
                item.C_STATUS = "HOAT_DONG";

                _lst.Add(item);

                int _now = vDateTime._getDateTime(_objSettings).Year;
                int _index = 0;
                // For current year Y the loop adds Y, Y-1, …, Y-10, which is eleven years with
                // C_ORDER 1 to 11, newest first.
                for (int i = _now; i >= _now - 10; i--)
                {
                    item = new objGennerateSelectBox();
                    item.C_CODE = i.ToString();
                    item.C_NAME = i.ToString();
                    item.C_ORDER = ++_index;
                    item.C_STATUS = "HOAT_DONG";

                    _lst.Add(item);
                }


                return _lst;
            }
            catch (Exception)
            {
                throw;
            }
        }

        public static List<objGennerateSelectBox> _loadNamTaoHD(objSettings _objSettings)
        {
            try
            {
                List<objGennerateSelectBox> _lst = new List<objGennerateSelectBox>();

                objGennerateSelectBox item = new objGennerateSelectBox();
                item.C_CODE = "";
                item.C_NAME = "Tất cả";
                item.C_STATUS = "HOAT_DONG";

                _lst.Add(item);

                int _now = vDateTime._getDateTime(_objSettings).Year;
                int _index = 0;
                // Same as _loadNamXuatHD but starting one year ahead: Y+1 down to Y-10, twelve
                // years with C_ORDER 1 to 12.
                for (int i = _now + 1; i >= _now - 10; i--)
                {
                    item = new objGennerateSelectBox();
                    item.C_CODE = i.ToString();
                    item.C_NAME = i.ToString();
                    item.C_ORDER = ++_index;
                    item.C_STATUS = "HOAT_DONG";

                    _lst.Add(item);
                }


                return _lst;
            }
            catch (Exception)
            {
                throw;
            }
        }

        /// <summary>
        /// Hàm load ra danh sách trạng thái hóa đơn trong gridlookup
        /// </summary>
        public static List<objGennerateSelectBox> _loadTrangThaiHD()
        {
            try
            {
                // Returns the rows of DM_TRANG_THAI_HOA_DON.xml as they are, with no status
                // filter. The empty list made first is always replaced by the parsed one.
                List<objGennerateSelectBox> _lst = new List<objGennerateSelectBox>();

                XmlDocument _doc = new XmlDocument();
                _doc.Load(Publib.PathXMLDataList + "DM_TRANG_THAI_HOA_DON.xml");
                _lst = Xml._createListObject<objGennerateSelectBox>(_doc.InnerXml, new objGennerateSelectBox(), Xml._pathRootXml);

                return _lst;
            }
            catch (Exception)
            {
                throw;
            }
        }

        /// <summary>
        /// Hàm load ra danh sách mẫu hóa đơn trong gridlookup
        /// </summary>
        public static List<objGennerateSelectBox> _loadMauHDTemplace(objSettings _objSettings)
        {
            try
            {
                List<objGennerateSelectBox> _lst = new List<objGennerateSelectBox>();

                XmlDocument _doc = new XmlDocument();
                string _pathFileXml = "";
                // The settings' PathFileXml folder wins when it is non-empty. A null _objSettings,
                // or an empty PathFileXml, falls back to Publib.PathXMLDataList.
                if (_objSettings != null)
                    _pathFileXml = vString._getValueToString(_objSettings.PathFileXml) == "" ? Publib.PathXMLDataList : vString._getValueToString(_objSettings.PathFileXml);
                else
                    _pathFileXml = Publib.PathXMLDataList;
                // The chosen folder must end with a separator, because the file name is appended
                // directly.
                _doc.Load(_pathFileXml + "DM_MAU.xml");
                _lst = Xml._createListObject<objGennerateSelectBox>(_doc.InnerXml, new objGennerateSelectBox(), Xml._pathRootXml);

                return _lst;
            }
            catch (Exception)
            {
                throw;
            }
        }

        public static List<objGennerateSelectBox> _loadKhoi()
        {
            try
            {
                // Returns every row of DM_KHOI.xml unfiltered.
                List<objGennerateSelectBox> _lst = new List<objGennerateSelectBox>();

                XmlDocument _doc = new XmlDocument();
                _doc.Load(Publib.PathXMLDataList + "DM_KHOI.xml");
                _lst = Xml._createListObject<objGennerateSelectBox>(_doc.InnerXml, new objGennerateSelectBox(), Xml._pathRootXml);

                return _lst;
            }
            catch (Exception)
            {
                throw;
            }
        }

        /// <summary>
        /// Hàm load ra danh sách hình thức kê khai hóa đơn trong gridlookup
        /// </summary>
        public static List<objGennerateSelectBox> _loadHinhThucKeKhai()
        {
            try
            {
                // Returns every row of DM_HINH_THUC_KE_KHAI.xml unfiltered.
                List<objGennerateSelectBox> _lst = new List<objGennerateSelectBox>();

                XmlDocument _doc = new XmlDocument();
                _doc.Load(Publib.PathXMLDataList + "DM_HINH_THUC_KE_KHAI.xml");
                _lst = Xml._createListObject<objGennerateSelectBox>(_doc.InnerXml, new objGennerateSelectBox(), Xml._pathRootXml);

                return _lst;
            }
            catch (Exception)
            {
                throw;
            }
        }

        /// <summary>
        /// Hàm load ra danh sách hình thức điều chỉnh trong gridlookup
        /// </summary>
        public static List<objGennerateSelectBox> _loadHinhThucDieuChinh()
        {
            try
            {
                // Returns every row of DM_HINH_THUC_DIEU_CHINH.xml unfiltered. Its codes are the
                // values _loadLoaiDieuChinh filters on.
                List<objGennerateSelectBox> _lst = new List<objGennerateSelectBox>();

                XmlDocument _doc = new XmlDocument();
                _doc.Load(Publib.PathXMLDataList + "DM_HINH_THUC_DIEU_CHINH.xml");
                _lst = Xml._createListObject<objGennerateSelectBox>(_doc.InnerXml, new objGennerateSelectBox(), Xml._pathRootXml);

                return _lst;
            }
            catch (Exception)
            {
                throw;
            }
        }

        /// <summary>
        /// Hàm load ra danh sách hình thức hóa đơn trong gridlookup
        /// </summary>
        public static List<objGennerateSelectBox> _loadHinhThucHD()
        {
            try
            {
                List<objGennerateSelectBox> _lst = new List<objGennerateSelectBox>();

                XmlDocument _doc = new XmlDocument();
                _doc.Load(Publib.PathXMLDataList + "DM_HINH_THUC_HOA_DON.xml");
                _lst = Xml._createListObject<objGennerateSelectBox>(_doc.InnerXml, new objGennerateSelectBox(), Xml._pathRootXml);
                // Unlike the other XML loaders, this one keeps only HOAT_DONG rows. _loadMauHoaDon
                // reads the same file unfiltered to map form codes to names.
                _lst = _lst.Where(p => p.C_STATUS == "HOAT_DONG").ToList();

                return _lst;
            }
            catch (Exception)
            {
                throw;
            }
        }

        /// <summary>
        /// Hàm load ra danh sách trạng thái gửi mail hóa đơn trong gridlookup
        /// </summary>
        public static List<objGennerateSelectBox> _loadTrangThaiGuiHD()
        {
            try
            {
                // Returns every row of DM_TRANG_THAI_GUI_MAIL.xml unfiltered.
                List<objGennerateSelectBox> _lst = new List<objGennerateSelectBox>();

                XmlDocument _doc = new XmlDocument();
                _doc.Load(Publib.PathXMLDataList + "DM_TRANG_THAI_GUI_MAIL.xml");
                _lst = Xml._createListObject<objGennerateSelectBox>(_doc.InnerXml, new objGennerateSelectBox(), Xml._pathRootXml);

                return _lst;
            }
            catch (Exception)
            {
                throw;
            }
        }

        /// <summary>
        /// Hàm load ra danh sách báo cáo
        /// </summary>
        public static List<objGennerateSelectBox> _loadBaoCao()
        {
            try
            {
                // Returns every row of DM_BAO_CAO.xml unfiltered.
                List<objGennerateSelectBox> _lst = new List<objGennerateSelectBox>();

                XmlDocument _doc = new XmlDocument();
                _doc.Load(Publib.PathXMLDataList + "DM_BAO_CAO.xml");
                _lst = Xml._createListObject<objGennerateSelectBox>(_doc.InnerXml, new objGennerateSelectBox(), Xml._pathRootXml);

                return _lst;
            }
            catch (Exception)
            {
                throw;
            }
        }

        /// <summary>
        ///  Hàm load ra danh sách năm học
        /// </summary>
        public static List<objGennerateSelectBox> _loadNamHoc(objSystemPara _obj, DateTime _dte, GridLookUpEdit cb)
        {
            try
            {
                int _from = 0, _to = 0;
                List<objGennerateSelectBox> _lstNamHoc = new List<objGennerateSelectBox>();
                objGennerateSelectBox _oNamHoc = new objGennerateSelectBox();

                // The school year starts in _obj.MonthStart. With MonthStart 9, a date in October
                // of year Y gives "Y-(Y+1)", while a date in March of Y gives "(Y-1)-Y".
                if (_dte.Month >= NumberUtils._attemptConvertInt(_obj.MonthStart))
                {
                    _from = _dte.Year;
                    _to = _dte.Year + 1;
                }
                else
                {
                    _from = _dte.Year - 1;
                    _to = _dte.Year;
                }


                _oNamHoc.C_CODE = _from + "-" + _to;
                _oNamHoc.C_NAME = _oNamHoc.C_CODE;
                _oNamHoc.C_ORDER = 1;
                _oNamHoc.C_STATUS = "HOAT_DONG";
                _lstNamHoc.Add(_oNamHoc);

                // The year after the current one is inserted at index 0 with C_ORDER 0. The list
                // then reads next year, current year, then older years.
                _oNamHoc = new objGennerateSelectBox();
                _oNamHoc.C_CODE = _to + "-" + (_to + 1);
                _oNamHoc.C_ORDER = 0;
                _oNamHoc.C_NAME = _oNamHoc.C_CODE;
                _oNamHoc.C_STATUS = "HOAT_DONG";
                _lstNamHoc.Insert(0, _oNamHoc);
                // Four older years are appended with C_ORDER 2 to 5. Each pass shifts both bounds
                // back by one, so the final list has six school years.
                for (int i = 1; i < 5; i++)
                {
                    _oNamHoc = new objGennerateSelectBox();
                    _from = _from - 1;
                    _to = _to - 1;
                    _oNamHoc.C_CODE = _from + "-" + _to;
                    _oNamHoc.C_NAME = _oNamHoc.C_CODE;
                    _oNamHoc.C_ORDER = i + 1;
                    _oNamHoc.C_STATUS = "HOAT_DONG";
                    _lstNamHoc.Add(_oNamHoc);
                }

                // Display and value members name different fields, but both hold the same
                // "from-to" text, so either can be used to match EditValue.
                cb.Properties.DataSource = _lstNamHoc;
                cb.Properties.DisplayMember = "C_CODE";
                cb.Properties.ValueMember = "C_NAME";

                // Index 1 is always the current school year, because index 0 is the next one. The
                // list always has six entries, so this branch always runs.
                if (_lstNamHoc.Count > 1)
                    cb.EditValue = _lstNamHoc[1].C_CODE;

                return _lstNamHoc;
            }
            catch (Exception)
            {
                throw;
            }
        }

        /// <summary>
        /// Loads the active invoice types of category DM_LOAI_HOA_DON, limits them for the unit's
        /// group and settings, and adds an empty-code "Tất cả" entry first. Unlike most methods
        /// here it has no cached-list parameter and always reads from storage.
        /// </summary>
        public static List<CategorysListModel> _loadLoaiHoaDon(objSettings _objSettings, UnitModel _oUnitTransactions, GridLookUpEdit cbLoaiHoaDon)
        {
            CategorysTypeModel _categoryType = new CategorysTypeModel();
            List<CategorysTypeModel> _categoryTypes = CategorysTypeModel._loadData(_objSettings);
            // Picks the first category type whose code is DM_LOAI_HOA_DON from the full type list.
            _categoryType = _categoryTypes.Where(p => p.C_CODE == "DM_LOAI_HOA_DON").FirstOrDefault();

            List<CategorysListModel> _lst = CategorysListModel._loadData(_objSettings, _categoryType);

            // Only HOAT_DONG types are kept before the unit-specific limits are applied.
            _lst = _lst.Where(p => p.C_STATUS == "HOAT_DONG").ToList();

            CategorysListModel itemChose = new CategorysListModel();
            itemChose.C_CODE = "";
            itemChose.C_NAME = "Tất cả";

            if (_lst == null)
                _lst = new List<CategorysListModel>();

            // For the HS-SV unit group, only 01GTKT, 02GTTT and 08HSPT remain. This ignores
            // IsUsePhieuThu, so 08HSPT always stays for that group.
            if (_oUnitTransactions.C_GROUP_UNIT_CODE == "HS-SV")
            {
                // The 02GTTT entry is renamed on the loaded object itself before filtering, so the
                // new name also shows in the returned list.
                var _item = _lst.Where(p => p.C_CODE == "02GTTT").FirstOrDefault();
                if (_item != null)
                    _item.C_NAME = "Hóa đơn thu học phí";
                // Any other unit drops 08HSPT unless _oSystemPara.IsUsePhieuThu is set.
                _lst = _lst.Where(p => p.C_CODE == "01GTKT" || p.C_CODE == "02GTTT" || p.C_CODE == "08HSPT").ToList();
            }
            else if (!_objSettings._oSystemPara.IsUsePhieuThu)
                _lst = _lst.Where(p => p.C_CODE != "08HSPT").ToList();


            // "Tất cả" goes in last, after all filtering, so it always survives and sits at index
            // 0.
            _lst.Insert(0, itemChose);

            if (cbLoaiHoaDon != null)
            {
                cbLoaiHoaDon.Properties.DataSource = _lst;
                cbLoaiHoaDon.Properties.DisplayMember = "C_NAME";
                cbLoaiHoaDon.Properties.ValueMember = "C_CODE";
            }

            return _lst;
        }

        public static List<objGennerateSelectBox> _loadLoaiDieuChinh(string _hinhThucDieuChinh, bool _isHocSinh)
        {
            try
            {
                // An empty _hinhThucDieuChinh returns an empty list without reading the XML.
                List<objGennerateSelectBox> _lst = new List<objGennerateSelectBox>();

                if (vString._getValueToString(_hinhThucDieuChinh) != string.Empty)
                {
                    XmlDocument _doc = new XmlDocument();
                    _doc.Load(Publib.PathXMLDataList + "DM_LOAI_DIEU_CHINH.xml");
                    _lst = Xml._createListObject<objGennerateSelectBox>(_doc.InnerXml, new objGennerateSelectBox(), Xml._pathRootXml);
                    // C_PARENT_ID is a ';'-separated list of form codes, and the test is for the
                    // code followed by ';'. With C_PARENT_ID "A;B;" and input "B", "B;" is found.
                    // A leading separator is added to both sides, so "B" does not match a parent
                    // "AB;".
                    _lst = _lst.Where(p => (";" + vString._getValueToString(p.C_PARENT_ID)).Contains(";" + _hinhThucDieuChinh + ";")).ToList();
                }

                // For students, the TENKHACHHANG_DIACHI name has "khách hàng" replaced by "học
                // sinh", and the MST entry is removed.
                if (_isHocSinh)
                {
                    // The loop runs over a ToList copy, which is what lets _lst.Remove run inside
                    // ForEach without an enumeration error.
                    _lst.Select(item => item).ToList().ForEach(p =>
                    {
                        if(p.C_CODE == "TENKHACHHANG_DIACHI")
                            p.C_NAME = p.C_NAME.Replace("khách hàng", "học sinh");
                        if (p.C_CODE == "MST")
                            _lst.Remove(p);
                    });
                }

                return _lst;
            }
            catch (Exception)
            {
                throw;
            }
        }

        /// <summary>
        /// Hàm load ra danh sách theo danh mục trong gridlookup
        /// </summary>
        public static List<objGennerateSelectBox> _loadDanhMuc(objSettings _objSettings, string _code, ref List<CategorysTypeModel> _lstCategorysType)
        {
            try
            {
                // Maps one category's items into objGennerateSelectBox rows and returns only the
                // HOAT_DONG ones. An unknown _code, or a category with no items, yields an empty
                // list.
                List<objGennerateSelectBox> _lstResult = new List<objGennerateSelectBox>();
              
                List<CategorysListModel> _lst = new List<CategorysListModel>();

                // Because _lstCategorysType is ref, a type list loaded here goes back to the
                // caller, and later calls with it skip the reload.
                if (_lstCategorysType == null || _lstCategorysType.Count == 0)
                    _lstCategorysType = CategorysTypeModel._loadData(_objSettings);

                if (_lstCategorysType != null && _lstCategorysType.Count > 0)
                {
                    // Only the first category type whose C_CODE equals _code is used.
                    CategorysTypeModel _categoryType = _lstCategorysType.Where(p => p.C_CODE == _code).FirstOrDefault();

                    if (_categoryType != null)
                    {
                        _lst = CategorysListModel._loadData(_objSettings, _categoryType);
                        if (_lst != null && _lst.Count > 0)
                        {
                            // Each row's C_ID is the item's PK_LISTTYPE and its C_PARENT_ID is the
                            // category type's PK_LISTTYPE. C_ORDER is converted with
                            // NumberUtils._attemptConvertInt.
                            foreach (CategorysListModel item in _lst)
                            {
                                objGennerateSelectBox _objItem = new objGennerateSelectBox();
                                _objItem.C_ID = vString._getValueToString(item.PK_LISTTYPE);
                                _objItem.C_PARENT_ID = vString._getValueToString(_categoryType.PK_LISTTYPE);
                                _objItem.C_CODE = vString._getValueToString(item.C_CODE);
                                _objItem.C_NAME = vString._getValueToString(item.C_NAME);
                                _objItem.C_ORDER = NumberUtils._attemptConvertInt(item.C_ORDER);
                                _objItem.C_STATUS = vString._getValueToString(item.C_STATUS);
                                _objItem.C_NOTE = vString._getValueToString(item.C_NOTE);
                                _lstResult.Add(_objItem);
                            }

                            if (_lstResult != null && _lstResult.Count > 0)
                            {
                                // DM_DOI_TUONG_KHACH_HANG alone gets a blank first row, keyed by
                                // the all-zero GUID, so the lookup offers an empty choice. The row
                                // is HOAT_DONG so the final filter keeps it. It is added only when
                                // the category had at least one item.
                                if (_code == "DM_DOI_TUONG_KHACH_HANG")
                                {
                                    objGennerateSelectBox _objItem = new objGennerateSelectBox();
                                    _objItem.C_ID = "00000000-0000-0000-0000-000000000000";
                                    _objItem.C_PARENT_ID = vString._getValueToString(_categoryType.PK_LISTTYPE);
                                    _objItem.C_CODE = "";
                                    _objItem.C_NAME = "";
                                    _objItem.C_ORDER = 0;
                                    _objItem.C_STATUS = "HOAT_DONG";
                                    _objItem.C_NOTE = "";
                                    _lstResult.Insert(0, _objItem);
                                }
                            }
                        }
                    }
                }

                // Status filtering happens here, after mapping, so the blank row and every item
                // are tested on the same C_STATUS field.
                return _lstResult.Where(p=>p.C_STATUS == "HOAT_DONG").ToList();
            }
            catch (Exception)
            {
                throw;
            }
        }

        public static List<CategorysListModel> _loadDanhMucByType(objSettings _objSettings, string typecode)
        {
            List<CategorysListModel> _lstData = new List<CategorysListModel>();
            // Only the MySqlServer and SqlServer connection types load anything, and both run the
            // same steps. Any other ConnectionType returns an empty list.
            switch (_objSettings._oConnectionType.ConnectionType)
            {
                case "MySqlServer":
                    CategorysTypeModel _categoryType = CategorysTypeModel._loadDataByCode(_objSettings, typecode);

                    // Items are loaded only when the type found by code has a non-empty
                    // PK_LISTTYPE. Unlike _loadDanhMuc, there is no status filter or mapping.
                    if (vString._getValueToString(_categoryType.PK_LISTTYPE) != string.Empty)
                        _lstData = CategorysListModel._loadData(_objSettings, _categoryType);
                    break;
                case "SqlServer":
                    _categoryType = CategorysTypeModel._loadDataByCode(_objSettings, typecode);

                    if (vString._getValueToString(_categoryType.PK_LISTTYPE) != string.Empty)
                        _lstData = CategorysListModel._loadData(_objSettings, _categoryType);
                    break;
            }

            return _lstData;
        }

        public static List<objGennerateSelectBox> _loadDanhMuc(objSettings _objSettings, List<CategorysTypeModel> _lstCategorysType,
           List<objGennerateSelectBox> _lst, ref RepositoryItemGridLookUpEdit _repository, string _code)
        {
            try
            {
                // A non-empty _lst is used as given. Otherwise the list is loaded by _code.
                List<objGennerateSelectBox> _lstResult = _lst;
                if (_lstResult == null || _lstResult.Count == 0)
                {
                    // _lstCategorysType is a plain parameter here, so a type list loaded by the
                    // inner ref call is not returned to this method's caller.
                    _lstResult = _loadDanhMuc(_objSettings, _code, ref _lstCategorysType);
                }
                // A new editor is built only when the caller passes a non-null one, and it
                // replaces the caller's variable through ref. A grid column still pointing at the
                // old instance keeps it until the caller assigns the new one.
                if (_repository != null)
                {
                    // The editor shows C_NAME and stores C_CODE, with an auto-filter row in its
                    // popup.
                    _repository = new RepositoryItemGridLookUpEdit();
                    _repository.View.OptionsView.ShowAutoFilterRow = true;
                    _repository.DataSource = _lstResult;
                    _repository.DisplayMember = "C_NAME";
                    _repository.ValueMember = "C_CODE";

                    // Two popup columns are added: code, with width 10, and name. Both have the
                    // column-header filter menu turned off.
                    GridColumn _col = new GridColumn();
                    GridColumn _col1 = new GridColumn();

                    _col.FieldName = "C_CODE";
                    _col.Caption = "Mã";
                    _col.Visible = true;
                    _col.VisibleIndex = 0;
                    _col.Width = 10;
                    _col.AppearanceHeader.Font = new System.Drawing.Font("Microsoft Sans Serif", 9.75F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
                    _col.AppearanceHeader.TextOptions.HAlignment = DevExpress.Utils.HorzAlignment.Center;
                    _col.AppearanceHeader.Options.UseFont = true;
                    _col.AppearanceHeader.Options.UseTextOptions = true;
                    _col.AppearanceCell.Font = new System.Drawing.Font("Microsoft Sans Serif", 9.75F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
                    _col.AppearanceCell.Options.UseFont = true;
                    _col.AppearanceCell.Options.UseTextOptions = true;
                    _col.OptionsFilter.AllowFilter = false;

                    _col1.FieldName = "C_NAME";
                    _col1.Caption = "Tên";
                    _col1.Visible = true;
                    _col1.VisibleIndex = 0;
                    _col1.AppearanceHeader.Font = new System.Drawing.Font("Microsoft Sans Serif", 9.75F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
                    _col1.AppearanceHeader.TextOptions.HAlignment = DevExpress.Utils.HorzAlignment.Center;
                    _col1.AppearanceHeader.Options.UseFont = true;
                    _col1.AppearanceHeader.Options.UseTextOptions = true;
                    _col1.AppearanceCell.Font = new System.Drawing.Font("Microsoft Sans Serif", 9.75F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
                    _col1.AppearanceCell.Options.UseFont = true;
                    _col1.AppearanceCell.Options.UseTextOptions = true;
                    _col1.OptionsFilter.AllowFilter = false;

                    _repository.View.Columns.AddRange(new DevExpress.XtraGrid.Columns.GridColumn[] { _col, _col1 });

                    // Typing in the auto-filter row of either column matches any part of the
                    // value, and PopupFilterMode.Contains does the same for text typed in the
                    // editor.
                    _repository.View.Columns["C_CODE"].OptionsFilter.AutoFilterCondition = DevExpress.XtraGrid.Columns.AutoFilterCondition.Contains;
                    _repository.View.Columns["C_CODE"].OptionsFilter.AllowAutoFilter = true;
                    _repository.View.Columns["C_NAME"].OptionsFilter.AutoFilterCondition = DevExpress.XtraGrid.Columns.AutoFilterCondition.Contains;
                    _repository.View.Columns["C_NAME"].OptionsFilter.AllowAutoFilter = true;
                    _repository.PopupFilterMode = DevExpress.XtraEditors.PopupFilterMode.Contains;
                    _repository.TextEditStyle = TextEditStyles.Standard;
                    _repository.ImmediatePopup = true;
                    _repository.AllowNullInput = DevExpress.Utils.DefaultBoolean.False;
                }
                return _lstResult;
            }
            catch (Exception)
            {
                throw;
            }
        }

        public static List<objGennerateSelectBox> _loadVAT(objSettings _objSettings, List<objGennerateSelectBox> _lstVAT, ref RepositoryItemGridLookUpEdit _repository)
        {
            // A non-empty _lstVAT is reused. Otherwise the rates are loaded from category
            // DM_TY_LE_VAT.
            List<objGennerateSelectBox> _lstResult = _lstVAT;
            if (_lstResult == null || _lstResult.Count == 0)
            {
                _lstResult = new List<objGennerateSelectBox>();
                List<CategorysTypeModel> _lstCategorysType = new List<CategorysTypeModel>();
                _lstResult = _loadDanhMuc(_objSettings, "DM_TY_LE_VAT", ref _lstCategorysType);
            }
            // Rate notes are normalised in place, which also changes objects in the caller's
            // cached list. "3.5", "3,5" and "35" become "3.5", while "7.0", "7,0" and "70" become
            // "7". Any other note is left as it is.
            foreach (var _item in _lstResult)
            {
                string _decimalSymbol = ".";
                if (_item.C_NOTE == "3.5" || _item.C_NOTE == "3,5" || _item.C_NOTE == "35")
                {
                    _item.C_NOTE = "3" + _decimalSymbol + "5";
                }
                if (_item.C_NOTE == "7.0" || _item.C_NOTE == "7,0" || _item.C_NOTE == "70")
                {
                    _item.C_NOTE = "7";
                }
            }
            // Unlike the two-column _loadDanhMuc, this always builds a new editor, whatever the
            // caller passed in.
            _repository = new RepositoryItemGridLookUpEdit();
            _repository.View.OptionsView.ShowAutoFilterRow = false;
            _repository.View.OptionsView.ShowColumnHeaders = false;
            _repository.DataSource = _lstResult;
            // Both display and value are C_NOTE, so the grid cell stores the normalised rate text,
            // while the popup lists the C_NAME column.
            _repository.DisplayMember = "C_NOTE";
            _repository.ValueMember = "C_NOTE";

            // The popup has a single C_NAME column with headers and caption hidden, so the "Mã"
            // caption is never shown.
            GridColumn _col = new GridColumn();
            _col.FieldName = "C_NAME";
            _col.Caption = "Mã";
            _col.Visible = true;
            _col.VisibleIndex = 0;
            _col.Width = 10;
            _col.AppearanceHeader.Font = new System.Drawing.Font("Microsoft Sans Serif", 9.75F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            _col.AppearanceHeader.TextOptions.HAlignment = DevExpress.Utils.HorzAlignment.Center;
            _col.AppearanceHeader.Options.UseFont = true;
            _col.AppearanceHeader.Options.UseTextOptions = true;
            _col.AppearanceCell.Font = new System.Drawing.Font("Microsoft Sans Serif", 9.75F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            _col.AppearanceCell.Options.UseFont = true;
            _col.AppearanceCell.Options.UseTextOptions = true;
            _col.OptionsFilter.AllowFilter = false;

            _repository.View.Columns.AddRange(new DevExpress.XtraGrid.Columns.GridColumn[] { _col });

            _repository.View.Columns["C_NAME"].OptionsFilter.AutoFilterCondition = DevExpress.XtraGrid.Columns.AutoFilterCondition.Contains;
            _repository.View.Columns["C_NAME"].OptionsFilter.AllowAutoFilter = true;
            _repository.View.Columns["C_NAME"].OptionsColumn.ShowCaption = false;
            _repository.PopupFilterMode = DevExpress.XtraEditors.PopupFilterMode.Contains;
            _repository.TextEditStyle = TextEditStyles.Standard;
            _repository.ImmediatePopup = true;
            _repository.AllowNullInput = DevExpress.Utils.DefaultBoolean.False;

            return _lstResult;
        }

        public static List<objGennerateSelectBox> _loadNhomHHDVMuaVao(List<objGennerateSelectBox> _lstHHDVMuaVao, ref RepositoryItemGridLookUpEdit _repository)
        {
            // Four fixed goods-and-services groups, NHOM1 to NHOM4, are used when no list is
            // given.
            List<objGennerateSelectBox> _lstResult = _lstHHDVMuaVao;
            if (_lstResult == null || _lstResult.Count == 0)
            {
                _lstResult = new List<objGennerateSelectBox>();
                _lstResult.Add(new objGennerateSelectBox() { C_CODE = "NHOM1", C_NAME = "HHDV dùng riêng cho SXKD chịu thuế và không kê khai nộp thuế GTGT đủ điều kiện khấu trừ thuế GTGT đầu vào" });
                _lstResult.Add(new objGennerateSelectBox() { C_CODE = "NHOM2", C_NAME = "HHDV dùng chung cho SXKD chịu thuế và không chịu thuế đủ điều kiện khấu trừ thuế GTGT đầu vào" });
                _lstResult.Add(new objGennerateSelectBox() { C_CODE = "NHOM3", C_NAME = "HHDV dùng cho dự án đầu tư đủ điều kiện khấu trừ thuế GTGT đầu vào" });
                _lstResult.Add(new objGennerateSelectBox() { C_CODE = "NHOM4", C_NAME = "HHDV không đủ điều kiện khấu trừ hoặc không phải tổng hợp lên tờ khai 01/GTKT" });
            }

            // Always builds a new editor that shows and lists C_NAME and stores C_CODE.
            _repository = new RepositoryItemGridLookUpEdit();
            _repository.View.OptionsView.ShowAutoFilterRow = false;
            _repository.View.OptionsView.ShowColumnHeaders = false;
            _repository.DataSource = _lstResult;
            _repository.DisplayMember = "C_NAME";
            _repository.ValueMember = "C_CODE";
            GridColumn _col = new GridColumn();
            _col.FieldName = "C_NAME";
            _col.Caption = "Mã";
            _col.Visible = true;
            _col.VisibleIndex = 0;
            _col.Width = 10;
            _col.AppearanceHeader.Font = new System.Drawing.Font("Microsoft Sans Serif", 9.75F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            _col.AppearanceHeader.TextOptions.HAlignment = DevExpress.Utils.HorzAlignment.Center;
            _col.AppearanceHeader.Options.UseFont = true;
            _col.AppearanceHeader.Options.UseTextOptions = true;
            _col.AppearanceCell.Font = new System.Drawing.Font("Microsoft Sans Serif", 9.75F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            _col.AppearanceCell.Options.UseFont = true;
            _col.AppearanceCell.Options.UseTextOptions = true;
            _col.OptionsFilter.AllowFilter = false;

            _repository.View.Columns.AddRange(new DevExpress.XtraGrid.Columns.GridColumn[] { _col });

            _repository.View.Columns["C_NAME"].OptionsFilter.AutoFilterCondition = DevExpress.XtraGrid.Columns.AutoFilterCondition.Contains;
            _repository.View.Columns["C_NAME"].OptionsFilter.AllowAutoFilter = true;
            _repository.View.Columns["C_NAME"].OptionsColumn.ShowCaption = false;
            _repository.PopupFilterMode = DevExpress.XtraEditors.PopupFilterMode.Contains;
            _repository.TextEditStyle = TextEditStyles.Standard;
            _repository.ImmediatePopup = true;
            _repository.AllowNullInput = DevExpress.Utils.DefaultBoolean.False;

            return _lstResult;
        }

        public static List<WarehouseModel> _loadKho(objSettings _objSettings, List<WarehouseModel> _lstKho, ref RepositoryItemGridLookUpEdit _repository)
        {
            List<WarehouseModel> _lstResult = _lstKho;
            // A freshly loaded warehouse list is sorted by C_WAREHOUSE_CODE. A cached list is used
            // in whatever order it already has.
            if (_lstResult == null || _lstResult.Count == 0)
                _lstResult = WarehouseModel._loadData(_objSettings).OrderBy(p => p.C_WAREHOUSE_CODE).ToList();

            _repository = new RepositoryItemGridLookUpEdit();
            _repository.View.OptionsView.ShowAutoFilterRow = false;
            _repository.View.OptionsView.ShowColumnHeaders = false;
            _repository.DataSource = _lstResult;
            // The cell stores PK_WAREHOUSE and shows C_WAREHOUSE_NAME.
            _repository.DisplayMember = "C_WAREHOUSE_NAME";
            _repository.ValueMember = "PK_WAREHOUSE";
            GridColumn _col = new GridColumn();
            _col.FieldName = "C_WAREHOUSE_NAME";
            _col.Caption = "Mã";
            _col.Visible = true;
            _col.VisibleIndex = 0;
            _col.Width = 10;
            _col.AppearanceHeader.Font = new System.Drawing.Font("Microsoft Sans Serif", 9.75F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            _col.AppearanceHeader.TextOptions.HAlignment = DevExpress.Utils.HorzAlignment.Center;
            _col.AppearanceHeader.Options.UseFont = true;
            _col.AppearanceHeader.Options.UseTextOptions = true;
            _col.AppearanceCell.Font = new System.Drawing.Font("Microsoft Sans Serif", 9.75F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            _col.AppearanceCell.Options.UseFont = true;
            _col.AppearanceCell.Options.UseTextOptions = true;
            _col.OptionsFilter.AllowFilter = false;

            _repository.View.Columns.AddRange(new DevExpress.XtraGrid.Columns.GridColumn[] { _col });

            _repository.View.Columns["C_WAREHOUSE_NAME"].OptionsFilter.AutoFilterCondition = DevExpress.XtraGrid.Columns.AutoFilterCondition.Contains;
            _repository.View.Columns["C_WAREHOUSE_NAME"].OptionsFilter.AllowAutoFilter = true;
            _repository.View.Columns["C_WAREHOUSE_NAME"].OptionsColumn.ShowCaption = false;
            _repository.PopupFilterMode = DevExpress.XtraEditors.PopupFilterMode.Contains;
            _repository.TextEditStyle = TextEditStyles.Standard;
            _repository.ImmediatePopup = true;
            _repository.AllowNullInput = DevExpress.Utils.DefaultBoolean.False;

            return _lstResult;
        }

        public static List<objGennerateSelectBox> _loadVAT(objSettings _objSettings, List<objGennerateSelectBox> _lstVAT)
        {
            // Same cache-or-load step as the editor-building _loadVAT, without the C_NOTE
            // normalisation and without building an editor.
            List<objGennerateSelectBox> _lstResult = _lstVAT;
            if (_lstResult == null || _lstResult.Count == 0)
            {
                _lstResult = new List<objGennerateSelectBox>();
                List<CategorysTypeModel> _lstCategorysType = new List<CategorysTypeModel>();
                _lstResult = _loadDanhMuc(_objSettings, "DM_TY_LE_VAT", ref _lstCategorysType);
            }
            return _lstResult;
        }

        public static List<objGennerateSelectBox> _loadLop(objSettings _objSettings, List<objGennerateSelectBox> _lstLop, ref RepositoryItemGridLookUpEdit _repository)
        {
            // With no cached list, the list comes from DM_DOI_TUONG_KHACH_HANG, so its first row
            // is the blank entry added by _loadDanhMuc.
            List<objGennerateSelectBox> _lstResult = _lstLop;
            if (_lstResult == null || _lstResult.Count == 0)
            {
                List<CategorysTypeModel> _lstCategorysType = new List<CategorysTypeModel>();
                _lstResult = _loadDanhMuc(_objSettings, "DM_DOI_TUONG_KHACH_HANG", ref _lstCategorysType);
            }

            // Always builds a new editor that shows C_NAME and stores C_CODE.
            _repository = new RepositoryItemGridLookUpEdit();
            _repository.View.OptionsView.ShowAutoFilterRow = false;
            _repository.View.OptionsView.ShowColumnHeaders = false;
            _repository.DataSource = _lstResult;
            _repository.DisplayMember = "C_NAME";
            _repository.ValueMember = "C_CODE";
            GridColumn _col = new GridColumn();
            _col.FieldName = "C_NAME";
            _col.Caption = "Mã";
            _col.Visible = true;
            _col.VisibleIndex = 0;
            _col.Width = 10;
            _col.AppearanceHeader.Font = new System.Drawing.Font("Microsoft Sans Serif", 9.75F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            _col.AppearanceHeader.TextOptions.HAlignment = DevExpress.Utils.HorzAlignment.Center;
            _col.AppearanceHeader.Options.UseFont = true;
            _col.AppearanceHeader.Options.UseTextOptions = true;
            _col.AppearanceCell.Font = new System.Drawing.Font("Microsoft Sans Serif", 9.75F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            _col.AppearanceCell.Options.UseFont = true;
            _col.AppearanceCell.Options.UseTextOptions = true;
            _col.OptionsFilter.AllowFilter = false;

            _repository.View.Columns.AddRange(new DevExpress.XtraGrid.Columns.GridColumn[] { _col });

            _repository.View.Columns["C_NAME"].OptionsFilter.AutoFilterCondition = DevExpress.XtraGrid.Columns.AutoFilterCondition.Contains;
            _repository.View.Columns["C_NAME"].OptionsFilter.AllowAutoFilter = true;
            _repository.View.Columns["C_NAME"].OptionsColumn.ShowCaption = false;
            _repository.PopupFilterMode = DevExpress.XtraEditors.PopupFilterMode.Contains;
            _repository.TextEditStyle = TextEditStyles.Standard;
            _repository.ImmediatePopup = true;
            _repository.AllowNullInput = DevExpress.Utils.DefaultBoolean.False;

            return _lstResult;
        }

        public static List<objGennerateSelectBox> _loadTyLeMienGiam(objSettings _objSettings, List<objGennerateSelectBox> _lstTyLe, ref RepositoryItemGridLookUpEdit _repository)
        {
            // With no cached list, the list comes from category DM_TY_LE_MIEN_GIAM_HOC_PHI.
            List<objGennerateSelectBox> _lstResult = _lstTyLe;
            if (_lstResult == null || _lstResult.Count == 0)
            {
                List<CategorysTypeModel> _lstCategorysType = new List<CategorysTypeModel>();
                _lstResult = _loadDanhMuc(_objSettings, "DM_TY_LE_MIEN_GIAM_HOC_PHI", ref _lstCategorysType);
            }

            _repository = new RepositoryItemGridLookUpEdit();
            _repository.View.OptionsView.ShowAutoFilterRow = false;
            _repository.View.OptionsView.ShowColumnHeaders = false;
            _repository.DataSource = _lstResult;
            // The cell shows and stores C_CODE, while the popup lists C_NAME.
            _repository.DisplayMember = "C_CODE";
            _repository.ValueMember = "C_CODE";

            GridColumn _col = new GridColumn();
            _col.FieldName = "C_NAME";
            _col.Caption = "Mã";
            _col.Visible = true;
            _col.VisibleIndex = 0;
            _col.Width = 10;
            _col.AppearanceHeader.Font = new System.Drawing.Font("Microsoft Sans Serif", 9.75F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            _col.AppearanceHeader.TextOptions.HAlignment = DevExpress.Utils.HorzAlignment.Center;
            _col.AppearanceHeader.Options.UseFont = true;
            _col.AppearanceHeader.Options.UseTextOptions = true;
            _col.AppearanceCell.Font = new System.Drawing.Font("Microsoft Sans Serif", 9.75F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            _col.AppearanceCell.Options.UseFont = true;
            _col.AppearanceCell.Options.UseTextOptions = true;
            _col.OptionsFilter.AllowFilter = false;

            _repository.View.Columns.AddRange(new DevExpress.XtraGrid.Columns.GridColumn[] { _col });

            _repository.View.Columns["C_NAME"].OptionsFilter.AutoFilterCondition = DevExpress.XtraGrid.Columns.AutoFilterCondition.Contains;
            _repository.View.Columns["C_NAME"].OptionsFilter.AllowAutoFilter = true;
            _repository.View.Columns["C_NAME"].OptionsColumn.ShowCaption = false;
            _repository.PopupFilterMode = DevExpress.XtraEditors.PopupFilterMode.Contains;
            _repository.TextEditStyle = TextEditStyles.Standard;
            _repository.ImmediatePopup = true;
            _repository.AllowNullInput = DevExpress.Utils.DefaultBoolean.False;

            return _lstResult;
        }

        public static List<objGennerateSelectBox> _loadDinhKhoan(objSettings _objSettings, List<objGennerateSelectBox> _lstDinhKhoan, ref RepositoryItemGridLookUpEdit _repository)
        {
            // Loads from the same category as _loadTyLeMienGiam and builds an editor with the same
            // settings.
            List<objGennerateSelectBox> _lstResult = _lstDinhKhoan;
            if (_lstResult == null || _lstResult.Count == 0)
            {
                List<CategorysTypeModel> _lstCategorysType = new List<CategorysTypeModel>();
                _lstResult = _loadDanhMuc(_objSettings, "DM_TY_LE_MIEN_GIAM_HOC_PHI", ref _lstCategorysType);
            }

            _repository = new RepositoryItemGridLookUpEdit();
            _repository.View.OptionsView.ShowAutoFilterRow = false;
            _repository.View.OptionsView.ShowColumnHeaders = false;
            _repository.DataSource = _lstResult;
            _repository.DisplayMember = "C_CODE";
            _repository.ValueMember = "C_CODE";

            GridColumn _col = new GridColumn();
            _col.FieldName = "C_NAME";
            _col.Caption = "Mã";
            _col.Visible = true;
            _col.VisibleIndex = 0;
            _col.Width = 10;
            _col.AppearanceHeader.Font = new System.Drawing.Font("Microsoft Sans Serif", 9.75F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            _col.AppearanceHeader.TextOptions.HAlignment = DevExpress.Utils.HorzAlignment.Center;
            _col.AppearanceHeader.Options.UseFont = true;
            _col.AppearanceHeader.Options.UseTextOptions = true;
            _col.AppearanceCell.Font = new System.Drawing.Font("Microsoft Sans Serif", 9.75F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            _col.AppearanceCell.Options.UseFont = true;
            _col.AppearanceCell.Options.UseTextOptions = true;
            _col.OptionsFilter.AllowFilter = false;

            _repository.View.Columns.AddRange(new DevExpress.XtraGrid.Columns.GridColumn[] { _col });

            _repository.View.Columns["C_NAME"].OptionsFilter.AutoFilterCondition = DevExpress.XtraGrid.Columns.AutoFilterCondition.Contains;
            _repository.View.Columns["C_NAME"].OptionsFilter.AllowAutoFilter = true;
            _repository.View.Columns["C_NAME"].OptionsColumn.ShowCaption = false;
            _repository.PopupFilterMode = DevExpress.XtraEditors.PopupFilterMode.Contains;
            _repository.TextEditStyle = TextEditStyles.Standard;
            _repository.ImmediatePopup = true;
            _repository.AllowNullInput = DevExpress.Utils.DefaultBoolean.False;

            return _lstResult;
        }

        /// <summary>
        /// Hàm load ra danh sách hàng hóa dịch vụ trong gridlookup
        /// </summary>
        public static List<GoodsModel> _loadHangHoa(objSettings _objSettings, List<GoodsModel> _lst, ref RepositoryItemGridLookUpEdit _repository, bool _isByCode)
        {
            List<GoodsModel> _lstResult = _lst;
            // Reloads from GoodsModel._loadData only when no cached list is given.
            if (_lst == null || _lst.Count == 0)
                _lstResult = GoodsModel._loadData(_objSettings);
            // The HOAT_DONG filter also applies to a cached list, so inactive goods never reach
            // the lookup.
            _lstResult = _lstResult.Where(p => p.C_STATUS == "HOAT_DONG").ToList();

            // As in _loadDanhMuc, a new editor is made only when the caller passes a non-null one.
            if (_repository != null)
            {
                _repository = new RepositoryItemGridLookUpEdit();
                _repository.View.OptionsView.ShowAutoFilterRow = true;
                _repository.DataSource = _lstResult;
                _repository.DisplayMember = "GOODS_NAME_DISPLAY";
                // _isByCode decides whether the cell stores the goods code or the goods name. The
                // display is GOODS_NAME_DISPLAY either way.
                if (_isByCode)
                    _repository.ValueMember = "C_GOODS_CODE";
                else
                    _repository.ValueMember = "C_GOODS_NAME";


                GridColumn _col = new GridColumn();
                GridColumn _col1 = new GridColumn();

                _col.FieldName = "GOODS_NAME_DISPLAY";
                _col.Caption = "Mã";
                _col.Visible = true;
                _col.VisibleIndex = 0;
                _col.Width = 50;
                _col.AppearanceHeader.Font = new System.Drawing.Font("Microsoft Sans Serif", 9.75F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
                _col.AppearanceHeader.TextOptions.HAlignment = DevExpress.Utils.HorzAlignment.Center;
                _col.AppearanceHeader.Options.UseFont = true;
                _col.AppearanceHeader.Options.UseTextOptions = true;
                _col.AppearanceCell.Font = new System.Drawing.Font("Microsoft Sans Serif", 9.75F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
                _col.AppearanceCell.Options.UseFont = true;
                _col.AppearanceCell.Options.UseTextOptions = true;
                _col.OptionsFilter.AllowFilter = false;

                _col1.FieldName = "C_GOODS_NAME";
                _col1.Caption = "Tên";
                _col1.Visible = true;
                _col1.VisibleIndex = 0;
                _col1.AppearanceHeader.Font = new System.Drawing.Font("Microsoft Sans Serif", 9.75F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
                _col1.AppearanceHeader.TextOptions.HAlignment = DevExpress.Utils.HorzAlignment.Center;
                _col1.AppearanceHeader.Options.UseFont = true;
                _col1.AppearanceHeader.Options.UseTextOptions = true;
                _col1.AppearanceCell.Font = new System.Drawing.Font("Microsoft Sans Serif", 9.75F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
                _col1.AppearanceCell.Options.UseFont = true;
                _col1.AppearanceCell.Options.UseTextOptions = true;
                _col1.OptionsFilter.AllowFilter = false;


                // Only the GOODS_NAME_DISPLAY column is added to the popup.
                _repository.View.Columns.AddRange(new DevExpress.XtraGrid.Columns.GridColumn[] { _col });
                _repository.PopupFilterMode = DevExpress.XtraEditors.PopupFilterMode.Contains;
                _repository.TextEditStyle = TextEditStyles.Standard;
                _repository.ImmediatePopup = true;
                _repository.AllowNullInput = DevExpress.Utils.DefaultBoolean.False;

            }

            return _lstResult;
        }

        /// <summary>
        /// Hàm load ra danh sách hạn sử dụng của gói theo API
        /// </summary>
        public static List<packages> _loadHanSuDung(List<packages> _lst, GridLookUpEdit cb)
        {
            var _lstResult = new List<packages>();
            if (_lst != null && _lst.Count > 0)
            {
                // Keeps the first package for each number_year and orders the years numerically.
                // For number_year values "2", "1", "2", the result holds one package for "1" and
                // one for "2", in that order.
                _lstResult = _lst.GroupBy(p => p.number_year).Select(g => g.First()).OrderBy(p => NumberUtils._attemptConvertInt(p.number_year)).ToList();

                _lstResult.Select(item => item).ToList().ForEach(p =>
                {
                    // Sets number_year_display, such as "1 năm", on the kept package objects,
                    // which are the caller's own instances.
                    p.number_year_display = p.number_year + " năm";
                });

                // Binding happens only for a non-empty list, and then cb must not be null. With an
                // empty input, cb keeps its previous data source.
                cb.Properties.DataSource = _lstResult;
                cb.Properties.DisplayMember = "number_year_display";
                cb.Properties.ValueMember = "number_year";
            }
            return _lstResult;
        }

        /// <summary>
        /// Hàm load ra danh sách thuê bao theo API
        /// </summary>
        public static List<subscriber> _loadThueBao(List<subscriber> _lst, ref RepositoryItemGridLookUpEdit _repository)
        {
            var _lstResult = new List<subscriber>();
            if (_lst != null && _lst.Count > 0)
            {
                // Keeps the first subscriber for each amount and orders the amounts numerically.
                _lstResult = _lst.GroupBy(p => p.amount).Select(g => g.First()).OrderBy(p => NumberUtils._attemptConvertInt(p.amount)).OrderBy(p => NumberUtils._attemptConvertInt(p.amount)).ToList();

                // An editor is built only for a non-empty list and a non-null editor argument.
                // Otherwise _repository is left as passed. It shows and stores amount in a single
                // column.
                if (_repository != null)
                {
                    _repository = new RepositoryItemGridLookUpEdit();
                    _repository.View.OptionsView.ShowAutoFilterRow = true;
                    _repository.DataSource = _lstResult;
                    _repository.DisplayMember = "amount";
                    _repository.ValueMember = "amount";

                    GridColumn _col = new GridColumn();
                    GridColumn _col1 = new GridColumn();

                    _col.FieldName = "amount";
                    _col.Caption = "Năm";
                    _col.Visible = true;
                    _col.VisibleIndex = 0;
                    _col.Width = 50;
                    _col.AppearanceHeader.Font = new System.Drawing.Font("Microsoft Sans Serif", 9.75F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
                    _col.AppearanceHeader.TextOptions.HAlignment = DevExpress.Utils.HorzAlignment.Center;
                    _col.AppearanceHeader.Options.UseFont = true;
                    _col.AppearanceHeader.Options.UseTextOptions = true;
                    _col.AppearanceCell.Font = new System.Drawing.Font("Microsoft Sans Serif", 9.75F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
                    _col.AppearanceCell.Options.UseFont = true;
                    _col.AppearanceCell.Options.UseTextOptions = true;
                    _col.OptionsFilter.AllowFilter = false;

                    _col1.FieldName = "amount";
                    _col1.Caption = "Tên";
                    _col1.Visible = true;
                    _col1.VisibleIndex = 0;
                    _col1.AppearanceHeader.Font = new System.Drawing.Font("Microsoft Sans Serif", 9.75F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
                    _col1.AppearanceHeader.TextOptions.HAlignment = DevExpress.Utils.HorzAlignment.Center;
                    _col1.AppearanceHeader.Options.UseFont = true;
                    _col1.AppearanceHeader.Options.UseTextOptions = true;
                    _col1.AppearanceCell.Font = new System.Drawing.Font("Microsoft Sans Serif", 9.75F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
                    _col1.AppearanceCell.Options.UseFont = true;
                    _col1.AppearanceCell.Options.UseTextOptions = true;
                    _col1.OptionsFilter.AllowFilter = false;


                    _repository.View.Columns.AddRange(new DevExpress.XtraGrid.Columns.GridColumn[] { _col });
                    _repository.PopupFilterMode = DevExpress.XtraEditors.PopupFilterMode.Contains;
                    _repository.TextEditStyle = TextEditStyles.Standard;
                    _repository.ImmediatePopup = true;
                    _repository.AllowNullInput = DevExpress.Utils.DefaultBoolean.False;
                }
            }

            return _lstResult;
        }

        /// <summary>
        /// Hàm load ra danh sách gói theo API
        /// </summary>
        public static List<packages> _loadGoiDichVu(List<packages> _lst, GridLookUpEdit cb, int nam)
        {
            var _lstResult = new List<packages>();
            if (_lst != null && _lst.Count > 0)
            {
                // nam 0 returns the caller's own list unfiltered and unsorted. Any other value
                // keeps packages of that year, ordered by number_month_promotion.
                if (nam == 0)
                    _lstResult = _lst;
                else
                    _lstResult = _lst.Where(p => NumberUtils._attemptConvertInt(p.number_year) == nam).OrderBy(p => NumberUtils._attemptConvertInt(p.number_month_promotion)).ToList();

                // As in _loadHanSuDung, cb is bound only for a non-empty list and must be non-null
                // then.
                cb.Properties.DataSource = _lstResult;
                cb.Properties.DisplayMember = "name";
                cb.Properties.ValueMember = "code";
            }
            return _lstResult;
        }

        /// <summary>
        /// Sự kiện đóng gridlookupedit khi chọn một giá trị,
        /// sau đó set giá trị và tên hiển thị vào các cột liên quan trong gridview
        /// </summary>
        public static void _rpGridLookUpEdit_Closed(BandedGridView bandedGridView, RepositoryItemGridLookUpEdit rpGridLookUpEdit)
        {
            try
            {
                // BandedGridView derives from GridView, so this cast only widens the type, and a
                // non-null view never becomes null.
                var view = bandedGridView as GridView;
                string _valueNew = vString._getValueToString(view.EditingValue);
                // The editor's key is turned back into its display text through the repository's
                // data source. A key not in that list gives empty text, and then nothing is
                // written.
                string _textDisplay = rpGridLookUpEdit.GetDisplayTextByKeyValue(_valueNew);
                if (_textDisplay.Length > 0)
                {
                    // objCopyCell maps the focused column's field name to a pair of cells, one for
                    // the code and one for the name. Both must be named, or nothing is written.
                    var _objCopyCell = objCopyCell._getObjByName(view.FocusedColumn.FieldName);
                    if (_objCopyCell != null)
                    {
                        if (vString._getValueToString(_objCopyCell.CellName) != string.Empty && vString._getValueToString(_objCopyCell.CellCode) != string.Empty)
                        {
                            var _rowhandle = view.FocusedRowHandle;
                            // The chosen key goes into the code cell and its display text into the
                            // name cell of the focused row. Any exception is caught and ignored,
                            // so the grid event carries on.
                            view.SetRowCellValue(_rowhandle, _objCopyCell.CellCode, _valueNew);
                            view.SetRowCellValue(_rowhandle, _objCopyCell.CellName, _textDisplay);
                        }
                    }
                }
            }
            catch
            { }
        }

        public static void rpGridLookUpEdit_NewName(BandedGridView bandedGridView, RepositoryItemGridLookUpEdit rpGridLookUpEdit, ref bool _IsUName)
        {
            try
            {
                var view = bandedGridView as GridView;
                // Reads FocusedValue, the value already stored in the cell, instead of
                // EditingValue, so this suits a change that is already committed.
                string _valueNew = vString._getValueToString(view.FocusedValue);
                string _textDisplay = rpGridLookUpEdit.GetDisplayTextByKeyValue(_valueNew);

                if (_textDisplay.Length > 0)
                {
                    var _objCopyCell = objCopyCell._getObjByName(view.FocusedColumn.FieldName);
                    if (_objCopyCell != null)
                    {
                        if (vString._getValueToString(_objCopyCell.CellName) != string.Empty && vString._getValueToString(_objCopyCell.CellCode) != string.Empty)
                        {
                            var _rowhandle = view.FocusedRowHandle;

                            // The flag is cleared before the name is written, and only when a name
                            // is written. In every other case the caller's _IsUName is left
                            // unchanged.
                            _IsUName = false;

                            view.SetRowCellValue(_rowhandle, _objCopyCell.CellName, _textDisplay);
                        }
                    }
                }
            }
            catch
            { }
        }

        public static void rpGridLookUpEdit_NewCode(BandedGridView bandedGridView, RepositoryItemGridLookUpEdit rpGridLookUpEdit, ref bool _IsUCode)
        {
            try
            {
                var view = bandedGridView as GridView;
                string _valueNew = vString._getValueToString(view.FocusedValue);
                string _textDisplay = rpGridLookUpEdit.GetDisplayTextByKeyValue(_valueNew);

                if (_textDisplay.Length > 0)
                {
                    var _objCopyCell = objCopyCell._getObjByName(view.FocusedColumn.FieldName);
                    if (_objCopyCell != null)
                    {
                        if (vString._getValueToString(_objCopyCell.CellName) != string.Empty && vString._getValueToString(_objCopyCell.CellCode) != string.Empty)
                        {
                            var _rowhandle = view.FocusedRowHandle;
                            // Mirrors rpGridLookUpEdit_NewName but writes only the key into the
                            // code cell. The caller's _IsUCode is cleared only on that path.
                            _IsUCode = false;
                            view.SetRowCellValue(_rowhandle, _objCopyCell.CellCode, _valueNew);
                        }
                    }
                }
            }
            catch
            { }
        }

        public static void _rpGridLookUpEdit_Closed(BandedGridView bandedGridView, RepositoryItemGridLookUpEdit rpGridLookUpEdit, bool _isByCode)
        {
            try
            {
                var view = bandedGridView as GridView;
                string _valueNew = vString._getValueToString(view.EditingValue);
                string _textDisplay = rpGridLookUpEdit.GetDisplayTextByKeyValue(_valueNew);
                if (_textDisplay.Length > 0)
                {
                    objCopyCell _objCopyCell = new objCopyCell();
                    // _isByCode picks whether the focused column is looked up as a code column or
                    // as a name column. The objCopyCell made just before is always replaced by the
                    // lookup result.
                    if (_isByCode)
                        _objCopyCell = objCopyCell._getObjByCode(view.FocusedColumn.FieldName);
                    else
                        _objCopyCell = objCopyCell._getObjByName(view.FocusedColumn.FieldName);

                    if (_objCopyCell != null)
                    {
                        if (vString._getValueToString(_objCopyCell.CellName) != string.Empty && vString._getValueToString(_objCopyCell.CellCode) != string.Empty)
                        {
                            // Unlike the other _rpGridLookUpEdit_Closed overload, the name is
                            // written before the code. Code that reacts to cell changes therefore
                            // sees the name change first.
                            view.SetRowCellValue(view.FocusedRowHandle, _objCopyCell.CellName, _textDisplay);
                            view.SetRowCellValue(view.FocusedRowHandle, _objCopyCell.CellCode, _valueNew);
                        }
                    }
                }
            }
            catch
            { }
        }
    }
}
