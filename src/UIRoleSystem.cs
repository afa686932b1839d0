/*
 * Sets its data to a new UIRoleData and, on DoInit, instantiates the Prefabs/UIRole prefab and
 * adds its UIRoleMediator.
 */
using UnityEngine;

namespace Client.System
{
    public class UIRoleSystem : BaseSystem
    {
        public UIRoleSystem()
        {
            systemData = new UIRoleData();
        }

        public override void DoInit()
        {
            AddMediator(Object.Instantiate(Resources.Load<GameObject>("Prefabs/UIRole")).GetComponent<UIRoleMediator>());
        }
    }
}
