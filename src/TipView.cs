/*
 * Draws a tooltip box beside the mouse while the pointer is over this UI object. Pointer enter and
 * exit toggle isShowTip, and OnGUI draws the box on each GUI pass while it is set. The text and
 * size come from SetPlayTipServer, keyed by the object's name.
 */
using UnityEngine;
using UnityEngine.UI;
using DG.Tweening;
using UnityEngine.EventSystems;


public class TipView : MonoBehaviour, IPointerEnterHandler, IPointerExitHandler
{
    private bool isShowTip;
    // Use this for initialization
    void Start()
    {
        isShowTip = false;
    }

	// Update is called once per frame
	void Update()
    {
       
	}

    public void OnPointerEnter(PointerEventData eventData)
    {
        isShowTip = true;
    }

    public void OnPointerExit(PointerEventData eventData)
    {
        isShowTip = false;
    }

    private void OnGUI()
    {
        if (isShowTip)
        {
            string msg = SetPlayTipServer.Instance.get_tip(transform.name);
            GUIStyle style = new GUIStyle(GUI.skin.box);
            style.normal.textColor = new Color(0f,1f,0.0f);
            style.fontSize = 18;
            style.alignment = TextAnchor.UpperLeft;
            int w = SetPlayTipServer.Instance.get_tip_width(transform.name);
            int h = SetPlayTipServer.Instance.get_tip_height(transform.name);
            float tipx = Input.mousePosition.x; ;
            // Input.mousePosition has its origin at the bottom-left while GUI rects start at the
            // top-left, so y is flipped.
            float tipy = (float)Screen.height - Input.mousePosition.y;
            int screen_w = Screen.width;
            int screen_h = Screen.height;

            bool w_flag = false;
            bool h_flag = false;
            // If the box plus a 20-pixel margin would cross the right or bottom edge, it goes to
            // the other side of the cursor; on a 1920-wide screen with x = 1850 and w = 200, 2070
            // > 1920, so tipx becomes 1650.
            if((tipx + (float)w + 20) > screen_w)
            {
                w_flag = true;
            }
            if( (tipy + h + 20) > screen_h)
            {
                h_flag = true;
            }
            if(w_flag && (!h_flag))
            {
                tipx = tipx - w;
            }else if((!w_flag) & h_flag)
            {
                tipy = tipy - h;
            }else if( (w_flag) &(h_flag))
            {
                tipx = tipx - w;
                tipy = tipy - h;
            }


            GUI.Box(new Rect(tipx, tipy, w, h), msg, style);

        }
    }
}
