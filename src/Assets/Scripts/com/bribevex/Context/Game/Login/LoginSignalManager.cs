/*
 * Groups the login screen's Strange signals into three fixed sets held by one singleton: command
 * signals that trigger login actions, view signals that mediators bind to view methods, and a
 * service set with no signals. Every field is readonly, so a listener added to a signal stays on
 * the same instance for the singleton's life.
 */
using com.bribevex.Common;
using strange.extensions.signal.impl;


namespace com.bribevex.Context.Game.Login
{
    public class LoginSignalManager : Singleton<LoginSignalManager>
    {
        public readonly CommandManager CommandSignalManager = new CommandManager();
        public readonly ViewManager ViewSignalManager = new ViewManager();
        public readonly ServiceManager ServiceSignalManager = new ServiceManager();

        public class CommandManager
        {
            /// <summary>
            /// LoginEnterSignal and ShowTankInLoginSignal each carry one bool; CreateHumanSignal
            /// carries an int and a string.
            /// </summary>
            public readonly Signal<bool> LoginEnterSignal = new Signal<bool>();
            public readonly Signal<int, string> CreateHumanSignal = new Signal<int, string>();
            public readonly Signal ShowReloginMessageBoxSignal = new Signal();
            public readonly Signal ReloginSignal = new Signal();
            public readonly Signal LoginQuitGameSignal = new Signal();
            public readonly Signal<bool> ShowTankInLoginSignal = new Signal<bool>();
        }

        public class ViewManager
        {
            /// <summary>
            /// LoginUIMediator binds five of these to its view on register and unbinds them on
            /// remove; LoginChoseHumanWaitSignal is not among them.
            /// </summary>
            public readonly Signal<int> LoginRefreshChooseServerSignal = new Signal<int>();
            public readonly Signal<bool> LoginShowServerInfoSignal = new Signal<bool>();
            public readonly Signal LoginYYBSignal = new Signal();
            public readonly Signal<bool> LoginJingTouState = new Signal<bool>();
            public readonly Signal LoginSetUIState = new Signal();
            public readonly Signal LoginChoseHumanWaitSignal = new Signal();
        }

        public class ServiceManager
        {

        }
    }
}
