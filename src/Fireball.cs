/*
 * Explodes a fireball once, shows a pooled effect and hides it, and chains the blast through a
 * shared event to nearby fireballs of the same weapon type.
 */
using UnityEngine;

public class Fireball : Arrow {

  #region CUTOM VAR
  /// <summary>
  /// This flag blocks re-entry for 0.3 seconds after an explosion, so the chain of events cannot
  /// loop back into the same fireball.
  /// </summary>
  private bool isReadyToExplosion = true;
  #endregion
  private GameObject objEffectExplosion;
  public override void Explosion() {
    if(!isReadyToExplosion) {
      return;
    }

    isReadyToExplosion = false;
    Invoke("ResetReadyState", 0.3f);

    // Each other fireball of the same type within 1.5 units explodes in turn; when their own posts
    // reach this one, the flag already blocks it.
    TheEventManager.PostEvent_FireballExplosion(this);

    if(eWeapon == TheEnumManager.WEAPON.fireball_yellow) {
      objEffectExplosion = TheObjectPoolingManager.Instance.GetObjectPooling(TheEnumManager.POOL.effect_explosion_yellow).GetObject();
      TheSoundManager.Instance.PlaySound(TheSoundManager.SOUND.sfx_explosion);
    } else if(eWeapon == TheEnumManager.WEAPON.fireball_blue) {
      objEffectExplosion = TheObjectPoolingManager.Instance.GetObjectPooling(TheEnumManager.POOL.effect_explosion_Blue).GetObject();
      TheSoundManager.Instance.PlaySound(TheSoundManager.SOUND.sfx_explosion);
    } else if(eWeapon == TheEnumManager.WEAPON.fireball_freeze) {
      objEffectExplosion = TheObjectPoolingManager.Instance.GetObjectPooling(TheEnumManager.POOL.effect_explosion_Freeze).GetObject();
      TheSoundManager.Instance.PlaySound(TheSoundManager.SOUND.sfx_ice_break);
    } else if(eWeapon == TheEnumManager.WEAPON.fireball_boss) {
      objEffectExplosion = TheObjectPoolingManager.Instance.GetObjectPooling(TheEnumManager.POOL.effect_explosion_Boss).GetObject();
      TheSoundManager.Instance.PlaySound(TheSoundManager.SOUND.sfx_explosion);
    }

    objEffectExplosion.transform.position = CURRENT_POS;
    objEffectExplosion.SetActive(true);

    // The fireball is deactivated rather than destroyed.
    _thisGameobject.SetActive(false);
  }

  protected override void HandleFireballExplosion( Fireball _fireball) {
    if( _fireball == this) {
      return;
    }

    if(_fireball.eWeapon != eWeapon) {
      return;
    }

    // Example: A at (0,0) and B at (1,1) are about 1.41 apart, so B explodes with A; at (2,0) it
    // would not.
    if( Vector2.Distance(_fireball.CURRENT_POS, CURRENT_POS) < 1.5f) {
      Explosion();
    }
  }

  private void ResetReadyState() {
    isReadyToExplosion = true;
  }
}
