/*
 * Shows a character's equipment as sprites in five slots and throws the hat, shield or weapon away
 * as pooled drop items. Awake blanks the slots, except the weapon of enemy_magic characters. Init
 * then fills them from the hero's Character component or, for others, from CharacterBase. Armor
 * and cloak are filled for the hero only. CharacterBase calls the drop methods when a hat or
 * shield breaks, and all three on death.
 */
using UnityEngine;

public class CharacterOutfit : MonoBehaviour {

	public TheEnumManager.KIND_OF_CHARACTER eKindOfCharacter;

	Transform	m_tranHat;
	Transform	m_tranShield;
	Transform	m_tranWeapon;

	/// <summary>
	/// One-shot flags, so each item is spawned at most once per character, and the drop call at
	/// death after a break does nothing.
	/// </summary>
	bool		bDropHat, bDropShield, bDropWeapon;
	GameObject	objDroppingItem;

	[Space(20)]
	[SerializeField]	private	SpriteRenderer	_shield, _hat, _weapon, _armor, _cloak;

	// Use this for initialization
	void Awake () {
		if (_hat != null) {
			m_tranHat = _hat.transform;
		}
		if (_shield != null) {
			m_tranShield = _shield.transform;
		}
		if (_weapon != null) {
			m_tranWeapon = _weapon.transform;
		}

		// enemy_magic keeps whatever weapon sprite its renderer already has, and Init leaves it
		// alone too.
		if (eKindOfCharacter != TheEnumManager.KIND_OF_CHARACTER.enemy_magic) {
			SetWeapon(null);
		}

		SetArmor(null);
		SetCloak(null);
		SetHat(null);
		SetShield(null);
	}

	public void Init()
	{
		if (eKindOfCharacter == TheEnumManager.KIND_OF_CHARACTER.hero) {
			Character	l_character	= GetComponent<Character>();
			if (l_character.HAT != null) {
				SetHat(l_character.HAT.sprIcon);
			}
			if (l_character.WEAPON != null) {
				SetWeapon(l_character.WEAPON.sprWeapon);
			}
			if (l_character.SHIELD != null) {
				SetShield(l_character.SHIELD.sprIcon);
			}
			if (l_character.ARMOR != null) {
				SetArmor(l_character.ARMOR.sprArmor);
				SetCloak(l_character.ARMOR.sprCloak);
			}
		}
		else {
			// Non-hero characters get weapon, shield and hat only; armor and cloak stay blank from
			// Awake.
			CharacterBase	l_character	= GetComponent<CharacterBase>();
			if (eKindOfCharacter != TheEnumManager.KIND_OF_CHARACTER.enemy_magic) {
				if (l_character.WEAPON != null) {
					SetWeapon(l_character.WEAPON.sprWeapon);
				}
			}

			if (l_character.SHIELD != null) {
				SetShield(l_character.SHIELD.sprIcon);
			}
			if (l_character.HAT != null) {
				SetHat(l_character.HAT.sprIcon);
			}
		}
	}

	#region HANDLE SET OUTFIT

	//____________________________________________________________
	//_____________________________________________________________

	public void SetHat(Sprite _spr)
	{
		// The setters ignore a slot with no renderer assigned, and passing null blanks the slot.
		if (_hat != null) {
			_hat.sprite = _spr;
		}
	}

	public void SetShield(Sprite _spr)
	{
		if (_shield != null) {
			_shield.sprite = _spr;
		}
	}

	public void SetWeapon(Sprite _spr)
	{
		if (_weapon != null) {
			_weapon.sprite = _spr;
		}
	}

	public void SetArmor(Sprite _spr)
	{
		if (_armor != null) {
			_armor.sprite = _spr;
		}
	}

	public void SetCloak(Sprite _spr)
	{
		if (_cloak != null) {
			_cloak.sprite = _spr;
		}
	}

	#endregion
	//____________________________________________________________

	#region HANDLE DROP

	//____________________________________________________________
	//_____________________________________________________________

	public void DropHat()
	{
		if (bDropHat) {
			return;
		}

		bDropHat	= true;
		// Copies the slot's current sprite and world position onto a pooled DropItem, then pushes
		// it with AddForce.
		objDroppingItem	= TheObjectPoolingManager.Instance.GetObjectPooling(TheEnumManager.POOL.drop_item).GetObject();
		objDroppingItem.GetComponent<DropItem>().SetSprite(_hat.sprite);
		objDroppingItem.transform.position		= m_tranHat.position;
		// World scale is used so the item keeps the size it had on the character.
		objDroppingItem.transform.localScale	= m_tranHat.lossyScale;
		objDroppingItem.SetActive(true);
		objDroppingItem.GetComponent<DropItem>().AddForce();

		// Blanking the slot leaves only the thrown copy visible; the shield and weapon drops
		// follow the same steps.
		SetHat(null);
	}

	public void DropShield()
	{
		if (bDropShield) {
			return;
		}

		bDropShield	= true;
		objDroppingItem	= TheObjectPoolingManager.Instance.GetObjectPooling(TheEnumManager.POOL.drop_item).GetObject();
		objDroppingItem.GetComponent<DropItem>().SetSprite(_shield.sprite);
		objDroppingItem.transform.position		= m_tranShield.position;
		objDroppingItem.transform.localScale	= m_tranShield.lossyScale;
		objDroppingItem.SetActive(true);
		objDroppingItem.GetComponent<DropItem>().AddForce();

		SetShield(null);
	}

	public void DropWeapon()
	{
		if (bDropWeapon) {
			return;
		}

		bDropWeapon		= true;
		objDroppingItem	= TheObjectPoolingManager.Instance.GetObjectPooling(TheEnumManager.POOL.drop_item).GetObject();
		objDroppingItem.GetComponent<DropItem>().SetSprite(_weapon.sprite);
		objDroppingItem.transform.position		= m_tranWeapon.position;
		objDroppingItem.transform.localScale	= m_tranWeapon.lossyScale;
		objDroppingItem.SetActive(true);
		objDroppingItem.GetComponent<DropItem>().AddForce();

		SetWeapon(null);
	}

	#endregion
	//____________________________________________________________
}
