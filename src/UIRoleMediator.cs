/*
 * Shows a role from UIRoleData: on every change event it plays the motion, rotates the role,
 * toggles CaiDai and loads the weapon skin sprite.
 */
using Client.System;
using UnityEngine;
using UnityEngine.UI;

public class UIRoleMediator : BaseMediator
{
    public Animator role;
    public GameObject CaiDai;
    public Image Weapon;
    UIRoleData roleData;

    public override RSG.IPromise DoInit()
    {
        roleData = (UIRoleData)systemData;
        // Expects the system's data to be a UIRoleData; the cast throws otherwise.
        roleData.regist("change", OnChange);
        // Stays hidden until a change sets caiDai.
        CaiDai.SetActive(false);
        return base.DoInit();
    }

    public override RSG.IPromise DoStop()
    {
        roleData.unregist("change", OnChange);
        // Stopping the mediator also destroys its view.
        Destroy(gameObject);
        return base.DoStop();
    }

    void OnChange(object[] obj)
    {
        role.Play(roleData.motion.ToString());
        role.transform.localEulerAngles = roleData.localEulerAngles;
        CaiDai.SetActive(roleData.caiDai);
        // Without a skin name the current weapon sprite stays as it is.
        if (roleData.weaponSkin != null)
        {
            Weapon.sprite = Resources.Load<Sprite>("WeaponSkin/" + roleData.weaponSkin);
        }
    }
}
