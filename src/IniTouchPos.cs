/*
 * Creates the context's single TouchPos entity, with start and current positions both -1.
 */
using Entitas;
public class IniTouchPos : IInitializeSystem
{
    readonly GameContext _gameContext;
    public IniTouchPos(Contexts contexts)
    {
        _gameContext = contexts.game;
    }
    public void Initialize()
    {
        _gameContext.CreateEntity().AddTouchPos(-1, -1);
    }
}
