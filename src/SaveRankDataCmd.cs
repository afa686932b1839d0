/*
 * Writes the rank data to rankData.json.
 */
using RSG;

public class SaveRankDataCmd : BaseCmd
{
    public SaveRankDataCmd(App app) : base(app) { }

    public IPromise<object> Send()
    {
        return Save("rankData", app.appData.rankData);
    }
}
