/*
 * The game-over popup. Continue brings a new hero in through MainCode_Gameplay.ContinueGame, which
 * hides this popup; menu loads the menu scene. Each button plays a click sound. The listeners are
 * added once in Start.
 */
using UnityEngine;
using UnityEngine.UI;

public class GameOver : MonoBehaviour
{
    [SerializeField]
    private Button buContinue;
    [SerializeField]
    private Button buMenu;

    private void Start()
    {
        buContinue.onClick.AddListener(() => SetButton(buContinue));
        buMenu.onClick.AddListener(() => SetButton(buMenu));
    }

    private void SetButton(Button _bu)
    {
        if(_bu == buContinue)
        {
            TheSoundManager.Instance.PlaySound(TheSoundManager.SOUND.ui_click_next);
            MainCode_Gameplay.Instance.ContinueGame();
        }
        else if(_bu == buMenu)
        {
            TheSoundManager.Instance.PlaySound(TheSoundManager.SOUND.ui_click_next);
            TheUiManager.Instance.LoadScene(TheUiManager.SCENE.Menu);
        }
    }
}
