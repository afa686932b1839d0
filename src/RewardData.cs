/// <summary>
/// An item ID and an amount.
/// </summary>
public class RewardData
{
    public int id;
    public int num;
}
