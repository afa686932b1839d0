/*
 * Drives a PvP or boss battle started by Fixture.Start through simulated frames (Program.Run) and
 * scripted events (Program.AddPlayer, Program.Kill, data events sent then committed), then checks
 * the fight screen: one arrow mediator per chest and opponent, which arrows show and how they are
 * placed and iconed, the HUD texts, the opening broadcast, the kill banner and the message line.
 * Frames advance the Host stub, so all timings are simulated seconds.
 */
using System;
using System.Linq;
using DANGO;
using DragonBones;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

public class FightTests : Fixture
{
    [Fact]
    public void ArrowPerChestAndOtherPlayerAddedLaterToo()
    {
        Start();
        Program.AddPlayer(data, Program.Player(4, 1, 300, 0));
        var targets = app.stage.GetBean<FightUISystem>().mediators.OfType<ArrowItemMediator>().Select(a => a.entity);
        Assert.Equal(data.entityComponent.boxes.Concat(players.Skip(1)), targets);
    }

    [Fact]
    public void ArrowShownForOpponentsInTheBandClampedAndTurned()
    {
        Start();
        Program.AddPlayer(data, Program.Player(4, 1, 300, 0));
        // One 0.1 s frame lets the arrows work out visibility; the player's own entity is left out
        // of the check, and only the first chest and players[2] qualify.
        Program.Run(0.1f);
        var shown = data.entityComponent.boxes.Concat(players).Where(e => e != data.playerInfo && Arrow(e).Transparent.activeSelf);
        Assert.Equal(new[] { data.entityComponent.boxes[0], players[2] }, shown);
        var box = Arrow(data.entityComponent.boxes[0]);
        // The asserted length 350 and x of -323.08 leave |y| about 134.6, a 5:12 ratio whose
        // angle, atan(5/12), is the 22.62 degrees expected on the box arrow.
        Assert.Equal(350, box.transform.localPosition.magnitude, 2);
        Assert.Equal(-323.08, box.transform.localPosition.x, 2);
        Assert.Equal(22.62, box.boxArrow.eulerAngles.z, 2);
        // Setting IsAlive false hides that arrow on the next frame, so liveness is checked frame
        // by frame.
        players[2].GetComponent<CurrentAttributeComponent>().IsAlive = false;
        Program.Run(0.1f);
        Assert.False(Arrow(players[2]).Transparent.activeSelf);
    }

    [Fact]
    public void ArrowIconsMvpInPvpOnlyAndBossSprite()
    {
        Start();
        var box = Arrow(data.entityComponent.boxes[0]);
        var enemy = Arrow(players[2]);
        // A chest arrow shows the chest icon and arrow and hides the enemy ones; an opponent shows
        // only the enemy icon before it scores.
        Assert.True(box.BoxIcon.activeSelf && box.boxArrow.gameObject.activeSelf && !box.EnemyIcon.activeSelf && !box.EnemyArrow.gameObject.activeSelf);
        Assert.True(enemy.EnemyIcon.activeSelf && !enemy.MVPIcon.activeSelf && !enemy.BoxIcon.activeSelf);
        // In PvP one kill turns the opponent's enemy icon into the MVP icon; in the boss battle
        // below the same kill leaves the enemy icon.
        Program.Kill(data, players[2], 1);
        Assert.True(enemy.MVPIcon.activeSelf && !enemy.EnemyIcon.activeSelf);

        Start(BattleType.Boss);
        Program.AddPlayer(data, Program.Player(4, 1, 300, 0));
        enemy = Arrow(players[2]);
        Program.Kill(data, players[2], 1);
        Assert.True(enemy.EnemyIcon.activeSelf && !enemy.MVPIcon.activeSelf);
        // players[2] gets the Battle/BOSSzhishi override sprite, while the added players[3] has
        // none, yet its arrow still shows after a frame.
        Assert.Equal("Battle/BOSSzhishi", enemy.EnemyIcon.GetComponent<Image>().overrideSprite.name);
        Assert.Null(Arrow(players[3]).EnemyIcon.GetComponent<Image>().overrideSprite);
        Program.Run(0.1f);
        Assert.True(Arrow(players[3]).Transparent.activeSelf);
    }

    [Fact]
    public void HudShowsLevelExpKillsAndRemaining()
    {
        Start();
        var hud = Get<FightUIMediator>();
        // The HUD adapter starts with offsetMin.y 150 and offsetMax.y -60, and the remaining count
        // starts at 4.
        Assert.Equal(150, hud.adapter.offsetMin.y);
        Assert.Equal(-60, hud.adapter.offsetMax.y);
        Assert.Equal("击杀: 0", hud.Kill.text);
        Assert.Equal("剩余: 4", hud.Remain.text);
        Program.Level(data.playerInfo, 3, 30, 120);
        Program.Kill(data, data.playerInfo, 2);
        Assert.Equal("3", hud.Level.text);
        Assert.Equal("30/120", hud.Exp.text);
        // The fill is exp over the level's need, 30 / 120 = 0.25; the kills play the kill sound
        // exactly once.
        Assert.Equal(0.25f, hud.ExpPro.fillAmount);
        Assert.Equal("击杀: 2", hud.Kill.text);
        Assert.Equal(new[] { "sound kill" }, app.audioSystem.calls);
        data.playerInfo.GetComponent<RoleStatusComponent>().isDead = true;
        data.mapInfo.enemyCount = 2;
        // Remain changes only when rebirth-change is sent and committed, after enemyCount was set
        // to 2.
        data.mapInfo.send("rebirth-change");
        data.mapInfo.commit();
        Assert.Equal("剩余: 2", hud.Remain.text);
    }

    [Fact]
    public void IntroThenFightAfterThreeSecondsAndUpDanAtFullStars()
    {
        Start();
        var kaizhan = Field<UnityArmatureComponent>(Get<BroadcastMediator>(), "kaizhan").gameObject;
        Assert.True(kaizhan.activeSelf);
        // The intro lasts 3 s: at 2.9 s the state is not yet Fight, at 3.1 s it is, the kaizhan
        // armature is hidden and startTime lies within the last second.
        Program.Run(2.9f);
        Assert.NotEqual(GameState.Fight, data.state);
        Program.Run(0.2f);
        Assert.Equal(GameState.Fight, data.state);
        Assert.False(kaizhan.activeSelf);
        Assert.True(DateTime.Now - data.startTime < TimeSpan.FromSeconds(1));

        // A save with Dan 1 and DanStar 3 shows the UpDan armature at start.
        Start(BattleType.PvP, "userInfo", "{\"Dan\":1,\"DanStar\":3}");
        Assert.True(Field<UnityArmatureComponent>(Get<BroadcastMediator>(), "UpDan").gameObject.activeSelf);
    }

    [Fact]
    public void KillBroadcastCappedAndHiddenThreeSecondsAfterTheLastKill()
    {
        Start();
        var broadcast = Get<BroadcastMediator>().BroadCast;
        // Twelve kills show the kill10 sprite, so the banner caps at 10.
        Program.Kill(data, data.playerInfo, 12);
        Assert.Equal("BattleTips/kill10", broadcast.overrideSprite.name);
        Program.Run(2);
        // The hide timer restarts at each kill: 2.5 s after the kill made at 2 s the banner is up,
        // at 3.1 s it is hidden.
        Program.Kill(data, data.playerInfo, 13);
        Program.Run(2.5f);
        Assert.True(broadcast.gameObject.activeSelf);
        Program.Run(0.6f);
        Assert.False(broadcast.gameObject.activeSelf);
    }

    [Fact]
    public void MessagesShowJoinedAndDropEveryTwoSeconds()
    {
        Start();
        var message = Get<FightMessageMediator>().Message;
        var messages = data.messageComponent;
        // Queued lines are joined with no separator and shown on send and commit.
        messages.showText.AddRange(new[] { "a", "b" });
        messages.send("show-message");
        messages.commit();
        Assert.Equal("ab", message.text);
        // Every 2 s the first line drops: ab until 2 s, b until 4 s, then empty.
        Program.Run(1.9f);
        Assert.Equal("ab", message.text);
        Program.Run(0.2f);
        Assert.Equal("b", message.text);
        Program.Run(2);
        Assert.Equal("", message.text);
        // A message sent after the queue emptied gets its own 2 s: c is there at 1.9 s and gone at
        // 2.1 s.
        messages.showText.Add("c");
        messages.send("show-message");
        messages.commit();
        Program.Run(1.9f);
        Assert.Equal("c", message.text);
        Program.Run(0.2f);
        Assert.Equal("", message.text);
    }
}
