// Stand-in for the DragonBones skeleton-animation plug-in: the armature component, shown or hidden.
namespace DragonBones
{
    public class UnityArmatureComponent : UnityEngine.MonoBehaviour { }
}
