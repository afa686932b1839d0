/*
 * Base for the battle test classes: Start clears the Host stub's behaviours, pending destroys and
 * tweens, points persistentDataPath at a fresh temp folder, writes each name and JSON pair through
 * AppData.SavePath, then builds and starts the battle through Program. These statics are shared,
 * so the assembly turns off test parallelization. The helpers find mediators, the fight UI data
 * and arrow items, and read private fields.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Reflection;
using UnityEngine;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

public class Fixture
{
    protected BattleData data;
    protected App app;
    protected List<BattleEntity> players => data.entityComponent.players;

    // Starts a battle as the program does, in a new save folder holding the given saves (name, json, ...).
    protected void Start(BattleType type = BattleType.PvP, params string[] saves)
    {
        Host.Reset();
        Application.persistentDataPath = Path.Combine(Path.GetTempPath(), "battle-tests", Guid.NewGuid().ToString());
        Directory.CreateDirectory(Application.persistentDataPath);
        // Saves come in pairs; an odd count makes saves[i + 1] throw.
        for (int i = 0; i < saves.Length; i += 2)
        {
            File.WriteAllText(AppData.SavePath(saves[i]), saves[i + 1]);
        }
        data = Program.NewBattle(type);
        app = Program.Start(data);
    }

    protected void GameOver(int ranking)
    {
        data.Ranking = ranking;
        data.send("game-over");
        data.commit();
    }

    protected T Get<T>() => app.stage.systems.SelectMany(s => s.mediators).OfType<T>().FirstOrDefault();
    protected FightUIData fightUIData => (FightUIData)app.stage.GetBean<FightUISystem>().systemData;
    protected ArrowItemMediator Arrow(BaseEntity entity) => app.stage.GetBean<FightUISystem>().mediators.OfType<ArrowItemMediator>().First(a => a.entity == entity);
    protected static T Field<T>(object o, string name) => (T)o.GetType().GetField(name, BindingFlags.Instance | BindingFlags.NonPublic).GetValue(o);
}
