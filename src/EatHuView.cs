/*
 * Shows a panel of twelve Toggles and an EatEnable Dropdown bound to one GameEntity, filling them
 * from the entity on Link and writing them back when the choices are collected. The entity keeps
 * the choices in three components: a list of codes in Data, the count of codes in ID and the
 * Dropdown index in ID2. Collection runs when the UI calls OnCancel_Click, or when is_close is set
 * to 1, which Update checks each frame. A CloseCardDisp state above zero removes the panel and its
 * entity.
 */
using UnityEngine;
using UnityEngine.UI;
using Entitas;
using Entitas.Unity;

public class EatHuView : MonoBehaviour, IView, ICloseCardDispListener
{
    GameEntity g_entity;
    GameContext _gameContext;
    /// <summary>
    /// 0 means idle, 1 asks Update to collect the choices, and 2 means they have been collected.
    /// </summary>
    public int is_close = 0;
    public virtual void Link(IEntity entity, IContext context) 
	{	
        is_close = 0;
		gameObject.Link (entity, context);
        GameEntity _TheEntity = (GameEntity)entity;
        _TheEntity.AddCloseCardDispListener(this);
		g_entity = _TheEntity;
        _gameContext = (GameContext)context;
		 // Data, ID and ID2 must already be on the entity, and ID is read as the number of leading
		 // Data entries to switch on.
		 type_init(g_entity.data.value, g_entity.iD.value, g_entity.iD2.value);
	}
    void Start()
    {
        is_close = 0;
    }
    void Update()
    {
        // The first frame after is_close becomes 1 runs OnCancel_Click once, because that call
        // sets is_close to 2.
        if (is_close == 1)
        {
            OnCancel_Click();
        }
    }
    public void OnCloseCardDisp(GameEntity entity, int state)
    {
		if (g_entity != entity) {
			return;
		}
        // Any positive state closes the panel, and zero or a negative state leaves it open.
        if (state > 0)
        {
            destroy();
        }
    }
    public void OnCancel_Click()
    {
        int i;
        int k = 0;
        // Codes are added in fixed Toggle order, so the array is always ascending. Example: with
        // Dui7 and PengHu on, type starts [1, 5] and k ends at 2.
        int[] type = new int[100];
        if (transform.Find("Dui7").GetComponent<Toggle>().isOn)
        {
            type[k++] = 1;
        }
        if (transform.Find("Lan13").GetComponent<Toggle>().isOn)
        {
            type[k++] = 2;
        }
        if (transform.Find("Color1").GetComponent<Toggle>().isOn)
        {
            type[k++] = 3;
        }
        if (transform.Find("MixColor1").GetComponent<Toggle>().isOn)
        {
            type[k++] = 4;
        }
        if (transform.Find("PengHu").GetComponent<Toggle>().isOn)
        {
            type[k++] = 5;
        }
        if (transform.Find("Jang258").GetComponent<Toggle>().isOn)
        {
            type[k++] = 6;
        }
        if (transform.Find("DoorClean").GetComponent<Toggle>().isOn)
        {
            type[k++] = 7;
        }  
        if (transform.Find("BingRound3").GetComponent<Toggle>().isOn)
        {
            type[k++] = 8;
        }
        if (transform.Find("LittleRound3").GetComponent<Toggle>().isOn)
        {
            type[k++] = 9;
        }
        if (transform.Find("AnGui4").GetComponent<Toggle>().isOn)
        {
            type[k++] = 10;
        }
        if (transform.Find("MingGui4").GetComponent<Toggle>().isOn)
        {
            type[k++] = 11;
        }
        if (transform.Find("GangHu").GetComponent<Toggle>().isOn)
        {
            type[k++] = 12;
        } 
        // ID is set to the count even when it is 0. Data is then left with its earlier array, and
        // type_init reads none of it.
        g_entity.iD.value = k;
        if (k > 0)
        {
            // Only the filled part is copied, so Data holds exactly k codes.
            int[] data = new int[k];
            for (i = 0; i < k; i++)
            {
                data[i] = type[i];
            }
            g_entity.ReplaceData(data);
        }
        g_entity.iD2.value = transform.Find("EatEnable").GetComponent<Dropdown>().value;
        is_close = 2;
    }
    protected virtual void destroy()
	{
		// The link is released before the entity is destroyed, and the GameObject is removed after
		// that.
		gameObject.Unlink ();
		g_entity.Destroy();
		GameObject.Destroy (gameObject);
	}
    void type_init(int[] type, int cnt, int enable)
    {
        int i;
        // This only switches Toggles on and never turns one off. Codes outside 1 to 12 match no
        // case and are skipped.
        for (i = 0; i < cnt; i++)
        {
            set_type_on(type[i]);
        }
        transform.Find("EatEnable").GetComponent<Dropdown>().value = enable;
    }
    void set_type_on(int type)
    {
        // This is the reverse of OnCancel_Click: code n switches on the Toggle that OnCancel_Click
        // records as n.
        switch (type)
        {
            case 1:
                {
                    transform.Find("Dui7").GetComponent<Toggle>().isOn = true;
                }
                break;
            case 2:
                {
                    transform.Find("Lan13").GetComponent<Toggle>().isOn = true;
                }
                break;
            case 3:
                {
                    transform.Find("Color1").GetComponent<Toggle>().isOn = true;
                }
                break;
            case 4:
                {
                    transform.Find("MixColor1").GetComponent<Toggle>().isOn = true;
                }
                break;
            case 5:
                {
                    transform.Find("PengHu").GetComponent<Toggle>().isOn = true;
                }
                break;
            case 6:
                {
                    transform.Find("Jang258").GetComponent<Toggle>().isOn = true;
                }
                break;
            case 7:
                {
                    transform.Find("DoorClean").GetComponent<Toggle>().isOn = true;
                }
                break;
            case 8:
                {
                    transform.Find("BingRound3").GetComponent<Toggle>().isOn = true;
                }
                break;
            case 9:
                {
                    transform.Find("LittleRound3").GetComponent<Toggle>().isOn = true;
                }
                break;
            case 10:
                {
                    transform.Find("AnGui4").GetComponent<Toggle>().isOn = true;
                }
                break;
            case 11:
                {
                    transform.Find("MingGui4").GetComponent<Toggle>().isOn = true;
                }
                break;
            case 12:
                {
                    transform.Find("GangHu").GetComponent<Toggle>().isOn = true;
                }
                break;
        }
    }
}
