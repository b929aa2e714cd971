/*
 * Runs the prize wheel panel. After showing, it plays the open animation, fills slot icons and
 * labels from the ZhuanPan table, registers the Pointer's landing callback and starts a looping
 * light rotation that OnHide stops by group name. A spin begins in StartTurntableEvent: the first
 * press is free, and later ones go through a rewarded video when one is ready. showAdSuccess then
 * locks the start button, and StartRotate picks a slot for Pointer.StartTurn. On landing, the
 * callback grants a red packet or an item, refreshes the display and saves.
 */
using com.bribevex.Common;
using com.bribevex.Context.UI;
using com.bribevex.SDK;
using com.bribevex.SDK.UI;
using DG.Tweening;
using System;
using System.Globalization;
using UnityEngine;
using UnityEngine.UI;
using OpenUICommand = com.bribevex.Context.UI.OpenUICommand;
using RedPacket = com.bribevex.SDK.RedPacket;

namespace com.bribevex.Context.Game.MainLogic
{
    /// <summary>
    /// 转盘UI视图
    /// </summary>
    public class TurntableUIView : MainLogicBaseUIView
    {
        #region 界面元素
        /// <summary>
        /// 转盘背景光
        /// </summary>
        [AutoUIInject("Panel/Light")]
        public RectTransform TurntableLight;

        /// <summary>
        /// 转盘指针
        /// </summary>
        [AutoUIInject("Panel/Pointer")]
        public ZhuanPanControl Pointer;

        /// <summary>
        /// 开始抽奖按钮
        /// </summary>
        [AutoUIInject("Panel/StartTurn")]
        public EventTriggerListener StartTurn;
        /// <summary>
        /// 开始抽奖按钮Icon
        /// </summary>
        [AutoUIInject("Panel/StartTurn")]
        public Image StartTurnIcon;
        /// <summary>
        /// 非免费按钮
        /// </summary>
        [AutoUIInject("Panel/StartTurn/NoFree")]
        public GameObject NoFree;
        /// <summary>
        /// 免费按钮
        /// </summary>
        [AutoUIInject("Panel/StartTurn/Free")]
        public GameObject Free;

        /// <summary>
        /// 关闭界面按钮
        /// </summary>
        [AutoUIInject("Panel/CloseTurntable")]
        public EventTriggerListener CloseTurntable;

        /// <summary>
        /// 转盘剩余次数
        /// </summary>
        [AutoUIInject("Panel/TurntableRemainTimes")]
        public Text TurntableRemainTimes;

        /// <summary>
        /// 奖品图标
        /// </summary>
        [AutoUIInject("Panel/Matters/MatterIconView?/Icon", 0, 8)]
        public Image[] Icons;
        /// <summary>
        /// 奖品名称
        /// </summary>
        [AutoUIInject("Panel/Matters/MatterIconView?/Name", 0, 8)]
        public Text[] Names;


        /// <summary>
        /// The reward area: the button's click listener and Button component share one path, and
        /// the hint text and slider show progress toward five spins as set in
        /// RefreshTurntableState.
        /// </summary>
        [AutoUIInject("Panel/Reward/Button")]
        public EventTriggerListener RewardButtonClick;
        [AutoUIInject("Panel/Reward/Button")]
        public Button RewardButton;
        [AutoUIInject("Panel/Reward/GetRewardHint")]
        public Text GetRewardHint;
        [AutoUIInject("Panel/Reward/Slider")]
        public Image RewardSlider;

        /// <summary>
        /// 动画组件
        /// </summary>
        [AutoUIInject(true)]

        public Animation Animation;
        #endregion

        /// <summary>
        /// 初始化界面后的方法
        /// </summary>
        protected override void InitAfterShow()
        {
            base.InitAfterShow();
            Animation.Play("UIViewOpenAnimation");
            Init();
            TurntableEvent(true);
            // Adds 15 degrees to the light's z angle per call, 24 calls per full turn; the group
            // name nameof(TurntableUIView) lets OnHide stop it with StopGroup.
            ManagerMediator.TaskQueueManager.LoopAction(() =>
                {
                    TurntableLight.localEulerAngles += new Vector3(0, 0, 15);
                }, 0.6f, false, nameof(TurntableUIView));
        }

        /// <summary>
        /// 界面Hide时调用的函数
        /// </summary>
        protected override void OnHide()
        {
            base.OnHide();

            ManagerMediator.TaskQueueManager.StopGroup(nameof(TurntableUIView));
        }

        /// <summary>
        /// 界面初始化，即显示规定数目的道具
        /// </summary>
        public void Init()
        {
            ManagerMediator.DataManager.TableTemplatesForeach<TableTemplateZhuanPan>(tableRow =>
            {
                // Table ids start at 1, so row 1 fills Icons[0] and Names[0]; a TemplateId outside
                // 1 to the array length would index out of range, and a row whose item is missing
                // leaves its slot unchanged.
                int i = tableRow.TemplateId - 1;
                TableTemplateItem tableItem = ManagerMediator.DataManager.GetTableData<TableTemplateItem>(tableRow.ItemId);
                if (tableItem == null)
                {
                    return;
                }
                RSpriteLoader.SetSprite(Icons[i], tableItem.BigSpriteId);

                // ItemId 2 is the item the landing callback treats as a red packet, so its label
                // stays blank; other slots show their count.
                if (tableRow.ItemId == 2)
                {
                    LanguageManager.SetText(Names[i], string.Empty);
                }
                else
                {
                    LanguageManager.SetText(Names[i], tableRow.Count.ToString(CultureInfo.InvariantCulture));
                }

            });
        }

        /// <summary>
        /// 转盘抽取事件
        /// </summary>
        public void TurntableEvent(bool isShow)
        {
            // While the pointer spins, this returns before re-registering the landing callback or
            // refreshing the button.
            if (Pointer.Spinning == true)
            {
                return;
            }
            Pointer.Init(index =>
            {

                // The landing index maps to table id index + 1, the reverse of the TemplateId - 1
                // used in Init.
                TableTemplateZhuanPan turntableData =
                    ManagerMediator.DataManager.GetTableData<TableTemplateZhuanPan>(index + 1);
                if (turntableData == null)
                {
                    return;
                }

                // For a red packet, this opens it, marks the first red packet as obtained and
                // zeroes TurntableTotalCount, so later spins use Model.GetTurntableIndex until the
                // count reaches 2 again. After 0.5 s the static hint flags are cleared,
                // CheckRedPackage runs, the count is zeroed again and the model is saved.
                if (turntableData.ItemId == 2)
                {
                    RedPacket.RedPacketManager.Instance.OpenRedPacket();
                    Model.Role.FirstRedPackageIsGet = true;
                    Model.Role.TurntableTotalCount = 0;

                    ManagerMediator.TaskQueueManager.DelayAction(() =>
                    {
                       RedPacket.RedPacket.NextRedPackageIsHint=false;
                       RedPacket.RedPacket.NewRedPackageIsPlayFace=false;
                       RedPacket.RedPacket.NextRedPackageIsHintAudio=false;
                        RedPacket.RedPacket.CheckRedPackage();
                        Model.Role.TurntableTotalCount = 0;
                        Model.SaveData();

                    },0.5f);
                }
                else
                {
                    // Any other item raises TurntableTotalCount and opens the GetSomethingSuccess
                    // UI with the item id and count as show parameters.
                    Model.Role.TurntableTotalCount++;
                    Singleton<UISignalManager>.Instance.OpenUISignal.Dispatch(new OpenUICommand.CommandParam
                    {
                        UIName = UIDefine.Name.GetSomethingSuccess,
                        ShowParams = new object[]
                        {
                            turntableData.ItemId,
                            turntableData.Count
                        }
                    });
                }



                // Landing re-enables the start button (isCanClick true) before MainLogicModel is
                // saved.
                RefreshTurntableState(true);
                Singleton<MainLogicModel>.Instance.SaveData();

            });


            RefreshTurntableState(true);




        }




        /// <summary>
        /// Shows progress toward five counted spins and locks or unlocks the start button. For
        /// example, TurntableCount 3 gives the hint 再抽2次可领奖 and a disabled reward button, while 5
        /// gives 可领奖 and enables it. The start button turns grey and stops taking raycasts when
        /// isCanClick is false or RemainTimesTurntable is zero or less.
        /// </summary>
        public void RefreshTurntableState(bool isCanClick)
        {
            if(Model.Role.TurntableCount==5)
            {
                GetRewardHint.text= "可领奖";
                RewardButton.interactable=true;
            }
            else
            {
                GetRewardHint.text= "再抽" +(5-Model.Role.TurntableCount) +"次可领奖";
                RewardButton.interactable=false;
            }
            RewardSlider.fillAmount=MathUtils.SafeDivideFloat(Model.Role.TurntableCount, 5);
            // NoFree shows once the first free spin is used; Free shows before it.
            NoFree.SetActiveSilent(Model.Role.FirstTurntableIsDone);
            Free.SetActiveSilent(!Model.Role.FirstTurntableIsDone);
            StartTurn.GetComponent<RectTransform>().MakeGrey(!isCanClick || Model.Role.RemainTimesTurntable <= 0);
            StartTurnIcon.raycastTarget = isCanClick && Model.Role.RemainTimesTurntable > 0;
        }

        /// <summary>
        /// 开始旋转转盘
        /// </summary>
        public void StartTurntableEvent()
        {
            // On the first press the wheel spins free without a video, and setting
            // TurntableTotalCount to 2 makes StartRotate pick among slots 0, 3 and 6.
            if (Model.Role.FirstTurntableIsDone == false)//首次点击
            {
                Model.Role.FirstTurntableIsDone = true;
                Model.Role.TurntableTotalCount = 2;
                showAdSuccess();
                return;
            }
            // With no video ready, the spin still happens at once and a video load is requested
            // for a later press; showVideoFail does nothing, so a failed video starts no spin.
            if (ChannelSDK.IdiomSDKManager.isVideoReady())
            {
                ChannelSDK.IdiomSDKManager.showVideo(showAdSuccess, showVideoFail);
            }
            else
            {
                showAdSuccess();
                ChannelSDK.IdiomSDKManager.loadVideo();
            }
        }


        private void showAdSuccess()
        {
            // Every start from StartTurntableEvent passes here, including the free first spin and
            // the no-video case, so each one reports rewardSuccess for turntable.
            ChannelSDK.AllSDKManager.RewardReport("rewardSuccess", "turntable");
            StartRotate();
            // Greys the start button and blocks raycasts while the wheel turns; the landing
            // callback re-enables it.
            RefreshTurntableState(false);
            Model.LastShowInterstitalAdTime = ManagerMediator.SystemTimeManager.ServerTime;
        }

        private void showVideoFail()
        {
        }


        /// <summary>
        /// 开始旋转
        /// </summary>
        private void StartRotate()
        {
            int randomTime = 3;

            int count = ManagerMediator.DataManager.GetTableRowCount<TableTemplateZhuanPan>();
            // TurntableCount rises by one per spin and is held at 5.
            if (Singleton<MainLogicModel>.Instance.Role.TurntableCount >= 5)
            {
                Singleton<MainLogicModel>.Instance.Role.TurntableCount = 5;
            }
            else
            {
                Singleton<MainLogicModel>.Instance.Role.TurntableCount++;
            }
            // From a TotalCount of 2 on, one of slots 0, 3 and 6 is chosen uniformly, because int
            // Random.Range excludes 3; for example, a roll of 1 gives slot 3, table row 4.
            int[] paragraph = new int[3] { 0, 3, 6 };//第一 第二 第三
            int itemNumber;
            if (Singleton<MainLogicModel>.Instance.Role.TurntableTotalCount >= 2)
            {
                itemNumber = paragraph[UnityEngine.Random.Range(0, 3)];
            }
            else
            {
                itemNumber = Model.GetTurntableIndex(true);
            }
            TableTemplateZhuanPan turntableData =
                 ManagerMediator.DataManager.GetTableData<TableTemplateZhuanPan>(itemNumber + 1);
            // A missing row ends here without spinning, so the start button keeps the locked state
            // set in showAdSuccess.
            if (turntableData == null)
            {
                return;
            }
            // A red-packet slot spins directly only while the manager reports red cash.
            if (RedPacket.RedPacketManager.Instance.isHaveRedCash && turntableData.ItemId == 2)
            {
                Pointer.StartTurn(randomTime, itemNumber, count);
            }
            else if (!RedPacket.RedPacketManager.Instance.isHaveRedCash && turntableData.ItemId == 2)
            {
                // Without red cash, the hint flags are cleared and CheckRedPackage runs; one
                // second later the slot is kept if red cash now exists, and otherwise
                // GetTurntableIndex(true) picks a new one.
                RedPacket.RedPacket.NextRedPackageIsHint=false;
               RedPacket.RedPacket.NextRedPackageIsHintAudio=false;
                    RedPacket.RedPacket.NewRedPackageIsPlayFace=false;
                    RedPacket.RedPacket.CheckRedPackage();
                    ManagerMediator.TaskQueueManager.DelayAction(() =>
                    {
                        if (RedPacket.RedPacketManager.Instance.isHaveRedCash == false)
                        {
                            itemNumber = Model.GetTurntableIndex(true);
                            Pointer.StartTurn(randomTime, itemNumber, count);
                        }
                        else
                        {
                            Pointer.StartTurn(randomTime, itemNumber, count);
                        }
                    }, 1f);
            }
            else
            {

                // Other slots spin straight away, with 3 and the table row count as StartTurn's
                // first and third arguments.
                Pointer.StartTurn(randomTime, itemNumber, count);
            }
        }
    }

    /// <summary>
    /// 转盘单项UI组件类
    /// </summary>
    public class TurntableElementView : UIElementView
    {

        /// <summary>
        /// 奖品图标
        /// </summary>
        [AutoUIInject("Matters/MatterIconView?/Icon", 0, 8)]
        public Image[] Icons;
        /// <summary>
        /// 奖品名称
        /// </summary>
        [AutoUIInject("Matters/MatterIconView?/Name", 0, 8)]
        public Text[] Names;

        /// <summary>
        /// 构造函数
        /// </summary>
        public TurntableElementView(Transform elementViewTransform, EventTriggerListener.PointerDelegate onClickDelegate) : base(elementViewTransform, onClickDelegate)
        {

        }

        /// <summary>
        /// 转盘单项元素初始化函数
        /// </summary>
        public void Init()
        {

        }
    }
}
