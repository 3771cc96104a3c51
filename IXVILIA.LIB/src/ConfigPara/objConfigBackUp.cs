/*
 * Keeps the backup settings and stores them as XML text in the config store under the name
 * CONFIG_BACKUP. _getConfigBackUp reads the first stored row and turns its value back into an
 * object. _update turns the object into XML and then either adds a new row or rewrites the
 * existing one. Both methods use Xml._pathRootXml as the root, so the reader and the writer stay
 * in step.
 */
using IXVILIA.LIB.Library;
using IXVILIA.LIB.Model;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Xml;
using System.Xml.Serialization;

namespace IXVILIA.LIB.ConfigPara
{
    public class objConfigBackUp : ICloneable
    {
        public string PK_ID { get; set; }
        public bool IsAutoBackUp { get; set; }
        public int AutoBackUpAfterHours { get; set; }
        public int LoopAutoBackUpAfterDay { get; set; }
        public bool IsQuestionBackUpWhenCloseApp { get; set; }
        public string PathBackUp { get; set; }
        public bool IsNoBackUpDBFile { get; set; }

        /// <summary>
        /// MemberwiseClone gives an independent copy here because every property is a bool, an int
        /// or an immutable string.
        /// </summary>
        public object Clone()
        {
            return this.MemberwiseClone();
        }
        /// <summary>
        /// A null list yields an empty list, never null. Each item is cloned, so edits to the
        /// copies leave the originals untouched.
        /// </summary>
        public static List<objConfigBackUp> _cloneList(List<objConfigBackUp> lst)
        {
            List<objConfigBackUp> lstClone = new List<objConfigBackUp>();
            if (lst != null)
            {
                foreach (var v in lst)
                {
                    lstClone.Add((objConfigBackUp)v.Clone());
                }
            }

            return lstClone;
        }

        public static objConfigBackUp _getConfigBackUp(objSettings _objSettings)
        {
            // With no stored row the caller gets defaults: backups off, zero hours and days, and a
            // null path.
            objConfigBackUp _objConfigBackUp = new objConfigBackUp();
            List<ConfigModel> lstConfigHoaDon = ConfigModel._loadDataByName(_objSettings, "CONFIG_BACKUP");

            if (lstConfigHoaDon != null && lstConfigHoaDon.Count > 0)
            {
                // FirstOrDefault gives null if the parsed list is empty, and that null replaces
                // the defaults.
                _objConfigBackUp = Xml._createListObject<objConfigBackUp>(lstConfigHoaDon[0].C_VALUE, _objConfigBackUp, Xml._pathRootXml).FirstOrDefault();
            }

            return _objConfigBackUp;
        }

        public static bool _update(objSettings _objSettings, objConfigBackUp _objConfigBackUp)
        {
            bool isOk = false;

            if (_objConfigBackUp != null)
            {
                List<objConfigBackUp> lstCauHinh = new List<objConfigBackUp>();
                lstCauHinh.Add(_objConfigBackUp);
                // Khởi tạo đối tượng gán XML
                XmlDocument doc = Xml._createXML(lstCauHinh, Xml._pathRootXml);
                string _noidungXML = doc.InnerXml;

                // The row is looked up again here, so a second save rewrites the same row instead
                // of adding another.
                ConfigModel _objConfigModel = ConfigModel._loadDataByName(_objSettings, "CONFIG_BACKUP").FirstOrDefault();
                if (_objConfigModel == null)
                {
                    _objConfigModel = new ConfigModel();
                    _objConfigModel.PK_CONFIG = Guid.NewGuid().ToString();
                    // FK_ACCOUNT falls back to an empty value when no server config is loaded.
                    _objConfigModel.FK_ACCOUNT = vString._getValueToString(_objSettings._oServerConfigHoaDon != null ? _objSettings._oServerConfigHoaDon.UserName : "");
                    _objConfigModel.C_NAME = "CONFIG_BACKUP";
                    _objConfigModel.C_VALUE = _noidungXML;
                    _objConfigModel.C_DEFAULT = "";
                    _objConfigModel.C_EXPAND = "";

                    isOk = ConfigModel._update(_objSettings, _objConfigModel, false);
                }
                else
                {
                    _objConfigModel.C_VALUE = _noidungXML;
                    isOk = ConfigModel._update(_objSettings, _objConfigModel, true);
                }

                return isOk;
            }
            else return false;
        }
    }
}
