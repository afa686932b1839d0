/*
 * Plays a battle to its end through Fixture.GameOver and checks the result flow: the result
 * screen, rewards and their number format, the analytics and platform calls logged by the service
 * stubs, star and rank changes with their popup, the chest bar, the role pose and the state saved
 * to disk. Assertions before and after a Program.Run separate what happens at once from what waits
 * on a timer.
 */
using System.IO;
using System.Linq;
using System.Numerics;
using Client.System;
using Common;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

public class ResultTests : Fixture
{
    BattleResultMediator result => Get<BattleResultMediator>();
    UserInfo user => app.appData.userInfo;

    [Fact]
    public void WinRewardsByRankingWithMvpBonusAndAnalytics()
    {
        Start();
        // 3.1 s passes the 3 s intro so the battle is in Fight before the kill and game over.
        Program.Run(3.1f);
        Program.Kill(data, data.playerInfo, 1);
        // These counts come back as 20005=2, 30005=1 and 40005=3: index 5 added to 20000, 30000
        // and 40000, each count as the value.
        data.skillUserCount[5] = 2;
        data.skillHitCount[5] = 1;
        data.skillSelectCount[5] = 3;
        GameOver(1);
        Assert.Equal(new[] { "90001=1", "90013=1", "20005=2", "30005=1", "40005=3", "900004=1", "50003=1" }, app.cpsSystem.calls);
        Assert.Equal(new[] { "win_1" }, app.platformSystem.calls);
        Assert.Equal("Battle/di_shengli", result.titleBg.overrideSprite.name);
        Assert.Equal("Battle/no1", result.IconRanking.overrideSprite.name);
        Assert.True(Field<GameObject>(result, "MVPTip").activeSelf);
        // Rank 1 with one kill gives +60 exp, 19.4K coins (19400) and 30 diamonds, and the task
        // entry Daily_Battle_Win:0 reaches 1.
        Assert.Equal("+60", result.TextNowAddExp.text);
        Assert.Equal("19.4K", result.RewardItem1.TextNum.text);
        Assert.Equal("30", result.RewardItem2.TextNum.text);
        Assert.Equal(1, app.appData.taskData.progress["Daily_Battle_Win:0"]);
        var role = Get<UIRoleMediator>();
        Assert.Equal("Battle_Win", role.role.state);
        Assert.True(role.CaiDai.activeSelf);
        Assert.Equal("WeaponSkin/weapon_1", role.Weapon.sprite.name);
        // The 402 event is logged only after 3 s more.
        Program.Run(3);
        Assert.Contains("402=1", app.cpsSystem.calls);
        // A new App reads the saves back: from the defaults level 1 and exp 0, the 60 exp ends at
        // level 2 with 10 left, so 50 went into the level-up.
        var saved = new App().appData;
        Assert.Equal((2, 10, "19400", 30, 1, 1), (saved.userInfo.level, saved.userInfo.exp, saved.userInfo.coin, saved.userInfo.diamonds, saved.userInfo.winTimes, saved.userInfo.DanStar));
        Assert.Equal(1, saved.rankData.TodayWin[CareerType.Archer]);
        Assert.Equal(40, saved.battleResultBoxData.value);
    }

    [Fact]
    public void LossBelowThirdPlaceShowsFailPoseAndMovesTheChestBar()
    {
        Start();
        // With 9 enemies, rank 5 shows the nor icon with the number as text, +10 exp, 9.7K coins
        // (half the 19.4K of first place) and 10 diamonds, and hides the double button.
        data.mapInfo.totalEnemyCount = 9;
        GameOver(5);
        Assert.Equal("Battle/nor", result.IconRanking.overrideSprite.name);
        Assert.Equal("5", result.TextRanking.text);
        Assert.Equal("+10", result.TextNowAddExp.text);
        Assert.Equal("9.7K", result.RewardItem1.TextNum.text);
        Assert.Equal(10, user.diamonds);
        Assert.False(result.BtnDouble.gameObject.activeSelf);
        Assert.Contains("50002=1", app.cpsSystem.calls);
        var role = Get<UIRoleMediator>();
        Assert.Equal("Battle_Fail", role.role.state);
        Assert.Equal(-135, role.role.transform.localEulerAngles.y);
        Assert.False(role.CaiDai.activeSelf);
        // After 2 s DanStar is still 0, a loss from no stars going no lower, and the chest bar
        // reads 40%.
        Program.Run(2);
        Assert.Equal(0, user.DanStar);
        Assert.Equal("40%", Field<Text>(Get<BattleResultBoxMediator>(), "textPercent").text);
        Assert.True(Field<GameObject>(result, "BtnNormalContent").activeSelf);
        result.BtnContinue.onClick.Invoke();
        Assert.True(((LobbyStageData)app.stage.stageData).isBattleFailed);
    }

    [Fact]
    public void BossBattleSkipsTheResultScreen()
    {
        Start(BattleType.Boss);
        Program.Run(3.1f);
        // A boss game over hides the result view, logs nothing, grants no coins and never creates
        // the UIRoleSystem.
        GameOver(1);
        Assert.False(result.BattleResultView.activeSelf);
        Assert.Empty(app.cpsSystem.calls);
        Assert.Equal("0", user.coin);
        Assert.Null(app.stage.GetBean<UIRoleSystem>());
    }

    [Fact]
    public void StarGainedOrRankUpThroughThePopup()
    {
        Start();
        // The star is added at once; the star_on sprite and the 40% bar show within the next 5 s.
        GameOver(1);
        Assert.Equal(1, user.DanStar);
        Program.Run(5);
        Assert.Equal("Battle/star_on", result.DanView.m_StarList[0].overrideSprite.name);
        Assert.Equal("40%", Field<Text>(Get<BattleResultBoxMediator>(), "textPercent").text);

        Start(BattleType.PvP, "userInfo", "{\"Dan\":1,\"DanStar\":3}");
        // From Dan 1 with 3 stars a win ranks up to Dan 2 with one star and raises maxDan, logs
        // 28002=1, reports bronze after win_1 and opens the popup with dan2.
        GameOver(1);
        Assert.Equal((2, 1, 2), (user.Dan, user.DanStar, user.maxDan));
        Assert.Contains("28002=1", app.cpsSystem.calls);
        Assert.Equal(new[] { "win_1", "bronze" }, app.platformSystem.calls);
        Assert.Equal("DanIcon/dan2", Field<Image>(Get<DanChangeMediator>(), "DanIcon").overrideSprite.name);
        // The popup is gone after 4.7 s; 3.5 s later the medal shows the new rank's text and the
        // bar its 40%.
        Program.Run(4.7f);
        Assert.Null(Get<DanChangeMediator>());
        Program.Run(3.5f);
        Assert.Equal("白银", result.DanView.m_TextRank.text);
        Assert.Equal("40%", Field<Text>(Get<BattleResultBoxMediator>(), "textPercent").text);
    }

    [Fact]
    public void StarsCappedAtTheLastRank()
    {
        Start(BattleType.PvP, "userInfo", "{\"Dan\":4,\"DanStar\":5}");
        // At Dan 4 with 5 stars a win changes neither value and opens no popup.
        GameOver(1);
        Assert.Equal((4, 5), (user.Dan, user.DanStar));
        Assert.Null(Get<DanChangeMediator>());
    }

    [Fact]
    public void FullChestOpensAndGrantsItsReward()
    {
        Start(BattleType.PvP, "battleResultBox", "{\"value\":70}");
        Assert.Equal("70%", Field<Text>(Get<BattleResultBoxMediator>(), "textPercent").text);
        GameOver(2);
        // 1.1 s after a second-place win the bar reads 0% with 10 stored, and the chest's 50
        // diamonds join the 20 of the win, shown by the first reward mediator with the diamond
        // icon.
        Program.Run(1.1f);
        Assert.Equal("0%", Field<Text>(Get<BattleResultBoxMediator>(), "textPercent").text);
        Assert.Equal(10, app.appData.battleResultBoxData.value);
        Assert.Equal(20 + 50, user.diamonds);
        var reward = (BattleResultRewardMediator)app.stage.GetBean<RewardSystem>().mediators[0];
        Assert.Equal("50", reward.TextNum.text);
        Assert.Equal("ItemIcon/diamond", reward.ImgIcon.sprite.name);
        Assert.True(Field<GameObject>(result, "BtnNormalContent").activeSelf);
    }

    [Fact]
    public void DropsGrantedAndShownBeforeTheStarChange()
    {
        Start();
        data.playerInfo.drops.Add(new RewardData { id = 666, num = 500 });
        data.playerInfo.drops.Add(new RewardData { id = 888, num = 7 });
        string coinAtStarChange = null;
        // The listener records coins when change-star fires, so the drops are granted first: 19900
        // is the 19400 of a first-place win plus the 500 drop, and 37 diamonds are 30 plus the 7
        // drop.
        fightUIData.regist("change-star", _ => coinAtStarChange = user.coin);
        GameOver(1);
        Assert.Equal("19900", coinAtStarChange);
        Assert.Equal(37, user.diamonds);
        Assert.Equal(1, user.DanStar);
        var shown = app.stage.GetBean<BattleResultPlunderSystem>().mediators.Cast<BattleResultRewardMediator>().Select(m => m.TextNum.text);
        Assert.Equal(new[] { "500", "7" }, shown);
    }

    [Fact]
    public void DoubleAddsAStarOnAWin()
    {
        Start();
        GameOver(1);
        // Doubling after a win adds a second star and hides the button; Skip(3) leaves the six
        // calls logged by the later steps.
        result.BtnDouble.onClick.Invoke();
        Assert.Equal(2, user.DanStar);
        Assert.False(result.BtnDouble.gameObject.activeSelf);
        result.BtnContinue.onClick.Invoke();
        Assert.Equal(new[] { "3004=1", "6=1", "3005=1", "3006=1", "7=1", "12=1" }, app.cpsSystem.calls.Skip(3));
    }

    [Fact]
    public void ContinueFlushesExpAndRestoresTheRole()
    {
        Start();
        // The battle runs with selectRoleId 2 against the saved default 1.
        Assert.Equal(2, user.selectRoleId);
        var fight = app.stage.GetBean<FightUISystem>();
        Program.Kill(data, data.playerInfo, 1);
        GameOver(1);
        // Continue switches to the lobby without the failed flag, empties the fight mediators,
        // saves the won exp (level 2, exp 10) and puts selectRoleId back to 1.
        result.BtnContinue.onClick.Invoke();
        Assert.IsType<LobbyStage>(app.stage);
        Assert.False(((LobbyStageData)app.stage.stageData).isBattleFailed);
        Assert.Empty(fight.mediators);
        Assert.Equal((2, 10, 1), (user.level, user.exp, user.selectRoleId));
    }

    [Fact]
    public void RewardItemShowsNumberAndRankReward()
    {
        Start();
        var item = result.RewardItem1;
        // 1234567 shows as 1.23M, as 19400 showed 19.4K in the win test.
        item.setData(ItemType.Coin, null, BigInteger.Parse("1234567"), 666, 0);
        Assert.Equal("1.23M", item.TextNum.text);
        Assert.Equal("ItemIcon/coin", item.ImgIcon.sprite.name);
        var info = app.appData.danRewardData.GetDanRewardInfoById(1);
        item.setData(ItemType.Diamond, info, 20, 1, 1);
        // Unclaimed, the rank 1 reward names its own rank; once claimed the label moves to the
        // next rank and the mask shows.
        Assert.Equal("段位达到青铜领取", item.ItemName.text);
        Assert.Equal("ItemIcon/diamond", item.ImgIcon.sprite.name);
        info.state = true;
        item.setData(ItemType.Diamond, info, 20, 1, 1);
        Assert.Equal("段位达到白银领取", item.ItemName.text);
        Assert.True(item.ItemMask.activeSelf);
        user.Dan = 4;
        app.appData.danRewardData.GetDanRewardInfoById(4).state = true;
        // At Dan 4 with the rank 4 reward claimed the item hides.
        item.setData(ItemType.Diamond, app.appData.danRewardData.GetDanRewardInfoById(4), 20, 1, 1);
        Assert.False(item.gameObject.activeSelf);
    }

    [Fact]
    public void RankDownAnimationsMarkTheLostSlotAndMoveTheChestBar()
    {
        Start();
        var medal = result.DanView;
        // remove-star with DanStar 1 shows removeStar after 0.2 s with tempStar at x 60, and 1.5 s
        // on the chest's lightAnim is showing.
        user.DanStar = 1;
        fightUIData.send("remove-star");
        fightUIData.commit();
        Program.Run(0.2f);
        Assert.True(Field<GameObject>(medal, "removeStar").activeSelf);
        Assert.Equal(60, Field<RectTransform>(medal, "tempStar").anchoredPosition.x);
        Program.Run(1.5f);
        Assert.True(Field<GameObject>(Get<BattleResultBoxMediator>(), "lightAnim").activeSelf);
        // remove-dan with DanStar 3 puts tempStar at x 0, and removeStar is hidden 0.6 s later.
        user.DanStar = 3;
        fightUIData.send("remove-dan");
        fightUIData.commit();
        Program.Run(0.2f);
        Assert.Equal(0, Field<RectTransform>(medal, "tempStar").anchoredPosition.x);
        Program.Run(0.6f);
        Assert.False(Field<GameObject>(medal, "removeStar").activeSelf);
    }
}
