/*
 * Stores a delay, an action to run, and a time field that starts at 0.
 */
using System;

public class DelayAction
{
    public float delay;
    public float time;
    public Action action;

    public DelayAction(float delay, Action action)
    {
        this.delay = delay;
        this.action = action;
    }
}
