/*
 * Resolves a channel name to its precompile define symbol and runs coroutines that report to, and
 * fetch from, the server at the configured FeiDou base URL. Each coroutine builds a WWWForm from a
 * timestamp, an optional "f" value found by the app's package name, device fields, an IP and an
 * app version. It posts the form to that base URL plus an endpoint and expects a colon-separated
 * reply whose first part is OK in any letter case. LoginModel.Instance.ip is shared state:
 * FeiDouGetData writes it, and the other three coroutines send it, falling back to the device IP
 * when it is empty. The IEnumerator methods must be run as Unity coroutines.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using UnityEngine.Networking;
using com.bribevex.Common;
using com.bribevex.nativecode;
using Wintellect.PowerCollections;
using com.bribevex.Context.UI;
using System.Web;
using com.bribevex.Context.Game.Login;
using com.bribevex.SDK;
using com.bribevex.ChannelSDK;


namespace com.bribevex.ChannelSDK
{
	/// <summary>
	/// Android渠道SDK管理，包括渠道SDK的类名，还有要实现的回调接口，未来一个游戏将对应多种平台渠道
	/// </summary>
	public static class ChannelSDKInterfaceGlobal
	{
		
		public const int DefaultChannelId = 1;

		public static readonly string DefaultChannelName = "Default";

		/// <summary>
		/// 渠道名到渠道SDK的定义信息的映射表
		/// </summary>
		private static readonly Dictionary<string, ChannelSDK> ChannelSDKDict = new Dictionary<string, ChannelSDK>()
		{
			{"AndroidDefault",new ChannelSDK("CHANNEL_SDK_DEFAULT")},

		};

		  
		

		/// <summary>
		/// 根据渠道名取出对应的预编译符号
		/// </summary>
		/// <param name="channelName"></param>
		/// <returns></returns>
		public static string GetChannelSDKDefineSymbol(string channelName)
		{
			// An unknown name is not an error: it falls through to the first entry in the table,
			// so asking for "iOS" also returns the AndroidDefault symbol while that is the only
			// entry.
			if (ChannelSDKDict.ContainsKey(channelName))
			{
				return ChannelSDKDict[channelName].DefineSymbol;
			}

			if (ChannelSDKDict.Count > 0)
			{
				return ContainerUtils.First(ChannelSDKDict).Value.DefineSymbol;
			}

			// Reached only when the table has no entries; callers get an empty string rather than
			// null.
			LogManager.LogWarning("GetChannelSDKDefineSymbol : ChannelSDKDict is empty!!");
		    return string.Empty;
		}

	

		public static void Exit()
		{
			 // Hands off to the native layer; nothing else is torn down here.
			 com.bribevex.nativecode.NativeCodeGlobalInterface.Exit();	
		}

		/// <summary>
		/// 飞豆的预先注册
		/// </summary>
		/// <returns></returns>
		public static IEnumerator RegisterFeiDouBeforeLogin(string account,Action<string,string> succeedAction,Action failAction)
		{
			 

			// Exactly one callback runs per finished request. succeedAction receives the third and
			// fourth colon-separated reply parts as username and password. failAction runs on a
			// network error, an empty reply, a non-OK status or fewer than four parts.
			WWWForm form = new WWWForm();
			form.AddField("timestamp", SystemTimeManager.GetTimeStampBeforeGetServerTime().ToString());

			// The "f" field is sent only when the package name is non-empty and AppInfoConfig has
			// an entry for it; otherwise the form simply lacks it.
			string appname = NativeCodeGlobalInterface.GetPackageName();
			if (appname != null && appname != "")
			{
				AppInfoConfig.AppInfo appInfo = ConfigManager.AppInfoConfig.GetAppByBundleID(appname.Trim());
				if (appInfo != null)
				{
					form.AddField("f", appInfo.FValue);
				}
			}
			form.AddField("thirdaccount", account);
			form.AddField("backinfo", "TouTiaoSDK");
			// Prefers the IP stored by FeiDouGetData and falls back to the device's own IP when
			// that has not run or stored nothing.
			string ip = LoginModel.Instance.ip;
			if (string.IsNullOrEmpty(ip))
			{
				ip = UnitySingletonPersistent<PlatformDevice>.Instance.GetIp();
			}
			
			
			// Uses the SDK-reported version first, otherwise the lowercased Android app version.
			string version = LoginModel.Instance.SDKData.version;
			if (string.IsNullOrEmpty(version))
			{
				version = com.bribevex.Common.Version.GetAndroidAppVersion().ToLower();
			}
			       
			form.AddField("ip", ip);
			form.AddField("appversion", version);
			form.AddField("gameid", ManagerMediator.ConfigManager.ChannelConfig.FeiDouThirdRegGameId);
		    // The device field is left out entirely when Platform is null or empty, whereas the
		    // other device fields below are always sent, lowercased.
		    if (!string.IsNullOrEmpty(UnitySingletonPersistent<PlatformDevice>.Instance.Platform))
		    {
		        form.AddField("device", UnitySingletonPersistent<PlatformDevice>.Instance.Platform.ToLower());
		    }

		    form.AddField("devicetype", UnitySingletonPersistent<PlatformDevice>.Instance.DeviceModel.ToLower());
		    form.AddField("deviceversion", UnitySingletonPersistent<PlatformDevice>.Instance.OperatingSystem.ToLower());			    
		    form.AddField("deviceudid", UnitySingletonPersistent<PlatformDevice>.Instance.Udid.ToLower());

				
				
			// The using declaration disposes the request when the coroutine ends, including at
			// every yield break below.
			using var request = UnityWebRequest.Post(ManagerMediator.ConfigManager.ChannelConfig.FeiDouServerBaseURL + "client.thirdreg.php", form);
			// Suspends the coroutine until the request completes, so everything after this runs on
			// a later frame.
			yield return request.Send();

			// Only transport failures are caught here; a response with an HTTP error status still
			// falls through and its body is parsed.
			if (request.isNetworkError)
			{
				LogManager.LogWarning("飞豆平台登陆失败", request.error);
				failAction();
				yield break;
			}

			var result = request.downloadHandler.text;
			// An empty body skips parsing and reaches the failAction call at the end.
			if (!"".Equals(result))
			{
				
				LogManager.LogWarning("register report");
				
				// Example: a reply of "ok:x:u1:p1" splits into four parts, passes the OK check
				// once uppercased and passes the length check, so succeedAction gets u1 and p1.
				string[] array = result.Split(new char[]
				{
					':'
				});
				if (array.Length == 0)
				{
					LogManager.LogWarning("飞豆平台注册失败，返回结果长度为0！");
					failAction();
					yield break;
				}
				if (!"OK".Equals(array[0].ToUpper()))
				{
					LogManager.LogWarning("飞豆平台注册失败，返回值不OK！");
					failAction();
					yield break;
				}
				if (array.Length < 4)
				{
					LogManager.LogWarning("飞豆平台注册失败，返回值虽然OK，但是解析出来的东西和它的文档不符！");
					failAction();
					yield break;
				}

				var username = array[2];
				var password = array[3];

				succeedAction(username,password);
				yield break;
 
			} 
			// Reached only when the reply body is empty.
			failAction();

		}

		/// <summary>
		/// 飞豆的启动汇报
		/// </summary>
		/// <returns></returns>
		public static IEnumerator FeiDouStartClientReport()
	    {

	        // The start report has no callbacks, so every outcome is only logged and the caller
	        // cannot tell success from failure.
	        WWWForm form = new WWWForm();
	        form.AddField("timestamp", SystemTimeManager.GetTimeStampBeforeGetServerTime().ToString());
	        string appname = NativeCodeGlobalInterface.GetPackageName();
	        if (appname != null && appname != "")
	        {
	            AppInfoConfig.AppInfo appInfo = ConfigManager.AppInfoConfig.GetAppByBundleID(appname.Trim());
	            if (appInfo != null)
	            {
	                form.AddField("f", appInfo.FValue);
	            }
	        }

			int gameId=ManagerMediator.ConfigManager.ChannelConfig.FeiDouThirdRegGameId ;
	        form.AddField("gameid", gameId);
	        if (!string.IsNullOrEmpty(UnitySingletonPersistent<PlatformDevice>.Instance.Platform))
	        {
	            form.AddField("device", UnitySingletonPersistent<PlatformDevice>.Instance.Platform.ToLower());
	        }

	        form.AddField("devicetype", UnitySingletonPersistent<PlatformDevice>.Instance.DeviceModel.ToLower());
	        form.AddField("deviceversion", UnitySingletonPersistent<PlatformDevice>.Instance.OperatingSystem.ToLower());
			form.AddField("deviceudid", UnitySingletonPersistent<PlatformDevice>.Instance.Udid.ToLower());

			string ip = LoginModel.Instance.ip;
			if (string.IsNullOrEmpty(ip))
			{
				ip = UnitySingletonPersistent<PlatformDevice>.Instance.GetIp();
			}
			
			
			string version = LoginModel.Instance.SDKData.version;
			if (string.IsNullOrEmpty(version))
			{
				version = com.bribevex.Common.Version.GetAndroidAppVersion().ToLower();
			}
			       
			form.AddField("ip", ip);
			form.AddField("appversion", version);
			        
			// The logged timestamp comes from a second read of the clock, not from the value
			// already placed in the form.
			LogManager.LogWarning("FeiDouStartClientReport.form:",
				"(", SystemTimeManager.GetTimeStampBeforeGetServerTime().ToString(), ")",
				"(", ip, ")",
				"(", ManagerMediator.ConfigManager.ChannelConfig.FeiDouThirdRegGameId, ")",
				"(", UnitySingletonPersistent<PlatformDevice>.Instance.DeviceModel.ToLower(), ")",
				"(", UnitySingletonPersistent<PlatformDevice>.Instance.OperatingSystem.ToLower(), ")",
				"(", UnitySingletonPersistent<PlatformDevice>.Instance.Udid.ToLower(), ")",
				"(", version, ")");
			


	        using var request = UnityWebRequest.Post(ManagerMediator.ConfigManager.ChannelConfig.FeiDouServerBaseURL + "client.starts.php", form);
	        yield return request.Send();
	        if (request.isNetworkError)
	        {
	            LogManager.LogWarning("飞豆平台启动汇报失败",request.error);
	            yield break;
	        }

	        var result = request.downloadHandler.text;
	        if (!"".Equals(result))
	        {
	            LogManager.LogWarning("start report",result);
	            string[] array = result.Split(new char[]
	            {
	                ':'
	            });
	            if (array.Length == 0)
	            {
	                LogManager.LogWarning("飞豆平台启动汇报失败，返回结果长度为0！");
	                yield break;
	            }

	            if (!"OK".Equals(array[0].ToUpper()))
	            {
	                LogManager.LogWarning("飞豆平台启动汇报失败，返回值不OK！");
	                yield break;
	            }

	            // The reply needs at least two parts, yet nothing after the status is read.
	            if (array.Length < 2)
	            {
	                LogManager.LogWarning("飞豆平台启动汇报失败，返回值虽然OK，但是解析出来的东西和它的文档不符！");
	                yield break;
	            }
	            LogManager.LogWarning("启动汇报");
	            yield break;
	        }
	    }
		
		/// <summary>
		/// 飞豆登录汇报
		/// </summary>
		/// <returns></returns>
		public static IEnumerator FeiDouLoginReport(string username,string password)
	    { 
			// logintype is both sent in the form and part of the signature, so changing it changes
			// sign.
			const int logintype=1; 
	        WWWForm form = new WWWForm();
			// The timestamp is kept in a local so that the same value goes into both the form and
			// the signature.
			string timestamp=SystemTimeManager.GetTimeStampBeforeGetServerTime().ToString();
	        form.AddField("timestamp", timestamp);
			int gameId=ManagerMediator.ConfigManager.ChannelConfig.FeiDouThirdRegGameId ;
	        form.AddField("gameid", gameId);
			LogManager.LogWarning("Login:gameId="+gameId);
			int serverid=ManagerMediator.ConfigManager.ChannelConfig.FeiDouThirdRegServerId;
			form.AddField("serverid", serverid);
	        form.AddField("username", username);
	        form.AddField("password", password);//使用飞豆返回的登陆密码
	        form.AddField("logintype", logintype);//游戏自有账号

	        if (!string.IsNullOrEmpty(UnitySingletonPersistent<PlatformDevice>.Instance.Platform))
	        {
	            form.AddField("device", UnitySingletonPersistent<PlatformDevice>.Instance.Platform.ToLower());
				LogManager.LogWarning("Login:device="+UnitySingletonPersistent<PlatformDevice>.Instance.Platform.ToLower());
	        }

	        form.AddField("devicetype", UnitySingletonPersistent<PlatformDevice>.Instance.DeviceModel.ToLower());
	        form.AddField("deviceversion", UnitySingletonPersistent<PlatformDevice>.Instance.OperatingSystem.ToLower());	        
			form.AddField("deviceudid", UnitySingletonPersistent<PlatformDevice>.Instance.Udid.ToLower());

			string ip = LoginModel.Instance.ip;
			if (string.IsNullOrEmpty(ip))
			{
				ip = UnitySingletonPersistent<PlatformDevice>.Instance.GetIp();
			}
			
			
			string version = LoginModel.Instance.SDKData.version;
			if (string.IsNullOrEmpty(version))
			{
				version = com.bribevex.Common.Version.GetAndroidAppVersion().ToLower();
			}
			       
			form.AddField("ip", ip);
			LogManager.LogWarning("Login:ip=" + ip);
			form.AddField("appversion", version);
			LogManager.LogWarning("Login:version="+version);
			// The key is never sent; it only enters the hash.
			string key=ManagerMediator.ConfigManager.ChannelConfig.FeiDouThirdRegKey;

			// The signature is the MD5 of timestamp, username, ip, gameId, serverid, password,
			// logintype and key joined in that order with no separators. Reordering, adding or
			// dropping a part changes the hash.
			string sign=StringUtils.GetMD5(""+ timestamp+username+ip+gameId+serverid+password+logintype+key);
			form.AddField("sign", sign);
			 
	        using var request = UnityWebRequest.Post(ManagerMediator.ConfigManager.ChannelConfig.FeiDouServerBaseURL + "local.login.php", form);

	        yield return request.Send();
	        if (request.isNetworkError)
	        {
	            LogManager.LogWarning("飞豆平台登录汇报失败",request.error);
	            yield break;
	        }

	        var result = request.downloadHandler.text;
	        if (!"".Equals(result))
	        {

	            LogManager.LogWarning("login report",result);
	            string[] array = result.Split(new char[]
	            {
	                ':'
	            });
	            if (array.Length == 0)
	            {
	                LogManager.LogWarning("飞豆平台登录汇报失败，返回结果长度为0！");
	                yield break;
	            }

	            if (!"OK".Equals(array[0].ToUpper()))
	            {
	                LogManager.LogWarning("飞豆平台登录汇报失败，返回值不OK！");
	                yield break;
	            }

	            // A valid reply must have at least six parts, but none of them is read; success
	            // produces no further log.
	            if (array.Length < 6)
	            {
	                LogManager.LogWarning("飞豆平台登录汇报失败，返回值虽然OK，但是解析出来的东西和它的文档不符！");
	                yield break;
	            }

	        }
	    }
		
		/// <summary>
		/// 飞豆登录取数据！
		/// </summary>
		/// <returns></returns>
		public static IEnumerator FeiDouGetData()
		{
			// Asks with type=ip and stores the second reply part in LoginModel.Instance.ip, which
			// the register, start and login coroutines then send.
			WWWForm form = new WWWForm();
			string timestamp=SystemTimeManager.GetTimeStampBeforeGetServerTime().ToString();
			form.AddField("timestamp", timestamp);
			int gameId=ManagerMediator.ConfigManager.ChannelConfig.FeiDouThirdRegGameId; //飞豆动态分配的应用程序ID/int是
			form.AddField("gameid", gameId);
			form.AddField("ip","127.0.0.1");//用户实际登陆ip，如果不是通过服务器的接口登录，可以填写为127.0.0.1/str是
			form.AddField("type","ip"); //ip/拿ip，不然我们通过这个拿到的数据没啥用啊/str ip是
		
			string appname = NativeCodeGlobalInterface.GetPackageName();
			LogManager.LogWarning("get data packageName:",appname);
			if (!string.IsNullOrEmpty(appname) )
			{
				
				AppInfoConfig.AppInfo appInfo = ConfigManager.AppInfoConfig.GetAppByBundleID(appname.Trim());
				
				LogManager.LogWarning("get data packageName:",appInfo);
				if (appInfo != null)
				{
					LogManager.LogWarning("get data f:",appInfo.FValue);
					form.AddField("f", appInfo.FValue);
					LogManager.LogWarning("Login:timestamp="+timestamp);
				}
			}
				
			 
		
			
			// Posted to the client.getdata.php endpoint at the same base URL as the other
			// coroutines.
			using var request = UnityWebRequest.Post(ManagerMediator.ConfigManager.ChannelConfig.FeiDouServerBaseURL + "client.getdata.php", form);
			yield return request.Send();
			if (request.isNetworkError)
			{
				LogManager.LogWarning("飞豆平台获取数据失败",request.error);
				yield break;
			}
		
			var result = request.downloadHandler.text;
			if (!"".Equals(result))
			{
				
				LogManager.LogWarning("getdata ",result);
				string[] array = result.Split(new char[]
				{
					':'
				});
				if (array.Length == 0)
				{
					LogManager.LogWarning("飞豆平台获取数据失败，返回结果长度为0！");
					yield break;
				}
				if (!"OK".Equals(array[0].ToUpper()))
				{
					LogManager.LogWarning("飞豆平台获取数据失败，返回值不OK！");
					yield break;
				}
				if (array.Length < 2)
				{
					LogManager.LogWarning("飞豆平台获取数据失败，返回值虽然OK，但是解析出来的东西和它的文档不符！");
					yield break;
				}
				// Example: a reply of "OK:x" sets ip to "x". Any failure path leaves the previous
				// value in place.
				LoginModel.Instance.ip=array[1];
		
			}
		
		}

	  

		/// <summary>
		/// 渠道SDK定义的预编译信息
		/// </summary>
		public struct ChannelSDK
		{
			/// <summary>
			/// The precompile define symbol for a channel, returned by GetChannelSDKDefineSymbol.
			/// </summary>
			public string DefineSymbol;

			public ChannelSDK(string defineSymbol)
			{
				DefineSymbol = defineSymbol;
				
			}
		}
	}
}
