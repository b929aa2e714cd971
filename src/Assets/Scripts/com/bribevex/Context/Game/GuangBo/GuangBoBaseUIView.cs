/*
 * Abstract view base for announcement screens that injects the same GuangBoModel and
 * GuangBoSignalManager types the announcement mediators receive.
 */
using strange.extensions.mediation.impl;
using strange.extensions.signal.impl;
using com.bribevex.Context.UI;
using UnityEngine;
using UnityEngine.UI;

namespace com.bribevex.Context.Game.GuangBo
{
    public abstract class GuangBoBaseUIView : UIView
    {
        [Inject]
        public GuangBoModel Model { get; set; }

        [Inject]
        public GuangBoSignalManager SignalManager { get; set; }
    }
}
