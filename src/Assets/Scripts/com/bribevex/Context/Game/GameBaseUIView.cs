/*
 * Abstract UI view base whose subclasses get GameSignalManager injected, which gives them access
 * to its command, view and service signal groups.
 */
using UnityEngine;
using UnityEngine.UI;
using com.bribevex.SDK.UI;
using com.bribevex.Context.Game;
using strange.extensions.signal.impl;

namespace com.bribevex.Context.Game
{
    public abstract class GameBaseUIView : Context.UI.UIView
    {
        [Inject]
        public GameSignalManager SignalManager { get; set; }
    }
}
