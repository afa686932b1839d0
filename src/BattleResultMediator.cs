/*
 * Runs the end-of-battle result screen. When the battle's "game-over" event fires, it reports
 * analytics, shows the win or loss art and the ranking, and grants experience, diamonds and gold
 * to the saved user info. It then hands the role preview to a UIRoleSystem. DoInit wires the
 * handlers and makes the battle role the selected role; DoStop undoes both and applies any
 * experience the per-frame coroutine has not yet drained. Dan stars are granted later, through the
 * "change-star" handler and the rewarded-ad double button. Every userInfo change is persisted by
 * DoSaveUserInfo, which commits only after the save resolves.
 */
using Client.System;
using Common;
using DANGO;
using DG.Tweening;
using System;
using System.Collections;
using System.Collections.Generic;
using System.Numerics;
using UnityEngine;
using UnityEngine.UI;
using Random = UnityEngine.Random;

public class BattleResultMediator : BaseMediator
{
    public Image titleBg;
    public Image ImgWin;
    public BattleMedalEffect DanView;
    public Text TextRanking;
    public Image IconRanking;
    public Text TextNowAddExp;
    public Slider ExpSlider;
    [SerializeField]
    private GameObject ExpBgAnim;
    public Text TextNowLevel;
    public BattleResultRewardMediator RewardItem1;
    public BattleResultRewardMediator RewardItem2;
    public BattleResultRewardMediator DanRewardItem1;
    public BattleResultRewardMediator DanRewardItem2;
    public GameObject BattleResultView;
    [SerializeField] private GameObject BtnNormalContent;
    public Button BtnDouble;
    [SerializeField] private Text doubleTxt;
    [SerializeField] private GameObject doubleStar;
    public Button BtnContinue;
    private BattleData battleData;
    private FightUIData fightUIData;
    [SerializeField]
    GameObject MVPTip;
    [SerializeField]
    Text MVPText;
    [SerializeField] private BattleResultBoxMediator resultBox;

    /// <summary>
    /// Copied from the current Dan reward info's state at the end of CalcDanReward.
    /// </summary>
    bool rankState;

    /// <summary>
    /// Experience still waiting to be applied: expAction drains it one point per frame, and DoStop
    /// applies whatever is left.
    /// </summary>
    int addExp;
    /// <summary>
    /// BigInteger, because the gold formula multiplies a BigInteger price before dividing.
    /// </summary>
    private BigInteger addGold;
    private int addDiamond;
    public override RSG.IPromise DoInit()
    {
        battleData = (BattleData)stageData;
        fightUIData = (FightUIData)systemData;
        battleData.regist("game-over", OnGameOver);
        BattleResultView.SetActive(false);
        app.touchSystem.Regist(BtnDouble, OnBtnDoubleClick);
        app.touchSystem.Regist(BtnContinue, OnBtnContinueClick);
        system.AddMediator(RewardItem1);
        system.AddMediator(RewardItem2);
        // The battle role is the selected role only while this screen lives; DoStop restores
        // roldId.
        app.appData.userInfo.selectRoleId = battleData.playerInfo.roleConfig.ID;
        app.appData.userInfo.commit();
        // The normal button content stays hidden until the "show-btn" event reaches showBtn.
        BtnNormalContent.SetActive(false);
        BtnDouble.gameObject.SetActive(true);
        BtnContinue.gameObject.SetActive(true);
        fightUIData.regist("show-btn",showBtn);
        fightUIData.regist("change-star", ChangStar);
        system.AddMediator(resultBox);
        system.AddMediator(DanView);
        return base.DoInit();
    }
    public override RSG.IPromise DoStart()
    {
        return base.DoStart();
    }

    public override RSG.IPromise DoStop()
    {
        // Applies all remaining pending experience at once, so leaving before the coroutine
        // finishes still grants the full amount. With nothing pending this is addExps(0), which
        // only saves and refreshes the slider.
        addExps(addExp);
        battleData.unregist("game-over", OnGameOver);
        if (battleData.isFirstBattle==0)
        {
            app.cpsSystem.EventRequest("12", "1");
        }
        app.appData.userInfo.selectRoleId = app.appData.userInfo.roldId;
        app.appData.userInfo.commit();

        // Object.Destroy takes effect at the end of the frame, so the unregistrations below still
        // run.
        GameObject.Destroy(gameObject);
        fightUIData.unregist("show-btn", showBtn);
        fightUIData.unregist("change-star", ChangStar);

        return base.DoStop();
    }

    /// <summary>
    /// 上传战斗总时长事件
    /// </summary>
    private void ReportBattleTotalTime()
    {
        // Buckets the time since startTime was set into 30-second bands. For example, 75 seconds
        // is not below 60 but is below 90, so it reports "90003"; 180 seconds or more reports
        // nothing.
        var battleTotalTime = DateTime.Now - battleData.startTime;
        if (battleTotalTime.TotalSeconds < 30)
        {
            app.cpsSystem.EventRequest("90001", "1");
        }
        else if (battleTotalTime.TotalSeconds < 60)
        {
            app.cpsSystem.EventRequest("90002", "1");
        }
        else if (battleTotalTime.TotalSeconds < 90)
        {
            app.cpsSystem.EventRequest("90003", "1");
        }
        else if (battleTotalTime.TotalSeconds < 120)
        {
            app.cpsSystem.EventRequest("90004", "1");
        }
        else if (battleTotalTime.TotalSeconds < 150)
        {
            app.cpsSystem.EventRequest("90005", "1");
        }
        else if (battleTotalTime.TotalSeconds < 180)
        {
            app.cpsSystem.EventRequest("90006", "1");
        }
    }

    private void ReportCareerRank()
    {
        var cpsEvent = 0;
        // For ranks 1 to 3 the code is a per-career base plus the rank: a Warrior ranked 2 gives
        // 90008, a Wizard ranked 1 gives 90010, and an Archer ranked 3 gives 90015.
        switch (battleData.playerInfo.roleConfig.Career)
        {
            case CareerType.Warrior:
                if (battleData.Ranking <= 3)
                {
                    cpsEvent = 90006 + battleData.Ranking;
                }
                break;
            case CareerType.Archer:
                if (battleData.Ranking <= 3)
                {
                    cpsEvent = 90012 + battleData.Ranking;
                }
                break;
            case CareerType.Wizard:
                if (battleData.Ranking <= 3)
                {
                    cpsEvent = 90009 + battleData.Ranking;
                }
                break;
        }

        if (battleData.Ranking <= 3)
        {
            app.cpsSystem.EventRequest(cpsEvent.ToString(), "1");
        }
    }

    /// <summary>
    /// 上传技能使用次数事件（B计划）
    /// </summary>
    private void ReportSkillUseCount()
    {
        foreach (var skill in battleData.skillUserCount)
        {
            // Each code is 20000 plus the skill key. For example, key 12 used 4 times sends
            // "20012" with value "4"; hit and select counts follow with 30000 and 40000.
            app.cpsSystem.EventRequest((20000 + skill.Key).ToString(), skill.Value.ToString());
        }
    }

    /// <summary>
    /// 上传技能命中次数事件（B计划）
    /// </summary>
    private void ReportSkillHitCount()
    {
        foreach (var skill in battleData.skillHitCount)
        {
            app.cpsSystem.EventRequest((30000 + skill.Key).ToString(), skill.Value.ToString());
        }
    }

    /// <summary>
    /// 上传技能选择次数事件（B计划）
    /// </summary>
    private void ReportSkillSelectCount()
    {
        foreach (var skill in battleData.skillSelectCount)
        {
            app.cpsSystem.EventRequest((40000 + skill.Key).ToString(), skill.Value.ToString());
        }
    }

    private void OnGameOver(object[] obj)
    {

        // Boss battles skip this whole flow, so no reports, rewards or role display happen for
        // them.
        if (battleData.battleType == BattleType.Boss)
        {
            return;
        }
        ReportBattleTotalTime();

        ReportCareerRank();

        ReportSkillUseCount();

        ReportSkillHitCount();

        ReportSkillSelectCount();

        app.adSystem.ShowBanner();
        // Moves the guide to step 3 if it had not yet closed that far.
        if (app.appData.guideData.closeIndex < 3)
        {
            app.appData.guideData.closeAll();
            app.appData.guideData.jumpToStep(3);
            app.appData.guideData.commit();
        }
        BattleResultView.SetActive(true);
        bool Iswin = battleData.IsWin();
        titleBg.overrideSprite = app.assetSystem.LoadBattleSpriteAsset(Iswin ? "di_shengli" : "di_shibbai");
        ImgWin.sprite = app.assetSystem.LoadBattleSpriteAsset(Iswin ? "battle_victory" : "battle_failure");
        // Only the first two wins are counted, so the platform sees "win_1" and "win_2" once each.
        if (Iswin&&app.appData.userInfo.winTimes<2)
        {
            app.appData.userInfo.winTimes++;
            new SaveUserInfoCmd(app).Send();
            app.platformSystem.reportEvent("win_" + app.appData.userInfo.winTimes);
        }
  
        // Ranks 1 to 3 use the "no1" to "no3" icons with the number text hidden; other ranks use
        // "nor" with the number shown.
        if (battleData.Ranking <= 3)
        {
            IconRanking.overrideSprite = app.assetSystem.LoadBattleSpriteAsset("no" + battleData.Ranking);
            TextRanking.gameObject.SetActive(false);
        }
        else
        {
            IconRanking.overrideSprite = app.assetSystem.LoadBattleSpriteAsset("nor");
            TextRanking.gameObject.SetActive(true);
            TextRanking.text = battleData.Ranking.ToString();
        }

        UpdateMVP();

        // CalcExp also starts the animation coroutine. Diamonds are granted before gold, and each
        // is saved right away.
        CalcExp();

        CalcRewardDiamond();
        CalcRewardGold();


        // Every non-Boss battle result, win or loss, adds the box experience from gameConfig[56].
        app.appData.battleResultBoxData.addExp(app.configData.gameConfig[56].Value);
        new SaveBattleResultBoxDataCmd(app).Send();


        //roleSystem
        stage.AddSystem(new UIRoleSystem());
        // The system is added first so its data bean can be fetched and configured; the view
        // updates only at the commit below.
        var uiRoleData = (UIRoleData)(stage.GetBean<UIRoleSystem>().systemData);
        uiRoleData.motion = Iswin ? MotionState.Battle_Win : MotionState.Battle_Fail;
        doubleTxt.text = Iswin ? "双倍升星" : "不掉星";
        doubleStar.SetActive(!Iswin);
        // A loss hides the double button, plays the fail music and turns the role model to -135
        // degrees.
        if (Iswin == false)
        {
            BtnDouble.gameObject.SetActive(false);
            app.audioSystem.PlayMusic("fail", false);
            uiRoleData.localEulerAngles = new UnityEngine.Vector3(0, -135, 0);
            app.cpsSystem.EventRequest("50002", "1");
        }
        else
        {
            // These win reports key off GMConfig.AI_Career, not the player's own career.
            switch (GMConfig.AI_Career)
            {
                case CareerType.Warrior:
                    app.cpsSystem.EventRequest("900004", "1");
                    break;
                case CareerType.Archer:
                    app.cpsSystem.EventRequest("900005", "1");
                    break;
                case CareerType.Wizard:
                    app.cpsSystem.EventRequest("900006", "1");
                    break;
            }
            // Today's wins are counted per player career; SaveRankDataCmd below persists rank data
            // on both outcomes.
            app.appData.rankData.TodayWin[battleData.playerInfo.roleConfig.Career]++;
            app.cpsSystem.EventRequest("50003", "1");
            if (battleData.isFirstBattle == 1)
            {
                app.cpsSystem.EventRequest("101", "1");
            }
            new UpdateTaskCmd(app).Send(TaskConditionType.Daily_Battle_Win, 0, 1);
            app.audioSystem.PlayMusic("win", false);
            uiRoleData.CreateCaiDai();
        }
        new SaveRankDataCmd(app).Send();

        var weaponSkinInfo = battleData.playerInfo
            .GetComponent<HeroModelComponent>().weaponSkinInfo;
        if (weaponSkinInfo != null)
        {
            uiRoleData.UpdateWeaponSkin(app.configData.skinConfigs[weaponSkinInfo.ID].Res);
        }

        uiRoleData.commit();

        // With drops, the plunder system takes over; otherwise the star change is requested on
        // fightUIData directly.
        if (battleData.playerInfo.drops.Count > 0)
        {
            stage.AddSystem(new BattleResultPlunderSystem());
        }
        else
        {
            fightUIData.changeStar();
            fightUIData.commit();
        }

    }

    void UpdateMVP()
    {
        // The shown bonus percentage is gameConfig[52], the same value MVPAddition applies to
        // experience.
        var isMvp = battleData.entityComponent.IsMVP(battleData.playerInfo);
        MVPTip.SetActive(isMvp);
        MVPText.text = $"+{app.configData.gameConfig[52].Value}%";
        MVPText.gameObject.SetActive(isMvp);
    }

    void CalcExp()
    {
        // Ranks 1 to 3 read fixed config values. Lower ranks get (totalEnemyCount + 1 - Ranking) *
        // 2: with 9 enemies, rank 5 gives (9 + 1 - 5) * 2 = 10.
        switch (battleData.Ranking)
        {
            case 1:
                addExp = app.configData.gameConfig[32].Value;
                break;
            case 2:
                addExp = app.configData.gameConfig[31].Value;
                break;
            case 3:
                addExp = app.configData.gameConfig[30].Value;
                break;
            default:
                addExp = (battleData.mapInfo.totalEnemyCount + 1 - battleData.Ranking) * 2;
                break;
        }
        
        addExp = MVPAddition(addExp);

        StartCoroutine(expAction());
    }

    private int MVPAddition(int addExp)
    {
        // Integer arithmetic: 10 experience with a 25% bonus gives 10 + 250 / 100 = 12.
        return battleData.entityComponent.IsMVP(battleData.playerInfo) ? addExp + addExp * app.configData.gameConfig[52].Value / 100 : addExp;
    }


    /// <summary>
    /// Sets the labels once, then applies one point per frame until addExp reaches zero.
    /// </summary>
    IEnumerator expAction()
    {
        ExpBgAnim.SetActive(true);
        TextNowAddExp.text = "+" + addExp;
        TextNowLevel.text = app.appData.userInfo.level.ToString();
        while (addExp > 0)
        {
            addExps(1);
            yield return null;
        }
    }

    /// <summary>
    /// Decreases the pending amount first, so the coroutine loop ends when it reaches zero.
    /// </summary>
    void addExps(int exp)
    {
        addExp -= exp;



        // Thresholds are indexed by the current level, and a level-up carries the surplus into the
        // new level. With a threshold of 100, exp 100 plus 1 gives the next level with exp 1. A
        // gain that lands exactly on the threshold does not level up, and at most one level is
        // gained per call.
        var levelConfig = app.configData.playerExpConfigs[app.appData.userInfo.level];
        if (app.appData.userInfo.exp + exp > levelConfig.Exp)
        {
            app.appData.userInfo.level++;
            // The event code is 400 plus the new level, e.g. level 5 sends "405"; platform level
            // events go out only for levels 3 to 6.
            app.cpsSystem.EventRequest((400 + app.appData.userInfo.level).ToString(), "1");

            if (app.appData.userInfo.level>=3 && app.appData.userInfo.level <= 6)
            {
                app.platformSystem.reportEvent("level_"+app.appData.userInfo.level);
            }

            TextNowLevel.text = app.appData.userInfo.level.ToString();
            app.appData.userInfo.exp += exp - levelConfig.Exp;
            levelConfig = app.configData.playerExpConfigs[app.appData.userInfo.level];
        }
        else
        {
            app.appData.userInfo.exp += exp;
        }
        DoSaveUserInfo();
        // The fill uses the threshold of the level now held, after any level-up.
        ExpSlider.value = app.appData.userInfo.exp * 1f / levelConfig.Exp;





    }

    void CalcRewardGold()
    {
        // The gold item is 10000 plus MergeLevel - 2, clamped to at least 1. For example,
        // MergeLevel 5 gives item 10003, and a price of 1,000,000 for first place yields 1,000,000
        // * 95 * 10 / 10000 = 95,000. Other ranks use factor 5 and get half.
        var levelIndex = app.appData.mergeData.MergeLevel - 2;
        levelIndex = levelIndex >= 1 ? levelIndex : 1;
        var goldConfig = app.configData.itemConfig[10000 + levelIndex];
        if (battleData.Ranking == 1)
            addGold = app.appData.mergeData.GetCurrentPrice(goldConfig.ID, goldConfig.Gold) * (100 - app.appData.mergeData.MergeLevel) * 10;
        else
            addGold = app.appData.mergeData.GetCurrentPrice(goldConfig.ID, goldConfig.Gold) * (100 - app.appData.mergeData.MergeLevel) * 5;
        addGold /= 10000;

        // Coins are stored as a decimal string, so they are parsed, added and written back.
        app.appData.userInfo.coin = (BigInteger.Parse(app.appData.userInfo.coin) + addGold).ToString();
        DoSaveUserInfo();
        // 666 is passed as the index because setData uses the index itself as the item ID when no
        // Dan info is given.
        RewardItem1.setData(ItemType.Coin, null, addGold, 666, 1);
    }

    void CalcRewardDiamond()
    {
        // Mirrors CalcExp's rank rule with gameConfig 29/28/27 and no MVP bonus; 888 below doubles
        // as the diamond item ID.
        switch (battleData.Ranking)
        {
            case 1:
                addDiamond = app.configData.gameConfig[29].Value;
                break;
            case 2:
                addDiamond = app.configData.gameConfig[28].Value;
                break;
            case 3:
                addDiamond = app.configData.gameConfig[27].Value;
                break;
            default:
                addDiamond = (battleData.mapInfo.totalEnemyCount + 1 - battleData.Ranking) * 2;
                break;
        }


        app.appData.userInfo.diamonds += addDiamond;

        DoSaveUserInfo();
        RewardItem2.setData(ItemType.Diamond, null, addDiamond, 888, 1);
    }

    /// <summary>
    /// Only first place earns a Dan star; other ranks add box progress instead. The loop fills at
    /// most two reward slots from the current Dan's item list, passing the item position so setData
    /// reads the item ID from config.
    /// </summary>
    void CalcDanReward()
    {
        DanRewardInfo info = app.appData.danRewardData.GetDanRewardInfoById(app.appData.userInfo.Dan);
        if (battleData.Ranking == 1)
        {
            UpgradeStar(info);
            DoSaveUserInfo();
        }
        else
        {
            fightUIData.changeBoxExp();
            fightUIData.commit();
        }
        for (int i = 0; i < info.config.Items.Count; i++)
        {
            var itemInfo = app.configData.itemConfig[info.config.Items[i]];
            if (i==0)
            {
                system.AddMediator(DanRewardItem1);
                DanRewardItem1.gameObject.SetActive(true);
                DanRewardItem1.setData(itemInfo.Type, info, info.config.Nums[i], i, 1, false,info.state);
            }
            else if (i == 1)
            {
                system.AddMediator(DanRewardItem2);
                DanRewardItem2.gameObject.SetActive(true);
                DanRewardItem2.setData(itemInfo.Type, info, info.config.Nums[i], i, 1, false, info.state);
            }
        }
        rankState = info.state;

    }
    /// <summary>
    /// Adds a star; exceeding the Dan's Star count promotes the player. With Star 3, a fourth star
    /// moves to the next Dan with one star. At the last Dan, the star count is capped at Star
    /// instead.
    /// </summary>
    private void UpgradeStar(DanRewardInfo danRewardInfo)
    {
        app.appData.userInfo.DanStar++;
        if (app.appData.userInfo.DanStar > danRewardInfo.config.Star)
        {
            if (app.appData.userInfo.Dan >= app.appData.danRewardData.list.Count)
            {
                app.appData.userInfo.Dan = app.appData.danRewardData.list.Count;
                app.appData.userInfo.DanStar = danRewardInfo.config.Star;
            }
            else
            {
                app.appData.userInfo.Dan++;
                app.appData.userInfo.DanStar = 1;
                fightUIData.ShowUpDanPanle();
                fightUIData.commit();
            }
            danRewardInfo = app.appData.danRewardData.GetDanRewardInfoById(app.appData.userInfo.Dan);
            // 28000 plus Dan is sent on every overflow; 18000 plus Dan only for a new highest Dan,
            // with "bronze" when that highest Dan is 2.
            app.cpsSystem.EventRequest((28000 + app.appData.userInfo.Dan).ToString(), "1");
            if (app.appData.userInfo.Dan > app.appData.userInfo.maxDan)
            {
                app.cpsSystem.EventRequest((18000 + app.appData.userInfo.Dan).ToString(), "1");
                app.appData.userInfo.maxDan = app.appData.userInfo.Dan;
                if (app.appData.userInfo.Dan==2)
                {
                    app.platformSystem.reportEvent("bronze");
                }
            }
        }
        else
        {
            fightUIData.addStar();
            fightUIData.commit();
        }
    }

    /// <summary>
    /// After a fully watched ad, both outcomes grant one more star through UpgradeStar. Only a win
    /// sets isDubble, which OnBtnContinueClick then reports.
    /// </summary>
    void OnBtnDoubleClick()
    {
        if (battleData.isFirstBattle==1)
        {
           app.cpsSystem.EventRequest("105", "1");
        }
        
        app.cpsSystem.EventRequest("3004", "1");
        if (battleData.isFirstBattle == 0)
        {
            app.cpsSystem.EventRequest("6", "1");
        }
        app.adSystem.PlayRewardedVideoAd(1, (isOver, adType) =>
         {
             if (isOver)
             {
                 if (battleData.isFirstBattle == 1)
                 {
                    app.cpsSystem.EventRequest("107", "1");
                 }

                 if (battleData.IsWin() == true)
                 {
                    app.cpsSystem.EventRequest("3005", "1");
                     isDubble = true;
                     BtnDouble.gameObject.SetActive(false);
                     DanRewardInfo info = app.appData.danRewardData.GetDanRewardInfoById(app.appData.userInfo.Dan);
                     UpgradeStar(info);
                     info = app.appData.danRewardData.GetDanRewardInfoById(app.appData.userInfo.Dan);
                     DoSaveUserInfo();
                }
                else
                {
                    app.cpsSystem.EventRequest("3007", "1");
                     BtnDouble.gameObject.SetActive(false);
                     DanRewardInfo info = app.appData.danRewardData.GetDanRewardInfoById(app.appData.userInfo.Dan);
                     UpgradeStar(info);
                     DoSaveUserInfo();
                }
             }
         });

    }
    /// <summary>
    /// Set only by a completed ad on a win; it decides between the "7" and "8" events on continue.
    /// </summary>
    bool isDubble;
    void OnBtnContinueClick()
    {

        if (battleData.isFirstBattle==1)
        {
            app.cpsSystem.EventRequest("106", "1");            
        }
        
        app.cpsSystem.EventRequest("3006", "1");



        if (battleData.isFirstBattle == 0)
        {
            if (isDubble == true)
            {
                app.cpsSystem.EventRequest("7", "1");
            }
            else
            { 
                app.cpsSystem.EventRequest("8", "1");
            }
        }

        if (battleData.isFirstBattle == 1)
        {
            app.cpsSystem.EventRequest("108", "1");
        }

        // The lobby receives whether this battle was lost.
        var lobbyStageData = new LobbyStageData();
        lobbyStageData.isBattleFailed = !battleData.IsWin();
        app.RunWithStage(new LobbyStage(), lobbyStageData);
    }

    /// <summary>
    /// Each call sends its own save, and userInfo is committed only after that save resolves, so
    /// listeners see persisted values.
    /// </summary>
    void DoSaveUserInfo()
    {
        new SaveUserInfoCmd(app)
            .Send()
            .Then(v =>
            {
                app.appData.userInfo.commit();
            });
    }
    void showBtn(object[] obj)
    {
        BtnNormalContent.SetActive(true);
    }
    void ChangStar(object[] obj)
    {
        // Dan stars and Dan reward slots are handled only when "change-star" fires, not directly
        // in OnGameOver.
        CalcDanReward();
    }


}
