/*
 * Abstract mediator base for activity screens, such as ChipMainUIMediator, that injects the shared
 * ActivityModel and ActivitySignalManager.
 */
using strange.extensions.mediation.impl;
using com.bribevex.Context.UI;
using com.bribevex.SDK.UI;


namespace com.bribevex.Context.Game.Activity
{
    public abstract class ActivityBaseUIMediator : UIMediator
    {
        [Inject]
        public ActivityModel Model { get; set; }

        [Inject]
        public ActivitySignalManager SignalManager { get; set; }
    }
}
