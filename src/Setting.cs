/*
 * The settings popup. When the close button is pressed, plays a click sound and hides the popup
 * through the UI manager. The listener is added once in Start.
 */
using UnityEngine;
using UnityEngine.UI;

public class Setting : MonoBehaviour
{
    [SerializeField]
    private Button buClose;

    private void Start()
    {
        buClose.onClick.AddListener(() => SetButton(buClose));
    }

    private void SetButton(Button _bu)
    {
        if(_bu == buClose)
        {
            TheSoundManager.Instance.PlaySound(TheSoundManager.SOUND.ui_click_next);
            TheUiManager.Instance.HidePopup(TheUiManager.POP_UP.setting);
        }
    }
}
