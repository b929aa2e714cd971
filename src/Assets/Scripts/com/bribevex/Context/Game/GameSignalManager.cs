/*
 * Singleton that groups the game's signals into command, view and service holders. Only the
 * service group holds a signal, SendCGMessageSignal, which GameContext binds to
 * SendCGMessageCommand. Being readonly, each group instance is fixed for the singleton's lifetime.
 */
using com.bribevex.Context.Game.MainLogic;
using com.bribevex.Context.UI;
using strange.extensions.signal.impl;
namespace com.bribevex.Context.Game
{
    public class GameSignalManager : Common.Singleton<GameSignalManager>
    {
        public readonly CommandManager CommandSignalManager = new CommandManager();
        public readonly ViewManager ViewSignalManager = new ViewManager();
        public readonly ServiceManager ServiceSignalManager = new ServiceManager();

        public class CommandManager
        {
           
        }

        public class ViewManager
        {
        

        }

        public class ServiceManager
        {
            /// <summary>
            /// The payload is a CommandParam holding the message, a response callback and send
            /// flags.
            /// </summary>
            public readonly Signal<SendCGMessageCommand.CommandParam> SendCGMessageSignal = new Signal<SendCGMessageCommand.CommandParam>();
        }
    }
}
