/*
 * Static tuning formulas for enemy counts, HP, shot counts, hit chance, coin rewards and speeds,
 * most scaled by the current level or game mode read from the data manager.
 */
using UnityEngine;
using System;

/*
 * HIDING_POS
 * 
 * MAIN_CHARACTER_POS
 * 
 * UNIT_PRICE_WEAPON_DAMAGE
 * UNIT_PRICE_HAT_DEFENSE
 * UNIT_PRICE_SHIELD_DEFENSE
 * UNIT_PRICE_ARMOR_HP
 * 
 * 
 * GetLevelToUnlockWeapon(int _index)
 * GetLevelToUnlockHat(int _index)
 * GetLevelToUnlockArmor(int _index)
 * GetLevelToUnlockShield(int _index)
 * 
 * CalEnemyHp(int _iBaseHp, bool isBoss)
 * CalcGiftcoin(int _score)
 * GetNumberShotOfMagic(bool isBoss = false)
 * ConfigHitCharacterOfArcherShot()
 * 
 * GetNumberEnemyEachLevel()
 * 
 * IsBossLevel()
 * GetSpeed(TheEnumManager.SPEED _speed)
 */
public class GameMath {
  public static Vector2 HIDING_POS = new Vector2(1000, 1000);
  public static Vector2 MAIN_CHARACTER_POS = new Vector2(-6.57f, -3.66f);

  #region UN-LOAD GAME VARS
  public static int UNIT_PRICE_WEAPON_DAMAGE = 12;
  public static int UNIT_PRICE_HAT_DEFENSE = 130;
  public static int UNIT_PRICE_SHIELD_DEFENSE = 150;
  public static int UNIT_PRICE_ARMOR_HP = 3;
  #endregion

  public static int GetLevelToUnlockWeapon(int _index) {
    if(_index == 0) {
      return 0;
    }

    // Any index is multiplied by 0, so every unlock level is 0.
    return (int)((_index * _index * 0f) + 0f) ;
  }

  public static int GetLevelToUnlockHat(int _index) {
    return (int)((_index * _index * 0f) + 0f) ;
  }

  public static int GetLevelToUnlockArmor(int _index) {
    return (int)((_index * _index * 0f) + 0f);
  }

  public static int GetLevelToUnlockShield(int _index) {
    return (int)((_index * _index * 0f) + 0f);
  }

  private static int _configprobailityHitTargetOfArcher = 10;
  #region VARS
  private static int _randArcherShot;
  #endregion

  /// <summary>
  /// Example: base 100 at level 20 gives 140; nightmare doubles that to 280, and a boss multiplies
  /// it by 30 to 8400.
  /// </summary>
  public static int CalEnemyHp(int _iBaseHp, bool isBoss) {
    int value = 0;

    int lv = TheDataManager.Instance.THE_DATA_PLAYER.CURRENT_LEVEL;

    value = _iBaseHp + (lv * 2);

    // The cap applies before the mode and boss multipliers, so the highest result is 500 × 2 × 30
    // = 30000.
    if(value > 500) {
      value = 500;
    }

    if( TheDataManager.Instance.THE_DATA_PLAYER.eGAME_MODE == TheEnumManager.GAME_MODE.nightmare) {
      value *= 2;
    }

    if(isBoss) {
      return value * 30;
    } else {
      return value;
    }
  }

  public static int CalcGiftcoin(int _score) {
    int lv = TheDataManager.Instance.THE_DATA_PLAYER.CURRENT_LEVEL;
    int value = 0;

    // The divisor grows with the level band. Example: score 3000 at level 15 gives 20, while score
    // 1000 at level 5 gives 7, raised to the minimum of 10.
    if(lv <= 10) {
      value = _score / 140;
    } else if(lv > 10 && lv <= 20) {
      value = _score / 150;
    } else if(lv > 20 && lv <= 50) {
      value = _score / 160;
    } else {
      value = _score / 190;
    }

    if(value < 10) {
      value = 10;
    }

    return value;
  }

  public static int GetNumberShotOfMagic(bool isBoss = false) {
    if(isBoss) {
      return 3;
    }

    // Integer Random.Range excludes the maximum, so this is 0 to 100, 101 values; it is drawn
    // before the level check even below level 10.
    int probaility = UnityEngine.Random.Range(0, 101);

    int lv = TheDataManager.Instance.THE_DATA_PLAYER.CURRENT_LEVEL;
    if(lv < 10) {
      return 1;
    } else if(lv >= 10 && lv <= 30) {
      // At levels 10 to 30, 71 values give one shot, 19 give two and 11 give three.
      if(probaility <= 70) {
        return 1;
      } else if(probaility >= 90){
        return 3;
      } else {
        return 2;
      }
    } else if(lv > 30 && lv <= 50) {
      if(probaility <= 50) {
        return 1;
      } else if(probaility >= 80){
        return 3;
      } else {
        return 2;
      }
    } else {
      if(probaility <= 50) {
        return 1;
      } else if(probaility >= 70){
        return 3;
      } else {
        return 2;
      }
    }

  }

  public static bool ConfigHitCharacterOfArcherShot() {
    // The result is stored in a static shared by all callers. Over 0..100, campaign hits on 11 of
    // 101 values and nightmare on 16, since 10 × 1.5 truncates to 15; other modes never hit.
    _randArcherShot = UnityEngine.Random.Range(0, 101);

    switch(TheDataManager.Instance.THE_DATA_PLAYER.eGAME_MODE) {
      case TheEnumManager.GAME_MODE.campain:
        if(_randArcherShot <= _configprobailityHitTargetOfArcher) {
          return true;
        }
        break;

      case TheEnumManager.GAME_MODE.nightmare:
        if(_randArcherShot <= (int)(_configprobailityHitTargetOfArcher * 1.5f)) {
          return true;
        }
        break;
    }

    return false;
  }

  public static int GetNumberEnemyEachLevel() {
    int lv = TheDataManager.Instance.THE_DATA_PLAYER.CURRENT_LEVEL;
    int _numberEnemy = 0;

    if(lv < 3) {
      _numberEnemy = 2;
    } else if(lv >= 3 && lv < 8) {
      _numberEnemy = 3;
    } else if(lv >= 8 && lv < 10) {
      _numberEnemy = 5;
    } else if(lv >= 10 && lv < 15) {
      _numberEnemy = 10;
    } else if(lv >= 15 && lv < 20) {
      _numberEnemy = 15;
    } else if(lv >= 20 && lv < 30) {
      _numberEnemy = 20;
    } else if(lv >= 30 && lv < 40) {
      _numberEnemy = 25;
    } else if(lv >= 40 && lv < 45) {
      _numberEnemy = 30;
    } else if(lv >= 45 && lv < 50) {
      _numberEnemy = 35;
    } else if(lv >= 50 && lv < 60) {
      _numberEnemy = 40;
    } else if(lv >= 60 && lv < 70) {
      _numberEnemy = 45;
    } else if(lv >= 70 && lv < 80) {
      _numberEnemy = 50;
    } else if(lv >= 80 && lv < 100) {
      _numberEnemy = 60;
    } else {
      // The maximum is exclusive here, so level 100 and above get 60 to 79 enemies.
      _numberEnemy = UnityEngine.Random.Range(60, 80);
    }

    return _numberEnemy;
  }

  public static bool IsBossLevel() {
    int lv = TheDataManager.Instance.THE_DATA_PLAYER.CURRENT_LEVEL;
    if(lv <= 0) {
      return false;
    }

    // Boss levels are the positive multiples of 5: 5, 10, 15 and so on.
    if(lv % 5 == 0) {
      return true;
    }

    return false;
  }

  public static float GetSpeed(TheEnumManager.SPEED _speed) {
    // The enemies use this as units per second with Time.deltaTime in their MoveTowards calls;
    // unmatched values give 1.
    switch(_speed) {
      case TheEnumManager.SPEED.slow:
        return 0.8f;

      case TheEnumManager.SPEED.medium:
        return 2;

      case TheEnumManager.SPEED.fast:
        return 3.5f;

      default: 
        return 1;
    }
  }
}
