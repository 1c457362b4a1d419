/*
 * Describes one hat: its identity, strength tier, icon and stat values. Its properties read and
 * write the player's saved ownership and equipped state, and every write is saved at once. Price
 * scales with the headshot value.
 */
using UnityEngine;

[CreateAssetMenu (fileName = "New Character Hat")]
public class HatData : ScriptableObject{

	public string strName;
	public TheEnumManager.HAT eHat;
	public TheEnumManager.KIND_OF_ITEM_STRONG eStrong;
	public Sprite sprIcon;

	[Space(20)]
	public int iConfig_Headshot;
	public int iConfig_HpExtral;

	public bool ACTIVED{
		get{ return TheDataManager.Instance.THE_DATA_PLAYER.IsItemActived(eHat);}
		set{
			TheDataManager.Instance.THE_DATA_PLAYER.SetItemActive(eHat, value);
			TheDataManager.Instance.SaveDataPlayer();
		}
	}

	public bool IS_CURRENT{
		get{ return eHat == TheDataManager.Instance.THE_DATA_PLAYER.HAT_N_USE;}
		set{
			if(value)
				TheDataManager.Instance.THE_DATA_PLAYER.HAT_N_USE = eHat;
			else
				TheDataManager.Instance.THE_DATA_PLAYER.HAT_N_USE = TheEnumManager.HAT.none;

			TheDataManager.Instance.SaveDataPlayer();
		}
	}
	
	/// <summary>
	/// True once CURRENT_LEVEL_TO_UNLOCK_ITEM minus one reaches LEVEL_UNLOCK, so an unlock level of
	/// 5 needs a progress value of 6 or more.
	/// </summary>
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
			
			return GameMath.GetLevelToUnlockHat((int)eHat);
		}
	}

	public int PRICE{ 
		
		get{ 
			return GameMath.UNIT_PRICE_HAT_DEFENSE * iConfig_Headshot;
		}
	}

}
