/// <summary>
/// Three role careers; RankData keeps a daily win count for each.
/// </summary>
public enum CareerType { Warrior, Archer, Wizard }
