/// <summary>
/// Pairs a dan config with a reward state flag that is false by default.
/// </summary>
public class DanRewardInfo
{
    public DanConfig config;
    public bool state;
}
