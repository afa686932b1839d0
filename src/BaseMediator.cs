/*
 * MonoBehaviour base for view mediators. BaseSystem.AddMediator fills its references, then runs
 * DoInit and DoStart; each lifecycle method returns an already resolved promise unless it is
 * overridden.
 */
using RSG;
using UnityEngine;

public class BaseMediator : MonoBehaviour
{
    public App app;
    public BaseStage stage;
    public BaseSystem system;
    public BaseData stageData;
    public BaseData systemData;

    public virtual IPromise DoInit()
    {
        return Promise.Resolved();
    }

    public virtual IPromise DoStart()
    {
        return Promise.Resolved();
    }

    public virtual IPromise DoStop()
    {
        return Promise.Resolved();
    }
}
