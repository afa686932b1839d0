/// <summary>
/// Static AI career setting; it defaults to Warrior, the enum's first value.
/// </summary>
public static class GMConfig
{
    public static CareerType AI_Career;
}
