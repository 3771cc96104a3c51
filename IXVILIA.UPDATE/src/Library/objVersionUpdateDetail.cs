/*
 * Two plain holders: a file entry with a name, a path and an ordering number, and a script entry
 * that holds one script text. Name and path start as empty strings rather than null, so reading
 * them before they are set never yields null, and Order defaults to 0.
 */
namespace IXVILIA.UPDATE.Library
{
    public class objVersionUpdateDetail
    {
        private string _strFileName = string.Empty;
        public string FileName
        {
            get
            {
                return this._strFileName;
            }
            set
            {
                this._strFileName = value;
            }
        }      

        private string _strFilePath = string.Empty;
        public string FilePath
        {
            get
            {
                return this._strFilePath;
            }
            set
            {
                this._strFilePath = value;
            }
        }

        public int Order { get; set; }

        public objVersionUpdateDetail()
        {
        }

        /// <summary>
        /// Sets only name and path; Order keeps its default of 0 until it is assigned.
        /// </summary>
        public objVersionUpdateDetail(string sFileName,string sFilePath)
        {
            this._strFileName = sFileName;
            this._strFilePath = sFilePath;
        }
    }

    public class objScriptUpdateDetail
    {
        private string _strScriptUpdate = string.Empty;
        public string ScriptUpdate
        {
            get
            {
                return this._strScriptUpdate;
            }
            set
            {
                this._strScriptUpdate = value;
            }
        }
        /// <summary>
        /// This is the only constructor, so objScriptUpdateDetail has no parameterless one;
        /// Xml.CreateListObject cannot build it through Activator.CreateInstance, and it can only
        /// be created with its script text.
        /// </summary>
        public objScriptUpdateDetail(string sScriptUpdate)
        {
            this._strScriptUpdate = sScriptUpdate;
        }        
    }
}
