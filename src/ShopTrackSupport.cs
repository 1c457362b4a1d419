/*
 * Shows one support item that can be bought many times. Its owned count lives in a SupportData,
 * which is fetched from TheWeaponManager by eSupport each time it is used. Each Buy that passes
 * the coin check spends iPrice coins, raises the count by one and posts OnUpdateInfo. The event
 * makes HandleUpdateInfo redraw the count, price and colors.
 */
using UnityEngine;
using UnityEngine.UI;
public class ShopTrackSupport : MonoBehaviour
{
    public TheEnumManager.SUPPORT eSupport;
    [SerializeField] Button buBuy;
    [SerializeField] Text txtName;
    [SerializeField] Image imaIcon;
    /// <summary>
    /// Taken from this GameObject in Start, and tinted by HandleUpdateInfo.
    /// </summary>
    Image imaTrack;
    [SerializeField] Text txtValue;
    [SerializeField] Text txtPrive;
    [SerializeField] Text txtContent;

    // Start is called before the first frame update
    void Start()
    {
        imaTrack = GetComponent<Image>();
        buBuy.onClick.AddListener(() => { Buy(); });
        imaIcon.sprite = TheWeaponManager.Instance.GetSupport(eSupport)._supportData.sprIcon;
        txtName.text = TheWeaponManager.Instance.GetSupport(eSupport)._supportData.strName;
        txtContent.text = TheWeaponManager.Instance.GetSupport(eSupport)._supportData.strContent;
        HandleUpdateInfo();
    }
    private void Buy()
    {
        int _price = TheWeaponManager.Instance.GetSupport(eSupport)._supportData.iPrice;
        // Example: 300 coins against a price of 300 buys one and leaves 0. With 299, only the
        // not-enough-coin note appears and nothing changes.
        if (TheDataManager.Instance.THE_DATA_PLAYER.iCoin >= _price)
        {
            TheDataManager.Instance.THE_DATA_PLAYER.iCoin -= _price;
            int _currentValue = TheWeaponManager.Instance.GetSupport(eSupport)._supportData.GetCurrentValue();
            TheWeaponManager.Instance.GetSupport(eSupport)._supportData.SetValue(_currentValue + 1);
            // This track redraws too, through its own OnUpdateInfo subscription.
            TheEventManager.PostGameEvent_OnUpdateInfo();

            TheSoundManager.Instance.PlaySound(TheSoundManager.SOUND.sfx_coin);
        }
        else
        {
            TheSoundManager.Instance.PlaySound(TheSoundManager.SOUND.ui_show_popup);
            TheUiManager.Instance.ShowPopup(TheUiManager.POP_UP.note);
            Note.SetNote(Note.NOTE.not_enough_coin.ToString());

            Debug.Log("not enough coin");


        }
    }
    void HandleUpdateInfo()
    {
        SupportData supportData = TheWeaponManager.Instance.GetSupport(eSupport)._supportData;
        // Shows the current count followed by "+1". For example, a count of 3 reads "3+1".
        txtValue.text = supportData.GetCurrentValue().ToString() + "+1";
        txtPrive.text = supportData.iPrice.ToString();

        // A count of zero or less greys the track, dims the icon to 90% and makes the price white.
        // Any owned count gives full white and a red price.
        if (supportData.GetCurrentValue() <= 0)
        {
            imaIcon.color = Color.white * 0.9f;
            imaTrack.color = Color.gray;
            txtPrive.color = Color.white;
        }
        else
        {
            imaIcon.color = Color.white;
            imaTrack.color = Color.white;
            txtPrive.color = Color.red;
        }
    }
    void OnEnable()
    {
        // Only enabled tracks react to OnUpdateInfo. OnDisable removes the handler again.
        TheEventManager.OnUpdateInfo += HandleUpdateInfo;
    }
    void OnDisable()
    {
        TheEventManager.OnUpdateInfo -= HandleUpdateInfo;
    }
}
