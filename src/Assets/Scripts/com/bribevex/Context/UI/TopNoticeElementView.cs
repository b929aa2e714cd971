/*
 * Declares the icon, border, faction, name, VIP, content and join-listener references that are
 * marked for automatic UI injection on a top notice element.
 */
using com.bribevex.SDK.UI;
using DG.Tweening;
using UnityEngine;
using com.bribevex.Common;
using UnityEngine.UI;

namespace com.bribevex.Context.UI
{
    public class TopNoticeElementView : AutoInjectUI
    {
        [AutoUIInject] public Image img_icon;
        [AutoUIInject] public Image img_border;
        [AutoUIInject] public Image img_zhenYing;
        [AutoUIInject] public Text txt_name;
        [AutoUIInject] public Text txt_vip;
        [AutoUIInject] public Text txt_content;
        [AutoUIInject] public EventTriggerListener JionButton;

        public void InitUiInfo(string conent)
        {
        }
    }
}
