/// <summary>
/// Has no members; each BattleEntity adds one when it is constructed.
/// </summary>
public class AttributeComponent
{
}
