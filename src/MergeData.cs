/*
 * Merge level and purchase counts; the price grows 10% per purchase, rounded down to an integer.
 */
using System.Collections.Generic;
using System.Numerics;

public class MergeData
{
    public int MergeLevel = 3;
    public Dictionary<int, int> buyTimes = new Dictionary<int, int>();

    public BigInteger GetCurrentPrice(int id, long gold)
    {
        var times = buyTimes.ContainsKey(id) ? buyTimes[id] : 0;
        // Example: gold 100 bought twice costs 100·121/100 = 121; gold 5 bought once costs 55/10 =
        // 5.
        return gold * BigInteger.Pow(11, times) / BigInteger.Pow(10, times);
    }
}
