/*
 * Sets up the player module with the same signal-driven pattern as the other modules: a start
 * signal, an empty signal-manager singleton, a model whose lifecycle hooks all do nothing, an
 * empty start command, the context that binds them, and a root that builds the context in Awake.
 * Launching the context dispatches PlayerStartSignal, which runs PlayerStartCommand once.
 */
using com.bribevex.Common;
using strange.extensions.signal.impl;
using UnityEngine;

namespace com.bribevex.Context.Game.Player
{
    public class PlayerStartSignal : Signal
    {
    }

    public class PlayerSignalManager : Singleton<PlayerSignalManager>
    {
    }

    /// <summary>
    /// 玩家模块的数据：角色存档由MainLogicModel读写，这里没有别的数据
    /// </summary>
    public class PlayerModel : Singleton<PlayerModel>, IModelSingleton
    {
        public void Init()
        {
        }

        public void Clear()
        {
        }

        public void OnLoadData()
        {
        }

        public void OnHumanLoginBefore()
        {
        }

        public void OnHumanLogin()
        {
        }

        public void OnHumanLoginAfter()
        {
        }

        public void AfterEnterHallScene()
        {
        }

        public void Tick(float deltaTimeInSecond)
        {
        }
    }

    public class PlayerStartCommand : CommandBase
    {
        public override void Execute()
        {
        }
    }

    public class PlayerContext : SignalMVCSContext<PlayerStartSignal>
    {
        public PlayerContext(MonoBehaviour view) : base(view)
        {
        }

        protected override void MapBindings()
        {
            // The existing singleton instances are bound as values, so anything injected with
            // PlayerModel receives PlayerModel.Instance itself.
            MapBindings<PlayerSignalManager, PlayerModel, PlayerStartCommand>(PlayerSignalManager.Instance, PlayerModel.Instance);
        }
    }

    public class PlayerRoot : ContextRoot<PlayerRoot, PlayerContext>
    {
        private void Awake()
        {
            Context = new PlayerContext(this);
        }
    }
}
