/*
 * Shows one card entity as a sprite on a board with four screen sides. It places, rotates, scales
 * and tints the card's transform, and writes every placed position back to the entity's Position
 * component. Link binds the GameObject to the entity, loads the sprite, derives the size fields
 * that every layout method reads and registers this view as a listener, so it must run before any
 * callback arrives. After that, changes to the entity's CardOwner, ID1, OpenCardDisp,
 * CloseCardDisp, UID and Destroyed call back into this class. Each handler picks a layout from the
 * owner value and the game context's state. Two flags set from OpenCardDisp keep the mouse hover
 * tint from overwriting a highlight.
 */
using Entitas;
using Entitas.Unity;
using UnityEngine;
using DG.Tweening;

public class CardView : MonoBehaviour, IView, ICardOwnerListener, IID1Listener, IDestroyedListener, ICloseCardDispListener, IOpenCardDispListener,IUIDListener
{
    /// <summary>
    /// The entity this view mirrors. Every listener callback compares its argument against this
    /// field and ignores any other entity.
    /// </summary>
    GameEntity g_entity;
    /// <summary>
    /// Read for the current game state and the current player; the mouse handlers and both big
    /// listener dispatchers depend on it.
    /// </summary>
    GameContext _gameContext;

    /// <summary>
    /// Texture size in pixels times xipai_scale, set once by disp_card. Layouts divide it by 100 to
    /// get one card step in local units. For example, a 50 px wide texture gives 60, so each column
    /// step is 0.6.
    /// </summary>
    float g_width,g_height;
    /// <summary>
    /// Texture size at xipai_scale1 (0.8). disp_pos1, Back_Desk, Disp_Out and Disp_PENG step with
    /// these.
    /// </summary>
    float g_width1, g_height1;
    /// <summary>
    /// Texture size at the hand scale. Every hand row layout steps one card per index with
    /// g_width_hand / 100.
    /// </summary>
    float g_width_hand, g_height_hand;
    /// <summary>
    /// Chosen in disp_card from the hand count, 1.2 when it is 16 and 1.5 otherwise, and reapplied
    /// as localScale by the hand layouts so the displayed card matches g_width_hand.
    /// </summary>
    float hand_scale_x, hand_scale_y;
    float g_width_peng, g_height_peng;
    /// <summary>
    /// Texture size at 0.4, the same scale Set_Hua applies, so its grid steps equal the displayed
    /// card size.
    /// </summary>
    float g_width_hua, g_height_hua;
    /// <summary>
    /// Initial scale applied by disp_card and reused by Disp_HU; g_width and g_height are measured
    /// at this scale.
    /// </summary>
    float xipai_scale = 1.2f;
    /// <summary>
    /// Smaller scale applied by disp_pos1 and Back_Desk; g_width1 and g_height1 are measured at it.
    /// </summary>
    float xipai_scale1 = 0.8f;
    /// <summary>
    /// Set by OnOpenCardDisp state 2 and cleared by Close_Peng_Gang_Rect. While it is true both
    /// mouse handlers return early, so hovering cannot replace the yellow tint with cyan or white.
    /// </summary>
    bool g_peng_rect;
    /// <summary>
    /// Set by OnOpenCardDisp state 5 and cleared by OnCloseCardDisp state 5. It blocks hover
    /// tinting the same way g_peng_rect does.
    /// </summary>
    bool g_gang_sel;
    /// <summary>
    /// Records that head2_disp_not deactivated the GameObject, so head2_disp reactivates it only in
    /// that case.
    /// </summary>
    bool g_head2_disp_no;

    /// <summary>
    /// The order matters. The fields must be assigned before Eable_Cai and the layout calls read
    /// them, and disp_card must run before disp_pos because it fills the size fields that disp_pos
    /// steps with.
    /// </summary>
    public virtual void Link(IEntity entity, IContext context)
    {
        // Links the GameObject to the entity and context through Entitas.Unity. OnDestroyed undoes
        // this with Unlink before destroying the object.
        gameObject.Link(entity, context);
        GameEntity gameEntity = (GameEntity)entity;
        g_entity = gameEntity;
        _gameContext = (GameContext)context;
        Eable_Cai();
        // Registers this view for each entity event it implements. From here on the On* methods
        // run whenever those components change.
        gameEntity.AddCardOwnerListener(this);
        gameEntity.AddID1Listener(this);
        gameEntity.AddCloseCardDispListener(this);
        gameEntity.AddOpenCardDispListener(this);
        gameEntity.AddUIDListener(this);
        gameEntity.AddDestroyedListener(this);

        disp_card();
        // disp_pos is the only place that adds the Position component and applies a relative
        // rotation, so it runs exactly once here. Every later layout replaces the position
        // instead.
        disp_pos();
        // When this option returns 1, the card is immediately moved to the smaller disp_pos1
        // layout. disp_pos1 sets no rotation, so the quarter turn applied by disp_pos for the side
        // seats is kept.
        if (ParamService.Instance.Get_Any_Zhua() == 1)
        {
            disp_pos1();
        }
    }
    /// <summary>
    /// Unity calls this when the pointer enters the card's collider. It tints the card cyan only
    /// when the entity is a card (an entity with no Type also passes), the game has a current
    /// player, the card sits in that player's hand, no blocking state is active and neither
    /// highlight flag is set.
    /// </summary>
    public void OnMouseEnter()
    {
        if (g_entity.hasType&&g_entity.type.value != ConstData.TYPE_CARD)
        {
            return;
        }
        if (!_gameContext.hasCurPlayer)
        {
            return;
        }
        // Cards on the desk never react to hover.
        if (g_entity.cardOwner.value == ConstData.OWNER_GAME_DESK)
        {
            return;
        }
        // Hand owners are offset from OWNER_GAME_PLAYER_1 by player_id. With player_id 2, only
        // cards owned by OWNER_GAME_PLAYER_1 + 2 pass this check.
        if (g_entity.cardOwner.value !=ConstData.OWNER_GAME_PLAYER_1+_gameContext.curPlayer.player_id) 
        {
            return;
        }
        if(_gameContext.state.value==ConstData.GAME_STATE_PLAYER_ARROW)
        {
            return;
        }
        if(_gameContext.state.value==ConstData.GAME_STATE_OUT_MSG)
        {
            return;
        }
        if(_gameContext.state.value==ConstData.GAME_STATE_CHECK_OUT_MSG)
        {
            return;
        }
        // Keeps the yellow highlight from being replaced by the hover tint.
        if(g_peng_rect)
        {
            return;
        }
        if (g_gang_sel)
        {
            return;
        }
        Disp_Bulge();
    }
    /// <summary>
    /// Restores white when the pointer leaves. Its checks are fewer than OnMouseEnter's: it does
    /// not compare the owner with the current player, and among the states only OUT_MSG stops it.
    /// Cards owned by MA or DESK keep their colour, and the two highlight flags keep theirs.
    /// </summary>
    public void OnMouseExit()
    {
        if (g_entity.hasType && g_entity.type.value != ConstData.TYPE_CARD)
        {
            return;
        }
        if (!_gameContext.hasCurPlayer)
        {
            return;
        }
        if (g_entity.cardOwner.value == ConstData.OWNER_GAME_MA)
        {
            return;
        }
        if(_gameContext.state.value==ConstData.GAME_STATE_OUT_MSG)
        {
            return;
        }
        if (g_entity.cardOwner.value == ConstData.OWNER_GAME_DESK)
        {
            return;
        }
        if (g_peng_rect)
        {
            return;
        }
        if (g_gang_sel)
        {
            return;
        }
        Disp_In();
    }
    void Start()
    {

    }
    // Update is called once per frame
    void Update()
    {

    }

    /// <summary>
    /// Picks the hand scale, loads the sprite named from the entity's ID and derives every size
    /// field from the sprite's texture. The sizes are computed once; OnUID swaps the sprite later
    /// but does not recompute them.
    /// </summary>
    void disp_card()
    {
        // Hand count 16 gives 1.2; any other count gives 1.5.
        if (ParamService.Instance.Get_Hand_Zhang() == 16)
        {
            hand_scale_x = 1.2f;
            hand_scale_y = 1.2f;
        }
        else
        {
            hand_scale_x = 1.5f;
            hand_scale_y = 1.5f;
        }

        transform.localScale = new Vector3(xipai_scale, xipai_scale, 1);

        // The GameObject is renamed after the ID, and the same name, prefixed with the Cards
        // folder, is the Resources path.
        string _id = "Card_Code1_" + g_entity.iD.value.ToString();
        transform.gameObject.name = _id;
        _id = "Cards/" + _id;

        // Resources.Load returns null when no sprite exists at that path, and the texture reads
        // below then throw.
        Sprite tex = Resources.Load<Sprite>(_id);
        SpriteRenderer th = transform.GetComponent<SpriteRenderer>();
        th.sprite = tex;
        // Each pair is texture pixels times a scale. For example, a 50x70 texture gives g_width 60
        // and g_height 84 at 1.2, and g_width1 40 and g_height1 56 at 0.8.
        g_width = (th.sprite.texture.width * xipai_scale);
        g_height = (th.sprite.texture.height * xipai_scale);

        g_width1 = (th.sprite.texture.width * xipai_scale1);
        g_height1 = (th.sprite.texture.height * xipai_scale1);

        g_width_hand = (th.sprite.texture.width * hand_scale_x);
        g_height_hand = (th.sprite.texture.height * hand_scale_y);

        g_width_peng = (th.sprite.texture.width * 0.6f);
        g_height_peng = (th.sprite.texture.height * 0.6f);

        g_width_hua = (th.sprite.texture.width * 0.4f);
        g_height_hua = (th.sprite.texture.height * 0.4f);
    }
    //发牌
    void disp_pos()
    {
        // Places the card in a two-high stack per column along the side given by screenDir. iD1 /
        // 2 is the column and odd iD1 lifts the card by one card height. For example, iD1 5 with
        // g_width 60 and g_height 84 on side 0 gives z = -2.74 + 0.6 * 2 = -1.54 and u = -3.01 +
        // 0.84 = -2.17.
        float xx1 = -2.74f, yy1 = -3.01f;
        //down
        if (g_entity.screenDir.value == 0)
        {
            float z = xx1, u = yy1;
            // Odd indices go on the second layer of the same column, so pairs 0/1, 2/3 and so on
            // share an x position.
            if (g_entity.iD1.value % 2 != 0)
                u += g_height/100;
            int qq = g_entity.iD1.value / 2;
            z += (g_width / 100) * qq;
            Vector3 pos1 = new Vector3(z, u, 10);
            transform.localPosition = pos1;
            g_entity.AddPosition(new IntVector2(transform.localPosition.x,transform.localPosition.y));
        }
        else if (g_entity.screenDir.value == 1) //right
        {
            // On side 1 the axes swap. Columns advance up along y, and the odd layer shifts left
            // in x by one card height, matching the quarter turn applied below.
            float z = 4.91f, u = -3.22f;
            if (g_entity.iD1.value % 2 != 0)
                z -= g_height / 100;
            int qq = g_entity.iD1.value / 2;
            u += (g_width / 100) * qq;
            Vector3 pos1 = new Vector3(z, u, 10);
            transform.localPosition = pos1;
            // Rotate is relative to the current rotation, which is one reason this method must run
            // only once per card.
            transform.Rotate(new Vector3(0, 0, 90));
            g_entity.AddPosition(new IntVector2(transform.localPosition.x, transform.localPosition.y));
        }
        else if (g_entity.screenDir.value == 2) //up
        {
			// Side 2 mirrors side 0: columns advance toward negative x and the odd layer drops by
			// one height.
			float z = 3.54f, u = 2.57f;
			if (g_entity.iD1.value % 2 != 0)
				u -= g_height / 100;
			int qq = g_entity.iD1.value / 2;
			z -= (g_width / 100) * qq;
			Vector3 pos1 = new Vector3(z, u, 10);
			transform.localPosition = pos1;
            g_entity.AddPosition(new IntVector2(transform.localPosition.x, transform.localPosition.y));
        }
		else if (g_entity.screenDir.value == 3) //left
		{
			// Side 3 mirrors side 1, stepping down in y and shifting the odd layer right, with the
			// opposite quarter turn.
			float z = -4.13f, u = 2.77f;
			if (g_entity.iD1.value % 2 != 0)
				z += g_height / 100;
			int qq = g_entity.iD1.value / 2;
			u -= (g_width / 100) * qq;
			Vector3 pos1 = new Vector3(z, u, 10);
			transform.localPosition = pos1;
			transform.Rotate(new Vector3(0, 0, -90));
            g_entity.AddPosition(new IntVector2(transform.localPosition.x, transform.localPosition.y));
        }
    }
    /// <summary>
    /// Same two-high column pattern as disp_pos, but with inner anchors and 0.8-scale sizes. It
    /// replaces the existing Position and leaves the rotation alone, so disp_pos or another
    /// absolute layout must already have set the rotation.
    /// </summary>
    void disp_pos1()
    {
        transform.localScale = new Vector3(xipai_scale1,xipai_scale1,1);
        float xx1 = -1.95f;
        float yy1 = -1.78f;
        if (g_entity.screenDir.value == 0)
        {
            float z = xx1, u = yy1;
            if (g_entity.iD1.value % 2 != 0)
                u += (g_height1 / 100);
            int qq = g_entity.iD1.value / 2;
            z += (g_width1 / 100) * qq;
            Vector3 pos1 = new Vector3(z, u, 10);
            transform.localPosition = pos1;
            g_entity.ReplacePosition(new IntVector2(transform.localPosition.x, transform.localPosition.y));
        }
        else if (g_entity.screenDir.value == 1)
        {
            float z = 3.35f, u = -2.29f;
            if (g_entity.iD1.value % 2 != 0)
                z -= (g_height1 / 100);
            int qq = g_entity.iD1.value / 2;
            u += (g_width1 / 100) * qq;
            Vector3 pos1 = new Vector3(z, u, 10);
            transform.localPosition = pos1;
            g_entity.ReplacePosition(new IntVector2(transform.localPosition.x, transform.localPosition.y));
        }
        else if (g_entity.screenDir.value == 2)
        {
            float z = 2.41f, u = 1.58f;
            if (g_entity.iD1.value % 2 != 0)
                u -= (g_height1 / 100);
            int qq = g_entity.iD1.value / 2;
            z -= (g_width1 / 100) * qq;
            Vector3 pos1 = new Vector3(z, u, 10);
            transform.localPosition = pos1;
            g_entity.ReplacePosition(new IntVector2(transform.localPosition.x, transform.localPosition.y));
        }
        else if (g_entity.screenDir.value == 3)
        {
            float z = -3.12f, u = 1.79f;
            if (g_entity.iD1.value % 2 != 0)
                z += (g_height1 / 100);
            int qq = g_entity.iD1.value / 2;
            u -= (g_width1 / 100) * qq;
            Vector3 pos1 = new Vector3(z, u, 10);
            transform.localPosition = pos1;
            g_entity.ReplacePosition(new IntVector2(transform.localPosition.x, transform.localPosition.y));
        }
    }
    //出牌
    void Guo_Desk()
    {
        float xx1 = -2.74f;
        float yy1 = -3.01f;
        if (g_entity.screenDir.value == 0)
        {
            float z = xx1, u = yy1;
            if (g_entity.iD1.value % 2 != 0)
                u += g_height/100;
            int qq = g_entity.iD1.value / 2;
            z += (g_width/100) * qq;
            Vector3 pos1 = new Vector3(z, u, 10);
            transform.localPosition = pos1;
            g_entity.ReplacePosition(new IntVector2(transform.localPosition.x, transform.localPosition.y));
            transform.localRotation = Quaternion.Euler(0, 0, 0);
        }
        else if (g_entity.screenDir.value == 1)
        {
            float z = 4.91f, u = -3.22f;
            if (g_entity.iD1.value % 2 != 0)
                z -= g_height / 100;
            int qq = g_entity.iD1.value / 2;
            u += (g_width/100) * qq;
            Vector3 pos1 = new Vector3(z, u, 10);
            transform.localPosition = pos1;
            g_entity.ReplacePosition(new IntVector2(transform.localPosition.x, transform.localPosition.y));
            transform.localRotation = Quaternion.Euler(0, 0, 90);
        }
        else if (g_entity.screenDir.value == 2)
        {
            float z = 3.54f, u = 2.57f;
            if (g_entity.iD1.value % 2 != 0)
                u -= g_height / 100;
            int qq = g_entity.iD1.value / 2;
            z -= (g_width / 100) * qq;
            Vector3 pos1 = new Vector3(z, u, 10);
            transform.localPosition = pos1;
            g_entity.ReplacePosition(new IntVector2(transform.localPosition.x, transform.localPosition.y));
            transform.localRotation = Quaternion.Euler(0, 0, 0);
        }
        else if (g_entity.screenDir.value == 3)
        {
            float z = -4.13f, u = 2.77f; 
            if (g_entity.iD1.value % 2 != 0)
                z += g_height / 100;
            int qq = g_entity.iD1.value / 2;
            u -= (g_width/100) * qq;
            Vector3 pos1 = new Vector3(z, u, 10);
            transform.localPosition = pos1;
            g_entity.ReplacePosition(new IntVector2(transform.localPosition.x, transform.localPosition.y));
            transform.localRotation = Quaternion.Euler(0, 0, -90);
        }
    }
    //出牌回退
    void Back_Desk()
    {
        transform.localScale = new Vector3(xipai_scale1, xipai_scale1, 1);
        float xx1 = -1.95f;
        float yy1 = -1.78f;
        if (g_entity.screenDir.value == 0)
        {
            float z = xx1, u = yy1;
            if (g_entity.iD1.value % 2 != 0)
                u += g_height1/100;
            int qq = g_entity.iD1.value / 2;
            z += (g_width1/100) * qq;
            Vector3 pos1 = new Vector3(z, u, 10);
            transform.localPosition = pos1;
            g_entity.ReplacePosition(new IntVector2(transform.localPosition.x, transform.localPosition.y));
            transform.localRotation = Quaternion.Euler(0, 0, 0);
        }
        else if (g_entity.screenDir.value == 1)
        {
            float z = 3.35f, u = -2.29f;
            if (g_entity.iD1.value % 2 != 0)
                z -= g_height1 / 100;
            int qq = g_entity.iD1.value / 2;
            u += (g_width1/100) * qq;

            Vector3 pos1 = new Vector3(z, u, 10);
            transform.localPosition = pos1;
            g_entity.ReplacePosition(new IntVector2(transform.localPosition.x, transform.localPosition.y));
            transform.localRotation = Quaternion.Euler(0, 0, 90);
        }
        else if (g_entity.screenDir.value == 2)
        {
            float z = 2.41f, u = 1.58f;
            if (g_entity.iD1.value % 2 != 0)
                u -= g_height1 / 100;
            int qq = g_entity.iD1.value / 2;
            z -= (g_width1/100) * qq;
            Vector3 pos1 = new Vector3(z, u, 10);
            transform.localPosition = pos1;
            g_entity.ReplacePosition(new IntVector2(transform.localPosition.x, transform.localPosition.y));
            transform.localRotation = Quaternion.Euler(0, 0, 0);
        }
        else if (g_entity.screenDir.value == 3)
        {
            float z = -3.12f, u = 1.79f;
            if (g_entity.iD1.value % 2 != 0)
                z += g_height1 / 100;
            int qq = g_entity.iD1.value / 2;
            u -= (g_width1 / 100) * qq;
            Vector3 pos1 = new Vector3(z, u, 10);
            transform.localPosition = pos1;
            g_entity.ReplacePosition(new IntVector2(transform.localPosition.x, transform.localPosition.y));
            transform.localRotation = Quaternion.Euler(0, 0, -90);
        }
    }
    /// <summary>
    /// Same geometry as Guo_Desk. It also clears isCardSort once the card is placed.
    /// </summary>
    void Rotate()
    {
        float xx1 = -2.74f;
        float yy1 = -3.01f;
        if (g_entity.screenDir.value == 0)
        {
            float z = xx1, u = yy1;
            if (g_entity.iD1.value % 2 != 0)
                u += g_height / 100;
            int qq = g_entity.iD1.value / 2;
            z += (g_width / 100) * qq;
            Vector3 pos1 = new Vector3(z, u, 10);
            transform.localPosition = pos1;
            g_entity.ReplacePosition(new IntVector2(transform.localPosition.x, transform.localPosition.y));
            transform.localRotation = Quaternion.Euler(0, 0, 0);
        }
        else if (g_entity.screenDir.value == 1)
        {
            float z = 4.91f, u = -3.22f;
            if (g_entity.iD1.value % 2 != 0)
                z -= g_height / 100;
            int qq = g_entity.iD1.value / 2;
            u += (g_width / 100) * qq;
            Vector3 pos1 = new Vector3(z, u, 10);
            transform.localPosition = pos1;
            transform.localRotation = Quaternion.Euler(0, 0, 90);
            g_entity.ReplacePosition(new IntVector2(transform.localPosition.x, transform.localPosition.y));
        }
        else if (g_entity.screenDir.value == 2)
        {
            float z = 3.54f, u = 2.57f;
            if (g_entity.iD1.value % 2 != 0)
                u -= g_height / 100;
            int qq = g_entity.iD1.value / 2;
            z -= (g_width / 100) * qq;
            Vector3 pos1 = new Vector3(z, u, 10);
            transform.localPosition = pos1;
            transform.localRotation = Quaternion.Euler(0, 0, 0);
            g_entity.ReplacePosition(new IntVector2(transform.localPosition.x, transform.localPosition.y));
        }
        else if (g_entity.screenDir.value == 3)
        {
            float z = -4.13f, u = 2.77f;
            if (g_entity.iD1.value % 2 != 0)
                z += g_height / 100;
            int qq = g_entity.iD1.value / 2;
            u -= (g_width / 100) * qq;
            Vector3 pos1 = new Vector3(z, u, 10);
            transform.localPosition = pos1;
            transform.localRotation = Quaternion.Euler(0, 0, -90);
            g_entity.ReplacePosition(new IntVector2(transform.localPosition.x, transform.localPosition.y));
        }
        g_entity.isCardSort = false;
    }
    /// <summary>
    /// Shows the "ma" child marker and clears isCardSort. Ma_Clear_Color hides the marker and
    /// clears the flag; Close_Ma_Color only hides it.
    /// </summary>
    void Ma_Color()
    {
        transform.Find("ma").gameObject.SetActive(true);
        g_entity.isCardSort = false;
    }
    void Ma_Clear_Color()
    {
        transform.Find("ma").gameObject.SetActive(false);
        g_entity.isCardSort = false;
    }
    void Close_Ma_Color()
    {
        transform.Find("ma").gameObject.SetActive(false);
    }
    /// <summary>
    /// Shows or hides the TouchAni child. The listeners turn it off before most re-layouts and on
    /// for drawn cards, the out-message card and the last sorted card.
    /// </summary>
    void Eable_Touch_Ani()
    {
        transform.Find("TouchAni").gameObject.SetActive(true);
    }
    void Disable_Touch_Ani()
    {
        transform.Find("TouchAni").gameObject.SetActive(false);
    }
    /// <summary>
    /// Deactivating the GameObject stops Unity mouse events, but the entity listeners still call
    /// these methods directly, which lets head2_disp bring the card back.
    /// </summary>
    void head2_disp_not()
    {
        gameObject.SetActive(false);
        g_head2_disp_no = true;
    }
    void head2_disp()
    {
        if (g_head2_disp_no == true)
        {
            gameObject.SetActive(true);
            g_head2_disp_no = false;
        }
    }
    /// <summary>
    /// Lays a card in its owner's single hand row, with value being the owner (3 to 6 select the
    /// side) and iD1 the slot. For example, owner 3, iD1 4 and g_width_hand 75 give z = -3.41 +
    /// 0.75 * 4 = -0.41. Any other value matches no case and only the scale changes.
    /// </summary>
    void Update_disp_pos(GameEntity entity, int value)
    {
        transform.localScale = new Vector3(hand_scale_x, hand_scale_y, 1);
        float xx1 = -3.41f;
        float yy1 = -3f;

        float xx2 =  4.33f;
        float yy2 = -3.29f;

        float xx3 =  3.19f;
        float yy3 =  2.57f;

        float xx4 = -4.31f;
        float yy4 =  3.25f;

        float z, u;
        bool fapai = false;
        // fapai is true only in the two sort states. In those states the slot index is cleared
        // after placement.
        if (_gameContext.state.value == ConstData.GAME_STATE_START_SORT || _gameContext.state.value == ConstData.GAME_STATE_OUT_SORT)
        {
            fapai = true;
        }
        switch (value)
        {
            case 3:
                z = xx1;
                u = yy1;
                z += (g_width_hand / 100) * entity.iD1.value;
                Vector3 pos5 = new Vector3(z, u, 10);
                transform.localPosition = pos5;
                transform.localRotation = Quaternion.Euler(0, 0, 0);
                g_entity.ReplacePosition(new IntVector2(transform.localPosition.x, transform.localPosition.y));
                if(fapai)
                {
                    // Setting ID1 to -1 marks the card as placed. OnID1 stops at its value < 0
                    // guard for a negative value, after hiding the touch and ting markers and
                    // refreshing Cai.
                    g_entity.ReplaceID1(-1);
                }
				break;

            case 4:
                Vector3 pos2 = Camera.main.WorldToScreenPoint(new Vector3(xx2, yy2, 10));
                z = xx2;
                u = yy2;
                u += (g_width_hand / 100) * entity.iD1.value;
				Vector3 pos1 = new Vector3(z, u, 10);
				transform.localPosition = pos1;
				transform.localRotation = Quaternion.Euler(0, 0, 90);
				g_entity.ReplacePosition(new IntVector2(transform.localPosition.x, transform.localPosition.y));
                if (fapai)
                {
                    g_entity.ReplaceID1(-1);
                }
				break;

            case 5:
                z = xx3;
                u = yy3;
                z -= (g_width_hand / 100) * entity.iD1.value;
                Vector3 pos6 = new Vector3(z, u, 10);
                transform.localPosition = pos6;
                transform.localRotation = Quaternion.Euler(0, 0, 0);
                g_entity.ReplacePosition(new IntVector2(transform.localPosition.x, transform.localPosition.y));
                if (fapai)
                {
                    g_entity.ReplaceID1(-1);
                }
                break;

            case 6:
                z = xx4;
                u = yy4;
                u -= (g_width_hand / 100) * entity.iD1.value;
				Vector3 pos4 = new Vector3(z, u, 10);
				transform.localPosition = pos4;
				transform.localRotation = Quaternion.Euler(0, 0, -90);
				g_entity.ReplacePosition(new IntVector2(transform.localPosition.x, transform.localPosition.y));
                if (fapai)
                {
                    g_entity.ReplaceID1(-1);
                }
                break;
        }
    }

    /// <summary>
    /// Same row layout as Update_disp_pos, but the slot comes from a per-side counter array held by
    /// CardPosService instead of from iD1.
    /// </summary>
    void Update_disp_any_zhua(GameEntity entity, int value)
    {
        transform.localScale = new Vector3(hand_scale_x, hand_scale_y, 1);
        float xx1 = -3.41f;
        float yy1 = -3f;

        float xx2 =  4.33f;
        float yy2 = -3.29f;

        float xx3 =  3.19f;
        float yy3 =  2.57f;

        float xx4 = -4.31f;
        float yy4 =  3.25f;

        float z, u;
        bool fapai = false;
        if (_gameContext.state.value == ConstData.GAME_STATE_START_SORT || _gameContext.state.value == ConstData.GAME_STATE_OUT_SORT)
        {
            fapai = true;
        }

        // One counter per side: index 0 is used for owner 3, up to index 3 for owner 6. Each
        // counter is read and then incremented, so if the service returns the same array every
        // time, each next card on that side lands one card width further along.
        int[] pos = CardPosService.Instance.Get_Player_Any_Zhua_Pos();
        switch (value)
        {
            case 3:
                z = xx1;
                u = yy1;
                z += (g_width_hand / 100) * pos[0];
                pos[0]++;
                Vector3 pos5 = new Vector3(z, u, 10);
                transform.localPosition = pos5;
                transform.localRotation = Quaternion.Euler(0, 0, 0);
                g_entity.ReplacePosition(new IntVector2(transform.localPosition.x, transform.localPosition.y));
                if (fapai)
                {
                    g_entity.ReplaceID1(-1);
                }
                break;

            case 4:
                Vector3 pos2 = Camera.main.WorldToScreenPoint(new Vector3(xx2, yy2, 10));
                z = xx2;
                u = yy2;
                u += (g_width_hand / 100) * pos[1];
                pos[1]++;
                Vector3 pos1 = new Vector3(z, u, 10);
                transform.localPosition = pos1;
                transform.localRotation = Quaternion.Euler(0, 0, 90);
                g_entity.ReplacePosition(new IntVector2(transform.localPosition.x, transform.localPosition.y));
                if (fapai)
                {
                    g_entity.ReplaceID1(-1);
                }
                break;

            case 5:
                z = xx3;
                u = yy3;
                z -= (g_width_hand / 100)  *  pos[2];
                pos[2]++;
                Vector3 pos6 = new Vector3(z, u, 10);
                transform.localPosition = pos6;
                transform.localRotation = Quaternion.Euler(0, 0, 0);
                g_entity.ReplacePosition(new IntVector2(transform.localPosition.x, transform.localPosition.y));
                if (fapai)
                {
                    g_entity.ReplaceID1(-1);
                }
                break;

            case 6:
                z = xx4;
                u = yy4;
                u -= (g_width_hand / 100) * pos[3];
                pos[3]++;
                Vector3 pos4 = new Vector3(z, u, 10);
                transform.localPosition = pos4;
                transform.localRotation = Quaternion.Euler(0, 0, -90);
                g_entity.ReplacePosition(new IntVector2(transform.localPosition.x, transform.localPosition.y));
                if (fapai)
                {
                    g_entity.ReplaceID1(-1);
                }
                break;
        }
    }

    /// <summary>
    /// Hand row position shifted 0.1 toward the board centre on each side: up for side 3, left for
    /// 4, down for 5 and right for 6. Disp_In1 computes the same row without the shift.
    /// </summary>
    void Disp_Bulge1()
    {
        float xx1 = -3.41f;
        float yy1 = -3;

        float xx2 = 4.33f;
        float yy2 = -3.29f;

        float xx3 = 3.19f;
        float yy3 = 2.57f;

        float xx4 = -4.31f;
        float yy4 = 3.25f;

        switch (g_entity.cardOwner.value)
        {
            case 3:
                Vector3 pos0 = Camera.main.WorldToScreenPoint(new Vector3(xx1, yy1, 10));
                float z = xx1, u = yy1 + 0.1f;
                z += (g_width_hand / 100) * g_entity.iD1.value;
                Vector3 pos1 = new Vector3(z, u, 10);
                transform.localPosition = pos1;
                g_entity.ReplacePosition(new IntVector2(transform.localPosition.x, transform.localPosition.y));
                break;

            case 4:
                z = xx2 - 0.1f;
                u = yy2;
                u += (g_width_hand / 100) * g_entity.iD1.value;
                Vector3 pos3 = new Vector3(z, u, 10);
                transform.localPosition = pos3;
                g_entity.ReplacePosition(new IntVector2(transform.localPosition.x, transform.localPosition.y));
                break;

            case 5:
                z = xx3;
                u = yy3 - 0.1f;
                z -= (g_width_hand / 100) * g_entity.iD1.value;
                Vector3 pos5 = new Vector3(z, u, 10);
                transform.localPosition = pos5;
                g_entity.ReplacePosition(new IntVector2(transform.localPosition.x, transform.localPosition.y));
                break;

            case 6:
                z = xx4 + 0.1f;
                u = yy4;
                u -= (g_width_hand / 100) * g_entity.iD1.value;
                Vector3 pos7 = new Vector3(z, u, 10);
                transform.localPosition = pos7;
                g_entity.ReplacePosition(new IntVector2(transform.localPosition.x, transform.localPosition.y));
                break;
        }
    }
    void Disp_In1()
    {
        float xx1 = -3.41f;
        float yy1 = -3;

        float xx2 = 4.33f;
        float yy2 = -3.29f;

        float xx3 = 3.19f;
        float yy3 = 2.57f;

        float xx4 = -4.31f;
        float yy4 = 3.25f;

        switch (g_entity.cardOwner.value)
        {
            case 3:
                float z = xx1, u = yy1;
                z += (g_width_hand / 100) *  g_entity.iD1.value;
                Vector3 pos1 = new Vector3(z, u, 10);
                transform.localPosition = pos1;
                g_entity.ReplacePosition(new IntVector2(transform.localPosition.x, transform.localPosition.y));
                break;

            case 4:
                z = xx2;
                u = yy2;
                u += (g_width_hand / 100) *  g_entity.iD1.value;
                Vector3 pos3 = new Vector3(z, u, 10);
                transform.localPosition = pos3;
                g_entity.ReplacePosition(new IntVector2(transform.localPosition.x, transform.localPosition.y));
                break;

            case 5:
                z = xx3;
                u = yy3;
                z -= (g_width_hand / 100) *  g_entity.iD1.value;
                Vector3 pos5 = new Vector3(z, u, 10);
                transform.localPosition = pos5;
                g_entity.ReplacePosition(new IntVector2(transform.localPosition.x, transform.localPosition.y));
                break;

            case 6:
                z = xx4;
                u = yy4;
                u -= (g_width_hand / 100) *  g_entity.iD1.value;
                Vector3 pos7 = new Vector3(z, u, 10);
                transform.localPosition = pos7;
                g_entity.ReplacePosition(new IntVector2(transform.localPosition.x, transform.localPosition.y));
                break;
        }
    }

    //回退
    void Player_back(int sort_id)
    {
        transform.localScale = new Vector3(hand_scale_x, hand_scale_y, 1);
        float xx1 = -3.41f;
        float yy1 = -3;

        float xx2 =  4.33f;
        float yy2 = -3.29f;

        float xx3 =  3.19f;
        float yy3 =  2.57f;

        float xx4 = -4.31f;
        float yy4 =  3.25f;

        switch (g_entity.cardOwner.value)
        {
            case 3:
                float z = xx1, u = yy1;
                z += (g_width_hand / 100) * sort_id;
                Vector3 pos1 = new Vector3(z, u, 10);
                transform.localPosition = pos1;
                g_entity.ReplacePosition(new IntVector2(transform.localPosition.x, transform.localPosition.y));
                transform.localRotation = Quaternion.Euler(0, 0, 0);
                g_entity.isCardSort = false;
                break;

            case 4:
                z = xx2;
                u = yy2;
                u += (g_width_hand / 100) * sort_id;
                Vector3 pos3 = new Vector3(z, u, 10);
                transform.localPosition = pos3;
                g_entity.ReplacePosition(new IntVector2(transform.localPosition.x, transform.localPosition.y));
                transform.localRotation = Quaternion.Euler(0, 0, 90);
                g_entity.isCardSort = false;
                break;

            case 5:
                z = xx3;
                u = yy3;
                z -= (g_width_hand / 100) * sort_id;
                Vector3 pos5 = new Vector3(z, u, 10);
                transform.localPosition = pos5;
                g_entity.ReplacePosition(new IntVector2(transform.localPosition.x, transform.localPosition.y));
                transform.localRotation = Quaternion.Euler(0, 0, 0);
                g_entity.isCardSort = false;
                break;

            case 6:
                z = xx4;
                u = yy4;
                u -= (g_width_hand / 100) * sort_id;
                Vector3 pos7 = new Vector3(z, u, 10);
                transform.localPosition = pos7;
                g_entity.ReplacePosition(new IntVector2(transform.localPosition.x, transform.localPosition.y));

                transform.localRotation = Quaternion.Euler(0, 0, -90);
                g_entity.isCardSort = false;
                break;
        }
    }
    //排序
    void player_sort(int sort_id)
    {
        transform.localScale = new Vector3(hand_scale_x, hand_scale_y, 1);
        float xx1 = -3.41f;
        float yy1 = -3;

        float xx2 =  4.33f;
        float yy2 = -3.29f;

        float xx3 =  3.19f;
        float yy3 =  2.57f;

        float xx4 = -4.31f;
        float yy4 =  3.25f;

        switch (g_entity.cardOwner.value)
        {
            case 3:
                float z = xx1, u = yy1;
                z += (g_width_hand / 100) * sort_id;
                Vector3 pos1 = new Vector3(z, u, 10);
                transform.localPosition = pos1;
                g_entity.ReplacePosition(new IntVector2(transform.localPosition.x, transform.localPosition.y));
                g_entity.isCardSort = false;
                break;

            case 4:
                z = xx2;
                u = yy2;
                u += (g_width_hand / 100) * sort_id;
                Vector3 pos3 = new Vector3(z, u, 10);
				transform.localPosition = pos3;
				g_entity.ReplacePosition(new IntVector2(transform.localPosition.x, transform.localPosition.y));
				g_entity.isCardSort = false;
				break;

            case 5:
                z = xx3;
                u = yy3;
                z -= (g_width_hand / 100) * sort_id;
                Vector3 pos5 = new Vector3(z, u, 10);
                transform.localPosition = pos5;
				g_entity.ReplacePosition(new IntVector2(transform.localPosition.x, transform.localPosition.y));
				g_entity.isCardSort = false;
				break;

            case 6:
                z = xx4;
                u = yy4;
                u -= (g_width_hand / 100) * sort_id;
                Vector3 pos7 = new Vector3(z, u, 10);
                transform.localPosition = pos7;
				g_entity.ReplacePosition(new IntVector2(transform.localPosition.x, transform.localPosition.y));
				g_entity.isCardSort = false;
				break;
        }
    }
    //起牌
    void Player_Touch(GameEntity entity, int value)
    {
        transform.localScale = new Vector3(hand_scale_x, hand_scale_y, 1);
        float xx1 = -3.41f;
        float yy1 = -3;

        float xx2 =  4.33f;
        float yy2 = -3.29f;

        float xx3 =  3.19f;
        float yy3 =  2.57f;

        float xx4 = -4.31f;
        float yy4 =  3.25f;

        // dz is the configured hand count, not the number of cards the player currently holds.
        int dz = ParamService.Instance.Get_Hand_Zhang();
        switch (value)
        {
            case 7:
                float z = xx1, u = yy1;
                z += (g_width_hand / 100) * dz + 0.1f;
                Vector3 pos1 = new Vector3(z, u, 10);
                // The mouse service is given the card's screen position before the move.
                // Camera.main must exist here.
                MouseService.Instance.Update_Mouse_Pos(Camera.main.WorldToScreenPoint(pos1));
                transform.localPosition = pos1;
                transform.localRotation = Quaternion.Euler(0, 0, 0);
                entity.ReplacePosition(new IntVector2(transform.localPosition.x, transform.localPosition.y));
                entity.isCardSort = false;
                break;

            case 8:
                z = xx2;
                u = yy2;
                u += (g_width_hand / 100)  * dz + 0.1f;
                Vector3 pos3 = new Vector3(z, u, 10);
                MouseService.Instance.Update_Mouse_Pos(Camera.main.WorldToScreenPoint(pos3));
                transform.localPosition = pos3;
                transform.localRotation = Quaternion.Euler(0, 0, 90);
                entity.ReplacePosition(new IntVector2(transform.localPosition.x, transform.localPosition.y));
                entity.isCardSort = false;
                break;

            case 9:
                z = xx3;
                u = yy3;
                z -= (g_width_hand / 100) * dz + 0.1f;
                Vector3 pos5 = new Vector3(z, u, 10);
                MouseService.Instance.Update_Mouse_Pos(Camera.main.WorldToScreenPoint(pos5));
                transform.localPosition = pos5;
                transform.localRotation = Quaternion.Euler(0, 0, 0);
                entity.ReplacePosition(new IntVector2(transform.localPosition.x, transform.localPosition.y));
                entity.isCardSort = false;
                break;

            case 10:
                z = xx4;
                u = yy4;
                // Operator precedence makes this subtract the whole step-plus-gap, so on this side
                // the 0.1 gap also points away from the anchor.
                u -= (g_width_hand / 100) * dz + 0.1f;
                Vector3 pos7 = new Vector3(z, u, 10);
                MouseService.Instance.Update_Mouse_Pos(Camera.main.WorldToScreenPoint(pos7));
                transform.localPosition = pos7;
                transform.localRotation = Quaternion.Euler(0, 0, -90);
                entity.ReplacePosition(new IntVector2(transform.localPosition.x, transform.localPosition.y));
                entity.isCardSort = false;
                break;
        }
    }
    //出牌处理
    void Disp_Out(GameEntity entity, int value)
    {
        transform.localScale = new Vector3(0.8f, 0.8f, 0.8f);

        float xx1 = -1.68f;
        float yy1 = 0.76f;

        CardPosService.CARD_POS _pos = CardPosService.Instance.Get_Out_Pos(g_entity.iD1.value);
        float zz = xx1; float uu = yy1;
        zz += ((g_width1 / 100) * _pos.x);
        uu -= ((g_height1 / 100) * _pos.y);
        transform.localPosition = new Vector3(zz, uu, 10);
        transform.localRotation = Quaternion.Euler(0, 0, 0);
        entity.ReplacePosition(new IntVector2(transform.localPosition.x,transform.localPosition.y));
    }
    /// <summary>
    /// Puts the card at one fixed spot at scale 1.2 with no rotation, whatever its index.
    /// </summary>
    void Disp_Out_Msg(GameEntity entity, int value)
    {
        transform.localScale = new Vector3(1.2f, 1.2f, 1.2f);

        float xx1 = -2.31f;
        float yy1 = -0.93f;
        float zz = xx1; float uu = yy1;
        transform.localPosition = new Vector3(zz, uu, 10);
        transform.localRotation = Quaternion.Euler(0, 0, 0);
        entity.ReplacePosition(new IntVector2(transform.localPosition.x, transform.localPosition.y));
    }
    //碰 或者 杠 发生显示牌
    void Disp_PENG(GameEntity entity, int value,int type)
    {
        transform.localScale = new Vector3(0.8f, 0.8f, 0.8f);

        float xx1 = -3.41f;
        float yy1 = -3.16f;

        float xx2 =  4.32f;
        float yy2 = -3.29f;

        float xx3 =  3.19f;
        float yy3 =  2.75f;

        float xx4 = -4.52f;
        float yy4 =  3.25f;

        float z, u;
        switch (value)
        {
            case 16:
            case 20:
            case 33:
                z = xx1; u = yy1;
                z += (g_width1 / 100) * entity.iD1.value;
                if (type == 1)
                {
                    // With type 1 the turned card is offset by half the difference between two
                    // widths and one height, and lifted one height. For example, g_width1 0.4 and
                    // g_height1 0.6 units give z + (0.8 - 0.6) / 2 = z + 0.1 and u + 0.6.
                    z += (2 * g_width1 / 100 - g_height1 / 100) / 2;
                    u += g_height1 / 100;
                    transform.localRotation = Quaternion.Euler(0, 0, 90);
                }
                Vector3 pos1 = new Vector3(z, u, 10);
                transform.localPosition = pos1;
                entity.ReplacePosition(new IntVector2(transform.localPosition.x, transform.localPosition.y));

                break;

            case 17:
            case 21:
            case 34:
                z = xx2;
                u = yy2;
                u += (g_width1 / 100)  *  entity.iD1.value;
                if (type == 1)
                {
					// On the side seats the offsets swap axes and the card is set upright (0
					// degrees) instead of turned.
					z -= g_height1 / 100;
					u += (2 * g_width1 / 100 - g_height1 / 100) / 2;
					transform.localRotation = Quaternion.Euler(0, 0, 0);
                }
				Vector3 pos2 = new Vector3(z, u, 10);
				transform.localPosition = pos2;
				entity.ReplacePosition(new IntVector2(transform.localPosition.x, transform.localPosition.y));
				break;

            case 18:
            case 22:
            case 35:
                z = xx3;
                u = yy3;
                z -= (g_width1 / 100) *  entity.iD1.value;
                if (type == 1)
                {
					z -= (2 * g_width1 / 100 - g_height1 / 100) / 2;
					u -= g_height1 / 100;
					transform.localRotation = Quaternion.Euler(0, 0, 90);
                }
				Vector3 pos3 = new Vector3(z, u, 10);
				transform.localPosition = pos3;
				entity.ReplacePosition(new IntVector2(transform.localPosition.x, transform.localPosition.y));
				break;
            case 19:
            case 23:
            case 36:
                z = xx4;
                u = yy4;
                u -= (g_width1 / 100) *  entity.iD1.value;
                if (type == 1)
                {
					z += g_height1 / 100;
					u -= (2 * g_width1 / 100 - g_height1 / 100) / 2;
					transform.localRotation = Quaternion.Euler(0, 0, 0);
				}
				Vector3 pos4 = new Vector3(z, u, 10);
				transform.localPosition = pos4;
				entity.ReplacePosition(new IntVector2(transform.localPosition.x, transform.localPosition.y));
				break;
        }
    }
    //胡牌显示
    void Disp_HU(GameEntity entity)
    {
        transform.localScale = new Vector3(xipai_scale, xipai_scale, 1);
        float xx1 = 0.488f;
        float yy1 = -2.41f;

        float xx2 = 3.47f;
        float yy2 = 0.67f;

        float xx3 = 1.58f;
        float yy3 = 1.96f;

        float xx4 = -3.534f;
        float yy4 = 1.754f;

        float z, u;
        switch (g_entity.cardOwner.value)
        {
            case 29:
                z = xx1;
                u = yy1;
                Vector3 pos1 = new Vector3(z, u, 10);
                transform.localPosition = pos1;
                g_entity.ReplacePosition(new IntVector2(transform.localPosition.x, transform.localPosition.y));
                transform.localRotation = Quaternion.Euler(0, 0, 0);
                break;

            case 30:
                z = xx2;
                u = yy2;
                Vector3 pos3 = new Vector3(z, u, 10);
                transform.localPosition = pos3;
                g_entity.ReplacePosition(new IntVector2(transform.localPosition.x, transform.localPosition.y));
                transform.localRotation = Quaternion.Euler(0, 0, 0);
                break;

            case 31:
                z = xx3;
                u = yy3;
                Vector3 pos5 = new Vector3(z, u, 10);
                transform.localPosition = pos5;
                g_entity.ReplacePosition(new IntVector2(transform.localPosition.x, transform.localPosition.y));
                transform.localRotation = Quaternion.Euler(0, 0, 0);
                break;

            case 32:
                z = xx4;
                u = yy4;
                Vector3 pos7 = new Vector3(z, u, 10);
                transform.localPosition = pos7;
                g_entity.ReplacePosition(new IntVector2(transform.localPosition.x, transform.localPosition.y));
                transform.localRotation = Quaternion.Euler(0, 0, 0);
                break;
        }
    }
    //设置 花
    void Set_Hua(GameEntity entity, int player)
    {
        int value = entity.iD1.value;
        transform.localScale = new Vector3(0.4f, 0.4f, 0.4f);
        float xx1 = -4.53f;
        float yy1 = -4.8f;

        float xx2 = -4.53f;
        float yy2 = -5.47f;

        float xx3 = -4.53f;
        float yy3 = -6.15f;

        float xx4 = -4.53f;
        float yy4 = -6.83f;

        float xx1_1 = -0.22f;
        float yy1_1 = -3.55f;

        float xx2_2 =  5.01f;
        float yy2_2 = -0.20f;

        float xx3_3 = -0.23f;
        float yy3_3 =  3.08f;

        float xx4_4 = -4.87f;
        float yy4_4 = -0.19f;

        float z, u;
        switch (player)
        {
            case 0:
                // The single-row anchors sit below the visible area in y, and every side steps
                // right along x with no rotation.
                if (value >= 12)
                {
                    z = xx1;
                    u = yy1;
                    z += (g_width_hua / 100) * value;
                    transform.localRotation = Quaternion.Euler(0, 0, 0);
                    Vector3 pos1 = new Vector3(z, u, 10);
                    transform.localPosition = pos1;
                    entity.ReplacePosition(new IntVector2(transform.localPosition.x, transform.localPosition.y));
                }
                else
                {
                    // qq is the column and ww the cell within it. For example, value 6 gives qq 1
                    // and ww 2, so for seat 0 the card moves one width right and two heights down
                    // from the seat's anchor.
                    int qq = value / 4;
                    int ww = value % 4;
                    z = xx1_1;
                    u = yy1_1;
                    z += (g_width_hua / 100) * qq;
                    u -= (g_height_hua / 100) * ww;
                    transform.localRotation = Quaternion.Euler(0, 0, 0);
                    Vector3 pos1 = new Vector3(z, u, 10);
                    transform.localPosition = pos1;
                    entity.ReplacePosition(new IntVector2(transform.localPosition.x, transform.localPosition.y));
                }
                break;
            case 1:
                if (value >= 12)
                {
                    z = xx2;
                    u = yy2;
                    z += (g_width_hua / 100) * value;
                    transform.localRotation = Quaternion.Euler(0, 0, 0);
                    Vector3 pos3 = new Vector3(z, u, 10);
                    transform.localPosition = pos3;
                    entity.ReplacePosition(new IntVector2(transform.localPosition.x, transform.localPosition.y));
                }
                else
                {
                    int qq = value / 4;
                    int ww = value % 4;
                    z = xx2_2;
                    u = yy2_2;
                    // The right seat's grid is turned: cells step right in x by height and columns
                    // step up in y by width.
                    z += (g_height_hua / 100) * ww;
                    u += (g_width_hua / 100) * qq;
                    transform.localRotation = Quaternion.Euler(0, 0, 90);
                    Vector3 pos3 = new Vector3(z, u, 10);
                    transform.localPosition = pos3;
                    entity.ReplacePosition(new IntVector2(transform.localPosition.x, transform.localPosition.y));
                }
                break;
            case 2:
                if (value >= 12)
                {
                    z = xx3;
                    u = yy3;
                    z += (g_width_hua / 100) * value;
                    transform.localRotation = Quaternion.Euler(0, 0, 0);
                    Vector3 pos5 = new Vector3(z, u, 10);
                    transform.localPosition = pos5;
                    entity.ReplacePosition(new IntVector2(transform.localPosition.x, transform.localPosition.y));
                }
                else
                {
                    int qq = value / 4;
                    int ww = value % 4;
                    z = xx3_3;
                    u = yy3_3;
                    z -= (g_width_hua / 100) * qq;
                    u += (g_height_hua / 100) * ww;
                    transform.localRotation = Quaternion.Euler(0, 0, 0);
                    Vector3 pos5 = new Vector3(z, u, 10);
                    transform.localPosition = pos5;
                    entity.ReplacePosition(new IntVector2(transform.localPosition.x, transform.localPosition.y));
                }
                break;
            case 3:
                if (value >= 12)
                {
                    z = xx4;
                    u = yy4;
                    z += (g_width_hua / 100) * value;
                    transform.localRotation = Quaternion.Euler(0, 0, 0);
                    Vector3 pos7 = new Vector3(z, u, 10);
                    transform.localPosition = pos7;
                    entity.ReplacePosition(new IntVector2(transform.localPosition.x, transform.localPosition.y));
                }
                else
                {
                    int qq = value / 4;
                    int ww = value % 4;
                    z = xx4_4;
                    u = yy4_4;
                    z -= (g_height_hua / 100) * ww;
                    u -= (g_width_hua / 100) * qq;
                    transform.localRotation = Quaternion.Euler(0, 0, -90);
                    Vector3 pos7 = new Vector3(z, u, 10);
                    transform.localPosition = pos7;
                    entity.ReplacePosition(new IntVector2(transform.localPosition.x, transform.localPosition.y));
                }
                break;
        }
    }

    void Disp_Ma()
    {
        // Grey marks a card owned by MA; Clear_Ma restores white when the card is deselected in
        // the clear-ma states.
        GetComponent<SpriteRenderer>().color = Color.grey;
    }
    void Clear_Ma()
    {
        GetComponent<SpriteRenderer>().color = Color.white;
    }
    /// <summary>
    /// Hover tint set by OnMouseEnter; Disp_In restores white on exit.
    /// </summary>
    void Disp_Bulge()
    {
        GetComponent<SpriteRenderer>().color = Color.cyan;
    }
    void Disp_In()
    {
        GetComponent<SpriteRenderer>().color = Color.white;
    }
    /// <summary>
    /// Only sets the colour. g_peng_rect is raised by OnOpenCardDisp, while Close_Peng_Gang_Rect
    /// both whitens the card and lowers the flag.
    /// </summary>
    void Disp_Peng_Gang_Rect()
    {
        GetComponent<SpriteRenderer>().color = Color.yellow;
    }
    void Close_Peng_Gang_Rect()
    {
        GetComponent<SpriteRenderer>().color = Color.white;
        g_peng_rect = false;

    }
    /// <summary>
    /// Paired with g_gang_sel. OnOpenCardDisp state 5 calls it and OnCloseCardDisp state 5 calls
    /// Close_Touch_Gang_Sel.
    /// </summary>
    void Disp_Touch_Gang_Sel()
    {
        GetComponent<SpriteRenderer>().color = new Color32(167, 239, 80, 255);       // #A7EF50 167 239 80    (167,239, 80)
    }
    void Close_Touch_Gang_Sel()
    {
        GetComponent<SpriteRenderer>().color = Color.white;
    }

    /// <summary>
    /// Shows the "Cai" child when this card's ID is in the Cai group reported by ParamService and
    /// hides it when it is not. When Cai is disabled or the count is zero or less, the method
    /// returns before touching the child, which keeps its previous state.
    /// </summary>
    void Eable_Cai()
    {
        if (!ParamService.Instance.Cai_Enable())
        {
            return;
        }
        // The service fills this buffer and returns how many entries are valid; only that many are
        // passed on to the group check.
        int[] GuiCard = new int[10];
        int GuiCount = ParamService.Instance.Get_Cai(GuiCard);
        if (GuiCount <= 0)
        {
            return;
        }
        bool b_use = DataOperateService.Instance.check_grp_exist(GuiCard, GuiCount, g_entity.iD.value);
        if(b_use)
        {
            transform.Find("Cai").gameObject.SetActive(true);
        }
        else
        {
            transform.Find("Cai").gameObject.SetActive(false);
        }
    }
    /// <summary>
    /// Seat 2 shows the top ting marker; every other seat shows the bottom one. disable_ting hides
    /// both.
    /// </summary>
    void enable_ting(int player)
    {
        if(player == 2)
        {
            transform.Find("TipTingTop").gameObject.SetActive(true);
        }
        else
        {
            transform.Find("TipTingBottom").gameObject.SetActive(true);
        }
    }
    void disable_ting()
    {
        transform.Find("TipTingBottom").gameObject.SetActive(false);
        transform.Find("TipTingTop").gameObject.SetActive(false);
    }

    /// <summary>
    /// Tints for the DESK_CHANGE state in OnID1; close_desk_change restores plain white in
    /// DESK_CHANGE_FINISH.
    /// </summary>
    void disp_desk_change()
    {
        GetComponent<SpriteRenderer>().color = new Color32(255, 127, 39, 255);
    }
    void close_desk_change()
    {
        GetComponent<SpriteRenderer>().color = new Color32(255, 255, 255, 255);
    }

    /// <summary>
    /// Same colour as the gang selection tint. It is opened by OnOpenCardDisp state 3 and cleared
    /// by OnCloseCardDisp state 3.
    /// </summary>
    void Disp_Desk_End()
    {
        GetComponent<SpriteRenderer>().color = new Color32(167, 239, 80, 255);
    }
    void Close_Desk_End()
    {
        GetComponent<SpriteRenderer>().color = new Color32(255, 255, 255, 255);
    }

    /// <summary>
    /// Handles an owner change. The order of the checks decides the layout: HEAD2 owners hide the
    /// card, the HEAD2_WAIT state shows it again, the ANY_ZHUA states only lay out hand rows, and
    /// the BACK state ignores the change here because OnID1 handles it. Otherwise the new owner
    /// value selects the layout.
    /// </summary>
    public void OnCardOwner(GameEntity entity, int value)
    {
        if (g_entity != entity)
        {
            return;
        }
        Eable_Cai();
        Disable_Touch_Ani();
        // A HEAD2 owner hides the card before any state is checked, so no other layout runs for
        // it.
        if(g_entity.cardOwner.value >= ConstData.OWNER_GAME_DESK_HEAD2_1 && g_entity.cardOwner.value <= ConstData.OWNER_GAME_DESK_HEAD2_4)
		{
            head2_disp_not();
            return;
		}
        if (_gameContext.state.value == ConstData.GAME_STATE_HEAD2_WAIT)
        {
            head2_disp();
            return;
		}
        // In the ANY_ZHUA states only owners 3 to 6 are laid out, using the service counters;
        // every other owner value is ignored.
        if (_gameContext.state.value == ConstData.GAME_STATE_ANY_ZHUA || _gameContext.state.value == ConstData.GAME_STATE_ANY_ZHUA_FINISH)
        {
            if (value >= 3 && value <= 6)
            {
                Close_Ma_Color();
                Update_disp_any_zhua(entity, value);
                if (entity.isCardSort)
                {
                    entity.isCardSort = false;
                }
            }
            return;
        }
        if (_gameContext.state.value == ConstData.GAME_STATE_BACK)
        {
            return;
        }
        // Values 7 to 10 are cards just taken. The ma marker is hidden and the touch animation
        // turned on before Player_Touch places the card.
        if (value >= 7&&value<=10)
        {
            Close_Ma_Color();
            Eable_Touch_Ani();
            Player_Touch(entity, value);
            return;
        }
        if (value == 2)
        {
            Disp_Out(entity, value);
            return;
        }
        if (value == 15)
        {
            Eable_Touch_Ani();
            Disp_Out_Msg(entity, value);
            return;
        }
        // 16 to 19 and 33 to 36 are laid out upright with type 0; 20 to 23 use the turned type 1
        // layout.
        if (value >= 16 && value <= 19)
        {
            Disp_PENG(entity, value,0);
            return;
        }
        if (value >= 33 && value <= 36)
        {
            Disp_PENG(entity, value, 0);
            return;
        }
        if (value >= 20 && value <= 23)
        {
            Disp_PENG(entity, value, 1);
            return;
        }
        if (value == 28)
        {
            Disp_Ma();
            return;
        }
        if (value >= 29 && value <= 32)
        {
            Disp_HU(entity);
            return;
        }
        // Value 1 only has an effect in the two clear-ma states, and only for a selected card: the
        // selection is dropped and the grey tint removed. Otherwise execution falls through to the
        // range checks below, which 1 does not match.
        if (value == 1)
        {
            if (_gameContext.state.value == ConstData.GAME_STATE_CLEAR_MA ||_gameContext.state.value == ConstData.GAME_STATE_CLEAR_OUT_MA)
            {
                if (g_entity.isSel)
                {
                    g_entity.isSel = false;
                    Clear_Ma();
                    return;
                }
            }
        }
        // There is no return after Set_Hua, but values 41 to 44 cannot match the 3 to 6 check that
        // follows.
        if(value >= 41 && value <= 44)
        {
            Set_Hua(entity, value - 41);
        }
        if (value >= 3 && value <= 6)
        {
            Close_Ma_Color();
            Update_disp_pos(entity, value);
            if (entity.isCardSort)
            {
                entity.isCardSort = false;
            }
        }
    }

    /// <summary>
    /// Handles a change of the card's index. The first group of states returns straight away with a
    /// desk layout or a tint. The markers are then reset, and in the BACK state the current owner
    /// selects a restore layout. Otherwise a non-negative index either re-lays a desk card for the
    /// current state or re-sorts a hand card.
    /// </summary>
    public void OnID1(GameEntity entity, int value)
    {
        if (g_entity != entity)
        {
            return;
        }
        if (_gameContext.state.value == ConstData.GAME_STATE_START_WAIT_1)
        {
            disp_pos1();
            g_entity.isCardSort = false;
            return;
        }
        if (_gameContext.state.value == ConstData.GAME_STATE_HEAD2_WAIT)
        {
            Back_Desk();
            return;
        }
        if (_gameContext.state.value == ConstData.GAME_STATE_DESK_CHANGE)
        {
            disp_desk_change();
            return;
        }
        if (_gameContext.state.value == ConstData.GAME_STATE_DESK_CHANGE_FINISH)
        {
            close_desk_change();
            Back_Desk();
            entity.isCardSort = false;
            return;
        }
        // These resets run for every later path, including the negative index written by the sort
        // layouts.
        Disable_Touch_Ani();
        disable_ting();
        Eable_Cai();
        if (g_entity.cardOwner.value >= ConstData.OWNER_GAME_DESK_HEAD2_1 && g_entity.cardOwner.value <= ConstData.OWNER_GAME_DESK_HEAD2_4)
        {
            return;
        }
        if (_gameContext.state.value == ConstData.GAME_STATE_ANY_ZHUA || _gameContext.state.value == ConstData.GAME_STATE_ANY_ZHUA_FINISH)
        {
            return;
        }
        if (_gameContext.state.value == ConstData.GAME_STATE_BACK)
        {
            // Hand owners map to a seat by subtracting 3 from the owner value, and that seat index
            // is passed to the ting check and to enable_ting.
            if (entity.cardOwner.value >= ConstData.OWNER_GAME_PLAYER_1 && entity.cardOwner.value <= ConstData.OWNER_GAME_PLAYER_4)//回退玩家出牌
            {
                Player_back(value);
                g_entity.isCardSort = false;
                int player = entity.cardOwner.value - 3;
                if(EntityService.singleton.check_player_ting(player))
                {
                    enable_ting(player);
                }
                // A returned card also loses any peng/gang highlight, which lowers g_peng_rect so
                // hovering works again.
                Close_Peng_Gang_Rect();
				return;
			}
            else if(entity.cardOwner.value == ConstData.OWNER_GAME_DESK)
            {
                Back_Desk();
                g_entity.isCardSort = false;
                return;
            }
            else if (entity.cardOwner.value >= ConstData.OWNER_TOUCH_PLAYER_1 &&  entity.cardOwner.value <= ConstData.OWNER_TOUCH_PLAYER_4)
            {
                // The owner value doubles as the side selector that Player_Touch expects (7 to 10
                // there).
                Eable_Touch_Ani();
                Close_Ma_Color();
                Player_Touch(entity, entity.cardOwner.value);
                return;
            }
            else if (entity.cardOwner.value == ConstData.OWNER_GAME_OUT_MSG)
            {
                Eable_Touch_Ani();
                Disp_Out_Msg(entity, value);
                g_entity.isCardSort = false;
                return;
            }
            else if (entity.cardOwner.value == ConstData.OWNER_GAME_OUT)
            {
                Disp_Out(entity, value);
                g_entity.isCardSort = false;
                return;
            }
            else if (entity.cardOwner.value >= ConstData.OWNER_P1_PENG && entity.cardOwner.value <= ConstData.OWNER_P4_PENG)
            {
                Disp_PENG(entity, entity.cardOwner.value, 0);
                g_entity.isCardSort = false;
                return;
            }
			else if (entity.cardOwner.value >= ConstData.OWNER_P1_GANG && entity.cardOwner.value <= ConstData.OWNER_P4_GANG)
			{
				Disp_PENG(entity, entity.cardOwner.value, 0);
				g_entity.isCardSort = false;
				return;
			}
			else if (entity.cardOwner.value >= ConstData.OWNER_P1_PENG_OUT && entity.cardOwner.value <= ConstData.OWNER_P4_PENG_OUT)
			{
				Disp_PENG(entity, entity.cardOwner.value, 1);
				g_entity.isCardSort = false;
				return;
			}
			else if (entity.cardOwner.value == ConstData.OWNER_GAME_MA)
            {
                Disp_Ma();
                g_entity.isCardSort = false;
                return;
            }
            else if (entity.cardOwner.value >= ConstData.OWNER_P1_HU && entity.cardOwner.value <= ConstData.OWNER_P4_HU)
            {
                Disp_HU(entity);
                g_entity.isCardSort = false;
                return;
            }
            else if(entity.cardOwner.value >= ConstData.OWNER_GAME_HUA_1 && entity.cardOwner.value <= ConstData.OWNER_GAME_HUA_4)
			{
                g_entity.isCardSort = false;
                return;
			}
            else
            {
                return;
            }
        }
        // A negative index is the "placed" marker written by Update_disp_pos and
        // Update_disp_any_zhua, so nothing else is done for it.
        if (value < 0)
        {
            return;
        }
        //出牌
        if (entity.cardOwner.value == ConstData.OWNER_GAME_DESK)
        {
            if (_gameContext.state.value == ConstData.GAME_STATE_ROTATE || _gameContext.state.value == ConstData.GAME_STATE_ROTATE_WAIT)
            {
                Rotate();
                return;
            }
            if (_gameContext.state.value == ConstData.GAME_STATE_MA_COLOR)
            {
                Ma_Color();
                return;
            }
            if (_gameContext.state.value == ConstData.GAME_STATE_MA_CLEAR_COLOR)
            {
                Ma_Clear_Color();
                return;
            }
            if (_gameContext.state.value == ConstData.GAME_STATE_GUO_FINISH)
            {
                Guo_Desk();
                g_entity.isCardSort = false;
                return;
            }
            if (_gameContext.state.value == ConstData.GAME_STATE_HEAD2_START)
            {
                Back_Desk();
                g_entity.isCardSort = false;
                return;
            }
            if (_gameContext.state.value == ConstData.GAME_STATE_ANY_ZHUA_FINISH)
            {
                Back_Desk();
                g_entity.isCardSort = false;
                return;
            }
            if (_gameContext.state.value == ConstData.GAME_STATE_START_SORT)
            {
                Back_Desk();
                g_entity.isCardSort = false;
                return;
            }
            return;
        }
        //排序
        if (entity.cardOwner.value >= ConstData.OWNER_GAME_PLAYER_1 && entity.cardOwner.value <= ConstData.OWNER_GAME_PLAYER_4)
        {
            player_sort(value);
            int player = entity.cardOwner.value - 3;
            if (EntityService.singleton.check_player_ting(player))
            {
                enable_ting(player);
            }
            // When the index equals the configured hand count, the touch animation is turned on
            // for that card, consistent with Player_Touch placing a taken card one slot past the
            // hand.
            if (value == (ParamService.Instance.Get_Hand_Zhang()))//最后一张
            {
                Eable_Touch_Ani();
            }
            return;
        }
    }
    /// <summary>
    /// Closes the display mode held in the entity's CloseCardDisp state (2, 3 or 5) and writes 0
    /// back. Another callback then carries state 0, which matches no branch. The state is read from
    /// the component, not from the parameter.
    /// </summary>
    public void OnCloseCardDisp(GameEntity entity, int state)
    {
        if (g_entity != entity)
        {
            return;
        }
        if (entity.closeCardDisp.state == 2)
        {
            Close_Peng_Gang_Rect();
            entity.ReplaceCloseCardDisp(0);
        }
        else if(entity.closeCardDisp.state == 3)
        {
            Close_Desk_End();
            entity.ReplaceCloseCardDisp(0);
        }
        else if(entity.closeCardDisp.state == 5)
        {
            g_gang_sel = false;
            Close_Touch_Gang_Sel();
            entity.ReplaceCloseCardDisp(0);
        }
    }
    /// <summary>
    /// Opens the display mode held in the OpenCardDisp state. States 2 and 5 also raise the
    /// hover-blocking flags. The component is not reset here.
    /// </summary>
    public void OnOpenCardDisp(GameEntity entity, int state)
    {
        if (g_entity != entity)
        {
            return;
        }
        if (entity.openCardDisp.state == 2)
        {
            g_peng_rect = true;
            Disp_Peng_Gang_Rect();
        }
        else if(entity.openCardDisp.state == 3)
        {
            Disp_Desk_End();
        }
        else if(entity.openCardDisp.state == 5)
        {
            g_gang_sel = true;
            Disp_Touch_Gang_Sel();
        }
    }

    /// <summary>
    /// Unlinks before destroying so the Entitas.Unity link is released first. Unity carries out
    /// Destroy at the end of the current frame.
    /// </summary>
    public void OnDestroyed(GameEntity entity)
    {
        if (g_entity != entity)
        {
            return;
        }
        gameObject.Unlink();
        Destroy(gameObject);
    }

    /// <summary>
    /// Clears the UID flag and reloads the sprite and name for the entity's current ID. The size
    /// fields from disp_card are kept, so the layout spacing does not change with the new sprite.
    /// </summary>
    public void OnUID(GameEntity entity)
    {
        if (g_entity != entity)
        {
            return;
        }
        g_entity.isUID = false;

        string _id = "Card_Code1_" + g_entity.iD.value.ToString();
        transform.gameObject.name = _id;

        _id = "Cards/" + _id;
        Sprite tex = Resources.Load<Sprite>(_id);

        transform.GetComponent<SpriteRenderer>().sprite = tex;
    }
}
