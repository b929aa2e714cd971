/*
 * Keeps a server-aligned clock in Unix-epoch milliseconds and converts, compares and formats
 * timestamps against local-zone calendar boundaries. Setting ServerTime stores the server value
 * together with the local clock reading at that moment, and each later read adds the local
 * wall-clock time elapsed since then. Most day, week and reset helpers build on ServerTime through
 * GetStartTimeOfThisDay and GetStartTimeOfThisWeek. Tick accumulates frame time separately, while
 * _beginTime measures wall-clock run time. Some helpers reach the shared instance through
 * ManagerMediator.SystemTimeManager, and the format helpers turn second or millisecond counts into
 * display strings.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
namespace com.bribevex.Common
{
    public class SystemTimeManager
    {
        /// <summary>
        /// 本地化时间戳
        /// </summary>
        public static readonly DateTime EpochTime = TimeZone.CurrentTimeZone.ToLocalTime(new DateTime(1970, 1, 1));

        public const string ZeroTime = "00:00:00";

        public const string ZeroRefreshTime = "00:00:03";

        /// <summary>
        /// 每月最大日数（31天）
        /// </summary>
        public const long MaxDaysPerMonth = 31;

        #region time conversions to seconds
        /// <summary>
        /// 每分数
        /// </summary>
        public const long       SecondsPerMinute    = 60;
        /// <summary>
        /// 每时数
        /// </summary>
        public const long       MinutesPerHour      = 60;
        /// <summary>
        /// 每天小时数
        /// </summary>
        public const long       HoursPerDay         = 24;
        /// <summary>
        /// 一周天数
        /// </summary>
        public const long       DaysPerWeek         = 7;
        /// <summary>
        /// 一周毫秒数
        /// </summary>
        public const long       MilliSecondsPerWeek = 604800000;
        /// <summary>
        /// 一天归一化到毫秒值
        /// </summary>
        public const long       MilliSecondsPerDay  = 86400000;
        /// <summary>
        /// 一小时归一化到毫秒值
        /// </summary>
        public const long       MilliSecondsPerHour = 3600000;
        /// <summary>
        /// 一小时归一化到秒
        /// </summary>
        public const long       SecondsPerHour      = 3600;
        /// <summary>
        /// 一天归一化到秒
        /// </summary>
        public const long       SecondsPerDay       = SecondsPerHour * HoursPerDay;
        /// <summary>
        /// 一周归一化到秒
        /// </summary>
        public const long       SecondsPerWeek      = SecondsPerDay * DaysPerWeek;
        /// <summary>
        /// 每秒分数
        /// </summary>
        public const float MinutesPerSecond         = 1 / (float)SecondsPerMinute;
        /// <summary>
        /// 每分小时数
        /// </summary>
        public const float HoursPerMinute           = 1 / (float)MinutesPerHour;
        /// <summary>
        /// 每时天数
        /// </summary>
        public const float DaysPerHour              = 1 / (float)HoursPerDay;
        /// <summary>
        /// 每天周数
        /// </summary>
        public const float WeeksPerDay              = 1 / (float)DaysPerWeek;
        /// <summary>
        /// 每秒小时数
        /// </summary>
        public const float HoursPerSecond           = 1 / (float)SecondsPerHour;
        /// <summary>
        /// 每毫秒小时数
        /// </summary>
        public const float HoursPerMilliSecond      = 1 / (float)MilliSecondsPerHour;
        /// <summary>
        /// 每秒天数
        /// </summary>
        public const float DaysPerSecond            = 1 / (float)SecondsPerDay;
        /// <summary>
        /// 每秒周数
        /// </summary>
        public const float WeeksPerSecond           = 1 / (float)SecondsPerWeek;
        #endregion

        #region time conversions to milliseconds
        public const long       MilliSecondsPerSecond = 1000;
        public const long       MilliSecondsPerMinute = MilliSecondsPerSecond * SecondsPerMinute;
        public const long       MicroSecondsPerSecond = 1000000;
        /// <summary>
        /// These reciprocals are floats, so multiplying a long by them yields a float and loses
        /// precision as the long grows.
        /// </summary>
        public const float      SecondsPerMilliSecond = 1 / (float)MilliSecondsPerSecond;
        public const float      SecondsPerMicroSecond = 1 / (float)MicroSecondsPerSecond;
        #endregion
        #region time conversions to ticks
        /// <summary>
        /// Matches DateTime ticks of 100 nanoseconds each, so GetSeconds and its siblings can scale
        /// a tick difference directly.
        /// </summary>
        public const long       TicksPerSecond        = 10000000;
        public const float      SecondsPerTicks       = 1 / (float)TicksPerSecond;
        #endregion

        public const long InvalidTime = int.MaxValue;

        public const float MaxRoughTimeAgo = 259200;//3天

        public const float MinRoughTimeAgo = 60;

        /// <summary>
        /// Local clock reading, in epoch milliseconds, taken when _serverTime was last set;
        /// ServerTime measures elapsed time from it.
        /// </summary>
        private long    _clientTime = 0;
        /// <summary>
        /// Wall-clock start used by GetSeconds, GetMilliSeconds and GetMicroSeconds, independent of
        /// Tick.
        /// </summary>
        private DateTime _beginTime;
        /// <summary>
        /// Milliseconds summed from Tick calls, so it only advances while something keeps calling
        /// Tick.
        /// </summary>
        private long _currentRunTime;
        /// <summary>
        /// The constructor overwrites this initializer with the local clock reading.
        /// </summary>
        private long _serverTime = InvalidTime;

        // 游戏开始时间戳(毫秒)
        public long StartTime { get; private set; }


        // get方法不要加协程时不能抛异常
        public long ServerTime
        {
            get
            {
                // Example: the server sent 1,000,000 when the local clock read 5,000; when the
                // local clock reads 8,000 this returns 1,003,000.
                return _serverTime + ConvertDateTimeToUTC(System.DateTime.Now) - _clientTime;
            }

            set
            {
                _serverTime = value;
                // The local reading must be retaken together with the new server value, otherwise
                // the old elapsed time would be added on top of it.
                ResetClientTime();
            }
        }

        public SystemTimeManager()
        {
            // After zeroing, both values take the same local reading, so ServerTime equals the
            // local clock until a server value is assigned.
            ResetTime();
            _clientTime = ConvertDateTimeToUTC(System.DateTime.Now);
            _serverTime = _clientTime;
            StartTime = _clientTime;
        }
        public void Tick(float deltaTimeInSecond)
        {
            // Each frame is truncated to whole milliseconds: a delta of 0.0166 s adds 16, dropping
            // the 0.6.
            _currentRunTime += (long)(deltaTimeInSecond * MilliSecondsPerSecond);
        }

        // 再次启动游戏重置
        private void ResetTime()
        {
            _serverTime = 0;
            _clientTime = 0;
            _beginTime = System.DateTime.Now;
            _currentRunTime = 0;
        }
        private void ResetClientTime()
        {
            _clientTime = ConvertDateTimeToUTC(System.DateTime.Now);
        }


        public long GetCurrentRunTime()
        {
            return _currentRunTime;
        }

        public float GetCurrentRunTimeBySeconds()
        {
            return _currentRunTime * SecondsPerMilliSecond;
        }

        // 游戏运行时间 单位秒
        public float GetSeconds()
        {
            // The tick difference is scaled in float, so precision drops as run time grows.
            return (System.DateTime.Now.Ticks - _beginTime.Ticks) * SecondsPerTicks;
        }

        // 游戏运行毫秒
        public long GetMilliSeconds()
        {
            return (long)((System.DateTime.Now.Ticks - _beginTime.Ticks) * SecondsPerTicks * MilliSecondsPerSecond);
        }

        // 游戏运行微秒
        public long GetMicroSeconds()
        {
            return (long)((System.DateTime.Now.Ticks - _beginTime.Ticks) * SecondsPerTicks * MicroSecondsPerSecond);
        }

        // 设定的时间戳与服务器当前时间戳相差的秒数
        public static float GetTimeDistanceAfterTimestampBySeconds(long timeStamp)
        {
            // Positive when timeStamp lies in the past, e.g. 2,500 ms ago gives 2.5.
            return (ManagerMediator.SystemTimeManager.ServerTime - timeStamp) * SecondsPerMilliSecond;
        }
        public static long GetTimeStampBeforeGetServerTime()
        {
            // Uses the local clock only, not the server offset, and integer division drops the
            // milliseconds.
            return ConvertDateTimeToUTC(System.DateTime.Now) / MilliSecondsPerSecond;
        }

        // 获取今天的开始时间
        public long GetStartTimeOfToday()
        {
            return GetStartTimeOfThisDay(ServerTime);
        }

        // 获取该天的开始时间
        public long GetStartTimeOfThisDay(long utc)
		{
			DateTime time = ConvertUTCDateTime(utc);
			// The hour, minute, second and millisecond parts come from local time, so the result
			// is local midnight; 13:45:30.250 loses 49,530,250 ms.
			utc -= time.Hour * SecondsPerHour * MilliSecondsPerSecond;
			utc -= time.Minute * SecondsPerMinute * MilliSecondsPerSecond;
			utc -= time.Second * MilliSecondsPerSecond;
			utc -= time.Millisecond;
            return utc;
        }

        // 获取该周的开始时间
        public long GetStartTimeOfThisWeek(long utc)
		{
			DateTime time = ConvertUTCDateTime(utc);
			// GetDayOfWeek gives 1 for Monday through 7 for Sunday, so a Wednesday steps back two
			// whole days to Monday 00:00.
			utc -= (GetDayOfWeek(utc) - 1) * SecondsPerDay * MilliSecondsPerSecond;
			utc -= time.Hour * SecondsPerHour * MilliSecondsPerSecond;
			utc -= time.Minute * SecondsPerMinute * MilliSecondsPerSecond;
			utc -= time.Second * MilliSecondsPerSecond;
			utc -= time.Millisecond;
			return utc;
        }

        public long GetStartTimeOfThisMonth(long utc)
		{
			DateTime time = ConvertUTCDateTime(utc);
			// Day 15 steps back 14 days to the 1st, then the clock parts are removed as for the
			// day start.
			utc -= (time.Day - 1) * SecondsPerDay * MilliSecondsPerSecond;
			utc -= time.Hour * SecondsPerHour * MilliSecondsPerSecond;
			utc -= time.Minute * SecondsPerMinute * MilliSecondsPerSecond;
			utc -= time.Second * MilliSecondsPerSecond;
			utc -= time.Millisecond;
			return utc;
        }

        public long GetStartTimeOfThisYear(long utc)
		{
			DateTime time = ConvertUTCDateTime(utc);
			// Uses DayOfYear, so 1 February (day 32) steps back 31 days to 1 January.
			utc -= (time.DayOfYear - 1) * SecondsPerDay * MilliSecondsPerSecond;
			utc -= time.Hour * SecondsPerHour * MilliSecondsPerSecond;
			utc -= time.Minute * SecondsPerMinute * MilliSecondsPerSecond;
			utc -= time.Second * MilliSecondsPerSecond;
			utc -= time.Millisecond;
			return utc;
        }

        // 计算at12点的时间偏移，并比较大小
        public int CompareToDay(long left, long right, long delay = 0)
        {
            // The delay moves both times before truncating to days; a delay of minus five hours in
            // ms makes 04:00 count as the previous day, placing the boundary at 05:00.
            return GetStartTimeOfThisDay(left + delay).CompareTo(GetStartTimeOfThisDay(right + delay));
        }

        public int CompareToWeek(long left, long right, long delay = 0)
        {
            return GetStartTimeOfThisWeek(left + delay).CompareTo(GetStartTimeOfThisWeek(right + delay));
        }

        public int CompareToMonth(long left, long right, long delay = 0)
        {
            return GetStartTimeOfThisMonth(left + delay).CompareTo(GetStartTimeOfThisMonth(right + delay));
        }

        public int CompareToYear(long left, long right, long delay = 0)
        {
            return GetStartTimeOfThisYear(left + delay).CompareTo(GetStartTimeOfThisYear(right + delay));
        }

        // 获取今天指定的时刻
        public long GetTodayTargerTime(TimeSpan timeSpan)
        {
            // Only the Hours, Minutes and Seconds parts of timeSpan are added; its Days and
            // Milliseconds parts are ignored.
            return GetStartTimeOfThisDay(ServerTime) + timeSpan.Hours * SecondsPerHour * MilliSecondsPerSecond + timeSpan.Minutes * SecondsPerMinute * MilliSecondsPerSecond + timeSpan.Seconds * MilliSecondsPerSecond;
        }

        // 获取本周指定的时间
        public long GetThisWeekTargerTime(int weekDay, TimeSpan timeSpan)
        {
            // weekDay follows GetDayOfWeek, 1 for Monday through 7 for Sunday, counted from this
            // week's Monday 00:00.
            return GetStartTimeOfThisWeek(ServerTime) + (weekDay - 1) * SecondsPerDay * MilliSecondsPerSecond + timeSpan.Hours * SecondsPerHour * MilliSecondsPerSecond + timeSpan.Minutes * SecondsPerMinute * MilliSecondsPerSecond + timeSpan.Seconds * MilliSecondsPerSecond;
        }
        // 获取当前距离今天指定时刻的偏移
        public int GetCurrentTimeToTargerTime(string timeSpanStr)
        {
            // Null or empty returns -1; otherwise TimeSpan.Parse throws on text it cannot read.
            if (!string.IsNullOrEmpty(timeSpanStr))
                return GetCurrentTimeToTargerTime(TimeSpan.Parse(timeSpanStr));
            return -1;
        }

        // 获取当前距离今天指定时刻的偏移
        public int GetCurrentTimeToTargerTime(TimeSpan timeSpan)
        {
            long diff = GetTodayTargerTime(timeSpan) - ServerTime;
            // A time already passed today points at tomorrow: now 23:00 with target 01:00 gives
            // -22 h, plus 24 h makes 2 h, returned as 7200 seconds.
            if (diff < 0)
                diff += MilliSecondsPerDay;
            return (int)(diff * SecondsPerMilliSecond);
        }

        public int GetCurrentTimeToTargerTime(long targetTime)
        {
            long diff = targetTime - ServerTime;
            // A target already reached clamps to zero instead of wrapping to the next day.
            if (diff < 0)
                return 0;
            return (int)(diff * SecondsPerMilliSecond);
        }

        public long GetTargetTimeToCurrentTime(long targetTime)
        {
            // Returns elapsed milliseconds, not seconds, and zero for a target still ahead.
            long diff = ServerTime - targetTime;
            if (diff >= 0)
                return diff;
            return 0;
        }

        //当前服务器时间目标时间点的相距时间
        public long GetTargetTimeToCurrentTime(TimeSpan timeSpan1, TimeSpan timeSpan2)
        {
            long second1 = GetTodayTargerTime(timeSpan1);
            long second2 = GetTodayTargerTime(timeSpan2);
            // Both values share today's start, so this is just the difference of the two times of
            // day in ms: 12:00 and 10:30 give 5,400,000, and an earlier timeSpan1 gives 0.
            long diff = second1 - second2;
            if (diff >= 0)
                return diff;
            return 0;
        }

        public long GetTargetTimeToCurrentTime(int weekDay, TimeSpan timeSpan)
        {
            // The millisecond difference is brought to seconds through MathUtils.SafeDivideLong
            // with a divisor of 1000.
            long diff = MathUtils.SafeDivideLong(GetThisWeekTargerTime(weekDay, timeSpan) - ServerTime, MilliSecondsPerSecond);
            if (diff >= 0)
                return diff;
            // A target already passed this week moves to next week: target Monday 05:00 seen on
            // Tuesday gives a negative count, to which 604,800 seconds are added.
            return diff + SecondsPerWeek;
        }

        // 是否已经到达了指定的时刻
        public bool IsArriveTargerTime(int weekDay, TimeSpan timeSpan)
        {
            // True once this week's target has arrived, including the exact moment.
            return GetThisWeekTargerTime(weekDay, timeSpan) - ServerTime <= 0;
        }

        public bool IsArriveTargerTime(TimeSpan timeSpan)
        {
            var todayTime = GetTodayTargerTime(timeSpan);
            return ServerTime >= todayTime;
        }

        public bool IsArriveTargerTime(TimeSpan targetSpan, long assignTime)
        {
            var todayTime = GetTodayTargerTime(targetSpan);
            return assignTime >= todayTime;
        }

        public bool IsArriveSomeDayTargerTime(TimeSpan targetSpan, long assignTime, int days)
        {
            var todayTime = GetTodayTargerTime(targetSpan);
            // With days = 1 this checks assignTime against yesterday's target; with 0 it equals
            // the overload above.
            return assignTime >= todayTime - days * MilliSecondsPerDay;
        }

        public long GetLastResetTime(string resetTimeOfDay)
        {
            var timeSpan = TimeSpan.Parse(resetTimeOfDay);
            var dayResetTime = GetTodayTargerTime(timeSpan);
            // Gives the latest occurrence at or before ServerTime: with reset 05:00 and now 03:00,
            // yesterday 05:00 is returned.
            if (dayResetTime > this.ServerTime)
                dayResetTime -= MilliSecondsPerDay;
            return dayResetTime;
        }
        public bool TryGetTodayResetTime(TimeSpan timeSpanOfDay, out long resetTime)
        {
            // resetTime always receives today's occurrence; the result is true only while that
            // moment is still ahead of ServerTime.
            resetTime = GetTodayTargerTime(timeSpanOfDay);
            return resetTime > this.ServerTime;
        }

        public long GetLastResetTime(TimeSpan timeSpanOfDay)
        {
            var dayResetTime = GetTodayTargerTime(timeSpanOfDay);
            if (dayResetTime > this.ServerTime)
                dayResetTime -= MilliSecondsPerDay;
            return dayResetTime;
        }

        public long GetLastResetTime(int weekDay, TimeSpan timeSpanOfDay)
        {
            var weekResetTime = GetThisWeekTargerTime(weekDay, timeSpanOfDay);
            // Same rule per week: a reset point not yet reached this week falls back one full
            // week.
            if (weekResetTime > this.ServerTime)
                weekResetTime -= MilliSecondsPerWeek;
            return weekResetTime;
        }

        public bool NeedReset(int weekDay, TimeSpan resetTimeSpan, long lastResetTime)
        {
            // True when lastResetTime predates the latest reset point, i.e. a reset boundary has
            // passed since; reset Monday 05:00, last reset Sunday, now Monday 06:00 gives true.
            return lastResetTime < GetLastResetTime(weekDay, resetTimeSpan);
        }

        public bool NeedReset(TimeSpan resetTimeSpan, long lastResetTime)
        {
            return lastResetTime < GetLastResetTime(resetTimeSpan);
        }

        // 是否在一个时段里
        public bool IsInTimQuantumSystemTime(TimeSpan startTimeSpan, TimeSpan sndTimeSpan)
        {
            // Windows crossing midnight, such as 22:00 to 02:00, are logged and rejected.
            if (startTimeSpan > sndTimeSpan)
            {
                LogManager.LogError("开始时间大于结束时间", startTimeSpan, sndTimeSpan);
                return false;
            }
            return IsArriveTargerTime(startTimeSpan) && !IsArriveTargerTime(sndTimeSpan);
        }

        // 是否在一个时段里，时间格式 22:00:00(小时:分钟:秒)
        public bool IsInTimQuantumSystemTime(string startTime, string endTime)
        {
            // TimeSpan.Parse throws on unreadable text, before the order check runs.
            TimeSpan startTimeSpan = TimeSpan.Parse(startTime);
            TimeSpan sndTimeSpan = TimeSpan.Parse(endTime);
            if (startTimeSpan > sndTimeSpan)
            {
                LogManager.LogError("开始时间大于结束时间", startTimeSpan, sndTimeSpan);
                return false;
            }
            // The start is inclusive and the end exclusive, both taken as today's times.
            return IsArriveTargerTime(startTimeSpan) && !IsArriveTargerTime(sndTimeSpan);
        }

        /// <summary>
        /// 计算一个存在时间 在 分钟 与 秒
        /// </summary>
        /// <returns></returns>
        public int GetRemainTimeSeconds(long startTimeMilliseconds, int existTimeMinutes)
        {
            var passTime = ManagerMediator.SystemTimeManager.GetTargetTimeToCurrentTime(startTimeMilliseconds);
            // Elapsed ms are converted to seconds and subtracted from the lifetime: started 90 s
            // ago with 5 minutes gives 300 - 90 = 210, never below 0.
            var targetEndTime = existTimeMinutes * SecondsPerMinute - passTime * SystemTimeManager.SecondsPerMilliSecond;
            return (int)Math.Max(0, targetEndTime);
        }

        /// <summary>
        /// 取时间列表中还没到的最近的时间，如没有，则取最早的时间
        /// </summary>
        /// <param name="timeSpans"></param>
        /// <returns></returns>
        public TimeSpan GetNearestTime(List<TimeSpan> timeSpans)
        {
            if (timeSpans == null)
            {
                // A null list yields TimeSpan.MinValue, while an empty list yields
                // TimeSpan.MaxValue because neither tracker changes.
                return TimeSpan.MinValue;
            }
            var time = TimeSpan.MaxValue;
            var first = TimeSpan.MaxValue;
            foreach (TimeSpan timeSpan in timeSpans)
            {
                if (first > timeSpan)
                {
                    first = timeSpan;
                }

                if (!IsArriveTargerTime(timeSpan) && time > timeSpan)
                {
                    time = timeSpan;
                }
            }
            // If every time has passed today, the earliest time overall, i.e. tomorrow's first, is
            // returned.
            return time == TimeSpan.MaxValue ? first : time;
        }
        // 获取当前距离今天指定时刻的偏移
        public int GetCurrentTimeInSecondsToTargerTime(TimeSpan timeSpan)
        {
            long diff = GetTodayTargerTime(timeSpan) - ServerTime;
            if(diff < 0)
            {
                diff += MilliSecondsPerDay;
            }           
            // Unlike the float variant above, this divides the milliseconds by integer division.
            return (int)(diff / MilliSecondsPerSecond);
        }

        // 把DateTime按周转为数字表示，注意1表示星期一，7表示星期天
        public int GetDayOfWeek(long utc)
		{
			DateTime time = ConvertUTCDateTime(utc);
			// DayOfWeek numbers Sunday as 0, so it is remapped to 7 to keep the week running
			// Monday 1 to Sunday 7.
			if (time.DayOfWeek == DayOfWeek.Sunday)
            {
                return 7;
            }
            return (int)time.DayOfWeek;
        }

        public int GetTodayOfWeek()
        {
            return GetDayOfWeek(ServerTime);
        }

        public int DaysInMonth(long utc)
		{
			DateTime time = ConvertUTCDateTime(utc);
			return DateTime.DaysInMonth(time.Year, time.Month);
        }

        // 两者时间相差几天
        public int GetDaysBetween1And2(long firstT, long secondT)
        {
            var firstTime = GetStartTimeOfThisDay(firstT);
            // Counts calendar-day boundaries, not elapsed hours: Monday 23:59 and Tuesday 00:01
            // give 1, in either order because of Math.Abs.
            return Math.Abs((int)MathUtils.SafeDivideLong(GetStartTimeOfThisDay(secondT) - firstTime, MilliSecondsPerDay));
        }

        // 两者时间相差几天
        public int GetDaysBetween1And2(long secondT)
        {
            var firstTime = GetStartTimeOfThisDay(ServerTime);
            return Math.Abs((int)MathUtils.SafeDivideLong(GetStartTimeOfThisDay(secondT) - firstTime, MilliSecondsPerDay));
        }

        public int BetweenDaysWithCurrent(long utc)
        {
            // Counts whole 24-hour spans, so Monday 23:59 to Tuesday 00:01 gives 0, and a future
            // utc gives a negative or zero result.
            return (int)((ServerTime - utc) / MilliSecondsPerDay);
        }

        public string GetTimeByTimestamp(long timestamp)
		{
			return String.Empty;	
		}

		public bool IsToday(long time)
		{
			// Compares calendar days against ServerTime with no delay, so the boundary is local
			// midnight.
			return CompareToDay(time, ServerTime) == 0;
		}

		public bool IsYesterdayOrEarlier(long time)
		{
			return CompareToDay(time, ServerTime) < 0;
		}

		public bool IsTomorrowOrLater(long time)
		{
			return CompareToDay(time, ServerTime) > 0;
		}

        public static DateTime ConvertUTCDateTime(long utc)
        {
            // The epoch is local, so the resulting DateTime reads as local clock time even though
            // the method name says UTC.
            return EpochTime.AddMilliseconds(utc);
        }

        public static long ConvertDateTimeToUTC(DateTime time)
        {
            // For DateTime.Now this yields Unix milliseconds, since both operands are local; the
            // cast drops fractional milliseconds.
            return (long)(time - EpochTime).TotalMilliseconds;
        }

        public static string GetTimeHourMinuteSecondFormat(long seconds)
        {
            // An hour or more gives HH:MM:SS, otherwise MM:SS: 3725 gives 01:02:05 and 125 gives
            // 02:05.
            if (seconds / SecondsPerHour > 0)
            {
                return string.Format("{0:D2}:{1:D2}:{2:D2}", seconds / SecondsPerHour, seconds % SecondsPerHour / SecondsPerMinute, seconds % SecondsPerHour % SecondsPerMinute);
            }

            return string.Format("{0:D2}:{1:D2}", seconds % SecondsPerHour / SecondsPerMinute, seconds % SecondsPerHour % SecondsPerMinute);
        }

        public string GetTimeMinuteSecondFormat(long timestamp)
        {
            long timestampOffset = ServerTime - timestamp;
            if (timestampOffset<0)
            {
                return "00时00分";
            }
            // Shows hours and minutes elapsed since timestamp, with hours not wrapped at 24: 3 h
            // 25 min gives 03时25分.
            return string.Format("{0:D2}时{1:D2}分", timestampOffset / MilliSecondsPerHour, timestampOffset % MilliSecondsPerHour / MilliSecondsPerMinute);
        }

        public static string GetTimeDayMinuteSecondFormat(long seconds)
        {
            // Uses the largest unit needed: 45 gives 45秒, 3725 gives 01时02分05秒 and 90061 gives
            // 01天01时01分01秒.
            if (seconds < SecondsPerMinute)
            {
                return string.Format("{0:D2}秒", seconds % SecondsPerMinute);
            }

            if (seconds < SecondsPerHour)
            {
                return string.Format("{0:D2}分{1:D2}秒", seconds / SecondsPerMinute, seconds % SecondsPerMinute);
            }

            if (seconds < SecondsPerDay)
            {
                return string.Format("{0:D2}时{1:D2}分{2:D2}秒", seconds / SecondsPerHour, seconds / SecondsPerMinute % SecondsPerMinute, seconds % SecondsPerMinute);
            }

            return string.Format("{0:D2}天{1:D2}时{2:D2}分{3:D2}秒", seconds / SecondsPerDay, seconds / SecondsPerHour % HoursPerDay, seconds / SecondsPerMinute % SecondsPerMinute, seconds % SecondsPerMinute);
        }

        public static string GetDayHourMinuteSecondFormat(long seconds)
        {
            // Always prints all four fields, so 61 seconds gives 00天00时01分01秒.
            return string.Format("{0:D2}天{1:D2}时{2:D2}分{3:D2}秒", seconds / SecondsPerDay, seconds / SecondsPerHour % HoursPerDay, seconds / SecondsPerMinute % SecondsPerMinute, seconds % SecondsPerMinute);
        }

        public static string GetTimeDayHourMinuteSecondFormat(long seconds)
        {
            if (seconds < SecondsPerHour)
            {
                // Below an hour the minute count is already under 60, so the modulo leaves it
                // unchanged: 125 gives 02:05.
                return string.Format("{0:D2}:{1:D2}", seconds / SecondsPerMinute % SecondsPerHour, seconds % SecondsPerMinute);
            }

            if (seconds < SecondsPerDay)
            {
                return string.Format("{0:D2}:{1:D2}:{2:D2}", seconds / SecondsPerHour, seconds / SecondsPerMinute % SecondsPerMinute, seconds % SecondsPerMinute);
            }

            // The day count is not padded: 90061 gives 1天01:01:01.
            return string.Format("{0}天{1:D2}:{2:D2}:{3:D2}", seconds / SecondsPerDay, seconds / SecondsPerHour % HoursPerDay, seconds / SecondsPerMinute % SecondsPerMinute, seconds % SecondsPerMinute);
        }

        public static string GetTimeMonthDayFormat(long timestamp)
        {
            DateTime time = ConvertUTCDateTime(timestamp);

            return string.Format("{0:D2}月{1:D2}日", time.Month, time.Day);
        }

        public static string GetTimeMonthDayHourMinuteFormat(long timestamp)
        {
            DateTime time = ConvertUTCDateTime(timestamp);

            return string.Format("{0:D2}-{1:D2} {2:D2}:{3:D2}", time.Month, time.Day, time.Hour, time.Minute);
        }

        public static string GetTimeYearMonthDayHourMinuteSecondFormat(long timestamp)
        {
            DateTime time = ConvertUTCDateTime(timestamp);

            // The pattern carries month, day, hour, minute and second, with no year field.
            return string.Format("{0:D2}-{1:D2} {2:D2}:{3:D2}:{4:D2}", time.Month, time.Day, time.Hour, time.Minute, time.Second);
        }

        /// <summary>
        /// 根据固定格式转换时间
        /// </summary>
        /// <param name="seconds">秒数</param>
        /// <param name="format">TimeUtils里所带的固定格式</param>
        /// <returns></returns>
        public static string GetTimeFormat(long seconds, string format)
        {
            if (seconds < 0)
                return string.Empty;
            // Seconds are added to DateTime.MinValue and formatted, so a format like HH:mm:ss
            // turns 3725 into 01:02:05, and a day or more rolls into the date fields.
            DateTime dt = new DateTime();
            dt = dt.AddSeconds(seconds);
            return dt.ToString(format);
        }

        /// <summary>
        /// Scratch values for GetUniformedTimeString, overwritten on each call.
        /// </summary>
        private static int _temptimesec = 0;
        private static int _temptimehour = 0;
        private static int _temptimemin;

        public string GetRoughTime(float timeInSeconds, float minShowTime = int.MaxValue, float maxShowTime = int.MaxValue)
        {
            // int.MaxValue is the no-clamp sentinel for both limits; the maximum is applied first,
            // then the minimum.
            var cutTime = MathUtils.IsEqual(maxShowTime, int.MaxValue) ? timeInSeconds : Math.Min(timeInSeconds, maxShowTime);
            cutTime = MathUtils.IsEqual(minShowTime, int.MaxValue) ? cutTime : Math.Max(cutTime, minShowTime);
            TextDictType textDictType;
            // Picks the largest unit that fits and floors it: 5400 seconds is under a day, so 1.5
            // hours shows as 1 plus the hour name.
            if (cutTime < MinRoughTimeAgo)
            {
                textDictType = TextDictType.SecondsName;
            }
            else if (cutTime < SecondsPerHour)
            {
                textDictType = TextDictType.MinuteName;
                cutTime *= MinutesPerSecond;
            }
            else if (cutTime < SecondsPerDay)
            {
                textDictType = TextDictType.HourName;
                cutTime *= HoursPerSecond;
            }
            else if (cutTime < SecondsPerWeek)
            {
                textDictType = TextDictType.DayName;
                cutTime *= DaysPerSecond;
            }
            else
            {
                textDictType = TextDictType.WeekName;
                cutTime *= WeeksPerSecond;
            }
            var showTime = Math.Floor(cutTime).ToString(CultureInfo.InvariantCulture);
            return StringUtils.LinkText(showTime, ManagerMediator.TextDict.GetString(textDictType));
        }
        public string GetRoughTimeAgo(float timeInSeconds, float minShowTime = MinRoughTimeAgo, float maxShowTime = MaxRoughTimeAgo)
        {
            // With the default limits of 60 and 259,200 seconds the text ranges from 1 minute to 3
            // days and never shows seconds.
            return ManagerMediator.TextDict.GetString(TextDictType.TimeAgo, GetRoughTime(timeInSeconds, minShowTime, maxShowTime));
        }

		/// <summary>
        /// 根据传入的时间(秒),返回规划格式的时间字符串02:59 或者 2小时59分17秒
        /// </summary>
        /// <returns></returns>
		public static string GetUniformedTimeString(int mTime)
		{
			// Example: 7037 gives 17 seconds and 117 minutes, split into 1 hour 57 minutes,
			// producing 1:57:17; each part uses plain ToString, so nothing is zero-padded.
			_temptimesec = mTime % (int)SecondsPerMinute;
			_temptimemin = mTime / (int)SecondsPerMinute;
			_temptimehour = _temptimemin / (int)MinutesPerHour;
			_temptimemin = _temptimemin % (int)MinutesPerHour;
			if(_temptimehour > 0)
			{
				return StringUtils.LinkText(_temptimehour.ToString(),":",_temptimemin.ToString(),":",_temptimesec.ToString());
			}
			else{
				return StringUtils.LinkText(_temptimemin.ToString(), ":", _temptimesec.ToString());
			}
		}

		public static long GetSecendTimesByDays(int days)
		{
			// int times long is computed as long, so large day counts do not overflow int.
			return days * SecondsPerDay;
		}

		public long GetAfterTargetTime(long time)
		{
		    // time is added as milliseconds to the current server clock.
		    return ServerTime + time;
		}

        public int GetServerKaiFuDays()
        {
            return 0;
        }
    }
}
