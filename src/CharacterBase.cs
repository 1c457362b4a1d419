/*
 * Heroes and enemies share this code for hit points, equipment defence and ragdoll parts, and for
 * reacting to game-wide events from TheEventManager. OnEnable subscribes every character to the
 * same static hit, fireball and support events, so each handler first drops events aimed at
 * another character or out of range. Damage goes through CURRENT_HP, which clamps at zero, and
 * reaching zero calls Die. Die thaws the character, releases the ragdoll, drops outfit items
 * through CharacterOutfit and destroys the object two seconds later. A freeze, from a support or a
 * freeze fireball, stops the animator and is undone by ResetFreezeSupport through Invoke.
 */
using System.Collections.Generic;
using UnityEngine;



public class CharacterBase : MonoBehaviour
{
	/// <summary>
	/// Supplies eKindOfCharacter, which decides hero versus enemy handling in the damage handlers.
	/// </summary>
	public CharacterData	DATA;
	/// <summary>
	/// When this character is hit, its shield and hat lose 2 defence per hit instead of 1, and its
	/// blood effect is scaled by 1.5.
	/// </summary>
	public bool				IsBoss;

	[Space(20)]
	public	Transform		m_tran;
	/// <summary>
	/// Parent of the pooled blood effects, so they follow the body.
	/// </summary>
	public	Transform		m_tranBody;
	/// <summary>
	/// Health bar fill: its x scale is set to FACTOR_HP, and its parent is hidden on death. It may
	/// be left unassigned, since every use checks it first.
	/// </summary>
	public	Transform		m_TranHP;
	public	Transform		m_tranWeaponRender;

	[SerializeField]
	private 	Transform			tranFreezePos;
	[SerializeField]
	protected	ItemText			_thisItemText;

	public			AnimationManager	m_AnimationManager;

	[Space(20)]
	public	CharacterOutfit	m_CharacterOutfit;
	public	WeaponData		WEAPON;
	public	HatData			HAT;
	public	ShieldData		SHIELD;
	public	ArmorData		ARMOR;

	/// <summary>
	/// Maximum HP, set only through ORIGINAL_HP, which also refills the current value.
	/// </summary>
	int iOriginal_hp;
	int iCurrent_Hp;

	public float	ATTACK_SPEED;
	public int		DAMAGE;

	/// <summary>
	/// Defence of the hat and shield: each arrow hit on them removes 1, or 2 on a boss, and at 0
	/// the item drops.
	/// </summary>
	public int		DEFENSE_HAT;
	public int		DEFENSE_SHIELD;
	public int		DEFENSE_HP_ARMMOR;
	
	/// <summary>
	/// Prevents stacking freezes. Both freeze paths set it, and ResetFreezeSupport clears it.
	/// </summary>
	public bool		IsFreezeActived;
	bool bHeadshot;

	/// <summary>
	/// While true, hits on body, hat or shield do not play the hit animation.
	/// </summary>
	protected	bool	bIsAttacking;

	[Header("_____ LIST ______")]
	[Space(20)]
	public	List<Rigidbody2D>	LIST_RIGI_BODY;
	public	List<HingeJoint2D>	LIST_HINGE_JOINT;
	GameObject			objEffectBlood;
	Transform			tranEffectBlood;
	/// <summary>
	/// Shared rotation for blood effects. Every call in this class sets y to -90 first, so only x
	/// and z keep their initial values.
	/// </summary>
	Vector3				vEffectBloodDirection = new Vector3(-33, 90, 0);

	#region	 PROPERTIES
	//____________________________________________________________
	//_____________________________________________________________

	public Vector2 CURRENT_POS {
		set {
			m_tran.position = value;
		}

		get {
			return m_tran.position;
		}
	}

	/// <summary>
	/// Setting it also refills CURRENT_HP, so assigning it after damage heals the character fully.
	/// </summary>
	public int ORIGINAL_HP {
		set {
			iOriginal_hp	= value;
			iCurrent_Hp		= value;
		}

		get {
			return iOriginal_hp;
		}
	}

	/// <summary>
	/// Values below zero are clamped to 0, so isDie can test for exactly 0. Example: 5 HP minus 8
	/// damage stores 0, not -3.
	/// </summary>
	public int CURRENT_HP {
		set {
			iCurrent_Hp = value;
			if (iCurrent_Hp < 0) {
				iCurrent_Hp = 0;
			}
		}

		get {
			return iCurrent_Hp;
		}
	}

	/// <summary>
	/// Share of HP left as a float, used as the health bar's x scale. Example: 30 of 120 gives
	/// 0.25.
	/// </summary>
	public float FACTOR_HP {
		get {
			return (CURRENT_HP * 1f) / ORIGINAL_HP;
		}
	}

    public bool isDie {
		get {
			return CURRENT_HP == 0;
		}
	}

	#endregion
	//____________________________________________________________

	#region UNITY FUNCTION

	//____________________________________________________________
	//_____________________________________________________________

	// Use this for initialization
	public virtual void Start()
	{
		// Until death, body parts are driven by animation rather than physics.
		if (LIST_RIGI_BODY != null) {
			foreach (Rigidbody2D l_r2d in LIST_RIGI_BODY) {
				l_r2d.bodyType = RigidbodyType2D.Kinematic;
			}
		}

		if (LIST_HINGE_JOINT != null) {
			foreach (HingeJoint2D l_hjnt in LIST_HINGE_JOINT) {
				l_hjnt.enabled	= false;
			}
		}
	}

	#endregion
	//____________________________________________________________

	//____________________________________________________________

	#region PUBLIC FUNCTION

	//____________________________________________________________
	//_____________________________________________________________

	public virtual void Init()
	{

	}

	public virtual void SetEffectBoss()
	{
		// Takes a pooled boss effect and pins it at the freeze point. The 1.5 body scale matches
		// the boss blood effect size.
		GameObject l_objBoss = TheObjectPoolingManager.Instance.GetObjectPooling(TheEnumManager.POOL.eff_boss).GetObject();
		l_objBoss.transform.SetParent(tranFreezePos);
		l_objBoss.transform.localPosition = Vector3.zero;
		l_objBoss.SetActive(true);
		m_tran.localScale = Vector3.one * 1.5f;
	}

	public virtual Vector2 GetStartingPos()
	{
		// The base returns the hiding position from GameMath.
		return GameMath.HIDING_POS;
	}

	public virtual Vector2 GetFreezePos()
	{
		return tranFreezePos.position;
	}

	public Quaternion GetRotation(Transform _tran, Vector3 _target)
	{
		// Returns a z-axis rotation pointing from _tran toward _target, in degrees from atan2; an
		// offset of (1,1) gives 45. The offset is recomputed only when the target lies right of
		// this character; otherwise the last offset stored in _pos is reused.
		if (_target.x > CURRENT_POS.x) {
			_pos = _target - _tran.position;
		}

		return Quaternion.AngleAxis(Mathf.Atan2(_pos.y, _pos.x) * 180 / Mathf.PI, Vector3.forward);
	}
	Vector3 _pos;

	public virtual void Die()
	{
		// Order matters here. Pending invokes and coroutines stop first, so no scheduled thaw or
		// coroutine runs on a dying character. Then the freeze is undone directly, physics takes
		// over the ragdoll, listeners are told, items drop, and the object is destroyed after 2
		// seconds.
		CancelInvoke();
		StopAllCoroutines();
       
		m_AnimationManager.Active(false);
        
        
		if (m_TranHP) {
			m_TranHP.parent.gameObject.SetActive(false);
		}

		// CancelInvoke above removed any scheduled thaw, so the thaw runs here. It does nothing if
		// the character is not frozen.
		ResetFreezeSupport();

		if (LIST_RIGI_BODY != null) {
			foreach (Rigidbody2D l_r2d in LIST_RIGI_BODY) {
				l_r2d.bodyType = RigidbodyType2D.Dynamic;
			}
		}

		if (LIST_HINGE_JOINT != null) {
			foreach (HingeJoint2D l_hjnt in LIST_HINGE_JOINT) {
				l_hjnt.enabled	= true;
			}
		}

		TheEventManager.PostEnemy_OnCharacterDie(this);

		// Each drop runs at most once, so a hat or shield already knocked off by hits is not
		// dropped again.
		m_CharacterOutfit.DropHat();
		m_CharacterOutfit.DropShield();
		m_CharacterOutfit.DropWeapon();

		Destroy(gameObject, 2);
	}

	public virtual void Attack(){
	}

	public virtual void Move(){
	}

	public virtual void HandleActiveSupport(TheEnumManager.SUPPORT _support)
	{
		// Every subscribed character receives the freeze support, but dead or already frozen ones
		// ignore it. The freeze lasts the support's fProccessTime seconds, after which
		// ResetFreezeSupport runs.
		if (_support == TheEnumManager.SUPPORT.freeze) {
			if (isDie) {
				return;
			}

			if (IsFreezeActived) {
				return;
			}

			IsFreezeActived			 = true;
			m_AnimationManager.m_Animator.speed = 0;
			// Clears any pending thaw before a new one is scheduled.
			CancelInvoke("ResetFreezeSupport");
			objFreeze	 = TheObjectPoolingManager.Instance.GetObjectPooling(TheEnumManager.POOL.effect_freeze).GetObject();
			objFreeze.SetActive(true);
			objFreeze.transform.position = GetFreezePos();
			// Matches the effect's size to this character, for example 1.5 for a boss.
			objFreeze.transform.localScale = m_tran.localScale;
			StopAllCoroutines();
			Invoke("ResetFreezeSupport", TheWeaponManager.Instance.GetSupport(TheEnumManager.SUPPORT.freeze)._supportData.fProccessTime);
		}
	}
	GameObject objFreeze;

	public virtual void HandleFireballExplosion(Fireball _fireball)
	{
		// Raised for every fireball explosion; only characters closer than 3 units are affected,
		// and a hero under shield support is skipped. A freeze fireball freezes and damages,
		// thawing after a fixed 3 seconds, and an already frozen target takes no damage from it.
		// Other fireballs play blood, a sound and the hit animation before dealing damage.
		if (isDie) {
			return;
		}

		if (DATA.eKindOfCharacter == TheEnumManager.KIND_OF_CHARACTER.hero) {
			if (Character.Instance.IsShieldSuppportActived) {
				return;
			}
		}

		if (Vector2.Distance(_fireball.CURRENT_POS, CURRENT_POS) < 3) {
			if (_fireball.eWeapon == TheEnumManager.WEAPON.fireball_freeze) {
				if (isDie) {
					return;
				}

				if (IsFreezeActived) {
					return;
				}

				IsFreezeActived			 = true;
				m_AnimationManager.m_Animator.speed = 0;
				CancelInvoke("ResetFreezeSupport");
				objFreeze	 = TheObjectPoolingManager.Instance.GetObjectPooling(TheEnumManager.POOL.effect_freeze).GetObject();
				objFreeze.SetActive(true);
				objFreeze.transform.position = GetFreezePos();
				objFreeze.transform.localScale = m_tran.localScale;

				// When this damage kills, Die runs first, and the damage text and health updates
				// below still run afterwards.
				CURRENT_HP -= _fireball._CharacterOwner.DAMAGE;
				if (CURRENT_HP == 0) {
					Die();
				}

				if (DATA.eKindOfCharacter != TheEnumManager.KIND_OF_CHARACTER.hero) {
					MainCode_Gameplay.Instance.SetTextDamage(_fireball._CharacterOwner.DAMAGE, CURRENT_POS);
				}

				if (DATA.eKindOfCharacter == TheEnumManager.KIND_OF_CHARACTER.hero) {
					TheEventManager.PostGameEvent_OnUpdatePlayerHealth();
				}
				else {
					if (m_TranHP) {
						m_TranHP.localScale = new Vector3(FACTOR_HP, 1, 1);
					}
				}

				StopAllCoroutines();
				Invoke("ResetFreezeSupport", 3);
			}
			else {
				vEffectBloodDirection.y = -90;
				ShowEffectBlood(vEffectBloodDirection);
				TheSoundManager.Instance.PlayHumanHitWeapon();

				m_AnimationManager.GetAnimation("hit").Play();

				CURRENT_HP -= _fireball._CharacterOwner.DAMAGE;
				if (CURRENT_HP == 0) {
					Die();
				}

				if (DATA.eKindOfCharacter != TheEnumManager.KIND_OF_CHARACTER.hero) {
					MainCode_Gameplay.Instance.SetTextDamage(_fireball._CharacterOwner.DAMAGE, CURRENT_POS);
				}

				if (DATA.eKindOfCharacter == TheEnumManager.KIND_OF_CHARACTER.hero) {
					TheEventManager.PostGameEvent_OnUpdatePlayerHealth();
				}
				else {
					if (m_TranHP) {
						m_TranHP.localScale = new Vector3(FACTOR_HP, 1, 1);
					}
				}
			}
		}
	}

	#endregion
	//____________________________________________________________

	protected virtual void ResetFreezeSupport()
	{
		// Does nothing unless frozen, so repeated calls thaw only once.
		if (!IsFreezeActived) {
			return;
		}

		IsFreezeActived			 = false;
		if (m_AnimationManager) {
			m_AnimationManager.m_Animator.speed = 1;
		}

		// Hides the pooled freeze effect, then plays an ice-break effect and sound where the
		// character stands.
		if (objFreeze) {
			objFreeze.transform.SetParent(null);
			objFreeze.gameObject.SetActive(false);

			GameObject l_objEffIceBreak = TheObjectPoolingManager.Instance.GetObjectPooling(TheEnumManager.POOL.effect_freeze_break).GetObject();
			l_objEffIceBreak.transform.position = CURRENT_POS;
			l_objEffIceBreak.SetActive(true);

			TheSoundManager.Instance.PlaySound(TheSoundManager.SOUND.sfx_ice_break);
		}
	}

	public virtual void RemoveShield()
	{
	}

	public virtual void RemoveHat()
	{
	}

	public virtual void RemoveArmor()
	{
	}

	#region On Weapon Collide

	public virtual void HandleOnWeaponHitBody(CharacterBase _character, Arrow _arrow)
	{
		// Every character receives each body hit, and only the target continues. The hit sound
		// plays before the death check, so a dead target still makes it.
		if (_character != this) {
			return;
		}

		TheSoundManager.Instance.PlayHumanHitWeapon();
		/////////////////
		if (isDie) {
			return;
		}

		if (DATA.eKindOfCharacter == TheEnumManager.KIND_OF_CHARACTER.hero) {
			if (Character.Instance.IsShieldSuppportActived) {
				return;
			}
		}

		if (!bIsAttacking) {
			m_AnimationManager.GetAnimation("hit").Play();
		}

		// Example: 20 HP and 25 damage clamps to 0 and triggers Die.
		CURRENT_HP -= _arrow._CharacterOwner.DAMAGE;
		if (CURRENT_HP == 0) {
			Die();
		}

		// For an enemy, a hero's arrow scores kill_enemy if this hit killed and hit_body
		// otherwise, while enemy-on-enemy hits show blood instead. A hero shows blood and
		// refreshes the player health display.
		if (DATA.eKindOfCharacter != TheEnumManager.KIND_OF_CHARACTER.hero) {
			if (m_TranHP) {
				m_TranHP.localScale = new Vector3(FACTOR_HP, 1, 1);
			}

			MainCode_Gameplay.Instance.SetTextDamage(_arrow._CharacterOwner.DAMAGE, CURRENT_POS);

			if (_arrow._CharacterOwner.DATA.eKindOfCharacter == TheEnumManager.KIND_OF_CHARACTER.hero) {
				if (isDie) {
					MainCode_Gameplay.Instance.SetScore(TheEnumManager.SCORE.kill_enemy);
				}
				else {
					MainCode_Gameplay.Instance.SetScore(TheEnumManager.SCORE.hit_body);
				}
			}
			else {
				vEffectBloodDirection.y = -90;
				ShowEffectBlood(vEffectBloodDirection);
			}
		}
		else {
			vEffectBloodDirection.y = -90;
			ShowEffectBlood(vEffectBloodDirection);
			TheEventManager.PostGameEvent_OnUpdatePlayerHealth();
		}
	}

	public virtual void HandleOnWeaponHitShield(CharacterBase _character, Arrow _arrow)
	{
		// Wears down the shield without touching HP. Example: a boss with DEFENSE_SHIELD 3 goes to
		// 1, then to -1, which is clamped to 0; the shield drops and SHIELD is cleared.
		if (_character != this) {
			return;
		}

		if (isDie) {
			return;
		}

		if (SHIELD == null) {
			return;
		}

		if (DATA.eKindOfCharacter == TheEnumManager.KIND_OF_CHARACTER.hero) {
			if (Character.Instance.IsShieldSuppportActived) {
				return;
			}
		}

		if (!bIsAttacking) {
			m_AnimationManager.GetAnimation("hit").Play();
		}

		// _character equals this here, so this reads the target's own boss flag.
		if (_character.IsBoss) {
			DEFENSE_SHIELD -= 2;
		}
		else {
			DEFENSE_SHIELD -= 1;
		}

		if (DEFENSE_SHIELD <= 0) {
			DEFENSE_SHIELD = 0;
			TheSoundManager.Instance.PlaySound(TheSoundManager.SOUND.sfx_drop_shield);

			m_CharacterOutfit.DropShield();
			// Once cleared, later shield hits return at the null check above.
			SHIELD	= null;
			RemoveShield();
		}
		else {
			TheSoundManager.Instance.PlaySound(TheSoundManager.SOUND.sfx_hit_shield);
		}

		// This is false after the shield was dropped above, so no text appears then.
		if (SHIELD) {
			_thisItemText.Show(DEFENSE_SHIELD, SHIELD);
		}

		if (DATA.eKindOfCharacter != TheEnumManager.KIND_OF_CHARACTER.hero) {
			if (_arrow._CharacterOwner.DATA.eKindOfCharacter == TheEnumManager.KIND_OF_CHARACTER.hero) {
				MainCode_Gameplay.Instance.SetScore(TheEnumManager.SCORE.hit_weapon);
			}
		}
		else {
			TheEventManager.PostGameEvent_OnUpdatePlayerHealth();
		}
	}

	public virtual void HandleOnWeaponHitHat(CharacterBase _character, Arrow _arrow)
	{
		// Same flow as the shield handler, applied to DEFENSE_HAT and HAT.
		if (_character != this) {
			return;
		}

		if (isDie) {
			return;
		}

		if (HAT == null) {
			return;
		}

		if (DATA.eKindOfCharacter == TheEnumManager.KIND_OF_CHARACTER.hero) {
			if (Character.Instance.IsShieldSuppportActived) {
				return;
			}
		}

		if (!bIsAttacking) {
			m_AnimationManager.GetAnimation("hit").Play();
		}

		if (_character.IsBoss) {
			DEFENSE_HAT -= 2;
		}
		else {
			DEFENSE_HAT -= 1;
		}

		if (DEFENSE_HAT <= 0) {
			DEFENSE_HAT = 0;
			TheSoundManager.Instance.PlaySound(TheSoundManager.SOUND.sfx_drop_hat);

			m_CharacterOutfit.DropHat();
			HAT	= null;
			RemoveHat();
		}
		else {
			TheSoundManager.Instance.PlaySound(TheSoundManager.SOUND.sfx_hit_hat);
		}

		if (HAT) {
			_thisItemText.Show(DEFENSE_HAT, HAT);
		}

		if (DATA.eKindOfCharacter != TheEnumManager.KIND_OF_CHARACTER.hero) {
			if (_arrow._CharacterOwner.DATA.eKindOfCharacter == TheEnumManager.KIND_OF_CHARACTER.hero) {
				MainCode_Gameplay.Instance.SetScore(TheEnumManager.SCORE.hit_weapon);
			}
		}
		else {
			TheEventManager.PostGameEvent_OnUpdatePlayerHealth();
		}
	}

	void HandleOnWeaponHitHeadshot(CharacterBase _character, Arrow _arrow)
	{
		// Kills outright, whatever the damage or HP. The headshot label and sound play when a hero
		// is hit, or when an enemy is hit by a hero; only the latter scores.
		if (_character == null) {
			return;
		}

		if (_character != this) {
			return;
		}

		if (isDie) {
			return;
		}

		if (DATA.eKindOfCharacter == TheEnumManager.KIND_OF_CHARACTER.hero) {
			if (Character.Instance.IsShieldSuppportActived) {
				return;
			}
		}

		TheSoundManager.Instance.PlayHumanHitWeapon();

		if (DATA.eKindOfCharacter != TheEnumManager.KIND_OF_CHARACTER.hero) {
			if (_arrow._CharacterOwner.DATA.eKindOfCharacter == TheEnumManager.KIND_OF_CHARACTER.hero) {
				MainCode_Gameplay.Instance.ShowHeadshotLable();
				TheSoundManager.Instance.PlaySound(TheSoundManager.SOUND.sfx_headshot);

				MainCode_Gameplay.Instance.SetScore(TheEnumManager.SCORE.headshot);
			}
		}
		else {
			MainCode_Gameplay.Instance.ShowHeadshotLable();
			TheSoundManager.Instance.PlaySound(TheSoundManager.SOUND.sfx_headshot);
		}

		// Setting 0 directly makes isDie true before Die runs.
		CURRENT_HP = 0;
		Die();

		// For a hero, the blood and the health refresh come after Die.
		if (DATA.eKindOfCharacter == TheEnumManager.KIND_OF_CHARACTER.hero) {
			vEffectBloodDirection.y = -90;
			ShowEffectBlood(vEffectBloodDirection);
			TheEventManager.PostGameEvent_OnUpdatePlayerHealth();
		}
	}

	#endregion
	//____________________________________________________________

	//____________________________________________________________

	void ShowEffectBlood(Vector3 _direction)
	{
		// Pooled blood effect placed at the body's origin. A boss gets 1.5 scale to match its
		// enlarged body from SetEffectBoss.
		objEffectBlood = TheObjectPoolingManager.Instance.GetObjectPooling(TheEnumManager.POOL.effect_blood).GetObject();
		tranEffectBlood = objEffectBlood.transform;
		tranEffectBlood.SetParent(m_tranBody);
		tranEffectBlood.localPosition = Vector3.zero;
		tranEffectBlood.eulerAngles = _direction;
		objEffectBlood.SetActive(true);

		if (IsBoss) {
			tranEffectBlood.localScale = Vector3.one * 1.5f;
		}
		else {
			tranEffectBlood.localScale = Vector3.one;
		}
	}

	#region FUNCTION REGISTER

	//____________________________________________________________
	//_____________________________________________________________

	public virtual void OnEnable()
	{
		// All characters subscribe to the same static events, hence the target or distance check
		// at the top of each handler.
		TheEventManager.OnActivedSupport			+= HandleActiveSupport;
		TheEventManager.OnFireballExplosion			+= HandleFireballExplosion;
		TheEventManager.OnWeaponHitHat				+= HandleOnWeaponHitHat;
		TheEventManager.OnWeaponHitShield			+= HandleOnWeaponHitShield;
		TheEventManager.OnWeaponHitBody				+= HandleOnWeaponHitBody;
		TheEventManager.OnWeaponHitHeadshot			+= HandleOnWeaponHitHeadshot;
	}

	public virtual void OnDisable()
	{
		TheEventManager.OnActivedSupport			-= HandleActiveSupport;
		TheEventManager.OnFireballExplosion			-= HandleFireballExplosion;
		TheEventManager.OnWeaponHitHat				-= HandleOnWeaponHitHat;
		TheEventManager.OnWeaponHitShield			-= HandleOnWeaponHitShield;
		TheEventManager.OnWeaponHitBody				-= HandleOnWeaponHitBody;
		TheEventManager.OnWeaponHitHeadshot			-= HandleOnWeaponHitHeadshot;

		// Also cancels pending invokes such as a scheduled thaw.
		CancelInvoke();
	}

	#endregion

}
