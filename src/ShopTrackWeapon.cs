/*
 * Drives one weapon row in the shop. Setup binds the row to a weapon's data and draws its icon,
 * damage, price or equip label, track color and lock state. The choose button equips an owned
 * weapon. For an unlocked weapon the player can afford, it opens a buying frame whose buy button
 * spends the coins and marks the weapon owned. Each enabled row listens to OnUpdateInfo, so any
 * equip or purchase makes every row redraw from its data. Setup must run before the first redraw,
 * because HandleUpdateInfo reads WEAPON_DATA.
 */
using UnityEngine;
using UnityEngine.UI;

public class ShopTrackWeapon : MonoBehaviour
{
    [SerializeField]
    private TheEnumManager.WEAPON eWeapon;
    private WeaponData WEAPON_DATA;

    [SerializeField]
    private Image     imaIcon;
    [SerializeField]
    private Text      txtPrice;
    [SerializeField]
    private Text      txtValue;
    [SerializeField]
    private Text      txtRequestLevel;
    [SerializeField]
    private GameObject   objBuyingFrame;
    [SerializeField]
    private Button    buChoose;
    [SerializeField]
    private Button    buBack;
    [SerializeField]
    private Button    buBuy;

    [SerializeField]
    private Image imaTrack;
    [SerializeField]
    private Sprite spriTrackBlue;
    [SerializeField]
    private Sprite sprTrackYellow;

    [SerializeField]
    private GameObject objRay;
    [SerializeField]
    private Image imaLock;
    private Vector3 vEuler;

    /// <summary>
    /// Listeners are added once per object, so enabling and disabling the row does not stack
    /// duplicate handlers.
    /// </summary>
    private void Awake()
    {
        buChoose.onClick.AddListener(() => SetButton(buChoose));
        buBack.onClick.AddListener(() => SetButton(buBack));
        buBuy.onClick.AddListener(() => SetButton(buBuy));
    }

    private void Update()
    {
        // The angle is kept in vEuler and not read back from the transform, so each frame
        // subtracts 0.1 degrees from the last angle written.
        vEuler.z -= 0.1f;
        objRay.transform.eulerAngles = vEuler;
    }

	public void Setup(TheEnumManager.WEAPON _weapon)
	{
		eWeapon = _weapon;

        WEAPON_DATA = TheWeaponManager.Instance.GetWeapon(eWeapon);
        imaIcon.sprite = WEAPON_DATA.sprWeapon;
        txtValue.text = WEAPON_DATA.DAMAGE_FOR_CHARACTER.ToString();
        HandleUpdateInfo();
	}

    private void SetButton(Button _bu)
    {
        if(_bu == buChoose)
        {
            // For an owned weapon, choosing sets it current and posts both events. OnUpdateInfo
            // redraws every row, which moves the equipped label and ray.
            if(WEAPON_DATA.ACTIVED)
            {
                Debug.Log("ACTIVED");
                WEAPON_DATA.IS_CURRENT = true;
                TheEventManager.PostGameEvent_OnChangeOutfit();
                TheEventManager.PostGameEvent_OnUpdateInfo();
                TheSoundManager.Instance.PlaySound(TheSoundManager.SOUND.ui_use_weapon);
            }
            else
            {
                // Debug mode skips the unlock check, so any unowned weapon can reach the buying
                // frame.
                if(WEAPON_DATA.UNLOCK || TheDataManager.Instance.eMode == TheDataManager.MODE.Debug)
                {
                    // The only coin check on the purchase path is here, before the frame opens.
                    // Buy subtracts PRICE without checking again.
                    if(TheDataManager.Instance.THE_DATA_PLAYER.iCoin < WEAPON_DATA.PRICE)
                    {
                        TheSoundManager.Instance.PlaySound(TheSoundManager.SOUND.ui_show_popup);
                        TheUiManager.Instance.ShowPopup(TheUiManager.POP_UP.note);
                        Note.SetNote(Note.NOTE.not_enough_coin.ToString());
                        Debug.Log("Not ennough coin");

                        return;
                    }

                    TheSoundManager.Instance.PlaySound(TheSoundManager.SOUND.ui_click_next);
                    objBuyingFrame.SetActive(true);
                }
                else
                {
                    // For a locked weapon, a note appears only when the unlock level is above the
                    // player's. Otherwise only the back sound plays and nothing opens.
                    if(TheDataManager.Instance.THE_DATA_PLAYER.CURRENT_LEVEL_TO_UNLOCK_ITEM < WEAPON_DATA.LEVEL_UNLOCK)
                    {
                        Debug.Log("Not enought level");
                        TheUiManager.Instance.ShowPopup(TheUiManager.POP_UP.note);
                        Note.SetNote(Note.NOTE.not_enough_level_to_unlock.ToString());
                        TheSoundManager.Instance.PlaySound(TheSoundManager.SOUND.ui_click_next);
                        return;
                    }
                    
                    TheSoundManager.Instance.PlaySound(TheSoundManager.SOUND.ui_click_back);
                }
            }
            
        }
        else if(_bu == buBuy)
        {
            Buy();
        }

        if(_bu == buBack)
        {
            TheSoundManager.Instance.PlaySound(TheSoundManager.SOUND.ui_click_back);
            objBuyingFrame.SetActive(false);
        }

    }

    public void Buy()
    {
        // Posting OnUpdateInfo redraws every listening row, and Setup redraws this one from its
        // data.
        TheDataManager.Instance.THE_DATA_PLAYER.iCoin -= WEAPON_DATA.PRICE;
        WEAPON_DATA.ACTIVED = true;
        TheSoundManager.Instance.PlaySound(TheSoundManager.SOUND.sfx_coin);
        TheEventManager.PostGameEvent_OnUpdateInfo();
        Setup(eWeapon);

        objBuyingFrame.SetActive(false);
    }

    private void HandleUpdateInfo()
    {
        // The frame and ray are hidden first, so every redraw starts from that state and only the
        // owned, current weapon turns the ray back on.
        objBuyingFrame.SetActive(false);

        objRay.SetActive(false);

        // Owned weapons get the yellow track and an equip label, with the equipped text when
        // current. Unowned weapons get the blue track and their price.
        if(WEAPON_DATA.ACTIVED)
        {
            imaTrack.sprite = sprTrackYellow;
            if(WEAPON_DATA.IS_CURRENT)
            {
                objRay.SetActive(true);
                txtPrice.text = "已装备";    
            }
            else
                txtPrice.text = "装备";
        }
        else
        {
            imaTrack.sprite = spriTrackBlue;
            txtPrice.text = WEAPON_DATA.PRICE.ToString();
        }

        // The comparison is strict. With LEVEL_UNLOCK 5, a value of 5 still shows the lock and
        // required-level text, and 6 clears them.
        if(TheDataManager.Instance.THE_DATA_PLAYER.CURRENT_LEVEL_TO_UNLOCK_ITEM > WEAPON_DATA.LEVEL_UNLOCK)
        {
            // Multiplying by zero gives a color with zero alpha, so the lock becomes invisible
            // without being disabled, and locked icons get 0.4 alpha below.
            imaLock.color = Color.white * 0;
            imaIcon.color = Color.white;
            txtRequestLevel.text = "";
        }
        else
        {
            txtRequestLevel.text = "需要解锁关卡 " + WEAPON_DATA.LEVEL_UNLOCK.ToString();
            imaLock.color = Color.white;
            imaIcon.color = new Color(1f,1f,1f,0.4f);
        }
    }

    private void OnEnable()
    {
        // The handler is subscribed only while enabled and removed in OnDisable, so disabled rows
        // are not called.
        TheEventManager.OnUpdateInfo += HandleUpdateInfo;
    }
    
    private void OnDisable()
    {
        TheEventManager.OnUpdateInfo -= HandleUpdateInfo;
    }
}
