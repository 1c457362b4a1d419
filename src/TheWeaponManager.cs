/*
 * Keeps the item, support and character data assets across scenes and finds each by its enum. A
 * none item (or one that is not listed) gives null.
 */
using System.Collections.Generic;
using UnityEngine;

public class TheWeaponManager : SingletonMonoBehaviour<TheWeaponManager>
{
    /// <summary>
    /// Each list is filled in the Inspector, and each getter below scans its list and returns the
    /// first entry with a matching enum value, so a later duplicate is never found.
    /// </summary>
    public List<WeaponData> LIST_WEAPON;
    public List<HatData> LIST_HAT;
    public List<ShieldData> LIST_SHIELD;
    public List<ArmorData> LIST_ARMOR;
    public List<SupportData> LIST_SUPPORT;
    public List<CharacterData> LIST_CHARACTER_DATA;

    protected override void Awake()
    {
        base.Awake();
        // DontDestroyOnLoad keeps the lists for later scenes, and it works only on a root object.
        DontDestroyOnLoad(gameObject);
    }

    public WeaponData GetWeapon(TheEnumManager.WEAPON _weapon)
    {
        foreach (WeaponData item in LIST_WEAPON)
        {
            if (item.eWeapon == _weapon)
                return item;
        }
        // When no entry matches, the getter returns null, so callers must check the result before
        // they use it.
        return null;
    }

    public HatData GetHat(TheEnumManager.HAT _hat)
    {
        foreach (HatData item in LIST_HAT)
        {
            if (item.eHat == _hat)
                return item;
        }
        return null;
    }

    public ShieldData GetShield(TheEnumManager.SHIELD _shield)
    {
        foreach (ShieldData item in LIST_SHIELD)
        {
            if (item.eShield == _shield)
                return item;
        }
        return null;
    }

    public ArmorData GetArmor(TheEnumManager.ARMOR _armor)
    {
        foreach (ArmorData item in LIST_ARMOR)
        {
            if (item.eArmor == _armor)
                return item;
        }
        return null;
    }

    public CharacterData GetCharacterData(TheEnumManager.KIND_OF_CHARACTER _kind)
    {
        foreach (CharacterData item in LIST_CHARACTER_DATA)
        {
            if (item.eKindOfCharacter == _kind)
                return item;
        }
        return null;
    }

    /// <summary>
    /// Unlike the other getters, GetSupport builds a new SupportItem from the matching SupportData
    /// on each call. Each caller therefore gets its own object rather than the listed asset, and
    /// gets null when nothing matches.
    /// </summary>
    public SupportItem GetSupport(TheEnumManager.SUPPORT _support)
    {
        foreach (SupportData item in LIST_SUPPORT)
        {
            if (item.eSupport == _support)
                return new SupportItem(item);
        }
        return null;
    }
}
