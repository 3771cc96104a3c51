/*
 * Bundles the server configuration and the success and error outputs with a temporary file path
 * into one settings holder; the class has no logic beyond a shallow copy.
 */
namespace IXVILIA.SocketServer.Library
{
    public class objSettings
    {
        #region FIELD OBJECT
        public objServerConfig _oServerConfig { get; set; }
        public objProxyClient _oProxyClient { get; set; }
        public vAPI.OutputData.dataOutSuccess _dataOutSuccess { get; set; }
        public vAPI.OutputData.dataOutError _dataOutError { get; set; }
        public string PathFileTempt { get; set; }
        #endregion
        #region "Methods|property Class"
        /// <summary>
        /// INIT CLASS
        /// </summary>
        public objSettings() { }


        /// <summary>
        /// CLONE INSTANCE
        /// </summary>
        /// <returns></returns>
        public object Clone()
        {
            // The copy is shallow, so the clone shares the same _oServerConfig, _oProxyClient and
            // output objects as the source, and a change made through one shows in the other.
            return this.MemberwiseClone();
        }
        #endregion
    }
}
