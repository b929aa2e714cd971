/*
 * Each second, Init's loop adds one to the saved online counter and runs Refresh. Refresh starts a
 * new day once EndTime passes, recomputes StopTime, saves, and calls Stop when the stop time is
 * reached. Stop ends the loop, shows a prompt, and exits after ExitDelay seconds. All times are
 * server time values from SystemTimeManager.
 */
using System;
using System.Globalization;
using com.bribevex.ChannelSDK;
using com.bribevex.Context.UI;

namespace com.bribevex.Common
{
    /// <summary>
    /// 防沉迷：每秒累计今天的在线时长（SystemSetting.TodayOnlineTime，到EndTime就是新的一天，重新累计）。
    /// 实名信息（Name、IdCard）是未成年人时，每天只能玩MinorDailySeconds，22点到次日8点不能玩；
    /// 算出今天必须停止的时间StopTime，到了就提示并退出游戏。没有实名的不限制（游戏里没有实名界面）。
    /// </summary>
    public class AntiAddictionManager : Singleton<AntiAddictionManager>
    {
        /// <summary>
        /// 未成年人每天可玩的秒数
        /// </summary>
        public const int MinorDailySeconds = 90 * 60;

        /// <summary>
        /// 未成年人不能玩的时段：22点到次日8点
        /// </summary>
        public static readonly TimeSpan NightStart = new TimeSpan(22, 0, 0);
        public static readonly TimeSpan NightEnd = new TimeSpan(8, 0, 0);

        /// <summary>
        /// Players whose birthday plus this many years is still in the future count as minors.
        /// </summary>
        private const int AdultAge = 18;

        /// <summary>
        /// 提示后多久退出游戏
        /// </summary>
        private const float ExitDelay = 3f;

        /// <summary>
        /// _isInit keeps repeated Init calls from starting more than one one-second loop.
        /// </summary>
        private bool _isInit;
        /// <summary>
        /// Makes Stop run its prompt and exit only once.
        /// </summary>
        private bool _isStopped;

        public void Init()
        {
            if (_isInit)
            {
                return;
            }
            _isInit = true;
            Refresh();
            // The loop runs under its own group name, so Stop can cancel exactly this loop with
            // StopGroup.
            ManagerMediator.TaskQueueManager.LoopAction(OnSecond, 1f, false, nameof(AntiAddictionManager));
        }

        private void OnSecond()
        {
            // Each loop tick counts as one second. The counter lives in the system save, so it
            // carries across restarts within the same day.
            ManagerMediator.GameRecord.System.TodayOnlineTime++;
            Refresh();
        }

        private void Refresh()
        {
            var setting = ManagerMediator.GameRecord.System;
            var now = ManagerMediator.SystemTimeManager.ServerTime;
            // The first refresh after EndTime zeroes the counter and moves EndTime to the start of
            // today plus one day.
            if (now >= setting.EndTime)
            {
                setting.TodayOnlineTime = 0;
                setting.EndTime = ManagerMediator.SystemTimeManager.GetStartTimeOfToday() + SystemTimeManager.MilliSecondsPerDay;
            }
            // Adults and players without a usable name and Id card get StopTime 0, which means no
            // limit.
            setting.StopTime = IsMinor(setting, now) ? GetStopTime(now, setting.TodayOnlineTime) : 0;
            // Saves every second, so the online counter and StopTime persist.
            ManagerMediator.GameRecord.SaveSystem();
            // A StopTime of 0 never triggers a stop.
            if (setting.StopTime > 0 && now >= setting.StopTime)
            {
                Stop();
            }
        }

        /// <summary>
        /// 未成年人今天必须停止游戏的时间
        /// </summary>
        private static long GetStopTime(long now, int todayOnlineTime)
        {
            var timeManager = ManagerMediator.SystemTimeManager;
            var nightEnd = timeManager.GetTodayTargerTime(NightEnd);
            var nightStart = timeManager.GetTodayTargerTime(NightStart);
            // Inside the night window the stop time is now itself, so Refresh stops the game at
            // once.
            if (now < nightEnd || now >= nightStart)
            {
                return now;
            }
            // Example: 5000 seconds played leaves 400 seconds, converted with
            // MilliSecondsPerSecond. The game then stops at now plus that, or at the night start
            // if that comes first. Max keeps the result from going negative once the limit is
            // passed, so the stop time is now.
            var remain = Math.Max(0, MinorDailySeconds - todayOnlineTime) * SystemTimeManager.MilliSecondsPerSecond;
            return Math.Min(now + remain, nightStart);
        }

        private void Stop()
        {
            if (_isStopped)
            {
                return;
            }
            _isStopped = true;
            // Cancelling the loop first stops the counter and Refresh from running again while the
            // exit is pending.
            ManagerMediator.TaskQueueManager.StopGroup(nameof(AntiAddictionManager));
            LogManager.LogWarning("防沉迷：未成年人今天不能再玩了");
            Singleton<UISignalManager>.Instance.ShowPromptSignal.Dispatch("根据防沉迷规定，未成年人今天的游戏时间已用完");
            // The delay gives the prompt time to be seen before the game exits.
            ManagerMediator.TaskQueueManager.DelayAction(ChannelSDKInterfaceGlobal.Exit, ExitDelay);
        }

        private static bool IsMinor(SystemSetting setting, long now)
        {
            DateTime birthday;
            // An empty name or an Id card that can't be parsed counts as not a minor.
            if (string.IsNullOrEmpty(setting.Name) || !TryGetBirthday(setting.IdCard, out birthday))
            {
                return false;
            }
            // Compares against the current server time converted to a DateTime, not the device
            // clock.
            return birthday.AddYears(AdultAge) > SystemTimeManager.ConvertUTCDateTime(now);
        }

        /// <summary>
        /// 身份证号里的出生日期：18位的第7到14位yyyyMMdd，15位的第7到12位yyMMdd
        /// </summary>
        private static bool TryGetBirthday(string idCard, out DateTime birthday)
        {
            birthday = DateTime.MinValue;
            if (string.IsNullOrEmpty(idCard))
            {
                return false;
            }
            // The length is checked after trimming, so surrounding spaces don't reject a card.
            idCard = idCard.Trim();
            string date;
            if (idCard.Length == 18)
            {
                date = idCard.Substring(6, 8);
            }
            else if (idCard.Length == 15)
            {
                // A 15-character card has a two-digit year, which is given the 19 century prefix
                // before parsing.
                date = "19" + idCard.Substring(6, 6);
            }
            else
            {
                return false;
            }
            // The exact format with the invariant culture rejects impossible dates such as month
            // 13. That returns false, so the player is treated as not a minor.
            return DateTime.TryParseExact(date, "yyyyMMdd", CultureInfo.InvariantCulture, DateTimeStyles.None, out birthday);
        }
    }
}
