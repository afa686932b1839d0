/*
 * Per-dan reward entries; the lookup returns the first entry with that config ID, or null.
 */
using System.Collections.Generic;

public class DanRewardData
{
    public List<DanRewardInfo> list = new List<DanRewardInfo>();

    public DanRewardInfo GetDanRewardInfoById(int id)
    {
        return list.Find(info => info.config.ID == id);
    }
}
