/*
 * Drives an activity panel for collecting phone chips and red-packet chips: a daily sign-in row, a
 * lottery wheel, video and red-packet tasks that grant extra draws, and progress bars toward
 * exchanging each chip type. InitAfterShow caches the constants config, fills the sign-in and
 * wheel slots from tables, registers the wheel's stop callback, then redraws every section. Draws
 * and sign-ins go to the server through ChipHandleMessage. StartLottery takes the server's draw
 * result and spins the wheel, and the stop callback shows the reward, adds chips to Model and
 * redraws the counters and bars.
 */
using System;
using DG.Tweening;
using UnityEngine;
using UnityEngine.UI;
using com.bribevex.Common;
using com.bribevex.SDK;
using com.bribevex.SDK.UI;
using com.bribevex.Context.UI;
using static com.bribevex.Context.UI.OpenUICommand;
using com.bribevex.Context.Game.MainLogic;
using com.bribevex.ChannelSDK;
using com.bribevex.nativecode;

namespace com.bribevex.Context.Game.Activity
{
    public class ChipMainUIView : ActivityBaseUIView
    {
        [AutoUIInject("Panel/Close")]
        public EventTriggerListener Quit;
        [AutoUIInject("Panel/PhoneChip/GuiZe")]
        public EventTriggerListener GuiZe;
        [AutoUIInject("Panel/PhoneChip/Address")]
        public EventTriggerListener Address;
        [AutoUIInject("Panel/PhoneChip/DuiHuan")]
        public EventTriggerListener DuiHuan;
        [AutoUIInject("Panel/PhoneChip/Progress/Text")]
        public Text ProgressText;
        [AutoUIInject("Panel/PhoneChip/Progress/ProgressBg/Mask")]
        public RectTransform Progress;

        [AutoUIInject("Panel/Activity/Viewport/Content")]
        public RectTransform Content;
        //DailySign
        [AutoUIInject("Panel/Activity/Viewport/Content/DailySign/Matters/Matter?/Select",0,7)]
        public GameObject[] DailySignSelects;
        [AutoUIInject("Panel/Activity/Viewport/Content/DailySign/Matters/Matter?/Icon",0,7)]
        public Image[] DailySignIcons;
        [AutoUIInject("Panel/Activity/Viewport/Content/DailySign/Matters/Matter?/Name/Value",0,7)]
        public Text[] DailySignNames;
        [AutoUIInject("Panel/Activity/Viewport/Content/DailySign/QianDao")]
        public EventTriggerListener DailySignQianDao;
        [AutoUIInject("Panel/Activity/Viewport/Content/DailySign/YiQianDao")]
        public GameObject YiQianDao;
        //MoreChouJiang
        [AutoUIInject("Panel/Activity/Viewport/Content/MoreChouJiang/ShiPin/Text")]
        public Text ShiPinDesc;
        [AutoUIInject("Panel/Activity/Viewport/Content/MoreChouJiang/ShiPin/YiWanCheng")]
        public GameObject ShiPinYiWanCheng;
        [AutoUIInject("Panel/Activity/Viewport/Content/MoreChouJiang/ShiPin/Video")]
        public EventTriggerListener ShiPinVideo;
        [AutoUIInject("Panel/Activity/Viewport/Content/MoreChouJiang/Red/Text")]
        public Text RedDesc;
        [AutoUIInject("Panel/Activity/Viewport/Content/MoreChouJiang/Red/YiWanCheng")]
        public GameObject YiWanCheng;
        [AutoUIInject("Panel/Activity/Viewport/Content/MoreChouJiang/Red/WeiWanCheng")]
        public GameObject WeiWanCheng;
        //红包碎片
        [AutoUIInject("Panel/Activity/Viewport/Content/RedChip")]
        public RectTransform RedChip;
        //LuckTable
        [AutoUIInject("Panel/Activity/Viewport/Content/Lottery/StartTurn")]
        public EventTriggerListener StartTurn;
        [AutoUIInject("Panel/Activity/Viewport/Content/Lottery/StartTurn/RedPoint")]
        public GameObject StartTurnRedPoint;
        [AutoUIInject("Panel/Activity/Viewport/Content/Lottery/Matters")]
        public LotteryControl Pointer;
        /// <summary>
        /// Indexed by TableTemplatePhoneDrawShow.TemplateId - 1, the same slot index the wheel
        /// reports to its stop callback and that StartLottery derives from the server's pos.
        /// </summary>
        [AutoUIInject("Panel/Activity/Viewport/Content/Lottery/Matters/MatterIconView?/Icon",0,8)]
        public Image[] Icons;
        [AutoUIInject("Panel/Activity/Viewport/Content/Lottery/Matters/MatterIconView?/Name/Value", 0, 8)]
        public Text[] Names;
        [AutoUIInject("Panel/Activity/Viewport/Content/Lottery/StartTurn/Value")]
        public Text TurnNums;

        /// <summary>
        /// Width argument for RectTransformHelper.SetProgress when drawing the phone-chip bar,
        /// together with the current count and the exchange maximum.
        /// </summary>
        float _phoneProgressWidth = 318;
        [AutoUIInject("Panel/Activity/Viewport/Content/RedChip/Progress/Text")]
        public Text RedChipProgressText;
        [AutoUIInject("Panel/Activity/Viewport/Content/RedChip/Progress/ProgressBg/Mask")]
        public RectTransform RedChipProgress;
        /// <summary>
        /// Width argument for the red-chip bar, used the same way as _phoneProgressWidth.
        /// </summary>
        float _redProgressWidth = 480;
        [AutoUIInject("Panel/Activity/Viewport/Content/RedChip/DuiHuan")]
        public EventTriggerListener RedDuiHuan;

        [AutoUIInject("GongLue")]
        public GameObject GongLue;
        [AutoUIInject("GongLue/Panel/Close")]
        public EventTriggerListener GongLueClose;

        /// <summary>
        /// Set in InitAfterShow. Every refresh method reads its limits from this field, so none of
        /// them may run before InitAfterShow.
        /// </summary>
        GameConstantsConfig _config;

        /// <summary>
        /// Amount for the current spin. StartLottery sets it from the server's rewardNum (Test sets
        /// 5), and the wheel's stop callback reads it. The callback forces it to 5 for TiShi and
        /// ShuaXin rewards, and that 5 stays until the next StartLottery.
        /// </summary>
        int _count;

        protected override void InitAfterShow( )
        {
            base.InitAfterShow( );
            _config = ManagerMediator.DataManager.ConfigManager.GameConstantsConfig;
            // Stretches the scroll content to the bottom edge of RedChip plus a 20-unit margin;
            // e.g. a RedChip 300 high at anchored y -900 gives 300 + 900 + 20 = 1220.
            var height = RedChip.sizeDelta.y + Math.Abs(RedChip.anchoredPosition.y) + 20;
            Content.sizeDelta = new Vector2(Content.sizeDelta.x, height);

            ManagerMediator.DataManager.TableTemplatesForeach<TableTemplatePhoneSign>(tableRow =>
            {
                // TemplateId 1 maps to slot 0. Selects are hidden here and set again by
                // RefreshDaily below.
                var matterIndex = tableRow.TemplateId - 1;
                GameObjectHelper.SetActiveSilent(DailySignSelects[matterIndex], false);
                RSpriteLoader.SetSprite(DailySignIcons[matterIndex], tableRow.Icon);
                LanguageManager.SetText(DailySignNames[matterIndex], $"{tableRow.Desc}");
            });

            // Registers the wheel's stop callback before the slot icons are filled.
            TurntableEvent(true);

            ManagerMediator.DataManager.TableTemplatesForeach<TableTemplatePhoneDrawShow>(tableRow =>
            {
                var matterIndex = tableRow.TemplateId - 1;
                RSpriteLoader.SetSprite(Icons[matterIndex], tableRow.Icon);
                LanguageManager.SetText(Names[matterIndex], $"{tableRow.Name}");
            });
            RefreshDaily();
            GameObjectHelper.SetActiveSilent(GongLue,false);
            RefreshMoreChouJiang();
        }

        /// <summary>
        /// An index of -1 redraws every sign-in slot, and any other value redraws only that slot.
        /// In both cases the signed and sign-in buttons follow whether phoneSignMs falls on today,
        /// and the phone-chip bar is redrawn.
        /// </summary>
        public void RefreshDaily(int index = -1)
        {
            var signDay = Model.phoneSignDay;
            if (index == -1)
            {
                for (int i = 0; i < DailySignIcons.Length; i++)
                {
                    SetDaily(i, signDay);
                }
            }
            else
            {
                SetDaily(index,signDay);
            }

            var isToday = ManagerMediator.SystemTimeManager.IsToday(Model.phoneSignMs);
            GameObjectHelper.SetActiveSilent(YiQianDao, isToday);
            GameObjectHelper.SetActiveSilent(DailySignQianDao.gameObject, !isToday);

            RefreshPhone();
        }

        public void RefreshPhone()
        {
            ProgressText.text = ManagerMediator.TextDict.GetString(TextDictType.PhoneProgressExchangeDes, Model.PhoneChip,_config.PHONE_FRAGMENT_EXCHANGE_MAX_NUM);
            RectTransformHelper.SetProgress(Progress, Model.PhoneChip, _config.PHONE_FRAGMENT_EXCHANGE_MAX_NUM, _phoneProgressWidth);
        }

        /// <summary>
        /// A slot counts as signed when its index is below signDay; e.g. signDay 3 marks slots 0, 1
        /// and 2 as signed. Those show the select marker and the received title, while later slots
        /// show the table description. isSign is also passed to ImageHelper.MakeGrey.
        /// </summary>
        void SetDaily(int index,int signDay)
        {
            var isSign = index < signDay;
            // Row id is index + 1, the same mapping as InitAfterShow. A missing row gives null,
            // which throws only for an unsigned slot because Desc is read only then.
            var tableDaily = ManagerMediator.DataManager.GetTableData<TableTemplatePhoneSign>(index + 1);
            GameObjectHelper.SetActiveSilent(DailySignSelects[index], isSign);
            ImageHelper.MakeGrey(DailySignIcons[index], isSign, 0f);
            DailySignNames[index].text = isSign ? ManagerMediator.TextDict.GetString(TextDictType.PhoneReceivedTitle) : tableDaily.Desc;
        }

        /// <summary>
        /// Ignored while the wheel spins. With true, it initialises the wheel with 8 slots and a
        /// stop callback that receives the landed slot index, then redraws the red-chip bar. With
        /// false, it dispatches a close signal for this view.
        /// </summary>
        public void TurntableEvent(bool isShow)
        {
            if (Pointer.Spinning)
            {
                return;
            }
            if (isShow)
            {
                Pointer.Init(8, (index) =>
                {
                    // Slot index maps to row id index + 1. An unknown row ends the callback before
                    // any reward popup or counter refresh.
                    var tableData = ManagerMediator.DataManager.GetTableData<TableTemplatePhoneDrawShow>(index + 1);
                    if (tableData == null)
                    {
                        return;
                    }
                    // For these two types the amount shown in the popup is 5 regardless of
                    // rewardNum.
                    if (tableData.ItemType == ItemType.TiShi || tableData.ItemType == ItemType.ShuaXin)
                    {
                        _count = 5;
                    }
                    Singleton<UISignalManager>.Instance.OpenUISignal.Dispatch(new CommandParam()
                    {
                        UIName = UIDefine.Name.GetSomethingSuccess,
                        ShowParams = new object[] { tableData.ItemType, (float)_count },
                    });

                    // Only chip rewards are added to Model here; other types are only shown. The
                    // phone bar is redrawn only for phone chips, while the draw counter and
                    // red-chip bar are redrawn after every known slot.
                    if (tableData.ItemType == ItemType.RED_PACK_CHIP || tableData.ItemType == ItemType.PHONE_CHIP)
                    {
                        Model.AddItem(tableData.ItemType, _count);
                        if (tableData.ItemType == ItemType.PHONE_CHIP)
                        {
                            RefreshPhone();
                        }
                        
                    }
                    RefreshTurnNums();
                    RefreshRedChipProgress();
                });
                RefreshRedChipProgress();
            }
            else
            {
                Singleton<UISignalManager>.Instance.CloseUISignal.Dispatch(UIName);
            }
        }

        void RefreshRedChipProgress()
        {
            RedChipProgressText.text = ManagerMediator.TextDict.GetString(TextDictType.Percent, Model.RedChip, _config.RED_PACKET_FRAGMENT_EXCHANGE_MAX_NUM);
            RectTransformHelper.SetProgress(RedChipProgress, Model.RedChip, _config.RED_PACKET_FRAGMENT_EXCHANGE_MAX_NUM, _redProgressWidth);
        }

        /// <summary>
        /// Ignored while spinning. A remaining draw sends the draw request at once. Otherwise, if
        /// Model still allows video chances, a video is shown (skipped in debug builds) and its
        /// success grants a draw. Otherwise a prompt with the PhoneNotLuckNumDes text appears.
        /// </summary>
        public void StartTurntableEvent()
        {
            if (Pointer.Spinning)
            {
                return;
            }
            ManagerMediator.AudioManager.PlayAudio(AudioId.Button);
            if (Model.HaveChouJiangTimes > 0)
            {
                ChipHandleMessage.SendPhoneDrawMsg(Singleton<MainLogicModel>.Instance.Role.Level);
                return;
            }
            if (Model.IsHaveVideoCount())
            {
                if (NativeCodeGlobalInterface.IsDebug())
                {
                    ShowVideoChouJiang();
                    return;
                }
                if (IdiomSDKManager.isVideoReady())
                {
                    IdiomSDKManager.showVideo(ShowVideoChouJiang, ShowVideoFail);
                }
                else
                {
                    // With no video ready, it only asks the SDK to reload; nothing is queued, so
                    // the player has to tap again.
                    IdiomSDKManager.reloadVideo();
                }
            }
            else
            {
                Singleton<UISignalManager>.Instance.ShowPromptSignal.Dispatch(ManagerMediator.TextDict.GetString(TextDictType.PhoneNotLuckNumDes));
            }
        }

        /// <summary>
        /// Reports the rewarded view and records the ad time on the shared model before granting
        /// the draw.
        /// </summary>
        public void ShowVideoChouJiang()
        {
            AllSDKManager.RewardReport("rewardSuccess", "choujiang");
            Singleton<MainLogicModel>.Instance.LastShowInterstitalAdTime = ManagerMediator.SystemTimeManager.ServerTime;
            ShowVideoChouJiangReward();
        }

        /// <summary>
        /// Sends the draw request and also counts one watched video. It stamps and saves the draw
        /// time, then calls SetChouJiangNums and redraws the video task text.
        /// </summary>
        public void ShowVideoChouJiangReward()
        {
            ChipHandleMessage.SendPhoneDrawMsg(Singleton<MainLogicModel>.Instance.Role.Level);
            Model.ShowVideoCount++;
            Model.LastGetChouJiangTime = ManagerMediator.SystemTimeManager.ServerTime;
            Model.SaveData();
            Model.SetChouJiangNums();
            RefreshShiPin();
        }

        /// <summary>
        /// Spins to slot 6 (row 7) with an amount of 5 without contacting the server. The stop
        /// callback still runs and adds chips to Model if that row is a chip type.
        /// </summary>
        public void Test()
        {
            var turnTime = 3;
            var index = 6;
            _count = 5;
            Pointer.StartTurn(turnTime, index);
        }

        /// <summary>
        /// The server's pos is 1-based, so pos 3 lands on slot 2. The wheel spins with turnTime 3,
        /// and rewardNum is kept in _count for the stop callback.
        /// </summary>
        public void StartLottery(GCPhoneDraw gcPhoneDraw)
        {
            Model.LastGetChouJiangTime = ManagerMediator.SystemTimeManager.ServerTime;
            Model.SaveData();
            var turnTime = 3;
            var index = gcPhoneDraw.pos - 1;
            _count = gcPhoneDraw.rewardNum;
            Pointer.StartTurn(turnTime, index);
        }

        void ShowVideoFail()
        {

        }

        /// <summary>
        /// Sign-in requires a watched video except in debug builds. On success it only sends the
        /// sign message; this method does not redraw the sign-in row itself.
        /// </summary>
        public void DailySignQianDaoEvent()
        {
            if (NativeCodeGlobalInterface.IsDebug())
            {
                DailySignReward();
                return;
            }
            if (IdiomSDKManager.isVideoReady())
            {
                IdiomSDKManager.showVideo(ShowVideoSuccess, ShowVideoFail);
            }
            else
            {
                IdiomSDKManager.reloadVideo();
            }
        }
        void ShowVideoSuccess()
        {
            AllSDKManager.RewardReport("rewardSuccess", "chip_daily");
            Singleton<MainLogicModel>.Instance.LastShowInterstitalAdTime = ManagerMediator.SystemTimeManager.ServerTime;
            DailySignReward();
        }

        void DailySignReward()
        {
            ChipHandleMessage.SendPhoneSignMsg(Singleton<MainLogicModel>.Instance.Role.Level);
        }

        public void RefreshTurnNums()
        {
            // Math.Max keeps the counter at 0 or above even if HaveChouJiangTimes is negative.
            TurnNums.text = ManagerMediator.TextDict.GetString(TextDictType.PhoneResidueDegreeTitle, Math.Max(0,Model.HaveChouJiangTimes));
            GameObjectHelper.SetActiveSilent(StartTurnRedPoint, Model.HaveChouJiangTimes>0);
            if (Model.HaveChouJiangTimes > 0)
            {
                StartTurn.GetComponent<Animation>().Play();
            }
            else if(Model.IsHaveVideoCount())
            {
                StartTurn.GetComponent<Animation>().Play();
                TurnNums.text = ManagerMediator.TextDict.GetString(TextDictType.PhoneVideoLuckTitle);
            }
            else
            {
                StartTurn.GetComponent<Animation>().Stop();
                // With neither draws nor videos, the animation stops and the scale is reset to 1.
                StartTurn.transform.localScale = Vector3.one;
            }
        }

        public void RefreshMoreChouJiang()
        {
            RefreshShiPin();
            RefreshOpenRed();
            RefreshTurnNums();
        }

        public void RefreshShiPin()
        {
            ShiPinDesc.text = ManagerMediator.TextDict.GetString(TextDictType.PhoneVideoTaskDes, Model.ShowVideoCount, _config.PHONE_EVERYDAY_VIDEO_CHANCE_NUM_MAX);
            // The task is done once watched videos reach the daily maximum. The video button then
            // hides and the done marker shows.
            var isWanCheng = _config.PHONE_EVERYDAY_VIDEO_CHANCE_NUM_MAX <= Model.ShowVideoCount;
            GameObjectHelper.SetActiveSilent(ShiPinVideo.gameObject, !isWanCheng);
            GameObjectHelper.SetActiveSilent(ShiPinYiWanCheng.gameObject, isWanCheng);
        }

        public void RefreshOpenRed()
        {
            // Chances earned are opened packets divided by packets needed per chance, shown capped
            // at the daily maximum. The task is done once that quotient reaches the maximum; e.g.
            // 6 opened at 3 per chance with a maximum of 2 gives 2 and marks it done.
            RedDesc.text = ManagerMediator.TextDict.GetString(TextDictType.PhoneOpenRedPacketNumTaskDes, _config.PHONE_EVERYDAY_OPEN_RED_PACKET_NUM, Math.Min((Model.OpenRedPacketCount / _config.PHONE_EVERYDAY_OPEN_RED_PACKET_NUM), _config.PHONE_UP_EVERYDAY_GAIN_CHANCE_NUM_MAX), _config.PHONE_UP_EVERYDAY_GAIN_CHANCE_NUM_MAX);
            var isWanCheng = (Model.OpenRedPacketCount / _config.PHONE_EVERYDAY_OPEN_RED_PACKET_NUM) >= _config.PHONE_UP_EVERYDAY_GAIN_CHANCE_NUM_MAX;
            GameObjectHelper.SetActiveSilent(YiWanCheng, isWanCheng);
            GameObjectHelper.SetActiveSilent(WeiWanCheng, !isWanCheng);
        }

        /// <summary>
        /// Extra-draw video task. Unlike the video path in StartTurntableEvent, success adds a
        /// watched video and recomputes draws but sends no draw request.
        /// </summary>
        public void MoreChouJiangVideoEvent()
        {
            if (NativeCodeGlobalInterface.IsDebug())
            {
                MoreChouJiangReward();
                return;
            }
            if (IdiomSDKManager.isVideoReady())
            {
                IdiomSDKManager.showVideo(MoreChouJiangShowVideoSuccess, ShowVideoFail);
            }
            else
            {
                IdiomSDKManager.reloadVideo();
            }
        }
        public void MoreChouJiangShowVideoSuccess()
        {
            AllSDKManager.RewardReport("rewardSuccess", "choujiang");
            Singleton<MainLogicModel>.Instance.LastShowInterstitalAdTime = ManagerMediator.SystemTimeManager.ServerTime;
            MoreChouJiangReward();
        }
        /// <summary>
        /// Same bookkeeping as ShowVideoChouJiangReward without the draw message, plus a redraw of
        /// the draw counter so the new chance shows at once.
        /// </summary>
        public void MoreChouJiangReward()
        {
            Model.ShowVideoCount++;
            Model.LastGetChouJiangTime = ManagerMediator.SystemTimeManager.ServerTime;
            Model.SaveData();
            Model.SetChouJiangNums();
            RefreshShiPin();
            RefreshTurnNums();
        }
    }
}
