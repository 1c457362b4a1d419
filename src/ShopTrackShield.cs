/*
 * Runs one shield entry in the shop. Setup ignores SHIELD.none, and otherwise fetches the
 * ShieldData, fills in name, icon, defense and armor-HP bonus, then calls HandleUpdateInfo.
 * HandleUpdateInfo reflects the ACTIVED, IS_CURRENT and UNLOCK flags. Button presses all go
 * through SetButton: choose equips an owned shield or gates the buying frame on unlock and coins,
 * and the frame's buy button runs Buy. After Buy, Remove or equipping, OnUpdateInfo is posted,
 * which every enabled track handles.
 */
using UnityEngine;
using UnityEngine.UI;

public class ShopTrackShield : MonoBehaviour
{
    //Data
    [SerializeField] TheEnumManager.SHIELD eShield;
    /// <summary>
    /// Filled by Setup. The button handlers and HandleUpdateInfo depend on it being set first.
    /// </summary>
    private ShieldData SHIELD_DATA;

    //UI
    [SerializeField] Image imaIcon;
    [SerializeField] Text txtPrice;
    [SerializeField] Text txtValue;
    [SerializeField] Text txtName;
    [SerializeField] Text txtArmorHpExtral;
    [SerializeField] Text txtRequestLevel;

    //ui
    [SerializeField] GameObject objBuyingFrame;
    [SerializeField] Button buChoose;
    [SerializeField] Button buBack;
    [SerializeField] Button buBuy;
    [SerializeField] Button buRemove;
    [SerializeField] GameObject objRay;
    [SerializeField] Image imaTrack;
    [SerializeField] Sprite spriTrackBlue;
    [SerializeField] Sprite sprTrackYellow;
    [SerializeField] Image imaLock;
    /// <summary>
    /// Rotation applied to the ray, with z lowered a little each frame.
    /// </summary>
    Vector3 vEuler;
    void Awake()
    {
        // All four buttons share SetButton, which picks the action by matching the pressed button.
        buChoose.onClick.AddListener(() => { SetButton(buChoose); });
        buBack.onClick.AddListener(() => { SetButton(buBack); });
        buBuy.onClick.AddListener(() => { SetButton(buBuy); });
        buRemove.onClick.AddListener(() => { SetButton(buRemove); });
    }
    void Update()
    {
        // 0.1 degrees per frame, so at 60 frames per second the ray turns 6 degrees each second.
        // The rate changes with frame rate.
        vEuler.z -= 0.1f;
        objRay.transform.eulerAngles = vEuler;
    }
    void SetButton(Button _bu)
    {
        if (_bu == buChoose)
        {
            // An already owned shield is equipped directly with IS_CURRENT. Coins and unlock state
            // are not consulted.
            if (SHIELD_DATA.ACTIVED)
            {
                Debug.Log("ACTIVED");
                SHIELD_DATA.IS_CURRENT = true;
                TheEventManager.PostGameEvent_OnChangeOutfit();
                TheEventManager.PostGameEvent_OnUpdateInfo();
                TheSoundManager.Instance.PlaySound(TheSoundManager.SOUND.ui_use_shield);
                return;
            }
            else
            {
                // Unlocked shields, or any shield in Debug mode, go on to the coin check.
                if (SHIELD_DATA.UNLOCK || TheDataManager.Instance.eMode == TheDataManager.MODE.Debug)
                {
                    // Coins equal to the price are enough. For example, 800 against 800 opens the
                    // frame, and nothing is spent yet.
                    if (TheDataManager.Instance.THE_DATA_PLAYER.iCoin >= SHIELD_DATA.PRICE)
                    {

                    }
                    else
                    {
                        TheSoundManager.Instance.PlaySound(TheSoundManager.SOUND.ui_show_popup);
                        TheUiManager.Instance.ShowPopup(TheUiManager.POP_UP.note);
                        Note.SetNote(Note.NOTE.not_enough_coin.ToString());

                        Debug.Log("Not ennough coin");
                        return;
                    }
                }
                else
                {
                    // For a locked shield outside Debug mode, both outcomes return before the
                    // frame. A short level shows a note, and a sufficient level only plays a back
                    // sound.
                    if (TheDataManager.Instance.THE_DATA_PLAYER.CURRENT_LEVEL_TO_UNLOCK_ITEM >= SHIELD_DATA.LEVEL_UNLOCK)
                    {

                    }
                    else
                    {

                        Debug.Log("Not enought level");
                        TheUiManager.Instance.ShowPopup(TheUiManager.POP_UP.note);
                        Note.SetNote(Note.NOTE.not_enough_level_to_unlock.ToString());
                        TheSoundManager.Instance.PlaySound(TheSoundManager.SOUND.ui_click_next);

                        return;
                    }

                    TheSoundManager.Instance.PlaySound(TheSoundManager.SOUND.ui_click_back);
                    return;
                }
            }


            // Opens the purchase confirmation. Only buBuy inside it actually spends coins.
            TheSoundManager.Instance.PlaySound(TheSoundManager.SOUND.ui_click_next);
            objBuyingFrame.SetActive(true);
        }
        else if (_bu == buBuy)
        {
            Buy();
        }
        else if (_bu == buBack)
        {
            TheSoundManager.Instance.PlaySound(TheSoundManager.SOUND.ui_click_back);
            objBuyingFrame.SetActive(false);
        }
        else if (_bu == buRemove)
        {
            Remove();
        }
    }
    public void Setup(TheEnumManager.SHIELD _shield)
    {
        // Guards against the none value. The track keeps whatever it showed before.
        if (_shield == TheEnumManager.SHIELD.none) return;
        eShield = _shield;
        SHIELD_DATA = TheWeaponManager.Instance.GetShield(_shield);

        txtName.text = SHIELD_DATA.strName;
        imaIcon.sprite = SHIELD_DATA.sprIcon;
        // Defense shows as a plain number, while the armor-HP bonus gets "+" and "%". For example,
        // 25 and 5 give "25" and "+5%".
        txtValue.text = SHIELD_DATA.iConfig_BaseDefense.ToString();
        txtArmorHpExtral.text = "+" + SHIELD_DATA.iConfig_HpArmorExtral.ToString() + "%";
        HandleUpdateInfo();
    }
    public void Buy()
    {
        // Coins are subtracted without rechecking. The choose step verified them before the frame
        // opened.
        TheDataManager.Instance.THE_DATA_PLAYER.iCoin -= SHIELD_DATA.PRICE;
        SHIELD_DATA.ACTIVED = true;
        TheSoundManager.Instance.PlaySound(TheSoundManager.SOUND.sfx_coin);
        TheEventManager.PostGameEvent_OnUpdateInfo();
        // Re-running Setup reloads the data and redraws this track after the broadcast.
        Setup(eShield);
        objBuyingFrame.SetActive(false);
    }
    private void Remove()
    {
        // Unequips only. ACTIVED is kept, so choosing it again equips it free.
        SHIELD_DATA.IS_CURRENT = false;
        TheEventManager.PostGameEvent_OnChangeOutfit();
        TheEventManager.PostGameEvent_OnUpdateInfo();
        TheSoundManager.Instance.PlaySound(TheSoundManager.SOUND.ui_click_back);
    }
    void HandleUpdateInfo()
    {
        // Every redraw closes the buying frame, including redraws caused by another track's
        // purchase.
        objBuyingFrame.SetActive(false);

        if (SHIELD_DATA.ACTIVED)
        {
            imaTrack.sprite = sprTrackYellow;

            // The ray and remove button appear only for the equipped shield. An owned one shows a
            // fixed label, and an unowned one shows its PRICE on the blue track.
            if (SHIELD_DATA.IS_CURRENT)
            {
                objRay.SetActive(true);
                txtPrice.text = "已装备";
                buRemove.gameObject.SetActive(true);
            }
            else
            {
                objRay.SetActive(false);
                buRemove.gameObject.SetActive(false);
                txtPrice.text = "装备";
            }
        }
        else
        {
            objRay.SetActive(false);
            buRemove.gameObject.SetActive(false);
            imaTrack.sprite = spriTrackBlue;
            txtPrice.text = SHIELD_DATA.PRICE.ToString();

        }

        if (SHIELD_DATA.UNLOCK)
        {
            // Color.white * 0 has zero alpha, hiding the lock image.
            imaLock.color = Color.white * 0;
            imaIcon.color = Color.white;
            txtRequestLevel.text = "";
        }
        else
        {
            imaLock.color = Color.white;
            // A locked icon is faded to 40% opacity. The level requirement text shows only while
            // the player's level is below LEVEL_UNLOCK.
            imaIcon.color = new Color(1, 1, 1, 0.4f);
            if (TheDataManager.Instance.THE_DATA_PLAYER.CURRENT_LEVEL_TO_UNLOCK_ITEM < SHIELD_DATA.LEVEL_UNLOCK)
            {
                txtRequestLevel.text = "需要解锁关卡 " + SHIELD_DATA.LEVEL_UNLOCK.ToString();
            }
            else
            {
                txtRequestLevel.text = "";
            }
        }
    }
    void OnEnable()
    {
        // Listening only while enabled stops inactive tracks from redrawing on other tracks'
        // events.
        TheEventManager.OnUpdateInfo += HandleUpdateInfo;
    }
    void OnDisable()
    {
        TheEventManager.OnUpdateInfo -= HandleUpdateInfo;
    }
}
