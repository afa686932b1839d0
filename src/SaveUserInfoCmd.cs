/*
 * Writes the user info to userInfo.json.
 */
using RSG;

public class SaveUserInfoCmd : BaseCmd
{
    public SaveUserInfoCmd(App app) : base(app) { }

    public IPromise<object> Send()
    {
        return Save("userInfo", app.appData.userInfo);
    }
}
