/*
 * Runs the main menu. Awake registers the static Instance and starts a once-a-second check that
 * shows the free-coin button while a rewarded video is ready. Start wires the buttons, sets up the
 * panel managers, fills the level and best-score labels, and posts an update event that
 * HandleOnUpdateInfo answers with gear stats. PanelManager and ItemPanelManager are serialized
 * helpers that switch tabs and item panels by matching panel kinds or clicked buttons.
 * PanelManager calls back into MainCode_Menu.Instance to show or hide the character and stats.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class MainCode_Menu : MonoBehaviour
{
    /// <summary>
    /// This flag is static, so it survives scene reloads, and GameStart is sent only on the first
    /// menu Awake in a process.
    /// </summary>
    public static bool isFirstGame = true;
    /// <summary>
    /// Set only while empty, and a destroyed menu compares equal to null in Unity.
    /// PanelManager.Show reads it, so it must be set before any tab is shown.
    /// </summary>
    public static MainCode_Menu Instance;


    [SerializeField]
    private GameObject objTextTest;

    [Space(30)]
    [SerializeField]
    private Button buPlayMode_Campain;
    [SerializeField]
    private Button buPlayMode_Nightmare;
    [SerializeField]
    private Button buVideoReward;
    [SerializeField]
    private Button buSetting;
    [SerializeField]
    private Button buFreeCoin;
    [Space(20)]
    [SerializeField]
    private Text txtFreeCoin;
    [SerializeField]
    private Text txtCampaint_CurrentLevel;
    [SerializeField]
    private Text txtCampaint_HighScore;
    [SerializeField]
    private Text txtNightmare_CurrentLevel;
    [SerializeField]
    private Text txtNightmare_HighScore;
    [SerializeField]
    private Text txtCoin;

    [Space(20)]
    [SerializeField]
    private Text txtPlayer_Hp;
    [SerializeField]
    private Text txtPlayer_Shield;
    [SerializeField]
    private Text txtPlayer_Hat;
    [SerializeField]
    private Text txtPlayer_Damage;


    [Header("______ MANGER PANEL _____")]
    [Space(30)]
    public CharacterInMenu m_MainCharacter;
    [SerializeField]
    private PanelManager m_PanelManager;
    /// <summary>
    /// Set up by the delayed Init call, not directly in Start.
    /// </summary>
    public ItemPanelManager m_ItemPanelManager;
    [SerializeField]
    private ItemPanel m_OutfitPanel;
    
    /// <summary>
    /// Shown only when AndroidInterface.contactUsControl is true at the moment this menu wakes.
    /// </summary>
    public GameObject contactus;

    public void Awake()
    {
        if (Instance == null)
            Instance = this;

        // Runs at once and then every second, so the free-coin button follows ad readiness.
        InvokeRepeating("ShowButtonWatchAd", 0, 1.0f);
        if (isFirstGame)
        {
            isFirstGame = false;
            AndroidInterface.Instance.GameStart();
        }
        contactus.SetActive(AndroidInterface.contactUsControl);
    }

    private void Start()
    {
        // The scene needs an active object named exactly "Main Camera" that has a Camera
        // component, or the next line fails.
        GameObject mainCamObj = GameObject.Find("Main Camera");
        Camera mainCam = mainCamObj.GetComponent<Camera>();
        TheUiManager.Instance.SetCameraForPopupCanvas(mainCam);

        // PanelManager.Init clicks the battle tab, which reads MainCode_Menu.Instance, so Awake
        // must already have set Instance.
        m_PanelManager.Init();
        m_OutfitPanel.Init();
        // Item panels and music start 0.05 seconds after Start rather than within it.
        Invoke("Init", 0.05f);

        // Every listener passes its own button to SetButton, which tells the buttons apart by
        // reference.
        buPlayMode_Campain.onClick.AddListener(() =>
        {
            SetButton(buPlayMode_Campain);
        });
        buPlayMode_Nightmare.onClick.AddListener(() =>
        {
            SetButton(buPlayMode_Nightmare);
        });
        buVideoReward.onClick.AddListener(() =>
        {
            SetButton(buVideoReward);
        });
        buSetting.onClick.AddListener(() =>
        {
            SetButton(buSetting);
        });
        buFreeCoin.onClick.AddListener(() =>
        {
            SetButton(buFreeCoin);
        });

        // The level labels show the stored current level minus one, so a stored 5 displays as 4;
        // the best scores are shown as stored.
        txtCampaint_CurrentLevel.text = "关卡 " + (TheDataManager.Instance.THE_DATA_PLAYER.iCampaint_CurrentLevel - 1).ToString();
        txtCampaint_HighScore.text = "最佳 " + (TheDataManager.Instance.THE_DATA_PLAYER.iCampaint_HighScore).ToString();
        txtNightmare_CurrentLevel.text = "关卡 " + (TheDataManager.Instance.THE_DATA_PLAYER.iNightmare_CurrentLevel - 1).ToString();
        txtNightmare_HighScore.text = "最佳 " + (TheDataManager.Instance.THE_DATA_PLAYER.iNightmare_HighScore).ToString();

        // OnEnable has already subscribed HandleOnUpdateInfo, so this post fills the stat labels
        // right away.
        TheEventManager.PostGameEvent_OnUpdateInfo();

        if (TheDataManager.Instance.eMode == TheDataManager.MODE.Realse)
        {
            objTextTest.SetActive(false);
        }
    }

    void Init()
    {
        m_ItemPanelManager.Init();
        MusicManager.Instance.Play();
    }

    /// <summary>
    /// Both play buttons play the start sound and store the chosen mode in the player data before
    /// loading the gameplay scene.
    /// </summary>
    void SetButton(Button _bu)
    {
        if (_bu == buPlayMode_Campain)
        {
            TheSoundManager.Instance.PlaySound(TheSoundManager.SOUND.ui_start_battle);
            TheDataManager.Instance.THE_DATA_PLAYER.eGAME_MODE = TheEnumManager.GAME_MODE.campain;
            TheUiManager.Instance.LoadScene(TheUiManager.SCENE.Gameplay);
        }
        else if (_bu == buPlayMode_Nightmare)
        {
            TheSoundManager.Instance.PlaySound(TheSoundManager.SOUND.ui_start_battle);
            TheDataManager.Instance.THE_DATA_PLAYER.eGAME_MODE = TheEnumManager.GAME_MODE.nightmare;
            TheUiManager.Instance.LoadScene(TheUiManager.SCENE.Gameplay);
        }
        else if (_bu == buVideoReward)
        {
            // This button only plays a click sound; nothing else happens.
            TheSoundManager.Instance.PlaySound(TheSoundManager.SOUND.ui_click_next);
        }
        else if (_bu == buSetting)
        {
            TheSoundManager.Instance.PlaySound(TheSoundManager.SOUND.ui_click_next);
            TheUiManager.Instance.ShowPopup(TheUiManager.POP_UP.setting);
        }
        else if (_bu == buFreeCoin)
        {
            TheSoundManager.Instance.PlaySound(TheSoundManager.SOUND.ui_click_next);
            // The free-coin button is visible only while ShowButtonWatchAd finds a rewarded video
            // ready.
            TheAdsManager.Instance.WatchRewardedVideo(TheAdsManager.REWARED_VIDEO.free_gem);
        }
    }

    /// <summary>
    /// Toggles the parent of each stat label, so each label hides together with its container.
    /// </summary>
    public void ShowPlayerInfo(bool _active)
    {
        txtPlayer_Hp.transform.parent.gameObject.SetActive(_active);
        txtPlayer_Shield.transform.parent.gameObject.SetActive(_active);
        txtPlayer_Hat.transform.parent.gameObject.SetActive(_active);
        txtPlayer_Damage.transform.parent.gameObject.SetActive(_active);
    }

    #region events
    /// <summary>
    /// Shield, hat and damage start at 0, and HP starts at the character's base HP. Equipment is
    /// then added on top: the hat adds iConfig_HpExtral percent of the base HP, and the armor adds
    /// its HP, raised by the shield's iConfig_HpArmorExtral percent. Each percentage part is cut
    /// down to a whole number. Example: base 100 with a 20% hat gives 120; armor 50 with a 10%
    /// shield adds 55, for 175 in total.
    /// </summary>
    void HandleOnUpdateInfo()
    {
        txtCoin.text = TheDataManager.Instance.THE_DATA_PLAYER.iCoin.ToString();

        txtPlayer_Shield.text = "0";
        txtPlayer_Hat.text = "0";
        txtPlayer_Damage.text = "0";

        WeaponData weapon = TheWeaponManager.Instance.GetWeapon(TheDataManager.Instance.THE_DATA_PLAYER.WEAPON_IN_USE);
        ShieldData shield = TheWeaponManager.Instance.GetShield(TheDataManager.Instance.THE_DATA_PLAYER.SHIELD_IN_USE);
        HatData hat = TheWeaponManager.Instance.GetHat(TheDataManager.Instance.THE_DATA_PLAYER.HAT_N_USE);
        ArmorData armor = TheWeaponManager.Instance.GetArmor(TheDataManager.Instance.THE_DATA_PLAYER.CURRENT_ARMOR);


        if (weapon)
            txtPlayer_Damage.text = (weapon.DAMAGE_FOR_CHARACTER).ToString();

        if (shield)
            txtPlayer_Shield.text = (shield.iConfig_BaseDefense).ToString();

        int iBaseHp = TheWeaponManager.Instance.GetCharacterData(TheEnumManager.KIND_OF_CHARACTER.character).BASE_HP;
        if (hat)
        {
            txtPlayer_Hat.text = (hat.iConfig_Headshot).ToString();
            // The percentage uses the character's base HP only, before any armor HP is added.
            int iCountHp = (int)(iBaseHp * (hat.iConfig_HpExtral / 100f));
            iBaseHp += iCountHp;
        }
        if (armor)
        {
            int iArmorHp = armor.iConfig_HP;
            if (shield)
            {
                // The product is an integer that is then divided as a float and cut down: 50 × 10
                // = 500, then 500 / 100 = 5.
                iArmorHp += (int)(iArmorHp * shield.iConfig_HpArmorExtral / 100f);
            }
            iBaseHp += iArmorHp;
            // When armor is equipped, a weapon must also be found, because its damage is read here
            // without a check. The armor's iConfig_DamageExtral percent then replaces the damage
            // text set above, so 40 damage with a 25% armor shows 50.
            int iBaseDame = weapon.DAMAGE_FOR_CHARACTER;
            iBaseDame += (int)(weapon.DAMAGE_FOR_CHARACTER * armor.iConfig_DamageExtral / 100f);
            txtPlayer_Damage.text = iBaseDame.ToString();
        }
        txtPlayer_Hp.text = (iBaseHp).ToString();
    }

    /// <summary>
    /// Called every second by InvokeRepeating from Awake.
    /// </summary>
    void ShowButtonWatchAd()
    {
        if (TheAdsManager.Instance.isReadyRewardedVideoAd())
        {
            buFreeCoin.gameObject.SetActive(true);
            txtFreeCoin.text = "+" + TheDataManager.Instance.m_IapMananger.GetIapPack(TheEnumManager.IAP_PACKAGE.pack_FreeCoin).iCoinToAdd;
        }
        else
        {
            buFreeCoin.gameObject.SetActive(false);
        }
    }

    /// <summary>
    /// Subscribing here and unsubscribing in OnDisable means an inactive or destroyed menu no
    /// longer gets the static event.
    /// </summary>
    void OnEnable()
    {
        TheEventManager.OnUpdateInfo += HandleOnUpdateInfo;
    }

    void OnDisable()
    {
        TheEventManager.OnUpdateInfo -= HandleOnUpdateInfo;
    }
    #endregion
}

/// <summary>
/// A tab switcher. Each UnitPanel pairs a button with a panel; Show turns on the chosen panel,
/// tints the buttons, and sets whether the character and stats are visible.
/// </summary>
[System.Serializable]
public class PanelManager
{
    /// <summary>
    /// video_reward has no case in Show, so choosing it leaves the character and stats display as
    /// it was.
    /// </summary>
    public enum PanelTyle { weapon, outfit, battle, support, video_reward};
    [System.Serializable]
    public class UnitPanel
    {
        public PanelTyle ePanelTyle;
        /// <summary>
        /// Not serialized; it is set only by Init, which must run before ClickButton or Acive is
        /// used.
        /// </summary>
        private PanelManager m_PanelManager;

        public Button buButton;
        public GameObject objPanel;

        /// <summary>
        /// Calling Init twice would add a second listener, and each click would then run
        /// ClickButton twice.
        /// </summary>
        public void Init(PanelManager _panelManager)
        {
            m_PanelManager = _panelManager;

            buButton.onClick.AddListener(() =>
            {
                ClickButton();
            });
        }

        public void ClickButton()
        {
            TheSoundManager.Instance.PlaySound(TheSoundManager.SOUND.ui_click_next);
            m_PanelManager.Show(ePanelTyle);
        }

        public void Acive(bool _active)
        {
            if (_active)
            {
                buButton.image.color = m_PanelManager.coActive;
            }
            else
            {
                buButton.image.color = m_PanelManager.coUnactive;
            }
            objPanel.SetActive(_active);
        }
    }
    public Color coActive;
    public Color coUnactive;
    public List<UnitPanel> LIST_PANEL;

    /// <summary>
    /// Entries without a panel are skipped, button tint included. Every entry of the chosen type is
    /// turned on.
    /// </summary>
    public void Show(PanelTyle _panel)
    {
        foreach (UnitPanel item in LIST_PANEL)
        {
            if (item.objPanel != null)
            {
                if (item.ePanelTyle == _panel)
                    item.Acive(true);
                else
                    item.Acive(false);
            }
        }

        // Only support hides the character and stats; weapon, outfit and battle show them.
        switch (_panel)
        {
            case PanelTyle.weapon:
                MainCode_Menu.Instance.m_MainCharacter.Active(true);
                MainCode_Menu.Instance.ShowPlayerInfo(true);
                break;
            case PanelTyle.outfit:
                MainCode_Menu.Instance.m_MainCharacter.Active(true);
                MainCode_Menu.Instance.ShowPlayerInfo(true);
                break;
            case PanelTyle.battle:
                MainCode_Menu.Instance.m_MainCharacter.Active(true);
                MainCode_Menu.Instance.ShowPlayerInfo(true);
                break;
            case PanelTyle.support:
                MainCode_Menu.Instance.m_MainCharacter.Active(false);
                MainCode_Menu.Instance.ShowPlayerInfo(false);
                break;
        }
    }

    /// <summary>
    /// All buttons are wired before any click. Then every battle entry is clicked, opening that tab
    /// with a sound; if there is no battle entry, the panels keep their scene state.
    /// </summary>
    public void Init()
    {
        foreach (UnitPanel item in LIST_PANEL)
        {
            item.Init(this);
        }
        foreach (UnitPanel item in LIST_PANEL)
        {
            if (item.ePanelTyle == PanelTyle.battle)
                item.ClickButton();
        }
    }

}

/// <summary>
/// Switches item panels: a call button shows each ItemPanel whose buCallPanel is that button and
/// hides every other one.
/// </summary>
[System.Serializable]
public class ItemPanelManager
{
    [SerializeField]
    private Button buCallPanel_Weapon;
    [SerializeField]
    private Button buCallPanel_Shield;
    [SerializeField]
    private Button buCallPanel_Hat;

    public List<ItemPanel> LIST_ITEMS_PANEL;

    public void Init()
    {
        buCallPanel_Weapon.onClick.AddListener(() =>
        {
            SetButton(buCallPanel_Weapon);
        });
        buCallPanel_Shield.onClick.AddListener(() =>
        {
            SetButton(buCallPanel_Shield);
        });
        buCallPanel_Hat.onClick.AddListener(() =>
        {
            SetButton(buCallPanel_Hat);
        });
        foreach (ItemPanel item in LIST_ITEMS_PANEL)
        {
            item.Init();
        }
        // Opens the weapon panel at start, which also plays the click sound.
        SetButton(buCallPanel_Weapon);
    }

    void SetButton(Button _bu)
    {
        TheSoundManager.Instance.PlaySound(TheSoundManager.SOUND.ui_click_next);
        foreach (ItemPanel item in LIST_ITEMS_PANEL)
        {
            // A button that matches no panel's buCallPanel hides all the panels.
            if (_bu == item.buCallPanel)
                item.Active(true);
            else
                item.Active(false);
        }
    }
}
