// Stand-in for the TuoKe ad SDK's plug-in (the ad network of the "cn.word.idiom.tk" package), behind IADSDKManager:
// it shows no ad (see AdNetworkStandIn); IdiomSDKManager marks itself initialised right after its init.
namespace com.bribevex.ChannelSDK
{
    public class TuoKeADManager : AdNetworkStandIn
    {
        protected override string NetworkName
        {
            get { return "TuoKe"; }
        }
    }
}
