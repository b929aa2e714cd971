/*
 * Handles red-packet callbacks from the SDK listener. On init, it asks both the main and hall UIs
 * to refresh their red-packet buttons without the opening effect. On open, the player's first red
 * packet is granted directly, and a saved flag makes that a one-time path. Later opens need a
 * rewarded video, and only its success callback updates counters, saves data and opens the packet.
 */
using com.bribevex.ChannelSDK;
using com.bribevex.Common;
using com.bribevex.Context.Game.MainLogic;
using com.bribevex.Context.Game.Activity;
using com.bribevex.nativecode;
using UnityEngine;
namespace com.bribevex.SDK.RedPacket
{
    public class RedPacketListenerCustom : RedPacketListener
    {
    
        public void onInitSuccess()
        {
            Singleton<MainLogicSignalManager>.Instance.ViewSignalManager.MainUIRedPacketRefreshSignal.Dispatch(new RedPacketButtonParameter()
            {
                IsCanPlayRedPacketAnimation = false,
                IsRefreshButton = true,
            });
            Singleton<MainLogicSignalManager>.Instance.ViewSignalManager.HallUIRedPacketRefreshSignal.Dispatch(new RedPacketButtonParameter()
            {
                IsCanPlayRedPacketAnimation = false,
                IsRefreshButton = true,
            });
        }
        public void onOpen()
        {   
            if (!MainLogicModel.Instance.Role.FirstRedPackageIsGet)
            {
                RedPacketManager.Instance.OpenRedPacket();
                MainLogicModel.Instance.Role.FirstRedPackageIsGet = true;
                MainLogicModel.Instance.SaveData();
            }
            else
            {
                if (IdiomSDKManager.isVideoReady())
                {
                    IdiomSDKManager.showVideo(this.showVideoSuccess, this.showVideoFail);
                }
                else
                {
                    // With no video ready, a load is requested and the packet is not opened,
                    // except in debug builds, where the reward is granted at once as if the video
                    // had played.
                    IdiomSDKManager.loadVideo();
                    if (NativeCodeGlobalInterface.IsDebug())
                    {
                        this.showVideoSuccess();
                    }
                }
            }
           
        }
        private void showVideoSuccess()
        {
            MainLogicModel.Instance.LastShowInterstitalAdTime = ManagerMediator.SystemTimeManager.ServerTime;
            ActivityModel.Instance.OpenRedPacketCount++;
            ActivityModel.Instance.LastGetChouJiangTime = ManagerMediator.SystemTimeManager.ServerTime;
            ActivityModel.Instance.SaveData();
            ActivityModel.Instance.SetChouJiangNums();
            // The phone red point refreshes whenever the open count reaches a multiple of the
            // configured number; with a setting of 5 that happens at 5, 10, 15 and so on.
            if (ActivityModel.Instance.OpenRedPacketCount % ManagerMediator.ConfigManager.GameConstantsConfig.PHONE_EVERYDAY_OPEN_RED_PACKET_NUM == 0)
            {
                Singleton<MainLogicSignalManager>.Instance.ViewSignalManager.MainRefreshPhoneRedPointSignal.Dispatch();
            }
            RedPacketManager.Instance.OpenRedPacket();
            AllSDKManager.RewardReport("rewardSuccess", "openRedPacket");
        }
        private void showVideoFail()
        {
           
        }
    }
}
