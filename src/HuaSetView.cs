/*
 * Lets the player mark any of 34 tile faces and set a toggle, then writes the choice back into the
 * linked entity. Link clears every face's Frame marker and flag. hua_init then replays the
 * entity's saved list (data holds tile indices, iD the count, iD2 the toggle), so the panel opens
 * with the earlier choice marked. Each face button flips one entry of g_hua_flag and its Frame
 * together. Setting is_close to 1 makes the next Update run OnCancel_Click, which packs the flags
 * back into data, iD and iD2 in the layout hua_init reads. A close-card event with a positive
 * state tears down the view and its entity.
 */
using UnityEngine;
using UnityEngine.UI;
using Entitas;
using Entitas.Unity;


public class HuaSetView : MonoBehaviour, IView , ICloseCardDispListener
{
    /// <summary>
    /// Entity whose data, iD and iD2 values hold the saved selection; they are read on link and
    /// overwritten on commit.
    /// </summary>
    private GameEntity g_entity;
    private GameContext _gameContext;

    /// <summary>
    /// Is 0 after link and start. A value of 1 asks Update to commit on the next frame.
    /// OnCancel_Click sets 2, so the commit runs once instead of every frame.
    /// </summary>
    public int is_close;
    /// <summary>
    /// One flag per tile index 0 to 33: 0-8 are wan1-9, 9-17 are pon1-9, 18-26 are sou1-9, and
    /// 27-33 are the seven named children in zi array order. Each flag must match whether that
    /// child's Frame is active.
    /// </summary>
    public bool[] g_hua_flag = new bool[34];        // 画花标记
    /// <summary>
    /// Steps run in order: link the GameObject, subscribe for close-card events, keep the entity
    /// and context, reset all 34 markers, then restore from the entity. The reset must come before
    /// hua_init, because hua_init only turns markers on and never off.
    /// </summary>
    public virtual void Link(IEntity entity, IContext context)
    {
        is_close = 0;

        this.gameObject.Link(entity, context);
        GameEntity tmp = (GameEntity)entity;
        tmp.AddCloseCardDispListener(this);
        g_entity = tmp;
        _gameContext = (GameContext)context;

        // 清空画花标记
        string[] zi = { "dong", "nan", "xi", "bei", "zhong", "fa", "bai" };
        for(int i = 0; i < 34; i ++)
        {
            // Builds the child name from the index. For example, i = 12 gives "pon" + 4 = "pon4",
            // and i = 29 gives zi[2] = "xi". Find returns null for a missing child, so all 34
            // names must exist under this transform or the chained call fails.
            string name = i < 9 ? "wan" + (i + 1) : i < 18 ? "pon" + (i - 8) : i < 27 ? "sou" + (i - 17) : zi[i - 27];
            transform.Find(name).Find("Frame").gameObject.SetActive(false);
            g_hua_flag[i] = false;
        }

        // 进行初始化
        hua_init(g_entity.data.value, g_entity.iD.value, g_entity.iD2.value);
    }

    void Start()
    {
        is_close = 0;
    }

    /// <summary>
    /// Polls is_close each frame, so a commit can be requested by setting the public field rather
    /// than by calling the method.
    /// </summary>
    void Update()
    {
        if(is_close == 1) 
        {
            OnCancel_Click();
        }
    }

    /// <summary>
    /// Events for other entities are ignored, and a state of zero or below leaves the view open.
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

    // 确定
    public void OnCancel_Click()
    {
        // Commit step: selected indices are written into data.value in ascending order, so the
        // array has the layout hua_init reads back on the next link.
        int cnt; 
        int i;


        // cnt counts selected faces and also serves as the write position. For example, flags set
        // at 3 and 27 give data[0] = 3, data[1] = 27 and iD = 2. Entries past cnt keep their old
        // values; readers ignore them because iD bounds the list. The array needs room for as many
        // as 34 entries.
        for(i = 0, cnt = 0; i < 34; i ++)
        {
            if(g_hua_flag[i])
            {
                g_entity.data.value[cnt++] = i;    
            }
        }
        g_entity.iD.value = cnt;


        // 处理界面的小鸡
        if(transform.Find("HuaEnable").GetComponent<Toggle>().isOn)
        {
            // iD2 stores the toggle as 1 or 0; hua_init treats only 1 as on.
            g_entity.iD2.value = 1;
            
        }
        else 
        {
            g_entity.iD2.value = 0;
        }
        // Marks the commit done so Update stops calling this method; the method itself does not
        // close the view.
        is_close = 2;
    }


    // 万
    public void OnWan1_Click()
    {
        // Every face handler follows this pattern: find the child's Frame, flip the flag, and set
        // the Frame active to the new flag value, which keeps the two in step. Each handler is
        // wired to one fixed index, here wan1 at 0.
        GameObject frame = (GameObject)transform.Find("wan1").Find("Frame").gameObject;
        if(g_hua_flag[0])
        {
            g_hua_flag[0] = false;
            frame.SetActive(false);
        }
        else
        {
            g_hua_flag[0] = true;
            frame.SetActive(true);
        }
    }

    public void OnWan2_Click()
    {
        GameObject frame = (GameObject)transform.Find("wan2").Find("Frame").gameObject;
        if(g_hua_flag[1])
        {
            g_hua_flag[1] = false;
            frame.SetActive(false);
        }
        else
        {
            g_hua_flag[1] = true;
            frame.SetActive(true);
        }
    }

    public void OnWan3_Click()
    {
        GameObject frame = (GameObject)transform.Find("wan3").Find("Frame").gameObject;
        if(g_hua_flag[2])
        {
            g_hua_flag[2] = false;
            frame.SetActive(false);
        }
        else
        {
            g_hua_flag[2] = true;
            frame.SetActive(true);
        }
    }

    public void OnWan4_Click()
    {
        GameObject frame = (GameObject)transform.Find("wan4").Find("Frame").gameObject;
        if(g_hua_flag[3])
        {
            g_hua_flag[3] = false;
            frame.SetActive(false);
        }
        else
        {
            g_hua_flag[3] = true;
            frame.SetActive(true);
        }
    }

    public void OnWan5_Click()
    {
        GameObject frame = (GameObject)transform.Find("wan5").Find("Frame").gameObject;
        if(g_hua_flag[4])
        {
            g_hua_flag[4] = false;
            frame.SetActive(false);
        }
        else
        {
            g_hua_flag[4] = true;
            frame.SetActive(true);
        }
    }

    public void OnWan6_Click()
    {
        GameObject frame = (GameObject)transform.Find("wan6").Find("Frame").gameObject;
        if(g_hua_flag[5])
        {
            g_hua_flag[5] = false;
            frame.SetActive(false);
        }
        else
        {
            g_hua_flag[5] = true;
            frame.SetActive(true);
        }
    }

    public void OnWan7_Click()
    {
        GameObject frame = (GameObject)transform.Find("wan7").Find("Frame").gameObject;
        if(g_hua_flag[6])
        {
            g_hua_flag[6] = false;
            frame.SetActive(false);
        }
        else
        {
            g_hua_flag[6] = true;
            frame.SetActive(true);
        }
    }

    public void OnWan8_Click()
    {
        GameObject frame = (GameObject)transform.Find("wan8").Find("Frame").gameObject;
        if(g_hua_flag[7])
        {
            g_hua_flag[7] = false;
            frame.SetActive(false);
        }
        else
        {
            g_hua_flag[7] = true;
            frame.SetActive(true);
        }
    }

	/// <summary>
	/// wan9 is index 8, the last of the first block; the next block starts at 9.
	/// </summary>
	public void OnWan9_Click()
	{
		GameObject frame = (GameObject)transform.Find("wan9").Find("Frame").gameObject;
		if(g_hua_flag[8])
		{
			g_hua_flag[8] = false;
			frame.SetActive(false);
		}
		else
		{
			g_hua_flag[8] = true;
			frame.SetActive(true);
		}
	}

	// 饼
	public void OnPon1_Click()
	{
		// The pon handlers map pon1 to pon9 onto indices 9 to 17, so index = 8 + number.
		GameObject frame = (GameObject)transform.Find("pon1").Find("Frame").gameObject;
		if(g_hua_flag[9])
		{
			g_hua_flag[9] = false;
			frame.SetActive(false);
		}
		else
		{
			g_hua_flag[9] = true;
			frame.SetActive(true);
		}
	}

	public void OnPon2_Click()
	{
		GameObject frame = (GameObject)transform.Find("pon2").Find("Frame").gameObject;
		if(g_hua_flag[10])
		{
			g_hua_flag[10] = false;
			frame.SetActive(false);
		}
		else
		{
			g_hua_flag[10] = true;
			frame.SetActive(true);
		}
	}

	public void OnPon3_Click()
	{
		GameObject frame = (GameObject)transform.Find("pon3").Find("Frame").gameObject;
		if(g_hua_flag[11])
		{
			g_hua_flag[11] = false;
			frame.SetActive(false);
		}
		else
		{
			g_hua_flag[11] = true;
			frame.SetActive(true);
		}
	}

	public void OnPon4_Click()
	{
		GameObject frame = (GameObject)transform.Find("pon4").Find("Frame").gameObject;
		if(g_hua_flag[12])
		{
			g_hua_flag[12] = false;
			frame.SetActive(false);
		}
		else
		{
			g_hua_flag[12] = true;
			frame.SetActive(true);
		}
	}

	public void OnPon5_Click()
	{
		GameObject frame = (GameObject)transform.Find("pon5").Find("Frame").gameObject;
		if(g_hua_flag[13])
		{
			g_hua_flag[13] = false;
			frame.SetActive(false);
		}
		else
		{
			g_hua_flag[13] = true;
			frame.SetActive(true);
		}
	}

	public void OnPon6_Click()
	{
		GameObject frame = (GameObject)transform.Find("pon6").Find("Frame").gameObject;
		if(g_hua_flag[14])
		{
			g_hua_flag[14] = false;
			frame.SetActive(false);
		}
		else
		{
			g_hua_flag[14] = true;
			frame.SetActive(true);
		}
	}

	public void OnPon7_Click()
	{
		GameObject frame = (GameObject)transform.Find("pon7").Find("Frame").gameObject;
		if(g_hua_flag[15])
		{
			g_hua_flag[15] = false;
			frame.SetActive(false);
		}
		else
		{
			g_hua_flag[15] = true;
			frame.SetActive(true);
		}
	}

	public void OnPon8_Click()
	{
		GameObject frame = (GameObject)transform.Find("pon8").Find("Frame").gameObject;
		if(g_hua_flag[16])
		{
			g_hua_flag[16] = false;
			frame.SetActive(false);
		}
		else
		{
			g_hua_flag[16] = true;
			frame.SetActive(true);
		}
	}

	public void OnPon9_Click()
	{
		GameObject frame = (GameObject)transform.Find("pon9").Find("Frame").gameObject;
		if(g_hua_flag[17])
		{
			g_hua_flag[17] = false;
			frame.SetActive(false);
		}
		else
		{
			g_hua_flag[17] = true;
			frame.SetActive(true);
		}
	}

	// 索子
    public void OnSou1_Click()
    {
        // The sou handlers use indices 18 to 26, so index = 17 + number.
        GameObject frame = (GameObject)transform.Find("sou1").Find("Frame").gameObject;
        if(g_hua_flag[18])
        {
            g_hua_flag[18] = false;
            frame.SetActive(false);
        }
        else
        {
            g_hua_flag[18] = true;
            frame.SetActive(true);
        }
    }

	public void OnSou2_Click()
	{
		GameObject frame = (GameObject)transform.Find("sou2").Find("Frame").gameObject;
		if(g_hua_flag[19])
		{
			g_hua_flag[19] = false;
			frame.SetActive(false);
		}
		else
		{
			g_hua_flag[19] = true;
			frame.SetActive(true);
		}
	}

	public void OnSou3_Click()
	{
		GameObject frame = (GameObject)transform.Find("sou3").Find("Frame").gameObject;
		if(g_hua_flag[20])
		{
			g_hua_flag[20] = false;
			frame.SetActive(false);
		}
		else
		{
			g_hua_flag[20] = true;
			frame.SetActive(true);
		}
	}

	public void OnSou4_Click()
	{
		GameObject frame = (GameObject)transform.Find("sou4").Find("Frame").gameObject;
		if(g_hua_flag[21])
		{
			g_hua_flag[21] = false;
			frame.SetActive(false);
		}
		else
		{
			g_hua_flag[21] = true;
			frame.SetActive(true);
		}
	}

	public void OnSou5_Click()
	{
		GameObject frame = (GameObject)transform.Find("sou5").Find("Frame").gameObject;
		if(g_hua_flag[22])
		{
			g_hua_flag[22] = false;
			frame.SetActive(false);
		}
		else
		{
			g_hua_flag[22] = true;
			frame.SetActive(true);
		}
	}

	public void OnSou6_Click()
	{
		GameObject frame = (GameObject)transform.Find("sou6").Find("Frame").gameObject;
		if(g_hua_flag[23])
		{
			g_hua_flag[23] = false;
			frame.SetActive(false);
		}
		else
		{
			g_hua_flag[23] = true;
			frame.SetActive(true);
		}
	}

	public void OnSou7_Click()
	{
		GameObject frame = (GameObject)transform.Find("sou7").Find("Frame").gameObject;
		if(g_hua_flag[24])
		{
			g_hua_flag[24] = false;
			frame.SetActive(false);
		}
		else
		{
			g_hua_flag[24] = true;
			frame.SetActive(true);
		}
	}

	public void OnSou8_Click()
	{
		GameObject frame = (GameObject)transform.Find("sou8").Find("Frame").gameObject;
		if(g_hua_flag[25])
		{
			g_hua_flag[25] = false;
			frame.SetActive(false);
		}
		else
		{
			g_hua_flag[25] = true;
			frame.SetActive(true);
		}
	}

	public void OnSou9_Click()
	{
		GameObject frame = (GameObject)transform.Find("sou9").Find("Frame").gameObject;
		if(g_hua_flag[26])
		{
			g_hua_flag[26] = false;
			frame.SetActive(false);
		}
		else
		{
			g_hua_flag[26] = true;
			frame.SetActive(true);
		}
	}

    // 字牌
    public void OnDong_Click()
    {
        // The seven named faces use indices 27 to 33 in zi array order, starting with dong.
        GameObject frame = (GameObject)transform.Find("dong").Find("Frame").gameObject;
        if(g_hua_flag[27])
        {
            g_hua_flag[27] = false;
            frame.SetActive(false);
        }
        else
        {
            g_hua_flag[27] = true;
            frame.SetActive(true);
        }
    }
    public void OnNan_Click()
    {
        GameObject frame = (GameObject)transform.Find("nan").Find("Frame").gameObject;
        if(g_hua_flag[28])
        {
            g_hua_flag[28] = false;
            frame.SetActive(false);
        }
        else
        {
            g_hua_flag[28] = true;
            frame.SetActive(true);
        }
    }
    public void OnXi_Click()
    {
        GameObject frame = (GameObject)transform.Find("xi").Find("Frame").gameObject;
        if(g_hua_flag[29])
        {
            g_hua_flag[29] = false;
            frame.SetActive(false);
        }
        else
        {
            g_hua_flag[29] = true;
            frame.SetActive(true);
        }
    }
    public void OnBei_Click()
    {
        GameObject frame = (GameObject)transform.Find("bei").Find("Frame").gameObject;
        if(g_hua_flag[30])
        {
            g_hua_flag[30] = false;
            frame.SetActive(false);
        }
        else
        {
            g_hua_flag[30] = true;
            frame.SetActive(true);
        }
    }
    public void OnZhong_Click()
    {
        GameObject frame = (GameObject)transform.Find("zhong").Find("Frame").gameObject;
        if(g_hua_flag[31])
        {
            g_hua_flag[31] = false;
            frame.SetActive(false);
        }
        else
        {
            g_hua_flag[31] = true;
            frame.SetActive(true);
        }
    }
    public void OnFa_Click()
    {
        GameObject frame = (GameObject)transform.Find("fa").Find("Frame").gameObject;
        if(g_hua_flag[32])
        {
            g_hua_flag[32] = false;
            frame.SetActive(false);
        }
        else
        {
            g_hua_flag[32] = true;
            frame.SetActive(true);
        }
    }
    /// <summary>
    /// Handles the "bai" child at index 33, the last flag, which is the same child that Link resets
    /// and hua_init marks.
    /// </summary>
    public void OnBan_Click()
    {
        GameObject frame = (GameObject)transform.Find("bai").Find("Frame").gameObject;
        if(g_hua_flag[33])
        {
            g_hua_flag[33] = false;
            frame.SetActive(false);
        }
        else
        {
            g_hua_flag[33] = true;
            frame.SetActive(true);
        }
    }

    /// <summary>
    /// Order matters: the GameObject is unlinked first, then the entity is destroyed, then the
    /// GameObject. Unlike a plain view teardown, this also ends the entity's life.
    /// </summary>
    protected virtual void destroy()
    {
        this.gameObject.Unlink();
        g_entity.Destroy();
        GameObject.Destroy(gameObject);
    }

    /// <summary>
    /// Replays a saved list: each of the first hua_cnt entries of hua is a tile index whose Frame
    /// is shown and whose flag is set. The method only sets markers and relies on Link's earlier
    /// reset for the rest.
    /// </summary>
    private void hua_init(int[] hua, int hua_cnt, int enable)
    {
        int i;
        int tmp = 0;

        // With a count of zero the method returns before the toggle code, so the HuaEnable toggle
        // keeps the state the scene gave it.
        if(hua_cnt == 0)
        {
            return;
        }

        for(i = 0; i < hua_cnt; i ++)
        {
            // Index ranges pick the child prefix. For example, 22 falls in the third range: it
            // calls set_hua(0, "sou", 4), which shows "sou5", and sets flag 18 + 4 = 22. The flag
            // index always equals the stored value.
            if(hua[i] < 9)                      // 万
            {
                set_hua(0, "wan", hua[i]);
                tmp = hua[i];
                g_hua_flag[tmp] = true;
            }
            else if(hua[i] < 18)                // 饼
            {
                set_hua(0, "pon", (hua[i] - 9));
                tmp = 9+(hua[i] - 9);
                g_hua_flag[tmp] = true;
            }
            else if(hua[i] < 27)                // 索
            {
                set_hua(0, "sou", (hua[i] - 18));
                tmp = 18+(hua[i] - 18);
                g_hua_flag[tmp] = true;
            }
            else if(hua[i] == 27)                // 东
            {
                // Values 27 to 33 each name one child directly, and any value above 33 matches no
                // branch and is skipped.
                set_hua(1, "dong", 0);
                g_hua_flag[27] = true;
            }
            else if(hua[i] == 28)                // 南
            {
                set_hua(1, "nan", 0);
                g_hua_flag[28] = true;
            }
            else if(hua[i] == 29)                // 西
            {
                set_hua(1, "xi", 0);
                g_hua_flag[29] = true;
            }
            else if(hua[i] == 30)                // 北
            {
                set_hua(1, "bei", 0);
                g_hua_flag[30] = true;
            }
            else if(hua[i] == 31)                // 中
            {
                set_hua(1, "zhong", 0);
                g_hua_flag[31] = true;
            }
            else if(hua[i] == 32)                // 发
            {
                set_hua(1, "fa", 0);
                g_hua_flag[32] = true;
            }
            else if(hua[i] == 33)                // 白
            {
                set_hua(1, "bai", 0);
                g_hua_flag[33] = true;
            }
        }

        // Only exactly 1 turns the toggle on; 0 or any other value turns it off.
        if(enable == 1)
        {
            transform.Find("HuaEnable").GetComponent<Toggle>().isOn = true;
        }
        else
        {
            transform.Find("HuaEnable").GetComponent<Toggle>().isOn = false;
        }


    }

    /// <summary>
    /// Type 0 appends id + 1 to the prefix, turning a 0-based offset into the 1-based child suffix
    /// ("sou" with offset 4 gives "sou5"). Any other type uses the name as is. Only the Frame is
    /// shown here; g_hua_flag is left to the caller.
    /// </summary>
    private void set_hua(int type, string name, int id)
    {
        if(type == 0)
        {
            name = name + (id+1);
            GameObject frame = (GameObject)transform.Find(name).Find("Frame").gameObject;
            frame.SetActive(true);
        }
        else
        {
            GameObject frame = (GameObject)transform.Find(name).Find("Frame").gameObject;
            frame.SetActive(true);
        }
    }
}
