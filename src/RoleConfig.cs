/// <summary>
/// A role's ID and career.
/// </summary>
public class RoleConfig
{
    public int ID;
    public CareerType Career;
}
