using System.Collections.Generic;
using com.bribevex.Context.UI;

namespace com.bribevex.Context.Game.GuangBo
{
    /// <summary>
    /// 公告的定义
    /// </summary>
    public static class GuangBoDefine
    {
        /// <summary>
        /// 公告频道
        /// </summary>
        public enum GuangBoChannelType
        {
            /// <summary>
            /// 全服：任何界面都播
            /// </summary>
            All = 0,

            /// <summary>
            /// 普通：默认频道的公告
            /// </summary>
            normal = 1,
        }

        /// <summary>
        /// 客户端公告（client_guangbo表的Id）
        /// </summary>
        public enum ClientGuangBoType
        {
        }

        /// <summary>
        /// 有专属频道的界面：频道 → 界面，不在这里的界面播全服频道
        /// </summary>
        public static readonly Dictionary<GuangBoChannelType, List<UIDefine.Name>> sGuangBoUIDic =
            new Dictionary<GuangBoChannelType, List<UIDefine.Name>>();
    }
}
