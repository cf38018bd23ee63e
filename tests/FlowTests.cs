using System.IO;
using System.Linq;
using System.Net;
using System.Net.Sockets;
using UnityEngine;
using Xunit;
using static Scene;

// The start, the practice wall and one practice hand through GameSystems, the views and the input
// the way InputController/InputSystem read it.
public class FlowTests
{
    static void Trial()
    {
        Scene.Start(p => File.WriteAllText(p, File.ReadAllText(p).Replace("\"ID\": \"\"", "\"ID\": \"eee00001\"").Replace("\"ACT\": \"\"", "\"ACT\": \"x\"")));
        Scene.Frames(1);
    }

    // A prompt (claim on a discard, or self-draw gang/hu) is passed with Space, as a player would.
    static void PassPrompt()
    {
        if (game.state.value != ConstData.GAME_STATE_OUT_MSG && game.state.value != ConstData.GAME_STATE_TOUCH_MSG) return;
        Input.SetKey(KeyCode.Space, true);
        Scene.Frames(1);
        Input.SetKey(KeyCode.Space, false);
        Scene.Frames(10);
    }

    [Fact]
    public void GameClickAsksLicenceServer()
    {
        // set.json's Product.Server points CheckProduct at this machine; the test is the server.
        TcpListener server = new TcpListener(IPAddress.Loopback, 8125);
        server.Start();
        try
        {
            Trial();
            Assert.Equal("127.0.0.1", ParamService.Instance.Get_Set().Product.Server);
            Scene.View<Main>().OnGameclick();
            Assert.Equal(ConstData.GAME_STATE_NET_CHECK_PRODUCT, game.netState.value);
            Scene.Frames(1);
            Assert.True(server.Pending());
            using (TcpClient client = server.AcceptTcpClient())
            {
                byte[] head = new byte[4];
                client.GetStream().Read(head, 0, 4);
                Assert.Equal(new byte[] { 0xF1, 0x55, 0x00, 0x01 }, head);
            }
        }
        finally { server.Stop(); }
    }

    [Fact]
    public void VerifiedTrialLeavesStartScreen()
    {
        Trial();
        Main main = Scene.View<Main>();
        game.ReplaceNetState(ConstData.GAME_STATE_NET_CHECK_PRODUCT_OK);
        Scene.Frames(1);
        Assert.Equal(ConstData.GAME_STATE_GAME_ENTER, game.state.value);
        Assert.Equal(0, game.netState.value);
        Assert.False(main.gameObject.activeSelf);
        Scene.Frames(1);
        Assert.NotNull(Scene.View<GameBtnSetView>());
        Assert.Equal(ConstData.GAME_STATE_GAME_WAIT, game.state.value);
    }

    [Fact]
    public void ExerciseDealsWallToDealerChoice()
    {
        Exercise();
        Assert.Equal(ConstData.GAME_STATE_SELECT_ZHU, game.state.value);
        Assert.Equal(ParamService.Instance.Get_Card_cnt(), Cards(ConstData.OWNER_GAME_DESK).Length);
        Assert.Equal(4, game.GetEntities().Count(e => e.hasAsset && e.asset.value == "zhu"));
    }

    [Fact]
    public void PracticeHand()
    {
        Exercise();
        // Dealer choice: the east marker.
        GameEntity zhu = game.GetEntities().First(e => e.hasAsset && e.asset.value == "zhu" && e.iD.value == 0);
        ClickOn(zhu);
        Assert.Equal(ConstData.GAME_STATE_ZHU, game.state.value);
        Assert.True(zhu.isSel);
        // Break point: a wall tile; the start hands are dealt and the dealer draws.
        ClickOn(Cards(ConstData.OWNER_GAME_DESK)[10]);
        Scene.Frames(10);
        PassPrompt();
        Assert.Equal(ConstData.GAME_STATE_TOUCH, game.state.value);
        Assert.Equal(0, game.curPlayer.player_id);
        for (int p = 0; p < 4; p++) Assert.Equal(13, Cards(ConstData.OWNER_GAME_PLAYER_1 + p).Length);
        Assert.Single(Cards(ConstData.OWNER_TOUCH_PLAYER_1));
        // Discard a hand tile; a claim prompt is passed with Space.
        GameEntity tile = Cards(ConstData.OWNER_GAME_PLAYER_1)[0];
        ClickOn(tile);
        Scene.Frames(10);
        PassPrompt();
        PassPrompt();
        Assert.Equal(ConstData.OWNER_GAME_OUT, tile.cardOwner.value);
        Assert.Equal(13, Cards(ConstData.OWNER_GAME_PLAYER_1).Length);
        Assert.Equal(1, game.curPlayer.player_id);
        Assert.Single(Cards(ConstData.OWNER_TOUCH_PLAYER_2));
        Assert.Equal(ConstData.GAME_STATE_TOUCH, game.state.value);
    }
}
