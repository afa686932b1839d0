/// <summary>
/// Skin config: ID and resource name.
/// </summary>
public class SkinConfig
{
    public int ID;
    public string Res;
}
