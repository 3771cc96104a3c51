/*
 * Fills spreadsheet and Word templates: finds cells by text with Aspose.Cells, writes record lists
 * into an Excel template, and builds Word documents through Aspose.Words mail merge. Each
 * cell-search helper opens its own copy of the workbook, runs one search on the chosen sheet, and
 * returns 0, an empty string or an empty list when nothing matches or loading fails. The Excel
 * export matches template cells to property names of T, writes one row per list item while a
 * DevExpress wait form tracks progress, then processes and saves the workbook. The two Word
 * exports collect unit, release, form-type and invoice values into strings and load them into
 * DataTables joined by id relations in one DataSet. ExecuteWithRegions then fills the template's
 * regions, repeating child regions for every related row.
 */
using Aspose.Cells;
using Aspose.Words;
using DevExpress.XtraEditors;
using DevExpress.XtraGrid;
using DevExpress.XtraGrid.Columns;
using DevExpress.XtraPrinting;
using DevExpress.XtraReports.UI;
using DevExpress.XtraSplashScreen;
using IXVILIA.LIB.Category;
using IXVILIA.LIB.Message;
using IXVILIA.LIB.Model;
using System;
using System.Collections.Generic;
using System.Data;
using System.Diagnostics;
using System.Data.OleDb;
using System.Drawing;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Windows.Forms;
using System.Xml;
using System.Linq.Expressions;
namespace IXVILIA.LIB.Library
{
/// <summary>
/// Holds only static methods with no shared state, so calls do not depend on each other's order;
/// every method reads its own files from disk.
/// </summary>
public class vExcell
  {
    //tìm vị trí dòng text
    public static int _getIndexRowByText(String _pathFileName, int _sheet, string _text)
    {
        // Holds the zero-based row of the first cell whose value matches. Callers get the same 0
        // when the text is absent, when the file or sheet cannot be opened, and when the match is
        // in the first row.
        int _return = 0;
        try
        {
            // Loads the whole workbook on every call. The sheet index is zero-based, and an index
            // out of range throws into the catch below, which returns 0.
            Workbook _workbook = new Workbook(_pathFileName);
            Worksheet _worksheet = _workbook.Worksheets[_sheet];
            Cells _cells = _worksheet.Cells;
            FindOptions _findOptions = new FindOptions();
            _findOptions.CaseSensitive = false;//Không phân biệt chữ hoa chữ thường
            _findOptions.LookInType = LookInType.Values; //Tìm giá trị trong ô
            // With null as the previous cell, Find searches from the start of the sheet, so only
            // the first match in search order is returned.
            _findOptions.SearchNext = true;

            // Find returns null when no cell matches, which leaves the default 0.
            Cell _cell = _cells.Find(_text, null, _findOptions);
            if (_cell != null)
            {
                // Cell.Row is zero-based, so a match in the sheet's first row gives 0 here too.
                _return = _cell.Row;
                return _return;
            }
            return _return;

        }
        catch 
        {
            return _return;
        }
    }

    //tìm vị trí cột text
    public static int _getIndexColumnByText(String _pathFileName, int _sheet, string _text)
    {
        // Same search as the row helper, but yields the zero-based column of the first match, or 0
        // on a miss or failure.
        int _return = 0;
        try
        {
            Workbook _workbook = new Workbook(_pathFileName);
            Worksheet _worksheet = _workbook.Worksheets[_sheet];
            Cells _cells = _worksheet.Cells;
            // Null start cell: the search begins at the top of the sheet.
            Cell _cellFind = null;
            FindOptions _findOptions = new FindOptions();
            _findOptions.CaseSensitive = false;//Không phân biệt chữ hoa chữ thường
            _findOptions.LookInType = LookInType.Values; //Tìm giá trị trong ô
            _findOptions.SearchNext = true;

            Cell _cell = _cells.Find(_text, _cellFind, _findOptions);
            if (_cell != null)
            {
                // Cell.Column is zero-based, for example 2 for column C.
                _return = _cell.Column;
                return _return;
            }
            return _return;

        }
        catch
        {
            return _return;
        }
    }

    //tìm tên ô chứa text
    public static string _getColumnNameByText(String _pathFileName, int _sheet, string _text)
    {
        // Returns the A1-style name of the first matching cell, such as C5, or an empty string
        // when nothing matches or the workbook cannot be opened.
        string _return = "";
        try
        {
            Workbook _workbook = new Workbook(_pathFileName);
            Worksheet _worksheet = _workbook.Worksheets[_sheet];
            Cells _cells = _worksheet.Cells;
            Cell _cellFind = null;
            FindOptions _findOptions = new FindOptions();
            _findOptions.CaseSensitive = false;//Không phân biệt chữ hoa chữ thường
            _findOptions.LookInType = LookInType.Values; //Tìm giá trị trong ô
            _findOptions.SearchNext = true;

            Cell _cell = _cells.Find(_text, _cellFind, _findOptions);
            if (_cell != null)
            {
                // The name carries both column letters and row number, unlike the two index
                // helpers.
                return _cell.Name;
            }
            return _return;

        }
        catch
        {
            return _return;
        }
    }

    /// <summary>
    /// Writes each item of _lst into one row of the template's first sheet. A column is filled only
    /// when a property name appears both among the header columns read from the template and, with
    /// exact casing, as a cell value in the template. The result is saved to sPathTo and optionally
    /// opened.
    /// </summary>
    public static void _exportDataToFileExcell<T>(Form parentForm, String _pathFileTem, List<T> _lst, string sPathTo, bool _isStart, string _columnNameStart) 
    {
        try
        {
            // Closes any wait form that may already be open before a new one is shown. Any error
            // from closing is ignored.
            SplashScreenManager.CloseForm();
        }
        catch
        {
        }

        try
        {
            // The wait form and progress bar are optional: if showing them fails, the export still
            // runs.
            SplashScreenManager.ShowForm(parentForm, typeof(WaitActiveForm), true, true, false);
            SplashScreenManager.Default.SendCommand(WaitActiveForm.WaitFormCommand.SetProgressBarVisible, true);
            // The bar maximum equals the item count, so with 250 items the position set in the
            // loop runs from 1 to 250.
            SplashScreenManager.Default.SendCommand(WaitActiveForm.WaitFormCommand.SetProgressBarMaximum, _lst.Count);
            SplashScreenManager.Default.SetWaitFormCaption("Đang xuất dữ liệu...");
        }
        catch
        {
        }
        // The designer's workbook is the one that gets written and saved. The template is opened a
        // second time below only for searching, so values written here never change where a later
        // Find lands.
        WorkbookDesigner _designer = new WorkbookDesigner();
        try
        {
        _designer.Workbook = new Workbook(_pathFileTem);
        // For a null or empty list no rows are written, but the template is still processed and
        // saved to sPathTo.
        if (_lst != null && _lst.Count > 0)
        {
            // _dong is set by reference in the call below. Items are written to row _dong + 2 in
            // A1 notation, so if the call sets _dong to 3, the first item lands in row 5 and the
            // second in row 6.
            int _dong = 0;
            //dùng Datatable làm mẫu chuẩn Column nhé
            DataTable _dtExport = vDataTable._getHeaderToFileExCell(_pathFileTem, ref _dong, _columnNameStart);

            // These column names decide which properties of T are exported. Other properties are
            // skipped even when a template cell carries their name.
            List<String> _lstColumnNameCheck = _dtExport.Columns.Cast<DataColumn>()
                                      .Select(c => c.ColumnName)
                                      .ToList();
            //phần tìm vị trí cột, dòng trong template
            Workbook _chuanTaoTem = new Workbook(_pathFileTem);
            // Only the first sheet is searched and written.
            Worksheet _worksheetTem = _chuanTaoTem.Worksheets[0];
            FindOptions _findOptions = new FindOptions();
            // Unlike the search helpers, matching here is case-sensitive, so a property named
            // Amount does not match a template cell reading amount.
            _findOptions.CaseSensitive = true;//phân biệt chữ hoa chữ thường
            _findOptions.LookInType = LookInType.Values; //Tìm giá trị trong ô

            Cells _cellsTem = _worksheetTem.Cells;
            int index = 0;
            // Reflection gives the public instance properties of T, fetched once and reused for
            // every item.
            PropertyInfo[] _arrProInfo = typeof(T).GetProperties();

            foreach (T item in _lst)
            {
                // index is incremented before formatting, so the first item shows 1/N and the last
                // shows N/N.
                SplashScreenManager.Default.SetWaitFormDescription(String.Format("Số bản ghi: {0}/{1}", ++index, _lst.Count));
                SplashScreenManager.Default.SendCommand(WaitActiveForm.WaitFormCommand.SetProgressBarPosition, index);

                // Properties are visited in name order. Each property writes into the column where
                // its own name was found.
                foreach (PropertyInfo ColInfo in _arrProInfo.OrderBy(p => p.Name))
                {
                    // Skips properties that are not among the header columns.
                    if (_lstColumnNameCheck.Contains(ColInfo.Name))
                    {
                        Cell _cellFind = null;
                        // Every lookup starts from the top of the template sheet, so the first
                        // cell holding the property name sets the column.
                        Cell _cell = _cellsTem.Find(ColInfo.Name.ToString(), _cellFind, _findOptions);
                        if (_cell != null)
                        {
                            PropertyInfo _propInfo = item.GetType().GetProperty(ColInfo.Name);
                            // The result is joined with a row number to form an address, so it is
                            // expected to hold just the column letters of the matched cell, for
                            // example D for D4.
                            String _nameCot = vString._removeNumberByText(_cell.Name);
                            // The target row is the same for every property of one item: _dong +
                            // 2.
                            Cell _value = _designer.Workbook.Worksheets[0].Cells[_nameCot + (_dong + 2)];
                            // The value is turned into text first. Each type branch below parses
                            // it back, so numbers and dates are stored as typed cell values, not
                            // text.
                            String _strValue = vString._getValueToString((_propInfo.GetValue(item, null) != null) ? _propInfo.GetValue(item, null).ToString() : "");
                            // Only the listed type names are written. A Nullable<T> property is
                            // matched by the name of T, so it takes the branch of its underlying
                            // type. Each branch swallows its own errors, so a
                            // value that fails to convert leaves its cell as the template had it.
                            switch ((Nullable.GetUnderlyingType(_propInfo.PropertyType) ?? _propInfo.PropertyType).Name)
                            {
                                case "String":
                                    try
                                    {
                                        // An empty string is not written, which keeps whatever the
                                        // template cell already held.
                                        if (_strValue.Length > 0)
                                            _value.PutValue(vString._getValueToString(_strValue));
                                    }
                                    catch
                                    { }
                                    break;
                                case "Boolean":
                                    try
                                    {
                                        // The Boolean is parsed back from its text and written as
                                        // the display text that vString produces.
                                        _value.PutValue(vString._attemptConvertBoolToString(NumberUtils._attemptConvertBool(_strValue)));
                                    }
                                    catch
                                    { }
                                    break;
                                case "Single":
                                    try
                                    {
                                        // A zero value is written as an empty string so the cell
                                        // shows blank. Other values are stored as double, the
                                        // numeric type the cell receives.
                                        if (NumberUtils._attemptConvertFloat(_strValue) == 0)
                                            _value.PutValue("");
                                        else
                                            _value.PutValue((double)NumberUtils._attemptConvertFloat(_strValue));
                                    }
                                    catch
                                    { }
                                    break;
                                case "Decimal":
                                    try
                                    {
                                        // Zero becomes a blank cell, the same as in the Single
                                        // branch. Other values are stored as decimal.
                                        if (NumberUtils._attemptConvertDecimal(_strValue) == 0)
                                            _value.PutValue("");
                                        else
                                            _value.PutValue(NumberUtils._attemptConvertDecimal(_strValue));
                                    }
                                    catch
                                    { }
                                    break;
                                // Falls through to the Int32 handling below.
                                case "Nullable`1":
                                case "Int32":
                                    try
                                    {
                                        _value.PutValue(NumberUtils._attemptConvertInt(_strValue));
                                    }
                                    catch
                                    { }
                                    break;
                                case "DateTime":
                                    try
                                    {
                                        // Ten-character strings are handed to
                                        // vDateTime.Convert_DDMMYYY. Longer strings, such as
                                        // DateTime.ToString output that includes a time, go to
                                        // Convert.ToDateTime, which parses with the current
                                        // culture.
                                        if (_strValue.Length == 10)
                                            _value.PutValue(vDateTime.Convert_DDMMYYY(_strValue));
                                        else
                                        _value.PutValue(Convert.ToDateTime(_strValue));
                                    }
                                    catch
                                    { }
                                    break;
                            }
                        }
                    }
                }
                // Advances once per item even if no property was written, so row order always
                // follows list order.
                _dong++;
            }
            
        }
        // Formulas are calculated when the designer processes the workbook, so template formulas
        // over the written range show results in the saved file.
        _designer.CalculateFormula = true;
        _designer.Process(false);
        // The workbook is saved only after every item is written. An exception before this point
        // leaves no output file.
        _designer.Workbook.Save(sPathTo);
        }
        finally
        {
        try
        {
            SplashScreenManager.CloseForm();
        }
        catch
        {
        }
        }
        // Opens the saved file through the shell with its associated application.
        if (_isStart)
            Process.Start(new ProcessStartInfo(sPathTo));
    }
    /// <summary>
    /// Returns every cell in the sheet whose value matches the text, case-insensitively, in the
    /// order Find yields them. The list is empty when nothing matches. Load errors are not caught
    /// here.
    /// </summary>
    public static List<Cell> _getCellByText(String _pathFileName, int _sheet, string _text)
    {
        WorkbookDesigner _designer = new WorkbookDesigner();
        _designer.Workbook = new Workbook(_pathFileName);
        Worksheet _worksheetTem = _designer.Workbook.Worksheets[_sheet];
        string _textFind = _text;
        Cells _cellsTem = _worksheetTem.Cells;
        List<Cell> _lstCell = new List<Cell>();
        Cell _cell;
        // Holds the previous match: null for the first search, then each found cell, so every Find
        // resumes after the last hit.
        Cell _cellFind = null;
        FindOptions _findOptions = new FindOptions();
        _findOptions.CaseSensitive = false;//khong phân biệt chữ hoa chữ thường
        _findOptions.LookInType = LookInType.Values; //Tìm giá trị trong ô
        // SearchNext makes Find move forward from the given previous cell.
        _findOptions.SearchNext = true;
        do
        {
            // The loop stops only when Find returns null.
            _cell = _cellsTem.Find(_text, _cellFind, _findOptions);

            if(_cell==null)
                break;

            // Stores the Cell objects themselves; they belong to this method's own workbook
            // instance.
            _lstCell.Add(_cell);//Lưu vị trí
            _cellFind = _cell;

        } while (_cell != null);
        return _lstCell;
    }
    /// <summary>
    /// Builds the electronic-invoice usage decision, or, when _isDKPH is set, the issuance notice
    /// from a fixed template. Most values come from _oUnitModel, _oFormReleaseModel,
    /// _objFormTypeModel and the local machine. The decision also exports the two reports as images
    /// next to the document. Values that cannot be found become dotted blanks for hand-filling, or
    /// stay empty strings.
    /// </summary>
    public static void _exportToDoc(objSettings _objSettings,UnitModel _oUnitModel, FormReleaseModel _oFormReleaseModel, FormTypeModel _objFormTypeModel, XtraReport _oXtraReport, XtraReport _oXtraReportChuyenDoi, DateTime _dte, string pathFileName, string _strPathFileTempt, objSystemPara _objSystemPara,bool _isDKPH)
    {
      // All fields start empty, so any value not set by the branches below merges as blank text.
      string _donvi="";
      string _tendonvi="";
      string _ngaythongbaophathanh="";
      string _ngay="";
      string _thang="";
      string _nam="";
      string _loaihoadon="";
      string _sohoadondautien="";
      string  _sohoadoncuoicung="";
      string _mausohoadon="";
      string _kyhieuhoadon ="";
      string _ngaysudung="";
      string _tenmayinhoadondientu="";
      string _mahieumayinhoadondientu="";
      string _hedieuhanhmayinhoadondientu="";
      string _boxulymayinhoadondientu="";
      string _bonhoRammayinhoadondientu="";
      string _sohieumayin="";
      string _muccich="";
      string _hanthuchien="";
      string _diachithucte="";
      string _chucvu="";
      string _chucvuToUpper="";
      string _nguoiSuDung="";
      string _dienthoai="";
      string _QDTongBo="";
      string _tinhThanh="";
      string _tenbenmua="";
      string _vanban="";
      string _tenchicucthue="";
      string _sohoadon="";
      string _soluong="";
      string _filename="";
      string _infoUnit= "";
      string _specificCulture = "";
      string _thanhtienformat ="";
      string _tongtienformat ="";
      Image _imageHD=null;
      Image _imageHDDC=null;
      MemoryStream _msHD=null;
      MemoryStream _msHDDC=null;
      DataSet _ds = new DataSet();
     
    
      // The notice ignores the template path passed in and always uses this file in the templates
      // folder.
      if(_isDKPH)//đường dẫn template lấy riêng dành cho theo dõi phát hành
           {
               _strPathFileTempt = Publib.PathDataFilesTemplace + "MAU_DKPT_TT32.dot";
           }

     
      // All data enters the document through the mail merge below, using the region and field
      // names of this template.
      Aspose.Words.Document _doc = new Aspose.Words.Document(_strPathFileTempt);
      Aspose.Words.DocumentBuilder _docBuilder = new Aspose.Words.DocumentBuilder(_doc);
      _docBuilder.Font.Color = System.Drawing.Color.White;
      XmlDocument _xmlDocument = new XmlDocument();
      // The XML list is read on every call but is used only when the database returns no tax
      // authorities.
      _xmlDocument.Load(Publib.PathXMLDataList + "DM_CO_QUAN_THUE.xml");
      List<TaxAuthoritiesModel> _lstTaxAuthorities = TaxAuthoritiesModel._loadData(_objSettings);

      // Fallback: when _loadData returns an empty list, the tax-authority list is built from the
      // XML file instead.
      if (_lstTaxAuthorities.Count == 0) //nếu trong intables ko  có dữ liệu thì load dữ liệu từ file xml
      {
          _lstTaxAuthorities = Xml._createListObject<TaxAuthoritiesModel>(_xmlDocument.InnerXml, new TaxAuthoritiesModel(), Xml._pathRootXml); ;
      }
        CategorysTypeModel _oCategorysTypeModel = new CategorysTypeModel();
      // Provinces are category rows of the DM_TINH_THANH type, filtered below to status HOAT_DONG.
      _oCategorysTypeModel = CategorysTypeModel._loadDataByCode(_objSettings, "DM_TINH_THANH");
      List<CategorysListModel> _lstProvince = CategorysListModel._loadData(_objSettings, _oCategorysTypeModel);
      _lstProvince=_lstProvince.Where(p=>p.C_STATUS=="HOAT_DONG").ToList();
       // With a null unit, every unit-based value stays empty, including _specificCulture and the
       // wording in _donvi.
       if(_oUnitModel!=null)
        {
                //lay tinh thanh, chi cuc thue
                 CategorysListModel _tinh = new CategorysListModel();
                 // This tax office is loaded by code, separately from the list below, and only
                 // provides the office name.
                 TaxAuthoritiesModel _chicuc = TaxAuthoritiesModel._loadDataByCode(_objSettings, vString._getValueToString(_oUnitModel.C_TAX_AUTHORITIES_CODE));
                 // When the province list is empty, _tinh keeps the fresh empty instance and the
                 // non-null branch runs without province data. When no code matches,
                 // FirstOrDefault yields null and the raw province code is used instead.
                 if (_lstProvince != null && _lstProvince.Count > 0)
                      _tinh = _lstProvince.Where(p => p.C_CODE == vString._getValueToString(_oUnitModel.C_PROVINCE_CODE)).FirstOrDefault();

                if (_tinh != null)
                {
                    // A missing province name becomes a dotted blank, while C_MANAGING_CODE is
                    // copied as it is.
                    _tendonvi = vString._getValueToString(_tinh.C_NAME).Trim().Length > 0 ? _tinh.C_NAME.Trim() : "………………";
                    _QDTongBo = vString._getValueToString(_tinh.C_MANAGING_CODE);
                }
                else
                    _QDTongBo = vString._getValueToString(_oUnitModel.C_PROVINCE_CODE);
                    
                // The tax-office name is reduced to a place name for the district and upper-case
                // office fields.
                if (_lstTaxAuthorities != null && _lstTaxAuthorities.Count > 0)
                {
                    TaxAuthoritiesModel _taxAuthorities = _lstTaxAuthorities.Where(p => p.C_CODE == _oUnitModel.C_TAX_AUTHORITIES_CODE).FirstOrDefault();
                    if (_taxAuthorities != null)
                    {
                        string _sname = vString._getValueToString(_taxAuthorities.C_NAME);
                         if (_sname != "")
                          {
                              // Replace is case-sensitive and runs in order, so Chi Cục Thuế is
                              // removed before Cục Thuế; otherwise a stray Chi would remain. For
                              // Chi Cục Thuế Quận Ba Đình, _infoUnit becomes QUẬN BA ĐÌNH and
                              // _tinhThanh becomes Ba Đình.
                              _infoUnit = _sname.Replace("Chi Cục Thuế", "").Replace("Cục Thuế", "").Trim();
                              _tinhThanh = _infoUnit.Replace("Huyện", "").Replace("Tp.", "").Replace("Tỉnh","").Replace("Quận", "").Replace("Thị xã","").Replace("Thị Xã", "").Trim();
                              _infoUnit = _infoUnit.ToUpper();
                          }
                    }
                }

                _dienthoai = vString._getValueToString(_oUnitModel.C_MOBILE);

                _diachithucte =vString._getValueToString(_oUnitModel.C_ADRESS);

                 // With no tax office found, _tenchicucthue stays empty rather than dotted.
                 if (_chicuc != null)
                    _tenchicucthue = vString._getValueToString(_chicuc.C_NAME).Trim().Length > 0 ? _chicuc.C_NAME.Trim() : "………………………";
                   
                 // The unit name is used twice: upper-cased here for heading fields, and unchanged
                 // as _nguoiSuDung.
                 _tenbenmua = vString._getValueToString(_oUnitModel.C_NAME).Trim().Length > 0 ? _oUnitModel.C_NAME.Trim().ToUpper() : "………………………………………………...";
                
                  _vanban = vString._getValueToString(_oUnitModel.C_TAX_CODE).Trim().Length > 0 ? _oUnitModel.C_TAX_CODE.Trim() : "…………………………";
               
                  _nguoiSuDung = vString._getValueToString(_oUnitModel.C_NAME).Trim().Length > 0 ? _oUnitModel.C_NAME.Trim() : "………………………………………………...";
                 
                  _chucvu = vString._getValueToString(_oUnitModel.C_POSITION).Trim().Length > 0 ? _oUnitModel.C_POSITION.Trim() : "……………………………";

                  _chucvuToUpper = vString._getValueToString(_oUnitModel.C_POSITION).Trim().Length > 0 ? _oUnitModel.C_POSITION.Trim().ToUpper() : "………………………………………………...";
                 
                // Units in group HS-SV get the school wording and, below, an extra legal-basis
                // paragraph. Every other group gets đơn vị and no paragraph.
                _donvi = _oUnitModel.C_GROUP_UNIT_CODE=="HS-SV"? "trường": "đơn vị";


                // This text reaches the template through the QuyetDinhTruongHoc column.
                if (_oUnitModel.C_GROUP_UNIT_CODE == "HS-SV")
                    _specificCulture = "Căn cứ Công văn số 2180/TCT-CS của Tổng Cục thuế ngày 24/5/2017 về việc hóa đơn các cơ sở giáo dục, đào tạo Nhà nước khi cung cấp dịch vụ giáo dục, đào tạo theo mức khung học phí và mức trần học phí theo qui định của Nhà nước thì sử dụng hóa đơn;";
                else
                    _specificCulture = "";
        }

        // Release values and both report images are produced only when a release model is given.
        // With no release model, the dates, numbers and file name keep their defaults.
        if (_oFormReleaseModel != null)
        {
  
        if(_objFormTypeModel!=null)
        {
            // The form type's invoice type must exist among the template choices, because C_NAME
            // is read from the match without a null check.
            List<objGennerateSelectBox> _lst = vSelectBox._loadMauHDTemplace(_objSettings);
            objGennerateSelectBox _obj = _lst.Where(w => w.C_CODE == _objFormTypeModel.C_INVOICE_TYPE).FirstOrDefault();
             _loaihoadon = vString._getValueToString(_obj.C_NAME).Trim();
            // Holds C_INVOICE_TYPE, which feeds the MaLoaiHoaDon column of both tables it appears
            // in.
            _sohoadondautien = vString._getValueToString(_objFormTypeModel.C_INVOICE_TYPE).Trim().Length > 0 ? _objFormTypeModel.C_INVOICE_TYPE.Trim() : "……………………………";
            _mausohoadon = vString._getValueToString(_objFormTypeModel.C_NUMBER_FORM).Trim().Length > 0 ? _objFormTypeModel.C_NUMBER_FORM.Trim() : "……………………………";
            _kyhieuhoadon = vString._getValueToString(_objFormTypeModel.C_SYMBOL).Trim().Length > 0 ? _objFormTypeModel.C_SYMBOL.Trim() : "……………………………";
        }



        // Renders the invoice report's pages into one image, page by page, with no border. The
        // notice skips this.
        if (_oXtraReport != null && !_isDKPH) //nếu là đăng ký phát hành thì ko cần
        {
                 ImageExportOptions _imageExportOptions = new ImageExportOptions()
                 {
                    ExportMode = ImageExportMode.SingleFilePageByPage,
                    PageBorderWidth = 0
                 };

                // The stream stays open because a GDI+ Image created from a stream needs that
                // stream for its whole life, including the Save at the end.
                MemoryStream _ms = _msHD = new MemoryStream();
                _oXtraReport.ExportToImage(_ms, _imageExportOptions);
                _imageHD = System.Drawing.Image.FromStream(_ms);
            }

            if (_oXtraReportChuyenDoi != null && !_isDKPH)//nếu là đăng ký phát hành thì ko cần
            {
                ImageExportOptions _imageExportOptions = new ImageExportOptions()
                 {
                    ExportMode = ImageExportMode.SingleFilePageByPage,
                    PageBorderWidth = 0
                 };

                MemoryStream _ms = _msHDDC = new MemoryStream();
                _oXtraReportChuyenDoi.ExportToImage(_ms, _imageExportOptions);
                _imageHDDC = System.Drawing.Image.FromStream(_ms);
            }

        // When the release date is null, day, month, year and the notice date all stay empty, not
        // dotted.
        if (_oFormReleaseModel.C_RELEASE_DATE != null)
        {
           
            // Day and month are padded to two digits, so day 5 of month 3 gives 05 and 03.
            _ngay=_oFormReleaseModel.C_RELEASE_DATE.Value.Day.ToString("00");
            _thang = _oFormReleaseModel.C_RELEASE_DATE.Value.Month.ToString("00");
            _nam = _oFormReleaseModel.C_RELEASE_DATE.Value.Year.ToString();
            // In a custom format the slash is the current culture's date separator, so the printed
            // separator depends on the machine's culture.
            _ngaythongbaophathanh = vString._getValueToString(_oFormReleaseModel.C_RELEASE_DATE.Value).Trim().Length > 0 ? _oFormReleaseModel.C_RELEASE_DATE.Value.ToString("dd/MM/yyyy") : ".../.../......";

        }          

                    _soluong = vString._getValueToString(_oFormReleaseModel.C_RELEASE_NUMBER);

                    // The first and last invoice numbers are formatted by _replaceSoHoaDon and
                    // fill TuSo and DenSo.
                    _sohoadon =IXVILIA.LIB.Model.InvoiceModel._replaceSoHoaDon((decimal)_oFormReleaseModel.C_FROM_NUMBER);


                    _sohoadoncuoicung = IXVILIA.LIB.Model.InvoiceModel._replaceSoHoaDon((decimal?)_oFormReleaseModel.C_TO_NUMBER);


                    // The file name is used only when pathFileName is a folder. The notice uses
                    // its own name.
                    _filename = "Quyet_dinh_su_dung_hoa_don_dien_tu.docx";
                    if (_isDKPH)//dành việc cho chức năng theo dõi phát hành
                        _filename = "Mau_thong_bao_phat_hanh_theo_TT32.docx";

                   

                    _ngaysudung = vString._getValueToString(_oFormReleaseModel.C_START_DATE).Trim().Length > 0 ? _oFormReleaseModel.C_START_DATE.Value.ToString("dd/MM/yyyy") : ".../.../......";

        }

        // When DecimalSymbolComma is true, the DauCham field gets the comma wording and DauPhay
        // the period wording; otherwise the two are swapped. A null parameter object leaves both
        // empty.
        if (_objSystemPara != null)
        {
            if (_objSystemPara.DecimalSymbolComma)
            {
                _thanhtienformat="dấu phẩy (,)";
                _tongtienformat="dấu chấm(.)";
            }
            else  //dấu chấm
            {
                _thanhtienformat = "dấu chấm(.)";
                _tongtienformat = "dấu phẩy (,)";
            }

        }

            // phần bổ sung thêm cấu hình máy thực hiện new
          _bonhoRammayinhoadondientu = Publib._getInforRAM();
            // Each machine detail falls back to a dotted blank when the query returns an empty
            // string.
            _bonhoRammayinhoadondientu = _bonhoRammayinhoadondientu != "" ? _bonhoRammayinhoadondientu : "……………………………";
          // WMI Win32_ComputerSystem gives the model here and the manufacturer on the next query.
          _tenmayinhoadondientu = Publib._getInforComputer("Win32_ComputerSystem", "model");
            _tenmayinhoadondientu = _tenmayinhoadondientu != "" ? _tenmayinhoadondientu : "……………………………";
          _mahieumayinhoadondientu = Publib._getInforComputer("Win32_ComputerSystem", "Manufacturer");
            _mahieumayinhoadondientu = _mahieumayinhoadondientu != "" ? _mahieumayinhoadondientu : "……………………………";
          // Win32_OperatingSystem.Name joins the edition name, Windows folder and boot partition
          // with | characters, so the first piece is the edition name.
          _hedieuhanhmayinhoadondientu = Publib._getInforComputer("Win32_OperatingSystem", "Name").Split('|')[0].Trim();
            _hedieuhanhmayinhoadondientu = _hedieuhanhmayinhoadondientu != "" ? _hedieuhanhmayinhoadondientu : "……………………………";
          _boxulymayinhoadondientu = Publib._getInforComputer("Win32_Processor", "Name");
            _boxulymayinhoadondientu = _boxulymayinhoadondientu != "" ? _boxulymayinhoadondientu : "……………………………";
            // The default printer's name is recorded as the printing device.
            _sohieumayin = vPrinter.GetDefaultPrinter();
            _sohieumayin = _sohieumayin != "" ? _sohieumayin : "……………………………";
          _muccich = "Sử dụng để xuất hóa đơn cho các tổ chức, cá nhân mua hàng hóa, dịch vụ của đơn vị";
          _hanthuchien = "……………………………";
            // hết bổ sung
            
            DataTable _dtInfo= new DataTable("Infomation");
              // Columns are filled by position in the Rows.Add call below, so adding or moving a
              // column means reordering that array to match.
              _dtInfo.Columns.Add("id",typeof(int));
              _dtInfo.Columns.Add("TenDonVIToUpper");
              _dtInfo.Columns.Add("MaSoThue");
              _dtInfo.Columns.Add("TenDonVi");
              _dtInfo.Columns.Add("NgayThongBaoPH");
              _dtInfo.Columns.Add("TenMay");
              _dtInfo.Columns.Add("MaHieu");
              _dtInfo.Columns.Add("HeDieuHanh");
              _dtInfo.Columns.Add("BoXuLy");
              _dtInfo.Columns.Add("BoNhoRam");
              _dtInfo.Columns.Add("SoHieuMayIn");
              _dtInfo.Columns.Add("KhoiDonVi");
              _dtInfo.Columns.Add("MaLoaiHoaDon");
              _dtInfo.Columns.Add("MauSo");
              _dtInfo.Columns.Add("ChiCucThue");
              _dtInfo.Columns.Add("CHUCVU");
              _dtInfo.Columns.Add("ChucVuToUpper");
              _dtInfo.Columns.Add("MucDich");
              _dtInfo.Columns.Add("NgayThiHanh");
              _dtInfo.Columns.Add("NhaSanXuat");
              _dtInfo.Columns.Add("DiaChi");
              _dtInfo.Columns.Add("Ngay");
              _dtInfo.Columns.Add("Thang");
              _dtInfo.Columns.Add("Nam");
              _dtInfo.Columns.Add("QUANHUYEN");
              _dtInfo.Columns.Add("DienThoai");
              _dtInfo.Columns.Add("DauCham");
              _dtInfo.Columns.Add("DauPhay");
              _dtInfo.Columns.Add("QuyetDinhTruongHoc");
              _dtInfo.Columns.Add("TinhThanh");
              // The position decides the mapping, whatever the variable names suggest:
              // NgayThongBaoPH receives _ngaysudung, NgayThiHanh receives _ngaythongbaophathanh,
              // MaSoThue receives _vanban, TinhThanh receives the province name _tendonvi, and
              // QUANHUYEN receives the place name _tinhThanh.
              _dtInfo.Rows.Add(new object[] { 1, _tenbenmua, _vanban, _nguoiSuDung, _ngaysudung, _tenmayinhoadondientu, _mahieumayinhoadondientu, _hedieuhanhmayinhoadondientu, _boxulymayinhoadondientu, _bonhoRammayinhoadondientu, _sohieumayin, _donvi, _sohoadondautien, _mausohoadon, _tenchicucthue, _chucvu, _chucvuToUpper, _muccich, _ngaythongbaophathanh, _hanthuchien, _diachithucte, _ngay, _thang, _nam, _tinhThanh, _dienthoai, _thanhtienformat, _tongtienformat, _specificCulture, _tendonvi });

             
            // Parent table for the lst region. Its single row has pId 1, which links it to the
            // form rows below.
            DataTable _dtInformation= new DataTable("lst");
              _dtInformation.Columns.Add("pId",typeof(int));
              _dtInformation.Columns.Add("TenDonVIToUpper");
              _dtInformation.Columns.Add("TenDonVi");
              _dtInformation.Columns.Add("MaSoThue");
              _dtInformation.Columns.Add("TinhThanh");
              _dtInformation.Columns.Add("Ngay");
              _dtInformation.Columns.Add("Thang");
              _dtInformation.Columns.Add("Nam");
              _dtInformation.Columns.Add("QUANHUYEN");
              _dtInformation.Columns.Add("DiaChi");
              _dtInformation.Columns.Add("ChiCucThueToUpper");


            // Here too TinhThanh takes _tendonvi and QUANHUYEN takes _tinhThanh, while
            // ChiCucThueToUpper takes the upper-cased office place name.
            _dtInformation.Rows.Add(new object[] { 1, _tenbenmua, _nguoiSuDung, _vanban, _tendonvi, _ngay, _thang, _nam, _tinhThanh, _diachithucte, _infoUnit });

          
            // Child rows for the invoice-form region, linked to the parent through pIdM.
            DataTable _dtLstMau = new DataTable("lstMau");
            _dtLstMau.Columns.Add("pIdM", typeof(int));
            _dtLstMau.Columns.Add("TenLoaiHoaDon");
            _dtLstMau.Columns.Add("MaLoaiHoaDon");
            _dtLstMau.Columns.Add("MucDich");
            _dtLstMau.Columns.Add("MauSo");
            _dtLstMau.Columns.Add("KyHieu");
            _dtLstMau.Columns.Add("NgayBatDauSuDung");
            _dtLstMau.Columns.Add("SoLuong");
            _dtLstMau.Columns.Add("TuSo");
            _dtLstMau.Columns.Add("DenSo");
            // Exactly one form row is produced, with pIdM 1 matching the parent's pId.
            _dtLstMau.Rows.Add(new object[] { 1, _loaihoadon, _sohoadondautien, _muccich, _mausohoadon, _kyhieuhoadon, _ngaysudung, _soluong, _sohoadon, _sohoadoncuoicung});

            // With ExecuteWithRegions, each table's TableName is the region name the template must
            // use.
            _ds.Tables.Add(_dtInfo);
            _ds.Tables.Add(_dtInformation);
            _ds.Tables.Add(_dtLstMau);
            // Links lst.pId to lstMau.pIdM, so a lstMau region nested in lst repeats only the rows
            // sharing the parent's id. The Infomation table takes part in no relation.
            _ds.Relations.Add("Infomation", _dtInformation.Columns["pId"], _dtLstMau.Columns["pIdM"]);

            _doc.MailMerge.ExecuteWithRegions(_ds);
        // A path containing .docx is taken as the full output file. Any other path is treated as a
        // folder and receives _filename.
        if(pathFileName.Contains(".docx"))//dành cho xuất file hóa đơn điều chỉnh
            _doc.Save(pathFileName, Aspose.Words.SaveFormat.Docx);
        else
            _doc.Save(pathFileName + @"\" + _filename, Aspose.Words.SaveFormat.Docx);

        // The images are written into pathFileName as a folder, under fixed names, and only when
        // their reports were exported.
        if(!_isDKPH)
        {
            string _pathHD = "Mau_Hoa_Don.png";
            string _pathCD = "Mau_Hoa_Don_Chuyen_Doi.png";

             if (_imageHD != null)
                 _imageHD.Save(pathFileName + @"\" + _pathHD);

             if (_imageHDDC != null)
                 _imageHDDC.Save(pathFileName + @"\" + _pathCD);
        }
        if (_imageHD != null)
            _imageHD.Dispose();
        if (_imageHDDC != null)
            _imageHDDC.Dispose();
        if (_msHD != null)
            _msHD.Dispose();
        if (_msHDDC != null)
            _msHDDC.Dispose();
       
    }
    /// <summary>
    /// Builds the record of an invoice adjustment or, with _isInvoiceDelete, a cancellation. Buyer,
    /// original number, form and date come from _objInvoiceGoc and its goods lines. Values for the
    /// new document come from _oInvoiceModel, and seller data from _oUnitModel. _lstFormRelease and
    /// _lstFormType must not be null, because they are searched without checks.
    /// </summary>
    public static void _exportInvoiceAdjustToDoc(objSettings _objSettings,UnitModel _oUnitModel, InvoiceModel _objInvoiceGoc, InvoiceModel _oInvoiceModel, FormReleaseModel _objFormReleaseModel, FormTypeModel _objFormTypeModel, List<CustomerModel> _lstCustomer, string _contentAdjust, string pathFileName, string _strPathFileTempt, string _specificCulture, bool _isInvoiceDelete, List<FormTypeModel> _lstFormType, List<FormReleaseModel> _lstFormRelease)
    {
        string _mauvanbangoc = "";
        string _ngaybaocao = "";
        string _thangbaocao = "";
        string _nambaocao = "";
        string _tenbenmua = "";
        string _diachibenmua = "";
        string _mstbenmua = "";
        string _dienthoaibenmua = "";
        string _tennguoimua = "";
        string _chucvunguoimua = "";
        string _tenbenban = "";
        string _diachibenban = "";
        string _mstbenban = "";
        string _dienthoaibenban = "";
        string _nguoidaidienbenban = "";
        string _chucvubenban = "";
        string _sohoadonGoc = "";
        string _mausohoadonGoc = "";
        string _kyhieuhoadonGoc = "";
        string _ngayhoadonGoc = "";
        string _thanghoadonGoc = "";
        string _namhoadonGoc = "";
        string _noidungsaisot = "";
        string _noidungDieuChinhdung = "";
        string _sohoadonDieuChinh = "";
        string _mausoDieuChinh = "";
        string _kyhieuDieuChinh = "";
        string _ngayDieuChinh = "";
        string _thangDieuChinh = "";
        string _namDieuChinh = "";
        string _noidungghinhansaisot = "";
        string _tongcong = "";
        string _tienthue = "";
        string _tongso = "";
        string _sotienbangchu = "";
        string _ngayphathanh = "";
        string _lydohuy = "";
        DataSet _ds = new DataSet();
        // The template must define an Infomation region holding an lst region, matching the tables
        // built below.
        Aspose.Words.Document _doc = new Aspose.Words.Document(_strPathFileTempt);
        Aspose.Words.DocumentBuilder _docBuilder = new Aspose.Words.DocumentBuilder(_doc);
        _docBuilder.Font.Color = System.Drawing.Color.White;
        //phan main hoa don goc
        #region phan main hoa don goc
        _mauvanbangoc = vString._getValueToString(_oInvoiceModel.C_ADDITIONAL_REFERENCE_DESC) != "" ? vString._getValueToString(_oInvoiceModel.C_ADDITIONAL_REFERENCE_DESC) : ".......";
        // Day and month are not zero-padded here: day 5 of month 3 gives 5 and 3. A missing date
        // prints dotted blanks.
        if (_oInvoiceModel.C_ADDITIONAL_REFERENCE_DATE != null)
        {
            _ngaybaocao = _oInvoiceModel.C_ADDITIONAL_REFERENCE_DATE.Value.Day.ToString();
            _thangbaocao = _oInvoiceModel.C_ADDITIONAL_REFERENCE_DATE.Value.Month.ToString();
            _nambaocao = _oInvoiceModel.C_ADDITIONAL_REFERENCE_DATE.Value.Year.ToString();
        }
        else
        {
            _ngaybaocao = "...";
            _thangbaocao = "...";
            _nambaocao = ".....";
        }
        // The buyer name falls back to the contact name when the customer name is empty.
        _tenbenmua = vString._getValueToString(_objInvoiceGoc.C_CUSTOMER_NAME) != "" ? vString._getValueToString(_objInvoiceGoc.C_CUSTOMER_NAME) : vString._getValueToString(_objInvoiceGoc.C_CONTACT_NAME);
        _diachibenmua = vString._getValueToString(_objInvoiceGoc.C_CONTACT_ADRESS);
        _mstbenmua = vString._getValueToString(_objInvoiceGoc.C_TAX_CODE);
        _dienthoaibenmua = vString._getValueToString(_objInvoiceGoc.C_CONTACT_MOBILE);
        // The representative and position come from the customer whose code matches the original
        // invoice; without a match both stay empty.
        if (_lstCustomer != null && _lstCustomer.Count > 0)
        {
            CustomerModel _obj = _lstCustomer.Where(p => vString._getValueToString(p.C_CODE) == vString._getValueToString(_objInvoiceGoc.C_CUSTOMER_CODE)).FirstOrDefault();
            if (_obj != null)
            {
                _tennguoimua = vString._getValueToString(_obj.C_REPLICENTATIVE);
                _chucvunguoimua = vString._getValueToString(_obj.C_POSITION);
            }
        }
        // The seller side is read from the unit without a null check, so _oUnitModel is required.
        _tenbenban = vString._getValueToString(_oUnitModel.C_NAME);
        _diachibenban = vString._getValueToString(_oUnitModel.C_ADRESS);
        _mstbenban = vString._getValueToString(_oUnitModel.C_TAX_CODE);
        _dienthoaibenban = vString._getValueToString(_oUnitModel.C_PHONE);
        _nguoidaidienbenban = vString._getValueToString(_oUnitModel.C_REPLICENTATIVE);
        _chucvubenban = vString._getValueToString(_oUnitModel.C_POSITION);
        _sohoadonGoc = IXVILIA.LIB.Model.InvoiceModel._replaceSoHoaDon((decimal?)_objInvoiceGoc.C_INVOICE_NUMBER);
        if(_objFormTypeModel!=null)
        {
            _mausoDieuChinh = vString._getValueToString(_objFormTypeModel.C_NUMBER_FORM);
            _kyhieuDieuChinh = vString._getValueToString(_objFormTypeModel.C_SYMBOL);
        }

        // The original form number and symbol come from its release and form type. If the release
        // is not found, the values stored on the invoice are used. If the release is found but its
        // form type is not, both stay empty.
        FormReleaseModel _oFormReleaseModel = _lstFormRelease.Where(p => vString._getValueToString(p.PK_FORM_RELEASE) == vString._getValueToString(_objInvoiceGoc.FK_FORM_RELEASE)).FirstOrDefault();
        if (_oFormReleaseModel != null)
        {
            FormTypeModel _objformtype = _lstFormType.Where(p => vString._getValueToString(p.PK_FORM_TYPE) == _oFormReleaseModel.FK_FORM_TYPE).FirstOrDefault();
            if (_objformtype != null)
            {
                _mausohoadonGoc = vString._getValueToString(_objformtype.C_NUMBER_FORM);
                _kyhieuhoadonGoc = vString._getValueToString(_objformtype.C_SYMBOL);
            }
        }
        else
        {
            _mausohoadonGoc = vString._getValueToString(_objInvoiceGoc.C_NUMBER_FORM);
            _kyhieuhoadonGoc = vString._getValueToString(_objInvoiceGoc.C_SYMBOL);

        }
            

        // The release date printed comes from the release passed in, not from the original
        // invoice's release.
        if (_objFormReleaseModel != null)
        {
            if (_objFormReleaseModel.C_RELEASE_DATE != null)
                _ngayphathanh = _objFormReleaseModel.C_RELEASE_DATE.Value.ToString("dd/MM/yyyy");
        }

        // A null original invoice date leaves day, month and year empty, with no dotted blanks.
        if (_objInvoiceGoc.C_INVOICE_DATE != null)
        {
            _ngayhoadonGoc = _objInvoiceGoc.C_INVOICE_DATE.Value.Day.ToString();
            _thanghoadonGoc = _objInvoiceGoc.C_INVOICE_DATE.Value.Month.ToString();
            _namhoadonGoc = _objInvoiceGoc.C_INVOICE_DATE.Value.Year.ToString();
        }
        List<GoodsRelateInvoiceModel> _lst = new List<GoodsRelateInvoiceModel>();
        // Goods lines of the original invoice supply both the totals and the detail rows.
        _lst = GoodsRelateInvoiceModel._loadDataByInvoice(_objSettings, _objInvoiceGoc);
        // Each figure kind has its own number of decimals. These counts are used both for rounding
        // line amounts and for display.
        int _thanhtienformat = Publib._formatTypeMoney(vString._getValueToString(_objInvoiceGoc.C_STRUCTURE_DECIMAL), "THANH_TIEN", _objSettings, _objInvoiceGoc.C_MONEY_TYPE);
        int _soluongformat = Publib._formatTypeMoney(vString._getValueToString(_objInvoiceGoc.C_STRUCTURE_DECIMAL), "SO_LUONG", _objSettings, _objInvoiceGoc.C_MONEY_TYPE);
        int _tienthueformat = Publib._formatTypeMoney(vString._getValueToString(_objInvoiceGoc.C_STRUCTURE_DECIMAL), "TIEN_THUE", _objSettings, _objInvoiceGoc.C_MONEY_TYPE);
        int _tongtienformat = Publib._formatTypeMoney(vString._getValueToString(_objInvoiceGoc.C_STRUCTURE_DECIMAL), "TONG_TIEN", _objSettings, _objInvoiceGoc.C_MONEY_TYPE);
        // Without goods lines, the totals, tax, payment and amount-in-words fields stay empty.
        if (_lst != null && _lst.Count > 0)
        {
            _tongcong = ConvertObject._convertDecimalDisplayInvoice(_specificCulture, NumberUtils._attemptConvertDecimal(_objInvoiceGoc.C_TOTAL), _thanhtienformat);
            GoodsRelateInvoiceModel _objThueSuat = _lst.Where(p => p.C_VAT != null).FirstOrDefault();
            if (_objThueSuat == null)
                _objThueSuat = new GoodsRelateInvoiceModel();

            decimal _8_tongtien = NumberUtils._attemptConvertDecimal(_lst.Where(p => p.C_VAT == 8 && !p.IsDisCount).Sum(p => NumberUtils.Round(NumberUtils._attemptConvertDecimal(p.C_TOTAL_VAT), _tienthueformat)));
            // Tax is rounded per line before summing. With 0 decimals, two lines of 10.4 give 10 +
            // 10 = 20, not the 21 a rounded sum of 20.8 would give.
            decimal _0_tongtien = NumberUtils._attemptConvertDecimal(_lst.Where(p => p.C_VAT == 0 && !p.IsDisCount).Sum(p => NumberUtils.Round(NumberUtils._attemptConvertDecimal(p.C_TOTAL_VAT), _tienthueformat)));
            decimal _5_tongtien = NumberUtils._attemptConvertDecimal(_lst.Where(p => p.C_VAT == MyConstant._vat5 && !p.IsDisCount).Sum(p => NumberUtils.Round(NumberUtils._attemptConvertDecimal(p.C_TOTAL_VAT), _tienthueformat)));
            decimal _10_tongtien = NumberUtils._attemptConvertDecimal(_lst.Where(p => p.C_VAT == MyConstant._vat10 && !p.IsDisCount).Sum(p => NumberUtils.Round(NumberUtils._attemptConvertDecimal(p.C_TOTAL_VAT), _tienthueformat)));

            // Discount lines are summed the same way, by rate, so they can be subtracted from the
            // regular totals.
            decimal _8_tongtien_giam = NumberUtils._attemptConvertDecimal(_lst.Where(p => p.C_VAT == 8 && p.IsDisCount).Sum(p => NumberUtils.Round(NumberUtils._attemptConvertDecimal(p.C_TOTAL_VAT), _tienthueformat)));
            decimal _0_tongtien_giam = NumberUtils._attemptConvertDecimal(_lst.Where(p => p.C_VAT == 0 && p.IsDisCount).Sum(p => NumberUtils.Round(NumberUtils._attemptConvertDecimal(p.C_TOTAL_VAT), _tienthueformat)));
            decimal _5_tongtien_giam = NumberUtils._attemptConvertDecimal(_lst.Where(p => p.C_VAT == MyConstant._vat5 && p.IsDisCount).Sum(p => NumberUtils.Round(NumberUtils._attemptConvertDecimal(p.C_TOTAL_VAT), _tienthueformat)));
            decimal _10_tongtien_giam = NumberUtils._attemptConvertDecimal(_lst.Where(p => p.C_VAT == MyConstant._vat10 && p.IsDisCount).Sum(p => NumberUtils.Round(NumberUtils._attemptConvertDecimal(p.C_TOTAL_VAT), _tienthueformat)));


            decimal _thanhtien_giam = NumberUtils._attemptConvertDecimal(_lst.Where(p => p.C_VAT == -1 && p.IsDisCount).Sum(p => NumberUtils.Round(NumberUtils._attemptConvertDecimal(p.C_MONEY), _thanhtienformat)));
            decimal _thanhtien_giam_0 = NumberUtils._attemptConvertDecimal(_lst.Where(p => p.C_VAT == 0 && p.IsDisCount).Sum(p => NumberUtils.Round(NumberUtils._attemptConvertDecimal(p.C_MONEY), _thanhtienformat)));
            decimal _thanhtien_giam_5 = NumberUtils._attemptConvertDecimal(_lst.Where(p => p.C_VAT == MyConstant._vat5 && p.IsDisCount).Sum(p => NumberUtils.Round(NumberUtils._attemptConvertDecimal(p.C_MONEY), _thanhtienformat)));
            decimal _thanhtien_giam_10 = NumberUtils._attemptConvertDecimal(_lst.Where(p => p.C_VAT == MyConstant._vat10 && p.IsDisCount).Sum(p => NumberUtils.Round(NumberUtils._attemptConvertDecimal(p.C_MONEY), _thanhtienformat)));

            // Net tax per rate equals regular tax minus discount tax; 1000 of 5% tax with a 100
            // discount gives 900.
            _8_tongtien -= _8_tongtien_giam;
            _0_tongtien -= _0_tongtien_giam;
            _5_tongtien -= _5_tongtien_giam;
            _10_tongtien -= _10_tongtien_giam;

            // The printed tax is the sum of the net 5, 8 and 10 rate amounts.
            decimal _tt = _5_tongtien + _8_tongtien + _10_tongtien;

            _tienthue = ConvertObject._convertDecimalDisplayInvoice(_specificCulture, _tt, _tienthueformat);
            // The total payment and its words are taken from the invoice header, not recomputed
            // from the lines.
            _tongso = ConvertObject._convertDecimalDisplayInvoice(_specificCulture, NumberUtils._attemptConvertDecimal(_objInvoiceGoc.C_TOTAL_PAYMENT), _tongtienformat);
            _sotienbangchu = vString._getValueToString(_objInvoiceGoc.C_TOTAL_PAYMENT_WORD);
        }
       // The reason starts as the local note and is replaced by C_REASON only for a cancellation.
       _lydohuy = vString._getValueToString(_oInvoiceModel.C_LOCAL_NOTE);
       #endregion
       //phan tu hoa đơn điều chỉnh
        #region phan tu hoa đơn điều chỉnh
        string[] arrContentAdjust = new string[] { };
        // The corrected name and address are parsed from _contentAdjust as name;address.
        string _tenbenmuaDungSuaLai = "";
        string _diachibenmuaDungSuaLai = "";
        if (_contentAdjust != "")
        {
            // A non-empty _contentAdjust needs at least one ;, otherwise reading the second part
            // throws. Parts after the second are ignored.
            arrContentAdjust = _contentAdjust.Split(';');
            _tenbenmuaDungSuaLai = arrContentAdjust[0].Trim();
            _diachibenmuaDungSuaLai = arrContentAdjust[1].Trim();
        }
        // Only the fields that differ are listed, with \n between lines. When both differ, both
        // lines appear. When neither differs, both texts stay empty. With an empty _contentAdjust,
        // any non-empty original name or address counts as changed.
        if (!vString._getValueToString(_objInvoiceGoc.C_CUSTOMER_NAME).Trim().Equals(_tenbenmuaDungSuaLai.Trim()) && !vString._getValueToString(_objInvoiceGoc.C_CONTACT_ADRESS).Trim().Equals(_diachibenmuaDungSuaLai.Trim()))
        {
            _noidungsaisot = "- Tên khách hàng: " + vString._getValueToString(_objInvoiceGoc.C_CUSTOMER_NAME).Trim() + "\n- Tên địa chỉ: " + vString._getValueToString(_objInvoiceGoc.C_CONTACT_ADRESS).Trim();
            _noidungDieuChinhdung = "- Tên khách hàng: " + _tenbenmuaDungSuaLai.Trim() + "\n- Tên địa chỉ: " + _diachibenmuaDungSuaLai.Trim();
        }
        else if (!vString._getValueToString(_objInvoiceGoc.C_CUSTOMER_NAME).Trim().Equals(_tenbenmuaDungSuaLai.Trim()))
        {
            // Only the name differs here.
            _noidungsaisot = "- Tên khách hàng: " + vString._getValueToString(_objInvoiceGoc.C_CUSTOMER_NAME).Trim();
            _noidungDieuChinhdung = "- Tên khách hàng: " + _tenbenmuaDungSuaLai.Trim();
        }
        else if (!vString._getValueToString(_objInvoiceGoc.C_CONTACT_ADRESS).Trim().Equals(_diachibenmuaDungSuaLai.Trim()))
        {
            // Only the address differs here.
            _noidungsaisot = "- Tên địa chỉ: " + vString._getValueToString(_objInvoiceGoc.C_CONTACT_ADRESS).Trim();
            _noidungDieuChinhdung = "- Tên địa chỉ: " + _diachibenmuaDungSuaLai.Trim();
        }



        // When the formatted adjusting invoice number is the seven-zero string, dots are printed
        // instead.
        _sohoadonDieuChinh = IXVILIA.LIB.Model.InvoiceModel._replaceSoHoaDon((decimal?)_oInvoiceModel.C_INVOICE_NUMBER) != "0000000" ? IXVILIA.LIB.Model.InvoiceModel._replaceSoHoaDon((decimal?)_oInvoiceModel.C_INVOICE_NUMBER) : ".......";

        if (_oInvoiceModel.C_INVOICE_DATE != null)
        {
            _ngayDieuChinh = _oInvoiceModel.C_INVOICE_DATE.Value.Day.ToString();
            _thangDieuChinh = _oInvoiceModel.C_INVOICE_DATE.Value.Month.ToString();
            _namDieuChinh = _oInvoiceModel.C_INVOICE_DATE.Value.Year.ToString();
        }
        else
        {
            _ngayDieuChinh = "...";
            _thangDieuChinh = "...";
            _namDieuChinh = ".....";
        }
        // The local note of the adjusting invoice also fills the error-acknowledgement field.
        _noidungghinhansaisot = vString._getValueToString(_oInvoiceModel.C_LOCAL_NOTE);

        #region nội dung hủy
        // For a cancellation, lydohuy shows C_REASON instead of the local note.
        if (_isInvoiceDelete)
            _lydohuy = vString._getValueToString(_oInvoiceModel.C_REASON);
        #endregion
        #endregion



        // As in _exportToDoc, the Rows.Add array fills these columns by position; SoVB receives
        // _mauvanbangoc, and ngay, thang, nam receive the reference date.
        DataTable _dtInformation = new DataTable("Infomation");
        _dtInformation.Columns.Add("id", typeof(int));
        _dtInformation.Columns.Add("SoVB");
        _dtInformation.Columns.Add("ngay");
        _dtInformation.Columns.Add("thang");
        _dtInformation.Columns.Add("nam");
        _dtInformation.Columns.Add("tenbenmua");
        _dtInformation.Columns.Add("diachibenmua");
        _dtInformation.Columns.Add("mstbenmua");
        _dtInformation.Columns.Add("dienthoaibenmua");
        _dtInformation.Columns.Add("tennguoimua");
        _dtInformation.Columns.Add("chucvunguoimua");
        _dtInformation.Columns.Add("tenbenban");
        _dtInformation.Columns.Add("diachibenban");
        _dtInformation.Columns.Add("mstbenban");
        _dtInformation.Columns.Add("dienthoaibenban");
        _dtInformation.Columns.Add("nguoidaidienbenban");
        _dtInformation.Columns.Add("chucvubenban");
        _dtInformation.Columns.Add("sohoadonGoc");
        _dtInformation.Columns.Add("mausohoadonGoc");
        _dtInformation.Columns.Add("kyhieuhoadonGoc");
        _dtInformation.Columns.Add("ngayhoadonGoc");
        _dtInformation.Columns.Add("thanghoadonGoc");
        _dtInformation.Columns.Add("namhoadonGoc");
        _dtInformation.Columns.Add("noidungsaisot");
        _dtInformation.Columns.Add("noidungDieuChinhdung");
        _dtInformation.Columns.Add("sohoadonDieuChinh");
        _dtInformation.Columns.Add("mausoDieuChinh");
        _dtInformation.Columns.Add("kyhieuDieuChinh");
        _dtInformation.Columns.Add("ngayDieuChinh");
        _dtInformation.Columns.Add("thangDieuChinh");
        _dtInformation.Columns.Add("namDieuChinh");
        _dtInformation.Columns.Add("noidungghinhansaisot");
        _dtInformation.Columns.Add("tongcong");
        _dtInformation.Columns.Add("tienthue");
        _dtInformation.Columns.Add("tongso");
        _dtInformation.Columns.Add("sotienbangchu");
        _dtInformation.Columns.Add("ngayphathanh");
        _dtInformation.Columns.Add("lydohuy");

        // A single master row with id 1, which every detail row points to.
        _dtInformation.Rows.Add(new object[] { 1, _mauvanbangoc, _ngaybaocao, _thangbaocao, _nambaocao, _tenbenmua, _diachibenmua, _mstbenmua, _dienthoaibenmua, _tennguoimua, _chucvunguoimua, _tenbenban, _diachibenban, _mstbenban, _dienthoaibenban, _nguoidaidienbenban, _chucvubenban, _sohoadonGoc, _mausohoadonGoc, _kyhieuhoadonGoc, _ngayhoadonGoc, _thanghoadonGoc, _namhoadonGoc, _noidungsaisot, _noidungDieuChinhdung, _sohoadonDieuChinh, _mausoDieuChinh, _kyhieuDieuChinh, _ngayDieuChinh, _thangDieuChinh, _namDieuChinh, _noidungghinhansaisot, _tongcong, _tienthue, _tongso, _sotienbangchu, _ngayphathanh, _lydohuy });



        //Detail
        DataTable _dtLstMau = new DataTable("lst");
        // Detail rows for the lst region, one per goods line in list order.
        _dtLstMau.Columns.Add("pId", typeof(int));
        _dtLstMau.Columns.Add("stt");
        _dtLstMau.Columns.Add("TenHHDV");
        _dtLstMau.Columns.Add("Donvitinh");
        _dtLstMau.Columns.Add("Soluong");
        _dtLstMau.Columns.Add("Dongia");
        _dtLstMau.Columns.Add("Thanhtien");
        if (_lst != null && _lst.Count > 0)
        {
            foreach (GoodsRelateInvoiceModel arr in _lst) //lap tu mang hang hoa
            {
                string _soluong = "";
                string _dongia = "";
                string _thanhtien = "";
                // Quantity, price and amount print blank when null or not above zero, so negative
                // values print blank too.
                if (arr.C_NUMBER != null && arr.C_NUMBER > 0)
                    _soluong = ConvertObject._convertDecimalDisplayInvoice(_specificCulture, NumberUtils._attemptConvertDecimal(arr.C_NUMBER), _soluongformat);
                if (arr.C_PRICE != null && arr.C_PRICE > 0)
                    _dongia = ConvertObject._convertDecimalDisplayInvoice(_specificCulture, NumberUtils._attemptConvertDecimal(arr.C_PRICE), _thanhtienformat);
                if (arr.C_MONEY != null && arr.C_MONEY > 0)
                    _thanhtien = ConvertObject._convertDecimalDisplayInvoice(_specificCulture, NumberUtils._attemptConvertDecimal(arr.C_MONEY), _thanhtienformat);

                // Every row carries pId 1 to attach to the single master row; stt comes from the
                // line's C_ORDER.
                _dtLstMau.Rows.Add(new object[] { 1, NumberUtils._attemptConvertInt(arr.C_ORDER), vString._getValueToString(arr.C_GOODS_NAME), vString._getValueToString(arr.C_CAL_UNIT), _soluong, _dongia, _thanhtien });
            }
        }
        _ds.Tables.Add(_dtInformation);
        _ds.Tables.Add(_dtLstMau);
        // This unnamed relation id to pId nests the lst region inside Infomation.
        _ds.Relations.Add(_dtInformation.Columns["id"], _dtLstMau.Columns["pId"]);
        _doc.MailMerge.ExecuteWithRegions(_ds);
        // There is no folder fallback here: a pathFileName without .docx writes no file.
        if (pathFileName.Contains(".docx"))//dành cho xuất file hóa đơn điều chỉnh
            _doc.Save(pathFileName, Aspose.Words.SaveFormat.Docx);
    }
    }
}
