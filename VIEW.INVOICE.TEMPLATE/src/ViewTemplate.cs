/*
 * Holds the working state of the partial ViewTemplate class: footer, paper size and text color
 * strings, watermark text and image settings, four stamp images, page and invoice counters, a
 * flag, a template object and a table of column renderers. All scalar fields start as empty
 * strings or zero, and the object fields start as null, so other members of the class must assign
 * them before reading them. ColumnRenderers maps each column key to a function that takes an
 * object and a string and returns a string, built once per instance by GenRenderer.
 */
using DevExpress.XtraPrinting;
using DevExpress.XtraReports.UI;
using IXVILIA.LIB;
using Newtonsoft.Json;
using System;
using System.Collections.Generic;
using System.Drawing;
using Zen.Barcode;
using VIEW.INVOICE.TEMPLATE.Models.Input;
using IXVILIA.REPORT;
using VIEW.INVOICE.TEMPLATE.Models.Output;
namespace VIEW.INVOICE.TEMPLATE
{
    public partial class ViewTemplate
    {
        /// <summary>
        /// Unlike the other string fields, _linktracuu has no initializer, so it is null rather
        /// than empty until assigned.
        /// </summary>
        private string _linktracuu;
        private string _footer = "";
        private string watermark_image = "";
        private string watermark_image_default = "";
        /// <summary>
        /// The transparency setting starts at 0 and is an int, while the watermark text size is a
        /// float.
        /// </summary>
        private int watermark_text_transparency = 0;
        /// <summary>
        /// Height, width, top and left of the watermark image all start at zero, so an image drawn
        /// before they are set would have no size.
        /// </summary>
        private float watermark_image_height = 0;
        private float watermark_image_width = 0;
        private float watermark_image_top = 0;
        private float watermark_image_left = 0;
        private string _matracuu = "";
        private string _sohoadon = "";
        private string watermark_text = "";
        private string watermark_text_direction = "";
        private string watermark_text_color = "";
        private string text_color = "";
        private string paper_size = "";
        private float watermark_text_size = 0;
        /// <summary>
        /// The four stamp images stay null until assigned, so any drawing code has to handle a null
        /// image.
        /// </summary>
        Image imageXoaBo = null, imageBiDieuChinh = null, imageBiThayThe = null, imageGhiTam = null;
        /// <summary>
        /// indexPage, totalPage and _countInvoices all start at zero for each instance and are not
        /// reset here.
        /// </summary>
        private int indexPage = 0;
        private int totalPage = 0;
        private int _countInvoices = 0;
        bool isNoHead = false;
        /// <summary>
        /// An empty template until the request's own is assigned (the delivery-note preview sets its spacing first).
        /// </summary>
        Models.Input.template _objTypeForms = new Models.Input.template();
        /// <summary>
        /// GenRenderer is called from a field initializer, which cannot use instance members, so it
        /// has to be static. It takes a first string argument, a value key, a data field name and
        /// two flags. Looking up "columnSoLuong", for example, returns the function built from
        /// "number-center columnSoLuong", "valueSoLuong", "amount", false and false. Several keys
        /// pass empty strings for both the value key and the field name, including columnMaSo and
        /// the keys ending in HQ. The fourth flag is true only for columnTenHangHoa and
        /// columnTenHanhTrinh. The default comparer makes lookups case-sensitive, and a duplicate
        /// key in this initializer would throw when the instance is constructed.
        /// </summary>
        private readonly Dictionary<string, Func<object, string, string>> ColumnRenderers = new Dictionary<string, Func<object, string, string>>
        {
            { "columnSTT", GenRenderer("center", "valueSTT", "stt", false, false) },
            { "name-6a783984-576d-c322-7843-bdacf97ac189", GenRenderer("center name-6a783984-576d-c322-7843-bdacf97ac189", "valueMaQuanLy", "management_code", false, true) },
            { "name-1a783984-576d-c322-7843-bdacf97ac189", GenRenderer("center name-1a783984-576d-c322-7843-bdacf97ac189", "valueMaHangHoa", "item_code", false, true) },
            { "columnTenHangHoa", GenRenderer("dgt columnTenHangHoa", "valueTenHangHoa", "item_name", true, true) },
            { "name-2a783984-576d-c322-7843-bdacf97ac189", GenRenderer("name-2a783984-576d-c322-7843-bdacf97ac189", "valueSolo", "lot", false, false) },
            { "name-3a783984-576d-c322-7843-bdacf97ac189", GenRenderer("name-3a783984-576d-c322-7843-bdacf97ac189", "valueHanDung", "expiration_date", false, false) },
            { "name-4a783984-576d-c322-7843-bdacf97ac189", GenRenderer("name-4a783984-576d-c322-7843-bdacf97ac189", "valueNuocSx", "country_name", false, false) },
            { "name-5a783984-576d-c322-7843-bdacf97ac189", GenRenderer("name-5a783984-576d-c322-7843-bdacf97ac189", "valueDonHangHopDong", "contract_order", false, true) },
            { "columnMaSo", GenRenderer("center columnMaSo", "", "", false, false) },
            { "columnDonViTinh", GenRenderer("center columnDonViTinh", "valueDonViTinh", "unit_name", false, true) },
            { "columnSoLuong", GenRenderer("number-center columnSoLuong", "valueSoLuong", "amount", false, false) },
            { "columnDonGia", GenRenderer("number columnDonGia", "valueDonGia", "price", false, false) },
            { "columnDonGiaSauCK", GenRenderer("number columnDonGiaSauCK", "valueDonGiaSauCK", "price_after_discount", false, false) },
            { "columnThueSuatGTGT", GenRenderer("number-center columnThueSuatGTGT", "valueThueSuatGTGT", "vat_percentage", false, false) },
            { "columnTienThueGTGT", GenRenderer("number columnTienThueGTGT", "valueTienThueGTGT", "total_vat", false, false) },
            { "columnTienCK", GenRenderer("number columnTienCK", "valueTienCK", "total_discount", false, false) },
            { "columnThanhTien", GenRenderer("number columnThanhTien", "valueThanhTien", "money", false, false) },
            { "columnThanhTienSauThue", GenRenderer("number columnThanhTienSauThue", "valueThanhTienSauThue", "money_with_vat", false, false) },
            { "columnThucXuat", GenRenderer("number-center columnThucXuat", "valueThucXuat", "number_real_export", false, false) },
            { "columnThucNhap", GenRenderer("number-center columnThucNhap", "valueThucNhap", "number_real_import", false, false) },
            { "columnThanhTienChuaCK", GenRenderer("number columnThanhTienChuaCK", "valueThanhTienChuaCK", "amount_without_discount", false, false) },
            { "columnSoMay", GenRenderer("center columnSoMay", "valueSoMay", "engine_number", false, false) },
            { "columnSoKhung", GenRenderer("center columnSoKhung", "valueSoKhung", "chassis_number", false, false) },
            { "columnBienSo", GenRenderer("center columnBienSo", "valueBienSo", "license_plate", false, false) },
            { "columnThueKhac", GenRenderer("number", "valueThueKhac", "other_tax", false, false) },
            { "columnPhiKhac", GenRenderer("number", "valuePhiKhac", "other_charge", false, false) },
            { "columnTenHanhTrinh", GenRenderer("dgt", "valueTenHanhTrinh", "journey_name", true, false) },
            { "columnSTTHQ", GenRenderer("center", "", "", false, false) },
            { "columnTenHangHoaHQ", GenRenderer("dgt", "", "", false, false) },
            { "columnSoLuongHQ", GenRenderer("dgt", "", "", false, false) },
            { "columnTienThueHQ", GenRenderer("dgt", "", "", false, false) },
            { "columnThanhTienHQ", GenRenderer("dgt", "", "", false, false) },
            { "columnTinhChat", GenRenderer("dgt", "valueTinhChat", "distinctive_type", false, true) },
            { "columnLoaiHangHoa", GenRenderer("dgt", "valueLoaiHangHoa", "distinctive_type_name", false, true) },
        };
    }
}
