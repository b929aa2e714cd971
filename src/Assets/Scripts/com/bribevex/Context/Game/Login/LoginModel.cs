/*
 * Holds login state as a singleton model and builds the group and server lists the login screens
 * show. Groups and servers come from the server list config, and each visible server is paired
 * with the account's saved role on it, if any, from the game record. Init starts a coroutine that
 * sets IsGuangBoShow only when its download succeeds. GotoLogin runs the human login, opens the
 * main UI, and then, after a task queue delay of 2, starts anti-addiction and the forced update
 * check.
 */
using com.bribevex.Common;
using static com.bribevex.Common.ServerListConfig;
using static com.bribevex.Common.SystemSetting;
using com.bribevex.Context.UI;
using com.bribevex.SDK;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

namespace com.bribevex.Context.Game.Login
{
    public class LoginModel : Singleton<LoginModel>, IModelSingleton
    {
        /// <summary>
        /// SDK登陆返回的SDK数据 guest就是空的
        /// </summary>
        public SDKData SDKData = null;

        public string Stamp = "";
        public string AccountId;
        public string Password;
        public int ServerId = 0;
        public int ServerToId = 0;

        public string Channel; // 渠道号
        public string AppId;    // 应用编号
        public bool IsLoginSDK = false;    // 是否登录SDK
        public bool IsGuangBoShow = false;
        /// <summary>
        /// 公告是否显示过
        /// </summary>
        public bool IsShowGongGaoAlready = false;
        public string ip;


        /// <summary>
        /// 登陆逻辑枚举
        /// </summary>
        public enum LoginLogic
        {
            YiJie = 27,
            WX = 41,
            QQ = 58,
            Default = 113,
        }
        /// <summary>
        /// Stays LoginLogic.Default until a login path assigns another member.
        /// </summary>
        public LoginLogic LoginLogicId = LoginLogic.Default;

        public void Init()
        {
            // Each Init resets IsGuangBoShow and downloads again, so the flag reflects the latest
            // check only.
            CheckIsAfficheShow();

        }

        public void Clear()
        {

        }
        public void OnLoadData()
        {

        }

        public void OnHumanLoginBefore()
        {

        }

        public void OnHumanLogin()
        {
            // Reset on every human login, so later checks treat the announcement as not yet shown
            // for this login.
            IsShowGongGaoAlready = false;
        }

        public void OnHumanLoginAfter()
        {

        }

        public void AfterEnterHallScene()
        {

        }

        public void Tick(float deltaTimeInSecond)
        {

        }

        /// <summary>
        /// 选组 键为组Id
        /// </summary>
        public Dictionary<int, List<ServerInfo>> GetLoginChooseGroupData()
        {
            // AllGroupServerDic is used only when AllGroupServerInfoDic is null; an empty but
            // non-null dictionary is returned as it is.
            var list = ManagerMediator.ConfigManager.ServerListConfig.AllGroupServerInfoDic;
            if (list == null)
                list = ManagerMediator.ConfigManager.ServerListConfig.AllGroupServerDic;

            return list;
        }

        public GroupInfo GetLoginChooseGroupData(int index)
        {
            // The index is a position in the dictionary's keys, not a group Id; with 3 groups,
            // index 3 or above returns null.
            if (GetLoginChooseGroupData().Count <= index)
            {
                return null;
            }
            // The group at a position follows the dictionary's key enumeration order, read fresh
            // from the config on each call.
            var groupId = GetLoginChooseGroupData().Keys.ToList()[index];
            return ManagerMediator.ConfigManager.ServerListConfig.GetGroupInfoById(groupId);
        }
        /// <summary>
        /// Pairs a server's static config with the account's role on it; PlayerLevel is text and is
        /// "0" when there is no role.
        /// </summary>
        public class LoginChooseServerData
        {
            /// <summary>
            /// 服务器静态信息
            /// </summary>
            public ServerInfo ServerInfo;
            /// <summary>
            /// 是否有角色数据
            /// </summary>
            public bool IsHaveData;
            /// <summary>
            /// 角色名
            /// </summary>
            public string PlayerName;
            /// <summary>
            /// 角色等级
            /// </summary>
            public string PlayerLevel;
        }

        /// <summary>
        /// 根据组Id返回服务器列表
        /// </summary>
        public List<LoginChooseServerData> GetLoginChooseServerDataList(int groupId)
        {
            var result = new List<LoginChooseServerData>();
            var groupInfo = GetLoginChooseGroupData();
            // An unknown group Id yields an empty list, not null.
            if (!groupInfo.ContainsKey(groupId))
            {
                return result;
            }

            // Each server goes through the same lookup as a single Id, so hidden servers are
            // dropped and the result can be shorter than the group.
            foreach (var item in groupInfo[groupId])
            {
                var serverData = GetLoginChooseServerDataById(item.Id);
                if (serverData != null)
                {
                    result.Add(serverData);
                }

            }
            return result;
        }


        /// <summary>
        /// 根据serverIds返回服务器列表
        /// </summary>
        public List<LoginChooseServerData> GetLoginChooseServerDataList(List<int> serverIds)
        {
            var result = new List<LoginChooseServerData>();
            // A null list gives an empty result; a repeated Id is kept, giving one entry per
            // occurrence.
            if (serverIds == null)
            {
                return result;
            }
            foreach (var serverId in serverIds)
            {

                var serverData = GetLoginChooseServerDataById(serverId);
                if (serverData != null)
                {
                    result.Add(serverData);
                }
            }
            return result;
        }
        public LoginChooseServerData GetLoginChooseServerDataById(int serverId)
        {
            // The config decides visibility; a server it rejects returns null, which both list
            // builders skip.
            var serverInfo = ManagerMediator.ConfigManager.ServerListConfig.GetServerById(serverId);
            if (!ManagerMediator.ConfigManager.ServerListConfig.IsShowServerInfo(serverInfo))
            {
                return null;
            }
            // With no saved role on this server, the entry is marked empty with a blank name and
            // level "0".
            if (!ManagerMediator.GameRecord.System.AccountServerInfoList.ContainsKey(serverId))
            {
                return new LoginChooseServerData
                {
                    ServerInfo = serverInfo,
                    IsHaveData = false,
                    PlayerName = string.Empty,
                    PlayerLevel = 0.ToString(),
                };
            }

            // Otherwise the name and level come from the account's saved record for this server.
            var accountServerData = ManagerMediator.GameRecord.System.AccountServerInfoList[serverId];
            return new LoginChooseServerData
            {
                ServerInfo = serverInfo,
                IsHaveData = true,
                PlayerName = accountServerData.RoleName,
                PlayerLevel = accountServerData.RoleLevel,
            };
        }
        /// <summary>
        /// 检查游戏资讯公告
        /// </summary>
        private void CheckIsAfficheShow()
        {
            // Cleared first, so the flag stays false until a response arrives without error.
            IsGuangBoShow = false;
            // The coroutine runs on a host from ContextEntranceUtils, so Init returns before the
            // download ends.
            ContextEntranceUtils.StaticStartCoroutine(DownloadGuangBo());
        }

        private IEnumerator DownloadGuangBo()
        {
            var url = PathUtils.GuangBoDownloadUrl;
            WWW www = new WWW(url);
            // Waits for the request to complete; only success is recorded, and the downloaded
            // content is not read here.
            yield return www;
            IsGuangBoShow = www.error == null;
            // The request is released once the flag has been set.
            www.Dispose();
        }
        /// <summary>
        /// 进入Login场景后，任务队列
        /// </summary>
        public void GotoLogin()
        {
            // Human login runs first, then the main UI is requested through the UI signal.
            ContextUtils.HumanLogin();
            Singleton<UISignalManager>.Instance.OpenUISignal.Dispatch(new OpenUICommand.CommandParam { UIName = UIDefine.Name.Main });
            // Anti-addiction init and the install check run only after the task queue's delay of
            // 2, after the main UI was requested.
            ManagerMediator.TaskQueueManager.DelayAction(() =>
            {
                Singleton<AntiAddictionManager>.Instance.Init();
                CheckInstall();
            }, 2);
        }
        private void CheckInstall()
        {
            if (IsRenewInstall())
            {
                // Confirm opens the app download URL, cancel does nothing, and the box text comes
                // from the app info config.
                Singleton<UISignalManager>.Instance.OpenMessageBoxSignal.Dispatch(new OpenMessageBoxCommand.CommandParam(
                    MessageBoxDictType.MessageBox3,
                    () => { Application.OpenURL(Common.ConfigManager.AppInfoConfig.GetAppDownloadUrl()); },
                    () => { },
                     messageStr: Common.ConfigManager.AppInfoConfig.GetAppDownloadInfo()));
            }
        }
        private bool IsRenewInstall()
        {
            // A prompt needs both a local version below the config's app version and the force
            // flag; for example, local 5, config 6 and force false give no prompt.
            var version = Common.Version.GetVersionNum();
            var appNum = Common.ConfigManager.AppInfoConfig.GetAppVersion();
            var ifForce = Common.ConfigManager.AppInfoConfig.IsForceUpdate();
            // Logs the three inputs together to trace why the prompt did or did not appear.
            Common.LogManager.LogWarning(version + "  " + appNum + "   " + ifForce);
            return version < appNum && ifForce;
        }
    }
}
