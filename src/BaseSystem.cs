/*
 * Owns a system's mediators. AddMediator wires each one with the app, stage, system and both data
 * objects, then inits and starts it; RemoveBean and DoStop stop them.
 */
using System.Collections.Generic;

public class BaseSystem
{
    public App app;
    public BaseStage stage;
    public BaseData systemData;
    public List<BaseMediator> mediators = new List<BaseMediator>();

    public void AddMediator(BaseMediator mediator)
    {
        mediator.app = app;
        mediator.stage = stage;
        mediator.system = this;
        // Reads stage.stageData, so the system must already be added to a stage.
        mediator.stageData = stage.stageData;
        mediator.systemData = systemData;
        mediators.Add(mediator);
        mediator.DoInit();
        mediator.DoStart();
    }

    public void RemoveBean(BaseMediator mediator)
    {
        // Only a mediator still in the list is stopped, so removing it twice stops it once.
        if (mediators.Remove(mediator))
        {
            mediator.DoStop();
        }
    }

    public virtual void DoInit() { }

    public virtual void DoStart() { }

    public virtual void DoStop()
    {
        // Iterates a copy because RemoveBean removes from the list.
        foreach (var mediator in mediators.ToArray())
        {
            RemoveBean(mediator);
        }
    }
}
