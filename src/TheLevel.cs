/*
 * Builds the level's enemy list, then releases those enemies over time and decides the outcome
 * from death events. Default levels instantiate random non-player characters, parked inactive at
 * HIDE_POS. Other levels use the serialized LIST_ENEMY. Start calls Play, which sets the status to
 * playing and starts IePlay. After two seconds, IePlay activates each enemy in list order, with a
 * mode-dependent gap between them. Character-death events post game over for the player, or post a
 * win once every released count reaches zero. Arrow events keep a list that CheckArrowAlive scans.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.SceneManagement;
public class TheLevel : MonoBehaviour
{
    /// <summary>
    /// Only the first TheLevel to wake is stored; later instances leave Instance unchanged.
    /// </summary>
    public static TheLevel Instance;
    private Vector2 HIDE_POS = GameMath.HIDING_POS;

    /// <summary>
    /// When true, Awake fills LIST_ENEMY randomly; otherwise the list must already be filled,
    /// because IePlay iterates it.
    /// </summary>
    public bool isDefaul;

    private Transform m_tran;

    public List<CharacterBase> LIST_ENEMY;
    public int iTOTAL_ENEMY;

    [SerializeField]
    private List<Arrow> LIST_ARROW_IN_GAMEPLAY;
    /// <summary>
    /// Set to the full list size in IePlay and decremented once per enemy death, so it counts
    /// enemies not yet killed, including unreleased ones.
    /// </summary>
    [SerializeField]
    private int iCountTotalEnemyOnGameplay;
    public int iPlayerScore;

    private void Awake()
    {
        if (Instance == null)
        {
            Instance = this;
        }
        m_tran = transform;
        LIST_ARROW_IN_GAMEPLAY = new List<Arrow>();

        if (isDefaul)
        {
            CreateLevel();
        }
        else
        {
            // Provisional value only: IePlay replaces iTOTAL_ENEMY with LIST_ENEMY.Count.
            iTOTAL_ENEMY = m_tran.childCount;
        }
    }

    GameObject _objEnemy;
    private Vector2 vConfigPos;

    private void Start()
    {
        TheEventManager.PostGameEvent_OnStartLevel();
        Debug.Log("关卡: " + TheDataManager.Instance.THE_DATA_PLAYER.CURRENT_LEVEL);
        // Level 1 opens the tutorial popup but still continues into Play.
        if (TheDataManager.Instance.THE_DATA_PLAYER.CURRENT_LEVEL == 1)
        {
            Debug.Log("tutorial");
            TheUiManager.Instance.ShowPopup(TheUiManager.POP_UP.tutorial);
        }
        Play();
        TheEventManager.PostGameEvent_OnLoadLevelDone();
    }

    private void CreateLevel()
    {
        Debug.Log("*** RANDOM LEVEL ***");
        int _numberEnemyEachLevel = GameMath.GetNumberEnemyEachLevel();
        for (int i = 0; i < _numberEnemyEachLevel; i++)
        {
            // Redraws a random index until it hits a non-player entry, so the player character is
            // never spawned as an enemy.
            while (true)
            {
                int _indexCharacter = Random.Range(0, TheWeaponManager.Instance.LIST_CHARACTER_DATA.Count);
                if (TheWeaponManager.Instance.LIST_CHARACTER_DATA[_indexCharacter].eKindOfCharacter != TheEnumManager.KIND_OF_CHARACTER.player)
                {
                    _objEnemy = Instantiate(TheWeaponManager.Instance.LIST_CHARACTER_DATA[_indexCharacter].GetPrefab(), HIDE_POS, Quaternion.identity);
                    LIST_ENEMY.Add(_objEnemy.GetComponent<CharacterBase>());
                    // Kept inactive so it neither counts in CountEnemyOnGameplay nor acts until
                    // IePlay turns it on.
                    _objEnemy.SetActive(false);
                    break;
                }
            }

        }
    }

    private WaitForSeconds _waitToApearEnemy;

    public void Play()
    {
        // Any other mode keeps whatever delay was set before.
        switch (TheDataManager.Instance.THE_DATA_PLAYER.eGAME_MODE)
        {
            case TheEnumManager.GAME_MODE.campain:
                _waitToApearEnemy = _waitToApearEnemy_Campaint;
                break;
            case TheEnumManager.GAME_MODE.nightmare:
                _waitToApearEnemy = _waitToApearEnemy_Nightmare;
                break;
        }
        StartCoroutine(IePlay(_waitToApearEnemy));
        // Status becomes playing at once, while the first enemy appears only after IePlay's
        // two-second delay.
        MainCode_Gameplay.Instance.GAME_MANAGER.SetStatus(GameManager.GAME_STATUS.playing);
    }

    private WaitForSeconds _wait1s = new WaitForSeconds(1);
    private WaitForSeconds _waitToApearEnemy_Campaint = new WaitForSeconds(4);
    private WaitForSeconds _waitToApearEnemy_Nightmare = new WaitForSeconds(3);

    private IEnumerator IePlay(WaitForSeconds _wait)
    {
        yield return new WaitForSeconds(2);
        iTOTAL_ENEMY = LIST_ENEMY.Count;
        iCountTotalEnemyOnGameplay = iTOTAL_ENEMY;
        for (int i = 0; i < iTOTAL_ENEMY; i++)
        {
            // A slot frees only when an enemy object is deactivated or destroyed; until then this
            // re-checks every second.
            while (CountEnemyOnGameplay() >= 8)
            {
                yield return _wait1s;
            }
            _countEnemy++;
            LIST_ENEMY[i].gameObject.SetActive(true);
            // Only the last enemy can be a boss, for example index 9 of 10.
            if (i == iTOTAL_ENEMY - 1 && GameMath.IsBossLevel())
            {
                LIST_ENEMY[i].IsBoss = true;
            }
            LIST_ENEMY[i].Init();
            // Fills the bar by the share released so far: the third of ten enemies gives 0.3.
            MainCode_Gameplay.Instance.m_EnemyBar.SetFillmount((i + 1f) / iTOTAL_ENEMY);
            yield return _wait;
        }
    }

    public int CountEnemyOnGameplay()
    {
        _sum = 0;
        for (int i = 0; i < iTOTAL_ENEMY; i++)
        {
            // Unity's object test also skips enemies whose objects were destroyed.
            if (LIST_ENEMY[i] && LIST_ENEMY[i].gameObject.activeInHierarchy)
            {
                _sum++;
            }
        }
        return _sum;
    }

    private void HandeOnCharacterDie(CharacterBase _character)
    {
        if (_character.DATA.eKindOfCharacter == TheEnumManager.KIND_OF_CHARACTER.player)
        {
            TheEventManager.PostGameEvent_OnGameOver();
        }
        else
        {
            iCountTotalEnemyOnGameplay--;
            // With five enemies, the fifth death brings the counter from 1 to 0 and posts the win
            // exactly once.
            if (iCountTotalEnemyOnGameplay == 0)
            {
                TheEventManager.PostGameEvent_OnGameWin();
            }
        }
    }

    /// <summary>
    /// True only if some tracked arrow still exists, has a weapon collider and is active.
    /// </summary>
    public bool CheckArrowAlive()
    {
        foreach (Arrow _arrow in LIST_ARROW_IN_GAMEPLAY)
        {
            if (_arrow)
            {
                if (_arrow._thisCollider.eCollider == TheEnumManager.COLLIDER.is_weapon)
                {
                    if (_arrow.gameObject.activeInHierarchy)
                    {
                        return true;
                    }
                }
            }
        }
        return false;
    }

    public bool CheckEnemyAlive()
    {
        foreach (CharacterBase _enemy in LIST_ENEMY)
        {
            // Unreleased enemies are not dead, so this stays true until every listed enemy has
            // died.
            if (!_enemy.isDie)
            {
                return true;
            }
        }
        return false;
    }

    private void HandleOnDestroyArrow(Arrow _arrow)
    {
        LIST_ARROW_IN_GAMEPLAY.Remove(_arrow);
    }

    private void HandleOnNewArrow(Arrow _arrow)
    {
        LIST_ARROW_IN_GAMEPLAY.Add(_arrow);
    }

    private void HandleOnCharacterBorn(CharacterBase _character)
    {
        if (_character.DATA.eKindOfCharacter != TheEnumManager.KIND_OF_CHARACTER.player)
        {
            // Contains keeps an enemy from being listed twice.
            if (!LIST_ENEMY.Contains(_character))
            {
                LIST_ENEMY.Add(_character);
            }
        }
    }

    private void OnEnable()
    {
        // Each subscription is matched in OnDisable, so a disabled level stops receiving these
        // events.
        TheEventManager.OnCharacterDie += HandeOnCharacterDie;
        TheEventManager.OnNewArrow += HandleOnNewArrow;
        TheEventManager.OnDestroyArrow += HandleOnDestroyArrow;
    }

    private void OnDisable()
    {
        TheEventManager.OnCharacterDie -= HandeOnCharacterDie;
        TheEventManager.OnNewArrow -= HandleOnNewArrow;
        TheEventManager.OnDestroyArrow -= HandleOnDestroyArrow;
    }

    private int _countEnemy;
    private int _sum;
}
