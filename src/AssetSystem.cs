/*
 * Loads sprites from Resources by a folder prefix plus a name: battle, battle tips, dan icons
 * (small or full), item icons, and item quality backgrounds keyed by the quality number, so
 * quality 3 loads ItemQuality/3.
 */
using UnityEngine;

public class AssetSystem
{
    public Sprite LoadBattleSpriteAsset(string name)
    {
        return Resources.Load<Sprite>("Battle/" + name);
    }

    public Sprite LoadBattleTipsAsset(string name)
    {
        return Resources.Load<Sprite>("BattleTips/" + name);
    }

    public Sprite LoadDanIconAsset(string icon, bool small)
    {
        return Resources.Load<Sprite>((small ? "DanIconSmall/" : "DanIcon/") + icon);
    }

    public Sprite LoadItemIconAsset(string icon)
    {
        return Resources.Load<Sprite>("ItemIcon/" + icon);
    }

    public Sprite LoadItemQualityBgAsset(int quality)
    {
        return Resources.Load<Sprite>("ItemQuality/" + quality);
    }
}
