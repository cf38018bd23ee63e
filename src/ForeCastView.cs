/*
 * Shows one forecast card for an entity in a slot along one of four player sides. It keeps the
 * card's position, rotation, Cai marker and tint in step with the entity. Link loads the sprite,
 * whose scaled width sets the slot spacing, then places the card and registers for ID1, CardOwner,
 * CloseCardDisp and OpenCardDisp changes. An ID1 change moves the card to a new slot, or removes
 * the view and entity when the value is negative. An owner change flagged by UFPlayer moves the
 * card to another side and turns it. OpenCardDisp and CloseCardDisp states 1 and 4 set or clear
 * two tints and then reset the component to 0.
 */
using UnityEngine;
using Entitas;
using Entitas.Unity;

public class ForeCastView : MonoBehaviour, IView, IID1Listener, ICardOwnerListener, IDestroyedListener, ICloseCardDispListener, IOpenCardDispListener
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
    /// <summary>
    /// Remembers that the TingHu tint is on, so OnID1 can apply it again after a move.
    /// </summary>
    bool g_TingHu;

    public virtual void Link(IEntity entity, IContext context) 
	{	
		gameObject.Link (entity, context);
		GameEntity _TheEntity = (GameEntity)entity;
        g_entity = _TheEntity;
        _gameContext = (GameContext)context;
		// Eable_Cai reads g_entity, so it must run after that field is set.
		Eable_Cai();
        _TheEntity.AddID1Listener (this);
        _TheEntity.AddCardOwnerListener (this);
        _TheEntity.AddCloseCardDispListener(this);
        _TheEntity.AddOpenCardDispListener(this);        
		Disp_Forecast_Card();
        Disp_Forecast_Pos();
    }
	
	public void OnDestroyed(GameEntity entity)
	{
		if (g_entity != entity) {
			return;
		}
        gameObject.Unlink();
        GameObject.Destroy(gameObject);	
	}
    public void OnCardOwner(GameEntity entity, int value)
    {
		if (g_entity != entity) {
			return;
		}
		
		Eable_Cai();
        // In the BACK state the Cai marker is still refreshed, but the card is not moved.
        if(_gameContext.state.value == ConstData.GAME_STATE_BACK)
        {
            return;
        }
		// Only owner changes flagged with UFPlayer move the card. The flag is cleared first, so
		// the same change is handled once.
		if(entity.isUFPlayer) {
			entity.isUFPlayer = false;
			Update_Forecast_Player(entity, value);
		}
    }

    public void OnID1(GameEntity entity, int value)
    {
		if (g_entity != entity) {
			return;
		}

		Eable_Cai();
        // In the BACK state an ID1 change moves or removes the card but does not apply the TingHu
        // tint again.
        if (_gameContext.state.value == ConstData.GAME_STATE_BACK)
        {
            if (value < 0)
            {
                gameObject.Unlink();
                GameObject.Destroy(gameObject);
                g_entity.Destroy();
            }
			else
			{
				update_forecast_pos(value);
			}
			return;
        }
		
        if (value < 0)
        {
			gameObject.Unlink();
			GameObject.Destroy(gameObject);
			g_entity.Destroy();
	    }
		else
		{
			update_forecast_pos(value);
		}	
		if (g_TingHu) {
			Disp_TingHu();
		}
    }

    public void OnCloseCardDisp(GameEntity entity, int state)
    {
        if (g_entity != entity)
        {
            return;
        }
        // The state is read from the component, not from the parameter. After each handled state
        // the component is replaced with 0. If that triggers this listener again, 0 matches
        // neither branch.
        if (entity.closeCardDisp.state == 1)
        {			
			Clear_TingHu();
			entity.ReplaceCloseCardDisp(0);            
        }
		if (entity.closeCardDisp.state == 4)
		{
			Clear_GANG();
			entity.ReplaceCloseCardDisp(0);
		}
    }

    public void OnOpenCardDisp(GameEntity entity, int state)
    {
        if (g_entity != entity)
        {
            return;
        }
        if (entity.openCardDisp.state == 1)
        {		
			g_TingHu = true;
			Disp_TingHu();
            entity.ReplaceOpenCardDisp(0);			
        }
		if (entity.openCardDisp.state == 4)
		{
			Disp_GANG();
			entity.ReplaceOpenCardDisp(0);
		}
    }
    
    void Start()
    {

    }

    // Update is called once per frame
    void Update()
    {		
    }

    
    void Disp_Forecast_Card()
    {
        float w = 1.2f;
		transform.localScale = new Vector3(w, w, 1);
        string name = "Card_Code1_" + g_entity.iD.value.ToString();
		string objName = "Card_ForeCast_" + g_entity.iD.value.ToString();
		transform.gameObject.name = objName;
        name = "Cards/" + name;
        Sprite mysprite = Resources.Load<Sprite>(name) as Sprite;
        SpriteRenderer s = transform.GetComponent<SpriteRenderer>();
        s.sprite = mysprite;
        // Sizes are texture pixels times 1.2. For a 60-pixel texture, g_width is 72, and positions
        // divide it by 100 to get 0.72 per slot.
        g_width = s.sprite.texture.width * w;
        g_height = s.sprite.texture.height * w;
    }
    void Disp_Forecast_Pos()
    {
        float x_start7 = -0.55f;
        float y_start7 = -3.922f;
        float x_start13 = 5.38f;
        float y_start13 = -0.539f;
        float x_start8 = 0.07f;
        float y_start8 = 3.46f;
        float x_start14 = -5.3f;
        float y_start14 = 0.14f;
        float x ; 
        float y;
        // iD1 is the slot index along the side. Player 1's row runs left, player 3's runs right,
        // player 2's column runs down and player 4's runs up. The side cards are turned 90 or -90
        // degrees, so their width lies along y and g_width spaces them too. Example: with g_width
        // 72 and slot 3, player 1 gets x = -0.55 - 2.16 = -2.71.
        int t = g_entity.iD1.value; 
        if (g_entity.cardOwner.value == ConstData.OWNER_FORECAST_PLAYER_1)
        {
            x = x_start7;
            y = y_start7;           
            x = x - g_width / 100f * t;
            Vector3 newvec = new Vector3(x, y, 10);
            transform.localPosition = newvec;
            // AddPosition needs the entity to have no Position yet. Later moves use
            // ReplacePosition.
            g_entity.AddPosition(new IntVector2(transform.localPosition.x, transform.localPosition.y));
        }
        else if(g_entity.cardOwner.value == ConstData.OWNER_FORECAST_PLAYER_2)
        {
            x = x_start13;
            y = y_start13;
            y = y - g_width / 100f * t;
            Vector3 newvec = new Vector3(x, y, 10);
            transform.localPosition = newvec;
            // Rotate turns relative to the current rotation, so this step assumes the card starts
            // unturned. Update_Forecast_Player sets absolute rotations instead.
            transform.Rotate(new Vector3(0, 0, 90));
            g_entity.AddPosition(new IntVector2(transform.localPosition.x, transform.localPosition.y));
        }
        else if(g_entity.cardOwner.value == ConstData.OWNER_FORECAST_PLAYER_3)
        {
            x = x_start8;
            y = y_start8;
            x = x + g_width / 100f * t;
            Vector3 newvec = new Vector3(x, y, 10);
            transform.localPosition = newvec;
            g_entity.AddPosition(new IntVector2(transform.localPosition.x, transform.localPosition.y));
        }
        else if(g_entity.cardOwner.value == ConstData.OWNER_FORECAST_PLAYER_4)
        {
            x = x_start14;
            y = y_start14;
            y = y + g_width / 100f * t;
            Vector3 newvec = new Vector3(x, y, 10);
            transform.localPosition = newvec;
            transform.Rotate(new Vector3(0, 0, -90));
            g_entity.AddPosition(new IntVector2(transform.localPosition.x, transform.localPosition.y));
        }
    }
    void update_forecast_pos(int pos)
    {
        float x_start7 = -0.55f;
        float y_start7 = -3.922f;
        float x_start13 = 5.38f;
        float y_start13 = -0.539f;
        float x_start8 = 0.07f;
        float y_start8 = 3.46f;
        float x_start14 = -5.3f;
        float y_start14 = 0.14f;
        float x; 
        float y;
        // Uses the same start points as Disp_Forecast_Pos, but replaces the existing Position and
        // keeps the current rotation. The slot comes from iD1, which already holds the value the
        // ID1 listener received.
        int t = g_entity.iD1.value; 
        if (g_entity.cardOwner.value == ConstData.OWNER_FORECAST_PLAYER_1)
        {
            x = x_start7;
            y = y_start7;           
            x = x - g_width / 100f * t;
            Vector3 newvec = new Vector3(x, y, 10);
            transform.localPosition = newvec;
            g_entity.ReplacePosition(new IntVector2(transform.localPosition.x, transform.localPosition.y));
        }
        else if(g_entity.cardOwner.value == ConstData.OWNER_FORECAST_PLAYER_2)
        {
            x = x_start13;
            y = y_start13;
            y = y - g_width / 100f * t;
            Vector3 newvec = new Vector3(x, y, 10);
            transform.localPosition = newvec;
            g_entity.ReplacePosition(new IntVector2(transform.localPosition.x, transform.localPosition.y));
        }
        else if(g_entity.cardOwner.value == ConstData.OWNER_FORECAST_PLAYER_3)
        {
            x = x_start8;
            y = y_start8;
            x = x + g_width / 100f * t;
            Vector3 newvec = new Vector3(x, y, 10);
            transform.localPosition = newvec;
            g_entity.ReplacePosition(new IntVector2(transform.localPosition.x, transform.localPosition.y));
        }
        else if(g_entity.cardOwner.value == ConstData.OWNER_FORECAST_PLAYER_4)
        {
            x = x_start14;
            y = y_start14;
            y = y + g_width / 100f * t;
            Vector3 newvec = new Vector3(x, y, 10);
            transform.localPosition = newvec;
            g_entity.ReplacePosition(new IntVector2(transform.localPosition.x, transform.localPosition.y));
        }
    }
    void Update_Forecast_Player(GameEntity entity, int value)
	{
        float x_start7 = -0.55f;
        float y_start7 = -3.922f;
        float x_start13 = 5.38f;
        float y_start13 = -0.539f;
        float x_start8 = 0.07f;
        float y_start8 = 3.46f;
        float x_start14 = -5.3f;
        float y_start14 = 0.14f;
        float x; 
        float y;
        int t = g_entity.iD1.value; 
        // Runs when the owner changes. It works out the position on the new side and sets an
        // absolute rotation of 0, 90, 0 or -90 degrees, so a card coming from another side is
        // turned correctly.
        if (g_entity.cardOwner.value == ConstData.OWNER_FORECAST_PLAYER_1)
        {
            x = x_start7;
            y = y_start7;           
            x = x - g_width / 100f * t;
            Vector3 newvec = new Vector3(x, y, 10);
            transform.localPosition = newvec;
            g_entity.ReplacePosition(new IntVector2(transform.localPosition.x, transform.localPosition.y));
            transform.localRotation = Quaternion.Euler(0, 0, 0);
        }
        else if(g_entity.cardOwner.value == ConstData.OWNER_FORECAST_PLAYER_2)
        {
            x = x_start13;
            y = y_start13;
            y = y - g_width / 100f * t;
            Vector3 newvec = new Vector3(x, y, 10);
            transform.localPosition = newvec;
            g_entity.ReplacePosition(new IntVector2(transform.localPosition.x, transform.localPosition.y));
            transform.localRotation = Quaternion.Euler(0, 0, 90);
        }
        else if(g_entity.cardOwner.value == ConstData.OWNER_FORECAST_PLAYER_3)
        {
            x = x_start8;
            y = y_start8;
            x = x + g_width / 100f * t;
            Vector3 newvec = new Vector3(x, y, 10);
            transform.localPosition = newvec;
            g_entity.ReplacePosition(new IntVector2(transform.localPosition.x, transform.localPosition.y));
            transform.localRotation = Quaternion.Euler(0, 0, 0);
        }
        else if(g_entity.cardOwner.value == ConstData.OWNER_FORECAST_PLAYER_4)
        {
            x = x_start14;
            y = y_start14;
            y = y + g_width / 100f * t;
            Vector3 newvec = new Vector3(x, y, 10);
            transform.localPosition = newvec;
            g_entity.ReplacePosition(new IntVector2(transform.localPosition.x, transform.localPosition.y));
            transform.localRotation = Quaternion.Euler(0, 0, -90);
        }
	}
	void Eable_Cai()
    {
        // When Cai is disabled or the count is not positive, the marker is left as it is rather
        // than hidden.
        if (!ParamService.Instance.Cai_Enable())
        {
            return;
        }
        int[] set = new int[10];
        // The count returned here is used as the number of set entries to search for this card's
        // code.
        int cai_cnt = ParamService.Instance.Get_Cai(set);
        if (cai_cnt <= 0)
        {
            return;
        }

        // The Cai child is shown only when the card's code iD is found among those entries.
        if (DataOperateService.Instance.check_grp_exist(set, cai_cnt, g_entity.iD.value))
        {
            transform.Find("Cai").gameObject.SetActive(true);
        }
        else
        {
            transform.Find("Cai").gameObject.SetActive(false);
        }
    }

	void Disp_TingHu()
	{
		// Both tints are set on the same SpriteRenderer color, so the most recent call decides
		// what shows.
		transform.GetComponent<SpriteRenderer>().color = new Color32(186, 86, 88, 255);
	}
	void Clear_TingHu()
	{
		// Clearing either tint sets the color to white, which also removes the other tint. Only
		// Clear_TingHu resets g_TingHu.
		transform.GetComponent<SpriteRenderer>().color = Color.white;
		if (g_TingHu) {
			g_TingHu = false;
		}
	}
	void Disp_GANG()
	{
		transform.GetComponent<SpriteRenderer>().color = new Color32(167, 239, 80, 255);
	}
	void Clear_GANG()
	{
		transform.GetComponent<SpriteRenderer>().color = Color.white;
	}
}
