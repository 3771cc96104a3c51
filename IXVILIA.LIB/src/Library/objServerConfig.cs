/*
 * Holds one service address and account pair; _getServerConfig fills the account from the base64
 * value of the first CONFIG_ACCOUNT_INFO row and leaves Url unset.
 */
using System;
using System.Collections.Generic;


namespace IXVILIA.LIB.Library
{
    public class objServerConfig : ICloneable
    {
        public string Url { get; set; }
        public string UserName { get; set; }
        public string Pass { get; set; }
        //
        public bool IsNotShowLogin { get; set; }
        //
        public object Clone() { return this.MemberwiseClone(); }
        public static objServerConfig _getServerConfig(objSettings _objSettings)
        {
            objServerConfig objRow = new objServerConfig();
            List<IXVILIA.LIB.Model.ConfigModel> _lList = IXVILIA.LIB.Model.ConfigModel._loadDataByName(_objSettings, "CONFIG_ACCOUNT_INFO");
            if (_lList != null && _lList.Count > 0)
            {
                try
                {
                    // The decoded text is split on ':', so "a:b:c" gives UserName "a" and Pass
                    // "b"; with no colon, UserName is set, the index 1 read throws, and Pass stays
                    // null.
                    string _data = Security._base64Decode(_lList[0].C_VALUE);
                    objRow.UserName = _data.Split(':')[0];
                    objRow.Pass = _data.Split(':')[1];
                }
                catch { }
            }
            return objRow;
        }
    }
}
