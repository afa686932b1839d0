/*
 * Registers a builder for each prefab path the game loads, keyed into Host.prefabs. Each builder
 * makes a GameObject, attaches its mediator with Host.Add, then fills in the fields and children
 * that mediator needs. FightView is the largest: it stacks five mediators on one view, regroups
 * the children some of them create, hides named parts and builds the medal's star row.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using UnityEngine.UI;

// What the engine's scene and prefab assets hold: each prefab is built by the stand-in's builder,
// with the wiring the builder can't do.
public static class Prefabs
{
    public static void Regist()
    {
        Host.prefabs["Prefabs/ArrowItem"] = () =>
        {
            var arrow = Host.Add<ArrowItemMediator>(new GameObject("ArrowItem"));
            arrow.EnemyIcon.AddComponent<Image>();
            return arrow.gameObject;
        };
        Host.prefabs["Prefabs/FightView"] = () =>
        {
            var view = new GameObject("FightView");
            ((RectTransform)view.transform).position = new Vector3(540, 960, 0);
            var arrows = Host.Add<ArrowMediator>(view);
            // The ArrowPrefab made with the mediator is detached from the view and replaced by the
            // registered ArrowItem prefab, so arrows come from the builder above.
            arrows.ArrowPrefab.transform.SetParent(null);
            arrows.ArrowPrefab = Resources.Load<GameObject>("Prefabs/ArrowItem");
            // Children created for FightUIMediator end up under its adapter.
            AddUnder<FightUIMediator>(view, m => m.adapter);
            Host.Add<FightMessageMediator>(view);
            Host.Add<BroadcastMediator>(view);
            var result = AddUnder<BattleResultMediator>(view, m => m.BattleResultView.transform);
            // Turns off every object in the view tree whose name is in this list, so those parts
            // start hidden.
            Hide(view.transform, "kaizhan", "UpDan", "addStar", "removeStar", "lightAnim", "ExpBgAnim", "DanRewardItem1", "DanRewardItem2");
            var medal = result.DanView;
            medal.m_StarList = new List<Image>();
            // Builds five stars 60 apart along x: star0 at 0, star4 at 240.
            for (int i = 0; i < 5; i++)
            {
                var star = new GameObject("star" + i).AddComponent<Image>();
                star.transform.SetParent(medal.m_StarGrid.transform);
                star.transform.localPosition = new Vector3(i * 60, 0, 0);
                medal.m_StarList.Add(star);
            }
            // Index 0 is the on sprite and index 1 the off sprite.
            medal.m_StateStars = new[] { Resources.Load<Sprite>("Battle/star_on"), Resources.Load<Sprite>("Battle/star_off") };
            return view;
        };
        Host.prefabs["Prefabs/DanChange"] = () => Host.Add<DanChangeMediator>(new GameObject("DanChange")).gameObject;
        Host.prefabs["Prefabs/UIRole"] = () => Host.Add<UIRoleMediator>(new GameObject("UIRole")).gameObject;
        Host.prefabs["Prefabs/RewardItem"] = () => Host.Add<BattleResultRewardMediator>(new GameObject("RewardItem")).gameObject;
    }

    /// <summary>
    /// Adds mediator T to view, then moves each child that Host.Add created (indices from the old
    /// child count up) under the transform that holder picks; the holder itself is put under view.
    /// Example: with 2 children before and 5 after, children 2–4 are moved. ToList snapshots them
    /// first, because reparenting shifts the child indices.
    /// </summary>
    static T AddUnder<T>(GameObject view, Func<T, Transform> holder) where T : Component
    {
        var first = view.transform.childCount;
        var mediator = Host.Add<T>(view);
        var parts = Enumerable.Range(first, view.transform.childCount - first).Select(view.transform.GetChild).ToList();
        parts.ForEach(t => t.SetParent(t == holder(mediator) ? view.transform : holder(mediator)));
        return mediator;
    }

    /// <summary>
    /// Walks the whole tree depth first. An object stays active only if it already was and its name
    /// is not listed, so already hidden objects are never turned back on.
    /// </summary>
    static void Hide(Transform t, params string[] names)
    {
        t.gameObject.SetActive(t.gameObject.activeSelf && !names.Contains(t.name));
        for (int i = 0; i < t.childCount; i++)
        {
            Hide(t.GetChild(i), names);
        }
    }
}
