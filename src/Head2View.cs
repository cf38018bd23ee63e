/*
 * Binds a GameObject to an Entitas entity and destroys the GameObject when the entity reports
 * destruction; Start and Update are empty, so that lifetime link is all it does.
 */
using UnityEngine;
using UnityEngine.UI;
using Entitas.Unity;

public class Head2View : MonoBehaviour,IView,IDestroyedListener {
	GameEntity g_entity;
	GameContext _gameContext;


	public virtual void Link(Entitas.IEntity entity, Entitas.IContext context) {
		gameObject.Link(entity, context);
		GameEntity g_e = (GameEntity)entity;

		g_e.AddDestroyedListener(this);
		g_entity = g_e;
		_gameContext = (GameContext)context;
	}

	public virtual void OnDestroyed(GameEntity entity) {

		destroy();
	}

	protected virtual void destroy() {
		gameObject.Unlink();
		Destroy(gameObject);
	}

	void Start() {

	}

	void Update() {

	}
}
