/*
 * Runs a cash red-packet feature for the game: it asks a server whether a packet is available,
 * lets the player open it, keeps the balance in PlayerPrefs and submits withdrawal requests. Awake
 * wires the buttons and sets the static Instance. Init starts networking and sends the first info
 * request, and Update takes buffered server responses one per frame and routes each by type into
 * the state fields and popups. The nested request classes read Instance for the base URL and
 * logging, so Awake has to run before any request is sent, and Init before CheckRedPacket or
 * RefreshState do anything. Popups open and close through ObjShowAnim, and a native-ad task
 * registered under the "RedPacketManager" group runs while the opened-packet popup is shown.
 */
using com.bribevex.Common;
using com.bribevex.Context.Game.MainLogic;
using com.bribevex.Context.UI;
using DG.Tweening;
using strange.extensions.signal.impl;
using System;
using System.Collections.Generic;
using System.Security.Cryptography;
using System.Text;
using UnityEngine;
using UnityEngine.UI;

namespace com.bribevex.SDK.RedPacket
{
    public class RedPacketManager : MonoBehaviour
    {
        #region 静态变量
        /// <summary>
        /// Set in Awake by the first instance; the nested request classes send through it.
        /// </summary>
        public static RedPacketManager Instance;

        /// <summary>
        /// Becomes true on the first "redPackInfo" response; until then the network error handler
        /// keeps retrying the info request instead of showing a plain failure prompt.
        /// </summary>
        public static bool IsInitSuccess;

        #endregion


        #region 领取红包界面主视图元素
        [SerializeField] public GameObject getAD;
        [SerializeField] Button getAdButton;

        [SerializeField] GameObject getCash;
        [SerializeField] Button getCashButton;

        [SerializeField] public GameObject mask;

        [SerializeField] public GameObject waitOpen;
        [SerializeField] Button waitOpenClickButton;
        [SerializeField] Button waitOpenCloseButton;
        [SerializeField] Text getRedPacketTip1;
        [SerializeField] Text getRedPacketTip2;

        [SerializeField] GameObject haveOpen;
        [SerializeField] Button haveOpenCloseButton;
        [SerializeField] Button getCashRecordButton;
        [SerializeField] GameObject CashRecordShenHeZhong;
        [SerializeField] Button haveOpenGetCashButton;
        [SerializeField] GameObject haveOne;

        [SerializeField] GameObject cashTips;
        [SerializeField] Text currRedNum;
        [SerializeField] public Text cashNum;
        [SerializeField] Text waitOpenDesc;
        [SerializeField] Text allRedNum;
        [SerializeField] GameObject cashRecordBtn;

        [SerializeField] GameObject RedEnvelope;
        #endregion

        #region 提现界面视图元素
        [SerializeField] GameObject fillInfo;
        [SerializeField] Button subFillInfoButton;
        [SerializeField] Button closeFillInfoButton;
        [SerializeField] InputField nameInput;
        [SerializeField] InputField acountInput;
        [SerializeField] InputField phoneInput;

        [SerializeField] GameObject SubInfo;
        [SerializeField] Button closeSubInfoButton;
        [SerializeField] Text acountText;
        [SerializeField] Text idText;

        [SerializeField] GameObject cashRecord;
        [SerializeField] Button closeCashRecordButton;
        [SerializeField] Text[] cashMaxNumTexts;

        [SerializeField] Text recordID, recordDate, recordCashNum;
        [SerializeField] Button closeCashTipsButton;
        #endregion

        #region 私有变量

        /// <summary>
        /// Child named "Icon" under getAD, found in Awake; getADAnim rotates it.
        /// </summary>
        private GameObject getADIcon;
        private Sequence haveOneAnim;
        private Sequence getADAnim;
        private Transform cashTipsObj;
        /// <summary>
        /// Balance in yuan needed before OpenCashTips opens the withdrawal form; the record popup
        /// also shows it as the amount.
        /// </summary>
        private int canGetCashLimit = 30;
        private const float animEuler = 30;
        private const float animTime = 0.05f;
        /// <summary>
        /// Time of the last packet request from CheckRedPacket; it starts at DateTime.MinValue, so
        /// the first check always passes the interval test.
        /// </summary>
        private DateTime LastCashADTime;
        /// <summary>
        /// One handler per message type, filled by AddListener; Update consults it only for
        /// "redPackDraw".
        /// </summary>
        private Dictionary<string, Action<GCBase>> msgHandleDic = new Dictionary<string, Action<GCBase>>();
        /// <summary>
        /// Minimum seconds between repeated wait-open popups while an unopened packet exists.
        /// </summary>
        private float waitOpenTriggerInterval = 30f;

        #endregion

        #region 公有变量

        public string playerId;
        private bool isInit;
        public string url;
        public bool isOpenLog;
        /// <summary>
        /// Stamped by OpenRedPacket and compared with lastReceiveRedTime in WaitOpenHandler to tell
        /// whether a gain request is still awaiting its response.
        /// </summary>
        private DateTime lastQequestRedTime;
        private DateTime lastReceiveRedTime;
        private Http.DeviceInfo deviceInfo;
        /// <summary>
        /// Seconds CheckRedPacket waits between packet requests; zero until the first info response
        /// sets it to the failure interval, then switched by each "redPackRand" result.
        /// </summary>
        private float currRedPacketInterval;
        private float successRedPacketInterval;
        private float failedRedPacketInterval;
        /// <summary>
        /// Null until a "redPackDrawRecord" response reports a record; its presence controls
        /// cashRecordBtn and whether OpenCashRecord shows anything.
        /// </summary>
        private CashRecord lastCashRecord;
        
        /// <summary>
        /// Balance in yuan, mirrored to PlayerPrefs by SetPlayerMoney.
        /// </summary>
        public float playerMoney;
        /// <summary>
        /// Counts network errors while init has not succeeded; nothing in this class resets it.
        /// </summary>
        private int _reconnectTimes = 0;


        /// <summary>
        /// True while the server reports an unopened packet; it chooses between the getAD and
        /// getCash icons, and between re-showing the popup and requesting a new packet.
        /// </summary>
        [System.NonSerialized] public bool isHaveRedCash;
        public bool isHaveDrawRecord;
        /// <summary>
        /// Set by RequestCashRecord so the record response knows whether to open a record view.
        /// </summary>
        private bool isDrawCashView;
        private RedPacketListener redPacketListener;
        #endregion

        /// <summary>
        /// Server time at which the last packet arrived, taken from SystemTimeManager.ServerTime
        /// rather than local time.
        /// </summary>
        public long LastRequestRedPacketTime = 0;
        /// <summary>
        /// Time the wait-open popup was last triggered, measured against waitOpenTriggerInterval.
        /// </summary>
        private DateTime currRedTriggerTimer;
        public void IsOpenLog(bool state)
        {
            isOpenLog = state;
        }

        /// <summary>
        /// Stores the intervals (defaults of 50 s after a packet arrives and 30 s after none),
        /// starts NetworkManager, installs the error handler, registers the draw handler and sends
        /// the first info request. A second call returns at once, so the intervals and listener
        /// can't be changed through it later.
        /// </summary>
        public void Init(RedPacketListener listener = null, float _successRedPacketInterval = 50, float _failedRedPacketInterval = 30)
        {
            if (isInit)
            {
                return;
            }
            successRedPacketInterval = _successRedPacketInterval;
            failedRedPacketInterval = _failedRedPacketInterval;
            this.redPacketListener = listener;
            print(Http.SingletonMonoBehaviour<Http.UnityMainThreadDispatcher>.Instance.name);
            Http.NetworkManager.Init();
            isInit = true;
            // Runs on every network failure. It lowers the waiting and raycast-block flags and
            // clears isHaveSub so the withdrawal form can be submitted again; before init succeeds
            // it also retries the info request. Example: the first failure makes _reconnectTimes 1
            // and resends silently; the second and later make it 2 or more and show a message box
            // whose confirm resends.
            Http.NetworkManager.errorHandlerAction += () =>
            {
                Singleton<UIModel>.Instance.IsShowWaitServerResponse = false;
                Singleton<UIModel>.Instance.UIBlockRaycastShow = false;
                if (isHaveSub)
                {
                    isHaveSub = false;
                }
                if (!IsInitSuccess)
                {
                    _reconnectTimes++;
                    if (_reconnectTimes >= 2)
                    {
                        Signal<OpenUICommand.CommandParam> openUISignal = Singleton<UISignalManager>.Instance.OpenUISignal;
                        OpenUICommand.CommandParam _commandParam = new OpenUICommand.CommandParam()
                        {
                            UIName = UIDefine.Name.MessageBox1,
                            ShowParams = new OpenMessageBoxCommand.CommandParam[] {

                        new OpenMessageBoxCommand.CommandParam(){
                            ConfirmAction = () => {
                                SendGetRedPackInfoMsg();
                            }
                        }
                            }
                        };
                        openUISignal.Dispatch(_commandParam);
                    }
                    else
                    {
                        SendGetRedPackInfoMsg();
                    }
                }
                else
                {
                    // After init has succeeded, failures only show a prompt and nothing is retried
                    // here.
                    Singleton<UISignalManager>.Instance.ShowPromptSignal.Dispatch("网络连接失败!");
                }
            };

            // Draw responses reach ReceiveSubResult through msgHandleDic in Update.
            AddListener("redPackDraw", ReceiveSubResult);
            // Must be set before the first send, because CGBase.SendMessage posts to url + path.
            url = ConfigManager.AppInfoConfig.DownloadServerBaseURL;
            SendGetRedPackInfoMsg();
        }

        #region 初始化运行游戏触发
        /// <summary>
        /// Called by the game to drive the packet cycle; it does nothing before Init.
        /// </summary>
        public void CheckRedPacket()
        {
            if (!isInit)
            {
                return;
            }
            if (isOpenLog)
            {
                Debug.Log("CheckRedEnvelope");
            }
            if (isHaveRedCash)
            {
                Debug.Log("isHaveRedCash");
                // With a packet waiting, the popup is re-shown at most once per
                // waitOpenTriggerInterval; with 30 s, calls at 10 s and 25 s after the last
                // trigger do nothing and a call at 31 s shows it.
                if ((DateTime.Now - currRedTriggerTimer).TotalSeconds > waitOpenTriggerInterval)
                {
                    // The RedPacket hint flags act as one-shot suppressors: outside code can clear
                    // one to skip a single sound or click-popup, and it is set back to true here.
                    if (RedPacket.NextRedPackageIsHintAudio)
                    {
                        ManagerMediator.AudioManager.PlayAudio(AudioId.HongBaoLaiLa);
                    }
                    RedPacket.NextRedPackageIsHintAudio = true;

                    ShowWaitOpen(RedPacket.OldRedPackageIsPlayFace && RedPacket.NextRedPackageIsHint, true);
                    RedPacket.NextRedPackageIsHint = true;
                    currRedTriggerTimer = System.DateTime.Now;
                }
            }
            else
            {
                Debug.Log("is not HaveRedCash");
                // Without a packet, a new one is requested only after currRedPacketInterval
                // seconds; after a successful rand response with the default 50, a call 40 s later
                // returns and one 51 s later sends.
                if ((System.DateTime.Now - LastCashADTime).TotalSeconds < currRedPacketInterval)
                {
                    return;
                }
                // Stamped before sending, so checks made while the response is still pending are
                // held back by the interval too.
                currRedTriggerTimer = System.DateTime.Now;
                LastCashADTime = DateTime.Now;
                RequestAD();
            }
        }

        /// <summary>
        /// Sends the gain request and stamps lastQequestRedTime, which lets WaitOpenHandler resend
        /// directly while the response is pending.
        /// </summary>
        public void OpenRedPacket()
        {
            new CGRedPackGain().SendMessage(5000);
            lastQequestRedTime = DateTime.Now;
        }

        public void Show()
        {
            RedEnvelope.SetActive(true);
        }

        public void Hide()
        {
            RedEnvelope.SetActive(false);
        }

        public void SetWaitOpenTriggerInterval(float _waitOpenTriggerInterval)
        {
            waitOpenTriggerInterval = _waitOpenTriggerInterval;
        }

        #region 控制与SDK参数无关的UI显示
        /// <summary>
        /// Stores the threshold and writes it into three labels; it needs at least three
        /// cashMaxNumTexts, otherwise it logs and skips the labels but keeps the new limit.
        /// </summary>
        public void SetMaxCashLimit(int num)
        {
            canGetCashLimit = num;
            if (cashMaxNumTexts.Length < 3)
            {
                Debug.LogError("Prefab未绑定");
                return;
            }
            cashMaxNumTexts[0].text = $"满{num}元可以提现";
            cashMaxNumTexts[1].text = $"提现金额：{num}元";
            cashMaxNumTexts[2].text = $"红包金额达到{num}.00元方可提现";
        }

        /// <summary>
        /// Writes the same text to both tip labels; only getRedPacketTip1 is checked for binding.
        /// </summary>
        public void SetGetRedPacketTips(string desc)
        {
            if (getRedPacketTip1 == null)
            {
                Debug.LogError("Prefab未绑定");
                return;
            }
            getRedPacketTip1.text = desc;
            getRedPacketTip2.text = desc;
        }
        #endregion
        #endregion

        #region 设置余额显示
        /// <summary>
        /// Reads the cached balance under the player id plus "PlayerMoney", preferring the id
        /// stored under "PlayerId" over the in-memory playerId.
        /// </summary>
        public float GetPlayerMoney()
        {
            return PlayerPrefs.GetFloat(PlayerPrefs.GetString("PlayerId", playerId.ToString()) + "PlayerMoney");
        }

        /// <summary>
        /// A negative argument means reload: the cached balance is shown and copied to playerMoney
        /// without writing anything. Otherwise the value is shown, kept and saved. Example: 12.5
        /// shows "12.5元" and saves 12.5 under the stored id plus "PlayerMoney".
        /// </summary>
        private void SetPlayerMoney(float _num)
        {
            string playerID = PlayerPrefs.GetString("PlayerId", "");
            if (_num < 0)
            {
                cashNum.text = PlayerPrefs.GetFloat(playerID + "PlayerMoney") + "元";
                playerMoney = PlayerPrefs.GetFloat(playerID + "PlayerMoney");
                return;
            }
            cashNum.text = _num + "元";
            playerMoney = _num;
            PlayerPrefs.SetFloat(playerID + "PlayerMoney", _num);
        }
        #endregion
        /// <summary>
        /// A second instance returns here before wiring anything, leaving the first one as
        /// Instance.
        /// </summary>
        private void Awake()
        {
            if (Instance != null) return;
            waitOpenClickButton.onClick.AddListener(WaitOpenHandler);
            waitOpenCloseButton.onClick.AddListener(CloseRedEnvelope);
            haveOpenCloseButton.onClick.AddListener(CloseRedEnvelope);
            getCashRecordButton.onClick.AddListener(OpenCashRecord);
            subFillInfoButton.onClick.AddListener(OnSubInfoHandle);
            closeFillInfoButton.onClick.AddListener(CloseInfo);
            closeSubInfoButton.onClick.AddListener(CloseInfo);
            closeCashRecordButton.onClick.AddListener(CloseCashRecord);
            closeCashTipsButton.onClick.AddListener(CloseCashTips);
            haveOpenGetCashButton.onClick.AddListener(OpenCashView);

            // Instance is set only after the listeners are attached.
            Instance = this;
            deviceInfo = Http.DeviceInfo.Instance;

            // Every panel starts hidden; server responses and button handlers open them later.
            fillInfo.SetActive(false);
            SubInfo.SetActive(false);
            getADIcon = getAD.transform.Find("Icon").gameObject;
            cashTips.SetActive(false);
            cashTipsObj = cashTips.transform.GetChild(0);
            haveOne.SetActive(false);
            mask.SetActive(false);
            waitOpen.SetActive(false);
            haveOpen.SetActive(false);
            getAD.SetActive(false);
            getCash.SetActive(false);
            cashRecord.SetActive(false);
            getCashRecordButton.gameObject.SetActive(false);

            // Wobble for the packet icon: seven 0.05 s rotations alternating between -30 and +15
            // degrees and ending at -11, then a 1 s pause, so one pass takes 1.35 s. Yoyo looping
            // plays every other pass in reverse, and the sequence stays paused until RefreshState
            // or ShowWaitOpen plays it.
            getADAnim = DOTween.Sequence();
            getADAnim.Append(getADIcon.transform.DORotate(new Vector3(0, 0, -animEuler), animTime));
            getADAnim.Append(getADIcon.transform.DORotate(new Vector3(0, 0, animEuler / 2), animTime));
            getADAnim.Append(getADIcon.transform.DORotate(new Vector3(0, 0, -animEuler), animTime));
            getADAnim.Append(getADIcon.transform.DORotate(new Vector3(0, 0, animEuler / 2), animTime));
            getADAnim.Append(getADIcon.transform.DORotate(new Vector3(0, 0, -animEuler), animTime));
            getADAnim.Append(getADIcon.transform.DORotate(new Vector3(0, 0, animEuler / 2), animTime));
            getADAnim.Append(getADIcon.transform.DORotate(new Vector3(0, 0, -11), animTime));
            getADAnim.AppendInterval(1);
            getADAnim.SetLoops(-1, LoopType.Yoyo);
            getADAnim.Pause();
            // Loads the cached balance before any server response arrives.
            SetPlayerMoney(-1);
            Hide();
        }

        /// <summary>
        /// Info request; its response sets IsInitSuccess, playerId and the balance.
        /// </summary>
        private void SendGetRedPackInfoMsg()
        {
            new CGRedPackInfo().SendMessage(5000);
        }

        #region 服务器请求接口
        /// <summary>
        /// Takes at most one buffered message per frame, so several responses that arrive together
        /// are handled over several frames.
        /// </summary>
        private void Update()
        {
            if (!isInit)
            {
                return;
            }
            if (!Http.NetworkManager.HasBufferedMessage())
            {
                return;
            }
            Http.Message msg = Http.NetworkManager.GetBufferedMessage();
            // Payload is decoded with Encoding.Default, while requests are encoded as UTF-8.
            string json = Encoding.Default.GetString(msg.Payload);
            if (isOpenLog)
            {
                Debug.Log("收到服务器消息->" + msg.Type);
                Debug.Log("收到服务器消息->" + json);
            }
            // Branch names match the request paths of the nested CG classes; any other type goes
            // to MessageManager.
            if (msg.Type == "redPackInfo")
            {
                GCRedPackInfo gcInfo = JsonUtility.FromJson<GCRedPackInfo>(json);
                IsInitSuccess = true;
                isHaveRedCash = gcInfo.redPackExist;
                // Starts with the failure interval (30 s by default), so the first packet request
                // can come sooner than after a success.
                currRedPacketInterval = failedRedPacketInterval;
                // Server amounts are in cents: a redPackTotal of 1234 becomes 12.34.
                SetPlayerMoney((float)gcInfo.redPackTotal / 100);
                playerId = gcInfo.id;
                if (isOpenLog)
                {
                    Debug.Log("用户ID:" + playerId);
                }
                // Saved so that SetPlayerMoney and GetPlayerMoney key the balance by this id.
                PlayerPrefs.SetString("PlayerId", playerId.ToString());
                // Fetches the withdrawal record with isDrawCashView false, so its response updates
                // state but opens no view.
                RequestCashRecord();
                // false keeps the main and hall buttons from playing their packet animation on
                // startup.
                RefreshState(false);
                if (redPacketListener != null)
                {
                    redPacketListener.onInitSuccess();
                }
            }
            else if (msg.Type == "redPackRand")
            {
                GCRedPackRand gcInfo = JsonUtility.FromJson<GCRedPackRand>(json);
                isHaveRedCash = gcInfo.redPackExist;
                if (gcInfo.redPackExist)
                {
                    // A packet arrived, so the next request waits the success interval.
                    currRedPacketInterval = successRedPacketInterval;
                    if (RedPacket.NextRedPackageIsHintAudio)
                    {
                        ManagerMediator.AudioManager.PlayAudio(AudioId.HongBaoLaiLa);
                        RedPacket.NextRedPackageIsHintAudio = true;
                    }
                    LastRequestRedPacketTime = ManagerMediator.SystemTimeManager.ServerTime;
                    // The click-popup opens only if both flags allow it; RefreshState runs either
                    // way.
                    ShowWaitOpen(RedPacket.NewRedPackageIsPlayFace && RedPacket.NextRedPackageIsHint, true);
                    RedPacket.NewRedPackageIsPlayFace = true;
                }
                else
                {
                    currRedPacketInterval = failedRedPacketInterval;
                }
                // Reset on both results, so a suppression set by outside code lasts for one
                // response.
                RedPacket.NextRedPackageIsHint = true;
            }
            else if (msg.Type == "redPackGain")
            {
                GCRedPackGain gcInfo = JsonUtility.FromJson<GCRedPackGain>(json);
                isHaveRedCash = gcInfo.redPackExist;
                SetPlayerMoney((float)gcInfo.redPackTotal / 100);
                // amount is this packet's value in cents, shown in the opened popup.
                ShowHaveOpen((float)gcInfo.amount / 100);
                // Now later than lastQequestRedTime, so the next click on a packet goes through
                // the listener again.
                lastReceiveRedTime = DateTime.Now;
                Singleton<MainLogicSignalManager>.Instance.ViewSignalManager.StartRedPackageCountDownSignal.Dispatch();
            }
            else if (msg.Type == "redPackDraw")
            {
                GCRedPackDraw draw = JsonUtility.FromJson<GCRedPackDraw>(json);
                // The handler registered in Init updates the form views; the balance is set again
                // after it.
                if (msgHandleDic.ContainsKey(msg.Type))
                {
                    msgHandleDic[msg.Type].Invoke(draw);
                }
                SetPlayerMoney((float)draw.redPackTotal / 100);
            }
            else if (msg.Type == "redPackDrawRecord")
            {
                GCRedPackDrawRecord drawRecord = JsonUtility.FromJson<GCRedPackDrawRecord>(json);
                isHaveDrawRecord = drawRecord.recordExist;
                if (drawRecord.recordExist)
                {
                    if (lastCashRecord == null)
                    {
                        lastCashRecord = new CashRecord();
                    }
                    // createTime is in milliseconds since the Unix epoch and is added to a base
                    // eight hours past the epoch, so the date reads as UTC+8 wall time whatever
                    // the device's zone.
                    DateTime dateTime = new DateTime(1970, 1, 1, 8, 0, 0);
                    dateTime = dateTime.AddMilliseconds(drawRecord.createTime);
                    lastCashRecord.cashDate = dateTime.ToString();
                    lastCashRecord.cashNum = drawRecord.amount;
                    lastCashRecord.cashID = drawRecord.orderId;
                    // completed drives the pending badge in OpenCashRecord.
                    lastCashRecord.isShenHe = drawRecord.completed;
                    RefreshState(true);
                    if (isDrawCashView)
                    {
                        OpenCashRecord();
                    }
                }
                else
                {
                    // With no record yet, a request from the cash view opens the withdrawal-record
                    // UI instead of the popup.
                    if (isDrawCashView)
                    {
                        Singleton<UISignalManager>.Instance.OpenUISignal.Dispatch(new OpenUICommand.CommandParam()
                        {
                            UIName = UIDefine.Name.RedPacketTiXianJiLu
                        });
                    }
                }
            }
            else
            {
                Http.SingletonMonoBehaviour<MessageManager>.Instance.DispatchMessage(msg);
            }
        }

        /// <summary>
        /// The flag is overwritten by every call, so the response acts on the most recent caller's
        /// choice.
        /// </summary>
        public void RequestCashRecord(bool isCashView = false)
        {
            isDrawCashView = isCashView;
            new CGRedPackDrawRecord().SendMessage(5000);
        }
        /// <summary>
        /// Keeps one handler per type; a later call replaces the earlier one.
        /// </summary>
        private void AddListener(string msgPath, Action<GCBase> action)
        {
            if (!msgHandleDic.ContainsKey(msgPath))
            {
                msgHandleDic.Add(msgPath, action);
            }
            else
            {
                msgHandleDic[msgPath] = action;
            }
        }
        private void RemoveListener(string msgPath)
        {
            if (msgHandleDic.ContainsKey(msgPath))
            {
                msgHandleDic.Remove(msgPath);
            }
        }
        /// <summary>
        /// Reports whether playerId is non-null.
        /// </summary>
        private bool isConnectServer()
        {
            return playerId != null ? true : false;
        }

        private void RequestAD()
        {
            new CGRedPackRand().SendMessage(5000);
        }
        #region 红包展示

        #region 界面元素状态刷新
        /// <summary>
        /// Shows getAD with its wobble when a packet is waiting, else getCash, then sets the record
        /// buttons and tells the main and hall UIs to refresh; the argument only decides whether
        /// those buttons animate.
        /// </summary>
        public void RefreshState(bool isCanPlayRedPacketAnimation = true)
        {
            if (!isInit)
            {
                return;
            }
            getAD.SetActive(false);
            getCash.SetActive(false);
            if (isHaveRedCash)
            {
                getAD.SetActive(true);
                getADAnim.Play();
            }
            else
            {
                getCash.SetActive(true);
            }

            getCashRecordButton.gameObject.SetActive(isHaveDrawRecord);
            cashRecordBtn.gameObject.SetActive(lastCashRecord != null);

            Singleton<MainLogicSignalManager>.Instance.ViewSignalManager.MainUIRedPacketRefreshSignal.Dispatch(new RedPacketButtonParameter() { IsCanPlayRedPacketAnimation = isCanPlayRedPacketAnimation, IsRefreshButton = true });
            Singleton<MainLogicSignalManager>.Instance.ViewSignalManager.HallUIRedPacketRefreshSignal.Dispatch(new RedPacketButtonParameter() { IsCanPlayRedPacketAnimation = isCanPlayRedPacketAnimation, IsRefreshButton = true });

        }

        /// <summary>
        /// With isClick the wait-open popup opens, the native-ad task from ShowHaveOpen ends and
        /// the native ad is reloaded; the refresh animates only when no popup opened and the hint
        /// flag is set.
        /// </summary>
        private void ShowWaitOpen(bool isClick = false, bool isRefreshState = true)
        {
            if (isClick)
            {
                mask.SetActive(true);
                ObjShowAnim(waitOpen.transform, true);
                haveOpen.SetActive(false);
                getADAnim.Play();

                // Stops the repeating task started in ShowHaveOpen, which uses this same group
                // name.
                ManagerMediator.TaskQueueManager.StopGroup("RedPacketManager");
                ChannelSDK.IdiomSDKManager.cleanNative();
                ChannelSDK.IdiomSDKManager.loadNative();
                ChannelSDK.IdiomSDKManager.isShowNative = false;
            }


            if (isRefreshState)
            {
                RefreshState(!isClick && RedPacket.NextRedPackageIsHint);
            }
        }

        /// <summary>
        /// Replaces the wait-open popup with the opened popup, showing moneyNum and the balance.
        /// Once the shrink finishes, the native ad is shown if ready and reloaded otherwise, and a
        /// repeating task under "RedPacketManager" keeps re-showing it.
        /// </summary>
        private void ShowHaveOpen(float moneyNum)
        {
            // Allows ShowHaveOneAnim to play again for the next packet.
            isHaveOneAnimHavePlay = false;
            getADAnim.Pause();
            mask.SetActive(true);
            ObjShowAnim(waitOpen.transform, false).OnComplete(() =>
            {
                waitOpen.SetActive(false);
                if (ChannelSDK.IdiomSDKManager.readyNative())
                {
                    ChannelSDK.IdiomSDKManager.isShowNative = true;
                    ChannelSDK.IdiomSDKManager.showNative(150);
                }
                else
                {
                    ChannelSDK.IdiomSDKManager.cleanNative();
                    ChannelSDK.IdiomSDKManager.loadNative();
                }


                ManagerMediator.TaskQueueManager.LoopAction(() =>
                {
                    // The task skips its work while the Settlement UI is up, or after closing the
                    // popup has cleared isShowNative.
                    if (Singleton<UIModel>.Instance.GetActiveUI(UIDefine.Name.Settlement)) return;
                    if (!ChannelSDK.IdiomSDKManager.isShowNative) return;
                    if (ChannelSDK.IdiomSDKManager.readyNative())
                    {
                        ChannelSDK.IdiomSDKManager.isShowNative = true;
                        ChannelSDK.IdiomSDKManager.showNative(150);
                    }
                    else
                    {
                        ChannelSDK.IdiomSDKManager.cleanNative();
                        ChannelSDK.IdiomSDKManager.loadNative();
                        ChannelSDK.IdiomSDKManager.isShowNative = true;
                        ChannelSDK.IdiomSDKManager.showNative(150);
                    }
                }, 60f, false, "RedPacketManager");



            });
            ObjShowAnim(haveOpen.transform, true);

            currRedNum.text = moneyNum + "元";
            // playerMoney already holds the new total, since Update calls SetPlayerMoney before
            // this method.
            allRedNum.text = "余额：" + playerMoney + "元";
            currRedNum.gameObject.SetActive(true);
            RefreshState();
        }

        /// <summary>
        /// Guards ShowHaveOneAnim so it plays once per opened packet.
        /// </summary>
        private bool isHaveOneAnimHavePlay;
        /// <summary>
        /// One-shot callback run when a popup closes and then cleared, so each assignment fires at
        /// most once.
        /// </summary>
        public Action CloseRedEnvelopeAction;

        /// <summary>
        /// 关闭红包界面
        /// </summary>
        public void CloseRedEnvelope()
        {
            ManagerMediator.AudioManager.PlayAudio(AudioId.Close);
            // The two branches are independent; each one whose popup is active closes it.
            if (haveOpen.activeSelf)
            {
                haveOpen.SetActive(false);
                mask.SetActive(false);
                if (CloseRedEnvelopeAction != null)
                {
                    CloseRedEnvelopeAction();
                    CloseRedEnvelopeAction = null;
                }
                // Ends the native-ad task and marks the native ad hidden before the delayed check.
                ManagerMediator.TaskQueueManager.StopGroup("RedPacketManager");
                ChannelSDK.IdiomSDKManager.cleanNative();
                ChannelSDK.IdiomSDKManager.loadNative();
                ChannelSDK.IdiomSDKManager.isShowNative = false;
                // After one second, if the Settlement UI is active, the native ad is shown with
                // that screen's argument, or reloaded if not ready.
                ManagerMediator.TaskQueueManager.DelayAction(() =>
                {

                    if (Singleton<UIModel>.Instance.GetActiveUI(UIDefine.Name.Settlement))
                    {
                        if (ChannelSDK.IdiomSDKManager.readyNative())
                        {
                            ChannelSDK.IdiomSDKManager.isShowNative = true;
                            ChannelSDK.IdiomSDKManager.showNative(-490);
                        }
                        else
                        {
                            ChannelSDK.IdiomSDKManager.cleanNative();
                            ChannelSDK.IdiomSDKManager.loadNative();
                        }
                    }
                }, 1f);
            }
            if (waitOpen.activeSelf)
            {
                // The popup is deactivated only when the shrink tween completes, because
                // ObjShowAnim does not deactivate it.
                DG.Tweening.Tween t = ObjShowAnim(waitOpen.transform, false);
                t.OnComplete(() =>
                {
                    waitOpen.SetActive(false);
                    mask.SetActive(false);
                    if (CloseRedEnvelopeAction != null)
                    {
                        CloseRedEnvelopeAction();
                        CloseRedEnvelopeAction = null;
                    }
                    if (Singleton<UIModel>.Instance.GetActiveUI(UIDefine.Name.Settlement))
                    {
                        if (ChannelSDK.IdiomSDKManager.readyNative())
                        {
                            ChannelSDK.IdiomSDKManager.isShowNative = true;
                            ChannelSDK.IdiomSDKManager.showNative(-490);
                        }
                        else
                        {
                            ChannelSDK.IdiomSDKManager.cleanNative();
                            ChannelSDK.IdiomSDKManager.loadNative();
                        }
                    }

                    // An interstitial is tried only past level 1, and only once the seconds since
                    // the last one exceed ChaPingIntervalTime. Every path then stamps
                    // LastPassLevelRedPackagePlayFaceTime and dispatches the countdown and
                    // animation signals; only a shown ad also stamps LastShowInterstitalAdTime.
                    if (Singleton<MainLogicModel>.Instance.Role.Level > 1 && SystemTimeManager.GetTimeDistanceAfterTimestampBySeconds(Singleton<MainLogicModel>.Instance.LastShowInterstitalAdTime) > Singleton<MainLogicModel>.Instance.ChaPingIntervalTime)
                    {
                        LogManager.LogError("IdiomSDKManager.readyInterstitialAd(): ", ChannelSDK.IdiomSDKManager.readyInterstitialAd());
                        if (ChannelSDK.IdiomSDKManager.readyInterstitialAd())
                        {
                            ChannelSDK.IdiomSDKManager.showInterstitalAdNow();
                            Singleton<MainLogicModel>.Instance.LastShowInterstitalAdTime = ManagerMediator.SystemTimeManager.ServerTime;
                            Singleton<MainLogicModel>.Instance.LastPassLevelRedPackagePlayFaceTime = ManagerMediator.SystemTimeManager.ServerTime;
                            Singleton<MainLogicSignalManager>.Instance.ViewSignalManager.StartRedPackageCountDownSignal.Dispatch();
                            Singleton<MainLogicSignalManager>.Instance.ViewSignalManager.PlayRedPacketAnimationSignal.Dispatch();

                            ChannelSDK.AllSDKManager.FullScreenReport("FullScreenReport", "closeRedPacket");

                        }
                        else
                        {
                            // Not ready, so loading starts for a later close to use.
                            ChannelSDK.IdiomSDKManager.loadInterstitialAd(null);
                            Singleton<MainLogicModel>.Instance.LastPassLevelRedPackagePlayFaceTime = ManagerMediator.SystemTimeManager.ServerTime;
                            Singleton<MainLogicSignalManager>.Instance.ViewSignalManager.StartRedPackageCountDownSignal.Dispatch();
                            Singleton<MainLogicSignalManager>.Instance.ViewSignalManager.PlayRedPacketAnimationSignal.Dispatch();
                        }
                    }
                    else
                    {
                        Singleton<MainLogicModel>.Instance.LastPassLevelRedPackagePlayFaceTime = ManagerMediator.SystemTimeManager.ServerTime;
                        Singleton<MainLogicSignalManager>.Instance.ViewSignalManager.StartRedPackageCountDownSignal.Dispatch();
                        Singleton<MainLogicSignalManager>.Instance.ViewSignalManager.PlayRedPacketAnimationSignal.Dispatch();
                    }
                });
            }

            // Runs whichever popup was open; it clears the move flag once and dispatches false on
            // MainSetMoveRedPacketSignal.
            if (Singleton<MainLogicModel>.Instance.IsCloseMoveRedPacket)
            {
                Singleton<MainLogicModel>.Instance.IsCloseMoveRedPacket = false;
                Singleton<MainLogicSignalManager>.Instance.ViewSignalManager.MainSetMoveRedPacketSignal.Dispatch(false);
            }
        }

        /// <summary>
        /// Opens the opened popup in balance-only mode: it hides this packet's amount and moves the
        /// balance label to local y 200.
        /// </summary>
        public void GetCashHandler()
        {
            mask.SetActive(true);
            ObjShowAnim(haveOpen.transform, true).OnComplete(() =>
            {
                if (ChannelSDK.IdiomSDKManager.readyNative())
                {
                    ChannelSDK.IdiomSDKManager.isShowNative = true;
                    ChannelSDK.IdiomSDKManager.showNative(150);
                }
            });
            currRedNum.gameObject.SetActive(false);
            allRedNum.text = "余额：" + playerMoney + "元";
            allRedNum.transform.localPosition = new Vector3(0, 200, 0);
        }

        /// <summary>
        /// Public entry to ShowWaitOpen for other views.
        /// </summary>
        public void GetADHandler(bool isClick = false, bool isRefreshState = true)
        {
            ShowWaitOpen(isClick, isRefreshState);
        }


        /// <summary>
        /// Drops a packet sprite 200 units down from local y 452, pauses 0.5 s, then shrinks it to
        /// 0.3 while moving it to getAD's world position; on completion it hides itself and the
        /// mask and restarts the icon wobble.
        /// </summary>
        private void ShowHaveOneAnim()
        {
            if (isHaveOneAnimHavePlay)
            {
                return;
            }
            haveOne.transform.localPosition = new Vector3(0, 452, 0);
            haveOne.transform.localScale = Vector3.one;
            haveOneAnim = DOTween.Sequence();
            haveOneAnim.Append(haveOne.transform.DOLocalMoveY(haveOne.transform.localPosition.y - 200, 0.5f));
            haveOneAnim.AppendInterval(0.5f);
            haveOneAnim.Append(haveOne.transform.DOScale(Vector3.one * 0.3f, 0.5f));
            haveOneAnim.Join(haveOne.transform.DOMove(getAD.transform.position, 0.5f));
            haveOneAnim.OnComplete(() =>
            {
                haveOne.gameObject.SetActive(false);
                mask.gameObject.SetActive(false);
                getADAnim.Play();
            });
            haveOne.SetActive(true);
            haveOneAnim.Play();
            isHaveOneAnimHavePlay = true;
        }
        #endregion
        /// <summary>
        /// Opening activates obj and scales it from 0.5 to 1 over 0.5 s with overshoot. Closing
        /// scales it from 1 to 0.1 over 0.2 s and leaves it active, so callers deactivate it in
        /// OnComplete on the returned tween.
        /// </summary>
        private DG.Tweening.Tween ObjShowAnim(Transform obj, bool state)
        {
            if (state)
            {
                obj.gameObject.SetActive(true);
                obj.localScale = Vector3.one * 0.5f;
                return obj.DOScale(Vector3.one, 0.5f).SetEase(Ease.OutBack);
            }
            else
            {
                obj.localScale = Vector3.one * 1;
                return obj.DOScale(Vector3.one * 0.1f, 0.2f).SetEase(Ease.InBack);
            }
        }

        //玩家点击红包
        private void WaitOpenHandler()
        {
            // Both times start at DateTime.MinValue, so the first click goes to listener.onOpen.
            // Once OpenRedPacket stamps the request time, clicks made before the gain response
            // resend directly; after the response, clicks go to the listener again. With no
            // listener and no pending request, a click does nothing.
            if ((lastQequestRedTime - lastReceiveRedTime).TotalSeconds > 0)
            {
                OpenRedPacket();
            }
            else if (redPacketListener != null)
            {
                redPacketListener.onOpen();
            }
        }

        /// <summary>
        /// Closes the packet popup, running CloseRedEnvelopeAction, before opening the withdrawal
        /// UI.
        /// </summary>
        private void OpenCashView()
        {
            CloseRedEnvelope();
            Singleton<UISignalManager>.Instance.OpenUISignal.Dispatch(new OpenUICommand.CommandParam()
            {
                UIName = UIDefine.Name.RedPacketTiXian
            });
        }

        /// <summary>
        /// Zero means use canGetCashLimit. With enough balance the fill-info form opens; otherwise
        /// the tip shows the limit. Example: with limit 30 and balance 12.5, the tip shows 30.00.
        /// </summary>
        public void OpenCashTips(int cashLimit = 0)
        {
            cashLimit = cashLimit == 0 ? canGetCashLimit : cashLimit;
            if (playerMoney >= cashLimit)
            {
                ShowFillInfo();
                return;
            }
            // Overwrites the label that SetMaxCashLimit wrote, so a custom limit passed here stays
            // shown until the label is set again.
            cashMaxNumTexts[2].text = $"红包金额达到{cashLimit}.00元方可提现";
            cashTips.SetActive(true);
            ObjShowAnim(cashTipsObj, true);
        }

        private void CloseCashTips()
        {
            ObjShowAnim(cashTipsObj, false).OnComplete(() =>
            {
                cashTips.SetActive(false);
            });
        }

        #region 兑换信息展示
        private void ShowFillInfo()
        {
            // Reloads the native ad if it was being shown before the form opens.
            if (ChannelSDK.IdiomSDKManager.isShowNative)
            {
                ChannelSDK.IdiomSDKManager.cleanNative();
                ChannelSDK.IdiomSDKManager.loadNative();
            }
            mask.SetActive(true);
            ObjShowAnim(fillInfo.transform, true);
        }
        private void ShowSubInfo()
        {
            mask.SetActive(true);
            ObjShowAnim(SubInfo.transform, true);
        }
        /// <summary>
        /// Set while a withdrawal is pending and cleared by ReceiveSubResult or by the network
        /// error handler, so the form can't be submitted twice.
        /// </summary>
        private bool isHaveSub;
        /// <summary>
        /// Receives every "redPackDraw" response through msgHandleDic. On success it opens the
        /// submit view and sets the balance from redPackTotal; either way the icons and balance
        /// labels are refreshed.
        /// </summary>
        private void ReceiveSubResult(GCBase msg)
        {
            isHaveSub = false;
            GCRedPackDraw gcInfo = msg as GCRedPackDraw;
            if (gcInfo.success)
            {
                ShowSubInfo();
                SetPlayerMoney((float)gcInfo.redPackTotal / 100);
                acountText.text = acountInput.text + "（已绑定）";
                // Needs an orderId of at least eight characters, since Substring throws otherwise.
                // Example: orderId "A1B2C3D4E5" and playerId "77" give "A1B2C3D477".
                idText.text = gcInfo.orderId.Substring(0, 8) + playerId;
                Singleton<MainLogicSignalManager>.Instance.ViewSignalManager.TiXianQianShuRefreshSignal.Dispatch((float)gcInfo.redPackTotal / 100);
            }
            else
            {
                Singleton<UISignalManager>.Instance.ShowPromptSignal.Dispatch("提交失败！");
            }
            RefreshState();
            allRedNum.text = "余额：" + playerMoney + "元";
            cashNum.text = playerMoney + "元";
            // After a successful draw the record is fetched, so the record button and its data
            // appear.
            if (gcInfo.success)
                RequestCashRecord();
        }
        /// <summary>
        /// Hides the mask at once and shrinks whichever of the form, the submit view and the record
        /// popup are open.
        /// </summary>
        private void CloseInfo()
        {
            mask.SetActive(false);
            if (fillInfo.activeSelf)
            {
                ObjShowAnim(fillInfo.transform, false).OnComplete(() =>
                {
                    fillInfo.SetActive(false);
                });
            }
            if (SubInfo.activeSelf)
            {
                ObjShowAnim(SubInfo.transform, false).OnComplete(() =>
                {
                    SubInfo.SetActive(false);
                });
            }
            if (cashRecord.activeSelf)
            {
                CloseCashRecord();
            }
        }

        /// <summary>
        /// Checks the fields in order and stops at the first problem with a prompt: empty name,
        /// empty account, empty phone, then a phone number not exactly 11 characters long.
        /// </summary>
        private void OnSubInfoHandle()
        {
            if (isHaveSub)
            {
                return;
            }
            if (nameInput.text == "")
            {
                Singleton<UISignalManager>.Instance.ShowPromptSignal.Dispatch("请输入姓名");
                return;
            }
            if (acountInput.text == "")
            {
                Singleton<UISignalManager>.Instance.ShowPromptSignal.Dispatch("请输入支付宝账号");
                return;
            }
            if (phoneInput.text == "")
            {
                Singleton<UISignalManager>.Instance.ShowPromptSignal.Dispatch("请输入手机号");
                return;
            }
            if (phoneInput.text.Length != 11)
            {
                Singleton<UISignalManager>.Instance.ShowPromptSignal.Dispatch("请输入正确的手机号");
                return;
            }
            // Set before sending, so repeated taps are ignored until a response or an error clears
            // it.
            isHaveSub = true;
            // Sends the whole balance in cents; RoundToInt absorbs float error, so 12.34 * 100
            // computed as 1233.9999 still becomes 1234.
            CGRedPackDraw cashInfo = new CGRedPackDraw(Mathf.RoundToInt(playerMoney * 100), acountInput.text, nameInput.text, phoneInput.text);
            cashInfo.SendMessage(5000);
        }
        #endregion

        #region 兑换记录展示
        /// <summary>
        /// Needs a record; otherwise nothing opens.
        /// </summary>
        private void OpenCashRecord()
        {
            if (lastCashRecord == null)
            {
                return;
            }
            mask.SetActive(true);
            ObjShowAnim(cashRecord.transform, true);
            recordID.text = "订单号:" + lastCashRecord.cashID;
            recordDate.text = "日期:" + lastCashRecord.cashDate;
            recordCashNum.text = "金额:" + canGetCashLimit + "元";
            // The pending badge is visible while the record's completed flag is false.
            CashRecordShenHeZhong.gameObject.SetActive(!lastCashRecord.isShenHe);
        }
        /// <summary>
        /// Also hides the opened-packet popup at once, without animation.
        /// </summary>
        private void CloseCashRecord()
        {
            mask.SetActive(false);
            haveOpen.SetActive(false);
            ObjShowAnim(cashRecord.transform, false).OnComplete(() =>
            {
                cashRecord.SetActive(false);
            });
        }
        #endregion

        #endregion

        #endregion

        #region 基础方法
        /// <summary>
        /// Milliseconds since the Unix epoch in UTC; 1.5 s after the epoch gives 1500. Each request
        /// uses it in its timestamp and signature.
        /// </summary>
        public static long GetTimeStamp()
        {
            return Convert.ToInt64((DateTime.UtcNow - new DateTime(1970, 1, 1)).TotalMilliseconds);
        }

        /// <summary>
        /// Lowercase hex MD5 of the UTF-8 bytes: the 16 hash bytes become 32 characters, each byte
        /// as two digits with any leading zero kept, so 0x0A gives "0a".
        /// </summary>
        public static string GetMd5Sign(string _str)
        {
            string cl = _str;
            StringBuilder pwd = new StringBuilder();
            byte[] hashBytes = MD5.Create().ComputeHash(Encoding.UTF8.GetBytes(cl));
            for (int i = 0; i < hashBytes.Length; i++)
            {
                pwd.Append(hashBytes[i].ToString("x2"));
            }
            return pwd.ToString();
        }
        #endregion

        #region 网络类接口类
        /// <summary>
        /// Base of all outgoing requests. Subclasses set path and fill public fields in their
        /// constructors; JsonUtility.ToJson serializes only public fields, so path and Md5Key are
        /// not in the body.
        /// </summary>
        protected abstract class CGBase
        {
            protected string path;
            protected string Md5Key = "YOUR_SIGN_KEY";
            public void SendMessage(int timeout = 5000)
            {
                // While playerId is null, any path other than "login" first sends an info request;
                // the original request is still sent afterwards.
                if (!Instance.isConnectServer() && path != "login")
                {
                    Instance.SendGetRedPackInfoMsg();
                }
                if (Instance.isOpenLog)
                {
                    Debug.Log("向服务器发送" + path);
                }
                // Posts the JSON body as UTF-8 to Instance.url + path, passing path and the
                // timeout along; every caller here uses 5000.
                Http.NetworkManager.SendMessage(Instance.url + path, path, Encoding.UTF8.GetBytes(JsonUtility.ToJson(this)), timeout);
            }
        }

        /// <summary>
        /// Identifies the device and app; the response sets the balance, the packet flag and
        /// playerId.
        /// </summary>
        protected class CGRedPackInfo : CGBase
        {
            public string id;
            public string gamePackage;
            public long timestamp;
            public string sign;
            public CGRedPackInfo()
            {
                path = "redPackInfo";
                // Device UDID joined to the app identifier by "-", built the same way in every
                // request.
                id = Http.NetworkManager.GetUDID() + "-" + Application.identifier;
                gamePackage = Application.identifier;
                timestamp = GetTimeStamp();
                // The signature covers the field values concatenated in alphabetical order of
                // field name, followed by the key. The server must rebuild the same string, so
                // changing a field or its order changes the sign.
                string s = gamePackage + id + timestamp + Md5Key;
                sign = GetMd5Sign(s);
            }
        }

        /// <summary>
        /// Asks whether a new packet is available; the response sets the interval for the next
        /// request.
        /// </summary>
        protected class CGRedPackRand : CGBase
        {
            public string id;
            public string gamePackage;
            public long timestamp;
            public string sign;
            public CGRedPackRand()
            {
                path = "redPackRand";
                id = Http.NetworkManager.GetUDID() + "-" + Application.identifier;
                gamePackage = Application.identifier;
                timestamp = GetTimeStamp();
                string s = gamePackage + id + timestamp + Md5Key;
                sign = GetMd5Sign(s);
            }
        }

        /// <summary>
        /// Opens the waiting packet; the response carries its amount and the new total.
        /// </summary>
        protected class CGRedPackGain : CGBase
        {
            public string id;
            public string gamePackage;
            public long timestamp;
            public string sign;
            public CGRedPackGain()
            {
                path = "redPackGain";
                id = Http.NetworkManager.GetUDID() + "-" + Application.identifier;
                gamePackage = Application.identifier;
                timestamp = GetTimeStamp();
                string s = gamePackage + id + timestamp + Md5Key;
                sign = GetMd5Sign(s);
            }
        }

        /// <summary>
        /// Withdrawal request for an amount in cents, together with the account holder's details.
        /// </summary>
        protected class CGRedPackDraw : CGBase
        {
            public string id;
            public string gamePackage;
            public int amount;
            public string alipayAccount;
            public string realName;
            public string mobilePhone;
            public long timestamp;
            public string sign;

            public CGRedPackDraw(int _amount, string _alipayAccount, string _realName, string _mobilePhone)
            {
                path = "redPackDraw";
                id = Http.NetworkManager.GetUDID() + "-" + Application.identifier;
                gamePackage = Application.identifier;
                amount = _amount;
                alipayAccount = _alipayAccount;
                realName = _realName;
                mobilePhone = _mobilePhone;
                timestamp = GetTimeStamp();
                // Same rule with the draw fields: account, amount, package, id, phone, name,
                // timestamp, then the key. amount is an int in cents, so it is concatenated as its
                // decimal digits.
                string s = alipayAccount + amount + gamePackage + id + mobilePhone + realName + timestamp + Md5Key;
                sign = GetMd5Sign(s);
            }
        }

        /// <summary>
        /// Asks for the latest withdrawal record; the response fills lastCashRecord.
        /// </summary>
        protected class CGRedPackDrawRecord : CGBase
        {
            public string id;
            public string gamePackage;
            public long timestamp;
            public string sign;
            public CGRedPackDrawRecord()
            {
                path = "redPackDrawRecord";
                id = Http.NetworkManager.GetUDID() + "-" + Application.identifier;
                gamePackage = Application.identifier;
                timestamp = GetTimeStamp();
                string s = gamePackage + id + timestamp + Md5Key;
                sign = GetMd5Sign(s);
            }
        }
        #endregion
    }
}
