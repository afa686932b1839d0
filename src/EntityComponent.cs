/*
 * Battle entity lists plus a distance table that BattleStage refreshes each frame; also decides
 * the MVP by kill count.
 */
using System.Collections.Generic;
using UnityEngine;

public class EntityComponent : BaseData
{
    public List<BattleEntity> players = new List<BattleEntity>();
    public List<BaseEntity> boxes = new List<BaseEntity>();
    public Dictionary<BaseEntity, float> distances = new Dictionary<BaseEntity, float>();

    public float GetDistance(BaseEntity a, BaseEntity b)
    {
        // Both entities need a MoveComponent.
        return Vector3.Distance(a.GetComponent<MoveComponent>().pos, b.GetComponent<MoveComponent>().pos);
    }

    public bool IsMVP(BattleEntity entity)
    {
        BattleEntity mvp = null;
        foreach (var player in players)
        {
            // A player must strictly beat the best so far, so ties keep the earlier player and
            // all-zero kills leave no MVP. Example: kills of 2, 0 and 3 pick the third player.
            if (Kills(player) > (mvp == null ? 0 : Kills(mvp)))
            {
                mvp = player;
            }
        }
        return entity != null && entity == mvp;
    }

    public bool IsNotMVP(BattleEntity entity)
    {
        // Null counts as neither MVP nor not MVP.
        return entity != null && !IsMVP(entity);
    }

    int Kills(BattleEntity player)
    {
        return player.GetComponent<CurrentAttributeComponent>().killCount;
    }
}
