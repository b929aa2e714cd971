/*
 * A vertical banner placement. Only Center, with value zero, is defined.
 */
namespace com.bribevex.ChannelSDK.Data
{
    /// <summary>
    /// 广告在屏幕上的纵向位置（相对屏幕中心的y偏移）
    /// </summary>
    public enum BannerLocation
    {
        Center = 0,
    }
}
