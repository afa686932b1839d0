/*
 * Base for save commands: keeps the App and writes an object as indented JSON to its save path.
 */
using System.IO;
using Newtonsoft.Json;
using RSG;
using UnityEngine;

public class BaseCmd
{
    protected App app;

    public BaseCmd(App app)
    {
        this.app = app;
    }

    protected IPromise<object> Save(string name, object data)
    {
        // Creates the folder first so the first save works; the returned promise resolves at once
        // with null.
        Directory.CreateDirectory(Application.persistentDataPath);
        File.WriteAllText(AppData.SavePath(name), JsonConvert.SerializeObject(data, Formatting.Indented));
        return Promise<object>.Resolved(null);
    }
}
