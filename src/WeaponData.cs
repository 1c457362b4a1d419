/*
 * Describes one weapon and derives its damage, shop state and arrow speed. Damage for the
 * character is the flat base, while enemy and boss damage grow with level and nightmare mode.
 */
using UnityEngine;

[CreateAssetMenu (fileName = "New Weapon")]
public class WeaponData : ScriptableObject{

	public TheEnumManager.WEAPON eWeapon;
	public TheEnumManager.KIND_OF_ARROW eKindOfArrow;
	public TheEnumManager.KIND_OF_ITEM_STRONG eStrong;
	public Sprite sprWeapon;
	public GameObject objPrefab;
	
	[Space(30)]
	[SerializeField]
	int iBaseDamage;

	public int DAMAGE_FOR_CHARACTER{ get{ return iBaseDamage;}}
	
	/// <summary>
	/// Adds level times 1.8, truncated, then doubles in nightmare. Base 10 at level 7 gives 22, or
	/// 44 in nightmare, and a boss gets three times that.
	/// </summary>
	public int DAMAGE_FOR_ENEMY{
		get{ 
			var _BaseDamage = iBaseDamage+ (int)(TheDataManager.Instance.THE_DATA_PLAYER.CURRENT_LEVEL * 1.8f);
			if(TheDataManager.Instance.THE_DATA_PLAYER.eGAME_MODE == TheEnumManager.GAME_MODE.nightmare)
				_BaseDamage*=2;

			return _BaseDamage;
		}
	}
	
	public int DAMAGE_FOR_BOSS{
		get{ 
			return DAMAGE_FOR_ENEMY*3;
		}
	}

	public bool ACTIVED{
		get{ 
			// The weak_0 weapon reports owned whatever the saved data holds.
			if(eWeapon == TheEnumManager.WEAPON.weak_0)	return true;

			return TheDataManager.Instance.THE_DATA_PLAYER.IsItemActived(eWeapon);
		}
		set{
			TheDataManager.Instance.THE_DATA_PLAYER.SetItemActive(eWeapon, value);
			TheDataManager.Instance.SaveDataPlayer();
		}
	}
	
	public bool IS_CURRENT{
		get{ return eWeapon == TheDataManager.Instance.THE_DATA_PLAYER.WEAPON_IN_USE;}
		// Setting false changes nothing and saves nothing.
		set{
			if(value){
				TheDataManager.Instance.THE_DATA_PLAYER.WEAPON_IN_USE = eWeapon;
				TheDataManager.Instance.SaveDataPlayer();
			}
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
			
			return GameMath.GetLevelToUnlockWeapon((int)eWeapon);
		}
	}
	
	public int PRICE{ 
		
		get{ 
			return GameMath.UNIT_PRICE_WEAPON_DAMAGE * iBaseDamage;
		}
	}

	/// <summary>
	/// Divides 9 by the distance, clamps the result to the range 0.4 to 1, then scales proximity
	/// arrows by 0.2. Distance 18 gives 0.5, distance 30 gives 0.4, and a proximity arrow at
	/// distance 18 gives 0.1.
	/// </summary>
	public float GetSpeed(float _distance){

		var _speed = 9/_distance;

		if(_speed>1) _speed = 1;
		if(_speed<0.4f) _speed = 0.4f;


		if(eKindOfArrow == TheEnumManager.KIND_OF_ARROW.proximity)
			_speed *= 0.2f;


		return _speed;
	}
}
