/*
 * Appends text to a log file, creating the folder first when it is missing.
 */
using System.IO;

namespace IXVILIA.SocketServer.Library
{
    public partial class vLogs
    {
        /// <summary>
        /// The path is built by plain concatenation, so _pathFolder must end with a separator.
        /// </summary>
        public static void _writeFileText(string _pathFolder, string _fileName, string _content)
        {
            if (!Directory.Exists(_pathFolder))
                Directory.CreateDirectory(_pathFolder);
            // ghi nội dung ra file
            using (StreamWriter outputFile = new StreamWriter(_pathFolder + _fileName, true))
            {
                outputFile.Write(_content);
            }
        }

    }
}
