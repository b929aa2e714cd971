namespace com.bribevex.Common
{
    /// <summary>
    /// 每日刷新时间管理器：记录当天的开始时间，跨天时刷新
    /// </summary>
    public class DailyRefreshTimeManager
    {
        private long _todayStartTime = -1;

        protected virtual SystemTimeManager TimeManager
        {
            get { return ManagerMediator.SystemTimeManager; }
        }

        public void OnLoadTable()
        {
            _todayStartTime = TimeManager.GetStartTimeOfToday();
        }

        public void OnHumanLogout()
        {
            _todayStartTime = -1;
        }

        public void Tick()
        {
            if (_todayStartTime < 0)
            {
                return;
            }

            var todayStartTime = TimeManager.GetStartTimeOfToday();
            if (todayStartTime != _todayStartTime)
            {
                _todayStartTime = todayStartTime;
            }
        }
    }

    /// <summary>
    /// 中心服务器每日刷新时间管理器
    /// </summary>
    public class CentreServerDailyRefreshTimeManager : DailyRefreshTimeManager
    {
        protected override SystemTimeManager TimeManager
        {
            get { return Common.CommonManager.Instance.CentreServerSystemTimeManager; }
        }
    }

    /// <summary>
    /// 中心服务器系统时间管理器
    /// </summary>
    public class CentreServerSystemTimeManager : SystemTimeManager
    {
    }

    /// <summary>
    /// 唯一Id生成器：从启动时刻开始递增
    /// </summary>
    public class GuidGenerator
    {
        private long _lastId;

        public void Init()
        {
            _lastId = System.DateTime.UtcNow.Ticks;
        }
    }
}
