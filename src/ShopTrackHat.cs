/*
 * Runs one hat entry in the shop. Setup ignores HAT.none, and otherwise loads the hat's data from
 * TheWeaponManager, fills in its texts and calls HandleUpdateInfo. HandleUpdateInfo shows
 * ownership, equipped state and lock from HAT_DATA's flags. SetButton handles every button:
 * choosing equips an owned hat, or checks unlock and coins before opening the buying frame, and
 * that frame's buy button runs Buy. Each change to the HatData posts OnUpdateInfo, so every
 * enabled track redraws.
 */
using UnityEngine;
using UnityEngine.UI;

public class ShopTrackHat : MonoBehaviour
{
    //Data
    [SerializeField] TheEnumManager.HAT eHat;
    /// <summary>
    /// Set only by Setup for a hat other than none. Every handler reads it, so a track whose Setup
    /// was skipped has no data to act on.
    /// </summary>
    private HatData HAT_DATA;

    //UI
    [SerializeField] Image imaIcon;
    [SerializeField] Text txtPrice;
    [SerializeField] Text txtValue;
    [SerializeField] Text txtName;
    [SerializeField] Text txtHpExtral;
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
    /// Running rotation for the ray, advanced in Update.
    /// </summary>
    Vector3 vEuler;
    void Awake()
    {
        // The lambdas pass the button itself, so SetButton can branch by comparing references.
        buChoose.onClick.AddListener(() => { SetButton(buChoose); });
        buBack.onClick.AddListener(() => { SetButton(buBack); });
        buBuy.onClick.AddListener(() => { SetButton(buBuy); });
        buRemove.onClick.AddListener(() => { SetButton(buRemove); });
    }
    void Update()
    {
        // Rotates the ray by 0.1 degrees each frame. At 30 frames per second that is 3 degrees per
        // second.
        vEuler.z -= 0.1f;
        objRay.transform.eulerAngles = vEuler;
    }
    void SetButton(Button _bu)
    {
        if (_bu == buChoose)
        {
            // An owned hat is equipped without any checks. Posting both events lets the outfit and
            // all shop tracks pick up IS_CURRENT.
            if (HAT_DATA.ACTIVED)
            {
                Debug.Log("ACTIVED");
                HAT_DATA.IS_CURRENT = true;
                TheEventManager.PostGameEvent_OnChangeOutfit();
                TheEventManager.PostGameEvent_OnUpdateInfo();
                TheSoundManager.Instance.PlaySound(TheSoundManager.SOUND.ui_use_hat);
                return;
            }
            else
            {
                // Outside Debug mode, a locked hat must pass the level branch, and that branch
                // never opens the frame.
                if (HAT_DATA.UNLOCK || TheDataManager.Instance.eMode == TheDataManager.MODE.Debug)
                {
                    // Passing needs coins at least equal to PRICE: 120 coins against 120 opens the
                    // frame, while 119 shows the not-enough-coin note.
                    if (TheDataManager.Instance.THE_DATA_PLAYER.iCoin >= HAT_DATA.PRICE)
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
                    //LEVEL
                    if (TheDataManager.Instance.THE_DATA_PLAYER.CURRENT_LEVEL_TO_UNLOCK_ITEM >= HAT_DATA.LEVEL_UNLOCK)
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
            // Reached only when the hat is unlocked, or the mode is Debug, and the coins suffice.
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
    /// <summary>
    /// Passing HAT.none leaves every field and text unchanged. Buy re-calls this with the stored
    /// eHat to refresh.
    /// </summary>
    public void Setup(TheEnumManager.HAT _hat)
    {
        if (_hat == TheEnumManager.HAT.none) return;
        eHat = _hat;
        HAT_DATA = TheWeaponManager.Instance.GetHat(eHat);

        txtName.text = HAT_DATA.strName;
        // Headshot value is shown as plain text, without the "+" used for the HP bonus. For
        // example, 15 shows "15" and iConfig_HpExtral 10 shows "+10%".
        txtValue.text = HAT_DATA.iConfig_Headshot.ToString();
        txtHpExtral.text = "+" + HAT_DATA.iConfig_HpExtral.ToString() + "%";
        imaIcon.sprite = HAT_DATA.sprIcon;
        HandleUpdateInfo();
    }
    public void Buy()
    {
        // Spends the coins with no second check. The check happened before the buying frame
        // opened.
        TheDataManager.Instance.THE_DATA_PLAYER.iCoin -= HAT_DATA.PRICE;
        HAT_DATA.ACTIVED = true;
        TheSoundManager.Instance.PlaySound(TheSoundManager.SOUND.sfx_coin);
        TheEventManager.PostGameEvent_OnUpdateInfo();
        Setup(eHat);
        objBuyingFrame.SetActive(false);
    }
    private void Remove()
    {
        // Ownership stays, so re-equipping later costs nothing.
        HAT_DATA.IS_CURRENT = false;
        TheEventManager.PostGameEvent_OnChangeOutfit();
        TheEventManager.PostGameEvent_OnUpdateInfo();
        TheSoundManager.Instance.PlaySound(TheSoundManager.SOUND.ui_click_back);
    }
    void HandleUpdateInfo()
    {
        // Closing the frame on every event means an update posted by another track also cancels a
        // purchase open here.
        objBuyingFrame.SetActive(false);
        if (HAT_DATA.ACTIVED)
        {
            imaTrack.sprite = sprTrackYellow;

            // Only the equipped hat gets the ray and remove button. An owned but unequipped hat
            // shows a fixed label instead of a price.
            if (HAT_DATA.IS_CURRENT)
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
            imaTrack.sprite = spriTrackBlue;
            buRemove.gameObject.SetActive(false);
            txtPrice.text = HAT_DATA.PRICE.ToString();
        }


        if (HAT_DATA.UNLOCK)
        {
            // Multiplying white by zero also zeroes alpha, so the lock is invisible.
            imaLock.color = Color.white * 0;
            imaIcon.color = Color.white;
            txtRequestLevel.text = "";
        }
        else
        {
            imaLock.color = Color.white;
            // A locked icon is drawn at 40% opacity. The level text appears only while the
            // player's level is below LEVEL_UNLOCK.
            imaIcon.color = new Color(1, 1, 1, 0.4f);
            if (TheDataManager.Instance.THE_DATA_PLAYER.CURRENT_LEVEL_TO_UNLOCK_ITEM < HAT_DATA.LEVEL_UNLOCK)
            {
                txtRequestLevel.text = "需要解锁关卡 " + HAT_DATA.LEVEL_UNLOCK.ToString();
            }
            else
            {
                txtRequestLevel.text = "";
            }
        }
    }
    void OnEnable()
    {
        // Handling OnUpdateInfo only while enabled keeps inactive tracks from reacting to
        // purchases elsewhere.
        TheEventManager.OnUpdateInfo += HandleUpdateInfo;
    }
    void OnDisable()
    {
        TheEventManager.OnUpdateInfo -= HandleUpdateInfo;
    }
}
