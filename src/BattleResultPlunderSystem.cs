/*
 * Grants the local player's battle drops when the system is added to a stage. Each drop is added
 * to the user's items and shown as a reward item, then user info is saved once and a change-star
 * event is committed to the fight UI data.
 */
namespace Client.System
{
    public class BattleResultPlunderSystem : RewardSystem
    {
        /// <summary>
        /// Passes no single reward; DoInit is overridden without calling the base, so ShowReward is
        /// never given null.
        /// </summary>
        public BattleResultPlunderSystem() : base(null) { }

        public override void DoInit()
        {
            foreach (var drop in ((BattleData)stage.stageData).playerInfo.drops)
            {
                app.appData.userInfo.AddItem(app.configData.itemConfig[drop.id].Type, drop.num);
                ShowReward(drop);
            }
            new SaveUserInfoCmd(app).Send();
        }

        public override void DoStart()
        {
            // Needs a FightUISystem on the same stage, because GetBean returns null otherwise.
            var fightUIData = (FightUIData)stage.GetBean<FightUISystem>().systemData;
            fightUIData.changeStar();
            fightUIData.commit();
        }
    }
}
