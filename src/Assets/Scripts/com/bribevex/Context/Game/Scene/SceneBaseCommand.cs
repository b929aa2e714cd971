/*
 * Abstract base for scene commands, injecting the scene model and the scene signal manager.
 */
namespace com.bribevex.Context.Game.Scene
{
    public abstract class SceneBaseCommand : CommandBase
    {
        [Inject]
        public SceneModel Model { get; set; }
        [Inject]
        public SceneSignalManager SignalManager { get; set; }
    }
}
