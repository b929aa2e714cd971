/*
 * Gives login screen mediators an injected LoginModel and LoginSignalManager, so subclasses reach
 * login state and login signals without looking them up.
 */
using strange.extensions.injector.api;

namespace com.bribevex.Context.Game.Login
{
    public abstract class LoginBaseUIMediator : Context.UI.UIMediator
    {
        [Inject]
        public LoginModel Model
        {
            get;
            set;
        }
        [Inject]
        public LoginSignalManager SignalManager
        {
            get;
            set;
        }
    } 
}
