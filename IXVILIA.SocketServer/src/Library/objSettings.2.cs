/*
 * Groups a server configuration, a proxy client object, success and error output objects and a
 * temporary file path behind plain get/set properties with no checks.
 */
using IXVILIA.SocketServer.Library;
using System;

namespace IXVILIA.SocketServer.Library
{
    /// <summary>
    /// Thiết lập đối tượng cấu hình
    /// </summary>
    public class objSettings
    {
        #region Khai báo biến       

        private objServerConfig oServerConfig;
        private objProxyClient oProxyClient;

        private vAPI.OutputData.dataOutSuccess dataOutSuccess;
        private vAPI.OutputData.dataOutError dataOutError;
        private string pathFileTempt;

        #endregion

        #region Public method

        public objServerConfig _oServerConfig { get { return oServerConfig; } set { oServerConfig = value; } }
        public objProxyClient _oProxyClient { get { return oProxyClient; } set { oProxyClient = value; } }

        public vAPI.OutputData.dataOutSuccess _dataOutSuccess { get { return dataOutSuccess; } set { dataOutSuccess = value; } }
        public vAPI.OutputData.dataOutError _dataOutError { get { return dataOutError; } set { dataOutError = value; } }
        public string PathFileTempt { get { return pathFileTempt; } set { pathFileTempt = value; } }
        #endregion

        public objSettings()
        {

        }

        /// <summary>
        /// Thực hiện clone đối tượng
        /// </summary>
        public Object Clone()
        {
            // Shallow copy: the clone shares the same configuration and output objects, so
            // changing a field inside one of them shows through both copies. Only reassigning a
            // property on one copy leaves the other as it was.
            return this.MemberwiseClone();
        }
    }
}
