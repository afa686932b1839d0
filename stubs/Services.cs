// Stand-ins for the services the game talks to: analytics (CpsSystem), platform events, ads and the
// sound device. Each logs its calls and keeps a list of them; the rewarded video plays at once and
// ends watched.
using System;
using System.Collections.Generic;
using UnityEngine;

public class ServiceStub
{
    public List<string> calls = new List<string>();

    protected void Log(string call)
    {
        calls.Add(call);
        Debug.Log(GetType().Name + ": " + call);
    }
}

public class CpsSystem : ServiceStub
{
    public void EventRequest(string id, string value) => Log(id + "=" + value);
}

public class PlatformSystem : ServiceStub
{
    public void reportEvent(string name) => Log(name);
}

public class AdSystem : ServiceStub
{
    public void ShowBanner() => Log("banner");

    public void PlayRewardedVideoAd(int id, Action<bool, int> callback)
    {
        Log("video " + id);
        callback(true, id);
    }
}

public class AudioSystem : ServiceStub
{
    public void PlayMusic(string name, bool loop) => Log("music " + name);
    public void PlaySound(string name) => Log("sound " + name);
}
