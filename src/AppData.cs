/*
 * Loads the player's saved data from JSON files in the persistent folder, falling back to fresh
 * objects, and builds one dan reward entry per dan config.
 */
using System.IO;
using Newtonsoft.Json;
using UnityEngine;

public class AppData
{
    public UserInfo userInfo;
    public DanRewardData danRewardData = new DanRewardData();
    public GuideData guideData = new GuideData();
    public BattleResultBoxData battleResultBoxData;
    public RankData rankData;
    public MergeData mergeData = new MergeData();
    public TaskData taskData = new TaskData();

    public AppData(ConfigData config)
    {
        userInfo = Load<UserInfo>("userInfo");
        battleResultBoxData = Load<BattleResultBoxData>("battleResultBox");
        // max is not saved, so it is copied from config on every load.
        battleResultBoxData.max = config.battleResultBox.max;
        rankData = Load<RankData>("rankData");
        foreach (var dan in config.danConfigs)
        {
            // Adds one entry per dan config, with its state left false.
            danRewardData.list.Add(new DanRewardInfo { config = dan });
        }
    }

    /// <summary>
    /// Example: the name userInfo maps to persistentDataPath/userInfo.json.
    /// </summary>
    public static string SavePath(string name)
    {
        return Path.Combine(Application.persistentDataPath, name + ".json");
    }

    /// <summary>
    /// Returns a new T when no file exists yet.
    /// </summary>
    static T Load<T>(string name) where T : new()
    {
        return File.Exists(SavePath(name)) ? JsonConvert.DeserializeObject<T>(File.ReadAllText(SavePath(name))) : new T();
    }
}
