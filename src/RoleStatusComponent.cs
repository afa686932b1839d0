/// <summary>
/// Holds a dead flag that is false at the start.
/// </summary>
public class RoleStatusComponent
{
    public bool isDead;
}
