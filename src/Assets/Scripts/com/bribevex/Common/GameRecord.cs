/*
 * Keeps three settings records in memory (device-wide system settings, the current account's
 * settings and the current role's settings) and stores each as a JSON string in PlayerPrefs
 * through PlayerPrefsSystem. The system record uses a fixed key, the account record uses the
 * account name held in System.LastAccount, and the role record uses the decimal text of RoleId.
 * The properties load a record lazily when its field is null. Save writes all three records, and
 * each writer skips its record when the key it needs is not known yet.
 */
using UnityEngine;

namespace com.bribevex.Common
{
    public class GameRecord
    {
        const string _systemSettingKey = "SystemSetting";

        private long _roleId = -1;
        private SystemSetting _system;
        private AccountSetting _account;
        private RoleSetting _role;

        public SystemSetting System { get { if (_system == null) { LoadSystem(); } return _system; } }
        /// <summary>
        /// This loads only once the system record is loaded, because the account key comes from
        /// System.LastAccount. The constructor runs LoadSystem, which never leaves _system null.
        /// </summary>
        public AccountSetting Account { get { if (_account == null && _system != null) { LoadAccount(this.System.LastAccount); } return _account; } }
        public RoleSetting Role { get { if (_role == null) { LoadRole(); } return _role; } }

        /// <summary>
        /// Setting the id re-reads that role's record from storage, so in-memory role changes that
        /// were not saved are lost. Setting -1 logs an error and keeps the current role object.
        /// </summary>
        public long RoleId { get { return _roleId; } set { _roleId = value; LoadRole(); } }

        public GameRecord()
        {
            Load();
        }
        void Load()
        {
            LoadSystem();
        }
        public void SaveAccoundInfo(string account, string password)
        {
            // Keeps the current account's channel and SDK data. Reading Account here may first
            // load the record stored for the previous LastAccount.
            SaveAccoundInfo(account, password, Account.LastChannel, Account.SDKData);
        }
        public void SaveAccoundInfo(string account, string password, string channelID, SDKData sDKData)
        {
            if (string.IsNullOrEmpty(account))
                return;
            if (_system == null)
            {
                LoadSystem();
            }
            // On an account switch, the new account's record replaces the cached one. A loaded
            // role is re-read for the current RoleId, and the red-point state is cleared.
            if (this.System.LastAccount != account)
            {
                this.System.LastAccount = account;
                LoadAccount(account);
                if (_role != null)
                {
                    LoadRole();
                }
                Singleton<Context.UI.UIRedPointManager>.Instance.Clear();
            }

            // Covers the same account signing in again before its record has been loaded.
            if (_account == null)
            {
                LoadAccount(account);
            }
            _account.LastPassword = password;
            _account.LastChannel = channelID;
            _account.SDKData = sDKData;
            // Save also writes the system and role records, so the new LastAccount persists.
            Save();          
        }
        public void Save()
        {
            SaveSystem();
            SaveAccount();
            SaveRole();
        }

        public void LoadSystem()
        {
            _system = null;
            string guiData = Load(_systemSettingKey);
            if (string.IsNullOrEmpty(guiData))
                _system = null;
            else
                _system = JsonUtil.ImportFromJsonContent(guiData, typeof(SystemSetting)) as SystemSetting;
            // An empty string or a failed parse both fall through to a default object, so _system
            // is never null after this method.
            if (_system == null)
            {
                _system = new SystemSetting();
            }
        }
        public void SaveSystem()
        {
            if (_system == null)
                return;
            Save(_systemSettingKey, JsonUtil.ToJson(_system,false));
        }
        public void LoadAccount(string account)
        {
            _account = null;
            string guiData = Load(account);
            if (string.IsNullOrEmpty(guiData))
                _account = null;
            else
            {
                _account = JsonUtil.ImportFromJsonContent(guiData, typeof(AccountSetting)) as AccountSetting;
            }

            if (_account == null)
            {
                _account = new AccountSetting();
            }
        }
        public void SaveAccount()
        {
            // The account record has no key of its own and is filed under LastAccount. With no
            // last account, nothing is written.
            if (_account == null || _system == null || string.IsNullOrEmpty(_system.LastAccount))
                return;
            Save(_system.LastAccount, JsonUtil.ToJson(_account,false));
        }
        void LoadRole()
        {
            if (_role == null)
                _role = new RoleSetting();
            // With no role id, the existing or freshly created role object is left in place and
            // nothing is read.
            if (_roleId == -1)
            {
                LogManager.LogError("LoadRole _roleId is invalid!");
                return;
            }
            string guiData = Load(_roleId.ToString());
            if (!string.IsNullOrEmpty(guiData))
                _role = JsonUtil.ImportFromJsonContent(guiData, typeof(RoleSetting)) as RoleSetting;
            else
                _role = new RoleSetting();
        }
        public void SaveRole()
        {
            if (_roleId == -1)
            {
                LogManager.Log("SaveRole _roleId is invalid!（可能调用时机太早）");
                return;
            }
            if (_role == null)
                return;
            Save(_roleId.ToString(), JsonUtil.ToJson(_role,false));
        }


        /// <summary>
        /// Deletes every PlayerPrefs entry, including the system and account records, not only the
        /// role record.
        /// </summary>
        public void ClearRole()
        {
            Singleton<PlayerPrefsSystem>.Instance.Clear();
        }

        /// <summary>
        /// 加载数据
        /// </summary>
        string Load(string key)
        {
            // A missing key yields "", which every loader treats as "no record".
            return Singleton<PlayerPrefsSystem>.Instance.GetString(key, "");
        }
        /// <summary>
        /// 保存数据
        /// </summary>
        void Save(string sKey, string sValue)
        {
            // SetString flushes by default, so each record write calls PlayerPrefs.Save.
            Singleton<PlayerPrefsSystem>.Instance.SetString(sKey, sValue);
        }

        #region  extend function
        //设置最近访问服务器信息
        public void SetSystemSettingPlayerInfo(int lastServerId, string playerName="", string playerLevel="")
        {
            // A server already listed has its name and level overwritten in place. A new server
            // gets a new entry. The system record is then written.
            if (ManagerMediator.GameRecord.System.AccountServerInfoList.ContainsKey(lastServerId))
            {
                ManagerMediator.GameRecord.System.AccountServerInfoList[lastServerId].RoleName = playerName;
                ManagerMediator.GameRecord.System.AccountServerInfoList[lastServerId].RoleLevel = playerLevel;
            }
            else
            {
                ManagerMediator.GameRecord.System.AccountServerInfoList.Add(lastServerId, new SystemSetting.AccountServerData(playerName, playerLevel));
            }
            SaveSystem();
        }
        #endregion
    }
}
