/*
 * Empty game-wide model kept as one shared Singleton instance.
 */
namespace com.bribevex.Context.Game
{
    public class GameModel : Common.Singleton<GameModel>
    {
    }
}
