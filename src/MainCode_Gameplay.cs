/*
 * Runs a gameplay scene. It spawns the character, background and level, forwards each frame to
 * PlayerInput, and reacts to game events by updating the HUD, freezing time under popups and
 * driving game over and victory. Handlers are registered in OnEnable and removed in OnDisable,
 * which also saves player data. GAME_MANAGER's status guards both end states so that each is
 * handled once, and the static Instance lets PlayerInput reach this controller.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.UI;

public class MainCode_Gameplay : MonoBehaviour
{
    public static MainCode_Gameplay Instance;

    public GameManager GAME_MANAGER;

    [Space(20)]
    [SerializeField] private Button buPause;
    [SerializeField] private Text txtLevel;
    [SerializeField] private Text txtScore;
    [SerializeField] private GameObject objHeadshot;

    [Space(30)]
    public bool IsShotTouching;


    public PlayerInput m_PlayerInput;

    public UiBar m_HpBar;
    public UiBar m_ShieldBar;
    public UiBar m_HatBar;
    public UiBar m_EnemyBar;

    /// <summary>
    /// These static fields outlive the scene. HandleGameWin clears the background reference and
    /// records the game mode on victory.
    /// </summary>
    private static int iPRE_BG;
    private static GameObject objCURRENG_BG;
    private static TheEnumManager.GAME_MODE ePRE_GAMEMODE;

    private int _indexOfBg = 0;

    private void Awake()
    {
        // Only the first instance is kept, and later ones leave Instance unchanged.
        if (MainCode_Gameplay.Instance == null)
        {
            MainCode_Gameplay.Instance = this;
        }

        MusicManager.Instance.Play();
        // An object named exactly "Main Camera" with a Camera component must exist for this
        // lookup.
        Camera _cameraPopup = GameObject.Find("Main Camera").GetComponent<Camera>();
        TheUiManager.Instance.SetCameraForPopupCanvas(_cameraPopup);
    }

    private void Start()
    {
        GameObject.Instantiate<GameObject>(TheWeaponManager.Instance.GetCharacterData(TheEnumManager.KIND_OF_CHARACTER.character).GetPrefab());

        GAME_MANAGER.SetStatus(GameManager.GAME_STATUS.loading);

        m_PlayerInput.Init();

        //Load bg
        LoadBg();

        //load
        LoadLevel(TheDataManager.Instance.THE_DATA_PLAYER.CURRENT_LEVEL);

        //Set button:
        buPause.onClick.AddListener(() => { SetButton(buPause); });

        txtScore.text = "得分: 0";
        TheEventManager.PostGameEvent_OnUpdateInfo();


    }

    private void SetButton(Button _bu)
    {
        if (_bu == buPause)
        {
            TheSoundManager.Instance.PlaySound(TheSoundManager.SOUND.ui_click_next);
            TheUiManager.Instance.ShowPopup(TheUiManager.POP_UP.pause);
        }
    }

    private void LoadLevel(int _indexLevel)
    {
        GameObject _objTemp = null;

        switch (TheDataManager.Instance.THE_DATA_PLAYER.eGAME_MODE)
        {
            case TheEnumManager.GAME_MODE.campain:
                // Campaign mode looks up Levels/Level_<n>, for example Levels/Level_7, and falls
                // back to Levels/Level_Defaul when that prefab is missing. Nightmare mode always
                // uses the fallback.
                _objTemp = Resources.Load<GameObject>("Levels/" + "Level_" + _indexLevel);

                if (_objTemp == null)
                {
                    _objTemp = Resources.Load<GameObject>("Levels/Level_Defaul");
                }
                break;
            case TheEnumManager.GAME_MODE.nightmare:
                _objTemp = Resources.Load<GameObject>("Levels/Level_Defaul");
                break;
        }

        GameObject.Instantiate<GameObject>(_objTemp);
    }

    private void LoadBg()
    {
        int _indexLevelData = TheDataManager.Instance.THE_DATA_PLAYER.CURRENT_LEVEL;

        // Levels up to 10 use background 0. Above that, the tens digit picks the background: 23
        // gives bg_2, 123 gives bg_2 and 110 gives bg_1.
        if (_indexLevelData <= 10)
        {
            _indexOfBg = 0;
        }
        else
        {
            char[] cDigits = _indexLevelData.ToString().ToCharArray();
            int length = cDigits.Length;

            Debug.Log("BG: " + cDigits[0]);
            _indexOfBg = int.Parse(cDigits[length - 2].ToString());
        }



        objCURRENG_BG = Resources.Load<GameObject>("Bgs/" + "bg_" + _indexOfBg);

        // If bg_<n> is missing, a zero-padded name such as bg_02 is tried.
        if (objCURRENG_BG == null)
        {
            objCURRENG_BG = Resources.Load<GameObject>("Bgs/" + "bg_0" + _indexOfBg);
        }
        GameObject.Instantiate<GameObject>(objCURRENG_BG);

    }

    // Update is called once per frame
    private void Update()
    {
        m_PlayerInput.Update();

    }

    /// <summary>
    /// OnMouseDown needs a collider on this object. Pressing it arms the next shot.
    /// </summary>
    private void OnMouseDown()
    {
        IsShotTouching = true;
    }

    public void ContinueGame()
    {
        // The old character is destroyed and a fresh one is spawned from the prefab before play
        // resumes and the game-over popup closes.
        Destroy(Character.Instance.gameObject);

        GameObject.Instantiate<GameObject>(TheWeaponManager.Instance.GetCharacterData(TheEnumManager.KIND_OF_CHARACTER.character).GetPrefab());

        GAME_MANAGER.SetStatus(GameManager.GAME_STATUS.playing);
        TheUiManager.Instance.HidePopup(TheUiManager.POP_UP.gameover);
    }

    public void ShowHeadshotLable()
    {
        // Switching the label off and then on makes it go through disable and enable again, even
        // when it was already visible.
        objHeadshot.SetActive(false);
        objHeadshot.SetActive(true);
    }

    public void SetTextDamage(int _damage, Vector2 _posOfEffect)
    {
        // The effect is offset randomly within one world unit so that repeated hits do not stack
        // on one spot.
        _posOfEffect = _posOfEffect + UnityEngine.Random.insideUnitCircle;

        GameObject objTemp = TheObjectPoolingManager.Instance.GetObjectPooling(TheEnumManager.POOL.effect_text_score).GetObject();
        objTemp.transform.position = _posOfEffect;
        objTemp.SetActive(true);

        objTemp.GetComponent<TextScore>().ShowText("-" + _damage);
    }

    public void SetScore(TheEnumManager.SCORE _score)
    {
        // The enum's numeric value is the number of points added.
        TheLevel.Instance.iPlayerScore += (int)_score;
        txtScore.text = "得分: " + TheLevel.Instance.iPlayerScore;

        txtScore.gameObject.SetActive(false);
        txtScore.gameObject.SetActive(true);

    }

    public void HandleGameOver()
    {
        // The game is already over, so return to avoid showing the popup again.
        if (GAME_MANAGER.IsCurrent(GameManager.GAME_STATUS.gameover))
        {
            return;
        }

        GAME_MANAGER.SetStatus(GameManager.GAME_STATUS.gameover);
        TheUiManager.Instance.ShowPopup(TheUiManager.POP_UP.gameover, 2.0f);
    }

    private void HandleGameWin()
    {
        if (GAME_MANAGER.IsCurrent(GameManager.GAME_STATUS.victory))
        {
            return;
        }

        GAME_MANAGER.SetStatus(GameManager.GAME_STATUS.victory);

        objCURRENG_BG = null;
        ePRE_GAMEMODE = TheDataManager.Instance.THE_DATA_PLAYER.eGAME_MODE;

        StartCoroutine(IeWaitToShowWin());
    }

    private IEnumerator IeWaitToShowWin()
    {
        Debug.Log("Set win");
        yield return new WaitForSeconds(0.1f);

        // After a 0.1 s wait, the loop polls every 0.3 s until no arrows are alive. It then shows
        // victory unless the character died in the meantime. In that case it calls HandleGameOver,
        // whose guard passes because the status is victory.
        while (TheLevel.Instance.CheckArrowAlive())
        {
            Debug.Log("Arrow alive");
            yield return new WaitForSeconds(0.3f);
        }

        if (!Character.Instance.isDie)
        {
            Debug.Log("GAME WIN");
            TheUiManager.Instance.ShowPopup(TheUiManager.POP_UP.victory, 1.0f);
        }
        else
        {
            HandleGameOver();
        }
    }

    private void HandleShowPopup()
    {
        // Any shown popup freezes game time.
        Time.timeScale = 0;
    }

    private void HandleHidePopup()
    {
        // Time resumes only when no popup remains showing, so closing one of two open popups keeps
        // the game paused.
        if (!TheUiManager.Instance.isShowing())
        {
            Time.timeScale = 1.0f;
        }
    }

    private void HandleUpdateInfo()
    {

    }
    private void HandlePlayerHealth()
    {
        m_HpBar.SetFillmount(Character.Instance.FACTOR_HP);
        m_HpBar.SetText(Character.Instance.CURRENT_HP + "/" + Character.Instance.ORIGINAL_HP);

        if (Character.Instance.SHIELD != null)
        {
            // Multiplying by 1.0f forces float division, so 3 defense out of 4 gives 0.75 instead
            // of integer 0.
            m_ShieldBar.SetFillmount(Character.Instance.DEFENSE_SHIELD * 1.0f / Character.Instance.SHIELD.iConfig_BaseDefense);
            m_ShieldBar.SetText("" + Character.Instance.DEFENSE_SHIELD + "/" + Character.Instance.SHIELD.iConfig_BaseDefense);
        }
        else
        {
            m_ShieldBar.SetFillmount(0);
            m_ShieldBar.SetText("0");
        }

        if (Character.Instance.HAT != null)
        {
            m_HatBar.SetFillmount(Character.Instance.DEFENSE_HAT * 1.0f / Character.Instance.HAT.iConfig_Headshot);
            m_HatBar.SetText("" + Character.Instance.DEFENSE_HAT + "/" + Character.Instance.HAT.iConfig_Headshot);
        }
        else
        {
            // Without a hat, the bar shows empty with the caption 0.
            m_HatBar.SetFillmount(0);
            m_HatBar.SetText("0");
        }
    }

    private void HandleLevelLoadDone()
    {
        txtLevel.text = "关卡 " + TheDataManager.Instance.THE_DATA_PLAYER.CURRENT_LEVEL;
        // The enemy bar starts empty whenever a level finishes loading.
        m_EnemyBar.SetFillmount(0f);
    }

    private void OnEnable()
    {
        TheEventManager.OnGameWin += HandleGameWin;
        TheEventManager.OnGameOver += HandleGameOver;

        TheEventManager.OnShowPopup += HandleShowPopup;
        TheEventManager.OnHidePopup += HandleHidePopup;
        TheEventManager.OnUpdateInfo += HandleUpdateInfo;
        TheEventManager.OnUpdatePlayerHealth += HandlePlayerHealth;
        TheEventManager.OnLoadLevelDone += HandleLevelLoadDone;

        // PlayerInput is a plain serialized class, so its popup subscriptions are driven from
        // here.
        m_PlayerInput.OnEnable();
    }

    private void OnDisable()
    {
        TheEventManager.OnGameWin -= HandleGameWin;
        TheEventManager.OnGameOver -= HandleGameOver;

        TheEventManager.OnShowPopup -= HandleShowPopup;
        TheEventManager.OnHidePopup -= HandleHidePopup;
        TheEventManager.OnUpdateInfo -= HandleUpdateInfo;
        TheEventManager.OnUpdatePlayerHealth -= HandlePlayerHealth;
        TheEventManager.OnLoadLevelDone -= HandleLevelLoadDone;

        m_PlayerInput.OnDisable();
        //Data
        TheDataManager.Instance.SaveDataPlayer();
    }
}
