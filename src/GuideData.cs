/// <summary>
/// Guide events: closeAll queues close-all; jumpToStep stores the step and queues jump-step with
/// it.
/// </summary>
public class GuideData : BaseData
{
    public int closeIndex;

    public void closeAll()
    {
        send("close-all");
    }

    public void jumpToStep(int step)
    {
        closeIndex = step;
        send("jump-step", step);
    }
}
