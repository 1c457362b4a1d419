/*
 * Keeps the popup canvas across scenes and shows and hides its popups. Showing posts OnShowPopup
 * and hiding posts OnHidePopup; a delayed show waits on scaled time. LoadScene hides any open
 * popup and drops pending shows before it loads the scene.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.SceneManagement;

public class TheUiManager : SingletonMonoBehaviour<TheUiManager>
{
    public enum POP_UP { tutorial, pause, gameover, victory, setting, note, shop }

    // Build index 0 is Splash, which loads the Menu.
    public enum SCENE { Menu = 1, Gameplay = 2 }

    [System.Serializable]
    public class Popup
    {
        public POP_UP ePopup;
        public GameObject objPopup;
    }

    [SerializeField]
    private Canvas m_Canvas;
    [SerializeField]
    private List<Popup> LIST_POPUP;

    protected override void Awake()
    {
        base.Awake();
        DontDestroyOnLoad(gameObject);
    }

    /// <summary>
    /// With no delay the popup is shown at once, so a caller can fill it right after.
    /// </summary>
    public void ShowPopup(POP_UP _popup, float _delay = 0)
    {
        if (_delay == 0)
            Show(_popup);
        else
            StartCoroutine(IeShowPopup(_popup, _delay));
    }

    private IEnumerator IeShowPopup(POP_UP _popup, float _delay)
    {
        yield return new WaitForSeconds(_delay);
        Show(_popup);
    }

    private void Show(POP_UP _popup)
    {
        GetPopup(_popup).SetActive(true);
        TheEventManager.PostGameEvent_OnShowPopup();
    }

    public void HidePopup(POP_UP _popup)
    {
        GameObject _obj = GetPopup(_popup);
        if (_obj == null || !_obj.activeSelf)
            return;

        _obj.SetActive(false);
        TheEventManager.PostGameEvent_OnHidePopup();
    }

    public bool isShowing()
    {
        foreach (Popup item in LIST_POPUP)
        {
            if (item.objPopup.activeSelf)
                return true;
        }
        return false;
    }

    public void SetCameraForPopupCanvas(Camera _camera)
    {
        m_Canvas.worldCamera = _camera;
    }

    public void LoadScene(SCENE _scene)
    {
        StopAllCoroutines();
        foreach (Popup item in LIST_POPUP)
        {
            HidePopup(item.ePopup);
        }
        SceneManager.LoadScene((int)_scene);
    }

    private GameObject GetPopup(POP_UP _popup)
    {
        foreach (Popup item in LIST_POPUP)
        {
            if (item.ePopup == _popup)
                return item.objPopup;
        }
        return null;
    }
}
