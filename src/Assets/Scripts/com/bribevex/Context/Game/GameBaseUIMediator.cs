/*
 * Abstract UI mediator base that gets the shared GameModel by injection.
 */
using com.bribevex.Context.UI;
namespace com.bribevex.Context.Game
{
    public abstract class GameBaseUIMediator : UIMediator
    {
        [Inject]
        public GameModel Model { get; set; }
    }
}
