/*
 * Shows GUI prefabs when Asset values change. Initialize registers this system as an asset
 * listener on a new entity. When the current state is listed in CANVAS_DISP_STATE, OnAsset loads
 * Resources/Prefabs/<asset name>, instantiates it under the object named Canvas and links its
 * IView to the entity.
 */
using Entitas;
using UnityEngine;

public class DispGUISystem : IInitializeSystem, IAssetListener {

    readonly Contexts _contexts;

    public DispGUISystem(Contexts contexts) {
        _contexts = contexts;
    }

    public void Initialize() {
        var entity = _contexts.game.CreateEntity();
        entity.AddAssetListener(this);
    }

    public void OnAsset(GameEntity entity, string value) {
        bool flag = false;
        for(int i = 0; i < ConstData.CANVAS_DISP_STATE.Length; i++)
        {
            if (_contexts.game.state.value == ConstData.CANVAS_DISP_STATE[i])
            {
                flag = true;
                break;
            }
        }
        if(!flag)
        {
            return;
        }
        var prefab = Resources.Load<GameObject>("Prefabs/" + value);
        link(entity, prefab);
    }

    void link(GameEntity entity, GameObject prefab) {
        Transform parent = GameObject.Find("Canvas").transform;
        var go = GameObject.Instantiate(prefab, parent).GetComponent<IView>();
        go.Link(entity, _contexts.game);
    }
}
