/*
 * Controls the scrolling announcement. It keeps world, single-channel and default lists, picks the
 * next entry by priority and by the UI on top, sends the text on GuangBoColumnSignal, and times
 * how long it stays up. PlayGuangBo checks scene and channel, then schedules QueuePlayGuangBo
 * after a delay. Each finished entry's timer calls QueuePlayGuangBo again, forming a chain that
 * StopGuangBo breaks. Init must run before Clear, because Clear empties the queue Init creates.
 */
#region

using System;
using System.Collections.Generic;
using System.Linq;
using com.bribevex.Common;
using com.bribevex.Context.Game.Login;
using com.bribevex.Context.Game.Scene;
using com.bribevex.Context.UI;
using com.bribevex.SDK;
using com.bribevex.SDK.UI;
using UnityEngine;
using UnityEngine.UI;

#endregion

namespace com.bribevex.Context.Game.GuangBo {
    /// <summary>
    /// 公告Model
    /// </summary>
    public class GuangBoModel : Singleton<GuangBoModel>, IModelSingleton

    {
        /// <summary>
        /// 速度-1像素跑多少秒
        /// </summary>
        private const float _speed = 0.01f;

        /// <summary>
        /// 最多弹幕存在条数
        /// </summary>
        private const int MaxInfosCount = 100;

        /// <summary>
        /// 首次公告播放延时时间
        /// </summary>
        private const float FirstGuangBoDelayTime = 5f;

        /// <summary>
        /// 两次公告播放间隔时间
        /// </summary>
        private const float GuangBoIntervalTime = 3f;

        /// <summary>
        /// 公告列表
        /// </summary>
        public Queue<TopNoticeObject> _topNoticeObject;

        /// <summary>
        /// 其他频道公告信息列表
        /// </summary>
        public readonly List<GuangBoInfo> DefaultChannelGuangBoInfos = new List<GuangBoInfo>();

        /// <summary>
        /// 专属频道公告信息列表
        /// </summary>
        private List<GuangBoInfo> SingleChannelGuangBoInfos = new List<GuangBoInfo>();

        /// <summary>
        /// 世界频道公告信息列表
        /// </summary>
        private List<GuangBoInfo> WorldChannelGuangBoInfos = new List<GuangBoInfo>();

        /// <summary>
        /// 播放默认频道公告到第几个
        /// </summary>
        private int _defaultGuangBoInfoIndex;

        /// <summary>
        /// 正在播放中的公告
        /// </summary>
        private GuangBoInfo _currentPlayingGuangBoInfo;

        /// <summary>
        /// 跑马灯时间
        /// </summary>
        /// <param name="length"></param>
        /// <returns></returns>
        public int GuangBoCDTime(int length)
        {
            // Display time in whole seconds from the text width. Example: width 200 gives a move
            // length of 938, times 0.01 is 9.38, rounded up to 10.
            return Mathf.CeilToInt((GetMoveLength(length)) * _speed);
        }

        /// <summary>
        /// 获取单次左移动长度
        /// </summary>
        /// <returns></returns>
        public int GetMoveLength(int length)
        {
            // The text width plus the fixed extra distances 688 and 50.
            return length + 688 + 50;
        }

        public void Init() {
            // Only the notice queue is created here; the three info lists are initialized where
            // they are declared.
            _topNoticeObject = new Queue<TopNoticeObject>();
        }

        public void Clear()
        {
            DefaultChannelGuangBoInfos.Clear();
            SingleChannelGuangBoInfos.Clear();
            WorldChannelGuangBoInfos.Clear();
            _topNoticeObject.Clear();
            // Also drops the client announcement table, which OnHumanLoginBefore loads again
            // before the next login.
            TableTemplateClientGuangbo.ClearData();
        }

        public void OnLoadData()
        {
        }

        public void OnHumanLoginBefore()
        {
            TableTemplateClientGuangbo.InitData();
        }

        public void OnHumanLogin()
        {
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
        /// 判断是否在可公告场景
        /// </summary>
        private bool IsCanGuangBoScene()
        {
            // Every scene except the login scene allows announcements.
            return (Singleton<SceneModel>.Instance.CurrentSceneType != SceneType.Login);
        }

        public void RefreshChannelGuangBoInfos(GuangBoInfo info)
        {
        }

        private void InsertGuangBoInfo(ref List<GuangBoInfo> infos, GuangBoInfo newInfo)
        {
        }

        /// <summary>
        /// 获取当前所在UI对应权限类型
        /// </summary>
        /// <returns></returns>
        private GuangBoDefine.GuangBoChannelType CurrentGuangBoType()
        {
            var currentUI = Singleton<UIModel>.Instance.GetTopActiveUI();
            if (currentUI == null) return GuangBoDefine.GuangBoChannelType.All;
            // A null top UI means the All channel. Otherwise the first channel in sGuangBoUIDic
            // whose UI-name list contains the top UI's name wins, falling back to All when no list
            // has it.
            foreach (var pair in GuangBoDefine.sGuangBoUIDic)
            {
                if (pair.Value.Contains(currentUI.UIName)) return pair.Key;
            }
            return GuangBoDefine.GuangBoChannelType.All;
        }

        /// <summary>
        /// 是否在播放公告
        /// </summary>
        private bool _isPlayingGuangBo => (_currentPlayingGuangBoInfo != null);

        /// <summary>
        /// 队列播放下一个公告
        /// </summary>
        private void QueuePlayGuangBo()
        {
            // Only one entry plays at a time; a call made while one is showing does nothing, and
            // the running timer starts the next entry.
            if (_isPlayingGuangBo) return;
            GameObjectHelper.SetActiveSilent(Singleton<UIModel>.Instance.GuangBoColumn, false);
            var curAuth = CurrentGuangBoType();
            var strShow = string.Empty;
            // World entries always come first. Single-channel entries play only while the top UI
            // maps to a specific channel. Default entries play only when it maps to All and no
            // single-channel entries are waiting.
            if (WorldChannelGuangBoInfos.Count > 0) {
                _currentPlayingGuangBoInfo = WorldChannelGuangBoInfos.First();
                strShow = _currentPlayingGuangBoInfo.Content;
                Singleton<GuangBoSignalManager>.Instance.CommandSignalManager.GuangBoColumnSignal.Dispatch(strShow);
                // World and single-channel entries are removed once taken, while default entries
                // stay in their list and are cycled by index.
                WorldChannelGuangBoInfos.RemoveAt(0);
            } else if ((curAuth != GuangBoDefine.GuangBoChannelType.All) && SingleChannelGuangBoInfos.Count > 0) {
                _currentPlayingGuangBoInfo = SingleChannelGuangBoInfos.First();
                strShow = _currentPlayingGuangBoInfo.Content;
                Singleton<GuangBoSignalManager>.Instance.CommandSignalManager.GuangBoColumnSignal.Dispatch(strShow);

                SingleChannelGuangBoInfos.RemoveAt(0);
            } else if ((curAuth == GuangBoDefine.GuangBoChannelType.All)
                       && (SingleChannelGuangBoInfos.Count == 0)
                       && (DefaultChannelGuangBoInfos.Count != 0)) {
                // Wraps the index after the last entry: with 3 default entries, index 3 becomes 0.
                if (DefaultChannelGuangBoInfos.Count == _defaultGuangBoInfoIndex) {
                    _defaultGuangBoInfoIndex = 0;
                }

                _currentPlayingGuangBoInfo = DefaultChannelGuangBoInfos[_defaultGuangBoInfoIndex];
                var skippedCount = 0;
                // While LoginModel.IsGuangBoShow is false, entries that are both client-side and
                // controllable are skipped. skippedCount ends the scan after Count checks: with 3
                // such entries, the third check returns with nothing shown and the timer removed.
                while (!Singleton<LoginModel>.Instance.IsGuangBoShow
                       && (_currentPlayingGuangBoInfo.IsClientGuangBo && _currentPlayingGuangBoInfo.IsCanControl)) {
                    //没有可播放的公告
                    if (++skippedCount >= DefaultChannelGuangBoInfos.Count) {
                        _currentPlayingGuangBoInfo = null;
                        Singleton<CountDownTimeManager>.Instance.RemoveFromTimeCalc(this.ToString());
                        return;
                    }
                    _defaultGuangBoInfoIndex++;
                    if (DefaultChannelGuangBoInfos.Count == _defaultGuangBoInfoIndex) {
                        _defaultGuangBoInfoIndex = 0;
                    }

                    _currentPlayingGuangBoInfo = DefaultChannelGuangBoInfos[_defaultGuangBoInfoIndex];
                }

                strShow = _currentPlayingGuangBoInfo.Content;
                Singleton<GuangBoSignalManager>.Instance.CommandSignalManager.GuangBoColumnSignal.Dispatch(strShow);

                // Moves past the shown entry so the next call starts from the following one.
                _defaultGuangBoInfoIndex++;
            } else if (WorldChannelGuangBoInfos.Count == 0
                       && SingleChannelGuangBoInfos.Count == 0
                       && curAuth != GuangBoDefine.GuangBoChannelType.All) {
                // With nothing to show for a specific-channel UI, the chain ends here and its
                // timer is removed.
                _currentPlayingGuangBoInfo = null;
                Singleton<CountDownTimeManager>.Instance.RemoveFromTimeCalc(this.ToString());
                return;
            }
            // The text is measured in SimHei at size 20, and that width sets the timer. If no
            // branch above matched, for example the top UI maps to All and nothing is queued,
            // strShow is still empty and the timer is set anyway, so the check repeats when it
            // expires.
            StringUtils.GetStrWight(strShow,
                "UI/Fonts/SimHei/SimHei",
                20,
                delegate(int length) {
                    // The timer length is display time plus the 3 second gap; width 200 gives 10 +
                    // 3 = 13. It is keyed by this.ToString(), the same key PlayGuangBo's task
                    // group and StopGuangBo's removal use.
                    Singleton<CountDownTimeManager>.Instance.AddEveryDelegateToTimeCalc(this.ToString(), GuangBoCDTime(length) + GuangBoIntervalTime,
                        delegate(int pTime) {
                            // At zero the current entry is released and the next one is queued at
                            // once, continuing the chain.
                            if (pTime <= 0) {
                                _currentPlayingGuangBoInfo = null;
                                QueuePlayGuangBo();
                            }

                            // When the reported time equals the interval, the column is hidden,
                            // leaving the last GuangBoIntervalTime seconds as an empty gap before
                            // the next entry.
                            if (Math.Abs(pTime - GuangBoIntervalTime) < 0.1f) {
                                GameObjectHelper.SetActiveSilent(Singleton<UIModel>.Instance.GuangBoColumn, false);
                            }
                        });
                }
            );
        }



        /// <summary>
        /// 播放公告
        /// </summary>
        public void PlayGuangBo()
        {
            // Outside allowed scenes, any playback is stopped and the lists are left as
            // StopGuangBo leaves them.
            if (!IsCanGuangBoScene())
            {
                //如果公告播放场景在不可播放公告场景
                StopGuangBo();
                return;
            }
            //正在播放全服重要条目
            if (_isPlayingGuangBo && _currentPlayingGuangBoInfo.GuangBoChannelType == GuangBoDefine.GuangBoChannelType.All)
            {
                // An entry on the All channel is never interrupted by a UI change.
                return;
            }
            var curAuth = CurrentGuangBoType();
            // A playing entry whose channel no longer matches the top UI is stopped. A matching
            // one keeps playing, and the delayed call scheduled below then returns early because
            // an entry is still showing.
            if (_isPlayingGuangBo && _currentPlayingGuangBoInfo.GuangBoChannelType != curAuth)
            {
                //UI权限改变，当前播放条目无权限查看，停止播放反之正常播放
                StopGuangBo();
                return;
            }
            // Cancels any pending delayed start under the same key, so repeated calls leave one
            // QueuePlayGuangBo scheduled FirstGuangBoDelayTime (5 s) later.
            ManagerMediator.TaskQueueManager.StopGroup(this.ToString());
            ManagerMediator.TaskQueueManager.DelayAction(QueuePlayGuangBo, FirstGuangBoDelayTime, this.ToString());
        }

        /// <summary>
        /// 停止播放公告
        /// </summary>
        public void StopGuangBo()
        {
            // Resets playback and drops queued single-channel entries. World and default lists are
            // kept, so a later PlayGuangBo can resume them, with the default cycle restarting from
            // index 0.
            _defaultGuangBoInfoIndex = 0;
            _currentPlayingGuangBoInfo = null;
            SingleChannelGuangBoInfos.Clear();
            Singleton<CountDownTimeManager>.Instance.RemoveFromTimeCalc(this.ToString());
            GameObjectHelper.SetActiveSilent(Singleton<UIModel>.Instance.GuangBoColumn, false);
        }
    }
}
