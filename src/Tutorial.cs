/*
 * When the close button is pressed, plays a click sound and hides the tutorial popup through the
 * UI manager. The listener is added once in Start.
 */
using UnityEngine;
using UnityEngine.UI;

public class Tutorial : MonoBehaviour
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
            TheUiManager.Instance.HidePopup(TheUiManager.POP_UP.tutorial);
        }
    }

}
