/*
 * Shows a direction label sprite for a player entity. Link places it at the entity's position and
 * picks east, south, west or north from the screen-direction table at the entity's iD. It moves to
 * a fixed spot when the entity fires its sel event. Any destroyed notification tears down both the
 * view and the entity.
 */
using UnityEngine;
using Entitas;
using Entitas.Unity;
public class ZhuView : MonoBehaviour, IView,IDestroyedListener,ISelListener
{
    GameEntity g_entity;
    GameContext _gameContext;

    public virtual void Link(IEntity entity, IContext context) {
        gameObject.Link(entity, context);	
        GameEntity e = entity as GameEntity;
        e.AddDestroyedListener (this);
        e.AddSelListener(this);

        g_entity = e;
        _gameContext = context as GameContext;

        IntVector2 pos_1 = e.position.value;
        transform.localPosition = new Vector3(pos_1.x,pos_1.y,10);

        Disp_dir();
    }
    
    public virtual void OnDestroyed (GameEntity entity) {
        destroy();
    }

    public virtual void OnSel(GameEntity entity)
    {
        set_sel();
    }

    void Start()
    {

    }

	void Update()
    {
		
	}

    void Disp_dir()
    {
        string disp;
        int[] type_array = CardPosService.Instance.Get_Screen_Dir();
        // The table is indexed by iD, so iD must lie within the returned array; the sprite then
        // loads from Fonts/ plus the name, for example Fonts/west for a value of 2.
        disp = Get_Dir_Name(type_array[(int)g_entity.iD.value]);
        transform.gameObject.name = disp;
        disp = "Fonts/"+ disp; 

        Sprite imageSrc = Resources.Load<Sprite>(disp);
        SpriteRenderer sr = transform.GetComponent<SpriteRenderer>();
        sr.sprite = imageSrc;
    }

    protected virtual void destroy()
    {
        gameObject.Unlink();
        g_entity.Destroy();
        Destroy(gameObject);
    }
    //选定玩家所在位置
    private void set_sel()
    {
        transform.localPosition = new Vector3(4.71f, 3.39f, 10);
    }


    //东 南 西 北
    private string Get_Dir_Name(int dir_id)
    {
        switch (dir_id)
        {
            case 0:
                return "east";
            case 1:
                return "south";
            case 2:
                return "west";
            case 3:
                return "north";

        }
        // Values outside 0 to 3 fall back to east.
        return "east";
    }
    
}
