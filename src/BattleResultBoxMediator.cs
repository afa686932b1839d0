/*
 * Shows progress toward a reward box as a 0 to 100 percent slider and label, set in DoInit from
 * battleResultBoxData. When FightUIData raises "change-box-exp", a coroutine counts the slider up
 * one percent per frame to the new value, wraps it to 0 at 100, and sends OpenBattleResultBoxCmd
 * when the box is full, adding a RewardSystem for a non-null result. The button is shown in both
 * cases and FightUIData is committed.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class BattleResultBoxMediator : BaseMediator
{
    private BattleData battleData;
    private FightUIData fightUIData;

    [SerializeField] Slider expSlider;
    [SerializeField] Text textPercent;
    [SerializeField] GameObject lightAnim;
    int percent;
    int endPercent;


    public override RSG.IPromise DoInit()
    {
        battleData = stageData as BattleData;
        fightUIData = systemData as FightUIData;
        expSlider.maxValue = 100;
        // The float cast avoids integer division; value 37 of max 50 gives 0.74 * 100, truncated
        // to 74.
        percent = (int)(app.appData.battleResultBoxData.GetValue() / (float)app.appData.battleResultBoxData.GetMax() * 100);
        expSlider.value = percent;
        textPercent.text = percent + "%";

        fightUIData.regist("change-box-exp", ChangBoxExp);
        return base.DoInit();
    }
    public override RSG.IPromise DoStart()
    {
        

        return base.DoStart();
    }

    public override RSG.IPromise DoStop()
    {
        fightUIData.unregist("change-box-exp", ChangBoxExp);
        return base.DoStop();
    }

    private void ChangBoxExp(object[] obj)
    {
        endPercent = (int)(app.appData.battleResultBoxData.GetValue() / (float)app.appData.battleResultBoxData.GetMax() * 100);
        // Capped at 100 so the animation stops at a full bar even when value exceeds max.
        endPercent = Mathf.Min(endPercent, 100);
        StartCoroutine(expAction());


    }

    IEnumerator expAction()
    {
        lightAnim.SetActive(true);
        expSlider.value = percent;
        textPercent.text = percent + "%";
        // One percent per frame; if endPercent is not above percent, the bar does not move.
        while (percent < endPercent)
        {
            percent++;
            expSlider.value = percent;
            textPercent.text = percent + "%";
            yield return null;
        }
        // A full bar wraps to 0, and percent carries that value into the next animation.
        if(percent >= 100)
        {
            percent = 0;
            expSlider.value = percent;
            textPercent.text = percent + "%";
        }

        // Checks the raw values rather than the rounded percent; the button is shown right away,
        // without waiting for the command's promise.
        if (app.appData.battleResultBoxData.GetValue() >= app.appData.battleResultBoxData.GetMax())
        {
            new OpenBattleResultBoxCmd(app).Send().Then((object v) =>
            {
                if (v != null)
                {
                    stage.AddSystem(new RewardSystem((RewardData)v));
                }
            });
            fightUIData.showButton();
        }
        else
        {
            fightUIData.showButton();
        }
        fightUIData.commit();
    }

}
