/*
 * Adds count to the task progress entry keyed type:id, starting from 0 when absent, and returns an
 * already resolved promise.
 */
using RSG;

public class UpdateTaskCmd : BaseCmd
{
    public UpdateTaskCmd(App app) : base(app) { }

    public IPromise<object> Send(TaskConditionType type, int id, int count)
    {
        var progress = app.appData.taskData.progress;
        var key = type + ":" + id;
        progress[key] = (progress.ContainsKey(key) ? progress[key] : 0) + count;
        return Promise<object>.Resolved(null);
    }
}
