/*
 * The contract each ad platform implementation fulfils, grouped into rewarded video, banner,
 * interstitial and native ads. Each group pairs load calls with ready checks and show calls, so
 * callers can ask whether an ad is ready before showing it. Success and failure come back through
 * the Action callbacks.
 */
namespace com.bribevex.ChannelSDK
{
    /// <summary>
    /// 广告SDK的接口：IdiomSDKManager按包名选一个广告平台的实现（TopOn或拓客）
    /// </summary>
    public interface IADSDKManager
    {
        /// <summary>
        /// 初始化广告SDK
        /// </summary>
        void InitSDK();

        #region 激励视频

        void loadVideo();

        bool isVideoReady();

        /// <summary>
        /// 展示激励视频，看完回调successfunc，失败回调failfunc
        /// </summary>
        void showVideo(System.Action successfunc, System.Action failfunc);

        void cleanVideoAD();

        #endregion

        #region banner

        void loadBannerAd();

        bool readyBannerAd();

        void showBannerAd();

        void showBannerAdRect();

        void reshowBannerAd();

        void hideBannerAd();

        void removeBannerAd();

        #endregion

        #region 插屏

        void loadInterstitialAd(System.Action loadsuccess);

        bool readyInterstitialAd();

        void showInterstitialAd(System.Action showsuccess);

        #endregion

        #region 原生

        void loadNative();

        /// <summary>
        /// This overload takes a callback for a finished load, like the interstitial load.
        /// </summary>
        void loadNative(System.Action loadsuccess);

        bool readyNative();

        void showNative();

        /// <summary>
        /// Besides the fixed top and bottom variants, native ads can be placed at an explicit
        /// vertical position.
        /// </summary>
        void showNative(int posy);

        void showNativeDown();

        void showNativeTop();

        void cleanNative();

        #endregion
    }
}
