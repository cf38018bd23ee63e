/*
 * Loads and saves the settings object as indented JSON in set.json under Unity's streaming assets
 * path, using Newtonsoft.Json for both directions.
 */
using System;
using System.IO;
using Newtonsoft.Json;
using Debug = UnityEngine.Debug;

public class DataSetService
{

    private static DataSetService _instance;
    public static DataSetService Instance
    {
        get
        {
            if (_instance == null)
            {
                _instance = new DataSetService();
            }
            return _instance;
        }
    }
    public ParamService.TSet Read_all()
    {
        var stream = new ReadData<ParamService.TSet>();
        return stream.Read_data("set.json");
    }

    public void Save_all(ParamService.TSet t_set)
    {
        // Writes the whole object and replaces any file already at that path.
        File.WriteAllText(UnityEngine.Application.streamingAssetsPath + "/set.json", JsonConvert.SerializeObject(t_set, Formatting.Indented));
    }

    public class ReadData<T>
    {
        public T Read_data(string name)
        {
            var series = default(T);
            try
            {
                series = JsonConvert.DeserializeObject<T>(
                    File.ReadAllText(UnityEngine.Application.streamingAssetsPath + "/" + name));
            }
            catch (Exception e)
            {
                Debug.Log(name+"数据读取异常" + e.Message);
                return series;
            }

            return series;
        }
    }
        
}
