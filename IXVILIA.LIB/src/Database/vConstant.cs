/*
 * vConstant: the ConnectionType values objConnectionType recognises.
 */
namespace IXVILIA.LIB.Library
{
    public static class vConstant
    {
        public const string constant_ConnectionType_MySqlServer = "MySqlServer";
        public const string constant_ConnectionType_SqlServer = "SqlServer";
    }
}
