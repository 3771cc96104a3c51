/*
 * Strongly typed access to the part's resources (Properties/Resources.resx): the signature-tick image that
 * _createSign and _createSignNguoiMua place beside the signer's name.
 */
namespace IXVILIA.REPORT.Properties
{
    internal class Resources
    {
        private static global::System.Resources.ResourceManager resourceMan;

        internal static global::System.Resources.ResourceManager ResourceManager
        {
            get
            {
                if (resourceMan == null) resourceMan = new global::System.Resources.ResourceManager("IXVILIA.REPORT.Properties.Resources", typeof(Resources).Assembly);
                return resourceMan;
            }
        }

        internal static global::System.Drawing.Bitmap chukydientu
        {
            get { return (global::System.Drawing.Bitmap)ResourceManager.GetObject("chukydientu"); }
        }
    }
}
