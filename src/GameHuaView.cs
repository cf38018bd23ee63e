/*
 * Shows a panel of 34 tile toggles, each backed by one entry of g_hua_flag, for choosing which
 * tiles count as flowers. Link clears the flags and calls hua_init, which lights the Frame and
 * sets the flag of each tile listed in the entity's data array, count (iD) and enable value (iD2).
 * Each tile click handler flips one flag and its Frame together, so the two stay in step.
 * OnCancel_Click writes the chosen indices and the toggle state back into the same entity fields
 * and sets is_close to 2. The panel is destroyed only later, when OnCloseCardDisp receives a
 * positive state for its own entity.
 */
using Entitas;
using Entitas.Unity;
using UnityEngine;
using UnityEngine.UI;

public class GameHuaView : MonoBehaviour, IView, ICloseCardDispListener
{
    GameEntity g_entity;
    GameContext _gameContext;
    /// <summary>
    /// One flag per tile index: 0–8 are wan1–wan9, 9–17 pon1–pon9, 18–26 sou1–sou9, and 27–33 are
    /// dong, nan, xi, bei, zhong, fa, bai in that order. The size of 34 is also the loop bound in
    /// Link and OnCancel_Click.
    /// </summary>
    public bool[] g_hua_flag=new bool[34];
    /// <summary>
    /// Read by GameSetView.Update: 0 while the panel is open, 2 once OnCancel_Click has written the
    /// selection back. Only 0 and 2 are ever assigned here.
    /// </summary>
    public int is_close = 0;

    /// <summary>
    /// OnCancel_Click and OnCloseCardDisp depend on g_entity, which is set here, so this has to run
    /// before them.
    /// </summary>
    public virtual void Link(IEntity entity, IContext context)
    {
        is_close = 0;
        gameObject.Link(entity, context);

        var e = (GameEntity)entity;
        // Registers for CloseCardDisp changes; OnCloseCardDisp then filters out changes on any
        // other entity.
        e.AddCloseCardDispListener(this);

        g_entity = e;
        _gameContext = (GameContext)context;
       
        // Clearing first matters because hua_init only ever sets flags to true, so without this a
        // reused component would keep an old selection.
        for (int i = 0; i < 34; i++)
        {
            g_hua_flag[i] = false;
        }
        // data.value holds tile indices, iD says how many of them are valid, and iD2 is the enable
        // state, where 1 turns HuaEnable on.
        hua_init(g_entity.data.value, g_entity.iD.value, g_entity.iD2.value);
    }

    void Start()
    {
        is_close = 0;


    }

    // Update is called once per frame
    void Update()
    {

    }

    /// <summary>
    /// Unlink releases the link made in Link before the entity and then the GameObject are
    /// destroyed.
    /// </summary>
    protected virtual void destroy()
    {
        gameObject.Unlink();
        g_entity.Destroy();
        Destroy(gameObject);
    }
    /// <summary>
    /// A change on another entity is ignored. A state above 0 closes this panel, while 0, the value
    /// GameSetView adds at creation, leaves it open.
    /// </summary>
    public void OnCloseCardDisp(GameEntity entity, int state)
    {
        if (g_entity != entity)
        {
            return;
        }
        if (state > 0)
        {
            destroy();
        }
    }

    /// <summary>
    /// Packs the set flags into the front of data.value in ascending index order and stores their
    /// number in iD. Example: flags 3, 12 and 27 set gives data.value[0..2] = 3, 12, 27 and iD = 3;
    /// entries past iD keep their old values. The array is written in place, so it needs room for
    /// up to 34 entries.
    /// </summary>
    public void OnCancel_Click()
    {
        int count = 0;
        //记录所有牌，最终把认为应该是花的牌记录到消息内存中
        for (int i = 0; i < 34; i++)
        {
            if (g_hua_flag[i])
            {
                g_entity.data.value[count++] = i;
            }
        }
        g_entity.iD.value = count;
        // iD2 becomes 1 when HuaEnable is on and 0 otherwise, the same encoding hua_init reads
        // back.
        if (transform.Find("HuaEnable").GetComponent<Toggle>().isOn)
        {
            g_entity.iD2.value = 1;
        }
        else
        {
            g_entity.iD2.value = 0;
        }
        // The panel does not close itself here; GameSetView polls for this value, saves the
        // selection and then sends a positive CloseCardDisp.
        is_close = 2;
    }

    //清楚花(点击一次为花，再点一次为非花)
    public void OnWan1_Click()
    {
       
       
        // Every tile handler follows this pattern: find the tile's child Frame; if the flag is
        // set, clear it and hide the Frame, otherwise set it and show the Frame. Tile wan1 uses
        // index 0.
        GameObject Frame = transform.Find("wan1").Find("Frame").gameObject;
        if (g_hua_flag[0])
        {
            g_hua_flag[0] = false;
            Frame.SetActive(false);
            return;
        }
        g_hua_flag[0] = true;
        Frame.SetActive(true);

    }
    public void OnWan2_Click()
    {
        // wanN uses index N − 1, so wan2 is index 1.
        GameObject Frame = transform.Find("wan2").Find("Frame").gameObject;
        if (g_hua_flag[1])
        {
            g_hua_flag[1] = false;
            Frame.SetActive(false);
            return;
        }
        g_hua_flag[1] = true;
        Frame.SetActive(true);

    }
    public void OnWan3_Click()
    {
        GameObject Frame = transform.Find("wan3").Find("Frame").gameObject;
        if (g_hua_flag[2])
        {
            g_hua_flag[2] = false;
            Frame.SetActive(false);
            return;
        }
        g_hua_flag[2] = true;
        Frame.SetActive(true);

    }
    public void OnWan4_Click()
    {
        GameObject Frame = transform.Find("wan4").Find("Frame").gameObject;
        if (g_hua_flag[3])
        {
            g_hua_flag[3] = false;
            Frame.SetActive(false);
            return;
        }
        g_hua_flag[3] = true;
        Frame.SetActive(true);

    }
    public void OnWan5_Click()
    {
        GameObject Frame = transform.Find("wan5").Find("Frame").gameObject;
        if (g_hua_flag[4])
        {
            g_hua_flag[4] = false;
            Frame.SetActive(false);
            return;
        }
        g_hua_flag[4] = true;
        Frame.SetActive(true);

    }
    public void OnWan6_Click()
    {
        GameObject Frame = transform.Find("wan6").Find("Frame").gameObject;
        if (g_hua_flag[5])
        {
            g_hua_flag[5] = false;
            Frame.SetActive(false);
            return;
        }
        g_hua_flag[5] = true;
        Frame.SetActive(true);

    }
    public void OnWan7_Click()
    {
        GameObject Frame = transform.Find("wan7").Find("Frame").gameObject;
        if (g_hua_flag[6])
        {
            g_hua_flag[6] = false;
            Frame.SetActive(false);
            return;
        }
        g_hua_flag[6] = true;
        Frame.SetActive(true);

    }
    public void OnWan8_Click()
    {
        GameObject Frame = transform.Find("wan8").Find("Frame").gameObject;
        if (g_hua_flag[7])
        {
            g_hua_flag[7] = false;
            Frame.SetActive(false);
            return;
        }
        g_hua_flag[7] = true;
        Frame.SetActive(true);

    }
    /// <summary>
    /// Last of the wan group, index 8.
    /// </summary>
    public void OnWan9_Click()
    {
        GameObject Frame = transform.Find("wan9").Find("Frame").gameObject;
        if (g_hua_flag[8])
        {
            g_hua_flag[8] = false;
            Frame.SetActive(false);
            return;
        }
        g_hua_flag[8] = true;
        Frame.SetActive(true);

    }
    /// <summary>
    /// pon tiles start at index 9, so ponN uses index N + 8.
    /// </summary>
    public void OnPon1_Click()
    {
        GameObject Frame = transform.Find("pon1").Find("Frame").gameObject;
        if (g_hua_flag[9])
        {
            g_hua_flag[9] = false;
            Frame.SetActive(false);
            return;
        }
        g_hua_flag[9] = true;
        Frame.SetActive(true);

    }
    public void OnPon2_Click()
    {
        GameObject Frame = transform.Find("pon2").Find("Frame").gameObject;
        if (g_hua_flag[10])
        {
            g_hua_flag[10] = false;
            Frame.SetActive(false);
            return;
        }
        g_hua_flag[10] = true;
        Frame.SetActive(true);

    }
    public void OnPon3_Click()
    {
        GameObject Frame = transform.Find("pon3").Find("Frame").gameObject;
        if (g_hua_flag[11])
        {
            g_hua_flag[11] = false;
            Frame.SetActive(false);
            return;
        }
        g_hua_flag[11] = true;
        Frame.SetActive(true);

    }
    public void OnPon4_Click()
    {
        GameObject Frame = transform.Find("pon4").Find("Frame").gameObject;
        if (g_hua_flag[12])
        {
            g_hua_flag[12] = false;
            Frame.SetActive(false);
            return;
        }
        g_hua_flag[12] = true;
        Frame.SetActive(true);

    }
    public void OnPon5_Click()
    {
        GameObject Frame = transform.Find("pon5").Find("Frame").gameObject;
        if (g_hua_flag[13])
        {
            g_hua_flag[13] = false;
            Frame.SetActive(false);
            return;
        }
        g_hua_flag[13] = true;
        Frame.SetActive(true);

    }
    public void OnPon6_Click()
    {
        GameObject Frame = transform.Find("pon6").Find("Frame").gameObject;
        if (g_hua_flag[14])
        {
            g_hua_flag[14] = false;
            Frame.SetActive(false);
            return;
        }
        g_hua_flag[14] = true;
        Frame.SetActive(true);

    }
    public void OnPon7_Click()
    {
        GameObject Frame = transform.Find("pon7").Find("Frame").gameObject;
        if (g_hua_flag[15])
        {
            g_hua_flag[15] = false;
            Frame.SetActive(false);
            return;
        }
        g_hua_flag[15] = true;
        Frame.SetActive(true);

    }
    public void OnPon8_Click()
    {
        GameObject Frame = transform.Find("pon8").Find("Frame").gameObject;
        if (g_hua_flag[16])
        {
            g_hua_flag[16] = false;
            Frame.SetActive(false);
            return;
        }
        g_hua_flag[16] = true;
        Frame.SetActive(true);

    }
    public void OnPon9_Click()
    {
        GameObject Frame = transform.Find("pon9").Find("Frame").gameObject;
        if (g_hua_flag[17])
        {
            g_hua_flag[17] = false;
            Frame.SetActive(false);
            return;
        }
        g_hua_flag[17] = true;
        Frame.SetActive(true);

    }
    /// <summary>
    /// sou tiles start at index 18, so souN uses index N + 17.
    /// </summary>
    public void OnSou1_Click()
    {
        GameObject Frame = transform.Find("sou1").Find("Frame").gameObject;
        if (g_hua_flag[18])
        {
            g_hua_flag[18] = false;
            Frame.SetActive(false);
            return;
        }
        g_hua_flag[18] = true;
        Frame.SetActive(true);

    }
    public void OnSou2_Click()
    {
        GameObject Frame = transform.Find("sou2").Find("Frame").gameObject;
        if (g_hua_flag[19])
        {
            g_hua_flag[19] = false;
            Frame.SetActive(false);
            return;
        }
        g_hua_flag[19] = true;
        Frame.SetActive(true);

    }
    public void OnSou3_Click()
    {
        GameObject Frame = transform.Find("sou3").Find("Frame").gameObject;
        if (g_hua_flag[20])
        {
            g_hua_flag[20] = false;
            Frame.SetActive(false);
            return;
        }
        g_hua_flag[20] = true;
        Frame.SetActive(true);

    }
    public void OnSou4_Click()
    {
        GameObject Frame = transform.Find("sou4").Find("Frame").gameObject;
        if (g_hua_flag[21])
        {
            g_hua_flag[21] = false;
            Frame.SetActive(false);
            return;
        }
        g_hua_flag[21] = true;
        Frame.SetActive(true);

    }
    public void OnSou5_Click()
    {
        GameObject Frame = transform.Find("sou5").Find("Frame").gameObject;
        if (g_hua_flag[22])
        {
            g_hua_flag[22] = false;
            Frame.SetActive(false);
            return;
        }
        g_hua_flag[22] = true;
        Frame.SetActive(true);

    }
    public void OnSou6_Click()
    {
        GameObject Frame = transform.Find("sou6").Find("Frame").gameObject;
        if (g_hua_flag[23])
        {
            g_hua_flag[23] = false;
            Frame.SetActive(false);
            return;
        }
        g_hua_flag[23] = true;
        Frame.SetActive(true);

    }
    public void OnSou7_Click()
    {
        GameObject Frame = transform.Find("sou7").Find("Frame").gameObject;
        if (g_hua_flag[24])
        {
            g_hua_flag[24] = false;
            Frame.SetActive(false);
            return;
        }
        g_hua_flag[24] = true;
        Frame.SetActive(true);

    }
    public void OnSou8_Click()
    {
        GameObject Frame = transform.Find("sou8").Find("Frame").gameObject;
        if (g_hua_flag[25])
        {
            g_hua_flag[25] = false;
            Frame.SetActive(false);
            return;
        }
        g_hua_flag[25] = true;
        Frame.SetActive(true);

    }
    /// <summary>
    /// Last of the sou group, index 26; the next index starts the honour tiles.
    /// </summary>
    public void OnSou9_Click()
    {
        GameObject Frame = transform.Find("sou9").Find("Frame").gameObject;
        if (g_hua_flag[26] )
        {
            g_hua_flag[26] = false;
            Frame.SetActive(false);
            return;
        }
        g_hua_flag[26] = true;
        Frame.SetActive(true);

    }
    /// <summary>
    /// Honour tiles occupy indices 27–33, and dong is 27, the value hua_init tests for it.
    /// </summary>
    public void OnDong_Click()
    {
        GameObject Frame = transform.Find("dong").Find("Frame").gameObject;
        if (g_hua_flag[27])
        {
            g_hua_flag[27] = false;
            Frame.SetActive(false);
            return;
        }
        g_hua_flag[27] = true;
        Frame.SetActive(true);

    }
    public void OnNan_Click()
    {
        GameObject Frame = transform.Find("nan").Find("Frame").gameObject;
        if (g_hua_flag[28] )
        {
            g_hua_flag[28] = false;
            Frame.SetActive(false);
            return;
        }
        g_hua_flag[28] = true;
        Frame.SetActive(true);

    }
    public void OnXi_Click()
    {
        GameObject Frame = transform.Find("xi").Find("Frame").gameObject;
        if (g_hua_flag[29] )
        {
            g_hua_flag[29] = false;
            Frame.SetActive(false);
            return;
        }
        g_hua_flag[29] = true;
        Frame.SetActive(true);

    }
    public void OnBei_Click()
    {
        GameObject Frame = transform.Find("bei").Find("Frame").gameObject;
        if (g_hua_flag[30])
        {
            g_hua_flag[30] = false;
            Frame.SetActive(false);
            return;
        }
        g_hua_flag[30] = true;
        Frame.SetActive(true);

    }
    /// <summary>
    /// zhong, fa and bai use 31, 32 and 33, matching hua_init's tests.
    /// </summary>
    public void OnZhong_Click()
    {
        GameObject Frame = transform.Find("zhong").Find("Frame").gameObject;
        if (g_hua_flag[31])
        {
            g_hua_flag[31] = false;
            Frame.SetActive(false);
            return;
        }
        g_hua_flag[31] = true;
        Frame.SetActive(true);

    }
    public void OnFa_Click()
    {
        GameObject Frame = transform.Find("fa").Find("Frame").gameObject;
        if (g_hua_flag[32] )
        {
            g_hua_flag[32] = false;
            Frame.SetActive(false);
            return;
        }
        g_hua_flag[32] = true;
        Frame.SetActive(true);

    }
    /// <summary>
    /// Uses the child "bai" and index 33, the same pair hua_init uses for value 33.
    /// </summary>
    public void OnBan_Click()
    {
        GameObject Frame = transform.Find("bai").Find("Frame").gameObject;
        if (g_hua_flag[33] )
        {
            g_hua_flag[33] = false;
            Frame.SetActive(false);
            return;
        }
        g_hua_flag[33] = true;
        Frame.SetActive(true);

    }

    /*
     * 处理显示面对应的花牌是否存在
     */
    void hua_init(int[] hua ,int hua_cnt,int enable)
    {
        // Each of the first hua_cnt values in hua picks a tile: below 9 wan, below 18 pon, below
        // 27 sou, and 27–33 the named honour tiles. Values above 33 match no branch and are
        // skipped. Both the flag and the Frame are set, the same state a click would leave.
        int g_index = 0;
        // With a count of 0 it returns before the toggle lines, so enable is ignored and HuaEnable
        // keeps the state the scene gives it.
        if (hua_cnt == 0)
        {
            return;
        }

        for (int i = 0; i < hua_cnt; i++)
        {
            if (hua[i] < 9)
            {
                set_hua(0,"wan",hua[i]);
                g_index = hua[i];
                g_hua_flag[g_index] = true;
            }
            else if (hua[i] < (9 + 9))
            {
                // Example: value 12 gives set_hua(0, "pon", 3), which shows pon4, and flag index 9
                // + 12 − 9 = 12; in every numbered group the flag index equals the value itself.
                set_hua(0, "pon", hua[i]-9);
                g_index = 9 + hua[i] - 9;
                g_hua_flag[g_index] = true;
            } 
            else if (hua[i] < 9+9+9)
            {
                // Example: value 20 gives set_hua(0, "sou", 2), which shows sou3, and flag index
                // 20.
                set_hua(0, "sou", hua[i] - 9-9);
                g_index = 9 + 9 + hua[i] - 9 - 9;
                g_hua_flag[g_index] = true;
            }
            else if (hua[i] == 27)
            {
                // Honour tiles pass type 1, so set_hua uses the child name as given with no number
                // appended.
                set_hua(1, "dong", 0);
                g_hua_flag[27] = true;
            }
            else if (hua[i] == 28)
            {
                set_hua(1, "nan", 0);
                g_hua_flag[28] = true;
            }
            else if (hua[i] == 29)
            {
                set_hua(1, "xi", 0);
                g_hua_flag[29] = true;
            }
            else if (hua[i] == 30)
            {
                set_hua(1, "bei", 0);
                g_hua_flag[30] = true;
            }
            else if (hua[i] == 31)
            {
                set_hua(1, "zhong", 0);
                g_hua_flag[31] = true;
            }
            else if (hua[i] == 32)
            {
                set_hua(1, "fa", 0);
                g_hua_flag[32] = true;
            }
            else if (hua[i] == 33)
            {
                set_hua(1, "bai", 0);
                g_hua_flag[33] = true;
            }
        }

        // Only exactly 1 turns the toggle on; any other value turns it off.
        if (enable == 1)
        {
            transform.Find("HuaEnable").GetComponent<Toggle>().isOn = true;

        }
        else
        {
            transform.Find("HuaEnable").GetComponent<Toggle>().isOn = false;

        }
    }

    /*
     * 显示出可能是花得牌
     */
    void set_hua(int type,string name,int id)
    {
        // Type 0 builds the child name from the group prefix and id + 1, so ids 0–8 become
        // suffixes 1–9; e.g. "sou" with id 4 looks up sou5. Any other type uses the name
        // unchanged.
        if (type == 0)
        {
            name += (id + 1).ToString();

            transform.Find(name).Find("Frame").gameObject.SetActive(true);
        }
        else
        {
            transform.Find(name).Find("Frame").gameObject.SetActive(true);
        }
    }
}
