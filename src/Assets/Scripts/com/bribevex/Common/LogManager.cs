using System;
using System.Collections;
using System.Collections.Generic;
using System.Diagnostics;
using System.Globalization;
using System.IO;
using System.Text;
using com.bribevex.Context.UI;
using com.bribevex.SDK;
using IFix.Core;
using Wintellect.PowerCollections;
using UnityEngine;
using UnityEngine.UI;
using Debug = UnityEngine.Debug;
using Directory = System.IO.Directory;
using Path = System.IO.Path;

namespace com.bribevex.Common
{
	/// <summary>
	/// Singleton holding both the logging state and the profiling collections; the constructor
	/// subscribes to Application.logMessageReceived, so creating the instance starts file
	/// mirroring.
	/// </summary>
	public class LogManager : Singleton<LogManager>
	{
		///<summary>收到数据需要处理的时间</summary>
		public const long Recvtime = 150;
		/// <summary>
		/// Master switch checked by every _Log* method; when false, nothing from the static entry
		/// points reaches Debug or the console delegate, so OutPutLog gets nothing from them
		/// either.
		/// </summary>
		public bool IsShowLog;
		/// <summary>
		/// Only Log (and so LogFormat) reads this: in a non-debug build with the flag false those
		/// calls return early, while info, warning, error and exception calls still go out.
		/// </summary>
		public bool DebugLogInReleaseBuild;
		private bool _PlayCombatStatus = false;
		/// <summary>
		/// The delegate receives every message that passes IsShowLog; setting null turns forwarding
		/// off because AddLogInConsole checks for null.
		/// </summary>
		public void SetAddLogInConsoleDelegate(AddLogInConsoleDelegate dele)
		{
			_addLogInConsoleDelegate = dele;
		}

		/// <summary>
		/// Serializes the static entry points so that building a line and passing it to Debug
		/// happen as one step under this lock.
		/// </summary>
		static readonly object s_LogLock = new object();

		private AddLogInConsoleDelegate _addLogInConsoleDelegate;

		private readonly string _logStorePath;
		private readonly string _logZipStorePath;
		/// <summary>
		/// Name of the last UI whose existing report was completed by an InitAfterShow timing in
		/// PrintWatch.
		/// </summary>
		private string _lastUInameStr;
		/// <summary>
		/// Indexed by (int)LogType; Unity numbers Error 0, Assert 1, Warning 2, Log 3 and Exception
		/// 4, which matches the order filled in the constructor.
		/// </summary>
		private readonly string[] _logFilePath;
		/// <summary>
		/// Per-type rotation counters used as the suffix of the next rotated file;
		/// CompressAllLogFiles sets them back to zero.
		/// </summary>
		private readonly int[] _logFileCount;
		/// <summary>
		/// One lock object per current log file name such as "Error.log"; GetLogLocker hands these
		/// out so appends, moves and deletes on the same file don't overlap, and rotated names like
		/// Error_0.log have no entry.
		/// </summary>
		private readonly Dictionary<string, object> _logFileLocker;

		public LogManager ()
		{
			IsShowLog = true;
			DebugLogInReleaseBuild = true;
			_logFileCount = new int[5];
			// Path.ChangeExtension("Error", "log") gives "Error.log", the same name
			// Path.GetFileName returns for the matching entry of _logFilePath, so lookups by file
			// name succeed.
			_logFileLocker = new Dictionary<string, object> {
				{ Path.ChangeExtension (LogType.Error.ToString (), "log"), new object () },
				{ Path.ChangeExtension (LogType.Assert.ToString (), "log"), new object () },
				{ Path.ChangeExtension (LogType.Warning.ToString (), "log"), new object () },
				{ Path.ChangeExtension (LogType.Log.ToString (), "log"), new object () },
				{ Path.ChangeExtension (LogType.Exception.ToString (), "log"), new object () }
			};
			_reports = new Dictionary<string, StopWatchPrefabPerReport> ();
			_watchLogName = "watchLog";
			// From here on, each message Unity reports through this event reaches OutPutLog,
			// including the ones this class sends through Debug; OnDestroy removes the handler.
			Application.logMessageReceived += OutPutLog; //日志会调用输出接口
			_PlayCombatStatus = false;

			// The trailing slash matters: later code appends file names to _watchLogPath by plain
			// concatenation, and GetLogLocker compares against Path.GetDirectoryName of this path,
			// which yields the log folder itself.
			_logStorePath = Application.persistentDataPath + "/log/";
			_watchLogPath = Application.persistentDataPath + "/log/";
			_logZipStorePath = Application.persistentDataPath + "/logzip/";
			_watchLogList = new List<string>();
			_stopwatch = new Stopwatch ();
			_atlasObjList = new Hashtable ();
			_playCombatFpsData = new List<float> ();
			_palyComboatFpsTime = new List<float> ();
			DrawCallList = new Hashtable ();
			_lastUInameStr = string.Empty;
			_stopwatchDict = new Dictionary<StopWatchType, Stopwatch> {
				{ StopWatchType.UI, new Stopwatch () },
				{ StopWatchType.PreloadScene, new Stopwatch () },
				{ StopWatchType.PreloadSceneSingleDetail, new Stopwatch () },
				{ StopWatchType.Monitoring, new Stopwatch () }
			};

			_singleStepStopWatches = new Dictionary<string, Stopwatch> ();

			// Same five types in the same order as Unity's LogType values, so index 2 is
			// <persistentDataPath>/log/Warning.log.
			_logFilePath = new[] {
				Path.ChangeExtension (Path.Combine (_logStorePath, LogType.Error.ToString ()), "log"),
				Path.ChangeExtension (Path.Combine (_logStorePath, LogType.Assert.ToString ()), "log"),
				Path.ChangeExtension (Path.Combine (_logStorePath, LogType.Warning.ToString ()), "log"),
				Path.ChangeExtension (Path.Combine (_logStorePath, LogType.Log.ToString ()), "log"),
				Path.ChangeExtension (Path.Combine (_logStorePath, LogType.Exception.ToString ()), "log")
			};
		}

		/// <summary>
		/// Unhooks OutPutLog and then empties the typed stopwatches and the watch log; after this
		/// the typed StartWatch, StopWatch, PrintWatch and ResetWatch overloads find no entry and
		/// return early.
		/// </summary>
		public void OnDestroy ()
		{
			Application.logMessageReceived -= OutPutLog;
			_stopwatchDict.Clear ();
			_watchLogList.Clear();
		}



		/// <summary>
		/// Contents are joined by StringUtils.LinkText after a D/ tag and a timestamp in the "dd
		/// HH:mm:ss fff" pattern with invariant culture, then passed to _Log as a LogType.Log
		/// message.
		/// </summary>
		public static void Log (params object[] contents)
		{
			lock (s_LogLock) {
				if (!Singleton<LogManager>.Instance.DebugLogInReleaseBuild && !Debug.isDebugBuild) {
					return;
				}

				var logContent = StringUtils.LinkText("D/[ClientLog]:",
				                                      DateTime.Now.ToString ("dd HH:mm:ss fff", CultureInfo.InvariantCulture), ":",
				                                      StringUtils.LinkText (contents));
				Singleton<LogManager>.Instance._Log (logContent);
			}
		}

		/// <summary>
		/// With no arguments the format string is logged verbatim, so text holding literal braces
		/// such as "{x}" never goes through string.Format and cannot throw FormatException there.
		/// </summary>
		public static void LogFormat (string format, params object[] contents) 
		{
			Log(contents.Length == 0 ? format : string.Format( format, contents));
		}

		/// <summary>
		/// Same as Log but tagged I/ and without the release-build check, so it logs whenever
		/// IsShowLog is true.
		/// </summary>
		public static void LogInfo (params object[] contents)
		{
			lock (s_LogLock) {
				var logContent = StringUtils.LinkText(
					"I/[ClientLog]:",
					DateTime.Now.ToString ("dd HH:mm:ss fff", CultureInfo.InvariantCulture), ":",
					StringUtils.LinkText (contents));
				Singleton<LogManager>.Instance._Log (logContent);
			}
		}

		public static void LogInfoFormat(string format, params object[] contents)
		{
			LogInfo (contents.Length == 0 ? format : string.Format (format, contents));
		}


		/// <summary>
		/// Writes one analytics record for a DaDianDefine event, drawing on the channel table, the
		/// time manager, the device and the game record.
		/// </summary>
		public static void LogDataInfo(DaDianDefine daDianDefine)
		{
			lock (s_LogLock) {
				if (!TypeUtils.IsEnumDefined (daDianDefine)) {
					// Monitor locks are re-entrant, so calling LogError while s_LogLock is held
					// does not deadlock.
					LogError ("not found DaDianDefineName");
					return;
				}
				// The channel row is looked up by the configured channel id; a missing row logs an
				// error and no record is written.
				var channeData = ManagerMediator.DataManager.GetTableData<TableTemplateChannel>(ManagerMediator.ConfigManager.ChannelConfig.ChannelID);
				if (channeData == null) {
					LogError("未找到目标渠道数据  渠道Id:" + ManagerMediator.ConfigManager.ChannelConfig.ChannelID);
					return;
				}

				// Pipe-separated record: start time, numeric event id, event name, device id, last
				// account, OS, device model and channel English name; Login_2, for example,
				// contributes "|2|Login_2|". It goes through _Log, so it arrives in Log.log as a
				// LogType.Log message.
				var logContent = StringUtils.LinkText("[DataLog]",
					ManagerMediator.SystemTimeManager.StartTime, "|", (int)daDianDefine, "|", daDianDefine.ToString(), "|",
					PlatformDevice.Instance.Udid, "|", ManagerMediator.GameRecord.System.LastAccount, "|", PlatformDevice.Instance.OperatingSystem, "|", PlatformDevice.Instance.DeviceModel, "|",channeData.ChannelEnglishName);
				Singleton<LogManager>.Instance._Log (logContent);
			}
		}

		public static void LogWarning (params object[] contents) 
		{
			lock (s_LogLock) {
				var logContent = StringUtils.LinkText("W/[ClientLog]:",
					DateTime.Now.ToString ("dd HH:mm:ss fff", CultureInfo.InvariantCulture), ":",
					StringUtils.LinkText (contents));
				// Goes through Debug.LogWarning, so OutPutLog files it in Warning.log.
				Singleton<LogManager>.Instance._LogWarning (logContent);
			}
		}

		public static void LogWarningFormat (string format, params object[] contents)
		{
			LogWarning (contents.Length == 0 ? format : string.Format (format, contents));
		}

		public static void LogError (params object[] contents)
		{
			lock (s_LogLock) {
				var logContent = StringUtils.LinkText("E/[ClientLog]:",
					DateTime.Now.ToString ("dd HH:mm:ss fff", CultureInfo.InvariantCulture), ":",
					StringUtils.LinkText (contents));
				// Goes through Debug.LogError, so OutPutLog files it in Error.log.
				Singleton<LogManager>.Instance._LogError (logContent);
			}
		}

		public static void LogErrorFormat (string format, params object[] contents)
		{
			LogError (contents.Length == 0 ? format : string.Format (format, contents));
		}


		public static void LogException (params object[] contents)
		{
			lock (s_LogLock) {
				
				// Uses the FAULT_ tag and the default invariant DateTime format rather than the
				// "dd HH:mm:ss fff" pattern of the other entry points.
				var logContent = StringUtils.LinkText("FAULT_[ClientLog]:",
					DateTime.Now.ToString (CultureInfo.InvariantCulture), ":",
					 StringUtils.LinkText (contents));
				// _LogException wraps the text in a new Exception, so Unity reports it as
				// LogType.Exception and OutPutLog writes it to Exception.log.
				Singleton<LogManager>.Instance._LogException (logContent);
			}

		}

		public static void LogExceptionFormat (string format, params object[] contents)
		{
			LogException (contents.Length == 0 ? format : string.Format (format, contents));
		}

		private readonly Stopwatch _stopwatch;
		private readonly Hashtable DrawCallList;
		
		/// <summary>
		/// Returns null both when the logzip folder doesn't exist yet and when listing fails with
		/// an IOException, so callers must handle null rather than an empty array.
		/// </summary>
		public string[] GetLogZipFiles ()
		{
			try {
				return !Directory.Exists (_logZipStorePath) ? null : Directory.GetFiles (_logZipStorePath);
			} catch (IOException e) {
				LogException (e);
			}
			return null;
		}

		public void DeleteLogZipFiles ()
		{
			try {
				// DirectoryDelete removes only top-level files before a non-recursive
				// Directory.Delete; an IOException from either step is logged, not thrown.
				DirectoryDelete (_logZipStorePath);
			} catch (IOException e) {
				LogException (e);
			}
		}

		/// <summary>
		/// Sends the message to Unity first, whose handler OutPutLog writes the file copy, and then
		/// to the console delegate; the same pattern holds for the warning, error and exception
		/// variants below.
		/// </summary>
		private void _Log (object message)
		{
			if (!IsShowLog) {
				return;
			}
			Debug.Log (message);
			AddLogInConsole (LogType.Log, message);
		}

		private void _LogWarning (object message)
		{
			if (!IsShowLog) {
				return;
			}
			Debug.LogWarning (message);
			AddLogInConsole (LogType.Warning, message);
		}

		private void _LogError (object message)
		{
			if (!IsShowLog) {
				return;
			}
			Debug.LogError (message);
			AddLogInConsole (LogType.Error, message);
		}

		private void _LogException (string message)
		{
			if (!IsShowLog) {
				return;
			}
			Debug.LogException (new Exception (message));
			AddLogInConsole (LogType.Exception, message);
		}

		private void OutPutLog (string condition, string stackTrace, LogType type)
		{
			try {
				// Each entry is the time, the type in brackets and the message, then the stack
				// trace on the next line, ending with a newline.
				var time = DateTime.Now.ToString (CultureInfo.InvariantCulture);
				var text = string.Format ("{0} [{1}] {2}\n{3}\n", time, type, condition, stackTrace);
				// Covers all five Unity LogType values, 0 through 4; the value doubles as the
				// index into _logFilePath and _logFileCount.
				if (type >= LogType.Error && type <= LogType.Exception) {
					// Recreated on demand because CompressAllLogFiles moves the whole folder away.
					DirectoryCreate (_logStorePath);
					FileAppendText (_logFilePath [(int)type], text);
					var myFile = new FileInfo(_logFilePath[(int)type]);                                     //  读取指定文件
					// Size is checked after each append, so a file goes past MathUtils.BytesPerMb
					// by at most one entry before it is rotated.
					if(myFile.Length > MathUtils.BytesPerMb)
					{
						// Path.ChangeExtension(path, null) strips ".log", the counter is appended
						// and ".log" restored: the first rotation turns Error.log into Error_0.log
						// and the next into Error_1.log. The next message then starts a fresh
						// Error.log through AppendAllText.
						FileMove (_logFilePath[(int)type], Path.ChangeExtension(String.Format("{0}_{1}", Path.ChangeExtension(_logFilePath[(int)type], null), _logFileCount[(int)type]++), "log"));
					}
				}
			} catch (IOException e) {
				LogException (e);
			}
		}

		private void AddLogInConsole (LogType type, object linkedContent)
		{
			// Nothing is sent when no delegate is registered.
			if (_addLogInConsoleDelegate == null) {
				return;
			}
			// A fresh struct value carries the type and the already-formatted content to the
			// delegate.
			ConsoleLogData logData;
			logData.Type = type;
			logData.ConsoleLog = linkedContent;

			_addLogInConsoleDelegate(logData);
		}

		public delegate void AddLogInConsoleDelegate (ConsoleLogData logData);

		/// <summary>
		/// Payload for the console delegate: the Unity log type and the logged object, usually the
		/// formatted line.
		/// </summary>
		public struct ConsoleLogData
		{
			public LogType Type;
			public object ConsoleLog;
		}

		#region Compress

		/// <summary>移动Log目录</summary>
		private string MoveLogDirectory ()
		{
			try {
				// Moves the live log folder to a new GUID-named folder under temporaryCachePath
				// and returns that path, so OutPutLog starts a fresh folder while the old files
				// are processed. If there is no log folder nothing is moved and the returned path
				// does not exist.
				var temp = Path.Combine (Application.temporaryCachePath, Guid.NewGuid ().ToString ());
				DirectoryMove (_logStorePath, temp);
				return temp;
			} catch (IOException e) {
				throw e;
			}
		}

		/// <summary>把移走的Log目录里的所有日志合并成一个文件（放在同一目录，以时间和目录名命名，同时上传两次也不重名），返回它的路径；没有日志返回空</summary>
		private string MergeAllLogFileIntoOne (string filePath)
		{
			// A missing folder or one with no .log files gives an empty string, for which
			// File.Exists in CompressAllLogFiles is false.
			if (!Directory.Exists (filePath)) {
				return String.Empty;
			}
			// The list is taken before the merged file is created in the same folder, so the
			// merged file never includes itself.
			var logFiles = Directory.GetFiles (filePath, "*.log");
			if (logFiles.Length == 0) {
				return String.Empty;
			}
			// Ordinal order gives a fixed sequence such as Assert.log, Error.log, Error_0.log,
			// Error_1.log, Exception.log, since '.' sorts before '_'.
			Array.Sort (logFiles, StringComparer.Ordinal);
			var dirName = Path.GetFileName (filePath);
			// The name is a 14-digit yyyyMMddHHmmss stamp, an underscore and at most the first 8
			// characters of the folder name, which here is the GUID from MoveLogDirectory.
			var allLogPath = Path.Combine (filePath, string.Format ("{0}_{1}.log",
				DateTime.Now.ToString ("yyyyMMddHHmmss", CultureInfo.InvariantCulture), dirName.Substring (0, Math.Min (8, dirName.Length))));
			using (var allLog = File.Create (allLogPath)) {
				foreach (var logFile in logFiles) {
					// Each source file is preceded by a UTF-8 header line such as "==== Error.log
					// ====" and then copied byte for byte.
					var title = Encoding.UTF8.GetBytes (string.Format ("==== {0} ====\n", Path.GetFileName (logFile)));
					allLog.Write (title, 0, title.Length);
					using (var log = File.OpenRead (logFile)) {
						log.CopyTo (allLog);
					}
				}
			}
			return allLogPath;
		}

		/// <summary>
		/// Coroutine; the move and merge run synchronously before the first yield, and an
		/// IOException from the move reaches the caller because MoveLogDirectory rethrows it.
		/// </summary>
		public IEnumerator CompressAllLogFiles ()
		{
			var temp = MoveLogDirectory ();
			var allLog = MergeAllLogFileIntoOne (temp);
			// No merged file means there were no logs; the coroutine ends and leaves the temp
			// folder as it is.
			if (!File.Exists (allLog)) {
				yield break;
			}
			// "X.log" becomes "X.log.lzma" in the same temp folder as the merged file.
			var savePath = Path.ChangeExtension(allLog, "log.lzma");
			if (string.IsNullOrEmpty (savePath)) {
				yield break;
			}
			// The coroutine waits for the compression to finish before it deletes or moves any
			// file.
			yield return LZMAFile.CompressAsync (allLog, savePath, null);
			try {
				FileDelete (allLog);
				// FileMove deletes any archive of the same name in logzip and creates that folder
				// when needed.
				FileMove (savePath, Path.Combine (_logZipStorePath, Path.GetFileName (savePath)));
				DirectoryDelete (temp);
				// The counters restart because the rotated files they numbered were moved away
				// with the folder.
				for (var x = 0; x < _logFileCount.Length; x++)
				{
					_logFileCount [x] = 0;
				}
			} catch (IOException e) {
				LogException (e);
			}
		}

		#endregion

		#region File method and Directory method

		private void DirectoryCreate (string dirName)
		{
			if (!Directory.Exists (dirName)) {
				Directory.CreateDirectory (dirName);
			}
		}

		/// <summary>
		/// A copy followed by a delete, not Directory.Move; only top-level files are handled.
		/// </summary>
		private void DirectoryMove (string sourceDirName, string destDirName)
		{
			if (!Directory.Exists (sourceDirName)) {
				return;
			}

			DirectoryCopy (sourceDirName, destDirName);
			DirectoryDelete (sourceDirName);
		}

		private void DirectoryCopy (string sourceDirName, string destDirName)
		{
			if (!Directory.Exists (sourceDirName)) {
				return;
			}

			var srcDir = new DirectoryInfo (sourceDirName);

			if (!Directory.Exists(destDirName)) {
				Directory.CreateDirectory(destDirName);
			}

			var files = srcDir.GetFiles ();
			foreach (var t in files) {
				var temp = Path.Combine (destDirName, t.Name);
				// Overwrite is off, so a name already present in the destination throws
				// IOException; the GUID destination from MoveLogDirectory starts empty.
				t.CopyTo (temp, false);
			}
		}

		/// <summary>
		/// Removes top-level files and then the folder with a non-recursive Directory.Delete, which
		/// throws IOException if a subfolder remains.
		/// </summary>
		private void DirectoryDelete (string dirName)
		{
			if (!Directory.Exists (dirName)) {
				return;
			}
			var dir = new DirectoryInfo (dirName);
			var files = dir.GetFiles ();
			foreach (var file in files) {
				file.Delete ();
			}

			Directory.Delete (dirName);
		}

		private void FileMove(string sourceFileName, string destFileName)
		{
			if (!File.Exists (sourceFileName)) {
				return;
			}

			// File.Move throws when the destination exists, so an existing destination is deleted
			// first.
			if (File.Exists (destFileName)) {
				FileDelete (destFileName);
			}
			var directorName = Path.GetDirectoryName (destFileName);
			if (!Directory.Exists (directorName)) {
				Directory.CreateDirectory (directorName);
			}
			// Only the five current log files have lockers; holding it keeps a rotation move from
			// overlapping an append to the same file.
			var locker = GetLogLocker (sourceFileName);
			if (locker != null) {
				lock (locker) {
					File.Move (sourceFileName, destFileName);
				}
			} else {
				File.Move (sourceFileName, destFileName);
			}
		}

		private void FileDelete(string fileName)
		{
			if (!File.Exists(fileName)) {
				return;
			}

			var locker = GetLogLocker (fileName);
			if (locker != null) {
				lock(locker) {
					File.Delete(fileName);
				}
			} else {
				File.Delete(fileName);
			}
		}

		private void FileAppendText(string fileName, string content)
		{
			// File.AppendAllText creates a missing file, which is how a new per-type file begins
			// after rotation or compression.
			var locker = GetLogLocker (fileName);
			if (locker != null) {
				lock (locker) {
					File.AppendAllText (fileName, content);
				}
			} else {
				File.AppendAllText (fileName, content);
			}
		}

		private object GetLogLocker(string fileName)
		{
			object value = null;
			// Ordinal, case-sensitive comparison of parent folders; only files directly inside the
			// log folder can get a locker.
			if (!string.Equals(Path.GetDirectoryName(fileName), Path.GetDirectoryName(_logStorePath))) {
				return null;
			}

			var file = Path.GetFileName (fileName);
			// Any other name, such as Error_0.log or a merged file, gets null and is handled
			// without locking.
			if (_logFileLocker.TryGetValue (file, out value)) {
				return value;
			}
			return null;
		}

		private FileStream GetTempFile()
		{
			// Names the file after the current second, giving "yyyyMMddHHmmss.log" in
			// temporaryCachePath; the returned open stream belongs to the caller, who must dispose
			// it.
			var path = Path.ChangeExtension(DateTime.Now.ToString("yyyyMMddHHmmss"), ".log");
			path = Path.Combine (Application.temporaryCachePath, path);
			return new FileInfo (path).Create();
		}

		#endregion
		
		/// <summary>
		/// The constructor fills UI, PreloadScene, PreloadSceneSingleDetail and Monitoring;
		/// AssetBuildPipeLine has no entry, so typed calls with it find nothing.
		/// </summary>
		private readonly Dictionary<StopWatchType, Stopwatch> _stopwatchDict = new Dictionary<StopWatchType, Stopwatch>();
		/// <summary>
		/// Keyed by the watch type name joined with a caller-given sub type; StartSingleStepWatch
		/// creates entries and PrintSingleStepWatch removes them.
		/// </summary>
		private readonly Dictionary<string, Stopwatch> _singleStepStopWatches =new Dictionary<string, Stopwatch>();
		/// <summary>
		/// Per-UI reports keyed by the UIDefine.Name string, filled by PrintWatch timings and by
		/// GetObjAtlas atlas data.
		/// </summary>
		private readonly Dictionary<string, StopWatchPrefabPerReport> _reports = new Dictionary<string, StopWatchPrefabPerReport>();
		/// <summary>
		/// IsPrintUIStopWatch gates the UI and Monitoring watches and IsPrintScneStopWatch the two
		/// preload types; the untyped _stopwatch runs if either is set.
		/// </summary>
		public bool IsPrintUIStopWatch;
		public bool IsPrintScneStopWatch;

		[IDTag(1)]
		public void StartWatch()
		{
			if(!IsPrintUIStopWatch && !IsPrintScneStopWatch)
			{
				return;
			}
			// Restarts the single untyped stopwatch from zero; it is shared by the untyped Start,
			// Stop, Reset and Print calls, so overlapping timings reset each other.
			_stopwatch.Reset();
			_stopwatch.Start();
		}

		[IDTag(0)]
		public void StartWatch(StopWatchType stopWatchType)
		{
            // This gate recurs in the typed methods: UI and Monitoring need IsPrintUIStopWatch,
            // while PreloadScene and PreloadSceneSingleDetail need IsPrintScneStopWatch.
            if(!IsPrintUIStopWatch && stopWatchType == StopWatchType.UI)

            {
                return;
            }
            if (!IsPrintScneStopWatch)
            {
                if (stopWatchType == StopWatchType.PreloadScene || stopWatchType == StopWatchType.PreloadSceneSingleDetail)
                {
                    return;
                }
            }

		    if(!IsPrintUIStopWatch && stopWatchType == StopWatchType.Monitoring)
		    {
		        return;
		    }

		    Stopwatch stopwatch;
		    if (!_stopwatchDict.TryGetValue(stopWatchType, out stopwatch))
		    {
		        return;
		    }
            // Monitoring resumes without a reset, so it sums time over several Start/Stop pairs;
            // the other types restart from zero.
            if (stopWatchType == StopWatchType.Monitoring)
            {
                stopwatch.Start();
                return;
            }
            stopwatch.Reset();
            stopwatch.Start();
        }

		public void StartSingleStepWatch(StopWatchType stopWatchType, string subType)
		{
			if (!IsPrintUIStopWatch && stopWatchType == StopWatchType.UI)
			{
				return;
			}
			if (!IsPrintScneStopWatch)
			{
				if (stopWatchType == StopWatchType.PreloadScene || stopWatchType == StopWatchType.PreloadSceneSingleDetail)
				{
					return;
				}
			}

			if (!IsPrintUIStopWatch && stopWatchType == StopWatchType.Monitoring)
			{
				return;
			}

			// The key combines the type name and subType, so the same subType under UI and
			// PreloadScene gives two separate watches.
			var key = StringUtils.LinkText(stopWatchType.ToString(), subType);

			Stopwatch stopwatch;
			if (!_singleStepStopWatches.TryGetValue(key, out stopwatch))
			{
				stopwatch = new Stopwatch();
				_singleStepStopWatches.Add(key, stopwatch);
			}
			// As with the typed watches, Monitoring resumes its accumulated time while the other
			// types restart from zero.
			if (stopWatchType == StopWatchType.Monitoring)
			{
				stopwatch.Start();
				return;
			}
			stopwatch.Reset();
			stopwatch.Start();

		}

		[IDTag(0)]
		public void StopWatch(StopWatchType stopWatchType)
		{
			if (!IsPrintUIStopWatch && stopWatchType == StopWatchType.UI)
			{
				return;
			}
			if (!IsPrintScneStopWatch)
			{
				if (stopWatchType == StopWatchType.PreloadScene || stopWatchType == StopWatchType.PreloadSceneSingleDetail)
				{
					return;
				}
			}
			// Unlike the other typed methods there is no Monitoring check here, so a Monitoring
			// watch stops even when IsPrintUIStopWatch is false.
			Stopwatch stopwatch;
			if (!_stopwatchDict.TryGetValue(stopWatchType, out stopwatch))
			{
				return;
			}
            stopwatch.Stop();

		}

		public void StopAllWatch()
		{
			// Stops and then removes every typed watch; nothing adds entries back, so later typed
			// calls return early and PrintWatch returns -1.
			foreach (var item in _stopwatchDict)
			{
				if (item.Value != null)
				{
					item.Value.Stop();
				}
			}
			_stopwatchDict.Clear();
		}

		[IDTag(1)]
		public void StopWatch()
		{
			if (!IsPrintUIStopWatch && !IsPrintScneStopWatch)
			{
				return;
			}
			_stopwatch.Stop();
		}

		[IDTag(1)]
		public void ResetWatch()
		{
			if(!IsPrintUIStopWatch && !IsPrintScneStopWatch)
			{
				return;
			}
			_stopwatch.Reset();
		}

		[IDTag(1)]
		public void PrintWatch(string watchName)
		{
			if(!IsPrintUIStopWatch && !IsPrintScneStopWatch)
			{
				return;
			}
			// Logs the lap as a warning and restarts, so consecutive calls report the time since
			// the previous one.
			LogWarning(watchName, "运行时间：", _stopwatch.ElapsedMilliseconds, "毫秒");
			_stopwatch.Reset();
			_stopwatch.Start();
		}

		[IDTag(0)]
		public long PrintWatch(StopWatchType stopWatchType, string watchName)
		{
			if (!IsPrintUIStopWatch && stopWatchType == StopWatchType.UI)
			{
				// -1 means the type is gated off or has no watch; otherwise the elapsed
				// milliseconds are returned.
				return -1;
			}
			if (!IsPrintScneStopWatch)
			{
				if (stopWatchType == StopWatchType.PreloadScene || stopWatchType == StopWatchType.PreloadSceneSingleDetail)
				{
					return -1;
				}
			}

			if(!IsPrintUIStopWatch && stopWatchType == StopWatchType.Monitoring)
			{
				return -1;
			}

			Stopwatch stopwatch;
			if (!_stopwatchDict.TryGetValue(stopWatchType, out stopwatch))
			{
				return -1;
			}
			var logData = String.Empty;
			// Read before any reset below, so the return value and the report fields hold the lap
			// that was just printed.
			var logTime = stopwatch.ElapsedMilliseconds;
			// Tag and timestamp prefix, joined with logData when the line is stored in
			// _watchLogList.
			var watchLogLingStr = StringUtils.LinkText("D/[StopWatchLog]:",
					DateTime.Now.ToString("dd HH:mm:ss fff", CultureInfo.InvariantCulture), ":",
					StringUtils.LinkText(logData));
			switch (stopWatchType)
			{
                case StopWatchType.UI:
                case StopWatchType.PreloadScene:
                case StopWatchType.PreloadSceneSingleDetail:
                    // Lap behaviour: after logging, the watch restarts from zero for the next
                    // phase.
                    logData = $"{stopWatchType}_类型,{watchName}运行时间：{stopwatch.ElapsedMilliseconds}毫秒";
                    LogWarning(logData);
                    stopwatch.Reset();
                    stopwatch.Start();
                    break;
                case StopWatchType.Monitoring:
                    // Monitoring is logged without a reset, so its total keeps growing across
                    // prints.
                    logData = $"{stopWatchType}_类型,{watchName}运行时间：{stopwatch.ElapsedMilliseconds}毫秒";
                    LogWarning(logData);
                    break;
            }
            // Only the four handled types set logData, so only they add a watch-log line.
            if(!string.IsNullOrEmpty(logData))
			{
				_watchLogList.Add(watchLogLingStr+logData);
			}

			// Only names carrying one of the four UI phase prefixes feed a report;
			// "instantiate:X", for example, records the instantiate time for UI X.
			if ( !watchName.Contains("CreateUIView:") && !watchName.Contains("GetUIInject:") && !watchName.Contains("instantiate:") 
				&& !watchName.Contains("InitAfterShow:"))
			{
				return logTime;
			}

			int logReport = 0;
			string logReportUiName = String.Empty;

			// The checks run in turn, so a name holding several prefixes takes the last match;
			// Replace removes every occurrence of that prefix.
			if (watchName.Contains("CreateUIView:"))
			{
				logReport = 1;
				logReportUiName = watchName.Replace("CreateUIView:", "");
			}  
			if (watchName.Contains("GetUIInject:"))
			{
				logReport = 2;
				logReportUiName = watchName.Replace("GetUIInject:", "");
			}  
			if (watchName.Contains("instantiate:"))
			{
				logReport = 3;
				logReportUiName= watchName.Replace("instantiate:", "");
			}
			if (watchName.Contains("InitAfterShow:"))
			{
				logReport = 4;
				logReportUiName = watchName.Replace("InitAfterShow:", "");
			}

			if (logReport == 0)
			{
				return logTime;
			}
			// An unparsable name falls back to the enum's invalid value, which is then looked up
			// in NameDefineDict like any other.
			UIDefine.Name uiname = StringUtils.ToEnum(logReportUiName, TypeUtils.GetEnumInvalid<UIDefine.Name>());

			if (!UIDefine.NameDefineDict.TryGetValue(uiname, out var m))
			{
				LogError(uiname,"没有定义类型");
				return logTime;
			}
			StopWatchPrefabPerReport logResult = null;
			// An existing report takes the phase time; phase 4 also marks it full and remembers
			// the UI name in _lastUInameStr.
			if (_reports.TryGetValue(uiname.ToString(), out logResult))
			{
				switch(logReport)
				{
					case 1:
						logResult.CreateUIviewTime = logTime;
						break;
					case 2:
						logResult.UiInjectTime = logTime;
						break;
					case 3:
						logResult.InstiateTime = logTime;
						break;
					case 4:
						logResult.InitAfterShowTime = logTime;
						logResult.IsFull = true;
						_lastUInameStr = uiname.ToString();
						break;
				}
			}
			else
			{
				// A new report starts with IsFull false even for phase 4, so a UI whose first
				// recorded phase is InitAfterShow stays not full.
				logResult = new StopWatchPrefabPerReport ();
				logResult.IsFull = false;
				switch (logReport)
				{
					case 1:
						logResult.CreateUIviewTime = logTime;
						break;
					case 2:
						logResult.UiInjectTime = logTime;
						break;
					case 3:
						logResult.InstiateTime = logTime;
						break;
					case 4:
						logResult.InitAfterShowTime = logTime;
						break;
				}
				_reports.Add(uiname.ToString(), logResult);
			}
			return logTime;
		}

		public void PrintSingleStepWatch(StopWatchType stopWatchType, string subType)
		{
			if (!IsPrintUIStopWatch && stopWatchType == StopWatchType.UI)
			{
				return;
			}

			if (!IsPrintScneStopWatch)
			{
				if (stopWatchType == StopWatchType.PreloadScene || stopWatchType == StopWatchType.PreloadSceneSingleDetail)
				{
					return;
				}
			}

			if (!IsPrintUIStopWatch && stopWatchType == StopWatchType.Monitoring)
			{
				return;
			}

			var key = StringUtils.LinkText(stopWatchType.ToString(), subType);
			// Nothing is logged for a key that StartSingleStepWatch never created or that an
			// earlier print already removed.
			if (!_singleStepStopWatches.TryGetValue(key, out var stopwatch))
			{
				return;
			}
			LogWarning(subType, "运行时间：", stopwatch.ElapsedMilliseconds, "毫秒");
            // The watch is dropped but not stopped, so each Start/Print pair is one-shot.
            _singleStepStopWatches.Remove(key);
		}

		[IDTag(0)]
		public void ResetWatch(StopWatchType stopWatchType)
		{
			if (!IsPrintUIStopWatch && stopWatchType == StopWatchType.UI)
			{
				return;
			}
			if (!IsPrintScneStopWatch)
			{
				if (stopWatchType == StopWatchType.PreloadScene || stopWatchType == StopWatchType.PreloadSceneSingleDetail)
				{
					return;
				}
			}
			if (!IsPrintUIStopWatch && stopWatchType == StopWatchType.Monitoring)
			{
				return;
			}

			Stopwatch stopwatch;
			if (!_stopwatchDict.TryGetValue(stopWatchType, out stopwatch))
			{
				return;
			}
			// Reset already stops the watch; the result is a stopped watch at zero, and PrintWatch
			// reports 0 until StartWatch runs again.
			stopwatch.Reset();
			stopwatch.Stop();
		}

		public enum StopWatchType
		{
			UI,
            PreloadScene,
			PreloadSceneSingleDetail,
			Monitoring,
			AssetBuildPipeLine,
		}
        public enum DaDianDefine
        {
            /// <summary>
            /// Values start at 1; LogDataInfo writes both the number and the name into each record.
            /// </summary>
            InitAfterHotUpdate_1 =1,//初始化完热更后
            Login_2,//游戏内登录
            LoginSDK_3,//SDK登录
            LoginResult_4,//SDK登陆完成
            Enter_5, //点击进入游戏
            PlayBattle0_6,//开始战斗
            PlayStory2_7, //结束战斗
        }

        private readonly string _watchLogPath;
        private readonly List<string> _watchLogList;

		/// <summary>
		/// Maps a UI name string to its GameObject's name and serves as a seen-set, so atlas data
		/// is gathered once per UI.
		/// </summary>
		public Hashtable _atlasObjList;
		/// <summary>
		/// Parallel lists: index i holds an FPS sample and the seconds since combat started when
		/// that sample was taken.
		/// </summary>
		private readonly List<float> _playCombatFpsData;
		readonly List<float> _palyComboatFpsTime;
		private readonly string _watchLogName;

		public void AddatlasObjList(GameObject item, UIDefine.Name name)
		{
			if (!IsPrintUIStopWatch && !IsPrintScneStopWatch)
			{
				return;
			}
			// Only the first call for a UI name records it and scans its atlases; later calls for
			// the same name do nothing.
			if (!_atlasObjList.ContainsKey(name.ToString()))
			{
				_atlasObjList.Add(name.ToString(), item.name);
				GetObjAtlas(item, name);
			}
		}

		public void GetObjAtlas(GameObject t, UIDefine.Name name)
		{
            // GetComponentsInChildren without includeInactive, so only Images on active objects
            // count.
            Image[] images = t.GetComponentsInChildren<Image>();
            List<string> atlasNameList = new List<string>();
            foreach (Image image in images)
            {
                if (image.sprite == null || string.IsNullOrEmpty(image.sprite.name))
                {
                    continue;
                }
                // Sprites whose name is not a SpriteId member are ignored.
                var enumValue = StringUtils.ToEnum(image.sprite.name, TypeUtils.GetEnumInvalid<SpriteId>());
                if (enumValue == TypeUtils.GetEnumInvalid<SpriteId>())
                {
                    continue;
                }
                // 关联图集
                TableTemplateSprite spriteT = ManagerMediator.DataManager.GetTableData<TableTemplateSprite>((int)enumValue);
                if (spriteT == null)
                {
                    LogError("找不到图集", enumValue);
                    continue;
                }
                // Takes the third '/'-separated segment of the atlas path, so "A/B/C/D" gives "C";
                // each atlas enters the list once.
                string atlasPath = spriteT.AtlasResourcePath.Split('/')[2];
                if (!atlasNameList.Contains(atlasPath))
                {
                    atlasNameList.Add(atlasPath);
                }
            }
            string atlasNametest = string.Empty;
            foreach (string atlasName in atlasNameList)
            {
                // Atlases C and E produce "+++C+++E".
                atlasNametest = atlasNametest + "+++" + atlasName;
            }
            string test = "预设体名字:" + t + "图集数量:" + atlasNameList.Count + "图集的名字:" + atlasNametest;
            _watchLogList.Add(test);
		

            // A UI missing from NameDefineDict is reported, but its atlas data is still stored.
            if (!UIDefine.NameDefineDict.TryGetValue(name, out var m))
            {
                LogError(name,"没有定义类型");
            }
            StopWatchPrefabPerReport logResult = null;
            if (_reports.TryGetValue(name.ToString(), out logResult))
            {
                logResult.AtliasNameList = atlasNameList;
                logResult.AtlasCount = atlasNameList.Count;
                logResult.GameObjectName = t.name;
            }
            else
            {
                logResult = new StopWatchPrefabPerReport();
                logResult.GameObjectName = t.name;
                logResult.AtliasNameList = atlasNameList;
                logResult.AtlasCount = atlasNameList.Count;

                _reports.Add(name.ToString(), logResult);
            }
            LogWarning(test);

        }

		/// <summary>
		/// Writes the watch-log lines to watchLog.txt, the reports to watchLog.csv as a GetFileHead
		/// header plus one row per UI, then the FPS samples; each write has its own catch, so one
		/// IOException doesn't stop the next.
		/// </summary>
		public void outPutStopWatchLog()
		{
            //write WatchLog
            try
            {
                FileUtils.WriteAllLines(PathUtils.CombinePath(_watchLogPath, _watchLogName + ".txt"), _watchLogList.ToArray());
                LogError("watchLogPath == ", _watchLogPath);
            }
            catch (IOException e)
            {
                LogException(e);
            }
            //write Log
            try
            {
                StringBuilder sb = new StringBuilder();
                sb.AppendLine(StopWatchPrefabPerReport.GetFileHead());

                foreach (var item in _reports)
                {
                    sb.AppendLine(item.Value.GetFileContent());
                }
                FileUtils.WriteAllText(_watchLogPath + _watchLogName + ".csv",sb.ToString());
            }
            catch (IOException e)
            {
                LogException(e);
            }
            SaveFpsData();
        }

		public void outPutDrawCallLog()
		{
            // Tab-separated rows despite the .csv name: a header, then one line per DrawCallList
            // value, each cast to string; the catch takes any exception, an invalid cast included.
            try
            {
                StringBuilder sb = new StringBuilder();
                string str1 = "预设体名字" + "\t" + "setPassCalls" + "\t" + "Total DrawCall" + "\t" + "Batch" + "\t" + "Static Batch DC" + "\t" + "Static Batch" + "\t" + "DynamicBatch DC" + "\t" + "DynamicBatch" + "\t" + "Tri" + "\t" + "Ver" + "\t" + "AnimationsCout";
                sb.AppendLine(str1);
                foreach (DictionaryEntry de in DrawCallList)
                {
                    sb.AppendLine((string)de.Value);
                }
                FileUtils.WriteAllText(_watchLogPath + "DrawCallList.csv", sb.ToString());
            }
            catch (Exception e) 
            {
                LogException(e);
            }
		}

		public void SpriteCollectionAllData()
		{
			// Starts as every valid SpriteId in the sprite table; sprites found in prefabs are
			// removed, leaving the ones no UI prefab uses.
			List<SpriteId> allSprite = new List<SpriteId>();
            int all = ManagerMediator.DataManager.GetTableRowCount<TableTemplateSprite>();
			for (int i = 0; i < all; i++) {
                var enumValue = StringUtils.ToEnum(ManagerMediator.DataManager.GetTableDataByLine<TableTemplateSprite>(i).SpriteName, TypeUtils.GetEnumInvalid<SpriteId>());
				if (enumValue != TypeUtils.GetEnumInvalid<SpriteId>())
				{
					allSprite.Add(enumValue);
				}
			}
            Dictionary<string, List<string>> atlasNameList = new Dictionary<string, List<string>>();
            var pnlPath = PathUtils.GetFullPathFromResourcePath("Prefabs/UIs");
            // Recursive search for prefabs under the Prefabs/UIs resource folder; finding none
            // logs an error and writes no files.
            List<string> filePath = PathUtils.GetFilesInDirectory(pnlPath, "*.prefab", true);
            if (filePath == null || filePath.Count <= 0)
            {
                LogError("一个预设都没找到");
                return;
            }
            foreach (var path in filePath)
			{
                var resourcePath = PathUtils.GetResourcePathFromFullPath(path);
                GameObject prefab = Resources.Load(PathUtils.GetPathWithoutExtension(resourcePath) ) as GameObject;
                if (prefab == null)
                {
                    continue;
                }
                // includeInactive is true here, so Images on hidden objects count as uses.
                foreach (Image image in prefab.GetComponentsInChildren<Image>(true))
                {
                    if (image.sprite == null || string.IsNullOrEmpty(image.sprite.name))
                    {
                        continue;
                    }
                    var enumValue = StringUtils.ToEnum(image.sprite.name, TypeUtils.GetEnumInvalid<SpriteId>());
                    if (enumValue == TypeUtils.GetEnumInvalid<SpriteId>())
                    {
                        continue;
                    }
                    // 关联图集
                    if (atlasNameList.TryGetValue(enumValue.ToString(), out var temp1))
                    {
                        if (!temp1.Contains(prefab.name))
                        {
                            temp1.Add(prefab.name);
                        }
                    }
                    else
                    {
                        List<string> alll = new List<string>();
                        alll.Add(prefab.name);
                        temp1 = alll;
                        atlasNameList.Add(enumValue.ToString(), temp1);
                    }

                    if(allSprite.Contains(enumValue))
					{
						allSprite.Remove(enumValue);
					}
                }
            }

            StringBuilder sb = new StringBuilder();
			sb.AppendLine("所属图集"+"\t"+"图片名字" + "\t" + "预设体总数" + "\t" + "预设体名字"  + "\t" );
            foreach (var item in atlasNameList)
            {
                SpriteId enumValue = StringUtils.ToEnum(item.Key, TypeUtils.GetEnumInvalid<SpriteId>());
                // 关联图集
                TableTemplateSprite spriteT = ManagerMediator.DataManager.GetTableData<TableTemplateSprite>((int)enumValue);
                if (spriteT == null)
                {
                    LogError("找不到图集", enumValue);
                    continue;
                }
                string atlasPath = spriteT.AtlasResourcePath.Split('/')[2];

				// Row: atlas segment, sprite name, prefab count, then each prefab name, all
				// tab-separated.
				string temp = atlasPath + "\t"+item.Key + "\t" + item.Value.Count;
				foreach (var prefabName in item.Value)
				{
					temp = temp + "\t" + prefabName;
				}
				
                sb.AppendLine(temp);
            }
            FileUtils.WriteAllText(_watchLogPath + "SpriteName.csv", sb.ToString());

			sb = new StringBuilder();
			// The file is written even when every sprite is used, and then holds no text.
			if (allSprite.Count > 0)
			{
				string temp = allSprite.Count + "个尚未使用的图片\t";
				foreach (SpriteId item in allSprite)
				{
					temp = temp + "\n" + item.ToString();
				}

				sb.AppendLine(temp);
			}
			FileUtils.WriteAllText(_watchLogPath + "SpriteNotUse.csv", sb.ToString());
		}

        public void AddFPSData(float fps)
		{
			// Samples are kept only while PlayCombatStatus is true; the time is seconds since the
			// status was last set to true, so a start at Time.time 100 and a sample at 103.5 store
			// 3.5.
			if(PlayCombatStatus)
			{
				_playCombatFpsData.Add(fps);
				_palyComboatFpsTime.Add(Time.time - _oldTime);
			}
		}

		/// <summary>
		/// Only a change to true records the start time; setting false leaves the collected samples
		/// and _oldTime as they are.
		/// </summary>
		public bool PlayCombatStatus { get { return _PlayCombatStatus; } set { _PlayCombatStatus = value; if (_PlayCombatStatus) { _oldTime = Time.time; } } }

		public static float _oldTime;

		public void SaveFpsData()
		{
			// Nothing is written without samples.
			if (_playCombatFpsData.Count <= 0)
			{
				return;
			}
			StringBuilder sb = new StringBuilder();
			sb.Append("本帧时间" + "\t" + "帧率" + "\n");
			// Rows go newest first because the loop runs from the last index down; the lists are
			// never cleared, so a later save repeats the earlier samples.
			for (int i = _playCombatFpsData.Count - 1; i > -1; i--)
			{
				sb.Append(_palyComboatFpsTime[i] + "\t" + _playCombatFpsData[i] + "\n");
			}
			FileUtils.WriteAllText(_watchLogPath + "playCombatFpsData.csv", sb.ToString());
		}

		/// <summary>
		/// Inverts the sprite table: for each atlas, it lists the distinct prefabs whose active
		/// Images use its sprites, written to AtlasName.csv as atlas, count and names.
		/// </summary>
		public void AtlasCollectionAllData()
		{
			Dictionary<string, List<string>> atlasNameList = new Dictionary<string, List<string>>();
            var pnlPath = PathUtils.GetFullPathFromResourcePath("Prefabs/UIs");
            List<string> filePath = PathUtils.GetFilesInDirectory(pnlPath, "*.prefab", true);
            if (filePath == null || filePath.Count <= 0)
            {
                LogError("一个预设都没找到");
                return;
            }
            foreach (var path in filePath)
			{
                var resourcePath = PathUtils.GetResourcePathFromFullPath(path);
                GameObject prefab = Resources.Load(PathUtils.GetPathWithoutExtension(resourcePath)) as GameObject;
                if (prefab == null)
                {
                    continue;
                }
                // No includeInactive here, unlike SpriteCollectionAllData, so Images on inactive
                // objects are skipped.
                Image[] images = prefab.GetComponentsInChildren<Image>();
                foreach (Image image in images)
                {
                    if (image.sprite == null || string.IsNullOrEmpty(image.sprite.name))
                    {
                        continue;
                    }
                    var enumValue = StringUtils.ToEnum(image.sprite.name, TypeUtils.GetEnumInvalid<SpriteId>());
                    if (enumValue == TypeUtils.GetEnumInvalid<SpriteId>())
                    {
                        continue;
                    }
                    // 关联图集
                    TableTemplateSprite spriteT = ManagerMediator.DataManager.GetTableData<TableTemplateSprite>((int)enumValue);
                    if(spriteT == null)
					{
                        LogError("找不到图集", enumValue);
                        continue;
                    }
                    string atlasPath = spriteT.AtlasResourcePath.Split('/')[2];

					if(atlasNameList.TryGetValue(atlasPath, out var temp1))
					{
						if(!temp1.Contains(prefab.name))
						{
							temp1.Add(prefab.name);
						}
					}
					else
					{
						List<string> alll = new List<string>();
						alll.Add(prefab.name);
						temp1 = alll;
						atlasNameList.Add(atlasPath, temp1);

					}
				}
			}

			StringBuilder sb = new StringBuilder();
			sb.AppendLine("图集名字" + "\t" + "预设体总数" + "\t" + "预设体名字" + "\t");
			foreach (var item in atlasNameList)
			{
				string temp = item.Key + "\t" + item.Value.Count;
				foreach (var prefabName in item.Value)
				{
					temp = temp + "\t" + prefabName;
				}

				sb.AppendLine(temp);
			}
			FileUtils.WriteAllText(_watchLogPath + "AtlasName.csv", sb.ToString());
		}
	}
}
