/*
 * Creates, at startup, one entity whose only component is EnableInput set to 0.
 */
using Entitas;

public sealed class CreateInputFlag : IInitializeSystem
{
    private readonly GameContext _gameContext;

    public CreateInputFlag(Contexts contexts)
    {
        _gameContext = contexts.game;
    }

    public void Initialize()
    {
        GameEntity gameEntity = _gameContext.CreateEntity();
        gameEntity.AddEnableInput(0);
    }
}
