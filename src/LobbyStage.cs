/// <summary>
/// Stage with no systems or overrides of its own; it uses BaseStage's defaults.
/// </summary>
public class LobbyStage : BaseStage
{
}
