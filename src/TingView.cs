/*
 * Shows one card sprite for a game entity: Link registers for the entity's destroyed event and
 * loads a sprite named from the entity's iD. It then places the sprite along a row whose start
 * point and direction depend on screenDir. Link must run first, because every later step reads
 * g_entity. The sprite step must also come before positioning, since it fills g_width.
 */
using UnityEngine;
using Entitas;
using Entitas.Unity;
public class TingView : MonoBehaviour, IView,IDestroyedListener
{
    GameEntity g_entity;
    GameContext _gameContext;
    float xipai_scale = 1.2f; 
    float g_width;
    float g_height;
    
    public virtual void Link(IEntity entity, IContext context) {
        gameObject.Link(entity, context);	
        GameEntity e = entity as GameEntity;
        e.AddDestroyedListener (this);

        g_entity = e;
        _gameContext = context as GameContext;

        Disp_Ting_Card ();
        Disp_Pos ();
    }
    
    /// <summary>
    /// Only the entity this view is linked to triggers teardown; notifications for any other entity
    /// are ignored.
    /// </summary>
    public virtual void OnDestroyed (GameEntity entity) {
        if (g_entity != entity) {
            return;
        }
        Destroy ();
    }
    private void Start()
    {

    }

	private void Update()
    {

	}
	#region 
	/// <summary>
	/// The GameObject is unlinked before the entity and the GameObject itself are destroyed.
	/// </summary>
	protected virtual void Destroy() {
		gameObject.Unlink();
		g_entity.Destroy();
		Object.Destroy(gameObject);
	} 


    private void Disp_Ting_Card()
    {
        // Scales x and y by xipai_scale and leaves z at 1; g_width and g_height below use the same
        // factor.
        transform.localScale = new Vector3(xipai_scale, xipai_scale, 1.0f);
        string card_name = "Card_Code1_";
        string obj_name = "Ting_";
        card_name += g_entity.iD.value.ToString();
        obj_name += g_entity.iD.value.ToString();
        transform.gameObject.name = obj_name;


        card_name = "Cards/" + card_name;

        // For an iD of 5 this loads Cards/Card_Code1_5, and the next lines read the loaded
        // sprite's texture size.
        Sprite imageSrc = Resources.Load<Sprite>(card_name);
        SpriteRenderer sr = transform.GetComponent<SpriteRenderer>();
        sr.sprite = imageSrc;
        g_width = sr.sprite.texture.width * xipai_scale;
        g_height = sr.sprite.texture.height * xipai_scale;
    }

    /// <summary>
    /// 设置牌的位置
    /// </summary>
    private void Disp_Pos()
    {
        float east_x, east_y;
        float nan_x, nan_y;
        float xi_x, xi_y;
        float bei_x, bei_y;
        float x, y;
        Vector3 v3;
        east_x = (float)1.17;
        east_y = -3.94f;
        nan_x = 5.38f;
        nan_y = 1.29f;
        xi_x = -1.36f;
        xi_y = 3.46f;
        bei_x = -5.35f;
        bei_y = -1.34f;

        int id1 = g_entity.iD1.value;
        int screenDir = g_entity.screenDir.value;

        // A screenDir that matches none of the cases leaves the transform where it was.
        switch (screenDir)
        {
            case ConstData.DIR_EAST:
                x = east_x;
                y = east_y;
                // Each card is offset by g_width/100 world units times its index iD1; with a
                // 100-pixel-wide texture, g_width is 120, so iD1 = 2 gives x = 1.17 + 2.4 = 3.57.
                x = x + g_width / 100 * id1;
                v3 = new Vector3(x, y, 10);
                transform.localPosition = v3;
                break;
            case ConstData.DIR_SOURTH:
                x = nan_x;
                y = nan_y;
                // South and north step along y and are rotated by +90 and -90 degrees, but they
                // still step by g_width rather than g_height.
                y = y + g_width / 100 * id1;
                v3 = new Vector3(x, y, 10);
                transform.localPosition = v3;
                transform.Rotate(new Vector3(0, 0, 90));
                break;
            case ConstData.DIR_WEST:
                x = xi_x;
                y = xi_y;
                // West steps toward negative x, the mirror of east.
                x = x - g_width / 100 * id1;
                v3 = new Vector3(x, y, 10);
                transform.localPosition = v3;
                break;
            case ConstData.DIR_NORTH:
                x = bei_x;
                y = bei_y;
                y = y - g_width / 100 * id1;
                v3 = new Vector3(x, y, 10);
                transform.localPosition = v3;
                transform.Rotate(new Vector3(0, 0, -90));
                break;

        }


    }
    #endregion
}
