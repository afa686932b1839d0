/*
 * Drives the game from the command line. It builds a BattleData, starts GameMain on a BattleStage,
 * then changes that data step by step (kills, a new player, a move, level and messages, an enemy
 * death, game over) and advances time with Run between steps. After each step Print dumps every
 * visible object under the stage's mediators. Each change follows the systems' pattern: set
 * fields, send named events, then commit so handlers run. A PvP run then clicks the result buttons
 * and prints the next stage, the logged analytics and platform calls, and each saved file.
 */
using System;
using System.IO;
using System.Linq;
using UnityEngine;
using UnityEngine.UI;

// The engine's part: starts GameMain, then plays one battle as the battle systems would.
// dotnet run --project example -- [ranking] [pvp|boss] [drops]
public static class Program
{
    /// <summary>
    /// Set once by Main and read by Print to reach the current stage.
    /// </summary>
    static App app;

    public static void Main(string[] args)
    {
        // Missing arguments fall back to ranking 1, PvP and no drops; any second argument other
        // than boss gives PvP.
        var ranking = args.Length > 0 ? int.Parse(args[0]) : 1;
        var type = args.Length > 1 && args[1] == "boss" ? BattleType.Boss : BattleType.PvP;
        var drops = args.Length > 2 ? int.Parse(args[2]) : 0;
        var data = NewBattle(type);
        app = Start(data);
        Print("battle started: the intro shows");
        Run(3.1f);
        Print("3 s later: the fight");

        var players = data.entityComponent.players;
        // The local player gets 2 kills and player 3 gets 3, so player 3 is the MVP.
        Kill(data, data.playerInfo, 2);
        Kill(data, players[2], 3);
        Print("kills: the local player 2, player 3 3 (the MVP in PvP)");

        // Player 4 spawns 300 from the local player at the origin; after the move below it is
        // about 180 away (√(150²+100²)).
        AddPlayer(data, Player(4, 1, 300, 0));
        Run(0.1f);
        Print("player 4 joins far away");
        // players[3] is player 4, appended by AddPlayer.
        players[3].GetComponent<MoveComponent>().pos = new Vector3(150, 0, -100);
        Run(0.1f);
        Print("moves: player 4 comes in range");

        Level(data.playerInfo, 2, 30, 120);
        data.messageComponent.showText.AddRange(new[] { "玩家A击杀了玩家B ", "宝箱出现了" });
        data.messageComponent.send("show-message");
        data.messageComponent.commit();
        Print("level 2, exp 30/120, two messages");
        Run(2.05f);
        Print("2 s later");
        Run(2f);
        Print("4 s later");

        // Setting the flag and the count changes nothing by itself; the rebirth-change event and
        // its commit are what let handlers react.
        players[2].GetComponent<CurrentAttributeComponent>().IsAlive = false;
        data.mapInfo.enemyCount = 2;
        data.mapInfo.send("rebirth-change");
        data.mapInfo.commit();
        Run(0.1f);
        Print("an enemy dies: 2 remain");

        data.Ranking = ranking;
        // Drop i alternates item ids 666 and 888 with amount 500·(i+1). For 3 drops: 666×500,
        // 888×1000, 666×1500.
        for (int i = 0; i < drops; i++)
        {
            data.playerInfo.drops.Add(new RewardData { id = i % 2 == 0 ? 666 : 888, num = 500 * (i + 1) });
        }
        data.send("game-over");
        data.commit();
        Print("game over: ranking " + ranking);
        Run(10);
        Print("the result flow settled");
        // Boss battles stop here; the button steps below run only for PvP.
        if (type == BattleType.Boss)
        {
            return;
        }
        // The result mediator is found through FightUISystem, which added it when the stage
        // started.
        var result = app.stage.GetBean<FightUISystem>().mediators.OfType<BattleResultMediator>().First();
        if (result.BtnDouble.gameObject.activeSelf)
        {
            result.BtnDouble.onClick.Invoke();
            Run(1);
            Print("Double clicked: the video was watched");
            Run(7);
            Print("the rank animation settled");
        }
        result.BtnContinue.onClick.Invoke();
        Run(0.1f);
        // The cast throws InvalidCastException unless Continue left a stage whose data is a
        // LobbyStageData.
        Console.WriteLine("== Continue clicked: " + app.stage.GetType().Name + ", isBattleFailed " + ((LobbyStageData)app.stage.stageData).isBattleFailed);
        Console.WriteLine("analytics: " + string.Join(" ", app.cpsSystem.calls));
        Console.WriteLine("platform: " + string.Join(" ", app.platformSystem.calls));
        // Lists every file in the save folder, including the JSON files BaseCmd.Save writes.
        foreach (var file in Directory.GetFiles(Application.persistentDataPath))
        {
            Console.WriteLine(Path.GetFileName(file) + ": " + File.ReadAllText(file));
        }
    }

    /// <summary>
    /// Builds a battle with three players, two boxes and 3 of 3 enemies left. The local player sits
    /// at the origin in camp 0, player 2 is in camp 0 at x 100, and player 3 is in camp 1 at z 150.
    /// In Boss battles player 3 is also bossInfo.
    /// </summary>
    public static BattleData NewBattle(BattleType type)
    {
        var data = new BattleData { battleType = type };
        data.mapInfo.totalEnemyCount = data.mapInfo.enemyCount = 3;
        data.playerInfo = Player(1, 0, 0, 0);
        // Replaces the RoleConfig that Player made, so the local player's ID becomes 2 and its
        // career Archer.
        data.playerInfo.roleConfig = new RoleConfig { ID = 2, Career = CareerType.Archer };
        data.playerInfo.GetComponent<HeroModelComponent>().weaponSkinInfo = new SkinConfig { ID = 1 };
        data.entityComponent.players.AddRange(new[] { data.playerInfo, Player(2, 0, 100, 0), Player(3, 1, 0, 150) });
        data.entityComponent.boxes.Add(Box(-120, -50));
        data.entityComponent.boxes.Add(Box(20, 0));
        if (type == BattleType.Boss)
        {
            data.bossInfo = data.entityComponent.players[2];
        }
        return data;
    }

    /// <summary>
    /// Creates a BattleEntity with all its default components, then sets its role ID, its camp and
    /// a ground position at y 0.
    /// </summary>
    public static BattleEntity Player(int id, int camp, float x, float z)
    {
        var player = new BattleEntity { roleConfig = new RoleConfig { ID = id } };
        player.GetComponent<CampComponent>().camp = camp;
        player.GetComponent<MoveComponent>().pos = new Vector3(x, 0, z);
        return player;
    }

    /// <summary>
    /// Boxes carry only a MoveComponent and a CurrentAttributeComponent; without a CampComponent
    /// they are never anyone's teammate.
    /// </summary>
    static BaseEntity Box(float x, float z)
    {
        return new BaseEntity().AddComponent(new MoveComponent { pos = new Vector3(x, 0, z) }).AddComponent(new CurrentAttributeComponent());
    }

    /// <summary>
    /// The builders must be registered before GameMain exists, because RunWithStage reaches
    /// FightUISystem.DoInit, which loads Prefabs/FightView.
    /// </summary>
    public static App Start(BattleData data)
    {
        Prefabs.Regist();
        // AddComponent runs GameMain.Awake at once, so app is already built when it is read here.
        var app = new GameObject("GameMain").AddComponent<GameMain>().app;
        app.RunWithStage(new BattleStage(), data);
        return app;
    }

    /// <summary>
    /// The entity is in the list before add-player is committed, so handlers find it there; the
    /// player is also passed as the event argument.
    /// </summary>
    public static void AddPlayer(BattleData data, BattleEntity player)
    {
        data.entityComponent.players.Add(player);
        data.entityComponent.send("add-player", player);
        data.entityComponent.commit();
    }

    /// <summary>
    /// Uses two commits: first the attribute's kill-count-change, then the entity list's
    /// mvp-change, so MVP handlers run after the count is set.
    /// </summary>
    public static void Kill(BattleData data, BattleEntity player, int count)
    {
        var attribute = player.GetComponent<CurrentAttributeComponent>();
        attribute.killCount = count;
        attribute.send("kill-count-change");
        attribute.commit();
        data.entityComponent.send("mvp-change");
        data.entityComponent.commit();
    }

    /// <summary>
    /// Both events go out in one commit, followed by the change event that every commit adds.
    /// </summary>
    public static void Level(BattleEntity player, int level, int exp, int maxExp)
    {
        var attribute = player.GetComponent<CurrentAttributeComponent>();
        attribute.level = level;
        attribute.exp = exp;
        attribute.maxExp = maxExp;
        attribute.send("level-change");
        attribute.send("exp-change");
        attribute.commit();
    }

    /// <summary>
    /// Steps in frames of 1/30 s. The 0.001 margin stops float drift from adding a frame. Example:
    /// 0.1 s gives 3 steps and 3.1 s about 93.
    /// </summary>
    public static void Run(float seconds)
    {
        for (float t = 0; t < seconds - 0.001f; t += 1 / 30f)
        {
            Host.Step(1 / 30f);
        }
    }

    static void Print(string step)
    {
        Console.WriteLine("== " + step);
        // Climbs from each mediator to its top transform; Distinct prints a tree shared by several
        // mediators only once.
        var roots = app.stage.systems.SelectMany(s => s.mediators).Select(m => m.transform).Select(t => { while (t.parent != null) t = t.parent; return t; });
        foreach (var root in roots.Distinct())
        {
            Print(root, "");
        }
    }

    static void Print(Transform t, string indent)
    {
        var go = t.gameObject;
        // An inactive object is skipped together with all its children.
        if (!go.activeSelf) return;
        var line = indent + go.name;
        // Arrow items name their target: a BattleEntity prints as its player ID, any other entity
        // as box.
        if (go.GetComponent<ArrowItemMediator>() is ArrowItemMediator arrow) line += " → " + (arrow.entity is BattleEntity p ? "player " + p.roleConfig.ID : "box");
        if (t.localPosition.magnitude > 0) line += " at " + t.localPosition;
        // Reports the sum of world z and local y rotation when either one is non-zero.
        if (t.eulerAngles.z != 0 || t.localEulerAngles.y != 0) line += " turned " + (t.eulerAngles.z + t.localEulerAngles.y);
        if (go.GetComponent<Text>() is Text text) line += " \"" + text.text + "\"";
        // Shows overrideSprite when it is set, else sprite, and shows the fill only when it is
        // below 1.
        if (go.GetComponent<Image>() is Image image) line += " [" + (image.overrideSprite ?? image.sprite)?.name + (image.fillAmount < 1 ? " " + image.fillAmount.ToString("0.00") : "") + "]";
        if (go.GetComponent<Slider>() is Slider slider) line += " slider " + slider.value.ToString("0.##");
        if (go.GetComponent<Animator>() is Animator animator) line += " pose " + animator.state;
        Console.WriteLine(line);
        for (int i = 0; i < t.childCount; i++)
        {
            Print(t.GetChild(i), indent + "  ");
        }
    }
}
