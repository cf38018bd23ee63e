/*
 * Writes and reads card records as indented JSON in Unity's streaming assets folder using
 * Newtonsoft.Json. Card.json and Card1.json are kept separately, each with its own save and read
 * method. Reads go through ReadData, which turns any read or parse failure into a logged message
 * and a default value.
 */
using UnityEngine;
using Newtonsoft.Json;
using System.IO;
using System;

/// <summary>
/// 用来记录每一局发牌的数据
/// 由于手机端的Application.persistentDataPath无法直接访问到SD卡
/// </summary>
public class CardLogService
{
    public class TRec
    {
        public int ID;
        public int DATA;
    }

    public class TSet
    {
        public TRec[] Rec;
    }

    private static CardLogService _instance;
    public static CardLogService Instance
    {
        get
        {
            if (_instance == null) _instance = new CardLogService();
            return _instance;
        }
    }

    public void Save_Data(TRec[] data, int cnt)
    {
        // Copies the first cnt records into new TRec objects. A cnt larger than the length of data
        // throws, and each call overwrites the whole file.
        TSet t = new TSet();
        t.Rec = new TRec[cnt];
        for (int i = 0; i < cnt; i++)
        {
            t.Rec[i] = new TRec()
            {
                ID = data[i].ID,
                DATA = data[i].DATA
            };
        }
        File.WriteAllText(Application.streamingAssetsPath + "/Card.json", JsonConvert.SerializeObject(t, Formatting.Indented));
    }

    public void Save_Data1(TRec[] data, int cnt)
    {
        TSet t = new TSet();
        t.Rec = new TRec[cnt];
        for (int i = 0; i < cnt; i++)
        {
            t.Rec[i] = new TRec()
            {
                ID = data[i].ID,
                DATA = data[i].DATA
            };
        }
        File.WriteAllText(Application.streamingAssetsPath + "/Card1.json", JsonConvert.SerializeObject(t, Formatting.Indented));
    }

    public TRec[] Get_Card_Data()
    {
        ReadData<TSet> t = new ReadData<TSet>();
        // Read_data returns null when the file is missing or does not parse; an empty array is
        // returned in that case.
        return t.Read_data("Card.json")?.Rec ?? new TRec[0];
    }

    public TRec[] Get_Card_Data1()
    {
        ReadData<TSet> t = new ReadData<TSet>();
        // Same fallback as Get_Card_Data: a missing file, an unparsable file or a null result
        // gives an empty array.
        return t.Read_data("Card1.json")?.Rec ?? new TRec[0];
    }

    public class ReadData<T>
    {
        public T Read_data(string name)
        {
            T t = default(T);
            // Every exception, from the file read or from deserialization, is caught and logged.
            // The caller then gets default(T), which is null for a class type such as TSet.
            try
            {
                t = JsonConvert.DeserializeObject<T>(File.ReadAllText(Application.streamingAssetsPath + "/" + name));
            }
            catch (Exception e)
            {
                Debug.Log(name + "数据读取异常" + e.Message);
                return t;
            }
            return t;
        }
    }
}
