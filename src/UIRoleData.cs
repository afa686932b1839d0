/*
 * Role display state that UIRoleMediator reads on each change: motion, rotation, the caiDai flag
 * and the weapon skin name. The setters change fields but queue no event.
 */
using UnityEngine;

namespace Client.System
{
    public class UIRoleData : BaseData
    {
        public MotionState motion;
        public Vector3 localEulerAngles;
        public bool caiDai;
        public string weaponSkin;

        public void CreateCaiDai()
        {
            caiDai = true;
        }

        public void UpdateWeaponSkin(string res)
        {
            weaponSkin = res;
        }
    }
}
