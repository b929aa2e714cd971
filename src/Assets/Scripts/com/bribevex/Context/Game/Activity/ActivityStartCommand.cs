/*
 * Start command of the activity context; its Execute does nothing.
 */
using strange.extensions.command.impl;

namespace com.bribevex.Context.Game.Activity
{
    public class ActivityStartCommand : CommandBase
    {
        public override void Execute()
        {
            
        }
    }
}
