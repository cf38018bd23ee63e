using Xunit;

// The program's own GameSystems on the shared Contexts bring up the start screen.
public class StartTests
{
    [Fact]
    public void StartScreenIsUp()
    {
        Scene.Start();
        Scene.Frames(1);
        Assert.Equal(28, Scene.game.state.value);
        Assert.Equal(0, Scene.game.netState.value);
        Assert.Contains(Scene.game.GetEntities(), e => e.hasAsset && e.asset.value == "Main");
        Main main = Scene.View<Main>();
        Assert.NotNull(main);
        Assert.True(main.gameObject.activeInHierarchy);
    }
}
