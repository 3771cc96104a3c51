/*
 * Builds preconfigured DevExpress repository editors for grid columns: memo and check editors,
 * numeric text editors with a fixed number of decimals, and masked text editors for date-like
 * input. Each call returns a new instance, so editors are shared between columns only when a
 * caller reuses one.
 */
using DevExpress.Data;
using DevExpress.XtraEditors;
using DevExpress.XtraEditors.Controls;
using DevExpress.XtraEditors.Repository;
using DevExpress.XtraEditors.ViewInfo;
using DevExpress.XtraGrid;
using DevExpress.XtraGrid.Columns;
using DevExpress.XtraGrid.Repository;
using DevExpress.XtraGrid.Views.Grid;
using DevExpress.XtraGrid.Views.Layout;
using IXVILIA.LIB.Message;
using IXVILIA.LIB.Model;
using System.Windows.Forms;


namespace IXVILIA.LIB.Library
{
    public class vRepository
    {
        public static RepositoryItemMemoEdit _rpMemoEdit()
        {
            RepositoryItemMemoEdit rpMemoEdit = new RepositoryItemMemoEdit();
            rpMemoEdit.Name = "rpMemoEdit";
            return rpMemoEdit;
        }
        public static RepositoryItemCheckEdit _rpCheck()
        {
            RepositoryItemCheckEdit _repositoryItemCheckEdit = new RepositoryItemCheckEdit();
            _repositoryItemCheckEdit.AutoHeight = false;
            _repositoryItemCheckEdit.Name = "rpCheck";
            return _repositoryItemCheckEdit;
        }

        public static RepositoryItemTextEdit _maskInteger()
        {
            // "n0" is a numeric mask with no decimal places, so input is limited to whole numbers.
            string _mask = "n" + 0;
            RepositoryItemTextEdit _repositoryItemTextEdit = new RepositoryItemTextEdit();
            _repositoryItemTextEdit.AllowMouseWheel = false;
            // Null input is refused, and the mouse wheel cannot change the value, so scrolling
            // over a grid does not edit cells.
            _repositoryItemTextEdit.AllowNullInput = DevExpress.Utils.DefaultBoolean.False;
            _repositoryItemTextEdit.AutoHeight = false;
            _repositoryItemTextEdit.Mask.EditMask = _mask;
            _repositoryItemTextEdit.Mask.IgnoreMaskBlank = false;
            _repositoryItemTextEdit.Mask.MaskType = DevExpress.XtraEditors.Mask.MaskType.Numeric;
            // UseMaskAsDisplayFormat makes the cell show its value in the edit mask's format even
            // when it is not being edited.
            _repositoryItemTextEdit.Mask.PlaceHolder = '0';
            _repositoryItemTextEdit.Mask.SaveLiteral = false;
            _repositoryItemTextEdit.Mask.UseMaskAsDisplayFormat = true;
            return _repositoryItemTextEdit;
        }
        public static RepositoryItemTextEdit _rpDecimal(int _number)
        {
            // _number sets the decimal places: 2 gives "n2", so 1234.5 shows as 1,234.50, with the
            // current culture's separators.
            string _mask = "n" + _number;
            RepositoryItemTextEdit _repositoryItemTextEdit = new RepositoryItemTextEdit();
            _repositoryItemTextEdit.AllowMouseWheel = false;
            _repositoryItemTextEdit.AllowNullInput = DevExpress.Utils.DefaultBoolean.False;
            _repositoryItemTextEdit.AutoHeight = false;
            _repositoryItemTextEdit.Mask.EditMask = _mask;
            _repositoryItemTextEdit.Mask.IgnoreMaskBlank = false;
            _repositoryItemTextEdit.Mask.MaskType = DevExpress.XtraEditors.Mask.MaskType.Numeric;
            _repositoryItemTextEdit.Mask.PlaceHolder = '0';
            _repositoryItemTextEdit.Mask.SaveLiteral = false;
            _repositoryItemTextEdit.Mask.UseMaskAsDisplayFormat = true;
            _repositoryItemTextEdit.Name = "rpDecimal";
            return _repositoryItemTextEdit;
        }
        public static RepositoryItemTextEdit _maskDatetime(string mask)
        {
            // Null, empty or unrecognised formats keep the dd/MM/yyyy mask.
            string _mask = "00/00/9999";
            switch (vString._getValueToString(mask))
            {
                case "dd/MM/yyyy":
                    _mask = "00/00/9999";
                    break;
                case "MM/yyyy":
                    _mask = "00/9999";
                    break;
                case "yyyy":
                    _mask = "9999";
                    break;
            }


            RepositoryItemTextEdit _repositoryItemTextEdit = new RepositoryItemTextEdit();
            // A simple mask checks only the digit pattern, where 0 is a required digit and 9 an
            // optional one. It does not check that day and month are valid, so 99/99/1234 passes.
            _repositoryItemTextEdit.Mask.MaskType = DevExpress.XtraEditors.Mask.MaskType.Simple;
            _repositoryItemTextEdit.Mask.EditMask = _mask;
            return _repositoryItemTextEdit;
        }
    }
}
