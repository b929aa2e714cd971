/*
 * View for the red-packet popup, exposing the two button listeners bound by path; InitAfterShow
 * adds nothing beyond the base setup.
 */
using com.bribevex.Common;
using com.bribevex.SDK.UI;
using UnityEngine;
using UnityEngine.UI;

namespace com.bribevex.Context.Game.MainLogic
{
    public class PassRedPacketUIView : MainLogicBaseUIView
    {
        [AutoUIInject("GoToAnswer")]
        public EventTriggerListener GoToAnswer;

        [AutoUIInject("GetRedPacket")]
        public EventTriggerListener GetRedPacket;

        protected override void InitAfterShow()
        {
            base.InitAfterShow();
        }
    }
}
