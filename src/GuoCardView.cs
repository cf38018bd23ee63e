/*
 * Shows one game entity as a card image on a UI canvas and places it along one of four table
 * sides. Link registers the view as an Entitas listener, then calls Disp_Card before Disp_Pos,
 * because Disp_Pos spaces cards by the texture size that Disp_Card records. A change to the
 * entity's iD1 re-runs the layout through Update_Guo_Pos. A destroyed event unlinks the
 * GameObject, destroys the entity, then destroys the GameObject. Click and SetEnable keep the
 * child named "Frame" visible exactly when Enable is true.
 */
using System;
using UnityEngine;
using Entitas;
using UnityEngine.UI;
using Entitas.Unity;

public class GuoCardView : MonoBehaviour, IView, IID1Listener, IDestroyedListener {
    /// <summary>
    /// Selection flag; Click and SetEnable keep the "Frame" child's active state equal to it.
    /// </summary>
    public bool Enable;
    /// <summary>
    /// Copy of the entity's iD1, refreshed by OnID1.
    /// </summary>
    public int ID1;

    /// <summary>
    /// Entity this view is linked to; listener callbacks ignore events for any other entity.
    /// </summary>
    GameEntity g_entity;
    GameContext _gameContext;

    /// <summary>
    /// Pixel width and height of the card texture, set in Disp_Card and used as the spacing unit in
    /// both layout methods.
    /// </summary>
    float g_width;
    float g_height;
    /// <summary>
    /// Registers both listeners, then draws the card image before placing it, so the layout can use
    /// the texture size.
    /// </summary>
    public virtual void Link(IEntity entity, IContext context) {
        this.gameObject.Link(entity, context);
        GameEntity go_entity = (GameEntity)entity;
        g_entity = go_entity;
        _gameContext = (GameContext)context;
        go_entity.AddDestroyedListener(this);
        go_entity.AddID1Listener(this);

        ID1 = go_entity.iD1.value;

        Disp_Card();
        Disp_Pos();
    }

    /// <summary>
    /// Repositions and relabels the card from the new iD1 value.
    /// </summary>
    public void OnID1(GameEntity entity, int value) {
        if (g_entity != entity)
            return;
        ID1 = value;
        Update_Guo_Pos(value);
    }

    public void OnDestroyed(GameEntity entity) {
        if (g_entity != entity)
            return;

        Destroy();
    }

    /// <summary>
    /// Flips Enable and shows or hides the "Frame" child to match.
    /// </summary>
    public void Click() {
        if (Enable)
            Enable = false;
        else
            Enable = true;

            if (Enable)
                transform.Find("Frame").gameObject.SetActive(true);
            else
                transform.Find("Frame").gameObject.SetActive(false);
    }

    public void SetEnable(bool t_Enable) {
        Enable = t_Enable;
        transform.Find("Frame").gameObject.SetActive(Enable);
    }
    /// <summary>
    /// Unlinks the GameObject before destroying the entity and the GameObject, so neither outlives
    /// the link.
    /// </summary>
    protected virtual void Destroy()
    {
        this.gameObject.Unlink();

        g_entity.Destroy();

        UnityEngine.Object.Destroy(this.gameObject);
    }

    void Start() {

    }


    // Update is called once per frame
    void Update() {

    }

    void Disp_Card() {
        // Sprite path is "Cards/Card_Code1_" plus the entity's iD, loaded from a Resources folder.
        string sImg_code = "Card_Code1_" + g_entity.iD.value.ToString(); //根据代码找图片

        string sName = "Guo_" + g_entity.iD1.value.ToString(); //写GO名称

        transform.gameObject.name = sName;

        sImg_code = "Cards/" + sImg_code;
        Sprite m_Sprite = (Sprite)Resources.Load(sImg_code, typeof(Sprite));

        Image g_Image = transform.GetComponent<Image>();
        g_Image.sprite = m_Sprite;

        // Label shows the display index that CardPosService returns for this iD1.
        transform.GetComponentInChildren<Text>().text = CardPosService.Instance.Get_Guo_Disp_IDX(g_entity.iD1.value).ToString();

        g_width = g_Image.sprite.texture.width;
        g_height = g_Image.sprite.texture.height;

    }

    void Disp_Pos() {
        // Each letter pair is the starting local x and y for one side: a for direction 0, b for 1,
        // c for 2, d for 3.
        float a = -262;
        float a1 = -288;

        float b = 470;
        float b1 = -297;

        float c = 296;
        float c1 = 258;

        float d = -452;
        float d1 = 265;

        float g_pos1, g_pos2;

        int idx;

        Vector3 vec;

        // Direction 0 to 3 picks the side; any other value leaves the position unchanged.
        int m_dir = CardPosService.Instance.Get_Guo_Dir(g_entity.iD1.value);

        // Index within that side: an odd index moves the card to a second row offset by height
        // plus 15, and index / 2 steps along the side by width plus 4.
        int aidx = CardPosService.Instance.Get_Guo_ADir_idx(g_entity.iD1.value);

        Text MyText = transform.GetComponentInChildren<Text>();

        if (m_dir == 0)
        {
            g_pos1 = a;
            g_pos2 = a1;

            if(g_entity.iD1.value % 2 != 0)
            {
                g_pos2 += g_height + 15;
            }

            idx = aidx / 2 ;

            // Example: with an index of 5 and a width of 60, idx is 2 and x becomes -262 + 64 * 2
            // = -134.
            g_pos1 += (g_width + 4) * idx;
            vec = new Vector3(g_pos1, g_pos2, 0);
            this.transform.localPosition = vec;
        } else if (m_dir == 1)
        {
            g_pos1 = b;
            g_pos2 = b1;

            if (aidx % 2 != 0)
            {
                g_pos1 -= g_height + 15;
            }
            idx = aidx / 2;
            // Example: with aidx 3, width 60 and height 80, x = 470 - 95 = 375 and y = -297 + 64 =
            // -233.
            g_pos2 += (g_width + 4) * idx;
            vec = new Vector3(g_pos1, g_pos2, 0);
            this.transform.localPosition = vec;
            this.transform.Rotate(new Vector3(0, 0, 90));
            // The card is turned 90 degrees, so the label is turned back by the same amount to
            // stay upright on screen.
            MyText.transform.localRotation = Quaternion.Euler(0, 0, -90);
        } else if (m_dir == 2)
        {
            g_pos1 = c;
            g_pos2 = c1;

            if (aidx % 2 != 0)
            {
                g_pos2 -= g_height + 15;
            }
            idx = aidx / 2;
            g_pos1 -= (g_width + 4) * idx;
            vec = new Vector3(g_pos1, g_pos2, 0);
            this.transform.localPosition = vec;
        } else if (m_dir == 3)
        {
            g_pos1 = d;
            g_pos2 = d1;

            if (aidx % 2 != 0)
            {
                g_pos1 += g_height + 15;
            }
            idx = aidx / 2;
            g_pos2 -= (g_width + 4) * idx;
            vec = new Vector3(g_pos1, g_pos2, 0);
            this.transform.localPosition = vec;
            transform.Rotate(new Vector3(0, 0, -90));
            MyText.transform.localRotation = Quaternion.Euler(0, 0, 90);
        }
    }
    /// <summary>
    /// Same layout as Disp_Pos for a new id1, but it also refreshes the label and sets absolute
    /// rotations, so repeated calls give the same orientation.
    /// </summary>
    void Update_Guo_Pos(int id1)
    {
        float a = -262;
        float a1 = -288;

        float b = 470;
        float b1 = -297;

        float c = 296;
        float c1 = 258;

        float d = -452;
        float d1 = 265;

        float g_pos1, g_pos2;

        int idx;

        Vector3 vec;

        int m_dir = CardPosService.Instance.Get_Guo_Dir(id1);

        int aidx = CardPosService.Instance.Get_Guo_ADir_idx(id1);

        Text MyText = transform.GetComponentInChildren<Text>();

        MyText.text = CardPosService.Instance.Get_Guo_Disp_IDX(id1).ToString();

        if (m_dir == 0)
        {
            g_pos1 = a;
            g_pos2 = a1;

            if (id1 % 2 != 0)
            {
                g_pos2 += g_height + 15;
            }

            idx = aidx / 2;

            g_pos1 += (g_width + 4) * idx;
            vec = new Vector3(g_pos1, g_pos2, 0);
            this.transform.localPosition = vec;

            // Resets any rotation left over from an earlier placement on a side card.
            this.transform.localRotation = Quaternion.Euler(0, 0, 0);
            MyText.transform.localRotation = Quaternion.Euler(0, 0, 0);


        }
        else if (m_dir == 1)
        {
            g_pos1 = b;
            g_pos2 = b1;

            if (aidx % 2 != 0)
            {
                g_pos1 -= g_height + 15;
            }
            idx = aidx / 2;
            g_pos2 += (g_width + 4) * idx;
            vec = new Vector3(g_pos1, g_pos2, 0);
            this.transform.localPosition = vec;
            this.transform.localRotation = Quaternion.Euler(0, 0, 90);
            MyText.transform.localRotation = Quaternion.Euler(0, 0, -90);
        }
        else if (m_dir == 2)
        {
            g_pos1 = c;
            g_pos2 = c1;

            if (aidx % 2 != 0)
            {
                g_pos2 -= g_height + 15;
            }
            idx = aidx / 2;
            g_pos1 -= (g_width + 4) * idx;
            vec = new Vector3(g_pos1, g_pos2, 0);
            this.transform.localPosition = vec;
            this.transform.localRotation = Quaternion.Euler(0, 0, 0);
            MyText.transform.localRotation = Quaternion.Euler(0, 0, 0);
        }
        else if (m_dir == 3)
        {
            g_pos1 = d;
            g_pos2 = d1;

            if (aidx % 2 != 0)
            {
                g_pos1 += g_height + 15;
            }
            idx = aidx / 2;
            g_pos2 -= (g_width + 4) * idx;
            vec = new Vector3(g_pos1, g_pos2, 0);
            this.transform.localPosition = vec;
            transform.Rotate(new Vector3(0, 0, -90));
            this.transform.localRotation = Quaternion.Euler(0, 0, -90);
            MyText.transform.localRotation = Quaternion.Euler(0, 0, 90);
        }

    }
}
