/*
 * Describes a version response: a status string, a message and a nested DataOut payload that holds
 * version, auto, version_info, link_update and time, all as strings. Every member is a plain
 * get/set property over a private field with no checks, so any value, including null, is stored
 * exactly as given.
 */
using IXVILIA.SocketServer.Library;

namespace IXVILIA.SocketServer.API.Output
{
    class objGetVersion
    {
        #region khai báo biến
        private string _status;
        private string _message;
        private DataOut _data;
        #endregion

        public string status
        {
            get { return _status; }
            set { _status = value; }
        }
        public string message
        {
            get { return _message; }
            set { _message = value; }
        }
        public DataOut data
        {
            get { return _data; }
            set { _data = value; }
        }
        /// <summary>
        /// Its constructor sets nothing, so each field stays null until assigned, and readers get
        /// null for any part of the payload left unfilled.
        /// </summary>
        public class DataOut
        {
            #region khai báo biến
            private string _version;
            private string _auto;
            private string _version_info;
            private string _link_update;
            private string _time;
            #endregion

            #region public method

            public string version
            {
                get { return _version; }
                set { _version = value; }
            }
            public string auto
            {
                get { return _auto; }
                set { _auto = value; }
            }
            public string version_info
            {
                get { return _version_info; }
                set { _version_info = value; }
            }
            public string link_update
            {
                get { return _link_update; }
                set { _link_update = value; }
            }
            public string time
            {
                get { return _time; }
                set { _time = value; }
            }
            #endregion

            #region Khởi tạo và hủy
            public DataOut()
            {

            }
            #endregion
        }
    }
}
