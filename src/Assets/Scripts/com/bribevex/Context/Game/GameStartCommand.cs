/*
 * Finishes booting once the game starts, in two chained coroutines. InitContextAsync binds the
 * common and SDK managers across contexts, starts the UI and feature sub-contexts, runs Init and
 * OnLoadData on every model singleton, and wires update and app-state hooks on GameRoot.
 * InitLoginAsync then uploads logs, waits for channel data, applies the saved audio settings,
 * opens login, and starts activity messages only after the red envelope system reports success.
 */
using System.Collections;
using com.bribevex.ChannelSDK;
using com.bribevex.Common;
using strange.extensions.command.impl;
using strange.extensions.context.api;
using UnityEngine;

namespace com.bribevex.Context.Game
{
    public class GameStartCommand : Command
    {
        [Inject(ContextKeys.CONTEXT_VIEW)]
        public GameObject ContextView { get; set; }

        public override void Execute()
        {
            // Execute returns at once, and the work continues over several frames.
            ContextEntranceUtils.StaticStartCoroutine(InitContextAsync());
        }

        IEnumerator InitContextAsync()
        {
            yield return null;

            // CrossContext lets the sub-contexts started below inject these same instances.
            this.InjectionBinder.Bind<Common.CommonManager>().ToValue(Common.CommonManager.Instance).ToSingleton().CrossContext();
            this.InjectionBinder.Bind<SDK.UnitySDKManager>().ToValue(SDK.UnitySDKManager.Instance).ToSingleton().CrossContext();

            // UIRoot starts with no parent or model. The other sub-contexts are parented to the
            // context view transform, each with its model singleton.
            ContextUtils.StartContext<Context.UI.UIRoot>();
            ContextUtils.StartContext<GuangBo.GuangBoRoot>(this.ContextView.transform, GuangBo.GuangBoModel.Instance);
            ContextUtils.StartContext<Activity.ActivityRoot>(this.ContextView.transform, Activity.ActivityModel.Instance);
            ContextUtils.StartContext<Login.LoginRoot>(this.ContextView.transform, Login.LoginModel.Instance);
            ContextUtils.StartContext<MainLogic.MainLogicRoot>(this.ContextView.transform, MainLogic.MainLogicModel.Instance);
            ContextUtils.StartContext<Player.PlayerRoot>(this.ContextView.transform, Player.PlayerModel.Instance);
            ContextUtils.StartContext<Scene.SceneRoot>(this.ContextView.transform, Scene.SceneModel.Instance);

            yield return null;

            // Each model gets Init followed by OnLoadData. An exception is logged and the loop
            // moves on, so one failing model does not stop the rest.
            foreach (var item in ContextUtils.AllModelSingletons)
            {
                try
                {
                    item.Init();
                    item.OnLoadData();
                }
                catch (System.Exception e)
                {
                    LogManager.LogException(e);
                }
            }

            // Models then tick from GameRoot's Update, and broadcasting stops on WhenAppInactive
            // and resumes on WhenAppActive.
            ContextRoot<GameRoot, GameContext>.Instance.UpdateEvent += Context.UI.UIModel.Instance.Tick;
            ContextRoot<GameRoot, GameContext>.Instance.UpdateEvent += ContextUtils.TickModel;
            ContextRoot<GameRoot, GameContext>.Instance.WhenAppInactive += GuangBo.GuangBoModel.Instance.StopGuangBo;
            ContextRoot<GameRoot, GameContext>.Instance.WhenAppActive += GuangBo.GuangBoModel.Instance.PlayGuangBo;
            // 上传日志
            Common.CommonManager.Instance.HttpManager.UploadLogFiles();
            yield return InitLoginAsync();
        }

        IEnumerator InitLoginAsync()
        {
            LogManager.Log("InitLoginAsync");

            // Logs are uploaded again here only when the saved system record asks for it.
            if (ManagerMediator.GameRecord.System.IsUploadLogFiles)
            {
                LogManager.LogDataInfo(LogManager.DaDianDefine.InitAfterHotUpdate_1);
                Common.CommonManager.Instance.HttpManager.UploadLogFiles();
            }
            LogManager.Log("InitLoginAsync::UploadLogFiles end");
            // Waits for the channel SDK data coroutine before applying audio and opening login.
            yield return ChannelSDKInterfaceGlobal.FeiDouGetData();

            // Background music plays only when music is on and scene row 1's NormalBgmAudioId is a
            // defined enum value.
            if (ManagerMediator.GameRecord.System.IsMusicOn
                && TypeUtils.IsEnumDefined(ManagerMediator.DataManager.GetTableData<TableTemplateScene>(1).NormalBgmAudioId))
            {
                ManagerMediator.AudioManager.PlayAudio(ManagerMediator.DataManager.GetTableData<TableTemplateScene>(1).NormalBgmAudioId);
            }
            if (!ManagerMediator.GameRecord.System.IsSoundEffectOn)
            {
                // With sound effects off, short-type audio is stopped.
                ManagerMediator.AudioManager.StopAudio(SDK.Audio.AudioManager.AudioSetType.Short);
            }
            yield return null;

            Context.Game.Login.LoginModel.Instance.GotoLogin();

            // The red envelope prefab is loaded under the UITop canvas, and RedPacket.Init runs
            // only if the load succeeds.
            SDK.RInstancePrefabLoader.Load(PathUtils.RedEnvelopeElementViewResourcePath, true, Context.UI.UIModel.Instance.Canvases[Common.SortingLayerType.UITop.ToString()].transform,
                (bool ok, UnityEngine.Object go) =>
                {
                    if (!ok) return;

                    SDK.RedPacket.RedPacket.Init();
                },false);

            // If RedPacketManager never reports success, this waits forever and InitMessage never
            // runs.
            yield return new UnityEngine.WaitUntil(() =>
            {
                return SDK.RedPacket.RedPacketManager.IsInitSuccess;
            });
            Activity.ActivityModel.Instance.InitMessage();
        }
    }
}
