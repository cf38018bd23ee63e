/*
 * Shows an action or listening marker sprite for a linked entity. Entities of type TING get a
 * fixed ting sprite placed by seat. Others get a sprite chosen by iD, subscribe to selection, and
 * move the game to ACCEPT_MSG when selected. The entity's destroyed event tears the view down.
 */
using UnityEngine;
using UnityEngine.EventSystems;
using Entitas;
using Entitas.Unity;

public class MsgView : MonoBehaviour, IView, IDestroyedListener , ISelListener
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

        if(tmp.type.value == ConstData.TYPE_TING)
        {
            // 听牌标记
            Disp_Ting();
        }
        else
        {
            tmp.AddSelListener(this);
            // iD 7 uses a fixed spot; other messages use the entity's position, with z held at 10.
            if(tmp.iD.value == 7)
            {
                this.transform.localPosition = new Vector3(-0.93f, -0.93f, 10);
            }
            else
            {
                IntVector2 pos = tmp.position.value;
                this.transform.localPosition = new Vector3(pos.x, pos.y, 10);
            }

            Disp_Msg();
        }
    }

    /**************************监听函数**********************************/
    public virtual void OnDestroyed(GameEntity entity)
    {
        if (g_entity != entity)
        {
            return;
        }
        Destroy();
    }

    public virtual void OnSel(GameEntity entity)
    {
        if (g_entity != entity)
        {
            return;
        }
        Do_Msg();
    }
    void Start()
    {
    }

    void Update()
    {
    }

    /**************************动作函数***********************************/
    private void Disp_Msg()
    {
        string name = "peng";
       // The sprite name comes from iD; 6 and unlisted values keep the default "peng". The
       // GameObject is renamed to match.
       switch(g_entity.iD.value)
       {
         case 0: name = "eat"; break;
         case 1: name = "peng"; break;
         case 2: name = "gang"; break;
         case 3: name = "hu"; break;
         case 4: name = "mo"; break;
         case 5: name = "nogang"; break;
         case 7: name = "anygang"; break;
         case 8: name = "nohu"; break;
         case 9: name = "liang"; break;
         case 10: name = "hua"; break;
       }
        transform.gameObject.name = name;
        name = "Fonts/" + name;
        // Loaded from a Resources folder under Fonts/; Resources.Load returns null for a missing
        // sprite, which leaves the renderer blank.
        Sprite Sprite_Msg = Resources.Load<Sprite>(name);
        transform.GetComponent<SpriteRenderer>().sprite = Sprite_Msg;

        // 写入:操作位置/排序
        if(g_entity.isCardSort == true)
        {
             // When the entity is flagged for sorting, the marker's position is converted to
             // screen space and handed to the mouse service. Clearing isCardSort makes this happen
             // only once.
             Vector3 pos = Camera.main.WorldToScreenPoint(transform.localPosition);
             MouseService.Instance.Update_Mouse_Pos(pos);
             g_entity.isCardSort = false;
        }
    }

    protected virtual void Destroy()
    {
        this.gameObject.Unlink();
        g_entity.Destroy();
        GameObject.Destroy(gameObject);
    }

    /// <summary>
    /// Removes only the GameObject and leaves the entity alive, unlike Destroy.
    /// </summary>
    protected virtual void Destroy1()
    {
        this.gameObject.Unlink();
        GameObject.Destroy(gameObject);
    }

    private void Do_Msg()
    {
            // 按键按下  状态转移
            _gameContext.ReplaceState(ConstData.GAME_STATE_ACCEPT_MSG);
    }

    private void Disp_Ting()
    {
        string name = "ting";
        
        transform.gameObject.name = name;
        name = "Fonts/" + name;
        Sprite Sprite_Msg = Resources.Load<Sprite>(name);
        transform.GetComponent<SpriteRenderer>().sprite = Sprite_Msg;

        // iD1 picks the seat; values outside 0 to 3 keep the current position.
        switch(g_entity.iD1.value)
        {
            case 0:     // 玩家
               transform.localPosition = new Vector3(0.75f, -3.95f, 10);
            break;
            case 1:     // 对家
               transform.localPosition = new Vector3(5.38f, 0.88f, 10);
            break;
            case 2:     // 上家
               transform.localPosition = new Vector3(-0.95f, 3.46f, 10);
            break;
            case 3:     // 下家
               transform.localPosition = new Vector3(-5.35f, -0.91f, 10);
            break;
        }
    }

}
