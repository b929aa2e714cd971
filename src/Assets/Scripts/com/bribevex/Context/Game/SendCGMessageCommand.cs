/*
 * Command bound to SendCGMessageSignal. Its injected CommandParam carries the message, a response
 * callback and two ignore flags.
 */
using System;

namespace com.bribevex.Context.Game
{
    public class SendCGMessageCommand : GameBaseCommand
    {
        public class CommandParam
        {
            public object Message;
            public Action ResponseCallback;
            public bool IgnoreMinSendMessageInterval;
            public bool IgnoreReconnect;
        }


        [Inject]
        public CommandParam Param { get; set; }


        public override void Execute()
        {
        }
    }
}
