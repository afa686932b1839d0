/*
 * Saved progress of the result box: value builds up through addExp and is compared with max, which
 * comes from config.
 */
using Newtonsoft.Json;

public class BattleResultBoxData
{
    public int value;
    /// <summary>
    /// Left out of the saved JSON.
    /// </summary>
    [JsonIgnore]
    public int max;

    public void addExp(int exp)
    {
        value += exp;
    }

    public int GetValue()
    {
        return value;
    }

    public int GetMax()
    {
        return max;
    }
}
