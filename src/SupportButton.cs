/*
 * Spends one of a support on click. When the saved count is above zero, it stores the count minus
 * one through the support's data, plays a click, posts OnActivedSupport and refreshes its label.
 */
using UnityEngine;
using UnityEngine.UI;

public class SupportButton : MonoBehaviour
{
    public TheEnumManager.SUPPORT eSupport;
    [SerializeField] Text txtValue;
    Button buSupport;

    void Start()
    {
        buSupport = GetComponent<Button>();
        buSupport.onClick.AddListener(() => { UseSupport(); });
        ShowValue();
    }

    private void UseSupport()
    {
        int _count = TheDataManager.Instance.THE_DATA_PLAYER.GetSupport(eSupport).iValue;
        // At zero or below, the click does nothing at all.
        if (_count <= 0)
            return;

        TheWeaponManager.Instance.GetSupport(eSupport)._supportData.SetValue(_count - 1);
        TheSoundManager.Instance.PlaySound(TheSoundManager.SOUND.ui_click_next);
        TheEventManager.PostEvent_ActivedSupport(eSupport);
        ShowValue();
    }

    private void ShowValue()
    {
        txtValue.text = TheDataManager.Instance.THE_DATA_PLAYER.GetSupport(eSupport).iValue.ToString();
    }
}
