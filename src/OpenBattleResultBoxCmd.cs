/*
 * Opens the result box when its value reaches max: subtracts max, adds the configured reward to
 * the user's items and saves both.
 */
using RSG;

public class OpenBattleResultBoxCmd : BaseCmd
{
    public OpenBattleResultBoxCmd(App app) : base(app) { }

    public IPromise<object> Send()
    {
        var box = app.appData.battleResultBoxData;
        // Below max nothing changes and the promise resolves with null.
        if (box.GetValue() < box.GetMax())
        {
            return Promise<object>.Resolved(null);
        }
        // Only max is removed, so the excess carries over: value 130 with max 100 leaves 30.
        box.value -= box.GetMax();
        var reward = app.configData.battleResultBox.reward;
        app.appData.userInfo.AddItem(app.configData.itemConfig[reward.id].Type, reward.num);
        new SaveBattleResultBoxDataCmd(app).Send();
        new SaveUserInfoCmd(app).Send();
        return Promise<object>.Resolved(reward);
    }
}
