/*
 * Owns a stage's systems: AddSystem wires and starts each one, GetBean finds one by type, and
 * DoStop stops them all.
 */
using System.Collections.Generic;

public class BaseStage
{
    public App app;
    public BaseData stageData;
    public List<BaseSystem> systems = new List<BaseSystem>();

    public void AddSystem(BaseSystem system)
    {
        // Set before DoInit so the system and its mediators can reach the app and the stage data.
        system.app = app;
        system.stage = this;
        systems.Add(system);
        system.DoInit();
        system.DoStart();
    }

    public T GetBean<T>() where T : BaseSystem
    {
        // Returns the first system of type T, or null when none was added.
        return (T)systems.Find(s => s is T);
    }

    public virtual void DoInit() { }

    public virtual void DoStart() { }

    public virtual void DoStop()
    {
        // Walks a copy of the list, then empties it.
        foreach (var system in systems.ToArray())
        {
            system.DoStop();
        }
        systems.Clear();
    }

    public virtual void Update() { }
}
