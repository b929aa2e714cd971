/*
 * Runs the main play screen of a tile-matching level. Init(true) loads level data, and
 * InitPanelInfoAsync binds each chunk to a view from a pool that PreLoad starts filling. Each tap,
 * recorded by ClickElementViewPre, is handled by ClickElementView: the tile moves into the
 * container, triples are eliminated, the countdown gains time, and a win or a dead board is
 * detected. UpdateView counts RemainTime down, and SetTimeSlider turns it into stars. Keyed
 * countdowns in CountDownTimeManager set the IsPopupRedPacket flag, and the next tap uses it up.
 * While Model.BeginnerGuidFirstPlayGame is set, the first-play guide is a step machine on
 * _stepNumber that click handling checks before acting.
 */
using System;
using System.Collections.Generic;
using com.bribevex.Common;
using com.bribevex.SDK.UI;
using UnityEngine;
using UnityEngine.UI;
using DG.Tweening;
using System.Collections;
using com.bribevex.SDK;
using com.bribevex.SDK.RedPacket;
using com.bribevex.Context.UI;
using strange.extensions.mediation.impl;
using ConfigManager = com.bribevex.Common.ConfigManager;
using com.bribevex.ChannelSDK;

namespace com.bribevex.Context.Game.MainLogic
{
    /// <summary>
    /// Parts of the screen are bound through AutoUIInject paths. Several pairs share one path, such
    /// as Revocation with RevocationTween and BeginnerGuid with BeginnerGuidClick, so each pair is
    /// two components on the same object.
    /// </summary>
    public class MainUIView : MainLogicBaseUIView
    {
        #region UI组件属性
        
        /// <summary>
        /// The level input, the GoToLevel button and the Editor button are shown only when
        /// NativeCodeGlobalInterface.IsEditor() is true, as set in InitAfterShow. GoToLevelEvent
        /// reads the typed level from here.
        /// </summary>
        [AutoUIInject("TopBar/LevelInputField")]
        public InputField LevelInputField;
        [AutoUIInject("TopBar/Home")]
        public EventTriggerListener Home;
        [AutoUIInject("TopBar/GoToLevel")]
        public EventTriggerListener GoToLevel;
        /// <summary>
        /// RefreshPhoneRedPoint plays or stops the Animation component on this button together with
        /// its red point. InitAfterShow hides the whole button when IsNextVersion is true.
        /// </summary>
        [AutoUIInject("TopBar/TakePhoneParent/TakePhone")]
        public EventTriggerListener TakePhone; //转盘
        [AutoUIInject("TopBar/TakePhoneParent/TakePhone/RedPoint")]
        public GameObject TakePhoneRedPoint;
        [AutoUIInject("TopBar/TakePhoneParent/TakePhone/RedPoint/Value")]
        public Text TakePhoneRedPointValue;
        [AutoUIInject("Hint")]
        public EventTriggerListener Hint;
        /// <summary>
        /// PerformActing starts this tween when the board goes dead or at guide step 6.
        /// RevocationEvent kills it and puts the Image colour back to the tween's From value.
        /// </summary>
        [AutoUIInject("ContainerParent/ContainerScale/Revocation")]
        public com.bribevex.SDK.Tween RevocationTween;
        /// <summary>
        /// Refresh fills HintCount and RefreshCount. Each count's parent badge is visible only
        /// while the count is above zero, and the matching video icon shows in its place at zero or
        /// below.
        /// </summary>
        [AutoUIInject("Hint/ValueBG/Value")]
        public Text HintCount;
        [AutoUIInject("Refresh/ValueBG/Value")]
        public Text RefreshCount;
        [AutoUIInject("Hint/Icon")]
        public GameObject HintLookVideo;
        [AutoUIInject("Refresh/Icon")]
        public GameObject RefreshLookVideo;
        [AutoUIInject("Refresh")]
        public EventTriggerListener RefreshPattern;
        
        [AutoUIInject("ContainerParent/ContainerScale/Revocation")]
        public EventTriggerListener Revocation;
        [AutoUIInject("ContainerParent/ContainerScale/Revocation/Hint")]
        public GameObject RevocationHint;
        [AutoUIInject("Theme")]
        public EventTriggerListener Theme;
        [AutoUIInject("Theme/RedPoint")]
        public GameObject ThemeRedPoint;
        [AutoUIInject("Turntable")]//开宝箱
        public EventTriggerListener Turntable;
        [AutoUIInject("TopBar/PassRedpackage")]
        public EventTriggerListener PassRedPacket; //过关领红包
        [AutoUIInject("TopBar/Editor")]
        public EventTriggerListener Editor;
        /// <summary>
        /// Init(true) copies the loaded level's Scale onto PointParent and its Offset onto Point.
        /// Chunk views are instantiated as children of Point, so both transforms move the whole
        /// board.
        /// </summary>
        [AutoUIInject("PointParent")]
        public RectTransform PointParent;
        [AutoUIInject("PointParent/Point")]
        public RectTransform Point;
        [AutoUIInject("TopBar/Level")]
        public Text Level;
        [AutoUIInject("StartPanel/Level")]
        public Text StartPanelLevel;
        [AutoUIInject("UITitleElementView")]
        public UITitleElementView UITitleElementView;
        [AutoUIInject("TopBar/RedPacketButtonElementView")]
        public RedPacketButtonElementView RedPacketButtonView;
        /// <summary>
        /// CalculateScale scales ContainerScale between 1 and 1.15. It gives the Revocation button
        /// inside it the inverse scale, so the button keeps its on-screen size.
        /// </summary>
        [AutoUIInject("ContainerParent/ContainerScale")]
        public RectTransform ContainerScale;
        [AutoUIInject("ContainerParent/ContainerScale/Container")]
        public ContainerElementView ContainerView;
        [AutoUIInject("TopBar/TimeSlider")]
        public UITextSlider TimeSliderView;
        /// <summary>
        /// SetTimeSlider indexes Stars and StarGlows with the same index up to Stars.Length, so
        /// StarGlows must have at least as many entries as Stars.
        /// </summary>
        [AutoUIInject("TopBar/TimeSlider/Xing?", 0, 3)]
        public Image[] Stars;
        [AutoUIInject("TopBar/TimeSlider/Xing?/Glow", 0, 3)]
        public ParticleSystem[] StarGlows;
        /// <summary>
        /// Refresh writes BGs[0] and BGs[1] from Model.GetBGSpriteName, so both the array and the
        /// returned names need at least two entries.
        /// </summary>
        [AutoUIInject("BG/Bg?", 1, 2)]
        public Image[] BGs;
        [AutoUIInject("StartPanel")]
        public GameObject StartPanel;
        [AutoUIInject("StartPanel/StartGame")]
        public EventTriggerListener StartGame;
        /// <summary>
        /// The pop-up position is computed in MoveRedPacket's space, and GetADAnimation is moved
        /// there, over the tile that was tapped last.
        /// </summary>
        [AutoUIInject("MoveRect/MoveRedPacket")]
        public RectTransform MoveRedPacket;
        [AutoUIInject("MoveRect/GetADAnimation")]
        public RectTransform GetADAnimation;
        [AutoUIInject("MoveRect/MoveRedPacket/GetAD/Icon")]
        public EventTriggerListener GetADIcon;
        [AutoUIInject("TopBar/GetCash/DiBan")]
        public EventTriggerListener GetCash;
        [AutoUIInject("TopBar/GetCash/Value")]
        public Text GetCashValue;
        [AutoUIInject("BeginnerGuid")]
        public EventTriggerListener BeginnerGuidClick;
        [AutoUIInject("BeginnerGuid")]
        public RectTransform BeginnerGuid;
        [AutoUIInject("BeginnerGuid/Cells")]
        public RectTransform BeginnerGuidCells;
        /// <summary>
        /// The guide steps move the hand and the hint box to the centre of the current target. The
        /// hint box is placed 320 units above the target's y.
        /// </summary>
        [AutoUIInject("BeginnerGuid/Point")]
        public RectTransform HandPoint;
        [AutoUIInject("BeginnerGuid/Hint")]
        public RectTransform BeginnerGuidHintRect;
        [AutoUIInject("BeginnerGuid/Hint/Text")]
        public Text BeginnerGuidHint;
        [AutoUIInject("BeginnerGuid/EliminatePos")]
        public RectTransform EliminatePos;
        /// <summary>
        /// InitAfterShow hides the open and close buttons of the guide's red packet. Only guide
        /// step 8 shows them, and only when RedPacketManager reports cash.
        /// </summary>
        [AutoUIInject("BeginnerGuid/RedPacketOpen")]
        public EventTriggerListener RedPacketOpen;
        [AutoUIInject("BeginnerGuid/RedPacketClose")]
        public EventTriggerListener RedPacketClose;
        [AutoUIInject("Mask")]
        public GameObject Mask;
        [AutoUIInject("TopBar/RedPacketEffect")]
        public GameObject RedPacketEffect;

        /// <summary>
        /// Pool of chunk views grown by PreLoad and InitPanelInfoAsync, and never shrunk in this
        /// class. Entry i is bound to ChunkDatas[i]. Entries past the level's chunk count are
        /// deactivated, not destroyed.
        /// </summary>
        private List<ChunkElementView> _chunkElementViews = new List<ChunkElementView>();

        #endregion UI组件属性
        private bool isUsedHint = false;//已经发出提示
        private bool isExistHintRedPacket = false;//可以提示
        #region 属性
		//是否成功
		public bool IsSuccess;
		//是否结束
		public bool IsGameOver;
        //暂停
        public bool IsPause = true;
		//剩余时间
		public float RemainTime;
        
        //有弹收红包窗口
        public bool IsPopupRedPacket;

        /// <summary>
        /// Server time at which PopupRedPacket last actually played the pop-up.
        /// </summary>
        public long LastIsPopupRedPacketTrueTime;
        #endregion 属性

         /// <summary>
         /// Server time of the last accepted hint. HintEvent and RevocationEvent both return early
         /// while less than 0.7 s have passed since it, but only HintEvent updates it.
         /// </summary>
         public long _lastHintTime;
        /// <summary>
        /// Server time of the last accepted layout refresh. RefreshPatternEvent rejects presses
        /// that come less than 0.5 s after it.
        /// </summary>
        public long _lastRefreshTime;

        #region 字段
        //已经入场udp
        private bool _isEnter = false;
		//选择的卡牌
		private CellElementView _selectedCellElementView = null;
        private int _chunkIndex;
        //弹出红包时赠送的带有红包图案
        private CellElementView _popupRedPacketCellElementView = null;
        
        #endregion 字段

        #region 字段
		//最后消除时间
		private long _lastEliminateTime = 0;
        /// <summary>
        /// Maximum gap in seconds between eliminations that still counts as a combo in
        /// EliminateEffect.
        /// </summary>
        private float _eliminateInterval = 5;

        //连续消除次数
        private int _comboEliminateTimes = 0;
        private DG.Tweening.Sequence getADAnim = null;//红包砸中动画

        private const float animEuler = 30;
        private const float animTime = 0.05f;

        /// <summary>
        /// Guide copies drawn on the overlay. Indices 0 to 2 are the first matching triple, index 3
        /// is added at step 5 and index 4 at step 7.
        /// </summary>
        private List<CellElementView> _beginnerCellElementViews;
        /// <summary>
        /// Real board tiles that the guide copies mirror, at the same index.
        /// </summary>
        private List<CellElementView> _sourceCellElementViews;
        /// <summary>
        /// Current guide step, starting at 0. Only NextBeginnerGuid increments it, and
        /// ClickElementView and RevocationEvent use it to decide which taps are allowed.
        /// </summary>
        private int _stepNumber;
        /// <summary>
        /// Set during the guide once a tapped triple has flown in. Running it performs the deferred
        /// elimination, adds time and moves the guide on from step 4.
        /// </summary>
        public Action BeginnerGuidEliminateAction;
        #endregion 字段
        #region 方法
        /// <summary>
        /// The red packet button is initialised before Refresh(parameter) refreshes it. After that,
        /// labels are filled, the banner loop starts, editor-only and IsNextVersion-dependent
        /// controls are toggled, and the guide overlay starts hidden. Chunk preloading then begins,
        /// the container is fitted to the screen, and the SDK is initialised before the level is
        /// reported.
        /// </summary>
        protected override void InitAfterShow()
        {
            base.InitAfterShow();
            ContextEntranceUtils.CanShellDestory = true;
            RedPacketButtonView.Init();
            // IsCanPlayRedPacketAnimation is false, so showing the screen refreshes the button
            // without playing its red packet animation.
            Refresh(new RedPacketButtonParameter()
            {
                IsCanPlayRedPacketAnimation = false,
                IsRefreshButton = true,
            });
            SetMoveRedPacket(true);
            Refresh();
            RefreshBannerAd(true);
            GameObjectHelper.SetActiveSilent(this.LevelInputField.gameObject, nativecode.NativeCodeGlobalInterface.IsEditor());
            GameObjectHelper.SetActiveSilent(this.GoToLevel.gameObject, nativecode.NativeCodeGlobalInterface.IsEditor());
                GameObjectHelper.SetActiveSilent(this.Editor.gameObject, nativecode.NativeCodeGlobalInterface.IsEditor());
                // When IsNextVersion is true, the turntable, pass reward, cash display, red packet
                // effect and phone button are all hidden.
                GameObjectHelper.SetActiveSilent(Turntable.gameObject, !ConfigManager.AppInfoConfig.IsNextVersion());
                GameObjectHelper.SetActiveSilent(PassRedPacket.gameObject, !ConfigManager.AppInfoConfig.IsNextVersion());
                GameObjectHelper.SetActiveSilent(GetCashValue.transform.parent.gameObject, !ConfigManager.AppInfoConfig.IsNextVersion());
                GameObjectHelper.SetActiveSilent(RedPacketEffect.gameObject, !ConfigManager.AppInfoConfig.IsNextVersion());
            GameObjectHelper.SetActiveSilent(TakePhone.gameObject, !ConfigManager.AppInfoConfig.IsNextVersion());
            GameObjectHelper.SetActiveSilent(BeginnerGuid.gameObject, false);
            GameObjectHelper.SetActiveSilent(RedPacketOpen.gameObject, false);
            GameObjectHelper.SetActiveSilent(RedPacketClose.gameObject, false);
            GameObjectHelper.SetActiveSilent(RevocationHint, false);
            
            // Runs in the background so that pooled chunk views usually already exist when
            // InitPanelInfoAsync needs them.
            StaticStartCoroutine(PreLoad());

            CalculateScale();
            AllSDKManager.InitSDK();
            AllSDKManager.LevelChangeReport("Level", Model.Role.Level.ToString());
        }
        
        /// <summary>
        /// Stops the banner loop and hides the banner. It also removes the red packet animation
        /// countdown and the bomb countdown, so neither callback fires while the screen is hidden.
        /// </summary>
        protected override void OnHide()
        {
            base.OnHide();
            Destroy();
            RefreshBannerAd(false);
            ClearRedPacketAnimationDaoJiShi();
            Singleton<CountDownTimeManager>.Instance.RemoveFromTimeCalc("StartRedPackageCountDown");
        }

        /// <summary>
        /// Per-frame tick. Nothing counts down while paused, after game over, or while
        /// RedPacketManager's mask is active. RemainTime stops at zero: 0.01 minus a 0.02 frame
        /// gives -0.01, which is set to 0. Reaching zero does not end the game here; it only
        /// updates the slider and stars.
        /// </summary>
        protected override void UpdateView(float deltaTimeInSecond)
        {
            if (IsPause == true)
                return;
            if (IsGameOver == true)
                return;
            if (RedPacketManager.Instance.mask.activeSelf == true)
                return;
            //倒计时
            RemainTime -= deltaTimeInSecond;
            if (RemainTime <= 0)
            {
                RemainTime = 0;
            }

            SetTimeSlider();
        }
        /// <summary>
        /// With true, it starts a loop under the "RefreshBannerAd" tag at interval 60. Each pass
        /// re-shows the banner if one is ready and otherwise loads one. With false, it stops the
        /// loop and hides the banner.
        /// </summary>
        public void RefreshBannerAd(bool isShow)
        {
            if (isShow == true)
            {
                // The old loop under the same tag is stopped before a new one is added, so
                // repeated calls do not stack two loops.
                ManagerMediator.TaskQueueManager.StopGroup("RefreshBannerAd");

                ManagerMediator.TaskQueueManager.LoopAction(() =>
                {
                    LogManager.LogError("RefreshBannerAd");
                    if (IdiomSDKManager.readyBannerAd())
                    {
                        IdiomSDKManager.reshowBannerAd();
                    }
                    else
                    {
                        IdiomSDKManager.loadBannerAd();
                    }
                }, 60, callInColumn: true, tag: "RefreshBannerAd");
            }
            else
            {
                ManagerMediator.TaskQueueManager.StopGroup("RefreshBannerAd");
                IdiomSDKManager.hideBannerAd();
            }
        }

        /// <summary>
        /// Does nothing on level 1 or while RedPacketManager has no cash. Otherwise it registers a
        /// 30-unit countdown. When the countdown ends and cash is still there with the waitOpen
        /// panel inactive, it plays the sound and the button animation and calls itself again, so
        /// the reminder repeats while cash remains.
        /// </summary>
        public void PlayRedPacketAnimation()
        {
            if(Model.Role.Level == 1)
            {
                return;
            }
            if (RedPacketManager.Instance.isHaveRedCash == false)
                return;

            Singleton<CountDownTimeManager>.Instance.AddEveryDelegateToTimeCalc("PlayRedPacketAnimation", 30, (pTime) =>
            {
                if (pTime <= 0)
                {
                    // The key is removed before the recursive call registers the same key again.
                    Singleton<CountDownTimeManager>.Instance.RemoveFromTimeCalc("PlayRedPacketAnimation");
                    if (RedPacketManager.Instance.isHaveRedCash == true && RedPacketManager.Instance.waitOpen.activeSelf == false)
                    {
                        ManagerMediator.AudioManager.PlayAudio(AudioId.HongBaoLaiLa);
                        RedPacketButtonView.PlayRedPacketAnimation();
                        PlayRedPacketAnimation();
                    }
                }
            });
        }

        /// <summary>
        /// 清除红包倒计时动画
        /// </summary>
        public void ClearRedPacketAnimationDaoJiShi()
        {
            Singleton<CountDownTimeManager>.Instance.RemoveFromTimeCalc("PlayRedPacketAnimation");
        }

        /// <summary>
        /// Keeps at most one bomb countdown. It returns when IsNextVersion is true, when the key
        /// already exists, or when a pop-up with cash is already pending. The duration is
        /// SuccessNextRedPacketBombTime if cash exists, otherwise FailedNextRedPacketBombTime. When
        /// it runs out, RedPackageBomb is called.
        /// </summary>
        public void StartRedPackageCountDown()
        {
            if (ConfigManager.AppInfoConfig.IsNextVersion())
                return;
            if (Singleton<CountDownTimeManager>.Instance.IsTimeCalcKeyExist("StartRedPackageCountDown") == true)
                return;

            if (RedPacketManager.Instance.isHaveRedCash == true && IsPopupRedPacket == true)
                return;
            // Reaching here means either there is no cash or nothing is pending, so the pending
            // flag is cleared before a new countdown starts.
            IsPopupRedPacket = false;

            Singleton<CountDownTimeManager>.Instance.AddEveryDelegateToTimeCalc("StartRedPackageCountDown", RedPacketManager.Instance.isHaveRedCash == true ? Model.SuccessNextRedPacketBombTime : Model.FailedNextRedPacketBombTime, (pTime) =>
            {
                if (pTime <= 0)
                {
                    Singleton<CountDownTimeManager>.Instance.RemoveFromTimeCalc("StartRedPackageCountDown");
                    RedPackageBomb();
                }
            });
        }

        /// <summary>
        /// Decides whether the next tap should pop a red packet. If one is already pending, it does
        /// nothing. With cash, it sets the flag outside the guide and restarts the countdown inside
        /// it. Without cash, it asks RedPacket.CheckRedPackage and re-reads the result after a
        /// delay.
        /// </summary>
        public void RedPackageBomb()
        {
            // The hint flag is cleared on every call. Only the no-cash branch below sets it to
            // true again, just before CheckRedPackage.
            RedPacket.NextRedPackageIsHint = false;
            if (IsPopupRedPacket == true)
                return;
            if (RedPacketManager.Instance.isHaveRedCash)
            {
                if (Model.BeginnerGuidFirstPlayGame == false)
                {
                    IsPopupRedPacket = true;
                }
                else
                {
                    StartRedPackageCountDown();
                }
            }
            else
            {
                RedPacket.NextRedPackageIsHintAudio = true;
                RedPacket.NewRedPackageIsPlayFace = false;
                RedPacket.NextRedPackageIsHint = true;
                RedPacket.CheckRedPackage();
                // isHaveRedCash is read again after a 1f delay, so the branch taken depends on the
                // value at that later time, not on the value right after CheckRedPackage.
                ManagerMediator.TaskQueueManager.DelayAction(() =>
                {
                    if (RedPacketManager.Instance.isHaveRedCash == false)
                    {
                        if (Singleton<CountDownTimeManager>.Instance.IsTimeCalcKeyExist("StartRedPackageCountDown") == true)
                            return;

                        // Still no cash: it retries RedPackageBomb after a short 5-unit countdown,
                        // unless another bomb countdown has been registered in the meantime.
                        Singleton<CountDownTimeManager>.Instance.AddEveryDelegateToTimeCalc("StartRedPackageCountDown", 5,
                            (pTime) =>
                            {
                                if (pTime <= 0)
                                {
                                    Singleton<CountDownTimeManager>.Instance.RemoveFromTimeCalc("StartRedPackageCountDown");
                                    RedPackageBomb();
                                }
                            });
                    }
                    else
                    {
                        if (Model.BeginnerGuidFirstPlayGame == false)
                        {
                            IsPopupRedPacket = true;
                            RedPacketButtonView.PlayRedPacketAnimation();
                            PlayRedPacketAnimation();
                        }
                        else
                        {
                            StartRedPackageCountDown();
                        }
                    }
                }, 1f);
            }
        }

        /// <summary>
        /// Called on every placed tile. A pending pop-up with cash plays, records its time, clears
        /// the flag and cancels both countdowns, so no bomb is rescheduled from that countdown
        /// until StartRedPackageCountDown runs again. A pending flag without cash is simply
        /// cleared.
        /// </summary>
        public void PopupRedPacket()
        {
            if (ConfigManager.AppInfoConfig.IsNextVersion())
                return;
            if (RedPacketManager.Instance.isHaveRedCash == true && IsPopupRedPacket == true)
            {
                LastIsPopupRedPacketTrueTime = ManagerMediator.SystemTimeManager.ServerTime;
                ManagerMediator.AudioManager.PlayAudio(AudioId.HongBaoLaiLa);
                PlayPopupRedPacketAnimation();
                IsPopupRedPacket = false;
                ClearRedPacketAnimationDaoJiShi();
                Singleton<CountDownTimeManager>.Instance.RemoveFromTimeCalc("StartRedPackageCountDown");
            }
            if (RedPacketManager.Instance.isHaveRedCash == false && IsPopupRedPacket == true)
            {
                IsPopupRedPacket = false;
            }
        }

        /// <summary>
        /// Needs the tile placed by the current tap. It converts that tile's centre into
        /// MoveRedPacket space through the UI camera, shows GetADAnimation there, and calls
        /// GetADHandler(true) 0.5 s later. With no tile, nothing plays, even though PopupRedPacket
        /// has already cleared the flag.
        /// </summary>
        private void PlayPopupRedPacketAnimation()
        {
            if (_popupRedPacketCellElementView == null)
                return;
            Model.LastPopupRedPackagePlayFaceTime = ManagerMediator.SystemTimeManager.ServerTime;
            var pos = RectTransformHelper.GetCentrePointInRectangle(this.MoveRedPacket,
                _popupRedPacketCellElementView.RectTransform, Singleton<UIModel>.Instance.UI2DCamera);
            GetADAnimation.anchoredPosition = pos;
            GameObjectHelper.SetActiveSilent(GetADAnimation.gameObject, true);

            _popupRedPacketCellElementView = null;
            ManagerMediator.TaskQueueManager.DelayAction(() =>
            {
                _popupRedPacketCellElementView = null;
                RedPacketManager.Instance.GetADHandler(true);
            }, 0.5f);
        }


        /// <summary>
        /// Maps the slider value to stars. For example, 0.7 gives 3, 0.5 gives 2, 0.2 and exactly 0
        /// give 1, and a negative value gives 0. The value read is the one set by the previous
        /// SetTimeSlider call.
        /// </summary>
        public int StarCount()
        {
            if (TimeSliderView.value > 0.6667f)
                return 3;
            else if (TimeSliderView.value > 0.3333f)
                return 2;
            else if (TimeSliderView.value >= 0)
                return 1;
            else
                return 0;
        }

        /// <summary>
        /// Lights star i when i is below the star count and darkens it otherwise. The sound and
        /// glow are played only when the current sprite name differs from the target one, so they
        /// fire on transitions and not every frame.
        /// </summary>
        public void SetTimeSlider()
        {
            int starCount = StarCount();
            for (int i = 0; i < Stars.Length; i++)
            {
                if (i < starCount)
                {
                    if (Stars[i].sprite.name !=
                        SpriteId.Image_JieSuan_ChengGong_XingXing1.ToString())
                    {
                        StarGlows[i].Play();
                        ManagerMediator.AudioManager.PlayAudio(AudioId.StarLight);
                        RSpriteLoader.SetSprite(Stars[i], SpriteId.Image_JieSuan_ChengGong_XingXing1);
                    }

                }
                else
                {
                    if (Stars[i].sprite.name !=
                        SpriteId.Image_JieSuan_ShiBai_HeiXing1.ToString())
                    {
                        ManagerMediator.AudioManager.PlayAudio(AudioId.StarBroken);
                        RSpriteLoader.SetSprite(Stars[i], SpriteId.Image_JieSuan_ShiBai_HeiXing1);
                    }
                }
            }
            // RemainTime is truncated to whole units before it is passed on, so 45.9 is shown as
            // 45.
            TimeSliderView.SetValue((long)RemainTime, 120);
        }

        /// <summary>
        /// 刷新
        /// </summary>
        public void Refresh()
        {
            LanguageManager.SetText(this.StartPanelLevel, Model.Role.Level.ToString());
            LanguageManager.SetText(Level, ManagerMediator.TextDict.GetString(TextDictType.LevelCount, Model.Role.Level));
            UITitleElementView.Refresh(this.ToString());


            HintCount.text = Model.Role.HintCount.ToString();
            GameObjectHelper.SetActiveSilent(HintCount.transform.parent.gameObject, Model.Role.HintCount > 0);
            GameObjectHelper.SetActiveSilent(HintLookVideo, Model.Role.HintCount <= 0);
            RefreshCount.text = Model.Role.RefreshCount.ToString();
            GameObjectHelper.SetActiveSilent(RefreshCount.transform.parent.gameObject, Model.Role.RefreshCount > 0);
            GameObjectHelper.SetActiveSilent(RefreshLookVideo, Model.Role.RefreshCount <= 0);

            //背景
            var bgs = Model.GetBGSpriteName();
            RSpriteLoader.SetSprite(this.BGs[0], bgs[0]);
            RSpriteLoader.SetSprite(this.BGs[1], bgs[1]);

            RefreshRedPoint();
        }
        
        /// <summary>
        /// 刷新
        /// </summary>
        public void Refresh(RedPacketButtonParameter parameter)
        {
            RedPacketButtonView.Refresh(parameter);
            GetCashValue.text = RedPacketManager.Instance.cashNum.text;
            SetMoveRedPacket(true);
        }

        /// <summary>
        /// The theme red point shows while any new skin or new scene index is recorded on the role.
        /// </summary>
        public void RefreshRedPoint()
        {
            GameObjectHelper.SetActiveSilent(ThemeRedPoint, Model.Role.SkinNewIndexs.Count > 0 || Model.Role.SceneNewIndexs.Count > 0);
        }

        /// <summary>
        /// Skipped entirely when IsNextVersion is true. The badge number is HaveChouJiangTimes plus
        /// one if phoneSignMs is not today: 2 draws with no sign today shows "3". The button
        /// animates when there are draws, a video count, or an open daily sign. Otherwise the
        /// animation stops and the point's rotation is reset, because stopping an Animation keeps
        /// the current pose.
        /// </summary>
        public void RefreshPhoneRedPoint()
        {
          if (!ConfigManager.AppInfoConfig.IsNextVersion())  
            {
                var isPhoneCompleteToday = ManagerMediator.SystemTimeManager.IsToday(Singleton<com.bribevex.Context.Game.Activity.ActivityModel>.Instance.phoneSignMs);
                TakePhoneRedPointValue.text = (Singleton<com.bribevex.Context.Game.Activity.ActivityModel>.Instance.HaveChouJiangTimes + (isPhoneCompleteToday ? 0 : 1)).ToString();
                if (Singleton<com.bribevex.Context.Game.Activity.ActivityModel>.Instance.HaveChouJiangTimes > 0 || Singleton<com.bribevex.Context.Game.Activity.ActivityModel>.Instance.IsHaveVideoCount() || !isPhoneCompleteToday)
                {
                    TakePhone.GetComponent<Animation>().Play();
                    GameObjectHelper.SetActiveSilent(TakePhoneRedPoint, true);
                }
                else
                {
                    TakePhone.GetComponent<Animation>().Stop();
                    TakePhoneRedPoint.transform.localEulerAngles = Vector3.zero;
                    GameObjectHelper.SetActiveSilent(TakePhoneRedPoint, false);
                } 
            }
        }

        public void Pause(bool isPause)
        {
            this.IsPause = isPause;
        }

        /// <summary>
        /// After one second, makes sure at least four chunk views exist. It loads them one at a
        /// time and polls IsCompleted each frame. New views are parked at y 1500, out of the board
        /// area, until InitPanelInfoAsync binds them. Views already added by InitPanelInfoAsync
        /// count toward the four.
        /// </summary>
        IEnumerator PreLoad()
        {
            yield return new WaitForSeconds(1);
            for (int i = 0; i < 4; i++)
            {
                //预先加载四个
                if (_chunkElementViews.Count <= i)
                {
                    var loader = RInstancePrefabLoader.Load(PathUtils.ChunkElementViewResourcePath, true, this.Point);
                    while (true)
                    {
                        if (loader.IsCompleted)
                        {
                            var chunk = AutoInjectUI.TouchAutoInjectUI<ChunkElementView>(loader.InstanceAsset);
                            _chunkElementViews.Add(chunk);
                            chunk.RectTransform.anchoredPosition = new Vector2(0, 1500);
                            break;
                        }
                        yield return null;
                    }
                }
            }
        }

        /// <summary>
        /// Blocks UI raycasts while the board is built. It resets the pooled views, waits a frame,
        /// then binds chunk i to pool view i, loading more views when the pool is short, with 0.15
        /// s between chunks. Six chunks with four pooled views load two more and take at least 0.9
        /// s. Surplus views are hidden, input is unblocked, and the guide coroutine starts.
        /// </summary>
        IEnumerator InitPanelInfoAsync()
        {
            Singleton<UIModel>.Instance.UIBlockRaycastShow = true;

            for (int i = 0; i < _chunkElementViews.Count; i++)
            {
                _chunkElementViews[i].Reset();
            }
            yield return null;

            for (int i = 0; i < Model.LevelData.ChunkDatas.Count; i++)
            {
                var chunkData = Model.LevelData.ChunkDatas[i];
                // A level with more chunks than the pool holds loads an extra view here, the same
                // way PreLoad does.
                if (_chunkElementViews.Count <= i)
                {
                    LogManager.LogError("_chunkElementViews.Count  ",_chunkElementViews.Count);
                    var loader = RInstancePrefabLoader.Load(PathUtils.ChunkElementViewResourcePath, true, this.Point);
                    while (true)
                    {
                        if (loader.IsCompleted)
                        {

                            var chunk = AutoInjectUI.TouchAutoInjectUI<ChunkElementView>(loader.InstanceAsset);
                            _chunkElementViews.Add(chunk);
                            chunk.RectTransform.anchoredPosition = new Vector2(0, 1500);
                            break;
                        }
                        yield return null;
                    }
                }

                chunkData.ChunkView = _chunkElementViews[i];
                chunkData.ChunkView.Init(this, chunkData, true);
                yield return new WaitForSeconds(0.15f);
            }
            // With three chunks and a pool of four, only pool view 3 is deactivated here.
            for (int i = Model.LevelData.ChunkDatas.Count; i < _chunkElementViews.Count; i++)
            {
                GameObjectHelper.SetActiveSilent(_chunkElementViews[i].gameObject, false);
            }

            Singleton<UIModel>.Instance.UIBlockRaycastShow = false;

            StaticStartCoroutine(StartBeginnerGuid());
        }
        
        /// <summary>
        /// 销毁
        /// </summary>
        public void Destroy()
        {
        }

        /// <summary>
        /// 初始化 重开
        /// </summary>
        /// <param name="isReset">是否重置之前关的数据，如果为否，只是洗牌一下</param>
        public void Init(bool isReset)
        {
            if (isReset == true)
            {
                IsGameOver = false;
                IsSuccess = false;
                IsPause = false;
                Model.LoadLevelByJson(Model.DataLevel, data =>
                {
                    // A missing level shows a prompt and leaves the previous board and flags in
                    // place, apart from the flags already reset above.
                    if (data == null)
                    {
                        Singleton<UISignalManager>.Instance.ShowPromptSignal.Dispatch(Model.DataLevel + "关卡不存在,测试前请保存关卡！");
                        return;
                    }
                    // The previous level's data is cleared before the new one replaces it.
                    if (Model.LevelData != null)
                    {
                        Model.LevelData.Clear();
                    }
                    // A fresh level always starts with the full MainLogicModel.LevelTime.
                    RemainTime = MainLogicModel.LevelTime;
                    Model.LevelData = data;
                    
                    Model.LevelData.Init();
                    Point.localPosition = Model.LevelData.Offset;
                    
                   
                    
                    PointParent.localScale = Model.LevelData.Scale;
                    

                    Model.LevelData.RandomGenerateCellData();
                   
                    ContainerView.Init(this);
                    //提示次数
                    GameObjectHelper.SetActiveSilent(this.Hint.gameObject,true);
                    //重置已经提示状态
                    isUsedHint = false;
                    isExistHintRedPacket = false;
                    StaticStartCoroutine(InitPanelInfoAsync());


                });

            }
            else
            {
                //已经在本局游戏随机过了洗牌的方式，之后不用在打乱图片位置了
                Model.LevelData.RandomGenerateCellData(false);
                //洗牌
                for (int i = 0; i < Model.LevelData.ChunkDatas.Count; i++)
                {
                    ChunkData chunkData = Model.LevelData.ChunkDatas[i];
                    if (chunkData.ChunkView != null)
                    {
                        chunkData.ChunkView.Init(this, chunkData);
                    }
                }
            }
            Mask.SetActive(false);
            Refresh();
            Destroy();
            
            Model.Role.IsPassLevel = false;
            Model.SaveData();
            // During the guide, all hint, face and audio flags are cleared before CheckRedPackage
            // and no countdown starts. Otherwise the bomb countdown and the repeating button
            // animation are armed.
            if (Model.BeginnerGuidFirstPlayGame == true)
            {
                RedPacket.NextRedPackageIsHint = false;
                RedPacket.NewRedPackageIsPlayFace = false;
                RedPacket.NextRedPackageIsHintAudio = false;
                RedPacket.CheckRedPackage();
            }
            else
            {
                StartRedPackageCountDown();
                PlayRedPacketAnimation();
            }
        }

        /// <summary>
        /// 设置灰色
        /// </summary>
        /// <param name="isGray"></param>
        /// <param name="time"></param>
        public void MakeGray(bool isGray, float time = 1)
        {
            for (int i = 0; i < Model.LevelData.ChunkDatas.Count; i++)
            {
                ChunkData chunkData = Model.LevelData.ChunkDatas[i];
                if (chunkData == null)
                    continue;
                if (chunkData.ChunkView == null)
                    continue;

                chunkData.ChunkView.MakeGray(isGray, time);
            }
        }
        /// <summary>
        /// 刷新皮肤
        /// </summary>
        public void RefreshSkin()
        {
            // With LevelData null, the ?. turns the bound into a null int?, and i < null is false,
            // so the loop runs zero times.
            for (int i = 0; i < Model.LevelData?.ChunkDatas.Count; i++) // 关卡未载入前没有棋盘
            {
                ChunkData chunkData = Model.LevelData.ChunkDatas[i];
                if (chunkData.ChunkView != null)
                {
                    chunkData.ChunkView.Init(this, chunkData);
                }
            }
            // After the chunks are re-initialised with the current skin, the container and the
            // theme red point are refreshed too.
            ContainerView.Refresh();
            RefreshRedPoint();
        }

        //提示
        public void HintEvent()
        {
            if (Model.BeginnerGuidFirstPlayGame)
                return;
            if (ContainerView.IsDead())
                return;
            if (IsPause == true)
                return;

            if (SystemTimeManager.GetTimeDistanceAfterTimestampBySeconds(_lastHintTime) < 0.7f)
                return;
            _lastHintTime = ManagerMediator.SystemTimeManager.ServerTime;

            if (Model.Role.HintCount <= 0)
            {
                Model.Role.HintCount = Model.Role.HintCount + 5;
                Refresh();
                Model.SaveData();
                if (IdiomSDKManager.isVideoReady() == true)
                {
                    IdiomSDKManager.showVideo(() =>
                    {
                        ContainerView.Hint();
                        Singleton<MainLogicModel>.Instance.LastShowInterstitalAdTime =
                        ManagerMediator.SystemTimeManager.ServerTime;
                        AllSDKManager.RewardReport("rewardSuccess", "HintEvent");
                    },()=> { });
                }
                else
                {
                    ContainerView.Hint();
                    IdiomSDKManager.loadVideo();
                }
                return;
            }
            else
            {
                Model.Role.HintCount--;
                Refresh();
                Model.SaveData();
                ContainerView.Hint();
            }
        }
        /// <summary>
        /// 游戏结束
        /// </summary>
        /// <param name="isSuccess">是否成功</param>
        public void GameOver(bool isSuccess)
        {
            IsGameOver = true;

            _comboEliminateTimes = 0;
            _lastEliminateTime = 0;
            //计算星星
            int star = StarCount();

            if (isSuccess)
            {
                Model.SetStar(star);
                Model.SaveData();
            }
            Singleton<UISignalManager>.Instance.OpenUISignal.Dispatch(new OpenUICommand.CommandParam()
            {
                UIName = UIDefine.Name.Settlement,
                ShowParams = new object[] { isSuccess,star }
            });
        }

        /// <summary>
        /// 跳过
        /// </summary>
        public void SkipEvent()
        {
                Singleton<UISignalManager>.Instance.OpenUISignal.Dispatch(new OpenUICommand.CommandParam()
                {
                    UIName = UIDefine.Name.Hint,
                    ShowParams = new object[] {
                        new OpenMessageBoxCommand.CommandParam()
                        {
                            ConfirmAction = () =>
                            {
                                if (Model.Role.Gold >= 2)
                                {
                                    Model.Role.Gold = Model.Role.Gold - 2;
                                    Model.NextLevel();
                                    if (Model.IsPass || Model.IsRandom)
                                    {
                                        Model.IsRandom = true;
                                        Model.RandomSelectLevel();
                                    }
                                    Refresh();
                                    Model.SaveData();
                                    Init(true);
                                }
                                else
                                {
                                    if (IdiomSDKManager.isVideoReady())
                                    {
                                        IdiomSDKManager.showVideo(() =>
                                        {
                                            Model.Role.Gold = Model.Role.Gold + 1;
                                            Model.SaveData();
                                            Refresh();
                                        });
                                    }
                                    else
                                    {
                                        IdiomSDKManager.loadVideo();
                                        Model.Role.Gold = Model.Role.Gold + 1;
                                        Model.SaveData();
                                        Refresh();
                                    }
                                }
                            }
                        }
                    }
                });
        }
        /// <summary>
        /// 回退乱序
        /// </summary>
        public void RevocationEvent()
        {
            if (SystemTimeManager.GetTimeDistanceAfterTimestampBySeconds(_lastHintTime) < 0.7f)
                return;
            if (Model.BeginnerGuidFirstPlayGame == true && _stepNumber < 6)
                return;
            IsPause = false;
            RevocationTween.KillActing();
            RevocationTween.GetComponent<Image>().color = RevocationTween.TweenData.From;
            GameObjectHelper.SetActiveSilent(this.RevocationHint, false);
            MakeGray(false);
            GameObjectHelper.SetActiveSilent(this.Mask, false);
            ContainerView.PlayEffect(false,false);
            if (Model.BeginnerGuidFirstPlayGame == true)
            {
                NextBeginnerGuid();
                Model.SaveData();
            }
            ContainerView.Revocation();   
        }
        /// <summary>
        /// 刷新布局
        /// </summary>
        public void RefreshPatternEvent()
        {
            if (Model.BeginnerGuidFirstPlayGame == true)
                return;
            if (ContainerView.IsDead())
                return;
            if (SystemTimeManager.GetTimeDistanceAfterTimestampBySeconds(_lastRefreshTime) < 0.5f)
                return;
            _lastRefreshTime = ManagerMediator.SystemTimeManager.ServerTime;

            if (Model.Role.RefreshCount <= 0)
            {
                Model.Role.RefreshCount = Model.Role.RefreshCount + 5;
                Refresh();
                Model.SaveData();
                if (IdiomSDKManager.isVideoReady() == true)
                {
                    IdiomSDKManager.showVideo(() =>
                    {
                        Init(false);

                        Singleton<MainLogicModel>.Instance.LastShowInterstitalAdTime = ManagerMediator.SystemTimeManager.ServerTime;
                        
                        AllSDKManager.RewardReport("rewardSuccess", "RefreshPatternEvent");
                    },()=> { });
                }
                else
                {
                    Init(false);
                    IdiomSDKManager.loadVideo();
                }
            }
            else
            {
                Model.Role.RefreshCount--;
                Refresh();
                Model.SaveData();
                Init(false);
            }
        }
        //跳关卡
        public void GoToLevelEvent()
        {
            if (string.IsNullOrEmpty(this.LevelInputField.text) || StringUtils.ToInt(this.LevelInputField.text) < 1)
            {
                Singleton<UISignalManager>.Instance.ShowPromptSignal.Dispatch("请输入关卡！");
                return;
            }
            var level = StringUtils.ToInt(this.LevelInputField.text);
            if (level > MainLogicModel.LevelCount)
            {
                Singleton<UISignalManager>.Instance.ShowPromptSignal.Dispatch("最大关卡是：" + MainLogicModel.LevelCount);
                return;
            }
            Model.SelectLevel = 0;
            Model.IsRandom = false;
            Model.Role.Level = level;
            Model.SaveData();
            Init(true);
        }

        /// <summary>
        /// 取得点击
        /// </summary>
        /// <param name="cellElementView"></param>
        public void ClickElementViewPre(CellElementView cellElementView, int chunkIndex)
        {
            _selectedCellElementView = cellElementView;
            _chunkIndex = chunkIndex;
        }

        /// <summary>
        /// 触摸到了cellElementView
        /// </summary>
        /// <param name="isHint"></param>
        public void ClickElementView(bool isHint = false)
        {
            if (_selectedCellElementView == null)
                return;
            if (isHint == false && RectTransformHelper.IsInRectangle(_selectedCellElementView.RectTransform,
                    Input.mousePosition) == false)
            {
                _selectedCellElementView = null;
                return;
            }

            if (IsSuccess == true)
                return;
            if (ContainerView.IsFull() == true)
                return;
            if (Model.BeginnerGuidFirstPlayGame == true)
            {
                // During the guide, step 0 rejects every tap, and steps 1 to 3 accept only the
                // copy at index step-1. From step 4 on, any tile passes this check.
                if (_stepNumber <= 3 &&
                    (_stepNumber < 1 || _selectedCellElementView != _beginnerCellElementViews[_stepNumber - 1]))
                {
                    _selectedCellElementView.Event.OnExitDelegate.Invoke(null, null);
                    _selectedCellElementView = null;
                    return;
                }
            }
            //放入容器
            var toIndex = ContainerView.Add(_selectedCellElementView, true);
            // An index outside AllCellViews stops the move after logging, before the tile is
            // marked used.
            if (toIndex < 0 || toIndex >= ContainerView.AllCellViews.Count)
            {
                LogManager.LogError("toIndex < 0 || toIndex >= AllCellViews.Count toIndex = ",toIndex);
                return;
            }
                
            if (isHint == false)
            {
                ManagerMediator.AudioManager.PlayAudio(AudioId.TakeUpPart);
            }
	        //占据位置
            _selectedCellElementView.CellData.IsUsed = true;
            // Each cell listed in DownCellDatas has its icon hidden once this tile leaves the
            // board.
            foreach (var cell in _selectedCellElementView.CellData.DownCellDatas)
            {
                cell.CellView.SetIconShow(false);
            }
            _popupRedPacketCellElementView = _selectedCellElementView;
	        _selectedCellElementView = null;
            
            //自动消除引导
            if (Model.BeginnerGuidFirstPlayGame == true)
            {
                // At steps 1 to 3, the real board tile behind the tapped copy is hidden and its
                // data cleared and detached, so only the copy remains as that tile.
                if (_stepNumber <= 3)
                {
                    _sourceCellElementViews[_stepNumber - 1].BG.enabled = false;
                    _sourceCellElementViews[_stepNumber - 1].Icon.enabled = false;
                    _sourceCellElementViews[_stepNumber - 1].CellData.Clear();
                    _sourceCellElementViews[_stepNumber - 1].CellData = null;
                }
                else if (_stepNumber == 5)
                {
                    

                    // At steps 5 and 7, the copy is hidden and container slot 0 is pointed at the
                    // real board tile. This relies on the tapped tile being the one in slot 0.
                    GameObjectHelper.SetActiveSilent(_beginnerCellElementViews[3].gameObject, false);
                    ContainerView.AllCellViews[0].CellData.CellView = _sourceCellElementViews[3];
                    ContainerView.AllCellViews[0].FromCellElementView = _sourceCellElementViews[3];
                }
                else if (_stepNumber == 7)
                {
                    GameObjectHelper.SetActiveSilent(_beginnerCellElementViews[4].gameObject, false);
                    ContainerView.AllCellViews[0].CellData.CellView = _sourceCellElementViews[4];
                    ContainerView.AllCellViews[0].FromCellElementView = _sourceCellElementViews[4];
                }

                // Step 4 does not advance here; it waits for BeginnerGuidEliminateAction.
                if (_stepNumber != 4)
                    NextBeginnerGuid();
            }
            PopupRedPacket();
            // The triple is found before the fly animation starts and applied in its completion
            // callback.
            var eliminateCellViews = ContainerView.CheckEliminate();
            ContainerView.Fly(toIndex,isHint , () =>
            {
                //消除
                if (eliminateCellViews != null)
                {
                    if (Model.BeginnerGuidFirstPlayGame == true)
                    {
                        // During the guide, the elimination is deferred into
                        // BeginnerGuidEliminateAction instead of running now.
                        ContainerView.PlayEffect(false,true);
                        BeginnerGuidEliminateAction = () =>
                        {
                            ContainerView.Eliminate(eliminateCellViews);
                            RemainTime = Math.Min((RemainTime += MainLogicModel.EliminateAddTime), MainLogicModel.LevelTime);
                            NextBeginnerGuid();
                        };
                    }
                    else
                    {
                        ContainerView.Eliminate(eliminateCellViews);
                        // Each elimination adds EliminateAddTime but never goes past LevelTime:
                        // with 110 remaining, a cap of 120 and an add of 10, the result is 120,
                        // not 130.
                        RemainTime = Math.Min((RemainTime += MainLogicModel.EliminateAddTime), MainLogicModel.LevelTime);
                    }
                }
                //成功
                if (Model.LevelData.IsDone == true && IsSuccess == false)
                {
                    IsSuccess = true;
                    ManagerMediator.TaskQueueManager.DelayAction(() =>
                    {
                        GameOver(true);
                    }, 1);
                }
                else if (eliminateCellViews == null && ContainerView.IsDead() == true)
                {
                    //不成功检查死局情况
                    IsPause = true;
                    RevocationTween.PerformActing();
                    MakeGray(true);
                    GameObjectHelper.SetActiveSilent(this.Mask, true);
                    ContainerView.PlayEffect(true,false);
                    GameObjectHelper.SetActiveSilent(this.RevocationHint,!Model.BeginnerGuidFirstPlayGame);
                }
            });
        }
        /// <summary>
        /// 消除特效
        /// </summary>
        public void EliminateEffect()
        {
            if (SystemTimeManager.GetTimeDistanceAfterTimestampBySeconds(_lastEliminateTime) > _eliminateInterval)
            {
                _comboEliminateTimes = 1;
                _lastEliminateTime = ManagerMediator.SystemTimeManager.ServerTime;
            }
            else
            {
                _comboEliminateTimes++;
                _lastEliminateTime = ManagerMediator.SystemTimeManager.ServerTime;
                var spriteId = SpriteId.Image_GuanQia_Good;
                switch (_comboEliminateTimes)
                {
                    case 2:
                        spriteId = SpriteId.Image_GuanQia_Good;
                        ManagerMediator.AudioManager.PlayAudio(AudioId.Good);
                        break;
                    case 3:
                        spriteId = SpriteId.Image_GuanQia_Great;
                        ManagerMediator.AudioManager.PlayAudio(AudioId.Great);
                        break;
                    case 4:
                        spriteId = SpriteId.Image_GuanQia_Perfect;
                        ManagerMediator.AudioManager.PlayAudio(AudioId.Excellent);
                        break;
                    case 5:
                        spriteId = SpriteId.Image_GuanQia_Amazing;
                        ManagerMediator.AudioManager.PlayAudio(AudioId.Amazing);
                        break;
                    default:
                        spriteId = SpriteId.Image_GuanQia_Amazing;
                        ManagerMediator.AudioManager.PlayAudio(AudioId.Unbelievable);
                        break;
                }

                     ManagerMediator.UIDynamicEffectManager.Open(UIDynamicEffectName.EliminateEffect).Play((go) =>
                         {
                             if (go == null)
                                 return;
                             RSpriteLoader.SetSprite(go.transform.Find("Icon").GetComponent<Image>(), spriteId);
                             var lianJiRect =go.transform.Find("LianJi").GetComponent<RectTransform>();
                             go.transform.Find("LianJi/Text").GetComponent<Text>().text = _comboEliminateTimes.ToString();
                             // A combo of 10 or more has two digits, so the count label moves from
                             // x -60 to -90.
                             if (_comboEliminateTimes < 10)
                             {
                                 lianJiRect.anchoredPosition = new Vector2(-60, 19);
                             }
                             else
                             {
                                 lianJiRect.anchoredPosition = new Vector2(-90, 19);
                             }
                         });
            }
        }

        public void SetMoveRedPacket(bool isShow)
        {
            GameObjectHelper.SetActiveSilent(MoveRedPacket.gameObject, isShow);
        }

        /// <summary>
        /// Runs only on first play, after 0.5 s. It walks chunks in order, taking the first tile
        /// and then tiles with the same SpriteIndex until three are found. The inner break leaves
        /// only the cell loop; the outer loop's count test stops the chunk walk. Each found tile
        /// gets an overlay copy at its screen position. The guide opens at step 1 only once three
        /// copies have been added.
        /// </summary>
        IEnumerator StartBeginnerGuid()
        {
            if (Model.BeginnerGuidFirstPlayGame == false)
                yield break;

            yield return new WaitForSeconds(0.5f);

            _sourceCellElementViews = new List<CellElementView>();
            for (int i = 0; i < Model.LevelData.ChunkDatas.Count && _sourceCellElementViews.Count < 3; i++)
            {
                foreach (var cell in Model.LevelData.ChunkDatas[i].GetCellDatas())
                {
                    if (_sourceCellElementViews.Count == 0)
                        _sourceCellElementViews.Add(cell.CellView);
                    else if (cell.SpriteIndex == _sourceCellElementViews[0].CellData.SpriteIndex)
                        _sourceCellElementViews.Add(cell.CellView);

                    if (_sourceCellElementViews.Count >= 3)
                    {
                        break;
                    }
                }
            }
            _beginnerCellElementViews = new List<CellElementView>();
            foreach (var cell in _sourceCellElementViews)
            {
                var loader = RInstancePrefabLoader.Load(PathUtils.CellElementViewResourcePath, true, this.BeginnerGuidCells.transform,
                    (isOk, go) =>
                    {
                        if (isOk == false)
                        {
                            return;
                        }
                        // The copy's position is the source tile's centre converted into
                        // BeginnerGuidCells space through the UI camera.
                        var pos = RectTransformHelper.GetCentrePointInRectangle(this.BeginnerGuidCells, cell.RectTransform, Singleton<UIModel>.Instance.UI2DCamera);
                        var cellElementView = AutoInjectUI.TouchAutoInjectUI<CellElementView>((GameObject)go);
                        cellElementView.Init(this, cell.CellData.ChunkIndex, cell.CellData, false);

                        cellElementView.RectTransform.localPosition = pos;
                        _beginnerCellElementViews.Add(cellElementView);
                    });
            }

            yield return new WaitUntil(() =>
            {
                return _beginnerCellElementViews.Count >= 3;
            });
            GameObjectHelper.SetActiveSilent(BeginnerGuid.gameObject, true);
            NextBeginnerGuid();
        }
        /// <summary>
        /// Adds the first tile that still has a view, in chunk order, as source index 3. It then
        /// loads its overlay copy at the same position and calls endAction once the copy is added,
        /// so step 5 can point at it.
        /// </summary>
        IEnumerator StartBeginnerGuid5(Action endAction)
        {
            if (Model.BeginnerGuidFirstPlayGame == false)
                yield break;


            bool isFound = false;
            for (int i = 0; i < Model.LevelData.ChunkDatas.Count && isFound == false; i++)
            {
                foreach (var cell in Model.LevelData.ChunkDatas[i].GetCellDatas())
                {
                    if (cell.CellView != null)
                    {
                        _sourceCellElementViews.Add(cell.CellView);
                        isFound = true;
                        break;
                    }
                    
                }
            }
            var sourceCell = _sourceCellElementViews[3];
            var loader = RInstancePrefabLoader.Load(PathUtils.CellElementViewResourcePath, true, this.BeginnerGuidCells.transform,
                (isOk, go) =>
                {
                    if (isOk == false)
                    {
                        return;
                    }
                    var pos = RectTransformHelper.GetCentrePointInRectangle(this.BeginnerGuidCells, sourceCell.RectTransform, Singleton<UIModel>.Instance.UI2DCamera);
                    var cellElementView = AutoInjectUI.TouchAutoInjectUI<CellElementView>((GameObject)go);
                    cellElementView.Init(this, sourceCell.CellData.ChunkIndex, sourceCell.CellData, false);

                    cellElementView.RectTransform.localPosition = pos;
                    _beginnerCellElementViews.Add(cellElementView);

                    if (endAction != null)
                        endAction();

                }, false);
        }
        /// <summary>
        /// Works like StartBeginnerGuid5 for source index 4. It clears IsUsed on the source tile's
        /// data before binding the copy, so the copy starts as an unplaced tile.
        /// </summary>
        IEnumerator StartBeginnerGuid7(Action endAction)
        {
            if (Model.BeginnerGuidFirstPlayGame == false)
                yield break;
            bool isFound = false;
            for (int i = 0; i < Model.LevelData.ChunkDatas.Count && isFound == false; i++)
            {
                foreach (var cell in Model.LevelData.ChunkDatas[i].GetCellDatas())
                {
                    if (cell.CellView != null)
                    {
                        _sourceCellElementViews.Add(cell.CellView);
                        isFound = true;
                        break;
                    }
                }
            }
            var sourceCell = _sourceCellElementViews[4];
            var loader = RInstancePrefabLoader.Load(PathUtils.CellElementViewResourcePath, true, this.BeginnerGuidCells.transform,
                (isOk, go) =>
                {
                    if (isOk == false)
                    {
                        return;
                    }
                    var pos = RectTransformHelper.GetCentrePointInRectangle(this.BeginnerGuidCells, sourceCell.RectTransform, Singleton<UIModel>.Instance.UI2DCamera);
                    var cellElementView = AutoInjectUI.TouchAutoInjectUI<CellElementView>((GameObject)go);
                    sourceCell.CellData.IsUsed = false;
                    cellElementView.Init(this, sourceCell.CellData.ChunkIndex, sourceCell.CellData, false);

                    cellElementView.RectTransform.localPosition = pos;
                    _beginnerCellElementViews.Add(cellElementView);

                    if (endAction != null)
                        endAction();

                });
        }

        /// <summary>
        /// Advances the guide one step. Steps 1 to 3 point at copies 0 to 2, and the hint box hides
        /// from step 2. Step 4 explains automatic elimination. Step 5 adds copy 3. Step 6 points at
        /// undo and grays the board. Step 7 adds copy 4 and arms a pop-up. Step 8 offers the red
        /// packet or skips ahead. Step 9 finishes.
        /// </summary>
        public void NextBeginnerGuid()
        {
            _stepNumber++;
            if (_stepNumber <= 3)
            {
                var pos = RectTransformHelper.GetCentrePointInRectangle(this.BeginnerGuid, _beginnerCellElementViews[_stepNumber - 1].RectTransform, Singleton<UIModel>.Instance.UI2DCamera);
                HandPoint.anchoredPosition = pos;
                BeginnerGuidHintRect.anchoredPosition = new Vector2(BeginnerGuidHintRect.anchoredPosition.x, pos.y + 320);
                BeginnerGuidHint.text = "点击三种相同的图案的方块至下方横槽处";
                if (_stepNumber >= 2)
                {
                    GameObjectHelper.SetActiveSilent(BeginnerGuidHintRect.gameObject, false);
                }
            }
            else if (_stepNumber == 4)
            {
                // Step 4 points at EliminatePos and waits for the deferred elimination action to
                // advance it.
                var pos = RectTransformHelper.GetCentrePointInRectangle(this.BeginnerGuid, EliminatePos, Singleton<UIModel>.Instance.UI2DCamera);
                HandPoint.anchoredPosition = pos;
                BeginnerGuidHintRect.anchoredPosition = new Vector2(BeginnerGuidHintRect.anchoredPosition.x, pos.y + 320);
                GameObjectHelper.SetActiveSilent(BeginnerGuid.gameObject, true);
                BeginnerGuidHint.text = "横槽中三种相同图案的方块会自动消除";
                GameObjectHelper.SetActiveSilent(BeginnerGuidHintRect.gameObject, true);
            }
            if (_stepNumber == 5)
            {
                StaticStartCoroutine(StartBeginnerGuid5(() =>
                {
                    
                    var pos = RectTransformHelper.GetCentrePointInRectangle(this.BeginnerGuid, _beginnerCellElementViews[3].RectTransform, Singleton<UIModel>.Instance.UI2DCamera);
                    HandPoint.anchoredPosition = pos;
                    BeginnerGuidHintRect.anchoredPosition = new Vector2(BeginnerGuidHintRect.anchoredPosition.x, pos.y + 320);
                    BeginnerGuidHint.text = "再点一个试试";
                    GameObjectHelper.SetActiveSilent(BeginnerGuidHintRect.gameObject, false);
                }));

            }
            else if (_stepNumber == 6)
            {
                var pos = RectTransformHelper.GetCentrePointInRectangle(this.BeginnerGuid, this.Revocation.GetComponent<RectTransform>(), Singleton<UIModel>.Instance.UI2DCamera);
                HandPoint.anchoredPosition = pos;
                BeginnerGuidHintRect.anchoredPosition = new Vector2(BeginnerGuidHintRect.anchoredPosition.x, pos.y + 320);
                // Step 6 stages a dead board: gray chunks, the pulsing undo tween and the effect.
                // RevocationEvent is allowed from this step on.
                MakeGray(true, 1);
                RevocationTween.PerformActing();
                ContainerView.PlayEffect(true,false);
				BeginnerGuidHint.text = "如果想撤回之前的操作，请点击此处的回退按钮";
				GameObjectHelper.SetActiveSilent(BeginnerGuidHintRect.gameObject, true);
            }
            
            else if (_stepNumber == 7)
            {
                GameObjectHelper.SetActiveSilent(BeginnerGuidHintRect.gameObject, false);
                GameObjectHelper.SetActiveSilent(HandPoint.gameObject, false);
                // Step 7 hides the hand and hint first, and shows them again only after the 0.4 s
                // delay and the fifth copy's load.
                ManagerMediator.TaskQueueManager.DelayAction(() =>
                {
                    StaticStartCoroutine(StartBeginnerGuid7(() =>
                    {
                        var pos = RectTransformHelper.GetCentrePointInRectangle(this.BeginnerGuid, _beginnerCellElementViews[4].RectTransform, Singleton<UIModel>.Instance.UI2DCamera);
                        HandPoint.anchoredPosition = pos;
                        BeginnerGuidHintRect.anchoredPosition = new Vector2(BeginnerGuidHintRect.anchoredPosition.x, pos.y + 320);
                        BeginnerGuidHint.text = "点击方块图案有几率获得红包";
                        GameObjectHelper.SetActiveSilent(BeginnerGuidHintRect.gameObject, true);
                        // Arming the pop-up here makes the tap at step 7 play the red packet
                        // through PopupRedPacket.
                        IsPopupRedPacket = true;
                        GameObjectHelper.SetActiveSilent(BeginnerGuidHintRect.gameObject, true);
                        GameObjectHelper.SetActiveSilent(HandPoint.gameObject, true);
                    }));
                }, 0.4f);
            }
            else if (_stepNumber == 8)
            {
                ManagerMediator.TaskQueueManager.DelayAction(() =>
                {
                    // With no cash, step 8 moves straight on to step 9 instead of showing the open
                    // and close buttons.
                    if (RedPacketManager.Instance.isHaveRedCash == false)
                    {
                        NextBeginnerGuid();
                        return;
                    }
                    var pos = RectTransformHelper.GetCentrePointInRectangle(this.BeginnerGuid, this.RedPacketOpen.GetComponent<RectTransform>(), Singleton<UIModel>.Instance.UI2DCamera);
                    HandPoint.anchoredPosition = pos;
                    BeginnerGuidHintRect.anchoredPosition = new Vector2(BeginnerGuidHintRect.anchoredPosition.x, pos.y + 320);

                    GameObjectHelper.SetActiveSilent(RedPacketOpen.gameObject, true);
                    GameObjectHelper.SetActiveSilent(RedPacketClose.gameObject, true);
                }, 0.5f);

                GameObjectHelper.SetActiveSilent(BeginnerGuidHintRect.gameObject, false);
            }
            else if (_stepNumber == 9)
            {
                // Step 9 marks the guide done on the role and hides the overlay; it does not save.
                Model.Role.BeginnerGuidFirstPlayGameDone = true;
                GameObjectHelper.SetActiveSilent(BeginnerGuid.gameObject, false);
            }
        }
        /// <summary>
        /// 计算缩放
        /// </summary>
        public void CalculateScale()
        {
            var datumValue = ManagerMediator.ScreenDevice.DatumAspectRatio;
            var screenAspectRatio = ManagerMediator.ScreenDevice.ScreenAspectRatio;
            var value = 0.53333336f - screenAspectRatio;
            bool isNormal = false;
            if (datumValue <= screenAspectRatio)
            {
                isNormal = true;
            }
            // A screen aspect above 0.53333336 but below the datum gives a negative progress,
            // which clamps to scale 1. An aspect equal to it divides by zero, and the infinite
            // float clamps to 1.15.
            var progress = (isNormal == true) ? 0 : ((datumValue - screenAspectRatio) / value);
            var v = Mathf.Lerp(1, 1.15f, progress);
                ContainerScale.localScale = new Vector3(v, v, 1);
                var v2 = 1 / v ;
            Revocation.GetComponent<RectTransform>().localScale = new Vector3(v2, v2,1);
        }
        #endregion 方法
    }
}
