/*
 * Sets up bindings for the activity context. The existing ActivitySignalManager and ActivityModel
 * singleton instances go to MapBindings together with ActivityStartCommand, and ChipMainUIView is
 * bound to ChipMainUIMediator.
 */
using strange.extensions.command.api;
using com.bribevex.Common;
using UnityEngine;

namespace com.bribevex.Context.Game.Activity
{
    public class ActivityContext : SignalMVCSContext<ActivityStartSignal>
    {
        public ActivityContext(MonoBehaviour view) : base(view) {}
        protected override void MapBindings()
        {
            MapBindings<
                ActivitySignalManager,
                ActivityModel,
                ActivityStartCommand> 
            (Singleton<ActivitySignalManager>.Instance,
                Singleton<ActivityModel>.Instance);
            BindUIView<ChipMainUIView,ChipMainUIMediator>();
        }
    }
}
