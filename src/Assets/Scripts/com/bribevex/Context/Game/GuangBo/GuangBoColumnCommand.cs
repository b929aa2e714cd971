/*
 * Handles the broadcast column signal: the injected Content goes into the column's text and the
 * column is shown.
 */
using com.bribevex.Common;
using com.bribevex.Context.UI;
using com.bribevex.SDK;
using UnityEngine.UI;

namespace com.bribevex.Context.Game.GuangBo
{
    /// <summary>
    /// 公告栏播放一条公告：内容放进公告栏的文字，显示公告栏（播完由GuangBoModel隐藏）
    /// </summary>
    public class GuangBoColumnCommand : CommandBase
    {
        [Inject]
        public string Content { get; set; }

        public override void Execute()
        {
            var column = Singleton<UIModel>.Instance.GuangBoColumn;
            // The search includes inactive children, so the Text is found while the column is
            // still hidden; if there is none, SetText returns and only the column is shown.
            LanguageManager.SetText(column.GetComponentInChildren<Text>(true), Content);
            GameObjectHelper.SetActiveSilent(column, true);
        }
    }
}
