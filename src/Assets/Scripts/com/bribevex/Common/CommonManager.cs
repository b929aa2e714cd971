/*
 * Builds one shared instance of each common helper (data, GUIDs, local and central-server clocks,
 * HTTP, task queue, daily refresh, countdown) and exposes them as read-only properties of a
 * singleton. Setup runs in two stages: the constructor only creates objects, and the InitAsync
 * coroutine then waits for the resource manager, initialises the GUID generator and waits for data
 * registration, in that order. Per-frame work goes through Tick, and a role logout is forwarded to
 * the two daily-refresh managers.
 */
using System.Collections;
using System;
using com.bribevex.SDK;
using com.bribevex.Common;

namespace com.bribevex.Common
{
    public class CommonManager : Singleton<CommonManager>
    {
        public DataManager DataManager { get; private set; }

        public GuidGenerator GuidGenerator { get; private set; }

        /// <summary>
        /// 系统时间管理器
        /// </summary>
        public SystemTimeManager SystemTimeManager { get; private set; }

        /// <summary>
        /// 中心服务器系统时间管理器
        /// </summary>
        public CentreServerSystemTimeManager CentreServerSystemTimeManager { get; private set; }

        /// <summary>
        /// Http管理器
        /// </summary>
        public HttpManager HttpManager { get; private set; }

        /// <summary>
        /// 任务队列管理器
        /// </summary>
        public TaskQueueManager TaskQueueManager { get; private set; }

        /// <summary>
        /// 每日刷新时间管理器
        /// </summary>
        public DailyRefreshTimeManager DailyRefreshTimeManager { get; private set; }

        /// <summary>
        /// 中心服务器每日刷新时间管理器
        /// </summary>
        public CentreServerDailyRefreshTimeManager CentreServerDailyRefreshTimeManager { get; private set; }

        /// <summary>
        /// 系统倒计时管理器
        /// </summary>
        public CountDownTimeManager CountDownTimeManager { get; private set; }

        /// <summary>
        /// An exception from any constructor is logged and swallowed, so every property after the
        /// failing one stays null and later calls through it throw.
        /// </summary>
        public CommonManager()
        {
            try
            {
                DataManager = new DataManager();
                GuidGenerator = new GuidGenerator();
                SystemTimeManager = new SystemTimeManager();
                CentreServerDailyRefreshTimeManager = new CentreServerDailyRefreshTimeManager();
                CentreServerSystemTimeManager = new CentreServerSystemTimeManager();
                HttpManager = new HttpManager();

                TaskQueueManager = new TaskQueueManager();
                DailyRefreshTimeManager = new DailyRefreshTimeManager();
                // The countdown manager is the global Singleton instance rather than a new object,
                // so this property and any direct Singleton<CountDownTimeManager> user share one
                // object.
                CountDownTimeManager = Singleton<CountDownTimeManager>.Instance;
            }
            catch (System.Exception e)
            {
                LogManager.LogException(e);
            }
        }

        /// <summary>
        /// 异步初始化
        /// </summary>
        /// <returns></returns>
        public IEnumerator InitAsync()
        {
            // Yielding the nested enumerator makes the coroutine resume only after the resource
            // manager's InitAsync finishes, so GuidGenerator.Init and data registration start with
            // resources ready.
            yield return Singleton<SDK.ResourceManager>.Instance.InitAsync();
            GuidGenerator.Init();
            yield return DataManager.RegisterAsync();
        }

        /// <summary>
        /// 角色登出
        /// </summary>
        public void OnHumanLogout()
        {
            DailyRefreshTimeManager.OnHumanLogout();
            CentreServerDailyRefreshTimeManager.OnHumanLogout();
        }

        /// <summary>
        /// deltaTimeInSecond is passed unchanged to the four managers that take a delta. Both
        /// clocks tick first and the daily-refresh managers, which get no delta, run last in the
        /// same frame.
        /// </summary>
        public void Tick(float deltaTimeInSecond)
        {
            SystemTimeManager.Tick(deltaTimeInSecond);
            CentreServerSystemTimeManager.Tick(deltaTimeInSecond);
            CountDownTimeManager.Tick(deltaTimeInSecond);
            TaskQueueManager.Tick(deltaTimeInSecond);
            DailyRefreshTimeManager.Tick();
            CentreServerDailyRefreshTimeManager.Tick();
        }
    }
}
