/*
 * Fills one reward slot with an item's quality background, icon and abbreviated amount. For Dan
 * rewards it also adds a label naming the Dan that unlocks the reward. setData takes the item ID
 * from the Dan reward's item list when Dan info is given, and otherwise uses the index argument
 * itself as the item ID.
 */
using Client.System;
using Common;
using DANGO;
using System.Numerics;
using UnityEngine;
using UnityEngine.UI;

public class BattleResultRewardMediator : BaseMediator
{
    public Image NewAd;
    [Tooltip("物品底图")]
    public Image ImgBg;
    [Tooltip("物品图片")]
    public Image ImgIcon;
    [Tooltip("物品名称")]
    public Text ItemName;
    [Tooltip("物品数量")]
    public Text TextNum;
    public GameObject ItemMask;
    public override RSG.IPromise DoInit()
    {
        return base.DoInit();
    }
    public void setData(ItemType type, DanRewardInfo danRewardInfo,BigInteger rewardNum , int index, int quality, bool isAd = false,bool rewarded=false)
    {
        if (danRewardInfo!=null)
        {
            if (danRewardInfo.state==false)
            {
                ItemName.text = "段位达到"+danRewardInfo.config.Name+"领取";
            }
            else
            {
                ItemMask.SetActive(false);
                // If another Dan exists above the current one, the slot switches to the reward of
                // the Dan whose ID is one higher; otherwise the whole slot is hidden.
                if (app.appData.danRewardData.list.Count> app.appData.userInfo.Dan)
                {
                    danRewardInfo = app.appData.danRewardData.list.Find(reward => reward.config.ID == app.appData.userInfo.Dan + 1);
                    ItemName.text = "段位达到"+ danRewardInfo.config.Name + "领取";
                    ItemName.gameObject.SetActive(true);
                    ItemMask.SetActive(true);
                }
                else
                {
                    gameObject.SetActive(false);
                }
                
            }
        }
        var itemId = danRewardInfo != null ? danRewardInfo.config.Items[index] : index;
        NewAd.transform.gameObject.SetActive(isAd);
        ItemConfig itemConfigInfo = app.configData.itemConfig[itemId];
        // Quality 0 leaves the existing background sprite in place.
        if (quality != 0)
        {
            ImgBg.sprite = app.assetSystem.LoadItemQualityBgAsset(quality);
        }
        ImgIcon.sprite = app.assetSystem.LoadItemIconAsset(itemConfigInfo.Icon);
        // The amount is abbreviated with two decimal places by BigNumUtils.
        TextNum.text = BigNumUtils.ToString(rewardNum, 2);
    }
    public override RSG.IPromise DoStart()
    {
        return base.DoStart();
    }
    public override RSG.IPromise DoStop()
    {
        Destroy(this.gameObject);
        return base.DoStop();
    }
}
