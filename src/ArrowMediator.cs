/*
 * Spawns one ArrowItemMediator from ArrowPrefab under ArrowParent for each box, during DoInit, and
 * for each player other than the local one. Players already in the list are handled once the base
 * start promise resolves, and later ones arrive through the "add-player" event, which stays
 * registered until DoStop.
 */
using UnityEngine;
using RSG;

public class ArrowMediator : BaseMediator
{

    public GameObject ArrowPrefab;
    public RectTransform ArrowParent;

    private BattleData battleData;
    public override IPromise DoInit()
    {
        battleData = (BattleData)stageData;
        battleData.entityComponent.regist("add-player", OnAddPlayer);
        // Each instance is registered with the system before its entity is assigned, the order the
        // item's setter relies on.
        for (int i = 0; i < battleData.entityComponent.boxes.Count; i++)
        {
            ArrowItemMediator mediator = MonoBehaviour.Instantiate(ArrowPrefab).GetComponent<ArrowItemMediator>();
            mediator.transform.SetParent(ArrowParent);
            system.AddMediator(mediator);
            mediator.entity = battleData.entityComponent.boxes[i];
        }
        return base.DoInit();
    }

    public override IPromise DoStart()
    {
        IPromise promise = base.DoStart();
        // Existing players are added only after the base start promise resolves; any failure in
        // that chain is logged and not rethrown.
        promise.Then(() => {
            for (int i = 0; i < battleData.entityComponent.players.Count; i++)
            {
                OnAddPlayer(new object[] { battleData.entityComponent.players[i] });
            }
        }).Catch((e) => {
            AppLog.Log(e);
        });
        return promise;
    }

    public override IPromise DoStop()
    {
        battleData.entityComponent.unregist("add-player", OnAddPlayer);
        return base.DoStop();
    }

    private void OnAddPlayer(object[] obj)
    {
        // obj[0] is expected to be the new player; the local player is skipped so no arrow points
        // at the player's own character.
        BattleEntity playerInfo = obj[0] as BattleEntity;
        if (playerInfo == battleData.playerInfo)
        {
            return;
        }

        ArrowItemMediator mediator = MonoBehaviour.Instantiate(ArrowPrefab).GetComponent<ArrowItemMediator>();
        mediator.transform.SetParent(ArrowParent);
        system.AddMediator(mediator);
        mediator.entity = playerInfo;
    }
}
