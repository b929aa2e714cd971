/*
 * Abstract mediator base for announcement screens that injects the shared GuangBoModel and
 * GuangBoSignalManager into every subclass.
 */
using strange.extensions.signal.impl;
using com.bribevex.Context.UI;
using com.bribevex.SDK.UI;
using UnityEngine;
using UnityEngine.UI;

namespace com.bribevex.Context.Game.GuangBo
{
    public abstract class GuangBoBaseUIMediator : UIMediator
    {
        [Inject]
        public GuangBoModel Model { get; set; }

        [Inject]
        public GuangBoSignalManager SignalManager { get; set; }
    }
}
