/*
 * Strange signal type whose dispatch carries one EventTriggerListener payload.
 */
using com.bribevex.SDK.UI;
using strange.extensions.signal.impl;

namespace com.bribevex.Context.Game
{
    public class ClickSignal : Signal<EventTriggerListener>
    {

    }

}
