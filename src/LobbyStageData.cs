/// <summary>
/// Lobby stage data with one flag that marks a failed battle.
/// </summary>
public class LobbyStageData : BaseData
{
    public bool isBattleFailed;
}
