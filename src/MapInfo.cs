/// <summary>
/// Map counters: the total enemy count and how many remain, announced through events.
/// </summary>
public class MapInfo : BaseData
{
    public int totalEnemyCount;
    public int enemyCount;
}
