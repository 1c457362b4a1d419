/*
 * The pause popup. Resume hides it; menu loads the menu scene. Each button plays a click sound.
 * The listeners are added once in Start.
 */
using UnityEngine;
using UnityEngine.UI;

public class Pause : MonoBehaviour
{
    [SerializeField]
    private Button buResume;
    [SerializeField]
    private Button buMenu;

    private void Start()
    {
        buResume.onClick.AddListener(() => SetButton(buResume));
        buMenu.onClick.AddListener(() => SetButton(buMenu));
    }

    private void SetButton(Button _bu)
    {
        if(_bu == buResume)
        {
            TheSoundManager.Instance.PlaySound(TheSoundManager.SOUND.ui_click_next);
            TheUiManager.Instance.HidePopup(TheUiManager.POP_UP.pause);
        }
        else if(_bu == buMenu)
        {
            TheSoundManager.Instance.PlaySound(TheSoundManager.SOUND.ui_click_next);
            TheUiManager.Instance.LoadScene(TheUiManager.SCENE.Menu);
        }
    }
}
