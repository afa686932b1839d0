/*
 * Runs the in-battle HUD, visible only in PvP. It shows the player's level, experience bar, kill
 * count and remaining opponents. It listens to the player's attribute component and the map's
 * rebirth event, then drops those listeners on stop. DoStart calls each handler once with null to
 * fill the initial values. Null also tells the kill handler that no real kill happened.
 */
using DANGO;
using UnityEngine;
using UnityEngine.UI;


public class FightUIMediator : BaseMediator
{


    public RectTransform adapter;
    public Text Level;
    public Text Exp;
    public Image ExpPro;
    public Text Remain;
    public Text Kill;
    BattleData battleData;
    AttributeComponent attributeComponent;
    CurrentAttributeComponent currentAttributeComponent;

    public override RSG.IPromise DoInit()
    {
        // Moves the layout clear of the banner at the bottom and the notch at the top.
        ScreenAdapter.BottomAdapter(adapter, -Config.BannerHeight);
        ScreenAdapter.TopAddAdapter(adapter, -Config.NotchHeight);
        battleData = (BattleData)stageData;
        attributeComponent = battleData.playerInfo.GetComponent<AttributeComponent>();
        currentAttributeComponent = battleData.playerInfo.GetComponent<CurrentAttributeComponent>();
        currentAttributeComponent.regist("level-change", OnLevelChange);
        currentAttributeComponent.regist("exp-change", OnExpChange);
        currentAttributeComponent.regist("kill-count-change", OnKillCountChange);
        battleData.mapInfo.regist("rebirth-change", OnRebirthChange);
        adapter.gameObject.SetActive(battleData.battleType==BattleType.PvP);
        return base.DoInit();
    }

    public override RSG.IPromise DoStart()
    {
        OnLevelChange(null);
        OnExpChange(null);
        OnKillCountChange(null);
        OnRebirthChange(null);
        return base.DoStart();
    }

    public override RSG.IPromise DoStop()
    {
        currentAttributeComponent.unregist("level-change", OnLevelChange);
        currentAttributeComponent.unregist("exp-change", OnExpChange);
        currentAttributeComponent.unregist("kill-count-change", OnKillCountChange);

        battleData.mapInfo.unregist("rebirth-change", OnRebirthChange);

        return base.DoStop();
    }

    void OnExpChange(object[] obj)
    {
        Exp.text = currentAttributeComponent.exp + "/" + currentAttributeComponent.maxExp;
        // Casting to float avoids integer division, so 30 of 120 fills a quarter of the bar.
        ExpPro.fillAmount = (float)currentAttributeComponent.exp / currentAttributeComponent.maxExp;
    }

    void OnLevelChange(object[] obj)
    {
        Level.text = currentAttributeComponent.level.ToString();
    }

    void OnKillCountChange(object[] obj)
    {
        Kill.text = "击杀: " + currentAttributeComponent.killCount;
        //此时为增加总量
        if (obj != null)
        {
            app.audioSystem.PlaySound("kill");
        }
    }

    void OnRebirthChange(object[] obj)
    {
        // The player counts as one remaining combatant while alive: 5 enemies with the player
        // alive shows 6.
        int add = battleData.playerInfo.GetComponent<RoleStatusComponent>().isDead ? 0 : 1;
        Remain.text = "剩余: " + (battleData.mapInfo.enemyCount + add);
    }
}
