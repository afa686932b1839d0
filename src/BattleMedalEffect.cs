/*
 * Shows the player's rank icon, rank name and up to five star slots, and animates rank changes
 * when FightUIData raises "add-star", "remove-star", "add-dan" or "remove-dan". Each handler
 * chains up to three DelayActions through app.updateSystem: a highlight effect is placed over the
 * affected slot by SetTempStarPos, the display is rebuilt by RefreshDanStar, and every chain ends
 * in DoNext, which advances the box experience step and commits. The action1 to action3 fields
 * hold the latest chain so DoStop can unregister pending actions along with the event handlers.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using DragonBones;

public class BattleMedalEffect : BaseMediator
{
    public GameObject m_StarContainer;
    public GameObject m_StarGrid;
    /// <summary>
    /// Loops index slots 0 to 4, so this list needs at least five entries.
    /// </summary>
    public List<Image> m_StarList;
    public Image m_StarBig;
    public Text m_TextRank;
    /// <summary>
    /// Index 0 is used for earned stars and index 1 for the rest.
    /// </summary>
    public Sprite[] m_StateStars;
    bool isAddStar;

    public UnityArmatureComponent m_CaiDaiArmature;
    public bool isPlayArmatrue;

    /// <summary>
    /// Overlay moved onto a star slot by SetTempStarPos; addStar and removeStar are the effects
    /// switched on around it.
    /// </summary>
    [SerializeField] RectTransform tempStar;
    [SerializeField] GameObject addStar;
    [SerializeField] GameObject removeStar;

    FightUIData fightUIData;

    /// <summary>
    /// Each new event overwrites these fields, so DoStop can only unregister the most recent chain.
    /// </summary>
    DelayAction action1;
    DelayAction action2;
    DelayAction action3;
    public override RSG.IPromise DoInit()
    {
        // Runs before fightUIData is assigned; it reads only app data, so the order is harmless.
        RefreshDanStar();

        fightUIData = systemData as FightUIData;
        fightUIData.regist("add-star", AddStar);
        fightUIData.regist("remove-star", RemoveStar);
        fightUIData.regist("add-dan", AddDan);
        fightUIData.regist("remove-dan", RemoveDan);

        return base.DoInit();
    }
    public override RSG.IPromise DoStart()
    {
        return base.DoStart();
    }

    public override RSG.IPromise DoStop()
    {
        fightUIData.unregist("add-star", AddStar);
        fightUIData.unregist("remove-star", RemoveStar);
        fightUIData.unregist("add-dan", AddDan);
        fightUIData.unregist("remove-dan", RemoveDan);

        if (action1 != null)
        {
            app.updateSystem.unregist(action1);
        } 
        if (action2 != null)
        {
            app.updateSystem.unregist(action2);
        } 
        if (action3 != null)
        {
            app.updateSystem.unregist(action3);
        }
        return base.DoStop();
    }

    /// <summary>
    /// Slots below the rank's Star count are visible and slots below the user's DanStar are lit;
    /// with Star 3 and DanStar 2, slots 0 and 1 are lit, slot 2 shows unlit and slots 3 and 4 are
    /// hidden.
    /// </summary>
    public void RefreshDanStar()
    {
        DanRewardInfo danRewardInfo = app.appData.danRewardData.GetDanRewardInfoById(app.appData.userInfo.Dan);

        m_StarBig.sprite = app.assetSystem.LoadDanIconAsset(danRewardInfo.config.Icon, false);
        m_TextRank.text = danRewardInfo.config.Name;

        for (int i = 0; i < 5; i++)
        {
            if (i < danRewardInfo.config.Star)
            {
                m_StarList[i].gameObject.SetActive(true);
            }
            else
            {
                m_StarList[i].gameObject.SetActive(false);
            }

            if (i < app.appData.userInfo.DanStar)
            {
                m_StarList[i].overrideSprite = m_StateStars[0];
            }
            else
            {
                m_StarList[i].overrideSprite = m_StateStars[1];
            }
        }
    }

    

    /// <summary>
    /// After 2 s the effect is placed on the newest earned slot (DanStar 3 gives slot 2), after
    /// another 1 s the stars refresh under it, and 0.5 s later it hides and DoNext runs: 3.5 s in
    /// all.
    /// </summary>
    void AddStar(object[] obj)
    {
        action1 = new DelayAction(2f, () => {
            DanRewardInfo danRewardInfo = app.appData.danRewardData.GetDanRewardInfoById(app.appData.userInfo.Dan);
            // With DanStar 0 there is no earned slot to highlight, and DanStar - 1 would be -1.
            if (app.appData.userInfo.DanStar != 0)
            {
                SetTempStarPos(app.appData.userInfo.DanStar - 1);
                addStar.SetActive(true);
            }

            action2 = new DelayAction(1f, () => {
                RefreshDanStar();
                action3 = new DelayAction(0.5f, () => {
                    DoNext();
                    addStar.SetActive(false);
                });
                app.updateSystem.regist(action3);
            });
            app.updateSystem.regist(action2);
        });
        app.updateSystem.regist(action1);
    }

    /// <summary>
    /// After 0.1 s the effect sits on slot DanStar, the slot just lost (DanStar 2 gives slot 2),
    /// the stars refresh at once, and DoNext follows 1.5 s later.
    /// </summary>
    void RemoveStar(object[] obj)
    {
        action1 = new DelayAction(0.1f, () => {
            DanRewardInfo danRewardInfo = app.appData.danRewardData.GetDanRewardInfoById(app.appData.userInfo.Dan);
            SetTempStarPos(app.appData.userInfo.DanStar);
            removeStar.SetActive(true);
            RefreshDanStar();
            
            action2 = new DelayAction(1f, () => {
                action3 = new DelayAction(0.5f, () => {
                    DoNext();
                    removeStar.SetActive(false);
                });
                app.updateSystem.regist(action3);
            });
            app.updateSystem.regist(action2);
        });
        app.updateSystem.regist(action1);
    }

    void AddDan(object[] obj)
    {
        // Read when the event fires, so the delayed steps show the rank that was current at that
        // moment.
        DanRewardInfo danRewardInfo = app.appData.danRewardData.GetDanRewardInfoById(app.appData.userInfo.Dan);
        // First shows the new rank with all its slots unlit, then 0.5 s later highlights slot 0,
        // and 1 s after that refreshes to the real star count and runs DoNext.
        action1 = new DelayAction(0.1f, () => {
            m_StarBig.sprite = app.assetSystem.LoadDanIconAsset(danRewardInfo.config.Icon, false);
            m_TextRank.text = danRewardInfo.config.Name;

            for (int i = 0; i < 5; i++)
            {
                if (i < danRewardInfo.config.Star)
                {
                    m_StarList[i].gameObject.SetActive(true);
                }
                else
                {
                    m_StarList[i].gameObject.SetActive(false);
                }
                m_StarList[i].overrideSprite = m_StateStars[1];
            }

            action2 = new DelayAction(0.5f, () => { 
                SetTempStarPos(0);
                addStar.SetActive(true);

                action3 = new DelayAction(1f, () => {
                    RefreshDanStar();
                    addStar.SetActive(false);
                    DoNext();
                });
                app.updateSystem.regist(action3);
            });
            app.updateSystem.regist(action2);
        });
        app.updateSystem.regist(action1);
    }

    void RemoveDan(object[] obj)
    {
        // Captured now; the delayed check compares the user's stars with this rank's Star count.
        DanRewardInfo danRewardInfo = app.appData.danRewardData.GetDanRewardInfoById(app.appData.userInfo.Dan);
        action1 = new DelayAction(0.1f, () => {
            // Stars equal to the rank's full count put the effect on slot 0; otherwise it goes on
            // slot DanStar, then every slot is unlit until the refresh 0.5 s later.
            if (app.appData.userInfo.DanStar == danRewardInfo.config.Star)
            {
                SetTempStarPos(0);
                removeStar.SetActive(true);
            }
            else
            {
                SetTempStarPos(app.appData.userInfo.DanStar);
                removeStar.SetActive(true);
            }

            for (int i = 0; i < 5; i++)
            {
                m_StarList[i].overrideSprite = m_StateStars[1];
            }

            action2 = new DelayAction(0.5f, () => { RefreshDanStar(); DoNext(); removeStar.SetActive(false); });
            app.updateSystem.regist(action2);
        });
        app.updateSystem.regist(action1);
    }

    /// <summary>
    /// Final step of every animation chain, so the box experience update waits until the star
    /// effects finish.
    /// </summary>
    void DoNext()
    {
        fightUIData.changeBoxExp();
        fightUIData.commit();
    }

    [ContextMenu("test")]
    void SetTempStarPos(int index)
    {
        Vector2 pos = m_StarList[index].rectTransform.localPosition;
        tempStar.anchoredPosition = pos + m_StarList[index].transform.parent.GetComponent<RectTransform>().anchoredPosition;
    }
}
