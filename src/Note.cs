/*
 * The note popup. SetNote shows the message for a NOTE key; the popup must already be shown, which
 * wakes it and sets the static instance. The close button plays a click sound and hides the popup.
 */
using UnityEngine;
using UnityEngine.UI;

public class Note : MonoBehaviour
{
    public enum NOTE { not_enough_coin, not_enough_level_to_unlock }

    private static Note m_Instance;

    [SerializeField]
    private Text txtNote;
    [SerializeField]
    private Button buClose;

    private void Awake()
    {
        m_Instance = this;
    }

    private void Start()
    {
        buClose.onClick.AddListener(() => SetButton(buClose));
    }

    private void SetButton(Button _bu)
    {
        if(_bu == buClose)
        {
            TheSoundManager.Instance.PlaySound(TheSoundManager.SOUND.ui_click_next);
            TheUiManager.Instance.HidePopup(TheUiManager.POP_UP.note);
        }
    }

    public static void SetNote(string _key)
    {
        switch(_key)
        {
            case nameof(NOTE.not_enough_coin):
                m_Instance.txtNote.text = "金币不足";
                break;
            case nameof(NOTE.not_enough_level_to_unlock):
                m_Instance.txtNote.text = "关卡不足，无法解锁";
                break;
        }
    }
}
