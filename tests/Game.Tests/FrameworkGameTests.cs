/*
 * Checks the framework under the game as the fixture starts it. This covers shipped tables, text
 * and config, audio play and stop under the music switch, and asynchronous prefab loading. It also
 * covers the screen stack and its mediators, tween-group filing on a UIView, and a message box
 * whose confirm runs its action. Tests that change shared state, such as the music switch or
 * created objects, put it back or destroy what they made.
 */
using com.bribevex;
using com.bribevex.Common;
using com.bribevex.Context.Game.MainLogic;
using com.bribevex.Context.UI;
using com.bribevex.GameLogic.Group;
using com.bribevex.SDK;
using com.bribevex.SDK.Audio;
using UnityEngine;
using Xunit;

namespace Game.Tests
{
    [Collection("Game")]
    public class FrameworkGameTests
    {
        private readonly GameFixture _game;

        public FrameworkGameTests(GameFixture game)
        {
            _game = game;
        }

        [Fact]
        public void The_shipped_tables_and_configs_load_at_start()
        {
            // Row 1 of the scene table and the LevelCount text show the tables loaded. Row 99
            // shows a missing row gives null rather than throwing.
            Assert.Equal(AudioId.NormalBgm, ManagerMediator.DataManager.GetTableData<TableTemplateScene>(1).NormalBgmAudioId);
            Assert.Equal("第3关", ManagerMediator.TextDict.GetString(TextDictType.LevelCount, 3));
            Assert.Equal(5, ConfigManager.AppInfoConfig.GetMaxTiLiCount());
            Assert.Null(ManagerMediator.DataManager.GetTableData<TableTemplateScene>(99));
        }

        [Fact]
        public void The_audio_manager_plays_a_table_clip_and_stops_its_set()
        {
            // Music is switched on first because the last part shows PlayAudio plays nothing while
            // it is off.
            ManagerMediator.GameRecord.System.IsMusicOn = true;
            ManagerMediator.AudioManager.PlayAudio(AudioId.NormalBgm);
            var music = System.Array.Find(Object.FindObjectsOfType<AudioSource>(), source => source.isPlaying);
            Assert.Equal("NormalBgm", music.clip.name);
            Assert.True(music.loop);

            // Stopping the Short set leaves the looping music playing; only stopping the Music set
            // stops it.
            ManagerMediator.AudioManager.StopAudio(AudioManager.AudioSetType.Short);
            Assert.True(music.isPlaying);
            ManagerMediator.AudioManager.StopAudio(AudioManager.AudioSetType.Music);
            Assert.False(music.isPlaying);

            ManagerMediator.GameRecord.System.IsMusicOn = false;
            ManagerMediator.AudioManager.PlayAudio(AudioId.NormalBgm);
            Assert.False(music.isPlaying);
            // Switched back on so later tests in the collection start with music enabled.
            ManagerMediator.GameRecord.System.IsMusicOn = true;
        }

        [Fact]
        public void An_async_prefab_load_completes_on_a_later_frame()
        {
            var loader = RInstancePrefabLoader.Load(PathUtils.LevelElementViewResourcePath, false, UIModel.Instance.UICanvasGo.transform);
            // The load is not complete on the calling frame; two frames later it has succeeded and
            // the instance hangs under the given canvas.
            Assert.False(loader.IsCompleted);
            _game.RunFrames(2);
            Assert.True(loader.IsSuccess);
            Assert.Same(UIModel.Instance.UICanvasGo.transform, loader.InstanceAsset.transform.parent);
            Object.Destroy(loader.InstanceAsset);
        }

        [Fact]
        public void A_screen_opens_with_its_fields_and_mediator_and_closing_it_brings_back_the_former_one()
        {
            var signals = UISignalManager.Instance;
            // Main must be active first so that it is the former screen Hall replaces and closing
            // Hall brings back.
            if (!UIModel.Instance.IsUIActive(UIDefine.Name.Main))
            {
                signals.OpenUISignal.Dispatch(new OpenUICommand.CommandParam { UIName = UIDefine.Name.Main });
                _game.RunUntil(() => UIModel.Instance.IsUIActive(UIDefine.Name.Main));
            }

            signals.OpenUISignal.Dispatch(new OpenUICommand.CommandParam { UIName = UIDefine.Name.Hall });
            _game.RunUntil(() => UIModel.Instance.IsUIActive(UIDefine.Name.Hall));
            var hall = _game.View<HallUIView>(UIDefine.Name.Hall);
            Assert.NotNull(hall.Theme);
            Assert.NotNull(hall.MusicClose);
            Assert.NotNull(hall.RedPacketButtonView);
            Assert.NotNull(hall.GetComponent<HallUIMediator>());
            Assert.False(UIModel.Instance.IsUIActive(UIDefine.Name.Main));

            signals.CloseUISignal.Dispatch(UIDefine.Name.Hall);
            _game.RunUntil(() => UIModel.Instance.IsUIActive(UIDefine.Name.Main));
            // Main comes back through the close path, which sets IsBackOpen.
            Assert.True(_game.View<MainUIView>(UIDefine.Name.Main).IsBackOpen);
        }

        [Fact]
        public void A_tween_group_added_to_a_started_view_joins_its_own_types_list_beside_the_groups_it_has()
        {
            var view = new GameObject("View").AddComponent<UIView>();
            var first = new GameObject("Default").AddComponent<TweenGroup>();
            var shown = new GameObject("Show").AddComponent<TweenGroup>();
            shown.UiActorGroupType = UIActorGroupType.Show;
            // Each group is filed in the list indexed by its UiActorGroupType, so the default
            // group and the Show group each end up alone in their own list.
            view.RefreshUIActorGroup(first);
            view.RefreshUIActorGroup(shown);
            Assert.Equal(new[] { first }, view.UIActorGroups[(int)UIActorGroupType.Default].UIActorGroups);
            Assert.Equal(new[] { shown }, view.UIActorGroups[(int)UIActorGroupType.Show].UIActorGroups);
            foreach (var go in new[] { view.gameObject, first.gameObject, shown.gameObject })
            {
                Object.Destroy(go);
            }
        }

        [Fact]
        public void A_message_box_shows_its_texts_and_its_confirm_runs_the_action()
        {
            var confirmed = 0;
            // The confirm action counts its calls; no second action is given.
            UISignalManager.Instance.OpenMessageBoxSignal.Dispatch(new OpenMessageBoxCommand.CommandParam(
                MessageBoxDictType.MessageBox3, () => ++confirmed, null, "有新版本"));
            _game.RunUntil(() => UIModel.Instance.IsUIActive(UIDefine.Name.MessageBox3));
            _game.RunFrames(1);
            var box = _game.View<MessageBox3UIView>(UIDefine.Name.MessageBox3);
            Assert.Equal("提示", box.Title.text);
            Assert.Equal("有新版本", box.Content.text);

            _game.Tap(box.Confirm);
            // Thirty frames let the confirm run and the box close; the action must have run
            // exactly once.
            _game.RunFrames(30);
            Assert.Equal(1, confirmed);
            Assert.False(UIModel.Instance.IsUIActive(UIDefine.Name.MessageBox3));
        }
    }
}
