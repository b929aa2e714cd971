/*
 * Parameterless signal that GameContext dispatches once its Start has completed.
 */
using strange.extensions.signal.impl;


namespace com.bribevex.Context.Game
{
    public class GameStartSignal : Signal { }
}
