/*
 * Holds the configuration of one kind of character and turns it into level-dependent values:
 * health, boss health, attack speed, a prefab, and the weapon, hat and shield it carries. The
 * player kind reads its gear from the saved player choices. Other kinds roll a number from 0 to
 * 100 and pick a strength tier (weak, medium or strong) from a table keyed by the current level.
 * FindHat, FindShield and FindWeapon then draw random entries from the configured lists until one
 * of that tier turns up, and TheWeaponManager maps the chosen enum to its data asset. Every value
 * is recomputed on each read from TheDataManager's current level and game mode.
 */
using UnityEngine;
using System.Collections.Generic;

[System.Serializable]
[CreateAssetMenu(fileName = "Character Data")]
public class CharacterData : ScriptableObject
{
	/// <summary>
	/// Selects the branch in every getter below: the player kind uses saved choices and unscaled
	/// health, and other kinds get scaled health and rolled gear.
	/// </summary>
	public TheEnumManager.KIND_OF_CHARACTER           eKindOfCharacter;

	[Space(20)]
	[SerializeField]
	GameObject[] LIST_PREFAB;
	
	/// <summary>
	/// Must hold at least one entry, because FindWeapon falls back to element 0 and draws indices
	/// from 0 to Count minus one.
	/// </summary>
	public List<TheEnumManager.WEAPON>                _LIST_CONFIG_WEAPON;
	/// <summary>
	/// Hat and shield lists need at least one entry whenever a roll lands in a tier band, since the
	/// Find helpers index them directly.
	/// </summary>
	public List<TheEnumManager.HAT>                   LIST_CONFIG_HAT;
	public List<TheEnumManager.SHIELD>                LIST_CONFIG_SHIELD;
	public List<TheEnumManager.ARMOR>                 LIST_CONFIG_ARMOR;

	[Space(20)]
	[SerializeField]
	int   iBaseHp;
	/// <summary>
	/// The player kind gets the configured value unchanged. Other kinds add level times 2.3,
	/// truncated, and are capped at 200 before the nightmare doubling, so nightmare health can
	/// reach 400. Example: base 30 at level 7 gives 30 + 16 = 46, or 92 in nightmare; base 30 at
	/// level 80 gives 214, which is capped to 200.
	/// </summary>
	public int BASE_HP { 
		get {

			if(eKindOfCharacter == TheEnumManager.KIND_OF_CHARACTER.player) return iBaseHp;


			var _BaseHp = iBaseHp + (int)( TheDataManager.Instance.THE_DATA_PLAYER.CURRENT_LEVEL * 2.3f );
			if(_BaseHp>200) _BaseHp = 200;

			if(TheDataManager.Instance.THE_DATA_PLAYER.eGAME_MODE == TheEnumManager.GAME_MODE.nightmare) _BaseHp*=2;

			return _BaseHp;
		}
	}
		
	/// <summary>
	/// Multiplies BASE_HP by 10 up to level 20, 15 up to level 50, 20 up to level 80 and 30 beyond
	/// that. For example, BASE_HP 46 at level 7 gives 460.
	/// </summary>
	public int BASE_HP_BOSS { 
		get {
			int _CurrentLevel = TheDataManager.Instance.THE_DATA_PLAYER.CURRENT_LEVEL;

			if(_CurrentLevel <= 20)
				return BASE_HP*10;
			else if(_CurrentLevel > 20 && _CurrentLevel<=50)
				return BASE_HP*15;
			else if(_CurrentLevel > 50 && _CurrentLevel<=80)
				return BASE_HP*20;
			else
				return BASE_HP*30;
		}
	}
		
	public int iProbabilityOfhittingTheTarget;
	
	/// <summary>
	/// Sets how many redraws the Find helpers allow before they give up.
	/// </summary>
	int MAX_FIND = 10;
	
	/// <summary>
	/// Scratch state shared by the three Find helpers; each call resets both before use, so nothing
	/// carries over between calls.
	/// </summary>
	int _count = 0;
	int _index = 0;

	/// <summary>
	/// A single prefab is returned for any kind. With several prefabs, only an enemy archer picks
	/// one at random, and any other kind gets null.
	/// </summary>
	public GameObject GetPrefab(){

		if(LIST_PREFAB.Length ==1) return LIST_PREFAB[0];

		if(eKindOfCharacter == TheEnumManager.KIND_OF_CHARACTER.enemy_archer){
			// This local hides the _index field, and the int overload of Random.Range excludes its
			// upper bound, so every prefab can be chosen.
			var _index = Random.Range(0,LIST_PREFAB.Length);
			return LIST_PREFAB[_index];
		}

		return null;
	}
	
	/// <summary>
	/// Steps down with level: 7 below level 5, 6 for levels 5 to 9, 5 for levels 10 to 29 and 4
	/// from level 30; level 12 gives 5.
	/// </summary>
	public float GetAttackSpeed(){
		var _CurrentLevel = TheDataManager.Instance.THE_DATA_PLAYER.CURRENT_LEVEL;
		if(_CurrentLevel < 5)
			return 7f;
		else if(_CurrentLevel>=5 && _CurrentLevel<10)
			return 6f;
		else if(_CurrentLevel>=10 && _CurrentLevel<30)
			return 5f;
		else 
			return 4f;
	}

	public WeaponData GetWeapon( TheEnumManager.WEAPON _weapon ){
		return TheWeaponManager.Instance.GetWeapon(_weapon);
	}

	/// <summary>
	/// Only the player kind has armor, read from the saved current armor; every other kind gets
	/// null.
	/// </summary>
	public ArmorData GetArrmor(){

		if(eKindOfCharacter== TheEnumManager.KIND_OF_CHARACTER.player)
			return TheWeaponManager.Instance.GetArmor(TheDataManager.Instance.THE_DATA_PLAYER.CURRENT_ARMOR);
		else
			return null;
	}
	
	/// <summary>
	/// The player gets the saved hat. Other kinds roll 0 to 100 and get a hat only if the roll
	/// falls in a band for the current level; a higher roll returns null. Example: at level 15 a
	/// roll of 45 asks FindHat for a medium hat, while a roll of 70 returns null.
	/// </summary>
	public HatData GetHat(){

		if(eKindOfCharacter== TheEnumManager.KIND_OF_CHARACTER.player)
			return TheWeaponManager.Instance.GetHat(TheDataManager.Instance.THE_DATA_PLAYER.HAT_N_USE);

		var _CurrentLevel = TheDataManager.Instance.THE_DATA_PLAYER.CURRENT_LEVEL;
		var _RandomChance = Random.Range(0,101);

		// Up to level 5, only rolls of 0 to 10 give a hat, which is 11 chances in 101, and the hat
		// is always weak.
		if(_CurrentLevel <= 5){
			if(_RandomChance <=10) return TheWeaponManager.Instance.GetHat(FindHat(TheEnumManager.KIND_OF_ITEM_STRONG.weak));
		}
		else if(_CurrentLevel>5 && _CurrentLevel<=10){
			if(_RandomChance <=10) return TheWeaponManager.Instance.GetHat(FindHat(TheEnumManager.KIND_OF_ITEM_STRONG.weak));
			
			else if(_RandomChance> 10 && _RandomChance <=20) 
				return TheWeaponManager.Instance.GetHat(FindHat(TheEnumManager.KIND_OF_ITEM_STRONG.medium));
		}
		else if(_CurrentLevel>10 && _CurrentLevel<=20){
			
			if(_RandomChance <=40) return TheWeaponManager.Instance.GetHat(FindHat(TheEnumManager.KIND_OF_ITEM_STRONG.weak));
			else if(_RandomChance> 40 && _RandomChance <=50) 
				return TheWeaponManager.Instance.GetHat(FindHat(TheEnumManager.KIND_OF_ITEM_STRONG.medium));
			else if(_RandomChance> 50 && _RandomChance <=55) 
				return TheWeaponManager.Instance.GetHat(FindHat(TheEnumManager.KIND_OF_ITEM_STRONG.strong));
		}
		else if(_CurrentLevel>20 && _CurrentLevel<=40){
			
			if(_RandomChance<=50) return TheWeaponManager.Instance.GetHat(FindHat(TheEnumManager.KIND_OF_ITEM_STRONG.weak));
			else if(_RandomChance> 50 && _RandomChance <=60) 
				return TheWeaponManager.Instance.GetHat(FindHat(TheEnumManager.KIND_OF_ITEM_STRONG.medium));
			else if(_RandomChance> 60 && _RandomChance <=65) 
				return TheWeaponManager.Instance.GetHat(FindHat(TheEnumManager.KIND_OF_ITEM_STRONG.strong));
		}
		else if(_CurrentLevel>40 && _CurrentLevel<=80){
			if(_RandomChance <= 60) return TheWeaponManager.Instance.GetHat(FindHat(TheEnumManager.KIND_OF_ITEM_STRONG.weak));
			
			else if(_RandomChance> 60 && _RandomChance <=70) 
				return TheWeaponManager.Instance.GetHat(FindHat(TheEnumManager.KIND_OF_ITEM_STRONG.medium));
			
			else if(_RandomChance> 70 && _RandomChance <=75) 
				return TheWeaponManager.Instance.GetHat(FindHat(TheEnumManager.KIND_OF_ITEM_STRONG.strong));
		}
		else if(_CurrentLevel>80 && _CurrentLevel<=100){
			if(_RandomChance <=60) return TheWeaponManager.Instance.GetHat(FindHat(TheEnumManager.KIND_OF_ITEM_STRONG.weak));
			else if(_RandomChance> 60 && _RandomChance <=75) 
				return TheWeaponManager.Instance.GetHat(FindHat(TheEnumManager.KIND_OF_ITEM_STRONG.medium));
			else if(_RandomChance> 75 && _RandomChance <=80) 
				return TheWeaponManager.Instance.GetHat(FindHat(TheEnumManager.KIND_OF_ITEM_STRONG.strong));
		}
		else{
			if(_RandomChance <=50) return TheWeaponManager.Instance.GetHat(FindHat(TheEnumManager.KIND_OF_ITEM_STRONG.weak));
			else if(_RandomChance> 50 && _RandomChance <=70) 
				return TheWeaponManager.Instance.GetHat(FindHat(TheEnumManager.KIND_OF_ITEM_STRONG.medium));
			else if(_RandomChance> 70 && _RandomChance <=80) 
				return TheWeaponManager.Instance.GetHat(FindHat(TheEnumManager.KIND_OF_ITEM_STRONG.strong));
		}
		
		return null;
	}

	/// <summary>
	/// Uses the same bands and odds as GetHat, with the saved shield for the player and FindShield
	/// for rolled kinds. A roll above a level's last band returns null.
	/// </summary>
	public ShieldData GetShield(){

		if(eKindOfCharacter== TheEnumManager.KIND_OF_CHARACTER.player)
			return TheWeaponManager.Instance.GetShield(TheDataManager.Instance.THE_DATA_PLAYER.SHIELD_IN_USE);

		var _CurrentLevel = TheDataManager.Instance.THE_DATA_PLAYER.CURRENT_LEVEL;
		var _RandomChance = Random.Range(0,101);
		
		if(_CurrentLevel <= 5){
			if(_RandomChance <=10) return TheWeaponManager.Instance.GetShield(FindShield(TheEnumManager.KIND_OF_ITEM_STRONG.weak));
		}
		else if(_CurrentLevel>5 && _CurrentLevel<=10){
			if(_RandomChance <=10) return TheWeaponManager.Instance.GetShield(FindShield(TheEnumManager.KIND_OF_ITEM_STRONG.weak));

			else if(_RandomChance> 10 && _RandomChance <=20) 
				return TheWeaponManager.Instance.GetShield(FindShield(TheEnumManager.KIND_OF_ITEM_STRONG.medium));
		}
		else if(_CurrentLevel>10 && _CurrentLevel<=20){

			if(_RandomChance <=40) return TheWeaponManager.Instance.GetShield(FindShield(TheEnumManager.KIND_OF_ITEM_STRONG.weak));
			else if(_RandomChance> 40 && _RandomChance <=50) 
				return TheWeaponManager.Instance.GetShield(FindShield(TheEnumManager.KIND_OF_ITEM_STRONG.medium));
			else if(_RandomChance> 50 && _RandomChance <=55) 
				return TheWeaponManager.Instance.GetShield(FindShield(TheEnumManager.KIND_OF_ITEM_STRONG.strong));
		}
		else if(_CurrentLevel>20 && _CurrentLevel<=40){
			
			if(_RandomChance<=50) return TheWeaponManager.Instance.GetShield(FindShield(TheEnumManager.KIND_OF_ITEM_STRONG.weak));
			else if(_RandomChance> 50 && _RandomChance <=60) 
				return TheWeaponManager.Instance.GetShield(FindShield(TheEnumManager.KIND_OF_ITEM_STRONG.medium));
			else if(_RandomChance> 60 && _RandomChance <=65) 
				return TheWeaponManager.Instance.GetShield(FindShield(TheEnumManager.KIND_OF_ITEM_STRONG.strong));
		}
		else if(_CurrentLevel>40 && _CurrentLevel<=80){
			if(_RandomChance <= 60) return TheWeaponManager.Instance.GetShield(FindShield(TheEnumManager.KIND_OF_ITEM_STRONG.weak));
			
			else if(_RandomChance> 60 && _RandomChance <=70) 
				return TheWeaponManager.Instance.GetShield(FindShield(TheEnumManager.KIND_OF_ITEM_STRONG.medium));
			
			else if(_RandomChance> 70 && _RandomChance <=75) 
				return TheWeaponManager.Instance.GetShield(FindShield(TheEnumManager.KIND_OF_ITEM_STRONG.strong));
		}
		else if(_CurrentLevel>80 && _CurrentLevel<=100){
			if(_RandomChance <=60) return TheWeaponManager.Instance.GetShield(FindShield(TheEnumManager.KIND_OF_ITEM_STRONG.weak));
			else if(_RandomChance> 60 && _RandomChance <=75) 
				return TheWeaponManager.Instance.GetShield(FindShield(TheEnumManager.KIND_OF_ITEM_STRONG.medium));
			else if(_RandomChance> 75 && _RandomChance <=80) 
				return TheWeaponManager.Instance.GetShield(FindShield(TheEnumManager.KIND_OF_ITEM_STRONG.strong));
		}
		else{
			if(_RandomChance <=50) return TheWeaponManager.Instance.GetShield(FindShield(TheEnumManager.KIND_OF_ITEM_STRONG.weak));
			else if(_RandomChance> 50 && _RandomChance <=70) 
				return TheWeaponManager.Instance.GetShield(FindShield(TheEnumManager.KIND_OF_ITEM_STRONG.medium));
			else if(_RandomChance> 70 && _RandomChance <=80) 
				return TheWeaponManager.Instance.GetShield(FindShield(TheEnumManager.KIND_OF_ITEM_STRONG.strong));
		}

		return null;
	}

	/// <summary>
	/// The player gets the saved weapon in use. For other kinds, every level band covers rolls 0 to
	/// 100, so FindWeapon is always asked for some tier, and higher levels shift the odds toward
	/// strong. Example: at level 50, a roll of 40 gives weak, 55 gives medium and 85 gives strong.
	/// </summary>
	public WeaponData GetWeapon(){
		
		if(eKindOfCharacter== TheEnumManager.KIND_OF_CHARACTER.player)
			return TheWeaponManager.Instance.GetWeapon(TheDataManager.Instance.THE_DATA_PLAYER.WEAPON_IN_USE);

		var _CurrentLevel = TheDataManager.Instance.THE_DATA_PLAYER.CURRENT_LEVEL;
		var _RandomChance = Random.Range(0,101);
		
		if(_CurrentLevel <= 5){
			if(_RandomChance <=100) 
				return TheWeaponManager.Instance.GetWeapon(FindWeapon(TheEnumManager.KIND_OF_ITEM_STRONG.weak));
		}
		else if(_CurrentLevel > 5 && _CurrentLevel<=10){
			
			if(_RandomChance <=90) 
				return TheWeaponManager.Instance.GetWeapon(FindWeapon(TheEnumManager.KIND_OF_ITEM_STRONG.weak));
			
			else if(_RandomChance> 90 && _RandomChance <=100) 
				return TheWeaponManager.Instance.GetWeapon(FindWeapon(TheEnumManager.KIND_OF_ITEM_STRONG.medium));
			
		}
		else if( _CurrentLevel > 10 && _CurrentLevel<=20){
			if(_RandomChance <=80) 
				return TheWeaponManager.Instance.GetWeapon(FindWeapon(TheEnumManager.KIND_OF_ITEM_STRONG.weak));
			
			else if(_RandomChance> 80 && _RandomChance <=95) 
				return TheWeaponManager.Instance.GetWeapon(FindWeapon(TheEnumManager.KIND_OF_ITEM_STRONG.medium));
			
			else if(_RandomChance> 95 && _RandomChance <=100) 
				return TheWeaponManager.Instance.GetWeapon(FindWeapon(TheEnumManager.KIND_OF_ITEM_STRONG.strong));
		}
		else if(_CurrentLevel>20 && _CurrentLevel<=40){
			if(_RandomChance <=70) 
				return TheWeaponManager.Instance.GetWeapon(FindWeapon(TheEnumManager.KIND_OF_ITEM_STRONG.weak));
			
			else if(_RandomChance> 70 && _RandomChance <=90) 
				return TheWeaponManager.Instance.GetWeapon(FindWeapon(TheEnumManager.KIND_OF_ITEM_STRONG.medium));
			
			else if(_RandomChance> 90 && _RandomChance <=100) 
				return TheWeaponManager.Instance.GetWeapon(FindWeapon(TheEnumManager.KIND_OF_ITEM_STRONG.strong));
		}
		else if(_CurrentLevel>40 && _CurrentLevel<=80){
			if(_RandomChance <=40) 
				return TheWeaponManager.Instance.GetWeapon(FindWeapon(TheEnumManager.KIND_OF_ITEM_STRONG.weak));
			
			else if(_RandomChance>40 && _RandomChance <=70) 
				return TheWeaponManager.Instance.GetWeapon(FindWeapon(TheEnumManager.KIND_OF_ITEM_STRONG.medium));
			
			else if(_RandomChance> 70 && _RandomChance <=100) 
				return TheWeaponManager.Instance.GetWeapon(FindWeapon(TheEnumManager.KIND_OF_ITEM_STRONG.strong));
		}
		else if(_CurrentLevel>80 && _CurrentLevel<=100){
			if(_RandomChance <=30) 
				return TheWeaponManager.Instance.GetWeapon(FindWeapon(TheEnumManager.KIND_OF_ITEM_STRONG.weak));
			
			else if(_RandomChance> 30 && _RandomChance <=80) 
				return TheWeaponManager.Instance.GetWeapon(FindWeapon(TheEnumManager.KIND_OF_ITEM_STRONG.medium));
			
			else if(_RandomChance> 80 && _RandomChance <=100) 
				return TheWeaponManager.Instance.GetWeapon(FindWeapon(TheEnumManager.KIND_OF_ITEM_STRONG.strong));
		}
		else {
			if(_RandomChance <=20) 
				return TheWeaponManager.Instance.GetWeapon(FindWeapon(TheEnumManager.KIND_OF_ITEM_STRONG.weak));
			
			else if(_RandomChance> 20 && _RandomChance <=50) 
				return TheWeaponManager.Instance.GetWeapon(FindWeapon(TheEnumManager.KIND_OF_ITEM_STRONG.medium));
			
			else if(_RandomChance> 50 && _RandomChance <=100) 
				return TheWeaponManager.Instance.GetWeapon(FindWeapon(TheEnumManager.KIND_OF_ITEM_STRONG.strong));
		}
		
		return TheWeaponManager.Instance.GetWeapon(_LIST_CONFIG_WEAPON[0]);
	}

	/// <summary>
	/// Draws entries at random, with repeats allowed, until one matches the tier. The first draw
	/// and up to ten redraws are tested. The eleventh redraw pushes _count past MAX_FIND and
	/// returns HAT.none untested, so a list with no hat of that tier always ends in HAT.none, which
	/// GetHat then passes to the manager.
	/// </summary>
	public TheEnumManager.HAT FindHat( TheEnumManager.KIND_OF_ITEM_STRONG _strong ){
		
		_count=0;
		_index = Random.Range(0,LIST_CONFIG_HAT.Count);
		
		while(TheWeaponManager.Instance.GetHat(LIST_CONFIG_HAT[_index]).eStrong != _strong)
		{
			_index = Random.Range(0,LIST_CONFIG_HAT.Count);
			
			_count++;
			
			if(_count> MAX_FIND) return TheEnumManager.HAT.none;
			
		}	
		
		return LIST_CONFIG_HAT[_index];
	}
	
	/// <summary>
	/// Runs the same search as FindHat over the shield list and gives SHIELD.none when no match
	/// turns up.
	/// </summary>
	public TheEnumManager.SHIELD FindShield( TheEnumManager.KIND_OF_ITEM_STRONG _strong ){
		
		_count=0;
		_index = Random.Range(0,LIST_CONFIG_SHIELD.Count);
		
		while(TheWeaponManager.Instance.GetShield(LIST_CONFIG_SHIELD[_index]).eStrong != _strong)
		{
			_index = Random.Range(0,LIST_CONFIG_SHIELD.Count);
			
			_count++;
			
			if(_count> MAX_FIND) return TheEnumManager.SHIELD.none;
			
		}	
		
		return LIST_CONFIG_SHIELD[_index];
	}
	
	/// <summary>
	/// Runs the same search over the weapon list, but on giving up it returns the first configured
	/// weapon instead of a none value.
	/// </summary>
	public TheEnumManager.WEAPON FindWeapon( TheEnumManager.KIND_OF_ITEM_STRONG _strong ){
		
		_count=0;
		_index = Random.Range(0, _LIST_CONFIG_WEAPON.Count);
		
		
		while(TheWeaponManager.Instance.GetWeapon(_LIST_CONFIG_WEAPON[_index]).eStrong != _strong)
		{
			_index = Random.Range(0,_LIST_CONFIG_WEAPON.Count);
			
			_count++;
			
			if(_count> MAX_FIND) return _LIST_CONFIG_WEAPON[0];
			
		}	
		
		return _LIST_CONFIG_WEAPON[_index];
	}

}
