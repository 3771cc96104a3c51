// Copy of IXVILIA.UPDATE.Library.objUpdateVersion: the version log item, for Program.Main.
namespace IXVILIA.GETVERSION.Library
{
    public class objUpdateVersion
    {
        public string version_start { get; set; }
        public string version_end { get; set; }
        public bool auto_update { get; set; }
        public string link_update { get; set; }
        public string status_update { get; set; }
        public string major_version { get; set; }
    }
}
