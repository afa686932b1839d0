/// <summary>
/// Holds the hero's weapon skin config, which is unset by default.
/// </summary>
public class HeroModelComponent
{
    public SkinConfig weaponSkinInfo;
}
