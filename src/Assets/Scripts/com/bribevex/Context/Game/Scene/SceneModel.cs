/*
 * Sets up the scene module in the same way as the player module. SceneModel holds the current
 * scene type and a preload-complete flag. Init takes SceneType from scene table row 1 and keeps
 * Login if that row is absent, then marks preload complete because nothing is preloaded.
 * SceneStartCommand does nothing when the start signal runs it.
 */
using com.bribevex.Common;
using strange.extensions.signal.impl;
using UnityEngine;

namespace com.bribevex.Context.Game.Scene
{
    public class SceneStartSignal : Signal
    {
    }

    public class SceneSignalManager : Singleton<SceneSignalManager>
    {
    }

    /// <summary>
    /// 场景模块的数据：当前场景。游戏只有一个场景（scene表第1行），没有要预加载的资源
    /// </summary>
    public class SceneModel : Singleton<SceneModel>, IModelSingleton
    {
        public SceneType CurrentSceneType { get; private set; } = SceneType.Login;

        public bool IsPreloadComplete { get; private set; }

        public void Init()
        {
            var scene = ManagerMediator.DataManager.GetTableData<TableTemplateScene>(1);
            if (null != scene)
            {
                CurrentSceneType = scene.SceneType;
            }
            // Set whether or not row 1 was found.
            IsPreloadComplete = true;
        }

        public void Clear()
        {
            // CurrentSceneType is left unchanged, so after Clear it keeps the last scene until
            // Init runs again.
            IsPreloadComplete = false;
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

    public class SceneStartCommand : SceneBaseCommand
    {
        public override void Execute()
        {
        }
    }

    public class SceneContext : SignalMVCSContext<SceneStartSignal>
    {
        public SceneContext(MonoBehaviour view) : base(view)
        {
        }

        protected override void MapBindings()
        {
            MapBindings<SceneSignalManager, SceneModel, SceneStartCommand>(SceneSignalManager.Instance, SceneModel.Instance);
        }
    }

    public class SceneRoot : ContextRoot<SceneRoot, SceneContext>
    {
        private void Awake()
        {
            Context = new SceneContext(this);
        }
    }
}
