/*
 * Declares the signal hub for the main game logic. MainLogicSignalManager is a singleton holding
 * three nested groups of StrangeIoC signals (command, view and service), spread over partial class
 * blocks. MainLogicModel dispatches view signals such as HallRefreshSignal after it changes Role,
 * and listeners elsewhere react. The two abstract base classes give mediators and views injected
 * access to the model and this hub.
 */
using com.bribevex.Common;
using com.bribevex.Context.UI;
using strange.extensions.mediation.impl;
using strange.extensions.signal.impl;
using UnityEngine;

namespace com.bribevex.Context.Game.MainLogic
{
    public class MainLogicStartSignal : Signal
    {
    }

    public partial class MainLogicSignalManager : Singleton<MainLogicSignalManager>
    {

        /// <summary>
        /// Each group is created once and is readonly, so listeners added to its signals stay in
        /// place for the singleton's lifetime.
        /// </summary>
        public readonly CommandManager CommandSignalManager = new CommandManager();

        public readonly ViewManager ViewSignalManager = new ViewManager();

        public readonly ServiceManager ServiceSignalManager = new ServiceManager();
    }

    public partial class MainLogicSignalManager
    {
        public partial class CommandManager
        {
            /// <summary>
            /// Dispatchers must pass a CheckResultType and a RectTransform, in that order.
            /// </summary>
            public readonly Signal<CheckResultType, RectTransform> CheckResultEffectSignal =
              new Signal<CheckResultType, RectTransform>();
        }
    }

    public partial class MainLogicSignalManager
    {
        public partial class ViewManager
        {
            public readonly Signal<bool> MainInitSignal = new Signal<bool>();
            public readonly Signal<bool> MainPauseSignal = new Signal<bool>();
            public readonly Signal<bool> MainClickElementViewSignal = new Signal<bool>();
            public readonly Signal<bool> MainSetMoveRedPacketSignal = new Signal<bool>();
            /// <summary>
            /// MainLogicModel dispatches the Main, MainSkin, Hall and Settlement refresh signals
            /// after changing Role, often several of them together.
            /// </summary>
            public readonly Signal MainRefreshSignal = new Signal();
            public readonly Signal MainSkinRefreshSignal = new Signal();
            public readonly Signal HallRefreshSignal = new Signal(); 
            public readonly Signal SettlementRefreshSignal = new Signal();
            public readonly Signal StartRedPackageCountDownSignal = new Signal();
            public readonly Signal PlayRedPacketAnimationSignal = new Signal();
            public readonly Signal<SDK.RedPacket.RedPacketButtonParameter> MainUIRedPacketRefreshSignal = new Signal<SDK.RedPacket.RedPacketButtonParameter>();
            public readonly Signal<SDK.RedPacket.RedPacketButtonParameter> HallUIRedPacketRefreshSignal = new Signal<SDK.RedPacket.RedPacketButtonParameter>();
            public readonly Signal<float> TiXianQianShuRefreshSignal = new Signal<float>();
            public readonly Signal MainRefreshPhoneRedPointSignal = new Signal();
            public readonly Signal<bool> MainRefreshBannerAdSignal = new Signal<bool>();
        }
    }

    public partial class MainLogicSignalManager
    {
        public partial class ServiceManager
        {

        }
    }

    public abstract class MainLogicBaseUIMediator : UIMediator
    {
        /// <summary>
        /// Filled by Strange property injection after construction, so these are null inside
        /// constructors.
        /// </summary>
        [Inject] public MainLogicModel Model { get; set; }
        [Inject] public MainLogicSignalManager SignalManager { get; set; }
    }

    public abstract class MainLogicBaseUIView : com.bribevex.Context.UI.UIView
    {
        [Inject] public MainLogicModel Model { get; set; }
        [Inject] public MainLogicSignalManager SignalManager { get; set; }
    }
}
