/*
 * Base classes for activity commands. Each gets the shared ActivityModel, ActivitySignalManager
 * and service injected, and message-handling commands also get the message payload.
 */
using com.bribevex.Common;

namespace com.bribevex.Context.Game.Activity
{
    public abstract class ActivityBaseCommand: CommandBase
    {
        [Inject]
        public ActivityModel Model { get; set; }
        
        [Inject]
        public ActivitySignalManager SignalManager { get; set; }

        [Inject]
        public IGSService Service { get; set; }
    }
    
    public abstract class ActivityBaseMessageHandleCommand : ActivityBaseCommand,IMessageHandleCommand
    {
        [Inject]
        public object MessageContent { get; set;}
    }
}
