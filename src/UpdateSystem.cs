/*
 * Adds the frame's deltaTime to each registered DelayAction and, once one reaches its delay,
 * removes it and calls it, so each fires once.
 */
using System.Collections.Generic;
using UnityEngine;

public class UpdateSystem
{
    List<DelayAction> actions = new List<DelayAction>();

    public void regist(DelayAction action)
    {
        actions.Add(action);
    }

    public void unregist(DelayAction action)
    {
        actions.Remove(action);
    }

    public void Update()
    {
        foreach (var action in actions.ToArray())
        {
            action.time += Time.deltaTime;
            // The removal must succeed, so an action unregistered by an earlier callback this
            // frame is skipped.
            if (action.time >= action.delay && actions.Remove(action))
            {
                action.action();
            }
        }
    }
}
