// Stand-in for MetroFramework's MetroForm (MetroFramework.Forms): a plain WinForms Form with the
// two members the program's designer sets.
using System.Windows.Forms;

namespace MetroFramework.Forms
{
    public class MetroForm : Form
    {
        /// <summary>Shows the Metro title strip; the plain Form keeps its own caption.</summary>
        public bool DisplayHeader { get; set; } = true;

        /// <summary>Lets the user resize the window.</summary>
        public bool Resizable
        {
            get { return FormBorderStyle == FormBorderStyle.Sizable; }
            set { FormBorderStyle = value ? FormBorderStyle.Sizable : FormBorderStyle.FixedSingle; }
        }
    }
}
