/*
 * Withdrawal panel view plus its per-amount element. The panel keeps four preset amounts.
 * SelectMoneyEvent stores the chosen amount in SelectMoneyNum and lets each RedPacketTiXianMoney
 * element show itself as selected or not. InitAfterShow selects the first amount and writes the
 * balance read from RedPacketManager, which SetMoney later replaces.
 */
using com.bribevex.Common;
using com.bribevex.Context.UI;
using com.bribevex.SDK;
using com.bribevex.SDK.UI;
using UnityEngine;
using UnityEngine.UI;
using RedPacket = com.bribevex.SDK.RedPacket;

namespace com.bribevex.Context.Game.MainLogic
{
    /// <summary>
    /// 红包提现UIView
    /// </summary>
    public class RedPacketTiXianUIView : MainLogicBaseUIView
    {
        /// <summary>
        /// 关闭界面按钮
        /// </summary>
        [AutoUIInject("Panel/Back")]
        public EventTriggerListener Quit;

        /// <summary>
        /// 提现按钮
        /// </summary>
        [AutoUIInject("Panel/TiXianPanel/TiXianBtn")]
        public EventTriggerListener TiXianBtn; 
        
        /// <summary>
        /// 提现记录按钮
        /// </summary>
        [AutoUIInject("Panel/CurMoney/TiXian")]
        public EventTriggerListener TiXianJiLu;

        /// <summary>
        /// 当前金额
        /// </summary>
        [AutoUIInject("Panel/CurMoney/Money")]
        public Text Money;

        /// <summary>
        /// 金额
        /// </summary>
        [AutoUIInject("Panel/TiXianPanel/Moneys/Money?", 0, 4)]
        public RedPacketTiXianMoney[] Moneys;

        /// <summary>
        /// 金额
        /// </summary>
        [AutoUIInject("Panel/TiXianPanel/Moneys/Money?", 0, 4)]
        public EventTriggerListener[] SelectMoney;

        /// <summary>
        /// Starts at 100, the first preset, matching the selection InitAfterShow makes.
        /// </summary>
        public int SelectMoneyNum = 100;
        /// <summary>
        /// Indexed in step with Moneys and SelectMoney; an index above 3 throws
        /// IndexOutOfRangeException in SelectMoneyEvent.
        /// </summary>
        int[] _moneys = new[] {100,200,300,500};
        /// <summary>
        /// 初始化界面后的方法
        /// </summary>
        protected override void InitAfterShow()
        {
            base.InitAfterShow();
            SelectMoneyEvent(0);
            // The label is built from the manager's playerMoney once per show; later changes
            // arrive through SetMoney.
            Money.text ="当前余额："+ RedPacket.RedPacketManager.Instance.playerMoney;
        }

        public void SelectMoneyEvent(int index)
        {
            // For example, index 2 sets SelectMoneyNum to 300, and the loop calls Refresh(true) on
            // Moneys[2] and Refresh(false) on every other element.
            SelectMoneyNum = _moneys[index];
            for(int i=0;i< Moneys.Length;i++)
            {
                Moneys[i].Refresh(i==index);
            }
        }

        /// <summary>
        /// 刷新金币
        /// </summary>
        public void SetMoney(float money)
        {
            Money.text ="当前余额："+money;
        }
    }
    /// <summary>
    /// 提现弹窗金额
    /// </summary>
    public class RedPacketTiXianMoney : UIElementView
    {
        /// <summary>
        /// 选择
        /// </summary>
        [AutoUIInject("Select")]
        public GameObject Select;

        /// <summary>
        /// 提现金额
        /// </summary>
        [AutoUIInject("TiXianJinE")]
        public Text TiXianJinE;

        /// <summary>
        /// 构造方法
        /// </summary>
        public RedPacketTiXianMoney(Transform elementViewTransform, EventTriggerListener.PointerDelegate onClickDelegate) : base(elementViewTransform, onClickDelegate)
        {
        }

        public void Refresh(bool isSelect)
        {
            Select.SetActiveSilent(isSelect);
            // A selected element shows its Select object with white text; the rest hide it and use
            // orange.
            TiXianJinE.color =isSelect?StringUtils.ColorWhite: StringUtils.ColorOrange;
        }
    }
}
