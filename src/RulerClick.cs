/*
 * Turns a click on this object into selecting a desk card. In state 6 it finds the first desk card
 * with this screen and a matching iD1, marks it selected, and moves the game to START_WAIT. In any
 * other state the click does nothing.
 */
using System.Linq;
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.Events;
using UnityEngine.EventSystems;
using Entitas;

public class RulerClick : MonoBehaviour, IPointerClickHandler
{
    public int screen;
    public int id;
    void Start()
    {
    }

    void Update()
    {
    }

    public void OnPointerClick(PointerEventData eventData)
    {
        OnClick();
    }

    public void OnClick()
    {
        GameContext _gameContext = EntityService.singleton.Get_Context();
        int state = _gameContext.state.value;

        if(state != 6)
        {
            return;
        }
        GameEntity[] gameEntities = _gameContext.GetEntities().
            Where(e => (e.hasType == true && e.type.value == ConstData.TYPE_CARD && e.cardOwner.value == ConstData.OWNER_GAME_DESK)).ToArray();

        foreach(var g_entity in gameEntities)
        {
            if(g_entity.hasPosition == true)
            {        
                // Cards are matched at even iD1 values: id 3 selects the card with iD1 6 on the
                // same screen. Only the first match is used, because the method returns right
                // after it.
                if((g_entity.screenDir.value == this.screen) && (g_entity.iD1.value == (2 * this.id)))
                {
                     // 按键按下  状态转移
                    _gameContext.ReplaceState(ConstData.GAME_STATE_START_WAIT);
                    g_entity.isSel = true;
                    return;
                }
            }
        }
    }

}
