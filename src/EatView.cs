/*
 * Shows one small card sprite for an entity and places it in a two-column grid. The grid starts at
 * one of four corner points, chosen by the entity's CardOwner. Link loads the sprite first,
 * because the grid spacing comes from the scaled texture size. It then sets the transform and adds
 * a Position component.
 */
using UnityEngine;
using Entitas;
using Entitas.Unity;

public class EatView : MonoBehaviour, IView, IDestroyedListener
{
	GameEntity g_entity;
    GameContext _gameContext;
    float g_width;
    float g_height;
    float g_width_hand;
    float g_height_hand;
    float hand_scale_x;
    float hand_scale_y;
    float g_width_peng;
    float g_height_peng;
    float xipai_scale = 0.8f;
    bool g_TingHu;
    bool g_peng_rect;

    public virtual void Link(IEntity entity, IContext context) 
	{	
		gameObject.Link (entity, context);
		GameEntity _TheEntity = (GameEntity)entity;
		g_entity = _TheEntity;
        _gameContext = (GameContext)context;
		_TheEntity.AddDestroyedListener (this);
		Disp_Eat_Card();
		Disp_Eat_Pos();
	}
	
	public void OnDestroyed(GameEntity entity)
	{
		if (g_entity != entity) {
			return;
		}
		// The entity is already being destroyed, so only the link and the GameObject are removed
		// here.
		gameObject.Unlink();
        GameObject.Destroy(gameObject);
    }
    // Start is called before the first frame update
    void Start()
    {
    }

    // Update is called once per frame
    void Update()
    {        
    }
    void Disp_Eat_Card()
    {
        float w = 0.6f;
        transform.localScale = new Vector3(w, w, 1);
        string name = "Card_Code1_" + g_entity.iD.value.ToString();
        string objName = "Card_Eat_" + g_entity.iD.value.ToString();
        transform.gameObject.name = objName;
        transform.GetComponent<SpriteRenderer>().sortingOrder = 3;
        name = "Cards/" + name;
        Sprite mysprite = Resources.Load<Sprite>(name) as Sprite;      
        SpriteRenderer s = transform.GetComponent<SpriteRenderer>();
        s.sprite = mysprite;
        // Sizes are texture pixels times 0.6, so a 100 by 140 texture gives 60 by 84.
        g_width = s.sprite.texture.width * w;
        g_height = s.sprite.texture.height * w;
    }
    void Disp_Eat_Pos()
    {
        float x_left_up = ConstData.CHI_X[0];
        float y_left_up = ConstData.CHI_Y[0];
        float x_right_up = ConstData.CHI_X[1];
        float y_right_up = ConstData.CHI_Y[1];
        float x_right_low = ConstData.CHI_X[2];
        float y_right_low = ConstData.CHI_Y[2];
        float x_left_low = ConstData.CHI_X[3];
        float y_left_low = ConstData.CHI_Y[3];
        // Only the last digit of ID1 picks the slot, so 3 and 13 share a place. i is the row and j
        // is the column. Example: t = 3 gives row 1 and column 1, which with the sizes above moves
        // the card 0.6 across and 0.84 up.
        int t = g_entity.iD1.value % 10;
        
        float x; 
        float y;
        int i = t / 2;
        int j = t % 2;
        Vector3 newvec;
        // An owner that matches none of the four leaves the transform unchanged and adds no
        // Position.
        if(g_entity.cardOwner.value == ConstData.OWNER_P1_EAT_SEL)
        {
            x = x_left_up;
            y = y_left_up;                                   
            x = x + g_width / 100f * j;
            y = y + g_height / 100f * i;
            newvec = new Vector3(x, y, 10);
            transform.localPosition = newvec;
            // AddPosition needs the entity to have no Position yet, so this runs once per entity,
            // from Link.
            g_entity.AddPosition(new IntVector2(transform.localPosition.x, transform.localPosition.y));
        }
        else if(g_entity.cardOwner.value == ConstData.OWNER_P2_EAT_SEL)
        {
            x = x_right_up;
            y = y_right_up;
            x = x + g_width / 100f * j;
            y = y + g_height / 100f * i;
            newvec = new Vector3(x, y, 10);
            transform.localPosition = newvec;
            g_entity.AddPosition(new IntVector2(transform.localPosition.x, transform.localPosition.y));
        }
        else if(g_entity.cardOwner.value == ConstData.OWNER_P3_EAT_SEL)
        {
            // The third corner grows leftward and downward, and the other three grow rightward and
            // upward.
            x = x_right_low;
            y = y_right_low;
            x = x - g_width / 100f * j;
            y = y - g_height / 100f * i;
            newvec = new Vector3(x, y, 10);
            transform.localPosition = newvec;
            g_entity.AddPosition(new IntVector2(transform.localPosition.x, transform.localPosition.y));
        }
        else if(g_entity.cardOwner.value == ConstData.OWNER_P4_EAT_SEL)
        {
            x = x_left_low;
            y = y_left_low;
            x = x + g_width / 100f * j;
            y = y + g_height / 100f * i;
            newvec = new Vector3(x, y, 10);
            transform.localPosition = newvec;
            g_entity.AddPosition(new IntVector2(transform.localPosition.x, transform.localPosition.y));
        }
    }

}
