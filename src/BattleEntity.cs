/*
 * Entity for players and bosses, with six standard components, a role config and a list of drops
 * collected in battle.
 */
using System.Collections.Generic;

public class BattleEntity : BaseEntity
{
    public RoleConfig roleConfig;
    public List<RewardData> drops = new List<RewardData>();

    public BattleEntity()
    {
        AddComponent(new MoveComponent());
        AddComponent(new CurrentAttributeComponent());
        AddComponent(new AttributeComponent());
        AddComponent(new RoleStatusComponent());
        AddComponent(new HeroModelComponent());
        AddComponent(new CampComponent());
    }
}
