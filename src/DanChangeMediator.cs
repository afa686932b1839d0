/*
 * Shows the current Dan's icon for 4.6 seconds, then removes itself from its system. On stop it
 * tells the FightUIData bean to add a Dan and commits it before destroying its object.
 */
using Client.System;
using DANGO;
using UnityEngine;
using UnityEngine.UI;
using DG.Tweening;
using DragonBones;

public class DanChangeMediator : BaseMediator
{
    [SerializeField]
    private Image DanIcon;
    public override RSG.IPromise DoInit()
    {
        DanRewardInfo info =app.appData.danRewardData.GetDanRewardInfoById(app.appData.userInfo.Dan);
        DanIcon.overrideSprite = app.assetSystem.LoadDanIconAsset(info.config.Icon, false);
        return base.DoInit();
    }
    public override RSG.IPromise DoStart()
    {
        Invoke("stop", 4.6f);
        return base.DoStart();
    }

    public override RSG.IPromise DoStop()
    {
        var bean = (FightUIData)systemData;
        bean.addDan();
        bean.commit();
        
        Destroy(gameObject);
        return base.DoStop();
    }
    private void stop()
    {
        system.RemoveBean(this);
    }
}
