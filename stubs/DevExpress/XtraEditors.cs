// Stand-in for DevExpress.XtraEditors (SimpleButton, TextEdit, LabelControl, GridLookUpEdit and the
// repository editors) as used by 007 IXVILIA.LIB (MessageConfirmPass, vSelectBox). The controls
// derive from the nearest WinForms control; GridLookUpEdit looks the display text up in its list.
using System;
using System.Collections;
using System.Windows.Forms;
using DevExpress.Utils;
using DevExpress.XtraEditors.Controls;
using DevExpress.XtraGrid.Views.Grid;

namespace DevExpress.XtraEditors.Controls
{
    public enum BorderStyles { Default, NoBorder, Simple, Flat, HotFlat, UltraFlat, Style3D, Office2003 }
    public enum TextEditStyles { Standard, DisableTextEditor, HideTextEditor }
}

namespace DevExpress.XtraEditors.Mask
{
    public enum MaskType { None, Numeric, Simple, RegEx, DateTime }

    public class MaskProperties
    {
        public string EditMask { get; set; }
        public MaskType MaskType { get; set; }
        public bool IgnoreMaskBlank { get; set; } = true;
        public char PlaceHolder { get; set; } = '_';
        public bool SaveLiteral { get; set; } = true;
        public bool UseMaskAsDisplayFormat { get; set; }
    }
}

namespace DevExpress.XtraEditors.ViewInfo { public class BaseEditViewInfo { } }
namespace DevExpress.XtraGrid.Repository { public class RepositoryItemGridLookUpEditBase : DevExpress.XtraEditors.Repository.RepositoryItem { } }

namespace DevExpress.XtraEditors
{
    public enum PopupFilterMode { Default, StartsWith, Contains }

    public class SimpleButton : Button
    {
        public AppearanceObject Appearance { get; } = new AppearanceObject();
        public AppearanceObject AppearanceHovered { get; } = new AppearanceObject();
        public AppearanceObject AppearancePressed { get; } = new AppearanceObject();
        public BorderStyles ButtonStyle { get; set; }
    }

    public class LabelControl : Label
    {
        public AppearanceObject Appearance { get; } = new AppearanceObject();
    }

    public class TextEdit : TextBox
    {
        public TextEdit() { Properties = new DevExpress.XtraEditors.Repository.RepositoryItemTextEdit(this); }
        public DevExpress.XtraEditors.Repository.RepositoryItemTextEdit Properties { get; private set; }
        public object EditValue { get { return Text; } set { Text = value == null ? "" : value.ToString(); } }
    }

    public class GridLookUpEdit : ComboBox
    {
        public DevExpress.XtraEditors.Repository.RepositoryItemGridLookUpEdit Properties { get; } = new DevExpress.XtraEditors.Repository.RepositoryItemGridLookUpEdit();
        public object EditValue { get; set; }
    }
}

namespace DevExpress.XtraEditors.Repository
{
    public class RepositoryItem
    {
        public string Name { get; set; }
        public bool AutoHeight { get; set; }
        public AppearanceObject Appearance { get; } = new AppearanceObject();
    }

    public class RepositoryItemTextEdit : RepositoryItem
    {
        private readonly TextBox _owner;
        private char _passwordChar;
        public RepositoryItemTextEdit() { }
        internal RepositoryItemTextEdit(TextBox owner) { _owner = owner; }
        public char PasswordChar { get { return _passwordChar; } set { _passwordChar = value; if (_owner != null) _owner.PasswordChar = value; } }
        public int MaxLength { get { return _owner != null ? _owner.MaxLength : 0; } set { if (_owner != null) _owner.MaxLength = value; } }
        public bool AllowMouseWheel { get; set; }
        public DefaultBoolean AllowNullInput { get; set; }
        public DevExpress.XtraEditors.Mask.MaskProperties Mask { get; } = new DevExpress.XtraEditors.Mask.MaskProperties();
    }

    public class RepositoryItemCheckEdit : RepositoryItem { }
    public class RepositoryItemMemoEdit : RepositoryItemTextEdit { }

    public class RepositoryItemGridLookUpEdit : RepositoryItem
    {
        public GridView View { get; } = new GridView();
        public object DataSource { get; set; }
        public string DisplayMember { get; set; }
        public string ValueMember { get; set; }
        public PopupFilterMode PopupFilterMode { get; set; }
        public TextEditStyles TextEditStyle { get; set; }
        public bool ImmediatePopup { get; set; }
        public DefaultBoolean AllowNullInput { get; set; }

        /// <summary>Display text of the list item whose ValueMember equals the key ("" when none).</summary>
        public string GetDisplayTextByKeyValue(object keyValue)
        {
            IEnumerable _lst = DataSource as IEnumerable;
            if (_lst == null) return "";
            foreach (object o in _lst)
            {
                var valueProperty = o.GetType().GetProperty(ValueMember ?? "");
                var displayProperty = o.GetType().GetProperty(DisplayMember ?? "");
                if (valueProperty != null && Equals(Convert.ToString(valueProperty.GetValue(o, null)), Convert.ToString(keyValue)))
                    return displayProperty == null ? "" : Convert.ToString(displayProperty.GetValue(o, null));
            }
            return "";
        }
    }
}
