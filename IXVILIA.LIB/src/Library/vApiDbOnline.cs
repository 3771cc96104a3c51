/*
 * Pairs the fixed base address of the online database endpoints with the config request model, in
 * which router and the action constant name the target, settings travels alongside, and para
 * carries the single string argument bien1.
 */
namespace IXVILIA.LIB.Library
{
    using System.Xml.Serialization;
    public class vApiDbOnline
    {
        public static string link_api_db_online { get { return "http://localhost:61339/api/ihd/"; } }

        public class ConfigModel
        {
            public const string _loadDataByName = "_loadDataByName";
            public static string router { get { return "config"; } }
            public objSettings settings { get; set; }
            public vApiDbOnline.parameters para { get; set; }
        }
        public class parameters
        {
            public string bien1 { get; set; }
        }
    }
}
