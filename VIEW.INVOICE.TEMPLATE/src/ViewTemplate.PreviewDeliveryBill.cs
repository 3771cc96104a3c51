/*
 * Builds printable delivery notes from a JSON request. Each invoice item gets a JavaScript block
 * that fills one shared HTML template, and EvoPdf renders the template plus that script into a
 * single output document. For print output, each item is first laid out in a scratch PDF. Blank
 * table rows are added to its script until the last page is filled, and only then does the final
 * render go into the shared document. Fields of the partial class, such as _objTypeForms,
 * indexPage and the per-item image and number fields, are overwritten while items are processed.
 * Every outcome, including failures, is returned as a JSON string with status, message and
 * request_id.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Web;
using System.Web.UI;
using System.Web.UI.WebControls;
using VIEW.INVOICE.TEMPLATE;
using VIEW.INVOICE.TEMPLATE.Library;
using VIEW.INVOICE.TEMPLATE.Models.Input;
using Newtonsoft.Json;
using System.Drawing;
using System.IO;

namespace VIEW.INVOICE.TEMPLATE
{
    public partial class ViewTemplate
    {
        #region template

        /// <summary>
        /// Takes the request JSON and a session value that is echoed back as request_id in every
        /// reply. The steps must run in this order: deserialize, validate with _validData, check
        /// the template file, build and render each item, then encode the shared document in the
        /// requested format. The outer catch turns any exception not handled by the inner handlers
        /// into an error reply, so callers always get a JSON string instead of an exception.
        /// </summary>
        public string efyvn_previewDeliveryBillHtml(string _strData, string _session)
        {
            // This is set before the request is read. Once deserialization succeeds, _objTypeForms
            // is replaced by the request's own template object, so both renders read BottomSpacing
            // from whatever object _objTypeForms holds at that point.
            _objTypeForms.bottomSpacing = 65;

            // The CSS height written into blank rows and the number used to count those rows must
            // describe the same height. If rowHeight changes, rowHeightPix must change with it, or
            // the computed number of padding rows will not match what is rendered.
            string rowHeight = "25px";                           //chiều cao của 1 dòng detail
            float rowHeightPix = float.Parse("25");        //quy đổi chiều cao của 1 dòng sang pix
            // This is compared against EndPageBounds.Bottom from the PDF layout, so the free space
            // on the last page is this value minus the point where the content ends. For example,
            // a bottom of 500 leaves 275.
            float limitPix = float.Parse("775");           //chiều cao của trang A4 tính theo pix (296* 297)
            // Every path below assigns a JSON reply to this value before it is returned.
            string retVal = "";

            DateTime dtmIXVILIANow = DateTime.Now;
            // This is cleared when the request cannot be deserialized. All further processing is
            // then skipped, and the deserialization error reply is returned unchanged.
            bool processData = true;
            // Created up front so the variable is assigned before the try, even though the
            // deserialized object replaces it on success.
            template_in objTemplaceIn = new template_in();
            try
            {
            #region validate xml input
            try
            {
                // Malformed JSON or a type mismatch throws here. So does an empty or null request
                // whose result has no data member, because reading .data.template on a null object
                // throws on the next line. Both cases are caught just below.
                objTemplaceIn = JsonConvert.DeserializeObject<template_in>(_strData);
                // From here on, bottomSpacing and every other template setting come from the
                // request's template object.
                _objTypeForms = objTemplaceIn.data.template;
            }
            catch (Exception ex)
            {
                // The reply carries the full exception text after the fixed message, so the caller
                // sees the parser's own error detail.
                processData = false;
                retVal = JsonConvert.SerializeObject(new
                {
                    status = "error",
                    message = "Dữ liệu đầu vào không hợp lệ" + "\r\n" + ex.ToString(),
                    request_id = _session
                });
            }
            #endregion
            if (processData)
            {
                //check valid request
                string retValid = _validData(objTemplaceIn, true);
                // _validData returns an empty string when the request passes. Any other text is
                // sent back unchanged as the error message.
                if (retValid == "")
                {
                    #region xu ly

                    // This one document collects the output pages of every item. In view mode each
                    // item adds its page directly. In print mode an item's final render is added
                    // only after its row padding has been settled.
                    EvoPdf.Document document = new EvoPdf.Document();
                    #region --run template--
                    // A request without items skips rendering entirely and gets an error reply
                    // carrying retValid.
                    if (objTemplaceIn.data.item != null && objTemplaceIn.data.item.Count > 0)
                    {
                        // The same template file is used for every item. A missing file yields an
                        // error reply that names this full path.
                        string path = vPublib.PathFileTemplace + "DeliveryBill.html";
                        if (File.Exists(path))
                        {
                            // Stored in a class field before the loop, so it holds the total
                            // number of items in the request, not a running index.
                            _countInvoices = objTemplaceIn.data.item.Count;
                            // readText is never modified. Each item builds its own script and
                            // joins it with this text, so one item's data never reaches another
                            // item's HTML.
                            String readText = System.IO.File.ReadAllText(path);
                            string htmlCode = "";
                            //analysis data
                            foreach (var item in objTemplaceIn.data.item)
                            {
                                //khởi tạo các biến phục vụ hiển thị
                                imageXoaBo = null;
                                // The per-item image fields are cleared at the start of every item
                                // so values from the previous item do not carry over.
                                imageBiDieuChinh = null;
                                imageBiThayThe = null;
                                //tạo dữ liệu để ghi
                                string script = "<script>\n";
                                // Missing sections are replaced with empty objects so the property
                                // reads below never hit null. An empty section just produces empty
                                // or skipped fields.
                                if (item.invoice == null)
                                    item.invoice = new VIEW.INVOICE.TEMPLATE.Models.Input.invoice();
                                if (item.order == null)
                                    item.order = new List<VIEW.INVOICE.TEMPLATE.Models.Input.orders>();
                                if (item.seler == null)
                                    item.seler = new VIEW.INVOICE.TEMPLATE.Models.Input.seler();
                                if (item.customer == null)
                                    item.customer = new VIEW.INVOICE.TEMPLATE.Models.Input.customer();
                                // If this conversion yields DateTime.MinValue, the date block
                                // below writes nothing.
                                DateTime invoiceDate = IXVILIA.LIB.Library.vDateTime._convertToDataTime(item.invoice.invoice_date);
                                _matracuu = xString._getValueToString(item.invoice.invoice_code);
                                // Both values go into class fields for the current item and are
                                // overwritten by the next item.
                                _sohoadon = IXVILIA.LIB.Model.InvoiceModel._replaceSoHoaDon(IXVILIA.LIB.Library.NumberUtils._attemptConvertInt(item.invoice.invoice_number));
                                //kiểm tra nếu là phiếu thanh toán
                         
                                if (!IXVILIA.LIB.Library.NumberUtils._attemptConvertBool(objTemplaceIn.data.template.invoice_template))
                                {
                                    #region ngay hoá đơn
                                    // This block runs only when invoice_template does not convert
                                    // to true. None of the six date statements checks that its
                                    // element exists, so the template must contain all six
                                    // classes. Otherwise the browser script stops at the first
                                    // missing one, and the statements after it in the same script
                                    // do not run.
                                    if (invoiceDate != DateTime.MinValue)
                                    {
                                        // Day, month and year are written separately as
                                        // zero-padded text using the formats dd, MM and yyyy.
                                        script += "document.getElementsByClassName('NgayHD')[0].innerHTML = '" + invoiceDate.ToString("dd") + "';\n"
                                         + "document.getElementsByClassName('ThangHD')[0].innerHTML = '" + invoiceDate.ToString("MM") + "';\n"
                                         + "document.getElementsByClassName('NamHD')[0].innerHTML = '" + invoiceDate.ToString("yyyy") + "';\n";
                                        // The second set of date classes receives exactly the same
                                        // three values as the first.
                                        script += "document.getElementsByClassName('NgayHDD')[0].innerHTML = '" + invoiceDate.ToString("dd") + "';\n"
                                         + "document.getElementsByClassName('ThangHDD')[0].innerHTML = '" + invoiceDate.ToString("MM") + "';\n"
                                         + "document.getElementsByClassName('NamHDD')[0].innerHTML = '" + invoiceDate.ToString("yyyy") + "';\n";
                                    }
                                    #endregion
                                }
                                    #region tên người bán
                                    // Header fields are written only when the source value is
                                    // non-empty; otherwise the template's own content stays in
                                    // place. Each write is wrapped in an if on the element, so
                                    // templates without that field are not affected.
                                    if (xString._getValueToString(item.seler.name) != "")
                                    {
                                        script += "if(document.getElementsByClassName('value-8e693984-576d-c322-7843-bdacf97ac189')[0])\n";
                                        // The seller name passes through xString.replaceChar, not
                                        // _encodeScriptText, before it is placed inside the
                                        // single-quoted JavaScript literal.
                                        script += "document.getElementsByClassName('value-8e693984-576d-c322-7843-bdacf97ac189')[0].innerHTML = '" + xString.replaceChar(item.seler.name) + "';\n";
                                    }
                                    #endregion
                                    #region tên người mua
                                    // This element receives customer.contact, while the next block
                                    // sends customer.name to a different element.
                                    if (xString._getValueToString(item.customer.contact) != "")
                                    {
                                        script += "if(document.getElementsByClassName('value-9c103984-576d-c322-7843-bdacf97ac189')[0])\n";
                                        script += "document.getElementsByClassName('value-9c103984-576d-c322-7843-bdacf97ac189')[0].innerHTML = '" + xString.replaceChar(item.customer.contact) + "';\n";
                                    }
                                    #endregion
                                    #region đơn vị mua hàng
                                    if (xString._getValueToString(item.customer.name) != "")
                                    {
                                        script += "if(document.getElementsByClassName('value-8c103984-576d-c322-7843-bdacf97ac189')[0])\n";
                                        script += "document.getElementsByClassName('value-8c103984-576d-c322-7843-bdacf97ac189')[0].innerHTML = '" + xString.replaceChar(item.customer.name) + "';\n";
                                    }
                                    #endregion
                                    #region dia chi khach
                                    if (xString._getValueToString(item.customer.address) != "")
                                    {
                                        script += "if(document.getElementsByClassName('value-7c103984-576d-c322-7843-bdacf97ac189')[0])\n";
                                        script += "document.getElementsByClassName('value-7c103984-576d-c322-7843-bdacf97ac189')[0].innerHTML = '" + xString.replaceChar(item.customer.address) + "';\n";
                                    }
                                    #endregion
                                    #region hang hoa
                                    // Orders always exist after the null replacement above, so
                                    // this branch depends on Count alone. With no orders, the else
                                    // branch may draw placeholder rows instead.
                                    if (item.order != null && item.order.Count > 0)
                                    {
                                        // These declarations appear once per item script. tbDetail
                                        // must exist in the template, because getElementsByTagName
                                        // is called on it without a check.
                                        script += "var tr = \"\";\n";
                                        script += "var tbDetail = document.getElementById(\"tbDetail\");\n";
                                        script += "var ths = tbDetail.getElementsByTagName(\"th\");\n";
                                        int orderOrder = 0;
                                        // OrderBy is a stable sort, so orders with equal order
                                        // values keep their input sequence. The number shown in
                                        // the first column comes from row.stt, not from this
                                        // position.
                                        foreach (var row in item.order.OrderBy(p => p.order))
                                        {
                                            orderOrder++;
                                            // For each order, the generated JavaScript walks the
                                            // header cells of tbDetail and emits one cell per
                                            // header, so the column set and order follow the
                                            // template's headers. A header whose className is not
                                            // exactly one of the cases, such as a header carrying
                                            // two classes, gets no cell in that row.
                                            script += "if(ths.length>0){\n";
                                            script += "tr +=\"<tr class='detail-data font-color-data text-left'>\"\n";
                                            script += "for(var i=0;i<ths.length;i++){\n";
                                            script += "var myClass = ths[i].className;\n";
                                            script += "switch(myClass) {\n";
                                            script += "case \"columnSTT\":\n";
                                            // Values passed through _encodeScriptText show up as
                                            // plain text in the cell. Quotes and angle brackets in
                                            // the data cannot end the JavaScript string or add
                                            // markup.
                                            script += "tr +=\"<td  class='center'><span class='valueSTT'>" + _encodeScriptText(row.stt) + "</span></td>\"\n";
                                            script += "break;\n";
                                            script += "case \"name-1a783984-576d-c322-7843-bdacf97ac189\":\n";
                                            // Item code, item name and unit use
                                            // xString.replaceChar instead of _encodeScriptText.
                                            script += "tr +=\"<td  class='center name-1a783984-576d-c322-7843-bdacf97ac189'><span class='valueMaHangHoa'>" + xString.replaceChar(row.item_code) + "</span></td>\"\n";
                                            script += "break;\n";
                                            script += "case \"columnTenHangHoa\":\n";
                                            // pre-line keeps line breaks inside the item name
                                            // visible in the printed cell while still wrapping
                                            // long text.
                                            script += "tr +=\"<td style='white-space: pre-line;' class='dgt'><span class='valueTenHangHoa'>" + xString.replaceChar(row.item_name) + "</span></td>\"\n";
                                            script += "break;\n";
                                            script += "case \"name-2a783984-576d-c322-7843-bdacf97ac189\":\n";
                                            script += "tr +=\"<td  class='name-2a783984-576d-c322-7843-bdacf97ac189'><span class='valueSolo'>" + _encodeScriptText(row.lot) + "</span></td>\"\n";
                                            script += "break;\n";
                                            script += "case \"name-3a783984-576d-c322-7843-bdacf97ac189\":\n";
                                            script += "tr +=\"<td  class='name-3a783984-576d-c322-7843-bdacf97ac189'><span class='valueHanDung'>" + _encodeScriptText(row.expiration_date) + "</span></td>\"\n";
                                            script += "break;\n";
                                            script += "case \"name-4a783984-576d-c322-7843-bdacf97ac189\":\n";
                                            script += "tr +=\"<td  class='name-4a783984-576d-c322-7843-bdacf97ac189'><span class='valueNuocSx'>" + _encodeScriptText(row.country_name) + "</span></td>\"\n";
                                            script += "break;\n";
                                            script += "case \"name-5a783984-576d-c322-7843-bdacf97ac189\":\n";
                                            script += "tr +=\"<td  class='name-5a783984-576d-c322-7843-bdacf97ac189'><span class='valueDonHangHopDong'>" + _encodeScriptText(row.contract_order) + "</span></td>\"\n";
                                            script += "break;\n";
                                            script += "case \"columnMaSo\":\n";
                                            // The code, price, tax, discount, total and vehicle
                                            // columns get empty cells or spans. A delivery note
                                            // therefore lists goods and quantities but no money
                                            // per line.
                                            script += "tr +=\"<td  class='center columnMaSo'></td>\"\n";
                                            script += "break;\n";
                                            script += "case \"columnDonViTinh\":\n";
                                            script += "tr +=\"<td  class='center columnDonViTinh'><span class='valueDonViTinh'>" + xString.replaceChar(row.unit_name) + "</span></td>\"\n";
                                            script += "break;\n";
                                            script += "case \"columnSoLuong\":\n";
                                            script += "tr +=\"<td  class='number-center columnSoLuong'><span class='valueSoLuong'>" + _encodeScriptText(row.amount) + "</span></td>\"\n";
                                            script += "break;\n";
                                            script += "case \"columnDonGia\":\n";
                                            script += "tr +=\"<td  class='number'><span class='valueDonGia'></span></td>\"\n";
                                            script += "break;\n";
                                            script += "case \"columnDonGiaSauCK\":\n";
                                            script += "tr +=\"<td  class='number'><span class='valueDonGiaSauCK'></span></td>\"\n";
                                            script += "break;\n";
                                            script += "case \"columnThueSuatGTGT\":\n";
                                            script += "tr +=\"<td  class='number-center'><span class='valueThueSuatGTGT'></span></td>\"\n";
                                            script += "break;\n";
                                            script += "case \"columnTienThueGTGT\":\n";
                                            script += "tr +=\"<td  class='number'><span class='valueTienThueGTGT'></span></td>\"\n";
                                            script += "break;\n";
                                            script += "case \"columnTienCK\":\n";
                                            script += "tr +=\"<td  class='number'><span class='valueTienCK'></span></td>\"\n";
                                            script += "break;\n";
                                            script += "case \"columnThanhTien\":\n";
                                            script += "tr +=\"<td  class='number'><span class='valueThanhTien'></span></td>\"\n";
                                            script += "break;\n";
                                            script += "case \"columnThanhTienSauThue\":\n";
                                            script += "tr +=\"<td  class='number'><span class='valueThanhTienSauThue'></span></td>\"\n";
                                            script += "break;\n";
                                            script += "case \"columnThucXuat\":\n";
                                            script += "tr +=\"<td  class='number-center columnThucXuat'><span class='valueThucXuat'></span></td>\"\n";
                                            script += "break;\n";
                                            script += "case \"columnThucNhap\":\n";
                                            script += "tr +=\"<td  class='number-center columnThucNhap'><span class='valueThucNhap'></span></td>\"\n";
                                            script += "break;\n";
                                            script += "case \"columnThanhTienChuaCK\":\n";
                                            script += "tr +=\"<td  class='number columnThanhTienChuaCK'><span class='valueThanhTienChuaCK'></span></td>\"\n";
                                            script += "break;\n";
                                            script += "case \"columnSoMay\":\n";
                                            script += "tr +=\"<td  class='center columnSoMay'><span class='valueSoMay'></span></td>\"\n";
                                            script += "break;\n";
                                            script += "case \"columnSoKhung\":\n";
                                            script += "tr +=\"<td  class='center columnSoKhung'><span class='valueSoKhung'></span></td>\"\n";
                                            script += "break;\n";
                                            script += "case \"columnBienSo\":\n";
                                            script += "tr +=\"<td  class='center columnBienSo'><span class='valueBienSo'></span></td>\"\n";
                                            script += "break;\n";
                                            script += "case \"columnThueKhac\":\n";
                                            script += "tr +=\"<td  class='number'><span class='valueThueKhac'></span></td>\"\n";
                                            script += "break;\n";
                                            script += "case \"columnPhiKhac\":\n";
                                            script += "tr +=\"<td  class='number'><span class='valuePhiKhac'></span></td>\"\n";
                                            script += "break;\n";
                                            script += "case \"columnTenHanhTrinh\":\n";
                                            script += "tr +=\"<td  class='number'><span class='valueTenHanhTrinh'></span></td>\"\n";
                                            script += "break;\n";
                                            script += "case \"columnTinhChat\":\n";
                                            // vString._getValueToString is applied first, and its
                                            // result is then encoded like the other cell values.
                                            script += "tr +=\"<td style='white-space: pre-line;' class='dgt'><span class='valueTinhChat'>" + _encodeScriptText(IXVILIA.LIB.Library.vString._getValueToString(row.distinctive_type)) + "</span></td>\"\n";
                                            script += "break;\n";
                                            script += "case \"columnLoaiHangHoa\":\n";
                                            script += "tr +=\"<td style='white-space: pre-line;' class='dgt'><span class='valueloaiHangHoa'>" + _encodeScriptText(IXVILIA.LIB.Library.vString._getValueToString(row.distinctive_type_name)) + "</span></td>\"\n";
                                            script += "break;\n";
                                            script += "}\n";
                                            script += "}\n";
                                            script += "tr +=\"</tr>\"\n";
                                            script += "}\n";
                                        }
                                        // orderOrder counts the rows that were emitted, and it is
                                        // above zero whenever this branch runs.
                                        if (orderOrder > 0)
                                        {
                                            //remove nhung hoa don khong bi xoa
                                            script += "if(!document.getElementsByClassName('value-8l873098-576d-c322-7843-bdacf97ac100')[0]){\n";
                                            // The rows collected in tr are appended to the
                                            // existing body content only when the template has no
                                            // element with the class tested just above. Otherwise
                                            // the order rows are built but never inserted.
                                            script += "var bodyContent = document.getElementsByClassName('tbody-content-detail')[0].innerHTML + tr;\n";
                                            script += "document.getElementsByClassName('tbody-content-detail')[0].innerHTML = bodyContent ;\n";
                                            script += "}\n";
                                        }

                                    }
                                    else
                                    {
                                        // With no orders the same variables are still declared, so
                                        // the script stays valid JavaScript. Rows are added only
                                        // in view mode.
                                        script += "var tr = \"\";\n";
                                        script += "var tbDetail = document.getElementById(\"tbDetail\");\n";
                                        script += "var ths = tbDetail.getElementsByTagName(\"th\");\n";
                                        if (IXVILIA.LIB.Library.NumberUtils._attemptConvertBool(objTemplaceIn.data.template.is_view_template))
                                        {
                                            // number_of_row sets how many empty rows are drawn. A
                                            // value that does not convert to a positive int leaves
                                            // the loop empty, and nothing is appended.
                                            int numberOfRow = IXVILIA.LIB.Library.NumberUtils._attemptConvertInt(objTemplaceIn.data.template.number_of_row);
                                            // The template-table element is made visible before
                                            // the placeholder rows are added.
                                            script += "if(document.getElementsByClassName('template-table')[0])\n";
                                            script += "document.getElementsByClassName('template-table')[0].style.display = 'block';\n";
                                            int orderOrder = 0;
                                            // Each iteration emits a full header-driven row block
                                            // like the order rows above, but with empty cells.
                                            for (int i = 0; i < numberOfRow; i++)
                                            {
                                                orderOrder++;
                                                script += "if(ths.length>0){\n";
                                                script += "tr +=\"<tr class='detail-data font-color-data text-left'>\"\n";
                                                script += "for(var i=0;i<ths.length;i++){\n";
                                                script += "var myClass = ths[i].className;\n";
                                                script += "switch(myClass) {\n";
                                                script += "case \"columnSTT\":\n";
                                                // Only some placeholder cells carry the fixed
                                                // height. That is enough, because a table row is as
                                                // tall as its tallest cell.
                                                script += "tr +=\"<td style='height:" + rowHeight + "' class='center'></td>\"\n";
                                                script += "break;\n";
                                                script += "case \"name-1a783984-576d-c322-7843-bdacf97ac189\":\n";
                                                script += "tr +=\"<td style='height:" + rowHeight + "' class='name-1a783984-576d-c322-7843-bdacf97ac189'></td>\"\n";
                                                script += "break;\n";
                                                script += "case \"columnTenHangHoa\":\n";
                                                script += "tr +=\"<td style='height:" + rowHeight + "' class='dgt'></td>\"\n";
                                                script += "break;\n";
                                                script += "case \"name-2a783984-576d-c322-7843-bdacf97ac189\":\n";
                                                script += "tr +=\"<td  class='name-2a783984-576d-c322-7843-bdacf97ac189'></td>\"\n";
                                                script += "break;\n";
                                                script += "case \"name-3a783984-576d-c322-7843-bdacf97ac189\":\n";
                                                script += "tr +=\"<td  class='name-3a783984-576d-c322-7843-bdacf97ac189'></td>\"\n";
                                                script += "break;\n";
                                                script += "case \"name-4a783984-576d-c322-7843-bdacf97ac189\":\n";
                                                script += "tr +=\"<td  class='name-4a783984-576d-c322-7843-bdacf97ac189'></td>\"\n";
                                                script += "break;\n";
                                                script += "case \"name-5a783984-576d-c322-7843-bdacf97ac189\":\n";
                                                script += "tr +=\"<td  class='name-5a783984-576d-c322-7843-bdacf97ac189'></td>\"\n";
                                                script += "break;\n";
                                                script += "case \"columnDonViTinh\":\n";
                                                script += "tr +=\"<td  class='center columnDonViTinh'></td>\"\n";
                                                script += "break;\n";
                                                script += "case \"columnMaSo\":\n";
                                                script += "tr +=\"<td  class='center columnMaSo'></td>\"\n";
                                                script += "break;\n";
                                                script += "case \"columnSoLuong\":\n";
                                                script += "tr +=\"<td  class='number columnSoLuong'></td>\"\n";
                                                script += "break;\n";
                                                script += "case \"columnThucXuat\":\n";
                                                script += "tr +=\"<td  class='number-center columnThucXuat'></td>\"\n";
                                                script += "break;\n";
                                                script += "case \"columnThucNhap\":\n";
                                                script += "tr +=\"<td  class='number-center columnThucNhap'></td>\"\n";
                                                script += "break;\n";
                                                script += "case \"columnThanhTienChuaCK\":\n";
                                                script += "tr +=\"<td  class='number columnThanhTienChuaCK'></td>\"\n";
                                                script += "break;\n";
                                                script += "case \"columnDonGia\":\n";
                                                script += "tr +=\"<td  class='number'></td>\"\n";
                                                script += "break;\n";
                                                script += "case \"columnDonGiaSauCK\":\n";
                                                script += "tr +=\"<td  class='number'></td>\"\n";
                                                script += "break;\n";
                                                script += "case \"columnThueSuatGTGT\":\n";
                                                script += "tr +=\"<td  class='number'></td>\"\n";
                                                script += "break;\n";
                                                script += "case \"columnTienThueGTGT\":\n";
                                                script += "tr +=\"<td  class='number'></td>\"\n";
                                                script += "break;\n";
                                                script += "case \"columnTienCK\":\n";
                                                script += "tr +=\"<td  class='number'></td>\"\n";
                                                script += "break;\n";
                                                script += "case \"columnThanhTien\":\n";
                                                script += "tr +=\"<td  class='number'></td>\"\n";
                                                script += "break;\n";
                                                script += "case \"columnThanhTienSauThue\":\n";
                                                script += "tr +=\"<td  class='number'></td>\"\n";
                                                script += "break;\n";
                                                script += "case \"columnSoMay\":\n";
                                                script += "tr +=\"<td  class='center'></td>\"\n";
                                                script += "break;\n";
                                                script += "case \"columnSoKhung\":\n";
                                                script += "tr +=\"<td  class='center'></td>\"\n";
                                                script += "break;\n";
                                                script += "case \"columnBienSo\":\n";
                                                script += "tr +=\"<td  class='center'></td>\"\n";
                                                script += "break;\n";
                                                script += "case \"columnThueKhac\":\n";
                                                script += "tr +=\"<td  class='number'></td>\"\n";
                                                script += "break;\n";
                                                script += "case \"columnPhiKhac\":\n";
                                                script += "tr +=\"<td  class='number'></td>\"\n";
                                                script += "break;\n";
                                                script += "case \"columnTenHanhTrinh\":\n";
                                                script += "tr +=\"<td  class='number'></td>\"\n";
                                                script += "break;\n";
                                                script += "case \"columnTinhChat\":\n";
                                                script += "tr +=\"<td style='height:" + rowHeight + "' class='dgt'></td>\"\n";
                                                script += "break;\n";
                                                script += "case \"columnLoaiHangHoa\":\n";
                                                script += "tr +=\"<td style='height:" + rowHeight + "' class='dgt'></td>\"\n";
                                                script += "break;\n";
                                                script += "}\n";
                                                script += "}\n";
                                                script += "tr +=\"</tr>\"\n";
                                                script += "}\n";
                                            }
                                            // Unlike the order rows, placeholder rows are appended
                                            // without checking for the special class element.
                                            if (orderOrder > 0)
                                            {
                                                script += "var bodyContent = document.getElementsByClassName('tbody-content-detail')[0].innerHTML + tr;\n";
                                                script += "document.getElementsByClassName('tbody-content-detail')[0].innerHTML = bodyContent ;\n";
                                            }
                                        }

                                    }

                                    #endregion

                                    #region for heder gia tien
                                    // Totals are written whether or not they have a value, each
                                    // guarded by an existence check on its element. A null value
                                    // becomes empty text through _encodeScriptText, so the
                                    // template cell is cleared instead of keeping its default.
                                    script += "if(document.getElementsByClassName('TIEN_HH_DV_GTGT_KHONG_THUE')[0])\n";
                                    script += "document.getElementsByClassName('TIEN_HH_DV_GTGT_KHONG_THUE')[0].innerHTML = '" + _encodeScriptText(item.invoice.amount_product_without_vat_kthue) + "';\n";
                                    script += "if(document.getElementsByClassName('TIEN_HH_DV_GTGT0')[0])\n";
                                    script += "document.getElementsByClassName('TIEN_HH_DV_GTGT0')[0].innerHTML = '" + _encodeScriptText(item.invoice.amount_product_without_vat_0) + "';\n";
                                    script += "if(document.getElementsByClassName('TIEN_HH_DV_GTGT5')[0])\n";
                                    script += "document.getElementsByClassName('TIEN_HH_DV_GTGT5')[0].innerHTML = '" + _encodeScriptText(item.invoice.amount_product_without_vat_5) + "';\n";
                                    script += "if(document.getElementsByClassName('TIEN_HH_DV_GTGT8')[0])\n";
                                    script += "document.getElementsByClassName('TIEN_HH_DV_GTGT8')[0].innerHTML = '" + _encodeScriptText(item.invoice.amount_product_without_vat_8) + "';\n";
                                    script += "if(document.getElementsByClassName('TIEN_HH_DV_GTGT10')[0])\n";
                                    script += "document.getElementsByClassName('TIEN_HH_DV_GTGT10')[0].innerHTML = '" + _encodeScriptText(item.invoice.amount_product_without_vat_10) + "';\n";
                                    script += "if(document.getElementsByClassName('TONG_TIEN_HH_DV_GTGT')[0])\n";
                                    script += "document.getElementsByClassName('TONG_TIEN_HH_DV_GTGT')[0].innerHTML = '" + _encodeScriptText(item.invoice.total_amount_product_without_vat) + "';\n";
                                    script += "if(document.getElementsByClassName('TIEN_THUE_GTGT')[0])\n";
                                    script += "document.getElementsByClassName('TIEN_THUE_GTGT')[0].innerHTML = '" + _encodeScriptText(item.invoice.amount_vat_kthue) + "';\n";
                                    script += "if(document.getElementsByClassName('TIEN_THUE_GTGT0')[0])\n";
                                    script += "document.getElementsByClassName('TIEN_THUE_GTGT0')[0].innerHTML = '" + _encodeScriptText(item.invoice.amount_vat_0) + "';\n";
                                    script += "if(document.getElementsByClassName('TIEN_THUE_GTGT5')[0])\n";
                                    script += "document.getElementsByClassName('TIEN_THUE_GTGT5')[0].innerHTML = '" + _encodeScriptText(item.invoice.amount_vat_5) + "';\n";
                                    script += "if(document.getElementsByClassName('TIEN_THUE_GTGT8')[0])\n";
                                    script += "document.getElementsByClassName('TIEN_THUE_GTGT8')[0].innerHTML = '" + _encodeScriptText(item.invoice.amount_vat_8) + "';\n";
                                    script += "if(document.getElementsByClassName('TIEN_THUE_GTGT10')[0])\n";
                                    script += "document.getElementsByClassName('TIEN_THUE_GTGT10')[0].innerHTML = '" + _encodeScriptText(item.invoice.amount_vat_10) + "';\n";
                                    script += "if(document.getElementsByClassName('TONG_TIEN_THUE_GTGT')[0])\n";
                                    script += "document.getElementsByClassName('TONG_TIEN_THUE_GTGT')[0].innerHTML = '" + _encodeScriptText(item.invoice.total_amount_vat) + "';\n";
                                    script += "if(document.getElementsByClassName('TIEN_THANH_TOAN_KHONG_THUE')[0])\n";
                                    script += "document.getElementsByClassName('TIEN_THANH_TOAN_KHONG_THUE')[0].innerHTML = '" + _encodeScriptText(item.invoice.total_amount_with_vat_kthue) + "';\n";
                                    script += "if(document.getElementsByClassName('TIEN_THANH_TOAN_GTGT0')[0])\n";
                                    script += "document.getElementsByClassName('TIEN_THANH_TOAN_GTGT0')[0].innerHTML = '" + _encodeScriptText(item.invoice.total_amount_with_vat_0) + "';\n";
                                    script += "if(document.getElementsByClassName('TIEN_THANH_TOAN_GTGT5')[0])\n";
                                    script += "document.getElementsByClassName('TIEN_THANH_TOAN_GTGT5')[0].innerHTML = '" + _encodeScriptText(item.invoice.total_amount_with_vat_5) + "';\n";
                                    script += "if(document.getElementsByClassName('TIEN_THANH_TOAN_GTGT8')[0])\n";
                                    script += "document.getElementsByClassName('TIEN_THANH_TOAN_GTGT8')[0].innerHTML = '" + _encodeScriptText(item.invoice.total_amount_with_vat_8) + "';\n";
                                    script += "if(document.getElementsByClassName('TIEN_THANH_TOAN_GTGT10')[0])\n";
                                    script += "document.getElementsByClassName('TIEN_THANH_TOAN_GTGT10')[0].innerHTML = '" + _encodeScriptText(item.invoice.total_amount_with_vat_10) + "';\n";
                                    script += "if(document.getElementsByClassName('TONG_TIEN_THANH_TOAN')[0])\n";
                                    script += "document.getElementsByClassName('TONG_TIEN_THANH_TOAN')[0].innerHTML = '" + _encodeScriptText(item.invoice.total_amount_with_vat) + "';\n";

                                    // The same total feeds both TONG_TIEN_HH_DV_GTGT and this
                                    // element, so a template may use either class.
                                    script += "if(document.getElementsByClassName('total-amount-product-without-vat')[0])\n";
                                    script += "document.getElementsByClassName('total-amount-product-without-vat')[0].innerHTML = '" + _encodeScriptText(item.invoice.total_amount_product_without_vat) + "';\n";
                                    script += "if(document.getElementsByClassName('vat-percentage')[0]){\n";

                                    // The guarded block opened just above holds the statement, if
                                    // any, that one of the branches below emits. Fixed markers such as
                                    // "-", "x" or "KCT" are written exactly as received.
                                    if (item.invoice.vat_percentage == "-"
                                        || item.invoice.vat_percentage == "/"
                                        || item.invoice.vat_percentage == "x"
                                        || item.invoice.vat_percentage == "KKKNT"
                                        || item.invoice.vat_percentage == "KHAC"
                                        || item.invoice.vat_percentage == "KCT")
                                        script += "document.getElementsByClassName('vat-percentage')[0].innerHTML = '" + _encodeScriptText(item.invoice.vat_percentage) + "';\n";
                                    else if (!IXVILIA.LIB.Library.NumberUtils._attemptConvertBool(objTemplaceIn.data.template.is_view_template))
                                    {
                                        // In print mode a numeric rate gets a percent sign, so
                                        // "10" becomes "10 %". The two "x 70" forms get "%" with
                                        // no space, giving for example "5% x 70%". In view mode no
                                        // rate text comes from this part.
                                        if (item.invoice.vat_percentage == "5% x 70" || item.invoice.vat_percentage == "10% x 70")
                                            script += "document.getElementsByClassName('vat-percentage')[0].innerHTML = '" + _encodeScriptText(item.invoice.vat_percentage) + "%';\n";
                                        else
                                            script += "document.getElementsByClassName('vat-percentage')[0].innerHTML = '" + _encodeScriptText(item.invoice.vat_percentage) + " %';\n";
                                    }
                                    script += "}\n";
                                    script += "if(document.getElementsByClassName('total-amount-vat')[0])\n";
                                    script += "document.getElementsByClassName('total-amount-vat')[0].innerHTML = '" + _encodeScriptText(item.invoice.total_amount_vat) + "';\n";
                                    script += "if(document.getElementsByClassName('total-orther')[0])\n";
                                    script += "document.getElementsByClassName('total-orther')[0].innerHTML = '" + _encodeScriptText(item.invoice.total_other) + "';\n";
                                    script += "if(document.getElementsByClassName('total-money-ticket-return')[0])\n";
                                    script += "document.getElementsByClassName('total-money-ticket-return')[0].innerHTML = '" + _encodeScriptText(item.invoice.money_ticket_return) + "';\n";
                                    script += "if(document.getElementsByClassName('total-amount-ticket-without-vat')[0])\n";
                                    script += "document.getElementsByClassName('total-amount-ticket-without-vat')[0].innerHTML = '" + _encodeScriptText(item.invoice.total_ticket_with_vat) + "';\n";
                                    script += "if(document.getElementsByClassName('money-service-ticket')[0])\n";
                                    script += "document.getElementsByClassName('money-service-ticket')[0].innerHTML = '" + _encodeScriptText(item.invoice.money_service_ticket) + "';\n";
                                    script += "if(document.getElementsByClassName('money-service')[0])\n";
                                    script += "document.getElementsByClassName('money-service')[0].innerHTML = '" + _encodeScriptText(item.invoice.money_service) + "';\n";
                                    script += "if(document.getElementsByClassName('vat-percentage-service-ticket')[0])\n";
                                    script += "document.getElementsByClassName('vat-percentage-service-ticket')[0].innerHTML = '" + _encodeScriptText(item.invoice.vat_service_ticket) + "';\n";
                                    script += "if(document.getElementsByClassName('total-amount-vat-service-ticket')[0])\n";
                                    script += "document.getElementsByClassName('total-amount-vat-service-ticket')[0].innerHTML = '" + _encodeScriptText(item.invoice.total_vat_service_ticket) + "';\n";
                                    script += "if(document.getElementsByClassName('total-amount-service-ticket-without-vat')[0])\n";
                                    script += "document.getElementsByClassName('total-amount-service-ticket-without-vat')[0].innerHTML = '" + _encodeScriptText(item.invoice.total_service_ticket_with_vat) + "';\n";
                                    script += "if(document.getElementsByClassName('invoice-discount')[0])\n";
                                    script += "document.getElementsByClassName('invoice-discount')[0].innerHTML = '" + _encodeScriptText(item.invoice.discount) + "';\n";
                                    script += "if(document.getElementsByClassName('total-amount-discount')[0])\n";
                                    script += "document.getElementsByClassName('total-amount-discount')[0].innerHTML = '" + _encodeScriptText(item.invoice.total_amount_discount) + "';\n";
                                    script += "if(document.getElementsByClassName('registry-fee')[0])\n";
                                    script += "document.getElementsByClassName('registry-fee')[0].innerHTML = '" + _encodeScriptText(item.invoice.registry_fee) + "';\n";
                                    script += "if(document.getElementsByClassName('other-fee')[0])\n";
                                    script += "document.getElementsByClassName('other-fee')[0].innerHTML = '" + _encodeScriptText(item.invoice.other_fee) + "';\n";
                                    script += "if(document.getElementsByClassName('other-tax')[0])\n";
                                    script += "document.getElementsByClassName('other-tax')[0].innerHTML = '" + _encodeScriptText(item.invoice.other_tax) + "';\n";
                                    script += "if(document.getElementsByClassName('other-charge')[0])\n";
                                    script += "document.getElementsByClassName('other-charge')[0].innerHTML = '" + _encodeScriptText(item.invoice.other_charge) + "';\n";
                                    script += "if(document.getElementsByClassName('tong-so-luong')[0])\n";
                                    script += "document.getElementsByClassName('tong-so-luong')[0].innerHTML = '" + _encodeScriptText(item.invoice.total_quantity_product) + "';\n";
                                    script += "if(document.getElementsByClassName('total-payment')[0])\n";
                                    script += "document.getElementsByClassName('total-payment')[0].innerHTML = '" + _encodeScriptText(item.invoice.total_payment) + "';\n";
                                    script += "if(document.getElementsByClassName('total-payment-word')[0])\n";
                                    // '&nbsp' is joined inside the JavaScript, so innerHTML
                                    // renders a non-breaking space before the amount in words. The
                                    // second element below gets the same words without it.
                                    script += "document.getElementsByClassName('total-payment-word')[0].innerHTML = '&nbsp' + '" + _encodeScriptText(item.invoice.total_payment_word) + "';\n";
                                    script += "if(document.getElementsByClassName('value-1h883984-576d-c322-7843-bdacf97ac189')[0])\n";
                                    script += "document.getElementsByClassName('value-1h883984-576d-c322-7843-bdacf97ac189')[0].innerHTML = '" + _encodeScriptText(item.invoice.total_payment_word) + "';\n";
                                    script += "if(document.getElementsByClassName('value-11111112-549a-01ea-e507-cc7b0ab28a69')[0])\n";
                                    // The vehicle, contract and delivery fields go through
                                    // xString.replaceChar. The fields from expire_payment onward
                                    // use _encodeScriptText.
                                    script += "document.getElementsByClassName('value-11111112-549a-01ea-e507-cc7b0ab28a69')[0].innerHTML = '" + xString.replaceChar(item.invoice.vsb_number) + "';\n";
                                    script += "if(document.getElementsByClassName('value-11111113-549a-01ea-e507-cc7b0ab28a69')[0])\n";
                                    script += "document.getElementsByClassName('value-11111113-549a-01ea-e507-cc7b0ab28a69')[0].innerHTML = '" + xString.replaceChar(item.invoice.license_number) + "';\n";
                                    script += "if(document.getElementsByClassName('value-11111114-549a-01ea-e507-cc7b0ab28a69')[0])\n";
                                    script += "document.getElementsByClassName('value-11111114-549a-01ea-e507-cc7b0ab28a69')[0].innerHTML = '" + xString.replaceChar(item.invoice.model) + "';\n";
                                    script += "if(document.getElementsByClassName('value-11111115-549a-01ea-e507-cc7b0ab28a69')[0])\n";
                                    script += "document.getElementsByClassName('value-11111115-549a-01ea-e507-cc7b0ab28a69')[0].innerHTML = '" + xString.replaceChar(item.invoice.color) + "';\n";
                                    script += "if(document.getElementsByClassName('value-11111116-549a-01ea-e507-cc7b0ab28a69')[0])\n";
                                    script += "document.getElementsByClassName('value-11111116-549a-01ea-e507-cc7b0ab28a69')[0].innerHTML = '" + xString.replaceChar(item.invoice.invoice_engine_number) + "';\n";
                                    script += "if(document.getElementsByClassName('value-11111117-549a-01ea-e507-cc7b0ab28a69')[0])\n";
                                    script += "document.getElementsByClassName('value-11111117-549a-01ea-e507-cc7b0ab28a69')[0].innerHTML = '" + xString.replaceChar(item.invoice.invoice_chassis_number) + "';\n";
                                    script += "if(document.getElementsByClassName('value-11111118-549a-01ea-e507-cc7b0ab28a69')[0])\n";
                                    script += "document.getElementsByClassName('value-11111118-549a-01ea-e507-cc7b0ab28a69')[0].innerHTML = '" + xString.replaceChar(item.invoice.manufacture_year) + "';\n";
                                    script += "if(document.getElementsByClassName('value-11111111-576d-c322-7843-bdacf97ac100')[0])\n";
                                    script += "document.getElementsByClassName('value-11111111-576d-c322-7843-bdacf97ac100')[0].innerHTML = '" + xString.replaceChar(item.invoice.contract_number) + "';\n"; /*CONTRACT_NUMBER_IN*/
                                    script += "if(document.getElementsByClassName('value-11111119-549a-01ea-e507-cc7b0ab28a69')[0])\n";
                                    script += "document.getElementsByClassName('value-11111119-549a-01ea-e507-cc7b0ab28a69')[0].innerHTML = '" + xString.replaceChar(item.invoice.place_of_delivery) + "';\n"; /*PLACE_OF_DELIVERY_IN*/
                                    script += "if(document.getElementsByClassName('value-11111125-549a-01ea-e507-cc7b0ab28a69')[0])\n";
                                    script += "document.getElementsByClassName('value-11111125-549a-01ea-e507-cc7b0ab28a69')[0].innerHTML = '" + xString.replaceChar(item.invoice.shiping_point) + "';\n"; /*SHIPING_POINT_IN*/
                                    script += "if(document.getElementsByClassName('value-11111122-549a-01ea-e507-cc7b0ab28a69')[0])\n";
                                    script += "document.getElementsByClassName('value-11111122-549a-01ea-e507-cc7b0ab28a69')[0].innerHTML = '" + _encodeScriptText(item.invoice.expire_payment) + "';\n"; /*EXPIRE_PAYMENT_IN*/
                                    script += "if(document.getElementsByClassName('value-11111123-549a-01ea-e507-cc7b0ab28a69')[0])\n";
                                    script += "document.getElementsByClassName('value-11111123-549a-01ea-e507-cc7b0ab28a69')[0].innerHTML = '" + _encodeScriptText(item.invoice.wip_number) + "';\n"; /*WIP_NUMBER_IN*/
                                    script += "if(document.getElementsByClassName('value-11111124-549a-01ea-e507-cc7b0ab28a69')[0])\n";
                                    script += "document.getElementsByClassName('value-11111124-549a-01ea-e507-cc7b0ab28a69')[0].innerHTML = '" + _encodeScriptText(item.invoice.in_out_date) + "';\n"; /*IN_OUT_DATE_IN*/
                                    script += "if(document.getElementsByClassName('value-11111126-549a-01ea-e507-cc7b0ab28a69')[0])\n";
                                    script += "document.getElementsByClassName('value-11111126-549a-01ea-e507-cc7b0ab28a69')[0].innerHTML = '" + _encodeScriptText(item.invoice.license_plate) + "';\n"; /*LICENSE_PLATE_IN*/
                                    script += "if(document.getElementsByClassName('value-11111127-549a-01ea-e507-cc7b0ab28a69')[0])\n";
                                    script += "document.getElementsByClassName('value-11111127-549a-01ea-e507-cc7b0ab28a69')[0].innerHTML = '" + _encodeScriptText(item.invoice.invoice_internal_number) + "';\n"; /*INVOICE_INTERNAL_NUMBER_IN*/
                                    script += "if(document.getElementsByClassName('value-11111128-549a-01ea-e507-cc7b0ab28a69')[0])\n";
                                    script += "document.getElementsByClassName('value-11111128-549a-01ea-e507-cc7b0ab28a69')[0].innerHTML = '" + _encodeScriptText(item.invoice.kilometer_number) + "';\n"; /*KILOMETER_NUMBER_IN*/
                                    script += "if(document.getElementsByClassName('value-11111121-549a-01ea-e507-cc7b0ab28a69')[0])\n";
                                    // This one element takes customer.tel, even though it sits
                                    // among the invoice fields.
                                    script += "document.getElementsByClassName('value-11111121-549a-01ea-e507-cc7b0ab28a69')[0].innerHTML = '" + _encodeScriptText(item.customer.tel) + "';\n";
                                    script += "if(document.getElementsByClassName('value-11111129-549a-01ea-e507-cc7b0ab28a69')[0])\n";
                                    script += "document.getElementsByClassName('value-11111129-549a-01ea-e507-cc7b0ab28a69')[0].innerHTML = '" + _encodeScriptText(item.invoice.health_insurance_code) + "';\n";
                                    script += "if(document.getElementsByClassName('value-22222221-549a-01ea-e507-cc7b0ab28a69')[0])\n";
                                    script += "document.getElementsByClassName('value-22222221-549a-01ea-e507-cc7b0ab28a69')[0].innerHTML = '" + _encodeScriptText(item.invoice.the_order) + "';\n";

                                    // The converted total is written only when total_payment_vnd
                                    // is non-empty, with " VND" appended. For example, "1.000.000"
                                    // is shown as "1.000.000 VND".
                                    if (xString._getValueToString(item.invoice.total_payment_vnd) != "")
                                    {
                                        script += "if(document.getElementsByClassName('tong-tien-sau-quy-doi')[0])\n";
                                        script += "document.getElementsByClassName('tong-tien-sau-quy-doi')[0].innerHTML = '" + _encodeScriptText(item.invoice.total_payment_vnd) + " VND';\n";
                                    }
                                    #endregion
                                    #region   add page
                                    // State for the padding loop. addDelivery marks whether a
                                    // last-page height has been recorded, heightWord holds that
                                    // height, and isDeliveryOkByHtml means the next pass renders
                                    // into the output document and stops.
                                    int addDelivery = 0;
                                    int pageIndex = 0;
                                    // Holds the last-page content height recorded on the first
                                    // pass that spilled onto more than one page.
                                    float heightWord = float.Parse("0");
                                    bool isDeliveryOkByHtml = false;
                                    // Each pass rebuilds the HTML from the current script. In
                                    // print mode, a pass either measures in a scratch document and
                                    // appends more blank rows, or, once isDeliveryOkByHtml is set,
                                    // renders the final version into the shared document. The loop
                                    // is left only after that final render.
                                    while (true)
                                    {
                                        // The closing tags go on a copy, so script stays open for
                                        // more rows on the next pass.
                                        string script2 = script + "</script>\n";
                                        htmlCode = readText + script2 + "</html>";
                                        // Reset at the start of every pass. Only the measuring
                                        // branch sets it to a page count.
                                        indexPage = 0; //khởi tạo lại biến đếm
                                        EvoPdf.AddElementResult addResult = null;
                                        float deliveryHeightPix = 0;
                                        //kiểm tra xem có phải xem hay in

                                        if (IXVILIA.LIB.Library.NumberUtils._attemptConvertBool(objTemplaceIn.data.template.is_view_template))
                                            isDeliveryOkByHtml = true;
                                        // View mode never reaches this measuring branch. It
                                        // renders once, with whatever rows the script already
                                        // holds.
                                        if (!isDeliveryOkByHtml)
                                        {
                                            #region tinh toan kich thuoc hoa don
                                            // The scratch document is dropped after the pass. Only
                                            // its layout result, addResult, is used.
                                            EvoPdf.Document doc = new EvoPdf.Document();
                                            EvoPdf.PdfPage MyPage = null;
                                            EvoPdf.HtmlToPdfElement htmlToPdfElement = new EvoPdf.HtmlToPdfElement(htmlCode, "");
                                            MyPage = doc.Pages.AddNewPage();
                                            // Width, bottom spacing, delay and clipping are set
                                            // the same way here and in the final render, so the
                                            // measured free space matches the real output.
                                            // Changing only one branch would make the padding
                                            // overflow or fall short.
                                            htmlToPdfElement.HtmlViewerWidth = 794;
                                            htmlToPdfElement.BottomSpacing = _objTypeForms.bottomSpacing;
                                            htmlToPdfElement.ConversionDelay = 0;
                                            htmlToPdfElement.ClipHtmlView = true;
                                            // AddElement lays the HTML out across as many pages as
                                            // it needs. EndPageIndex and EndPageBounds in the
                                            // result describe the last page it used.
                                            addResult = MyPage.AddElement(htmlToPdfElement);
                                            // The class field indexPage receives the number of
                                            // pages the measurement produced.
                                            indexPage = MyPage.Document.Pages.Count;
                                            #endregion
                                        }
                                        else
                                        {
                                            EvoPdf.PdfPage MyPage2 = null;
                                            EvoPdf.HtmlToPdfElement htmlToPdfElement = new EvoPdf.HtmlToPdfElement(htmlCode, "");
                                            // Final render: a new page is added to the shared
                                            // document, and the HTML, including all padding rows
                                            // gathered so far, is placed on it.
                                            MyPage2 = document.Pages.AddNewPage();
                                            indexPage = 0;
                                            htmlToPdfElement.HtmlViewerWidth = 794;
                                            htmlToPdfElement.BottomSpacing = _objTypeForms.bottomSpacing;
                                            htmlToPdfElement.ConversionDelay = 0;
                                            htmlToPdfElement.ClipHtmlView = true;
                                            MyPage2.AddElement(htmlToPdfElement);
                                        }
                                        //nếu là xem thì break
                                        if (isDeliveryOkByHtml)
                                            break;
                                        // Free space left on the last page, in PDF units. With
                                        // limitPix at 775 and content ending at 500, the result is
                                        // 275. It is negative when the content ends below
                                        // limitPix.
                                        deliveryHeightPix = limitPix - addResult.EndPageBounds.Bottom;
                                        // The height comparison applies only when the content
                                        // spills past the first page.
                                        if (addResult.EndPageIndex > 0)    //cho trang over page
                                        {
                                            // On the first spill, the height used on the last page
                                            // is recorded.
                                            if (addDelivery == 0)
                                            {
                                                heightWord = addResult.EndPageBounds.Height;
                                                addDelivery++;
                                            }
                                            else
                                            {
                                                // On later passes, once the last page's content
                                                // grows taller than the recorded height, the next
                                                // pass is made final.
                                                if (heightWord < addResult.EndPageBounds.Height)
                                                    isDeliveryOkByHtml = true;
                                            }
                                        }

                                        //chuyển đổi dòng trống thành rỗng
                                        float pix = deliveryHeightPix * 96 / 72; //html dùng 96pix trong 1 inde => pdf 72 pix trên 1 inch 
                                        // Example: a gap of 275 gives pix of about 366.7, and
                                        // 366.7 / 25 is about 14.7. _attemptConvertInt turns that
                                        // into this pass's row count.
                                        int rowLine = IXVILIA.LIB.Library.NumberUtils._attemptConvertInt(pix / rowHeightPix);
                                        pageIndex = indexPage;
                                        // A one-page result, or no room for even one row, makes
                                        // the next pass final. The rows computed in this pass are
                                        // still appended first, so a one-page note is padded
                                        // exactly once.
                                        if (rowLine == 0 || addResult.EndPageIndex == 0) // thong treen 1 trang thuong
                                            isDeliveryOkByHtml = true;
                                        // When the last page is almost empty, a single row is
                                        // added and addDelivery is reset. The next spill then
                                        // records a fresh last-page height.
                                        if (addResult.EndPageBounds.Bottom < 50 || addResult.EndPageBounds.Height < 50)
                                        {
                                            addDelivery = 0;
                                            rowLine = 1;
                                        }
                                        // Each pass adds its own batch of rows to script, and the
                                        // batches build up. The next pass renders all earlier
                                        // padding plus the new rows.
                                        script += "var row = \"\";\n";
                                        // A zero or negative rowLine skips this loop, but the
                                        // append statement below is still emitted, with an empty
                                        // row.
                                        for (int i = 0; i < rowLine; i++)
                                        {
                                            script += "row +=\"<tr class='detail-data font-color-data text-left'>\"\n";
                                            // Each blank cell is emitted only if an element with
                                            // that column class exists anywhere in the document,
                                            // so the padding row matches the columns the template
                                            // uses. The cell order here is fixed; unlike the order
                                            // rows, it does not follow the headers.
                                            script += "if(document.getElementsByClassName('columnSTT')[0])\n";
                                            script += "row +=\"<td style='height:" + rowHeight + "' class='center'></td>\"\n";
                                            script += "if(document.getElementsByClassName('name-1a783984-576d-c322-7843-bdacf97ac189')[0])\n";
                                            script += "row +=\"<td  class='center name-1a783984-576d-c322-7843-bdacf97ac189'></td>\"\n";
                                            script += "if(document.getElementsByClassName('columnTenHangHoa')[0])\n";
                                            script += "row +=\"<td style='height:" + rowHeight + "' class='dgt'></td>\"\n";
                                            script += "if(document.getElementsByClassName('name-2a783984-576d-c322-7843-bdacf97ac189')[0])\n";
                                            script += "row +=\"<td  class='name-2a783984-576d-c322-7843-bdacf97ac189'></td>\"\n";
                                            script += "if(document.getElementsByClassName('name-3a783984-576d-c322-7843-bdacf97ac189')[0])\n";
                                            script += "row +=\"<td  class='name-3a783984-576d-c322-7843-bdacf97ac189'></td>\"\n";
                                            script += "if(document.getElementsByClassName('name-4a783984-576d-c322-7843-bdacf97ac189')[0])\n";
                                            script += "row +=\"<td  class='name-4a783984-576d-c322-7843-bdacf97ac189'></td>\"\n";
                                            script += "if(document.getElementsByClassName('name-5a783984-576d-c322-7843-bdacf97ac189')[0])\n";
                                            script += "row +=\"<td  class='name-5a783984-576d-c322-7843-bdacf97ac189'></td>\"\n";
                                            script += "if(document.getElementsByClassName('columnMaSo')[0])\n";
                                            script += "row +=\"<td  class='center columnMaSo'></td>\"\n";
                                            script += "if(document.getElementsByClassName('columnDonViTinh')[0])\n";
                                            script += "row +=\"<td  class='center columnDonViTinh'></td>\"\n";
                                            script += "if(document.getElementsByClassName('columnSoLuong')[0])\n";
                                            script += "row +=\"<td  class='number-center columnSoLuong'></td>\"\n";
                                            script += "if(document.getElementsByClassName('columnDonGia')[0])\n";
                                            script += "row +=\"<td  class='number'></td>\"\n";
                                            script += "if(document.getElementsByClassName('columnDonGiaSauCK')[0])\n";
                                            script += "row +=\"<td  class='number'></td>\"\n";
                                            script += "if(document.getElementsByClassName('columnThueSuatGTGT')[0])\n";
                                            script += "row +=\"<td  class='number-center'></td>\"\n";
                                            script += "if(document.getElementsByClassName('columnTienThueGTGT')[0])\n";
                                            script += "row +=\"<td  class='number'></td>\"\n";
                                            script += "if(document.getElementsByClassName('columnTienCK')[0])\n";
                                            script += "row +=\"<td  class='number columnTienCK'></td>\"\n";
                                            script += "if(document.getElementsByClassName('columnThanhTien')[0])\n";
                                            script += "row +=\"<td  class='number'></td>\"\n";
                                            script += "if(document.getElementsByClassName('columnThanhTienSauThue')[0])\n";
                                            script += "row +=\"<td  class='number'></td>\"\n";
                                            script += "if(document.getElementsByClassName('columnThucXuat')[0])\n";
                                            script += "row +=\"<td  class='number-center columnThucXuat'></td>\"\n";
                                            script += "if(document.getElementsByClassName('columnThanhTienChuaCK')[0])\n";
                                            script += "row +=\"<td  class='number columnThanhTienChuaCK'></td>\"\n";
                                            script += "if(document.getElementsByClassName('columnThucNhap')[0])\n";
                                            script += "row +=\"<td  class='number-center columnThucNhap'></td>\"\n";
                                            script += "if(document.getElementsByClassName('columnSoMay')[0])\n";
                                            script += "row +=\"<td  class='center columnSoMay'></td>\"\n";
                                            script += "if(document.getElementsByClassName('columnSoKhung')[0])\n";
                                            script += "row +=\"<td  class='center columnSoKhung'></td>\"\n";
                                            script += "if(document.getElementsByClassName('columnBienSo')[0])\n";
                                            script += "row +=\"<td  class='center columnBienSo'></td>\"\n";
                                            script += "if(document.getElementsByClassName('columnThueKhac')[0])\n";
                                            script += "row +=\"<td  class='number-center columnThueKhac'></td>\"\n";
                                            script += "if(document.getElementsByClassName('columnPhiKhac')[0])\n";
                                            script += "row +=\"<td  class='number-center columnPhiKhac'></td>\"\n";
                                            script += "if(document.getElementsByClassName('columnTenHanhTrinh')[0])\n";
                                            script += "row +=\"<td  class='number-center columnTenHanhTrinh'></td>\"\n";
                                            script += "if(document.getElementsByClassName('columnTinhChat')[0])\n";
                                            script += "row +=\"<td style='height:" + rowHeight + "' class='dgt'></td>\"\n";
                                            script += "if(document.getElementsByClassName('columnLoaiHangHoa')[0])\n";
                                            script += "row +=\"<td style='height:" + rowHeight + "' class='dgt'></td>\"\n";
                                            script += "row +=\"</tr>\"\n";
                                        }
                                        // Padding is appended to tbody-content-detail without the
                                        // class check used for order rows, and that element must
                                        // exist in the template.
                                        script += "var bodyContent = document.getElementsByClassName('tbody-content-detail')[0].innerHTML + row;\n";
                                        script += "document.getElementsByClassName('tbody-content-detail')[0].innerHTML = bodyContent ;\n";
                                    }
                                    #endregion

                                #endregion
                            }
                            // encodedImage becomes the message of the success reply. It stays
                            // empty for an unknown extension.
                            String encodedImage = "";
                            String base64Recipe = "";
                            EvoPdf.HtmlToPdfConverter htmlToPdfConverter = new EvoPdf.HtmlToPdfConverter();
                            EvoPdf.HtmlToImageConverter htmlToImageConverter = new EvoPdf.HtmlToImageConverter();
                            // The extension is compared in upper case, so "pdf" and "PDF" are
                            // handled alike. A null extension becomes an empty string and falls
                            // through to default.
                            switch (xString._getValueToString(objTemplaceIn.data.template.extension_file).ToUpper())
                            {
                                case "PDF":
                                    try
                                    {
                                        document.LicenseKey = "YOUR_EVOPDF_LICENSE_KEY";
                                        // Save returns the bytes of every page added for all
                                        // items, and they are sent as base64.
                                        encodedImage = Convert.ToBase64String(document.Save());
                                    }
                                    finally
                                    {
                                    }
                                    break;
                                // Image output goes PDF, then TIFF, then PNG or JPEG. The PDF is
                                // saved first because the converter takes PDF bytes as input.
                                case "PNG":
                                case "JPG":
                                    System.Drawing.Image image = null;
                                    try
                                    {
                                        document.LicenseKey = "YOUR_EVOPDF_LICENSE_KEY";
                                        byte[] fileDocument = document.Save();
                                        EvoPdf.PdfToImage.PdfToImageConverter converter = new EvoPdf.PdfToImage.PdfToImageConverter();
                                        converter.LicenseKey = "YOUR_EVOPDF_LICENSE_KEY";
                                        // The converter produces a TIFF from the PDF bytes, and
                                        // the TIFF is then decoded with System.Drawing.
                                        byte[] fileTiff = converter.ConvertPdfToTiff(fileDocument);
                                        MemoryStream stream = new MemoryStream(fileTiff);
                                        image = System.Drawing.Image.FromStream(stream);
                                        // Every page of the TIFF, one below the other, in one image.
                                        int frameCount = image.GetFrameCount(System.Drawing.Imaging.FrameDimension.Page);
                                        System.Drawing.Image framesImage = new System.Drawing.Bitmap(image.Width, image.Height * frameCount);
                                        using (System.Drawing.Graphics framesGraphics = System.Drawing.Graphics.FromImage(framesImage))
                                            for (int frame = 0; frame < frameCount; frame++)
                                            {
                                                image.SelectActiveFrame(System.Drawing.Imaging.FrameDimension.Page, frame);
                                                framesGraphics.DrawImage(image, 0, image.Height * frame, image.Width, image.Height);
                                            }
                                        image.Dispose();
                                        image = framesImage;
                                        // stream is reassigned to a new, empty stream that
                                        // receives the re-encoded image.
                                        stream = new MemoryStream();
                                        // The same upper-cased extension picks the encoder, and
                                        // anything other than PNG here is saved as JPEG.
                                        if (xString._getValueToString(objTemplaceIn.data.template.extension_file).ToUpper() == "PNG")
                                        {
                                            image.Save(stream, System.Drawing.Imaging.ImageFormat.Png);
                                        }
                                        else
                                            image.Save(stream, System.Drawing.Imaging.ImageFormat.Jpeg);

                                        // ToArray copies the whole buffer regardless of Position,
                                        // so resetting Position does not change the bytes
                                        // returned.
                                        stream.Position = 0;
                                        byte[] imageBytes = stream.ToArray();
                                        base64Recipe = Convert.ToBase64String(imageBytes);
                                        encodedImage = base64Recipe;
                                    }
                                    finally
                                    {
                                        if (image != null)
                                            image.Dispose();
                                    }
                                    break;
                                case "HTML":
                                    // HTML output is the last item's final page, the template file
                                    // text with its script, base64 encoded by Security._base64Encode.
                                    encodedImage = IXVILIA.LIB.Library.Security._base64Encode(htmlCode);
                                    break;
                                // An unknown extension still produces a success reply, with an
                                // empty message.
                                default:
                                    break;
                            }

                            // Every item has already been rendered into the shared document by
                            // this point, so one reply covers the whole request.
                            retVal = JsonConvert.SerializeObject(new
                            {
                                status = "success",
                                message = encodedImage,
                                request_id = _session
                            });
                        }
                        else
                        {
                            // Reached when the template file is missing; the reply names the full
                            // path that was tried.
                            retVal = JsonConvert.SerializeObject(new
                            {
                                status = "error",
                                message = "Đường dẫn file " + path + " không tồn tại",
                                request_id = _session
                            });
                        };
                    }
                    else
                    {
                        // Reached when the request passed validation but contains no items.
                        retVal = JsonConvert.SerializeObject(new
                        {
                            status = "error",
                            message = retValid,
                            request_id = _session
                        });
                    };
                    #endregion

                }
                else
                {
                    // Validation failed, and the text returned by _validData is sent as the
                    // message.
                    retVal = JsonConvert.SerializeObject(new
                    {
                        status = "error",
                        message = retValid,
                        request_id = _session
                    });
                }
            }
            }
            catch (Exception ex)
            {
                // Any exception escaping the processing, such as a rendering or image conversion
                // error, becomes an error reply carrying the full exception text.
                retVal = JsonConvert.SerializeObject(new
                {
                    status = "error",
                    message = ex.ToString(),
                    request_id = _session
                });
            }
            // Always a JSON object with status, message and request_id.
            return retVal;
        }

        private static string _encodeScriptText(object value)
        {
            // Convert.ToString turns null into an empty string, so a null value produces an empty
            // cell instead of an error.
            return HttpUtility.JavaScriptStringEncode(HttpUtility.HtmlEncode(Convert.ToString(value)));
        }

        #endregion
    }
}
