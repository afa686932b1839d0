/*
 * Named event bus that data classes extend. Handlers register by name, send queues events, and
 * commit delivers them in order, always adding a final change event.
 */
using System;
using System.Collections.Generic;

public class BaseData
{
    /// <summary>
    /// Handlers per event name; a handler added twice is called twice.
    /// </summary>
    Dictionary<string, List<Action<object[]>>> handlers = new Dictionary<string, List<Action<object[]>>>();
    List<KeyValuePair<string, object[]>> events = new List<KeyValuePair<string, object[]>>();

    public void regist(string name, Action<object[]> handler)
    {
        if (!handlers.ContainsKey(name))
        {
            handlers[name] = new List<Action<object[]>>();
        }
        handlers[name].Add(handler);
    }

    public void unregist(string name, Action<object[]> handler)
    {
        if (handlers.ContainsKey(name))
        {
            // List.Remove drops only the first matching handler.
            handlers[name].Remove(handler);
        }
    }

    public void send(string name, params object[] args)
    {
        events.Add(new KeyValuePair<string, object[]>(name, args));
    }

    public void commit()
    {
        // The queue is swapped out first, so events sent by handlers during dispatch wait for the
        // next commit.
        var list = events;
        events = new List<KeyValuePair<string, object[]>>();
        // Every commit ends with change, even one with nothing queued.
        list.Add(new KeyValuePair<string, object[]>("change", new object[0]));
        foreach (var e in list)
        {
            if (handlers.ContainsKey(e.Key))
            {
                // ToArray lets a handler unregister itself while the list is being walked.
                foreach (var h in handlers[e.Key].ToArray()) h(e.Value);
            }
        }
    }
}
