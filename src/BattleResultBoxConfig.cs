/// <summary>
/// Result box settings from config: the value needed to open it and its reward.
/// </summary>
public class BattleResultBoxConfig
{
    public int max;
    public RewardData reward;
}
