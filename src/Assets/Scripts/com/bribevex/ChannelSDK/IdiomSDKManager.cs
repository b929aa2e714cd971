/*
 * Acts as a static front for ads: InitSDK picks one IADSDKManager implementation, and every load,
 * show, hide, ready and clean call is forwarded to it. Each method first returns early, or returns
 * false, when isInit is false, and load, show and ready calls do the same when IsShowAD is off, so
 * _manager is not touched before it exists. InitSDK must run first. It sets isInit only when
 * platform is TouTiao or the package is cn.word.idiom.tk; otherwise the methods stay no-ops until
 * isInit is set elsewhere. Shared static flags and load timestamps drive banner gating, banner
 * retries and throttling of video reloads.
 */
using System;
using com.bribevex.nativecode;
using UnityEngine;
using com.bribevex.Common;
using com.bribevex.Context.UI;
using IFix.Core;
using IFix;
using com.bribevex.Context.Game.Login;
using com.bribevex.SDK;
using System.Web;

using UnityEngine.UI;



namespace com.bribevex.ChannelSDK
{
    public class IdiomSDKManager
    {
        /// <summary>
        /// Null until InitSDK runs; the isInit checks keep callers from using it earlier as long as
        /// isInit is only set after InitSDK.
        /// </summary>
        private static IADSDKManager _manager;

        /// <summary>
        /// Platform codes are compared by string value. platform starts as TopOn, which enables
        /// banners and the screen-ratio check in InitSDK but does not by itself set isInit.
        /// </summary>
        static string TouTiao="1";
        static string TopOn="2";
        static string platform=TopOn;

        /// <summary>
        /// 初始化
        /// </summary>
        private static void InitID()
        {

            SDKConfig.InitID();
 
        }

        /// <summary>
        /// Set true inside InitSDK only for the TouTiao platform or the tk package, or by outside
        /// code; every forwarding method checks it.
        /// </summary>
        public static bool isInit=false;
        public static bool haveShowCompleteVideo=false;
        /// <summary>
        /// Decided in InitSDK; when false, every banner method returns at once, including remove
        /// and hide.
        /// </summary>
        public  static bool canShowBanner= true;
        public  static bool canMaskWord= false;
        
        /// <summary>
        /// A master switch read by the load, show and ready methods. The clean, remove and hide
        /// methods ignore it, so ads can still be torn down after it is turned off.
        /// </summary>
        public static bool IsShowAD=true;

        public static string GetRedPackageName()
        {
            return SDKConfig.GetRedPackageName();
        }

        /// <summary>
        /// Returns 100 in every case.
        /// </summary>
        public static int GetRedValue()
        {
            NativeCodeGlobalInterface.GetPackageName();
            return 100;
        }
        /// <summary> 
        /// 初始化广告
        /// </summary>
        public static void InitSDK()
        {
         
            if(platform==TouTiao)
            {
                canShowBanner=false;
            }
            else
            {
                canShowBanner=true;
                // With a 1080x1920 portrait screen, height/width is about 1.78, which is not above
                // 1.833, so canMaskWord becomes true. With 1080x2340 it is about 2.17, and
                // canMaskWord keeps its current value.
                float defRatio=1.833f;
                if(!(Screen.height/(float)Screen.width>defRatio))
                {
                    canMaskWord=true;
                }
            }
            string package=NativeCodeGlobalInterface.GetPackageName();
            // Only this exact package gets TuoKeADManager; every other package, including an empty
            // name, gets TopOnADManager.
            if(package=="cn.word.idiom.tk")
            {
                _manager=new TuoKeADManager();   
            }   
            else
            {
                _manager=new TopOnADManager();   
            }
            // IDs are set through SDKConfig before the chosen manager's own InitSDK runs.
            InitID();
            _manager.InitSDK();
            // This is the only place InitSDK sets isInit and preloads. Under the default TopOn
            // platform with any other package, initLoad is not reached here.
            if(platform==TouTiao||package=="cn.word.idiom.tk")
            {
                isInit = true;
                initLoad();
            }
            // Runs whatever platform or package was chosen.
            IOSNotificationManager.Init();
        }

        public static void initLoad()
        {
            if(!isInit)
            {
                return ;
            }

            // Preloads each ad type only if it is not already ready, so calling initLoad again
            // does not queue duplicate loads for ready ads.
            if(!_manager.isVideoReady())
            {
                loadVideo();
            }
            if(!readyInterstitialAd())
            {
                loadInterstitialAd(null);
            }
            if(!readyNative())
            {
                 loadNative();
            }
            // The banner comes last, so this early return still leaves video, interstitial and
            // native loading under way.
            if(ConfigManager.AppInfoConfig.IsNextVersion())
            {
                return;
            }
            if(!readyBannerAd())
            {
                loadBannerAd();
            }       
        }


       /// <summary>
        /// 加载视频广告
        /// </summary>
        public static void  loadVideo()
        {
            if(!IsShowAD)
            {
                return;
            }

            if(!isInit)
            {
                return ;
            }

            _manager.loadVideo();

               
            // Records when the last load was requested; reloadVideo compares against it to
            // throttle repeats.
            _loadRewardVideoTime=Time.time;
        }

        /// <summary>
        /// The minimum gap, in seconds of Time.time, between video loads triggered by reloadVideo.
        /// </summary>
        private static float _checkReloadRewardVideoTime=50f;
        private static float _loadRewardVideoTime=0f;
        private static float _loadBannerTime=0f;

        public static void reloadVideo()
        {
            if(!IsShowAD)
            {
                return;
            }

            if(!isInit)
            {
                return ;
            }
            if(_manager.isVideoReady())
            {
                
               
                return;
            }
 
            
            // Example: after loadVideo at t=100, a reloadVideo at t=140 does nothing because 40 is
            // not above 50, while one at t=151 reloads. Since _loadRewardVideoTime starts at 0, a
            // reloadVideo before any load acts only once Time.time exceeds 50.
            if(Time.time-_loadRewardVideoTime>_checkReloadRewardVideoTime)
            {
                loadVideo();
            }    
        }

        /// <summary>
        /// 展示视频广告
        /// </summary>
        public static void showVideo(System.Action successfunc,System.Action failfunc = null)
        {
            if(!IsShowAD)
            {
                return;
            }

            if(!isInit)
            {
                return ;
            }
            // The callbacks are handed to the manager, and neither runs when a guard above returns
            // early.
            _manager.showVideo(successfunc,failfunc);

        }


        public static bool isVideoReady()
        {
            if(!IsShowAD)
            {
                return false;
            }

            bool flag;

            if(!isInit)
            {
               flag=false;
            }
            else
            {
                flag=_manager.isVideoReady();
            }
           LogManager.LogWarning("Developer isReady video...."+flag.ToString());
           // Prompts the player whenever the video is not ready, including before initialization;
           // the IsShowAD early return shows no prompt.
           if(!flag )
           {
               Singleton<UISignalManager>.Instance.ShowPromptSignal.Dispatch("视频还没有准备好, 稍后再试");
           }
            return flag;
        }

        public static void cleanVideoAD()
        {
            if(!isInit)
            {
                return ;
            }
           LogManager.LogWarning("Developer cleanad ....");
            _manager.cleanVideoAD();
        }

        /// <summary>
        /// 加载banner广告
        /// </summary>
        public static void loadBannerAd()
        {
            
                         
            if(!IsShowAD)
            {
                return;
            }
            
            
            if(!canShowBanner )
            {
                return;
            }
            if(!isInit)
            {
                return ;
            }
             
              
                    _manager.loadBannerAd();
             
            _loadBannerTime=Time.time;     
            
            // Ten seconds after each load, the banner is checked again. If it is still not ready,
            // reloadBnner removes it and loads it again, which schedules another check. Retries
            // therefore repeat every 10 seconds until the banner is ready or a guard stops
            // loadBannerAd.
            ManagerMediator.TaskQueueManager.DelayAction(
                        ()=>
                        {
                           
                            if(!IdiomSDKManager.readyBannerAd())
                            {
                                IdiomSDKManager.reloadBnner();
                                 
                            }
                        },10f);

        }		
        
        public static void reloadBnner()
        {
            // Removes before loading so that a banner which never became ready is torn down before
            // the new request.
            IdiomSDKManager.removeBannerAd();
            IdiomSDKManager.loadBannerAd();
        }
        
        /// <summary>
        /// 展示banner广告
        /// </summary>
        public static void showBannerAd()
        {
            if(!IsShowAD)
            {
                return;
            }
                          
            if(!canShowBanner )
            {
                return;
            }

            if(!isInit)
            {
                return ;
            }
            
            _manager.showBannerAd();
        }

        /// <summary>
        /// 展示banner广告
        /// </summary>
        public static void showBannerAdRect()
        {
            if(!IsShowAD)
            {
                return;
            }
            if(!canShowBanner )
            {
                return;
            }
            if(!isInit)
            {
                return ;
            }
            
			_manager.showBannerAdRect();
        }

		
		  /// <summary>
        /// 移除banner
        /// </summary>
        public static void removeBannerAd()
        {
                        
            if(!canShowBanner )
            {
               return ;
            }
            if(!isInit)
            {
                return ;
            }
            _manager.removeBannerAd();
        }

        /// <summary>
        /// 隐藏banner
        /// </summary>
        public static void hideBannerAd()
        {
                         
            if(!canShowBanner )
            {
                return;
            }


            if(!isInit)
            {
                return ;
            }
            _manager.hideBannerAd();
        }
         /// <summary>
        /// 展示banner广告
        /// </summary>
        public static void reshowBannerAd()
        {
            
            if(!IsShowAD)
            {
                return;
            }
                          
            if(!canShowBanner )
            {
                return;
            }
             if(!isInit)
            {
                return ;
            }
            
            _manager.reshowBannerAd();
        }

        public static bool readyBannerAd()
        {
            if(!IsShowAD)
            {
                return false;
            }
                          
            if(!canShowBanner )
            {
                return false;
            }
             if(!isInit)
            {
                return false;
            }
            return _manager.readyBannerAd();
        }

        /// <summary>
        /// 加载插屏广告
        /// </summary>
        public static void loadInterstitialAd(System.Action loadsuccess = null)
        {
            if(!IsShowAD)
            {
                return;
            }
            if(!isInit)
            {
                return ;
            }
            // loadsuccess may be null, as initLoad passes it; what is done with it is up to the
            // manager.
            _manager.loadInterstitialAd(loadsuccess);
          
        }

        /// <summary>
        /// 展示插屏广告
        /// </summary>
        public static void showInterstitialAd(System.Action showsuccess)
        {

            if(!isInit)
            {
                return ;
            }

            if(!IsShowAD)
            {
                return;
            }
            // showsuccess is passed through and is never called when either guard returns early.
            _manager.showInterstitialAd(showsuccess);
        }




        /// <summary>
        /// 展示插屏广告
        /// </summary>
        public static void showInterstitalAdNow()
        {

            if(!isInit)
            {
                return ;
            }
            if(!IsShowAD)
            {
                return;
            }
            // Behaves like showInterstitialAd without a callback.
            _manager.showInterstitialAd(null);
        }
        public static bool readyInterstitialAd()
        {
            if(!IsShowAD)
            {
                return false;
            }
            if(!isInit)
            {
                return false;
            }
            return _manager.readyInterstitialAd();
        }
        /// <summary>
        /// 加载原生广告
        /// </summary>
        public static void loadNative()
        {
            if(!IsShowAD)
            {
                return;
            }
            if(!isInit)
            {
                return ;
            }
            _manager.loadNative();
        }

        /// <summary>
        /// 加载原生广告
        /// </summary>
        public static void loadNative(System.Action loadsuccess)
        {
            if(!IsShowAD)
            {
                return;
            }
            if(!isInit)
            {
                return ;
            }
            // Same guards as the overload without a callback; loadsuccess goes to the manager's
            // matching overload.
            _manager.loadNative(loadsuccess);
        }

        /// <summary>
        /// 展示原生广告
        /// </summary>
        public static void showNative()
        {
             if(!IsShowAD)
            {
                return;
            }


            if(!isInit)
            {
                return ;
            }
            Debug.Log("Developer show native....");
            _manager.showNative();

        }

        /// <summary>
        /// 展示原生广告
        /// </summary>
        public static void showNative(int posy)
        {
             if(!IsShowAD)
            {
                return;
            }

            if(!isInit)
            {
                return ;
            }
            Debug.Log("Developer show native....");
            // posy is passed to the manager unchanged.
            _manager.showNative(posy);

        }

        public static bool isShowNative=false;
        /// <summary>
        /// 展示原生广告
        /// </summary>
        public static void showNativeDown()
        {
            if(!IsShowAD)
            {
                return;
            }


            if(!isInit)
            {
                return ;
            }
            Debug.Log("Developer show native down....");
            _manager.showNativeDown();

        }

        /// <summary>
        /// 展示原生广告
        /// </summary>
        public static void showNativeTop()
        {
             if(!IsShowAD)
            {
                return;
            }
            if(!isInit)
            {
                return ;
            }
            Debug.Log("Developer show native top....");
            _manager.showNativeTop();

        }


        public static bool readyNative()
        {
            if(!IsShowAD)
            {
                return false;
            }
            if(!isInit)
            {
                return false;
            }
            return _manager.readyNative();
        }

         public static void cleanNative()
        {
            if(!isInit)
            {
                return ;
            }
            Debug.Log("Developer cleanView native....");
            // Skips the IsShowAD check, so native ads are cleared even when ads are switched off.
            _manager.cleanNative();

        }
         /// <summary>
        /// 关闭所有广告
        /// </summary>
        public static void CloseAllAD()
        {
            // Clears native ads and only hides the banner rather than removing it; video and
            // interstitial ads are left alone.
            cleanNative();
            hideBannerAd();
            
        }
  
    }

}
