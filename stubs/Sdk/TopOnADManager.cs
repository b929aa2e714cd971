// Stand-in for the TopOn ad SDK's plug-in (the ad network of the main package), behind IADSDKManager: it shows no
// ad (see AdNetworkStandIn). Its init answers on the next frame through the SDK's init callback, which marks
// IdiomSDKManager initialised and loads the first ads.
namespace com.bribevex.ChannelSDK
{
    public class TopOnADManager : AdNetworkStandIn
    {
        protected override string NetworkName
        {
            get { return "TopOn"; }
        }

        public override void InitSDK()
        {
            base.InitSDK();
            NextFrame(OnInitSuccess);
        }

        /// <summary>TopOn's init callback.</summary>
        private void OnInitSuccess()
        {
            Log("init success");
            IdiomSDKManager.isInit = true;
            IdiomSDKManager.initLoad();
        }
    }
}
