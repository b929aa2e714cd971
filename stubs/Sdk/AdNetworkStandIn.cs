// Stand-in for what the ad network SDKs behind IADSDKManager (TopOn, TuoKe) have in common: the ad network can't be
// had, so no ad is ever shown. A rewarded video is ready once loaded and reports, through the success callback on
// the next frame, that it was watched to the end (the network keeps the next one ready); banners, interstitials
// and natives load (and are then ready) and show nothing. Their callbacks come back on a later frame, as the
// native plug-ins' callbacks do.
using System;
using com.bribevex.SDK;
using UnityEngine;

namespace com.bribevex.ChannelSDK
{
    public abstract class AdNetworkStandIn : IADSDKManager
    {
        private bool _videoLoaded;
        private bool _bannerLoaded;
        private bool _interstitialLoaded;
        private bool _nativeLoaded;

        /// <summary>The ad network's name, for the log.</summary>
        protected abstract string NetworkName { get; }

        public virtual void InitSDK()
        {
            Log("init, app id " + SDKConfig.AppID);
        }

        public void loadVideo()
        {
            _videoLoaded = true;
        }

        public bool isVideoReady()
        {
            return _videoLoaded;
        }

        public void showVideo(Action successfunc, Action failfunc)
        {
            if (!_videoLoaded)
            {
                Log("rewarded video not loaded");
                NextFrame(failfunc);
                return;
            }
            Log("rewarded video watched to the end");
            NextFrame(successfunc);
        }

        public void cleanVideoAD()
        {
            _videoLoaded = false;
        }

        public void loadBannerAd()
        {
            _bannerLoaded = true;
        }

        public bool readyBannerAd()
        {
            return _bannerLoaded;
        }

        public void showBannerAd()
        {
        }

        public void showBannerAdRect()
        {
        }

        public void reshowBannerAd()
        {
        }

        public void hideBannerAd()
        {
        }

        public void removeBannerAd()
        {
            _bannerLoaded = false;
        }

        public void loadInterstitialAd(Action loadsuccess)
        {
            _interstitialLoaded = true;
            NextFrame(loadsuccess);
        }

        public bool readyInterstitialAd()
        {
            return _interstitialLoaded;
        }

        public void showInterstitialAd(Action showsuccess)
        {
            if (!_interstitialLoaded)
            {
                return;
            }
            _interstitialLoaded = false;
            Log("interstitial: nothing shown");
            NextFrame(showsuccess);
        }

        public void loadNative()
        {
            _nativeLoaded = true;
        }

        public void loadNative(Action loadsuccess)
        {
            _nativeLoaded = true;
            NextFrame(loadsuccess);
        }

        public bool readyNative()
        {
            return _nativeLoaded;
        }

        public void showNative()
        {
        }

        public void showNative(int posy)
        {
        }

        public void showNativeDown()
        {
        }

        public void showNativeTop()
        {
        }

        public void cleanNative()
        {
            _nativeLoaded = false;
        }

        protected void Log(string message)
        {
            Debug.Log("[" + NetworkName + "] " + message);
        }

        /// <summary>Runs the callback on the next frame, as the plug-in's callback arrives.</summary>
        protected static void NextFrame(Action callback)
        {
            SdkCallbacks.NextFrame(callback);
        }
    }
}
