/*
 * Describes one shield's identity, strength tier, icon and defense values, and exposes the
 * player's saved ownership and equipped state through properties that save on every write.
 * Unlocking uses the same progress rule as hats, and price scales with base defense.
 */
using UnityEngine;

[CreateAssetMenu (fileName = "New Character Shield")]
public class ShieldData : ScriptableObject{
	
	public string strName;
	public TheEnumManager.SHIELD eShield;
	public TheEnumManager.KIND_OF_ITEM_STRONG eStrong;

	public Sprite sprIcon;

	[Space(20)]
	public int iConfig_BaseDefense;
	public int iConfig_HpArmorExtral;
	
	public bool ACTIVED{
		get{ return TheDataManager.Instance.THE_DATA_PLAYER.IsItemActived(eShield);}
		set{
			TheDataManager.Instance.THE_DATA_PLAYER.SetItemActive(eShield, value);
			TheDataManager.Instance.SaveDataPlayer();
		}

	}

	/// <summary>
	/// Setting false stores none, which unequips whatever shield is in use, not only this one.
	/// </summary>
	public bool IS_CURRENT{
		get{ return eShield == TheDataManager.Instance.THE_DATA_PLAYER.SHIELD_IN_USE;}
		set{
			if(value)
				TheDataManager.Instance.THE_DATA_PLAYER.SHIELD_IN_USE = eShield;
			else
				TheDataManager.Instance.THE_DATA_PLAYER.SHIELD_IN_USE = TheEnumManager.SHIELD.none;

			TheDataManager.Instance.SaveDataPlayer();
		}
	}

	public bool UNLOCK{
		get{ 
			
			if(TheDataManager.Instance.THE_DATA_PLAYER.CURRENT_LEVEL_TO_UNLOCK_ITEM-1>=LEVEL_UNLOCK)
				return true;
			else
				return false;
		}
	}
	
	public int LEVEL_UNLOCK{
		get{ 
			
			return GameMath.GetLevelToUnlockShield((int)eShield);
		}
	}

	public int PRICE{ 
		
		get{ 
			return GameMath.UNIT_PRICE_SHIELD_DEFENSE * iConfig_BaseDefense;
		}
	}
}
