namespace com.bribevex.SDK.RedPacket
{
    /// <summary>
    /// 刷新红包按钮的参数
    /// </summary>
    public class RedPacketButtonParameter
    {
        /// <summary>
        /// 有红包时是否播放红包动画
        /// </summary>
        public bool IsCanPlayRedPacketAnimation;

        /// <summary>
        /// 是否刷新按钮
        /// </summary>
        public bool IsRefreshButton;
    }
}
