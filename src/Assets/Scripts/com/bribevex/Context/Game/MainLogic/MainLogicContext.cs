/*
 * Sets up the injection context for the main game logic. MapBindings binds the shared
 * MainLogicSignalManager and MainLogicModel singleton instances for injection, and
 * MainLogicStartCommand runs once when the start signal fires. Each screen view is then paired
 * with its mediator. BindUIView also records this context against every listed view type, so these
 * screens are mediated and looked up through this context.
 */
using com.bribevex.Common;
using UnityEngine;

namespace com.bribevex.Context.Game.MainLogic
{
    /// <summary>
    /// 主逻辑模块的Context
    /// </summary>
    public class MainLogicContext : SignalMVCSContext<MainLogicStartSignal>
    {
        /// <summary>
        /// 构造函数
        /// </summary>
        public MainLogicContext(MonoBehaviour view) : base(view)
        {
        }

        /// <summary>
        /// 绑定命令类
        /// </summary>
        protected override void MapBindings()
        {
            //绑定信号类和model类为单例
            MapBindings<MainLogicSignalManager, MainLogicModel, MainLogicStartCommand>(Singleton<MainLogicSignalManager>.Instance, Singleton<MainLogicModel>.Instance);

            //绑定界面
            BindUIView<MainUIView, MainUIMediator>();
            // Every later screen follows the same one-line pattern. A new screen needs its own
            // line here, or this context never binds a mediator for it.
            BindUIView<HallUIView, HallUIMediator>();
            BindUIView<SettlementUIView, SettlementUIMediator>();
            BindUIView<PauseUIView, PauseUIMediator>();
            BindUIView<HintUIView, HintUIMediator>();
            BindUIView<ThemeUIView, ThemeUIMediator>();
            BindUIView<TurntableUIView, TurntableUIMediator>();
            BindUIView<GetTiLiUIView, GetTiLiUIMediator>();
            BindUIView<GetItemUIView, GetItemUIMediator>();
            BindUIView<GetSomethingSuccessUIView, GetSomethingSuccessUIMediator>();
            BindUIView<ThenPlayUIView, ThenPlayUIMediator>();
            BindUIView<LevelSelectUIView, LevelSelectUIMediator>();
            BindUIView<RoleUIView, RoleUIMediator>();
            BindUIView<RoleTuJianUIView, RoleTuJianUIMediator>();
            BindUIView<PassRedPacketUIView, PassRedPacketUIMediator>();
            BindUIView<EditorPanelUIView, EditorPanelUIMediator>();
            BindUIView<RedPacketTiXianUIView, RedPacketTiXianUIMediator>();
            BindUIView<RedPacketTiXianJiLuUIView, RedPacketTiXianJiLuUIMediator>();
        }
    }
}
