/*
 * Stage data for a battle: the entity lists, messages and map counters, the local player and boss,
 * the final ranking, and per-skill counters keyed by int. As BaseData it also carries battle
 * events such as show-start and game-over.
 */
using System;
using System.Collections.Generic;
using DANGO;

public class BattleData : BaseData
{
    public EntityComponent entityComponent = new EntityComponent();
    public MessageComponent messageComponent = new MessageComponent();
    public MapInfo mapInfo = new MapInfo();
    public BattleEntity playerInfo;
    public BattleEntity bossInfo;
    public BattleType battleType;
    public int Ranking;
    public DateTime startTime;
    public GameState state;
    public Dictionary<int, int> skillUserCount = new Dictionary<int, int>();
    public Dictionary<int, int> skillHitCount = new Dictionary<int, int>();
    public Dictionary<int, int> skillSelectCount = new Dictionary<int, int>();
    public int isFirstBattle;

    /// <summary>
    /// Only ranking 1 is a win; the default 0 is not.
    /// </summary>
    public bool IsWin()
    {
        return Ranking == 1;
    }
}
