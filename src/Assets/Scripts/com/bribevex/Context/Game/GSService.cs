/*
 * Empty service interface and implementation, which GameContext binds as a cross-context
 * singleton.
 */
namespace com.bribevex.Context.Game
{
    public interface IGSService
    {
    }

    public class GSService : IGSService
    {
    }
}
