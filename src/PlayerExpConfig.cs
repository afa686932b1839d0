/// <summary>
/// Config entry with a single Exp amount.
/// </summary>
public class PlayerExpConfig
{
    public int Exp;
}
