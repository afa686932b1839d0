/// <summary>
/// One config entry holding a single integer Value.
/// </summary>
public class GameConfig
{
    public int Value;
}
