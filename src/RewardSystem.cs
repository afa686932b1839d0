/*
 * Shows one reward as a RewardItem view with its mediator; subclasses call ShowReward to show
 * more.
 */
using UnityEngine;

public class RewardSystem : BaseSystem
{
    RewardData reward;

    public RewardSystem(RewardData reward)
    {
        this.reward = reward;
    }

    public override void DoInit()
    {
        ShowReward(reward);
    }

    protected void ShowReward(RewardData reward)
    {
        // The mediator is added before setData, so it is already wired and started when the data
        // arrives.
        var item = Object.Instantiate(Resources.Load<GameObject>("Prefabs/RewardItem")).GetComponent<BattleResultRewardMediator>();
        AddMediator(item);
        // The reward's ID must exist in itemConfig.
        item.setData(app.configData.itemConfig[reward.id].Type, null, reward.num, reward.id, 0);
    }
}
