/*
 * Holds the player's profile values with their starting defaults; AddItem adds coins, kept as a
 * decimal string summed as a BigInteger, or diamonds.
 */
using System.Numerics;
using Common;

public class UserInfo : BaseData
{
    public int Dan = 1;
    public int DanStar;
    public int maxDan = 1;
    public int selectRoleId = 1;
    public int roldId = 1;
    public int winTimes;
    public int level = 1;
    public int exp;
    public string coin = "0";
    public int diamonds;

    public void AddItem(ItemType type, BigInteger num)
    {
        if (type == ItemType.Coin)
        {
            coin = (BigInteger.Parse(coin) + num).ToString();
        }
        else
        {
            // Every type other than Coin lands here; the int cast throws OverflowException beyond
            // int range.
            diamonds += (int)num;
        }
    }
}
