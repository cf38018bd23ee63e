/*
 * Sets up the single game-state entity at startup, after ParamService.Init. The entity gets net
 * state NULL, SpeciaKey 0, and State and State1 set to the same value. Only the MAIN path adds the
 * "Main" asset; the GAME_ENTER and PARAM paths return before that step.
 */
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
        entity.AddNetState(ConstData.GAME_STATE_NET_NULL);
        entity.AddSpeciaKey(0);

        int flag = 0;
        if (flag == 2)
        {
            entity.AddState(ConstData.GAME_STATE_GAME_ENTER);
            entity.AddState1(ConstData.GAME_STATE_GAME_ENTER);
            return;
        }
        else if (flag == 1)
        {
            entity.AddState(ConstData.GAME_STATE_PARAM);
            entity.AddState1(ConstData.GAME_STATE_PARAM);
            return;
        }
        else
        {
            entity.AddState(ConstData.GAME_STATE_MAIN);
            entity.AddState1(ConstData.GAME_STATE_MAIN);
        }
        entity.AddAsset("Main");
    }
}
