/*
 * Holds the global state: config read from the config resource, saved player data built from it,
 * one instance of each service system, and the current stage. RunWithStage swaps stages and Update
 * drives each frame.
 */
using Newtonsoft.Json;
using UnityEngine;

public class App
{
    public AppData appData;
    public ConfigData configData;
    public AssetSystem assetSystem = new AssetSystem();
    public UpdateSystem updateSystem = new UpdateSystem();
    public TouchSystem touchSystem = new TouchSystem();
    public AudioSystem audioSystem = new AudioSystem();
    public CpsSystem cpsSystem = new CpsSystem();
    public AdSystem adSystem = new AdSystem();
    public PlatformSystem platformSystem = new PlatformSystem();
    public BaseStage stage;

    public App()
    {
        configData = JsonConvert.DeserializeObject<ConfigData>(Resources.Load<TextAsset>("config").text);
        appData = new AppData(configData);
    }

    public void RunWithStage(BaseStage stage, BaseData stageData)
    {
        // The old stage stops before the new one is wired, so its systems release their mediators
        // first.
        this.stage?.DoStop();
        this.stage = stage;
        // app and stageData are set before DoInit because the stage's systems read them there.
        stage.app = this;
        stage.stageData = stageData;
        stage.DoInit();
        stage.DoStart();
    }

    public void Update()
    {
        updateSystem.Update();
        stage?.Update();
    }
}
