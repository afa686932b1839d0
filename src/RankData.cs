/*
 * Today's win count per career, each starting at 0.
 */
using System.Collections.Generic;

public class RankData
{
    public Dictionary<CareerType, int> TodayWin = new Dictionary<CareerType, int>
    {
        { CareerType.Warrior, 0 }, { CareerType.Archer, 0 }, { CareerType.Wizard, 0 }
    };
}
