/*
 * The player's saved data. JsonUtility writes public fields only, so everything kept is a public
 * field. CURRENT_LEVEL and HIGH_SCORE read and write the pair of the current game mode, and
 * CURRENT_LEVEL_TO_UNLOCK_ITEM is the campaign level reached.
 */
using System.Collections.Generic;

[System.Serializable]
public class DataPlayer
{
    public int iCoin = 0;
    public TheEnumManager.GAME_MODE eGAME_MODE;

    /// <summary>
    /// Both modes start at level 1, and both high scores start at 0.
    /// </summary>
    public int iCampaint_CurrentLevel = 1;
    public int iNightmare_CurrentLevel = 1;
    public int iCampaint_HighScore;
    public int iNightmare_HighScore;

    /// <summary>
    /// A new player has weak_0 and no hat, shield or armor.
    /// </summary>
    public TheEnumManager.WEAPON WEAPON_IN_USE = TheEnumManager.WEAPON.weak_0;
    public TheEnumManager.HAT HAT_N_USE = TheEnumManager.HAT.none;
    public TheEnumManager.SHIELD SHIELD_IN_USE = TheEnumManager.SHIELD.none;
    public TheEnumManager.ARMOR CURRENT_ARMOR = TheEnumManager.ARMOR.none;

    /// <summary>
    /// IsItemActived and SetItemActive read and change these lists.
    /// </summary>
    public List<TheEnumManager.WEAPON> LIST_WEAPON_ACTIVED = new List<TheEnumManager.WEAPON>();
    public List<TheEnumManager.HAT> LIST_HAT_ACTIVED = new List<TheEnumManager.HAT>();
    public List<TheEnumManager.SHIELD> LIST_SHIELD_ACTIVED = new List<TheEnumManager.SHIELD>();
    public List<TheEnumManager.ARMOR> LIST_ARMOR_ACTIVED = new List<TheEnumManager.ARMOR>();
    public List<DataSupport> LIST_SUPPORT = new List<DataSupport>();

    public int CURRENT_LEVEL
    {
        get
        {
            // Any mode other than nightmare reads and writes the campaign pair.
            if (eGAME_MODE == TheEnumManager.GAME_MODE.nightmare)
                return iNightmare_CurrentLevel;
            return iCampaint_CurrentLevel;
        }
        set
        {
            if (eGAME_MODE == TheEnumManager.GAME_MODE.nightmare)
                iNightmare_CurrentLevel = value;
            else
                iCampaint_CurrentLevel = value;
        }
    }

    public int HIGH_SCORE
    {
        get
        {
            if (eGAME_MODE == TheEnumManager.GAME_MODE.nightmare)
                return iNightmare_HighScore;
            return iCampaint_HighScore;
        }
        set
        {
            if (eGAME_MODE == TheEnumManager.GAME_MODE.nightmare)
                iNightmare_HighScore = value;
            else
                iCampaint_HighScore = value;
        }
    }

    public int CURRENT_LEVEL_TO_UNLOCK_ITEM
    {
        get { return iCampaint_CurrentLevel; }
    }

    #region ITEMS
    public bool IsItemActived(TheEnumManager.WEAPON _weapon)
    {
        // Contains is a linear search of the list.
        return LIST_WEAPON_ACTIVED.Contains(_weapon);
    }

    public bool IsItemActived(TheEnumManager.HAT _hat)
    {
        return LIST_HAT_ACTIVED.Contains(_hat);
    }

    public bool IsItemActived(TheEnumManager.SHIELD _shield)
    {
        return LIST_SHIELD_ACTIVED.Contains(_shield);
    }

    public bool IsItemActived(TheEnumManager.ARMOR _armor)
    {
        return LIST_ARMOR_ACTIVED.Contains(_armor);
    }

    public void SetItemActive(TheEnumManager.WEAPON _weapon, bool _active)
    {
        // Removing first means that activating twice leaves one entry and deactivating removes
        // one. Activating again moves the item to the end of the list.
        LIST_WEAPON_ACTIVED.Remove(_weapon);
        if (_active)
            LIST_WEAPON_ACTIVED.Add(_weapon);
    }

    public void SetItemActive(TheEnumManager.HAT _hat, bool _active)
    {
        LIST_HAT_ACTIVED.Remove(_hat);
        if (_active)
            LIST_HAT_ACTIVED.Add(_hat);
    }

    public void SetItemActive(TheEnumManager.SHIELD _shield, bool _active)
    {
        LIST_SHIELD_ACTIVED.Remove(_shield);
        if (_active)
            LIST_SHIELD_ACTIVED.Add(_shield);
    }

    public void SetItemActive(TheEnumManager.ARMOR _armor, bool _active)
    {
        LIST_ARMOR_ACTIVED.Remove(_armor);
        if (_active)
            LIST_ARMOR_ACTIVED.Add(_armor);
    }
    #endregion

    #region SUPPORTS
    /// <summary>
    /// A support never asked for before starts with its SupportData.iDefaultValue.
    /// </summary>
    public DataSupport GetSupport(TheEnumManager.SUPPORT _support)
    {
        // This is a linear lookup by eSupport, and the first match wins.
        foreach (DataSupport item in LIST_SUPPORT)
        {
            if (item.eSupport == _support)
                return item;
        }

        // Even a plain read creates and keeps an entry, which the next SaveDataPlayer writes out.
        // TheWeaponManager.Instance must exist at that point.
        DataSupport _new = new DataSupport();
        _new.eSupport = _support;
        _new.iValue = TheWeaponManager.Instance.GetSupport(_support)._supportData.iDefaultValue;
        LIST_SUPPORT.Add(_new);
        return _new;
    }

    public void SetSupport(TheEnumManager.SUPPORT _support, int _value)
    {
        // A missing entry is created with its default first and then overwritten.
        GetSupport(_support).iValue = _value;
    }
    #endregion
}
