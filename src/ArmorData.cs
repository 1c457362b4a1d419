/*
 * Asset describing one armor item: name, sprites, and configured HP and extra damage. Its
 * properties read and write the player's saved data. ACTIVED and IS_CURRENT save after every set,
 * and the price scales with the configured HP.
 */
using UnityEngine;

[CreateAssetMenu(fileName="New Armor")]
public class ArmorData : ScriptableObject
{
    public string strName;
    public TheEnumManager.ARMOR eArmor;
    public TheEnumManager.KIND_OF_ITEM_STRONG eStrong;
    public Sprite sprIcon;

    public Sprite sprArmor;
    public Sprite sprCloak;
    
    [Space(20)]
    public int iConfig_HP;
    public int iConfig_DamageExtral;

    #region PROPERTIES

    public bool ACTIVED {
		get{
            return TheDataManager.Instance.THE_DATA_PLAYER.IsItemActived(eArmor);
        }
		set{
            TheDataManager.Instance.THE_DATA_PLAYER.SetItemActive(eArmor, value);
            TheDataManager.Instance.SaveDataPlayer();
        }
	}

	public bool IS_CURRENT {
		get{
            if(eArmor == TheDataManager.Instance.THE_DATA_PLAYER.CURRENT_ARMOR)
                return true;
            else
                return false;
        }
		// Setting false clears the current armor to none, even when a different armor is current.
		set{
            if(value)
                TheDataManager.Instance.THE_DATA_PLAYER.CURRENT_ARMOR = eArmor;
            else
                TheDataManager.Instance.THE_DATA_PLAYER.CURRENT_ARMOR = TheEnumManager.ARMOR.none;
            
            TheDataManager.Instance.SaveDataPlayer();
        }
	}

    public bool UNLOCK
	{
		get{
            // The value must exceed LEVEL_UNLOCK by one: with LEVEL_UNLOCK 5, a value of 6
            // unlocks.
            if(TheDataManager.Instance.THE_DATA_PLAYER.CURRENT_LEVEL_TO_UNLOCK_ITEM - 1 >= LEVEL_UNLOCK)
                return true;
            else
                return false;
        }
	}

    public int LEVEL_UNLOCK{
        get{
            return GameMath.GetLevelToUnlockArmor((int) eArmor);
        }
    }

    public int PRICE
	{
		get{
            return GameMath.UNIT_PRICE_ARMOR_HP * iConfig_HP;
        }
	}



    #endregion

}
