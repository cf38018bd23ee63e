/*
 * Keeps a view GameObject linked to its entity and removes it when the entity's destroyed event
 * fires.
 */
using UnityEngine;
using UnityEngine.UI;
using Entitas;
using Entitas.Unity;


public class SelectZhuView : MonoBehaviour, IView , IDestroyedListener
{
    private GameEntity g_entity;
    private GameContext _gameContext;

    public virtual void Link(IEntity entity, IContext context)
    {
        this.gameObject.Link(entity, context);
        GameEntity tmp = (GameEntity)entity;
        tmp.AddDestroyedListener(this);
        g_entity = tmp;
        _gameContext = (GameContext)context;    
    }

    /**********************监听函数***********************************/
    public virtual void OnDestroyed(GameEntity entity)
    {
        // Only the GameObject is removed; the entity is not destroyed here, and the event's entity
        // is not compared with g_entity.
        destroy();
    }

    /***********************动作函数************************************/
    protected virtual void destroy()
    {
        this.gameObject.Unlink();
        GameObject.Destroy(gameObject);
    }

    void Start()
    {
    }

    void Update()
    {
    }
}
