/*
 * A JSON-loaded list of server groups and servers. Lookups scan the lists in order and return the
 * first match or null. Both grouping properties build a new dictionary on every read, from shown
 * servers only or from all of them, and keep list order within each group.
 */
using System;
using System.Collections.Generic;

namespace com.bribevex.Common
{
    /// <summary>
    /// 服务器列表配置：服务器按组划分
    /// </summary>
    [Serializable]
    public class ServerListConfig : JsonData
    {
        [Serializable]
        public class ServerInfo
        {
            public int Id;
            public int GroupId;
            public string Name;
            /// <summary>
            /// Set to true for servers created in code.
            /// </summary>
            public bool IsShow = true;
        }

        [Serializable]
        public class GroupInfo
        {
            public int Id;
            public string Name;
        }

        public List<GroupInfo> Groups = new List<GroupInfo>();
        public List<ServerInfo> Servers = new List<ServerInfo>();

        /// <summary>
        /// 显示的服务器，键为组Id
        /// </summary>
        public Dictionary<int, List<ServerInfo>> AllGroupServerInfoDic
        {
            // Builds a new dictionary on each access, so store the result when using it in a loop.
            get { return GroupServers(true); }
        }

        /// <summary>
        /// 所有服务器，键为组Id
        /// </summary>
        public Dictionary<int, List<ServerInfo>> AllGroupServerDic
        {
            get { return GroupServers(false); }
        }

        public bool ExistId(int id)
        {
            return null != GetServerById(id);
        }

        public ServerInfo GetServerById(int id)
        {
            // If two servers share an Id, the first in the list wins.
            return Servers.Find(server => server.Id == id);
        }

        public GroupInfo GetGroupInfoById(int id)
        {
            return Groups.Find(group => group.Id == id);
        }

        public ServerInfo GetFirstServer()
        {
            // Returns the first server in list order that is shown, or null if none are.
            return Servers.Find(IsShowServerInfo);
        }

        public bool IsShowServerInfo(ServerInfo serverInfo)
        {
            // Null-safe, so a missing server counts as hidden.
            return null != serverInfo && serverInfo.IsShow;
        }

        private Dictionary<int, List<ServerInfo>> GroupServers(bool isOnlyShow)
        {
            var result = new Dictionary<int, List<ServerInfo>>();
            foreach (var server in Servers)
            {
                if (isOnlyShow && !IsShowServerInfo(server))
                {
                    continue;
                }
                List<ServerInfo> servers;
                // A group key is created only when it gets a server. Groups with no servers, or
                // with none shown, don't appear, and GroupIds absent from Groups still do.
                if (!result.TryGetValue(server.GroupId, out servers))
                {
                    servers = new List<ServerInfo>();
                    result.Add(server.GroupId, servers);
                }
                servers.Add(server);
            }
            return result;
        }
    }
}
