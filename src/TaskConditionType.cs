/// <summary>
/// Task condition kinds; the only kind is a daily battle win.
/// </summary>
public enum TaskConditionType { Daily_Battle_Win }
