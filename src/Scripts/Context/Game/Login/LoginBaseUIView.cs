using com.bribevex.Common;
using com.bribevex.Context.GameDataManager;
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
