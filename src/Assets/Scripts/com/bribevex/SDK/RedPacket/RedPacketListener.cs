/*
 * Implemented by RedPacketListenerCustom, which RedPacket.Init passes to the manager.
 */
namespace com.bribevex.SDK.RedPacket
{
    /// <summary>
    /// 红包SDK的回调：初始化成功、玩家点开等待中的红包
    /// </summary>
    public interface RedPacketListener
    {
        void onInitSuccess();

        void onOpen();
    }
}
