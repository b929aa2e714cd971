/*
 * Serializable account save data, plus a dictionary type mapping server Id to the recent-access
 * record.
 */
using System;
using System.Collections.Generic;

namespace com.bribevex.Common
{
    /// <summary>
    /// 账号存档
    /// </summary>
    [Serializable]
    public class AccountSetting : JsonData
    {
        /// <summary>
        /// NonSerialized keeps the password out of the saved JSON.
        /// </summary>
        [NonSerialized]
        public string LastPassword = string.Empty;
        /// <summary>
        /// Starts empty rather than null.
        /// </summary>
        public string LastChannel = string.Empty;
        public SDKData SDKData;
    }

    /// <summary>
    /// 渠道SDK登录返回的数据
    /// </summary>
    [Serializable]
    public class SDKData
    {
        public string version;
    }

    /// <summary>
    /// 最近访问服务器信息（key：服务器Id）
    /// </summary>
    [Serializable]
    public class AccountServerDataSerializableDictionary : Dictionary<int, SystemSetting.AccountServerData>
    {
    }
}
