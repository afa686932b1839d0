/// <summary>
/// Holds a camp number; two distinct entities are teammates only when both have one and the numbers
/// match.
/// </summary>
public class CampComponent
{
    public int camp;

    public static bool IsTeammate(BaseEntity a, BaseEntity b)
    {
        var campA = a.GetComponent<CampComponent>();
        var campB = b.GetComponent<CampComponent>();
        return a != b && campA != null && campB != null && campA.camp == campB.camp;
    }
}
