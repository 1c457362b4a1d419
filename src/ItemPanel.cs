/*
 * Builds and toggles one shop panel of equippable items. Init records the tab button's position
 * and hides the sample row. It then clones that row once for each config entry of the character's
 * weapons, shields, hats or armor, depending on the panel's item kind, and hands each entry to the
 * matching row component. Active shows or hides the panel and shifts and tints its tab button, so
 * Init must run first to set the stored button position.
 */
using UnityEngine;
using UnityEngine.UI;
using System;

[Serializable]
public class ItemPanel
{
    public TheEnumManager.KIND_OF_ITEM eKindOfItem;
    public Button buCallPanel;

    [SerializeField] private GameObject objPanel;
    [SerializeField] private Transform mTranParent;
    [SerializeField] private GameObject objSampleTrack;

    private Vector3 vOriginalPosButton;

    public void Init()
    {
        // The call button is optional. When it is absent, Active only toggles the panel.
        if (buCallPanel)
        {
            vOriginalPosButton = buCallPanel.transform.position;
        }

        // The template is hidden so that it stays out of the list, and each clone is switched on
        // explicitly below.
        objSampleTrack.SetActive(false);
        switch (eKindOfItem)
        {
            case TheEnumManager.KIND_OF_ITEM.weapon:
                {
                    foreach (var eWeaponTemp in TheWeaponManager.Instance.GetCharacterData(TheEnumManager.KIND_OF_CHARACTER.character)._LIST_CONFIG_WEAPON)
                    {
                        GameObject objTemp = GameObject.Instantiate(objSampleTrack);
                        // SetParent keeps the world position by default, so scale and local
                        // position are reset afterwards to seat the clone in the parent layout.
                        objTemp.transform.SetParent(mTranParent);
                        objTemp.transform.localScale = Vector3.one;
                        objTemp.transform.localPosition = Vector3.zero;
                        objTemp.SetActive(true);

                        // Each row's component type must match the panel kind: weapon rows need
                        // ShopTrackWeapon, shields need ShopTrackShield, hats need ShopTrackHat
                        // and outfits need ShopTrackArmor.
                        objTemp.GetComponent<ShopTrackWeapon>().Setup(eWeaponTemp);
                    }
                }
                break;
            case TheEnumManager.KIND_OF_ITEM.shield:
                {
                    foreach (var eShieldTemp in TheWeaponManager.Instance.GetCharacterData(TheEnumManager.KIND_OF_CHARACTER.character).LIST_CONFIG_SHIELD)
                    {
                        GameObject objTemp = GameObject.Instantiate<GameObject>(objSampleTrack);
                        objTemp.transform.SetParent(mTranParent);
                        objTemp.transform.localScale = Vector3.one;
                        objTemp.transform.localPosition = Vector3.zero;
                        objTemp.SetActive(true);

                        objTemp.GetComponent<ShopTrackShield>().Setup(eShieldTemp);
                    }
                }
                break;
            case TheEnumManager.KIND_OF_ITEM.hat:
                {
                    foreach (var eHatTemp in TheWeaponManager.Instance.GetCharacterData(TheEnumManager.KIND_OF_CHARACTER.character).LIST_CONFIG_HAT)
                    {
                        GameObject objTemp = GameObject.Instantiate<GameObject>(objSampleTrack);
                        objTemp.transform.SetParent(mTranParent);
                        objTemp.transform.localScale = Vector3.one;
                        objTemp.transform.localPosition = Vector3.zero;
                        objTemp.SetActive(true);

                        objTemp.GetComponent<ShopTrackHat>().Setup(eHatTemp);
                    }
                }
                break;
            case TheEnumManager.KIND_OF_ITEM.outfit:
                {
                    // The outfit kind reads the armor list.
                    foreach (var eArmorTemp in TheWeaponManager.Instance.GetCharacterData(TheEnumManager.KIND_OF_CHARACTER.character).LIST_CONFIG_ARMOR)
                    {
                        GameObject objTemp = GameObject.Instantiate<GameObject>(objSampleTrack);
                        objTemp.transform.SetParent(mTranParent);
                        objTemp.transform.localScale = Vector3.one;
                        objTemp.transform.localPosition = Vector3.zero;
                        objTemp.SetActive(true);

                        objTemp.GetComponent<ShopTrackArmor>().Setup(eArmorTemp);
                    }
                }
                break;
        }
    }

    public void Active(bool _active)
    {
        objPanel.SetActive(_active);

        if (buCallPanel == null)
            return;

        if (_active)
        {
            // The active tab is drawn 0.25 world units below its recorded position, at full white.
            buCallPanel.transform.position = vOriginalPosButton - new Vector3(0, 0.25f, 0f);
            buCallPanel.image.color = Color.white;
        }
        else
        {
            buCallPanel.transform.position = vOriginalPosButton;
            // Color multiplication scales all four channels, so an inactive tab gets (0.9, 0.9,
            // 0.9, 0.9), which is slightly darker and slightly translucent.
            buCallPanel.image.color = Color.white * 0.9f;
        }
    }
}
