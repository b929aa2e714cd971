/*
 * Signal hub for the activity context: a singleton split into command, view and service groups.
 * Only the view group defines signals: an int one for refreshing daily sign-in and a GCPhoneDraw
 * one that starts the lottery.
 */
using strange.extensions.signal.impl;
using com.bribevex.Common;

namespace com.bribevex.Context.Game.Activity
{
    public class ActivityStartSignal : Signal
    {

    }

    public class ActivitySignalManager : Singleton<ActivitySignalManager>
    {

        public readonly CommandManager CommandSignalManager = new CommandManager();

        public readonly ViewManager ViewSignalManager = new ViewManager();

        public readonly ServiceManager ServiceSignalManager = new ServiceManager();


        public class CommandManager
        {

        }

        public class ViewManager
        {
            public readonly Signal<int> RefreshChipDailySignSignal = new Signal<int>();
            public readonly Signal<GCPhoneDraw> StartChipTurnSignal = new Signal<GCPhoneDraw>();
        }

        public class ServiceManager
        {

        }
    }
}
