/*
 * Adds nothing to Signal; its own class lets it be bound and injected as a separate type.
 */
namespace com.bribevex.Context.Game.Login
{
    public class LoginStartSignal : strange.extensions.signal.impl.Signal
    {

    } 
}
