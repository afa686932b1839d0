/*
 * Builds the fight view from its prefab, registers its five mediators in order, then adds a
 * dan-change mediator on every committed show-up-dan.
 */
using UnityEngine;

public class FightUISystem : BaseSystem
{
    public FightUISystem()
    {
        // Created in the constructor so that AddMediator hands this FightUIData to each mediator.
        systemData = new FightUIData();
    }

    public override void DoInit()
    {
        var view = Object.Instantiate(Resources.Load<GameObject>("Prefabs/FightView"));
        AddMediator(view.GetComponent<ArrowMediator>());
        AddMediator(view.GetComponent<FightUIMediator>());
        AddMediator(view.GetComponent<FightMessageMediator>());
        AddMediator(view.GetComponent<BroadcastMediator>());
        AddMediator(view.GetComponent<BattleResultMediator>());
        // Registered after the mediators are added; each commit of show-up-dan adds another
        // DanChange view.
        systemData.regist("show-up-dan", ShowUpDanPanle);
    }

    void ShowUpDanPanle(object[] args)
    {
        AddMediator(Object.Instantiate(Resources.Load<GameObject>("Prefabs/DanChange")).GetComponent<DanChangeMediator>());
    }
}
