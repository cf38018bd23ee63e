using Entitas;
using UnityEngine;

public sealed class CreateGameState : IInitializeSystem
{
    private readonly GameContext _gameContext;

    public CreateGameState(Contexts contexts)
    {
        _gameContext = contexts.game;
    }

    public void Initialize()
    {
        GameEntity entity = _gameContext.CreateEntity();

        ParamService.Instance.Init();
        entity.AddNetState(NetStateConst.Initial);
        entity.AddSpeciaKey(0);

        int flag = 0;
        if (flag == 2)
        {
            entity.AddState(StateConst.EntryPoint);
            entity.AddState1(StateConst.EntryPoint);
            return;
        }
        else if (flag == 1)
        {
            entity.AddState(StateConst.ProductAuthForSetting);
            entity.AddState1(StateConst.ProductAuthForSetting);
            return;
        }
        else
        {
            entity.AddState(StateConst.PlayForSetting);
            entity.AddState1(StateConst.PlayForSetting);
        }
        entity.AddAsset("Main");
    }
}
