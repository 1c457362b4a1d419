/*
 * Drives the menu preview of the player's character. It plays the throw animation every 6 seconds
 * after a 3 second delay, shows the outfit stored in player data, and redraws it whenever
 * OnChangeOutfit is raised. Active hides it by moving it far away rather than deactivating it, so
 * OnDisable never runs and the event subscription stays in place.
 */
using UnityEngine;

public class CharacterInMenu : MonoBehaviour {

	Vector3 vOriginalPos;

	[Space(20)]
	[SerializeField]	SpriteRenderer	_shield, _hat, _weapon, _armor, _cloak;

	// Use this for initialization
	void Awake () {
		InvokeRepeating("PlayAnimationThrow", 3, 6);
		vOriginalPos = transform.position;
	}

	void Start()
	{
		HandleChangeOutfit();
	}

	void PlayAnimationThrow()
	{
		GetComponent<AnimationManager>().GetAnimation("throw").Play();
	}

	public void Active(bool _active)
	{
		if (_active) {
			transform.position = vOriginalPos;
		}
		else {
			// Moves it to (1000,1000,1000); activating it restores the position saved in Awake.
			transform.position = Vector3.one * 1000;
		}
	}

	#region HANDLE OUTFITS

	//____________________________________________________________
	//_____________________________________________________________

	void HandleChangeOutfit()
	{
		// Slots are cleared first, so any item the lookup returns null for shows as empty rather
		// than keeping the old sprite.
		_shield.sprite	= null;
		_hat.sprite		= null;
		_weapon.sprite	= null;
		_armor.sprite	= null;
		_cloak.sprite	= null;

		WeaponData	l_weapon	= TheWeaponManager.Instance.GetWeapon(TheDataManager.Instance.THE_DATA_PLAYER.WEAPON_IN_USE);
		ShieldData	l_shield	= TheWeaponManager.Instance.GetShield(TheDataManager.Instance.THE_DATA_PLAYER.SHIELD_IN_USE);
		HatData		l_hat		= TheWeaponManager.Instance.GetHat(TheDataManager.Instance.THE_DATA_PLAYER.HAT_N_USE);
		ArmorData	l_armor		= TheWeaponManager.Instance.GetArmor(TheDataManager.Instance.THE_DATA_PLAYER.CURRENT_ARMOR);

		if (l_shield) {
			_shield.sprite	= l_shield.sprIcon;
		}

		if (l_hat) {
			_hat.sprite		= l_hat.sprIcon;
		}

		if (l_weapon) {
			_weapon.sprite	= l_weapon.sprWeapon;
		}

		if (l_armor) {
			_armor.sprite	= l_armor.sprArmor;
			_cloak.sprite	= l_armor.sprCloak;
		}
	}

	#endregion
	//____________________________________________________________

	#region FUNCTION REGISTER

	//____________________________________________________________
	//_____________________________________________________________

	private void OnEnable()
	{
		TheEventManager.OnChangeOutfit	+= (HandleChangeOutfit);
	}

	private void OnDisable()
	{
		TheEventManager.OnChangeOutfit	-= (HandleChangeOutfit);
	}

	#endregion
}
