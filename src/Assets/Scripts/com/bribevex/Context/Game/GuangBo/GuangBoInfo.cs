/*
 * Holds one broadcast entry. For client broadcasts, the channel and the text come from the
 * client_guangbo row whose key is ClientGuangBoType. TopNoticeObject only carries a content
 * string.
 */
using com.bribevex.Common;

namespace com.bribevex.Context.Game.GuangBo
{
    /// <summary>
    /// 一条公告：客户端公告的内容和频道来自client_guangbo表
    /// </summary>
    public class GuangBoInfo
    {
        public readonly bool IsClientGuangBo;
        public readonly GuangBoDefine.ClientGuangBoType ClientGuangBoType;

        /// <summary>
        /// 是否受游戏资讯公告开关控制（LoginModel.IsGuangBoShow）
        /// </summary>
        public readonly bool IsCanControl;

        public GuangBoInfo(bool isClientGuangBo, GuangBoDefine.ClientGuangBoType clientGuangBoType, bool isCanControl)
        {
            IsClientGuangBo = isClientGuangBo;
            ClientGuangBoType = clientGuangBoType;
            IsCanControl = isCanControl;
        }

        private TableTemplateClientGuangbo TableRow
        {
            get
            {
                TableTemplateClientGuangbo row;
                // The row is looked up again on every access; a missing key leaves row null.
                TableTemplateClientGuangbo.sClientGuangBoDic.TryGetValue(ClientGuangBoType, out row);
                return row;
            }
        }

        public GuangBoDefine.GuangBoChannelType GuangBoChannelType
        {
            // Without a row the channel falls back to All and Content below is empty, so an
            // unknown type never throws here.
            get { return null != TableRow ? TableRow.GuangBoChannelType : GuangBoDefine.GuangBoChannelType.All; }
        }

        public string Content
        {
            get { return null != TableRow ? TableRow.Content : string.Empty; }
        }
    }

    /// <summary>
    /// 顶部通知
    /// </summary>
    public class TopNoticeObject
    {
        public string Content;
    }
}
