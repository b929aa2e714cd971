using com.bribevex.Context;
using com.bribevex.Context.Game;
using com.bribevex.Context.Game.Activity;
using com.bribevex.Context.Game.GuangBo;
using com.bribevex.Context.Game.Login;
using com.bribevex.Context.Game.MainLogic;
using com.bribevex.Context.Game.Scene;
using com.bribevex.Context.UI;
using com.bribevex.SDK.RedPacket;
using Xunit;

namespace Game.Tests
{
    [Collection("Game")]
    public class StartTests
    {
        private readonly GameFixture _game;

        public StartTests(GameFixture game)
        {
            _game = game;
        }

        [Fact]
        public void The_game_starts_from_GameRoot_to_Main_with_every_model_initialised()
        {
            Assert.NotNull(GameRoot.Instance.Context);
            Assert.True(UIModel.Instance.IsUIActive(UIDefine.Name.Main));
            foreach (IModelSingleton model in new IModelSingleton[] { GuangBoModel.Instance, ActivityModel.Instance, LoginModel.Instance, MainLogicModel.Instance, com.bribevex.Context.Game.Player.PlayerModel.Instance, SceneModel.Instance })
            {
                Assert.Contains(model, ContextUtils.AllModelSingletons);
            }
            Assert.NotNull(MainLogicModel.Instance.Role);
            Assert.True(SceneModel.Instance.IsPreloadComplete);
            _game.RunUntil(() => RedPacketManager.IsInitSuccess);
            Assert.Contains("redPackInfo", _game.Servers.Requests);
            _game.RunUntil(() => _game.Servers.Requests.Contains("PHONE_INIT"));
        }
    }
}
