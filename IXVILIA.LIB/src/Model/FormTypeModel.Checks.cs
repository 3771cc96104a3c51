/*
 * Computes where the seller and buyer signature boxes lie on a DevExpress report template, and
 * keeps form-type rows consistent in the database. The two layout methods read the report's page
 * size, margins, named bands and a named panel, scale the panel edges and join six integers with
 * semicolons; an empty string means the panel was not found. The database methods pick MySQL or
 * SQL Server from the connection type string, open a fresh entity context per call, and do nothing
 * for any other type.
 */
using System;
using System.Linq;
using System.Data;
using IXVILIA.LIB.Library;
using IXVILIA.LIB.Database.MySql;
using IXVILIA.LIB.Database.SqlServer;
using DevExpress.XtraReports.UI;
namespace IXVILIA.LIB.Model
{
    public partial class FormTypeModel: mysql_t_ihd_form_type,ICloneable
    {
        /// <summary>
        /// Returns width;heigth;MarginBottom;height;width_A5;heigth_A5 for the panel named pnCKS,
        /// or an empty string if there is no such panel. Horizontal values take a panel edge minus
        /// the right margin, each divided by the printable width over 595 in the A4 block or over
        /// 420 in the A5 block. Example: page width 850 with margins of 100 gives a printable width
        /// of 650, so a right edge of 500 yields 500/1.092 - 100/1.092, about 366.
        /// </summary>
        public static string _getSignSeller(XtraReport _oXtraReport, FormTypeModel _oFormTypeMod)
        {
            string _str = "";
            XRPanel _panel = (XRPanel)_oXtraReport.FindControl("pnCKS", true);
            if (_panel != null)
            {
                //Lấy theo control
                float _PageHeaderHeight = 0;
                SubBand _PageHeader = (SubBand)_oXtraReport.FindControl("subBand1", true);
                if (_PageHeader != null)
                    _PageHeaderHeight = _PageHeader.HeightF;

                // For multi-page templates the ReportFooter band's height replaces the subBand1
                // height as the base for the vertical values; if that footer is absent, the
                // subBand1 height stays.
                if (NumberUtils._attemptConvertBool(_oFormTypeMod.C_IS_MULTI_PAGES))
                {
                    ReportFooterBand _PageFooter = (ReportFooterBand)_oXtraReport.FindControl("ReportFooter", true);
                    if (_PageFooter != null)
                        _PageHeaderHeight = _PageFooter.HeightF;
                }

                float _pagewidth = _oXtraReport.PageWidth;
                float _pageheigth = _oXtraReport.PageHeight;

                float _right = _oXtraReport.Margins.Right;
                float _left = _oXtraReport.Margins.Left;
                float _Xpainel = _panel.LeftF;
                float _Ypainel = _panel.TopF;
                float _panelbottom = _panel.BottomF;

                float _PageWidth = _oXtraReport.PageWidth - _right - _left;
                //Tinh theo kho A4
                float _panelRight = _panel.RightF;
                float _width = ((_panelRight / (_PageWidth / 595)) - (_right / (_PageWidth / 595)));
                float _heigth = ((_Xpainel / (_PageWidth / 595)) - (_right / (_PageWidth / 595)));

                //Tinh theo kho A5
                float _width_A5 = ((_panelRight / (_PageWidth / 420)) - (_right / (_PageWidth / 420)));
                float _heigth_A5 = ((_Xpainel / (_PageWidth / 420)) - (_right / (_PageWidth / 420)));

                // The vertical scale uses the full page width, not the printable width. Example: a
                // band 170 high on a page 850 wide gives 170/(850/595) = 119, then _height =
                // 119/3.4 = 35 and _MarginBottom = 119 - 35 - 25 = 59.
                float _footerHeigth = _PageHeaderHeight / (_pagewidth / 595);
                double _height = (_footerHeigth / 3.4);

                double _MarginBottom = (_footerHeigth - _height - 25) ;
                // Multi-page templates take a larger share of the band, 119/2.9 ≈ 41 in the
                // example, and drop the 25 offset, giving about 78.
                if (NumberUtils._attemptConvertBool(_oFormTypeMod.C_IS_MULTI_PAGES))
                {
                    _height = (_footerHeigth / 2.9);
                    _MarginBottom = (_footerHeigth - _height);
                }
                // Each value passes through NumberUtils._attemptConvertInt before formatting;
                // callers split on this field order, which differs from the buyer string.
                _str = vString._getValueToString(NumberUtils._attemptConvertInt(_width)) + ";" +
                            vString._getValueToString(NumberUtils._attemptConvertInt(_heigth)) + ";" +
                            vString._getValueToString(NumberUtils._attemptConvertInt(_MarginBottom)) + ";" +
                            vString._getValueToString(NumberUtils._attemptConvertInt(_height)) + ";" +
                            vString._getValueToString(NumberUtils._attemptConvertInt(_width_A5)) + ";" +
                            vString._getValueToString(NumberUtils._attemptConvertInt(_heigth_A5));
            }

            return _str;
        }
        /// <summary>
        /// Returns X;Y;MarginBottom;height;width;heigth for the buyer panel, looked up as
        /// pnSignNguoiMua and then as pnSignBuyer, or an empty string if neither exists. Unlike the
        /// seller, X, Y and height are fixed rather than read from the panel: X is the left margin
        /// plus 10, Y is 300 and height is 53.
        /// </summary>
        public static string _getSignBuyer(XtraReport _oXtraReport)
        {
            string _str = "";
            XRPanel _panel = (XRPanel)_oXtraReport.FindControl("pnSignNguoiMua", true);
            if (_panel == null)
                _panel = (XRPanel)_oXtraReport.FindControl("pnSignBuyer", true);

            if (_panel != null)
            {
                //Lấy theo control
                float _PageHeaderHeight = 0;
                SubBand _PageHeader = (SubBand)_oXtraReport.FindControl("subBand1", true);
                if (_PageHeader != null)
                    _PageHeaderHeight = _PageHeader.HeightF;

                float _pagewidth = _oXtraReport.PageWidth;
                float _pageheigth = _oXtraReport.PageHeight;

                float _right = _oXtraReport.Margins.Right;
                float _left = _oXtraReport.Margins.Left;
                float _Xpainel = _panel.LeftF;
                float _Ypainel = _panel.TopF;
                float _panelbottom = _panel.BottomF;

                var _pageWidth = _oXtraReport.PageWidth - _right - _left;

                var _X = _left + 10;
                float _Y = 300;
                //Tinh theo kho A4
                float _panelRight = _panel.RightF;
                // Both values scale by the printable width over 420.
                float _width = ((_panelRight / (_pageWidth / 420)) - (_right / (_pageWidth / 420)));
                float _heigth = ((_Xpainel / (_pageWidth / 420)) - (_right / (_pageWidth / 420)));

                float _footerHeigth = _PageHeaderHeight / (_pagewidth / 595);
                double _height = (53);

                // Example: a bottom margin of 40 gives 40 + 53 + 25 = 118.
                double _MarginBottom = _oXtraReport.Margins.Bottom + _height + 25;

                _str = vString._getValueToString(NumberUtils._attemptConvertInt(_X)) + ";" +
                            vString._getValueToString(NumberUtils._attemptConvertInt(_Y)) + ";" +
                            vString._getValueToString(NumberUtils._attemptConvertInt(_MarginBottom)) + ";" +
                            vString._getValueToString(NumberUtils._attemptConvertInt(_height)) + ";" +
                            vString._getValueToString(NumberUtils._attemptConvertInt(_width)) + ";" +
                            vString._getValueToString(NumberUtils._attemptConvertInt(_heigth));
            }
            return _str;
        }
        /// <summary>
        /// Renumbers every other form type whose C_ORDER is at or above obj's, consecutively from
        /// obj.C_ORDER + 1 in their current order, so obj keeps its slot; rows below are untouched.
        /// Example: obj at 3 with others at 3, 4 and 7 gives 4, 5 and 6. obj's own row is excluded
        /// by key and is not saved here.
        /// </summary>
        public static void _orderData(objSettings _objSettings, FormTypeModel obj)
        {
            try
            {
                switch (_objSettings._oConnectionType.ConnectionType)
                {
                    case "MySqlServer":
                        var obMysql = new mysql_ihoadonEntities(_objSettings._oConnectionType);
                        var lstMysql = obMysql.mysql_t_ihd_form_type.Where(p => p.C_ORDER >= obj.C_ORDER && p.PK_FORM_TYPE != obj.PK_FORM_TYPE).OrderBy(p => p.C_ORDER).ToList();
                        if (lstMysql != null && lstMysql.Count > 0)
                        {
                            int _intOrder =obj.C_ORDER;
                            // The pre-increment gives the first shifted row obj.C_ORDER + 1; the
                            // tracked entities change in place, so SaveChanges writes them.
                            lstMysql.Select(itemUpdate => itemUpdate).ToList().ForEach(p => p.C_ORDER = ++_intOrder);
                            obMysql.SaveChanges();
                        } break;

                    case "SqlServer":
                        var obSqlServer = new mssql_ihoadonEntities(_objSettings._oConnectionType);
                        var lstSql = obSqlServer.mssql_t_ihd_form_type.Where(p => p.C_ORDER >= obj.C_ORDER && p.PK_FORM_TYPE != obj.PK_FORM_TYPE).OrderBy(p => p.C_ORDER).ToList();
                        if (lstSql != null && lstSql.Count > 0)
                        {
                            int _intOrder = obj.C_ORDER;
                            lstSql.Select(itemUpdate => itemUpdate).ToList().ForEach(p => p.C_ORDER = ++_intOrder);
                            obSqlServer.SaveChanges();
                        }
                        break;
                }
            }
            catch (Exception) { throw; }
        }
        /// <summary>
        /// Returns true when a row with a different key already has _obj's C_NUMBER_FORM; the
        /// symbol is not compared here, unlike _checkExistNumberForm.
        /// </summary>
        public static bool _checkExistCode(objSettings _objSettings, FormTypeModel _obj)
        {
            bool _result = false;
            try
            {
                switch (_objSettings._oConnectionType.ConnectionType)
                {
                    case "MySqlServer":
                        var obMysql = new mysql_ihoadonEntities(_objSettings._oConnectionType);
                        var obMysqladonByCode = obMysql.mysql_t_ihd_form_type.Where(p => p.PK_FORM_TYPE != _obj.PK_FORM_TYPE && p.C_NUMBER_FORM == _obj.C_NUMBER_FORM).FirstOrDefault();
                        if (obMysqladonByCode != null)
                            _result = true;
                        break;
                    case "SqlServer":
                        var obSqlServer = new mssql_ihoadonEntities(_objSettings._oConnectionType);
                        // When the key converts to an empty string, a new GUID is compared
                        // instead, so no existing row is excluded and any row with the same number
                        // counts as a clash.
                        string _PK_FORM_TYPE= vString._getValueToString(_obj.PK_FORM_TYPE).Length>0? vString._getValueToString(_obj.PK_FORM_TYPE):System.Guid.NewGuid().ToString();
                        var obSqlAdonByCode = obSqlServer.mssql_t_ihd_form_type.Where(p => p.PK_FORM_TYPE != _PK_FORM_TYPE  && p.C_NUMBER_FORM == _obj.C_NUMBER_FORM).FirstOrDefault();
                        if (obSqlAdonByCode != null)
                            _result = true;
                        break;
                }
            }
            catch (Exception) { throw; }
            return _result;
        }
        /// <summary>
        /// Returns true when another row has the same number form and symbol (_strKyHieu),
        /// excluding the row keyed _PkFormType.
        /// </summary>
        public static bool _checkExistNumberForm(objSettings _objSettings, string _NumberForm,string _PkFormType,string _strKyHieu)
        {
            bool _result = false;
            try
            {
                switch (_objSettings._oConnectionType.ConnectionType)
                {
                    case "MySqlServer":
                        var obMysql = new mysql_ihoadonEntities(_objSettings._oConnectionType);
                        var obMysqladonByCode = obMysql.mysql_t_ihd_form_type.Where(p => p.C_NUMBER_FORM == _NumberForm && p.PK_FORM_TYPE != _PkFormType && p.C_SYMBOL==_strKyHieu).FirstOrDefault();
                        // When users log in per seller, the first result is replaced by one
                        // limited to rows whose FK_ACCOUNT equals the configured UserName, so
                        // clashes count only within that account.
                        if (_objSettings._oSystemPara.IsLoginBySeller)
                            obMysqladonByCode = obMysql.mysql_t_ihd_form_type.Where(p => p.C_NUMBER_FORM == _NumberForm && p.PK_FORM_TYPE != _PkFormType && p.C_SYMBOL == _strKyHieu && p.FK_ACCOUNT == _objSettings._oServerConfigHoaDon.UserName).FirstOrDefault();
                        if (obMysqladonByCode != null)
                            _result = true;
                        break;
                    case "SqlServer":
                        var obSqlServer = new mssql_ihoadonEntities(_objSettings._oConnectionType);
                        var obSqlAdonByCode = obSqlServer.mssql_t_ihd_form_type.Where(p => p.C_NUMBER_FORM == _NumberForm && p.PK_FORM_TYPE != _PkFormType && p.C_SYMBOL == _strKyHieu).FirstOrDefault();
                        // Same per-account restriction as the MySQL branch.
                        if (_objSettings._oSystemPara.IsLoginBySeller)
                            obSqlAdonByCode = obSqlServer.mssql_t_ihd_form_type.Where(p => p.C_NUMBER_FORM == _NumberForm && p.PK_FORM_TYPE != _PkFormType && p.C_SYMBOL == _strKyHieu && p.FK_ACCOUNT == _objSettings._oServerConfigHoaDon.UserName).FirstOrDefault();
                        if (obSqlAdonByCode != null)
                            _result = true;
                        break;
                }
            }
            catch (Exception) { throw; }
            return _result;
        }
    }
}
