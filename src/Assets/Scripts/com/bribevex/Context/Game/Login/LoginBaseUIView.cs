/*
 * Gives login screen views an injected LoginSignalManager, so they can dispatch login signals
 * directly.
 */
using com.bribevex.Common;
using strange.extensions.injector.api;

namespace com.bribevex.Context.Game.Login
{
    public abstract class LoginBaseUIView : Context.UI.UIView
    {
        [Inject]
        public LoginSignalManager SignalManager
        {
            get;
            set;
        }
    } 
}
