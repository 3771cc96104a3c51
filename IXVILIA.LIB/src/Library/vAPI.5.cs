namespace IXVILIA.LIB.Library
{
    public partial class vAPI
    {
    }
}
