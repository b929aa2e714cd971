/*
 * Strange MVCS context for the game, keyed to GameStartSignal, which binds the game's shared
 * objects and its message-sending command.
 */
namespace com.bribevex.Context.Game
{
    public class GameContext : SignalMVCSContext<com.bribevex.Context.Game.GameStartSignal>
    {
        public GameContext(UnityEngine.MonoBehaviour view) : base(view)
        {
        }

        public override strange.extensions.context.api.IContext Start()
        {
            strange.extensions.context.api.IContext ret = base.Start();

            // Dispatched only after base.Start has returned, so the bindings from MapBindings
            // exist before the start signal's listeners run.
            this.InjectionBinder.GetInstance<com.bribevex.Context.Game.GameStartSignal>().Dispatch();

            return ret;
        }

        protected override void MapBindings()
        {
            this.MapBindings<GameSignalManager, GameModel, GameStartCommand>(GameSignalManager.Instance, GameModel.Instance);

            // CrossContext makes this one GSService instance injectable in the other contexts as
            // well.
            this.InjectionBinder.Bind<IGSService>().To<com.bribevex.Context.Game.GSService>().ToSingleton().CrossContext();

            // Each dispatch of SendCGMessageSignal runs SendCGMessageCommand with the dispatched
            // CommandParam.
            this.CommandBinder.Bind(GameSignalManager.Instance.ServiceSignalManager.SendCGMessageSignal).To<com.bribevex.Context.Game.SendCGMessageCommand>();
        }
    }
}
