/*
 * Instantiates a prefab for each asset value set on a game entity and links the new view to that
 * entity, except while the game state is one of the canvas display states.
 */
using System;
using Entitas;
using UnityEngine;

public class ViewSystem : IInitializeSystem, ISystem, IAssetListener
{
    readonly Contexts _contexts;
    readonly Transform _parent;

    public ViewSystem(Contexts contexts, Transform parent)
    {
        _contexts = contexts;
        _parent = parent;
    }

    public void Initialize()
    {
        _contexts.game.CreateEntity().AddAssetListener(this);
    }

    public void OnAsset(GameEntity entity, string value)
    {
        bool is_ret = false;
        for (int i = 0; i < ConstData.CANVAS_DISP_STATE.Length; i++)
        {
            if (_contexts.game.state.value == ConstData.CANVAS_DISP_STATE[i])
            {
                is_ret = true;
                break;
            }
        }

        if (is_ret)
        {
            return;
        }

        // The asset value names a prefab under Resources/Prefabs. A missing prefab loads as null,
        // and Instantiate then throws.
        var prefab = Resources.Load<GameObject>("Prefabs/" + value);
        
        link(entity, prefab);
    }

    void link(GameEntity entity, GameObject prefab)
    {
        var go = UnityEngine.Object.Instantiate(prefab, _parent);
        go.GetComponent<IView>().Link(entity, _contexts.game);
    }
}
