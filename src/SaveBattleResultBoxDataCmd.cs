/*
 * Writes the result box data to battleResultBox.json, leaving out max.
 */
using RSG;

public class SaveBattleResultBoxDataCmd : BaseCmd
{
    public SaveBattleResultBoxDataCmd(App app) : base(app) { }

    public IPromise<object> Send()
    {
        return Save("battleResultBox", app.appData.battleResultBoxData);
    }
}
