/// <summary>
/// Live stats that start alive at level 1 with 100 max exp; changes are announced through BaseData
/// events.
/// </summary>
public class CurrentAttributeComponent : BaseData
{
    public bool IsAlive = true;
    public int killCount;
    public int level = 1;
    public int exp;
    public int maxExp = 100;
}
