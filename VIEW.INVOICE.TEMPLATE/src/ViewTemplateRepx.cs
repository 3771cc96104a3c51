/*
 * Renders invoice previews from a DevExpress report layout sent as base64. The layout is filled
 * with invoice data that arrives as JSON, and the result comes back as a JSON string with a
 * status, a message and, where relevant, a base64 copy of the reworked layout. Each public entry
 * point deserializes the request into template_in, checks it with _validData or
 * _validEditTemplate, then calls _loadReport. For every invoice item, _loadReport loads a fresh
 * layout, binds it to data built by CreateData and CreateProduct, adjusts named template controls
 * and the watermark, and appends the resulting pages into one XtraReport. The entry points export
 * that report to PDF, image or HTML in a dated temporary folder, read the file back and usually
 * delete it. The instance fields at the end carry state from _loadReport into the print-event
 * handlers, so those handlers act on whatever _loadReport last set up.
 */
using System;
using System.IO;
using System.Collections.Generic;
using System.Linq;
using System.Web;
using IXVILIA.LIB.Library;
using IXVILIA.LIB.Model;
using IXVILIA.REPORT.Library;
using VIEW.INVOICE.TEMPLATE.Models.Input;
using DevExpress.XtraReports.UI;
using VIEW.INVOICE.TEMPLATE.Library;
using System.Xml.Schema;
using VIEW.INVOICE.TEMPLATE;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;

namespace VIEW.INVOICE.TEMPLATE
{
    /// <summary>
    /// Entry points take the raw JSON request and a session string and return a JSON string whose
    /// status field is success or error. Errors raised inside the try blocks are caught and
    /// reported in that JSON instead of being thrown.
    /// </summary>
    public class ViewTemplateRepx
    {
        /// <summary>
        /// Xem trước hóa đơn (dataTemp) 
        /// </summary>
        public String efyvn_previewInvoice(String _strData, String _session)
        {
            // Preview flow: parse the request, validate it with _validData, and render it with
            // _loadReport, shrinking the sample rows for multi-page sample templates. It can then
            // merge two pages onto one landscape sheet, export in the requested format, and return
            // the file content. When a logo or watermark setting was applied, the reworked layout
            // is returned as well.
            string _strJson = "";
            DateTime dtStart = DateTime.Now;
            // Cleared when deserialization fails, so the rendering block is skipped and the parse
            // error already written to _strJson is returned.
            bool blFlag = true;

            // This default instance is replaced by the deserialized request. If deserialization
            // throws, blFlag stops the flow before the default is used.
            template_in _reqArgs = new template_in();
            // Temporary exports go in a per-day folder under vPublib.PathRoot, named dd-MM-yyyy,
            // so one day's files share a folder. The folder is created before the try, so an
            // exception while creating it reaches the caller instead of becoming error JSON.
            string _pathRoot = vPublib.PathRoot + "DataFiles\\Tempt\\efyvn_previewInvoice\\" + dtStart.ToString("dd-MM-yyyy");
            if (!Directory.Exists(_pathRoot)) { Directory.CreateDirectory(_pathRoot); }

            // The name combines the session, a timestamp to the second and a GUID without dashes.
            // Two requests in the same second with the same session therefore still get different
            // names. The export branch appends the extension later.
            string _pathFile = _pathRoot + "\\" + _session + "_" + dtStart.ToString("ddMMyyyy HHmmss") + "_" + Guid.NewGuid().ToString("N") + "_input";

            try
            {
                // Rejects a session value that would make the file resolve outside _pathRoot, for
                // example one containing parent-folder segments. The ArgumentException is caught
                // by the outer catch and comes back as error JSON.
                _checkPathInRoot(_pathRoot, _pathFile);
                try
                {
                    //Dữ liệu input
                    _reqArgs = JsonConvert.DeserializeObject<template_in>(_strData);
                }
                catch (Exception ex)
                {
                    blFlag = false;
                    // The message carries the full exception text after a line break, so the
                    // caller sees the JSON parser's reason and position.
                    _strJson = JsonConvert.SerializeObject(new
                    {
                        status = "error",
                        message = "Dữ liệu đầu vào không hợp lệ" + "\r\n" + ex.ToString()
                    });
                }

                if (blFlag)
                {
                    //Kiểm tra dữ liệu hợp lệ
                    string strValidInput = _validData(_reqArgs, false);
                    // _validData returns an empty string when every check passes and otherwise the
                    // first failing check's message. Passing false also enforces the watermark
                    // checks and the non-empty item list.
                    if (strValidInput == "")
                    {
                        // Set by _loadReport when a logo, watermark image, watermark text,
                        // direction, colour or transparency is applied. It decides whether the
                        // reworked layout is returned in the template field.
                        bool _isEditLogo = false;
                        XtraReport report = new XtraReport();
                        //Mẫu hóa đơn nhiều trang: giảm số dòng hàng mẫu đến khi không vượt quá 2 trang
                        if (NumberUtils._attemptConvertBool(_reqArgs.data.template.invoice_template) && NumberUtils._attemptConvertBool(_reqArgs.data.template.is_multi_pages))
                        {
                            // For a multi-page sample template, every item is refilled with
                            // countSP placeholder rows and rendered again, dropping one row per
                            // pass until the report fits in two pages or the count reaches zero.
                            // Example: if 18 rows give 3 pages and 16 rows give 2, the loop
                            // renders with 18, 17 and 16 and stops at 16.
                            int countSP = 18;
                            while (true)
                            {
                                // Each pass replaces the whole order list of every item, so any
                                // real rows sent by the caller are not used in this mode.
                                foreach (item _itemHd in _reqArgs.data.item)
                                {
                                    _itemHd.order = _loadInvoiceDefault(countSP);
                                }
                                // _loadReport decodes the layout again for every item on every
                                // pass, so each pass starts from the unmodified layout rather than
                                // from the previous pass's changes.
                                report = _loadReport(_reqArgs, ref _isEditLogo);
                                // Stops at two pages or at zero rows, whichever comes first, so
                                // the loop runs at most 19 passes (counts 18 down to 0).
                                if (report.Pages.Count <= 2 || countSP <= 0) break;
                                countSP--;
                            }
                        }
                        else report = _loadReport(_reqArgs, ref _isEditLogo);
                        XtraReport mainReport = new XtraReport();
                        System.IO.Stream stream = new System.IO.MemoryStream();

                        // _validData has already required at least one item, so the last clause is
                        // true here and the outcome depends on report being non-null. _loadReport
                        // returns null when a template not marked multi-page spills past one page,
                        // which leads to the overflow error below.
                        if (report != null && (report.Pages.Count == 1 || NumberUtils._attemptConvertBool(_reqArgs.data.template.is_multi_pages) || (_reqArgs.data.item != null && _reqArgs.data.item.Count > 0)))
                        {
                            //Gộp 2 trang hóa đơn trên một tờ giấy ngang
                            if (NumberUtils._attemptConvertBool(_reqArgs.data.template.merge_receipt))
                            {
                                // Merging renders each page of report to an image and lays the
                                // images in pairs side by side on landscape A4 sheets. The
                                // combined sheets then replace report for export and for the
                                // layout buffer.
                                XtraReport mergeReport = new XtraReport();
                                try
                                {
                                    XtraReport pageReport;
                                    // One image per page of report, in page order.
                                    List<System.Drawing.Image> lstImages = new List<System.Drawing.Image>();
                                    DevExpress.XtraPrinting.ImageExportOptions objExportImg = new DevExpress.XtraPrinting.ImageExportOptions();
                                    // Page-by-page mode with a zero page border gives a picture of
                                    // the page content alone.
                                    objExportImg.ExportMode = DevExpress.XtraPrinting.ImageExportMode.SingleFilePageByPage;
                                    objExportImg.PageBorderWidth = 0;

                                    for (int i = 0; i < report.Pages.Count; i++)
                                    {
                                        // Each page is exported through a throwaway report that
                                        // copies the watermark from report, so the watermark is
                                        // drawn into the image as well.
                                        pageReport = new XtraReport();
                                        System.IO.MemoryStream pageStream = new System.IO.MemoryStream();
                                        pageReport.Watermark.CopyFrom(report.Watermark);
                                        // The throwaway report gets a created document, the
                                        // borrowed page is added to it, and then only that page is
                                        // exported to pageStream.
                                        pageReport.CreateDocument();
                                        pageReport.Pages.Add(report.Pages[i]);
                                        pageReport.ExportToImage(pageStream, objExportImg);
                                        pageReport.CreateDocument();
                                        // Image.FromStream needs its stream to stay open for as
                                        // long as the image is used, so pageStream must not be
                                        // disposed while lstImages is still in use.
                                        lstImages.Add(System.Drawing.Image.FromStream(pageStream));
                                    }

                                    if (lstImages.Count > 0)
                                    {
                                        // The index advances twice per sheet, once in the for
                                        // statement and once inside the body, so sheets hold pages
                                        // (1,2), (3,4) and so on. With 5 pages the third sheet
                                        // holds only page 5, on the left.
                                        for (int i = 0; i < lstImages.Count; i++)
                                        {
                                            XtraReport sheetReport = new XtraReport();
                                            // Sizes below are in pixels: each sheet is A4
                                            // landscape with 5-pixel side margins and 20-pixel top
                                            // and bottom margins, and each picture is 556 by 794
                                            // pixels.
                                            sheetReport.ReportUnit = ReportUnit.Pixels;
                                            sheetReport.PaperKind = System.Drawing.Printing.PaperKind.A4Rotated;
                                            sheetReport.ShowPreviewMarginLines = false;
                                            sheetReport.Margins.Bottom = 20;
                                            sheetReport.Margins.Top = 20;
                                            sheetReport.Margins.Right = 5;
                                            sheetReport.Margins.Left = 5;

                                            // One page header band holds both pictures, so each
                                            // sheet renders as a single page.
                                            PageHeaderBand pageHeader = new PageHeaderBand();
                                            pageHeader.HeightF = 794;

                                            XRPictureBox pictureLeft = new XRPictureBox();
                                            pictureLeft.HeightF = 794;
                                            pictureLeft.WidthF = 556;
                                            pictureLeft.Image = lstImages[i];
                                            pictureLeft.Sizing = DevExpress.XtraPrinting.ImageSizeMode.StretchImage;
                                            pageHeader.Controls.Add(pictureLeft);
                                            sheetReport.Bands.Add(pageHeader);

                                            // Moves to the partner image. If there is none, the
                                            // sheet keeps only the left picture.
                                            i++;
                                            if (i < lstImages.Count)
                                            {
                                                XRPictureBox pictureRight = new XRPictureBox();
                                                pictureRight.HeightF = 794;
                                                pictureRight.WidthF = 556;
                                                // The right picture starts 592 pixels from the
                                                // band's left edge, leaving a 36-pixel gap after the
                                                // 556-pixel left picture.
                                                pictureRight.LocationF = new DevExpress.Utils.PointFloat(pictureRight.LocationF.X + 592, pictureRight.LocationF.Y);
                                                pictureRight.Image = lstImages[i];
                                                pictureRight.Sizing = DevExpress.XtraPrinting.ImageSizeMode.StretchImage;
                                                pageHeader.Controls.Add(pictureRight);
                                            }

                                            // Each sheet is rendered on its own, and its pages are
                                            // appended to mergeReport in order.
                                            sheetReport.CreateDocument();
                                            mergeReport.Pages.AddRange(sheetReport.Pages);
                                        }
                                    }
                                }
                                catch { throw; }
                                // From here on, the export and the layout buffer use the merged
                                // sheets instead of the original pages.
                                report = mergeReport;
                            }

                            string strXemTruoc = "";
                            // The extension is compared in upper case and appended in lower case,
                            // so any casing works. _validData has limited it to PDF, PNG, JPG or
                            // HTML, so one of these cases runs.
                            switch (xString._getValueToString(_reqArgs.data.template.extension_file).ToUpper())
                            {
                                case "PDF":

                                    // The lower-case extension is appended to the base name, for
                                    // example _input becomes _input.pdf.
                                    _pathFile += "." + xString._getValueToString(_reqArgs.data.template.extension_file).ToLower();
                                    report.ExportToPdf(_pathFile);
                                    break;

                                case "PNG":
                                case "JPG":

                                    DevExpress.XtraPrinting.ImageExportOptions objExportOP = new DevExpress.XtraPrinting.ImageExportOptions();
                                    // Page-by-page mode writes all pages into the one image file
                                    // named by _pathFile.
                                    objExportOP.ExportMode = DevExpress.XtraPrinting.ImageExportMode.SingleFilePageByPage;
                                    objExportOP.PageBorderWidth = 0;

                                    _pathFile += "." + xString._getValueToString(_reqArgs.data.template.extension_file).ToLower();
                                    report.ExportToImage(_pathFile, objExportOP);
                                    break;

                                case "HTML":

                                    DevExpress.XtraPrinting.HtmlExportOptions objExportHtml = new DevExpress.XtraPrinting.HtmlExportOptions();
                                    // HTML export embeds images and watermarks in the one file, so
                                    // the content read back below needs no separate resource
                                    // files.
                                    objExportHtml.ExportMode = DevExpress.XtraPrinting.HtmlExportMode.SingleFilePageByPage;
                                    objExportHtml.ExportWatermarks = true;
                                    objExportHtml.TableLayout = false;
                                    objExportHtml.EmbedImagesInHTML = true;

                                    _pathFile += "." + xString._getValueToString(_reqArgs.data.template.extension_file).ToLower();
                                    report.ExportToHtml(_pathFile, objExportHtml);
                                    break;
                            }

                            // The exported file is read back with Files._getContentFile and
                            // becomes the message field of the response.
                            strXemTruoc = Files._getContentFile(_pathFile);
                            try
                            {
                                // The temporary file is kept when vPublib.isLog is set. A failed
                                // delete is ignored, so it cannot turn a finished preview into an
                                // error.
                                if (!vPublib.isLog) File.Delete(_pathFile);
                            }
                            catch (Exception) { }

                            string strAnh = "";
                            if (_isEditLogo)
                            {
                                // The bytes from Publib.GetBuffer(report) are returned
                                // base64-encoded only when _loadReport applied a logo or watermark
                                // setting. Otherwise template stays empty.
                                byte[] bytes = Publib.GetBuffer(report);
                                strAnh = Convert.ToBase64String(bytes);
                            }

                            // Success shape: status, message holding the exported content, and
                            // template holding the base64 layout or an empty string.
                            _strJson = JsonConvert.SerializeObject(new
                            {
                                status = "success",
                                message = strXemTruoc,
                                template = strAnh
                            });
                        }
                        else
                        {
                            // Reached when report is null. This means _loadReport found a template
                            // not marked multi-page that spilled onto a second page.
                            _strJson = JsonConvert.SerializeObject(new
                            {
                                status = "error",
                                message = "Hóa đơn bị tràn trang."
                            });
                        }
                    }
                    else
                    {
                        // Returns the first validation message from _validData unchanged.
                        _strJson = JsonConvert.SerializeObject(new
                        {
                            status = "error",
                            message = strValidInput
                        });
                    }
                }
            }
            catch (Exception ex)
            {
                // Any exception is returned as its full text. This includes the session path
                // check, invalid base64 and the template-control codes thrown by _loadReport.
                _strJson = JsonConvert.SerializeObject(new
                {
                    status = "error",
                    message = ex.ToString()
                });
            }

            return _strJson;
        }
        #region PreviewInvoiceParallel
        /// <summary>
        /// Xem trước hóa đơn (dataTemp) 
        /// </summary>
        public String efyvn_viewInvoiceParallel(String _strData, String _session)
        {
            // Parallel-invoice variant of the preview: it skips _validData and the merge step and
            // always exports PDF. Otherwise it renders the same way and returns the same JSON
            // shape.
            string _strJson = "";
            DateTime dtStart = DateTime.Now;
            bool blFlag = true;

            template_in _reqArgs = new template_in();
            // Same per-day temporary layout as the preview, but in its own subfolder, so files
            // from the two entry points land in different folders.
            string _pathRoot = vPublib.PathRoot + "DataFiles\\Tempt\\efyvn_viewInvoiceParallel\\" + dtStart.ToString("dd-MM-yyyy");
            if (!Directory.Exists(_pathRoot)) { Directory.CreateDirectory(_pathRoot); }

            string _pathFile = "";
            try
            {
                // Here the path is built inside the try, so a failing session check becomes error
                // JSON like every other failure in this method.
                _pathFile = _pathRoot + "\\" + _session + "_" + dtStart.ToString("ddMMyyyy HHmmss") + "_" + Guid.NewGuid().ToString("N") + "_input";
                _checkPathInRoot(_pathRoot, _pathFile);

                //Dữ liệu input
                try
                {
                    _reqArgs = JsonConvert.DeserializeObject<template_in>(_strData);
                }
                catch (Exception ex)
                {
                    blFlag = false;
                    _strJson = JsonConvert.SerializeObject(new
                    {
                        status = "error",
                        message = "Dữ liệu đầu vào không hợp lệ" + "\r\n" + ex.ToString()
                    });
                }

                if (blFlag)
                {
                    // No _validData call is made on this path. strValidInput stays empty, so
                    // rendering proceeds as soon as the JSON has parsed.
                    string strValidInput = "";
                    if (strValidInput == "")
                    {
                        bool _isEditLogo = false;
                        // Output is forced to PDF and both conversion flags are set to false. As a
                        // result, the conversion signature-panel handling in _loadReport is
                        // skipped and CreateData does not fill the conversion fields, whatever the
                        // request asked for.
                        _reqArgs.data.template.extension_file = "pdf";
                        _reqArgs.data.template.is_use_form_convert = "false";
                        _reqArgs.data.template.is_template_convert = "false";

                        XtraReport report = new XtraReport();
                        //Mẫu hóa đơn nhiều trang: giảm số dòng hàng mẫu đến khi không vượt quá 2 trang
                        if (NumberUtils._attemptConvertBool(_reqArgs.data.template.invoice_template) && NumberUtils._attemptConvertBool(_reqArgs.data.template.is_multi_pages))
                        {
                            // Same shrinking loop as in the preview: placeholder rows from 18 down
                            // to 0 until the report has at most two pages.
                            int countSP = 18;
                            while (true)
                            {
                                foreach (item _itemHd in _reqArgs.data.item)
                                {
                                    _itemHd.order = _loadInvoiceDefault(countSP);
                                }
                                report = _loadReport(_reqArgs, ref _isEditLogo);
                                if (report.Pages.Count <= 2 || countSP <= 0) break;
                                countSP--;
                            }
                        }
                        else report = _loadReport(_reqArgs, ref _isEditLogo);
                        XtraReport mainReport = new XtraReport();
                        System.IO.Stream stream = new System.IO.MemoryStream();

                        if (report != null && (report.Pages.Count == 1 || NumberUtils._attemptConvertBool(_reqArgs.data.template.is_multi_pages) || (_reqArgs.data.item != null && _reqArgs.data.item.Count > 0)))
                        {
                            // With no merge step, the rendered report goes straight to export.
                            string strXemTruoc = "";
                            string strAnh = "";

                            // extension_file was set to pdf above, so the PDF case is the one
                            // taken.
                            switch (xString._getValueToString(_reqArgs.data.template.extension_file).ToUpper())
                            {
                                case "PDF":

                                    _pathFile += "." + xString._getValueToString(_reqArgs.data.template.extension_file).ToLower();
                                    report.ExportToPdf(_pathFile);
                                    break;

                                case "PNG":
                                case "JPG":

                                    DevExpress.XtraPrinting.ImageExportOptions objExportOP = new DevExpress.XtraPrinting.ImageExportOptions();
                                    objExportOP.ExportMode = DevExpress.XtraPrinting.ImageExportMode.SingleFilePageByPage;
                                    objExportOP.PageBorderWidth = 0;

                                    _pathFile += "." + xString._getValueToString(_reqArgs.data.template.extension_file).ToLower();
                                    report.ExportToImage(_pathFile, objExportOP);
                                    break;

                                case "HTML":

                                    DevExpress.XtraPrinting.HtmlExportOptions objExportHtml = new DevExpress.XtraPrinting.HtmlExportOptions();
                                    objExportHtml.ExportMode = DevExpress.XtraPrinting.HtmlExportMode.SingleFilePageByPage;
                                    objExportHtml.ExportWatermarks = true;
                                    objExportHtml.TableLayout = false;
                                    objExportHtml.EmbedImagesInHTML = true;

                                    _pathFile += "." + xString._getValueToString(_reqArgs.data.template.extension_file).ToLower();
                                    report.ExportToHtml(_pathFile, objExportHtml);
                                    break;
                            }

                            // The exported PDF is read back as the message and then deleted unless
                            // vPublib.isLog is set; a failed delete is ignored.
                            strXemTruoc = Files._getContentFile(_pathFile);
                            try
                            {
                                if (!vPublib.isLog) File.Delete(_pathFile);
                            }
                            catch (Exception) { }

                            // The template field is filled only when _loadReport applied a logo or
                            // watermark setting. Otherwise it is an empty string.
                            if (_isEditLogo)
                            {
                                byte[] bytes = Publib.GetBuffer(report);
                                strAnh = Convert.ToBase64String(bytes);
                            }

                            _strJson = JsonConvert.SerializeObject(new
                            {
                                status = "success",
                                message = strXemTruoc,
                                template = strAnh
                            });
                        }
                        else
                        {
                            _strJson = JsonConvert.SerializeObject(new
                            {
                                status = "error",
                                message = "Hóa đơn bị tràn trang."
                            });
                        }
                    }
                    else
                    {
                        _strJson = JsonConvert.SerializeObject(new
                        {
                            status = "error",
                            message = strValidInput
                        });
                    }
                }
            }
            catch (Exception ex)
            {
                _strJson = JsonConvert.SerializeObject(new
                {
                    status = "error",
                    message = ex.ToString()
                });
            }

            return _strJson;
        }
        #endregion PreviewInvoiceParallel

        /// <summary>
        /// Kiểm tra hóa đơn tràn trang
        /// </summary>
        public String efyvn_overflowPageInvoice(String _strData, String _session)
        {
            // Overflow check: renders the request with the caller's own rows and reports success
            // only if the result has exactly one page per item. No files are written.
            string _strJson = "";
            DateTime dtStart = DateTime.Now;
            bool blFlag = true;

            template_in _reqArgs = new template_in();

            try
            {
                try
                {
                    //Dữ liệu input
                    _reqArgs = JsonConvert.DeserializeObject<template_in>(_strData);
                }
                catch (Exception ex)
                {
                    blFlag = false;
                    _strJson = JsonConvert.SerializeObject(new
                    {
                        status = "error",
                        message = "Dữ liệu đầu vào không hợp lệ" + "\r\n" + ex.ToString()
                    });
                }

                if (blFlag)
                {
                    //Kiểm tra dữ liệu hợp lệ
                    string strValidInput = _validData(_reqArgs, false);
                    // Same validation as the preview, so the item list is non-empty below.
                    if (strValidInput == "")
                    {
                        bool _isEditLogo = false;

                        XtraReport report = new XtraReport();
                        // Renders every item once, without the placeholder-row loop.
                        report = _loadReport(_reqArgs, ref _isEditLogo);
                        // With 3 items the merged report must have exactly 3 pages. Any item that
                        // spills onto a second page, or a null report from an overflowing
                        // single-page template, gives the overflow error. This also applies to
                        // templates marked multi-page.
                        if (report != null && report.Pages.Count == _reqArgs.data.item.Count)
                        {
                            _strJson = JsonConvert.SerializeObject(new
                            {
                                status = "success",
                                message = ""
                            });
                        }
                        else
                        {
                            _strJson = JsonConvert.SerializeObject(new
                            {
                                status = "error",
                                message = "Hóa đơn bị tràn trang."
                            });
                        }
                    }
                    else
                    {
                        _strJson = JsonConvert.SerializeObject(new
                        {
                            status = "error",
                            message = strValidInput
                        });
                    }
                }
            }
            catch (Exception ex)
            {
                _strJson = JsonConvert.SerializeObject(new
                {
                    status = "error",
                    message = ex.ToString()
                });
            }

            return _strJson;
        }


        #region EditTemplate
        /// <summary>
        /// Chỉnh sửa mẫu hóa đơn
        /// </summary>
        public String efyvn_editTemplateInvoice(String _strData, String _session)
        {
            // Template-editing flow: validate with _validEditTemplate, render, export, and return
            // the layout buffer alongside the exported content every time.
            string _strJson = "";
            DateTime dtStart = DateTime.Now;
            bool blFlag = true;

            template_in _reqArgs = new template_in();
            // Edit previews use their own per-day subfolder under the same temporary root.
            string _pathRoot = vPublib.PathRoot + "DataFiles\\Tempt\\efyvn_editTemplateInvoice\\" + dtStart.ToString("dd-MM-yyyy");
            if (!Directory.Exists(_pathRoot)) { Directory.CreateDirectory(_pathRoot); }

            string _pathFile = _pathRoot + "\\" + _session + "_" + dtStart.ToString("ddMMyyyy HHmmss") + "_" + Guid.NewGuid().ToString("N") + "_input";

            try
            {
                _checkPathInRoot(_pathRoot, _pathFile);
                try
                {
                    //Dữ liệu input
                    _reqArgs = JsonConvert.DeserializeObject<template_in>(_strData);
                }
                catch (Exception ex)
                {
                    blFlag = false;
                    _strJson = JsonConvert.SerializeObject(new
                    {
                        status = "error",
                        message = "Dữ liệu đầu vào không hợp lệ" + "\r\n" + ex.ToString()
                    });
                }

                if (blFlag)
                {
                    //Kiểm tra dữ liệu hợp lệ
                    string strValidInput = _validEditTemplate(_reqArgs);
                    // _validEditTemplate does not require items, but it does require a logo, a
                    // watermark image or a watermark text.
                    if (strValidInput == "")
                    {
                        bool _isEditLogo = false;
                        XtraReport report = new XtraReport();
                        // When the request has no items, _loadReport loops over nothing and
                        // returns a new, empty XtraReport.
                        report = _loadReport(_reqArgs, ref _isEditLogo);
                        System.IO.Stream stream = new System.IO.MemoryStream();

                        // Only a null report, from an overflowing template not marked multi-page,
                        // leads to the error branch. There is no page-count test here.
                        if (report != null)
                        {
                            string strXemTruoc = "";
                            switch (xString._getValueToString(_reqArgs.data.template.extension_file).ToUpper())
                            {
                                case "PDF":

                                    _pathFile += "." + xString._getValueToString(_reqArgs.data.template.extension_file).ToLower();
                                    report.ExportToPdf(_pathFile);
                                    break;

                                case "PNG":
                                case "JPG":

                                    DevExpress.XtraPrinting.ImageExportOptions objExportOP = new DevExpress.XtraPrinting.ImageExportOptions();
                                    objExportOP.ExportMode = DevExpress.XtraPrinting.ImageExportMode.SingleFilePageByPage;
                                    objExportOP.PageBorderWidth = 0;

                                    _pathFile += "." + xString._getValueToString(_reqArgs.data.template.extension_file).ToLower();
                                    report.ExportToImage(_pathFile, objExportOP);
                                    break;

                                case "HTML":

                                    DevExpress.XtraPrinting.HtmlExportOptions objExportHtml = new DevExpress.XtraPrinting.HtmlExportOptions();
                                    objExportHtml.ExportMode = DevExpress.XtraPrinting.HtmlExportMode.SingleFilePageByPage;
                                    objExportHtml.ExportWatermarks = true;
                                    objExportHtml.TableLayout = false;
                                    objExportHtml.EmbedImagesInHTML = true;

                                    _pathFile += "." + xString._getValueToString(_reqArgs.data.template.extension_file).ToLower();
                                    report.ExportToHtml(_pathFile, objExportHtml);
                                    break;
                            }

                            // The exported content is read back and the file deleted unless
                            // vPublib.isLog is set; a failed delete is ignored.
                            strXemTruoc = Files._getContentFile(_pathFile);
                            try
                            {
                                if (!vPublib.isLog) File.Delete(_pathFile);
                            }
                            catch (Exception) { }

                            // Unlike the preview entry points, the layout buffer is returned
                            // whether or not _loadReport changed a logo or watermark.
                            byte[] bytes = Publib.GetBuffer(report);
                            string strAnh = Convert.ToBase64String(bytes);

                            _strJson = JsonConvert.SerializeObject(new
                            {
                                status = "success",
                                message = strXemTruoc,
                                template = strAnh
                            });
                        }
                        else
                        {
                            _strJson = JsonConvert.SerializeObject(new
                            {
                                status = "error",
                                message = "Hóa đơn bị tràn trang."
                            });
                        }
                    }
                    else
                    {
                        _strJson = JsonConvert.SerializeObject(new
                        {
                            status = "error",
                            message = strValidInput
                        });
                    }
                }
            }
            catch (Exception ex)
            {
                _strJson = JsonConvert.SerializeObject(new
                {
                    status = "error",
                    message = ex.ToString()
                });
            }

            return _strJson;
        }
        #endregion EditTemplate

        #region Share components
        /// <summary>
        /// Kiểm tra đường dẫn file nằm trong thư mục gốc
        /// </summary>
        private static void _checkPathInRoot(string _pathRoot, string _pathFile)
        {
            // Both paths are made absolute, so parent-folder segments are resolved. The root gets
            // exactly one trailing separator, so a sibling folder whose name merely starts with
            // the root's name cannot pass the prefix test. Example: root R and file R plus a
            // parent segment plus X resolve to R followed by a separator, and X, so the test
            // fails.
            string fullRoot = Path.GetFullPath(_pathRoot).TrimEnd(Path.DirectorySeparatorChar, Path.AltDirectorySeparatorChar) + Path.DirectorySeparatorChar;
            string fullFile = Path.GetFullPath(_pathFile);
            // Ordinal comparison that ignores case. Any mismatch throws, and the callers turn that
            // into error JSON.
            if (!fullFile.StartsWith(fullRoot, StringComparison.OrdinalIgnoreCase))
            {
                throw new ArgumentException("Phiên làm việc không hợp lệ");
            }
        }

        #region ValidData
        /// <summary>
        /// Kiểm tra dữ liệu đầu vào của hóa đơn
        /// </summary>
        /// <param name="_template">Dữ liệu hóa đơn</param>
        public static string _validData(template_in _template, bool _isTemptHtml)
        {
            // Checks run in a fixed order and the first failure's message is returned; an empty
            // string means valid. A null request, data or template yields the missing-template
            // message.
            if (_template != null && _template.data != null && _template.data.template != null)
            {
                // Kiểm tra dữ liệu mẫu biểu mẫu
                if (xString._getValueToString(_template.data.template.number_form) == "")
                {
                    return "Mẫu số hóa đơn không được để trống";
                }
                if (xString._getValueToString(_template.data.template.symbol) == "")
                {
                    return "Ký hiệu hóa đơn không được để trống";
                }
                if (xString._getValueToString(_template.data.template.extension_file) == "")
                {
                    return "Định dạng file không được để trống";
                }
                // Accepted extensions are PDF, PNG, JPG and HTML in any case. The export switch in
                // each entry point has a case for each of them.
                if (xString._getValueToString(_template.data.template.extension_file).ToUpper() != "PDF" &&
                    xString._getValueToString(_template.data.template.extension_file).ToUpper() != "PNG" &&
                    xString._getValueToString(_template.data.template.extension_file).ToUpper() != "JPG" &&
                    xString._getValueToString(_template.data.template.extension_file).ToUpper() != "HTML")
                {
                    return "Định dạng file không hỗ trợ. Chỉ hỗ trợ: PDF | PNG | JPG";
                }

                // Passing true skips the watermark and item checks, leaving only the form number,
                // symbol and extension checks.
                if (!_isTemptHtml)
                {
                    if (xString._getValueToString(_template.data.template.watermark_text_color) != "")
                    {
                        // The colour must split on ';' into exactly three non-blank parts. For
                        // example, 255;0;0 passes, while 255;;0 gives two parts and fails. The
                        // parts are not range-checked here.
                        List<string> _lstVal = _template.data.template.watermark_text_color.Split(';').Where(p => xString._getValueToString(p) != "").ToList();
                        if (_lstVal.Count != 3)
                        {
                            return "Định dạng màu chữ nền không đúng định dạng RGB";
                        }
                    }

                    // Kiểm tra độ mờ
                    if (NumberUtils._attemptConvertInt(_template.data.template.watermark_text_transparency) > 255)
                    {
                        // The value is read through NumberUtils._attemptConvertInt, and only
                        // values above 255 are rejected here.
                        return "Độ mờ nền vượt quá 255";
                    }

                    // Kiểm tra dữ liệu hóa đơn bên trong
                    if (_template.data.item != null && _template.data.item.Count > 0)
                    {
                    }
                    else
                    {
                        // A null or empty item list is rejected, so callers that pass false can
                        // rely on at least one item being present.
                        return "Không có dữ liệu hóa đơn";
                    }
                }

            }
            else { return "Thông tin mẫu hóa đơn không được để trống"; }

            return "";
        }

        /// <summary>
        /// Kiểm tra dữ liệu đầu vào khi edit mẫu hóa đơn
        /// </summary>
        /// <param name="_template">Dữ liệu hóa đơn</param>
        public static string _validEditTemplate(template_in _template)
        {
            // Same first-failure style as _validData, written as an else-if chain. It does not
            // require items or check the watermark colour and transparency, and it checks the
            // extension's type only after the logo condition.
            if (_template != null && _template.data != null && _template.data.template != null)
            {
                // Kiểm tra dữ liệu mẫu biểu mẫu
                if (xString._getValueToString(_template.data.template.number_form) == "")
                {
                    return "Mẫu số hóa đơn không được để trống";
                }
                else if (xString._getValueToString(_template.data.template.symbol) == "")
                {
                    return "Ký hiệu hóa đơn không được để trống";
                }
                else if (xString._getValueToString(_template.data.template.extension_file) == "")
                {
                    return "Định dạng file không được để trống";
                }
                else if (xString._getValueToString(_template.data.template.logo) == "" && xString._getValueToString(_template.data.template.watermark_image) == "" && xString._getValueToString(_template.data.template.watermark_text) == "")
                {
                    // Passes if any one of logo, watermark image or watermark text is non-blank.
                    return "Logo và hình nền không được để trống";
                }
                else if (xString._getValueToString(_template.data.template.extension_file).ToUpper() != "PDF" &&
                    xString._getValueToString(_template.data.template.extension_file).ToUpper() != "PNG" &&
                    xString._getValueToString(_template.data.template.extension_file).ToUpper() != "JPG" &&
                    xString._getValueToString(_template.data.template.extension_file).ToUpper() != "HTML")
                {
                    return "Định dạng file không hỗ trợ. Chỉ hỗ trợ: PDF | PNG | JPG";
                }
            }
            else { return "Thông tin mẫu hóa đơn không được để trống"; }

            return "";
        }
        #endregion ValidData

        #region LoadReport
        /// <summary>
        /// Gắn dữ liệu vào templateRepx
        /// </summary>
        /// <param name="_template">Dữ liệu hóa đơn</param>
        /// <param name="_isEditLogo">Hóa đơn có logo</param>
        public XtraReport _loadReport(template_in _template, ref bool _isEditLogo)
        {
            // Starts as an empty report. After the first item it is replaced by that item's
            // rendered report, and later items' pages are appended to it. It becomes null when a
            // template not marked multi-page overflows.
            XtraReport mainReport = new XtraReport();
            try
            {
                // 1-based position of the current item; iStt == 1 marks the report that becomes
                // mainReport.
                int iStt = 0;

                System.IO.Stream stream = new System.IO.MemoryStream();

                Hoadon objReport = new Hoadon();

                // A null or empty item list skips all rendering and returns the empty report.
                if (_template.data.item != null && _template.data.item.Count > 0)
                {
                    foreach (item _itemHd in _template.data.item)
                    {
                        // isNoHead and isFirstPage are instance fields reset for each item.
                        // isNoHead turns true further down when the item's multipages_option is
                        // set, and the header handler reads isFirstPage while this item's document
                        // is created.
                        isNoHead = false;

                        XtraReport report = new XtraReport();
                        isFirstPage = true;

                        // The layout is decoded and loaded again for every item, so control
                        // changes made for one invoice do not carry into the next. Invalid base64
                        // throws, and the exception reaches the entry point's error JSON.
                        byte[] bytess = Convert.FromBase64String(_template.data.template.content);
                        stream = new System.IO.MemoryStream(bytess);
                        report.LoadLayout(stream);

                        iStt++;

                        //----------------------------------------------------------
                        //Load dữ liệu
                        bool isND92 = false;
                        // CreateData builds the bound collection. It sets isND92 when the
                        // invoice-wide VAT rate is 5% x 70 or 10% x 70 and at least one row
                        // exists.
                        report.DataSource = CreateData(_template.data.template, _itemHd, NumberUtils._attemptConvertBool(_template.data.template.is_template_convert), ref isND92);

                        if (isND92)
                        {
                            try
                            {
                                // For those rates, the rate label is made to grow with its text,
                                // and each % label is moved right by 47 minus the rate label's
                                // width. For example, a rate label 30 wide moves each % label 17
                                // units right. Any exception in this adjustment is caught and
                                // ignored.
                                var lstControl = report.AllControls<XRLabel>();
                                if (lstControl != null)
                                {
                                    var lstTemp = lstControl.Cast<XRLabel>().ToList();
                                    if (lstTemp != null && lstTemp.Count > 0)
                                    {
                                        // The rate label is found by its first data binding to
                                        // Products.OrderDetails.THUE_SUAT_GTGT rather than by its
                                        // name.
                                        var ctrThueGTGT = lstTemp.Where(p => p.DataBindings != null && p.DataBindings.Count > 0 && p.DataBindings[0].DataMember == "Products.OrderDetails.THUE_SUAT_GTGT").FirstOrDefault();
                                        if (ctrThueGTGT != null)
                                        {
                                            ctrThueGTGT.AutoWidth = true;
                                            ctrThueGTGT.WordWrap = false;
                                        }
                                        // Every label whose text is exactly % is moved, not only
                                        // the one next to the rate.
                                        var ctrPhanTram = lstTemp.Where(p => p.Text == "%").ToList();
                                        if (ctrPhanTram != null && ctrPhanTram.Count > 0)
                                        {
                                            float iWidthThueGtgt = ctrThueGTGT.WidthF;
                                            float locationX = 0;
                                            if (iWidthThueGtgt < 47)
                                            {
                                                locationX = 47 - iWidthThueGtgt;
                                                foreach (var control in ctrPhanTram)
                                                {
                                                    control.LocationF = new DevExpress.Utils.PointFloat(control.LocationF.X + locationX, control.LocationF.Y);
                                                }
                                            }
                                        }
                                    }
                                }
                            }
                            catch { }
                        }

                        report.PrintingSystem.ExecCommand(DevExpress.XtraPrinting.PrintingSystemCommand.NoMergePageTitles);

                        //----------------------------------------------------------
                        //Check hiển thị

                        //MH QRCode
                        XRBarCode barCode = (XRBarCode)report.FindControl("xrBarCode", true);
                        // The QR code text comes straight from the invoice. Template controls here
                        // and below are looked up by name, and a missing control skips its step
                        // unless noted otherwise.
                        if (barCode != null) barCode.Text = xString._getValueToString(_itemHd.invoice.qr_code);

                        XRLabel lblSoLuongs = (XRLabel)report.FindControl("xrCongSL", true);
                        if (lblSoLuongs != null)
                        {
                            // The quantity-total label is hidden only when both the large-unit and
                            // small-unit totals are blank.
                            if (xString._getValueToString(_itemHd.invoice.total_large_unit) == "" && xString._getValueToString(_itemHd.invoice.total_small_unit) == "") lblSoLuongs.Visible = false;
                        }

                        // When the conversion form is in use, the converter's signature panel
                        // shows only for a converted template. Otherwise the buyer's signature
                        // panel is moved to the position the converter's panel had.
                        if (NumberUtils._attemptConvertBool(_template.data.template.is_use_form_convert))
                        {
                            XRPanel pnSignUser = (XRPanel)report.FindControl("pnSignNguoiChuyenDoi", true);
                            if (pnSignUser != null) pnSignUser.Visible = NumberUtils._attemptConvertBool(_template.data.template.is_template_convert);

                            if (!NumberUtils._attemptConvertBool(_template.data.template.is_template_convert))
                            {
                                XRPanel pnSignBuyer = (XRPanel)report.FindControl("pnSignNguoiMua", true);
                                if (pnSignBuyer != null)
                                {
                                    pnSignBuyer.LocationF = pnSignUser != null ? pnSignUser.LocationF : pnSignBuyer.LocationF;
                                }
                            }
                        }

                        //Check trạng thái thanh toán
                        if (NumberUtils._attemptConvertBool(_itemHd.invoice.check_payment_status) && NumberUtils._attemptConvertInt(_itemHd.invoice.invoice_number) > 0)
                        {
                            // The unpaid stamp applies only to numbered invoices (number above
                            // zero) with check_payment_status set, and it shows when
                            // payment_status is false.
                            XRPanel pnPayment = (XRPanel)report.FindControl("pnChuaThanhToan", true);
                            if (pnPayment != null) pnPayment.Visible = !NumberUtils._attemptConvertBool(_itemHd.invoice.payment_status);
                        }

                        //Kiểm tra in nhiều trang
                        if (NumberUtils._attemptConvertBool(_itemHd.invoice.multipages_option)) isNoHead = true;

                        // For non-numeric VAT markers (KCT, -, /, x, KKKNT, KHAC), a single %
                        // label is hidden. If the template has no % label or several, nothing is
                        // hidden, and any exception here is ignored.
                        if (_itemHd.invoice != null && (
                            xString._getValueToString(_itemHd.invoice.vat_percentage) == "KCT"
                            || _itemHd.invoice.vat_percentage == "-"
                            || _itemHd.invoice.vat_percentage == "/"
                            || _itemHd.invoice.vat_percentage == "x"
                            || _itemHd.invoice.vat_percentage == "KKKNT" || _itemHd.invoice.vat_percentage == "KHAC"
                            ))
                        {
                            try
                            {
                                var lstControl = report.AllControls<XRLabel>();
                                if (lstControl != null)
                                {
                                    var lstTemp = lstControl.Cast<XRLabel>().ToList();
                                    if (lstTemp != null && lstTemp.Count > 0)
                                    {
                                        var ctrPhanTram = lstTemp.Where(p => p.Text == "%").ToList();
                                        if (ctrPhanTram != null && ctrPhanTram.Count == 1)
                                        {
                                            var control = ctrPhanTram[0];
                                            control.Visible = false;
                                        }
                                    }
                                }
                            }
                            catch { }
                        }

                        //Kiểm tra số tiền giảm trừ
                        if (NumberUtils._attemptConvertBool(_itemHd.invoice.is_exemption_decree) && xString._getValueToString(_itemHd.invoice.text_exemption_decree) != "")
                        {
                            // When a reduction text is present but the template has no
                            // lblSoTienGiamTru label, rendering stops with an exception whose
                            // message is a code. The entry points return that code inside the
                            // error JSON.
                            XRLabel lblSoTienGiamTru = (XRLabel)report.FindControl("lblSoTienGiamTru", true);
                            if (lblSoTienGiamTru == null)
                            {
                                throw new Exception("CHUA_CO_BIEN_GIAM_TRU");
                            }
                        }

                        // Same check for the resolution-43 reduction, which throws its own code.
                        if (NumberUtils._attemptConvertBool(_itemHd.invoice.is_resolution_43) && xString._getValueToString(_itemHd.invoice.money_resolution_43) != "")
                        {
                            XRLabel lblSoTienGiamTru = (XRLabel)report.FindControl("lblSoTienGiamTru", true);
                            if (lblSoTienGiamTru == null)
                            {
                                throw new Exception("MAU_HOA_DON_NQ43");
                            }
                        }

                        //Chữ ký người mua
                        if (xString._getValueToString(_itemHd.customer.sign_date) != "")
                        {
                            // A buyer signature date makes the buyer signature panel visible. If
                            // the template has no such panel, one is drawn through
                            // vReports._createSignNguoiMua with the buyer's signing name and date.
                            XRPanel pnCKSNM = (XRPanel)report.FindControl("pnCKSNguoiMua", true);
                            if (pnCKSNM != null)
                            {
                                pnCKSNM.Visible = true;
                            }
                            else
                            {
                                IXVILIA.REPORT.Library.vReports._createSignNguoiMua(report, _itemHd.customer.sign_name, _itemHd.customer.sign_date);
                            }
                        }

                        //Chữ ký tổng cục thuế
                        XRPanel pnCKSTCT = (XRPanel)report.FindControl("pnCKSTCT", true);
                        // The tax-authority signature panel is shown exactly when
                        // tax_authority_date is non-blank.
                        if (pnCKSTCT != null)
                        {
                            if (xString._getValueToString(_itemHd.invoice.tax_authority_date) != "") pnCKSTCT.Visible = true;
                            else pnCKSTCT.Visible = false;
                        }

                        //Hiển thị bán hàng qua di động
                        if (NumberUtils._attemptConvertBool(_itemHd.invoice.sale_by_phone))
                        {
                            // The mobile-sale label is only switched on here. When sale_by_phone
                            // is false, the label keeps the visibility set in the layout.
                            XRLabel lblSaleByPhone = (XRLabel)report.FindControl("lblSaleByMobile", true);
                            if (lblSaleByPhone != null)
                            {
                                lblSaleByPhone.Visible = NumberUtils._attemptConvertBool(_itemHd.invoice.sale_by_phone);
                            }
                        }

                        //Đối với công văn 783 mới sẽ hiển thị mẫu hóa đơn vs lblXuatBoiPM
                        if (NumberUtils._attemptConvertBool(_template.data.template.is_decree_new))
                        {
                            // Under the new decree, the software-provider label is given fixed
                            // text in 9-point Times New Roman.
                            XRLabel lblXuatBoiPM = (XRLabel)report.FindControl("lblXuatBoiPM", true);
                            if (lblXuatBoiPM != null)
                            {
                                lblXuatBoiPM.Text = "(Tổ chức truyền nhận và cung cấp giải pháp HĐĐT: Công ty CP Giải pháp Mẫu, MST: 0000000000 - 19000000/19000001)";
                                lblXuatBoiPM.Font = new System.Drawing.Font("Times New Roman", 9);
                            }
                        }

                        XRLabel lblHoaDonMau = (XRLabel)report.FindControl("lblHoaDonMau", true);
                        // The sample-invoice label shows only for invoice_template requests.
                        if (lblHoaDonMau != null) lblHoaDonMau.Visible = NumberUtils._attemptConvertBool(_template.data.template.invoice_template);

                        //Chữ ký
                        XRPanel pnCKS = (XRPanel)report.FindControl("pnCKS", true);
                        // If the template has a pnCKS panel, is_view_signature simply shows or
                        // hides it. Without that panel, a seller signature is drawn by
                        // vReports._createSign, named by sign_name or else the seller name, and
                        // only when invoice_date parses to a date.
                        if (pnCKS != null) pnCKS.Visible = NumberUtils._attemptConvertBool(_template.data.template.is_view_signature);
                        else
                        {
                            if (NumberUtils._attemptConvertBool(_template.data.template.is_view_signature))
                            {
                                string strKhachHang = xString._getValueToString(_itemHd.seler.sign_name) == "" ?
                                    xString._getValueToString(_itemHd.seler.name) : xString._getValueToString(_itemHd.seler.sign_name);
                                //Ngày hóa đơn
                                DateTime dateHd = vDateTime._convertToDataTime(_itemHd.invoice.invoice_date);
                                if (dateHd != DateTime.MinValue)
                                {
                                    objSettings objSet = new objSettings() { _oSystemPara = new objSystemPara() };
                                    IXVILIA.REPORT.Library.vReports._createSign(objSet, report, strKhachHang, dateHd, false);
                                }
                            }
                        }

                        // The provider label also gets a fixed link target.
                        XRLabel lblXuatBoiPhanMem = (XRLabel)report.FindControl("lblXuatBoiPM", true);
                        if (lblXuatBoiPhanMem != null)
                        {
                            lblXuatBoiPhanMem.NavigateUrl = "https://invoice-portal.example";
                        }

                        //Gắn sự kiện click cho label tra cứu
                        XRLabel lblLinkTraCuu = (XRLabel)report.FindControl("lblLinkTraCuu", true);
                        // strTraCuu becomes the lookup address used for the verification link
                        // below. It is the label's NavigateUrl if one is set; otherwise it is the
                        // label text with one trailing dot removed (text abc. gives abc), and that
                        // value also becomes the link.
                        string strTraCuu = "";
                        if (lblLinkTraCuu != null)
                        {
                            strTraCuu = xString._getValueToString(lblLinkTraCuu.Text);
                            if (xString._getValueToString(lblLinkTraCuu.Text) != "")
                            {
                                if (xString._getValueToString(lblLinkTraCuu.NavigateUrl) == "")
                                {
                                    // Only the final character is tested, so at most one trailing
                                    // dot is dropped.
                                    string strTemp = lblLinkTraCuu.Text.Substring(xString._getValueToString(lblLinkTraCuu.Text).Length - 1);
                                    if (strTemp == ".")
                                    {
                                        strTraCuu = strTraCuu.Substring(0, strTraCuu.Length - 1);
                                        lblLinkTraCuu.NavigateUrl = strTraCuu;
                                    }
                                    else lblLinkTraCuu.NavigateUrl = lblLinkTraCuu.Text;
                                }
                                else strTraCuu = xString._getValueToString(lblLinkTraCuu.NavigateUrl);
                            }
                        }

                        //Gắn sự kiện click cho Mã xác thực đối với hóa đơn đã khởi tạo
                        if (NumberUtils._attemptConvertInt(_itemHd.invoice.invoice_number) > 0 && xString._getValueToString(_itemHd.invoice.invoice_code) != "")
                        {
                            // The verification link is built only for numbered invoices that have
                            // a code, as base + /?shd=<number>&mtc=<code>. The base is the label's
                            // existing NavigateUrl, or strTraCuu when that is blank.
                            XRLabel lblMaXacThuc = (XRLabel)report.FindControl("lblMaXacThuc", true);
                            if (lblMaXacThuc != null)
                            {
                                //Đối với TT78/2021
                                if (NumberUtils._attemptConvertBool(_template.data.template.is_decree_new))
                                {
                                    // Under the new decree the invoice number is used as sent.
                                    // Otherwise it is converted to an integer and passed through
                                    // InvoiceModel._replaceSoHoaDon.
                                    if (xString._getValueToString(lblMaXacThuc.NavigateUrl) != "")
                                    {
                                        lblMaXacThuc.NavigateUrl += "/?shd="
                                                                                                                            + _itemHd.invoice.invoice_number
                                                                                                                            + "&mtc="
                                                                                                                            + xString._getValueToString(_itemHd.invoice.invoice_code);
                                    }
                                    else lblMaXacThuc.NavigateUrl = strTraCuu + "/?shd="
                                                                                                                            + _itemHd.invoice.invoice_number
                                                                                                                            + "&mtc="
                                                                                                                            + xString._getValueToString(_itemHd.invoice.invoice_code);
                                }
                                else
                                {
                                    if (xString._getValueToString(lblMaXacThuc.NavigateUrl) != "")
                                    {
                                        lblMaXacThuc.NavigateUrl += "/?shd="
                                                                                                                            + InvoiceModel._replaceSoHoaDon(NumberUtils._attemptConvertInt(_itemHd.invoice.invoice_number))
                                                                                                                            + "&mtc="
                                                                                                                            + xString._getValueToString(_itemHd.invoice.invoice_code);
                                    }
                                    else lblMaXacThuc.NavigateUrl = strTraCuu + "/?shd="
                                                                                                                            + InvoiceModel._replaceSoHoaDon(NumberUtils._attemptConvertInt(_itemHd.invoice.invoice_number))
                                                                                                                            + "&mtc="
                                                                                                                            + xString._getValueToString(_itemHd.invoice.invoice_code);
                                }
                                
                            }
                        }

                        //Kiểm tra hóa đơn bị xóa hoặc bị thay thế
                        if (_itemHd.invoice.process_invoice == "HD_XOA" || _itemHd.invoice.process_invoice == "HD_BI_THAY_THE")
                        {
                            // Deleted or replaced invoices show the status panel, whose text comes
                            // from TRANG_THAI_HOA_DON set in CreateData.
                            XRPanel pnTrangThaiHoaDon = (XRPanel)report.FindControl("pnTrangThaiHoaDon", true);
                            if (pnTrangThaiHoaDon != null) pnTrangThaiHoaDon.Visible = true;
                        }

                        //Xử lí sự kiện logo
                        if (xString._getValueToString(_template.data.template.logo) != "")
                        {
                            // The logo counts as an edit only when the template has xrPictureLogo;
                            // without that control, a logo in the request is ignored.
                            XRPictureBox xrPictureLogo = (XRPictureBox)report.FindControl("xrPictureLogo", true);
                            if (xrPictureLogo != null)
                            {
                                _isEditLogo = true;

                                byte[] bytes = Convert.FromBase64String(_template.data.template.logo);
                                stream = new System.IO.MemoryStream(bytes);

                                xrPictureLogo.Image = System.Drawing.Image.FromStream(stream);

                                // Each visual change recreates the document unless isNoHead is
                                // set. In that mode a single CreateDocument runs in the
                                // header-once branch at the end of the item.
                                if (!isNoHead) report.CreateDocument();
                            }
                        }

                        //Xử lí sự kiện watermer ảnh
                        if (xString._getValueToString(_template.data.template.watermark_image) != "")
                        {
                            // A watermark image counts as an edit whenever one is sent.
                            _isEditLogo = true;

                            byte[] bytes = Convert.FromBase64String(_template.data.template.watermark_image);
                            stream = new System.IO.MemoryStream(bytes);

                            report.Watermark.Image = System.Drawing.Image.FromStream(stream);
                            if (!isNoHead) report.CreateDocument();
                        }

                        //Xử lí sự kiện watermer text
                        if (xString._getValueToString(_template.data.template.watermark_text) != xString._getValueToString(report.Watermark.Text))
                        {
                            // Watermark text counts as an edit whenever it differs from the
                            // layout's text. This includes blank request text against non-blank
                            // layout text, which clears the watermark text.
                            _isEditLogo = true;

                            report.Watermark.Text = xString._getValueToString(_template.data.template.watermark_text);
                            if (!isNoHead) report.CreateDocument();
                        }

                        //Xử lí sự kiện xử lí hiển thị chiều text trên nền
                        if (xString._getValueToString(_template.data.template.watermark_text_direction) != "")
                        {
                            _isEditLogo = true;

                            // Only the exact strings Vertical, ForwardDiagonal and
                            // BackwardDiagonal are recognised. Any other non-blank value sets
                            // Horizontal.
                            switch (xString._getValueToString(_template.data.template.watermark_text_direction))
                            {
                                case "Vertical":
                                    report.Watermark.TextDirection = DevExpress.XtraPrinting.Drawing.DirectionMode.Vertical;
                                    break;
                                case "ForwardDiagonal":
                                    report.Watermark.TextDirection = DevExpress.XtraPrinting.Drawing.DirectionMode.ForwardDiagonal;
                                    break;
                                case "BackwardDiagonal":
                                    report.Watermark.TextDirection = DevExpress.XtraPrinting.Drawing.DirectionMode.BackwardDiagonal;
                                    break;
                                default:
                                    report.Watermark.TextDirection = DevExpress.XtraPrinting.Drawing.DirectionMode.Horizontal;
                                    break;
                            }

                            if (!isNoHead) report.CreateDocument();
                        }

                        //Xử lí sự kiện tô màu chữ trên nền
                        if (xString._getValueToString(_template.data.template.watermark_text_color) != "")
                        {
                            _isEditLogo = true;

                            List<string> _lstVal = _template.data.template.watermark_text_color.Split(';').Where(p => xString._getValueToString(p) != "").ToList();
                            // A colour without exactly three parts is still flagged as an edit but
                            // leaves the colour unchanged. Each part is cast to byte, which keeps
                            // its low 8 bits, so 300 becomes 44.
                            if (_lstVal.Count == 3)
                            {
                                int R = NumberUtils._attemptConvertInt(_lstVal[0]);
                                int G = NumberUtils._attemptConvertInt(_lstVal[1]);
                                int B = NumberUtils._attemptConvertInt(_lstVal[2]);
                                report.Watermark.ForeColor = System.Drawing.Color.FromArgb((byte)R, (byte)G, (byte)B);
                                if (!isNoHead) report.CreateDocument();
                            }
                        }

                        if (NumberUtils._attemptConvertInt(_template.data.template.watermark_text_transparency) > 0)
                        {
                            _isEditLogo = true;

                            // Only a positive transparency is applied and counted as an edit, and
                            // this step does not recreate the document itself.
                            report.Watermark.TextTransparency = NumberUtils._attemptConvertInt(_template.data.template.watermark_text_transparency);
                        }

                        // Normal mode: create the document, then either wire up the repeating
                        // footer for a multi-page template that spilled, or hide the continuation
                        // elements, and finally merge into mainReport.
                        if (!isNoHead)
                        {
                            report.CreateDocument();
                            //Kiểm tra nếu số trang lớn hơn 1 thì tạo footer lặp lại
                            if (report.Pages.Count > 1 && NumberUtils._attemptConvertBool(_template.data.template.is_multi_pages))
                            {
                                // The footer handlers read _objTypeForms and _mainXtrareport, so
                                // both are set before the handlers are attached and before the
                                // documents are created.
                                _objTypeForms = _template.data.template;

                                _mainXtrareport = report;

                                //Tạo footer báo hiệu tiếp trang sau
                                DevExpress.XtraReports.UI.PageFooterBand pageFooter = (DevExpress.XtraReports.UI.PageFooterBand)_mainXtrareport.FindControl("PageFooter", true);
                                // PageFooter is cast without a null check, so a template marked
                                // multi-page that spills past one page must have a band named
                                // PageFooter.
                                pageFooter.BeforePrint += new System.Drawing.Printing.PrintEventHandler(_PageFooterBand_BeforePrint);

                                XRLine line1 = (XRLine)_mainXtrareport.FindControl("line1", true);

                                XRPageInfo childPageInfo = (XRPageInfo)report.FindControl("xrPageInfo1", true);
                                // The page number is hidden on single-page documents, and line2 is
                                // switched page by page by Line1_PrintOnPage.
                                if (childPageInfo != null) childPageInfo.PrintOnPage += new PrintOnPageEventHandler(_oXRPageInfo_PrintOnPage);

                                if (line1 != null)
                                    line1.PrintOnPage += new PrintOnPageEventHandler(Line1_PrintOnPage);

                                // _mainXtrareport and report are the same instance here, so both
                                // calls build the same document, with the newly attached handlers
                                // taking part.
                                report.CreateDocument();
                                _mainXtrareport.CreateDocument();
                                report = _mainXtrareport;
                            }
                            else
                            {
                                // A report that fits on one page, or a template not marked
                                // multi-page, hides the continuation label, line2 and the page
                                // number.
                                XRLabel lblTiepTrangTruoc = (XRLabel)report.FindControl("lblTiepTrangTruoc", true);
                                if (lblTiepTrangTruoc != null) lblTiepTrangTruoc.Visible = false;

                                XRLine line2 = (XRLine)report.FindControl("line2", true);
                                if (line2 != null) line2.Visible = false;

                                XRPageInfo xrPageInfo1 = (XRPageInfo)report.FindControl("xrPageInfo1", true);
                                if (xrPageInfo1 != null) xrPageInfo1.Visible = false;
                                report.CreateDocument();
                            }
                            report.CreateDocument();

                            // If a template not marked multi-page has any item spilling past one
                            // page, the whole render is abandoned with null, discarding items
                            // already merged. Callers treat null as page overflow.
                            if (!NumberUtils._attemptConvertBool(_template.data.template.is_multi_pages) && report.Pages.Count > 1) { mainReport = null; break; }
                            if (!NumberUtils._attemptConvertBool(_template.data.template.is_multi_pages))
                            {
                                // Single-page mode: the first item's report is the base, and later
                                // items' pages are appended to it.
                                if (iStt == 1) mainReport = report;
                                else mainReport.Pages.AddRange(report.Pages);
                            }
                            else
                            {
                                // Multi-page mode: the first item keeps the {0} page placeholder.
                                // Later items get fixed numbers relative to their own pages before
                                // they are appended.
                                _formatPage(report, isNoHead);

                                if (iStt == 1) mainReport = report;
                                else
                                {
                                    _formatPageConversion(report, isNoHead);
                                    mainReport.Pages.AddRange(report.Pages);
                                }
                            }
                        }
                        else
                        {
                            // Header-once mode: PageHeader is cast without a null check. Its
                            // BeforePrint handler cancels the header after the first print for
                            // each item, because isFirstPage was reset at the top of the loop.
                            DevExpress.XtraReports.UI.PageHeaderBand pageHeader = (DevExpress.XtraReports.UI.PageHeaderBand)report.FindControl("PageHeader", true);
                            pageHeader.BeforePrint += new System.Drawing.Printing.PrintEventHandler(PageHeaderBand_BeforePrint);

                            XRPageInfo xrPageInfo1 = (XRPageInfo)report.FindControl("xrPageInfo1", true);
                            if (xrPageInfo1 != null) xrPageInfo1.PrintOnPage += new PrintOnPageEventHandler(_oXRPageInfo_PrintOnPage);

                            // In this mode the document is created once, after all the edits
                            // above.
                            report.CreateDocument();
                            _formatPage(report, isNoHead);

                            if (iStt == 1) mainReport = report;
                            else
                            {
                                _formatPageConversion(report, isNoHead);
                                mainReport.Pages.AddRange(report.Pages);
                            }
                        }
                    }
                }
            }
            catch { throw; }
            return mainReport;
        }

        /// <summary>
        /// Cách format lại trường số trang
        /// </summary>
        /// <param name="report"></param>
        /// <param name="isNoHead"></param>
        public static void _formatPage(XtraReport report, bool isNoHead)
        {
            // page is the page count of this report alone. Every PageInfoText brick gets a format
            // whose {0} is filled with the page number when drawn, for example Trang {0}/3 for 3
            // pages. Header-once mode uses a capital Trang; the other mode uses a leading space
            // and lower-case trang.
            int page = report.Pages.Count;
            foreach (DevExpress.XtraPrinting.Page itemDummy1 in report.Pages)
                foreach (DevExpress.XtraPrinting.Brick itemDummy2 in itemDummy1)
                    if (itemDummy2.BrickType == "PageInfoText")
                    {
                        DevExpress.XtraPrinting.PageInfoTextBrick itemDummy3 = itemDummy2 as DevExpress.XtraPrinting.PageInfoTextBrick;
                        if (isNoHead)
                            itemDummy3.Format = "Trang {0}/" + page.ToString();
                        else itemDummy3.Format = " trang {0}/" + page.ToString();
                    }
        }

        /// <summary>
        /// Writes the page numbers into the format text instead of leaving {0}, counting
        /// PageInfoText bricks in page order, so pages appended to another report keep the
        /// numbering 1..N of their own invoice. With one such brick on each of 3 pages, the formats
        /// become Trang 1/3, Trang 2/3 and Trang 3/3; a page with two such bricks advances the
        /// count twice.
        /// </summary>
        public static void _formatPageConversion(XtraReport report, bool isNoHead)
        {
            int page = report.Pages.Count;
            int i = 0;
            foreach (DevExpress.XtraPrinting.Page itemDummy1 in report.Pages)
                foreach (DevExpress.XtraPrinting.Brick itemDummy2 in itemDummy1)
                    if (itemDummy2.BrickType == "PageInfoText")
                    {
                        i++;
                        DevExpress.XtraPrinting.PageInfoTextBrick itemDummy3 = itemDummy2 as DevExpress.XtraPrinting.PageInfoTextBrick;
                        if (isNoHead)
                            itemDummy3.Format = "Trang " + i.ToString() + "/" + page.ToString();
                        else itemDummy3.Format = " trang " + i.ToString() + "/" + page.ToString();
                    }
        }

        /// <summary>
        /// Like _formatPageConversion, but numbers each brick from its page's Index plus one, so
        /// several bricks on the same page share a number.
        /// </summary>
        public static void _formatPageConversionTempt(XtraReport report, bool isNoHead)
        {
            int page = report.Pages.Count;

            foreach (DevExpress.XtraPrinting.Page itemDummy1 in report.Pages)
                foreach (DevExpress.XtraPrinting.Brick itemDummy2 in itemDummy1)
                    if (itemDummy2.BrickType == "PageInfoText")
                    {
                        DevExpress.XtraPrinting.PageInfoTextBrick itemDummy3 = itemDummy2 as DevExpress.XtraPrinting.PageInfoTextBrick;
                        if (isNoHead)
                            itemDummy3.Format = "Trang " + (itemDummy1.Index + 1).ToString() + "/" + page.ToString();
                        else itemDummy3.Format = " trang " + (itemDummy1.Index + 1).ToString() + "/" + page.ToString();
                    }
        }

        /// <summary>
        /// In header-once mode, cancels the page header on every print after the first. isFirstPage
        /// is reset to true for each item in _loadReport, so each invoice shows its header once.
        /// </summary>
        private void PageHeaderBand_BeforePrint(object sender, System.Drawing.Printing.PrintEventArgs e)
        {
            // Don't print the Page Header Band if isFirstPage == false
            // Hide Page header on orther page
            e.Cancel = !isFirstPage;
            isFirstPage = false;
        }
        /// <summary>
        /// Builds _countSP placeholder rows numbered 1.._countSP, each with its number as the item
        /// code and an empty name. For example, 3 gives rows 1, 2, 3 with codes "1", "2", "3"; zero
        /// or a negative count gives an empty list.
        /// </summary>
        public List<orders> _loadInvoiceDefault(int _countSP)
        {
            item _defaultHd = new item();
            _defaultHd.order = new List<orders>();
            for (int i = 1; i <= _countSP; i++)
            {
                orders _dsSP = new orders();
                _dsSP.order = i;
                _dsSP.item_code = xString._getValueToString(i);
                _dsSP.item_name = "";
                _defaultHd.order.Add(_dsSP);
            }
            return _defaultHd.order;
        }
        #endregion LoadReport

        #region XuLiSuKienFooter
        /// <summary>
        /// Xử lí sự kiện in footer ở cuối trang
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private static void _oXRPageInfo_PrintOnPage(object sender, PrintOnPageEventArgs e)
        {
            // Hides the page number when the page count passed to the event is 1.
            if (e.PageCount == 1)
                e.Cancel = true;
        }

        /// <summary>
        /// Kiểm tra hiển thị line2
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void Line1_PrintOnPage(object sender, PrintOnPageEventArgs e)
        {
            // line2 is shown on every page except the last when there is more than one page. With
            // 3 pages, indexes 0 and 1 show it and index 2 hides it. The control is looked up on
            // _mainXtrareport, so this depends on the report _loadReport stored there.
            XRLine lblTiepTrangTruoc = (XRLine)_mainXtrareport.FindControl("line2", true);
            if (lblTiepTrangTruoc != null)
            {
                if (e.PageCount > 1)
                {
                    lblTiepTrangTruoc.Visible = true;
                    if (e.PageIndex == e.PageCount - 1)
                        lblTiepTrangTruoc.Visible = false;
                }
                else lblTiepTrangTruoc.Visible = false;
            }
        }

        /// <summary>
        /// Kiểm tra hiển thị vị trí "Trang x/y" và tiếp trang sau
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void _PageFooterBand_BeforePrint(object sender, System.Drawing.Printing.PrintEventArgs e)
        {
            // Hide PageX of Y on Footer tổng quát
            XRLabel lblTiepTrangTruoc = (XRLabel)_mainXtrareport.FindControl("lblTiepTrangTruoc", true);
            // The continuation label is visible once the printing system reports more than zero
            // pages at the moment the footer prints.
            if (lblTiepTrangTruoc != null) lblTiepTrangTruoc.Visible = _mainXtrareport.PrintingSystem.PageCount > 0;

            // When is_view_pages_xy is off, the page number follows the same page-count test; when
            // it is on, the page number is always shown. With _objTypeForms null, neither branch
            // changes it.
            if (_objTypeForms != null && !NumberUtils._attemptConvertBool(_objTypeForms.is_view_pages_xy))
            {
                XRPageInfo xrPageInfo1 = (XRPageInfo)_mainXtrareport.FindControl("xrPageInfo1", true);
                if (xrPageInfo1 != null) xrPageInfo1.Visible = _mainXtrareport.PrintingSystem.PageCount > 0;
            }
            if (_objTypeForms != null && NumberUtils._attemptConvertBool(_objTypeForms.is_view_pages_xy))
            {
                XRPageInfo xrPageInfo1 = (XRPageInfo)_mainXtrareport.FindControl("xrPageInfo1", true);
                if (xrPageInfo1 != null) xrPageInfo1.Visible = true;
            }
        }
        #endregion XuLiSuKienFooter

        #region CreateData
        /// <summary>
        /// Khởi tạo dữ liệu để in
        /// </summary>
        /// <param name="_item"></param>
        public static InvoiceCollection CreateData(template _template, item _item, bool _isConvert, ref bool isND92)
        {
            // Builds one Hoadon holding the header fields and one Sanpham holding the rows,
            // wrapped in a one-element collection that becomes the report's data source.
            InvoiceCollection mainCollection = new InvoiceCollection();

            Hoadon _itemhdInvoice = new Hoadon();

            #region InitInvoiceItem
            // Missing sub-objects are created on the caller's item itself. That is why _loadReport
            // can read invoice, seler and customer on the item after this call without null
            // checks.
            if (_item.invoice == null) _item.invoice = new invoice();
            if (_item.order == null) _item.order = new List<orders>();
            if (_item.seler == null) _item.seler = new seler();
            if (_item.customer == null) _item.customer = new customer();
            #endregion InitInvoiceItem

            _itemhdInvoice.MA_BAO_MAT_HD = xString._getValueToString(_item.invoice.invoice_code);
            // With edit_template set, the number, form and symbol show as bracketed placeholder
            // tokens instead of real values. The phone, fax, bank, email, website and tax-number
            // fields below follow the same rule.
            _itemhdInvoice.SO_HD = NumberUtils._attemptConvertBool(_template.edit_template) ? "[SO_HD]" : InvoiceModel._replaceSoHoaDon(NumberUtils._attemptConvertInt(_item.invoice.invoice_number));
            _itemhdInvoice.MAU_SO_HD = NumberUtils._attemptConvertBool(_template.edit_template) ? "[MAU_SO]" : xString._getValueToString(_template.number_form);
            _itemhdInvoice.KY_HIEU_HD = NumberUtils._attemptConvertBool(_template.edit_template) ? "[KY_HIEU]" : xString._getValueToString(_template.symbol);

            //Hóa đơn song song
            if (xString._getValueToString(_template.date_view) != "")
            {
                // date_view is split on '-' and read as year, month and day parts, so A-B-C gives
                // Ngày C Tháng B Năm A. It needs at least three parts.
                string[] lstDate = _template.date_view.Split('-');
                if (lstDate.Length != 0)
                {
                    _itemhdInvoice.NGAY_THANG_NAM_HĐ_SONG_SONG = "Ngày " + lstDate[2] + " Tháng " + lstDate[1] + " Năm " + lstDate[0];
                }
            }
            // Form number and symbol are joined with no separator.
            _itemhdInvoice.MAU_SO_KY_HIEU = xString._getValueToString(_template.number_form) + xString._getValueToString(_template.symbol);
            _itemhdInvoice.MAU_SO_HĐ_SONG_SONG = xString._getValueToString(_template.number_form);

            // invoice_date fills the date fields. If it does not parse, only NGAY_KY is set, from
            // the current time, and is_not_display_hhmmss drops the time part in both cases.
            DateTime dateHd = vDateTime._convertToDataTime(_item.invoice.invoice_date);
            if (dateHd != DateTime.MinValue)
            {
                _itemhdInvoice.NGAY_LAP_HD = dateHd.ToString("dd/MM/yyyy");
                _itemhdInvoice.NGAY_HD = dateHd.ToString("dd");
                _itemhdInvoice.THANG_HD = dateHd.ToString("MM");
                _itemhdInvoice.NAM_HD = dateHd.ToString("yyyy");
                if (!NumberUtils._attemptConvertBool(_item.invoice.is_not_display_hhmmss))
                    _itemhdInvoice.NGAY_KY = dateHd.ToString("dd/MM/yyyy HH:mm:ss");
                else
                {
                    _itemhdInvoice.NGAY_KY = dateHd.ToString("dd/MM/yyyy");
                }
            }
            else
            {
                if (!NumberUtils._attemptConvertBool(_item.invoice.is_not_display_hhmmss))
                    _itemhdInvoice.NGAY_KY = DateTime.Now.ToString("dd/MM/yyyy HH:mm:ss");
                else
                {
                    _itemhdInvoice.NGAY_KY = DateTime.Now.ToString("dd/MM/yyyy");
                }
            }

            _itemhdInvoice.CHI_TIET_HD = xString._getValueToString(_item.invoice.invoice_detail);

            // Conversion mode fills the converter's date and name and the converted-copy banner; a
            // missing conversion date shows blank slashes. For a sample template, the signing and
            // conversion fields are blanked.
            if (_isConvert)
            {
                DateTime dateConvert = vDateTime._convertToDataTime(_item.invoice.date_print_convert);
                if (dateConvert != DateTime.MinValue) _itemhdInvoice.NGAY_CD = dateConvert.ToString("dd/MM/yyyy HH:mm");
                else _itemhdInvoice.NGAY_CD = "   /   /  ";

                _itemhdInvoice.NGUOI_CD = xString._getValueToString(_item.invoice.name_print_convert);
                if (NumberUtils._attemptConvertBool(_template.invoice_template))
                {
                    _itemhdInvoice.NGAY_KY = "";
                    _itemhdInvoice.NGUOI_CD = "";
                    _itemhdInvoice.NGAY_CD = "  /  /   ";
                }
                _itemhdInvoice.BANSAO_DV = "(HÓA ĐƠN CHUYỂN ĐỔI TỪ HÓA ĐƠN ĐIỆN TỬ)";
                _itemhdInvoice.BAN_THE_HIEN_HD = "(HÓA ĐƠN CHUYỂN ĐỔI TỪ HÓA ĐƠN ĐIỆN TỬ)";
            }

            // edit_template replaces the banner with a placeholder, even after a conversion banner
            // was set above.
            if (NumberUtils._attemptConvertBool(_template.edit_template))
            {
                _itemhdInvoice.BANSAO_DV = "[BANSAO_DV]";
                _itemhdInvoice.BAN_THE_HIEN_HD = "[BANSAO_DV]";
            }

            // The signer name falls back to the seller name when sign_name is blank.
            _itemhdInvoice.KY_BOI = xString._getValueToString(_item.seler.sign_name) == "" ?
                xString._getValueToString(_item.seler.name) : xString._getValueToString(_item.seler.sign_name);

            _itemhdInvoice.TEN_DV = xString._getValueToString(_item.seler.name);
            _itemhdInvoice.KY_BOI_MUA = xString._getValueToString(_item.customer.sign_name);
            _itemhdInvoice.NGAY_KY_MUA = xString._getValueToString(_item.customer.sign_date);
            _itemhdInvoice.TEN_TAU = xString._getValueToString(_item.invoice.train_name);
            _itemhdInvoice.SO_VAN_DON = xString._getValueToString(_item.invoice.transport_number);
            // The seller tax number is spaced out one character at a time by joining its
            // characters with spaces, so 0123 becomes 0 1 2 3.
            _itemhdInvoice.MST_DV = NumberUtils._attemptConvertBool(_template.edit_template)
                ? "[MST_DV]"
                : string.Join(" ", xString._getValueToString(_item.seler.tax_number).Select(c => c));
            // The registered address and the transaction address both take the seller address.
            _itemhdInvoice.DIA_CHI_DK_DV = xString._getValueToString(_item.seler.address);
            _itemhdInvoice.DIA_CHI_GD_DV = xString._getValueToString(_item.seler.address);
            _itemhdInvoice.DIEN_THOAI_DV = NumberUtils._attemptConvertBool(_template.edit_template) ? "[DIEN_THOAI]" : xString._getValueToString(_item.seler.tel);
            _itemhdInvoice.FAX_DV = NumberUtils._attemptConvertBool(_template.edit_template) ? "[FAX_DV]" : xString._getValueToString(_item.seler.fax);
            _itemhdInvoice.LOP = xString._getValueToString(_item.customer.unit_type);
            _itemhdInvoice.PHONG_BAN = xString._getValueToString(_item.invoice.department_name);
            _itemhdInvoice.KHOA_KHAM_BENH = xString._getValueToString(_item.invoice.department_medical_examination_name);
            if (_item.invoice.process_invoice == "HD_XOA") _itemhdInvoice.TRANG_THAI_HOA_DON = "Hóa đơn xóa bỏ";
            else if (_item.invoice.process_invoice == "HD_BI_THAY_THE") _itemhdInvoice.TRANG_THAI_HOA_DON = "Đã bị thay thế";
            _itemhdInvoice.TAI_KHOAN_DV = NumberUtils._attemptConvertBool(_template.edit_template) ? "[TAI_KHOAN]" : xString._getValueToString(_item.seler.bank_account);
            _itemhdInvoice.CHI_NHANH_TAI_KHOAN_DV = NumberUtils._attemptConvertBool(_template.edit_template) ? "[CHI_NHANH_TAI_KHOAN]" : xString._getValueToString(_item.seler.bank_name);
            // A non-blank seller_bank_account_name replaces TAI_KHOAN_DV, including the
            // edit_template placeholder.
            if (xString._getValueToString(_item.invoice.seller_bank_account_name) != "") _itemhdInvoice.TAI_KHOAN_DV = xString._getValueToString(_item.invoice.seller_bank_account_name);
            _itemhdInvoice.DON_VI_TINH_CHUNG = xString._getValueToString(_item.invoice.unit_general);
            _itemhdInvoice.TEN_NGUOI_MUA = xString._getValueToString(_item.customer.contact);
            _itemhdInvoice.EMAIL_DV = NumberUtils._attemptConvertBool(_template.edit_template) ? "[EMAIL]" : xString._getValueToString(_item.seler.email);
            _itemhdInvoice.WEBSITE_DV = NumberUtils._attemptConvertBool(_template.edit_template) ? "[WEBSITE]" : xString._getValueToString(_item.seler.website);
            _itemhdInvoice.MA_KHACH_HANG = xString._getValueToString(_item.customer.code);
            _itemhdInvoice.MA_KHO = xString._getValueToString(_item.invoice.to_warehouse_code);
            _itemhdInvoice.THOI_HAN_THANH_TOAN = xString._getValueToString(_item.invoice.expire_payment);
            _itemhdInvoice.TEN_DV_MUA = xString._getValueToString(_item.customer.name);
            // The customer name falls back to the contact person when it is blank.
            _itemhdInvoice.TEN_KHACH_HANG = xString._getValueToString(_item.customer.name) != "" ?
                xString._getValueToString(_item.customer.name) : xString._getValueToString(_item.customer.contact);
            _itemhdInvoice.DIA_CHI_MUA = xString._getValueToString(_item.customer.address);
            _itemhdInvoice.HINH_THUC_TT = xString._getValueToString(_item.invoice.payment_option);
            // Buyer account and bank name are joined with a space, and the account part is left
            // out when it is blank.
            _itemhdInvoice.TAI_KHOAN_MUA = (xString._getValueToString(_item.customer.bank_account) != "" ?
                xString._getValueToString(_item.customer.bank_account) + " " : "") + xString._getValueToString(_item.customer.bank_name);
            _itemhdInvoice.VPGD = "";
            _itemhdInvoice.NOI_XUAT_HOA_DON = xString._getValueToString(_item.invoice.places_export_inv);
            _itemhdInvoice.DIA_CHI_NOI_XUAT = xString._getValueToString(_item.invoice.address_export_inv);
            _itemhdInvoice.TEN_HSSV = xString._getValueToString(_item.customer.student_name);
            // A non-blank class_name replaces unit_type in LOP.
            if (xString._getValueToString(_item.customer.class_name) != "") _itemhdInvoice.LOP = xString._getValueToString(_item.customer.class_name);
            _itemhdInvoice.MA_HSSV = xString._getValueToString(_item.customer.student_code);
            _itemhdInvoice.NGUON_XUAT_HOA_DON = xString._getValueToString(_item.invoice.billing_source);
            _itemhdInvoice.BIEN_SO = xString._getValueToString(_item.invoice.license_plate);
            _itemhdInvoice.SO_LO_HANG = xString._getValueToString(_item.invoice.shipment_no);
            _itemhdInvoice.SO_PHIEU = xString._getValueToString(_item.invoice.receipts_no);
            _itemhdInvoice.GHI_CHU = xString._getValueToString(_item.invoice.note_on_invoice);

            // Exchange-rate text: when currency_old is set, a non-VND old currency gives the rate
            // sentence and currency pair, while VND only copies the rate. When currency_old is
            // blank, the current currency is used instead.
            if (xString._getValueToString(_item.invoice.currency_old) != "")
            {
                if (xString._getValueToString(_item.invoice.currency_old) != "VND")
                {
                    _itemhdInvoice.TY_GIA = "Tỷ giá: 1 " + xString._getValueToString(_item.invoice.currency_old) + " = " + xString._getValueToString(_item.invoice.exchange_rate_old) + " VND";
                    _itemhdInvoice.TY_GIA_NGOAI_TE = xString._getValueToString(_item.invoice.exchange_rate_old);
                    _itemhdInvoice.DON_VI_TIEN_TE = "VND / " + xString._getValueToString(_item.invoice.currency_old);
                }
                else
                {
                    if (xString._getValueToString(_item.invoice.exchange_rate_old) != "")
                        _itemhdInvoice.TY_GIA_NGOAI_TE = xString._getValueToString(_item.invoice.exchange_rate_old);
                }

            }
            else
            {
                // USD and other non-VND currencies produce the same sentence shape, for example
                // currency EUR with rate R gives Tỷ giá: 1 EUR = R VND.
                if (xString._getValueToString(_item.invoice.currency) == "USD")
                {
                    _itemhdInvoice.TY_GIA = "Tỷ giá: 1 USD = " + xString._getValueToString(_item.invoice.exchange_rate) + " VND";
                }
                else if (xString._getValueToString(_item.invoice.currency) != "" && xString._getValueToString(_item.invoice.currency) != "VND")
                    _itemhdInvoice.TY_GIA = "Tỷ giá: 1 " + xString._getValueToString(_item.invoice.currency) + " = " + xString._getValueToString(_item.invoice.exchange_rate) + " VND";


                // The raw rate is kept whenever the currency is foreign, or whenever a rate is
                // given at all, even for VND.
                if ((xString._getValueToString(_item.invoice.currency) != ""
                    && xString._getValueToString(_item.invoice.currency) != "VND") || xString._getValueToString(_item.invoice.exchange_rate) != "")
                    _itemhdInvoice.TY_GIA_NGOAI_TE = xString._getValueToString(_item.invoice.exchange_rate);
                // DON_VI_TIEN_TE is always set on this path, so a blank currency gives VND / with
                // nothing after it.
                _itemhdInvoice.DON_VI_TIEN_TE = "VND / " + xString._getValueToString(_item.invoice.currency);
            }
            _itemhdInvoice.TIEN_TE = xString._getValueToString(_item.invoice.currency);
            _itemhdInvoice.QRCode = _item.invoice.qr_code;
            _itemhdInvoice.MST_MUA = xString._getValueToString(_item.customer.tax_number);
            _itemhdInvoice.DIEN_THOAI_MUA = xString._getValueToString(_item.customer.tel);
            _itemhdInvoice.SO_HD_XACTHUC = xString._getValueToString(_item.invoice.invoice_code);
            _itemhdInvoice.MA_XACTHUC = xString._getValueToString(_item.invoice.invoice_code) == "" ? "................................." : xString._getValueToString(_item.invoice.invoice_code);
            // The buyer tax number is spread over NUMBER1..NUMBER14, one character each. Shorter
            // numbers leave the rest empty, and characters after the 14th are not used; a
            // 10-character number fills NUMBER1..NUMBER10.
            if (_itemhdInvoice.MST_MUA != null && _itemhdInvoice.MST_MUA.Length > 0)
            {
                _itemhdInvoice.NUMBER1 = _itemhdInvoice.MST_MUA.Length > 0 ? _itemhdInvoice.MST_MUA.Substring(0, 1) : "";
                _itemhdInvoice.NUMBER2 = _itemhdInvoice.MST_MUA.Length > 1 ? _itemhdInvoice.MST_MUA.Substring(1, 1) : "";
                _itemhdInvoice.NUMBER3 = _itemhdInvoice.MST_MUA.Length > 2 ? _itemhdInvoice.MST_MUA.Substring(2, 1) : "";
                _itemhdInvoice.NUMBER4 = _itemhdInvoice.MST_MUA.Length > 3 ? _itemhdInvoice.MST_MUA.Substring(3, 1) : "";
                _itemhdInvoice.NUMBER5 = _itemhdInvoice.MST_MUA.Length > 4 ? _itemhdInvoice.MST_MUA.Substring(4, 1) : "";
                _itemhdInvoice.NUMBER6 = _itemhdInvoice.MST_MUA.Length > 5 ? _itemhdInvoice.MST_MUA.Substring(5, 1) : "";
                _itemhdInvoice.NUMBER7 = _itemhdInvoice.MST_MUA.Length > 6 ? _itemhdInvoice.MST_MUA.Substring(6, 1) : "";
                _itemhdInvoice.NUMBER8 = _itemhdInvoice.MST_MUA.Length > 7 ? _itemhdInvoice.MST_MUA.Substring(7, 1) : "";
                _itemhdInvoice.NUMBER9 = _itemhdInvoice.MST_MUA.Length > 8 ? _itemhdInvoice.MST_MUA.Substring(8, 1) : "";
                _itemhdInvoice.NUMBER10 = _itemhdInvoice.MST_MUA.Length > 9 ? _itemhdInvoice.MST_MUA.Substring(9, 1) : "";
                _itemhdInvoice.NUMBER11 = _itemhdInvoice.MST_MUA.Length > 10 ? _itemhdInvoice.MST_MUA.Substring(10, 1) : "";
                _itemhdInvoice.NUMBER12 = _itemhdInvoice.MST_MUA.Length > 11 ? _itemhdInvoice.MST_MUA.Substring(11, 1) : "";
                _itemhdInvoice.NUMBER13 = _itemhdInvoice.MST_MUA.Length > 12 ? _itemhdInvoice.MST_MUA.Substring(12, 1) : "";
                _itemhdInvoice.NUMBER14 = _itemhdInvoice.MST_MUA.Length > 13 ? _itemhdInvoice.MST_MUA.Substring(13, 1) : "";
            }
            _itemhdInvoice.SO_XUAT = xString._getValueToString(_item.invoice.delivery_order_number);
            _itemhdInvoice.NGUOI_XUAT = xString._getValueToString(_item.invoice.delivery_order_by);
            _itemhdInvoice.NOI_DUNG_XUAT = xString._getValueToString(_item.invoice.delivery_order_content);
            _itemhdInvoice.NGUOI_VAN_CHUYEN = xString._getValueToString(_item.invoice.delivery_by);
            _itemhdInvoice.SO_HOP_DONG = xString._getValueToString(_item.invoice.transportation_contract);
            _itemhdInvoice.PHUONG_TIEN_VAN_CHUYEN = xString._getValueToString(_item.invoice.transportation_method);
            _itemhdInvoice.KHO_XUAT = xString._getValueToString(_item.invoice.from_warehouse_name);
            _itemhdInvoice.KHO_NHAP = xString._getValueToString(_item.invoice.to_warehouse_name);
            _itemhdInvoice.DON_VI_VAN_CHUYEN = xString._getValueToString(_item.invoice.transportation_name);
            _itemhdInvoice.DIA_DIEM_GIAO_HANG = xString._getValueToString(_item.invoice.shiping_point);
            _itemhdInvoice.DIA_DIEM_NHAN_HANG = xString._getValueToString(_item.invoice.place_of_delivery);
            _itemhdInvoice.NGAY_XUAT_KHO = xString._getValueToString(_item.invoice.from_warehouse_date);
            _itemhdInvoice.SO_LUONG_THUC_XUAT_BANG_CHU = xString._getValueToString(_item.invoice.number_real_export_in_word);
            // delivery_order_date is nullable, so the day, month and year fields are set only when
            // it has a value.
            if (_item.invoice.delivery_order_date != null)
            {
                _itemhdInvoice.NGAY_XUAT = _item.invoice.delivery_order_date.Value.ToString("dd");
                _itemhdInvoice.THANG_XUAT = _item.invoice.delivery_order_date.Value.ToString("MM");
                _itemhdInvoice.NAM_XUAT = _item.invoice.delivery_order_date.Value.ToString("yyyy");
            }
            _itemhdInvoice.SO_THAM_CHIEU = _item.invoice.license_number;
            _itemhdInvoice.HINH_THUC_BAN_HANG = _item.invoice.sell_form;
            _itemhdInvoice.TUYEN = _item.invoice.route;
            _itemhdInvoice.DON_DAT_HANG = _item.invoice.the_order;
            _itemhdInvoice.SO_THAM_KHAO = _item.invoice.consult_number;
            _itemhdInvoice.PHIEU_NHAN_HANG = _item.invoice.receive_bill;
            _itemhdInvoice.NHAN_VIEN_THU_TIEN = _item.invoice.cash_staff;
            _itemhdInvoice.DIA_CHI_GIAO_HANG = _item.invoice.ship_receiving_address;
            _itemhdInvoice.TEN_KHACH_HANG_GIAO_HANG = _item.invoice.ship_receiving_name;
            _itemhdInvoice.TONG_CHI_PHI = _item.invoice.total_cost;
            _itemhdInvoice.BHYT_THANH_TOAN = _item.invoice.payment_insurance;
            _itemhdInvoice.DA_TAM_UNG = _item.invoice.temporary_collection;
            _itemhdInvoice.THU_THEM = _item.invoice.collect_more;
            _itemhdInvoice.MIEN_GIAM = _item.invoice.waiver_information;
            _itemhdInvoice.SO_THE_BHYT = _item.invoice.health_insurance_code;
            // Several fields share one source: amount feeds both freight totals, and amount_vat
            // and amount_sell each feed two fields.
            _itemhdInvoice.TONG_CONG_CUOC_PHI_VC = _item.invoice.amount;
            _itemhdInvoice.CONG_TIEN_HANG_CUOC_PHI_VC = _item.invoice.amount;
            _itemhdInvoice.CONG_TIEN_HANG_UNG_DUNG = _item.invoice.amount_vat;
            _itemhdInvoice.CONG_TIEN_HANG_DOI_TAC = _item.invoice.amount_sell;
            _itemhdInvoice.TONG_CONG_UNG_DUNG = _item.invoice.amount_vat;
            _itemhdInvoice.TONG_CONG_DOI_TAC = _item.invoice.amount_sell;
            _itemhdInvoice.TIEN_THUE_HĐ_SONG_SONG = _item.invoice.total_amount_vat;
            _itemhdInvoice.THANH_TIEN_HĐ_SONG_SONG = _item.invoice.amount_without_vat;
            // The amount in words is read from TONG_CONG_CUOC_PHI_VC, that is the invoice amount,
            // and _loadSoTienBangChuBangKe always words it as VND.
            _itemhdInvoice.TIEN_BANG_CHU_HĐ_SONG_SONG = _loadSoTienBangChuBangKe(_itemhdInvoice.TONG_CONG_CUOC_PHI_VC, _item.invoice.currency);

            //new field
            _itemhdInvoice.NGAY_SINH = _item.invoice.birth_day;
            _itemhdInvoice.GIOI_TINH = _item.invoice.sex;
            _itemhdInvoice.NGUOI_XUAT_HOA_DON = _item.invoice.user_name;
            _itemhdInvoice.THUOC_DOI_TUONG = _item.invoice.patient_subjects;
            _itemhdInvoice.MA_DVNS = _item.invoice.buyer_budgetary_unit_code;
            _itemhdInvoice.CCCD = _item.invoice.id_card;
            _itemhdInvoice.HO_CHIEU = _item.invoice.buyer_passport;

            //field ND92
            _itemhdInvoice.SO_LUONG_VAT_KKKNT = _item.invoice.amount_vat_kkknt;
            _itemhdInvoice.TIEN_THANH_TOAN_KKKNT = _item.invoice.total_amount_with_vat_kkknt;
            _itemhdInvoice.TIEN_HH_DV_GTGT_KKKNT = _item.invoice.total_amount_product_vat_kkknt;
            // Reduction text: the 406 resolution sentence is set first, and a resolution-43 amount
            // overrides it when both apply. A blank resolution falls back to the fixed resolution
            // number in the text.
            if (NumberUtils._attemptConvertBool(_item.invoice.is_exemption_decree) && xString._getValueToString(_item.invoice.text_exemption_decree) != "")
                _itemhdInvoice.C_TIEN_GIAM_TRU = "Đã giảm " + _item.invoice.text_exemption_decree + " tương ứng 30% mức tỷ lệ để tính thuế giá trị gia tăng theo Nghị quyết số 406/NQ-UBTVQH15";
            if (NumberUtils._attemptConvertBool(_item.invoice.is_resolution_43) && xString._getValueToString(_item.invoice.money_resolution_43) != "")
            {
                if (xString._getValueToString(_item.invoice.resolution) != "")
                    _itemhdInvoice.C_TIEN_GIAM_TRU = "Đã giảm " + _item.invoice.money_resolution_43 + " tương ứng 20% mức tỷ lệ % để tính thuế giá trị gia tăng theo Nghị quyết số " + xString._getValueToString(_item.invoice.resolution);
                else _itemhdInvoice.C_TIEN_GIAM_TRU = "Đã giảm " + _item.invoice.money_resolution_43 + " tương ứng 20% mức tỷ lệ % để tính thuế giá trị gia tăng theo Nghị quyết số 43/2022/QH15";
            }

            #region TT78/2021
            // New-decree rules: NGAY_KY is recomputed from invoice_sign_date, or from the current
            // time, replacing the value derived from invoice_date.
            if (NumberUtils._attemptConvertBool(_template.is_decree_new))
            {
                DateTime dateHdKy = vDateTime._convertToDataTime(_item.invoice.invoice_sign_date);
                if (dateHdKy != DateTime.MinValue)
                {
                    if (!NumberUtils._attemptConvertBool(_item.invoice.is_not_display_hhmmss))
                        _itemhdInvoice.NGAY_KY = dateHdKy.ToString("dd/MM/yyyy HH:mm:ss");
                    else
                    {
                        _itemhdInvoice.NGAY_KY = dateHdKy.ToString("dd/MM/yyyy");
                    }

                }

                else
                {
                    if (!NumberUtils._attemptConvertBool(_item.invoice.is_not_display_hhmmss))
                        _itemhdInvoice.NGAY_KY = DateTime.Now.ToString("dd/MM/yyyy HH:mm:ss");
                    else
                    {
                        _itemhdInvoice.NGAY_KY = DateTime.Now.ToString("dd/MM/yyyy");
                    }
                }

                // With a tax-authority code, the banner and MA_CO_QUAN_THUE show the code, or a
                // not-eligible message for status KHONG_DU_DK_CAP_MA. Without one, BANSAO_DV is
                // cleared, replacing any conversion or placeholder banner.
                if (NumberUtils._attemptConvertBool(_item.invoice.is_invoice_with_code))
                {
                    _itemhdInvoice.BANSAO_DV = "Mã CQT: " + _item.invoice.tax_authority_code;
                    _itemhdInvoice.MA_CO_QUAN_THUE = "Mã CQT: " + _item.invoice.tax_authority_code;

                    if (xString._getValueToString(_item.invoice.send_department_status) == "KHONG_DU_DK_CAP_MA")
                    {
                        _itemhdInvoice.BANSAO_DV = "Mã CQT: Không đủ điều kiện cấp mã";
                        _itemhdInvoice.MA_CO_QUAN_THUE = "Mã CQT: Không đủ điều kiện cấp mã";
                    }
                }

                else
                {
                    _itemhdInvoice.BANSAO_DV = "";
                }

                // Under the new decree the number is taken as sent, without
                // InvoiceModel._replaceSoHoaDon, unless edit_template is set.
                _itemhdInvoice.SO_HD = NumberUtils._attemptConvertBool(_template.edit_template) ? "[SO_HD]" : _item.invoice.invoice_number;

                //Xem mẫu có mã CQT: chỉ hiển thị nhãn "Mã CQT", bỏ giá trị
                if (NumberUtils._attemptConvertBool(_template.is_view_template) && NumberUtils._attemptConvertBool(_template.is_invoice_with_code))
                {
                    // Viewing a coded template shows only the label, with no code after it.
                    _itemhdInvoice.BANSAO_DV = "Mã CQT: ";
                    _itemhdInvoice.MA_CO_QUAN_THUE = "Mã CQT: ";
                }
            }

            // The tax-authority date and name are set only when a date is given. A date that does
            // not parse leaves only the name.
            if (xString._getValueToString(_item.invoice.tax_authority_date) != "")
            {
                DateTime dateHdTCT = vDateTime._convertToDataTime(_item.invoice.tax_authority_date);
                if (dateHdTCT != DateTime.MinValue)
                {
                    if (!NumberUtils._attemptConvertBool(_item.invoice.is_not_display_hhmmss))
                        _itemhdInvoice.NGAY_KY_TONG_CUC_THUE = dateHdTCT.ToString("dd/MM/yyyy HH:mm:ss");
                    else _itemhdInvoice.NGAY_KY_TONG_CUC_THUE = dateHdTCT.ToString("dd/MM/yyyy");
                }

                _itemhdInvoice.TEN_TONG_CUC_THUE = xString._getValueToString(_item.invoice.tax_authority_name);
            }
            _itemhdInvoice.DIEU_KHOAN_GIAO_HANG = xString._getValueToString(_item.invoice.delivery_terms);
            _itemhdInvoice.TONG_TIEN_CHUA_CHIET_KHAU = xString._getValueToString(_item.invoice.amount_without_discount);
            _itemhdInvoice.TONG_TIEN_SAU_QUY_DOI = xString._getValueToString(_item.invoice.total_payment_vnd);
            _itemhdInvoice.TONG_TIEN_CK_THUONG_MAI = xString._getValueToString(_item.invoice.amount_discount);
            _itemhdInvoice.SO_CHUNG_TU = xString._getValueToString(_item.invoice.number_of_vouchers);
            #endregion TT78/2021

            // Non-numeric VAT markers are copied as they are. Numeric rates get a % suffix, so 10
            // becomes 10 %, while 5% x 70 becomes 5% x 70% with no space. When a template is being
            // viewed, numeric rates leave THUE_SUAT_CHUNG unset.
            if (_item.invoice.vat_percentage == "-" || _item.invoice.vat_percentage == "/" || _item.invoice.vat_percentage == "x" || _item.invoice.vat_percentage == "KKKNT" || _item.invoice.vat_percentage == "KHAC" || _item.invoice.vat_percentage == "KCT")
                _itemhdInvoice.THUE_SUAT_CHUNG = _item.invoice.vat_percentage;
            else
            {
                if (!NumberUtils._attemptConvertBool(_template.is_view_template))
                {
                    if (_item.invoice.vat_percentage == "5% x 70" || _item.invoice.vat_percentage == "10% x 70")
                        _itemhdInvoice.THUE_SUAT_CHUNG = _item.invoice.vat_percentage + "%";
                    else _itemhdInvoice.THUE_SUAT_CHUNG = _item.invoice.vat_percentage + " %";
                }
            }
            // Rows are added last; CreateProduct may set isND92 on the way.
            _itemhdInvoice.Add(CreateProduct(_item, ref isND92));


            mainCollection.Add(_itemhdInvoice);
            return mainCollection;
        }

        /// <summary>
        /// Khởi tạo chi tiết item 
        /// </summary>
        private static Sanpham CreateProduct(item _item, ref bool isND92)
        {
            // Each order row becomes one detail record holding the row's own fields plus copies of
            // the invoice-wide totals, so a template can bind totals from the detail collection.
            Sanpham temp = new Sanpham();

            #region StartSetData
            // Rows are sorted by their order number, not by their position in the list.
            foreach (orders _itemGoods in _item.order.OrderBy(p => p.order))
            {
                objGoodsRelateInvoice _itemOffGoods = new objGoodsRelateInvoice();

                _itemOffGoods.STT = _itemGoods.stt;
                _itemOffGoods.THUE_SUAT_GTGT_ITEM = _itemGoods.vat_percentage;
                _itemOffGoods.TIEN_THUE_GTGT_ITEM = _itemGoods.total_vat;
                _itemOffGoods.THANH_TIEN_GTGT_ITEM = _itemGoods.money_with_vat;
                _itemOffGoods.MA_HANG_HOA = xString._getValueToString(_itemGoods.item_code);
                _itemOffGoods.TEN_HANG_HOA = xString._getValueToString(_itemGoods.item_name);
                _itemOffGoods.DON_VI_TINH = xString._getValueToString(_itemGoods.unit_name);
                _itemOffGoods.SO_LUONG = _itemGoods.amount;
                _itemOffGoods.CHI_SO_CU = _itemGoods.previous_index;
                _itemOffGoods.CHI_SO_MOI = _itemGoods.current_index;
                _itemOffGoods.HE_SO_NHAN = _itemGoods.factor;
                _itemOffGoods.BO_CS = _itemGoods.meter_name;
                _itemOffGoods.SO_LUONG_THUC_XUAT = _itemGoods.number_real_export;
                _itemOffGoods.SO_LUONG_THUC_NHAP = _itemGoods.number_real_import;
                _itemOffGoods.LO = _itemGoods.lot;
                _itemOffGoods.HAN_DUNG = _itemGoods.expiration_date;
                _itemOffGoods.TONG_ĐN_TT = _itemGoods.total_number;
                _itemOffGoods.TIEN_PHI_KHAC = _itemGoods.total_orther;
                _itemOffGoods.TONG_SO_LUONG = _itemGoods.total_number;
                _itemOffGoods.DON_GIA_SAU_THUE = _itemGoods.price_after_vat;
                _itemOffGoods.TONG_TIEN_VE_SAU_THUE = _itemGoods.total_ticket_with_vat;
                _itemOffGoods.TIEN_PHI_DV_BAN_VE = _itemGoods.money_ticket;
                _itemOffGoods.TONG_PHI_DV_SAU_THUE = _itemGoods.total_ticket;
                _itemOffGoods.TIEN_THUE_DV = _itemGoods.total_vat_ticket;
                _itemOffGoods.DON_GIA = _itemGoods.price;
                _itemOffGoods.THANH_TIEN = _itemGoods.money;
                _itemOffGoods.TY_LE_CK_ITEM = _itemGoods.discount;
                _itemOffGoods.CHIET_KHAU_TUNG_SP = _itemGoods.total_discount;
                _itemOffGoods.NUOC_SAN_XUAT = _itemGoods.country_name;
                _itemOffGoods.HOC_KY = _itemGoods.semester;

                // Invoice-wide values copied into every row start here.
                _itemOffGoods.TONG_SO_LUONG_THUC_XUAT = _item.invoice.number_real_export;
                _itemOffGoods.TONG_SO_LUONG_THUC_NHAP = _item.invoice.number_real_import;
                _itemOffGoods.CHIET_KHAU_TONG = _item.invoice.total_amount_discount;
                _itemOffGoods.CK_THEO_DON_GIA = _itemGoods.discount_on_price;
                _itemOffGoods.DON_GIA_SAU_CK = _itemGoods.price_after_discount;
                _itemOffGoods.MAU_SAC_CHAT_LIEU = _itemGoods.color_material;
                _itemOffGoods.NGAY_GIAO_DICH = _itemGoods.product_date;
                _itemOffGoods.TY_GIA_HANG_HOA = _itemGoods.product_exchange_rate;

                // In both branches the row's rate field gets the invoice-wide rate. The 5% x 70
                // and 10% x 70 rates also set isND92, so _loadReport adjusts the % labels.
                if (_item.invoice.vat_percentage == "5% x 70" || _item.invoice.vat_percentage == "10% x 70")
                {
                    _itemOffGoods.THUE_SUAT_GTGT = _item.invoice.vat_percentage;
                    isND92 = true;
                }
                else _itemOffGoods.THUE_SUAT_GTGT = _item.invoice.vat_percentage;

                _itemOffGoods.TONG_SL_CUA_HANG_HOA = _item.invoice.total_quantity;
                _itemOffGoods.CONG_TIEN_HANG = _item.invoice.total_amount_product_without_vat;
                _itemOffGoods.TONG_TIEN_THUE_GTGT = _item.invoice.total_amount_vat;
                _itemOffGoods.TIEN_HH_DV_GTGT_KHONG_THUE = _item.invoice.amount_product_without_vat_kthue;
                _itemOffGoods.TIEN_HH_DV_GTGT0 = _item.invoice.amount_product_without_vat_0;
                _itemOffGoods.TIEN_HH_DV_GTGT5 = _item.invoice.amount_product_without_vat_5;
                _itemOffGoods.TIEN_HH_DV_GTGT8 = _item.invoice.amount_product_without_vat_8;
                _itemOffGoods.TIEN_HH_DV_GTGT10 = _item.invoice.amount_product_without_vat_10;
                _itemOffGoods.TONG_TIEN_HH_DV_GTGT = _item.invoice.total_amount_product_without_vat;

                _itemOffGoods.TIEN_THUE_GTGT = xString._getValueToString(_item.invoice.display_vat);
                _itemOffGoods.TIEN_THUE_GTGT_CHUNG = xString._getValueToString(_item.invoice.total_amount_vat);
                _itemOffGoods.TIEN_THUE_GTGT0 = _item.invoice.amount_vat_0;
                _itemOffGoods.TIEN_THUE_GTGT5 = _item.invoice.amount_vat_5;
                _itemOffGoods.TIEN_THUE_GTGT8 = _item.invoice.amount_vat_8;
                _itemOffGoods.TIEN_THUE_GTGT10 = _item.invoice.amount_vat_10;
                _itemOffGoods.TONG_TIEN_THUE_GTGT = _item.invoice.total_amount_vat;

                _itemOffGoods.TIEN_THANH_TOAN_KHONG_THUE = _item.invoice.total_amount_with_vat_kthue;
                _itemOffGoods.TIEN_THANH_TOAN_GTGT0 = _item.invoice.total_amount_with_vat_0;
                _itemOffGoods.TIEN_THANH_TOAN_GTGT5 = _item.invoice.total_amount_with_vat_5;
                _itemOffGoods.TIEN_THANH_TOAN_GTGT8 = _item.invoice.total_amount_with_vat_8;
                _itemOffGoods.TIEN_THANH_TOAN_GTGT10 = _item.invoice.total_amount_with_vat_10;
                _itemOffGoods.TONG_TIEN_THANH_TOAN = _item.invoice.total_amount_with_vat;

                _itemOffGoods.TONG_SO_LUONG_THUC_XUAT = _item.invoice.number_real_export;
                _itemOffGoods.TONG_SO_LUONG_THUC_NHAP = _item.invoice.number_real_import;
                _itemOffGoods.TONG_SL_DVT_LON = _item.invoice.total_large_unit;
                _itemOffGoods.TONG_SL_DVT_NHO = _item.invoice.total_small_unit;

                // These assignments replace the row-level other-fee and ticket values set above
                // with invoice-level ones, and the row keeps the later value.
                _itemOffGoods.TIEN_PHI_KHAC = _item.invoice.total_other;
                _itemOffGoods.TIEN_PHI_HOAN_VE = _item.invoice.money_ticket_return;
                _itemOffGoods.TONG_TIEN_VE_SAU_THUE = _item.invoice.total_ticket_with_vat;
                _itemOffGoods.TIEN_PHI_DV_BAN_VE = _item.invoice.money_service_ticket;
                _itemOffGoods.THUE_SUAT_DV_GTGT = _item.invoice.vat_service_ticket;
                _itemOffGoods.TIEN_THUE_DV = _item.invoice.total_vat_service_ticket;
                _itemOffGoods.TONG_PHI_DV_SAU_THUE = _item.invoice.total_service_ticket_with_vat;

                // TONG_TIEN_THANH_TOAN is likewise replaced, here by total_payment.
                _itemOffGoods.TONG_TIEN_THANH_TOAN = _item.invoice.total_payment;
                _itemOffGoods.TONG_TIEN_THANH_TOAN_CHUNG = _item.invoice.total_payment;

                _itemOffGoods.SO_TIEN_BANG_CHU = _item.invoice.total_payment_word;
                _itemOffGoods.SO_TIEN_BANG_CHU_CHUNG = _item.invoice.total_payment_word;

                _itemOffGoods.MA_DAT_XE = _itemGoods.order_id;
                // The freight amount reuses the row's amount field.
                _itemOffGoods.CUOC_PHI_VAN_CHUYEN = _itemGoods.amount;

                _itemOffGoods.THANH_TIEN_UNG_DUNG = _itemGoods.amount_vat;
                _itemOffGoods.THANH_TIEN_DOI_TAC = _itemGoods.amount_sell;

                _itemOffGoods.MA_DIEM_GIAO = _itemGoods.delivery_id;
                _itemOffGoods.NGAY_HOAN_THANH = _itemGoods.complete_order_date;
                _itemOffGoods.SO_DON_HANG = _itemGoods.contract_order;
                _itemOffGoods.SO_ITEMS_NUMBER = _itemGoods.items_number;
                _itemOffGoods.MPQ = _itemGoods.mpq;

                temp.OrderDetails.Add(_itemOffGoods);
            }
            #endregion StartSetData

            #region NullItem
            // With no rows, one placeholder record is added so that controls bound to totals still
            // have a record. The tax, amount and payment fields it sets all take display_vat.
            if (_item.order.Count == 0 || _item.order == null)
            {
                objGoodsRelateInvoice _itemTemp = new objGoodsRelateInvoice();
                string bangKeTmp = _item.invoice.display_vat;
                _itemTemp.TIEN_THUE_GTGT = bangKeTmp;
                _itemTemp.TIEN_THUE_GTGT0 = bangKeTmp;
                _itemTemp.TIEN_THUE_GTGT5 = bangKeTmp;
                _itemTemp.TIEN_THUE_GTGT8 = bangKeTmp;
                _itemTemp.TIEN_THUE_GTGT10 = bangKeTmp;
                _itemTemp.TONG_TIEN_THUE_GTGT = bangKeTmp;
                _itemTemp.TIEN_THUE_GTGT_CHUNG = bangKeTmp;

                _itemTemp.TIEN_THANH_TOAN_KHONG_THUE = bangKeTmp;
                _itemTemp.TIEN_THANH_TOAN_GTGT0 = bangKeTmp;
                _itemTemp.TIEN_THANH_TOAN_GTGT5 = bangKeTmp;
                _itemTemp.TIEN_THANH_TOAN_GTGT10 = bangKeTmp;
                _itemTemp.TONG_TIEN_THANH_TOAN = bangKeTmp;
                _itemTemp.TONG_TIEN_THANH_TOAN_CHUNG = bangKeTmp;

                _itemTemp.THUE_SUAT_GTGT = bangKeTmp;
                _itemTemp.CONG_TIEN_HANG = bangKeTmp;

                _itemTemp.TIEN_HH_DV_GTGT_KHONG_THUE = bangKeTmp;
                _itemTemp.TIEN_HH_DV_GTGT0 = bangKeTmp;
                _itemTemp.TIEN_HH_DV_GTGT5 = bangKeTmp;
                _itemTemp.TIEN_HH_DV_GTGT8 = bangKeTmp;
                _itemTemp.TIEN_HH_DV_GTGT10 = bangKeTmp;
                _itemTemp.TONG_TIEN_HH_DV_GTGT = bangKeTmp;
                temp.OrderDetails.Add(_itemTemp);
            }
            #endregion NullItem

            return temp;
        }
        #endregion CreateData

        #region SoTienBangChuBangKe
        /// <summary>
        /// Đọc tiền bằng chữ.
        /// </summary>
        /// <param name="tongtien"></param>
        public static string _loadSoTienBangChuBangKe(string tongtien, string _loaiTien)
        {
            // The total is parsed as a decimal, and the currency argument is replaced by VND, so
            // the wording always follows the VND case.
            decimal _tongTien = NumberUtils._attemptConvertDecimal(tongtien);
            _loaiTien = "VND";

            #region Đọc tiền bằng chữ
            string strConvert = "";

            objSettings objSett = new objSettings();
            objSett._oSystemPara = new objSystemPara();
            // Two decimal places and IsReadMoneyFour set to false are passed to the Publib readers
            // through objSett.
            objSett._oSystemPara.AfterDecimalNumber = 2;
            objSett._oSystemPara.IsReadMoneyFour = false;
            // Publib._IsDecimal chooses between the fractional reader, which receives the currency
            // itself, and the whole-number reader, whose text gets its first letter capitalised
            // and the currency suffix added.
            if (Publib._IsDecimal(NumberUtils._attemptConvertDecimal(_tongTien)))
            {
                strConvert = Publib._docTienThapPhanBangChu(NumberUtils._attemptConvertDecimal(_tongTien), objSett, _loaiTien);
            }
            else
            {
                string strTemp = Publib._docTienBangChu(NumberUtils._attemptConvertDecimal(_tongTien), objSett);
                if (xString._getValueToString(strTemp) != "")
                {
                    // Only the first character is capitalised (một trăm becomes Một trăm) before
                    // the suffix đồng chẵn. is appended.
                    string strConvert2 = xString._getValueToString(strTemp).Substring(0, 1).ToUpper() + xString._getValueToString(strTemp).Substring(1);
                    switch (xString._getValueToString(_loaiTien))
                    {
                        case "VND":
                            strConvert = xString._getValueToString(strConvert2) + " đồng chẵn.";
                            break;
                        case "USD":
                            strConvert = xString._getValueToString(strConvert2) + " đô la Mỹ chẵn.";
                            break;
                        case "EUR":
                            strConvert = xString._getValueToString(strConvert2) + " euro.";
                            break;
                        default:
                            strConvert = xString._getValueToString(strConvert2) + " đồng chẵn.";
                            break;
                    }
                }
                else
                {
                    // An empty reading from the whole-number reader yields the zero phrase for the
                    // currency.
                    switch (xString._getValueToString(_loaiTien))
                    {
                        case "VND":
                            strConvert = "Không đồng chẵn.";
                            break;
                        case "USD":
                            strConvert = "Không đô la Mỹ chẵn.";
                            break;
                        case "EUR":
                            strConvert = "Không euro.";
                            break;
                        default:
                            strConvert = "Không đồng chẵn.";
                            break;
                    }
                }
            }

            return strConvert;
            #endregion
        }
        #endregion SoTienBangChuBangKe

        #region Variable
        /// <summary>
        /// The report whose footer and line2 the print handlers act on. _loadReport sets it only
        /// for multi-page templates that spill past one page.
        /// </summary>
        XtraReport _mainXtrareport = null;
        /// <summary>
        /// Template settings the footer handler reads for is_view_pages_xy. It stays null until
        /// such a render sets it, and while it is null the handler leaves the page number alone.
        /// </summary>
        template _objTypeForms = null;
        /// <summary>
        /// True for items with multipages_option set: the header prints once, and CreateDocument is
        /// deferred to the end of the item.
        /// </summary>
        bool isNoHead = false;
        /// <summary>
        /// Read and then cleared by PageHeaderBand_BeforePrint, and reset to true for each item in
        /// _loadReport.
        /// </summary>
        private bool isFirstPage = true;
        #endregion Variable
        #endregion Share components
    }
}
