/*
 * Abstract base for game commands, giving each one an injected GameModel and IGSService.
 */
namespace com.bribevex.Context.Game
{
    public abstract class GameBaseCommand : CommandBase
    {
        [Inject]
        public GameModel Model { get; set; }
        [Inject]
        public IGSService Service { get; set; }
    }
}
