/*
 * Shows an arrow sprite for one game entity. Link ties the game object to the entity and calls
 * Disp_Arrow, which picks a sprite from the digits of iD1 and the iD value and records the scaled
 * size in CardPosService. It then calls Disp_Pos, which places and rotates the arrow around the
 * entity position. When the linked entity reports destruction, the view destroys both the entity
 * and its own game object.
 */
using UnityEngine;
using Entitas;
using Entitas.Unity;

public class ArrowView : MonoBehaviour, IView, IDestroyedListener {
	GameEntity g_entity;

	GameContext _gameContext;

	/// <summary>
	/// Sprite size in pixels after scaling. Disp_Arrow sets it and Disp_Pos uses the height to
	/// stack arrows.
	/// </summary>
	float g_width;
	float g_height;
	public virtual void Link(IEntity entity, IContext context)
	{
		gameObject.Link(entity, context);
		GameEntity t_entity = (GameEntity)entity;
		g_entity = t_entity;
		_gameContext = (GameContext)context;
		t_entity.AddDestroyedListener(this);
		// Disp_Arrow must run before Disp_Pos, because the stacking in Disp_Pos reads the g_height
		// that Disp_Arrow sets.
		Disp_Arrow();
		Disp_Pos ();
	}

	public void OnDestroyed(GameEntity entity)
	{
		if (g_entity != entity)
			return;
		
		// Check if it's the same entity to avoid: https://github.com/sschmid/Entitas-CSharp/issues/226
		gameObject.Unlink();
		// The view is unlinked before the entity and the game object are destroyed.
		g_entity.Destroy();
		Destroy(gameObject);
	}


	public void Disp_Arrow(){
		// iD1 packs decimal digits: the ones digit is the side (4 or more for the forecast size),
		// tens is the stack index, hundreds is the type 1..4, thousands is the index within a row,
		// and the rest is the row size. For example, 21324 has hundreds digit 3, so arrow_type is
		// 2 and the GANG sprites are used. A hundreds digit outside 1..4 keeps the ARROW_EAT_RIGHT
		// default.
		int arrow_type = g_entity.iD1.value % 1000 / 100 - 1;
		int Id = g_entity.iD.value;
		string file_name = ConstData.ARROW_EAT_RIGHT;
		switch (arrow_type) {
		case 0:
			// iD 2 takes the UP sprite of each type; any other iD takes the RIGHT one.
			if (Id == 2) {
				file_name = ConstData.ARROW_EAT_UP;
			} else {
				file_name = ConstData.ARROW_EAT_RIGHT;
			}
			break;
		case 1:
			if (Id == 2) {
				file_name = ConstData.ARROW_PENG_UP;
			} else {
				file_name = ConstData.ARROW_PENG_RIGHT; 
			}
			break;
		case 2:
			if (Id == 2) {
				file_name = ConstData.ARROW_GANG_UP;
			} else {
				file_name = ConstData.ARROW_GANG_RIGHT;
			}
			break;
		case 3:
			if (Id == 2) {
				file_name = ConstData.ARROW_HU_UP;
			} else {
				file_name = ConstData.ARROW_HU_RIGHT;
			}
			break;
		}

		// The object is named with the bare file name, and the sprite is loaded from the Arrow
		// folder under Resources.
		transform.gameObject.name = file_name;
		file_name = "Arrow/" + file_name;
		Sprite sprite = Resources.Load<Sprite> (file_name);
		SpriteRenderer route = transform.GetComponent<SpriteRenderer> ();
		route.sprite = sprite;
		route.sortingOrder = 1;
		// A ones digit of 4..9 scales by 1.2 and stores the forecast sizes; anything lower scales
		// by 1.5 and stores the player sizes. For example, a 40x20 texture at 1.5 gives width 60
		// and height 22. Only arrows whose iD is not 2 write these shared sizes; iD 2 arrows read
		// them in Disp_Pos.
		if (g_entity.iD1.value % 10 >= 4) {
			g_width = route.sprite.texture.width*1.2f;
			g_height = route.sprite.texture.height*1.2f-5;
			if (Id != 2) {
				CardPosService.Instance.Set_forecast_arrow_height (g_height);
				CardPosService.Instance.Set_forecast_arrow_width (g_width);
			}
		} else {
			g_width = route.sprite.texture.width*1.5f;
			g_height = route.sprite.texture.height*1.5f-8;
			if (Id != 2) {
				CardPosService.Instance.Set_player_arrow_height (g_height);
				CardPosService.Instance.Set_player_arrow_width (g_width);
			}
		}
	}

	public void Disp_Pos(){
		IntVector2 pos = g_entity.position.value;
		float x = (float)pos.x;
		float y = (float)pos.y;
		int top_total = g_entity.iD1.value % 1000 / 100;
		int Id = g_entity.iD.value;
		int way;
		int top_cnt ;
		int zhang ;
		int top_id ;
		way = g_entity.iD1.value % 10;
		top_cnt = g_entity.iD1.value % 100 / 10 ;
		top_id = g_entity.iD1.value % 10000 / 1000;
		zhang = g_entity.iD1.value / 10000 ;
		float x1;
		float y1;
		Vector3 vec;
		float offset = 0.43f;
		int orge_way = way;
		// Ways 4..7 map onto sides 0..3 with a smaller world offset, while orge_way keeps the raw
		// value for Get_Top_Shift. For example, 21324 gives way 0, offset 0.38 and top_cnt 2.
		if(way >= 4) {
			way -= 4;
			offset = 0.38f;
		}

		// The arrow moves offset world units from the position toward its side, then top_cnt arrow
		// heights further in screen pixels, so stacked arrows sit side by side. Depth 10 is used
		// for both conversions.
		if (Id != 2) {
			switch (way) {
			case 0:
				x1 = x;
				y1 = y + offset;
				vec = Camera.main.WorldToScreenPoint(new Vector3(x1, y1, 10));//转换为屏幕向量
				vec.y += top_cnt * g_height;
				transform.localPosition  = Camera.main.ScreenToWorldPoint(vec);//转换为世界向量
				// Rotate turns relative to the current rotation, so the final angle depends on iD
				// and side.
				if (Id == 1) {
					transform.Rotate (new Vector3 (0, 0, 180)); 
				}
				break; 
			case 1:
				x1 = x - offset;
				y1 = y;
				vec = Camera.main.WorldToScreenPoint(new Vector3(x1, y1, 10));//转换为屏幕向量
				vec.x -= top_cnt * g_height;
				transform.localPosition  = Camera.main.ScreenToWorldPoint(vec);//转换为世界向量
				if (Id == 1) {
					transform.Rotate (new Vector3 (0, 0, -90));
				} else {
					transform.Rotate (new Vector3 (0, 0, 90));
				} 
				break;
			case 2:
				x1 = x;
				y1 = y - offset;
				vec = Camera.main.WorldToScreenPoint(new Vector3(x1, y1, 10));//转换为屏幕向量
				vec.y -= top_cnt * g_height;
				transform.localPosition  = Camera.main.ScreenToWorldPoint(vec);//转换为世界向量
				if (Id == 0) {
					transform.Rotate (new Vector3 (0, 0, 180));
				} 
				break;
			case 3:
				x1 = x + offset;
				y1 = y;
				vec = Camera.main.WorldToScreenPoint(new Vector3(x1, y1, 10));//转换为屏幕向量
				vec.x += top_cnt * g_height;
				transform.localPosition  = Camera.main.ScreenToWorldPoint(vec);//转换为世界向量
				if (Id == 1) {
					transform.Rotate (new Vector3 (0, 0, 90));
				} else {
					transform.Rotate (new Vector3 (0, 0, -90));
				} 
				break;
			} 
		}else{/////对家字面
			// For iD 2, stacking uses the player arrow height stored earlier by an arrow whose iD
			// is not 2. Get_Top_Shift spreads the row across the other axis, and the rotation
			// depends only on the side.
			switch (way) {
			case 0:
				x1 = x;
				y1 = y + offset;
				vec = Camera.main.WorldToScreenPoint(new Vector3(x1, y1, 10));//转换为屏幕向量
				vec.x += Get_Top_Shift(top_id,zhang,orge_way);
				vec.y += top_cnt * CardPosService.Instance.Get_player_arrow_height();
				transform.localPosition  = Camera.main.ScreenToWorldPoint(vec);//转换为世界向量
				transform.Rotate (new Vector3 (0, 0, 0)); 
				break; 
			case 1:
				x1 = x - offset;
				y1 = y;
				vec = Camera.main.WorldToScreenPoint(new Vector3(x1, y1, 10));//转换为屏幕向量
				vec.x -= top_cnt * CardPosService.Instance.Get_player_arrow_height();
				vec.y += Get_Top_Shift(top_id,zhang,orge_way);
				transform.localPosition  = Camera.main.ScreenToWorldPoint(vec);//转换为世界向量
				transform.Rotate (new Vector3 (0, 0, 90));
				break;
			case 2:
				x1 = x;
				y1 = y - offset;
				vec = Camera.main.WorldToScreenPoint(new Vector3(x1, y1, 10));//转换为屏幕向量
				vec.x -= Get_Top_Shift(top_id,zhang,orge_way);
				vec.y -= top_cnt * CardPosService.Instance.Get_player_arrow_height();
				transform.localPosition  = Camera.main.ScreenToWorldPoint(vec);//转换为世界向量
				transform.Rotate (new Vector3 (0, 0, 180));
				break;
			case 3:
				x1 = x + offset;
				y1 = y;
				vec = Camera.main.WorldToScreenPoint(new Vector3(x1, y1, 10));//转换为屏幕向量
				vec.x += top_cnt * CardPosService.Instance.Get_player_arrow_height();
				vec.y -= Get_Top_Shift(top_id,zhang,orge_way);
				transform.localPosition  = Camera.main.ScreenToWorldPoint(vec);//转换为世界向量
				transform.Rotate (new Vector3 (0, 0, -90));
				break;
			} 
		}
	}
	/// <summary>
	/// Returns a pixel shift centred on zero for item top_id out of top_cnt items, using a width of
	/// 30; Disp_Pos passes the row size from iD1 as top_cnt. For example, top_cnt 2 gives -5 for
	/// index 0 and 5 for index 1, and a count of 0 or 1 gives no shift.
	/// </summary>
	public float Get_Top_Shift(int top_id,int top_cnt,int t_player){
		float width = CardPosService.Instance.Get_player_arrow_width ();
		if(t_player >=4){
			width = CardPosService.Instance.Get_forecast_arrow_width ();
		}
		width = 30.0f;
		float shift = 0;
		if(top_cnt > 1){
			shift -= width / 2.0f;
			shift += width*(top_id+1) / (top_cnt+1);
		}
		return shift;
	}
}
