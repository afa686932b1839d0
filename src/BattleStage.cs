/*
 * Battle stage: adds the fight UI system, announces show-start, and each frame records every
 * player's and box's distance to the local player.
 */
using System.Linq;

public class BattleStage : BaseStage
{
    public override void DoInit()
    {
        AddSystem(new FightUISystem());
    }

    public override void DoStart()
    {
        stageData.send("show-start");
        stageData.commit();
    }

    public override void Update()
    {
        var battleData = (BattleData)stageData;
        var entityComponent = battleData.entityComponent;
        foreach (var entity in entityComponent.players.Concat<BaseEntity>(entityComponent.boxes))
        {
            // The local player is measured against itself too, giving 0.
            entityComponent.distances[entity] = entityComponent.GetDistance(entity, battleData.playerInfo);
        }
    }
}
