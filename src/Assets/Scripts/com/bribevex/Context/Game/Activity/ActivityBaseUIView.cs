/*
 * Abstract view base for activity screens that injects the same ActivityModel and
 * ActivitySignalManager types the activity mediators and commands receive.
 */
using strange.extensions.mediation.impl;
using strange.extensions.signal.impl;
using com.bribevex.Context.UI;
using UnityEngine;
using UnityEngine.UI;

namespace com.bribevex.Context.Game.Activity
{
    public abstract class ActivityBaseUIView : UIView
    {
        [Inject]
        public ActivityModel Model { get; set; }

        [Inject]
        public ActivitySignalManager SignalManager { get; set; }
    }
}
