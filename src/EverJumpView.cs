/*
 * Records a horizontal or vertical choice from two Toggles into the entity's ID and moves the game
 * state forward when OK is pressed. The view is removed when its entity is destroyed.
 */
using UnityEngine;
using UnityEngine.UI;
using Entitas;
using Entitas.Unity;

public class EverJumpView : MonoBehaviour, IView, IDestroyedListener
{
	GameEntity g_entity;
	GameContext _gameContext;
	public virtual void Link(IEntity entity, IContext context) 
	{	
		gameObject.Link (entity, context);
		GameEntity _TheEntity = (GameEntity)entity;
		_TheEntity.AddDestroyedListener (this);
		g_entity = _TheEntity;
		_gameContext = (GameContext)context;
	}
	// Start is called before the first frame update
    void Start()
    {        
    }

    // Update is called once per frame
    void Update()
    {        
    }

    public void OnOk_Click()
	{
		// k stays 0 when neither Toggle is on, and horizontal wins when both are on.
		int k = 0;
		if (transform.Find("JumpHorizontal").GetComponent<Toggle>().isOn)
		{
			k = 1;
		}
		else if (transform.Find("JumpVertical").GetComponent<Toggle>().isOn)
		{
			k = 2;
		}

		g_entity.ReplaceID(k);
        // The head-2 jump state returns to HEAD2_START, and every other state moves to
        // EVERY_JUMP_FINISH.
        if (_gameContext.state.value == ConstData.GAME_STATE_HEAD2_EVERY_JUMP)
        {
            _gameContext.ReplaceState(ConstData.GAME_STATE_HEAD2_START);
            return;
        }
        _gameContext.ReplaceState(ConstData.GAME_STATE_EVERY_JUMP_FINISH);		
	}
    public void OnDestroyed(GameEntity entity)
    {
        Destroy();

    }
    protected virtual void Destroy()
	{
		gameObject.Unlink ();
		g_entity.Destroy();
        GameObject.Destroy(gameObject);
    }
}
