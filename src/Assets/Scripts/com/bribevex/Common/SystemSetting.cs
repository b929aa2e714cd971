/*
 * Device-wide settings that GameRecord stores as JSON under the "SystemSetting" key. They hold the
 * last account, a most-recent-first list of server ids, per-server role name and level, and audio
 * and quality options. LastServerId is derived from the server list config on every read, not just
 * returned as stored.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

namespace com.bribevex.Common
{
    public class SystemSetting : JsonData
    {
        public bool EnteredGame = false;
        /// <summary>
        /// Marks the private backing field for Unity serialization so the resolved id is kept with
        /// the record.
        /// </summary>
        [SerializeField]
        private int _lastServerId=0;
        public int LastServerId
        {
            get
            {
                // Picks the first id in ServerIds that the config still lists, and stores it.
                // Example: ServerIds [7, 3] with 7 gone from the config gives 3.
                if (ServerIds != null)
                {
                    foreach (int id in ServerIds)
                    {
                        if (ManagerMediator.ConfigManager.ServerListConfig.ExistId(id))
                        {
                            _lastServerId = id;
                            break;
                        }
                    }
                }
                // If no listed id matched and the stored id is also gone, the first configured
                // server is used, or -1 when there is none.
                if (!ManagerMediator.ConfigManager.ServerListConfig.ExistId(_lastServerId))
                {
                    _lastServerId = GetDefaultServerID();
                }
                return _lastServerId;
            }
        }

        public const int MaxServerCount = 12;
        public List<int> ServerIds;
        /// <summary>
        /// Keeps a most-recent-first list capped at MaxServerCount. An existing id moves to the
        /// front. A new id added to a full list of 12 first drops the last entry.
        /// </summary>
        public void SetServerIds(int id)
        {
            if (ServerIds == null)
            {
                ServerIds = new List<int>();
            }
            if (ServerIds.Contains(id))
            {
                ServerIds.Remove(id);
            }
            else if (ServerIds.Count >= MaxServerCount)
            {
                int last = ContainerUtils.Last<int>(ServerIds);
                ServerIds.Remove(last);
            }
            ServerIds.Insert(0, id);
            // Runs on every call, even when the id was already at the front.
            Singleton<Context.UI.UIRedPointManager>.Instance.Clear();
        }
        public int GetDefaultServerID()
        {
            ServerListConfig.ServerInfo serverInfo = ManagerMediator.ConfigManager.ServerListConfig.GetFirstServer();
            if (serverInfo == null)
            {
                return -1;
            }
            else
            {
                return serverInfo.Id;
            }
        }

        // 记录的玩家最近访问服务器服务器信息
        [Serializable]
        public class AccountServerData
        {
            public string RoleName;
            public string RoleLevel;
            /// <summary>
            /// The second argument is stored as RoleLevel.
            /// </summary>
            public AccountServerData(string roleName, string value)
            {
                RoleName = roleName;
                RoleLevel = value;
            }
        }

        public string LastAccount = string.Empty;
        public int PreLastServerId = -1;
        public AccountServerDataSerializableDictionary AccountServerInfoList = new AccountServerDataSerializableDictionary();
        public bool IsUploadLogFiles = true;

        public QualityLevel QualityLevel;

        public bool IsMusicOn = true;
        public bool IsSoundEffectOn = true;
        public string Name;
        public string IdCard;
        public int TodayOnlineTime=0;
        public long StopTime=0;
        public long EndTime=0;

    }

}
