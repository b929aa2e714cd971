/*
 * View for the withdrawal-record panel; its only own member is the Quit close button injected from
 * Panel/Close, and its post-show setup is left to the base view.
 */
using com.bribevex.Common;
using com.bribevex.SDK.UI;

namespace com.bribevex.Context.Game.MainLogic
{
    /// <summary>
    /// 红包提现记录UIView
    /// </summary>
    public class RedPacketTiXianJiLuUIView : MainLogicBaseUIView
    {

        /// <summary>
        /// 关闭界面按钮
        /// </summary>
        [AutoUIInject("Panel/Close")]
        public EventTriggerListener Quit; 

        /// <summary>
        /// 初始化界面后的方法
        /// </summary>
        protected override void InitAfterShow()
        {
            base.InitAfterShow();
        }
    }
}
