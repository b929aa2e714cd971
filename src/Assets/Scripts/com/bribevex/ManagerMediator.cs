/*
 * Static shortcuts to shared managers. Most come from members of CommonManager.Instance or from
 * Singleton<T>.Instance. GameRecord comes from UnitySDKManager.Instance, and ConfigManager is
 * reached through DataManager. Nothing is cached: every access reads its source again, so a
 * replaced instance is seen at once.
 */
using com.bribevex.Common;
using com.bribevex.SDK;
using com.bribevex.SDK.UI;

namespace com.bribevex
{
    /// <summary>
    /// 各管理器的统一入口
    /// </summary>
    public static class ManagerMediator
    {
        public static DataManager DataManager
        {
            get { return CommonManager.Instance.DataManager; }
        }

        public static ConfigManager ConfigManager
        {
            // Goes through DataManager, so it follows whichever DataManager CommonManager holds at
            // call time.
            get { return DataManager.ConfigManager; }
        }

        public static SystemTimeManager SystemTimeManager
        {
            get { return CommonManager.Instance.SystemTimeManager; }
        }

        public static TaskQueueManager TaskQueueManager
        {
            get { return CommonManager.Instance.TaskQueueManager; }
        }

        public static DailyRefreshTimeManager DailyRefreshTimeManager
        {
            get { return CommonManager.Instance.DailyRefreshTimeManager; }
        }

        public static CentreServerDailyRefreshTimeManager CentreServerDailyRefreshTimeManager
        {
            get { return CommonManager.Instance.CentreServerDailyRefreshTimeManager; }
        }

        /// <summary>
        /// 与UnitySDKManager.Instance.GameRecord是同一份存档
        /// </summary>
        public static GameRecord GameRecord
        {
            get { return UnitySDKManager.Instance.GameRecord; }
        }

        public static TextDict TextDict
        {
            // Which instance the remaining accessors return is decided by Singleton<T>.
            get { return Singleton<TextDict>.Instance; }
        }

        public static SDK.Audio.AudioManager AudioManager
        {
            get { return Singleton<SDK.Audio.AudioManager>.Instance; }
        }

        public static ScreenDevice ScreenDevice
        {
            get { return Singleton<ScreenDevice>.Instance; }
        }

        public static UIDynamicEffectManager UIDynamicEffectManager
        {
            get { return Singleton<UIDynamicEffectManager>.Instance; }
        }

        public static ActorObjectManager ActorObjectManager
        {
            get { return Singleton<ActorObjectManager>.Instance; }
        }

        public static UIModelPreloadedPrefabPoolManager UIModelPreloadedPrefabPoolManager
        {
            get { return Singleton<UIModelPreloadedPrefabPoolManager>.Instance; }
        }
    }
}
