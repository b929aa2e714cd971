/*
 * Every method here has an empty body, so calls have no effect. The two centre-server classes only
 * inherit and add no members.
 */
namespace com.bribevex.Common
{
    /// <summary>
    /// 每日刷新时间管理器：表格加载后、每帧、角色登出时调用；本游戏没有按天刷新的数据，没有要做的事
    /// </summary>
    public class DailyRefreshTimeManager
    {
        public void OnLoadTable()
        {
        }

        public void OnHumanLogout()
        {
        }

        public void Tick()
        {
        }
    }

    /// <summary>
    /// 中心服务器每日刷新时间管理器
    /// </summary>
    public class CentreServerDailyRefreshTimeManager : DailyRefreshTimeManager
    {
    }

    /// <summary>
    /// 中心服务器系统时间管理器
    /// </summary>
    public class CentreServerSystemTimeManager : SystemTimeManager
    {
    }

    /// <summary>
    /// 唯一Id生成器：本游戏没有要生成的Id，初始化没有要做的事
    /// </summary>
    public class GuidGenerator
    {
        public void Init()
        {
        }
    }
}
