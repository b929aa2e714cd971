/*
 * Persistent Unity root that boots the game. Awake registers it as the entrance root, keeps it and
 * the main camera across scene loads, sets 60 fps and disables screen sleep, then starts InitAsync
 * as a coroutine. InitAsync applies patches, finds the UI canvas, initializes the common and SDK
 * managers, hooks their ticks to this object's events and creates the GameContext last. Other code
 * subscribes to the update, destroy and app active/inactive events, which this object raises from
 * Unity callbacks.
 */
using System;
using com.bribevex.Common;

namespace com.bribevex.Context.Game
{
    public class GameRoot : ContextRoot<GameRoot, GameContext>
    {
        public event Action<float> UpdateEvent;
        public event Action<float> FixedUpdateEvent;
        public event Action<float> LateUpdateEvent;
        public event Action DestroyEvent;
        public event Action WhenAppActive;
        public event Action WhenAppInactive;

        /// <summary>
        /// Mobile-only flags that OnApplicationPause and OnApplicationFocus use to infer the app
        /// state from the order of calls.
        /// </summary>
        private bool _isPause;
        private bool _isFocus;
        public static bool IsApplicationQuited { get { return _isApplicationQuited; } }
        /// <summary>
        /// Static and never reset, so it stays true once quitting has begun.
        /// </summary>
        private static bool _isApplicationQuited;

        private void Awake()
        {
            // Set first so that anything reached from Init can already use the static instance.
            s_Instance = this;

            ContextEntranceUtils.Entrance = Common.Entrance.Game;
            ContextEntranceUtils.EntranceRoot = this;
            UnityEngine.Object.DontDestroyOnLoad(this.gameObject);
            UnityEngine.Object.DontDestroyOnLoad(UnityEngine.Camera.main);

            UnityEngine.Application.targetFrameRate = 60;
            UnityEngine.Screen.sleepTimeout = UnityEngine.SleepTimeout.NeverSleep;

            Init();
        }


        private void Update()
        {
            // An event with no subscribers is null, so raising it without this check would throw.
            if (this.UpdateEvent == null) return;

            this.UpdateEvent(UnityEngine.Time.deltaTime);
        }

        private void FixedUpdate()
        {
            if (this.FixedUpdateEvent == null) return;

            this.FixedUpdateEvent(UnityEngine.Time.fixedDeltaTime);
        }

        private void LateUpdate()
        {
            if (this.LateUpdateEvent == null) return;

            this.LateUpdateEvent(UnityEngine.Time.deltaTime);
        }

        protected override void OnDestroy()
        {
            if (this.DestroyEvent != null)
            {
                this.DestroyEvent();
            }

            // Forces a full garbage collection after the destroy listeners have run.
            System.GC.Collect();
        }

        private void OnEnable()
        {
            // Re-enabling starts the pause/focus sequence again from both flags false.
            _isPause = false;
            _isFocus = false;
        }

        private void OnApplicationPause()
        {
            // 只有手机上处理
            if (!UnityEngine.Application.isMobilePlatform)
            {
                return;
            }
            LogManager.Log("OnApplicationPause isPause " + _isPause.ToString() + " isFocus " + _isFocus.ToString());
            // Neither callback takes Unity's paused or focused argument, so state comes from the
            // order of calls. Starting from both flags false, a pause call raises WhenAppActive
            // and sets _isPause. A later pause or focus call then sets _isFocus.
            if (!_isPause)
            {
                if (this.WhenAppActive != null)
                {
                    this.WhenAppActive();
                }
            }
            else
            {
                _isFocus = true;
            }
            _isPause = true;
        }

        private void OnApplicationFocus()
        {
            // 只有手机上处理
            if (!UnityEngine.Application.isMobilePlatform)
            {
                return;
            }
            LogManager.Log("OnApplicationPause isPause " + _isPause.ToString() + " isFocus " + _isFocus.ToString());
            // Once both flags are set, a focus call raises WhenAppInactive and clears both flags.
            // Example: pause (active, P=true), focus (F=true), focus (inactive, both cleared).
            if (_isFocus && _isPause)
            {
                if (this.WhenAppInactive != null)
                {
                    this.WhenAppInactive();
                }
                _isPause = false;
                _isFocus = false;
            }
            if (_isPause)
            {
                _isFocus = true;
            }
        }

        private void OnClickEscape()
        {
            // Escape quits the app through the platform device; InitAsync registers this handler.
            UnitySingletonPersistent<SDK.PlatformDevice>.Instance.QuitApp();
        }

        private void OnApplicationQuit()
        {
            // Logs only on the first quit call.
            if (!_isApplicationQuited)
            {
                LogManager.LogInfo("OnApplicationQuit!");
            }
            _isApplicationQuited = true;
        }

        private void Init()
        {
            // The coroutine runs through ContextEntranceUtils rather than on this MonoBehaviour
            // directly.
            ContextEntranceUtils.StaticStartCoroutine(InitAsync());
        }

        System.Collections.IEnumerator InitAsync()
        {
            // Defers all setup by one frame after Awake.
            yield return null;
            // 初始化IFIX补丁
            Singleton<IFix.InjectFix>.Instance.Inject();

            com.bribevex.Context.UI.UIModel.Instance.UICanvasGo = UnityEngine.GameObject.FindWithTag(Common.Tag.UIRoot.ToString());
            // Without an object tagged UIRoot the boot stops here, so no managers start and
            // GameContext is never created.
            if (null == com.bribevex.Context.UI.UIModel.Instance.UICanvasGo)
            {
                LogManager.LogError("无法找到UICanvasGo");
                yield break;
            }
            Singleton<LogManager>.Instance.StartWatch();

            System.DateTime timeNowUTC = System.DateTime.Now.ToUniversalTime();
            // ToBinary returns a long, and in an unchecked context the int cast keeps only its low
            // 32 bits for the seed.
            UnityEngine.Random.InitState((int)timeNowUTC.ToBinary());

            Singleton<LogManager>.Instance.PrintWatch(nameof(GameRoot) + ":" + nameof(Init));
            // Waits for CommonManager's own init coroutine to finish; the watch prints on either
            // side time it.
            yield return CommonManager.Instance.InitAsync();
            Singleton<LogManager>.Instance.PrintWatch(nameof(CommonManager) + "." + nameof(CommonManager.Instance) + "." + nameof(Init));

            yield return null;

            SDK.UnitySDKManager.Instance.Init();
            // Ticks are subscribed only after both managers have finished their Init.
            this.UpdateEvent += Common.CommonManager.Instance.Tick;
            this.UpdateEvent += SDK.UnitySDKManager.Instance.Tick;
            this.FixedUpdateEvent += SDK.UnitySDKManager.Instance.FixedTick;

            SDK.InputDevice.Instance.OnEscapeSignal.AddListener(OnClickEscape);
            yield return null;

            SDK.GameObjectHelper.TouchComponent<Common.ClientDebug>(this.gameObject);
            // Created last, once the canvas, managers, tick hooks and escape handler are all in
            // place.
            s_Instance.Context = new GameContext(this);
            yield return null;
        }
    }
}
