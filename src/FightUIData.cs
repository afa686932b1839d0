/// <summary>
/// Fight UI event names: each method queues one event, such as change-star or show-up-dan, which
/// handlers receive on the next commit.
/// </summary>
public class FightUIData : BaseData
{
    public void changeStar()
    {
        send("change-star");
    }

    public void changeBoxExp()
    {
        send("change-box-exp");
    }

    public void addStar()
    {
        send("add-star");
    }

    public void addDan()
    {
        send("add-dan");
    }

    public void showButton()
    {
        send("show-btn");
    }

    public void ShowUpDanPanle()
    {
        send("show-up-dan");
    }
}
