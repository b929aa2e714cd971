/*
 * Signal hub for announcements: a singleton with command, view and service groups. Only the
 * command group has signals, both carrying a string; GuangBoModel dispatches GuangBoColumnSignal
 * with each announcement's text as it starts showing.
 */
using strange.extensions.signal.impl;
using com.bribevex.Common;

namespace com.bribevex.Context.Game.GuangBo
{
    public class GuangBoStartSignal : Signal
    {

    }

    public class GuangBoSignalManager : Singleton<GuangBoSignalManager>
    {

        public readonly CommandManager CommandSignalManager = new CommandManager();

        public readonly ViewManager ViewSignalManager = new ViewManager();

        public readonly ServiceManager ServiceSignalManager = new ServiceManager();


        public class CommandManager
        {
            public readonly Signal<string> GuangBoColumnSignal = new Signal<string>();
            public readonly Signal<string> TopNoticeSignal = new Signal<string>();
        }

        public class ViewManager
        {

        }

        public class ServiceManager
        {

        }
    }
}
