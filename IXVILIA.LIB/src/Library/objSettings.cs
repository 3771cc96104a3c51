/*
 * Collects every setting the client needs into one objSettings object and stores the connection
 * part of it as XML in the configuration store. _getAllSettings is the main entry point: it loads
 * the proxy, connection type, account, system parameters, service addresses and backup settings in
 * a fixed order, because several loaders read from the partly filled object passed in.
 * _getSettings and _updateConfigConnect round-trip the whole object through the
 * CONFIGURATION_CONNECTIONS row. Clone is shallow, so copies share the nested config objects, the
 * certificate and other reference members.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Xml;
using static IXVILIA.LIB.Library.vAPI.OutputData;
using System.Security.Cryptography.X509Certificates;

namespace IXVILIA.LIB.Library
{
    public class objSettings : ICloneable
    {
        public string MST { get; set; }
        public DateTime DayTimeActivities { get; set; }
        public string StringSecurity { get; set; }
        public objServerConfig _oServerConfig { get; set; }
        public objServerConfig _oServerConfigHoaDon { get; set; }
        public objServerConfig _oServerConfigVan { get; set; }
        public objServerConfig _oServerConfigCrm { get; set; }
        public objServerConfig _oServerConfigDbOnline { get; set; }
        public objServerConfig _oServerConfigRS { get; set; }
        public objProxyClient _oProxyClient { get; set; }
        public objConnectionType _oConnectionType { get; set; }
        public IXVILIA.LIB.Model.objSystemPara _oSystemPara { get; set; }
        public IXVILIA.LIB.ConfigPara.objConfigBackUp _oConfigBackUp { get; set; }
        public IXVILIA.LIB.Model.objConfigEmail _oConfigEmail { get; set; }
        public string jwt_token { get; set; }
        public bool IsXuat { get; set; }
        public bool IsGhiTam { get; set; }
        public bool _khoataikhoan { get; set; }
        public string PathFileTempt { get; set; }
        public string PathFileSyn { get; set; }
        public string PathFileXml { get; set; }
        public string PathFileAdmin { get; set; }
        public string FileConfigName { get; set; }
        public string PathFileTemplate { get; set; }
        public bool isGiamThueNd92 { get; set; }
        public bool isGiamThueNq43 { get; set; }
        public bool IsShowError { get; set; }
        public bool IsLogFileApi { get; set; }
        public dataOutSuccess _dataOutSuccess { get; set; }
        public dataOutError _dataOutError { get; set; }
        public IXVILIA.LIB.Model.ServicePackageModel _oServicePackageModel { get; set; }
        public X509Certificate2 _cert { get; set; }
        public GlobalVariable _oGlobalVariable { get; set; }
        public objSettings()
        {
        }
        /// <summary>
        /// Returns the argument unchanged when no CONFIGURATION_CONNECTIONS row exists or its value
        /// is empty; otherwise it returns the first object deserialized from that XML, a different
        /// instance from the one passed in, with the argument handed to the mapper.
        /// </summary>
        public static objSettings _getSettings(objSettings _objSettings)
        {
            string _connectionString = "";
            IXVILIA.LIB.Model.ConfigModel objRow = IXVILIA.LIB.Model.ConfigModel._loadDataByName(_objSettings, "CONFIGURATION_CONNECTIONS").FirstOrDefault();
            if (objRow != null) _connectionString = objRow.C_VALUE;
            if (_connectionString.Length > 0)
            {
                List<objSettings> _lList = Xml._createListObject<objSettings>(_connectionString, _objSettings, Xml._pathRootXml);
                if (_lList.Count > 0) _objSettings = _lList.FirstOrDefault();
            }
            return _objSettings;
        }
        /// <summary>
        /// Serializes the whole object under Xml._pathRootXml, stores it in the
        /// CONFIGURATION_CONNECTIONS row and returns the result of ConfigModel._update.
        /// </summary>
        public static bool _updateConfigConnect(objSettings _objSettings)
        {
            bool rs = false;
            List<objSettings> _lList = new List<objSettings>();
            _lList.Add(_objSettings);
            XmlDocument _doc = Xml._createXML<objSettings>(_lList, Xml._pathRootXml);
            string _innerXml = _doc.InnerXml;
            IXVILIA.LIB.Model.ConfigModel rm = IXVILIA.LIB.Model.ConfigModel._loadDataByName(_objSettings, "CONFIGURATION_CONNECTIONS").FirstOrDefault();
            // When no row exists yet, a new one is built with a fresh GUID key and an FK_ACCOUNT
            // taken from the invoice account user name (empty when _oServerConfigHoaDon is null),
            // then saved with false; an existing row only gets its C_VALUE replaced and is saved
            // with true.
            if (rm == null)
            {
                rm = new IXVILIA.LIB.Model.ConfigModel();

                rm.PK_CONFIG = Guid.NewGuid().ToString();
                rm.FK_ACCOUNT = vString._getValueToString(_objSettings._oServerConfigHoaDon != null ? _objSettings._oServerConfigHoaDon.UserName : "");
                rm.C_NAME = "CONFIGURATION_CONNECTIONS";
                rm.C_VALUE = _innerXml;
                rm.C_DEFAULT = "";
                rm.C_EXPAND = "";
                rs = IXVILIA.LIB.Model.ConfigModel._update(_objSettings, rm, false);
            }
            else
            {
                rm.C_VALUE = _innerXml;
                rs = IXVILIA.LIB.Model.ConfigModel._update(_objSettings, rm, true);
            }
            return rs;
        }
        /// <summary>
        /// A null argument is replaced by a new object, so the method always returns a non-null
        /// result.
        /// </summary>
        public static objSettings _getAllSettings(objSettings _objSettings)
        {
            if (_objSettings == null) _objSettings = new objSettings();
            // Get Proxy;
            _objSettings._oProxyClient = objProxyClient._getProxyClient();
            if (vString._getValueToString(_objSettings.PathFileAdmin) == "") _objSettings.PathFileAdmin = Publib.PathFileAdmin;
            // Get Connection;
            objConnectionType _oConnectionType = objConnectionType._getConnectionType(_objSettings.FileConfigName);
            _objSettings._oConnectionType = _oConnectionType;
            // Get Config hoadondientu
            _objSettings._oServerConfigHoaDon = objServerConfig._getServerConfig(_objSettings);
            _objSettings._oSystemPara = IXVILIA.LIB.Model.objSystemPara._getSystemPara(_objSettings);

            IXVILIA.LIB.Model.ConfigModel _oLINK_API = IXVILIA.LIB.Model.ConfigModel._loadDataByName(_objSettings, "LINK_API").FirstOrDefault();

            // A LINK_API row overrides the Url; without one, the Url stays as _getServerConfig
            // left it.
            if (_oLINK_API != null)
                _objSettings._oServerConfigHoaDon.Url = vString._getValueToString(_oLINK_API.C_VALUE);
            _objSettings._oServerConfigHoaDon.IsNotShowLogin = true;
            // Get Config van
            _objSettings._oServerConfigVan = (objServerConfig)_objSettings._oServerConfigHoaDon.Clone();
            _objSettings._oServerConfigVan.Url = IXVILIA.LIB.Admin.Config.ApiAddressConfigVan;
            // Get Config Crm
            _objSettings._oServerConfigCrm = (objServerConfig)_objSettings._oServerConfigHoaDon.Clone();
            _objSettings._oServerConfigCrm.Url = _objSettings._oSystemPara.ApiCrm;
            _objSettings._oServerConfigCrm.UserName = _objSettings._oSystemPara.UsernameCrm;
            _objSettings._oServerConfigCrm.Pass = _objSettings._oSystemPara.PasswordCrm;

            IXVILIA.LIB.Admin.ConfigApi _oConfigApi = IXVILIA.LIB.Admin.Config._getConfigApi();
            // This override comes after the clones, so it changes only the invoice entry's Url and
            // not the Van or Crm ones.
            if (_oConfigApi != null)
            {
                _objSettings._oServerConfigHoaDon.Url = _oConfigApi.api_van_hoa_don;
            }

            _objSettings._oSystemPara = IXVILIA.LIB.Model.objSystemPara._getSystemPara(_objSettings); //load lai lan hai vi co thay doi api van hoa don

            // Get ConfigBackUp;
            List<IXVILIA.LIB.Model.ConfigModel> _lList = IXVILIA.LIB.Model.ConfigModel._loadDataByName(_objSettings, "CONFIG_BACKUP");
            // Only the first CONFIG_BACKUP row is used; with none, _oConfigBackUp keeps whatever
            // value the argument already had.
            if (_lList != null && _lList.Count > 0)
            {
                _objSettings._oConfigBackUp = Xml._createListObject<IXVILIA.LIB.ConfigPara.objConfigBackUp>(_lList[0].C_VALUE, new IXVILIA.LIB.ConfigPara.objConfigBackUp(), Xml._pathRootXml).FirstOrDefault();
            }
            //
            return _objSettings;
        }
        public object Clone() { return this.MemberwiseClone(); }
    }
}
