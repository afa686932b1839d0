/// <summary>
/// Two battle kinds: PvP or Boss.
/// </summary>
public enum BattleType { PvP, Boss }
