/*
 * Shows the battle-start animation and kill-streak tips. On "show-start" it plays either the
 * opening or the Dan-up animation. After a delay of 3 it stamps battleData.startTime, which the
 * result screen uses to measure battle length, and switches the state to Fight. Kill-count changes
 * swap in a tip sprite that hides itself three seconds later.
 */
using DANGO;
using UnityEngine;
using UnityEngine.UI;
using DG.Tweening;
using DragonBones;

public class BroadcastMediator : BaseMediator
{
    private BattleData battleData;
    public Image BroadCast;
    CurrentAttributeComponent currentAttributeComponent;
    Sequence getSkillImgTween;


    [SerializeField]
    private UnityArmatureComponent kaizhan;
    [SerializeField]
    private UnityArmatureComponent UpDan;
    public override RSG.IPromise DoInit()
    {
        this.battleData = (BattleData)stageData;
        BroadCast.gameObject.SetActive(false);
        currentAttributeComponent = battleData.playerInfo.GetComponent<CurrentAttributeComponent>();
        currentAttributeComponent.regist("kill-count-change", OnKill);
        battleData.regist("show-start",showBattle);
        return base.DoInit();
    }
    public override RSG.IPromise DoStart()
    {
       
        return base.DoStart();
    }

    public override RSG.IPromise DoStop()
    {
       
        // Cancels a pending hide so it cannot fire after shutdown.
        CancelInvoke();
        currentAttributeComponent.unregist("kill-count-change", OnKill);
        battleData.unregist("show-start", showBattle);
        return base.DoStop();
    }

    void showBattle(object[] args)
    {
        var obj=kaizhan.gameObject;
        if (battleData.battleType == BattleType.PvP)
        {
            DanRewardInfo info = app.appData.danRewardData.GetDanRewardInfoById(app.appData.userInfo.Dan);
            // In PvP, when the current star count equals the Dan's full Star count, the Dan-up
            // animation plays instead of the opening one.
            obj =info.config.Star==app.appData.userInfo.DanStar? UpDan.gameObject:kaizhan.gameObject;
        }
        obj.SetActive(true);
        app.updateSystem.regist(new DelayAction(3, () =>
        {
            // The battle clock starts only when the start animation ends, not when this event
            // arrives.
            battleData.startTime = System.DateTime.Now;
            battleData.state = GameState.Fight;
            battleData.commit();
            obj.SetActive(false);
        }));

    }

    void OnKill(object[] obj)
    {
        // Capped at 10, so 14 kills still load "kill10".
        var kill = Mathf.Min(currentAttributeComponent.killCount, 10);
        BroadCast.overrideSprite = app.assetSystem.LoadBattleTipsAsset("kill" + kill);
        showBroadCast();
    }

    void showBroadCast()
    {
        BroadCast.SetNativeSize();
        // Cancelling first means each new kill restarts the three-second display.
        CancelInvoke("hide");
        BroadCast.gameObject.SetActive(true);
        Invoke("hide", 3);
    }

    void hide()
    {
        BroadCast.gameObject.SetActive(false);
    }
}
